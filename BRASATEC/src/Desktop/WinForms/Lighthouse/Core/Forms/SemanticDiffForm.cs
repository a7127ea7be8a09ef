/*
 * Edits a semantic differential question in a dialog form. Initialize hands in the services and
 * the question, and the Load handler copies the question's settings into the controls and sets
 * which controls are enabled or visible. Change handlers keep that visibility in step as options
 * change, and the list pickers write chosen list names straight into Question. OK, Preview and the
 * skip editor's verify callback each run Verify first and call Save only if it passes; Save copies
 * control values back into Question. Preview then renders a clone of Question inside a preview
 * copy of the study. Both Initialize and the ListManager property must be set before the form
 * loads, because Load reads the services, Question and ListManager.
 */
using LighthouseStudio.Core.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using StringHelpers = BRASATEC.ZaldeVia.Modules.StringHelpers;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public partial class SemanticDiffForm : Form, IPreviewableForm
    {
        // constants
        private const int m_lResponseOptionsTab = 1;
        /// <summary>
        /// Tab page indexes Verify uses to jump to the page holding an invalid control. They follow
        /// the order the pages are added to tabSettings: Response Options is 1, Format is 2 and
        /// Skip Logic is 3.
        /// </summary>
        private const int m_lFormatTab = 2;
        private const int m_lSkipLogicTab = 3;

        // variables provided by a parent form
        private IPreviewManager _previewManager;
        /// <summary>
        /// Set once by Initialize and read by Load and the handlers, so the form must not be shown
        /// before Initialize runs.
        /// </summary>
        private IDialogService _dialogService;
        private WritePerlSymbolTable _symbolTable;
        private ICalvaVelConfiguration _configuration;
        private DataManager _dataManager;
        private IEventManager _eventManager;

        /// <summary>
        /// Used by the list pickers, by row randomization and by the preview. PickList replaces it
        /// with the picker dialog's manager, so after a pick it can differ from the study's own
        /// manager, which is why ShowPreview swaps it in.
        /// </summary>
        public IListManager ListManager { get; set; }
        /// <summary>
        /// The question being edited. Save writes into it, but so do the list pickers, the Advanced
        /// dialog and the header editor callbacks, so their changes are already in Question when
        /// Cancel closes the form.
        /// </summary>
        public SemanticDiffQuestion Question { get; private set; }
        /// <summary>
        /// Topic shown on a help request; Load sets it and tab changes switch it.
        /// </summary>
        public string HelpContextId { get; set; }

        public SemanticDiffForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the services and the question, then wires the skip editor to the question's name
        /// and skips, passing QueryVerify as its verification callback.
        /// </summary>
        public void Initialize(IPreviewManager previewManager, IDialogService dialogService, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, DataManager dataManager,
            IEventManager eventManager, System.Collections.Generic.IList<string> questionNames, System.Collections.Generic.IList<BRASATEC.ZaldeVia.Modules.EQuestionType.Enum> questionTypes,
            SemanticDiffQuestion semanticDiffQuestion)
        {
            _previewManager = previewManager;
            _dialogService = dialogService;
            _symbolTable = symbolTable;
            _configuration = configuration;
            _dataManager = dataManager;
            _eventManager = eventManager;
            Question = semanticDiffQuestion;

            ctrlSkipLogic.Initialize(Question.Name, _dataManager.LighthouseProject, Question.Skips, QueryVerify);

            // The single-line handle graphic box colours its text as HTML, the same language the
            // full editor from cmdEditSliderHandleGraphic_Click uses.
            txtSliderHandleGraphic.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
        }

        /// <summary>
        /// Verification for use in skip editor
        /// </summary>
        private System.Threading.Tasks.Task<bool> QueryVerify()
        {
            // Same validate-then-save order as OK and Preview: on failure nothing is written to
            // Question and false is returned, and on success the form state is saved before true
            // is returned. Both results are already-completed tasks.
            if (!Verify())
            {
                return System.Threading.Tasks.Task.FromResult(false);
            }
            Save();

            return System.Threading.Tasks.Task.FromResult(true);
        }

        /// <summary>
        /// Copies control values into Question without checking them, so callers run Verify first.
        /// Some fields are written only under a condition and otherwise keep their stored value:
        /// the custom scale values only when custom values are chosen, the row randomization flag
        /// only while its checkbox is offered, and all slider settings only when Slider is chosen.
        /// </summary>
        public void Save()
        {
            Question.Header1Text = ctlHeader1.FormattedText;
            Question.Header2Text = ctlHeader2.FormattedText;
            Question.FooterText = ctlFooter.FormattedText;
            Question.LeftSideFormat = ctlLeftSideListFormat.FormattedText;
            Question.RightSideFormat = ctlRightSideListFormat.FormattedText;
            Question.AnchorTextFormat = ctlAnchorTextFormat.FormattedText;
            Question.DisplayAnchorText = chkDisplayAnchorText.Checked;
            Question.CustomScalePointValues = optCustomScalePointValues.Checked;
            if (optCustomScalePointValues.Checked)
            {
                Question.LeftSideScalePointValue = ctlLeftSideScalePointValue.Text;
                Question.RightSideScalePointValue = ctlRightSideScalePointValue.Text;
            }
            Question.RequireResponse = chkRequireResponse.Checked;
            // The help label is visible exactly when UpdateRowRandomization hid the checkbox
            // because a side list is constructed; the hidden checkbox's value is then not saved.
            if (!lblRandomizationHelp.Visible)
            {
                Question.RandomizeRowListItems = chkRandomizeListItemOrder.Checked;
            }
            // The three column radio buttons share a group box, so at most one is checked; None
            // maps to both flags being false.
            Question.RandomizeColumnLists = optColumnRandomizationLists.Checked;
            Question.RandomizeColumnListItems = optColumnRandomizationListItems.Checked;
            Question.QuestWidth = ctlQuestionWidth.Text;
            Question.LeftRightColWidth = ctlLeftRightColWidth.Text;
            Question.CellBorder = ctlCellBorder.Text;
            Question.CellPadding = ctlCellPadding.Text;
            Question.AltColor1 = ctlAltColor1.Color;
            Question.AltColor2 = ctlAltColor2.Color;
            Question.Slider = optSlider.Checked;
            if (optSlider.Checked)
            {
                // The combo index becomes an EStartPosition value, which is cast by its underlying
                // number to SemanticDifferentialStartPosition, so the two enumerations must keep
                // matching values. Load casts the other way.
                Question.SliderHandleStartPosition = (SemanticDifferentialStartPosition)EStartPosition.OptionToEnum(cboSliderHandleStartPosition.SelectedIndex);
                if (Question.SliderHandleStartPosition == SemanticDifferentialStartPosition.Custom)
                {
                    Question.CustomSliderHandleStartPosition = ctlCustomSliderHandleStartPosition.Text;
                }
                Question.SliderHandleColor = ctlSliderHandleColor.Color;
                Question.SliderBarColor = ctlSliderBarColor.Color;
                // The edit box holds a single line; SingleToMultiLine restores the multi-line form
                // that Load flattened with MultiToSingleLine.
                Question.SliderHandleGraphic = StringHelpers.SingleToMultiLine(txtSliderHandleGraphic.Text);
            }
        }

        /// <summary>
        /// Adds a clone of Question, not the control values, to a preview copy of the global study
        /// and previews it, so Save must run first, as cmdPreview_Click does.
        /// </summary>
        public void ShowPreview()
        {
            // make a preview copy of the current study
            Study pTmpStudy;
            try
            {
                // The async clone is waited on synchronously; a cancellation or IgnoredException
                // ends the preview silently, with no message.
                pTmpStudy = GlobalVariablesSingleton.Study.GetPreviewCloneAsync(false).GetAwaiter().GetResult();
            }
            catch (OperationCanceledException) { return; }
            catch (IgnoredException) { return; }

            // add the question to the copy
            pTmpStudy.QuestionManager.Add(Question.Clone());

            // preview the question with the temporary study
            var originalList = GlobalVariablesSingleton.Study.ListManager;
            // For the preview, the global study's list manager is replaced by this form's one so
            // that lists picked or edited in this dialog are used; the finally block puts the
            // original back even when previewing throws.
            GlobalVariablesSingleton.Study.ListManager = ListManager;
            try
            {
                _previewManager.PreviewStudy(pTmpStudy, _dataManager, PreviewType.Question, _symbolTable, _configuration);
            }
            catch (Exception e)
            {
                // Preview failures are shown to the user instead of propagating out of the click
                // handler.
                _dialogService.Present("The following preview error occurred:\n\n" + e.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Stop);
            }
            finally
            {
                if (originalList != null)
                    GlobalVariablesSingleton.Study.ListManager = originalList;
            }
        }

        /// <summary>
        /// Runs its checks in a fixed order and stops at the first failure, switching to the tab
        /// that holds the offending control and focusing it before returning false. Of these
        /// checks, only the anchor-text rule presents a message from this method.
        /// </summary>
        public bool Verify()
        {
            if (optListAsScalePointValues.Checked)
            {
                // Using the anchor list as saved values requires the anchor text to be displayed;
                // for example, list-as-values selected with the display box unchecked fails here.
                if (!chkDisplayAnchorText.Checked)
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lResponseOptionsTab];
                    chkDisplayAnchorText.Focus();
                    _dialogService.Present("\"" + chkDisplayAnchorText.Text + "\" must be checked if \"" + optListAsScalePointValues.Text + "\" is selected.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    return false;
                }
            }

            if (optCustomScalePointValues.Checked)
            {
                if (!ctlLeftSideScalePointValue.VerifyIsNumericOrScript(lblLeftSideScalePointValue.Text))
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lResponseOptionsTab];
                    ctlLeftSideScalePointValue.Focus();
                    return false;
                }

                if (!ctlRightSideScalePointValue.VerifyIsNumericOrScript(lblRightSideScalePointValue.Text))
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lResponseOptionsTab];
                    ctlRightSideScalePointValue.Focus();
                    return false;
                }

                // Equality is compared only when the left value is numeric: left 3 and right 3
                // fails, while a script on the left skips the comparison.
                if (ctlLeftSideScalePointValue.IsNumericValue() && !ctlRightSideScalePointValue.VerifyNotEqual(lblRightSideScalePointValue.Text,
                    NumericHelpers.StringToDouble(ctlLeftSideScalePointValue.Text)))
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lResponseOptionsTab];
                    ctlRightSideScalePointValue.Focus();
                    return false;
                }
            }

            // if the slider is selected
            if (optSlider.Checked && (EStartPosition.OptionToEnum(cboSliderHandleStartPosition.SelectedIndex) == EStartPosition.Enum.CUSTOM))
            {
                // The custom start position is checked only when the slider format is chosen with
                // the Custom option, the same case in which Save stores it.
                if (!ctlCustomSliderHandleStartPosition.VerifyIsNumericOrScript(lblSliderHandleStartPosition.Text))
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lFormatTab];
                    ctlCustomSliderHandleStartPosition.Focus();
                    return false;
                }
            }

            // validate skip logic
            if (!ctrlSkipLogic.Verify())
            {
                // Skip logic is checked last, so any field error on the other tabs is reported
                // first.
                tabSettings.SelectedTab = tabSettings.TabPages[m_lSkipLogicTab];
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the exact empty string maps to the placeholder, which is the same text the designer
        /// uses for the initial labels.
        /// </summary>
        private void UpdateListLabel(Label label, string strListName)
        {
            if (strListName != "")
            {
                label.Text = strListName;
            }
            else
            {
                label.Text = "<not specified>";
            }
        }

        /// <summary>
        /// Ties the anchor list button, the format editor and the label to the Display checkbox.
        /// The label is refreshed from Question.AnchorTextList each time it is shown.
        /// </summary>
        private void UpdateAnchorTextDisplay()
        {
            if (chkDisplayAnchorText.Checked)
            {
                cmdAnchorText.Enabled = true;
                ctlAnchorTextFormat.Enabled = true;

                lblAnchorText.Visible = true;
                UpdateListLabel(lblAnchorText, Question.AnchorTextList);
            }
            else
            {
                cmdAnchorText.Enabled = false;
                ctlAnchorTextFormat.Enabled = false;
                lblAnchorText.Visible = false;
            }
        }

        /// <summary>
        /// Enables the left and right value boxes and their labels only for custom saved values;
        /// their text is kept while they are disabled, but Save ignores it then.
        /// </summary>
        private void UpdateCustomScalePointValuesDisplay()
        {
            if (optCustomScalePointValues.Checked)
            {
                lblLeftSideScalePointValue.Enabled = true;
                ctlLeftSideScalePointValue.Enabled = true;

                lblRightSideScalePointValue.Enabled = true;
                ctlRightSideScalePointValue.Enabled = true;
            }
            else
            {
                lblLeftSideScalePointValue.Enabled = false;
                ctlLeftSideScalePointValue.Enabled = false;

                lblRightSideScalePointValue.Enabled = false;
                ctlRightSideScalePointValue.Enabled = false;
            }
        }

        /// <summary>
        /// The slider group is hidden for the radio-button format; its values stay in the controls
        /// and Save skips them.
        /// </summary>
        private void UpdateSliderDisplay()
        {
            fraSliderSettings.Visible = optSlider.Checked;
        }

        private void UpdateCustomSliderHandleStartPositionDisplay()
        {
            var bVisible = false;

            // The -1 check keeps OptionToEnum from being called while nothing is selected, as when
            // the combo is still empty before Load fills it.
            if (cboSliderHandleStartPosition.SelectedIndex > -1 && EStartPosition.OptionToEnum(cboSliderHandleStartPosition.SelectedIndex) == EStartPosition.Enum.CUSTOM)
            {
                bVisible = true;
            }

            ctlCustomSliderHandleStartPosition.Visible = bVisible;
        }

        private void UpdateRowRandomization()
        {
            // The row checkbox is offered only when neither side list is constructed. A name that
            // GetListByName cannot resolve counts as not constructed. For example, a constructed
            // left list with a predefined right list hides the checkbox and shows the help label
            // about Randomize( ) instead.
            var bRandomizeListItemOrderVisible = true;

            var lst = ListManager.GetListByName(Question.LeftSideList);
            if (lst != null && lst.ListType == QListType.Constructed)
            {
                bRandomizeListItemOrderVisible = false;
            }

            lst = ListManager.GetListByName(Question.RightSideList);
            if (lst != null && lst.ListType == QListType.Constructed)
            {
                bRandomizeListItemOrderVisible = false;
            }

            chkRandomizeListItemOrder.Visible = bRandomizeListItemOrderVisible;
            // The illustration and the tip icon appear only while row randomization is both
            // offered and switched on.
            imgRandRows.Visible = bRandomizeListItemOrderVisible && chkRandomizeListItemOrder.Checked;
            imgRowRandTip.Visible = bRandomizeListItemOrderVisible && chkRandomizeListItemOrder.Checked;

            lblRandomizationHelp.Visible = !bRandomizeListItemOrderVisible;
        }

        private string PickList(string strListSuffix, string strListName, Label lblList)
        {
            // Opens the response options dialog on the current list name and returns the name it
            // ends with, which the caller stores in Question. The dialog's list manager then
            // replaces ListManager, so lists created or edited there are kept for later picks and
            // for the preview.
            var choiceName = strListName;
            using (var dlg = new BRASATEC.ZaldeVia.Forms.frmResponseOpts())
            {
                dlg.AllowHtml = true;
                dlg.ListItemFrameText = "Response Options";
                // The cast needs ListManager to hold the concrete ListManager class; any other
                // IListManager implementation throws InvalidCastException here.
                dlg.ListManager = (ListManager)ListManager;
                dlg.QuestName = Question.Name;
                dlg.ListSuffix = strListSuffix;
                dlg.ListName = strListName;
                _dialogService.Show(dlg, true);
                ListManager = dlg.ListManager;
                choiceName = dlg.ListName;
            }
            lblList.Text = choiceName;

            return choiceName;
        }

        #region Events

        private async void cmdRename_Click(object sender, EventArgs e)
        {
            // rename the question
            await StudyHelpers.RenameQuestionAsync(Question, GlobalVariablesSingleton.Study, _symbolTable, _eventManager, _dialogService);
            // Once the rename call completes, the title and the skip editor are refreshed with
            // whatever name Question now has.
            Text = "Semantic Differential Question - " + Question.Name;
            ctrlSkipLogic.RenameQuestion(Question.Name);
        }

        private void cmdAdvanced_Click(object sender, EventArgs e)
        {
            var dlgAdvancedQuestionnaireSettings = new AdvancedQuestionnaireSettingsForm();
            dlgAdvancedQuestionnaireSettings.Initialize(_dataManager.LighthouseProject, true, true, true, Question.ErrorString, Question.HtmlHead, Question.CallJavaScript,
                Question.JavaScriptCallOrder, Question.JavaScript);

            // The advanced settings are copied back only when the dialog returns true; otherwise
            // Question keeps its previous values.
            if (_dialogService.Show(dlgAdvancedQuestionnaireSettings, true) == true)
            {
                Question.ErrorString = dlgAdvancedQuestionnaireSettings.ErrorText;
                Question.HtmlHead = dlgAdvancedQuestionnaireSettings.HtmlHead;
                Question.CallJavaScript = dlgAdvancedQuestionnaireSettings.CallJavaScript;
                Question.JavaScriptCallOrder = dlgAdvancedQuestionnaireSettings.JavaScriptCallOrder;
                Question.JavaScript = dlgAdvancedQuestionnaireSettings.JavaScript;
            }
        }

        /// <summary>
        /// Preview needs valid, saved state because ShowPreview clones Question instead of reading
        /// the controls.
        /// </summary>
        private void cmdPreview_Click(object sender, EventArgs e)
        {
            // make sure that the question is valid
            if (!Verify())
                return;

            // save everything
            Save();

            // preview the question
            ShowPreview();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // make sure that the question is valid
            if (!Verify())
                return;

            // save everything
            Save();

            // The result is set only after a successful verify and save; an invalid form stays
            // open on the offending tab.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult.Cancel, so the form closes with Cancel,
            // though Question already holds any changes written directly by the pickers, Advanced
            // or the header callbacks.
            Close();
        }

        /// <summary>
        /// Fills the controls from Question in an order the handlers depend on. Several Update
        /// calls follow property sets that also raise change events, because an event fires only
        /// when the value actually changes. For example, if DisplayAnchorText is false the checkbox
        /// stays unchecked, no event fires, and the explicit call is what disables the anchor
        /// controls.
        /// </summary>
        private void dlgSemanticDiff_Load(object sender, EventArgs e)
        {
            Text = "Semantic Differential Question - " + Question.Name;

            HelpContextId = "SemanticDifferential";

            ctlRightSideScalePointValue.Initialize(_dataManager.LighthouseProject);
            ctlLeftSideScalePointValue.Initialize(_dataManager.LighthouseProject);
            ctlCustomSliderHandleStartPosition.Initialize(_dataManager.LighthouseProject);

            // These numbers are passed on unchanged; their meaning is defined by
            // FormatEditorSmall.AlignEnums (the alignments the format editor offers).
            var colorArray = new[] { 8, 0, 1, 2, 7 };
            ctlAnchorTextFormat.AlignEnums = colorArray.ToList();
            ctlLeftSideListFormat.AlignEnums = null;
            ctlRightSideListFormat.AlignEnums = null;

            // The combo is filled and set to the default option before the slider branch, so a
            // radio-button question still has a valid selection; setting SelectedIndex also raises
            // SelectedIndexChanged.
            cboSliderHandleStartPosition.Items.AddRange(EStartPosition.GetOptions());
            cboSliderHandleStartPosition.SelectedIndex = EStartPosition.EnumToOption(EStartPosition.Enum.DEFAULT);

            // headers and footer
            ctlHeader1.Initialize(Question.Header1Text, _dialogService, this, (newValue) => Question.Header1Text.Text = newValue);
            // Each editor also gets a callback that writes edited text straight into the matching
            // FormattedText object, apart from Save copying FormattedText back.
            ctlHeader2.Initialize(Question.Header2Text, _dialogService, this, (newValue) => Question.Header2Text.Text = newValue);
            ctlFooter.Initialize(Question.FooterText, _dialogService, this, (newValue) => Question.FooterText.Text = newValue);

            // left and right topic lists
            ctlLeftSideListFormat.FormattedText = Question.LeftSideFormat;
            ctlRightSideListFormat.FormattedText = Question.RightSideFormat;

            // anchor text list
            ctlAnchorTextFormat.FormattedText = Question.AnchorTextFormat;

            // Set randomization image
            imgRandRows.Image = Resources.SemanticDiffRowRandomization;

            // left-side list
            UpdateListLabel(lblLeftSideList, Question.LeftSideList);

            // right-side list
            UpdateListLabel(lblRightSideList, Question.RightSideList);

            // row randomization
            UpdateRowRandomization();

            // display anchor text
            chkDisplayAnchorText.Checked = Question.DisplayAnchorText;
            UpdateAnchorTextDisplay();

            // scale point values
            if (Question.CustomScalePointValues)
            {
                // Both saved-values options sit in one group box, so checking one clears the
                // other; the stored custom values are loaded only in the custom case.
                optCustomScalePointValues.Checked = true;
                ctlLeftSideScalePointValue.Text = Question.LeftSideScalePointValue;
                ctlRightSideScalePointValue.Text = Question.RightSideScalePointValue;
            }
            else
            {
                optListAsScalePointValues.Checked = true;
            }
            UpdateCustomScalePointValuesDisplay();

            // require response
            chkRequireResponse.Checked = Question.RequireResponse;

            // randomize list order
            chkRandomizeListItemOrder.Checked = Question.RandomizeRowListItems;

            // Setting the row checkbox above re-runs UpdateRowRandomization through its handler
            // when the value changes. The column options share a group box, so if both flags are
            // stored true, the later assignment leaves only "switch individual items" checked; if
            // both are false, None is checked explicitly.
            optColumnRandomizationLists.Checked = Question.RandomizeColumnLists;
            optColumnRandomizationListItems.Checked = Question.RandomizeColumnListItems;
            if (!optColumnRandomizationLists.Checked && !optColumnRandomizationListItems.Checked)
                optColumnRandomizationNone.Checked = true;

            // Makes the column illustration match the final selection, whichever change events
            // fired above.
            UpdateColumnRandomization();

            // question widths
            ctlQuestionWidth.Text = Question.QuestWidth;
            ctlLeftRightColWidth.Text = Question.LeftRightColWidth;
            ctlCellBorder.Text = Question.CellBorder;
            ctlCellPadding.Text = Question.CellPadding;

            // alternating colors
            ctlAltColor1.Initialize(_dialogService);
            ctlAltColor1.Color = Question.AltColor1;
            ctlAltColor2.Initialize(_dialogService);
            ctlAltColor2.Color = Question.AltColor2;

            // slider or radio button
            optSlider.Checked = Question.Slider;
            // Exactly one of the two format options ends up checked, so UpdateSliderDisplay below
            // sees the stored format.
            optRadio.Checked = !Question.Slider;

            // colors
            ctlSliderHandleColor.Initialize(_dialogService);
            ctlSliderBarColor.Initialize(_dialogService);

            // slider
            if (optSlider.Checked)
            {
                // Stored slider settings are loaded only for slider questions; the cast back to
                // EStartPosition relies on the same matching values as Save.
                cboSliderHandleStartPosition.SelectedIndex = EStartPosition.EnumToOption((EStartPosition.Enum)Question.SliderHandleStartPosition);
                if (Question.SliderHandleStartPosition == SemanticDifferentialStartPosition.Custom)
                {
                    ctlCustomSliderHandleStartPosition.Text = Question.CustomSliderHandleStartPosition;
                }
                ctlSliderHandleColor.Color = Question.SliderHandleColor;
                ctlSliderBarColor.Color = Question.SliderBarColor;
                // The stored graphic is flattened to one line because the edit box's document is
                // single-line.
                txtSliderHandleGraphic.Text = StringHelpers.MultiToSingleLine(Question.SliderHandleGraphic);
            }
            // These display updates run last, so visibility reflects every value set above.
            UpdateCustomSliderHandleStartPositionDisplay();
            UpdateSliderDisplay();
        }

        private void cboSliderHandleStartPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateCustomSliderHandleStartPositionDisplay();
        }

        private void chkDisplayAnchorText_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAnchorTextDisplay();
        }

        private void optCustomScalePointValues_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCustomScalePointValuesDisplay();
        }

        private void optSlider_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSliderDisplay();
        }

        private void cmdSliderHandleGraphic_Click(object sender, EventArgs e)
        {
            // On success the box is replaced with the GraphicsPath() script tag followed by the
            // name returned from AddToGraphicsFolder.
            if (StudyHelpers.AddToGraphicsFolder(_dialogService, this, "Slider Handle Graphic",
                "Graphics Files (*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg)|*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg", out var strNewGraphicWithoutExtension))
            {
                txtSliderHandleGraphic.Text = "[%GraphicsPath()%]" + strNewGraphicWithoutExtension;
            }
        }

        private void cmdEditSliderHandleGraphic_Click(object sender, EventArgs e)
        {
            // Edits the graphic in the full HTML editor: the single line is expanded for editing
            // and flattened back only when the dialog returns true.
            using (var dlg = new SyntaxEditorForm(GlobalVariablesSingleton.Study, _dialogService)
            {
                EditText = StringHelpers.SingleToMultiLine(txtSliderHandleGraphic.Text),
                HtmlToolBar = false,
                Language = LanguageSyntaxSingletons.HtmlLanguage
            })
            {
                var dlgResult = _dialogService.Show(dlg, true);
                if (dlgResult == true)
                {
                    txtSliderHandleGraphic.Text = StringHelpers.MultiToSingleLine(dlg.EditText);
                }
            }
        }

        private void cmdLeftSideList_Click(object sender, EventArgs e)
        {
            Question.LeftSideList = PickList("LeftList", Question.LeftSideList, lblLeftSideList);
            // A new side list can change whether a constructed list is in use, so row
            // randomization is re-evaluated; the anchor list pick does not affect it.
            UpdateRowRandomization();
        }

        private void cmdAnchorText_Click(object sender, EventArgs e)
        {
            Question.AnchorTextList = PickList("ScaleList", Question.AnchorTextList, lblAnchorText);
        }

        private void cmdRightSideList_Click(object sender, EventArgs e)
        {
            Question.RightSideList = PickList("RightList", Question.RightSideList, lblRightSideList);
            UpdateRowRandomization();
        }

        private void imgRowRandTip_Click(object sender, EventArgs e)
        {
            // Shown from the tip icon beside the row illustration, which is visible only while row
            // randomization is on.
            var strText = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the list will not be randomized (based on the Left-Side list).";
            _dialogService.Present(strText, "Lighthouse Studio Tip", UserInteractionOption.OK, UserInteractionIcon.Information);
        }

        private void optColumnRandomizationLists_CheckedChanged(object sender, EventArgs e)
        {
            UpdateColumnRandomization();
        }

        private void optColumnRandomizationListItems_CheckedChanged(object sender, EventArgs e)
        {
            UpdateColumnRandomization();
        }

        private void optColumnRandomizationNone_CheckedChanged(object sender, EventArgs e)
        {
            UpdateColumnRandomization();
        }

        private void UpdateColumnRandomization()
        {
            // Picks the illustration for the checked column option and hides it when None is
            // checked or no option is checked.
            if (optColumnRandomizationLists.Checked)
            {
                imgRandCols.Image = Resources.SemanticDiffColColRandomization;
                imgRandCols.Visible = true;
            }
            else if (optColumnRandomizationListItems.Checked)
            {
                imgRandCols.Image = Resources.SemanticDiffColRowRandomization;
                imgRandCols.Visible = true;
            }
            else
            {
                // None
                imgRandCols.Visible = false;
            }
        }

        private void dlgSemanticDiff_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            global::BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled stops the help request from being passed on after this
            // topic is shown.
            hlpevent.Handled = true;
        }

        private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tabs 0 to 2 share the question topic and tab 3 uses the skip logic topic; any other
            // index leaves the current topic.
            switch (tabSettings.SelectedIndex)
            {
                case 0:
                    HelpContextId = "SemanticDifferential";
                    break;
                case 1:
                    HelpContextId = "SemanticDifferential";
                    break;
                case 2:
                    HelpContextId = "SemanticDifferential";
                    break;
                case 3:
                    HelpContextId = "HID_WEB_SKIPS";
                    break;
            }
        }

        private void chkRandomizeListItemOrder_CheckedChanged(object sender, EventArgs e)
        {
            // Re-run so that the row illustration and the tip icon follow the checkbox.
            UpdateRowRandomization();
        }
        #endregion Events
    }
}
