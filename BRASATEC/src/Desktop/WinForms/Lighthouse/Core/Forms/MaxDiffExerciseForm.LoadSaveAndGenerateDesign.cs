/*
 * Moves MaxDiff exercise settings between the `_exercise` object and the form's controls, previews
 * the exercise, switches how its design is generated and builds the design file. Load copies
 * exercise values into the controls while `_ignoreEvents` suppresses change handlers, and Save
 * copies them back, including the design parameters and the question set.
 * `_previousGenerationType` is set during Load and read by the generation-type combo handler to
 * decide whether an existing pregenerated design may be invalidated. Generating a design saves
 * first, verifies a clone of the project that holds only this exercise, runs the designer on a
 * background task behind a progress window, writes the binary design file and then shows a report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using LighthouseStudio.Core.Extensions;
using LighthouseStudio.Core.WPF.Views;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions.Interfaces;
using BRASATEC.Design.MaxDiff.Core;
using BRASATEC.Files.MaxDiff.Design.Abstractions;
using BRASATEC.Files.Writers.MaxDiff.Design.Binary;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.Shared.Validation;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class MaxDiffExerciseForm : Form, IPreviewableForm
    {
        /// <summary>
        /// Writes the control state back into `_exercise`; GenerateDesignButton_Click calls it
        /// before cloning the project so the clone reflects what is on screen.
        /// </summary>
        public void Save()
        {
            // question and label texts
            _exercise.Header1Text = _header1FormattedTextEditorControl.FormattedText;
            _exercise.Header2Text = _header2FormattedTextEditorControl.FormattedText;
            _exercise.FooterText = _footerFormattedTextEditorControl.FormattedText;
            _exercise.BestText = _bestLabelFormattedTextEditorControl.FormattedText;
            // Worst-side text is only stored when both best and worst are asked, so switching to
            // best-only keeps the earlier worst text in the exercise rather than clearing it.
            if (_askBestAndWorstRadioButton.Checked)
            {
                _exercise.WorstText = _worstLabelFormattedTextEditorControl.FormattedText;
            }
            _exercise.ItemsHeaderText = _itemsHeaderLabelFormattedTextEditorControl.FormattedText;

            // items
            _itemsQuestionListUserControl.Save();
            // The list label is read after the list control's own Save so it reflects whatever
            // that save settled on.
            _exercise.ListName = _itemsQuestionListUserControl.ListLabel;

            // format
            if (_askBestAndWorstRadioButton.Checked)
            {
                // best/worst
                _exercise.MaxDiffResponseType = MaxDiffIncludedResponses.BestAndWorst;
                // The best-and-worst combo holds eight styles, in the same order as the mapping in
                // MaxDiffExerciseForm_Load; for example, index 4 stores SPLIT_WORST_FIRST. An
                // index outside 0–7, such as -1 when nothing is selected, leaves MaxDiffStyle
                // unchanged.
                switch (_questionStyleComboBox.SelectedIndex)
                {
                    case 0:
                        _exercise.MaxDiffStyle = MaxDiffLayoutStyle.Split;
                        break;
                    case 1:
                        _exercise.MaxDiffStyle = MaxDiffLayoutStyle.Left;
                        break;
                    case 2:
                        _exercise.MaxDiffStyle = MaxDiffLayoutStyle.Right;
                        break;
                    case 3:
                        _exercise.MaxDiffStyle = MaxDiffLayoutStyle.Bottom;
                        break;
                    case 4:
                        _exercise.MaxDiffStyle = MaxDiffLayoutStyle.SPLIT_WORST_FIRST;
                        break;
                    case 5:
                        _exercise.MaxDiffStyle = MaxDiffLayoutStyle.LEFT_WORST_FIRST;
                        break;
                    case 6:
                        _exercise.MaxDiffStyle = MaxDiffLayoutStyle.RIGHT_WORST_FIRST;
                        break;
                    case 7:
                        _exercise.MaxDiffStyle = MaxDiffLayoutStyle.BOTTOM_WORST_FIRST;
                        break;
                }
            }
            else if (_askBestOnlyRadioButton.Checked)
            {
                // best only
                _exercise.MaxDiffResponseType = MaxDiffIncludedResponses.BestOnly;
                // The best-only combo has only three entries and starts at Left, so the same index
                // means a different style depending on the radio button: index 0 is Left here but
                // Split above. If neither radio button is checked, the response type and style
                // keep their old values.
                switch (_questionStyleComboBox.SelectedIndex)
                {
                    case 0:
                        _exercise.MaxDiffStyle = MaxDiffLayoutStyle.Left;
                        break;
                    case 1:
                        _exercise.MaxDiffStyle = MaxDiffLayoutStyle.Right;
                        break;
                    case 2:
                        _exercise.MaxDiffStyle = MaxDiffLayoutStyle.Bottom;
                        break;
                }
            }
            // Layout sizes are stored as the raw text of the numeric boxes, so a blank box
            // (allowed via AllowEmpty in Load) is saved as an empty string.
            _exercise.QuestWidth = _questionWidthNumericTextBox.Text;
            _exercise.TaskBorder = _taskBorderNumericTextBox.Text;
            _exercise.TaskWidth = _taskWidthNumericTextBox.Text;
            _exercise.ItemsColWidth = _itemsColWidthNumericTextBox.Text;
            _exercise.CellPadding = _cellPaddingNumericTextBox.Text;
            // Alignment indices 0–3 map to DEFAULT, LEFT, CENTER and RIGHT; any other index leaves
            // TaskAlign as it was.
            switch (_taskAlignComboBox.SelectedIndex)
            {
                case 0:
                    _exercise.TaskAlign = ElementAlignment.DEFAULT;
                    break;
                case 1:
                    _exercise.TaskAlign = ElementAlignment.LEFT;
                    break;
                case 2:
                    _exercise.TaskAlign = ElementAlignment.CENTER;
                    break;
                case 3:
                    _exercise.TaskAlign = ElementAlignment.RIGHT;
                    break;
            }
            _exercise.ItemFormat = _itemFormatMiniFormattedTextEditorControl.FormattedText;
            _exercise.AltColor1 = _altColor1ColorPickerView.Color;
            _exercise.AltColor2 = _altColor2ColorPickerView.Color;
            _exercise.BestBGColor = _bestBGColorPickerView.Color;
            if (_askBestAndWorstRadioButton.Checked)
            {
                // As with the worst label text, the worst background colour is only written in
                // best-and-worst mode.
                _exercise.WorstBGColor = _worstBgColorPickerView.Color;
            }
            _exercise.UseIndirectScaling = _useDualResponseAnchoringCheckBox.Checked;
            // Fills the existing DesignParams object in place from the design-tab controls.
            GetDesignParamsFromUI(_exercise.DesignParams);
            // Runs after the design parameters are read from the UI, passing the current SetCount
            // and `_preferredQIdx`.
            _exercise.SetQuestions(SetCount, _preferredQIdx);
        }

        /// <summary>
        /// Builds a throwaway project containing only this exercise, adds a copy of the first
        /// question whose name starts with the exercise name plus an underscore, and shows a
        /// question preview. Cancellation and IgnoredException end the preview silently.
        /// </summary>
        public void ShowPreview()
        {
            try
            {
                ILighthouseProject projectToShow = _lighthouseProject.GetCloneWithOnlyExercise(_exercise, true);

                // For an exercise named MXD the prefix is "MXD_", so the first set question, such
                // as MXD_1, is the one copied into the preview project.
                var oldGridQuestionIdx = _lighthouseProject.QuestionManager.GetFirstIdxWithPrefix(_exercise.Name + "_");
                var oldGridQuestion = _lighthouseProject.QuestionManager[oldGridQuestionIdx].Clone();

                projectToShow.QuestionManager.Add(oldGridQuestion.Clone());

                projectToShow.ShowPreview(PreviewType.Question);
            }
            catch (OperationCanceledException)
            {
            }
            catch (IgnoredException)
            {
            }
        }

        /// <summary>
        /// Copies the exercise into the controls. `_ignoreEvents` is true during the text, list and
        /// layout set-up so handlers that react to those controls do nothing. It is false only
        /// around the response-type block, and it is cleared again at the very end.
        /// </summary>
        private void MaxDiffExerciseForm_Load(object sender, EventArgs e)
        {
            _ignoreEvents = true;

            this.Text = "MaxDiff Exercise Settings - " + _exercise.Name;

            // question and label texts
            _header1FormattedTextEditorControl.Initialize(_exercise.Header1Text, _lighthouseProject, this, newValue => _exercise.Header1Text.Text = newValue);
            _header2FormattedTextEditorControl.Initialize(_exercise.Header2Text, _lighthouseProject, this, newValue => _exercise.Header2Text.Text = newValue);
            _footerFormattedTextEditorControl.Initialize(_exercise.FooterText, _lighthouseProject, this, newValue => _exercise.FooterText.Text = newValue);
            _bestLabelFormattedTextEditorControl.Initialize(_exercise.BestText, _lighthouseProject, this, newValue => _exercise.BestText.Text = newValue);
            _worstLabelFormattedTextEditorControl.Initialize(_exercise.WorstText, _lighthouseProject, this, newValue => _exercise.WorstText.Text = newValue);
            _itemsHeaderLabelFormattedTextEditorControl.Initialize(_exercise.ItemsHeaderText, _lighthouseProject, this, newValue => _exercise.ItemsHeaderText.Text = newValue);

            // The list control is capped at `_maximumItems`; the message's {0} and {1} receive the
            // current item count and the licensed limit.
            _itemsQuestionListUserControl.Initialize(_lighthouseProject, _exercise.ListName, _exercise.Name, "List", true, _maximumItems, "The number of items in the exercise ({0}) has reached the licensed number of MaxDiff items ({1}).  Please reduce the number of items or contact Northwind Research to upgrade the MaxDiff size.", null, ItemsTabHelpId);
            // An exercise with no list name adopts the name of the list the control ended up
            // showing, so Save and later lookups by name have something to match.
            if (_exercise.ListName == "")
            {
                _exercise.ListName = _itemsQuestionListUserControl.List.Name;
            }

            _itemFormatMiniFormattedTextEditorControl.Initialize(true, null);
            _itemFormatMiniFormattedTextEditorControl.FormattedText = _exercise.ItemFormat;

            // Remembers whether the list was predefined when the form opened.
            _previousIsPredefined = _itemsQuestionListUserControl.List.ListType == QListType.Predefined;
            // Looks up the exercise's list by name; if no list matches, FirstOrDefault passes
            // null. A null result is what later blocks pregenerated designs for constructed lists.
            _setListLengthArgument = _exercise.GetSetListLengthArgument(_listManager.FirstOrDefault(x => x.Name == _exercise.ListName), _calvaVelManager);

            // Events are live here so setting the radio buttons and style combo behaves like user
            // input. The radio handler is also called directly, because Checked raises no event if
            // the button is already checked, and that handler must run before SelectedIndex is
            // chosen.
            _ignoreEvents = false;

            // format
            switch (_exercise.MaxDiffResponseType)
            {
                case MaxDiffIncludedResponses.BestAndWorst:
                    _askBestAndWorstRadioButton.Checked = true;
                    optAskBestAndWorst_CheckedChanged(_askBestAndWorstRadioButton, EventArgs.Empty);
                    // Reverse of the best-and-worst mapping in Save; both switches must change
                    // together or a saved style reloads as a different one.
                    switch (_exercise.MaxDiffStyle)
                    {
                        case MaxDiffLayoutStyle.Split:
                            _questionStyleComboBox.SelectedIndex = 0;
                            break;
                        case MaxDiffLayoutStyle.Left:
                            _questionStyleComboBox.SelectedIndex = 1;
                            break;
                        case MaxDiffLayoutStyle.Right:
                            _questionStyleComboBox.SelectedIndex = 2;
                            break;
                        case MaxDiffLayoutStyle.Bottom:
                            _questionStyleComboBox.SelectedIndex = 3;
                            break;
                        case MaxDiffLayoutStyle.SPLIT_WORST_FIRST:
                            _questionStyleComboBox.SelectedIndex = 4;
                            break;
                        case MaxDiffLayoutStyle.LEFT_WORST_FIRST:
                            _questionStyleComboBox.SelectedIndex = 5;
                            break;
                        case MaxDiffLayoutStyle.RIGHT_WORST_FIRST:
                            _questionStyleComboBox.SelectedIndex = 6;
                            break;
                        case MaxDiffLayoutStyle.BOTTOM_WORST_FIRST:
                            _questionStyleComboBox.SelectedIndex = 7;
                            break;
                    }
                    break;
                case MaxDiffIncludedResponses.BestOnly:
                    _askBestOnlyRadioButton.Checked = true;
                    optAskBestOnly_CheckedChanged(_askBestOnlyRadioButton, EventArgs.Empty);
                    // A best-only exercise whose stored style is not Left, Right or Bottom, for
                    // example Split, leaves the combo's selection as the radio handler left it.
                    switch (_exercise.MaxDiffStyle)
                    {
                        case MaxDiffLayoutStyle.Left:
                            _questionStyleComboBox.SelectedIndex = 0;
                            break;
                        case MaxDiffLayoutStyle.Right:
                            _questionStyleComboBox.SelectedIndex = 1;
                            break;
                        case MaxDiffLayoutStyle.Bottom:
                            _questionStyleComboBox.SelectedIndex = 2;
                            break;
                    }
                    break;
            }

            // Handlers are suppressed again for the rest of the layout and design controls.
            _ignoreEvents = true;

            // AllowEmpty is set before Text so blank stored values are accepted as they are.
            _questionWidthNumericTextBox.AllowEmpty = true;
            _questionWidthNumericTextBox.Text = _exercise.QuestWidth;
            _taskBorderNumericTextBox.AllowEmpty = true;
            _taskBorderNumericTextBox.Text = _exercise.TaskBorder;
            _taskWidthNumericTextBox.AllowEmpty = true;
            _taskWidthNumericTextBox.Text = _exercise.TaskWidth;
            _itemsColWidthNumericTextBox.AllowEmpty = true;
            _itemsColWidthNumericTextBox.Text = _exercise.ItemsColWidth;
            _cellPaddingNumericTextBox.AllowEmpty = true;
            _cellPaddingNumericTextBox.Text = _exercise.CellPadding;
            switch (_exercise.TaskAlign)
            {
                case ElementAlignment.DEFAULT:
                    _taskAlignComboBox.SelectedIndex = 0;
                    break;
                case ElementAlignment.LEFT:
                    _taskAlignComboBox.SelectedIndex = 1;
                    break;
                case ElementAlignment.CENTER:
                    _taskAlignComboBox.SelectedIndex = 2;
                    break;
                case ElementAlignment.RIGHT:
                    _taskAlignComboBox.SelectedIndex = 3;
                    break;
            }
            // Each colour picker is initialized before its colour is assigned.
            _bestBGColorPickerView.Initialize();
            _bestBGColorPickerView.Color = _exercise.BestBGColor;
            _worstBgColorPickerView.Initialize();
            _worstBgColorPickerView.Color = _exercise.WorstBGColor;
            _altColor1ColorPickerView.Initialize();
            _altColor1ColorPickerView.Color = _exercise.AltColor1;
            _altColor2ColorPickerView.Initialize();
            _altColor2ColorPickerView.Color = _exercise.AltColor2;
            _useDualResponseAnchoringCheckBox.Checked = _exercise.UseIndirectScaling;
            // Runs the checkbox's click handler directly so anything it updates matches the loaded
            // value; setting Checked alone does not raise Click.
            chkUseIndirect_Click(null, new EventArgs());
            CheckAndFixGenerationType();   // ensure that loading this old project results in the same designparams if user clicks generate button without changing anything in GUI
            var designParams = _exercise.DesignParams;
            // Only Pregenerated and OnTheFly select an entry in the combo; any other generation
            // type leaves the combo as it was.
            switch (designParams.GenerationType)
            {
                case MaxDiffDesignGenerationType.Pregenerated:
                    cboConstructedDesignGenerated.SelectedIndex = PregeneratedDesignIndex;
                    break;
                case MaxDiffDesignGenerationType.OnTheFly:
                    cboConstructedDesignGenerated.SelectedIndex = OnTheFlyDesignIndex;
                    break;
            }
            // Seeds the value the generation-type handler compares against when the user later
            // switches to on-the-fly.
            _previousGenerationType = designParams.GenerationType;

            ShowDefaultHelp();
            // A stored value of -1 means unset, so the controls keep their defaults instead of
            // showing -1.
            if (designParams.NumItemsPerSet != -1)
            {
                ctlPredefinedNumItemsPerSet.Value = designParams.NumItemsPerSet;
                ctlPregeneratedItemsPerSet.Value = designParams.NumItemsPerSet;
                ctlOnTheFlyItemsPerSet.Value = designParams.NumItemsPerSet;
            }
            // Sets per respondent come from the number of existing questions named with the
            // exercise prefix, not from the design parameters; questions MXD_1 to MXD_12 give 12.
            // When there are none, the controls keep their defaults.
            var numSetsPerR = _lighthouseProject.QuestionManager.CountQuestionsWithPrefix(_exercise.Name + "_");
            if (numSetsPerR > 0)
            {
                ctlPredefinedNumSetsPerRespondent.Value = numSetsPerR;
                ctlPregeneratedSetsPerRespondent.Value = numSetsPerR;
                ctlOnTheFlySetsPerRespondent.Value = numSetsPerR;
            }
            if (designParams.NumVersions != -1)
            {
                ctlPredefinedNumVersions.Value = designParams.NumVersions;
                ctlPregeneratedVersions.Value = designParams.NumVersions;
            }
            if (designParams.NumIterations != -1)
            {
                ctlPredefinedNumIterations.Value = designParams.NumIterations;
                ctlPregeneratedIterations.Value = designParams.NumIterations;
            }
            if (designParams.DesignSeed != -1)
            {
                ctlPredefinedDesignSeed.Value = designParams.DesignSeed;
                ctlPregeneratedDesignSeed.Value = designParams.DesignSeed;
            }
            AllowLackingConnectivity = designParams.AllowLackingConnectivity;
            cboOnTheFlyItemOrder.SelectedIndex = ItemOrderToSelectedIndex(designParams.ItemOrder);
            ctlOnTheFlyMaxAppearances.Value = designParams.MaxAppearances;

            // The design tab is rebuilt once all its inputs are loaded and while handlers are
            // still suppressed.
            RefreshDesignTab();

            _ignoreEvents = false;

            // Called by hand so the design tab is refreshed if the form opens with that tab
            // already selected.
            tabSettings_SelectedIndexChanged(_tabControl, EventArgs.Empty);
        }

        /// <summary>
        /// Maps the selected tab to its help topic and marks the event handled so no other help is
        /// shown. A tab index outside the known set throws.
        /// </summary>
        private void MaxDiffExerciseForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            var helpPage = _tabControl.SelectedIndex switch
            {
                QuestionTextTab => QuestionTextTabHelpId,
                MaxDiffTextTab => MaxDiffTextTabHelpId,
                ItemsTab => ItemsTabHelpId,
                FormatTab => FormatTabHelpId,
                DesignTab => DesignTabHelpId,
                SkipLogicTab => SkipLogicTabHelpId,
                _ => throw new NotImplementedException("unknown tab"),
            };

            HelpProvider.ShowHelpTopic(helpPage);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The design tab is refreshed on each visit because text edited on other tabs, such as
        /// header 2, feeds into it.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(object? sender, EventArgs e)
        {
            if (_tabControl.SelectedIndex == DesignTab)
            {
                // we need to refresh the design tab since the header2 text might have been edited
                RefreshDesignTab();
            }
        }

        private void cboConstructedDesignGenerated_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changes made during Load, and any change while the list is predefined, are ignored
            // entirely.
            if (_ignoreEvents || _itemsQuestionListUserControl.List.ListType == QListType.Predefined)
            {
            }
            else
            {
                switch (cboConstructedDesignGenerated.SelectedIndex)
                {
                    case PregeneratedDesignIndex:
                        // A constructed list without a SetListLength argument cannot be
                        // pregenerated. The combo is forced back to on-the-fly, which re-enters
                        // this handler and records OnTheFly, and this call returns before
                        // refreshing.
                        if (_setListLengthArgument == null)
                        {
                            _ = LighthouseApplicationSingleton.Instance.DialogService.Present(
                                "To generate the MaxDiff design before the survey, add \"SetListLength(x)\" on a new line at the end of the constructed list logic, where \"x\" is the number of items in the constructed list.",
                                "Lighthouse Studio",
                                UserInteractionOption.OK,
                                UserInteractionIcon.Information);
                            cboConstructedDesignGenerated.SelectedIndex = OnTheFlyDesignIndex;
                            return;
                        }
                        else
                        {
                            _exercise.DesignParams.GenerationType = MaxDiffDesignGenerationType.Pregenerated;
                        }
                        break;
                    case OnTheFlyDesignIndex:
                        {
                            // Leaving a pregenerated design asks the exercise whether its design
                            // file may be invalidated. A refusal puts the combo back to
                            // Pregenerated and stops the switch; a first switch from on-the-fly
                            // needs no confirmation.
                            bool DeleteDesignFileIfComingFromPregeneratedAndExists()
                            {
                                if (_previousGenerationType == MaxDiffDesignGenerationType.Pregenerated)
                                {
                                    if (!_exercise.AllowInvalidateDesignFile())
                                    {
                                        cboConstructedDesignGenerated.SelectedIndex = PregeneratedDesignIndex;
                                        return false;
                                    }
                                }

                                return true;
                            }

                            if (!DeleteDesignFileIfComingFromPregeneratedAndExists())
                            {
                                return;
                            }

                            _exercise.DesignParams.GenerationType = MaxDiffDesignGenerationType.OnTheFly;
                        }
                        break;
                }

                RefreshDesignTab();
                // Recorded only after a switch succeeds, so a refused or redirected change does
                // not count as the previous type.
                _previousGenerationType = _exercise.DesignParams.GenerationType;
            }
        }

        private void cboQuestionStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshQuestionStylePreview();
        }

        /// <summary>
        /// The advanced dialog is used here only to edit the exercise's error text, which is copied
        /// back only when the dialog returns true.
        /// </summary>
        private void cmdAdvanced_Click(object sender, EventArgs e)
        {
            var dialog = new AdvancedQuestionnaireSettingsForm();
            dialog.Initialize(_lighthouseProject, true, false, false, _exercise.ErrorText, "", false, JavaScriptVerificationCallOrder.AFTER, "");
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true) == true)
            {
                _exercise.ErrorText = dialog.ErrorText;
            }
        }

        /// <summary>
        /// Generates and writes the design file, then shows its report. The form is disabled while
        /// the design is built and re-enabled in the outer finally. OperationCanceledException and
        /// IgnoredException end the process silently, and any other exception is reported in a
        /// dialog.
        /// </summary>
        private async void GenerateDesignButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Same SetListLength rule as the generation-type combo, checked again because the
                // combo handler skips its own check while events are ignored.
                var constructedListLacksSetListLength = _itemsQuestionListUserControl.List.ListType == QListType.Constructed && GenerationType == MaxDiffDesignGenerationType.Pregenerated && _setListLengthArgument == null;
                if (constructedListLacksSetListLength)
                {
                    _ = LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "To generate the MaxDiff design before the survey, add \"SetListLength(x)\" on a new line at the end of the constructed list logic, where \"x\" is the number of items in the constructed list.",
                        "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.Information);
                    return;
                }

                // Don't let the user proceed if MaxDiff dependencies are not met
                if (!VerifyCanGenerate())
                {
                    return;
                }

                // Save must run before the clone is made, or the verified and designed project
                // would not reflect unsaved edits in the form.
                Save();
                Enabled = false;

                var cloneProject = _lighthouseProject.GetCloneWithOnlyExercise(_exercise, false);
                ((ISupportSurveyPreviewMode)cloneProject).PrepareForPreview(null);

                // A newly created CancellationToken can never be cancelled, so study verification
                // runs to completion.
                var designCancellationToken = new CancellationToken();
                var studyVerifyResult = cloneProject.StudyVerify(null, designCancellationToken);
                // Errors or warnings open the error list, which is told whether only warnings were
                // found. A false dialog result aborts the process before any design work.
                if (studyVerifyResult.GetErrorCount() > 0 ||
                    studyVerifyResult.GetWarningCount() > 0)
                {
                    var errorListForm = new ErrorListWindow();
                    errorListForm.Initialize(studyVerifyResult, studyVerifyResult.GetErrorCount() == 0, true);
                    var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show(errorListForm, true);
                    if (dialogResult == false)
                    {
                        return;
                    }
                }

                DesignFileInfo designFileInfo = _exercise.GetDesignFileInfo(_listManager, cloneProject.QuestionManager, _calvaVelManager);

                // Without a MaxDiff license the design is marked Preview, the settings are reduced
                // to one version, and CreatePreviewDesign is used instead of the full designer.
                var isLicensed = LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(LicenseManager.ProductCode.MaxDiff);
                designFileInfo.DesignType = isLicensed ? DesignGenerationType.Generated : DesignGenerationType.Preview;

                var generationSettings = isLicensed ? GetGenerationSettings() : new MaxDiffGenerationSettings
                {
                    VersionCount = 1
                };

                ValidationResult<MaxDiffDesignerResult> designResult = new();
                var progressForm = new BRASATEC.Desktop.Wpf.Progress.ProgressWindow { Title = "Generating Design" };
                // Makes the WPF progress window owned by this WinForms form so it stays with it.
                new System.Windows.Interop.WindowInteropHelper(progressForm).Owner = Handle;
                try
                {
                    // The progress window is owned by this form and is always hidden in the inner
                    // finally, even when an error or cancellation occurs.
                    progressForm.Show();

                    var designer = new MaxDiffDesigner(null, null);
                    // The designer runs off the UI thread; ConfigureAwait(true) returns to the UI
                    // thread for the dialogs, file write and control access that follow.
                    await Task.Run(() =>
                    {
                        if (isLicensed)
                        {
                            designResult = designer.Create(designFileInfo, generationSettings, progressForm.Progress, progressForm.CancellationToken);
                        }
                        else
                        {
                            designResult = designer.CreatePreviewDesign(designFileInfo.IncludedItems, designFileInfo.SetCount, designFileInfo.ItemsPerSet, default);
                        }
                    }).ConfigureAwait(true);

                    // Picks up the progress window's token after the task ends. If the user
                    // cancelled, the throw skips writing the file and the report and is swallowed
                    // by the outer catch.
                    designCancellationToken = progressForm.CancellationToken;
                    designCancellationToken.ThrowIfCancellationRequested();

                    // The message prefers the validation message and falls back to the designer's
                    // own error message. The return still passes through both finally blocks, so
                    // the progress window is hidden and the form re-enabled.
                    if (!designResult.IsValid)
                    {
                        _ = LighthouseApplicationSingleton.Instance.DialogService.Present(designResult.ValidationMessage ?? designResult.Value.ErrorMessage, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                        return;
                    }

                    if (designResult.IsValid)
                    {
                        // The design file is written to the exercise's design path only when the
                        // result is valid.
                        MaxDiffDesignBinaryFileWriter.WriteDesign(_exercise.GetDesignFilePath(), designResult.Value.Design, designFileInfo, generationSettings);
                    }

                    // Tell user they're limited to one repeated task, since we've got 1)  no license code, or 2) the test license code
                    if (!isLicensed)
                    {
                        _ = LighthouseApplicationSingleton.Instance.DialogService.Present(
                            GlobalStrings.STR_DEMO_DESIGN_REPEATS_MAXDIFF_TASKS,
                            "Lighthouse Studio",
                            UserInteractionOption.OK, UserInteractionIcon.Warning);
                    }
                }
                finally
                {
                    progressForm?.Hide();
                }

                // The report is shown after the progress window is hidden, using the same design
                // info and settings that were written to the file.
                ShowDesignReport(true, isLicensed, designFileInfo, generationSettings, designResult.Value.Design);
            }
            catch (OperationCanceledException)
            {
            }
            catch (IgnoredException)
            {
            }
            catch (Exception ex)
            {
                // Any other failure, including one while writing the file, is shown with its
                // message; the outer finally still re-enables the form.
                _ = LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while generating the MaxDiff Design File: \n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
            finally
            {
                Enabled = true;
            }
        }
    }
}
