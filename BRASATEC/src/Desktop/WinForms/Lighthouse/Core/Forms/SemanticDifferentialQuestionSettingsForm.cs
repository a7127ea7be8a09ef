/*
 * Edits one semantic differential question taken from the project's question manager. Initialize
 * must run first: it fetches the question by index, sets up the controls and copies each question
 * setting into them. The Update* helpers then keep visibility and enabled states in step as the
 * user works. OK, Preview and the skip-logic callback all run Verify and then Save. Verify stops
 * at the first broken rule and switches to the tab that holds it; Save copies the control values
 * back onto Question and stores it at the same index. Picking a list, renaming, the advanced
 * settings and the header/footer callbacks change Question directly, without going through Save.
 */
using ActiproSoftware.SyntaxEditor;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public partial class SemanticDifferentialQuestionSettingsForm : Form, IPreviewableForm
    {
        /// <summary>
        /// Slot in QuestionManager that Initialize reads from and Save writes back to.
        /// </summary>
        private int _questionIndex;
        private ILighthouseProject _lighthouseProject;

        /// <summary>
        /// The question being edited. List pickers, rename, the advanced dialog and the
        /// header/footer editor callbacks modify it directly, outside Save.
        /// </summary>
        public SemanticDiffQuestion Question { get; private set; }

        /// <summary>
        /// Only builds the controls; Initialize must be called before the form is used, because
        /// every handler dereferences Question and _lighthouseProject.
        /// </summary>
        public SemanticDifferentialQuestionSettingsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the dialog in a set order: helper controls first, then each group of question
        /// settings, then explicit display refreshes. The refreshes are needed because setting
        /// Checked or SelectedIndex to the value a control already has raises no change event.
        /// </summary>
        public void Initialize(int semanticDiffQuestionIndex, ILighthouseProject lighthouseProject)
        {
            _questionIndex = semanticDiffQuestionIndex;
            _lighthouseProject = lighthouseProject;

            Question = (SemanticDiffQuestion)_lighthouseProject.QuestionManager[semanticDiffQuestionIndex];

            // The skip editor gets a callback that commits this form. It returns false when Verify
            // fails, and otherwise saves and returns true.
            _skipEditorView.Initialize(Question.Name, _lighthouseProject, Question.Skips,
                () =>
                {
                    if (!Verify())
                        return Task.FromResult(false);

                    Save();
                    return Task.FromResult(true);
                });

            // The slider handle graphic box is edited as HTML, the same language the full-screen
            // editor in cmdEditSliderHandleGraphic_Click uses.
            txtSliderHandleGraphic.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
            Text = "Semantic Differential Question - " + Question.Name;
            ctlRightSideScalePointValue.Initialize(_lighthouseProject, false, false, false, false, false);
            ctlLeftSideScalePointValue.Initialize(_lighthouseProject, false, false, false, false, false);
            ctlCustomSliderHandleStartPosition.Initialize(_lighthouseProject, false, false, false, false, false);

            // Only the anchor text formatter is offered these alignments; the left- and right-side
            // list formatters receive null.
            var alignments = new []
            {
                ElementAlignment.DEFAULT,
                ElementAlignment.LEFT,
                ElementAlignment.CENTER,
                ElementAlignment.RIGHT,
                ElementAlignment.LEFT_RIGHT
            };
            ctlAnchorTextFormat.Initialize(true, alignments);

            ctlLeftSideListFormat.Initialize(true, null);
            ctlRightSideListFormat.Initialize(true, null);

            // The item order must line up with SemanticDifferentialStartPosition, because the
            // index is cast to and from that enum. Index 5 ("Custom") is also hard-coded in Verify
            // and UpdateCustomSliderHandleStartPositionDisplay.
            cboSliderHandleStartPosition.Items.AddRange(new object[] {"", "Left", "Center", "Right", "Invisible", "Custom"});
            // Starts on the blank entry. This raises SelectedIndexChanged, which hides the custom
            // start position box.
            cboSliderHandleStartPosition.SelectedIndex = 0;

            //--------------------------------------------------------------
            // Question Text
            //--------------------------------------------------------------
            _header1FormattedTextEditorControl.Initialize(Question.Header1Text, _lighthouseProject, this, newValue => { Question.Header1Text.Text = newValue; });
            // Each callback writes the editor's new text straight into the question's text object.
            _header2FormattedTextEditorControl.Initialize(Question.Header2Text, _lighthouseProject, this, newValue => { Question.Header2Text.Text = newValue; });
            _footerFormattedTextEditorControl.Initialize(Question.FooterText, _lighthouseProject, this, newValue => { Question.FooterText.Text = newValue; });
            // List and anchor format objects are handed to the controls as they are, and Save
            // reads them back from the same controls.
            ctlLeftSideListFormat.FormattedText = Question.LeftSideFormat;
            ctlRightSideListFormat.FormattedText = Question.RightSideFormat;
            ctlAnchorTextFormat.FormattedText = Question.AnchorTextFormat;

            //--------------------------------------------------------------
            // Lists
            //--------------------------------------------------------------
            imgRandRows.Image = global::LighthouseStudio.Core.Properties.Resources.SemanticDiffRowRandomization;
            // Each label shows the list name, or "<not specified>" for an empty name.
            UpdateListLabel(lblLeftSideList, Question.LeftSideList);
            UpdateListLabel(lblRightSideList, Question.RightSideList);
            // Runs before the randomize-rows checkbox is loaded. If the stored flag is true,
            // checking the box raises CheckedChanged, which reruns UpdateRowRandomization so the
            // images appear.
            UpdateRowRandomization();

            //--------------------------------------------------------------
            // Anchor Text
            //--------------------------------------------------------------
            chkDisplayAnchorText.Checked = Question.DisplayAnchorText;
            // Called explicitly because an unchecked box set to false raises no CheckedChanged.
            UpdateAnchorTextDisplay();

            //--------------------------------------------------------------
            // Scale Point Values
            //--------------------------------------------------------------
            if (Question.CustomScalePointValues)
            {
                // The value boxes are filled only in custom mode; with list values they keep their
                // existing text and stay disabled.
                optCustomScalePointValues.Checked = true;
                ctlLeftSideScalePointValue.Text = Question.LeftSideScalePointValue;
                ctlRightSideScalePointValue.Text = Question.RightSideScalePointValue;
            }
            else
                optListAsScalePointValues.Checked = true;
            // Covers the case where the checked radio did not change, so no CheckedChanged fired.
            UpdateCustomScalePointValuesDisplay();

            //--------------------------------------------------------------
            // Require Response
            //--------------------------------------------------------------
            chkRequireResponse.Checked = Question.RequireResponse;

            //--------------------------------------------------------------
            // Row Randomization
            //--------------------------------------------------------------
            chkRandomizeListItemOrder.Checked = Question.RandomizeRowListItems;

            //--------------------------------------------------------------
            // Column Randomization
            //--------------------------------------------------------------
            optColumnRandomizationLists.Checked = Question.RandomizeColumnLists;
            // All three radios share one group box, so checking one unchecks the others. If both
            // stored flags are true, this later assignment wins: Lists is checked and then cleared
            // when ListItems is checked. If both flags are false, None is selected.
            optColumnRandomizationListItems.Checked = Question.RandomizeColumnListItems;
            if (!optColumnRandomizationLists.Checked && !optColumnRandomizationListItems.Checked)
                optColumnRandomizationNone.Checked = true;
            UpdateColumnRandomization();

            //--------------------------------------------------------------
            // Question Format
            //--------------------------------------------------------------
            ctlQuestionWidth.Text = Question.QuestWidth;
            // Width, border and padding are kept as strings and copied as text in both directions.
            ctlLeftRightColWidth.Text = Question.LeftRightColWidth;
            ctlCellBorder.Text = Question.CellBorder;
            ctlCellPadding.Text = Question.CellPadding;
            // Each color picker is initialized before its Color is assigned; the slider pickers
            // below follow the same order.
            ctlAltColor1.Initialize();
            ctlAltColor1.Color = Question.AltColor1;
            ctlAltColor2.Initialize();
            ctlAltColor2.Color = Question.AltColor2;

            //--------------------------------------------------------------
            // Slider Settings
            //--------------------------------------------------------------
            optSlider.Checked = Question.Slider;
            // The two response-format radios are always set as opposites, so exactly one is
            // checked.
            optRadio.Checked = !Question.Slider;
            ctlSliderHandleColor.Initialize();
            ctlSliderBarColor.Initialize();
            // Slider-only settings are loaded only for slider questions. For radio-button
            // questions the combo stays on the blank entry and the pickers keep their defaults.
            if (optSlider.Checked)
            {
                // Relies on the enum values matching the combo positions 0 to 5.
                cboSliderHandleStartPosition.SelectedIndex = (int) Question.SliderHandleStartPosition;
                if (Question.SliderHandleStartPosition == SemanticDifferentialStartPosition.Custom)
                    ctlCustomSliderHandleStartPosition.Text = Question.CustomSliderHandleStartPosition;
                ctlSliderHandleColor.Color = Question.SliderHandleColor;
                ctlSliderBarColor.Color = Question.SliderBarColor;
                // The graphic box holds a single-line document, so multi-line HTML is collapsed
                // here; Save expands it again with SingleToMultiLine.
                txtSliderHandleGraphic.Text = Question.SliderHandleGraphic.MultiToSingleLine();
            }
            // Both refreshes run unconditionally, so the custom box and the slider group match the
            // loaded state even when no event fired.
            UpdateCustomSliderHandleStartPositionDisplay();
            UpdateSliderDisplay();
        }

        //-----------------------------------------
        // Verify
        //-----------------------------------------
        public bool Verify()
        {
            // Using the anchor text list as saved values needs that list displayed. For example,
            // with "Use Scale Anchor Text List Values" selected and "Display Scale Anchor Text"
            // unchecked, this warning is shown and saving stops.
            if (optListAsScalePointValues.Checked && !chkDisplayAnchorText.Checked)
            {
                _tabControl.SelectedTab = _responseOptionsTabPage;
                chkDisplayAnchorText.Focus();
                LighthouseApplicationSingleton.Instance.DialogService.Present("\"" + chkDisplayAnchorText.Text + "\" must be checked if \"" + optListAsScalePointValues.Text + "\" is selected.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                return false;
            }

            if (optCustomScalePointValues.Checked)
            {
                // Each value must be a number or a script; the label text is passed to the check.
                if (!ctlLeftSideScalePointValue.VerifyIsNumericOrScript(lblLeftSideScalePointValue.Text))
                {
                    _tabControl.SelectedTab = _responseOptionsTabPage;
                    ctlLeftSideScalePointValue.Focus();
                    return false;
                }
                if (!ctlRightSideScalePointValue.VerifyIsNumericOrScript(lblRightSideScalePointValue.Text))
                {
                    _tabControl.SelectedTab = _responseOptionsTabPage;
                    ctlRightSideScalePointValue.Focus();
                    return false;
                }
                // Equality is compared only when the left value is numeric. Left "3" and right "3"
                // fails; a script on the left skips the comparison.
                if (ctlLeftSideScalePointValue.IsNumericValue() && !ctlRightSideScalePointValue.VerifyNotEqual(lblRightSideScalePointValue.Text, NumericHelpers.ToDouble(ctlLeftSideScalePointValue.Text, false)))
                {
                    _tabControl.SelectedTab = _responseOptionsTabPage;
                    ctlRightSideScalePointValue.Focus();
                    return false;
                }
            }

            // The custom start position is checked only when the slider is used and "Custom"
            // (index 5) is selected.
            if (optSlider.Checked && cboSliderHandleStartPosition.SelectedIndex == 5 && !ctlCustomSliderHandleStartPosition.VerifyIsNumericOrScript(lblSliderHandleStartPosition.Text))
            {
                _tabControl.SelectedTab = _formatTabPage;
                ctlCustomSliderHandleStartPosition.Focus();
                return false;
            }

            // Skip logic is checked last. On failure only its tab is selected; no control is
            // focused here.
            if (!_skipEditorView.Verify())
            {
                _tabControl.SelectedTab = _skipLogicTabPage;
                return false;
            }

            return true;
        }

        //-----------------------------------------
        // Save
        //-----------------------------------------
        public void Save()
        {
            // Performs no validation of its own, so every caller runs Verify first.
            Question.Header1Text = _header1FormattedTextEditorControl.FormattedText;
            Question.Header2Text = _header2FormattedTextEditorControl.FormattedText;
            Question.FooterText = _footerFormattedTextEditorControl.FormattedText;
            Question.LeftSideFormat = ctlLeftSideListFormat.FormattedText;
            Question.RightSideFormat = ctlRightSideListFormat.FormattedText;
            Question.AnchorTextFormat = ctlAnchorTextFormat.FormattedText;
            Question.DisplayAnchorText = chkDisplayAnchorText.Checked;
            Question.CustomScalePointValues = optCustomScalePointValues.Checked;
            // Custom values are written only in custom mode; otherwise the previously stored
            // values are left unchanged.
            if (optCustomScalePointValues.Checked)
            {
                Question.LeftSideScalePointValue = ctlLeftSideScalePointValue.Text;
                Question.RightSideScalePointValue = ctlRightSideScalePointValue.Text;
            }
            Question.RequireResponse = chkRequireResponse.Checked;
            // UpdateRowRandomization shows the help label when either list is constructed. The row
            // flag is written only while that label reads as not visible.
            if (!lblRandomizationHelp.Visible)
                Question.RandomizeRowListItems = chkRandomizeListItemOrder.Checked;
            // The radio group allows at most one of these two flags to be true; with None selected
            // both are false.
            Question.RandomizeColumnLists = optColumnRandomizationLists.Checked;
            Question.RandomizeColumnListItems = optColumnRandomizationListItems.Checked;
            Question.QuestWidth = ctlQuestionWidth.Text;
            Question.LeftRightColWidth = ctlLeftRightColWidth.Text;
            Question.CellBorder = ctlCellBorder.Text;
            Question.CellPadding = ctlCellPadding.Text;
            Question.AltColor1 = ctlAltColor1.Color;
            Question.AltColor2 = ctlAltColor2.Color;
            Question.Slider = optSlider.Checked;
            // Slider settings are written only for slider questions; otherwise the stored slider
            // values stay as they were.
            if (optSlider.Checked)
            {
                // The inverse of the cast in Initialize. The custom text is kept only when
                // "Custom" is chosen.
                Question.SliderHandleStartPosition = (SemanticDifferentialStartPosition) cboSliderHandleStartPosition.SelectedIndex;
                if (Question.SliderHandleStartPosition == SemanticDifferentialStartPosition.Custom)
                    Question.CustomSliderHandleStartPosition = ctlCustomSliderHandleStartPosition.Text;
                Question.SliderHandleColor = ctlSliderHandleColor.Color;
                Question.SliderBarColor = ctlSliderBarColor.Color;
                Question.SliderHandleGraphic = txtSliderHandleGraphic.Text.SingleToMultiLine();
            }

            // Stores the edited question back into its original slot.
            _lighthouseProject.QuestionManager[_questionIndex] = Question;
        }

        /// <summary>
        /// Propagate this view as a preview
        /// </summary>
        public void ShowPreview()
        {
            try
            {
                // The preview runs against a project copy whose only question is this one, so it
                // is shown as question index 0.
                var lighthouseProjectClone = _lighthouseProject.GetCloneWithEmptyQuestionList();
                lighthouseProjectClone.QuestionManager.Add(Question.Clone()); // must clone so the original question in the dialog does not get changed
                lighthouseProjectClone.ShowPreview(PreviewType.Question, 0, false);
            }
            catch (OperationCanceledException)
            {
                //do nothing
            }
            catch (IgnoredException)
            {
                //do nothing
            }
        }

        //-----------------------------------------
        // Event Handlers
        //-----------------------------------------
        private void SemanticDifferentialQuestionSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the skip-logic help topic when that tab is active, otherwise the question help
            // topic; Handled stops further help processing.
            var helpTopic = "semantic-differential-questions";
            if (_tabControl.SelectedTab == _skipLogicTabPage)
                helpTopic = "skip-logic";
            Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(helpTopic);

            hlpevent.Handled = true;
        }

        //-----------------------------------------
        // Slider
        //-----------------------------------------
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
            string graphicName;
            // The box is overwritten only when a graphic was actually added; its new text is the
            // graphics-path script prefix followed by the graphic name.
            if (_lighthouseProject.AddToGraphicsFolder("Slider Handle Graphic", out graphicName))
                txtSliderHandleGraphic.Text = "[%GraphicsPath()%]" + graphicName;
        }
        private void cmdEditSliderHandleGraphic_Click(object sender, EventArgs e)
        {
            // The full editor works on the multi-line form. Its text is collapsed back to one line
            // only when the dialog returns true; a null result counts as cancel.
            var dlg = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = txtSliderHandleGraphic.Text.SingleToMultiLine(), Language = LanguageSyntaxSingletons.HtmlLanguage, HtmlToolBar = false };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlg, true).GetValueOrDefault())
                txtSliderHandleGraphic.Text = dlg.EditText.MultiToSingleLine();
        }

        //-----------------------------------------
        // Row and Column Randomization
        //-----------------------------------------
        private void cmdLeftSideList_Click(object sender, EventArgs e)
        {
            // Changing a side list can turn a constructed list on or off, so row randomization is
            // re-evaluated.
            Question.LeftSideList = PickList("LeftList", Question.LeftSideList, lblLeftSideList);
            UpdateRowRandomization();
        }
        private void cmdAnchorText_Click(object sender, EventArgs e)
        {
            // The anchor list does not affect randomization, so only the label is refreshed,
            // inside PickList.
            Question.AnchorTextList = PickList("ScaleList", Question.AnchorTextList, lblAnchorText);
        }
        private void cmdRightSideList_Click(object sender, EventArgs e)
        {
            Question.RightSideList = PickList("RightList", Question.RightSideList, lblRightSideList);
            UpdateRowRandomization();
        }
        private void imgRowRandTip_Click(object sender, EventArgs e)
        {
            // Explains which items stay in place when rows are randomized.
            var strMessage = "NOTE: \"Respondent Specify\" and \"Exclusive\" response options at the bottom of the list will not be randomized (based on the Left-Side list).";
            LighthouseApplicationSingleton.Instance.DialogService.Present(strMessage, "Lighthouse Studio Tip", UserInteractionOption.OK, UserInteractionIcon.Information);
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
        private void chkRandomizeListItemOrder_CheckedChanged(object sender, EventArgs e)
        {
            UpdateRowRandomization();
        }

        //-----------------------------------------
        // Buttons
        //-----------------------------------------
        private void RenameButton_Click(object sender, EventArgs e)
        {
            // After renaming, the window title and the skip editor's references are updated to the
            // new name.
            Question.RenameQuestion(_lighthouseProject);
            Text = "Semantic Differential Question - " + Question.Name;
            _skipEditorView.RenameQuestion(Question.Name);
        }
        private void AdvancedButton_Click(object sender, EventArgs e)
        {
            var dlg = new AdvancedQuestionnaireSettingsForm();
            // Passes the five advanced settings in and writes them back only when the dialog
            // returns true.
            dlg.Initialize(_lighthouseProject, true, true, true, Question.ErrorString, Question.HtmlHead, Question.CallJavaScript, Question.JavaScriptCallOrder, Question.JavaScript);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlg, true).GetValueOrDefault())
            {
                Question.ErrorString = dlg.ErrorText;
                Question.HtmlHead = dlg.HtmlHead;
                Question.CallJavaScript = dlg.CallJavaScript;
                Question.JavaScriptCallOrder = dlg.JavaScriptCallOrder;
                Question.JavaScript = dlg.JavaScript;
            }
        }
        private void PreviewButton_Click(object sender, EventArgs e)
        {
            // Preview commits the edits to the project before showing, so the project keeps them
            // even if the dialog is later cancelled.
            if (Verify())
            {
                Save();
                ShowPreview();
            }
        }
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (Verify())
            {
                Save();
                // DialogResult is set before Close so the caller sees OK.
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Closes without calling Save.
            Close();
        }

        //-----------------------------------------
        // Display Updates
        //-----------------------------------------
        private void UpdateListLabel(Label label, string strListName)
        {
            // An empty list name shows the "<not specified>" placeholder.
            if (strListName != "")
                label.Text = strListName;
            else
                label.Text = "<not specified>";
        }
        private void UpdateAnchorTextDisplay()
        {
            if (chkDisplayAnchorText.Checked)
            {
                cmdAnchorText.Enabled = true;
                ctlAnchorTextFormat.Enabled = true;
                lblAnchorText.Visible = true;
                // The label is refreshed every time it is shown, because the anchor list may have
                // been picked since it was last displayed.
                UpdateListLabel(lblAnchorText, Question.AnchorTextList);
            }
            else
            {
                cmdAnchorText.Enabled = false;
                ctlAnchorTextFormat.Enabled = false;
                lblAnchorText.Visible = false;
            }
        }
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
        private void UpdateSliderDisplay()
        {
            fraSliderSettings.Visible = optSlider.Checked;
        }
        private void UpdateCustomSliderHandleStartPositionDisplay()
        {
            var visible = false;
            // The custom start position box is visible only while "Custom" (index 5) is selected.
            if (cboSliderHandleStartPosition.SelectedIndex > -1 && cboSliderHandleStartPosition.SelectedIndex == 5)
                visible = true;
            ctlCustomSliderHandleStartPosition.Visible = visible;
        }
        private void UpdateRowRandomization()
        {
            var visible = true;
            // Each side list is looked up by name. If either one is constructed, the randomize
            // checkbox is hidden and the help label is shown in its place. A name that matches no
            // list counts as not constructed: for example, a constructed left list with an unknown
            // right list still hides the checkbox.
            var oQList = _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == Question.LeftSideList);
            if (oQList != null && oQList.ListType == QListType.Constructed) visible = false;
            oQList = _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == Question.RightSideList);
            if (oQList != null && oQList.ListType == QListType.Constructed) visible = false;
            chkRandomizeListItemOrder.Visible = visible;
            // The illustration and the tip icon appear only while the checkbox is both visible and
            // checked.
            imgRandRows.Visible = visible && chkRandomizeListItemOrder.Checked;
            imgRowRandTip.Visible = visible && chkRandomizeListItemOrder.Checked;
            lblRandomizationHelp.Visible = !visible;
        }
        private void UpdateColumnRandomization()
        {
            // Each column mode shows its own illustration; None hides the picture.
            if (optColumnRandomizationLists.Checked)
            {
                imgRandCols.Image = global::LighthouseStudio.Core.Properties.Resources.SemanticDiffColColRandomization;
                imgRandCols.Visible = true;
            }
            else if (optColumnRandomizationListItems.Checked)
            {
                imgRandCols.Image = global::LighthouseStudio.Core.Properties.Resources.SemanticDiffColRowRandomization;
                imgRandCols.Visible = true;
            }
            else
                imgRandCols.Visible = false;
        }

        //-----------------------------------------
        // PickList
        //-----------------------------------------
        private string PickList(string strListSuffix, string strListName, Label lblList)
        {
            // The list dialog edits a copy of the project. Only when it returns true is the copy
            // merged back and the new list name taken; on cancel the old name is kept. Either way
            // the label is updated and the name is returned for the caller to store on Question.
            var strNewListName = strListName;
            var tempQProject = _lighthouseProject.Clone();
            var dlg = new BRASATEC.ZaldeVia.Forms.frmResponseOpts();
            dlg.Initialize(tempQProject, strListName, Question.Name, true, strListSuffix, "Response Options", null);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlg, true).GetValueOrDefault())
            {
                _lighthouseProject.UpdateFromClone(tempQProject, true);
                strNewListName = dlg.ListLabel;
            }

            lblList.Text = strNewListName;
            return strNewListName;
        }
    }
}
