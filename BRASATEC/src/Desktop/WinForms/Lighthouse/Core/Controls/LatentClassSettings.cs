/*
 * Edits a CLClassSettings object through five NumberSetting controls: the group-range and
 * replication settings of a solution search, plus an iteration limit and a convergence limit.
 * Initialize copies each setting's value, default and range into its control, and then attaches
 * ValueChanged handlers that write the control value back into the same setting. The
 * minimum-groups, maximum-groups and replications controls also refresh a summary label that
 * states how many estimation runs those three values imply. Until Initialize runs, no handlers are
 * attached, and every control keeps the zero value and zero range the designer gives it.
 */
using System;
using System.ComponentModel;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Data.Core;
using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class LatentClassSettings : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Placeholders are minimum groups, maximum groups, replications and the total run count
        /// that UpdateSummary computes.
        /// </summary>
        const string strSolutionsSummary = "Estimation will run solutions between {0} and {1} groups, replicating each solution {2} times, for a total of {3} estimation runs.";
        const string strSummaryError = "The summary cannot be shown while some settings are invalid.";

        /// <summary>
        /// This is the settings object being edited. Initialize sets it, and every ValueChanged
        /// handler writes into it.
        /// </summary>
        CLClassSettings m_oSettings = null;

        private System.ComponentModel.IContainer components = null;
        private GroupPanel groupSolutions;
        private System.Windows.Forms.Panel panelIterations;
        private NumberSetting ctlMaxIterations;
        private NumberSetting ctlConvergenceLimit;
        private NumberSetting ctlMinGroups;
        private NumberSetting ctlNumReplications;
        private NumberSetting ctlMaxGroups;
        private System.Windows.Forms.Label lblSummary;

        public LatentClassSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This forwards to the Solutions group panel's Closed state, so collapsing or expanding
        /// the group changes this value.
        /// </summary>
        [DefaultValue(false)]
        public bool SolutionSettingsCollapsed
        {
            get { return groupSolutions.Closed; }
            set { groupSolutions.Closed = value; }
        }

        public void Initialize(CLClassSettings oSettings)
        {
            m_oSettings = oSettings;

            // The value and range are assigned before any handler is attached, so filling the
            // control here does not write back into the settings or update the summary.
            ctlMinGroups.Value = (Int32)oSettings.MinGroups;
            ctlMinGroups.Default = oSettings.MinGroups.Default;
            ctlMinGroups.Min = oSettings.MinGroups.Min;
            ctlMinGroups.Max = oSettings.MinGroups.Max;
            ctlMinGroups.ValueChanged += new System.EventHandler(this.ctlMinGroups_ValueChanged);
            // Handlers run in subscription order, so the setting is written back before the
            // summary is rebuilt, and the summary reads the control values directly.
            ctlMinGroups.ValueChanged += UpdateSummary;

            ctlMaxGroups.Value = (Int32)oSettings.MaxGroups;
            ctlMaxGroups.Default = oSettings.MaxGroups.Default;
            ctlMaxGroups.Min = oSettings.MaxGroups.Min;
            ctlMaxGroups.Max = oSettings.MaxGroups.Max;
            ctlMaxGroups.ValueChanged += new System.EventHandler(this.ctlMaxGroups_ValueChanged);
            ctlMaxGroups.ValueChanged += UpdateSummary;

            ctlNumReplications.Value = (Int32)oSettings.NumReplications;
            ctlNumReplications.Default = oSettings.NumReplications.Default;
            ctlNumReplications.Min = oSettings.NumReplications.Min;
            ctlNumReplications.Max = oSettings.NumReplications.Max;
            ctlNumReplications.ValueChanged += new System.EventHandler(this.ctlNumReplications_ValueChanged);
            ctlNumReplications.ValueChanged += UpdateSummary;

            ctlMaxIterations.Value = (Int32)oSettings.MaxIterations;
            ctlMaxIterations.Default = oSettings.MaxIterations.Default;
            ctlMaxIterations.Min = oSettings.MaxIterations.Min;
            ctlMaxIterations.Max = oSettings.MaxIterations.Max;
            // The iteration and convergence values do not appear in the summary, so these two
            // controls get no UpdateSummary subscription.
            ctlMaxIterations.ValueChanged +=new System.EventHandler(this.ctlMaxIterations_ValueChanged);

            // There is no integer cast here, because this control allows decimals.
            ctlConvergenceLimit.Value = oSettings.ConvergenceLimit;
            ctlConvergenceLimit.Default = oSettings.ConvergenceLimit.Default;
            ctlConvergenceLimit.Min = oSettings.ConvergenceLimit.Min;
            ctlConvergenceLimit.Max = oSettings.ConvergenceLimit.Max;
            ctlConvergenceLimit.ValueChanged += new System.EventHandler(this.ctlConvergenceLimit_ValueChanged);

            // This call fills the label once, because the values were loaded before UpdateSummary
            // was subscribed.
            UpdateSummary(this, EventArgs.Empty);
        }

        private int ScrollBarWidth
        {
            get { return (VerticalScroll.Visible) ? System.Windows.Forms.SystemInformation.VerticalScrollBarWidth : 0; }
        }

        private void groupSolutions_SizeChanged(object sender, System.EventArgs e)
        {
            // This centres the inner panel within the group and clamps it at zero. For example, a
            // group 600 wide with a panel 500 wide and no scroll bar gives a left edge of
            // (600-500+0)/2 = 50, while a group narrower than the panel gives 0.
            panelIterations.Left = Math.Max((groupSolutions.Width - panelIterations.Width + ScrollBarWidth) / 2, 0);
        }

        #region Solutions

        private void ctlMinGroups_ValueChanged(object sender, System.EventArgs e)
        {
            // The control allows only whole numbers, so converting its numeric value to Int32
            // stores an integer setting.
            m_oSettings.MinGroups.Value = Convert.ToInt32(ctlMinGroups.Value);
        }

        private void ctlMaxGroups_ValueChanged(object sender, System.EventArgs e)
        {
            m_oSettings.MaxGroups.Value = Convert.ToInt32(ctlMaxGroups.Value);
        }

        private void ctlNumReplications_ValueChanged(object sender, System.EventArgs e)
        {
            m_oSettings.NumReplications.Value = Convert.ToInt32(ctlNumReplications.Value);
        }

        private void ctlMaxIterations_ValueChanged(object sender, System.EventArgs e)
        {
            m_oSettings.MaxIterations.Value = Convert.ToInt32(ctlMaxIterations.Value);
        }

        private void ctlConvergenceLimit_ValueChanged(object sender, System.EventArgs e)
        {
            m_oSettings.ConvergenceLimit.Value = ctlConvergenceLimit.Value;
        }

        private void UpdateSummary(object sender, EventArgs e)
        {
            // If any of the three inputs fails its control's validation, the label shows the error
            // text instead of a run count.
            if (ctlMinGroups.IsValid() == false || ctlMaxGroups.IsValid() == false || ctlNumReplications.IsValid() == false)
            {
                lblSummary.Text = strSummaryError;
                return;
            }

            int iMinGroups = Convert.ToInt32(ctlMinGroups.Value);
            int iMaxGroups = Convert.ToInt32(ctlMaxGroups.Value);
            int iNumReplications = Convert.ToInt32(ctlNumReplications.Value);

            // The total is the number of group counts in the inclusive range times the
            // replications. For example, a minimum of 2, a maximum of 5 and 10 replications give
            // (5-2+1)*10 = 40 runs.
            lblSummary.Text = string.Format(strSolutionsSummary, iMinGroups, iMaxGroups, iNumReplications, (iMaxGroups - iMinGroups + 1) * iNumReplications);
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// The designer leaves zero as every value, default and range, and Initialize replaces
        /// them. The summary label's designer text is a placeholder that UpdateSummary overwrites.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupSolutions = new GroupPanel();
            this.panelIterations = new System.Windows.Forms.Panel();
            this.ctlMaxIterations = new NumberSetting();
            this.ctlConvergenceLimit = new NumberSetting();
            this.ctlMinGroups = new NumberSetting();
            this.ctlNumReplications = new NumberSetting();
            this.ctlMaxGroups = new NumberSetting();
            this.lblSummary = new System.Windows.Forms.Label();
            this.groupSolutions.SuspendLayout();
            this.panelIterations.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupSolutions
            // 
            this.groupSolutions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupSolutions.BackColor = System.Drawing.SystemColors.Control;
            this.groupSolutions.Controls.Add(this.panelIterations);
            this.groupSolutions.Location = new System.Drawing.Point(0, 0);
            this.groupSolutions.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupSolutions.Name = "groupSolutions";
            this.groupSolutions.Size = new System.Drawing.Size(500, 200);
            this.groupSolutions.TabIndex = 6;
            this.groupSolutions.TabStop = false;
            this.groupSolutions.Text = "Solutions";
            this.groupSolutions.SizeChanged += new System.EventHandler(this.groupSolutions_SizeChanged);
            // 
            // panelIterations
            // 
            this.panelIterations.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.panelIterations.Controls.Add(this.ctlMaxIterations);
            this.panelIterations.Controls.Add(this.ctlConvergenceLimit);
            this.panelIterations.Controls.Add(this.ctlMinGroups);
            this.panelIterations.Controls.Add(this.ctlNumReplications);
            this.panelIterations.Controls.Add(this.ctlMaxGroups);
            this.panelIterations.Controls.Add(this.lblSummary);
            this.panelIterations.Location = new System.Drawing.Point(0, 20);
            this.panelIterations.Margin = new System.Windows.Forms.Padding(0);
            this.panelIterations.Name = "panelIterations";
            this.panelIterations.Padding = new System.Windows.Forms.Padding(3);
            this.panelIterations.Size = new System.Drawing.Size(500, 180);
            this.panelIterations.TabIndex = 0;
            // 
            // ctlMaxIterations
            // 
            this.ctlMaxIterations.AllowDecimal = false;
            this.ctlMaxIterations.AllowNegative = false;
            this.ctlMaxIterations.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctlMaxIterations.Default = 0D;
            this.ctlMaxIterations.ErrorColor = System.Drawing.Color.Red;
            this.ctlMaxIterations.Location = new System.Drawing.Point(6, 84);
            this.ctlMaxIterations.Max = 0D;
            this.ctlMaxIterations.Min = 0D;
            this.ctlMaxIterations.Name = "ctlMaxIterations";
            this.ctlMaxIterations.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlMaxIterations.NumberFieldWidth = 75;
            this.ctlMaxIterations.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlMaxIterations.Size = new System.Drawing.Size(379, 20);
            this.ctlMaxIterations.TabIndex = 3;
            this.ctlMaxIterations.Text = "Maximum number of iterations";
            this.ctlMaxIterations.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlMaxIterations.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlMaxIterations.Value = 0D;
            // 
            // ctlConvergenceLimit
            // 
            this.ctlConvergenceLimit.AllowDecimal = true;
            this.ctlConvergenceLimit.AllowNegative = false;
            this.ctlConvergenceLimit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctlConvergenceLimit.Default = 0D;
            this.ctlConvergenceLimit.ErrorColor = System.Drawing.Color.Red;
            this.ctlConvergenceLimit.Location = new System.Drawing.Point(6, 110);
            this.ctlConvergenceLimit.Max = 0D;
            this.ctlConvergenceLimit.Min = 0D;
            this.ctlConvergenceLimit.Name = "ctlConvergenceLimit";
            this.ctlConvergenceLimit.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlConvergenceLimit.NumberFieldWidth = 75;
            this.ctlConvergenceLimit.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlConvergenceLimit.Size = new System.Drawing.Size(379, 20);
            this.ctlConvergenceLimit.TabIndex = 4;
            this.ctlConvergenceLimit.Text = "Convergence limit for log likelihood";
            this.ctlConvergenceLimit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlConvergenceLimit.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlConvergenceLimit.Value = 0D;
            // 
            // ctlMinGroups
            // 
            this.ctlMinGroups.AllowDecimal = false;
            this.ctlMinGroups.AllowNegative = false;
            this.ctlMinGroups.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctlMinGroups.Default = 0D;
            this.ctlMinGroups.ErrorColor = System.Drawing.Color.Red;
            this.ctlMinGroups.Location = new System.Drawing.Point(6, 6);
            this.ctlMinGroups.Max = 0D;
            this.ctlMinGroups.Min = 0D;
            this.ctlMinGroups.Name = "ctlMinGroups";
            this.ctlMinGroups.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlMinGroups.NumberFieldWidth = 75;
            this.ctlMinGroups.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlMinGroups.Size = new System.Drawing.Size(379, 20);
            this.ctlMinGroups.TabIndex = 0;
            this.ctlMinGroups.Text = "Minimum number of groups";
            this.ctlMinGroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlMinGroups.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlMinGroups.Value = 0D;
            // 
            // ctlNumReplications
            // 
            this.ctlNumReplications.AllowDecimal = false;
            this.ctlNumReplications.AllowNegative = false;
            this.ctlNumReplications.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctlNumReplications.Default = 0D;
            this.ctlNumReplications.ErrorColor = System.Drawing.Color.Red;
            this.ctlNumReplications.Location = new System.Drawing.Point(6, 58);
            this.ctlNumReplications.Max = 0D;
            this.ctlNumReplications.Min = 0D;
            this.ctlNumReplications.Name = "ctlNumReplications";
            this.ctlNumReplications.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlNumReplications.NumberFieldWidth = 75;
            this.ctlNumReplications.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlNumReplications.Size = new System.Drawing.Size(379, 20);
            this.ctlNumReplications.TabIndex = 2;
            this.ctlNumReplications.Text = "Number of replications for each solution";
            this.ctlNumReplications.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlNumReplications.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlNumReplications.Value = 0D;
            // 
            // ctlMaxGroups
            // 
            this.ctlMaxGroups.AllowDecimal = false;
            this.ctlMaxGroups.AllowNegative = false;
            this.ctlMaxGroups.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ctlMaxGroups.Default = 0D;
            this.ctlMaxGroups.ErrorColor = System.Drawing.Color.Red;
            this.ctlMaxGroups.Location = new System.Drawing.Point(6, 32);
            this.ctlMaxGroups.Max = 0D;
            this.ctlMaxGroups.Min = 0D;
            this.ctlMaxGroups.Name = "ctlMaxGroups";
            this.ctlMaxGroups.NumberFieldAlign = NumberSetting.NumberFieldAlignment.Right;
            this.ctlMaxGroups.NumberFieldWidth = 75;
            this.ctlMaxGroups.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlMaxGroups.Size = new System.Drawing.Size(379, 20);
            this.ctlMaxGroups.TabIndex = 1;
            this.ctlMaxGroups.Text = "Maximum number of groups";
            this.ctlMaxGroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlMaxGroups.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlMaxGroups.Value = 0D;
            // 
            // lblSummary
            // 
            this.lblSummary.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSummary.ForeColor = System.Drawing.Color.Blue;
            this.lblSummary.Location = new System.Drawing.Point(6, 133);
            this.lblSummary.Name = "lblSummary";
            this.lblSummary.Size = new System.Drawing.Size(488, 44);
            this.lblSummary.TabIndex = 5;
            this.lblSummary.Text = "Estimation will run xxxxxxx iterations before assuming convergence, and then xxxxxxx iterations while saving each xth iteration, for a total of xxxxxx iterations.";
            // 
            // LatentClassSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupSolutions);
            this.Name = "LatentClassSettings";
            this.Size = new System.Drawing.Size(500, 200);
            this.groupSolutions.ResumeLayout(false);
            this.panelIterations.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
