namespace BRASATEC.ZaldeVia.Controls
{
	partial class CbcCountsSettingsControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.NumericUpDown nudPrecision;
        private System.Windows.Forms.Label lblCountsPrecision;
        private System.Windows.Forms.Label lblBestWorst;
        private System.Windows.Forms.ComboBox cboBestWorst;
        private BRASATEC.Forms.Controls.GroupPanel groupLevelOfAnalysis;
        private System.Windows.Forms.CheckBox chkCountsThreeWay;
        private System.Windows.Forms.CheckBox chkCountsTwoWay;
        private System.Windows.Forms.CheckBox chkCountsMainEffects;
        private BRASATEC.Forms.Controls.GroupPanel groupDataCoding;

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
            this.groupLevelOfAnalysis = new BRASATEC.Forms.Controls.GroupPanel();
            this.chkCountsThreeWay = new System.Windows.Forms.CheckBox();
            this.chkCountsTwoWay = new System.Windows.Forms.CheckBox();
            this.chkCountsMainEffects = new System.Windows.Forms.CheckBox();
            this.nudPrecision = new System.Windows.Forms.NumericUpDown();
            this.lblCountsPrecision = new System.Windows.Forms.Label();
            this.lblBestWorst = new System.Windows.Forms.Label();
            this.cboBestWorst = new System.Windows.Forms.ComboBox();
            this.groupDataCoding = new BRASATEC.Forms.Controls.GroupPanel();
            this.groupLevelOfAnalysis.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrecision)).BeginInit();
            this.groupDataCoding.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupLevelOfAnalysis
            // 
            this.groupLevelOfAnalysis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupLevelOfAnalysis.BackColor = System.Drawing.SystemColors.Control;
            this.groupLevelOfAnalysis.Controls.Add(this.chkCountsThreeWay);
            this.groupLevelOfAnalysis.Controls.Add(this.chkCountsTwoWay);
            this.groupLevelOfAnalysis.Controls.Add(this.chkCountsMainEffects);
            this.groupLevelOfAnalysis.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupLevelOfAnalysis.Location = new System.Drawing.Point(3, 0);
            this.groupLevelOfAnalysis.Name = "groupLevelOfAnalysis";
            this.groupLevelOfAnalysis.Size = new System.Drawing.Size(494, 105);
            this.groupLevelOfAnalysis.StartColor = System.Drawing.SystemColors.Control;
            this.groupLevelOfAnalysis.TabIndex = 12;
            this.groupLevelOfAnalysis.TabStop = false;
            this.groupLevelOfAnalysis.Text = "Level of Analysis";
            this.groupLevelOfAnalysis.SizeChanged += new System.EventHandler(this.groupLevelOfAnalysis_SizeChanged);
            // 
            // chkCountsThreeWay
            // 
            this.chkCountsThreeWay.AutoSize = true;
            this.chkCountsThreeWay.Location = new System.Drawing.Point(22, 80);
            this.chkCountsThreeWay.Name = "chkCountsThreeWay";
            this.chkCountsThreeWay.Size = new System.Drawing.Size(115, 17);
            this.chkCountsThreeWay.TabIndex = 2;
            this.chkCountsThreeWay.Tag = 3;
            this.chkCountsThreeWay.Text = "3-Way Interactions";
            this.chkCountsThreeWay.UseVisualStyleBackColor = true;
            // 
            // chkCountsTwoWay
            // 
            this.chkCountsTwoWay.AutoSize = true;
            this.chkCountsTwoWay.Location = new System.Drawing.Point(22, 53);
            this.chkCountsTwoWay.Name = "chkCountsTwoWay";
            this.chkCountsTwoWay.Size = new System.Drawing.Size(115, 17);
            this.chkCountsTwoWay.TabIndex = 1;
            this.chkCountsTwoWay.Tag = 2;
            this.chkCountsTwoWay.Text = "2-Way Interactions";
            this.chkCountsTwoWay.UseVisualStyleBackColor = true;
            // 
            // chkCountsMainEffects
            // 
            this.chkCountsMainEffects.AutoSize = true;
            this.chkCountsMainEffects.Location = new System.Drawing.Point(22, 26);
            this.chkCountsMainEffects.Name = "chkCountsMainEffects";
            this.chkCountsMainEffects.Size = new System.Drawing.Size(85, 17);
            this.chkCountsMainEffects.TabIndex = 0;
            this.chkCountsMainEffects.Tag = 1;
            this.chkCountsMainEffects.Text = "Main Effects";
            this.chkCountsMainEffects.UseVisualStyleBackColor = true;
            // 
            // nudPrecision
            // 
            this.nudPrecision.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nudPrecision.Location = new System.Drawing.Point(295, 29);
            this.nudPrecision.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nudPrecision.Name = "nudPrecision";
            this.nudPrecision.Size = new System.Drawing.Size(180, 20);
            this.nudPrecision.TabIndex = 16;
            // 
            // lblCountsPrecision
            // 
            this.lblCountsPrecision.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCountsPrecision.Location = new System.Drawing.Point(7, 27);
            this.lblCountsPrecision.Name = "lblCountsPrecision";
            this.lblCountsPrecision.Size = new System.Drawing.Size(282, 23);
            this.lblCountsPrecision.TabIndex = 15;
            this.lblCountsPrecision.Text = "Output Precision";
            this.lblCountsPrecision.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBestWorst
            // 
            this.lblBestWorst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBestWorst.Location = new System.Drawing.Point(7, 56);
            this.lblBestWorst.Name = "lblBestWorst";
            this.lblBestWorst.Size = new System.Drawing.Size(282, 23);
            this.lblBestWorst.TabIndex = 13;
            this.lblBestWorst.Text = "Tasks to include for best/worst data";
            this.lblBestWorst.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboBestWorst
            // 
            this.cboBestWorst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cboBestWorst.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBestWorst.FormattingEnabled = true;
            this.cboBestWorst.Items.AddRange(new object[] {
            "Best & worst tasks",
            "Best tasks only",
            "Worst tasks only"});
            this.cboBestWorst.Location = new System.Drawing.Point(295, 57);
            this.cboBestWorst.Name = "cboBestWorst";
            this.cboBestWorst.Size = new System.Drawing.Size(180, 21);
            this.cboBestWorst.TabIndex = 14;
            // 
            // groupDataCoding
            // 
            this.groupDataCoding.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupDataCoding.BackColor = System.Drawing.SystemColors.Control;
            this.groupDataCoding.Controls.Add(this.cboBestWorst);
            this.groupDataCoding.Controls.Add(this.nudPrecision);
            this.groupDataCoding.Controls.Add(this.lblBestWorst);
            this.groupDataCoding.Controls.Add(this.lblCountsPrecision);
            this.groupDataCoding.EndColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupDataCoding.Location = new System.Drawing.Point(3, 110);
            this.groupDataCoding.Name = "groupDataCoding";
            this.groupDataCoding.Size = new System.Drawing.Size(494, 83);
            this.groupDataCoding.StartColor = System.Drawing.SystemColors.Control;
            this.groupDataCoding.TabIndex = 17;
            this.groupDataCoding.TabStop = false;
            this.groupDataCoding.Text = "Data Coding";
            // 
            // CbcCountsSettingsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupDataCoding);
            this.Controls.Add(this.groupLevelOfAnalysis);
            this.Name = "CbcCountsSettingsControl";
            this.Size = new System.Drawing.Size(500, 195);
            this.groupLevelOfAnalysis.ResumeLayout(false);
            this.groupLevelOfAnalysis.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrecision)).EndInit();
            this.groupDataCoding.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion
	}
}
