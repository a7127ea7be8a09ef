/*
 * Edits one ConstantSumQuestion in a modal dialog whose four tabs cover the question text, the
 * response options, the settings and the skip logic. Initialize must run before the form is shown:
 * it stores the project and the question, then copies each question value into its control. Verify
 * checks the controls in a fixed order and stops at the first failure. Save writes the control
 * values back onto the same Question object. The OK button, the Preview button and the skip-logic
 * editor's callback each run Verify and then Save, so a saved question has always passed every
 * check.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	[ExcludeFromCodeCoverage]
	public partial class ConstantSumQuestionSettingsForm : Form, IPreviewableForm
	{
		/// <summary>
		/// Project passed to Initialize and shared by the child controls, list lookups, previews
		/// and sub-dialogs; it is null until Initialize runs.
		/// </summary>
		private ILighthouseProject _lighthouseProject;

		public ConstantSumQuestionSettingsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Question must be assigned before the editors are initialized, because each text editor's
		/// callback reads the Question property when it fires.
		/// </summary>
		public void Initialize(ConstantSumQuestion constantSumQuestion, ILighthouseProject lighthouseProject)
		{
			_lighthouseProject = lighthouseProject;
			Question = constantSumQuestion;
			Text = "Constant Sum Question - " + Question.Name;

			// Each callback writes the edited string into the Text of the question's current text
			// object, not into a copy.
			_header1FormattedTextEditorControl.Initialize(Question.Header1Text,
				_lighthouseProject,
				this,
				s => { Question.Header1Text.Text = s; });
			_header2FormattedTextEditorControl.Initialize(Question.Header2Text,
				_lighthouseProject,
				this,
				s => { Question.Header2Text.Text = s; });
			_questionFormattedTextEditorControl.Initialize(Question.QuestionText,
				_lighthouseProject,
				this,
				s => { Question.QuestionText.Text = s; });
			_footerFormattedTextEditorControl.Initialize(Question.FooterText,
				_lighthouseProject,
				this,
				s => { Question.FooterText.Text = s; });

			// Hands the list control the question's current list name and the question name;
			// int.MaxValue is passed as one of its limits.
			_responseOptionsQuestionListUserControl.Initialize(_lighthouseProject, Question.RespOptsListName, Question.Name, "List", true, int.MaxValue, "", null, "constant-sum-questions");
			// Shows or hides the randomization controls to match the type of the list just loaded.
			RefreshRandomization(_responseOptionsQuestionListUserControl.List.ListType);

			_responseOptionFormatMiniFormattedTextEditorControl.Initialize();
			_responseOptionFormatMiniFormattedTextEditorControl.FormattedText = Question.RespOptFormat;

			_randomizeResponseOptionsCheckBox.Checked = Question.RandomizeRespOpts;

			txtTotal.Initialize(_lighthouseProject);
			txtTotal.Text = Question.Total;
			chkAllowDecimals.Checked = Question.AllowDecimalValues;
			txtNumColumns.Value = Question.NumColumns;
			chkIncludeTotal.Checked = Question.IncludeTotal;

			// The total label is edited on one line here, so the stored multi-line text is
			// collapsed with MultiToSingleLine; Save reverses this with SingleToMultiLine.
			txtTotalLabel.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
			txtTotalLabel.Text = Question.TotalLabel.MultiToSingleLine();

			chkRequireResponse.Checked = Question.RequireResponse;
			chkRequireSubResponse.Checked = Question.RequireSubResponse;
			ctlQuestWidth.Text = Question.QuestWidth;

			_constantSumInputBoxWidthScriptTextBox.Initialize(_lighthouseProject);
			// Set after Initialize, so the input box width is the only script box on the settings
			// tab that may be left blank.
			_constantSumInputBoxWidthScriptTextBox.AllowEmpty = true;
			_constantSumErrorRangeOverScriptTextBox.Initialize(_lighthouseProject);
			_constantSumErrorRangeUnderScriptTextBox.Initialize(_lighthouseProject);
			_constantSumErrorRangeUnderScriptTextBox.Text = Question.ErrorUnder;
			_constantSumErrorRangeOverScriptTextBox.Text = Question.ErrorOver;
			_constantSumInputBoxWidthScriptTextBox.Text = Question.InputBoxWidth;

			// Lets the skip-logic editor ask for the whole form to be verified and saved. The task
			// result is false, and nothing is saved, when Verify fails.
			ctrlSkipLogic.Initialize(Question.Name, _lighthouseProject, Question.Skips, () =>
			{
				if (!Verify())
				{
					return System.Threading.Tasks.Task.FromResult(false);
				}
				Save();
				return System.Threading.Tasks.Task.FromResult(true);
			});
		}

		/// <summary>
		/// Set only by Initialize; Save and the Rename and Advanced handlers change this object in
		/// place.
		/// </summary>
		public ConstantSumQuestion Question { get; private set; }

		/// <summary>
		/// Runs the checks in tab order and returns false at the first failure. Before returning
		/// false it selects the tab that holds the offending control and usually focuses that
		/// control. It returns true only when every check, ending with skip logic, passes.
		/// </summary>
		public bool Verify()
		{
			// Checks the column count against the number of options in the response list. For a
			// constructed list, the options come from its parent predefined list. With 5 options,
			// 0 and 6 fail and 1 through 5 pass. With no list or an empty list, any value passes.
			bool VerifyNumCols(int lNumCols)
			{
				PredefinedList lstRespOpts;

				if (_responseOptionsQuestionListUserControl.List.ListType == QListType.Constructed)
				{
					lstRespOpts = _lighthouseProject.ListManager.GetParentListByNameOrDefault(
						_responseOptionsQuestionListUserControl.List.Name);
				}
				else
				{
					lstRespOpts = (PredefinedList)_responseOptionsQuestionListUserControl.List;
				}

				// A missing parent list counts as zero options.
				var iResponseOptionCount = lstRespOpts?.Count ?? 0;

				if (lNumCols < 1 || lNumCols > iResponseOptionCount)
				{
					if (iResponseOptionCount == 0)
					{
						return true;
					}

					LighthouseApplicationSingleton.Instance.DialogService.Present(
						"The value for \"" + lblNumColumns.Text
						+ "\" must be an integer between 1 and 99 and less than or equal to the number of response options.", "Lighthouse Studio", UserInteractionOption.OK,
						UserInteractionIcon.Warning);

					return false;
				}

				return true;
			}

			if (!_responseOptionsQuestionListUserControl.Verify())
			{
				_tabControl.SelectedTab = _responseOptionsTabPage;
				return false;
			}

			// Decimals in the Total value are accepted only while Allow Decimals is checked,
			// because that checkbox drives the text box's AllowDecimal flag before the check runs.
			txtTotal.AllowDecimal = chkAllowDecimals.Checked;
			if (!txtTotal.VerifyGreaterThan(lblTotal.Text, 0))
			{
				_tabControl.SelectedTab = _settingsTabPage;
				txtTotal.Focus();
				return false;
			}

			// When Allow Decimals is unchecked, an error-over or error-under value that parses as
			// a double and contains a period is rejected with a warning.
			if (!chkAllowDecimals.Checked)
			{
				if (NumericHelpers.IsDouble(Question.ErrorOver) && Question.ErrorOver.IndexOf('.') >= 0)
				{
					_tabControl.SelectedTab = _settingsTabPage;
					LighthouseApplicationSingleton.Instance.DialogService.Present(
						"\"" + chkAllowDecimals.Text
						+
						"\" must be checked if the value for the allowable error over is a decimal value.  (To change the allowable error over value click the \"Advanced...\" button below and then click on the \"Constant Sum Settings\" tab.", "Lighthouse Studio", UserInteractionOption.OK,
						UserInteractionIcon.Warning);
					chkAllowDecimals.Focus();
					return false;
				}

				if (NumericHelpers.IsDouble(Question.ErrorUnder) && Question.ErrorUnder.IndexOf('.') >= 0)
				{
					_tabControl.SelectedTab = _settingsTabPage;
					LighthouseApplicationSingleton.Instance.DialogService.Present(
						"\"" + chkAllowDecimals.Text
						+
						"\" must be checked if the value for the allowable error under is a decimal value.  (To change the allowable error under value click the \"Advanced...\" button below and then click on the \"Constant Sum Settings\" tab.", "Lighthouse Studio", UserInteractionOption.OK,
						UserInteractionIcon.Warning);
					chkAllowDecimals.Focus();
					return false;
				}
			}

			// The column count must be numeric before it is read as a number and cast to int for
			// the range check.
			if (!txtNumColumns.VerifyIsNumeric(lblNumColumns.Text))
			{
				_tabControl.SelectedTab = _settingsTabPage;
				txtNumColumns.Focus();
				return false;
			}

			if (!VerifyNumCols((int)txtNumColumns.Value))
			{
				_tabControl.SelectedTab = _settingsTabPage;
				txtNumColumns.Focus();
				return false;
			}

			// The error range boxes follow the same decimal rule as Total and accept zero. The
			// input box width, checked next, must be greater than zero.
			_constantSumErrorRangeOverScriptTextBox.AllowDecimal = chkAllowDecimals.Checked;
			if (!_constantSumErrorRangeOverScriptTextBox.VerifyGreaterThanOrEqual(_constantSumErrorRangeOverLabel.Text, 0))
			{
				_tabControl.SelectedTab = _settingsTabPage;
				_constantSumErrorRangeOverScriptTextBox.Focus();
				return false;
			}

			_constantSumErrorRangeUnderScriptTextBox.AllowDecimal = chkAllowDecimals.Checked;
			if (!_constantSumErrorRangeUnderScriptTextBox.VerifyGreaterThanOrEqual(_constantSumErrorRangeUnderLabel.Text, 0))
			{
				_tabControl.SelectedTab = _settingsTabPage;
				_constantSumErrorRangeUnderScriptTextBox.Focus();
				return false;
			}

			if (!_constantSumInputBoxWidthScriptTextBox.VerifyGreaterThan(_constantSumInputBoxWidthLabel.Text, 0))
			{
				_tabControl.SelectedTab = _settingsTabPage;
				_constantSumInputBoxWidthScriptTextBox.Focus();
				return false;
			}

			if (!ctrlSkipLogic.Verify())
			{
				_tabControl.SelectedTab = _skipLogicTabPage;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Copies every control value onto Question and does no validation, so callers run Verify
		/// first. The list control saves its own state before its label is read.
		/// </summary>
		public void Save()
		{
			Question.Header1Text = _header1FormattedTextEditorControl.FormattedText;
			Question.Header2Text = _header2FormattedTextEditorControl.FormattedText;
			Question.QuestionText = _questionFormattedTextEditorControl.FormattedText;
			Question.FooterText = _footerFormattedTextEditorControl.FormattedText;

			_responseOptionsQuestionListUserControl.Save();
			Question.RespOptsListName = _responseOptionsQuestionListUserControl.ListLabel;
			Question.RespOptFormat = _responseOptionFormatMiniFormattedTextEditorControl.FormattedText;
			// The randomize flag is written only for predefined lists; for any other list type,
			// the question keeps its previous value.
			if (_responseOptionsQuestionListUserControl.List.ListType == QListType.Predefined)
			{
				Question.RandomizeRespOpts = _randomizeResponseOptionsCheckBox.Checked;
			}

			Question.Total = txtTotal.Text;
			Question.AllowDecimalValues = chkAllowDecimals.Checked;
			Question.NumColumns = (int)txtNumColumns.Value;
			Question.RequireResponse = chkRequireResponse.Checked;
			Question.RequireSubResponse = chkRequireSubResponse.Checked;
			Question.IncludeTotal = chkIncludeTotal.Checked;
			Question.TotalLabel = txtTotalLabel.Text.SingleToMultiLine();
			Question.QuestWidth = ctlQuestWidth.Text;
			Question.ErrorOver = _constantSumErrorRangeOverScriptTextBox.Text;
			Question.ErrorUnder = _constantSumErrorRangeUnderScriptTextBox.Text;
			Question.InputBoxWidth = _constantSumInputBoxWidthScriptTextBox.Text;
		}

		/// <summary>
		/// Previews a clone of the question inside a project clone that has an empty question list,
		/// so the question is alone at index 0. A canceled or ignored preview is swallowed
		/// silently; any other exception reaches the caller.
		/// </summary>
		public void ShowPreview()
		{
			try
			{
				var lighthouseProject = _lighthouseProject.GetCloneWithEmptyQuestionList();
				lighthouseProject.QuestionManager.Add(Question.Clone());
				lighthouseProject.ShowPreview(PreviewType.Question, 0, false);
			}
			catch (OperationCanceledException)
			{
			}
			catch (IgnoredException)
			{
			}
		}

		#region Events Sub Procedures

        /// <summary>
        /// Opens the skip-logic help topic while that tab is selected and the constant-sum topic
        /// otherwise, then marks the request handled.
        /// </summary>
        private void ConstantSumQuestionSettingsForm_HelpRequested(object sender,
            HelpEventArgs hlpevent)
		{
			var strTopicKey = @"constant-sum-questions";

			if (ReferenceEquals(_tabControl.SelectedTab, _skipLogicTabPage))
			{
				strTopicKey = @"skip-logic";
			}

			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(strTopicKey);

			hlpevent.Handled = true;
		}


		/// <summary>
		/// Refreshes the read-only option count each time the Settings tab is opened. It resolves
		/// the list the same way as the column check, and shows 0 when no list is found.
		/// </summary>
		private void TabControl_SelectedIndexChanged(object sender,
			EventArgs e)
		{
			if (ReferenceEquals(_tabControl.SelectedTab, _settingsTabPage))
			{
				PredefinedList lstRespOpts;

				if (_responseOptionsQuestionListUserControl.List.ListType == QListType.Constructed)
				{
					lstRespOpts = _lighthouseProject.ListManager.GetParentListByNameOrDefault(
						_responseOptionsQuestionListUserControl.List.Name);
				}
				else
				{
					lstRespOpts = (PredefinedList)_responseOptionsQuestionListUserControl.List;
				}

				if (lstRespOpts != null)
				{
					txtNumRespOpts.Text = lstRespOpts.Count.ToString();
				}
				else
				{
					txtNumRespOpts.Text = 0.ToString();
				}
			}
		}

        /// <summary>
        /// Keeps the randomization controls in step when the user switches list type.
        /// </summary>
        private void RespOptsList_ListChange(object Sender,
            QuestionListUserControl.ListChangedEventArgs e)
		{
			RefreshRandomization(e.NewListType);
		}

		/// <summary>
		/// The total label, its text box and its edit button are usable only while Include Total is
		/// checked.
		/// </summary>
		private void IncludeTotalCheckBox_CheckStateChanged(object sender,
			EventArgs e)
		{
			lblTotalLabel.Enabled = chkIncludeTotal.Checked;
			txtTotalLabel.Enabled = chkIncludeTotal.Checked;
			cmdEditTotalLabel.Enabled = chkIncludeTotal.Checked;
		}

		/// <summary>
		/// Opens the label in a multi-line HTML editor and converts the result back to one line
		/// only when the dialog returns true.
		/// </summary>
		private void EditTotalLabel_Click(object sender,
            EventArgs e)
		{
			var frm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = txtTotalLabel.Text.SingleToMultiLine(), Language = LanguageSyntaxSingletons.HtmlLanguage };

				
			if (LighthouseApplicationSingleton.Instance.DialogService.Show(frm) == true)
			{
				txtTotalLabel.Text = frm.EditText.MultiToSingleLine();
			}
		}

		private void RequireNumericTip_Click(object sender,
			EventArgs e)
		{
			ShowTip("When you check \"Require Response to each individual input box\" the respondent will be forced to enter a numeric value for each response option IF they are answering the question.  They will have to type a zero into any response options that they do not want to include in the total.  If the setting is left unchecked, then the respondent can leave a response option blank and it will be counted as zero."+
			"\n\nNote if you don't check the \"Require Response to Question\" checkbox and you do check this setting, then the respondent may leave all response options blank (they are not answering the question) or they will have to enter a numeric value for each response option (even if some of the values are zeros)."
			);
		}

		private void RequireQuestionTip_Click(object sender,
			EventArgs e)
		{
			ShowTip("When you check \"Require Response to Question\" the respondent will be forced to enter numeric values for the response options such that their sum equals the amount entered in the \"Total\" setting.  (See the tip for \"Require Response to each individual input box\" to see how empty response options are to be treated.)");
		}

		/// <summary>
		/// The rename is applied to Question at once, then the new name is pushed to the list
		/// control, the skip-logic editor and the window title.
		/// </summary>
		private void RenameButton_Click(object sender,
			EventArgs e)
		{
			Question.RenameQuestion(_lighthouseProject);
			_responseOptionsQuestionListUserControl.QuestionLabel = Question.Name;
			ctrlSkipLogic.RenameQuestion(Question.Name);
			Text = "Constant Sum Question - " + Question.Name;
		}

		/// <summary>
		/// Advanced values are written straight onto Question when the sub-dialog returns true,
		/// without going through Save.
		/// </summary>
		private void AdvancedButton_Click(object sender,
			EventArgs e)
		{
			var frm = new AdvancedQuestionnaireSettingsForm();
			frm.Initialize(_lighthouseProject, true, true, true, Question.ErrorString, Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);

			if (LighthouseApplicationSingleton.Instance.DialogService.Show(frm) == true)
			{
				Question.CallJavaScript = frm.CallJavaScript;
				Question.ErrorString = frm.ErrorText;
				Question.HtmlHead = frm.HtmlHead;
				Question.JavaScript = frm.JavaScript;
				Question.JavaScriptCallOrder = frm.JavaScriptCallOrder;
			}
        }

        /// <summary>
        /// Errors from Verify, Save or the preview are reported in an error dialog instead of
        /// propagating out of the click handler.
        /// </summary>
        private void PreviewButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (Verify())
                {
                    Save();
                    ShowPreview();
                }
            }
            catch (Exception exception)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "The following preview error occurred: " + exception.Message, "Lighthouse Studio", UserInteractionOption.OK,
                    UserInteractionIcon.Error);
            }
        }

		/// <summary>
		/// The dialog stays open when Verify fails; otherwise it saves and closes with OK.
		/// </summary>
		private void OkButton_Click(object sender,
			EventArgs e)
		{
			if (Verify())
			{
				Save();
				DialogResult = DialogResult.OK;
			}
		}

		private void CancelButton_Click(object sender,
			EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		#endregion

		#region Private Functions

		/// <summary>
		/// Predefined lists show the randomize checkbox and its note. All other list types hide
		/// both and show the help text instead.
		/// </summary>
		private void RefreshRandomization(QListType enumListType)
		{
			if (enumListType == QListType.Predefined)
			{
				_randomizeResponseOptionsCheckBox.Visible = true;
				_randomizationNoteLabel.Visible = true;
				_randomizationHelpLabel.Visible = false;
			}
			else
			{
				_randomizeResponseOptionsCheckBox.Visible = false;
				_randomizationNoteLabel.Visible = false;
				_randomizationHelpLabel.Visible = true;
			}
		}

        /// <summary>
        /// Shows the given text in an information dialog with a single OK button.
        /// </summary>
        private void ShowTip(string strTip)
            => LighthouseApplicationSingleton.Instance.DialogService.Present(
                strTip, "Lighthouse Studio Tip", UserInteractionOption.OK, UserInteractionIcon.Information);

        #endregion
    }
}
