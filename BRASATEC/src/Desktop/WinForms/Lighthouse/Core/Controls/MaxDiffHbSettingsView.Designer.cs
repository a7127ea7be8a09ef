namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class MaxDiffHbSettingsView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupGeneralSettings;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupAdvancedSettings;
        private System.Windows.Forms.Label lblNumIters;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox numIters;
        private System.Windows.Forms.Label lblRandomStartingSeed;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox numRandSeed;
        private System.Windows.Forms.Label lblPriorVar;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox numPriorVar;
        private System.Windows.Forms.Label lblPriorDoF;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox numPriorDoF;
        private System.Windows.Forms.Label lblNumDraws;
        private BRASATEC.Desktop.WinForms.Core.NumericTextBox numDraws;
        private System.Windows.Forms.ComboBox cboResponsesToInclude;
        private System.Windows.Forms.Label lblResponsesToInclude;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupGeneralSettings = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.lblNumIters = new System.Windows.Forms.Label();
            this.numIters = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.numDraws = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblNumDraws = new System.Windows.Forms.Label();
            this.groupAdvancedSettings = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.cboResponsesToInclude = new System.Windows.Forms.ComboBox();
            this.lblResponsesToInclude = new System.Windows.Forms.Label();
            this.lblRandomStartingSeed = new System.Windows.Forms.Label();
            this.numRandSeed = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblPriorVar = new System.Windows.Forms.Label();
            this.numPriorVar = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.lblPriorDoF = new System.Windows.Forms.Label();
            this.numPriorDoF = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this.groupGeneralSettings.SuspendLayout();
            this.groupAdvancedSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupGeneralSettings
            // 
            this.groupGeneralSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupGeneralSettings.BackColor = System.Drawing.SystemColors.Control;
            this.groupGeneralSettings.Controls.Add(this.lblNumIters);
            this.groupGeneralSettings.Controls.Add(this.numIters);
            this.groupGeneralSettings.Controls.Add(this.numDraws);
            this.groupGeneralSettings.Controls.Add(this.lblNumDraws);
            this.groupGeneralSettings.Location = new System.Drawing.Point(3, 3);
            this.groupGeneralSettings.Name = "groupGeneralSettings";
            this.groupGeneralSettings.Size = new System.Drawing.Size(520, 109);
            this.groupGeneralSettings.TabIndex = 13;
            this.groupGeneralSettings.TabStop = false;
            this.groupGeneralSettings.Text = "General Settings";
            this.groupGeneralSettings.SizeChanged += new System.EventHandler(this.groupGeneralSettings_SizeChanged);
            // 
            // lblNumIters
            // 
            this.lblNumIters.Location = new System.Drawing.Point(52, 26);
            this.lblNumIters.Name = "lblNumIters";
            this.lblNumIters.Size = new System.Drawing.Size(273, 23);
            this.lblNumIters.TabIndex = 1;
            this.lblNumIters.Text = "Number of iterations before using results";
            this.lblNumIters.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numIters
            // 
            this.numIters.Location = new System.Drawing.Point(331, 23);
            this.numIters.Name = "numIters";
            this.numIters.Size = new System.Drawing.Size(100, 20);
            this.numIters.TabIndex = 0;
            this.numIters.Text = "20000";
            this.numIters.ValueChanged += new System.EventHandler(this.numIters_Change);
            // 
            // numDraws
            // 
            this.numDraws.Location = new System.Drawing.Point(331, 49);
            this.numDraws.Name = "numDraws";
            this.numDraws.Size = new System.Drawing.Size(100, 20);
            this.numDraws.TabIndex = 2;
            this.numDraws.Text = "10000";
            this.numDraws.ValueChanged += new System.EventHandler(this.numDraws_Change);
            // 
            // lblNumDraws
            // 
            this.lblNumDraws.Location = new System.Drawing.Point(3, 52);
            this.lblNumDraws.Name = "lblNumDraws";
            this.lblNumDraws.Size = new System.Drawing.Size(322, 40);
            this.lblNumDraws.TabIndex = 3;
            this.lblNumDraws.Text = "Number of draws to be used for each respondent";
            this.lblNumDraws.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupAdvancedSettings
            // 
            this.groupAdvancedSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupAdvancedSettings.BackColor = System.Drawing.SystemColors.Control;
            this.groupAdvancedSettings.Controls.Add(this.cboResponsesToInclude);
            this.groupAdvancedSettings.Controls.Add(this.lblResponsesToInclude);
            this.groupAdvancedSettings.Controls.Add(this.lblRandomStartingSeed);
            this.groupAdvancedSettings.Controls.Add(this.numRandSeed);
            this.groupAdvancedSettings.Controls.Add(this.lblPriorVar);
            this.groupAdvancedSettings.Controls.Add(this.numPriorVar);
            this.groupAdvancedSettings.Controls.Add(this.lblPriorDoF);
            this.groupAdvancedSettings.Controls.Add(this.numPriorDoF);
            this.groupAdvancedSettings.Location = new System.Drawing.Point(3, 111);
            this.groupAdvancedSettings.Name = "groupAdvancedSettings";
            this.groupAdvancedSettings.Size = new System.Drawing.Size(523, 144);
            this.groupAdvancedSettings.TabIndex = 18;
            this.groupAdvancedSettings.TabStop = false;
            this.groupAdvancedSettings.Text = "Advanced Settings";
            // 
            // cboResponsesToInclude
            // 
            this.cboResponsesToInclude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboResponsesToInclude.FormattingEnabled = true;
            this.cboResponsesToInclude.Items.AddRange(new object[] {
            "Best and Worst (recommended)",
            "Best Only",
            "Worst Only"});
            this.cboResponsesToInclude.Location = new System.Drawing.Point(330, 101);
            this.cboResponsesToInclude.Name = "cboResponsesToInclude";
            this.cboResponsesToInclude.Size = new System.Drawing.Size(175, 21);
            this.cboResponsesToInclude.TabIndex = 14;
            // 
            // lblResponsesToInclude
            // 
            this.lblResponsesToInclude.Location = new System.Drawing.Point(122, 101);
            this.lblResponsesToInclude.Name = "lblResponsesToInclude";
            this.lblResponsesToInclude.Size = new System.Drawing.Size(202, 21);
            this.lblResponsesToInclude.TabIndex = 13;
            this.lblResponsesToInclude.Text = "Responses to include";
            this.lblResponsesToInclude.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRandomStartingSeed
            // 
            this.lblRandomStartingSeed.Location = new System.Drawing.Point(119, 78);
            this.lblRandomStartingSeed.Name = "lblRandomStartingSeed";
            this.lblRandomStartingSeed.Size = new System.Drawing.Size(205, 23);
            this.lblRandomStartingSeed.TabIndex = 9;
            this.lblRandomStartingSeed.Text = "Random starting seed";
            this.lblRandomStartingSeed.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numRandSeed
            // 
            this.numRandSeed.Location = new System.Drawing.Point(330, 75);
            this.numRandSeed.Name = "numRandSeed";
            this.numRandSeed.Size = new System.Drawing.Size(100, 20);
            this.numRandSeed.TabIndex = 8;
            this.numRandSeed.Text = "1";
            this.numRandSeed.ValueChanged += new System.EventHandler(this.numRandSeed_Change);
            // 
            // lblPriorVar
            // 
            this.lblPriorVar.Location = new System.Drawing.Point(119, 52);
            this.lblPriorVar.Name = "lblPriorVar";
            this.lblPriorVar.Size = new System.Drawing.Size(205, 23);
            this.lblPriorVar.TabIndex = 7;
            this.lblPriorVar.Text = "Prior variance";
            this.lblPriorVar.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numPriorVar
            // 
            this.numPriorVar.AllowDecimal = true;
            this.numPriorVar.Location = new System.Drawing.Point(330, 49);
            this.numPriorVar.Name = "numPriorVar";
            this.numPriorVar.Size = new System.Drawing.Size(100, 20);
            this.numPriorVar.TabIndex = 6;
            this.numPriorVar.Text = "1";
            this.numPriorVar.ValueChanged += new System.EventHandler(this.numPriorVar_Change);
            // 
            // lblPriorDoF
            // 
            this.lblPriorDoF.Location = new System.Drawing.Point(119, 26);
            this.lblPriorDoF.Name = "lblPriorDoF";
            this.lblPriorDoF.Size = new System.Drawing.Size(205, 23);
            this.lblPriorDoF.TabIndex = 5;
            this.lblPriorDoF.Text = "Prior degrees of freedom";
            this.lblPriorDoF.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numPriorDoF
            // 
            this.numPriorDoF.Location = new System.Drawing.Point(330, 23);
            this.numPriorDoF.Name = "numPriorDoF";
            this.numPriorDoF.Size = new System.Drawing.Size(100, 20);
            this.numPriorDoF.TabIndex = 4;
            this.numPriorDoF.Text = "5";
            this.numPriorDoF.ValueChanged += new System.EventHandler(this.numPriorDoF_Change);
            // 
            // MaxDiffSettings
            // 
            this.Controls.Add(this.groupAdvancedSettings);
            this.Controls.Add(this.groupGeneralSettings);
            this.Name = "MaxDiffSettings";
            this.Size = new System.Drawing.Size(526, 275);
            this.Load += new System.EventHandler(this.MaxDiffSettings_Load);
            this.groupGeneralSettings.ResumeLayout(false);
            this.groupGeneralSettings.PerformLayout();
            this.groupAdvancedSettings.ResumeLayout(false);
            this.groupAdvancedSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
