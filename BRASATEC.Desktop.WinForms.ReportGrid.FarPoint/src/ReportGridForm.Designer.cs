using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
#pragma warning disable CA2213

namespace BRASATEC.Desktop.WinForms.ReportGrid.FarPoint {
  partial class ReportGridForm {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private ReportGrid gridReport;
    private ToolStrip tools;
    private ToolStripButton tsbtSave;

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
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportGridForm));

		  gridReport = new ReportGrid();
      tools = new System.Windows.Forms.ToolStrip();
      tsbtSave = new System.Windows.Forms.ToolStripButton();

      tools.SuspendLayout();
      SuspendLayout();
      // 
      // gridReport
      // 
      gridReport.BackColor = System.Drawing.SystemColors.AppWorkspace;
      gridReport.Dock = System.Windows.Forms.DockStyle.Fill;
      gridReport.Location = new System.Drawing.Point(0, 25);
      gridReport.Name = "gridReport";
      gridReport.Size = new System.Drawing.Size(784, 536);
      gridReport.TabIndex = 0;
	    // 
      // tools
      // 
      tools.GripStyle = ToolStripGripStyle.Hidden;
      tools.Items.AddRange(new ToolStripItem[] {
      tsbtSave});
      tools.Location = new System.Drawing.Point(0, 0);
      tools.Name = "tools";
      tools.Size = new System.Drawing.Size(784, 25);
      tools.TabIndex = 12;
      tools.Text = "toolStrip1";
      // 
      // tsbtSave
      // 
      tsbtSave.Image = ((System.Drawing.Image)(resources.GetObject("tsbtSave.Image")));
      tsbtSave.ImageTransparentColor = System.Drawing.Color.Magenta;
      tsbtSave.Name = "tsbtSave";
      tsbtSave.Size = new System.Drawing.Size(100, 22);
      tsbtSave.Text = "Save Results...";
      tsbtSave.ToolTipText = "Save the results of estimation";
      tsbtSave.Click += new System.EventHandler(Save_Click);
      // 
      // ReportGridForm
      // 
      AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      AutoScaleMode = AutoScaleMode.Dpi;
      ClientSize = new System.Drawing.Size(784, 561);
      Controls.Add(gridReport);
      Controls.Add(tools);
      MinimizeBox = false;
      Name = "ReportGridForm";
      ShowIcon = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Report";

      tools.ResumeLayout(false);
      tools.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }

#endregion
  }
}
