/*
 * Edits the design settings of an ACA exercise: prior randomization, how importances are obtained,
 * pairs settings and calibration settings. The host assigns AcaExercise, can set NewExercise and
 * PreferredQIdx, and then calls Initialize to copy the exercise's values into the controls. Verify
 * checks the entries and records in m_bCalcPairsOnSave and m_bCalcCalibsOnSave whether an
 * all-empty group should get recommended values. Save reads those flags, fills in recommendations
 * where needed and writes every control back to the exercise, so Verify should run before Save.
 * The radio-button handlers keep the importance-source controls enabled to match the chosen option
 * and warn about advanced choices.
 */
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.Windows.Forms;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
    /// <summary>
    /// User control whose controls act as a temporary copy of the exercise settings between
    /// Initialize and Save. Nothing is written to the exercise until Save runs, except the
    /// importance script chosen through the Specify Questions dialog, which is assigned as soon as
    /// that dialog returns OK.
    /// </summary>
    public class AcaDesign : UserControl
    {
        /// <summary>
        /// Range that Verify enforces on the preliminary-respondent count, and only when the
        /// advanced option and group means are both selected.
        /// </summary>
        private const int m_lMinGroupMeansPrelimResps = 1;
        private const int m_lMaxGroupMeansPrelimResps = 9999;

        /// <summary>
        /// Least value allowed for the pairs maximum-attributes box. Both Set to Defaults buttons
        /// also refuse to run when the exercise has fewer attributes than this.
        /// </summary>
        private const int m_lMinPairMaxAtts = 2;
        /// <summary>
        /// Upper bound for the pairs question count, matching the "(0 - 50)" label. A count of 0 is
        /// allowed and means no pairs questions.
        /// </summary>
        private const int m_lMaxNumPairs = 50;
        private const int m_lMaxNumPairsPerStage = 50;
        private const int m_lMinAttsFirstPairStage = 2;
        private const int m_lMaxAttsFirstPairStage = 5;
        private const int m_lMinAttsLastPairStage = 2;
        private const int m_lMaxAttsLastPairStage = 5;
        /// <summary>
        /// A nonzero calibration concept count must fall between 3 and 8; 0 is also accepted, as
        /// the label "(0, 3 - 8)" shows.
        /// </summary>
        private const int m_lMinNumCalibs = 3;
        private const int m_lMaxNumCalibs = 8;
        private const int m_lMinAttsInCalibs = 2;
        private const int m_lMaxAttsInCalibs = 8;

        /// <summary>
        /// Set by Verify when both calibration boxes are empty, and read by Save to fill them with
        /// recommended values before saving.
        /// </summary>
        private bool m_bCalcCalibsOnSave;
        /// <summary>
        /// Set by Verify when all five pairs boxes are empty, and read by Save to fill them with
        /// recommended values before saving.
        /// </summary>
        private bool m_bCalcPairsOnSave;
        private bool m_bNewExercise;
        /// <summary>
        /// Kept true while Initialize checks a radio button, so that the CheckedChanged handlers it
        /// triggers do not show WarnAdvancedImportances messages.
        /// </summary>
        private bool m_bProgrammaticOptionSelect;
        /// <summary>
        /// Question index passed to SetNumACAQuestions for both question types. It is reset to -1
        /// by UserControl_Initialize.
        /// </summary>
        private int m_lPreferredQIdx;
        private Classes.AcaExercise m_oAcaExercise;
        /// <summary>
        /// True only while the constructor runs InitializeComponent. It lets every CheckedChanged
        /// handler ignore events raised by designer setup, before an exercise is assigned.
        /// </summary>
        private readonly bool isInitializingComponent;

        private IContainer components;
        public ToolTip ToolTipMain;
        internal CheckBox chkRandLevsInRats;
        internal CheckBox chkRandAttsInRatsAndImps;
        internal GroupBox fraPriors;
        internal Button cmdPairsSetToDefaults;
        internal CheckBox chkRandomizeAttsInPars;
        internal Components.NumericTextBox txtParMaxAtts;
        internal Components.NumericTextBox txtParNumQuestions;
        internal Components.NumericTextBox txtParNumPairsPerStage;
        internal Components.NumericTextBox txtParNumAttsAtFirstStage;
        internal Components.NumericTextBox txtParNumAttsAtLastStage;
        internal Label lblParMaxAtts;
        internal Label lblParNumQuestions;
        internal Label lblParNumAttsAtFirstStage;
        internal Label lblParNumPairsPerStage;
        internal Label lblParNumAttsAtLastStage;
        internal GroupBox fraPairs;
        internal Button cmdCalibSetToDefaults;
        internal CheckBox chkRandomizeAttsInCals;
        internal Components.NumericTextBox txtCalNumQuestions;
        internal Components.NumericTextBox txtCalMaxAtts;
        internal Label lblCalNumQuestions;
        internal Label lblCalMaxAtts;
        internal GroupBox fraCalibrationSettings;
        internal RadioButton optUseAcaImpQuestion;
        internal RadioButton optUseAdvancedAcaImp;
        internal RadioButton optImpGroupMeans;
        internal RadioButton optImpSetEqual;
        internal RadioButton optImpSpecifyQuestions;
        internal Button cmdImpSpecifyQuestions;
        internal Components.NumericTextBox txtImpGroupMeansPrelimResps;
        internal Label lblImpGroupMeansPrelimResps;
        internal GroupBox fraImpSource;
        internal Button cmdHelp;
        internal GroupBox fraImportanceSettings;

        /// <summary>
        /// Gets and sets the exercise.
        /// </summary>
        [Browsable(true)]
        public Classes.AcaExercise AcaExercise
        {
            // Must be assigned before Initialize, Verify, Save or either Set to Defaults button is
            // used; all of them dereference it without a null check.
            get { return m_oAcaExercise; }
            set { m_oAcaExercise = value; }
        }

        /// <summary>
        /// Gets and sets whether the exercise is new or existing.
        /// </summary>
        [Browsable(false)]
        public bool NewExercise
        {
            // Write-only flag. Verify reads it to ask for confirmation of a zero pairs or
            // calibration count even when the exercise has no such questions yet.
            set { m_bNewExercise = value; }
        }

        /// <summary>
        /// Gets and sets the Q_IDX of the preferred question.
        /// The default value is -1 (QIdxNone).
        /// </summary>
        [Browsable(false)]
        public int PreferredQIdx
        {
            // Write-only. The value is handed through unchanged to SetNumACAQuestions in Save.
            set { m_lPreferredQIdx = value; }
        }

        /// <summary>
        /// Sets field values
        /// </summary>
        public void Initialize()
        {
            // Checking radio buttons here raises CheckedChanged, and those handlers refresh
            // enabling and may warn. The flag toggles below keep the warnings quiet.
            chkRandLevsInRats.Checked = m_oAcaExercise.ACARatTemplate.RandomizeLevelOrder;
            chkRandAttsInRatsAndImps.Checked = m_oAcaExercise.RandomizePriors;
            if (m_oAcaExercise.UseDefaultImportances)
            {
                // No flag is needed here, because the default option's handler only refreshes
                // enabling and never calls WarnAdvancedImportances.
                optUseAcaImpQuestion.Checked = true;
            }
            else
            {
                m_bProgrammaticOptionSelect = true;
                optUseAdvancedAcaImp.Checked = true;
                m_bProgrammaticOptionSelect = false;
            }

            // If ImportancesSource matches none of the three values, no source option gets
            // checked. Verify then asks the user to pick one whenever the advanced option is on.
            if (m_oAcaExercise.ImportancesSource == Modules.EAcaImportancesSource.Enum.GROUP_MEANS)
            {
                m_bProgrammaticOptionSelect = true;
                optImpGroupMeans.Checked = true;
                m_bProgrammaticOptionSelect = false;
            }
            else if (m_oAcaExercise.ImportancesSource == Modules.EAcaImportancesSource.Enum.EQUAL)
            {
                m_bProgrammaticOptionSelect = true;
                optImpSetEqual.Checked = true;
                m_bProgrammaticOptionSelect = false;
            }
            else if (m_oAcaExercise.ImportancesSource == Modules.EAcaImportancesSource.Enum.SCRIPT)
            {
                m_bProgrammaticOptionSelect = true;
                optImpSpecifyQuestions.Checked = true;
                m_bProgrammaticOptionSelect = false;
            }
            // Filled even when group means is not the source; the box is simply left disabled by
            // RefreshImportanceFormatControls.
            txtImpGroupMeansPrelimResps.Text = m_oAcaExercise.ImpGroupMeansPrelimResps.ToString();
            // Called directly because CheckedChanged fires only when a button's state actually
            // changes. If the options already held these values, no handler ran and the enabling
            // would not have been refreshed.
            RefreshImportanceFormatControls();

            // -1 is the stored "unset" value and shows as an empty box. Save writes -1 back to all
            // four pairs fields when the pairs count is 0 or less.
            if (m_oAcaExercise.ParMaxAtts == -1)
            {
                txtParMaxAtts.Text = "";
            }
            else
            {
                txtParMaxAtts.TextAsLong = m_oAcaExercise.ParMaxAtts;
            }
            // The pairs count is read from the exercise's existing questions, not from a stored
            // setting. With no ACA questions at all, the box is left blank.
            if (m_oAcaExercise.HasACAQuestions())
            {
                txtParNumQuestions.TextAsLong = m_oAcaExercise.GetNumACAQuestions(Modules.EQuestionType.Enum.ACA_PAIR);
            }
            else
            {
                txtParNumQuestions.Text = "";
            }

            if (m_oAcaExercise.ParNumPairsPerStage == -1)
            {
                txtParNumPairsPerStage.Text = "";
            }
            else
            {
                txtParNumPairsPerStage.TextAsLong = m_oAcaExercise.ParNumPairsPerStage;
            }

            if (m_oAcaExercise.ParNumAttsAtFirstStage == -1)
            {
                txtParNumAttsAtFirstStage.Text = "";
            }
            else
            {
                txtParNumAttsAtFirstStage.TextAsLong = m_oAcaExercise.ParNumAttsAtFirstStage;
            }

            if (m_oAcaExercise.ParNumAttsAtLastStage == -1)
            {
                txtParNumAttsAtLastStage.Text = "";
            }
            else
            {
                txtParNumAttsAtLastStage.TextAsLong = m_oAcaExercise.ParNumAttsAtLastStage;
            }

            // The checkbox means the opposite of SortAttributes: checked means the attributes are
            // not sorted.
            chkRandomizeAttsInPars.Checked = !m_oAcaExercise.ACAParTemplate.SortAttributes;

            if (m_oAcaExercise.HasACAQuestions())
            {
                txtCalNumQuestions.TextAsLong = m_oAcaExercise.GetNumACAQuestions(Modules.EQuestionType.Enum.ACA_CALIBRATION);
            }
            else
            {
                txtCalNumQuestions.Text = "";
            }

            if (m_oAcaExercise.CalMaxAtts == -1)
            {
                txtCalMaxAtts.Text = "";
            }
            else
            {
                txtCalMaxAtts.TextAsLong = m_oAcaExercise.CalMaxAtts;
            }

            chkRandomizeAttsInCals.Checked = !m_oAcaExercise.ACACalTemplate.SortAttributes;
        }

        /// <summary>
        /// Shows message if no attributes exist or sets a recommended settings for the calibration concepts.
        /// </summary>
        private void cmdCalibSetToDefaults_Click(object sender, System.EventArgs e)
        {
            // With fewer than two attributes no recommendation is requested and the boxes stay as
            // they are.
            if (m_oAcaExercise.AttManager.Count < m_lMinPairMaxAtts)
            {
                MessageBox.Show("No attributes have been specified.  Please specify a minimum of " + m_lMinPairMaxAtts.ToString() + " attributes.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            SetRecommendedCalSettings();
            // Applying the defaults also turns on attribute randomization for calibration
            // concepts.
            chkRandomizeAttsInCals.Checked = true;
        }

        /// <summary>
        /// Shows the help topic for this control.
        /// </summary>
        private void cmdHelp_Click(object sender, System.EventArgs e)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic("OmittingtheImportanceQues");
        }

        /// <summary>
        /// Shows the AcaImportancesSpecifyQuestionsForm with this exercise's Attributes manager and AttImportancesScript.
        /// </summary>
        private void cmdImpSpecifyQuestions_Click(object sender, System.EventArgs e)
        {
            // The using block disposes the dialog whichever button closes it.
            using (Forms.AcaImportancesSpecifyQuestionsForm oForm = new Forms.AcaImportancesSpecifyQuestionsForm())
            {
                oForm.AttLabels = m_oAcaExercise.AttManager.GetAttLabels();
                // The dialog edits a clone, so Cancel leaves the exercise's script untouched. Only
                // an OK result replaces it, right away and without waiting for Save.
                oForm.Questions = m_oAcaExercise.AttImportancesScript.Clone();
                if (JintMethods.ShowDialog(oForm, null) == DialogResult.OK)
                {
                    m_oAcaExercise.AttImportancesScript = oForm.Questions;
                }
            }
        }

        /// <summary>
        /// Shows message if no attributes exist or sets a recommended settings for the pair batches.
        /// </summary>
        private void cmdPairsSetToDefaults_Click(object sender, System.EventArgs e)
        {
            if (m_oAcaExercise.AttManager.Count < m_lMinPairMaxAtts)
            {
                MessageBox.Show("No attributes have been specified.  Please specify a minimum of " + m_lMinPairMaxAtts.ToString() + " attributes.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Fills all five pairs boxes, including the pairs question count, and then turns on
            // pairs attribute randomization.
            SetRecommendedPairSettings();
            chkRandomizeAttsInPars.Checked = true;
        }

        /// <summary>
        /// CheckedChanged fires both for the button being cleared and for the one being checked, so
        /// each handler acts only for the button that became checked.
        /// </summary>
        private void optImpSpecifyQuestions_CheckedChanged(object sender, System.EventArgs e)
        {
            if (optImpSpecifyQuestions.Checked)
            {
                if (isInitializingComponent)
                {
                    return;
                }

                RefreshImportanceFormatControls();
                WarnAdvancedImportances();
            }
        }

        private void optImpGroupMeans_CheckedChanged(object sender, System.EventArgs e)
        {
            if (optImpGroupMeans.Checked)
            {
                if (isInitializingComponent)
                {
                    return;
                }

                RefreshImportanceFormatControls();
                WarnAdvancedImportances();
            }
        }

        private void optImpSetEqual_CheckedChanged(object sender, System.EventArgs e)
        {
            if (optImpSetEqual.Checked)
            {
                if (isInitializingComponent)
                {
                    return;
                }

                RefreshImportanceFormatControls();
                WarnAdvancedImportances();
            }
        }

        /// <summary>
        /// Selecting the default importance questions disables the source frame but never warns.
        /// </summary>
        private void optUseAcaImpQuestion_CheckedChanged(object sender, System.EventArgs e)
        {
            if (optUseAcaImpQuestion.Checked)
            {
                if (isInitializingComponent)
                {
                    return;
                }

                RefreshImportanceFormatControls();
            }
        }

        /// <summary>
        /// Refreshes controls based on importance format selection.
        /// </summary>
        private void optUseAdvancedAcaImp_CheckedChanged(object sender, System.EventArgs e)
        {
            // Switching to the advanced option warns again for whichever source is already
            // checked. For example, with group means still selected from earlier, both group-means
            // messages appear.
            if (optUseAdvancedAcaImp.Checked)
            {
                if (isInitializingComponent)
                {
                    return;
                }

                RefreshImportanceFormatControls();
                WarnAdvancedImportances();
            }
        }

        /// <summary>
        /// Enables/disables importance format controls based on the question type used for importances.
        /// </summary>
        private void RefreshImportanceFormatControls()
        {
            bool bEnable;

            // Example: with the advanced option and group means checked, the source frame plus the
            // preliminary-respondents label and box are enabled, and Specify Questions is
            // disabled. With the default option checked, everything is disabled, but the source
            // selection is kept for later.
            bEnable = optUseAdvancedAcaImp.Checked;

            fraImpSource.Enabled = bEnable;
            optImpGroupMeans.Enabled = bEnable;
            optImpSetEqual.Enabled = bEnable;
            optImpSpecifyQuestions.Enabled = bEnable;

            // The three source-specific controls are first all disabled. Then only the one that
            // matches the checked source is enabled again, so changing the source never leaves a
            // stale control enabled.
            lblImpGroupMeansPrelimResps.Enabled = false;
            txtImpGroupMeansPrelimResps.Enabled = false;
            cmdImpSpecifyQuestions.Enabled = false;

            if (bEnable)
            {
                if (optImpGroupMeans.Checked)
                {
                    lblImpGroupMeansPrelimResps.Enabled = true;
                    txtImpGroupMeansPrelimResps.Enabled = true;
                }
                else if (optImpSpecifyQuestions.Checked)
                {
                    cmdImpSpecifyQuestions.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Calculates recommended values and sets calibration concept text boxes.
        /// </summary>
        private void SetRecommendedCalSettings()
        {
            int lCalMaxAtts;
            int lNumCalibs;

            //Set values and check boxes based on calculations from settings
            m_oAcaExercise.GetRecommendedACACalSettings(out lCalMaxAtts, out lNumCalibs);
            txtCalNumQuestions.TextAsLong = lNumCalibs;
            txtCalMaxAtts.TextAsLong = lCalMaxAtts;
        }

        /// <summary>
        /// Calculates recommended values and sets pair text boxes.
        /// </summary>
        private void SetRecommendedPairSettings()
        {
            int lParMaxAtts;
            int lParNumAttsAtFirstStage;
            int lParNumAttsAtLastStage;
            int lNumPairsPerStage;
            int lNumPairs;

            //Set values and check boxes based on calculations from settings
            m_oAcaExercise.GetRecommendedACAPairSettings(out lParMaxAtts, out lParNumAttsAtFirstStage, out lParNumAttsAtLastStage, out lNumPairsPerStage, out lNumPairs);
            txtParMaxAtts.TextAsLong = lParMaxAtts;
            txtParNumAttsAtFirstStage.TextAsLong = lParNumAttsAtFirstStage;
            txtParNumAttsAtLastStage.TextAsLong = lParNumAttsAtLastStage;
            txtParNumPairsPerStage.TextAsLong = lNumPairsPerStage;
            txtParNumQuestions.TextAsLong = lNumPairs;
        }

        /// <summary>
        /// Warns user if they select an advanced importance format.
        /// </summary>
        private void WarnAdvancedImportances()
        {
            // Skipped during Initialize. Group means shows two messages one after the other,
            // set-equal shows only the second, and specify-questions shows only the third.
            if (!m_bProgrammaticOptionSelect)
            {
                if (optImpGroupMeans.Checked)   //CAPI
                {
                    MessageBox.Show(Modules.GlobalStrings.STR_ACA_IMP_GROUP_CAPI_WARNING, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                if (optImpGroupMeans.Checked || optImpSetEqual.Checked)
                {
                    MessageBox.Show(Modules.GlobalStrings.STR_ACA_IMP_GROUP_OR_EQUAL_HB_WARNING, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (optImpSpecifyQuestions.Checked)
                {
                    MessageBox.Show(Modules.GlobalStrings.STR_ACA_IMP_SPECIFY_Q_HB_WARNING, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// This method saves settings for all groups of fields.
        /// </summary>
        public void Save()
        {
            // Depends on the flags set by the most recent Verify. If Verify has not run, both
            // flags are still false from UserControl_Initialize and the boxes are saved exactly as
            // typed.
            if (m_bCalcPairsOnSave)
            {
                SetRecommendedPairSettings();
            }

            if (m_bCalcCalibsOnSave)
            {
                SetRecommendedCalSettings();
            }

            // Compared with CheckState.Checked, so an indeterminate box would save as false.
            m_oAcaExercise.ACARatTemplate.RandomizeLevelOrder = (chkRandLevsInRats.CheckState == CheckState.Checked);
            m_oAcaExercise.RandomizePriors = (chkRandAttsInRatsAndImps.CheckState == CheckState.Checked);
            if (optUseAcaImpQuestion.Checked)
            {
                // In default mode, ImportancesSource and ImpGroupMeansPrelimResps keep whatever
                // values the exercise already had.
                m_oAcaExercise.UseDefaultImportances = true;
            }
            else
            {
                m_oAcaExercise.UseDefaultImportances = false;

                //Set source
                if (optImpGroupMeans.Checked)
                {
                    m_oAcaExercise.ImportancesSource = Modules.EAcaImportancesSource.Enum.GROUP_MEANS;
                    m_oAcaExercise.ImpGroupMeansPrelimResps = txtImpGroupMeansPrelimResps.TextAsLong;
                }
                else if (optImpSetEqual.Checked)
                {
                    m_oAcaExercise.ImportancesSource = Modules.EAcaImportancesSource.Enum.EQUAL;
                }
                else if (optImpSpecifyQuestions.Checked)
                {
                    m_oAcaExercise.ImportancesSource = Modules.EAcaImportancesSource.Enum.SCRIPT;
                }
            }

            // A positive pairs count saves the four pairs parameters; otherwise each becomes -1.
            // For example, saving a count of 0 makes the next Initialize show "0" with four empty
            // boxes. Verify then treats that as filled in, not as blank, and skips the inner
            // checks because the count is 0.
            if (txtParNumQuestions.TextAsLong > 0)
            {
                m_oAcaExercise.ParMaxAtts = txtParMaxAtts.TextAsLong;
                m_oAcaExercise.ParNumAttsAtFirstStage = txtParNumAttsAtFirstStage.TextAsLong;
                m_oAcaExercise.ParNumPairsPerStage = txtParNumPairsPerStage.TextAsLong;
                m_oAcaExercise.ParNumAttsAtLastStage = txtParNumAttsAtLastStage.TextAsLong;
            }
            else
            {
                m_oAcaExercise.ParMaxAtts = -1;
                m_oAcaExercise.ParNumAttsAtFirstStage = -1;
                m_oAcaExercise.ParNumPairsPerStage = -1;
                m_oAcaExercise.ParNumAttsAtLastStage = -1;
            }
            m_oAcaExercise.ACAParTemplate.SortAttributes = !chkRandomizeAttsInPars.Checked;

            // The calibration maximum is written only for a positive count. Otherwise CalMaxAtts
            // keeps its earlier value; unlike the pairs fields, it is not reset to -1.
            if (txtCalNumQuestions.TextAsLong > 0)
            {
                m_oAcaExercise.CalMaxAtts = txtCalMaxAtts.TextAsLong;
            }
            m_oAcaExercise.ACACalTemplate.SortAttributes = !chkRandomizeAttsInCals.Checked;

            // The question counts are applied last, after the pairs and calibration parameters
            // above have been written to the exercise.
            m_oAcaExercise.SetNumACAQuestions(Modules.EQuestionType.Enum.ACA_PAIR, txtParNumQuestions.TextAsLong, m_lPreferredQIdx);
            m_oAcaExercise.SetNumACAQuestions(Modules.EQuestionType.Enum.ACA_CALIBRATION, txtCalNumQuestions.TextAsLong, m_lPreferredQIdx);
        }

        /// <summary>
        /// This method verifies settings for all groups of fields.
        /// </summary>
        public bool Verify()
        {
            int lMaxPairMaxAtts;

            // With the advanced option on, one of the three sources must be checked.
            if (optUseAdvancedAcaImp.Checked && !optImpGroupMeans.Checked && !optImpSetEqual.Checked && !optImpSpecifyQuestions.Checked)
            {
                MessageBox.Show("Please select a Prior Importances Source.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                optUseAdvancedAcaImp.Focus();
                return false;
            }

            // The preliminary-respondent count is range-checked only when it will actually be
            // used: advanced mode with group means.
            if (optUseAdvancedAcaImp.Checked && optImpGroupMeans.Checked && !txtImpGroupMeansPrelimResps.VerifyBetween(lblImpGroupMeansPrelimResps.Text, m_lMinGroupMeansPrelimResps, m_lMaxGroupMeansPrelimResps))
            {
                txtImpGroupMeansPrelimResps.Focus();
                return false;
            }

            // Reset on every call so that an earlier decision to calculate values cannot carry
            // over after the user has typed values.
            m_bCalcPairsOnSave = false;

            //if pair text boxes are empty, calculated values will be used and settings will not be verified.
            if (txtParNumQuestions.Text == "" && txtParMaxAtts.Text == "" && txtParNumPairsPerStage.Text == "" && txtParNumAttsAtFirstStage.Text == "" && txtParNumAttsAtLastStage.Text == "")
            {
                m_bCalcPairsOnSave = true;
            }
            else
            {
                //Pairs Settings
                if (!txtParNumQuestions.VerifyLessThanOrEqual(lblParNumQuestions.Text, m_lMaxNumPairs))
                {
                    txtParNumQuestions.Focus();
                    return false;
                }
                // A pairs count of 0 skips every remaining pairs check, so the other four boxes
                // can hold anything.
                if (txtParNumQuestions.TextAsLong > 0)
                {
                    // The upper limit for maximum attributes comes from the exercise, while the
                    // lower limit is fixed at 2.
                    lMaxPairMaxAtts = m_oAcaExercise.GetMaxPairMaxAtts();

                    if (!txtParMaxAtts.VerifyBetween(lblParMaxAtts.Text, m_lMinPairMaxAtts, lMaxPairMaxAtts))
                    {
                        txtParMaxAtts.Focus();
                        return false;
                    }

                    if (!txtParNumPairsPerStage.VerifyLessThanOrEqual(lblParNumPairsPerStage.Text, m_lMaxNumPairsPerStage))
                    {
                        txtParNumPairsPerStage.Focus();
                        return false;
                    }
                    // A stage count of zero is rejected here with its own message.
                    if (txtParNumPairsPerStage.TextAsLong == 0)
                    {
                        MessageBox.Show("The number of pairs at each stage must be greater than 0.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        txtParNumPairsPerStage.Focus();
                        return false;
                    }

                    if (!txtParNumAttsAtFirstStage.VerifyBetween(lblParNumAttsAtFirstStage.Text, m_lMinAttsFirstPairStage, m_lMaxAttsFirstPairStage))
                    {
                        txtParNumAttsAtFirstStage.Focus();
                        return false;
                    }
                    if (!txtParNumAttsAtLastStage.VerifyBetween(lblParNumAttsAtLastStage.Text, m_lMinAttsLastPairStage, m_lMaxAttsLastPairStage))
                    {
                        txtParNumAttsAtLastStage.Focus();
                        return false;
                    }
                    // The checks below enforce first stage ≤ last stage ≤ maximum attributes.
                    // Example: first 3 and last 2 fails here; first 2, last 4 and maximum 3 passes
                    // this test but fails the last-stage check.
                    if (txtParNumAttsAtFirstStage.TextAsLong > txtParNumAttsAtLastStage.TextAsLong)
                    {
                        MessageBox.Show("The value for \"" + lblParNumAttsAtFirstStage.Text + "\"  cannot be greater than the value for \"" + lblParNumAttsAtLastStage.Text + "\".", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        txtParNumAttsAtFirstStage.Focus();
                        return false;
                    }
                    if (txtParNumAttsAtFirstStage.TextAsLong > txtParMaxAtts.TextAsLong)
                    {
                        MessageBox.Show("The value for \"" + lblParNumAttsAtFirstStage.Text + "\" cannot be greater than the value for \"" + lblParMaxAtts.Text + "\".", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        txtParNumAttsAtFirstStage.Focus();
                        return false;
                    }
                    if (txtParNumAttsAtLastStage.TextAsLong > txtParMaxAtts.TextAsLong)
                    {
                        MessageBox.Show("The value for \"" + lblParNumAttsAtLastStage.Text + "\" cannot be greater than the value for \"" + lblParMaxAtts.Text + "\".", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        txtParNumAttsAtLastStage.Focus();
                        return false;
                    }
                }
            }

            m_bCalcCalibsOnSave = false;

            //If calibration text boxes are empty, calculated values will be used and settings will not be verified.
            if (txtCalNumQuestions.Text == "" && txtCalMaxAtts.Text == "")
            {
                m_bCalcCalibsOnSave = true;
            }
            else
            {
                //Calibration Settings
                if (!txtCalNumQuestions.VerifyIsNumeric(lblCalNumQuestions.Text))
                {
                    txtCalNumQuestions.Focus();
                    return false;
                }
                // A count of 0 skips the range checks and stays allowed; any positive count must
                // be 3–8.
                if (txtCalNumQuestions.TextAsLong > 0)
                {
                    if (!txtCalNumQuestions.VerifyBetween(lblCalNumQuestions.Text, m_lMinNumCalibs, m_lMaxNumCalibs))
                    {
                        txtCalNumQuestions.Focus();
                        return false;
                    }

                    if (!txtCalMaxAtts.VerifyBetween(lblCalMaxAtts.Text, m_lMinAttsInCalibs, m_lMaxAttsInCalibs))
                    {
                        txtCalMaxAtts.Focus();
                        return false;
                    }

                    // Even within 2–8, the attributes per concept cannot exceed the exercise's
                    // attribute count. For example, 6 is rejected when only 5 attributes exist.
                    if (txtCalMaxAtts.TextAsLong > m_oAcaExercise.AttManager.Count)
                    {
                        MessageBox.Show("The value for \"" + lblCalMaxAtts.Text + "\" cannot be greater than the total number of attributes (" + m_oAcaExercise.AttManager.Count + ").", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        txtCalMaxAtts.Focus();
                        return false;
                    }

                    // The concept count is capped at attributes per concept + 1. For example, with
                    // 4 attributes per concept at most 5 concepts pass, and 6 is rejected.
                    if (txtCalNumQuestions.TextAsLong > (txtCalMaxAtts.TextAsLong + 1))
                    {
                        MessageBox.Show("The value for \"" + lblCalNumQuestions.Text + "\" cannot be greater than " + (txtCalMaxAtts.TextAsLong + 1) + " (the value for \"" + lblCalMaxAtts.Text + "\" + 1).", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        txtCalNumQuestions.Focus();
                        return false;
                    }
                }
            }

            // Skipping importance questions needs pairs questions. The check does not apply when
            // pairs will be calculated on save.
            if (!m_bCalcPairsOnSave && txtParNumQuestions.TextAsLong == 0 && optUseAdvancedAcaImp.Checked)
            {
                MessageBox.Show("Pairs questions are required when using \"" + optUseAdvancedAcaImp.Text + "\".  Please modify your settings to include one or more pairs questions.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtParNumQuestions.Focus();
                return false;
            }

            // Confirmation is asked only for a new exercise or one that currently has pairs
            // questions. An existing exercise that already has none is saved with 0 without
            // asking.
            if (!m_bCalcPairsOnSave && txtParNumQuestions.TextAsLong == 0 && (m_bNewExercise || m_oAcaExercise.GetNumACAQuestions(Modules.EQuestionType.Enum.ACA_PAIR) != 0))
            {
                if (MessageBox.Show("The value for \"" + lblParNumQuestions.Text + "\" is 0.  The questionnaire will NOT include pairs questions.\n\nAre you sure you want to continue?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    txtParNumQuestions.Focus();
                    return false;
                }
            }

            // Same confirmation rule as for pairs, applied to calibration concept questions.
            if (!m_bCalcCalibsOnSave && txtCalNumQuestions.TextAsLong == 0 && (m_bNewExercise || m_oAcaExercise.GetNumACAQuestions(Modules.EQuestionType.Enum.ACA_CALIBRATION) != 0))
            {
                if (MessageBox.Show("The value for \"" + lblCalNumQuestions.Text + "\" is 0.  The study will NOT include calibration concept questions.\n\nAre you sure you want to continue?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    txtCalNumQuestions.Focus();
                    return false;
                }
            }

            // Returning true leaves both calculate-on-save flags set for the next Save.
            return true;
        }

        /// <summary>
        /// This methos sets default values for all form variables.
        /// </summary>
        private void UserControl_Initialize()
        {
            // Defaults applied once by the constructor, after the controls are created.
            // PreferredQIdx starts at -1.
            m_bCalcCalibsOnSave = false;
            m_bCalcPairsOnSave = false;
            m_bNewExercise = false;
            m_lPreferredQIdx = -1;
        }

        public AcaDesign()
        {
            // The flag surrounds InitializeComponent so that CheckedChanged events raised while
            // the designer code sets up the radio buttons return early, before an exercise exists.
            isInitializingComponent = true;
            InitializeComponent();
            isInitializingComponent = false;
            UserControl_Initialize();
        }

        [DebuggerNonUserCode]
        protected override void Dispose(bool Disposing)
        {
            // Releases the container holding the tooltip, then the base control disposes the child
            // controls.
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Builds four group boxes. The default and advanced options share fraImportanceSettings,
        /// while the three sources sit inside fraImpSource; because WinForms groups radio buttons
        /// by container, these form two independent choices. MaxLength allows two digits for the
        /// pairs counts and maximum attributes, and one digit for the stage attribute counts and
        /// both calibration boxes. These limits sit alongside the ranges that Verify checks. All
        /// handlers are wired here.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();
            ToolTipMain = new ToolTip(components);
            cmdHelp = new Button();
            fraPriors = new GroupBox();
            chkRandLevsInRats = new CheckBox();
            chkRandAttsInRatsAndImps = new CheckBox();
            fraPairs = new GroupBox();
            cmdPairsSetToDefaults = new Button();
            chkRandomizeAttsInPars = new CheckBox();
            txtParMaxAtts = new Components.NumericTextBox();
            txtParNumQuestions = new Components.NumericTextBox();
            txtParNumPairsPerStage = new Components.NumericTextBox();
            txtParNumAttsAtFirstStage = new Components.NumericTextBox();
            txtParNumAttsAtLastStage = new Components.NumericTextBox();
            lblParMaxAtts = new Label();
            lblParNumQuestions = new Label();
            lblParNumAttsAtFirstStage = new Label();
            lblParNumPairsPerStage = new Label();
            lblParNumAttsAtLastStage = new Label();
            fraCalibrationSettings = new GroupBox();
            cmdCalibSetToDefaults = new Button();
            chkRandomizeAttsInCals = new CheckBox();
            txtCalNumQuestions = new Components.NumericTextBox();
            txtCalMaxAtts = new Components.NumericTextBox();
            lblCalNumQuestions = new Label();
            lblCalMaxAtts = new Label();
            fraImportanceSettings = new GroupBox();
            optUseAcaImpQuestion = new RadioButton();
            optUseAdvancedAcaImp = new RadioButton();
            fraImpSource = new GroupBox();
            optImpGroupMeans = new RadioButton();
            optImpSetEqual = new RadioButton();
            optImpSpecifyQuestions = new RadioButton();
            cmdImpSpecifyQuestions = new Button();
            txtImpGroupMeansPrelimResps = new Components.NumericTextBox();
            lblImpGroupMeansPrelimResps = new Label();
            fraPriors.SuspendLayout();
            fraPairs.SuspendLayout();
            fraCalibrationSettings.SuspendLayout();
            fraImportanceSettings.SuspendLayout();
            fraImpSource.SuspendLayout();
            SuspendLayout();
            //
            // cmdHelp
            //
            cmdHelp.BackColor = SystemColors.Control;
            cmdHelp.Cursor = Cursors.Default;
            cmdHelp.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdHelp.ForeColor = SystemColors.ControlText;
            cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            cmdHelp.Location = new Point(242, 41);
            cmdHelp.Name = "cmdHelp";
            cmdHelp.RightToLeft = RightToLeft.No;
            cmdHelp.Size = new Size(25, 24);
            cmdHelp.TabIndex = 2;
            cmdHelp.TextAlign = ContentAlignment.BottomCenter;
            cmdHelp.TextImageRelation = TextImageRelation.ImageAboveText;
            ToolTipMain.SetToolTip(cmdHelp, "Help");
            cmdHelp.UseVisualStyleBackColor = true;
            cmdHelp.Click += new EventHandler(cmdHelp_Click);
            //
            // fraPriors
            //
            fraPriors.Controls.Add(chkRandLevsInRats);
            fraPriors.Controls.Add(chkRandAttsInRatsAndImps);
            fraPriors.Location = new Point(0, 0);
            fraPriors.Name = "fraPriors";
            fraPriors.Size = new Size(401, 81);
            fraPriors.TabIndex = 0;
            fraPriors.TabStop = false;
            fraPriors.Text = "Priors Randomization";
            //
            // chkRandLevsInRats
            //
            chkRandLevsInRats.BackColor = SystemColors.Control;
            chkRandLevsInRats.Cursor = Cursors.Default;
            chkRandLevsInRats.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            chkRandLevsInRats.ForeColor = SystemColors.ControlText;
            chkRandLevsInRats.Location = new Point(24, 24);
            chkRandLevsInRats.Name = "chkRandLevsInRats";
            chkRandLevsInRats.RightToLeft = RightToLeft.No;
            chkRandLevsInRats.Size = new Size(337, 17);
            chkRandLevsInRats.TabIndex = 0;
            chkRandLevsInRats.Text = "Randomize Level Order in Rating Questions";
            chkRandLevsInRats.UseVisualStyleBackColor = true;
            //
            // chkRandAttsInRatsAndImps
            //
            chkRandAttsInRatsAndImps.BackColor = SystemColors.Control;
            chkRandAttsInRatsAndImps.Cursor = Cursors.Default;
            chkRandAttsInRatsAndImps.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            chkRandAttsInRatsAndImps.ForeColor = SystemColors.ControlText;
            chkRandAttsInRatsAndImps.Location = new Point(24, 48);
            chkRandAttsInRatsAndImps.Name = "chkRandAttsInRatsAndImps";
            chkRandAttsInRatsAndImps.RightToLeft = RightToLeft.No;
            chkRandAttsInRatsAndImps.Size = new Size(337, 17);
            chkRandAttsInRatsAndImps.TabIndex = 1;
            chkRandAttsInRatsAndImps.Text = "Randomize Attribute Order in Rating and Importance Questions";
            chkRandAttsInRatsAndImps.UseVisualStyleBackColor = true;
            //
            // fraPairs
            //
            fraPairs.Controls.Add(cmdPairsSetToDefaults);
            fraPairs.Controls.Add(chkRandomizeAttsInPars);
            fraPairs.Controls.Add(txtParMaxAtts);
            fraPairs.Controls.Add(txtParNumQuestions);
            fraPairs.Controls.Add(txtParNumPairsPerStage);
            fraPairs.Controls.Add(txtParNumAttsAtFirstStage);
            fraPairs.Controls.Add(txtParNumAttsAtLastStage);
            fraPairs.Controls.Add(lblParMaxAtts);
            fraPairs.Controls.Add(lblParNumQuestions);
            fraPairs.Controls.Add(lblParNumAttsAtFirstStage);
            fraPairs.Controls.Add(lblParNumPairsPerStage);
            fraPairs.Controls.Add(lblParNumAttsAtLastStage);
            fraPairs.Location = new Point(416, 0);
            fraPairs.Name = "fraPairs";
            fraPairs.Size = new Size(345, 257);
            fraPairs.TabIndex = 2;
            fraPairs.TabStop = false;
            fraPairs.Text = "Pairs Settings";
            //
            // cmdPairsSetToDefaults
            //
            cmdPairsSetToDefaults.BackColor = SystemColors.Control;
            cmdPairsSetToDefaults.Cursor = Cursors.Default;
            cmdPairsSetToDefaults.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdPairsSetToDefaults.ForeColor = SystemColors.ControlText;
            cmdPairsSetToDefaults.Location = new Point(138, 24);
            cmdPairsSetToDefaults.Name = "cmdPairsSetToDefaults";
            cmdPairsSetToDefaults.RightToLeft = RightToLeft.No;
            cmdPairsSetToDefaults.Size = new Size(97, 25);
            cmdPairsSetToDefaults.TabIndex = 0;
            cmdPairsSetToDefaults.Text = "Set to Defaults";
            cmdPairsSetToDefaults.TextImageRelation = TextImageRelation.ImageAboveText;
            cmdPairsSetToDefaults.UseVisualStyleBackColor = true;
            cmdPairsSetToDefaults.Click += new EventHandler(cmdPairsSetToDefaults_Click);
            //
            // chkRandomizeAttsInPars
            //
            chkRandomizeAttsInPars.BackColor = SystemColors.Control;
            chkRandomizeAttsInPars.Cursor = Cursors.Default;
            chkRandomizeAttsInPars.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            chkRandomizeAttsInPars.ForeColor = SystemColors.ControlText;
            chkRandomizeAttsInPars.Location = new Point(151, 224);
            chkRandomizeAttsInPars.Name = "chkRandomizeAttsInPars";
            chkRandomizeAttsInPars.RightToLeft = RightToLeft.Yes;
            chkRandomizeAttsInPars.Size = new Size(161, 17);
            chkRandomizeAttsInPars.TabIndex = 11;
            chkRandomizeAttsInPars.Text = "Randomize Attribute Order";
            chkRandomizeAttsInPars.UseVisualStyleBackColor = true;
            //
            // txtParMaxAtts
            //
            txtParMaxAtts.Location = new Point(298, 64);
            txtParMaxAtts.MaxLength = 2;
            txtParMaxAtts.Name = "txtParMaxAtts";
            txtParMaxAtts.Size = new Size(33, 20);
            txtParMaxAtts.TabIndex = 2;
            txtParMaxAtts.Text = "0";
            //
            // txtParNumQuestions
            //
            txtParNumQuestions.Location = new Point(298, 96);
            txtParNumQuestions.MaxLength = 2;
            txtParNumQuestions.Name = "txtParNumQuestions";
            txtParNumQuestions.Size = new Size(33, 20);
            txtParNumQuestions.TabIndex = 4;
            txtParNumQuestions.Text = "0";
            //
            // txtParNumPairsPerStage
            //
            txtParNumPairsPerStage.Location = new Point(298, 128);
            txtParNumPairsPerStage.MaxLength = 2;
            txtParNumPairsPerStage.Name = "txtParNumPairsPerStage";
            txtParNumPairsPerStage.Size = new Size(33, 20);
            txtParNumPairsPerStage.TabIndex = 6;
            txtParNumPairsPerStage.Text = "0";
            //
            // txtParNumAttsAtFirstStage
            //
            txtParNumAttsAtFirstStage.Location = new Point(298, 160);
            txtParNumAttsAtFirstStage.MaxLength = 1;
            txtParNumAttsAtFirstStage.Name = "txtParNumAttsAtFirstStage";
            txtParNumAttsAtFirstStage.Size = new Size(33, 20);
            txtParNumAttsAtFirstStage.TabIndex = 8;
            txtParNumAttsAtFirstStage.Text = "0";
            //
            // txtParNumAttsAtLastStage
            //
            txtParNumAttsAtLastStage.Location = new Point(298, 192);
            txtParNumAttsAtLastStage.MaxLength = 1;
            txtParNumAttsAtLastStage.Name = "txtParNumAttsAtLastStage";
            txtParNumAttsAtLastStage.Size = new Size(33, 20);
            txtParNumAttsAtLastStage.TabIndex = 10;
            txtParNumAttsAtLastStage.Text = "0";
            //
            // lblParMaxAtts
            //
            lblParMaxAtts.BackColor = SystemColors.Control;
            lblParMaxAtts.Cursor = Cursors.Default;
            lblParMaxAtts.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblParMaxAtts.ForeColor = SystemColors.ControlText;
            lblParMaxAtts.Location = new Point(6, 68);
            lblParMaxAtts.Name = "lblParMaxAtts";
            lblParMaxAtts.RightToLeft = RightToLeft.No;
            lblParMaxAtts.Size = new Size(290, 13);
            lblParMaxAtts.TabIndex = 1;
            lblParMaxAtts.Text = "Maximum Attributes for Pairs Section";
            lblParMaxAtts.TextAlign = ContentAlignment.TopRight;
            //
            // lblParNumQuestions
            //
            lblParNumQuestions.BackColor = SystemColors.Control;
            lblParNumQuestions.Cursor = Cursors.Default;
            lblParNumQuestions.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblParNumQuestions.ForeColor = SystemColors.ControlText;
            lblParNumQuestions.Location = new Point(6, 100);
            lblParNumQuestions.Name = "lblParNumQuestions";
            lblParNumQuestions.RightToLeft = RightToLeft.No;
            lblParNumQuestions.Size = new Size(290, 13);
            lblParNumQuestions.TabIndex = 3;
            lblParNumQuestions.Text = "Number of Pairs Questions (0 - 50)";
            lblParNumQuestions.TextAlign = ContentAlignment.TopRight;
            //
            // lblParNumAttsAtFirstStage
            //
            lblParNumAttsAtFirstStage.BackColor = SystemColors.Control;
            lblParNumAttsAtFirstStage.Cursor = Cursors.Default;
            lblParNumAttsAtFirstStage.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblParNumAttsAtFirstStage.ForeColor = SystemColors.ControlText;
            lblParNumAttsAtFirstStage.Location = new Point(6, 164);
            lblParNumAttsAtFirstStage.Name = "lblParNumAttsAtFirstStage";
            lblParNumAttsAtFirstStage.RightToLeft = RightToLeft.No;
            lblParNumAttsAtFirstStage.Size = new Size(290, 13);
            lblParNumAttsAtFirstStage.TabIndex = 7;
            lblParNumAttsAtFirstStage.Text = "Attributes in Each Pairs Question in the First Stage (2 - 5)";
            lblParNumAttsAtFirstStage.TextAlign = ContentAlignment.TopRight;
            //
            // lblParNumPairsPerStage
            //
            lblParNumPairsPerStage.BackColor = SystemColors.Control;
            lblParNumPairsPerStage.Cursor = Cursors.Default;
            lblParNumPairsPerStage.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblParNumPairsPerStage.ForeColor = SystemColors.ControlText;
            lblParNumPairsPerStage.Location = new Point(6, 132);
            lblParNumPairsPerStage.Name = "lblParNumPairsPerStage";
            lblParNumPairsPerStage.RightToLeft = RightToLeft.No;
            lblParNumPairsPerStage.Size = new Size(290, 13);
            lblParNumPairsPerStage.TabIndex = 5;
            lblParNumPairsPerStage.Text = "Number of Pairs Questions at Each Stage";
            lblParNumPairsPerStage.TextAlign = ContentAlignment.TopRight;
            //
            // lblParNumAttsAtLastStage
            //
            lblParNumAttsAtLastStage.BackColor = SystemColors.Control;
            lblParNumAttsAtLastStage.Cursor = Cursors.Default;
            lblParNumAttsAtLastStage.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblParNumAttsAtLastStage.ForeColor = SystemColors.ControlText;
            lblParNumAttsAtLastStage.Location = new Point(6, 195);
            lblParNumAttsAtLastStage.Name = "lblParNumAttsAtLastStage";
            lblParNumAttsAtLastStage.RightToLeft = RightToLeft.No;
            lblParNumAttsAtLastStage.Size = new Size(290, 13);
            lblParNumAttsAtLastStage.TabIndex = 9;
            lblParNumAttsAtLastStage.Text = "Attributes in Each Pairs Question in the Last Stage (2 - 5)";
            lblParNumAttsAtLastStage.TextAlign = ContentAlignment.TopRight;
            //
            // fraCalibrationSettings
            //
            fraCalibrationSettings.Controls.Add(cmdCalibSetToDefaults);
            fraCalibrationSettings.Controls.Add(chkRandomizeAttsInCals);
            fraCalibrationSettings.Controls.Add(txtCalNumQuestions);
            fraCalibrationSettings.Controls.Add(txtCalMaxAtts);
            fraCalibrationSettings.Controls.Add(lblCalNumQuestions);
            fraCalibrationSettings.Controls.Add(lblCalMaxAtts);
            fraCalibrationSettings.Location = new Point(416, 280);
            fraCalibrationSettings.Name = "fraCalibrationSettings";
            fraCalibrationSettings.Size = new Size(345, 161);
            fraCalibrationSettings.TabIndex = 3;
            fraCalibrationSettings.TabStop = false;
            fraCalibrationSettings.Text = "Calibration Settings";
            //
            // cmdCalibSetToDefaults
            //
            cmdCalibSetToDefaults.BackColor = SystemColors.Control;
            cmdCalibSetToDefaults.Cursor = Cursors.Default;
            cmdCalibSetToDefaults.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdCalibSetToDefaults.ForeColor = SystemColors.ControlText;
            cmdCalibSetToDefaults.Location = new Point(138, 24);
            cmdCalibSetToDefaults.Name = "cmdCalibSetToDefaults";
            cmdCalibSetToDefaults.RightToLeft = RightToLeft.No;
            cmdCalibSetToDefaults.Size = new Size(97, 25);
            cmdCalibSetToDefaults.TabIndex = 0;
            cmdCalibSetToDefaults.Text = "Set to Defaults";
            cmdCalibSetToDefaults.TextImageRelation = TextImageRelation.ImageAboveText;
            cmdCalibSetToDefaults.UseVisualStyleBackColor = true;
            cmdCalibSetToDefaults.Click += new EventHandler(cmdCalibSetToDefaults_Click);
            //
            // chkRandomizeAttsInCals
            //
            chkRandomizeAttsInCals.BackColor = SystemColors.Control;
            chkRandomizeAttsInCals.Cursor = Cursors.Default;
            chkRandomizeAttsInCals.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            chkRandomizeAttsInCals.ForeColor = SystemColors.ControlText;
            chkRandomizeAttsInCals.Location = new Point(151, 128);
            chkRandomizeAttsInCals.Name = "chkRandomizeAttsInCals";
            chkRandomizeAttsInCals.RightToLeft = RightToLeft.Yes;
            chkRandomizeAttsInCals.Size = new Size(161, 17);
            chkRandomizeAttsInCals.TabIndex = 5;
            chkRandomizeAttsInCals.Text = "Randomize Attribute Order";
            chkRandomizeAttsInCals.UseVisualStyleBackColor = true;
            //
            // txtCalNumQuestions
            //
            txtCalNumQuestions.Location = new Point(298, 64);
            txtCalNumQuestions.MaxLength = 1;
            txtCalNumQuestions.Name = "txtCalNumQuestions";
            txtCalNumQuestions.Size = new Size(33, 20);
            txtCalNumQuestions.TabIndex = 2;
            txtCalNumQuestions.Text = "0";
            //
            // txtCalMaxAtts
            //
            txtCalMaxAtts.Location = new Point(298, 96);
            txtCalMaxAtts.MaxLength = 1;
            txtCalMaxAtts.Name = "txtCalMaxAtts";
            txtCalMaxAtts.Size = new Size(33, 20);
            txtCalMaxAtts.TabIndex = 4;
            txtCalMaxAtts.Text = "0";
            //
            // lblCalNumQuestions
            //
            lblCalNumQuestions.BackColor = SystemColors.Control;
            lblCalNumQuestions.Cursor = Cursors.Default;
            lblCalNumQuestions.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblCalNumQuestions.ForeColor = SystemColors.ControlText;
            lblCalNumQuestions.Location = new Point(20, 67);
            lblCalNumQuestions.Name = "lblCalNumQuestions";
            lblCalNumQuestions.RightToLeft = RightToLeft.No;
            lblCalNumQuestions.Size = new Size(276, 17);
            lblCalNumQuestions.TabIndex = 1;
            lblCalNumQuestions.Text = "Number of Calibration Concepts (0, 3 - 8)";
            lblCalNumQuestions.TextAlign = ContentAlignment.TopRight;
            //
            // lblCalMaxAtts
            //
            lblCalMaxAtts.BackColor = SystemColors.Control;
            lblCalMaxAtts.Cursor = Cursors.Default;
            lblCalMaxAtts.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblCalMaxAtts.ForeColor = SystemColors.ControlText;
            lblCalMaxAtts.Location = new Point(20, 99);
            lblCalMaxAtts.Name = "lblCalMaxAtts";
            lblCalMaxAtts.RightToLeft = RightToLeft.No;
            lblCalMaxAtts.Size = new Size(276, 17);
            lblCalMaxAtts.TabIndex = 3;
            lblCalMaxAtts.Text = "Number of Attributes in Each Concept (2 - 8)";
            lblCalMaxAtts.TextAlign = ContentAlignment.TopRight;
            //
            // fraImportanceSettings
            //
            fraImportanceSettings.Controls.Add(optUseAcaImpQuestion);
            fraImportanceSettings.Controls.Add(optUseAdvancedAcaImp);
            fraImportanceSettings.Controls.Add(fraImpSource);
            fraImportanceSettings.Controls.Add(cmdHelp);
            fraImportanceSettings.Location = new Point(0, 96);
            fraImportanceSettings.Name = "fraImportanceSettings";
            fraImportanceSettings.Size = new Size(401, 257);
            fraImportanceSettings.TabIndex = 1;
            fraImportanceSettings.TabStop = false;
            fraImportanceSettings.Text = "Importance Settings";
            //
            // optUseAcaImpQuestion
            //
            optUseAcaImpQuestion.BackColor = SystemColors.Control;
            optUseAcaImpQuestion.Cursor = Cursors.Default;
            optUseAcaImpQuestion.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            optUseAcaImpQuestion.ForeColor = SystemColors.ControlText;
            optUseAcaImpQuestion.Location = new Point(16, 20);
            optUseAcaImpQuestion.Name = "optUseAcaImpQuestion";
            optUseAcaImpQuestion.RightToLeft = RightToLeft.No;
            optUseAcaImpQuestion.Size = new Size(345, 17);
            optUseAcaImpQuestion.TabIndex = 0;
            optUseAcaImpQuestion.TabStop = true;
            optUseAcaImpQuestion.Text = "Use Default ACA Importance Questions";
            optUseAcaImpQuestion.UseVisualStyleBackColor = true;
            optUseAcaImpQuestion.CheckedChanged += new EventHandler(optUseAcaImpQuestion_CheckedChanged);
            //
            // optUseAdvancedAcaImp
            //
            optUseAdvancedAcaImp.BackColor = SystemColors.Control;
            optUseAdvancedAcaImp.Cursor = Cursors.Default;
            optUseAdvancedAcaImp.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            optUseAdvancedAcaImp.ForeColor = SystemColors.ControlText;
            optUseAdvancedAcaImp.Location = new Point(16, 44);
            optUseAdvancedAcaImp.Name = "optUseAdvancedAcaImp";
            optUseAdvancedAcaImp.RightToLeft = RightToLeft.No;
            optUseAdvancedAcaImp.Size = new Size(220, 17);
            optUseAdvancedAcaImp.TabIndex = 1;
            optUseAdvancedAcaImp.TabStop = true;
            optUseAdvancedAcaImp.Text = "Skip Importance Questions (Advanced)";
            optUseAdvancedAcaImp.UseVisualStyleBackColor = true;
            optUseAdvancedAcaImp.CheckedChanged += new EventHandler(optUseAdvancedAcaImp_CheckedChanged);
            //
            // fraImpSource
            //
            fraImpSource.Controls.Add(optImpGroupMeans);
            fraImpSource.Controls.Add(optImpSetEqual);
            fraImpSource.Controls.Add(optImpSpecifyQuestions);
            fraImpSource.Controls.Add(cmdImpSpecifyQuestions);
            fraImpSource.Controls.Add(txtImpGroupMeansPrelimResps);
            fraImpSource.Controls.Add(lblImpGroupMeansPrelimResps);
            fraImpSource.Location = new Point(16, 72);
            fraImpSource.Name = "fraImpSource";
            fraImpSource.Size = new Size(377, 167);
            fraImpSource.TabIndex = 3;
            fraImpSource.TabStop = false;
            fraImpSource.Text = "Prior Importances Source";
            //
            // optImpGroupMeans
            //
            optImpGroupMeans.BackColor = SystemColors.Control;
            optImpGroupMeans.Cursor = Cursors.Default;
            optImpGroupMeans.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            optImpGroupMeans.ForeColor = SystemColors.ControlText;
            optImpGroupMeans.Location = new Point(16, 24);
            optImpGroupMeans.Name = "optImpGroupMeans";
            optImpGroupMeans.RightToLeft = RightToLeft.No;
            optImpGroupMeans.Size = new Size(313, 17);
            optImpGroupMeans.TabIndex = 0;
            optImpGroupMeans.TabStop = true;
            optImpGroupMeans.Text = "Use Group Means for Prior Importances";
            optImpGroupMeans.UseVisualStyleBackColor = true;
            optImpGroupMeans.CheckedChanged += new EventHandler(optImpGroupMeans_CheckedChanged);
            //
            // optImpSetEqual
            //
            optImpSetEqual.BackColor = SystemColors.Control;
            optImpSetEqual.Cursor = Cursors.Default;
            optImpSetEqual.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            optImpSetEqual.ForeColor = SystemColors.ControlText;
            optImpSetEqual.Location = new Point(16, 72);
            optImpSetEqual.Name = "optImpSetEqual";
            optImpSetEqual.RightToLeft = RightToLeft.No;
            optImpSetEqual.Size = new Size(313, 17);
            optImpSetEqual.TabIndex = 3;
            optImpSetEqual.TabStop = true;
            optImpSetEqual.Text = "Set Prior Importances Equal for All Attributes";
            optImpSetEqual.UseVisualStyleBackColor = true;
            optImpSetEqual.CheckedChanged += new EventHandler(optImpSetEqual_CheckedChanged);
            //
            // optImpSpecifyQuestions
            //
            optImpSpecifyQuestions.BackColor = SystemColors.Control;
            optImpSpecifyQuestions.Cursor = Cursors.Default;
            optImpSpecifyQuestions.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            optImpSpecifyQuestions.ForeColor = SystemColors.ControlText;
            optImpSpecifyQuestions.Location = new Point(16, 100);
            optImpSpecifyQuestions.Name = "optImpSpecifyQuestions";
            optImpSpecifyQuestions.RightToLeft = RightToLeft.No;
            optImpSpecifyQuestions.Size = new Size(313, 17);
            optImpSpecifyQuestions.TabIndex = 4;
            optImpSpecifyQuestions.TabStop = true;
            optImpSpecifyQuestions.Text = "Set Prior Importances Based on other Questions";
            optImpSpecifyQuestions.UseVisualStyleBackColor = true;
            optImpSpecifyQuestions.CheckedChanged += new EventHandler(optImpSpecifyQuestions_CheckedChanged);
            //
            // cmdImpSpecifyQuestions
            //
            cmdImpSpecifyQuestions.BackColor = SystemColors.Control;
            cmdImpSpecifyQuestions.Cursor = Cursors.Default;
            cmdImpSpecifyQuestions.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cmdImpSpecifyQuestions.ForeColor = SystemColors.ControlText;
            cmdImpSpecifyQuestions.Location = new Point(131, 128);
            cmdImpSpecifyQuestions.Name = "cmdImpSpecifyQuestions";
            cmdImpSpecifyQuestions.RightToLeft = RightToLeft.No;
            cmdImpSpecifyQuestions.Size = new Size(112, 25);
            cmdImpSpecifyQuestions.TabIndex = 5;
            cmdImpSpecifyQuestions.Text = "Specify Questions...";
            cmdImpSpecifyQuestions.TextImageRelation = TextImageRelation.ImageAboveText;
            cmdImpSpecifyQuestions.UseVisualStyleBackColor = true;
            cmdImpSpecifyQuestions.Click += new EventHandler(cmdImpSpecifyQuestions_Click);
            //
            // txtImpGroupMeansPrelimResps
            //
            txtImpGroupMeansPrelimResps.Location = new Point(328, 44);
            txtImpGroupMeansPrelimResps.Name = "txtImpGroupMeansPrelimResps";
            txtImpGroupMeansPrelimResps.Size = new Size(33, 20);
            txtImpGroupMeansPrelimResps.TabIndex = 2;
            txtImpGroupMeansPrelimResps.Text = "0";
            //
            // lblImpGroupMeansPrelimResps
            //
            lblImpGroupMeansPrelimResps.BackColor = SystemColors.Control;
            lblImpGroupMeansPrelimResps.Cursor = Cursors.Default;
            lblImpGroupMeansPrelimResps.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblImpGroupMeansPrelimResps.ForeColor = SystemColors.ControlText;
            lblImpGroupMeansPrelimResps.Location = new Point(18, 47);
            lblImpGroupMeansPrelimResps.Name = "lblImpGroupMeansPrelimResps";
            lblImpGroupMeansPrelimResps.RightToLeft = RightToLeft.No;
            lblImpGroupMeansPrelimResps.Size = new Size(305, 17);
            lblImpGroupMeansPrelimResps.TabIndex = 1;
            lblImpGroupMeansPrelimResps.Text = "Number of Preliminary Respondents before Using Group Means";
            lblImpGroupMeansPrelimResps.TextAlign = ContentAlignment.TopRight;
            //
            // AcaDesign
            //
            Controls.Add(fraPriors);
            Controls.Add(fraPairs);
            Controls.Add(fraCalibrationSettings);
            Controls.Add(fraImportanceSettings);
            Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "AcaDesign";
            Size = new Size(787, 506);
            fraPriors.ResumeLayout(false);
            fraPairs.ResumeLayout(false);
            fraPairs.PerformLayout();
            fraCalibrationSettings.ResumeLayout(false);
            fraCalibrationSettings.PerformLayout();
            fraImportanceSettings.ResumeLayout(false);
            fraImpSource.ResumeLayout(false);
            fraImpSource.PerformLayout();
            ResumeLayout(false);
        }
    }

}
