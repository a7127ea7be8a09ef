using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Forms
{
    partial class AutoFiltersForm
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

       #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            FarPoint.Win.Spread.CellType.CheckBoxCellType checkBoxCellType1 = new FarPoint.Win.Spread.CellType.CheckBoxCellType();
            this.lblAutomaticSelectedType = new System.Windows.Forms.Label();
            this.lbAutomaticCreateFrom = new System.Windows.Forms.ListBox();
            this.lblAutomaticCreate = new System.Windows.Forms.Label();
            this.lblAutomaticCreateFrom = new System.Windows.Forms.Label();
            this.fpAutomaticFilters = new FarPoint.Win.Spread.FpSpread();
            this.fpAutomaticFilters_Sheet = new FarPoint.Win.Spread.SheetView();
            this.lblAutomaticCreateFromMultiselect = new System.Windows.Forms.Label();
            this.lblAutomaticProgress = new System.Windows.Forms.Label();
            this.pbAutomatic = new System.Windows.Forms.ProgressBar();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.fpAutomaticFilters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpAutomaticFilters_Sheet)).BeginInit();
            this.SuspendLayout();
            // 
            // lblAutomaticSelectedType
            // 
            this.lblAutomaticSelectedType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblAutomaticSelectedType.AutoSize = true;
            this.lblAutomaticSelectedType.Location = new System.Drawing.Point(13, 388);
            this.lblAutomaticSelectedType.Name = "lblAutomaticSelectedType";
            this.lblAutomaticSelectedType.Size = new System.Drawing.Size(75, 13);
            this.lblAutomaticSelectedType.TabIndex = 12;
            this.lblAutomaticSelectedType.Text = "Selected type:";
            // 
            // lbAutomaticCreateFrom
            // 
            this.lbAutomaticCreateFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbAutomaticCreateFrom.FormattingEnabled = true;
            this.lbAutomaticCreateFrom.Location = new System.Drawing.Point(16, 30);
            this.lbAutomaticCreateFrom.Name = "lbAutomaticCreateFrom";
            this.lbAutomaticCreateFrom.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbAutomaticCreateFrom.Size = new System.Drawing.Size(254, 355);
            this.lbAutomaticCreateFrom.TabIndex = 9;
            this.lbAutomaticCreateFrom.SelectedValueChanged += new System.EventHandler(this.lbAutomaticCreateFrom_SelectedValueChanged);
            // 
            // lblAutomaticCreate
            // 
            this.lblAutomaticCreate.AutoSize = true;
            this.lblAutomaticCreate.Location = new System.Drawing.Point(273, 13);
            this.lblAutomaticCreate.Name = "lblAutomaticCreate";
            this.lblAutomaticCreate.Size = new System.Drawing.Size(165, 13);
            this.lblAutomaticCreate.TabIndex = 13;
            this.lblAutomaticCreate.Text = "Please check the filters to create:";
            // 
            // lblAutomaticCreateFrom
            // 
            this.lblAutomaticCreateFrom.AutoSize = true;
            this.lblAutomaticCreateFrom.Location = new System.Drawing.Point(13, 13);
            this.lblAutomaticCreateFrom.Name = "lblAutomaticCreateFrom";
            this.lblAutomaticCreateFrom.Size = new System.Drawing.Size(91, 13);
            this.lblAutomaticCreateFrom.TabIndex = 8;
            this.lblAutomaticCreateFrom.Text = "Create filters from:";
            // 
            // fpAutomaticFilters
            // 
            this.fpAutomaticFilters.AccessibleDescription = "fpFilters, Sheet1, Row 0, Column 0, ";
            this.fpAutomaticFilters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fpAutomaticFilters.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
            this.fpAutomaticFilters.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpAutomaticFilters.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpAutomaticFilters.Location = new System.Drawing.Point(276, 30);
            this.fpAutomaticFilters.Name = "fpAutomaticFilters";
            this.fpAutomaticFilters.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpAutomaticFilters.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpAutomaticFilters_Sheet});
            this.fpAutomaticFilters.Size = new System.Drawing.Size(468, 376);
            this.fpAutomaticFilters.TabIndex = 14;
            this.fpAutomaticFilters.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpAutomaticFilters.InterfaceRenderer = BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;

            // 
            // fpAutomaticFilters_Sheet
            // 
            this.fpAutomaticFilters_Sheet.Reset();
            this.fpAutomaticFilters_Sheet.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.fpAutomaticFilters_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpAutomaticFilters_Sheet.ColumnCount = 4;
            this.fpAutomaticFilters_Sheet.RowCount = 0;
            this.fpAutomaticFilters_Sheet.ActiveColumnIndex = -1;
            this.fpAutomaticFilters_Sheet.ActiveRowIndex = -1;
            this.fpAutomaticFilters_Sheet.ColumnHeader.AutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
            this.fpAutomaticFilters_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Create";
            this.fpAutomaticFilters_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "Name";
            this.fpAutomaticFilters_Sheet.ColumnHeader.Cells.Get(0, 2).Value = "Logic";
            this.fpAutomaticFilters_Sheet.ColumnHeader.Cells.Get(0, 3).Value = "Comment";
            checkBoxCellType1.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.Normal, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.Center, FarPoint.Win.VerticalAlignment.Center);
            this.fpAutomaticFilters_Sheet.Columns.Get(0).CellType = checkBoxCellType1;
            this.fpAutomaticFilters_Sheet.Columns.Get(0).HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Center;
            this.fpAutomaticFilters_Sheet.Columns.Get(0).Label = "Create";
            this.fpAutomaticFilters_Sheet.Columns.Get(0).Width = 50F;
            this.fpAutomaticFilters_Sheet.Columns.Get(1).Label = "Name";
            this.fpAutomaticFilters_Sheet.Columns.Get(1).Width = 100F;
            this.fpAutomaticFilters_Sheet.Columns.Get(2).Label = "Logic";
            this.fpAutomaticFilters_Sheet.Columns.Get(2).Width = 125F;
            this.fpAutomaticFilters_Sheet.Columns.Get(3).Label = "Comment";
            this.fpAutomaticFilters_Sheet.Columns.Get(3).Width = 125F;
            this.fpAutomaticFilters_Sheet.RowHeader.AutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
            this.fpAutomaticFilters_Sheet.RowHeader.Columns.Default.Resizable = false;
            this.fpAutomaticFilters_Sheet.RowHeader.Visible = false;
            // Reset back to default reference style
            this.fpAutomaticFilters_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // lblAutomaticCreateFromMultiselect
            // 
            this.lblAutomaticCreateFromMultiselect.AutoSize = true;
            this.lblAutomaticCreateFromMultiselect.Location = new System.Drawing.Point(289, 80);
            this.lblAutomaticCreateFromMultiselect.Name = "lblAutomaticCreateFromMultiselect";
            this.lblAutomaticCreateFromMultiselect.Size = new System.Drawing.Size(292, 13);
            this.lblAutomaticCreateFromMultiselect.TabIndex = 15;
            this.lblAutomaticCreateFromMultiselect.Text = "Click the OK button to create all filters for all selected names.";
            // 
            // lblAutomaticProgress
            // 
            this.lblAutomaticProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAutomaticProgress.Location = new System.Drawing.Point(29, 156);
            this.lblAutomaticProgress.Name = "lblAutomaticProgress";
            this.lblAutomaticProgress.Size = new System.Drawing.Size(595, 20);
            this.lblAutomaticProgress.TabIndex = 10;
            this.lblAutomaticProgress.Text = "Loading...";
            this.lblAutomaticProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbAutomatic
            // 
            this.pbAutomatic.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbAutomatic.Location = new System.Drawing.Point(29, 176);
            this.pbAutomatic.Name = "pbAutomatic";
            this.pbAutomatic.Size = new System.Drawing.Size(595, 23);
            this.pbAutomatic.TabIndex = 11;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(669, 416);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 25);
            this.cmdCancel.TabIndex = 17;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(588, 416);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 25);
            this.cmdOK.TabIndex = 16;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // AutoFiltersForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(756, 453);
            this.ControlBox = false;
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.lblAutomaticSelectedType);
            this.Controls.Add(this.lbAutomaticCreateFrom);
            this.Controls.Add(this.lblAutomaticCreate);
            this.Controls.Add(this.lblAutomaticCreateFrom);
            this.Controls.Add(this.fpAutomaticFilters);
            this.Controls.Add(this.lblAutomaticCreateFromMultiselect);
            this.Controls.Add(this.lblAutomaticProgress);
            this.Controls.Add(this.pbAutomatic);
            this.MinimumSize = new System.Drawing.Size(600, 300);
            this.Name = "AutoFiltersForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Automatic Filters";
            this.Activated += new System.EventHandler(this.AutoFilters_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.fpAutomaticFilters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpAutomaticFilters_Sheet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }



        #endregion

        private System.Windows.Forms.Label lblAutomaticSelectedType;
        private System.Windows.Forms.ListBox lbAutomaticCreateFrom;
        private System.Windows.Forms.Label lblAutomaticCreate;
        private System.Windows.Forms.Label lblAutomaticCreateFrom;
        private FarPoint.Win.Spread.FpSpread fpAutomaticFilters;
        private FarPoint.Win.Spread.SheetView fpAutomaticFilters_Sheet;
        private System.Windows.Forms.Label lblAutomaticCreateFromMultiselect;
        private System.Windows.Forms.Label lblAutomaticProgress;
        private System.Windows.Forms.ProgressBar pbAutomatic;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
    }
}
