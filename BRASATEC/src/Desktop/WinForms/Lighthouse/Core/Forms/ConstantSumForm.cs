/*
 * Edits a constant sum question in a tabbed dialog. Initialize stores the services and the
 * question, and ListManager must be set before the form loads, because Load and the list lookups
 * read them. Load copies the question's values into the controls, and Save copies them back.
 * Verify checks the controls and switches to the tab with the first problem it finds. OK, Preview
 * and the skip editor's callback all run Verify and then Save, so Save writes nothing from a form
 * that fails its checks. The Advanced dialog is the one exception: it writes accepted values
 * straight into Question.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using LighthouseStudio.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	public partial class ConstantSumForm : System.Windows.Forms.Form, BRASATEC.LighthouseStudio.Interfaces.IPreviewableForm
    {
        /// <summary>
        /// Tab indexes follow the order in which the pages are added to tabSettings: question text,
        /// response options, settings, then skip logic. The tab-change switch and Verify rely on
        /// these numbers.
        /// </summary>
        private const int m_lQuestionTextTab = 0;
        private const int m_lResponseOptionsTab = 1;
		private const int m_lSettingsTab = 2;
        private const int m_lSkipLogicTab = 3;

        /// <summary>
        /// All three ids are the same. The skip logic tab uses its own literal id in the tab-change
        /// switch.
        /// </summary>
        private const string m_strQuestionTextTabHelpId = "HID_WEB_COMPSUM";
        private const string m_strResponseOptionsTabHelpId = "HID_WEB_COMPSUM";
		private const string m_strSettingsTabHelpId = "HID_WEB_COMPSUM";

		/// <summary>
		/// These stay null until Initialize runs. Load, Preview and the dialogs all use them.
		/// </summary>
		private IPreviewManager _previewManager;
        private IDialogService _dialogService;
        private WritePerlSymbolTable _symbolTable;
        private DataManager _dataManager;
        private IEventManager _eventManager;
        private ICalvaVelConfiguration _configuration;

		public ConstantSumForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Must run before the form is shown, because Load reads Question and the stored services.
		/// The skip editor gets QueryVerify so it can validate and save the whole form on its own
		/// request.
		/// </summary>
		public void Initialize
		(
            IPreviewManager previewManager,
            IDialogService dialogService,
            WritePerlSymbolTable symbolTable,
            ICalvaVelConfiguration configuration,
			DataManager dataManager,
            IEventManager eventManager,
			IList<string> questionNames,
			IList<BRASATEC.ZaldeVia.Modules.EQuestionType.Enum> questionTypes,
            ConstantSumQuestion constantSumQuestion
		)
		{
			_previewManager = previewManager;
            _dialogService = dialogService;
            _symbolTable = symbolTable;
            _configuration = configuration;
			_dataManager = dataManager;
            _eventManager = eventManager;

            Question = constantSumQuestion;

			ctrlSkipLogic.Initialize(Question.Name, _dataManager.LighthouseProject, Question.Skips, QueryVerify);
		}

		/// <summary>
		/// Passed to the response option list control on Load and used to find a constructed list's
		/// parent list. ShowPreview also places it on the global study for the duration of a
		/// preview.
		/// </summary>
		public ListManager ListManager { get; set; }

		/// <summary>
		/// The question is edited in place. Save overwrites its fields, and the Advanced dialog
		/// writes to it as soon as that dialog is accepted. Cancel calls no Save but does not undo
		/// Advanced changes.
		/// </summary>
		public ConstantSumQuestion Question { get; private set; }

        /// <summary>
        /// Changes with the selected tab and is read by the HelpRequested handler.
        /// </summary>
        public string HelpContextId { get; set; }

		/// <summary>
		/// The designer starts these three controls disabled. If Load sets the box to false, no
		/// state change happens and they stay disabled.
		/// </summary>
		private void chkIncludeTotal_CheckStateChanged(object sender, System.EventArgs e)
		{
			lblTotalLabel.Enabled = chkIncludeTotal.Checked;
			txtTotalLabel.Enabled = chkIncludeTotal.Checked;
			cmdEditTotalLabel.Enabled = chkIncludeTotal.Checked;

		}


		private void cmdAdvanced_Click(object sender, System.EventArgs e)
		{
			// The flags select which parts of the advanced dialog are used; the current
			// decimal checkbox state is passed in place of the stored value, so unsaved edits are
			// reflected there.
			var frmAdvanced = new BRASATEC.ZaldeVia.Forms.AdvancedCiWSettingsForm
			{
				ErrorMsgSettingsTabVisible = true,
				ConstantSumSettingsTabVisible = true,
				NumericSettingsTabVisible = false,
				HtmlHeadTagTabVisible = true,
				CustomJavaScriptVerificationTabVisible = true,
				ErrorString = Question.ErrorString,
				AllowDecimals = chkAllowDecimals.Checked,
				ErrorUnder = Question.ErrorUnder,
				ErrorOver = Question.ErrorOver,
				ConstSumInputBoxWidth = Question.InputBoxWidth,
				HtmlHead = Question.HtmlHead,
				CallJavaScript = Question.CallJavaScript,
				JavaScriptCallOrder = (EJavaScriptCallOrder.Enum)Question.JavaScriptCallOrder,
				JavaScript = Question.JavaScript
			};

			// Values are copied back only when the dialog returns true. AllowDecimals is not read
			// back, so the checkbox on this form stays the only source for that setting.
			if (_dialogService.Show(frmAdvanced) == true)
			{
				Question.CallJavaScript = frmAdvanced.CallJavaScript;
				Question.ErrorOver = frmAdvanced.ErrorOver;
				Question.ErrorString = frmAdvanced.ErrorString;
				Question.ErrorUnder = frmAdvanced.ErrorUnder;
				Question.HtmlHead = frmAdvanced.HtmlHead;
				Question.JavaScript = frmAdvanced.JavaScript;
				// An enum-to-enum cast converts by underlying number, so members of the two enum
				// types must share values.
				Question.JavaScriptCallOrder = (JavaScriptVerificationCallOrder)frmAdvanced.JavaScriptCallOrder;
				Question.InputBoxWidth = frmAdvanced.ConstSumInputBoxWidth;
			}

			return;
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void cmdEditTotalLabel_Click(object sender, System.EventArgs e)
		{
			// The total label box holds a single-line document. The text is expanded to multiple
			// lines for the editor and collapsed again when the editor is accepted, which is the
			// same pair of conversions Load and Save use.
			SyntaxEditorForm frmSE = new SyntaxEditorForm(GlobalVariablesSingleton.Study, _dialogService);
			frmSE.EditText = StringHelpers.SingleToMultiLine(txtTotalLabel.Text);
			frmSE.Language = LanguageSyntaxSingletons.HtmlLanguage;

			using (frmSE)
			{
				if (_dialogService.Show(frmSE) == true)
					txtTotalLabel.Text = StringHelpers.MultiToSingleLine(frmSE.EditText);
			}
		}

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// A failed check leaves the dialog open. Verify has already moved to the tab with the
			// problem.
			if (!Verify())
				return;

			Save();
			DialogResult = DialogResult.OK;
		}

		private void cmdPreview_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (!Verify())
					return;

				// Preview saves into Question first, so edits stay in the question even if the
				// dialog is later cancelled. Any exception from Verify, Save or ShowPreview is
				// shown in a message box instead of being passed on.
				Save();
		        ShowPreview();
			}
			catch (Exception ex)
			{
                _dialogService.Present("The following preview error occurred:" + "\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
			}
		}
		
		private async void cmdRename_Click(object sender, System.EventArgs e)
		{
			// After the rename has finished, the possibly new name is pushed to the title, the
			// list control and the skip logic. These lines run even when the name did not change.
			await StudyHelpers.RenameQuestionAsync(Question, GlobalVariablesSingleton.Study, _symbolTable, _eventManager, _dialogService);

			Text = "Constant Sum Question - " + Question.Name;
			ctrlRespOptsList.QuestionName = Question.Name;
			ctrlSkipLogic.RenameQuestion(Question.Name);
		}

		private void ctrlRespOptsList_ListChange(object Sender, QuestionListManager.ListChangeEventArgs e)
		{
			RefreshRandomization(e.enumNewListType);
		}

		private void frmCONSTSUMForm_Load(object sender, System.EventArgs e)
		{
			txtTotalLabel.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;

			Text = "Constant Sum Question - " + Question.Name;

			HelpContextId = m_strQuestionTextTabHelpId;

			// Each callback writes to whatever object the question's text property refers to at
			// the time it runs. Save later replaces these properties with the editors'
			// FormattedText.
			ctrlHeader1.Initialize(Question.Header1Text, _dialogService, this, newValue => Question.Header1Text.Text = newValue);
            ctrlHeader2.Initialize(Question.Header2Text, _dialogService, this, newValue => Question.Header2Text.Text = newValue);
            ctrlQuestion.Initialize(Question.QuestionText, _dialogService, this, newValue => Question.QuestionText.Text = newValue);
            ctrlFooter.Initialize(Question.FooterText, _dialogService, this, newValue => Question.FooterText.Text = newValue);

            // The list control must be set up and given its list name before RefreshRandomization,
            // because that call reads ctrlRespOptsList.List.
            ctrlRespOptsList.UserControl_Initialize(0, "");
			ctrlRespOptsList.HelpContextId = m_strResponseOptionsTabHelpId;
			ctrlRespOptsList.ListManager = ListManager;
			ctrlRespOptsList.QuestionName = Question.Name;
			ctrlRespOptsList.ListSuffix = "List";
			ctrlRespOptsList.ListName = Question.RespOptsListName;

			RefreshRandomization(QuestionListManager.ToEListType(ctrlRespOptsList.List.ListType));

			ctlRespOptFormat.Initialize(_dialogService);
			ctlRespOptFormat.FormattedText = Question.RespOptFormat;

			chkRandomizeRespOpts.Checked = Question.RandomizeRespOpts;

			// The script box needs the project before its text is set.
			txtTotal.Initialize(_dataManager.LighthouseProject);
			txtTotal.Text = Question.Total;

			chkAllowDecimals.Checked = Question.AllowDecimalValues;
			txtNumColumns.TextAsLong = Question.NumColumns;

			// Setting this raises CheckStateChanged only when the value changes, which enables the
			// total label controls.
			chkIncludeTotal.Checked = Question.IncludeTotal;
			// The label is stored with multiple lines but shown on one line. Save converts it
			// back.
			txtTotalLabel.Text = StringHelpers.MultiToSingleLine(Question.TotalLabel);
			chkRequireResponse.Checked = Question.RequireResponse;
			chkRequireSubResponse.Checked = Question.RequireSubResponse;
			ctlQuestWidth.Text = Question.QuestWidth;
		}

		private void imgRequireNumericTip_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			string strTip = "When you check \"Require Response to each individual input box\" the respondent will be forced to enter a numeric value for each response option IF they are answering the question.  They will have to type a zero into any response options that they do not want to include in the total.  If the setting is left unchecked, then the respondent can leave a response option blank and it will be counted as zero.\n\n" + "Note if you don't check the \"Require Response to Question\" checkbox and you do check this setting, then the respondent may leave all response options blank (they are not answering the question) or they will have to enter a numeric value for each response option (even if some of the values are zeros).";
			ShowTip(strTip);
		}

		private void imgRequireQuestionTip_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			string strTip = "When you check \"Require Response to Question\" the respondent will be forced to enter numeric values for the response options such that their sum equals the amount entered in the \"Total\" setting.  (See the tip for \"Require Response to each individual input box\" to see how empty response options are to be treated.)";
			ShowTip(strTip);
		}

		private void tabSettings_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			switch (tabSettings.SelectedIndex)
			{
				case m_lQuestionTextTab:
					HelpContextId = m_strQuestionTextTabHelpId;
					break;

				case m_lResponseOptionsTab:
                    HelpContextId = m_strResponseOptionsTabHelpId;
					break;

				case m_lSettingsTab:
                    // A constructed list is counted through its parent predefined list. For
                    // example, a constructed list drawn from a 12-item parent shows 12. If no
                    // parent is found, or the list is not predefined, the count shows "0".
                    PredefinedList predefinedList = ctrlRespOptsList.List.ListType == QListType.Constructed ? ListManager.GetParentListByNameOrDefault(ctrlRespOptsList.List.Name) : ctrlRespOptsList.List as PredefinedList;
                    txtNumRespOpts.Text = predefinedList != null ? predefinedList.Count.ToString() : "0";
					HelpContextId = m_strSettingsTabHelpId;
					break;

				case m_lSkipLogicTab:
					HelpContextId = "HID_WEB_SKIPS";
					break;
			}
		}

		/// <summary>
		/// Marking the event handled stops the default help processing after the topic is shown.
		/// </summary>
		private void frmCONSTSUMForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Only predefined lists show the randomize checkbox. Any other list type hides it and
		/// shows a note built from the group box caption.
		/// </summary>
		private void RefreshRandomization(EListType.Enum enumListType)
		{
			if (enumListType == EListType.Enum.PREDEFINED)
			{
				picRandomizeRespOpts.Visible = true;
				lblRandomizationHelp.Visible = false;
			}
			else
			{
				picRandomizeRespOpts.Visible = false;
				lblRandomizationHelp.Visible = true;

				lblRandomizationHelp.Text = fraRandomizeRespOpts.Text + " does not apply to constructed lists.  " + "To randomize a constructed list, include a Randomize( ) function in the constructed list instructions.";
			}
		}

		/// <summary>
		/// Returns an already completed task. True means the checks passed and the question has
		/// been saved.
		/// </summary>
		private Task<bool> QueryVerify()
		{
			if (!Verify())
				return Task.FromResult(false);

			Save();
            return Task.FromResult(true);
		}


		public void Save()
		{
			Question.Header1Text = ctrlHeader1.FormattedText;
			Question.Header2Text = ctrlHeader2.FormattedText;
			Question.QuestionText = ctrlQuestion.FormattedText;
			Question.FooterText = ctrlFooter.FormattedText;

            // The list control saves first, so the list name read on the next line is its final
            // value.
            ctrlRespOptsList.Save();
			Question.RespOptsListName = ctrlRespOptsList.ListName;

			Question.RespOptFormat = ctlRespOptFormat.FormattedText;

			// For a constructed list the checkbox is hidden, so the stored randomize flag is kept
			// unchanged.
			if (ctrlRespOptsList.List.ListType == QListType.Predefined)
				Question.RandomizeRespOpts = chkRandomizeRespOpts.Checked;

            Question.Total = txtTotal.Text;
            Question.AllowDecimalValues = chkAllowDecimals.Checked;
            Question.NumColumns = txtNumColumns.TextAsLong;

			Question.RequireResponse = chkRequireResponse.Checked;
			Question.RequireSubResponse = chkRequireSubResponse.Checked;
			Question.IncludeTotal = chkIncludeTotal.Checked;
			Question.TotalLabel = StringHelpers.SingleToMultiLine(txtTotalLabel.Text);
			Question.QuestWidth = ctlQuestWidth.Text;

		}

		public void ShowPreview()
		{
            // Stays null until the swap below has happened, so the finally block restores the list
            // manager only if it was replaced.
            IListManager listManagerSave = null;

			try
			{
				// The preview runs on a clone of the study with its own clone of the question, so
				// previewing does not change the real study through these objects. The async clone
				// is waited on synchronously.
				var study = GlobalVariablesSingleton.Study.GetPreviewCloneAsync(bReflectPushesToSource: false).GetAwaiter().GetResult();
				study.QuestionManager.Add(Question.Clone());

                listManagerSave = GlobalVariablesSingleton.Study.ListManager;
                // The preview sees the list manager held by this form until the finally block puts
                // the original back.
                GlobalVariablesSingleton.Study.ListManager = ListManager;

                _previewManager.PreviewStudy(
					study, 
					_dataManager, 
					PreviewType.Question, 
					_symbolTable, 
					_configuration, 
					0,
					""
				);
            }
            catch (OperationCanceledException)
			{
				// Do nothing
			}
			catch (IgnoredException)
			{
				// Do nothing
            }
            finally
            {
                if (listManagerSave != null)
                    GlobalVariablesSingleton.Study.ListManager = listManagerSave;
            }
		}

		private void ShowTip(string strTip)
		{
            _dialogService.Present(strTip, "Lighthouse Studio Tip", UserInteractionOption.OK, UserInteractionIcon.Info, null);
		}

		/// <summary>
		/// Checks run in a fixed order, and the first failure selects its tab and returns false.
		/// Skip logic is checked last.
		/// </summary>
		public bool Verify()
		{
			if (!ctrlRespOptsList.Verify())
			{
				tabSettings.SelectedIndex = m_lResponseOptionsTab;
				return false;
			}

			// The decimal setting is applied before the check, so a total of "2.5" is judged
			// according to the current checkbox.
			txtTotal.AllowDecimal = chkAllowDecimals.Checked;

			if (!txtTotal.VerifyGreaterThan(lblTotal.Text, 0))
			{
				tabSettings.SelectedIndex = m_lSettingsTab;
				txtTotal.Focus();
				return false;
			}

			// With decimals off, a bound that parses as a number and contains a point is rejected.
			// For example, an ErrorOver of "0.5" fails here and focus moves to the checkbox, while
			// "5" passes.
			if (!chkAllowDecimals.Checked)
			{
				if (NumericHelpers.IsDouble(Question.ErrorOver, false) && Question.ErrorOver.IndexOf('.') >= 0)
				{
					tabSettings.SelectedIndex = m_lSettingsTab;
                    _dialogService.Present(string.Format("\"{0}\" must be checked if the value for the allowable error over is a decimal value.  (To change the allowable error over value click the \"Advanced...\" button below and then click on the \"Constant Sum Settings\" tab.", chkAllowDecimals.Text), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Stop, null);
					chkAllowDecimals.Focus();
					return false;
				}
				else if (NumericHelpers.IsDouble(Question.ErrorUnder, false) && Question.ErrorUnder.IndexOf('.') >= 0)
				{
					tabSettings.SelectedIndex = m_lSettingsTab;
                    _dialogService.Present(string.Format("\"{0}\" must be checked if the value for the allowable error under is a decimal value.  (To change the allowable error under value click the \"Advanced...\" button below and then click on the \"Constant Sum Settings\" tab.", chkAllowDecimals.Text), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Stop, null);
					chkAllowDecimals.Focus();
					return false;
				}
			}
            if (!txtNumColumns.VerifyIsNumeric(_dialogService, lblNumColumns.Text))
			{
				tabSettings.SelectedIndex = m_lSettingsTab;
				txtNumColumns.Focus();
				return false;
			}

			if (!VerifyNumCols(txtNumColumns.TextAsLong))
			{
				tabSettings.SelectedIndex = m_lSettingsTab;
				txtNumColumns.Focus();
				return false;
			}

			if (!ctrlSkipLogic.Verify())
			{
				tabSettings.SelectedIndex = m_lSkipLogicTab;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Counts options the same way as the settings tab. The value must lie between 1 and that
		/// count. For example, with 4 options, 5 columns or 0 columns shows the message and returns
		/// false. When the count is 0, every value passes. The designer limits the columns box to
		/// two characters.
		/// </summary>
		private bool VerifyNumCols(int lNumCols)
		{
			var predefinedList = ctrlRespOptsList.List.ListType == QListType.Constructed ? ListManager.GetParentListByNameOrDefault(ctrlRespOptsList.List.Name) : ctrlRespOptsList.List as PredefinedList;
			int lCountPreds = predefinedList == null ? 0 : predefinedList.Count;

			if (lNumCols < 1 || lNumCols > lCountPreds)
			{
				if (lCountPreds > 0)
				{
                    _dialogService.Present("The value for \"" + lblNumColumns.Text + "\" must be an integer between 1 and 99 and less than or equal to the number of response options.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Stop, null);
					return false;
				}
			}

			return true;
		}
	}
}
