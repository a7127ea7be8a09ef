using System.ComponentModel;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	partial class dlgCbcImportExportDesign : System.Windows.Forms.Form
	{
		
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool Disposing)
		{
			if (Disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		#region  Windows Form Designer generated code 
		
		//Required by the Windows Form Designer
		private IContainer components;
		private System.Windows.Forms.ToolTip ToolTipMain;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdHelp;
		private System.Windows.Forms.CheckBox chkExportFixed;
		private System.Windows.Forms.CheckBox chkExportRandom;
		private System.Windows.Forms.Button cmdExportDesign;
		private System.Windows.Forms.GroupBox fraExportDesign;
		private System.Windows.Forms.CheckBox chkImportIgnoreFirstRow;
		private System.Windows.Forms.Button cmdImportDesign;
		private System.Windows.Forms.CheckBox chkImportFixed;
		private System.Windows.Forms.CheckBox chkImportRandom;
		private System.Windows.Forms.Label lblImportNote;
		private System.Windows.Forms.GroupBox fraImportDesign;

		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ToolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.cmdHelp = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.fraExportDesign = new System.Windows.Forms.GroupBox();
			this.chkExportFixed = new System.Windows.Forms.CheckBox();
			this.chkExportRandom = new System.Windows.Forms.CheckBox();
			this.cmdExportDesign = new System.Windows.Forms.Button();
			this.fraImportDesign = new System.Windows.Forms.GroupBox();
			this.chkImportIgnoreFirstRow = new System.Windows.Forms.CheckBox();
			this.cmdImportDesign = new System.Windows.Forms.Button();
			this.chkImportFixed = new System.Windows.Forms.CheckBox();
			this.chkImportRandom = new System.Windows.Forms.CheckBox();
			this.lblImportNote = new System.Windows.Forms.Label();
			this.fraExportDesign.SuspendLayout();
			this.fraImportDesign.SuspendLayout();
			this.SuspendLayout();
			//
			//cmdHelp
			//
			this.cmdHelp.BackColor = System.Drawing.SystemColors.Control;
			this.cmdHelp.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.cmdHelp.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdHelp.Image = (System.Drawing.Image)global::LighthouseStudio.Core.Properties.Resources.button_help_16;
			this.cmdHelp.Location = new System.Drawing.Point(8, 296);
			this.cmdHelp.Name = "cmdHelp";
			this.cmdHelp.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdHelp.Size = new System.Drawing.Size(25, 25);
			this.cmdHelp.TabIndex = 2;
			this.cmdHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.ToolTipMain.SetToolTip(this.cmdHelp, "Help");
			this.cmdHelp.UseVisualStyleBackColor = true;
			this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
			//
			//cmdCancel
			//
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(384, 296);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCancel.Size = new System.Drawing.Size(81, 25);
			this.cmdCancel.TabIndex = 3;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			//
			//fraExportDesign
			//
			this.fraExportDesign.Controls.Add(this.chkExportFixed);
			this.fraExportDesign.Controls.Add(this.chkExportRandom);
			this.fraExportDesign.Controls.Add(this.cmdExportDesign);
			this.fraExportDesign.Location = new System.Drawing.Point(8, 168);
			this.fraExportDesign.Name = "fraExportDesign";
			this.fraExportDesign.Size = new System.Drawing.Size(457, 113);
			this.fraExportDesign.TabIndex = 1;
			this.fraExportDesign.TabStop = false;
			this.fraExportDesign.Text = "Export Design";
			//
			//chkExportFixed
			//
			this.chkExportFixed.BackColor = System.Drawing.SystemColors.Control;
			this.chkExportFixed.Checked = true;
			this.chkExportFixed.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExportFixed.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkExportFixed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.chkExportFixed.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkExportFixed.Location = new System.Drawing.Point(16, 80);
			this.chkExportFixed.Name = "chkExportFixed";
			this.chkExportFixed.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkExportFixed.Size = new System.Drawing.Size(289, 17);
			this.chkExportFixed.TabIndex = 2;
			this.chkExportFixed.Text = "Export Fixed Tasks";
			this.chkExportFixed.UseVisualStyleBackColor = true;
			//
			//chkExportRandom
			//
			this.chkExportRandom.BackColor = System.Drawing.SystemColors.Control;
			this.chkExportRandom.Checked = true;
			this.chkExportRandom.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExportRandom.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkExportRandom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.chkExportRandom.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkExportRandom.Location = new System.Drawing.Point(16, 56);
			this.chkExportRandom.Name = "chkExportRandom";
			this.chkExportRandom.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkExportRandom.Size = new System.Drawing.Size(289, 17);
			this.chkExportRandom.TabIndex = 1;
			this.chkExportRandom.Text = "Export Random Tasks";
			this.chkExportRandom.UseVisualStyleBackColor = true;
			//
			//cmdExportDesign
			//
			this.cmdExportDesign.BackColor = System.Drawing.SystemColors.Control;
			this.cmdExportDesign.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdExportDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.cmdExportDesign.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdExportDesign.Location = new System.Drawing.Point(16, 24);
			this.cmdExportDesign.Name = "cmdExportDesign";
			this.cmdExportDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdExportDesign.Size = new System.Drawing.Size(113, 25);
			this.cmdExportDesign.TabIndex = 0;
			this.cmdExportDesign.Text = "Export Design";
			this.cmdExportDesign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdExportDesign.UseVisualStyleBackColor = true;
			this.cmdExportDesign.Click += new System.EventHandler(this.cmdExportDesign_Click);
			//
			//fraImportDesign
			//
			this.fraImportDesign.Controls.Add(this.chkImportIgnoreFirstRow);
			this.fraImportDesign.Controls.Add(this.cmdImportDesign);
			this.fraImportDesign.Controls.Add(this.chkImportFixed);
			this.fraImportDesign.Controls.Add(this.chkImportRandom);
			this.fraImportDesign.Controls.Add(this.lblImportNote);
			this.fraImportDesign.Location = new System.Drawing.Point(8, 8);
			this.fraImportDesign.Name = "fraImportDesign";
			this.fraImportDesign.Size = new System.Drawing.Size(457, 153);
			this.fraImportDesign.TabIndex = 0;
			this.fraImportDesign.TabStop = false;
			this.fraImportDesign.Text = "Import Design";
			//
			//chkImportIgnoreFirstRow
			//
			this.chkImportIgnoreFirstRow.BackColor = System.Drawing.SystemColors.Control;
			this.chkImportIgnoreFirstRow.Checked = true;
			this.chkImportIgnoreFirstRow.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkImportIgnoreFirstRow.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkImportIgnoreFirstRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.chkImportIgnoreFirstRow.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkImportIgnoreFirstRow.Location = new System.Drawing.Point(16, 56);
			this.chkImportIgnoreFirstRow.Name = "chkImportIgnoreFirstRow";
			this.chkImportIgnoreFirstRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkImportIgnoreFirstRow.Size = new System.Drawing.Size(391, 17);
			this.chkImportIgnoreFirstRow.TabIndex = 2;
			this.chkImportIgnoreFirstRow.Text = "First row contains column headers (these will be ignored)";
			this.chkImportIgnoreFirstRow.UseVisualStyleBackColor = true;
			//
			//cmdImportDesign
			//
			this.cmdImportDesign.BackColor = System.Drawing.SystemColors.Control;
			this.cmdImportDesign.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdImportDesign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.cmdImportDesign.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdImportDesign.Location = new System.Drawing.Point(16, 24);
			this.cmdImportDesign.Name = "cmdImportDesign";
			this.cmdImportDesign.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdImportDesign.Size = new System.Drawing.Size(113, 25);
			this.cmdImportDesign.TabIndex = 1;
			this.cmdImportDesign.Text = "Import Design";
			this.cmdImportDesign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdImportDesign.UseVisualStyleBackColor = true;
			this.cmdImportDesign.Click += new System.EventHandler(this.cmdImportDesign_Click);
			//
			//chkImportFixed
			//
			this.chkImportFixed.BackColor = System.Drawing.SystemColors.Control;
			this.chkImportFixed.Checked = true;
			this.chkImportFixed.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkImportFixed.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkImportFixed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.chkImportFixed.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkImportFixed.Location = new System.Drawing.Point(16, 104);
			this.chkImportFixed.Name = "chkImportFixed";
			this.chkImportFixed.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkImportFixed.Size = new System.Drawing.Size(289, 17);
			this.chkImportFixed.TabIndex = 4;
			this.chkImportFixed.Text = "Import Fixed Tasks";
			this.chkImportFixed.UseVisualStyleBackColor = true;
			//
			//chkImportRandom
			//
			this.chkImportRandom.BackColor = System.Drawing.SystemColors.Control;
			this.chkImportRandom.Checked = true;
			this.chkImportRandom.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkImportRandom.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkImportRandom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.chkImportRandom.ForeColor = System.Drawing.SystemColors.ControlText;
			this.chkImportRandom.Location = new System.Drawing.Point(16, 80);
			this.chkImportRandom.Name = "chkImportRandom";
			this.chkImportRandom.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.chkImportRandom.Size = new System.Drawing.Size(289, 17);
			this.chkImportRandom.TabIndex = 3;
			this.chkImportRandom.Text = "Import Random Tasks";
			this.chkImportRandom.UseVisualStyleBackColor = true;
			//
			//lblImportNote
			//
			this.lblImportNote.BackColor = System.Drawing.SystemColors.Control;
			this.lblImportNote.Cursor = System.Windows.Forms.Cursors.Default;
			this.lblImportNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.lblImportNote.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblImportNote.Location = new System.Drawing.Point(16, 128);
			this.lblImportNote.Name = "lblImportNote";
			this.lblImportNote.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lblImportNote.Size = new System.Drawing.Size(436, 17);
			this.lblImportNote.TabIndex = 5;
			this.lblImportNote.Text = "Note: Most users will not import a design, but will use those generated by the CBC designer.";
			//
			//dlgCbcImportExportDesign
			//
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(474, 331);
			this.ControlBox = false;
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdHelp);
			this.Controls.Add(this.fraExportDesign);
			this.Controls.Add(this.fraImportDesign);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "dlgCbcImportExportDesign";
			this.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import / Export CBC Design";
			this.Load += new System.EventHandler(this.dlgCbcImportExportDesign_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.dlgCbcImportExportDesign_HelpRequested);
			this.fraExportDesign.ResumeLayout(false);
			this.fraImportDesign.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	} // class
} // namespace
