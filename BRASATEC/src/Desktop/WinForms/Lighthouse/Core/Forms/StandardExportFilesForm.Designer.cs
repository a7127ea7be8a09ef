namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

partial class StandardExportFilesForm
{
	private System.ComponentModel.IContainer components = null;

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.cmdCancel = new System.Windows.Forms.Button();
		this.cmdOK = new System.Windows.Forms.Button();
		this.chkSPSSFixedWidths = new System.Windows.Forms.CheckBox();
		this.fraVariableLabels = new System.Windows.Forms.GroupBox();
		this.chkVarLabelSourceHeader1 = new System.Windows.Forms.CheckBox();
		this.chkVarLabelSourceAdditional = new System.Windows.Forms.CheckBox();
		this.chkVarLabelSourceQuestion = new System.Windows.Forms.CheckBox();
		this.chkVarLabelSourceHeader2 = new System.Windows.Forms.CheckBox();
		this.lblVariableLabels = new System.Windows.Forms.Label();
		this.chkStripHtmlFromLabels = new System.Windows.Forms.CheckBox();
		this.chkFileTypeCsv = new System.Windows.Forms.CheckBox();
		this.chkTabFixedWidths = new System.Windows.Forms.CheckBox();
		this.chkFileTypeExcel2007 = new System.Windows.Forms.CheckBox();
		this.chkFileTypeTab = new System.Windows.Forms.CheckBox();
		this.chkCsvLabels = new System.Windows.Forms.CheckBox();
		this.chkFileTypeSPSS = new System.Windows.Forms.CheckBox();
		this.fraVariableLabels.SuspendLayout();
		this.SuspendLayout();
		// 
		// cmdCancel
		// 
		this.cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdCancel.Location = new System.Drawing.Point(383, 424);
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new System.Drawing.Size(89, 25);
		this.cmdCancel.TabIndex = 35;
		this.cmdCancel.Text = "&Cancel";
		this.cmdCancel.UseVisualStyleBackColor = true;
		// 
		// cmdOK
		// 
		this.cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		this.cmdOK.Location = new System.Drawing.Point(288, 424);
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new System.Drawing.Size(89, 25);
		this.cmdOK.TabIndex = 34;
		this.cmdOK.Text = "&OK";
		this.cmdOK.UseVisualStyleBackColor = true;
		this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
		// 
		// chkSPSSFixedWidths
		// 
		this.chkSPSSFixedWidths.AutoSize = true;
		this.chkSPSSFixedWidths.BackColor = System.Drawing.SystemColors.Control;
		this.chkSPSSFixedWidths.Cursor = System.Windows.Forms.Cursors.Default;
		this.chkSPSSFixedWidths.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkSPSSFixedWidths.ForeColor = System.Drawing.SystemColors.ControlText;
		this.chkSPSSFixedWidths.Location = new System.Drawing.Point(30, 122);
		this.chkSPSSFixedWidths.Name = "chkSPSSFixedWidths";
		this.chkSPSSFixedWidths.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.chkSPSSFixedWidths.Size = new System.Drawing.Size(184, 17);
		this.chkSPSSFixedWidths.TabIndex = 45;
		this.chkSPSSFixedWidths.Text = "Export columns using fixed widths";
		this.chkSPSSFixedWidths.UseVisualStyleBackColor = true;
		// 
		// fraVariableLabels
		// 
		this.fraVariableLabels.Controls.Add(this.chkVarLabelSourceHeader1);
		this.fraVariableLabels.Controls.Add(this.chkVarLabelSourceAdditional);
		this.fraVariableLabels.Controls.Add(this.chkVarLabelSourceQuestion);
		this.fraVariableLabels.Controls.Add(this.chkVarLabelSourceHeader2);
		this.fraVariableLabels.Controls.Add(this.lblVariableLabels);
		this.fraVariableLabels.Location = new System.Drawing.Point(30, 168);
		this.fraVariableLabels.Name = "fraVariableLabels";
		this.fraVariableLabels.Size = new System.Drawing.Size(442, 144);
		this.fraVariableLabels.TabIndex = 38;
		this.fraVariableLabels.TabStop = false;
		this.fraVariableLabels.Text = "Variable Labels";
		// 
		// chkVarLabelSourceHeader1
		// 
		this.chkVarLabelSourceHeader1.AutoSize = true;
		this.chkVarLabelSourceHeader1.BackColor = System.Drawing.SystemColors.Control;
		this.chkVarLabelSourceHeader1.Cursor = System.Windows.Forms.Cursors.Default;
		this.chkVarLabelSourceHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkVarLabelSourceHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
		this.chkVarLabelSourceHeader1.Location = new System.Drawing.Point(46, 42);
		this.chkVarLabelSourceHeader1.Name = "chkVarLabelSourceHeader1";
		this.chkVarLabelSourceHeader1.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.chkVarLabelSourceHeader1.Size = new System.Drawing.Size(70, 17);
		this.chkVarLabelSourceHeader1.TabIndex = 1;
		this.chkVarLabelSourceHeader1.Text = "Header 1";
		this.chkVarLabelSourceHeader1.UseVisualStyleBackColor = true;
		// 
		// chkVarLabelSourceAdditional
		// 
		this.chkVarLabelSourceAdditional.AutoSize = true;
		this.chkVarLabelSourceAdditional.BackColor = System.Drawing.SystemColors.Control;
		this.chkVarLabelSourceAdditional.Cursor = System.Windows.Forms.Cursors.Default;
		this.chkVarLabelSourceAdditional.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkVarLabelSourceAdditional.ForeColor = System.Drawing.SystemColors.ControlText;
		this.chkVarLabelSourceAdditional.Location = new System.Drawing.Point(46, 111);
		this.chkVarLabelSourceAdditional.Name = "chkVarLabelSourceAdditional";
		this.chkVarLabelSourceAdditional.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.chkVarLabelSourceAdditional.Size = new System.Drawing.Size(161, 17);
		this.chkVarLabelSourceAdditional.TabIndex = 4;
		this.chkVarLabelSourceAdditional.Text = "Additional Question-Specific ";
		this.chkVarLabelSourceAdditional.UseVisualStyleBackColor = true;
		// 
		// chkVarLabelSourceQuestion
		// 
		this.chkVarLabelSourceQuestion.AutoSize = true;
		this.chkVarLabelSourceQuestion.BackColor = System.Drawing.SystemColors.Control;
		this.chkVarLabelSourceQuestion.Cursor = System.Windows.Forms.Cursors.Default;
		this.chkVarLabelSourceQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkVarLabelSourceQuestion.ForeColor = System.Drawing.SystemColors.ControlText;
		this.chkVarLabelSourceQuestion.Location = new System.Drawing.Point(46, 88);
		this.chkVarLabelSourceQuestion.Name = "chkVarLabelSourceQuestion";
		this.chkVarLabelSourceQuestion.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.chkVarLabelSourceQuestion.Size = new System.Drawing.Size(68, 17);
		this.chkVarLabelSourceQuestion.TabIndex = 3;
		this.chkVarLabelSourceQuestion.Text = "Question";
		this.chkVarLabelSourceQuestion.UseVisualStyleBackColor = true;
		// 
		// chkVarLabelSourceHeader2
		// 
		this.chkVarLabelSourceHeader2.AutoSize = true;
		this.chkVarLabelSourceHeader2.BackColor = System.Drawing.SystemColors.Control;
		this.chkVarLabelSourceHeader2.Cursor = System.Windows.Forms.Cursors.Default;
		this.chkVarLabelSourceHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkVarLabelSourceHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
		this.chkVarLabelSourceHeader2.Location = new System.Drawing.Point(46, 65);
		this.chkVarLabelSourceHeader2.Name = "chkVarLabelSourceHeader2";
		this.chkVarLabelSourceHeader2.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.chkVarLabelSourceHeader2.Size = new System.Drawing.Size(70, 17);
		this.chkVarLabelSourceHeader2.TabIndex = 2;
		this.chkVarLabelSourceHeader2.Text = "Header 2";
		this.chkVarLabelSourceHeader2.UseVisualStyleBackColor = true;
		// 
		// lblVariableLabels
		// 
		this.lblVariableLabels.AutoSize = true;
		this.lblVariableLabels.BackColor = System.Drawing.SystemColors.Control;
		this.lblVariableLabels.Cursor = System.Windows.Forms.Cursors.Default;
		this.lblVariableLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.lblVariableLabels.ForeColor = System.Drawing.SystemColors.ControlText;
		this.lblVariableLabels.Location = new System.Drawing.Point(10, 21);
		this.lblVariableLabels.Name = "lblVariableLabels";
		this.lblVariableLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.lblVariableLabels.Size = new System.Drawing.Size(314, 13);
		this.lblVariableLabels.TabIndex = 0;
		this.lblVariableLabels.Text = "Please indicate which text boxes to use for the variable label text.";
		// 
		// chkStripHtmlFromLabels
		// 
		this.chkStripHtmlFromLabels.AutoSize = true;
		this.chkStripHtmlFromLabels.BackColor = System.Drawing.SystemColors.Control;
		this.chkStripHtmlFromLabels.Cursor = System.Windows.Forms.Cursors.Default;
		this.chkStripHtmlFromLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkStripHtmlFromLabels.ForeColor = System.Drawing.SystemColors.ControlText;
		this.chkStripHtmlFromLabels.Location = new System.Drawing.Point(30, 145);
		this.chkStripHtmlFromLabels.Name = "chkStripHtmlFromLabels";
		this.chkStripHtmlFromLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.chkStripHtmlFromLabels.Size = new System.Drawing.Size(223, 17);
		this.chkStripHtmlFromLabels.TabIndex = 36;
		this.chkStripHtmlFromLabels.Text = "Strip HTML from value and variable labels";
		this.chkStripHtmlFromLabels.UseVisualStyleBackColor = true;
		this.chkStripHtmlFromLabels.CheckedChanged += new System.EventHandler(this.chkStripHtmlFromLabels_CheckedChanged);
		// 
		// chkFileTypeCsv
		// 
		this.chkFileTypeCsv.AutoSize = true;
		this.chkFileTypeCsv.BackColor = System.Drawing.SystemColors.Control;
		this.chkFileTypeCsv.Cursor = System.Windows.Forms.Cursors.Default;
		this.chkFileTypeCsv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkFileTypeCsv.ForeColor = System.Drawing.SystemColors.ControlText;
		this.chkFileTypeCsv.Location = new System.Drawing.Point(12, 12);
		this.chkFileTypeCsv.Name = "chkFileTypeCsv";
		this.chkFileTypeCsv.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.chkFileTypeCsv.Size = new System.Drawing.Size(139, 17);
		this.chkFileTypeCsv.TabIndex = 39;
		this.chkFileTypeCsv.Text = "Comma Delimited  (.csv)";
		this.chkFileTypeCsv.UseVisualStyleBackColor = true;
		this.chkFileTypeCsv.CheckedChanged += new System.EventHandler(this.chkFileTypeCsv_CheckedChanged);
		// 
		// chkTabFixedWidths
		// 
		this.chkTabFixedWidths.AutoSize = true;
		this.chkTabFixedWidths.BackColor = System.Drawing.SystemColors.Control;
		this.chkTabFixedWidths.Cursor = System.Windows.Forms.Cursors.Default;
		this.chkTabFixedWidths.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkTabFixedWidths.ForeColor = System.Drawing.SystemColors.ControlText;
		this.chkTabFixedWidths.Location = new System.Drawing.Point(30, 350);
		this.chkTabFixedWidths.Name = "chkTabFixedWidths";
		this.chkTabFixedWidths.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.chkTabFixedWidths.Size = new System.Drawing.Size(184, 17);
		this.chkTabFixedWidths.TabIndex = 37;
		this.chkTabFixedWidths.Text = "Export columns using fixed widths";
		this.chkTabFixedWidths.UseVisualStyleBackColor = true;
		// 
		// chkFileTypeExcel2007
		// 
		this.chkFileTypeExcel2007.AutoSize = true;
		this.chkFileTypeExcel2007.BackColor = System.Drawing.SystemColors.Control;
		this.chkFileTypeExcel2007.Cursor = System.Windows.Forms.Cursors.Default;
		this.chkFileTypeExcel2007.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkFileTypeExcel2007.ForeColor = System.Drawing.SystemColors.ControlText;
		this.chkFileTypeExcel2007.Location = new System.Drawing.Point(12, 67);
		this.chkFileTypeExcel2007.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
		this.chkFileTypeExcel2007.Name = "chkFileTypeExcel2007";
		this.chkFileTypeExcel2007.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.chkFileTypeExcel2007.Size = new System.Drawing.Size(157, 17);
		this.chkFileTypeExcel2007.TabIndex = 42;
		this.chkFileTypeExcel2007.Text = "Microsoft Excel 2007  (.xlsx)";
		this.chkFileTypeExcel2007.UseVisualStyleBackColor = true;
		// 
		// chkFileTypeTab
		// 
		this.chkFileTypeTab.AutoSize = true;
		this.chkFileTypeTab.BackColor = System.Drawing.SystemColors.Control;
		this.chkFileTypeTab.Cursor = System.Windows.Forms.Cursors.Default;
		this.chkFileTypeTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkFileTypeTab.ForeColor = System.Drawing.SystemColors.ControlText;
		this.chkFileTypeTab.Location = new System.Drawing.Point(12, 327);
		this.chkFileTypeTab.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
		this.chkFileTypeTab.Name = "chkFileTypeTab";
		this.chkFileTypeTab.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.chkFileTypeTab.Size = new System.Drawing.Size(176, 17);
		this.chkFileTypeTab.TabIndex = 44;
		this.chkFileTypeTab.Text = "Fixed-Width Text  (.tab and .lay)";
		this.chkFileTypeTab.UseVisualStyleBackColor = true;
		this.chkFileTypeTab.CheckedChanged += new System.EventHandler(this.chkFileTypeTab_CheckedChanged);
		// 
		// chkCsvLabels
		// 
		this.chkCsvLabels.AutoSize = true;
		this.chkCsvLabels.BackColor = System.Drawing.SystemColors.Control;
		this.chkCsvLabels.Cursor = System.Windows.Forms.Cursors.Default;
		this.chkCsvLabels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkCsvLabels.ForeColor = System.Drawing.SystemColors.ControlText;
		this.chkCsvLabels.Location = new System.Drawing.Point(30, 35);
		this.chkCsvLabels.Name = "chkCsvLabels";
		this.chkCsvLabels.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.chkCsvLabels.Size = new System.Drawing.Size(266, 17);
		this.chkCsvLabels.TabIndex = 40;
		this.chkCsvLabels.Text = "Export Labels File for Contoso Analytics simulators";
		this.chkCsvLabels.UseVisualStyleBackColor = true;
		// 
		// chkFileTypeSPSS
		// 
		this.chkFileTypeSPSS.AutoSize = true;
		this.chkFileTypeSPSS.BackColor = System.Drawing.SystemColors.Control;
		this.chkFileTypeSPSS.Cursor = System.Windows.Forms.Cursors.Default;
		this.chkFileTypeSPSS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkFileTypeSPSS.ForeColor = System.Drawing.SystemColors.ControlText;
		this.chkFileTypeSPSS.Location = new System.Drawing.Point(12, 99);
		this.chkFileTypeSPSS.Margin = new System.Windows.Forms.Padding(3, 12, 3, 3);
		this.chkFileTypeSPSS.Name = "chkFileTypeSPSS";
		this.chkFileTypeSPSS.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.chkFileTypeSPSS.Size = new System.Drawing.Size(86, 17);
		this.chkFileTypeSPSS.TabIndex = 43;
		this.chkFileTypeSPSS.Text = "SPSS  (.sav)";
		this.chkFileTypeSPSS.UseVisualStyleBackColor = true;
		this.chkFileTypeSPSS.CheckedChanged += new System.EventHandler(this.chkFileTypeSPSS_CheckedChanged);
		// 
		// StandardExportFilesForm
		// 
		this.AcceptButton = this.cmdOK;
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
		this.CancelButton = this.cmdCancel;
		this.ClientSize = new System.Drawing.Size(484, 461);
		this.ControlBox = false;
		this.Controls.Add(this.chkSPSSFixedWidths);
		this.Controls.Add(this.fraVariableLabels);
		this.Controls.Add(this.chkStripHtmlFromLabels);
		this.Controls.Add(this.chkFileTypeCsv);
		this.Controls.Add(this.chkTabFixedWidths);
		this.Controls.Add(this.chkFileTypeExcel2007);
		this.Controls.Add(this.chkFileTypeTab);
		this.Controls.Add(this.chkCsvLabels);
		this.Controls.Add(this.chkFileTypeSPSS);
		this.Controls.Add(this.cmdCancel);
		this.Controls.Add(this.cmdOK);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.Name = "StandardExportFilesForm";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Raw Data Export File Formats";
		this.Load += new System.EventHandler(this.StandardExportFilesForm_Load);
		this.fraVariableLabels.ResumeLayout(false);
		this.fraVariableLabels.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.CheckBox chkSPSSFixedWidths;
	private System.Windows.Forms.GroupBox fraVariableLabels;
	private System.Windows.Forms.CheckBox chkVarLabelSourceHeader1;
	private System.Windows.Forms.CheckBox chkVarLabelSourceAdditional;
	private System.Windows.Forms.CheckBox chkVarLabelSourceQuestion;
	private System.Windows.Forms.CheckBox chkVarLabelSourceHeader2;
	private System.Windows.Forms.Label lblVariableLabels;
	private System.Windows.Forms.CheckBox chkStripHtmlFromLabels;
	private System.Windows.Forms.CheckBox chkFileTypeCsv;
	private System.Windows.Forms.CheckBox chkTabFixedWidths;
	private System.Windows.Forms.CheckBox chkFileTypeExcel2007;
	private System.Windows.Forms.CheckBox chkFileTypeTab;
	private System.Windows.Forms.CheckBox chkCsvLabels;
	private System.Windows.Forms.CheckBox chkFileTypeSPSS;
}
