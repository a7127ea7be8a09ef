#pragma warning disable CS0618

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms {

    partial class AddVariableForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            FarPoint.Win.Spread.CellType.NumberCellType numberCellType1 = new FarPoint.Win.Spread.CellType.NumberCellType();
            this.lblVariableName = new System.Windows.Forms.Label();
            this.lblDataType = new System.Windows.Forms.Label();
            this.cboDataType = new System.Windows.Forms.ComboBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.txtVariableName = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.VariableNameTextBox();
            this.lblNumCategories = new System.Windows.Forms.Label();
            this.nudNumCategories = new System.Windows.Forms.NumericUpDown();
            this.fraCategories = new System.Windows.Forms.GroupBox();
            this.cmdCut = new System.Windows.Forms.Button();
            this.fpMerged = new FarPoint.Win.Spread.FpSpread();
            this.fpMerged_Sheet = new FarPoint.Win.Spread.SheetView();
            this.cmdPaste = new System.Windows.Forms.Button();
            this.cmdCopy = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCategories)).BeginInit();
            this.fraCategories.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpMerged)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpMerged_Sheet)).BeginInit();
            this.SuspendLayout();
            // 
            // lblVariableName
            // 
            this.lblVariableName.AutoSize = true;
            this.lblVariableName.Location = new System.Drawing.Point(15, 10);
            this.lblVariableName.Name = "lblVariableName";
            this.lblVariableName.Size = new System.Drawing.Size(79, 13);
            this.lblVariableName.TabIndex = 0;
            this.lblVariableName.Text = "Variable Name:";
            // 
            // lblDataType
            // 
            this.lblDataType.AutoSize = true;
            this.lblDataType.Location = new System.Drawing.Point(15, 62);
            this.lblDataType.Name = "lblDataType";
            this.lblDataType.Size = new System.Drawing.Size(60, 13);
            this.lblDataType.TabIndex = 2;
            this.lblDataType.Text = "Data Type:";
            // 
            // cboDataType
            // 
            this.cboDataType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDataType.FormattingEnabled = true;
            this.cboDataType.Items.AddRange(new object[] {
            "Categorical",
            "Continuous",
            "Text"});
            this.cboDataType.Location = new System.Drawing.Point(18, 84);
            this.cboDataType.Name = "cboDataType";
            this.cboDataType.Size = new System.Drawing.Size(360, 21);
            this.cboDataType.TabIndex = 3;
            this.cboDataType.SelectedIndexChanged += new System.EventHandler(this.cboDataType_SelectedIndexChanged);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(189, 389);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(90, 25);
            this.cmdOK.TabIndex = 7;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(288, 389);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(90, 25);
            this.cmdCancel.TabIndex = 8;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // txtVariableName
            // 
            this.txtVariableName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVariableName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVariableName.Location = new System.Drawing.Point(18, 29);
            this.txtVariableName.Name = "txtVariableName";
            this.txtVariableName.Size = new System.Drawing.Size(360, 20);
            this.txtVariableName.TabIndex = 1;
            // 
            // lblNumCategories
            // 
            this.lblNumCategories.AutoSize = true;
            this.lblNumCategories.Location = new System.Drawing.Point(15, 120);
            this.lblNumCategories.Name = "lblNumCategories";
            this.lblNumCategories.Size = new System.Drawing.Size(112, 13);
            this.lblNumCategories.TabIndex = 4;
            this.lblNumCategories.Text = "Number of Categories:";
            // 
            // nudNumCategories
            // 
            this.nudNumCategories.Location = new System.Drawing.Point(18, 139);
            this.nudNumCategories.Maximum = new decimal(new int[] {
            50000,
            0,
            0,
            0});
            this.nudNumCategories.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNumCategories.Name = "nudNumCategories";
            this.nudNumCategories.Size = new System.Drawing.Size(76, 20);
            this.nudNumCategories.TabIndex = 5;
            this.nudNumCategories.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudNumCategories.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.nudNumCategories.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudNumCategories.ValueChanged += new System.EventHandler(this.nudNumCategories_ValueChanged);
            // 
            // fraCategories
            // 
            this.fraCategories.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fraCategories.Controls.Add(this.cmdCut);
            this.fraCategories.Controls.Add(this.fpMerged);
            this.fraCategories.Controls.Add(this.cmdPaste);
            this.fraCategories.Controls.Add(this.cmdCopy);
            this.fraCategories.Location = new System.Drawing.Point(18, 175);
            this.fraCategories.Name = "fraCategories";
            this.fraCategories.Size = new System.Drawing.Size(360, 208);
            this.fraCategories.TabIndex = 6;
            this.fraCategories.TabStop = false;
            this.fraCategories.Text = "Categories";
            // 
            // cmdCut
            // 
            this.cmdCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCut.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCut.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCut.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.cmdCut.Location = new System.Drawing.Point(321, 19);
            this.cmdCut.Name = "cmdCut";
            this.cmdCut.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCut.Size = new System.Drawing.Size(33, 33);
            this.cmdCut.TabIndex = 1;
            this.cmdCut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCut.UseVisualStyleBackColor = true;
            this.cmdCut.Click += new System.EventHandler(this.cmdCut_Click);
            // 
            // fpMerged
            // 
            this.fpMerged.AccessibleDescription = "fpMerged, Sheet, Row 0, Column 1, ";
            this.fpMerged.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpMerged.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.AllHeaders;
            this.fpMerged.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpMerged.EditModeReplace = true;
            this.fpMerged.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpMerged.Location = new System.Drawing.Point(6, 19);
            this.fpMerged.Name = "fpMerged";
            this.fpMerged.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpMerged.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpMerged_Sheet});
            this.fpMerged.Size = new System.Drawing.Size(309, 183);
            this.fpMerged.TabIndex = 0;
            this.fpMerged.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpMerged.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fpMerged_KeyDown);
            // 
            // fpMerged_Sheet
            // 
            this.fpMerged_Sheet.Reset();
            this.fpMerged_Sheet.SheetName = "Sheet";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.fpMerged_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpMerged_Sheet.ColumnCount = 2;
            this.fpMerged_Sheet.RowCount = 2;
            this.fpMerged_Sheet.ActiveColumnIndex = 1;
            this.fpMerged_Sheet.AllowNoteEdit = false;
            this.fpMerged_Sheet.AutoCalculation = false;
            this.fpMerged_Sheet.AutoGenerateColumns = false;
            this.fpMerged_Sheet.AutoSortFrozenRows = false;
            this.fpMerged_Sheet.AutoSortTrailingFrozenRows = false;
            this.fpMerged_Sheet.AutoUpdateNotes = false;
            this.fpMerged_Sheet.Cells.Get(0, 1).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
            this.fpMerged_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Label";
            this.fpMerged_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "Value";
            this.fpMerged_Sheet.Columns.Get(0).Label = "Label";
            this.fpMerged_Sheet.Columns.Get(0).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
            this.fpMerged_Sheet.Columns.Get(0).Width = 140F;
            numberCellType1.DecimalPlaces = 0;
            numberCellType1.EnableSubEditor = false;
            numberCellType1.FixedPoint = false;
            numberCellType1.LeadingZero = FarPoint.Win.Spread.CellType.LeadingZero.Yes;
            numberCellType1.MaximumValue = 999999999D;
            numberCellType1.MinimumValue = -999999999D;
            this.fpMerged_Sheet.Columns.Get(1).CellType = numberCellType1;
            this.fpMerged_Sheet.Columns.Get(1).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
            this.fpMerged_Sheet.Columns.Get(1).Label = "Value";
            this.fpMerged_Sheet.Columns.Get(1).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
            this.fpMerged_Sheet.Columns.Get(1).Width = 80F;
            this.fpMerged_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // cmdPaste
            // 
            this.cmdPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdPaste.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPaste.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPaste.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.cmdPaste.Location = new System.Drawing.Point(321, 97);
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPaste.Size = new System.Drawing.Size(33, 33);
            this.cmdPaste.TabIndex = 3;
            this.cmdPaste.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdPaste.UseVisualStyleBackColor = true;
            this.cmdPaste.Click += new System.EventHandler(this.cmdPaste_Click);
            // 
            // cmdCopy
            // 
            this.cmdCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCopy.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopy.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.cmdCopy.Location = new System.Drawing.Point(321, 58);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopy.Size = new System.Drawing.Size(33, 33);
            this.cmdCopy.TabIndex = 2;
            this.cmdCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // AddVariableForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(390, 426);
            this.ControlBox = false;
            this.Controls.Add(this.lblNumCategories);
            this.Controls.Add(this.nudNumCategories);
            this.Controls.Add(this.fraCategories);
            this.Controls.Add(this.txtVariableName);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cboDataType);
            this.Controls.Add(this.lblDataType);
            this.Controls.Add(this.lblVariableName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AddVariableForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Variable Column";
            this.Load += new System.EventHandler(this.AddMergedVariableForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudNumCategories)).EndInit();
            this.fraCategories.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpMerged)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpMerged_Sheet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblVariableName;
        private System.Windows.Forms.Label lblDataType;
        private System.Windows.Forms.ComboBox cboDataType;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.VariableNameTextBox txtVariableName;
        private System.Windows.Forms.Label lblNumCategories;
        private System.Windows.Forms.NumericUpDown nudNumCategories;
        private System.Windows.Forms.GroupBox fraCategories;
        private System.Windows.Forms.Button cmdCut;
        private FarPoint.Win.Spread.FpSpread fpMerged;
        private FarPoint.Win.Spread.SheetView fpMerged_Sheet;
        private System.Windows.Forms.Button cmdPaste;
        private System.Windows.Forms.Button cmdCopy;
    }
}
