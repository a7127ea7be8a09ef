namespace BRASATEC.ZaldeVia.Controls
{
	partial class RespondentWeighting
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
			this.cboWeightVariables = new System.Windows.Forms.ComboBox();
			this.optWeights = new System.Windows.Forms.RadioButton();
			this.optCategories = new System.Windows.Forms.RadioButton();
			this.txtNewWeight = new System.Windows.Forms.TextBox();
			this.cboCategories = new System.Windows.Forms.ComboBox();
			this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.fpWeights = new FarPoint.Win.Spread.FpSpread();
			this.fpWeights_Sheet = new FarPoint.Win.Spread.SheetView();
			this.lblCategories = new System.Windows.Forms.Label();
			this.lblNewWeight = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.fpWeights)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpWeights_Sheet)).BeginInit();
			this.SuspendLayout();
			// 
			// cboWeightVariables
			// 
			cboWeightVariables.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			cboWeightVariables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cboWeightVariables.FormattingEnabled = true;
			cboWeightVariables.Location = new System.Drawing.Point(156, 0);
			cboWeightVariables.Name = "cboWeightVariables";
			cboWeightVariables.Size = new System.Drawing.Size(293, 21);
			cboWeightVariables.TabIndex = 0;
			cboWeightVariables.SelectedIndexChanged += new System.EventHandler(cboWeightVariables_SelectedIndexChanged);
			// 
			// optWeights
			// 
			this.optWeights.AutoSize = true;
			this.optWeights.Location = new System.Drawing.Point(3, 2);
			this.optWeights.Name = "optWeights";
			this.optWeights.Size = new System.Drawing.Size(147, 17);
			this.optWeights.TabIndex = 3;
			this.optWeights.TabStop = true;
			this.optWeights.Text = "Weight by variable values";
			this.optWeights.UseVisualStyleBackColor = true;
			this.optWeights.CheckedChanged += new System.EventHandler(this.optWeights_CheckedChanged);
			// 
			// optCategories
			// 
			this.optCategories.AutoSize = true;
			this.optCategories.Location = new System.Drawing.Point(3, 37);
			this.optCategories.Name = "optCategories";
			this.optCategories.Size = new System.Drawing.Size(159, 17);
			this.optCategories.TabIndex = 4;
			this.optCategories.TabStop = true;
			this.optCategories.Text = "Assign weights to categories";
			this.optCategories.UseVisualStyleBackColor = true;
			this.optCategories.CheckedChanged += new System.EventHandler(this.optCategories_CheckedChanged);
			// 
			// txtNewWeight
			// 
			this.txtNewWeight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtNewWeight.Location = new System.Drawing.Point(168, 62);
			this.txtNewWeight.Name = "txtNewWeight";
			this.txtNewWeight.Size = new System.Drawing.Size(281, 20);
			this.txtNewWeight.TabIndex = 5;
			// 
			// cboCategories
			// 
			cboCategories.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			cboCategories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cboCategories.FormattingEnabled = true;
			cboCategories.Location = new System.Drawing.Point(168, 93);
			cboCategories.MaxDropDownItems = 50;
			cboCategories.Name = "cboCategories";
			cboCategories.Size = new System.Drawing.Size(281, 21);
			cboCategories.TabIndex = 6;
			cboCategories.SelectedIndexChanged += new System.EventHandler(this.cboCategories_SelectedIndexChanged);
			// 
			// dataGridViewTextBoxColumn1
			// 
			this.dataGridViewTextBoxColumn1.HeaderText = "RespNum";
			this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
			this.dataGridViewTextBoxColumn1.Width = 200;
			// 
			// dataGridViewTextBoxColumn2
			// 
			this.dataGridViewTextBoxColumn2.HeaderText = "Value";
			this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
			this.dataGridViewTextBoxColumn2.Width = 250;
			// 
			// fpWeights
			// 
			this.fpWeights.AccessibleDescription = "fpWeights, Sheet, Row 0, Column 0, ";
			this.fpWeights.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.fpWeights.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
			this.fpWeights.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
			this.fpWeights.EditModeReplace = true;
			this.fpWeights.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpWeights.Location = new System.Drawing.Point(0, 122);
			this.fpWeights.Name = "fpWeights";
			this.fpWeights.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
			this.fpWeights.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpWeights_Sheet});
			this.fpWeights.Size = new System.Drawing.Size(449, 259);
			this.fpWeights.TabIndex = 7;
			this.fpWeights.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this.fpWeights.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fpWeights_KeyDown);
			this.fpWeights.InterfaceRenderer = BRASATEC.ZaldeVia.Modules.GlobalMethods.ValletecInterfaceRenderer;
			// 
			// fpWeights_Sheet
			// 
			this.fpWeights_Sheet.Reset();
			this.fpWeights_Sheet.SheetName = "Sheet";
			this.fpWeights_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
			// Formulas and custom names must be loaded with R1C1 reference style
			this.fpWeights_Sheet.ColumnCount = 2;
			this.fpWeights_Sheet.RowCount = 5;
			this.fpWeights_Sheet.RowHeader.Visible = false;
			this.fpWeights_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
			// 
			// lblCategories
			// 
			this.lblCategories.Location = new System.Drawing.Point(3, 93);
			this.lblCategories.Name = "lblCategories";
			this.lblCategories.Size = new System.Drawing.Size(159, 21);
			this.lblCategories.TabIndex = 8;
			this.lblCategories.Text = "Use categories from";
			this.lblCategories.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblNewWeight
			// 
			this.lblNewWeight.Location = new System.Drawing.Point(3, 62);
			this.lblNewWeight.Name = "lblNewWeight";
			this.lblNewWeight.Size = new System.Drawing.Size(159, 21);
			this.lblNewWeight.TabIndex = 9;
			this.lblNewWeight.Text = "New weight name";
			this.lblNewWeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// RespondentWeighting
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.lblNewWeight);
			this.Controls.Add(this.lblCategories);
			this.Controls.Add(this.fpWeights);
			this.Controls.Add(this.cboCategories);
			this.Controls.Add(this.txtNewWeight);
			this.Controls.Add(this.optCategories);
			this.Controls.Add(this.optWeights);
			this.Controls.Add(cboWeightVariables);
			this.Name = "RespondentWeighting";
			this.Size = new System.Drawing.Size(449, 381);
			this.Resize += new System.EventHandler(this.RespondentWeighting_Resize);
			((System.ComponentModel.ISupportInitialize)(this.fpWeights)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpWeights_Sheet)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private System.Windows.Forms.ComboBox cboWeightVariables;
		private System.Windows.Forms.RadioButton optWeights;
		private System.Windows.Forms.RadioButton optCategories;
		private System.Windows.Forms.TextBox txtNewWeight;
		private System.Windows.Forms.ComboBox cboCategories;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
		private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
		private FarPoint.Win.Spread.FpSpread fpWeights;
		private FarPoint.Win.Spread.SheetView fpWeights_Sheet;
		private System.Windows.Forms.Label lblCategories;
		private System.Windows.Forms.Label lblNewWeight;
	}
}
