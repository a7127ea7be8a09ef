namespace BRASATEC.Forms
{
	partial class ApplyToSelectedForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridOptions = new BRASATEC.Forms.Controls.DataGridView();
			this.colSelect = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.colOption = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.gridOptions)).BeginInit();
			this.SuspendLayout();
			// 
			// gridOptions
			// 
			this.gridOptions.AllowUserToAddRows = false;
			this.gridOptions.AllowUserToDeleteRows = false;
			this.gridOptions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.gridOptions.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			this.gridOptions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridOptions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.colSelect,
				this.colOption});
			this.gridOptions.GridColor = System.Drawing.SystemColors.Control;
			this.gridOptions.Location = new System.Drawing.Point(12, 12);
			this.gridOptions.Name = "gridOptions";
			this.gridOptions.RowHeadersVisible = false;
			this.gridOptions.ShowRowNumbers = false;
			this.gridOptions.Size = new System.Drawing.Size(360, 313);
			this.gridOptions.TabIndex = 0;
			// 
			// colSelect
			// 
			this.colSelect.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colSelect.HeaderText = "X";
			this.colSelect.Name = "colSelect";
			this.colSelect.Width = 20;
			// 
			// colOption
			// 
			this.colOption.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colOption.HeaderText = "Option";
			this.colOption.Name = "colOption";
			this.colOption.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// btOK
			// 
			this.btOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btOK.Location = new System.Drawing.Point(216, 331);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 1;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.OK_Click);
			// 
			// btCancel
			// 
			this.btCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(297, 331);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// ApplyToSelectedForm
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(384, 366);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.gridOptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "ApplyToSelectedForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Apply to all";
			((System.ComponentModel.ISupportInitialize)(this.gridOptions)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private BRASATEC.Forms.Controls.DataGridView gridOptions;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.DataGridViewCheckBoxColumn colSelect;
		private System.Windows.Forms.DataGridViewTextBoxColumn colOption;
	}
}
