/*
 * Edits a latent class settings object for a MaxDiff exercise. Initialize copies each setting's
 * value, default and range into its number control, and the handlers then write later edits
 * straight back into the same settings object the caller passed in. The task-type list and the
 * standard-errors check box write back the same way through their own handlers. Verify checks the
 * stored settings rather than the controls and reports the first rule that fails. The open or
 * closed state of the two group panels is read from the shared form settings in Initialize and
 * written back by Save.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRASATEC.Analysis.CBC;
using BRASATEC.Forms.Controls;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class MaxDiffLatentClassSettings : UserControl
    {
        /// <summary>
        /// Shared with the caller and changed in place by every handler, so Initialize must set it
        /// before any handler can fire.
        /// </summary>
        private CLClassSettings m_oSettings;
        /// <summary>
        /// Read only in Initialize, for its response type.
        /// </summary>
        private MaxDiffExercise m_oEx;

        /// <summary>
        /// Passes straight through to the general group panel; false matches the state used when
        /// nothing is stored.
        /// </summary>
        [DefaultValue(false)]
        public bool SolutionSettingsCollapsed
        {
            get { return groupSolutions.Closed; }
            set { groupSolutions.Closed = value; }
        }

        /// <summary>
        /// Used when centring the inner panel; it is zero whenever the vertical scroll bar is
        /// hidden.
        /// </summary>
        private int ScrollBarWidth
        {
            get
            {
                if (VerticalScroll.Visible)
                    return SystemInformation.VerticalScrollBarWidth;

                return 0;
            }
        }

        /// <summary>
        /// The number controls keep the designer's zero ranges until Initialize runs.
        /// </summary>
        public MaxDiffLatentClassSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each ValueChanged handler is attached only after its control's value and range are set,
        /// so loading the controls does not write back into the settings.
        /// </summary>
        public void Initialize(CLClassSettings oSettings, MaxDiffExercise oEx)
        {
            m_oSettings = oSettings;
            m_oEx = oEx;

            ctlMinGroups.Value = oSettings.MinGroups;
            ctlMinGroups.Default = oSettings.MinGroups.Default;
            ctlMinGroups.Min = oSettings.MinGroups.Min;
            ctlMinGroups.Max = oSettings.MinGroups.Max;
            ctlMinGroups.ValueChanged += ctlMinGroups_ValueChanged;

            ctlMaxGroups.Value = oSettings.MaxGroups;
            ctlMaxGroups.Default = oSettings.MaxGroups.Default;
            ctlMaxGroups.Min = oSettings.MaxGroups.Min;
            ctlMaxGroups.Max = oSettings.MaxGroups.Max;
            ctlMaxGroups.ValueChanged += ctlMaxGroups_ValueChanged;

            ctlNumReplications.Value = oSettings.NumReplications;
            ctlNumReplications.Default = oSettings.NumReplications.Default;
            ctlNumReplications.Min = oSettings.NumReplications.Min;
            ctlNumReplications.Max = oSettings.NumReplications.Max;
            ctlNumReplications.ValueChanged += ctlNumReplications_ValueChanged;

            ctlMaxIterations.Value = oSettings.MaxIterations;
            ctlMaxIterations.Default = oSettings.MaxIterations.Default;
            ctlMaxIterations.Min = oSettings.MaxIterations.Min;
            ctlMaxIterations.Max = oSettings.MaxIterations.Max;
            ctlMaxIterations.ValueChanged += ctlMaxIterations_ValueChanged;

            ctlConvergenceLimit.Value = oSettings.ConvergenceLimit;
            ctlConvergenceLimit.Default = oSettings.ConvergenceLimit.Default;
            ctlConvergenceLimit.Min = oSettings.ConvergenceLimit.Min;
            ctlConvergenceLimit.Max = oSettings.ConvergenceLimit.Max;
            ctlConvergenceLimit.ValueChanged += ctlConvergenceLimit_ValueChanged;

            // The list items must stay in the same order as the numeric values of
            // BestWorstBuildOptions, because the index and the enum are cast into each other.
            cboTasksToInclude.SelectedIndex = (int)oSettings.BestWorstTaskType;
            // With best-only responses the choice is locked on best only, which the handler
            // writes into the stored task type.
            if (oEx.MaxDiffResponseType == BRASATEC.ZaldeVia.Modules.EMaxdiffResponses.Enum.BEST_ONLY)
            {
                cboTasksToInclude.SelectedIndex = (int)BestWorstBuildOptions.BestOnly;
                // The label and the list are disabled together, so the locked choice cannot be
                // changed.
                lblTasksToInclude.Enabled = cboTasksToInclude.Enabled = false;
            }

            // settings
            chkReportStandardErrors.Checked = oSettings.ReportStandardErrors;

            // Group panel states
            GlobalVariablesSingleton.FormSettings.Load();
            // Keys are built from the control's Name; when nothing is stored, General Settings
            // opens and Advanced Settings starts closed.
            groupSolutions.Closed = GlobalVariablesSingleton.FormSettings.GetSetting(this.Name + ".GroupSolutions", false);
            groupAdvanced.Closed = GlobalVariablesSingleton.FormSettings.GetSetting(this.Name + ".Advanced", true);
        }

        internal void RestoreDefaults()
        {
            // The defaults of a fresh settings object are put into the controls; the attached
            // handlers write them into the settings the caller passed in.
            CLClassSettings oDefaults = new CLClassSettings();
            ctlMinGroups.Value = oDefaults.MinGroups;
            ctlMaxGroups.Value = oDefaults.MaxGroups;
            ctlNumReplications.Value = oDefaults.NumReplications;
            ctlMaxIterations.Value = oDefaults.MaxIterations;
            ctlConvergenceLimit.Value = oDefaults.ConvergenceLimit;
            cboTasksToInclude.SelectedIndex = (int)oDefaults.BestWorstTaskType;
            chkReportStandardErrors.Checked = oDefaults.ReportStandardErrors;
            // The check box writes back only on Click, which setting Checked from code does not
            // raise, so the value is copied here by hand.
            m_oSettings.ReportStandardErrors.Value = chkReportStandardErrors.Checked;
        }

        /// <summary>
        /// Only the panel states are persisted; the setting values live in the shared settings
        /// object. The store is loaded first so that the save writes these keys on top of the
        /// current contents.
        /// </summary>
        public void Save()
        {
            GlobalVariablesSingleton.FormSettings.Load();
            GlobalVariablesSingleton.FormSettings.SetSetting(this.Name + ".GroupSolutions", groupSolutions.Closed);
            GlobalVariablesSingleton.FormSettings.SetSetting(this.Name + ".Advanced", groupAdvanced.Closed);
            GlobalVariablesSingleton.FormSettings.Save();
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, putting its message in
        /// strResults; on success strResults is left unchanged. The min/max comparison runs only
        /// once both values are in range, and equal values pass: min 3 and max 2 fail, while 2 and
        /// 2 pass.
        /// </summary>
        internal bool Verify(ref string strResults)
        {
            if (!m_oSettings.MinGroups.IsValid)
            {
                strResults = String.Format("Min Groups must be between {0} and {1}.", 
                   m_oSettings.MinGroups.Min, m_oSettings.MinGroups.Max);
                return false;
            }

            if (!m_oSettings.MaxGroups.IsValid)
            {
                strResults = String.Format("Max Groups must be between {0} and {1}.", 
                   m_oSettings.MaxGroups.Min, m_oSettings.MaxGroups.Max);
                return false;
            }

            if (m_oSettings.MinGroups > m_oSettings.MaxGroups)
            {
                strResults = String.Format("Min Groups must be less than Max Groups");
                return false;
            }

            if (!m_oSettings.NumReplications.IsValid)
            {
                strResults = String.Format("Number of Replications must be between {0} and {1}.", 
                   m_oSettings.NumReplications.Min, m_oSettings.NumReplications.Max);
                return false;
            }

            if (!m_oSettings.MaxIterations.IsValid)
            {
                strResults = String.Format("Max Number of Iterations must be between {0} and {1}.", 
                    m_oSettings.MaxIterations.Min, m_oSettings.MaxIterations.Max);
                return false;
            }

            if (!m_oSettings.ConvergenceLimit.IsValid)
            {
                strResults = String.Format("Convergence Limit must be between {0} and {1}.", 
                   m_oSettings.ConvergenceLimit.Min, m_oSettings.ConvergenceLimit.Max);
                return false;
            }

            return true;
        }

        #region Solutions Tab

        /// <summary>
        /// For example, with a group 600 wide, a panel 500 wide and no scroll bar, Left becomes
        /// (600 - 500 + 0) / 2 = 50. A group narrower than the panel clamps Left to 0. The advanced
        /// group is then moved to sit 5 pixels below the general one.
        /// </summary>
        private void groupSolutions_SizeChanged(object sender, EventArgs e)
        {
            panelIterations.Left = Math.Max((groupSolutions.Width - panelIterations.Width + ScrollBarWidth) / 2, 0);
            groupAdvanced.Top = groupSolutions.Bottom + 5;
        }

        private void ctlMinGroups_ValueChanged(object sender, EventArgs e)
        {
            // Convert.ToInt32 rounds the double to the nearest integer. The control disallows
            // decimals, so the value should already be whole.
            m_oSettings.MinGroups.Value = Convert.ToInt32(ctlMinGroups.Value);
        }

        private void ctlMaxGroups_ValueChanged(object sender, EventArgs e)
        {
            m_oSettings.MaxGroups.Value = Convert.ToInt32(ctlMaxGroups.Value);
        }

        private void ctlNumReplications_ValueChanged(object sender, EventArgs e)
        {
            m_oSettings.NumReplications.Value = Convert.ToInt32(ctlNumReplications.Value);
        }

        private void ctlMaxIterations_ValueChanged(object sender, EventArgs e)
        {
            m_oSettings.MaxIterations.Value = Convert.ToInt32(ctlMaxIterations.Value);
        }

        private void ctlConvergenceLimit_ValueChanged(object sender, EventArgs e)
        {
            // Unlike the other number settings, the convergence limit keeps its decimal value.
            m_oSettings.ConvergenceLimit.Value = ctlConvergenceLimit.Value;
        }

        #endregion Solutions

        #region Advanced Tab

        /// <summary>
        /// The index is cast directly to the enum, which relies on the item order in the list.
        /// </summary>
        private void cboTasksToInclude_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_oSettings.BestWorstTaskType = (BestWorstBuildOptions)cboTasksToInclude.SelectedIndex;
        }

        /// <summary>
        /// Click fires after a user toggle has updated Checked, so the new state is what gets
        /// stored.
        /// </summary>
        private void chkReportStandardErrors_Click(object sender, EventArgs e)
        {
            m_oSettings.ReportStandardErrors.Value = chkReportStandardErrors.Checked;
        }
        #endregion Advanced Tab
    }
}
