/*
 * Hosts one report grid control that fills a window titled "Report", and passes each
 * report-writing call of the grid interface straight to that grid. Callers use the form exactly as
 * they would use the grid: BeginWriting, then Write and LineFeed to fill cells, then
 * FinishedWriting. The form keeps no report state of its own. Sheets, the write position and the
 * number format all live in the inner grid, which InitializeComponent creates during construction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Forms.Controls.Analysis;

namespace BRASATEC.Forms.Analysis
{
    public class ReportGridForm : Form, BRASATEC.Analysis.IReportGrid
    {
        #region "Constructors"

        public ReportGridForm()
        {
            InitializeComponent();
        }

        #endregion "Constructors"

        #region "Properties"

        /// <summary>
        /// Reads and writes the inner grid's decimal digit count, which sets how Double and Single
        /// values are formatted there.
        /// </summary>
        public Int32 Precision
        {
            get { return gridReport.Precision; }
            set { gridReport.Precision = value; }
        }

        #endregion "Properties"

        #region "Public Functions"

        public void Clear()
        {
            gridReport.Clear();
        }

        public void BeginWriting(Boolean bAddTab, String strTitle = "")
        {
            gridReport.BeginWriting(bAddTab, strTitle);
        }

        public void AddTab(String strTitle = "")
        {
            gridReport.AddTab(strTitle);
        }

        public void Write(Object obj, BRASATEC.Analysis.ReportGridAlignment alignment = BRASATEC.Analysis.ReportGridAlignment.Left, BRASATEC.Analysis.ReportGridFontStyle fstyle = BRASATEC.Analysis.ReportGridFontStyle.Regular, BRASATEC.Analysis.ReportGridCellStyles cstyle = BRASATEC.Analysis.ReportGridCellStyles.NONE)
        {
            gridReport.Write(obj, alignment, fstyle, cstyle);
        }

        public void Write()
        {
            gridReport.Write();
        }

        public void LineFeed(Int32 iNumRows = 1)
        {
            gridReport.LineFeed(iNumRows);
        }

        public void FinishedWriting()
        {
            gridReport.FinishedWriting();
        }

        #endregion "Public Functions"

        #region "Overrides"

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion "Overrides"

        #region "Designer Functions"

        /// <summary>
        /// Docks the inner grid to fill the client area, and sets the window to show no minimize
        /// box, no icon and no taskbar entry.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridReport = new BRASATEC.Forms.Controls.Analysis.ReportGrid();
            this.SuspendLayout();
            // 
            // gridReport
            // 
            this.gridReport.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.gridReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridReport.Location = new System.Drawing.Point(0, 0);
            this.gridReport.Name = "gridReport";
            this.gridReport.Size = new System.Drawing.Size(624, 442);
            this.gridReport.TabIndex = 0;
            // 
            // ReportGridForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(624, 442);
            this.Controls.Add(this.gridReport);
            this.MinimizeBox = false;
            this.Name = "ReportGridForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Report";
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private BRASATEC.Forms.Controls.Analysis.ReportGrid gridReport;

        #endregion "Designer Functions"
    }
}
