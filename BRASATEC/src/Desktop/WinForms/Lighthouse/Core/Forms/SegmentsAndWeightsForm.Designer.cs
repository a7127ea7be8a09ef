using LighthouseStudio.Core.Properties;
using System.ComponentModel;
using System.Windows.Forms;
using Keys = System.Windows.Forms.Keys;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    using Controls;

	public partial class SegmentsAndWeightsForm
	{
        private IContainer components;
        #region Windows Form Designer generated code
        private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.GroupBox fraSegmentsWeights;
		private System.Windows.Forms.Button cmdDelete;
		private System.Windows.Forms.Button cmdAddWeight;
		private System.Windows.Forms.Button cmdAddSegment;
		private System.Windows.Forms.Button cmdPasteSegment;
		private System.Windows.Forms.Button cmdCopySegment;
		private System.Windows.Forms.Button cmdCutSegment;
		private VariableNameTextBox txtVariableName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.GroupBox fraCategories;
		private System.Windows.Forms.Button cmdFilter;
		private System.Windows.Forms.Button cmdCutCategory;
		private System.Windows.Forms.Button cmdAddRows;
		private FarPoint.Win.Spread.FpSpread fpSegment;
		private FarPoint.Win.Spread.SheetView fpSegment_Sheet;
        private System.Windows.Forms.Button cmdPasteCategory;
		private System.Windows.Forms.Button cmdCopyCategory;
        private System.Windows.Forms.Button cmdDeleteRow;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ListView lvSegments;
        private System.Windows.Forms.ColumnHeader columnName;
        private System.Windows.Forms.Button cmdVerify;
        private System.Windows.Forms.ToolTip toolTip;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SegmentsAndWeightsForm));
            FarPoint.Win.Spread.CellType.ComboBoxCellType comboBoxCellType1 = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
            FarPoint.Win.Spread.CellType.RegularExpressionCellType regularExpressionCellType1 = new FarPoint.Win.Spread.CellType.RegularExpressionCellType();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.fraSegmentsWeights = new System.Windows.Forms.GroupBox();
            this.lvSegments = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.cmdPasteSegment = new System.Windows.Forms.Button();
            this.cmdCopySegment = new System.Windows.Forms.Button();
            this.cmdCutSegment = new System.Windows.Forms.Button();
            this.cmdDelete = new System.Windows.Forms.Button();
            this.cmdAddWeight = new System.Windows.Forms.Button();
            this.cmdAddSegment = new System.Windows.Forms.Button();
            this.txtVariableName = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.VariableNameTextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.fraCategories = new System.Windows.Forms.GroupBox();
            this.cmdVerify = new System.Windows.Forms.Button();
            this.cmdCutCategory = new System.Windows.Forms.Button();
            this.cmdAddRows = new System.Windows.Forms.Button();
            this.fpSegment = new FarPoint.Win.Spread.FpSpread();
            this.fpSegment_Sheet = new FarPoint.Win.Spread.SheetView();
            this.cmdPasteCategory = new System.Windows.Forms.Button();
            this.cmdCopyCategory = new System.Windows.Forms.Button();
            this.cmdDeleteRow = new System.Windows.Forms.Button();
            this.cmdFilter = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.fraSegmentsWeights.SuspendLayout();
            this.fraCategories.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fpSegment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSegment_Sheet)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
            this.cmdOK.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdOK.Location = new System.Drawing.Point(537, 439);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdOK.Size = new System.Drawing.Size(81, 25);
            this.cmdOK.TabIndex = 3;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCancel.Location = new System.Drawing.Point(625, 439);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCancel.Size = new System.Drawing.Size(81, 25);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.Location = new System.Drawing.Point(6, 6);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.fraSegmentsWeights);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.txtVariableName);
            this.splitContainer.Panel2.Controls.Add(this.lblName);
            this.splitContainer.Panel2.Controls.Add(this.fraCategories);
            this.splitContainer.Size = new System.Drawing.Size(700, 427);
            this.splitContainer.SplitterDistance = 250;
            this.splitContainer.TabIndex = 1;
            this.splitContainer.TabStop = false;
            // 
            // fraSegmentsWeights
            // 
            this.fraSegmentsWeights.Controls.Add(this.lvSegments);
            this.fraSegmentsWeights.Controls.Add(this.cmdPasteSegment);
            this.fraSegmentsWeights.Controls.Add(this.cmdCopySegment);
            this.fraSegmentsWeights.Controls.Add(this.cmdCutSegment);
            this.fraSegmentsWeights.Controls.Add(this.cmdDelete);
            this.fraSegmentsWeights.Controls.Add(this.cmdAddWeight);
            this.fraSegmentsWeights.Controls.Add(this.cmdAddSegment);
            this.fraSegmentsWeights.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fraSegmentsWeights.Location = new System.Drawing.Point(0, 0);
            this.fraSegmentsWeights.Name = "fraSegmentsWeights";
            this.fraSegmentsWeights.Size = new System.Drawing.Size(250, 427);
            this.fraSegmentsWeights.TabIndex = 0;
            this.fraSegmentsWeights.TabStop = false;
            this.fraSegmentsWeights.Text = "Segments and Weights";
            // 
            // lvSegments
            // 
            this.lvSegments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSegments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName});
            this.lvSegments.FullRowSelect = true;
            this.lvSegments.HideSelection = false;
            this.lvSegments.Location = new System.Drawing.Point(6, 19);
            this.lvSegments.Name = "lvSegments";
            this.lvSegments.Size = new System.Drawing.Size(199, 306);
            this.lvSegments.SmallImageList = this.imageList;
            this.lvSegments.TabIndex = 0;
            this.lvSegments.UseCompatibleStateImageBehavior = false;
            this.lvSegments.View = System.Windows.Forms.View.Details;
            this.lvSegments.Click += new System.EventHandler(this.lvSegments_Click);
            this.lvSegments.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvSegments_KeyDown);
			this.lvSegments.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvSegments_MouseMove);
            // 
            // columnName
            // 
            this.columnName.Text = "Name";
            this.columnName.Width = 195;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "weight");
            this.imageList.Images.SetKeyName(1, "segment");
            // 
            // cmdPasteSegment
            // 
            this.cmdPasteSegment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdPasteSegment.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPasteSegment.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPasteSegment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdPasteSegment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPasteSegment.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.cmdPasteSegment.Location = new System.Drawing.Point(211, 99);
            this.cmdPasteSegment.Name = "cmdPasteSegment";
            this.cmdPasteSegment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPasteSegment.Size = new System.Drawing.Size(33, 33);
            this.cmdPasteSegment.TabIndex = 3;
            this.cmdPasteSegment.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdPasteSegment.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip.SetToolTip(this.cmdPasteSegment, "Paste");
            this.cmdPasteSegment.UseVisualStyleBackColor = true;
            this.cmdPasteSegment.Click += new System.EventHandler(this.cmdPasteSegment_Click);
            // 
            // cmdCopySegment
            // 
            this.cmdCopySegment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCopySegment.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopySegment.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopySegment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdCopySegment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopySegment.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.cmdCopySegment.Location = new System.Drawing.Point(211, 59);
            this.cmdCopySegment.Name = "cmdCopySegment";
            this.cmdCopySegment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopySegment.Size = new System.Drawing.Size(33, 33);
            this.cmdCopySegment.TabIndex = 2;
            this.cmdCopySegment.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCopySegment.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip.SetToolTip(this.cmdCopySegment, "Copy");
            this.cmdCopySegment.UseVisualStyleBackColor = true;
            this.cmdCopySegment.Click += new System.EventHandler(this.cmdCopySegment_Click);
            // 
            // cmdCutSegment
            // 
            this.cmdCutSegment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCutSegment.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCutSegment.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCutSegment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdCutSegment.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCutSegment.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.cmdCutSegment.Location = new System.Drawing.Point(211, 19);
            this.cmdCutSegment.Name = "cmdCutSegment";
            this.cmdCutSegment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCutSegment.Size = new System.Drawing.Size(33, 33);
            this.cmdCutSegment.TabIndex = 1;
            this.cmdCutSegment.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdCutSegment.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip.SetToolTip(this.cmdCutSegment, "Cut");
            this.cmdCutSegment.UseVisualStyleBackColor = true;
            this.cmdCutSegment.Click += new System.EventHandler(this.cmdCutSegment_Click);
            // 
            // cmdDelete
            // 
            this.cmdDelete.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDelete.Location = new System.Drawing.Point(6, 393);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Size = new System.Drawing.Size(199, 25);
            this.cmdDelete.TabIndex = 6;
            this.cmdDelete.Text = "Delete";
            this.cmdDelete.UseVisualStyleBackColor = true;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // cmdAddWeight
            // 
            this.cmdAddWeight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAddWeight.Location = new System.Drawing.Point(6, 362);
            this.cmdAddWeight.Name = "cmdAddWeight";
            this.cmdAddWeight.Size = new System.Drawing.Size(199, 25);
            this.cmdAddWeight.TabIndex = 5;
            this.cmdAddWeight.Text = "Add Weight";
            this.cmdAddWeight.UseVisualStyleBackColor = true;
            this.cmdAddWeight.Click += new System.EventHandler(this.cmdAddWeight_Click);
            // 
            // cmdAddSegment
            // 
            this.cmdAddSegment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAddSegment.Location = new System.Drawing.Point(6, 331);
            this.cmdAddSegment.Name = "cmdAddSegment";
            this.cmdAddSegment.Size = new System.Drawing.Size(199, 25);
            this.cmdAddSegment.TabIndex = 4;
            this.cmdAddSegment.Text = "Add Segment";
            this.cmdAddSegment.UseVisualStyleBackColor = true;
            this.cmdAddSegment.Click += new System.EventHandler(this.cmdAddSegment_Click);
            // 
            // txtVariableName
            // 
            this.txtVariableName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVariableName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtVariableName.Location = new System.Drawing.Point(9, 26);
            this.txtVariableName.Name = "txtVariableName";
            this.txtVariableName.Size = new System.Drawing.Size(434, 20);
            this.txtVariableName.TabIndex = 1;
            this.txtVariableName.TextChanged += new System.EventHandler(this.txtVariableName_Change);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(8, 6);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(38, 13);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            // 
            // fraCategories
            // 
            this.fraCategories.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fraCategories.Controls.Add(this.cmdVerify);
            this.fraCategories.Controls.Add(this.cmdCutCategory);
            this.fraCategories.Controls.Add(this.cmdAddRows);
            this.fraCategories.Controls.Add(this.fpSegment);
            this.fraCategories.Controls.Add(this.cmdPasteCategory);
            this.fraCategories.Controls.Add(this.cmdCopyCategory);
            this.fraCategories.Controls.Add(this.cmdDeleteRow);
            this.fraCategories.Location = new System.Drawing.Point(9, 59);
            this.fraCategories.Name = "fraCategories";
            this.fraCategories.Size = new System.Drawing.Size(434, 365);
            this.fraCategories.TabIndex = 2;
            this.fraCategories.TabStop = false;
            this.fraCategories.Text = "Categories";
            // 
            // cmdVerify
            // 
            this.cmdVerify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdVerify.BackColor = System.Drawing.SystemColors.Control;
            this.cmdVerify.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdVerify.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdVerify.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdVerify.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_ok_red_24;
            this.cmdVerify.Location = new System.Drawing.Point(395, 213);
            this.cmdVerify.Name = "cmdVerify";
            this.cmdVerify.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdVerify.Size = new System.Drawing.Size(33, 33);
            this.cmdVerify.TabIndex = 6;
            this.cmdVerify.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.cmdVerify, "Verify Logic and Values");
            this.cmdVerify.UseVisualStyleBackColor = true;
            this.cmdVerify.Click += new System.EventHandler(this.cmdVerify_Click);
            // 
            // cmdCutCategory
            // 
            this.cmdCutCategory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCutCategory.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCutCategory.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCutCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdCutCategory.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCutCategory.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.cmdCutCategory.Location = new System.Drawing.Point(395, 96);
            this.cmdCutCategory.Name = "cmdCutCategory";
            this.cmdCutCategory.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCutCategory.Size = new System.Drawing.Size(33, 33);
            this.cmdCutCategory.TabIndex = 3;
            this.cmdCutCategory.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.cmdCutCategory, "Cut");
            this.cmdCutCategory.UseVisualStyleBackColor = true;
            this.cmdCutCategory.Click += new System.EventHandler(this.cmdCutCategory_Click);
            // 
            // cmdAddRows
            // 
            this.cmdAddRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAddRows.BackColor = System.Drawing.SystemColors.Control;
            this.cmdAddRows.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdAddRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdAddRows.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdAddRows.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_add_24;
            this.cmdAddRows.Location = new System.Drawing.Point(395, 19);
            this.cmdAddRows.Name = "cmdAddRows";
            this.cmdAddRows.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdAddRows.Size = new System.Drawing.Size(33, 33);
            this.cmdAddRows.TabIndex = 1;
            this.cmdAddRows.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.cmdAddRows, "Add Row");
            this.cmdAddRows.UseVisualStyleBackColor = true;
            this.cmdAddRows.Click += new System.EventHandler(this.cmdAddRows_Click);
            // 
            // fpSegment
            // 
            this.fpSegment.AccessibleDescription = "fpSegment, Sheet1, Row 0, Column 1, ";
            this.fpSegment.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpSegment.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpSegment.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpSegment.EditModeReplace = true;
            this.fpSegment.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
            this.fpSegment.Location = new System.Drawing.Point(6, 19);
            this.fpSegment.Name = "fpSegment";
            this.fpSegment.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpSegment.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpSegment_Sheet});
            this.fpSegment.Size = new System.Drawing.Size(383, 340);
            this.fpSegment.TabIndex = 0;
            this.fpSegment.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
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
            this.fpSegment_Sheet.RowCount = 20;
            this.fpSegment_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Filter";
            this.fpSegment_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "Value";
            comboBoxCellType1.ButtonAlign = FarPoint.Win.ButtonAlign.Left;
            comboBoxCellType1.MaxDrop = 20;
            this.fpSegment_Sheet.Columns.Get(0).CellType = comboBoxCellType1;
            this.fpSegment_Sheet.Columns.Get(0).Label = "Filter";
            this.fpSegment_Sheet.Columns.Get(0).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Bottom;
            this.fpSegment_Sheet.Columns.Get(0).Width = 200F;
            regularExpressionCellType1.RegularExpression = "^-?\\d{0,9}(?>\\.\\d{0,15})?$";
            this.fpSegment_Sheet.Columns.Get(1).CellType = regularExpressionCellType1;
            this.fpSegment_Sheet.Columns.Get(1).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
            this.fpSegment_Sheet.Columns.Get(1).Label = "Value";
            this.fpSegment_Sheet.Columns.Get(1).VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Bottom;
            this.fpSegment_Sheet.Columns.Get(1).Width = 100F;
            this.fpSegment_Sheet.RowHeader.Columns.Default.Resizable = false;
            this.fpSegment_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // cmdPasteCategory
            // 
            this.cmdPasteCategory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdPasteCategory.BackColor = System.Drawing.SystemColors.Control;
            this.cmdPasteCategory.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdPasteCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdPasteCategory.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdPasteCategory.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.cmdPasteCategory.Location = new System.Drawing.Point(395, 174);
            this.cmdPasteCategory.Name = "cmdPasteCategory";
            this.cmdPasteCategory.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdPasteCategory.Size = new System.Drawing.Size(33, 33);
            this.cmdPasteCategory.TabIndex = 5;
            this.cmdPasteCategory.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.cmdPasteCategory, "Paste");
            this.cmdPasteCategory.UseVisualStyleBackColor = true;
            this.cmdPasteCategory.Click += new System.EventHandler(this.cmdPasteCategory_Click);
            // 
            // cmdCopyCategory
            // 
            this.cmdCopyCategory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCopyCategory.BackColor = System.Drawing.SystemColors.Control;
            this.cmdCopyCategory.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdCopyCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdCopyCategory.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdCopyCategory.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.cmdCopyCategory.Location = new System.Drawing.Point(395, 135);
            this.cmdCopyCategory.Name = "cmdCopyCategory";
            this.cmdCopyCategory.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdCopyCategory.Size = new System.Drawing.Size(33, 33);
            this.cmdCopyCategory.TabIndex = 4;
            this.cmdCopyCategory.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.cmdCopyCategory, "Copy");
            this.cmdCopyCategory.UseVisualStyleBackColor = true;
            this.cmdCopyCategory.Click += new System.EventHandler(this.cmdCopyCategory_Click);
            // 
            // cmdDeleteRow
            // 
            this.cmdDeleteRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDeleteRow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteRow.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cmdDeleteRow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteRow.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
            this.cmdDeleteRow.Location = new System.Drawing.Point(395, 57);
            this.cmdDeleteRow.Name = "cmdDeleteRow";
            this.cmdDeleteRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteRow.Size = new System.Drawing.Size(33, 33);
            this.cmdDeleteRow.TabIndex = 2;
            this.cmdDeleteRow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.cmdDeleteRow, "Delete Selected Rows");
            this.cmdDeleteRow.UseVisualStyleBackColor = true;
            this.cmdDeleteRow.Click += new System.EventHandler(this.cmdDeleteRow_Click);
            // 
            // cmdFilter
            // 
            this.cmdFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdFilter.Location = new System.Drawing.Point(275, 439);
            this.cmdFilter.Name = "cmdFilter";
            this.cmdFilter.Size = new System.Drawing.Size(117, 25);
            this.cmdFilter.TabIndex = 2;
            this.cmdFilter.Text = "Edit Filters...";
            this.cmdFilter.UseVisualStyleBackColor = true;
            this.cmdFilter.Click += new System.EventHandler(this.cmdFilter_Click);
            // 
            // SegmentsAndWeightsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(718, 484);
            this.ControlBox = false;
            this.Controls.Add(this.cmdFilter);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.MinimumSize = new System.Drawing.Size(600, 500);
            this.Name = "SegmentsAndWeightsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Segments and Weights";
            this.Load += new System.EventHandler(this.SegmentsAndWeightsForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SegmentsAndWeightsForm_HelpRequested);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.fraSegmentsWeights.ResumeLayout(false);
            this.fraCategories.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fpSegment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpSegment_Sheet)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
