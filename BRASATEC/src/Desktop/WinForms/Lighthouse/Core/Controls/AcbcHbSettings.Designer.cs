namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class AcbcHbSettings
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox fraOttersMethod;

        private System.Windows.Forms.CheckBox chkOttersMethod;

        private System.Windows.Forms.GroupBox fraIterations;

        private System.Windows.Forms.CheckBox chkSaveRandomDraws;

        private System.Windows.Forms.GroupBox fraGraph;

        private System.Windows.Forms.RadioButton optGraphPopExpMovingAvg;

        private System.Windows.Forms.RadioButton optGraphPopAvg;

        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting ctlSkipGraph;

        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting ctlBurnInIterations;

        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting ctlSavedDraws;

        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting ctlSkipDraws;

        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting ctlRandomSeed;

        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting ctlSkipLog;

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
            this.fraOttersMethod = new System.Windows.Forms.GroupBox();
            this.chkOttersMethod = new System.Windows.Forms.CheckBox();
            this.fraIterations = new System.Windows.Forms.GroupBox();
            this.ctlSkipLog = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.ctlRandomSeed = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.ctlSkipDraws = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.ctlSavedDraws = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.ctlBurnInIterations = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.ctlSkipGraph = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.chkSaveRandomDraws = new System.Windows.Forms.CheckBox();
            this.fraGraph = new System.Windows.Forms.GroupBox();
            this.optGraphPopExpMovingAvg = new System.Windows.Forms.RadioButton();
            this.optGraphPopAvg = new System.Windows.Forms.RadioButton();
            this.fraOttersMethod.SuspendLayout();
            this.fraIterations.SuspendLayout();
            this.fraGraph.SuspendLayout();
            this.SuspendLayout();
            // 
            // fraOttersMethod
            // 
            this.fraOttersMethod.Controls.Add(this.chkOttersMethod);
            this.fraOttersMethod.Location = new System.Drawing.Point(0, 257);
            this.fraOttersMethod.Name = "fraOttersMethod";
            this.fraOttersMethod.Size = new System.Drawing.Size(425, 49);
            this.fraOttersMethod.TabIndex = 1;
            this.fraOttersMethod.TabStop = false;
            this.fraOttersMethod.Text = "Otter\'s Method";
            // 
            // chkOttersMethod
            // 
            this.chkOttersMethod.BackColor = System.Drawing.SystemColors.Control;
            this.chkOttersMethod.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkOttersMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkOttersMethod.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkOttersMethod.Location = new System.Drawing.Point(7, 16);
            this.chkOttersMethod.Name = "chkOttersMethod";
            this.chkOttersMethod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkOttersMethod.Size = new System.Drawing.Size(310, 25);
            this.chkOttersMethod.TabIndex = 1;
            this.chkOttersMethod.Text = "Estimate Task-Specific Scale Factors";
            this.chkOttersMethod.UseVisualStyleBackColor = false;
            this.chkOttersMethod.CheckedChanged += new System.EventHandler(this.chkOttersMethod_CheckedChanged);
            // 
            // fraIterations
            // 
            this.fraIterations.Controls.Add(this.ctlSkipLog);
            this.fraIterations.Controls.Add(this.ctlRandomSeed);
            this.fraIterations.Controls.Add(this.ctlSkipDraws);
            this.fraIterations.Controls.Add(this.ctlSavedDraws);
            this.fraIterations.Controls.Add(this.ctlBurnInIterations);
            this.fraIterations.Controls.Add(this.ctlSkipGraph);
            this.fraIterations.Controls.Add(this.chkSaveRandomDraws);
            this.fraIterations.Location = new System.Drawing.Point(0, 0);
            this.fraIterations.Name = "fraIterations";
            this.fraIterations.Size = new System.Drawing.Size(425, 251);
            this.fraIterations.TabIndex = 0;
            this.fraIterations.TabStop = false;
            this.fraIterations.Text = "Iterations";
            // 
            // ctlSkipLog
            // 
            this.ctlSkipLog.AllowDecimal = false;
            this.ctlSkipLog.AllowNegative = false;
            this.ctlSkipLog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlSkipLog.Default = ((double)(0));
            this.ctlSkipLog.ErrorColor = System.Drawing.Color.Red;
            this.ctlSkipLog.Location = new System.Drawing.Point(6, 171);
            this.ctlSkipLog.Max = ((double)(0));
            this.ctlSkipLog.Min = ((double)(0));
            this.ctlSkipLog.Name = "ctlSkipLog";
            this.ctlSkipLog.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Left;
            this.ctlSkipLog.NumberFieldWidth = 75;
            this.ctlSkipLog.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlSkipLog.Size = new System.Drawing.Size(372, 20);
            this.ctlSkipLog.TabIndex = 6;
            this.ctlSkipLog.Text = "Skip factor for printing in log file";
            this.ctlSkipLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlSkipLog.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlSkipLog.Value = ((double)(0));
            // 
            // ctlRandomSeed
            // 
            this.ctlRandomSeed.AllowDecimal = false;
            this.ctlRandomSeed.AllowNegative = false;
            this.ctlRandomSeed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlRandomSeed.Default = ((double)(0));
            this.ctlRandomSeed.ErrorColor = System.Drawing.Color.Red;
            this.ctlRandomSeed.Location = new System.Drawing.Point(6, 201);
            this.ctlRandomSeed.Max = ((double)(0));
            this.ctlRandomSeed.Min = ((double)(0));
            this.ctlRandomSeed.Name = "ctlRandomSeed";
            this.ctlRandomSeed.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Left;
            this.ctlRandomSeed.NumberFieldWidth = 75;
            this.ctlRandomSeed.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlRandomSeed.Size = new System.Drawing.Size(372, 20);
            this.ctlRandomSeed.TabIndex = 7;
            this.ctlRandomSeed.Text = "Starting seed (0 = use random)";
            this.ctlRandomSeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlRandomSeed.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlRandomSeed.Value = ((double)(0));
            // 
            // ctlSkipDraws
            // 
            this.ctlSkipDraws.AllowDecimal = false;
            this.ctlSkipDraws.AllowNegative = false;
            this.ctlSkipDraws.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlSkipDraws.Default = ((double)(0));
            this.ctlSkipDraws.ErrorColor = System.Drawing.Color.Red;
            this.ctlSkipDraws.Location = new System.Drawing.Point(6, 111);
            this.ctlSkipDraws.Max = ((double)(0));
            this.ctlSkipDraws.Min = ((double)(0));
            this.ctlSkipDraws.Name = "ctlSkipDraws";
            this.ctlSkipDraws.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Left;
            this.ctlSkipDraws.NumberFieldWidth = 75;
            this.ctlSkipDraws.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlSkipDraws.Size = new System.Drawing.Size(372, 20);
            this.ctlSkipDraws.TabIndex = 4;
            this.ctlSkipDraws.Text = "Skip factor for saving random draws";
            this.ctlSkipDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlSkipDraws.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlSkipDraws.Value = ((double)(0));
            // 
            // ctlSavedDraws
            // 
            this.ctlSavedDraws.AllowDecimal = false;
            this.ctlSavedDraws.AllowNegative = false;
            this.ctlSavedDraws.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlSavedDraws.Default = ((double)(0));
            this.ctlSavedDraws.ErrorColor = System.Drawing.Color.Red;
            this.ctlSavedDraws.Location = new System.Drawing.Point(6, 45);
            this.ctlSavedDraws.Max = ((double)(0));
            this.ctlSavedDraws.Min = ((double)(0));
            this.ctlSavedDraws.Name = "ctlSavedDraws";
            this.ctlSavedDraws.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Left;
            this.ctlSavedDraws.NumberFieldWidth = 75;
            this.ctlSavedDraws.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlSavedDraws.Size = new System.Drawing.Size(372, 20);
            this.ctlSavedDraws.TabIndex = 1;
            this.ctlSavedDraws.Text = "Number of draws to be used for each respondent";
            this.ctlSavedDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlSavedDraws.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlSavedDraws.Value = ((double)(0));
            // 
            // ctlBurnInIterations
            // 
            this.ctlBurnInIterations.AllowDecimal = false;
            this.ctlBurnInIterations.AllowNegative = false;
            this.ctlBurnInIterations.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlBurnInIterations.Default = ((double)(0));
            this.ctlBurnInIterations.ErrorColor = System.Drawing.Color.Red;
            this.ctlBurnInIterations.Location = new System.Drawing.Point(6, 19);
            this.ctlBurnInIterations.Max = ((double)(0));
            this.ctlBurnInIterations.Min = ((double)(0));
            this.ctlBurnInIterations.Name = "ctlBurnInIterations";
            this.ctlBurnInIterations.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Left;
            this.ctlBurnInIterations.NumberFieldWidth = 75;
            this.ctlBurnInIterations.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlBurnInIterations.Size = new System.Drawing.Size(372, 20);
            this.ctlBurnInIterations.TabIndex = 0;
            this.ctlBurnInIterations.Text = "Number of iterations before using results";
            this.ctlBurnInIterations.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlBurnInIterations.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlBurnInIterations.Value = ((double)(0));
            // 
            // ctlSkipGraph
            // 
            this.ctlSkipGraph.AllowDecimal = false;
            this.ctlSkipGraph.AllowNegative = false;
            this.ctlSkipGraph.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlSkipGraph.Default = ((double)(0));
            this.ctlSkipGraph.ErrorColor = System.Drawing.Color.Red;
            this.ctlSkipGraph.Location = new System.Drawing.Point(6, 143);
            this.ctlSkipGraph.Max = ((double)(0));
            this.ctlSkipGraph.Min = ((double)(0));
            this.ctlSkipGraph.Name = "ctlSkipGraph";
            this.ctlSkipGraph.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Left;
            this.ctlSkipGraph.NumberFieldWidth = 75;
            this.ctlSkipGraph.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlSkipGraph.Size = new System.Drawing.Size(372, 20);
            this.ctlSkipGraph.TabIndex = 5;
            this.ctlSkipGraph.Text = "Skip factor for displaying in graph";
            this.ctlSkipGraph.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlSkipGraph.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlSkipGraph.Value = ((double)(0));
            // 
            // chkSaveRandomDraws
            // 
            this.chkSaveRandomDraws.BackColor = System.Drawing.SystemColors.Control;
            this.chkSaveRandomDraws.Cursor = System.Windows.Forms.Cursors.Default;
            this.chkSaveRandomDraws.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSaveRandomDraws.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkSaveRandomDraws.Location = new System.Drawing.Point(7, 80);
            this.chkSaveRandomDraws.Name = "chkSaveRandomDraws";
            this.chkSaveRandomDraws.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkSaveRandomDraws.Size = new System.Drawing.Size(310, 25);
            this.chkSaveRandomDraws.TabIndex = 3;
            this.chkSaveRandomDraws.Text = "Save Random Draws";
            this.chkSaveRandomDraws.UseVisualStyleBackColor = false;
            this.chkSaveRandomDraws.CheckedChanged += new System.EventHandler(this.chkSaveRandomDraws_CheckStateChanged);
            // 
            // fraGraph
            // 
            this.fraGraph.Controls.Add(this.optGraphPopExpMovingAvg);
            this.fraGraph.Controls.Add(this.optGraphPopAvg);
            this.fraGraph.Location = new System.Drawing.Point(0, 312);
            this.fraGraph.Name = "fraGraph";
            this.fraGraph.Size = new System.Drawing.Size(425, 81);
            this.fraGraph.TabIndex = 2;
            this.fraGraph.TabStop = false;
            this.fraGraph.Text = "Graph";
            // 
            // optGraphPopExpMovingAvg
            // 
            this.optGraphPopExpMovingAvg.BackColor = System.Drawing.SystemColors.Control;
            this.optGraphPopExpMovingAvg.Cursor = System.Windows.Forms.Cursors.Default;
            this.optGraphPopExpMovingAvg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optGraphPopExpMovingAvg.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optGraphPopExpMovingAvg.Location = new System.Drawing.Point(16, 48);
            this.optGraphPopExpMovingAvg.Name = "optGraphPopExpMovingAvg";
            this.optGraphPopExpMovingAvg.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optGraphPopExpMovingAvg.Size = new System.Drawing.Size(389, 17);
            this.optGraphPopExpMovingAvg.TabIndex = 1;
            this.optGraphPopExpMovingAvg.TabStop = true;
            this.optGraphPopExpMovingAvg.Text = "Graph Population Exponential Moving Averages";
            this.optGraphPopExpMovingAvg.UseVisualStyleBackColor = false;
            this.optGraphPopExpMovingAvg.CheckedChanged += new System.EventHandler(this.optGraphPopExpMovingAvg_CheckedChanged);
            // 
            // optGraphPopAvg
            // 
            this.optGraphPopAvg.BackColor = System.Drawing.SystemColors.Control;
            this.optGraphPopAvg.Cursor = System.Windows.Forms.Cursors.Default;
            this.optGraphPopAvg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.optGraphPopAvg.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optGraphPopAvg.Location = new System.Drawing.Point(16, 24);
            this.optGraphPopAvg.Name = "optGraphPopAvg";
            this.optGraphPopAvg.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.optGraphPopAvg.Size = new System.Drawing.Size(389, 17);
            this.optGraphPopAvg.TabIndex = 0;
            this.optGraphPopAvg.TabStop = true;
            this.optGraphPopAvg.Text = "Graph Population Averages";
            this.optGraphPopAvg.UseVisualStyleBackColor = false;
            this.optGraphPopAvg.CheckedChanged += new System.EventHandler(this.optGraphPopAvg_CheckedChanged);
            // 
            // AcbcHbSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.fraGraph);
            this.Controls.Add(this.fraOttersMethod);
            this.Controls.Add(this.fraIterations);
            this.Name = "AcbcHbSettings";
            this.Size = new System.Drawing.Size(429, 425);
            this.fraOttersMethod.ResumeLayout(false);
            this.fraIterations.ResumeLayout(false);
            this.fraGraph.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
