namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {
	partial class ImportLanguageConflictForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label lblCurrentStudy;
		private System.Windows.Forms.TextBox txtStudy;
		private System.Windows.Forms.TextBox txtSource;
		private System.Windows.Forms.Label lblSourceLanguage;
		private System.Windows.Forms.TextBox txtTranslation;
		private System.Windows.Forms.Label lblTranslation;
		private System.Windows.Forms.CheckBox ckApplyAll;
		private System.Windows.Forms.Button btImport;
		private System.Windows.Forms.Button btSkip;
		private System.Windows.Forms.Button btAbort;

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.lblCurrentStudy = new System.Windows.Forms.Label();
			this.txtStudy = new System.Windows.Forms.TextBox();
			this.txtSource = new System.Windows.Forms.TextBox();
			this.lblSourceLanguage = new System.Windows.Forms.Label();
			this.txtTranslation = new System.Windows.Forms.TextBox();
			this.lblTranslation = new System.Windows.Forms.Label();
			this.ckApplyAll = new System.Windows.Forms.CheckBox();
			this.btImport = new System.Windows.Forms.Button();
			this.btSkip = new System.Windows.Forms.Button();
			this.btAbort = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblCurrentStudy
			// 
			this.lblCurrentStudy.AutoSize = true;
			this.lblCurrentStudy.Location = new System.Drawing.Point(12, 9);
			this.lblCurrentStudy.Name = "lblCurrentStudy";
			this.lblCurrentStudy.Size = new System.Drawing.Size(71, 13);
			this.lblCurrentStudy.TabIndex = 0;
			this.lblCurrentStudy.Text = "Current Study";
			// 
			// txtStudy
			// 
			this.txtStudy.BackColor = System.Drawing.SystemColors.Window;
			this.txtStudy.Location = new System.Drawing.Point(15, 25);
			this.txtStudy.Multiline = true;
			this.txtStudy.Name = "txtStudy";
			this.txtStudy.ReadOnly = true;
			this.txtStudy.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtStudy.Size = new System.Drawing.Size(367, 80);
			this.txtStudy.TabIndex = 1;
			// 
			// txtSource
			// 
			this.txtSource.BackColor = System.Drawing.SystemColors.Window;
			this.txtSource.Location = new System.Drawing.Point(15, 124);
			this.txtSource.Multiline = true;
			this.txtSource.Name = "txtSource";
			this.txtSource.ReadOnly = true;
			this.txtSource.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtSource.Size = new System.Drawing.Size(367, 80);
			this.txtSource.TabIndex = 3;
			// 
			// lblSourceLanguage
			// 
			this.lblSourceLanguage.AutoSize = true;
			this.lblSourceLanguage.Location = new System.Drawing.Point(12, 108);
			this.lblSourceLanguage.Name = "lblSourceLanguage";
			this.lblSourceLanguage.Size = new System.Drawing.Size(92, 13);
			this.lblSourceLanguage.TabIndex = 2;
			this.lblSourceLanguage.Text = "Source Language";
			// 
			// txtTranslation
			// 
			this.txtTranslation.BackColor = System.Drawing.SystemColors.Window;
			this.txtTranslation.Location = new System.Drawing.Point(15, 223);
			this.txtTranslation.Multiline = true;
			this.txtTranslation.Name = "txtTranslation";
			this.txtTranslation.ReadOnly = true;
			this.txtTranslation.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtTranslation.Size = new System.Drawing.Size(367, 80);
			this.txtTranslation.TabIndex = 5;
			// 
			// lblTranslation
			// 
			this.lblTranslation.AutoSize = true;
			this.lblTranslation.Location = new System.Drawing.Point(12, 207);
			this.lblTranslation.Name = "lblTranslation";
			this.lblTranslation.Size = new System.Drawing.Size(59, 13);
			this.lblTranslation.TabIndex = 4;
			this.lblTranslation.Text = "Translation";
			// 
			// ckApplyAll
			// 
			this.ckApplyAll.AutoSize = true;
			this.ckApplyAll.Location = new System.Drawing.Point(15, 309);
			this.ckApplyAll.Name = "ckApplyAll";
			this.ckApplyAll.Size = new System.Drawing.Size(77, 17);
			this.ckApplyAll.TabIndex = 6;
			this.ckApplyAll.Text = "Apply to all";
			this.ckApplyAll.UseVisualStyleBackColor = true;
			// 
			// btImport
			// 
			this.btImport.Location = new System.Drawing.Point(145, 337);
			this.btImport.Name = "btImport";
			this.btImport.Size = new System.Drawing.Size(75, 23);
			this.btImport.TabIndex = 7;
			this.btImport.Text = "Import";
			this.btImport.UseVisualStyleBackColor = true;
			this.btImport.Click += new System.EventHandler(this.btImport_Click);
			// 
			// btSkip
			// 
			this.btSkip.Location = new System.Drawing.Point(226, 337);
			this.btSkip.Name = "btSkip";
			this.btSkip.Size = new System.Drawing.Size(75, 23);
			this.btSkip.TabIndex = 8;
			this.btSkip.Text = "Skip";
			this.btSkip.UseVisualStyleBackColor = true;
			this.btSkip.Click += new System.EventHandler(this.btSkip_Click);
			// 
			// btAbort
			// 
			this.btAbort.Location = new System.Drawing.Point(307, 337);
			this.btAbort.Name = "btAbort";
			this.btAbort.Size = new System.Drawing.Size(75, 23);
			this.btAbort.TabIndex = 9;
			this.btAbort.Text = "Abort";
			this.btAbort.UseVisualStyleBackColor = true;
			this.btAbort.Click += new System.EventHandler(this.btAbort_Click);
			// 
			// ImportLanguageConflictForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(394, 372);
			this.ControlBox = false;
			this.Controls.Add(this.btAbort);
			this.Controls.Add(this.btSkip);
			this.Controls.Add(this.btImport);
			this.Controls.Add(this.ckApplyAll);
			this.Controls.Add(this.txtTranslation);
			this.Controls.Add(this.lblTranslation);
			this.Controls.Add(this.txtSource);
			this.Controls.Add(this.lblSourceLanguage);
			this.Controls.Add(this.txtStudy);
			this.Controls.Add(this.lblCurrentStudy);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "ImportLanguageConflictForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import Translation Conflict";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
