namespace BRASATEC.ZaldeVia.Controls
{
    partial class MaxDiffLatentClassSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.groupSolutions = new BRASATEC.Forms.Controls.GroupPanel();
            this.panelIterations = new System.Windows.Forms.Panel();
            this.ctlMaxIterations = new BRASATEC.Forms.Controls.NumberSetting();
            this.ctlConvergenceLimit = new BRASATEC.Forms.Controls.NumberSetting();
            this.ctlMinGroups = new BRASATEC.Forms.Controls.NumberSetting();
            this.ctlNumReplications = new BRASATEC.Forms.Controls.NumberSetting();
            this.ctlMaxGroups = new BRASATEC.Forms.Controls.NumberSetting();
            this.groupAdvanced = new BRASATEC.Forms.Controls.GroupPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cboTasksToInclude = new System.Windows.Forms.ComboBox();
            this.lblTasksToInclude = new System.Windows.Forms.Label();
            this.chkReportStandardErrors = new System.Windows.Forms.CheckBox();
            this.groupSolutions.SuspendLayout();
            this.panelIterations.SuspendLayout();
            this.groupAdvanced.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupSolutions
            // 
            this.groupSolutions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupSolutions.BackColor = System.Drawing.SystemColors.Control;
            this.groupSolutions.Controls.Add(this.panelIterations);
            this.groupSolutions.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupSolutions.Location = new System.Drawing.Point(0, 0);
            this.groupSolutions.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupSolutions.Name = "groupSolutions";
            this.groupSolutions.Size = new System.Drawing.Size(500, 163);
            this.groupSolutions.StartColor = System.Drawing.SystemColors.Control;
            this.groupSolutions.TabIndex = 6;
            this.groupSolutions.TabStop = false;
            this.groupSolutions.Text = "General Settings";
            this.groupSolutions.SizeChanged += new System.EventHandler(this.groupSolutions_SizeChanged);
            // 
            // panelIterations
            // 
            this.panelIterations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.panelIterations.Controls.Add(this.ctlMaxIterations);
            this.panelIterations.Controls.Add(this.ctlConvergenceLimit);
            this.panelIterations.Controls.Add(this.ctlMinGroups);
            this.panelIterations.Controls.Add(this.ctlNumReplications);
            this.panelIterations.Controls.Add(this.ctlMaxGroups);
            this.panelIterations.Location = new System.Drawing.Point(0, 20);
            this.panelIterations.Margin = new System.Windows.Forms.Padding(0);
            this.panelIterations.Name = "panelIterations";
            this.panelIterations.Padding = new System.Windows.Forms.Padding(3);
            this.panelIterations.Size = new System.Drawing.Size(500, 143);
            this.panelIterations.TabIndex = 0;
            // 
            // ctlMaxIterations
            // 
            this.ctlMaxIterations.AllowDecimal = false;
            this.ctlMaxIterations.AllowNegative = false;
            this.ctlMaxIterations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlMaxIterations.Default = 0D;
            this.ctlMaxIterations.ErrorColor = System.Drawing.Color.Red;
            this.ctlMaxIterations.Location = new System.Drawing.Point(8, 84);
            this.ctlMaxIterations.Max = 0D;
            this.ctlMaxIterations.Min = 0D;
            this.ctlMaxIterations.Name = "ctlMaxIterations";
            this.ctlMaxIterations.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Right;
            this.ctlMaxIterations.NumberFieldWidth = 75;
            this.ctlMaxIterations.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlMaxIterations.Size = new System.Drawing.Size(333, 20);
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
            this.ctlConvergenceLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlConvergenceLimit.Default = 0D;
            this.ctlConvergenceLimit.ErrorColor = System.Drawing.Color.Red;
            this.ctlConvergenceLimit.Location = new System.Drawing.Point(8, 110);
            this.ctlConvergenceLimit.Max = 0D;
            this.ctlConvergenceLimit.Min = 0D;
            this.ctlConvergenceLimit.Name = "ctlConvergenceLimit";
            this.ctlConvergenceLimit.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Right;
            this.ctlConvergenceLimit.NumberFieldWidth = 75;
            this.ctlConvergenceLimit.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlConvergenceLimit.Size = new System.Drawing.Size(333, 20);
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
            this.ctlMinGroups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlMinGroups.Default = 0D;
            this.ctlMinGroups.ErrorColor = System.Drawing.Color.Red;
            this.ctlMinGroups.Location = new System.Drawing.Point(8, 6);
            this.ctlMinGroups.Max = 0D;
            this.ctlMinGroups.Min = 0D;
            this.ctlMinGroups.Name = "ctlMinGroups";
            this.ctlMinGroups.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Right;
            this.ctlMinGroups.NumberFieldWidth = 75;
            this.ctlMinGroups.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlMinGroups.Size = new System.Drawing.Size(333, 20);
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
            this.ctlNumReplications.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlNumReplications.Default = 0D;
            this.ctlNumReplications.ErrorColor = System.Drawing.Color.Red;
            this.ctlNumReplications.Location = new System.Drawing.Point(8, 58);
            this.ctlNumReplications.Max = 0D;
            this.ctlNumReplications.Min = 0D;
            this.ctlNumReplications.Name = "ctlNumReplications";
            this.ctlNumReplications.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Right;
            this.ctlNumReplications.NumberFieldWidth = 75;
            this.ctlNumReplications.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlNumReplications.Size = new System.Drawing.Size(333, 20);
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
            this.ctlMaxGroups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlMaxGroups.Default = 0D;
            this.ctlMaxGroups.ErrorColor = System.Drawing.Color.Red;
            this.ctlMaxGroups.Location = new System.Drawing.Point(8, 32);
            this.ctlMaxGroups.Max = 0D;
            this.ctlMaxGroups.Min = 0D;
            this.ctlMaxGroups.Name = "ctlMaxGroups";
            this.ctlMaxGroups.NumberFieldAlign = BRASATEC.Forms.Controls.NumberSetting.NumberFieldAlignment.Right;
            this.ctlMaxGroups.NumberFieldWidth = 75;
            this.ctlMaxGroups.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlMaxGroups.Size = new System.Drawing.Size(333, 20);
            this.ctlMaxGroups.TabIndex = 1;
            this.ctlMaxGroups.Text = "Maximum number of groups";
            this.ctlMaxGroups.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlMaxGroups.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlMaxGroups.Value = 0D;
            // 
            // groupAdvanced
            // 
            this.groupAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupAdvanced.BackColor = System.Drawing.SystemColors.Control;
            this.groupAdvanced.Controls.Add(this.panel1);
            this.groupAdvanced.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupAdvanced.Location = new System.Drawing.Point(0, 168);
            this.groupAdvanced.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupAdvanced.Name = "groupAdvanced";
            this.groupAdvanced.Size = new System.Drawing.Size(500, 112);
            this.groupAdvanced.StartColor = System.Drawing.SystemColors.Control;
            this.groupAdvanced.TabIndex = 7;
            this.groupAdvanced.TabStop = false;
            this.groupAdvanced.Text = "Advanced Settings";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.panel1.Controls.Add(this.cboTasksToInclude);
            this.panel1.Controls.Add(this.lblTasksToInclude);
            this.panel1.Controls.Add(this.chkReportStandardErrors);
            this.panel1.Location = new System.Drawing.Point(0, 20);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(3);
            this.panel1.Size = new System.Drawing.Size(500, 125);
            this.panel1.TabIndex = 0;
            // 
            // cboTasksToInclude
            // 
            this.cboTasksToInclude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTasksToInclude.FormattingEnabled = true;
            this.cboTasksToInclude.Items.AddRange(new object[] {
            "Best and Worst (recommended)",
            "Best Only",
            "Worst Only"});
            this.cboTasksToInclude.Location = new System.Drawing.Point(266, 16);
            this.cboTasksToInclude.Name = "cboTasksToInclude";
            this.cboTasksToInclude.Size = new System.Drawing.Size(217, 21);
            this.cboTasksToInclude.TabIndex = 5;
            this.cboTasksToInclude.SelectedIndexChanged += new System.EventHandler(this.cboTasksToInclude_SelectedIndexChanged);
            // 
            // lblTasksToInclude
            // 
            this.lblTasksToInclude.Location = new System.Drawing.Point(18, 16);
            this.lblTasksToInclude.Name = "lblTasksToInclude";
            this.lblTasksToInclude.Size = new System.Drawing.Size(242, 21);
            this.lblTasksToInclude.TabIndex = 15;
            this.lblTasksToInclude.Text = "Tasks to include for best/worst data";
            this.lblTasksToInclude.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkReportStandardErrors
            // 
            this.chkReportStandardErrors.AutoSize = true;
            this.chkReportStandardErrors.Location = new System.Drawing.Point(266, 43);
            this.chkReportStandardErrors.Name = "chkReportStandardErrors";
            this.chkReportStandardErrors.Size = new System.Drawing.Size(131, 17);
            this.chkReportStandardErrors.TabIndex = 6;
            this.chkReportStandardErrors.Text = "Report standard errors";
            this.chkReportStandardErrors.UseVisualStyleBackColor = true;
            this.chkReportStandardErrors.Click += new System.EventHandler(this.chkReportStandardErrors_Click);
            // 
            // MaxDiffLatentClassSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupAdvanced);
            this.Controls.Add(this.groupSolutions);
            this.Name = "MaxDiffLatentClassSettings";
            this.Size = new System.Drawing.Size(500, 344);
            this.groupSolutions.ResumeLayout(false);
            this.panelIterations.ResumeLayout(false);
            this.groupAdvanced.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private BRASATEC.Forms.Controls.GroupPanel groupSolutions;
        private System.Windows.Forms.Panel panelIterations;
        private BRASATEC.Forms.Controls.NumberSetting ctlMaxIterations;
        private BRASATEC.Forms.Controls.NumberSetting ctlConvergenceLimit;
        private BRASATEC.Forms.Controls.NumberSetting ctlMinGroups;
        private BRASATEC.Forms.Controls.NumberSetting ctlNumReplications;
        private BRASATEC.Forms.Controls.NumberSetting ctlMaxGroups;
        private BRASATEC.Forms.Controls.GroupPanel groupAdvanced;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox chkReportStandardErrors;
        private System.Windows.Forms.ComboBox cboTasksToInclude;
        private System.Windows.Forms.Label lblTasksToInclude;
    }
}
