/*
 * Edits a SelectQuestion in a tabbed dialog. Initialize loads the question's fields into the text
 * editors, the response list control, the format radio buttons and the per-format settings. Verify
 * checks the list, the column count, the check range and the skip logic, and stops at the first
 * failure. Save writes the control values back into Question. The OK button, the Preview button
 * and the skip editor's callback all run Verify and then Save. The event handlers read the project
 * and list control that Initialize sets up, so Initialize has to run before the user interacts
 * with the form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using SelectQuestion = BRASATEC.ZaldeVia.Classes.SelectQuestion;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [SuppressMessage("ReSharper", "ArrangeObjectCreationWhenTypeEvident")]
    [SuppressMessage("ReSharper", "ConvertPropertyToExpressionBody")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    [SuppressMessage("ReSharper", "SuggestVarOrType_BuiltInTypes")]
    [SuppressMessage("ReSharper", "SuggestVarOrType_Elsewhere")]
    [SuppressMessage("ReSharper", "SuggestVarOrType_SimpleTypes")]
    [SuppressMessage("ReSharper", "UseObjectOrCollectionInitializer")]
    [SuppressMessage("ReSharper", "UseStringInterpolation")]
    [ExcludeFromCodeCoverage]
    public partial class SelectQuestionSettingsForm : Form, IPreviewableForm
    {
        /// <summary>
        /// Project set by Initialize; used for list lookups, the script boxes, renaming and
        /// preview.
        /// </summary>
        private Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Help topic for the selected tab; TabControl_SelectedIndexChanged sets it and the help
        /// handler reads it.
        /// </summary>
        private string _helpContextId;

        public SelectQuestionSettingsForm()
        {
            InitializeComponent();
        }

        public void Initialize(SelectQuestion selectQuestion, Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            // Question is edited in place, so the caller reads the results from this same object.
            Question = selectQuestion;

            _singleDropdownDefaultTextSyntaxEditor.Document.Language = Desktop.Data.Lighthouse.Intellisense.Actipro.LanguageSyntaxSingletons.HtmlLanguage;
            _maximumChecksScriptTextBox.Initialize(_lighthouseProject, false, false, false, false, false);
            _minimumChecksScriptTextBox.Initialize(_lighthouseProject, false, false, false, false, false);
            // The title shows the question name; RenameButton_Click rebuilds it the same way.
            Text = "Select Question - " + Question.Name;

            _helpContextId = "select-questions";
            // Each callback writes a new editor value straight into the Question's text object
            // whenever the editor invokes it. Save later replaces the whole object with the
            // editor's FormattedText.
            _header1FormattedTextEditorControl.Initialize(Question.Header1Text, _lighthouseProject, this, newValue => { Question.Header1Text.Text = newValue; });
            _header2FormattedTextEditorControl.Initialize(Question.Header2Text, _lighthouseProject, this, newValue => { Question.Header2Text.Text = newValue; });
            _questionFormattedTextEditorControl.Initialize(Question.QuestionText, _lighthouseProject, this, newValue => { Question.QuestionText.Text = newValue; });
            _footerFormattedTextEditorControl.Initialize(Question.FooterText, _lighthouseProject, this, newValue => { Question.FooterText.Text = newValue; });
            // Must run before anything reads _responseOptionsQuestionListUserControl.List, because
            // Verify, Save and the tab and range handlers all take the list type and option count
            // from it.
            _responseOptionsQuestionListUserControl.Initialize(_lighthouseProject, Question.ListName, Question.Name, "List", true, int.MaxValue, "", null, "select-questions");

            // Sets up the randomization controls for the list already loaded; later list changes
            // arrive through ResponseOptionsQuestionListUserControl_ListChange.
            UpdateRandomizationControlVisibility(_responseOptionsQuestionListUserControl.List.ListType);

            // This is a second SelectedIndexChanged handler, besides the one wired in the
            // designer. It closes any open parameter-info popup in the four text editors when the
            // user switches tabs.
            _tabControl.SelectedIndexChanged += delegate
            {
                _header1FormattedTextEditorControl.SyntaxEditor.IntelliPrompt.ParameterInfo.Hide();
                _header2FormattedTextEditorControl.SyntaxEditor.IntelliPrompt.ParameterInfo.Hide();
                _footerFormattedTextEditorControl.SyntaxEditor.IntelliPrompt.ParameterInfo.Hide();
                _questionFormattedTextEditorControl.SyntaxEditor.IntelliPrompt.ParameterInfo.Hide();
            };
            _optionFormatMiniFormattedTextEditorControl.Initialize(false, null);
            _optionFormatMiniFormattedTextEditorControl.FormattedText = Question.RespOptFormat;
            _randomizeResponseOptionsCheckBox.Checked = Question.RandomizeRespOpts;
            // Both column boxes start from the same NumColumns. Only one of them is visible at a
            // time, and the format handlers copy the value across when the format changes.
            _singleResponseColumnCountNumericTextBox.Text = Question.NumColumns.ToString();
            _multiResponseColumnCountNumericTextBox.Text = Question.NumColumns.ToString();
            // A single RequireResponse flag feeds both the radio-button and the dropdown
            // checkboxes; Save reads whichever one matches the chosen format.
            if (Question.RequireResponse)
            {
                _requireSingleResponseCheckBox.CheckState = CheckState.Checked;
                _singleDropdownRequiredCheckBox.CheckState = CheckState.Checked;
            }
            else
            {
                _requireSingleResponseCheckBox.CheckState = CheckState.Unchecked;
                _singleDropdownRequiredCheckBox.CheckState = CheckState.Unchecked;
            }
            // Any other CheckVerType leaves both range radio buttons unchecked. Save then leaves
            // CheckVerType unchanged unless the user picks one.
            if (Question.CheckVerType == CheckVerificationType.NONE)
            {
                _allowAnyNumberCheckBox.Checked = true;
            }
            else if (Question.CheckVerType == CheckVerificationType.RANGE)
            {
                // Checking this raises CheckRangeCheckBox_CheckedChanged before the saved values
                // are loaded. That handler fills the empty boxes with defaults ("0", and the
                // option count for the maximum), and the next two lines then overwrite them with
                // MinChecks and MaxChecks.
                _checkRangeCheckBox.Checked = true;
                _minimumChecksScriptTextBox.Text = Question.MinChecks;
                _maximumChecksScriptTextBox.Text = Question.MaxChecks;
            }
            // Setting Checked raises the matching format handler, which shows that format's
            // settings group and copies the column count between the boxes. The two values are
            // already equal here. An unrecognised SelectType falls back to radio buttons.
            if (Question.SelectType == SelectQuestionInputType.RADIO)
            {
                _singleResponseRadioButton.Checked = true;
            }
            else if (Question.SelectType == SelectQuestionInputType.CHECK)
            {
                _multiSelectRadioButton.Checked = true;
            }
            else if (Question.SelectType == SelectQuestionInputType.COMBO)
            {
                _singleDropdownRadioButton.Checked = true;
            }
            else
            {
                _singleResponseRadioButton.Checked = true;
            }
            // Loaded whatever the format is, so the value survives a switch to dropdown.
            _singleDropdownDefaultTextSyntaxEditor.Text = Question.ComboDefaultText;
            _questionWidthNumericTextBox.Text = Question.QuestWidth;

            // The skip editor gets a callback that verifies and saves the whole form. It returns
            // an already completed task holding true only when both steps succeed.
            _skipEditorView.Initialize(Question.Name, _lighthouseProject, Question.Skips, delegate
            {
                if (Verify())
                {
                    Save();
                    return Task.FromResult(true);
                }
                return Task.FromResult(false);
            });
            // Called by hand because SelectedIndexChanged does not fire for the tab that is
            // selected when the form opens. The help topic would otherwise stay unset.
            TabControl_SelectedIndexChanged(null, EventArgs.Empty);
        }

        public SelectQuestion Question { get; private set; }

        /// <summary>
        /// The checks run in a fixed order: list, then the settings for the chosen format, then
        /// skip logic. The first failure selects the tab that holds the problem, focuses the
        /// control where it can, and returns false. Dropdown format has no column or check-count
        /// checks.
        /// </summary>
        public bool Verify()
        {
            // The list control is checked first because the later checks read its list and option
            // count.
            if (!_responseOptionsQuestionListUserControl.Verify())
            {
                _tabControl.SelectedTab = _responseOptionsTabPage;
                _responseOptionsQuestionListUserControl.Focus();
                return false;
            }

            if (_singleResponseRadioButton.Checked)
            {
                // Text that is not numeric gets a message and a failure here. Numeric text goes on
                // to verifyNumCols, which checks the range.
                if (NumericHelpers.IsDouble(_singleResponseColumnCountNumericTextBox.Text))
                {
                    if (!verifyNumCols(int.Parse(_singleResponseColumnCountNumericTextBox.Text)))
                    {
                        _tabControl.SelectedTab = _settingsTabPage;
                        _singleResponseColumnCountNumericTextBox.Focus();
                        return false;
                    }
                }
                else
                {
                    _tabControl.SelectedTab = _settingsTabPage;
                    LighthouseApplicationSingleton.Instance.DialogService.Present("You must specify an integer value greater than one for the Number of columns.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
                    _singleResponseColumnCountNumericTextBox.Focus();
                    return false;
                }
            }
            else if (_multiSelectRadioButton.Checked)
            {
                if (NumericHelpers.IsDouble(_multiResponseColumnCountNumericTextBox.Text))
                {
                    if (!verifyNumCols(int.Parse(_multiResponseColumnCountNumericTextBox.Text)))
                    {
                        _tabControl.SelectedTab = _settingsTabPage;
                        _multiResponseColumnCountNumericTextBox.Focus();
                        return false;
                    }
                }
                else
                {
                    _tabControl.SelectedTab = _settingsTabPage;
                    LighthouseApplicationSingleton.Instance.DialogService.Present("You must specify an integer value greater than one for the Number of columns.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
                    _multiResponseColumnCountNumericTextBox.Focus();
                    return false;
                }
                // Constructed lists take their count from their parent list, and predefined lists
                // are counted directly. If no list is found, the count is 0.
                PredefinedList correctOrderList;
                if (_responseOptionsQuestionListUserControl.List.ListType == QListType.Constructed)
                {
                    correctOrderList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_responseOptionsQuestionListUserControl.List.Name);
                }
                else
                {
                    correctOrderList = (PredefinedList)_responseOptionsQuestionListUserControl.List;
                }
                int iOptCnt = correctOrderList?.Count ?? 0;
                if (_checkRangeCheckBox.Checked)
                {
                    // Each script box is checked against a lower bound, 0 for the minimum and 1
                    // for the maximum, and gets its label text. This holds whether the box holds a
                    // number or a script.
                    if (!_minimumChecksScriptTextBox.VerifyGreaterThanOrEqual(_minimumChecksLabel.Text, 0.0))
                    {
                        _tabControl.SelectedTab = _settingsTabPage;
                        _minimumChecksScriptTextBox.Focus();
                        return false;
                    }
                    if (!_maximumChecksScriptTextBox.VerifyGreaterThanOrEqual(_maximumChecksLabel.Text, 1.0))
                    {
                        _tabControl.SelectedTab = _settingsTabPage;
                        _maximumChecksScriptTextBox.Focus();
                        return false;
                    }
                    // The cross-checks run only when both boxes hold plain numbers; script
                    // expressions skip them. For example, min 3 with max 2 fails, and with 5
                    // options a max of 6 fails.
                    if (_minimumChecksScriptTextBox.IsNumericValue() && _maximumChecksScriptTextBox.IsNumericValue())
                    {
                        int iMinChecks = int.Parse(_minimumChecksScriptTextBox.Text);
                        int iMaxChecks = int.Parse(_maximumChecksScriptTextBox.Text);
                        if (iMinChecks > iMaxChecks)
                        {
                            _tabControl.SelectedTab = _settingsTabPage;
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify an integer greater than or equal to zero and less than or equal to the maximum number of checks for the minimum checks.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
                            _minimumChecksScriptTextBox.Focus();
                            return false;
                        }
                        if (iMaxChecks > iOptCnt)
                        {
                            _tabControl.SelectedTab = _settingsTabPage;
                            LighthouseApplicationSingleton.Instance.DialogService.Present("Please specify an integer greater than or equal to the number of minimum checks and less than or equal to the total number of response options for the maximum number of checks.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
                            _maximumChecksScriptTextBox.Focus();
                            return false;
                        }
                    }
                }
            }
            // Skip logic is checked last and applies to every format.
            if (!_skipEditorView.Verify())
            {
                _tabControl.SelectedTab = _skipLogicTabPage;
                return false;
            }
            return true;

            // Counts the options in the same way as the check-range branch. A count fails only
            // when it lies outside 1..option count and the list has options. With 4 options, 5
            // columns fails; with 0 options, any count passes. The designer limits the box to two
            // digits.
            bool verifyNumCols(int lNumCols)
            {
                PredefinedList correctOrderList;
                if (_responseOptionsQuestionListUserControl.List.ListType == QListType.Constructed)
                {
                    correctOrderList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_responseOptionsQuestionListUserControl.List.Name);
                }
                else
                {
                    correctOrderList = (PredefinedList)_responseOptionsQuestionListUserControl.List;
                }
                int iOptCnt = correctOrderList?.Count ?? 0;
                if (lNumCols < 1 || lNumCols > iOptCnt)
                {
                    if (iOptCnt > 0)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present("Number of columns must be an integer between 1 and 99 and less than or equal to the number of response options.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Expects a successful Verify first, since it parses the column text of the chosen format
        /// with int.Parse.
        /// </summary>
        public void Save()
        {
            // Replaces the Question's text objects with the ones the editors hold.
            Question.Header1Text = _header1FormattedTextEditorControl.FormattedText;
            Question.Header2Text = _header2FormattedTextEditorControl.FormattedText;
            Question.QuestionText = _questionFormattedTextEditorControl.FormattedText;
            Question.FooterText = _footerFormattedTextEditorControl.FormattedText;
            // The list control saves its own state before its ListLabel is copied into ListName.
            _responseOptionsQuestionListUserControl.Save();
            Question.ListName = _responseOptionsQuestionListUserControl.ListLabel;
            Question.RespOptFormat = _optionFormatMiniFormattedTextEditorControl.FormattedText;
            // Randomization is stored only for predefined lists; for other list types the previous
            // RandomizeRespOpts value stays.
            if (_responseOptionsQuestionListUserControl.List.ListType == QListType.Predefined)
            {
                Question.RandomizeRespOpts = _randomizeResponseOptionsCheckBox.CheckState == CheckState.Checked;
            }
            // Each format writes only its own fields. Checkbox format leaves RequireResponse
            // untouched, and dropdown format leaves NumColumns untouched.
            if (_singleResponseRadioButton.Checked)
            {
                Question.SelectType = SelectQuestionInputType.RADIO;
                Question.RequireResponse = _requireSingleResponseCheckBox.CheckState == CheckState.Checked;
                Question.NumColumns = int.Parse(_singleResponseColumnCountNumericTextBox.Text);
            }
            else if (_multiSelectRadioButton.Checked)
            {
                Question.SelectType = SelectQuestionInputType.CHECK;
                if (_allowAnyNumberCheckBox.Checked)
                {
                    Question.CheckVerType = CheckVerificationType.NONE;
                }
                else if (_checkRangeCheckBox.Checked)
                {
                    Question.CheckVerType = CheckVerificationType.RANGE;
                    Question.MinChecks = _minimumChecksScriptTextBox.Text;
                    Question.MaxChecks = _maximumChecksScriptTextBox.Text;
                }
                Question.NumColumns = int.Parse(_multiResponseColumnCountNumericTextBox.Text);
            }
            else
            {
                Question.SelectType = SelectQuestionInputType.COMBO;
                Question.RequireResponse = _singleDropdownRequiredCheckBox.CheckState == CheckState.Checked;
                Question.ComboDefaultText = _singleDropdownDefaultTextSyntaxEditor.Text;
            }
            Question.QuestWidth = _questionWidthNumericTextBox.Text;
        }

        /// <summary>
        /// Previews a copy of the project that holds only a clone of the question, so the preview
        /// is asked for question index 0. Cancellation and IgnoredException end the preview
        /// quietly; other exceptions reach the caller.
        /// </summary>
        public void ShowPreview()
        {
            try
            {
                Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject projectClone = _lighthouseProject.GetCloneWithEmptyQuestionList();
                projectClone.QuestionManager.Add(Question.Clone());
                projectClone.ShowPreview(PreviewType.Question, 0, false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (IgnoredException)
            {
            }
        }

        /// <summary>
        /// Opens the topic for the current tab and marks the request handled.
        /// </summary>
        private void SelectQuestionSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpProvider.ShowHelpTopic(_helpContextId);
            hlpevent.Handled = true;
        }

        #region Tabs
        /// <summary>
        /// Besides choosing the help topic, opening the settings tab refreshes the three read-only
        /// option-count boxes from the current list. That way the counts reflect list edits made on
        /// the response options tab. Any other tab throws.
        /// </summary>
        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_tabControl.SelectedTab == _questionTextTabPage)
            {
                _helpContextId = "select-questions";
            }
            else if (_tabControl.SelectedTab == _responseOptionsTabPage)
            {
                _helpContextId = "select-questions";
            }
            else if (_tabControl.SelectedTab == _settingsTabPage)
            {
                PredefinedList correctOrderList;
                if (_responseOptionsQuestionListUserControl.List.ListType == QListType.Constructed)
                {
                    correctOrderList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_responseOptionsQuestionListUserControl.List.Name);
                }
                else
                {
                    correctOrderList = (PredefinedList)_responseOptionsQuestionListUserControl.List;
                }
                int iOptCnt = correctOrderList?.Count ?? 0;
                // All three count boxes get the same value, whichever format is visible.
                _singleDropdownResponseCountTextBox.Text = iOptCnt.ToString();
                _multiResponseCountTextBox.Text = iOptCnt.ToString();
                _singleResponseCountTextBox.Text = iOptCnt.ToString();
                _helpContextId = "select-questions";
            }
            else if (_tabControl.SelectedTab == _skipLogicTabPage)
            {
                _helpContextId = "skip-logic";
            }
            else
            {
                throw new NotSupportedException("unknown tab");
            }
        }
        #endregion

        #region List
        /// <summary>
        /// The event carries the new list type, which is used to switch between the randomize
        /// controls and the constructed-list help text.
        /// </summary>
        private void ResponseOptionsQuestionListUserControl_ListChange(object sender, QuestionListUserControl.ListChangedEventArgs e)
        {
            UpdateRandomizationControlVisibility(e.NewListType);
        }
        #endregion

        #region Format
        /// <summary>
        /// CheckedChanged fires for the button being unchecked as well as the one being checked, so
        /// each format handler acts only on the one that becomes checked. Radio and checkbox
        /// formats allow HTML in the list, but dropdown does not.
        /// </summary>
        private void SingleResponseRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_singleResponseRadioButton.Checked)
            {
                _singleResponseSettingsGroupBox.Visible = true;
                _multiSelectSettingsGroupBox.Visible = false;
                _singleDropdownSettingsGroupBox.Visible = false;
                _responseOptionsQuestionListUserControl.AllowHtml = true;
                // Carries the column count over from the checkbox settings. For example, 3 entered
                // there shows as 3 here after switching.
                _singleResponseColumnCountNumericTextBox.Text = _multiResponseColumnCountNumericTextBox.Text;
            }
        }

        private void MultiSelectRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_multiSelectRadioButton.Checked)
            {
                _singleResponseSettingsGroupBox.Visible = false;
                _multiSelectSettingsGroupBox.Visible = true;
                _singleDropdownSettingsGroupBox.Visible = false;
                _responseOptionsQuestionListUserControl.AllowHtml = true;
                _multiResponseColumnCountNumericTextBox.Text = _singleResponseColumnCountNumericTextBox.Text;
            }
        }

        private void SingleDropdownRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_singleDropdownRadioButton.Checked)
            {
                _singleResponseSettingsGroupBox.Visible = false;
                _multiSelectSettingsGroupBox.Visible = false;
                _singleDropdownSettingsGroupBox.Visible = true;
                _responseOptionsQuestionListUserControl.AllowHtml = false;
            }
        }
        #endregion

        #region Multi-select
        /// <summary>
        /// Despite their names, these two range controls are radio buttons. This handler disables
        /// the min/max inputs, and CheckRangeCheckBox_CheckedChanged enables them again.
        /// </summary>
        private void AllowAnyNumberCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_allowAnyNumberCheckBox.Checked)
            {
                _minimumChecksLabel.Enabled = false;
                _minimumChecksScriptTextBox.Enabled = false;
                _maximumChecksLabel.Enabled = false;
                _maximumChecksScriptTextBox.Enabled = false;
            }
        }

        private void CheckRangeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_checkRangeCheckBox.Checked)
            {
                _minimumChecksLabel.Enabled = true;
                _minimumChecksScriptTextBox.Enabled = true;
                _maximumChecksLabel.Enabled = true;
                _maximumChecksScriptTextBox.Enabled = true;
                // Empty boxes get defaults: the minimum becomes "0" and the maximum becomes the
                // option count. For example, a predefined list of 7 gives "7". A list with no
                // parent or of another type gives "0".
                if (_minimumChecksScriptTextBox.Text.Trim() == "")
                {
                    _minimumChecksScriptTextBox.Text = "0";
                }
                if (_maximumChecksScriptTextBox.Text.Trim() == "")
                {
                    PredefinedList correctOrderList = null;
                    if (_responseOptionsQuestionListUserControl.List.ListType == QListType.Constructed)
                    {
                        correctOrderList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_responseOptionsQuestionListUserControl.List.Name);
                    }
                    else if (_responseOptionsQuestionListUserControl.List.ListType == QListType.Predefined)
                    {
                        correctOrderList = (PredefinedList)_responseOptionsQuestionListUserControl.List;
                    }
                    if (correctOrderList != null)
                    {
                        _maximumChecksScriptTextBox.Text = correctOrderList.Count.ToString();
                    }
                    else
                    {
                        _maximumChecksScriptTextBox.Text = "0";
                    }
                }
            }
        }
        #endregion

        #region Buttons
        /// <summary>
        /// After the question renames itself in the project, the list control, the skip editor and
        /// the title are updated to the new name.
        /// </summary>
        private void RenameButton_Click(object sender, EventArgs e)
        {
            Question.RenameQuestion(_lighthouseProject);
            _responseOptionsQuestionListUserControl.QuestionLabel = Question.Name;
            _skipEditorView.RenameQuestion(Question.Name);
            Text = "Select Question - " + Question.Name;
        }

        /// <summary>
        /// The advanced fields are copied back only when the dialog returns true; a null result
        /// counts as false.
        /// </summary>
        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            AdvancedQuestionnaireSettingsForm newForm = new AdvancedQuestionnaireSettingsForm();
            newForm.Initialize(_lighthouseProject, true, true, true, Question.ErrorString, Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(newForm, true).GetValueOrDefault())
            {
                Question.ErrorString = newForm.ErrorText;
                Question.HtmlHead = newForm.HtmlHead;
                Question.CallJavaScript = newForm.CallJavaScript;
                Question.JavaScriptCallOrder = newForm.JavaScriptCallOrder;
                Question.JavaScript = newForm.JavaScript;
            }
        }

        /// <summary>
        /// Verify and Save write the edits into Question before the preview, so those changes stay
        /// on the question even if the dialog is cancelled later. Any exception, including a failed
        /// column parse, is shown as a preview error.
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
            catch (Exception error)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("The following preview error occurred: " + error.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error, null);
            }
        }

        /// <summary>
        /// The dialog closes with an OK result only after the edits pass Verify and are saved; on
        /// failure it stays open on the tab with the problem.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (Verify())
            {
                Save();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// The designer also gives this button DialogResult.Cancel. No Save runs here, but edits
        /// already made through the text editor callbacks or Preview remain on Question.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region UpdateRandomizationControlVisibility
        /// <summary>
        /// A predefined list shows the randomize checkbox and the exclusions note and hides the
        /// constructed-list help. Any other list type shows only the help text.
        /// </summary>
        private void UpdateRandomizationControlVisibility(QListType qListType)
        {
            if (qListType == QListType.Predefined)
            {
                _randomizationHelpLabel.Visible = false;
                _randomizeResponseOptionsCheckBox.Visible = true;
                _noteExclusiveRespSpecifyNotRandLabel.Visible = true;
            }
            else
            {
                _randomizationHelpLabel.Visible = true;
                _randomizeResponseOptionsCheckBox.Visible = false;
                _noteExclusiveRespSpecifyNotRandLabel.Visible = false;
            }
        }
        #endregion
    }
}
