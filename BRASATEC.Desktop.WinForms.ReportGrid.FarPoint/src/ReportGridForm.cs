/*
 * A dialog window that shows a ReportGrid below a toolbar with a save button, and exposes the same
 * writing calls. Each writing call is forwarded unchanged to the inner grid. Initialize supplies
 * the folder and base file name that seed the save dialog, so it should be called before the user
 * can save. Stored reports are added through AppendReport, which writes them into the inner grid
 * under a tab name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Shared.ReportGrid.Abstractions;
using BRASATEC.Shared.ReportGrid.Core;

namespace BRASATEC.Desktop.WinForms.ReportGrid.FarPoint {
  /// <summary>
  /// Summary description for  ReportGridForm.
  /// </summary>
#pragma warning disable CA1501 // Avoid excessive inheritance
  [ExcludeFromCodeCoverage]
  public partial class ReportGridForm : System.Windows.Forms.Form,
#pragma warning restore CA1501 // Avoid excessive inheritance

                                IReportGrid {
    /// <summary>
    /// Used only as the save dialog's starting folder and default file name; both stay null until
    /// Initialize is called.
    /// </summary>
    private string _projectFolder;
    private string _resultsBaseFileName;

    public ReportGridForm() {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    public void Initialize(string projectFolder, string resultsBaseFileName) {
      _projectFolder = projectFolder;
      _resultsBaseFileName = resultsBaseFileName;
    }

    /// <summary>
    /// Unlike ReportGrid.DuplicateData, this calls neither BeginWriting nor FinishedWriting, so the
    /// caller has to bracket the writes.
    /// </summary>
    public void AppendReport(ReportGridData reportGridData, string tabName) {
      reportGridData.WriteTo(gridReport, tabName);
    }

    public void SetActiveSheet(int idx) {
      gridReport.SetActiveSheet(idx);
    }

    /// <summary>
    /// A cancelled dialog returns before the cursor changes. The prompt to open the file appears
    /// only if the file exists after saving, and Yes passes its path to Process.Start.
    /// </summary>
    private void Save_Click(object sender, System.EventArgs e) {
      try {
        var saveDialog = new SaveFileDialog {
          Title = "Save as",
          Filter = "Microsoft Excel (*.xlsx)|*.xlsx",
          FileName = _resultsBaseFileName + ".xlsx",
          InitialDirectory = _projectFolder
        };
        var result = saveDialog.ShowDialog();
        if (result != DialogResult.OK) {
          return;
        }
        // The finally block restores the default cursor even when saving throws; the exception
        // still propagates to the caller.
        Cursor = Cursors.WaitCursor;
        gridReport.SaveExcel(saveDialog.FileName);

        if (System.IO.File.Exists(saveDialog.FileName) && (MessageBox.Show(
          "The file saved successfully. Would you like to open it?", "Export successful",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)) {
          System.Diagnostics.Process.Start(saveDialog.FileName);
        }
      } finally {
        Cursor = Cursors.Default;
      }
    }

    public void Clear() {
      gridReport.Clear();
    }

    /// <summary>
    /// Like every member below, a direct pass-through to the inner grid, so its rules on cursor,
    /// tabs and visibility apply unchanged.
    /// </summary>
    public void BeginWriting(bool addTab, string title = "") {
      gridReport.BeginWriting(addTab, title);
    }

    public void AddTab(string title = "") {
      gridReport.AddTab(title);
    }

    public void SetCurrentTab(string tabName) {
      gridReport.SetCurrentTab(tabName);
    }

    public void SetPosition(int r, int c) {
      gridReport.SetPosition(r, c);
    }

    public int Row => gridReport.Row;
    public int Column => gridReport.Column;

#pragma warning disable CA1502 // Avoid excessive complexity
    public void Write(object data,
#pragma warning restore CA1502 // Avoid excessive complexity
      ReportGridContentType contentType = ReportGridContentType.Default,
                      int? numericPrecision = null,
                      ReportGridAlignment horizontalAlignment = ReportGridAlignment.Default,
                      ReportGridCellStyles cellStyle = ReportGridCellStyles.Default,
                      int? fontSize = null,
                      ReportGridFontStyles fontStyle = ReportGridFontStyles.Default,
                      System.Drawing.Color? fontColor = null,
                      System.Drawing.Color? cellColor = null) {
      gridReport.Write(data, contentType, numericPrecision, horizontalAlignment, cellStyle, fontSize,
                          fontStyle, fontColor, cellColor);
    }

    public void WriteArrayFormula(string formula, int arrayLength) {
      gridReport.WriteArrayFormula(formula, arrayLength);
    }

    public void MergeCells(int startRow, int startColumn, int rowCount, int columnCount) {
      gridReport.MergeCells(startRow, startColumn, rowCount, columnCount);
    }

    public void SetFrozenRowColumnCounts(int rowCount = 0, int columnCount = 0) {
      gridReport.SetFrozenRowColumnCounts(rowCount, columnCount);
    }

    public void NextColumn(int columnCount = 1) {
      gridReport.NextColumn(columnCount);
    }

    public void LineFeed(int rowCount = 1) {
      gridReport.LineFeed(rowCount);
    }

    public void FinishedWriting() {
      gridReport.FinishedWriting();
    }
  }
}
