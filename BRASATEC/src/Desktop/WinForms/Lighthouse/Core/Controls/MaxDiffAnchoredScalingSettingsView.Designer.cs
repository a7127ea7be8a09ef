namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    partial class MaxDiffAnchoredScalingSettingsView
    {
        private System.ComponentModel.IContainer components = null;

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
            this.chkUseDirectInAnalysis = new System.Windows.Forms.CheckBox();
            this.AnchoredScalingGrid = new FarPoint.Win.Spread.FpSpread();
            this.AnchoredScalingGrid_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.lblBlankCellMessage = new System.Windows.Forms.Label();
            this.lnkWarnings = new System.Windows.Forms.LinkLabel();
            this.chkUseIndirectInAnalysis = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.AnchoredScalingGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AnchoredScalingGrid_Sheet1)).BeginInit();
            this.SuspendLayout();
            // 
            // chkUseDirectInAnalysis
            // 
            this.chkUseDirectInAnalysis.AutoSize = true;
            this.chkUseDirectInAnalysis.Location = new System.Drawing.Point(3, 26);
            this.chkUseDirectInAnalysis.Name = "chkUseDirectInAnalysis";
            this.chkUseDirectInAnalysis.Size = new System.Drawing.Size(157, 17);
            this.chkUseDirectInAnalysis.TabIndex = 1;
            this.chkUseDirectInAnalysis.Text = "Use Direct Binary Approach";
            this.chkUseDirectInAnalysis.UseVisualStyleBackColor = true;
            this.chkUseDirectInAnalysis.Click += new System.EventHandler(this.UseDirectInAnalysis_Click);
            // 
            // AnchoredScalingGrid
            // 
            this.AnchoredScalingGrid.AccessibleDescription = "AnchoredScalingGrid, Sheet1, Row 0, Column 0, ";
            this.AnchoredScalingGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.AnchoredScalingGrid.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.AnchoredScalingGrid.Location = new System.Drawing.Point(3, 49);
            this.AnchoredScalingGrid.Name = "AnchoredScalingGrid";
            this.AnchoredScalingGrid.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.AnchoredScalingGrid_Sheet1});
            this.AnchoredScalingGrid.Size = new System.Drawing.Size(536, 333);
            this.AnchoredScalingGrid.TabIndex = 2;
            this.AnchoredScalingGrid.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.AnchoredScalingGrid.EditModeReplace = true;
            this.AnchoredScalingGrid.EditModeOff += new System.EventHandler(this.AnchoredScalingGrid_LeaveCell);
            this.AnchoredScalingGrid.LeaveCell += new FarPoint.Win.Spread.LeaveCellEventHandler(this.AnchoredScalingGrid_LeaveCell);
            // 
            // AnchoredScalingGrid_Sheet1
            // 
            this.AnchoredScalingGrid_Sheet1.Reset();
            this.AnchoredScalingGrid_Sheet1.SheetName = "Sheet1";
            this.AnchoredScalingGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.AnchoredScalingGrid_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "MaxDiff List Items:";
            this.AnchoredScalingGrid_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Item Exceeds Threshold if Logic Evaluates to \"True\":";
            this.AnchoredScalingGrid_Sheet1.ColumnHeader.Rows.Get(0).Height = 31F;
            this.AnchoredScalingGrid_Sheet1.Columns.Get(0).BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.AnchoredScalingGrid_Sheet1.Columns.Get(0).Label = "MaxDiff List Items:";
            this.AnchoredScalingGrid_Sheet1.Columns.Get(0).Locked = true;
            this.AnchoredScalingGrid_Sheet1.Columns.Get(0).Width = 240F;
            this.AnchoredScalingGrid_Sheet1.Columns.Get(1).Label = "Item Exceeds Threshold if Logic Evaluates to \"True\":";
            this.AnchoredScalingGrid_Sheet1.Columns.Get(1).Width = 167F;
            this.AnchoredScalingGrid_Sheet1.RowHeader.Columns.Default.Resizable = false;
            this.AnchoredScalingGrid_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // lblBlankCellMessage
            // 
            this.lblBlankCellMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblBlankCellMessage.Location = new System.Drawing.Point(8, 415);
            this.lblBlankCellMessage.Name = "lblBlankCellMessage";
            this.lblBlankCellMessage.Size = new System.Drawing.Size(490, 40);
            this.lblBlankCellMessage.TabIndex = 4;
            this.lblBlankCellMessage.Text = "You may leave a cell in this grid blank if there is no direct information regarding this item relative to the anchor.  Press F1 for more details.";
            // 
            // lnkWarnings
            // 
            this.lnkWarnings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lnkWarnings.Location = new System.Drawing.Point(8, 385);
            this.lnkWarnings.Name = "lnkWarnings";
            this.lnkWarnings.Size = new System.Drawing.Size(466, 30);
            this.lnkWarnings.TabIndex = 3;
            this.lnkWarnings.TabStop = true;
            this.lnkWarnings.Text = "Warning: Field does not exist...";
            this.lnkWarnings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Warnings_LinkClicked);
            // 
            // chkUseIndirectInAnalysis
            // 
            this.chkUseIndirectInAnalysis.AutoSize = true;
            this.chkUseIndirectInAnalysis.Location = new System.Drawing.Point(3, 3);
            this.chkUseIndirectInAnalysis.Name = "chkUseIndirectInAnalysis";
            this.chkUseIndirectInAnalysis.Size = new System.Drawing.Size(268, 17);
            this.chkUseIndirectInAnalysis.TabIndex = 0;
            this.chkUseIndirectInAnalysis.Text = "Include Dual-Response Indirect answers in analysis";
            this.chkUseIndirectInAnalysis.UseVisualStyleBackColor = true;
            // 
            // MaxDiffAnchoredScalingSettingsView
            // 
            this.Controls.Add(this.chkUseIndirectInAnalysis);
            this.Controls.Add(this.lnkWarnings);
            this.Controls.Add(this.lblBlankCellMessage);
            this.Controls.Add(this.AnchoredScalingGrid);
            this.Controls.Add(this.chkUseDirectInAnalysis);
            this.Name = "AnchoredScaling";
            this.Size = new System.Drawing.Size(542, 458);
            ((System.ComponentModel.ISupportInitialize)(this.AnchoredScalingGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AnchoredScalingGrid_Sheet1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox chkUseDirectInAnalysis;
        private FarPoint.Win.Spread.FpSpread AnchoredScalingGrid;
        private FarPoint.Win.Spread.SheetView AnchoredScalingGrid_Sheet1;
        private System.Windows.Forms.Label lblBlankCellMessage;
        private System.Windows.Forms.LinkLabel lnkWarnings;
        private System.Windows.Forms.CheckBox chkUseIndirectInAnalysis;
    }
}
