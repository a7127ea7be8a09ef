namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	partial class AutoFiltersForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Label _selectedTypeLabel;
		private System.Windows.Forms.ListBox _createFromListBox;
		private System.Windows.Forms.Label _createLabel;
		private System.Windows.Forms.Label _createFromLabel;
		private FarPoint.Win.Spread.FpSpread _filtersSpread;
		private FarPoint.Win.Spread.SheetView _filtersSpread_Sheet;
		private System.Windows.Forms.Button _cancelButton;
		private System.Windows.Forms.Button _okButton;
		private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			FarPoint.Win.Spread.CellType.CheckBoxCellType checkBoxCellType1 = new FarPoint.Win.Spread.CellType.CheckBoxCellType();
			this._selectedTypeLabel = new System.Windows.Forms.Label();
			this._createFromListBox = new System.Windows.Forms.ListBox();
			this._createLabel = new System.Windows.Forms.Label();
			this._createFromLabel = new System.Windows.Forms.Label();
			this._filtersSpread = new FarPoint.Win.Spread.FpSpread();
			this._filtersSpread_Sheet = new FarPoint.Win.Spread.SheetView();
			this._cancelButton = new System.Windows.Forms.Button();
			this._okButton = new System.Windows.Forms.Button();
			this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this._filtersSpread)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._filtersSpread_Sheet)).BeginInit();
			this._mainTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _selectedTypeLabel
			// 
			this._selectedTypeLabel.AutoSize = true;
			this._selectedTypeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._selectedTypeLabel.Location = new System.Drawing.Point(3, 404);
			this._selectedTypeLabel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
			this._selectedTypeLabel.Name = "_selectedTypeLabel";
			this._selectedTypeLabel.Size = new System.Drawing.Size(244, 13);
			this._selectedTypeLabel.TabIndex = 6;
			this._selectedTypeLabel.Text = "Selected type:";
			// 
			// _createFromListBox
			// 
			this._createFromListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._createFromListBox.FormattingEnabled = true;
			this._createFromListBox.Location = new System.Drawing.Point(3, 16);
			this._createFromListBox.Name = "_createFromListBox";
			this._createFromListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._createFromListBox.Size = new System.Drawing.Size(244, 380);
			this._createFromListBox.TabIndex = 3;
			this._createFromListBox.SelectedValueChanged += new System.EventHandler(this.AutomaticCreateFrom_SelectedValueChanged);
			// 
			// _createLabel
			// 
			this._createLabel.AutoSize = true;
			this._mainTableLayoutPanel.SetColumnSpan(this._createLabel, 3);
			this._createLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._createLabel.Location = new System.Drawing.Point(253, 0);
			this._createLabel.Name = "_createLabel";
			this._createLabel.Size = new System.Drawing.Size(418, 13);
			this._createLabel.TabIndex = 2;
			this._createLabel.Text = "Please check the filters to create:";
			// 
			// _createFromLabel
			// 
			this._createFromLabel.AutoSize = true;
			this._createFromLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._createFromLabel.Location = new System.Drawing.Point(3, 0);
			this._createFromLabel.Name = "_createFromLabel";
			this._createFromLabel.Size = new System.Drawing.Size(244, 13);
			this._createFromLabel.TabIndex = 1;
			this._createFromLabel.Text = "Create filters from:";
			// 
			// _filtersSpread
			// 
			this._filtersSpread.AccessibleDescription = "fpFilters, Sheet1, Row 0, Column 0, ";
			this._filtersSpread.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
			this._mainTableLayoutPanel.SetColumnSpan(this._filtersSpread, 3);
			this._filtersSpread.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
			this._filtersSpread.Dock = System.Windows.Forms.DockStyle.Fill;
			this._filtersSpread.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			this._filtersSpread.Location = new System.Drawing.Point(253, 16);
			this._filtersSpread.Name = "_filtersSpread";
			this._filtersSpread.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
			this._filtersSpread.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
			this._filtersSpread_Sheet});
			this._filtersSpread.Size = new System.Drawing.Size(418, 380);
			this._filtersSpread.TabIndex = 4;
			this._filtersSpread.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
			// 
			// _filtersSpread_Sheet
			// 
			this._filtersSpread_Sheet.Reset();
			this._filtersSpread_Sheet.SheetName = "Sheet1";
			// Formulas and custom names must be loaded with R1C1 reference style
			this._filtersSpread_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
			this._filtersSpread_Sheet.ColumnCount = 4;
			this._filtersSpread_Sheet.RowCount = 0;
			this._filtersSpread_Sheet.ActiveColumnIndex = -1;
			this._filtersSpread_Sheet.ActiveRowIndex = -1;
			this._filtersSpread_Sheet.ColumnHeader.AutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
			this._filtersSpread_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Create";
			this._filtersSpread_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "Name";
			this._filtersSpread_Sheet.ColumnHeader.Cells.Get(0, 2).Value = "Logic";
			this._filtersSpread_Sheet.ColumnHeader.Cells.Get(0, 3).Value = "Comment";
			checkBoxCellType1.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.Normal, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.Center, FarPoint.Win.VerticalAlignment.Center);
			this._filtersSpread_Sheet.Columns.Get(0).CellType = checkBoxCellType1;
			this._filtersSpread_Sheet.Columns.Get(0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;
			this._filtersSpread_Sheet.Columns.Get(0).Label = "Create";
			this._filtersSpread_Sheet.Columns.Get(0).Width = 50F;
			this._filtersSpread_Sheet.Columns.Get(1).Label = "Name";
			this._filtersSpread_Sheet.Columns.Get(1).Width = 100F;
			this._filtersSpread_Sheet.Columns.Get(2).Label = "Logic";
			this._filtersSpread_Sheet.Columns.Get(2).Width = 125F;
			this._filtersSpread_Sheet.Columns.Get(3).Label = "Comment";
			this._filtersSpread_Sheet.Columns.Get(3).Width = 125F;
			this._filtersSpread_Sheet.RowHeader.AutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
			this._filtersSpread_Sheet.RowHeader.Columns.Default.Resizable = false;
			this._filtersSpread_Sheet.RowHeader.Visible = false;
			this._filtersSpread_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(575, 425);
			this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(89, 23);
			this._cancelButton.TabIndex = 8;
			this._cancelButton.Text = "&Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			this._cancelButton.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// _okButton
			// 
			this._okButton.Location = new System.Drawing.Point(480, 425);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(89, 23);
			this._okButton.TabIndex = 7;
			this._okButton.Text = "&OK";
			this._okButton.UseVisualStyleBackColor = true;
			this._okButton.Click += new System.EventHandler(this.OK_Click);
			// 
			// _mainTableLayoutPanel
			// 
			this._mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this._mainTableLayoutPanel.ColumnCount = 4;
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._mainTableLayoutPanel.Controls.Add(this._createFromLabel, 0, 0);
			this._mainTableLayoutPanel.Controls.Add(this._filtersSpread, 1, 1);
			this._mainTableLayoutPanel.Controls.Add(this._createFromListBox, 0, 1);
			this._mainTableLayoutPanel.Controls.Add(this._selectedTypeLabel, 0, 2);
			this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 3, 3);
			this._mainTableLayoutPanel.Controls.Add(this._createLabel, 1, 0);
			this._mainTableLayoutPanel.Controls.Add(this._okButton, 2, 3);
			this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
			this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
			this._mainTableLayoutPanel.RowCount = 4;
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.Size = new System.Drawing.Size(674, 451);
			this._mainTableLayoutPanel.TabIndex = 0;
			// 
			// AutoFiltersForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(684, 461);
			this.ControlBox = false;
			this.Controls.Add(this._mainTableLayoutPanel);
			this.MinimumSize = new System.Drawing.Size(600, 400);
			this.Name = "AutoFiltersForm";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Automatic Filters";
			((System.ComponentModel.ISupportInitialize)(this._filtersSpread)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._filtersSpread_Sheet)).EndInit();
			this._mainTableLayoutPanel.ResumeLayout(false);
			this._mainTableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
