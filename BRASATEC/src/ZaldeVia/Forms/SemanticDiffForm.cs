/*
 * Drives a modal dialog that edits one semantic differential question: the Load handler copies the
 * question's settings into the controls, Verify checks them, and Save writes them back. Question,
 * ListManager, QuestionNames and QuestionTypes must be set before the form loads, because Load
 * reads all of them. OK and Preview both run Verify and then Save, and so does the skip editor's
 * QueryVerify event, so every path that commits edits goes through the same checks. Several Update
 * helpers enable, hide or swap controls whenever a related option changes. GetControls exposes the
 * form's controls to a script layer by fixed names, and it only lists the controls of the tab that
 * is currently selected.
 */
#region Usings

using LighthouseStudio.Core.Layout;
using LighthouseStudio.Core.Properties;
using BRASATEC.LighthouseStudio.Base;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Web.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WPF.Core;
using EListType = BRASATEC.ZaldeVia.Modules.EListType;
using HelpProvider = BRASATEC.Windows.Application.HelpProvider;
using IList = BRASATEC.ZaldeVia.Interfaces.IList;
using IListManager = BRASATEC.ZaldeVia.Classes.IListManager;
using NumericHelpers = BRASATEC.ZaldeVia.Modules.NumericHelpers;
using StudyHelpers = BRASATEC.ZaldeVia.Modules.StudyHelpers;

#endregion

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class SemanticDiffForm : Form, AldeTix.Wcf.Interfaces.IJintControlProviderForm, IPreviewableForm
    {
        /// <summary>
        /// Kept from the constructor and passed on to the skip editor's Initialize and to the
        /// PreviewManager used by ShowPreview.
        /// </summary>
        private readonly IDialogService _dialogService;
        private readonly ZalmeRex.Core.ILicenseManager _licenseManager;
        /// <summary>
        /// Tab indexes. They must match the order in which InitializeComponent adds the four pages
        /// to tabSettings, because Verify, the help switch and GetControls all select or test tabs
        /// by these numbers.
        /// </summary>
        private const int m_lQuestionTextTab = 0;
        private const int m_lResponseOptionsTab = 1;
        private const int m_lFormatTab = 2;
        private const int m_lSkipLogicTab = 3;

        /// <summary>
        /// The first three tabs share one help topic. Only the skip logic tab uses its own topic,
        /// which is also handed to the skip editor in Load.
        /// </summary>
        private const string m_strQuestionTextTabHelpId = "SemanticDifferential";
        private const string m_strResponseOptionsTabHelpId = "SemanticDifferential";
        private const string m_strFormatTabHelpId = "SemanticDifferential";
        private const string m_strSkipLogicTabHelpId = "HID_WEB_SKIPS";

        /// <summary>
        /// PickList replaces this with the list manager returned by the list dialog, so it can
        /// point to a different instance after the user picks a list.
        /// </summary>
        public ListManager ListManager { get; set; }
        public List<string> QuestionNames { get; set; }
        public List<EQuestionType.Enum> QuestionTypes { get; set; }
        /// <summary>
        /// Question is read on Load and written to directly by Save, the header editor callbacks,
        /// the list pickers, the Advanced dialog and Rename, so edits land on this instance before
        /// OK is pressed.
        /// </summary>
        public SemanticDiffQuestion Question { get; set; }

        /// <summary>
        /// Holds the help topic for F1. Load sets it first, and the tab change handler updates it
        /// later.
        /// </summary>
        public string HelpContextId { get; set; }

        public SemanticDiffForm(IDialogService dialogService, ZalmeRex.Core.ILicenseManager licenseManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            // InitializeComponent creates txtSliderHandleGraphic, so it must run before the next
            // line sets that editor's language.
            InitializeComponent();
            txtSliderHandleGraphic.Document.Language = (ActiproSoftware.SyntaxEditor.SyntaxLanguage)GlobalVariablesSingleton.HtmlLanguage;
        }

        /// <summary>
        /// Copies the control values into Question. Some settings are written only under a
        /// condition, and in the other cases Question keeps its earlier values rather than being
        /// cleared.
        /// </summary>
        public void Save()
        {
            // Save 'question options' to instance.
            Question.Header1Text = ctlHeader1.FormattedText;
            Question.Header2Text = ctlHeader2.FormattedText;
            Question.FooterText = ctlFooter.FormattedText;
            Question.LeftSideFormat = ctlLeftSideListFormat.FormattedText;
            Question.RightSideFormat = ctlRightSideListFormat.FormattedText;
            Question.AnchorTextFormat = ctlAnchorTextFormat.FormattedText;
            Question.DisplayAnchorText = chkDisplayAnchorText.Checked;

            // The custom left and right values are stored only when custom values are chosen. If
            // the list is used instead, the previously stored custom values stay on the question
            // untouched.
            Question.CustomScalePointValues = optCustomScalePointValues.Checked;
            if (optCustomScalePointValues.Checked)
            {
                Question.LeftSideScalePointValue = ctlLeftSideScalePointValue.Text;
                Question.RightSideScalePointValue = ctlRightSideScalePointValue.Text;
            }

            Question.RequireResponse = chkRequireResponse.Checked;

            // While the constructed-list help label reports itself visible, the row randomization
            // checkbox is hidden, and its value is not written.
            if (!lblRandomizationHelp.Visible)
            {
                Question.RandomizeRowListItems = chkRandomizeListItemOrder.Checked;
            }

            // The two column randomization flags come from mutually exclusive radio buttons, so at
            // most one of them is true. Both are false when "None" is selected.
            Question.RandomizeColumnLists = optColumnRandomizationLists.Checked;
            Question.RandomizeColumnListItems = optColumnRandomizationListItems.Checked;
            Question.QuestWidth = ctlQuestionWidth.Text;
            Question.LeftRightColWidth = ctlLeftRightColWidth.Text;
            Question.CellBorder = ctlCellBorder.Text;
            Question.CellPadding = ctlCellPadding.Text;
            Question.AltColor1 = ctlAltColor1.Color;
            Question.AltColor2 = ctlAltColor2.Color;
            Question.Slider = optSlider.Checked;
            // Start position, colours and graphic are only saved when the slider format is chosen.
            // Choosing radio buttons leaves any earlier slider settings on the question.
            if (optSlider.Checked)
            {
                // The combo box index is mapped back to the enum through EStartPosition. This is
                // the reverse of EnumToOption, which Load uses to fill the box.
                Question.SliderHandleStartPosition = EStartPosition.OptionToEnum(cboSliderHandleStartPosition.SelectedIndex);
                if (Question.SliderHandleStartPosition == EStartPosition.Enum.CUSTOM)
                {
                    Question.CustomSliderHandleStartPosition = ctlCustomSliderHandleStartPosition.Text;
                }

                Question.SliderHandleColor = ctlSliderHandleColor.Color;
                Question.SliderBarColor = ctlSliderBarColor.Color;
                // The handle graphic is edited in a one-line box, so it is turned back into
                // multi-line form before it is stored.
                Question.SliderHandleGraphic = StringHelpers.SingleToMultiLine(txtSliderHandleGraphic.Text);
            }
        }

        /// <summary>
        /// Builds a preview study from a clone of the global study plus a clone of this question.
        /// For the duration of the preview, it points the global study at this form's list manager.
        /// </summary>
        public void ShowPreview()
        {
            // Note: PreviewManager.PreviewStudy doesn't currently accept a ListManager or QuestionManager as params, but relies on the GlobalVariablesSingleton.
            var previewStudy = GlobalVariablesSingleton.Study.GetPreviewClone();
            previewStudy.QuestionManager.Add(Question.Clone());  // OK,Cancel Issue : changes to question clone are saved to the Instance.

            var previousListManager = GlobalVariablesSingleton.Study.ListManager;
            // The preview code reads lists from the global study, so the form's ListManager, which
            // may hold lists just created in PickList, is swapped in temporarily.
            GlobalVariablesSingleton.Study.ListManager = ListManager;

            var previewManager = new PreviewManager(_licenseManager);
            try
            {
                previewManager.PreviewStudy(previewStudy, EPreviewType.Enum.QUESTION, 0);
            }
            catch (Exception ex)
            {
                // Preview errors are shown as a warning and do not propagate, so the dialog stays
                // open.
                MessageBox.Show("The following preview error occurred:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            finally
            {
                // The global study gets its earlier list manager back only when it had one. If it
                // was null, the form's manager stays on the study after the preview.
                if (previousListManager != null)
                {
                    GlobalVariablesSingleton.Study.ListManager = previousListManager;
                }
            }
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure. Each failure switches
        /// to the tab that holds the offending control and focuses that control when there is one.
        /// Returns true only when all checks pass, including the skip editor's own check.
        /// </summary>
        public bool Verify()
        {
            // Stored but not read again, so a failed check leaves the tab it switched to selected.
            var tabPage = tabSettings.SelectedTab;

            // Using the anchor text list as saved values needs that list to be displayed, so this
            // combination is rejected with a message that quotes both control captions.
            if (optListAsScalePointValues.Checked && !chkDisplayAnchorText.Checked)
            {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lResponseOptionsTab];
                chkDisplayAnchorText.Focus();
                MessageBox.Show("\"" + chkDisplayAnchorText.Text + "\" must be checked if \"" + optListAsScalePointValues.Text + "\" is selected.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (optCustomScalePointValues.Checked)
            {
                // Each custom value may be a number or a script. The label text is passed in,
                // presumably so the control can name the field in its own message, because no
                // message box is shown here.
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

                // The not-equal check only runs when the left text is a plain number. Its parsed
                // value, for example "1" giving 1.0, is handed to the right-side check. A script
                // on the left skips this comparison.
                if (ctlLeftSideScalePointValue.IsNumericValue() && !ctlRightSideScalePointValue.VerifyNotEqual(lblRightSideScalePointValue.Text, NumericHelpers.StringToDouble(ctlLeftSideScalePointValue.Text, false)))
                {
                    tabSettings.SelectedTab = tabSettings.TabPages[m_lResponseOptionsTab];
                    ctlRightSideScalePointValue.Focus();
                    return false;
                }
            }

            // The custom start position is only checked when the slider is chosen and the combo
            // box maps to CUSTOM. In every other case, whatever text is in that box is ignored.
            if (optSlider.Checked && EStartPosition.OptionToEnum(cboSliderHandleStartPosition.SelectedIndex) == EStartPosition.Enum.CUSTOM && !ctlCustomSliderHandleStartPosition.VerifyIsNumericOrScript(lblSliderHandleStartPosition.Text))
            {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lFormatTab];
                ctlCustomSliderHandleStartPosition.Focus();
                return false;
            }

            // The skip editor validates its own rows. On failure only the tab is switched, because
            // focusing is left to that control.
            if (!ctrlSkipLogic.Verify())
            {
                tabSettings.SelectedTab = tabSettings.TabPages[m_lSkipLogicTab];
                return false;
            }

            return true;
        }

        #region Form Controls.
        /// <summary>
        /// An empty name shows the "&lt;not specified&gt;" placeholder. Any other name, including
        /// one made only of whitespace, is shown as it is.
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
        /// When anchor text is off, the list button and format editor are disabled and the list
        /// label is hidden. When it is on, they are enabled again and the label is refreshed from
        /// Question.AnchorTextList.
        /// </summary>
        private void UpdateAnchorTextDisplay()
        {
            // grays-out controls on tab-page if not in use.

            if (chkDisplayAnchorText.Checked)
            {
                cmdAnchorText.Enabled = true;
                ctlAnchorTextFormat.Enabled = true;
                lblAnchorText.Visible = true;
                UpdateListLabel(lblAnchorText, Question.AnchorTextList);
                return;
            }
            cmdAnchorText.Enabled = false;
            ctlAnchorTextFormat.Enabled = false;
            lblAnchorText.Visible = false;
        }

        /// <summary>
        /// Enables or disables both labels and both value boxes together, so the value boxes are
        /// editable only while custom values are selected.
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
        /// The whole slider settings group is shown only while the slider format is selected.
        /// </summary>
        private void UpdateSliderDisplay()
        {
            fraSliderSettings.Visible = optSlider.Checked;
        }

        private void UpdateCustomSliderHandleStartPositionDisplay()
        {
            var custom = false;
            // SelectedIndex is -1 when nothing is selected. That case is tested first, so -1 is
            // never passed to OptionToEnum and the custom box stays hidden.
            if (cboSliderHandleStartPosition.SelectedIndex > -1)
            {
                if (EStartPosition.OptionToEnum(cboSliderHandleStartPosition.SelectedIndex) == EStartPosition.Enum.CUSTOM)
                {
                    custom = true;
                }
            }

            ctlCustomSliderHandleStartPosition.Visible = custom;
        }

        /// <summary>
        /// Row randomization is offered only when neither side list is constructed. A list name
        /// that ListManager does not resolve counts as not constructed.
        /// </summary>
        private void UpdateRowRandomization()
        {
            bool isValid = true;

            IList List = ListManager.GetListByName(Question.LeftSideList);

            if (List != null && List.ListType == EListType.Enum.CONSTRUCTED)
            {
                isValid = false;
            }

            List = ListManager.GetListByName(Question.RightSideList);
            if (List != null && List.ListType == EListType.Enum.CONSTRUCTED)
            {
                isValid = false;
            }

            // If either list is constructed, the checkbox and both images are hidden and the help
            // text that explains the Randomize( ) function appears instead. The images need the
            // checkbox to be ticked as well.
            chkRandomizeListItemOrder.Visible = isValid;
            imgRandRows.Visible = (isValid && chkRandomizeListItemOrder.Checked);
            imgRowRandTip.Visible = (isValid && chkRandomizeListItemOrder.Checked);
            lblRandomizationHelp.Visible = (!isValid);
        }
        #endregion

        /// <summary>
        /// Opens the response options dialog for one list slot. It always takes back the dialog's
        /// list manager and list name, whatever the dialog result, and writes the name straight
        /// into the given label. The suffix identifies the slot to the dialog ("LeftList",
        /// "RightList" or "ScaleList").
        /// </summary>
        private string PickList(string strListSuffix, string strListName, Label lblList)
        {
            var strNewListName = strListName;
            using (var Dlg = new frmResponseOpts())
            {
                Dlg.AllowHtml = true;
                Dlg.ListItemFrameText = "Response Options";
                Dlg.ListManager = ListManager;
                Dlg.QuestName = Question.Name;
                Dlg.ListSuffix = strListSuffix;
                Dlg.ListName = strListName;
                Dlg.ShowDialog();

                ListManager = Dlg.ListManager;
                strNewListName = Dlg.ListName;
            }

            // The label is set directly rather than through UpdateListLabel, so an empty name
            // shows as blank text instead of the placeholder.
            lblList.Text = strNewListName;

            return strNewListName;
        }


        #region Form Events.
        private void cmdRename_Click(object sender, EventArgs e)
        {
            // The rename helper changes Question.Name. After that, the title and the skip editor's
            // reference to this question are refreshed so they show the new name.
            StudyHelpers.RenameQuestion(this, Question);
            Text = "Semantic Differential Question - " + Question.Name;
            ctrlSkipLogic.RenameQuestion(Question.Name);
        }

        private void cmdAdvanced_Click(object sender, EventArgs e)
        {

            // The five advanced settings are copied into the dialog and written back only when it
            // returns OK. Cancelling leaves the question unchanged.
            using (var Dlg = new AdvancedCiWSettingsForm())
            {
                Dlg.ErrorString = Question.ErrorString;
                Dlg.HtmlHead = Question.HtmlHead;
                Dlg.CallJavaScript = Question.CallJavaScript;
                Dlg.JavaScriptCallOrder = Question.JavaScriptCallOrder;
                Dlg.JavaScript = Question.JavaScript;

                if (JintMethods.ShowDialog(Dlg, null) == DialogResult.OK)
                {
                    Question.ErrorString = Dlg.ErrorString;
                    Question.HtmlHead = Dlg.HtmlHead;
                    Question.CallJavaScript = Dlg.CallJavaScript;
                    Question.JavaScriptCallOrder = Dlg.JavaScriptCallOrder;
                    Question.JavaScript = Dlg.JavaScript;
                }
            }
        }

        /// <summary>
        /// Verify then Save runs before previewing, because ShowPreview clones Question and would
        /// otherwise show the settings as they were before the current edits.
        /// </summary>
        private void cmdPreview_Click(object sender, EventArgs e)
        {
            if (!Verify())
            {
                return;
            }

            Save();
            ShowPreview();
        }

        /// <summary>
        /// The order is Verify, Save, then close with OK. A failed check keeps the dialog open with
        /// the offending tab selected.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!Verify())
            {
                return;
            }

            Save();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// No values are saved here. The Cancel result comes from the button's DialogResult
        /// property, which the designer sets. Changes already written into Question by Preview, the
        /// list pickers, Rename or Advanced stay in place.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion



        /// <summary>
        /// The order matters here. The combo box items must be added before any SelectedIndex is
        /// set, and each group of controls is filled before its Update helper runs. Setting Checked
        /// or SelectedIndex raises the change handlers only when the value actually changes, so the
        /// helpers are also called explicitly to cover the unchanged cases.
        /// </summary>
        private void dlgSemanticDiff_Load(object sender, EventArgs e)
        {
            // Set title.
            Text = "Semantic Differential Question - " + Question.Name;

            // Apply help context.
            HelpContextId = m_strQuestionTextTabHelpId;

            // Apply formatting editor allowed alignments
            ctlAnchorTextFormat.AlignEnums = new List<int>
                {
                    8,
                    0,
                    1,
                    2,
                    7
                };

            // The options are added first and the default is selected. This gives the combo box a
            // valid index even when the question does not use the slider, which both Verify and
            // the custom box display rely on.
            cboSliderHandleStartPosition.Items.AddRange(EStartPosition.GetOptions());

            // Set to default.
            cboSliderHandleStartPosition.SelectedIndex = EStartPosition.EnumToOption(EStartPosition.Enum.DEFAULT);


            // Question Text Area.
            ctlHeader1.Initialize(
                    Question.Header1Text,
                    this,
                    (string newValue) =>
                    {
                        // The callback writes edited text into the question's existing header
                        // object rather than replacing it, so Save later assigns the same object
                        // back.
                        Question.Header1Text.Text = newValue;
                    }
                );

            ctlHeader2.Initialize(
                Question.Header2Text,
                    this,
                    (string newValue) =>
                    {
                        Question.Header2Text.Text = newValue;
                    }
                );

            ctlFooter.Initialize(
                    Question.FooterText,
                    this,
                    (string newValue) =>
                    {
                        Question.FooterText.Text = newValue;
                    }
                );

                
            // Response Options Area.
            ctlLeftSideListFormat.FormattedText = Question.LeftSideFormat;
            ctlRightSideListFormat.FormattedText = Question.RightSideFormat;
            ctlAnchorTextFormat.FormattedText = Question.AnchorTextFormat;
            // The row image is fixed. The column image changes with the selected option, so
            // UpdateColumnRandomization sets it later.
            imgRandRows.Image = Resources.SemanticDiffRowRandomization;
            UpdateListLabel(lblLeftSideList, Question.LeftSideList);
            UpdateListLabel(lblRightSideList, Question.RightSideList);
            // This runs before the checkbox below is set from the question. The checkbox change
            // then triggers it again, so the images reflect the stored value.
            UpdateRowRandomization();
            chkDisplayAnchorText.Checked = Question.DisplayAnchorText;
            UpdateAnchorTextDisplay();

            // One of the two saved-value radio buttons is always checked, so Verify and Save see a
            // definite choice. The custom texts are loaded only when they are in use.
            if (Question.CustomScalePointValues)
            {
                optCustomScalePointValues.Checked = true;
                ctlLeftSideScalePointValue.Text = Question.LeftSideScalePointValue;
                ctlRightSideScalePointValue.Text = Question.RightSideScalePointValue;
            }
            else
            {
                optListAsScalePointValues.Checked = true;
            }
            UpdateCustomScalePointValuesDisplay();

            chkRequireResponse.Checked = Question.RequireResponse;

            chkRandomizeListItemOrder.Checked = Question.RandomizeRowListItems;
            optColumnRandomizationLists.Checked = Question.RandomizeColumnLists;
            optColumnRandomizationListItems.Checked = Question.RandomizeColumnListItems;
            // Neither column flag set means no column randomization, so "None" is checked
            // explicitly. Otherwise no column option would be selected.
            if (!optColumnRandomizationLists.Checked && !optColumnRandomizationListItems.Checked)
            {
                optColumnRandomizationNone.Checked = true;
            }
            UpdateColumnRandomization();

            // Format Area.
            ctlQuestionWidth.Text = Question.QuestWidth;
            ctlLeftRightColWidth.Text = Question.LeftRightColWidth;
            ctlCellBorder.Text = Question.CellBorder;
            ctlCellPadding.Text = Question.CellPadding;
            ctlAltColor1.Color = Question.AltColor1;
            ctlAltColor2.Color = Question.AltColor2;
            optSlider.Checked = Question.Slider;
            // Both radio buttons are set from one flag, so exactly one response format is
            // selected.
            optRadio.Checked = !Question.Slider;

            // Stored slider settings are loaded only for slider questions. Otherwise the combo box
            // keeps the default chosen above and the colours and graphic stay empty.
            if (optSlider.Checked)
            {
                cboSliderHandleStartPosition.SelectedIndex = EStartPosition.EnumToOption(Question.SliderHandleStartPosition);
                if (Question.SliderHandleStartPosition == EStartPosition.Enum.CUSTOM)
                {
                    ctlCustomSliderHandleStartPosition.Text = Question.CustomSliderHandleStartPosition;
                }

                ctlSliderHandleColor.Color = Question.SliderHandleColor;
                ctlSliderBarColor.Color = Question.SliderBarColor;
                // Multi-line graphic HTML is folded onto one line for the single-line editor. Save
                // reverses this step.
                txtSliderHandleGraphic.Text = StringHelpers.MultiToSingleLine(Question.SliderHandleGraphic);
            }

            UpdateCustomSliderHandleStartPositionDisplay();
            UpdateSliderDisplay();

            // The skip editor gets the question list, the skips and this question's name before
            // Initialize, which also receives the dialog service and license manager from the
            // constructor.
            ctrlSkipLogic.HelpContextId = m_strSkipLogicTabHelpId;
            ctrlSkipLogic.QuestionNames = QuestionNames;
            ctrlSkipLogic.QuestionTypes = QuestionTypes;
            ctrlSkipLogic.Skips = Question.Skips;
            ctrlSkipLogic.QuestionView = Question.Name;
            ctrlSkipLogic.Initialize(_dialogService, _licenseManager);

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

        /// <summary>
        /// The skip editor asks before it acts. A failed Verify cancels the editor's request. On
        /// success, Save runs so the skip editor works against the current settings.
        /// </summary>
        private void ctrlSkipLogic_QueryVerify(object Sender, Controls.SkipEditor.QueryVerifyEventArgs e)
        {
            var bCancel = e.bCancel;

            if (!Verify())
            {
                e.bCancel = true;
                return;
            }

            Save();   // Don't cancel.
        }

        private void cmdSliderHandleGraphic_Click(object sender, EventArgs e)
        {
            var strFileName = "";
            // The helper returns true and fills strFileName when a file is added to the graphics
            // folder. The stored value is the name prefixed with the GraphicsPath script tag.
            if (StudyHelpers.AddToGraphicsFolder(
                this,
                "Slider Handle Graphic",
                "Graphics Files (*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg)|*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg",
                ref strFileName))
            {
                txtSliderHandleGraphic.Text = "[%GraphicsPath()%]" + strFileName;
            }
        }

        private void cmdEditSliderHandleGraphic_Click(object sender, EventArgs e)
        {
            // Display editor as modal dialog box.
            using (var Dlg = new SyntaxEditorForm())
            {
                // The one-line box content is opened as multi-line text in the full editor and
                // folded back onto one line only when the editor returns OK.
                Dlg.EditText = StringHelpers.SingleToMultiLine(txtSliderHandleGraphic.Text);
                Dlg.HtmlToolBar = false;
                Dlg.Language = GlobalVariablesSingleton.HtmlLanguage;

                if (JintMethods.ShowDialog(Dlg, this) == DialogResult.OK)
                {
                    txtSliderHandleGraphic.Text = StringHelpers.MultiToSingleLine(Dlg.EditText);
                }
            }

        }

        #region Events
        /// <summary>
        /// Choosing a different left or right list can change whether a constructed list is
        /// involved, so row randomization is re-evaluated after each pick. The anchor text pick
        /// skips this because it has no effect on rows.
        /// </summary>
        private void cmdLeftSideList_Click(object sender, EventArgs e)
        {
            Question.LeftSideList = PickList("LeftList", Question.LeftSideList, lblLeftSideList);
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
            using (var Dlg = new frmTip())
            {
                // Explains which list items are left out of row randomization and which side's
                // list decides this.
                Dlg.TipText = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the list will not be randomized (based on the Left-Side list).";

                JintMethods.ShowDialog(Dlg, null);
            }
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

        /// <summary>
        /// Shows a picture for the chosen column mode: one for switching whole columns and one for
        /// switching single items. With "None" the picture box is hidden.
        /// </summary>
        private void UpdateColumnRandomization()
        {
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
                imgRandCols.Visible = false;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Opens the help topic that matches the current tab. The event is marked handled so that
        /// no further help processing happens.
        /// </summary>
        private void dlgSemanticDiff_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpProvider.ShowHelpTopic(HelpContextId);
            hlpevent.Handled = true;
        }
        /// <summary>
        /// Three tabs map to the same topic. An index outside the four known tabs leaves the
        /// current topic unchanged.
        /// </summary>
        private void tabSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tabSettings.SelectedIndex)
            {
                case m_lQuestionTextTab:
                    HelpContextId = m_strQuestionTextTabHelpId;
                    break;
                case m_lResponseOptionsTab:
                    HelpContextId = m_strResponseOptionsTabHelpId;
                    break;
                case m_lFormatTab:
                    HelpContextId = m_strFormatTabHelpId;
                    break;
                case m_lSkipLogicTab:
                    HelpContextId = m_strSkipLogicTabHelpId;
                    break;
            }
        }
        /// <summary>
        /// Refreshes the row images so they appear or disappear with the checkbox.
        /// </summary>
        private void chkRandomizeListItemOrder_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRowRandomization();
        }
        #endregion
        /// <summary>
        /// This is an iterator, so SelectedIndex is read only when enumeration reaches the switch.
        /// The form, the tab control and the five bottom buttons are always returned first,
        /// followed only by the controls on the tab that is selected at that moment. The string
        /// names are the keys the script side uses, so renaming one changes how it is addressed.
        /// </summary>
        public IEnumerable<AldeTix.Wcf.Interfaces.IJintControl> GetControls()
        {
            yield return new AldeTix.Wcf.Classes.JintWinFormsForm(this, "FormSemanticDiffQuestionSettings");

            yield return new AldeTix.Wcf.Classes.JintWinFormsTabControl(tabSettings, "TabsSemanticDiffQuestionSettings");

            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdRename, "ButtonRename");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdAdvanced, "ButtonAdvanced");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdPreview, "ButtonPreview");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdOK, "ButtonOK");
            yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdCancel, "ButtonCancel");

            switch (tabSettings.SelectedIndex)
            {
                case m_lQuestionTextTab:
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlHeader1.cmdEditText, "ButtonEditHeader1");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlHeader1.ctlFormat.btFormat, "ButtonFormatHeader1");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlHeader2.cmdEditText, "ButtonEditHeader2");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlHeader2.ctlFormat.btFormat, "ButtonFormatHeader2");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlFooter.cmdEditText, "ButtonEditFooter");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlFooter.ctlFormat.btFormat, "ButtonFormatFooter");
                    break;
                case m_lResponseOptionsTab:
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdLeftSideList, "ButtonLeftList");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlLeftSideListFormat.cmdFormat, "ButtonFormatLeftList");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdRightSideList, "ButtonRightList");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlRightSideListFormat.cmdFormat, "ButtonFormatRightList");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkDisplayAnchorText, "CheckboxDisplayScaleAnchor");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdAnchorText, "ButtonAnchorList");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlAnchorTextFormat.cmdFormat, "ButtonFormatAnchorList");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsRadioButton(optListAsScalePointValues, "RadioUseScaleAnchorAsSavedValues");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsRadioButton(optCustomScalePointValues, "RadioCustomSavedValues");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlLeftSideScalePointValue.cmdEdit, "ButtonEditLeftSideValue");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlRightSideScalePointValue.cmdEdit, "ButtonEditRightSideValue");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkRequireResponse, "CheckboxRequireResponse");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsCheckBox(chkRandomizeListItemOrder, "CheckboxRandomizeRows");
                    // The picture box is not a button, so its click handler is passed in
                    // explicitly, which lets the script side trigger the tip dialog.
                    yield return new AldeTix.Wcf.Classes.JintWinFormsPictureBox(imgRowRandTip, imgRowRandTip_Click, "ButtonRandomizeRowsTip");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsRadioButton(optColumnRandomizationNone, "RadioColumnRandomizationNone");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsRadioButton(optColumnRandomizationLists, "RadioColumnRandomizationColumns");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsRadioButton(optColumnRandomizationListItems, "RadioColumnRandomizationItems");
                    break;
                case m_lFormatTab:
                    yield return new AldeTix.Wcf.Classes.JintWinFormsTextBox(ctlQuestionWidth, "TextboxQuestionWidth");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsTextBox(ctlLeftRightColWidth, "TextboxWidthOfColumns");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsTextBox(ctlCellBorder, "TextboxCellBorder");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsTextBox(ctlCellPadding, "TextboxCellPadding");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlAltColor1.btSelectColor, "ButtonAltColor1");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlAltColor2.btSelectColor, "ButtonAltColor2");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsRadioButton(optSlider, "RadioSlider");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsRadioButton(optRadio, "RadioRadio");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsComboBox(cboSliderHandleStartPosition, "ComboboxHandleStart");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlSliderHandleColor.btSelectColor, "ButtonHandleColor");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctlSliderBarColor.btSelectColor, "ButtonBarColor");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdSliderHandleGraphic, "ButtonHandleGraphic");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdEditSliderHandleGraphic, "ButtonEditHandleGraphic");

                    break;
                case m_lSkipLogicTab:
                    // Skip logic controls are reached through the skip editor's public members.
                    yield return new AldeTix.Wcf.Classes.JintWinFormsListView(ctrlSkipLogic.lvSkips, "ListViewSkips");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdCut, "ButtonCut");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdCopy, "ButtonCopy");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdPaste, "ButtonPaste");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdQuickPrint, "ButtonPrint");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdMoveSkipUp, "ButtonMoveUp");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdMoveSkipDown, "ButtonMoveDown");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdAdd, "ButtonAdd");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdDelete, "ButtonDelete");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdImport, "ButtonImport");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdExport, "ButtonExport");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsComboBox(ctrlSkipLogic.cboSkipFrom, "ComboboxSkipFrom");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsComboBox(ctrlSkipLogic.cboSkipType, "ComboboxSkipType");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsRadioButton(ctrlSkipLogic.optAlwaysSkip, "RadioAlwaysSkip");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsRadioButton(ctrlSkipLogic.optSkipIfTrue, "RadioSkipIf");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdVerify, "ButtonVerify");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsButton(ctrlSkipLogic.cmdEditText, "ButtonEditSkip");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsComboBox(ctrlSkipLogic.cboSkipTo, "ComboboxSkipTo");
                    yield return new AldeTix.Wcf.Classes.JintWinFormsTextBox(ctrlSkipLogic.txtComment, "TextboxComment");
                    break;
            }
        }
    }
}
