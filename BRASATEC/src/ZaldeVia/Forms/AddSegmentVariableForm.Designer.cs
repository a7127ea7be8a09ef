using System.ComponentModel;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Forms
{
    partial class AddSegmentVariableForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            FarPoint.Win.Spread.CellType.ComboBoxCellType comboBoxCellType1 = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
            FarPoint.Win.Spread.CellType.RegularExpressionCellType regularExpressionCellType1 = new FarPoint.Win.Spread.CellType.RegularExpressionCellType();
            this.txtVariableName = new BRASATEC.ZaldeVia.Controls.NameMaskEdit();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.lblVariableName = new System.Windows.Forms.Label();
            this.fraCategories = new System.Windows.Forms.GroupBox();
            this.cmdVerify = new System.Windows.Forms.Button();
            this.cmdCut = new System.Windows.Forms.Button();
            this.cmdAddRows = new System.Windows.Forms.Button();
            this.fpSegment = new FarPoint.Win.Spread.FpSpread();
            this.fpSegment_Sheet = new FarPoint.Win.Spread.SheetView();
            this.cmdPaste = new System.Windows.Forms.Button();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.cmdDeleteRow = new System.Windows.Forms.Button();
            this.cmdFilter = new System.Windows.Forms.Button();
            this.mainToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.fraCategories.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSegment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSegment_Sheet)).BeginInit();
            this.SuspendLayout();
            // 
            // txtVariableName
            // 
            this.txtVariableName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVariableName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtVariableName.Location = new System.Drawing.Point(15, 28);
            this.txtVariableName.Name = "txtVariableName";
            this.txtVariableName.Size = new System.Drawing.Size(360, 20);
            this.txtVariableName.TabIndex = 1;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(285, 353);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(90, 25);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(189, 353);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(90, 25);
            this.cmdOK.TabIndex = 3;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // lblVariableName
            // 
            this.lblVariableName.AutoSize = true;
            this.lblVariableName.Location = new System.Drawing.Point(12, 9);
            this.lblVariableName.Name = "lblVariableName";
            this.lblVariableName.Size = new System.Drawing.Size(79, 13);
            this.lblVariableName.TabIndex = 0;
            this.lblVariableName.Text = "Variable Name:";
            // 
            // fraCategories
            // 
            this.fraCategories.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fraCategories.Controls.Add(this.cmdVerify);
            this.fraCategories.Controls.Add(this.cmdCut);
            this.fraCategories.Controls.Add(this.cmdAddRows);
            this.fraCategories.Controls.Add(this.fpSegment);
            this.fraCategories.Controls.Add(this.cmdPaste);
            this.fraCategories.Controls.Add(this.cmdCopy);
            this.fraCategories.Controls.Add(this.cmdDeleteRow);
            this.fraCategories.Location = new System.Drawing.Point(15, 54);
            this.fraCategories.Name = "fraCategories";
            this.fraCategories.Size = new System.Drawing.Size(360, 280);
            this.fraCategories.TabIndex = 2;
            this.fraCategories.TabStop = false;
            this.fraCategories.Text = "Categories";
            // 
            // cmdVerify
            // 
            this.cmdVerify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdVerify.BackColor = System.Drawing.SystemColors.Control;
            this.cmdVerify.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdVerify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdVerify.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdVerify.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_ok_red_24;
            this.cmdVerify.Location = new System.Drawing.Point(321, 213);
            this.cmdVerify.Name = "cmdVerify";
            this.cmdVerify.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdVerify.Size = new System.Drawing.Size(33, 33);
            this.cmdVerify.TabIndex = 11;
            this.cmdVerify.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mainToolTip.SetToolTip(this.cmdVerify, "Verify Logic and Values");
            this.cmdVerify.UseVisualStyleBackColor = true;
            this.cmdVerify.Click += new System.EventHandler(this.cmdVerify_Click);
            // 
            // cmdCut
            // 
            this.cmdCut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCut.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCut.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdCut.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.cmdCut.Location = new System.Drawing.Point(321, 96);
            this.cmdCut.Name = "cmdCut";
            this.cmdCut.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCut.Size = new System.Drawing.Size(33, 33);
            this.cmdCut.TabIndex = 4;
            this.cmdCut.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mainToolTip.SetToolTip(this.cmdCut, "Cut");
            this.cmdCut.UseVisualStyleBackColor = true;
            this.cmdCut.Click += new System.EventHandler(this.cmdCut_Click);
            // 
            // cmdAddRows
            // 
            this.cmdAddRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAddRows.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddRows.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddRows.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddRows.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_add_24;
            this.cmdAddRows.Location = new System.Drawing.Point(321, 19);
            this.cmdAddRows.Name = "cmdAddRows";
            this.cmdAddRows.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddRows.Size = new System.Drawing.Size(33, 33);
            this.cmdAddRows.TabIndex = 2;
            this.cmdAddRows.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mainToolTip.SetToolTip(this.cmdAddRows, "Add Row");
            this.cmdAddRows.UseVisualStyleBackColor = true;
            this.cmdAddRows.Click += new System.EventHandler(this.cmdAddRows_Click);
            // 
            // fpSegment
            // 
            this.fpSegment.AccessibleDescription = "fpSegment, Sheet1, Row 0, Column 0, ";
            this.fpSegment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpSegment.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpSegment.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Always;
            this.fpSegment.EditModeReplace = true;
            this.fpSegment.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpSegment.Location = new System.Drawing.Point(6, 19);
            this.fpSegment.Name = "fpSegment";
            this.fpSegment.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Always;
            this.fpSegment.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpSegment_Sheet});
            this.fpSegment.Size = new System.Drawing.Size(309, 255);
            this.fpSegment.TabIndex = 0;
            this.fpSegment.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpSegment.ComboSelChange += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.fpSegment_ComboSelChange);
            this.fpSegment.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fpSegment_KeyDown);
            // 
            // fpSegment_Sheet
            // 
            this.fpSegment_Sheet.Reset();
            this.fpSegment_Sheet.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.fpSegment_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpSegment_Sheet.ColumnCount = 2;
            this.fpSegment_Sheet.RowCount = 15;
            this.fpSegment_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Filter";
            this.fpSegment_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "Value";
            comboBoxCellType1.ButtonAlign = FarPoint.Win.ButtonAlign.Right;
            this.fpSegment_Sheet.Columns.Get(0).CellType = comboBoxCellType1;
            this.fpSegment_Sheet.Columns.Get(0).Label = "Filter";
            this.fpSegment_Sheet.Columns.Get(0).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.NotSet;
            this.fpSegment_Sheet.Columns.Get(0).Width = 175F;
            regularExpressionCellType1.RegularExpression = "^-?\\d{0,9}(?>\\.\\d{0,15})?$";
            this.fpSegment_Sheet.Columns.Get(1).CellType = regularExpressionCellType1;
            this.fpSegment_Sheet.Columns.Get(1).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.NotSet;
            this.fpSegment_Sheet.Columns.Get(1).Label = "Value";
            this.fpSegment_Sheet.Columns.Get(1).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.NotSet;
            this.fpSegment_Sheet.Columns.Get(1).Width = 70F;
            this.fpSegment_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // cmdPaste
            // 
            this.cmdPaste.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdPaste.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPaste.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdPaste.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.cmdPaste.Location = new System.Drawing.Point(321, 174);
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPaste.Size = new System.Drawing.Size(33, 33);
            this.cmdPaste.TabIndex = 6;
            this.cmdPaste.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mainToolTip.SetToolTip(this.cmdPaste, "Paste");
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
            this.cmdCopy.Location = new System.Drawing.Point(321, 135);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopy.Size = new System.Drawing.Size(33, 33);
            this.cmdCopy.TabIndex = 5;
            this.cmdCopy.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mainToolTip.SetToolTip(this.cmdCopy, "Copy");
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // cmdDeleteRow
            // 
            this.cmdDeleteRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDeleteRow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteRow.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteRow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteRow.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
            this.cmdDeleteRow.Location = new System.Drawing.Point(321, 57);
            this.cmdDeleteRow.Name = "cmdDeleteRow";
            this.cmdDeleteRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteRow.Size = new System.Drawing.Size(33, 33);
            this.cmdDeleteRow.TabIndex = 3;
            this.cmdDeleteRow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.mainToolTip.SetToolTip(this.cmdDeleteRow, "Delete Selected Rows");
            this.cmdDeleteRow.UseVisualStyleBackColor = true;
            this.cmdDeleteRow.Click += new System.EventHandler(this.cmdDeleteRow_Click);
            // 
            // cmdFilter
            // 
            this.cmdFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdFilter.Location = new System.Drawing.Point(21, 353);
            this.cmdFilter.Name = "cmdFilter";
            this.cmdFilter.Size = new System.Drawing.Size(117, 25);
            this.cmdFilter.TabIndex = 1;
            this.cmdFilter.Text = "Manage Filters...";
            this.cmdFilter.UseVisualStyleBackColor = true;
            this.cmdFilter.Click += new System.EventHandler(this.cmdFilter_Click);
            // 
            // AddSegmentVariableForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(387, 413);
            this.ControlBox = false;
            this.Controls.Add(this.cmdFilter);
            this.Controls.Add(this.txtVariableName);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lblVariableName);
            this.Controls.Add(this.fraCategories);
            this.MinimumSize = new System.Drawing.Size(403, 429);
            this.Name = "AddSegmentVariableForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Segment Variable Column";
            this.Load += new System.EventHandler(this.AddSegmentVariableForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AddSegmentVariableForm_HelpRequested);
            this.fraCategories.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpSegment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSegment_Sheet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private BRASATEC.ZaldeVia.Controls.NameMaskEdit txtVariableName;
        private Button cmdCancel;
        private Button cmdOK;
        private Label lblVariableName;
        private GroupBox fraCategories;
        private Button cmdFilter;
        private Button cmdCut;
        private Button cmdAddRows;
        private FarPoint.Win.Spread.FpSpread fpSegment;
        private FarPoint.Win.Spread.SheetView fpSegment_Sheet;
        private Button cmdPaste;
        private Button cmdCopy;
        private Button cmdDeleteRow;
        private ToolTip mainToolTip;
        private Button cmdVerify;
    }
}
