namespace BRASATEC.ZaldeVia.Controls
{
	partial class RecodeControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
			this.components = new System.ComponentModel.Container();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.cmdEditRecode = new System.Windows.Forms.Button();
			this.cmdAddRecode = new System.Windows.Forms.Button();
			this.cmdCutRecode = new System.Windows.Forms.Button();
			this.cmdPasteRecode = new System.Windows.Forms.Button();
			this.cmdCopyRecode = new System.Windows.Forms.Button();
			this.lvRecodeMaps = new System.Windows.Forms.ListView();
			this.columnRecodeMap = new System.Windows.Forms.ColumnHeader();
			this.columnRecodeComment = new System.Windows.Forms.ColumnHeader();
			this.lblCurrentRecoding = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// cmdDelete
			// 
			this.cmdDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmdDelete.Location = new System.Drawing.Point(190, 188);
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.Size = new System.Drawing.Size(89, 25);
			this.cmdDelete.TabIndex = 35;
			this.cmdDelete.Text = "Delete";
			this.cmdDelete.UseVisualStyleBackColor = true;
			this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
			// 
			// cmdEditRecode
			// 
			this.cmdEditRecode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmdEditRecode.Location = new System.Drawing.Point(95, 188);
			this.cmdEditRecode.Name = "cmdEditRecode";
			this.cmdEditRecode.Size = new System.Drawing.Size(89, 25);
			this.cmdEditRecode.TabIndex = 34;
			this.cmdEditRecode.Text = "Edit...";
			this.cmdEditRecode.UseVisualStyleBackColor = true;
			this.cmdEditRecode.Click += new System.EventHandler(this.cmdEditRecode_Click);
			// 
			// cmdAddRecode
			// 
			this.cmdAddRecode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmdAddRecode.Location = new System.Drawing.Point(0, 188);
			this.cmdAddRecode.Name = "cmdAddRecode";
			this.cmdAddRecode.Size = new System.Drawing.Size(89, 25);
			this.cmdAddRecode.TabIndex = 33;
			this.cmdAddRecode.Text = "Add...";
			this.cmdAddRecode.UseVisualStyleBackColor = true;
			this.cmdAddRecode.Click += new System.EventHandler(this.cmdAddRecode_Click);
			// 
			// cmdCutRecode
			// 
			this.cmdCutRecode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCutRecode.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCutRecode.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCutRecode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCutRecode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCutRecode.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
			this.cmdCutRecode.Location = new System.Drawing.Point(431, 0);
			this.cmdCutRecode.Name = "cmdCutRecode";
			this.cmdCutRecode.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCutRecode.Size = new System.Drawing.Size(33, 33);
			this.cmdCutRecode.TabIndex = 31;
			this.cmdCutRecode.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.cmdCutRecode, "Cut selected recode maps");
			this.cmdCutRecode.UseVisualStyleBackColor = true;
			this.cmdCutRecode.Click += new System.EventHandler(this.cmdCutRecode_Click);
			// 
			// cmdPasteRecode
			// 
			this.cmdPasteRecode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdPasteRecode.BackColor = System.Drawing.SystemColors.Control;
			this.cmdPasteRecode.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdPasteRecode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdPasteRecode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdPasteRecode.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
			this.cmdPasteRecode.Location = new System.Drawing.Point(431, 78);
			this.cmdPasteRecode.Name = "cmdPasteRecode";
			this.cmdPasteRecode.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdPasteRecode.Size = new System.Drawing.Size(33, 33);
			this.cmdPasteRecode.TabIndex = 32;
			this.cmdPasteRecode.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.cmdPasteRecode, "Paste recode maps from clipboard");
			this.cmdPasteRecode.UseVisualStyleBackColor = true;
			this.cmdPasteRecode.Click += new System.EventHandler(this.cmdPasteRecode_Click);
			// 
			// cmdCopyRecode
			// 
			this.cmdCopyRecode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCopyRecode.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCopyRecode.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdCopyRecode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdCopyRecode.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCopyRecode.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
			this.cmdCopyRecode.Location = new System.Drawing.Point(431, 39);
			this.cmdCopyRecode.Name = "cmdCopyRecode";
			this.cmdCopyRecode.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdCopyRecode.Size = new System.Drawing.Size(33, 33);
			this.cmdCopyRecode.TabIndex = 30;
			this.cmdCopyRecode.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.cmdCopyRecode, "Copy selected recode maps");
			this.cmdCopyRecode.UseVisualStyleBackColor = true;
			this.cmdCopyRecode.Click += new System.EventHandler(this.cmdCopyRecode_Click);
			// 
			// lvRecodeMaps
			// 
			this.lvRecodeMaps.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lvRecodeMaps.CheckBoxes = true;
			this.lvRecodeMaps.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnRecodeMap,
			this.columnRecodeComment});
			this.lvRecodeMaps.FullRowSelect = true;
			this.lvRecodeMaps.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvRecodeMaps.HideSelection = false;
			this.lvRecodeMaps.Location = new System.Drawing.Point(0, 0);
			this.lvRecodeMaps.Name = "lvRecodeMaps";
			this.lvRecodeMaps.Size = new System.Drawing.Size(426, 154);
			this.lvRecodeMaps.TabIndex = 29;
			this.lvRecodeMaps.UseCompatibleStateImageBehavior = false;
			this.lvRecodeMaps.View = System.Windows.Forms.View.Details;
			this.lvRecodeMaps.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvRecodeMaps_ItemChecked);
			this.lvRecodeMaps.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvRecodeMaps_KeyDown);
			// 
			// columnRecodeMap
			// 
			this.columnRecodeMap.Text = "Recode Map";
			this.columnRecodeMap.Width = 150;
			// 
			// columnRecodeComment
			// 
			this.columnRecodeComment.Text = "Comment";
			this.columnRecodeComment.Width = 271;
			// 
			// lblCurrentRecoding
			// 
			this.lblCurrentRecoding.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblCurrentRecoding.Location = new System.Drawing.Point(2, 157);
			this.lblCurrentRecoding.Name = "lblCurrentRecoding";
			this.lblCurrentRecoding.Size = new System.Drawing.Size(422, 29);
			this.lblCurrentRecoding.TabIndex = 36;
			this.lblCurrentRecoding.Text = "No Recode Map Applied";
			// 
			// RecodeControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.lblCurrentRecoding);
			this.Controls.Add(this.cmdDelete);
			this.Controls.Add(this.cmdEditRecode);
			this.Controls.Add(this.cmdAddRecode);
			this.Controls.Add(this.cmdCutRecode);
			this.Controls.Add(this.cmdPasteRecode);
			this.Controls.Add(this.cmdCopyRecode);
			this.Controls.Add(this.lvRecodeMaps);
			this.Name = "RecodeControl";
			this.Size = new System.Drawing.Size(465, 214);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button cmdDelete;
		private System.Windows.Forms.Button cmdEditRecode;
		private System.Windows.Forms.Button cmdAddRecode;
		private System.Windows.Forms.Button cmdCutRecode;
		private System.Windows.Forms.Button cmdPasteRecode;
		private System.Windows.Forms.Button cmdCopyRecode;
		private System.Windows.Forms.ListView lvRecodeMaps;
		private System.Windows.Forms.ColumnHeader columnRecodeMap;
		private System.Windows.Forms.ColumnHeader columnRecodeComment;
		private System.Windows.Forms.Label lblCurrentRecoding;
		private System.Windows.Forms.ToolTip toolTip1;
	}
}
