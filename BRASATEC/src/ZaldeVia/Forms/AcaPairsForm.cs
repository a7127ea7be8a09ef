/*
 * Writes the dialog's edits back into the exercise, previews them, and checks them beforehand.
 * Save copies each text, format and color control into m_oExercise.ACAParTemplate and then lets
 * ctlAcaDesign store its own settings. ShowPreview builds a separate preview study from clones.
 * Verify stops at the first bad field, switches to that field's tab and focuses it. The OK and
 * Preview handlers call Verify and then Save, so both the preview and the OK result see values
 * that passed these checks.
 */
using System;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATECForms.SharedControls;
using BRASATEC.LighthouseStudio.Interfaces;
using ApplicationSettings = BRASATEC.LighthouseStudio.AppSettings.Properties.Settings;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class AcaPairsForm
    {
        /// <summary>
        /// The three numeric boxes are stored as their raw text, so whatever string a box holds,
        /// including an empty one, goes into the template unchanged.
        /// </summary>
        public void Save()
        {
            m_oExercise.ACAParTemplate.Header1Text = ctlHeader1.FormattedText;
            m_oExercise.ACAParTemplate.Header2Text = ctlHeader2.FormattedText;
            m_oExercise.ACAParTemplate.OrText = ctlOrText.FormattedText;
            m_oExercise.ACAParTemplate.FooterText = ctlFooter.FormattedText;
            this.m_oExercise.ACAParTemplate.QuestWidth = this.ctlQuestWidth.Text;
            this.m_oExercise.ACAParTemplate.LevelBorder = this.ctlLevelBorder.Text;
            this.m_oExercise.ACAParTemplate.CellPadding = this.ctlCellPadding.Text;
            this.m_oExercise.ACAParTemplate.AltColor1 = this.ctrlColor1.Color;
            this.m_oExercise.ACAParTemplate.AltColor2 = this.ctrlColor2.Color;
            this.m_oExercise.ACAParTemplate.LevelText = this.ctlLevelText.FormattedText;
            this.m_oExercise.ACAParTemplate.AnchorText = this.ctlAnchorText.FormattedText;
            // The design control stores its own fields last, after every template value from the
            // other tabs has been written.
            this.ctlAcaDesign.Save();
        }

        public void ShowPreview()
        {
            // The preview study is a clone, and the question and this exercise are added to it as
            // clones too, so the preview gets its own copies rather than the live objects.
            Study copy = GlobalVariablesSingleton.Study.GetPreviewClone();
            QuestionManager questionManager = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
            int questionIndex = questionManager.GetFirstIdxOfPrefix(m_oExercise.GetAcaQTypePrefix(EQuestionType.Enum.ACA_PAIR));
            // A negative index means the study has no question with this exercise's ACA pair
            // prefix, so a warning is shown instead of a preview.
            if (questionIndex < 0)
            {
                System.Windows.Forms.MessageBox.Show("The " + EQuestionType.EnumToString(EQuestionType.Enum.ACA_PAIR) + " template cannot be previewed when there are no questions of this type included in the exercise.\n\nYou may add questions by clicking on the \"Design\" tab.", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            IQuestion question = questionManager[questionIndex];
            copy.QuestionManager.Add(question.Clone());
            copy.AcaManager.Add((AcaExercise)m_oExercise.Clone());
            PreviewManager previewManager = new PreviewManager(_licenseManager);
            previewManager.PreviewStudy(copy, EPreviewType.Enum.QUESTION, 0);
        }

        /// <summary>
        /// The checks run in this order: Question Width, Level Border, Cell Padding, then the
        /// design control. The first failure selects its tab through the index constants, focuses
        /// the field and returns false, and the later checks are skipped.
        /// </summary>
        public bool Verify()
        {
            TabPage selectedTabPage = this.tabSettings.SelectedTab;

            if (!ctlQuestWidth.VerifyIsNumeric(lblQuestWidth.Text))
            {
                this.tabSettings.SelectedTab = tabSettings.TabPages[m_lFormatTab];
                ctlQuestWidth.Focus();
                return false;
            }
            if (!ctlLevelBorder.VerifyIsNumeric(lblQuestBorder.Text))
            {
                this.tabSettings.SelectedTab = tabSettings.TabPages[m_lFormatTab];
                ctlLevelBorder.Focus();
                return false;
            }
            if (!ctlCellPadding.VerifyIsNumeric(lblCellPadding.Text))
            {
                this.tabSettings.SelectedTab = tabSettings.TabPages[m_lFormatTab];
                ctlCellPadding.Focus();
                return false;
            }
            if (!ctlAcaDesign.Verify())
            {
                this.tabSettings.SelectedTab = tabSettings.TabPages[m_lAcaDesignTab];
                ctlAcaDesign.Focus();
                return false;
            }

            return true;
        }
    }
}
