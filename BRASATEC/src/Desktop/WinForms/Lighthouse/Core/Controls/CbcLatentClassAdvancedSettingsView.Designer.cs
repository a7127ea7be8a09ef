namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls {
    
    public partial class CbcLatentClassAdvancedSettingsView {
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.groupData = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.panelBuild = new System.Windows.Forms.Panel();
            this.lblBestWorst = new System.Windows.Forms.Label();
            this.cboBestWorst = new System.Windows.Forms.ComboBox();
            this.ctlTaskWeight = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.chkEstimateNone = new System.Windows.Forms.CheckBox();
            this.groupOther = new BRASATEC.Desktop.WinForms.Core.GroupPanel();
            this.panelOther = new System.Windows.Forms.Panel();
            this.chkTabulateSolutions = new System.Windows.Forms.CheckBox();
            this.chkDisplayRescaledUtils = new System.Windows.Forms.CheckBox();
            this.ctlRandomSeed = new BRASATEC.Desktop.WinForms.Data.Core.NumberSetting();
            this.groupData.SuspendLayout();
            this.panelBuild.SuspendLayout();
            this.groupOther.SuspendLayout();
            this.panelOther.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupData
            // 
            this.groupData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.groupData.BackColor = System.Drawing.SystemColors.Control;
            this.groupData.Controls.Add(this.panelBuild);
            this.groupData.Location = new System.Drawing.Point(0, 0);
            this.groupData.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupData.Name = "groupData";
            this.groupData.Size = new System.Drawing.Size(500, 125);
            this.groupData.TabIndex = 0;
            this.groupData.TabStop = false;
            this.groupData.Text = "Data Coding";
            this.groupData.SizeChanged += new System.EventHandler(this.groupData_SizeChanged);
            // 
            // panelBuild
            // 
            this.panelBuild.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelBuild.Controls.Add(this.lblBestWorst);
            this.panelBuild.Controls.Add(this.cboBestWorst);
            this.panelBuild.Controls.Add(this.ctlTaskWeight);
            this.panelBuild.Controls.Add(this.chkEstimateNone);
            this.panelBuild.Location = new System.Drawing.Point(0, 20);
            this.panelBuild.Margin = new System.Windows.Forms.Padding(0);
            this.panelBuild.Name = "panelBuild";
            this.panelBuild.Padding = new System.Windows.Forms.Padding(3);
            this.panelBuild.Size = new System.Drawing.Size(500, 105);
            this.panelBuild.TabIndex = 0;
            // 
            // lblBestWorst
            // 
            this.lblBestWorst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblBestWorst.Location = new System.Drawing.Point(6, 59);
            this.lblBestWorst.Name = "lblBestWorst";
            this.lblBestWorst.Size = new System.Drawing.Size(299, 23);
            this.lblBestWorst.TabIndex = 2;
            this.lblBestWorst.Text = "Tasks to include for best/worst data";
            this.lblBestWorst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboBestWorst
            // 
            this.cboBestWorst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboBestWorst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBestWorst.FormattingEnabled = true;
            this.cboBestWorst.Items.AddRange(new object[] {
            "Best & worst tasks",
            "Best tasks only",
            "Worst tasks only"});
            this.cboBestWorst.Location = new System.Drawing.Point(311, 61);
            this.cboBestWorst.Name = "cboBestWorst";
            this.cboBestWorst.Size = new System.Drawing.Size(165, 21);
            this.cboBestWorst.TabIndex = 3;
            this.cboBestWorst.SelectedIndexChanged += new System.EventHandler(this.cboBestWorst_SelectedIndexChanged);
            // 
            // ctlTaskWeight
            // 
            this.ctlTaskWeight.AllowDecimal = true;
            this.ctlTaskWeight.AllowNegative = false;
            this.ctlTaskWeight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlTaskWeight.Default = 0;
            this.ctlTaskWeight.ErrorColor = System.Drawing.Color.Red;
            this.ctlTaskWeight.Location = new System.Drawing.Point(6, 6);
            this.ctlTaskWeight.Max = 0;
            this.ctlTaskWeight.Min = 0;
            this.ctlTaskWeight.Name = "ctlTaskWeight";
            this.ctlTaskWeight.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.ctlTaskWeight.NumberFieldWidth = 75;
            this.ctlTaskWeight.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlTaskWeight.Size = new System.Drawing.Size(379, 20);
            this.ctlTaskWeight.TabIndex = 0;
            this.ctlTaskWeight.Text = "Total task weight for constant sum data";
            this.ctlTaskWeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlTaskWeight.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlTaskWeight.Value = 0;
            // 
            // chkEstimateNone
            // 
            this.chkEstimateNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkEstimateNone.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEstimateNone.Location = new System.Drawing.Point(6, 35);
            this.chkEstimateNone.Name = "chkEstimateNone";
            this.chkEstimateNone.Size = new System.Drawing.Size(319, 20);
            this.chkEstimateNone.TabIndex = 1;
            this.chkEstimateNone.Text = "Include \'none\' parameter if available";
            this.chkEstimateNone.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkEstimateNone.CheckedChanged += new System.EventHandler(this.chkEstimateNone_CheckedChanged);
            // 
            // groupOther
            // 
            this.groupOther.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.groupOther.BackColor = System.Drawing.SystemColors.Control;
            this.groupOther.Controls.Add(this.panelOther);
            this.groupOther.Location = new System.Drawing.Point(0, 130);
            this.groupOther.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.groupOther.Name = "groupOther";
            this.groupOther.Size = new System.Drawing.Size(500, 140);
            this.groupOther.TabIndex = 1;
            this.groupOther.TabStop = false;
            this.groupOther.Text = "Miscellaneous";
            this.groupOther.SizeChanged += new System.EventHandler(this.groupOther_SizeChanged);
            // 
            // panelOther
            // 
            this.panelOther.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelOther.Controls.Add(this.chkTabulateSolutions);
            this.panelOther.Controls.Add(this.chkDisplayRescaledUtils);
            this.panelOther.Controls.Add(this.ctlRandomSeed);
            this.panelOther.Location = new System.Drawing.Point(0, 20);
            this.panelOther.Margin = new System.Windows.Forms.Padding(0);
            this.panelOther.Name = "panelOther";
            this.panelOther.Padding = new System.Windows.Forms.Padding(3);
            this.panelOther.Size = new System.Drawing.Size(500, 120);
            this.panelOther.TabIndex = 0;
            // 
            // chkTabulateSolutions
            // 
            this.chkTabulateSolutions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkTabulateSolutions.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTabulateSolutions.Location = new System.Drawing.Point(6, 32);
            this.chkTabulateSolutions.Name = "chkTabulateSolutions";
            this.chkTabulateSolutions.Size = new System.Drawing.Size(319, 20);
            this.chkTabulateSolutions.TabIndex = 2;
            this.chkTabulateSolutions.Text = "Tabulate all pairs of solutions";
            this.chkTabulateSolutions.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkTabulateSolutions.CheckedChanged += new System.EventHandler(this.chkTabulateSolutions_CheckedChanged);
            // 
            // chkDisplayRescaledUtils
            // 
            this.chkDisplayRescaledUtils.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkDisplayRescaledUtils.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkDisplayRescaledUtils.Location = new System.Drawing.Point(6, 6);
            this.chkDisplayRescaledUtils.Name = "chkDisplayRescaledUtils";
            this.chkDisplayRescaledUtils.Size = new System.Drawing.Size(319, 20);
            this.chkDisplayRescaledUtils.TabIndex = 1;
            this.chkDisplayRescaledUtils.Text = "Display rescaled utilities and attribute importances";
            this.chkDisplayRescaledUtils.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkDisplayRescaledUtils.CheckedChanged += new System.EventHandler(this.chkDisplayRescaledUtils_CheckedChanged);
            // 
            // ctlRandomSeed
            // 
            this.ctlRandomSeed.AllowDecimal = false;
            this.ctlRandomSeed.AllowNegative = false;
            this.ctlRandomSeed.Default = 0;
            this.ctlRandomSeed.ErrorColor = System.Drawing.Color.Red;
            this.ctlRandomSeed.Location = new System.Drawing.Point(6, 58);
            this.ctlRandomSeed.Max = 0;
            this.ctlRandomSeed.Min = 0;
            this.ctlRandomSeed.Name = "ctlRandomSeed";
            this.ctlRandomSeed.NumberFieldAlign = BRASATEC.Desktop.WinForms.Data.Core.NumberSetting.NumberFieldAlignment.Right;
            this.ctlRandomSeed.NumberFieldWidth = 75;
            this.ctlRandomSeed.OutOfRangeText = "This value must be between {0} and {1}.";
            this.ctlRandomSeed.Size = new System.Drawing.Size(379, 20);
            this.ctlRandomSeed.TabIndex = 3;
            this.ctlRandomSeed.Text = "Starting seed (0 = use random)";
            this.ctlRandomSeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ctlRandomSeed.TextColor = System.Drawing.SystemColors.ControlText;
            this.ctlRandomSeed.Value = 0;
            this.ctlRandomSeed.ValueChanged += new System.EventHandler(this.ctlRandomSeed_ValueChanged);
            // 
            // LatentClassAdvancedSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupData);
            this.Controls.Add(this.groupOther);
            this.Name = "LatentClassAdvancedSettings";
            this.Size = new System.Drawing.Size(500, 270);
            this.groupData.ResumeLayout(false);
            this.panelBuild.ResumeLayout(false);
            this.groupOther.ResumeLayout(false);
            this.panelOther.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupData;
        private System.Windows.Forms.Panel panelBuild;
        private System.Windows.Forms.Label lblBestWorst;
        private System.Windows.Forms.ComboBox cboBestWorst;
        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting ctlTaskWeight;
        private System.Windows.Forms.CheckBox chkEstimateNone;
        private BRASATEC.Desktop.WinForms.Core.GroupPanel groupOther;
        private System.Windows.Forms.Panel panelOther;
        private System.Windows.Forms.CheckBox chkTabulateSolutions;
        private System.Windows.Forms.CheckBox chkDisplayRescaledUtils;
        private BRASATEC.Desktop.WinForms.Data.Core.NumberSetting ctlRandomSeed;
    }
}
