/*
 * Edits an ACA exercise's design settings: priors randomization, where prior importances come
 * from, and the pairs and calibration question settings. The host assigns AcaExercise, then calls
 * Initialize to copy the exercise into the controls. After the user edits, Verify checks the
 * fields and records which sections were left blank, and SaveAsync writes the controls back and
 * resizes the pair and calibration question sets. Radio-button handlers keep the dependent
 * importance controls enabled to match the choice and warn about user selections; a flag silences
 * those warnings while Initialize loads values. Stored -1 settings appear as blank fields, and
 * blank sections are replaced by the exercise's recommended values at save time.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// A user control with no data of its own beyond the exercise reference and a few flags; every
    /// value shown lives in the text boxes, check boxes and radio buttons until SaveAsync copies it
    /// into the exercise.
    /// </summary>
    public class AcaDesign : UserControl
    {
        #region Constants

        // These constants are used in Verify() to aid in validation.
        private const int m_lMinGroupMeansPrelimResps = 1;
        /// <summary>
        /// With the minimum of 1 above, this bounds the preliminary respondent count, so 0 or 10000
        /// is rejected and 1 through 9999 passes.
        /// </summary>
        private const int m_lMaxGroupMeansPrelimResps = 9999;
        /// <summary>
        /// This is the lower bound for the pairs maximum. The upper bound is computed per exercise
        /// in Verify.
        /// </summary>
        private const int m_lMinPairMaxAtts = 2;        // Minimum value for the maximum attributes in the pairs section
        /// <summary>
        /// Verify applies this cap with VerifyLessThanOrEqual, so any value from 0 up to 50 passes
        /// that check, matching the "(0 - 50)" in the pairs count label.
        /// </summary>
        private const int m_lMaxNumPairs = 50;          // Maximum total paris questions in the study
        /// <summary>
        /// Per-stage counts of 0 get past this upper cap, so Verify rejects them in a separate
        /// check.
        /// </summary>
        private const int m_lMaxNumPairsPerStage = 50;  // Maximum pairs questions in any one stage
        /// <summary>
        /// Besides this fixed range, Verify also requires the first stage to be no larger than the
        /// last stage and no larger than the pairs maximum.
        /// </summary>
        private const int m_lMinAttsFirstPairStage = 2; // Minimum attributes in each pairs question at the first stage
        private const int m_lMaxAttsFirstPairStage = 5; // Maximum attributes in each pairs question at the first stage
        /// <summary>
        /// The last-stage value must also be at least the first-stage value and at most the pairs
        /// maximum, so with first 3 and maximum 4 only 3 or 4 is accepted.
        /// </summary>
        private const int m_lMinAttsLastPairStage = 2;  // Minimum attributes in each pairs question at the last stage
        private const int m_lMaxAttsLastPairStage = 5;  // Maximum attributes in each pairs question at the last stage
        /// <summary>
        /// A calibration count of 0 skips this range entirely, so 0, 3, 4 … 8 pass while 1 and 2
        /// fail.
        /// </summary>
        private const int m_lMinNumCalibs = 3;          // Minimum calibration questions in an ACA study
        private const int m_lMaxNumCalibs = 8;          // Maximum calibration questions in an ACA study
        /// <summary>
        /// Verify narrows this range further to the number of attributes in the exercise, and the
        /// calibration count may not exceed this value plus one.
        /// </summary>
        private const int m_lMinAttsInCalibs = 2;       // Minimum attributes in a calibration question
        private const int m_lMaxAttsInCalibs = 8;       // Maximum attributes in a calibration question

        #endregion Constants

        #region Fields

        // Used to indicate that we need to use recommended values in Save().
        private bool m_bCalcCalibsOnSave;
        /// <summary>
        /// Verify sets this when all five pairs fields are blank, and SaveAsync reads it to fill
        /// them with recommended values before saving.
        /// </summary>
        private bool m_bCalcPairsOnSave;
        /// <summary>
        /// Stays false unless the host sets NewExercise; Verify reads it only to decide whether a
        /// zero pairs or calibration count needs confirmation.
        /// </summary>
        private bool m_bNewExercise;
        /// <summary>
        /// True only around the programmatic Checked assignments in Initialize, so handlers raised
        /// there refresh the controls but skip the warning dialogs.
        /// </summary>
        private bool m_bProgrammaticOptionSelect;
        /// <summary>
        /// Passed unchanged to both SetNumACAQuestionsAsync calls in SaveAsync.
        /// </summary>
        private int m_lPreferredQIdx;
        /// <summary>
        /// Read by Initialize, Verify, SaveAsync and the button handlers, so it must be assigned
        /// before any of them runs.
        /// </summary>
        private AcaExercise m_oAcaExercise;
        /// <summary>
        /// Stored by Initialize and used only when opening the specify-questions form.
        /// </summary>
        private WritePerlSymbolTable _symbolTable;
        private ICalvaVelConfiguration _configuration;
        /// <summary>
        /// Used for every message and for showing the specify-questions form; Initialize assigns it
        /// before any Checked change it makes.
        /// </summary>
        private IDialogService _dialogService;
        /// <summary>
        /// Being readonly, this can be written only in the constructor, so after construction it
        /// stays false for the control's lifetime.
        /// </summary>
        private readonly bool isInitializingComponent;

        /// <summary>
        /// Owns the tooltip component and is released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The controls below are created, placed and wired to their handlers in
        /// InitializeComponent.
        /// </summary>
        private System.Windows.Forms.ToolTip ToolTipMain;
        private System.Windows.Forms.CheckBox chkRandLevsInRats;
        private System.Windows.Forms.CheckBox chkRandAttsInRatsAndImps;
        private System.Windows.Forms.GroupBox fraPriors;
        private System.Windows.Forms.Button cmdPairsSetToDefaults;
        private System.Windows.Forms.CheckBox chkRandomizeAttsInPars;
        /// <summary>
        /// These pairs fields are limited by the designer to two characters, except the two
        /// per-stage attribute fields, which take one.
        /// </summary>
        private NumericTextBox txtParMaxAtts;
        private NumericTextBox txtParNumQuestions;
        private NumericTextBox txtParNumPairsPerStage;
        private NumericTextBox txtParNumAttsAtFirstStage;
        private NumericTextBox txtParNumAttsAtLastStage;
        private System.Windows.Forms.Label lblParMaxAtts;
        private System.Windows.Forms.Label lblParNumQuestions;
        private System.Windows.Forms.Label lblParNumAttsAtFirstStage;
        private System.Windows.Forms.Label lblParNumPairsPerStage;
        private System.Windows.Forms.Label lblParNumAttsAtLastStage;
        private System.Windows.Forms.GroupBox fraPairs;
        private System.Windows.Forms.Button cmdCalibSetToDefaults;
        private System.Windows.Forms.CheckBox chkRandomizeAttsInCals;
        private NumericTextBox txtCalNumQuestions;
        private NumericTextBox txtCalMaxAtts;
        private System.Windows.Forms.Label lblCalNumQuestions;
        private System.Windows.Forms.Label lblCalMaxAtts;
        private System.Windows.Forms.GroupBox fraCalibrationSettings;
        /// <summary>
        /// These two buttons share the importance group box, so checking one clears the other; the
        /// three source buttons sit in their own group box and form a separate choice.
        /// </summary>
        private System.Windows.Forms.RadioButton optUseAcaImpQuestion;
        private System.Windows.Forms.RadioButton optUseAdvancedAcaImp;
        private System.Windows.Forms.RadioButton optImpGroupMeans;
        private System.Windows.Forms.RadioButton optImpSetEqual;
        private System.Windows.Forms.RadioButton optImpSpecifyQuestions;
        private System.Windows.Forms.Button cmdImpSpecifyQuestions;
        /// <summary>
        /// Enabled only while the group-means source is selected under the advanced choice.
        /// </summary>
        private NumericTextBox txtImpGroupMeansPrelimResps;
        private System.Windows.Forms.Label lblImpGroupMeansPrelimResps;
        private System.Windows.Forms.GroupBox fraImpSource;
        private System.Windows.Forms.Button cmdHelp;
        private System.Windows.Forms.GroupBox fraImportanceSettings;

        #endregion Fields

        #region Constructors and Initializers

        /// <summary>
        /// The initializing flag must bracket InitializeComponent exactly. Any Checked changes made
        /// there would otherwise run handlers that use _dialogService and m_oAcaExercise, which are
        /// still unset.
        /// </summary>
        public AcaDesign()
        {
            isInitializingComponent = true;
            InitializeComponent();
            isInitializingComponent = false;
            // Runs after the flag is cleared, so its field resets happen with all controls already
            // created.
            UserControl_Initialize();
        }

        #endregion Constructors and Initializers

        #region Properties

        /// <summary>
        /// Visible in the designer's property grid, unlike the two write-only properties below.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public AcaExercise AcaExercise
        {
            get
            {
                return m_oAcaExercise;
            }
            set
            {
                m_oAcaExercise = value;
            }
        }

        /// <summary>
        /// Write-only; the value affects only the zero-count confirmations in Verify.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool NewExercise
        {
            set
            {
                m_bNewExercise = value;
            }
        }

        /// <summary>
        /// Write-only; the stored index reaches the exercise only through SaveAsync.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int PreferredQIdx
        {
            set
            {
                m_lPreferredQIdx = value;
            }
        }

        #endregion Properties

        #region public Members

        /// <summary>
        /// The AcaExercise property must be set before this call, since every line reads from it.
        /// The dialog service is assigned first, because setting radio buttons can raise handlers
        /// that show dialogs.
        /// </summary>
        public void Initialize(IDialogService dialogService, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration)
        {
            _dialogService = dialogService;
            // The level-order box maps straight to the rating template, while the next box maps to
            // the exercise's RandomizePriors.
            chkRandLevsInRats.Checked = m_oAcaExercise.ACARatTemplate.RandomizeLevelOrder;
            chkRandAttsInRatsAndImps.Checked = m_oAcaExercise.RandomizePriors;
            if (m_oAcaExercise.UseDefaultImportances)
            {
                // No flag is needed here because the default-question handler never warns.
                optUseAcaImpQuestion.Checked = true;
            }
            else
            {
                // The flag is set around each programmatic Checked change. The CheckedChanged
                // handlers still refresh the controls, but WarnAdvancedImportances returns early
                // without warning.
                m_bProgrammaticOptionSelect = true;
                optUseAdvancedAcaImp.Checked = true;
                m_bProgrammaticOptionSelect = false;
            }

            // The source buttons are set even when default importances are chosen, so switching to
            // the advanced choice later shows the stored source already selected.
            if (m_oAcaExercise.ImportancesSource == AcaImportancesSource.GroupMeans)
            {
                m_bProgrammaticOptionSelect = true;
                optImpGroupMeans.Checked = true;
                m_bProgrammaticOptionSelect = false;
            }
            else if (m_oAcaExercise.ImportancesSource == AcaImportancesSource.Equal)
            {
                m_bProgrammaticOptionSelect = true;
                optImpSetEqual.Checked = true;
                m_bProgrammaticOptionSelect = false;
            }
            else if (m_oAcaExercise.ImportancesSource == AcaImportancesSource.Script)
            {
                m_bProgrammaticOptionSelect = true;
                optImpSpecifyQuestions.Checked = true;
                m_bProgrammaticOptionSelect = false;
            }

            // This is loaded before RefreshImportanceFormatControls runs, so the field shows the
            // stored value whether it is enabled or not.
            txtImpGroupMeansPrelimResps.Text = m_oAcaExercise.ImpGroupMeansPrelimResps.ToString();
            // CheckedChanged fires only when a value actually changes, so this explicit call
            // brings the enabled states in line even when no assignment above changed a button.
            RefreshImportanceFormatControls();
            // A stored value of -1 means unset and is shown as an empty field. Blank fields feed
            // the recommended-on-save path in Verify.
            if (m_oAcaExercise.ParMaxAtts == -1)
            {
                txtParMaxAtts.Text = "";
            }
            else
            {
                // A stored value such as 4 is shown as "4"; only -1 becomes a blank field.
                txtParMaxAtts.TextAsLong = m_oAcaExercise.ParMaxAtts;
            }

            // Pairs and calibration counts come from the questions that actually exist, not from a
            // stored setting.
            if (m_oAcaExercise.HasACAQuestions())
            {
                // A blank count here is one of the five blanks Verify needs before it falls back
                // to recommended pairs settings.
                txtParNumQuestions.TextAsLong = m_oAcaExercise.GetNumACAQuestions(EQuestionType.Enum.ACA_PAIR);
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

            // The checkbox shows the inverse of SortAttributes. Checked means the attributes are
            // not sorted.
            chkRandomizeAttsInPars.Checked = !m_oAcaExercise.ACAParTemplate.SortAttributes;
            if (m_oAcaExercise.HasACAQuestions())
            {
                // A blank calibration count is one of the two blanks that lead Verify to use
                // recommended calibration settings.
                txtCalNumQuestions.TextAsLong = m_oAcaExercise.GetNumACAQuestions(EQuestionType.Enum.ACA_CALIBRATION);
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

            // Same inversion as for pairs: checked means SortAttributes is false.
            chkRandomizeAttsInCals.Checked = !m_oAcaExercise.ACACalTemplate.SortAttributes;
            // Only cmdImpSpecifyQuestions_Click uses these two values.
            _symbolTable = symbolTable;
            _configuration = configuration;
        }

        private void cmdCalibSetToDefaults_Click(System.Object sender, System.EventArgs e)
        {
            // Defaults need at least two attributes. The message quotes m_lMinPairMaxAtts, which
            // is also 2.
            if (m_oAcaExercise.AttManager.Count < 2)
            {
                _dialogService.Present(string.Format("No attributes have been specified.  Please specify a minimum of {0} attributes.", m_lMinPairMaxAtts), "Lighthouse Studio", UserInteractionOption.OK);
            }
            else
            {
                // This only writes the text boxes; the exercise itself changes only when SaveAsync
                // runs after a successful Verify.
                SetRecommendedCalSettings();
                // Setting to defaults also turns randomization on, which SaveAsync saves as
                // SortAttributes false.
                chkRandomizeAttsInCals.Checked = true;
            }
        }

        private void cmdHelp_Click(System.Object sender, System.EventArgs e)
        {
            // Opens the help topic named by this key.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("OmittingtheImportanceQues");
        }

        private void cmdImpSpecifyQuestions_Click(object sender, System.EventArgs e)
        {
            // The form edits a clone of the script. The exercise is only replaced when the dialog
            // returns true, so cancelling leaves the original untouched.
            var pForm = new AcaImportancesSpecifyQuestionsForm();
            // The attribute labels come from the current AttManager, so attributes added since the
            // script was written are offered in the form.
            pForm.Initialize(GlobalVariablesSingleton.Study, _symbolTable, _configuration, m_oAcaExercise.AttManager.GetAttLabels(), m_oAcaExercise.AttImportancesScript.Clone());
            // The using block disposes the form once the dialog closes, whether it was accepted or
            // cancelled.
            using (AcaImportancesSpecifyQuestionsForm form = pForm)
            {
                if (_dialogService.Show(form, true) == true)
                {
                    // The edited script replaces the exercise's script right away, without waiting
                    // for SaveAsync.
                    m_oAcaExercise.AttImportancesScript = form.Questions;
                }
            }
        }

        private void cmdPairsSetToDefaults_Click(System.Object sender, System.EventArgs e)
        {
            // Same two-attribute precondition and message as the calibration defaults button.
            if (m_oAcaExercise.AttManager.Count < 2)
            {
                _dialogService.Present(string.Format("No attributes have been specified.  Please specify a minimum of {0} attributes.", m_lMinPairMaxAtts), "Lighthouse Studio", UserInteractionOption.OK);
            }
            else
            {
                // Fills all five pairs fields from the exercise's recommendation, so the all-blank
                // shortcut in Verify no longer applies.
                SetRecommendedPairSettings();
                chkRandomizeAttsInPars.Checked = true;
            }
        }

        private void optImpSpecifyQuestions_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            // Each source handler acts only when its button becomes checked, so the button being
            // unchecked in the same group does not trigger a second refresh or warning.
            if (optImpSpecifyQuestions.Checked)
            {
                // isInitializingComponent is true only inside the constructor's
                // InitializeComponent call. It keeps handlers from running against designer
                // defaults before an exercise is assigned.
                if (isInitializingComponent)
                {
                    return;
                }
                RefreshImportanceFormatControls();
                WarnAdvancedImportances();
            }
        }

        /// <summary>
        /// Selecting group means enables the preliminary respondents field through the refresh and
        /// then shows both group-means warnings.
        /// </summary>
        private void optImpGroupMeans_CheckedChanged(System.Object sender, System.EventArgs e)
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

        /// <summary>
        /// Equal importances show only the shared group-or-equal warning.
        /// </summary>
        private void optImpSetEqual_CheckedChanged(System.Object sender, System.EventArgs e)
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
        /// Choosing default questions disables the whole source group through the refresh, but
        /// leaves the selected source button as it was.
        /// </summary>
        private void optUseAcaImpQuestion_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            if (optUseAcaImpQuestion.Checked)
            {
                if (isInitializingComponent)
                {
                    return;
                }
                RefreshImportanceFormatControls();
                // No warning here because default selection doesn't have implications in HB.
            }
        }

        /// <summary>
        /// Switching to the advanced choice warns about whichever source button is already checked,
        /// if any.
        /// </summary>
        private void optUseAdvancedAcaImp_CheckedChanged(System.Object sender, System.EventArgs e)
        {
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
        /// The source group and its options are enabled only under the advanced choice. The
        /// group-means count is enabled only for group means, and the specify button only for the
        /// script source. Everything else is disabled first, so only one dependent control is ever
        /// left enabled.
        /// </summary>
        private void RefreshImportanceFormatControls()
        {
            bool bAdvSelected = false;
            bAdvSelected = optUseAdvancedAcaImp.Checked;
            fraImpSource.Enabled = bAdvSelected;
            optImpGroupMeans.Enabled = bAdvSelected;
            optImpSetEqual.Enabled = bAdvSelected;
            optImpSpecifyQuestions.Enabled = bAdvSelected;
            lblImpGroupMeansPrelimResps.Enabled = false;
            txtImpGroupMeansPrelimResps.Enabled = false;
            cmdImpSpecifyQuestions.Enabled = false;
            if (bAdvSelected)
            {
                // For example, advanced with group means enables the respondents label and field
                // and leaves the specify button disabled; advanced with equal leaves all three
                // disabled.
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

        private void SetRecommendedCalSettings()
        {
            // The recommended values come from the exercise as out parameters, maximum attributes
            // first and count second, matching the order of the call.
            int lMaxAtts = 0;
            int lNumQuestions = 0;
            m_oAcaExercise.GetRecommendedACACalSettings(out lMaxAtts, out lNumQuestions);
            txtCalNumQuestions.TextAsLong = lNumQuestions;
            txtCalMaxAtts.TextAsLong = lMaxAtts;
        }

        private void SetRecommendedPairSettings()
        {
            int lMaxAtts = 0;
            int lNumAttsAtFirstStage = 0;
            int lNumAttsAtLastStage = 0;
            int lNumPairsPerStage = 0;
            int lNumQuestions = 0;
            // The five out values arrive in the order maximum, first stage, last stage, pairs per
            // stage, total count, and each is copied into its matching field.
            m_oAcaExercise.GetRecommendedACAPairSettings(out lMaxAtts, out lNumAttsAtFirstStage, out lNumAttsAtLastStage, out lNumPairsPerStage, out lNumQuestions);
            txtParMaxAtts.TextAsLong = lMaxAtts;
            txtParNumAttsAtFirstStage.TextAsLong = lNumAttsAtFirstStage;
            txtParNumAttsAtLastStage.TextAsLong = lNumAttsAtLastStage;
            txtParNumPairsPerStage.TextAsLong = lNumPairsPerStage;
            txtParNumQuestions.TextAsLong = lNumQuestions;
        }

        /// <summary>
        /// Programmatic selections in Initialize set m_bProgrammaticOptionSelect, so loading an
        /// exercise does not pop up warnings. Only user clicks reach the dialogs.
        /// </summary>
        private void WarnAdvancedImportances()
        {
            if (m_bProgrammaticOptionSelect == true)
            {
                return;
            }
            // Group means shows two warnings in sequence: this one first, then the shared
            // group-or-equal warning below.
            if (optImpGroupMeans.Checked)
            {
                // This capture-specific warning is shown before the shared warning below.
                _dialogService.Present(GlobalStrings.STR_ACA_IMP_GROUP_CAPI_WARNING, "Lighthouse Studio", UserInteractionOption.OK);
            }
            // Equal gets only this shared warning, and specifying questions gets only its own
            // warning below.
            if (optImpGroupMeans.Checked || optImpSetEqual.Checked)
            {
                _dialogService.Present(GlobalStrings.STR_ACA_IMP_GROUP_OR_EQUAL_HB_WARNING, "Lighthouse Studio", UserInteractionOption.OK);
            }
            else if (optImpSpecifyQuestions.Checked)
            {
                _dialogService.Present(GlobalStrings.STR_ACA_IMP_SPECIFY_Q_HB_WARNING, "Lighthouse Studio", UserInteractionOption.OK);
            }
        }

        /// <summary>
        /// SaveAsync expects Verify to have run first. Verify sets the calc-on-save flags, and this
        /// method relies on them. Recommended values are written into the text boxes before
        /// anything is read. This is how blank fields end up saved as real numbers.
        /// </summary>
        public async Task SaveAsync()
        {
            if (m_bCalcPairsOnSave)
            {
                SetRecommendedPairSettings();
            }

            if (m_bCalcCalibsOnSave)
            {
                SetRecommendedCalSettings();
            }

            // Only CheckState.Checked counts as true, so an indeterminate state saves as false.
            m_oAcaExercise.ACARatTemplate.RandomizeLevelOrder = chkRandLevsInRats.CheckState == CheckState.Checked;
            // Like the rating template flag, only a fully checked state saves as true.
            m_oAcaExercise.RandomizePriors = chkRandAttsInRatsAndImps.CheckState == CheckState.Checked;
            // When default questions are chosen, ImportancesSource and ImpGroupMeansPrelimResps
            // keep their stored values for a later switch back to the advanced choice.
            if (optUseAcaImpQuestion.Checked)
            {
                m_oAcaExercise.UseDefaultImportances = true;
            }
            else
            {
                m_oAcaExercise.UseDefaultImportances = false;
                if (optImpGroupMeans.Checked)
                {
                    m_oAcaExercise.ImportancesSource = AcaImportancesSource.GroupMeans;
                    // The preliminary respondent count is saved only under group means; for the
                    // other sources its field contents are dropped.
                    m_oAcaExercise.ImpGroupMeansPrelimResps = txtImpGroupMeansPrelimResps.TextAsLong;
                }
                else if (optImpSetEqual.Checked)
                {
                    m_oAcaExercise.ImportancesSource = AcaImportancesSource.Equal;
                }
                else if (optImpSpecifyQuestions.Checked)
                {
                    m_oAcaExercise.ImportancesSource = AcaImportancesSource.Script;
                }
            }

            // A pairs count of 0 stores -1 in every pairs setting. Initialize reads -1 back as a
            // blank field.
            if (txtParNumQuestions.TextAsLong > 0)
            {
                // These four values were range-checked by Verify for any count above 0, unless
                // SaveAsync just filled them from recommendations.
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

            // The pairs randomization box is saved inverted into SortAttributes whatever the pairs
            // count is.
            m_oAcaExercise.ACAParTemplate.SortAttributes = !chkRandomizeAttsInPars.Checked;
            // Unlike the pairs section, a calibration count of 0 leaves the stored CalMaxAtts
            // unchanged rather than resetting it to -1.
            if (txtCalNumQuestions.TextAsLong > 0)
            {
                // For example, a count of 4 with 5 attributes per concept saves CalMaxAtts as 5,
                // while a count of 0 keeps whatever CalMaxAtts held before.
                m_oAcaExercise.CalMaxAtts = txtCalMaxAtts.TextAsLong;
            }

            // Saved inverted, as for pairs, regardless of the calibration count.
            m_oAcaExercise.ACACalTemplate.SortAttributes = !chkRandomizeAttsInCals.Checked;
            // The question counts are applied last, after all templates and settings are assigned.
            // Pairs are set before calibrations, and both use the same preferred index.
            // ConfigureAwait(false) means any code after these awaits may not run on the UI
            // thread, so controls must not be touched there.
            var lCalNumQuestions = txtCalNumQuestions.TextAsLong;
            // The calibration count is copied to a local and the pairs count is read as an
            // argument, both before the first await, so no text box is read after execution may
            // leave the UI thread.
            await m_oAcaExercise.SetNumACAQuestionsAsync(EQuestionType.Enum.ACA_PAIR, txtParNumQuestions.TextAsLong, m_lPreferredQIdx).ConfigureAwait(false);
            await m_oAcaExercise.SetNumACAQuestionsAsync(EQuestionType.Enum.ACA_CALIBRATION, lCalNumQuestions, m_lPreferredQIdx).ConfigureAwait(false);
        }

        /// <summary>
        /// Shows a message and focuses the offending field at the first failed check, then returns
        /// false. True means SaveAsync may run. It also sets the two calc-on-save flags, so it has
        /// to run before every SaveAsync.
        /// </summary>
        public bool Verify()
        {
            int lMaxPairMaxAtts = 0;
            string sMessage = "";

            // The advanced choice requires one of the three sources. This can happen when a loaded
            // exercise's source matched none of them.
            if (optUseAdvancedAcaImp.Checked && !optImpGroupMeans.Checked && !optImpSetEqual.Checked && !optImpSpecifyQuestions.Checked)
            {
                // The advanced button gets focus, not a source button, because none of the sources
                // is selected.
                _dialogService.Present("Please select a Prior Importances Source.", "Lighthouse Studio", UserInteractionOption.OK);
                optUseAdvancedAcaImp.Focus();
                return false;
            }

            // The preliminary respondent count is validated only when group means is the active
            // source. Otherwise its contents are ignored and not saved.
            if (optUseAdvancedAcaImp.Checked && optImpGroupMeans.Checked && !txtImpGroupMeansPrelimResps.VerifyBetween(_dialogService, lblImpGroupMeansPrelimResps.Text, m_lMinGroupMeansPrelimResps, m_lMaxGroupMeansPrelimResps))
            {
                txtImpGroupMeansPrelimResps.Focus();
                return false;
            }

            // Set this to true below if we need to use recommended values when the save occurs.
            m_bCalcPairsOnSave = false;
            // When all five pairs fields are blank, validation of the pairs section is skipped and
            // SaveAsync fills the fields from the exercise's recommended settings. If even one
            // field has text, every field is checked instead.
            if (txtParNumQuestions.Text == "" && txtParMaxAtts.Text == "" && txtParNumPairsPerStage.Text == "" && txtParNumAttsAtFirstStage.Text == "" && txtParNumAttsAtLastStage.Text == "")
            {
                m_bCalcPairsOnSave = true;
            }
            else
            {
                // The total is capped before the other fields are checked. A count of 0 passes and
                // skips every per-stage check below.
                if (!txtParNumQuestions.VerifyLessThanOrEqual(_dialogService, lblParNumQuestions.Text, m_lMaxNumPairs))
                {
                    txtParNumQuestions.Focus();
                    return false;
                }

                // Only a positive total activates the per-stage checks; a pairs count of 0 goes on
                // to the calibration section.
                if (txtParNumQuestions.TextAsLong > 0)
                {
                    // The upper bound for the pairs maximum comes from the exercise rather than a
                    // constant. This lets it follow the attributes that are defined.
                    lMaxPairMaxAtts = m_oAcaExercise.GetMaxPairMaxAtts();
                    // For example, if GetMaxPairMaxAtts returns 6, a pairs maximum from 2 to 6
                    // passes and 7 fails.
                    if (!txtParMaxAtts.VerifyBetween(_dialogService, lblParMaxAtts.Text, m_lMinPairMaxAtts, lMaxPairMaxAtts))
                    {
                        txtParMaxAtts.Focus();
                        return false;
                    }

                    if (!txtParNumPairsPerStage.VerifyLessThanOrEqual(_dialogService, lblParNumPairsPerStage.Text, m_lMaxNumPairsPerStage))
                    {
                        txtParNumPairsPerStage.Focus();
                        return false;
                    }

                    // Zero pairs per stage is rejected separately after the range check, because
                    // VerifyLessThanOrEqual only bounds the value from above.
                    if (txtParNumPairsPerStage.TextAsLong == 0)
                    {
                        _dialogService.Present("The number of pairs at each stage must be greater than 0.", "Lighthouse Studio", UserInteractionOption.OK);
                        txtParNumPairsPerStage.Focus();
                        return false;
                    }

                    // The two stage checks use the fixed 2 to 5 range shown in their labels before
                    // being compared with each other and with the maximum.
                    if (!txtParNumAttsAtFirstStage.VerifyBetween(_dialogService, lblParNumAttsAtFirstStage.Text, m_lMinAttsFirstPairStage, m_lMaxAttsFirstPairStage))
                    {
                        txtParNumAttsAtFirstStage.Focus();
                        return false;
                    }

                    if (!txtParNumAttsAtLastStage.VerifyBetween(_dialogService, lblParNumAttsAtLastStage.Text, m_lMinAttsLastPairStage, m_lMaxAttsLastPairStage))
                    {
                        txtParNumAttsAtLastStage.Focus();
                        return false;
                    }

                    // Attribute counts may grow across stages but never shrink. For example, first
                    // 2 and last 3 is accepted, while first 4 and last 3 is rejected.
                    if (txtParNumAttsAtFirstStage.TextAsLong > txtParNumAttsAtLastStage.TextAsLong)
                    {
                        _dialogService.Present("The value for \"" + lblParNumAttsAtFirstStage.Text + "\"  cannot be greater than the value for \"" + lblParNumAttsAtLastStage.Text + "\".", "Lighthouse Studio", UserInteractionOption.OK);
                        txtParNumAttsAtFirstStage.Focus();
                        return false;
                    }

                    // Neither stage may show more attributes than the pairs section maximum. With
                    // a maximum of 3, a last stage of 4 fails below.
                    if (txtParNumAttsAtFirstStage.TextAsLong > txtParMaxAtts.TextAsLong)
                    {
                        // With a pairs maximum of 3, a first stage of 4 stops here even though 4
                        // is inside its own 2 to 5 range.
                        _dialogService.Present("The value for \"" + lblParNumAttsAtFirstStage.Text + "\" cannot be greater than the value for \"" + lblParMaxAtts.Text + "\".", "Lighthouse Studio", UserInteractionOption.OK);
                        txtParNumAttsAtFirstStage.Focus();
                        return false;
                    }

                    if (txtParNumAttsAtLastStage.TextAsLong > txtParMaxAtts.TextAsLong)
                    {
                        _dialogService.Present("The value for \"" + lblParNumAttsAtLastStage.Text + "\" cannot be greater than the value for \"" + lblParMaxAtts.Text + "\".", "Lighthouse Studio", UserInteractionOption.OK);
                        txtParNumAttsAtLastStage.Focus();
                        return false;
                    }
                }
            }

            // Set this to true below if we need to use recommended values when the save occurs.
            m_bCalcCalibsOnSave = false;
            // Both calibration fields blank means the recommended calibration settings are applied
            // at save time. Any text in either field turns on full validation.
            if (txtCalNumQuestions.Text == "" && txtCalMaxAtts.Text == "")
            {
                m_bCalcCalibsOnSave = true;
            }
            else
            {
                // The count is checked as a number before any comparison, so a non-numeric entry
                // is reported with its label instead of being read as a value.
                if (!txtCalNumQuestions.VerifyIsNumeric(_dialogService, lblCalNumQuestions.Text))
                {
                    txtCalNumQuestions.Focus();
                    return false;
                }

                // A count of 0 is allowed and skips the range checks. Otherwise the count must
                // fall between 3 and 8, matching the label "0, 3 - 8".
                if (txtCalNumQuestions.TextAsLong > 0)
                {
                    // A count of 1 or 2 fails this check, since only 0 bypasses the range.
                    if (!txtCalNumQuestions.VerifyBetween(_dialogService, lblCalNumQuestions.Text, m_lMinNumCalibs, m_lMaxNumCalibs))
                    {
                        txtCalNumQuestions.Focus();
                        return false;
                    }

                    // The maximum attributes are checked only when calibrations are requested, so
                    // a count of 0 leaves any value in this field unchecked.
                    if (!txtCalMaxAtts.VerifyBetween(_dialogService, lblCalMaxAtts.Text, m_lMinAttsInCalibs, m_lMaxAttsInCalibs))
                    {
                        txtCalMaxAtts.Focus();
                        return false;
                    }

                    // A constant range alone is not enough. The per-concept count also cannot
                    // exceed the attributes in the exercise, so 2 to 8 is further limited by
                    // AttManager.Count.
                    if (txtCalMaxAtts.TextAsLong > m_oAcaExercise.AttManager.Count)
                    {
                        _dialogService.Present(string.Format("The value for \"{0}\" cannot be greater than the total number of attributes ({1}).", lblCalMaxAtts.Text, m_oAcaExercise.AttManager.Count), "Lighthouse Studio", UserInteractionOption.OK);
                        txtCalMaxAtts.Focus();
                        return false;
                    }

                    // Calibration count is capped at the per-concept attribute count plus one. For
                    // example, with 4 attributes in each concept, at most 5 calibration concepts
                    // pass; entering 6 stops here.
                    if (txtCalNumQuestions.TextAsLong > txtCalMaxAtts.TextAsLong + 1)
                    {
                        _dialogService.Present(string.Format("The value for \"{0}\" cannot be greater than {1} (the value for \"{2}\" + 1).", lblCalNumQuestions.Text, txtCalMaxAtts.TextAsLong + 1, lblCalMaxAtts.Text), "Lighthouse Studio", UserInteractionOption.OK);
                        txtCalNumQuestions.Focus();
                        return false;
                    }
                }
            }

            // This check comes after both sections are validated, so range errors are reported
            // first. It applies only when pairs were explicitly set to 0. Blank fields leave
            // m_bCalcPairsOnSave true and skip it.
            if (!m_bCalcPairsOnSave && txtParNumQuestions.TextAsLong == 0 && optUseAdvancedAcaImp.Checked)
            {
                // The message quotes the advanced button's own caption so it matches what the user
                // sees.
                sMessage = "Pairs questions are required when using \"" + optUseAdvancedAcaImp.Text + "\".  Please modify your settings to include one or more pairs questions.";
                _dialogService.Present(sMessage, "Lighthouse Studio", UserInteractionOption.OK);
                txtParNumQuestions.Focus();
                return false;
            }

            // Zero pairs asks for confirmation only for a new exercise or one that currently has
            // pairs questions. An existing exercise that already has none saves silently.
            if (!m_bCalcPairsOnSave && txtParNumQuestions.TextAsLong == 0)
            {
                if (m_bNewExercise || m_oAcaExercise.GetNumACAQuestions(EQuestionType.Enum.ACA_PAIR) != 0)
                {
                    sMessage = "The value for \"" + lblParNumQuestions.Text + "\" is 0. The questionnaire will NOT include pairs questions.\n\nAre you sure you want to continue?";
                    // Answering No returns false with focus on the pairs count, so the user can
                    // change it; Yes continues to the calibration confirmation.
                    if (_dialogService.Present(sMessage, "Lighthouse Studio", UserInteractionOption.YesNo) == UserInteractionResult.No)
                    {
                        txtParNumQuestions.Focus();
                        return false;
                    }
                }
            }

            // The same confirmation rule as for pairs applies here: ask only when the save would
            // remove calibration questions or the exercise is new.
            if (!m_bCalcCalibsOnSave && txtCalNumQuestions.TextAsLong == 0)
            {
                // For example, editing an existing exercise with 4 calibration questions and
                // entering 0 prompts here, while one that already has 0 does not.
                if (m_bNewExercise || m_oAcaExercise.GetNumACAQuestions(EQuestionType.Enum.ACA_CALIBRATION) != 0)
                {
                    sMessage = "The value for \"" + lblCalNumQuestions.Text + "\" is 0. The study will NOT include calibration concept questions.\n\nAre you sure you want to continue?";
                    if (_dialogService.Present(sMessage, "Lighthouse Studio", UserInteractionOption.YesNo) == UserInteractionResult.No)
                    {
                        txtCalNumQuestions.Focus();
                        return false;
                    }
                }
            }
            // Reaching here means every check passed and every zero-count prompt was answered Yes.
            return true;
        }

        #endregion public Members

        #region Protected Methods

        /// <summary>
        /// This runs after InitializeComponent. A preferred index of -1 is passed to
        /// SetNumACAQuestionsAsync unless the host sets PreferredQIdx.
        /// </summary>
        private void UserControl_Initialize()
        {
            // Starting both flags as false means a SaveAsync without a prior Verify uses the text
            // boxes exactly as they are.
            m_bCalcCalibsOnSave = false;
            m_bCalcPairsOnSave = false;
            // Stays false unless the host sets NewExercise after construction.
            m_bNewExercise = false;
            m_lPreferredQIdx = -1;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool Disposing)
        {
            // Only the component container is disposed here; the child controls are disposed
            // through the base call.
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        #endregion Protected Methods

        #region Form Designer generated code

        /// <summary>
        /// Builds the four group boxes, nests the source options inside the importance group,
        /// attaches the Click and CheckedChanged handlers, and suspends layout until everything is
        /// placed. No Checked value is set here, and every numeric field starts as "0" until
        /// Initialize overwrites it.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(components);
            this.cmdHelp = new System.Windows.Forms.Button();
            this.fraPriors = new System.Windows.Forms.GroupBox();
            this.chkRandLevsInRats = new System.Windows.Forms.CheckBox();
            this.chkRandAttsInRatsAndImps = new System.Windows.Forms.CheckBox();
            this.fraPairs = new System.Windows.Forms.GroupBox();
            this.cmdPairsSetToDefaults = new System.Windows.Forms.Button();
            this.chkRandomizeAttsInPars = new System.Windows.Forms.CheckBox();
            this.txtParMaxAtts = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.txtParNumQuestions = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.txtParNumPairsPerStage = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.txtParNumAttsAtFirstStage = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.txtParNumAttsAtLastStage = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.lblParMaxAtts = new System.Windows.Forms.Label();
            this.lblParNumQuestions = new System.Windows.Forms.Label();
            this.lblParNumAttsAtFirstStage = new System.Windows.Forms.Label();
            this.lblParNumPairsPerStage = new System.Windows.Forms.Label();
            this.lblParNumAttsAtLastStage = new System.Windows.Forms.Label();
            this.fraCalibrationSettings = new System.Windows.Forms.GroupBox();
            this.cmdCalibSetToDefaults = new System.Windows.Forms.Button();
            this.chkRandomizeAttsInCals = new System.Windows.Forms.CheckBox();
            this.txtCalNumQuestions = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.txtCalMaxAtts = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.lblCalNumQuestions = new System.Windows.Forms.Label();
            this.lblCalMaxAtts = new System.Windows.Forms.Label();
            this.fraImportanceSettings = new System.Windows.Forms.GroupBox();
            this.optUseAcaImpQuestion = new System.Windows.Forms.RadioButton();
            this.optUseAdvancedAcaImp = new System.Windows.Forms.RadioButton();
            this.fraImpSource = new System.Windows.Forms.GroupBox();
            this.optImpGroupMeans = new System.Windows.Forms.RadioButton();
            this.optImpSetEqual = new System.Windows.Forms.RadioButton();
            this.optImpSpecifyQuestions = new System.Windows.Forms.RadioButton();
            this.cmdImpSpecifyQuestions = new System.Windows.Forms.Button();
            this.txtImpGroupMeansPrelimResps = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NumericTextBox();
            this.lblImpGroupMeansPrelimResps = new System.Windows.Forms.Label();
            this.fraPriors.SuspendLayout();
            this.fraPairs.SuspendLayout();
            this.fraCalibrationSettings.SuspendLayout();
            this.fraImportanceSettings.SuspendLayout();
            this.fraImpSource.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdHelp
            // 
            this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
            this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdHelp.Image = (global::LighthouseStudio.Core.Properties.Resources.button_help_16);
            this.cmdHelp.Location = new System.Drawing.Point(242, 41);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdHelp.Size = new System.Drawing.Size(25, 24);
            this.ToolTipMain.SetToolTip(this.cmdHelp, "Help");
            this.cmdHelp.TabIndex = 2;
            this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // fraPriors
            // 
            this.fraPriors.Controls.Add(this.chkRandLevsInRats);
            this.fraPriors.Controls.Add(this.chkRandAttsInRatsAndImps);
            this.fraPriors.Location = new System.Drawing.Point(0, 0);
            this.fraPriors.Name = "fraPriors";
            this.fraPriors.Size = new System.Drawing.Size(401, 81);
            this.fraPriors.TabIndex = 0;
            this.fraPriors.TabStop = false;
            this.fraPriors.Text = "Priors Randomization";
            // 
            // chkRandLevsInRats
            // 
            this.chkRandLevsInRats.BackColor = System.Drawing.SystemColors.Control;
            this.chkRandLevsInRats.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRandLevsInRats.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRandLevsInRats.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRandLevsInRats.Location = new System.Drawing.Point(24, 24);
            this.chkRandLevsInRats.Name = "chkRandLevsInRats";
            this.chkRandLevsInRats.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRandLevsInRats.Size = new System.Drawing.Size(337, 17);
            this.chkRandLevsInRats.TabIndex = 0;
            this.chkRandLevsInRats.Text = "Randomize Level Order in Rating Questions";
            this.chkRandLevsInRats.UseVisualStyleBackColor = true;
            // 
            // chkRandAttsInRatsAndImps
            // 
            this.chkRandAttsInRatsAndImps.BackColor = System.Drawing.SystemColors.Control;
            this.chkRandAttsInRatsAndImps.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRandAttsInRatsAndImps.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRandAttsInRatsAndImps.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRandAttsInRatsAndImps.Location = new System.Drawing.Point(24, 48);
            this.chkRandAttsInRatsAndImps.Name = "chkRandAttsInRatsAndImps";
            this.chkRandAttsInRatsAndImps.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkRandAttsInRatsAndImps.Size = new System.Drawing.Size(337, 17);
            this.chkRandAttsInRatsAndImps.TabIndex = 1;
            this.chkRandAttsInRatsAndImps.Text = "Randomize Attribute Order in Rating and Importance Questions";
            this.chkRandAttsInRatsAndImps.UseVisualStyleBackColor = true;
            // 
            // fraPairs
            // 
            this.fraPairs.Controls.Add(this.cmdPairsSetToDefaults);
            this.fraPairs.Controls.Add(this.chkRandomizeAttsInPars);
            this.fraPairs.Controls.Add(this.txtParMaxAtts);
            this.fraPairs.Controls.Add(this.txtParNumQuestions);
            this.fraPairs.Controls.Add(this.txtParNumPairsPerStage);
            this.fraPairs.Controls.Add(this.txtParNumAttsAtFirstStage);
            this.fraPairs.Controls.Add(this.txtParNumAttsAtLastStage);
            this.fraPairs.Controls.Add(this.lblParMaxAtts);
            this.fraPairs.Controls.Add(this.lblParNumQuestions);
            this.fraPairs.Controls.Add(this.lblParNumAttsAtFirstStage);
            this.fraPairs.Controls.Add(this.lblParNumPairsPerStage);
            this.fraPairs.Controls.Add(this.lblParNumAttsAtLastStage);
            this.fraPairs.Location = new System.Drawing.Point(416, 0);
            this.fraPairs.Name = "fraPairs";
            this.fraPairs.Size = new System.Drawing.Size(345, 257);
            this.fraPairs.TabIndex = 2;
            this.fraPairs.TabStop = false;
            this.fraPairs.Text = "Pairs Settings";
            // 
            // cmdPairsSetToDefaults
            // 
            this.cmdPairsSetToDefaults.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPairsSetToDefaults.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPairsSetToDefaults.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPairsSetToDefaults.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPairsSetToDefaults.Location = new System.Drawing.Point(138, 24);
            this.cmdPairsSetToDefaults.Name = "cmdPairsSetToDefaults";
            this.cmdPairsSetToDefaults.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPairsSetToDefaults.Size = new System.Drawing.Size(97, 25);
            this.cmdPairsSetToDefaults.TabIndex = 0;
            this.cmdPairsSetToDefaults.Text = "Set to Defaults";
            this.cmdPairsSetToDefaults.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdPairsSetToDefaults.UseVisualStyleBackColor = true;
            this.cmdPairsSetToDefaults.Click += new System.EventHandler(this.cmdPairsSetToDefaults_Click);
            // 
            // chkRandomizeAttsInPars
            // 
            this.chkRandomizeAttsInPars.BackColor = System.Drawing.SystemColors.Control;
            this.chkRandomizeAttsInPars.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRandomizeAttsInPars.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRandomizeAttsInPars.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRandomizeAttsInPars.Location = new System.Drawing.Point(151, 224);
            this.chkRandomizeAttsInPars.Name = "chkRandomizeAttsInPars";
            this.chkRandomizeAttsInPars.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkRandomizeAttsInPars.Size = new System.Drawing.Size(161, 17);
            this.chkRandomizeAttsInPars.TabIndex = 11;
            this.chkRandomizeAttsInPars.Text = "Randomize Attribute Order";
            this.chkRandomizeAttsInPars.UseVisualStyleBackColor = true;
            // 
            // txtParMaxAtts
            // 
            this.txtParMaxAtts.Location = new System.Drawing.Point(298, 64);
            this.txtParMaxAtts.MaxLength = 2;
            this.txtParMaxAtts.Name = "txtParMaxAtts";
            this.txtParMaxAtts.Size = new System.Drawing.Size(33, 20);
            this.txtParMaxAtts.TabIndex = 2;
            this.txtParMaxAtts.Text = "0";
            // 
            // txtParNumQuestions
            // 
            this.txtParNumQuestions.Location = new System.Drawing.Point(298, 96);
            this.txtParNumQuestions.MaxLength = 2;
            this.txtParNumQuestions.Name = "txtParNumQuestions";
            this.txtParNumQuestions.Size = new System.Drawing.Size(33, 20);
            this.txtParNumQuestions.TabIndex = 4;
            this.txtParNumQuestions.Text = "0";
            // 
            // txtParNumPairsPerStage
            // 
            this.txtParNumPairsPerStage.Location = new System.Drawing.Point(298, 128);
            this.txtParNumPairsPerStage.MaxLength = 2;
            this.txtParNumPairsPerStage.Name = "txtParNumPairsPerStage";
            this.txtParNumPairsPerStage.Size = new System.Drawing.Size(33, 20);
            this.txtParNumPairsPerStage.TabIndex = 6;
            this.txtParNumPairsPerStage.Text = "0";
            // 
            // txtParNumAttsAtFirstStage
            // 
            this.txtParNumAttsAtFirstStage.Location = new System.Drawing.Point(298, 160);
            this.txtParNumAttsAtFirstStage.MaxLength = 1;
            this.txtParNumAttsAtFirstStage.Name = "txtParNumAttsAtFirstStage";
            this.txtParNumAttsAtFirstStage.Size = new System.Drawing.Size(33, 20);
            this.txtParNumAttsAtFirstStage.TabIndex = 8;
            this.txtParNumAttsAtFirstStage.Text = "0";
            // 
            // txtParNumAttsAtLastStage
            // 
            this.txtParNumAttsAtLastStage.Location = new System.Drawing.Point(298, 192);
            this.txtParNumAttsAtLastStage.MaxLength = 1;
            this.txtParNumAttsAtLastStage.Name = "txtParNumAttsAtLastStage";
            this.txtParNumAttsAtLastStage.Size = new System.Drawing.Size(33, 20);
            this.txtParNumAttsAtLastStage.TabIndex = 10;
            this.txtParNumAttsAtLastStage.Text = "0";
            // 
            // lblParMaxAtts
            // 
            this.lblParMaxAtts.BackColor = System.Drawing.SystemColors.Control;
            this.lblParMaxAtts.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblParMaxAtts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblParMaxAtts.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblParMaxAtts.Location = new System.Drawing.Point(6, 68);
            this.lblParMaxAtts.Name = "lblParMaxAtts";
            this.lblParMaxAtts.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblParMaxAtts.Size = new System.Drawing.Size(290, 13);
            this.lblParMaxAtts.TabIndex = 1;
            this.lblParMaxAtts.Text = "Maximum Attributes for Pairs Section";
            this.lblParMaxAtts.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblParNumQuestions
            // 
            this.lblParNumQuestions.BackColor = System.Drawing.SystemColors.Control;
            this.lblParNumQuestions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblParNumQuestions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblParNumQuestions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblParNumQuestions.Location = new System.Drawing.Point(6, 100);
            this.lblParNumQuestions.Name = "lblParNumQuestions";
            this.lblParNumQuestions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblParNumQuestions.Size = new System.Drawing.Size(290, 13);
            this.lblParNumQuestions.TabIndex = 3;
            this.lblParNumQuestions.Text = "Number of Pairs Questions (0 - 50)";
            this.lblParNumQuestions.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblParNumAttsAtFirstStage
            // 
            this.lblParNumAttsAtFirstStage.BackColor = System.Drawing.SystemColors.Control;
            this.lblParNumAttsAtFirstStage.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblParNumAttsAtFirstStage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblParNumAttsAtFirstStage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblParNumAttsAtFirstStage.Location = new System.Drawing.Point(6, 164);
            this.lblParNumAttsAtFirstStage.Name = "lblParNumAttsAtFirstStage";
            this.lblParNumAttsAtFirstStage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblParNumAttsAtFirstStage.Size = new System.Drawing.Size(290, 13);
            this.lblParNumAttsAtFirstStage.TabIndex = 7;
            this.lblParNumAttsAtFirstStage.Text = "Attributes in Each Pairs Question in the First Stage (2 - 5)";
            this.lblParNumAttsAtFirstStage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblParNumPairsPerStage
            // 
            this.lblParNumPairsPerStage.BackColor = System.Drawing.SystemColors.Control;
            this.lblParNumPairsPerStage.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblParNumPairsPerStage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblParNumPairsPerStage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblParNumPairsPerStage.Location = new System.Drawing.Point(6, 132);
            this.lblParNumPairsPerStage.Name = "lblParNumPairsPerStage";
            this.lblParNumPairsPerStage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblParNumPairsPerStage.Size = new System.Drawing.Size(290, 13);
            this.lblParNumPairsPerStage.TabIndex = 5;
            this.lblParNumPairsPerStage.Text = "Number of Pairs Questions at Each Stage";
            this.lblParNumPairsPerStage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblParNumAttsAtLastStage
            // 
            this.lblParNumAttsAtLastStage.BackColor = System.Drawing.SystemColors.Control;
            this.lblParNumAttsAtLastStage.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblParNumAttsAtLastStage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblParNumAttsAtLastStage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblParNumAttsAtLastStage.Location = new System.Drawing.Point(6, 195);
            this.lblParNumAttsAtLastStage.Name = "lblParNumAttsAtLastStage";
            this.lblParNumAttsAtLastStage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblParNumAttsAtLastStage.Size = new System.Drawing.Size(290, 13);
            this.lblParNumAttsAtLastStage.TabIndex = 9;
            this.lblParNumAttsAtLastStage.Text = "Attributes in Each Pairs Question in the Last Stage (2 - 5)";
            this.lblParNumAttsAtLastStage.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraCalibrationSettings
            // 
            this.fraCalibrationSettings.Controls.Add(this.cmdCalibSetToDefaults);
            this.fraCalibrationSettings.Controls.Add(this.chkRandomizeAttsInCals);
            this.fraCalibrationSettings.Controls.Add(this.txtCalNumQuestions);
            this.fraCalibrationSettings.Controls.Add(this.txtCalMaxAtts);
            this.fraCalibrationSettings.Controls.Add(this.lblCalNumQuestions);
            this.fraCalibrationSettings.Controls.Add(this.lblCalMaxAtts);
            this.fraCalibrationSettings.Location = new System.Drawing.Point(416, 280);
            this.fraCalibrationSettings.Name = "fraCalibrationSettings";
            this.fraCalibrationSettings.Size = new System.Drawing.Size(345, 161);
            this.fraCalibrationSettings.TabIndex = 3;
            this.fraCalibrationSettings.TabStop = false;
            this.fraCalibrationSettings.Text = "Calibration Settings";
            // 
            // cmdCalibSetToDefaults
            // 
            this.cmdCalibSetToDefaults.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCalibSetToDefaults.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCalibSetToDefaults.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCalibSetToDefaults.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCalibSetToDefaults.Location = new System.Drawing.Point(138, 24);
            this.cmdCalibSetToDefaults.Name = "cmdCalibSetToDefaults";
            this.cmdCalibSetToDefaults.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCalibSetToDefaults.Size = new System.Drawing.Size(97, 25);
            this.cmdCalibSetToDefaults.TabIndex = 0;
            this.cmdCalibSetToDefaults.Text = "Set to Defaults";
            this.cmdCalibSetToDefaults.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCalibSetToDefaults.UseVisualStyleBackColor = true;
            this.cmdCalibSetToDefaults.Click += new System.EventHandler(this.cmdCalibSetToDefaults_Click);
            // 
            // chkRandomizeAttsInCals
            // 
            this.chkRandomizeAttsInCals.BackColor = System.Drawing.SystemColors.Control;
            this.chkRandomizeAttsInCals.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkRandomizeAttsInCals.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRandomizeAttsInCals.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkRandomizeAttsInCals.Location = new System.Drawing.Point(151, 128);
            this.chkRandomizeAttsInCals.Name = "chkRandomizeAttsInCals";
            this.chkRandomizeAttsInCals.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkRandomizeAttsInCals.Size = new System.Drawing.Size(161, 17);
            this.chkRandomizeAttsInCals.TabIndex = 5;
            this.chkRandomizeAttsInCals.Text = "Randomize Attribute Order";
            this.chkRandomizeAttsInCals.UseVisualStyleBackColor = true;
            // 
            // txtCalNumQuestions
            // 
            this.txtCalNumQuestions.Location = new System.Drawing.Point(298, 64);
            this.txtCalNumQuestions.MaxLength = 1;
            this.txtCalNumQuestions.Name = "txtCalNumQuestions";
            this.txtCalNumQuestions.Size = new System.Drawing.Size(33, 20);
            this.txtCalNumQuestions.TabIndex = 2;
            this.txtCalNumQuestions.Text = "0";
            // 
            // txtCalMaxAtts
            // 
            this.txtCalMaxAtts.Location = new System.Drawing.Point(298, 96);
            this.txtCalMaxAtts.MaxLength = 1;
            this.txtCalMaxAtts.Name = "txtCalMaxAtts";
            this.txtCalMaxAtts.Size = new System.Drawing.Size(33, 20);
            this.txtCalMaxAtts.TabIndex = 4;
            this.txtCalMaxAtts.Text = "0";
            // 
            // lblCalNumQuestions
            // 
            this.lblCalNumQuestions.BackColor = System.Drawing.SystemColors.Control;
            this.lblCalNumQuestions.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCalNumQuestions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCalNumQuestions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCalNumQuestions.Location = new System.Drawing.Point(20, 67);
            this.lblCalNumQuestions.Name = "lblCalNumQuestions";
            this.lblCalNumQuestions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCalNumQuestions.Size = new System.Drawing.Size(276, 17);
            this.lblCalNumQuestions.TabIndex = 1;
            this.lblCalNumQuestions.Text = "Number of Calibration Concepts (0, 3 - 8)";
            this.lblCalNumQuestions.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCalMaxAtts
            // 
            this.lblCalMaxAtts.BackColor = System.Drawing.SystemColors.Control;
            this.lblCalMaxAtts.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblCalMaxAtts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCalMaxAtts.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblCalMaxAtts.Location = new System.Drawing.Point(20, 99);
            this.lblCalMaxAtts.Name = "lblCalMaxAtts";
            this.lblCalMaxAtts.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblCalMaxAtts.Size = new System.Drawing.Size(276, 17);
            this.lblCalMaxAtts.TabIndex = 3;
            this.lblCalMaxAtts.Text = "Number of Attributes in Each Concept (2 - 8)";
            this.lblCalMaxAtts.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fraImportanceSettings
            // 
            this.fraImportanceSettings.Controls.Add(this.optUseAcaImpQuestion);
            this.fraImportanceSettings.Controls.Add(this.optUseAdvancedAcaImp);
            this.fraImportanceSettings.Controls.Add(this.fraImpSource);
            this.fraImportanceSettings.Controls.Add(this.cmdHelp);
            this.fraImportanceSettings.Location = new System.Drawing.Point(0, 96);
            this.fraImportanceSettings.Name = "fraImportanceSettings";
            this.fraImportanceSettings.Size = new System.Drawing.Size(401, 257);
            this.fraImportanceSettings.TabIndex = 1;
            this.fraImportanceSettings.TabStop = false;
            this.fraImportanceSettings.Text = "Importance Settings";
            // 
            // optUseAcaImpQuestion
            // 
            this.optUseAcaImpQuestion.BackColor = System.Drawing.SystemColors.Control;
            this.optUseAcaImpQuestion.Cursor = System.Windows.Forms.Cursors.Default;
            this.optUseAcaImpQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optUseAcaImpQuestion.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optUseAcaImpQuestion.Location = new System.Drawing.Point(16, 20);
            this.optUseAcaImpQuestion.Name = "optUseAcaImpQuestion";
            this.optUseAcaImpQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optUseAcaImpQuestion.Size = new System.Drawing.Size(345, 17);
            this.optUseAcaImpQuestion.TabIndex = 0;
            this.optUseAcaImpQuestion.TabStop = true;
            this.optUseAcaImpQuestion.Text = "Use Default ACA Importance Questions";
            this.optUseAcaImpQuestion.UseVisualStyleBackColor = true;
            this.optUseAcaImpQuestion.CheckedChanged += new System.EventHandler(this.optUseAcaImpQuestion_CheckedChanged);
            // 
            // optUseAdvancedAcaImp
            // 
            this.optUseAdvancedAcaImp.BackColor = System.Drawing.SystemColors.Control;
            this.optUseAdvancedAcaImp.Cursor = System.Windows.Forms.Cursors.Default;
            this.optUseAdvancedAcaImp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optUseAdvancedAcaImp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optUseAdvancedAcaImp.Location = new System.Drawing.Point(16, 44);
            this.optUseAdvancedAcaImp.Name = "optUseAdvancedAcaImp";
            this.optUseAdvancedAcaImp.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optUseAdvancedAcaImp.Size = new System.Drawing.Size(220, 17);
            this.optUseAdvancedAcaImp.TabIndex = 1;
            this.optUseAdvancedAcaImp.TabStop = true;
            this.optUseAdvancedAcaImp.Text = "Skip Importance Questions (Advanced)";
            this.optUseAdvancedAcaImp.UseVisualStyleBackColor = true;
            this.optUseAdvancedAcaImp.CheckedChanged += new System.EventHandler(this.optUseAdvancedAcaImp_CheckedChanged);
            // 
            // fraImpSource
            // 
            this.fraImpSource.Controls.Add(this.optImpGroupMeans);
            this.fraImpSource.Controls.Add(this.optImpSetEqual);
            this.fraImpSource.Controls.Add(this.optImpSpecifyQuestions);
            this.fraImpSource.Controls.Add(this.cmdImpSpecifyQuestions);
            this.fraImpSource.Controls.Add(this.txtImpGroupMeansPrelimResps);
            this.fraImpSource.Controls.Add(this.lblImpGroupMeansPrelimResps);
            this.fraImpSource.Location = new System.Drawing.Point(16, 72);
            this.fraImpSource.Name = "fraImpSource";
            this.fraImpSource.Size = new System.Drawing.Size(377, 167);
            this.fraImpSource.TabIndex = 3;
            this.fraImpSource.TabStop = false;
            this.fraImpSource.Text = "Prior Importances Source";
            // 
            // optImpGroupMeans
            // 
            this.optImpGroupMeans.BackColor = System.Drawing.SystemColors.Control;
            this.optImpGroupMeans.Cursor = System.Windows.Forms.Cursors.Default;
            this.optImpGroupMeans.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optImpGroupMeans.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optImpGroupMeans.Location = new System.Drawing.Point(16, 24);
            this.optImpGroupMeans.Name = "optImpGroupMeans";
            this.optImpGroupMeans.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optImpGroupMeans.Size = new System.Drawing.Size(313, 17);
            this.optImpGroupMeans.TabIndex = 0;
            this.optImpGroupMeans.TabStop = true;
            this.optImpGroupMeans.Text = "Use Group Means for Prior Importances";
            this.optImpGroupMeans.UseVisualStyleBackColor = true;
            this.optImpGroupMeans.CheckedChanged += new System.EventHandler(this.optImpGroupMeans_CheckedChanged);
            // 
            // optImpSetEqual
            // 
            this.optImpSetEqual.BackColor = System.Drawing.SystemColors.Control;
            this.optImpSetEqual.Cursor = System.Windows.Forms.Cursors.Default;
            this.optImpSetEqual.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optImpSetEqual.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optImpSetEqual.Location = new System.Drawing.Point(16, 72);
            this.optImpSetEqual.Name = "optImpSetEqual";
            this.optImpSetEqual.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optImpSetEqual.Size = new System.Drawing.Size(313, 17);
            this.optImpSetEqual.TabIndex = 3;
            this.optImpSetEqual.TabStop = true;
            this.optImpSetEqual.Text = "Set Prior Importances Equal for All Attributes";
            this.optImpSetEqual.UseVisualStyleBackColor = true;
            this.optImpSetEqual.CheckedChanged += new System.EventHandler(this.optImpSetEqual_CheckedChanged);
            // 
            // optImpSpecifyQuestions
            // 
            this.optImpSpecifyQuestions.BackColor = System.Drawing.SystemColors.Control;
            this.optImpSpecifyQuestions.Cursor = System.Windows.Forms.Cursors.Default;
            this.optImpSpecifyQuestions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optImpSpecifyQuestions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optImpSpecifyQuestions.Location = new System.Drawing.Point(16, 100);
            this.optImpSpecifyQuestions.Name = "optImpSpecifyQuestions";
            this.optImpSpecifyQuestions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optImpSpecifyQuestions.Size = new System.Drawing.Size(313, 17);
            this.optImpSpecifyQuestions.TabIndex = 4;
            this.optImpSpecifyQuestions.TabStop = true;
            this.optImpSpecifyQuestions.Text = "Set Prior Importances Based on other Questions";
            this.optImpSpecifyQuestions.UseVisualStyleBackColor = true;
            this.optImpSpecifyQuestions.CheckedChanged += new System.EventHandler(this.optImpSpecifyQuestions_CheckedChanged);
            // 
            // cmdImpSpecifyQuestions
            // 
            this.cmdImpSpecifyQuestions.BackColor = System.Drawing.SystemColors.Control;
            this.cmdImpSpecifyQuestions.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdImpSpecifyQuestions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdImpSpecifyQuestions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdImpSpecifyQuestions.Location = new System.Drawing.Point(131, 128);
            this.cmdImpSpecifyQuestions.Name = "cmdImpSpecifyQuestions";
            this.cmdImpSpecifyQuestions.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdImpSpecifyQuestions.Size = new System.Drawing.Size(112, 25);
            this.cmdImpSpecifyQuestions.TabIndex = 5;
            this.cmdImpSpecifyQuestions.Text = "Specify Questions...";
            this.cmdImpSpecifyQuestions.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdImpSpecifyQuestions.UseVisualStyleBackColor = true;
            this.cmdImpSpecifyQuestions.Click += new System.EventHandler(this.cmdImpSpecifyQuestions_Click);
            // 
            // txtImpGroupMeansPrelimResps
            // 
            this.txtImpGroupMeansPrelimResps.Location = new System.Drawing.Point(328, 44);
            this.txtImpGroupMeansPrelimResps.Name = "txtImpGroupMeansPrelimResps";
            this.txtImpGroupMeansPrelimResps.Size = new System.Drawing.Size(33, 20);
            this.txtImpGroupMeansPrelimResps.TabIndex = 2;
            this.txtImpGroupMeansPrelimResps.Text = "0";
            // 
            // lblImpGroupMeansPrelimResps
            // 
            this.lblImpGroupMeansPrelimResps.BackColor = System.Drawing.SystemColors.Control;
            this.lblImpGroupMeansPrelimResps.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblImpGroupMeansPrelimResps.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImpGroupMeansPrelimResps.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblImpGroupMeansPrelimResps.Location = new System.Drawing.Point(18, 47);
            this.lblImpGroupMeansPrelimResps.Name = "lblImpGroupMeansPrelimResps";
            this.lblImpGroupMeansPrelimResps.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblImpGroupMeansPrelimResps.Size = new System.Drawing.Size(305, 17);
            this.lblImpGroupMeansPrelimResps.TabIndex = 1;
            this.lblImpGroupMeansPrelimResps.Text = "Number of Preliminary Respondents before Using Group Means";
            this.lblImpGroupMeansPrelimResps.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // AcaDesign
            // 
            this.Controls.Add(this.fraPriors);
            this.Controls.Add(this.fraPairs);
            this.Controls.Add(this.fraCalibrationSettings);
            this.Controls.Add(this.fraImportanceSettings);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "AcaDesign";
            this.Size = new System.Drawing.Size(787, 506);
            this.fraPriors.ResumeLayout(false);
            this.fraPairs.ResumeLayout(false);
            this.fraPairs.PerformLayout();
            this.fraCalibrationSettings.ResumeLayout(false);
            this.fraCalibrationSettings.PerformLayout();
            this.fraImportanceSettings.ResumeLayout(false);
            this.fraImpSource.ResumeLayout(false);
            this.fraImpSource.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Form Designer generated code
    }
}
