using System;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable CA2213

namespace BRASATEC.Desktop.WinForms.ReportGrid.FarPoint {
  partial class ReportGrid {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private global::FarPoint.Win.Spread.FpSpread gridReport;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    [ExcludeFromCodeCoverage]
    private void InitializeComponent() {
      gridReport = new global::FarPoint.Win.Spread.FpSpread();

      ((System.ComponentModel.ISupportInitialize)gridReport).BeginInit();
      SuspendLayout();
      // 
      // gridReport
      // 
      gridReport.AccessibleDescription = "";
      gridReport.AllowUserZoom = false;
      gridReport.ColumnSplitBoxPolicy = global::FarPoint.Win.Spread.SplitBoxPolicy.Single;
      gridReport.Dock = System.Windows.Forms.DockStyle.Fill;
      gridReport.FocusRenderer = new global::FarPoint.Win.Spread.DefaultFocusIndicatorRenderer();
      gridReport.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      // 
      // gridReport.HorizontalScrollBar
      // 
      gridReport.HorizontalScrollBar.Buttons = new global::FarPoint.Win.Spread.FpScrollBarButtonCollection(
        "BackwardLineButton,ThumbTrack,ForwardLineButton");
      gridReport.HorizontalScrollBar.Name = "";
      gridReport.HorizontalScrollBar.Renderer = new global::FarPoint.Win.Spread.DefaultScrollBarRenderer();
      gridReport.HorizontalScrollBar.TabIndex = 0;
      gridReport.HorizontalScrollBarPolicy = global::FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
      gridReport.Location = new System.Drawing.Point(0, 0);
      gridReport.Name = "gridReport";
      gridReport.RowSplitBoxPolicy = global::FarPoint.Win.Spread.SplitBoxPolicy.Single;
      gridReport.Size = new System.Drawing.Size(500, 400);
      gridReport.Skin = global::FarPoint.Win.Spread.DefaultSpreadSkins.Classic;
      gridReport.TabIndex = 0;
      gridReport.TabStripInsertTab = false;
      // 
      // gridReport.VerticalScrollBar
      // 
      gridReport.VerticalScrollBar.Buttons = new global::FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
      gridReport.VerticalScrollBar.Name = "";
      gridReport.VerticalScrollBar.Renderer = new global::FarPoint.Win.Spread.DefaultScrollBarRenderer();
      gridReport.VerticalScrollBar.TabIndex = 0;
      gridReport.VerticalScrollBarPolicy = global::FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
      gridReport.Visible = false;
      gridReport.VisualStyles = global::FarPoint.Win.VisualStyles.On;
      // 
      // ReportGrid
      // 
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      BackColor = System.Drawing.SystemColors.AppWorkspace;
      Controls.Add(gridReport);
      Name = "ReportGrid";
      Size = new System.Drawing.Size(500, 400);

      ((System.ComponentModel.ISupportInitialize)gridReport).EndInit();
      ResumeLayout(false);
    }

    #endregion
  }
}
