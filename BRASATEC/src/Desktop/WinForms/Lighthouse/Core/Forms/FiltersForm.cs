/*
 * A modal dialog lets the user edit the project's filters as rows of name, logic and comment in a
 * spreadsheet grid. Initialize must be called before the form is used. It stores the project,
 * caches the data variables and their sorted names, binds keys and fills the grid from the
 * project's FilterManager. Validation rebuilds the shared _errors and _warnings lists and the
 * status link text. It runs on each cell leave, after a row deletion, after a sub-dialog returns
 * and on OK. OK writes the grid back to the project only when no errors remain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Extensions.Comparers;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// The grid is the working copy of the filters. The project's FilterManager is written only
    /// when OK succeeds, so Cancel leaves it as it was. Validation, however, rewrites the project's
    /// filter names in the NameManager each time it runs.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [SavesWindowStateInfo]
    public class FiltersForm : Form
    {
        /// <summary>
        /// These indices must match the column order set up in InitializeComponent: Name, Logic,
        /// Comment.
        /// </summary>
        private const int NameColumnIndex = 0;
        private const int LogicColumnIndex = 1;
        private const int CommentColumnIndex = 2;

        #region Fields

        /// <summary>
        /// Set only by Initialize. Every handler and check reads it, so Initialize must run before
        /// the form handles any event.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Holds the data variable information keyed by name. It is read once in Initialize and
        /// passed unchanged to each filter-creating sub-dialog.
        /// </summary>
        private Dictionary<string, DataInfo> _dataInfo;
        /// <summary>
        /// Holds the keys of _dataInfo in natural order. Only the step-based logic builder receives
        /// this array.
        /// </summary>
        private string[] _orderedNames;
        /// <summary>
        /// Each entry pairs a cell position (row in X, column in Y) with a message from the logic
        /// check. Warnings do not block OK.
        /// </summary>
        private List<KeyValuePair<Point, string>> _warnings;
        /// <summary>
        /// Uses the same layout as _warnings but holds name problems. Any entry here makes OK_Click
        /// refuse to save.
        /// </summary>
        private List<KeyValuePair<Point, string>> _errors;

        /// <summary>
        /// Owns the ToolTip and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private Button _cancelButton;
        private Button _okButton;
        private FpSpread _filtersSpread;
        private SheetView _filtersSpread_Sheet;
        private ToolTip _toolTip;
        private ToolStrip _toolStrip;
        private ToolStripDropDownButton _addFilterToolStripDropDownButton;
        private ToolStripMenuItem _automaticallyCreateFilterFromVariableToolStripMenuItem;
        private ToolStripMenuItem _createFilterUsingStepSystemToolStripMenuItem;
        private ToolStripMenuItem _createFilterUsingLogicToolStripMenuItem;
        private ToolStripMenuItem _addBlankRowToolStripMenuItem;
        private ToolStripButton _removeFilterToolStripButton;
        private ToolStripSeparator _clipboardToolStripSeparator;
        private ToolStripButton _cutToolStripButton;
        private ToolStripButton _copyToolStripButton;
        private ToolStripButton _pasteToolStripButton;
        private LinkLabel _warningsLinkLabel;
        private TableLayoutPanel _mainTableLayoutPanel;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The grid has no rows until Initialize calls RefreshFilterGrid.
        /// </summary>
        public FiltersForm()
        {
            InitializeComponent();

            #region Interface Renderer

            // This must follow InitializeComponent, because that is where _filtersSpread is
            // created.
            this._filtersSpread.InterfaceRenderer = FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;

            #endregion Interface Renderer
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Fields are assigned before RefreshFilterGrid and the first validation because both read
        /// the project and the two lists.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject)
        {
            this._lighthouseProject = lighthouseProject;

            // This is a snapshot taken at initialization. Variables added to the project later are
            // not seen by the sub-dialogs until Initialize runs again.
            this._dataInfo = this._lighthouseProject.DataManager.GetDataInfo();
            // The natural comparer sorts embedded numbers by value, so a name like Q2 comes before
            // Q10. The builder dialog gets this order.
            this._orderedNames = this._dataInfo.Select(x => x.Key).OrderBy(x => x, new NaturalStringComparer()).ToArray();

            // The lists are created here because Filters_LeaveCell clears them and would fail if
            // they were null.
            this._warnings = new List<KeyValuePair<Point, string>>();
            this._errors = new List<KeyValuePair<Point, string>>();

            // Customize input mapping for spreadsheet            
            InputMap im = this._filtersSpread.GetInputMap(InputMapMode.WhenFocused);
            // Delete clears the selected cells' contents and does not remove rows. Removing rows
            // goes through DeleteRow_Click so the usage check runs.
            im.Put(new Keystroke(System.Windows.Forms.Keys.Delete, System.Windows.Forms.Keys.None), SpreadActions.ClearSelectedCells);
            // F2 opens the editor on the active cell.
            im.Put(new Keystroke(System.Windows.Forms.Keys.F2, System.Windows.Forms.Keys.None), SpreadActions.StartEditing);
            // Return moves to the next row instead of the next cell, in both focus modes.
            im.Put(new Keystroke(System.Windows.Forms.Keys.Return, System.Windows.Forms.Keys.None), SpreadActions.MoveToNextRow);

            // The same keys are mapped for the ancestor-of-focused mode so they keep working while
            // a cell editor has focus.
            InputMap im2 = this._filtersSpread.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            im2.Put(new Keystroke(System.Windows.Forms.Keys.F2, System.Windows.Forms.Keys.None), SpreadActions.StartEditing);
            im2.Put(new Keystroke(System.Windows.Forms.Keys.Return, System.Windows.Forms.Keys.None), SpreadActions.MoveToNextRow);

            // align text in all columns to the left
            this._filtersSpread_Sheet.Columns[NameColumnIndex].HorizontalAlignment = CellHorizontalAlignment.Left;
            this._filtersSpread_Sheet.Columns[LogicColumnIndex].HorizontalAlignment = CellHorizontalAlignment.Left;
            this._filtersSpread_Sheet.Columns[CommentColumnIndex].HorizontalAlignment = CellHorizontalAlignment.Left;

            // Set number of rows
            this.RefreshFilterGrid();

            // validate filters
            this.Filters_LeaveCell(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks to show the help topic for filters. Setting Handled stops the help request from
        /// going on to the parent.
        /// </summary>
        private void FiltersForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpProvider.ShowHelpTopic("filters-segments-weights");
            hlpevent.Handled = true;
        }

        /// <summary>
        /// This re-runs every check on the whole grid, not just the cell being left. sender and e
        /// are never read, so callers pass null or the form itself. Both lists are cleared first so
        /// repeated calls do not pile up entries.
        /// </summary>
        private void Filters_LeaveCell(object sender, EventArgs e)
        {
            this._warnings.Clear();
            this._errors.Clear();

            // Name checks go into _errors, which block OK. Logic checks in VerifyRow go into
            // _warnings, which do not block saving.
            this.Verify();

            // RowCount includes the spare blank rows. VerifyRow returns early for those.
            for(int r = 0, rows = this._filtersSpread_Sheet.RowCount; r < rows; r++)
            {
                this.VerifyRow(r);
            }

            if (this._warnings.Count == 0 && this._errors.Count == 0)
            {
                this._warningsLinkLabel.Visible = false;
                return;
            }

            this._warningsLinkLabel.Visible = true;

            // Decides which format the status text uses: the error format, which includes a
            // warning count, or the warning-only format.
            var foundErrors = false;
            
            // The text is reset so the appends below start from nothing.
            this._warningsLinkLabel.Text = "";
            if (this._errors.Count > 0)
            {
                // Only the first error's message is shown in full. Any further errors are only
                // counted.
                this._warningsLinkLabel.Text = "Error: " + this._errors[0].Value;
                foundErrors = true;
            }

            if (this._warnings.Count > 0)
            {
                if (foundErrors)
                {
                    this._warningsLinkLabel.Text += " ";
                    if (this._errors.Count > 1)
                        this._warningsLinkLabel.Text += (this._errors.Count - 1) + " more error" + ((this._errors.Count - 1 > 1) ? "s" : "");

                    // Example: 2 errors and 3 warnings give "Error: <first error> 1 more error and
                    // 3 warnings...". With 1 error the "more error" part is left out.
                    this._warningsLinkLabel.Text += " and " + this._warnings.Count + " warning" + ((this._warnings.Count > 1) ? "s" : "") + "...";
                }
                else
                {
                    // With no errors, only the first warning is shown in full. Example: 4 warnings
                    // give "Warning: <first> 3 warnings...".
                    this._warningsLinkLabel.Text = "Warning: " + this._warnings[0].Value + " ";
                    // With exactly one warning, the text ends after that warning's message and a
                    // trailing space, with no count.
                    if (this._warnings.Count > 1)
                        this._warningsLinkLabel.Text += (this._warnings.Count - 1) + " warning" + ((this._warnings.Count - 1 > 1) ? "s" : "") + "...";
                }
            }
        }

        /// <summary>
        /// Insert Filter Row
        /// </summary>
        private void InsertRow_Click(object sender, EventArgs e)
        {
            // GetSelectedRows gives the first selected row and how many rows follow it.
            int selectedRow, rowCount;
            // The new row goes directly below the selected block. Example: rows 3 to 5 selected
            // (selectedRow 3, rowCount 3) inserts at index 6. With nothing selected it is appended
            // after the last row.
            if (this._filtersSpread_Sheet.GetSelectedRows(out selectedRow, out rowCount) == false)
            {
                // if nothing selected, add to end
                selectedRow = _filtersSpread_Sheet.RowCount;
                rowCount = 0;
            }
            int addedRow = selectedRow + rowCount;
            // No validation runs here, so positions stored in _errors and _warnings still point at
            // the old rows until the next cell leave.
            this._filtersSpread_Sheet.AddRows(addedRow, 1);
        }

        /// <summary>
        /// Delete Filter Row
        /// </summary>
        private void DeleteRow_Click(object sender, EventArgs e)
        {
            // Uses the same selection range as InsertRow_Click: a start row and a count.
            int selectedRow, rowCount;
            // With no selection, the user gets a message and nothing is removed.
            if (this._filtersSpread_Sheet.GetSelectedRows(out selectedRow, out rowCount) == false)
            {
                // The result of an OK-only dialog is not needed, so it is discarded.
                _ = LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more rows to delete.", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.None, null);
                return;
            }

            // check to see if filters used in data
            var strMessage = new List<string>();
            try
            {
                // ToList takes a snapshot of the segment variables before looping over them.
                foreach (SegmentVariable seg in this._lighthouseProject.DataManager.SegmentVariables.ToList())
                {
                    // Collects the matching filter names for one segment or weight. Each segment
                    // with a match produces one paragraph of the message.
                    var strFilters = new List<string>();
                    foreach (KeyValuePair<string, ValueType> item in seg.Categories)
                    {
                        string strSegment = item.Key;
                        // Each category key of a segment or weight is compared with the Name cell
                        // of every selected row. Matching is exact, with no trimming and
                        // case-sensitive.
                        for (int i = selectedRow; i < selectedRow + rowCount; i++)
                        {
                            string strFilter = (string)this._filtersSpread_Sheet.Cells[i, NameColumnIndex].Value;
                            if (strSegment == strFilter)
                            {
                                strFilters.Add(strSegment);
                            }
                        }
                    }
                    if (strFilters.Count > 0)
                    {
                        // The label is singular for one match and plural otherwise.
                        var nomina = "Filter" + (strFilters.Count == 1 ? "" : "s") + ": '";
                        // Example: filters A and B used by segment S give "Filters: 'A,B' are
                        // being used in segment 'S'."; the Substring call drops the trailing
                        // comma.
                        nomina = strFilters.Aggregate(nomina, (current, strFilter) => current + (strFilter + ","));
                        nomina = nomina.Substring(0, nomina.Length - 1);
                        // Each paragraph ends in two newlines, so several segments stack as
                        // separate paragraphs above the closing question.
                        nomina += string.Format("' {0} being used in {1} '{2}'.\n\n",
                            strFilters.Count == 1 ? "is" : "are",
                            seg.IsWeight ? "weight" : "segment",
                            seg.Name);
                        strMessage.Add(nomina);
                    }
                }
            }
            catch (Exception ex)
            {
                // If the usage check fails, its message is shown and the delete confirmation still
                // follows, without the usage text that could not be built.
                _ = LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Error, null);
            }

            // Any usage messages come before the question, so a single Yes/No covers both the
            // warning and the delete.
            if (LighthouseApplicationSingleton.Instance.DialogService.Present(string.Join("", strMessage) + "Are you sure you want to delete the selected row(s)?", "Lighthouse Studio", Desktop.Application.Abstractions.UserInteractionOption.YesNo, Desktop.Application.Abstractions.UserInteractionIcon.Question, null) == Desktop.Application.Abstractions.UserInteractionResult.No)
            {
                return;
            }

            // The rows are removed only after the user answers Yes. Segments that use the filter
            // are left as they are; they were only reported.
            this._filtersSpread_Sheet.RemoveRows(selectedRow, rowCount);

            // Errors and warnings are recomputed because the rows that held them have been deleted
            // or shifted.
            this.Filters_LeaveCell(null, new EventArgs());
        }

        /// <summary>
        /// Clipboard operations act on the sheet's selection. ClipboardOptions.NoHeaders, set in
        /// InitializeComponent, keeps header text out of copied data.
        /// </summary>
        private void Copy_Click(object sender, EventArgs e)
        {
            this._filtersSpread_Sheet.ClipboardCopy();
        }

        private void Cut_Click(object sender, EventArgs e)
        {
            this._filtersSpread_Sheet.ClipboardCut();
        }

        private void Paste_Click(object sender, EventArgs e)
        {
            this._filtersSpread_Sheet.ClipboardPaste();
        }

        /// <summary>
        /// The null-conditional call skips tracking when no telemetry service is set.
        /// </summary>
        private void AutomaticallyCreateFilterFromVariableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LighthouseApplicationSingleton.Instance.Telemetry?.TrackEvent("CreateFilterAutomaticallyFromVariable", null, null);

            // The sub-dialog gets the cached data info rather than reading the project again.
            var autoFilterFrm = new AutoFiltersForm();
            autoFilterFrm.Initialize(this._lighthouseProject, this._dataInfo);
            // Comparing with true treats both a false result and a null result as a cancel, which
            // leaves the grid unchanged.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(autoFilterFrm, true) == true)
            {
                // Filters from the sub-dialog are appended to the grid after its last used row. The
                // grid is then checked again.
                foreach (Filter currentFilter in autoFilterFrm.FilterManager)
                {
                    this.AppendFilterToGrid(currentFilter);
                }

                // Check Filter logic to Display errors and warnings
                this.Filters_LeaveCell(null, null);
            }
        }

        private void CreateFilterUsingStepSystemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Follows the same flow as the automatic option. This builder also receives the
            // naturally ordered variable names.
            LighthouseApplicationSingleton.Instance.Telemetry?.TrackEvent("CreateFilterUsingLogicBuilder", null, null);

            var filterLogicBuilderFrm = new FilterLogicBuilderForm();
            filterLogicBuilderFrm.Initialize(this._lighthouseProject, this._dataInfo, this._orderedNames);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(filterLogicBuilderFrm, true) == true)
            {
                foreach (Filter currentFilter in filterLogicBuilderFrm.FilterManager)
                {
                    this.AppendFilterToGrid(currentFilter);
                }

                // Check Filter logic to Display errors and warnings
                this.Filters_LeaveCell(null, null);
            }
        }

        private void CreateFilterUsingLogicToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LighthouseApplicationSingleton.Instance.Telemetry?.TrackEvent("CreateFilterUsingCustomLogic", null, null);

            // This dialog takes the project in its constructor and the data info through a
            // property. It gets no ordered name list.
            var customLogicFrm = new CustomLogicForm(this._lighthouseProject) { DataInfo = this._dataInfo };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(customLogicFrm, true) == true)
            {
                foreach (Filter currentFilter in customLogicFrm.FilterManager)
                {
                    this.AppendFilterToGrid(currentFilter);
                }

                // Check Filter logic to Display errors and warnings
                this.Filters_LeaveCell(null, null);
            }
        }

        /// <summary>
        /// Adds one empty row below the selection, or at the end when nothing is selected, in the
        /// same way as InsertRow_Click.
        /// </summary>
        private void AddBlankRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.InsertRow_Click(sender, e);
        }

        /// <summary>
        /// Scans upward from the bottom past rows whose three trimmed cells are all blank, then
        /// writes into the first row after the last used one. Blank rows between used rows are
        /// never filled. Example: 5 filters in 105 rows stops at row 5 and writes there. If the
        /// bottom row is used, row equals RowCount and one row is added.
        /// </summary>
        private void AppendFilterToGrid(Filter filter)
        {
            var row = this._filtersSpread_Sheet.RowCount;
            while (row > 0
                && this._filtersSpread_Sheet.Cells[row - 1, NameColumnIndex].Text.Trim() == ""
                && this._filtersSpread_Sheet.Cells[row - 1, LogicColumnIndex].Text.Trim() == ""
                && this._filtersSpread_Sheet.Cells[row - 1, CommentColumnIndex].Text.Trim() == "")
            {
                row--;
            }

            // A row is added only when every existing row is used, so the spare blank rows are
            // consumed first.
            if (row >= this._filtersSpread_Sheet.RowCount)
                this._filtersSpread_Sheet.AddRows(row, 1);

            this._filtersSpread_Sheet.Cells[row, NameColumnIndex].Text = filter.Name;
            this._filtersSpread_Sheet.Cells[row, LogicColumnIndex].Text = filter.Logic;
            this._filtersSpread_Sheet.Cells[row, CommentColumnIndex].Text = filter.Comment;
        }

        /// <summary>
        /// The link jumps to the cell behind the first reported problem.
        /// </summary>
        private void Warnings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this._filtersSpread.Focus();

            // If nothing is reported, focus moves to the grid and no cell is selected.
            if (this._errors.Count == 0 && this._warnings.Count == 0)
                return;

            // Errors come before warnings, so the link jumps to the first error when there is one.
            if (this._errors.Count > 0)
                this._filtersSpread_Sheet.SetActiveCell(this._errors[0].Key.X, this._errors[0].Key.Y);
            else
                this._filtersSpread_Sheet.SetActiveCell(this._warnings[0].Key.X, this._warnings[0].Key.Y);

            // Scrolls the grid just far enough to bring the chosen cell into view.
            this._filtersSpread.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // Validation runs again here because the last edit may not have fired LeaveCell.
            this.Filters_LeaveCell(sender, e);
            if (this._errors.Count > 0)
            {
                _ = LighthouseApplicationSingleton.Instance.DialogService.Present("Please correct any errors before proceeding.  Click on the status bar on the bottom left to see what cell is causing the error.", "Filter Errors Found", Desktop.Application.Abstractions.UserInteractionOption.OK, Desktop.Application.Abstractions.UserInteractionIcon.Error, null);
                return;
            }

            Save();
            // DialogResult is set before Close so the caller sees OK.
            this.DialogResult = DialogResult.OK;
            this.Close();

            // Save runs only after the error check above passes.
            void Save()
            {
                // The project's filter list is replaced by the grid contents in grid order. Rows
                // with a blank trimmed name are dropped, so the spare rows are never saved.
                _lighthouseProject.FilterManager.Clear();
                // Rows are written in grid order, so gaps of blank rows in the grid do not appear
                // in the saved list.
                for (var r = 0; r < _filtersSpread_Sheet.RowCount; r++)
                {
                    // Every cell is trimmed before saving. A row with logic or a comment but no
                    // name is already an error in Verify, so rows skipped here are blank in all
                    // three cells.
                    var filter = new Filter(_filtersSpread_Sheet.Cells[r, NameColumnIndex].Text.Trim(), _filtersSpread_Sheet.Cells[r, LogicColumnIndex].Text.Trim(), _filtersSpread_Sheet.Cells[r, CommentColumnIndex].Text.Trim());
                    if (!string.IsNullOrEmpty(filter.Name))
                        _lighthouseProject.FilterManager.Add(filter);
                }
            }
        }

        /// <summary>
        /// The grid contents are discarded and the project's filter list is not touched.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Any unsaved edits in the grid are lost, because the rows are cleared before the list is
        /// reloaded.
        /// </summary>
        public void RefreshFilterGrid()
        {
            // The grid is rebuilt only from the project's FilterManager, in that list's order.
            this._filtersSpread_Sheet.Rows.Clear();
            // There are 100 extra blank rows so users can type new filters straight into the grid.
            // Example: 5 filters give 105 rows, with rows 5 to 104 empty.
            this._filtersSpread_Sheet.RowCount = this._lighthouseProject.FilterManager.Count + 100;
            // Counts the filters written so far and gives the grid row for the next one, starting
            // at 0.
            var recordCount = 0;
            foreach (Filter currentFilter in this._lighthouseProject.FilterManager)
            {
                this._filtersSpread_Sheet.Cells[recordCount, NameColumnIndex].Text = currentFilter.Name;
                this._filtersSpread_Sheet.Cells[recordCount, LogicColumnIndex].Text = currentFilter.Logic;
                this._filtersSpread_Sheet.Cells[recordCount, CommentColumnIndex].Text = currentFilter.Comment;
                recordCount++;
            }
        }

        #endregion Methods

        #region Sawtooth

        #region Verification

        /// <summary>
        /// The result is not read by Filters_LeaveCell, which reads _errors instead.
        /// </summary>
        private bool Verify()
        {
            // Every filter name is cleared from the name manager and re-added row by row. A name
            // repeated in the grid, or one clashing with another name type, fails TryAdd. For a
            // repeat, only the later row gets the error.
            this._lighthouseProject.NameManager.RemoveAllOfType(NameType.Filter);

            var valid = true;
            for (var r = 0; r < this._filtersSpread_Sheet.RowCount; r++)
            {
                // Names are trimmed, so "A" and " A" count as the same name and the second one
                // fails as a repeat.
                var name = this._filtersSpread_Sheet.Cells[r, NameColumnIndex].Text.Trim();
                if(name != "")
                {
                    var reason = "";
                    // On failure, reason holds the name manager's explanation, which is added
                    // after the fixed prompt.
                    if (!this._lighthouseProject.NameManager.TryAdd(name, NameType.Filter, out reason, true))
                    {
                        // The Point stores the row in X and the column in Y. Warnings_LinkClicked
                        // passes X and Y to SetActiveCell in that order, so both places must keep
                        // this layout.
                        this._errors.Add(new KeyValuePair<Point, string>(new Point(r, NameColumnIndex), "Please enter a valid name.  " + reason));
                        valid = false;
                    }
                }
                else if(this._filtersSpread_Sheet.Cells[r, LogicColumnIndex].Text.Trim() != "" || this._filtersSpread_Sheet.Cells[r, CommentColumnIndex].Text.Trim() != "")
                {
                    // A row with no name but with logic or a comment cannot be saved under any
                    // name, so it is reported as an error on its Name cell.
                    this._errors.Add(new KeyValuePair<Point, string>(new Point(r, NameColumnIndex), "Please enter a name for the filter."));
                    valid = false;
                }
            }

            return valid;
        }

        /// <summary>
        /// Checks one row's logic against the data variables. The name is not checked here because
        /// Verify already handles it.
        /// </summary>
        private void VerifyRow(int row)
        {
            var name = this._filtersSpread_Sheet.GetCellValue(row, NameColumnIndex, true);
            var logic = this._filtersSpread_Sheet.GetCellValue(row, LogicColumnIndex, true);
            var comment = this._filtersSpread_Sheet.GetCellValue(row, CommentColumnIndex, true);

            // Rows with all three cells empty are skipped. Otherwise the logic is still checked
            // even when the name is empty.
            if (string.IsNullOrEmpty(name) && string.IsNullOrEmpty(logic) && string.IsNullOrEmpty(comment))
                return;

            // Each message from the expression check becomes a separate warning on this row's
            // Logic cell.
            var errors = this._lighthouseProject.VerifyBooleanExpression(logic, SymbolTableType.DataManager, string.Empty);
            // One row can add several warnings, so the warning count in the status text counts
            // messages, not rows.
            if (errors.Count > 0)
            {
                this._warnings.AddRange(errors.Select(v => new KeyValuePair<Point, string>(new Point(row, LogicColumnIndex), v.Message)));
            }
        }

        #endregion Verification

        #endregion Sawtooth

        #region Designer

        /// <summary>
        /// Releases the components container, which owns the ToolTip, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three text columns Name, Logic and Comment, with Logic limited to 5000
        /// characters. The sheet starts with zero rows. It also wires the buttons, menu items, link
        /// label and LeaveCell to the handlers above. The column order set here must match the
        /// index constants.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            TextCellType nameCellType = new TextCellType();
            TextCellType logicCellType = new TextCellType();
            TextCellType commentCellType = new TextCellType();
            this._cancelButton = new Button();
            this._okButton = new Button();
            this._filtersSpread = new FpSpread();
            this._filtersSpread_Sheet = new SheetView();
            this._toolTip = new ToolTip(this.components);
            this._toolStrip = new ToolStrip();
            this._addFilterToolStripDropDownButton = new ToolStripDropDownButton();
            this._automaticallyCreateFilterFromVariableToolStripMenuItem = new ToolStripMenuItem();
            this._createFilterUsingStepSystemToolStripMenuItem = new ToolStripMenuItem();
            this._createFilterUsingLogicToolStripMenuItem = new ToolStripMenuItem();
            this._addBlankRowToolStripMenuItem = new ToolStripMenuItem();
            this._removeFilterToolStripButton = new ToolStripButton();
            this._clipboardToolStripSeparator = new ToolStripSeparator();
            this._cutToolStripButton = new ToolStripButton();
            this._copyToolStripButton = new ToolStripButton();
            this._pasteToolStripButton = new ToolStripButton();
            this._warningsLinkLabel = new LinkLabel();
            this._mainTableLayoutPanel = new TableLayoutPanel();
            ((ISupportInitialize)this._filtersSpread).BeginInit();
            ((ISupportInitialize)this._filtersSpread_Sheet).BeginInit();
            this._toolStrip.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _cancelButton
            // 
            this._cancelButton.Location = new Point(580, 400);
            this._cancelButton.Margin = new Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new Size(89, 23);
            this._cancelButton.TabIndex = 5;
            this._cancelButton.Text = "&Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new EventHandler(this.Cancel_Click);
            // 
            // _okButton
            // 
            this._okButton.Location = new Point(485, 400);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new Size(89, 23);
            this._okButton.TabIndex = 4;
            this._okButton.Text = "&OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new EventHandler(this.OK_Click);
            // 
            // _filtersSpread
            // 
            this._filtersSpread.AccessibleDescription = "fpFilters, Sheet1";
            this._filtersSpread.ClipboardOptions = ClipboardOptions.NoHeaders;
            this._mainTableLayoutPanel.SetColumnSpan(this._filtersSpread, 3);
            this._filtersSpread.ColumnSplitBoxPolicy = SplitBoxPolicy.Never;
            this._filtersSpread.Dock = DockStyle.Fill;
            this._filtersSpread.EditModeReplace = true;
            this._filtersSpread.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            this._filtersSpread.Location = new Point(8, 3);
            this._filtersSpread.Name = "_filtersSpread";
            this._filtersSpread.RowSplitBoxPolicy = SplitBoxPolicy.Never;
            this._filtersSpread.Sheets.AddRange(new SheetView[] { this._filtersSpread_Sheet });
            this._filtersSpread.Size = new Size(668, 391);
            this._filtersSpread.TabIndex = 2;
            this._filtersSpread.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            this._filtersSpread.LeaveCell += new LeaveCellEventHandler(this.Filters_LeaveCell);
            // 
            // _filtersSpread_Sheet
            // 
            this._filtersSpread_Sheet.Reset();
            this._filtersSpread_Sheet.SheetName = "Sheet1";
            this._filtersSpread_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this._filtersSpread_Sheet.ColumnCount = 3;
            this._filtersSpread_Sheet.RowCount = 0;
            this._filtersSpread_Sheet.ActiveColumnIndex = -1;
            this._filtersSpread_Sheet.ActiveRowIndex = -1;
            this._filtersSpread_Sheet.ColumnHeader.AutoText = HeaderAutoText.Blank;
            this._filtersSpread_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Name";
            this._filtersSpread_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "Logic";
            this._filtersSpread_Sheet.ColumnHeader.Cells.Get(0, 2).Value = "Comment";
            this._filtersSpread_Sheet.Columns.Get(0).CellType = nameCellType;
            this._filtersSpread_Sheet.Columns.Get(0).Label = "Name";
            this._filtersSpread_Sheet.Columns.Get(0).VerticalAlignment = CellVerticalAlignment.Center;
            this._filtersSpread_Sheet.Columns.Get(0).Width = 90F;
            logicCellType.MaxLength = 5000;
            this._filtersSpread_Sheet.Columns.Get(1).CellType = logicCellType;
            this._filtersSpread_Sheet.Columns.Get(1).Label = "Logic";
            this._filtersSpread_Sheet.Columns.Get(1).VerticalAlignment = CellVerticalAlignment.Center;
            this._filtersSpread_Sheet.Columns.Get(1).Width = 260F;
            this._filtersSpread_Sheet.Columns.Get(2).CellType = commentCellType;
            this._filtersSpread_Sheet.Columns.Get(2).Label = "Comment";
            this._filtersSpread_Sheet.Columns.Get(2).VerticalAlignment = CellVerticalAlignment.Center;
            this._filtersSpread_Sheet.Columns.Get(2).Width = 300F;
            this._filtersSpread_Sheet.RowHeader.AutoText = HeaderAutoText.Blank;
            this._filtersSpread_Sheet.RowHeader.Columns.Default.Resizable = false;
            this._filtersSpread_Sheet.RowHeader.Visible = false;
            this._filtersSpread_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            // 
            // _toolStrip
            // 
            this._toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this._toolStrip.Items.AddRange(new ToolStripItem[] {
                this._addFilterToolStripDropDownButton,
                this._removeFilterToolStripButton,
                this._clipboardToolStripSeparator,
                this._cutToolStripButton,
                this._copyToolStripButton,
                this._pasteToolStripButton});
            this._toolStrip.Location = new Point(0, 0);
            this._toolStrip.Name = "_toolStrip";
            this._toolStrip.Padding = new Padding(10, 6, 1, 0);
            this._toolStrip.RenderMode = ToolStripRenderMode.Professional;
            this._toolStrip.Size = new Size(684, 29);
            this._toolStrip.TabIndex = 0;
            this._toolStrip.Text = "toolStrip1";
            // 
            // _addFilterToolStripDropDownButton
            // 
            this._addFilterToolStripDropDownButton.DropDownItems.AddRange(new ToolStripItem[] {
                this._automaticallyCreateFilterFromVariableToolStripMenuItem,
                this._createFilterUsingStepSystemToolStripMenuItem,
                this._createFilterUsingLogicToolStripMenuItem,
                this._addBlankRowToolStripMenuItem});
            this._addFilterToolStripDropDownButton.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_add_16;
            this._addFilterToolStripDropDownButton.ImageTransparentColor = Color.Magenta;
            this._addFilterToolStripDropDownButton.Name = "_addFilterToolStripDropDownButton";
            this._addFilterToolStripDropDownButton.Padding = new Padding(0, 0, 8, 0);
            this._addFilterToolStripDropDownButton.Size = new Size(93, 20);
            this._addFilterToolStripDropDownButton.Text = "Add filter";
            this._addFilterToolStripDropDownButton.ToolTipText = "Add filter";
            // 
            // _automaticallyCreateFilterFromVariableToolStripMenuItem
            // 
            this._automaticallyCreateFilterFromVariableToolStripMenuItem.Name = "_automaticallyCreateFilterFromVariableToolStripMenuItem";
            this._automaticallyCreateFilterFromVariableToolStripMenuItem.Size = new Size(355, 22);
            this._automaticallyCreateFilterFromVariableToolStripMenuItem.Text = "Automatic - Create filter from variable...";
            this._automaticallyCreateFilterFromVariableToolStripMenuItem.Click += new EventHandler(this.AutomaticallyCreateFilterFromVariableToolStripMenuItem_Click);
            // 
            // _createFilterUsingStepSystemToolStripMenuItem
            // 
            this._createFilterUsingStepSystemToolStripMenuItem.Name = "_createFilterUsingStepSystemToolStripMenuItem";
            this._createFilterUsingStepSystemToolStripMenuItem.Size = new Size(355, 22);
            this._createFilterUsingStepSystemToolStripMenuItem.Text = "Logic Builder - Create filter using basic logic builder...";
            this._createFilterUsingStepSystemToolStripMenuItem.Click += new EventHandler(this.CreateFilterUsingStepSystemToolStripMenuItem_Click);
            // 
            // _createFilterUsingLogicToolStripMenuItem
            // 
            this._createFilterUsingLogicToolStripMenuItem.Name = "_createFilterUsingLogicToolStripMenuItem";
            this._createFilterUsingLogicToolStripMenuItem.Size = new Size(355, 22);
            this._createFilterUsingLogicToolStripMenuItem.Text = "Custom Logic - Create filter using advanced logic...";
            this._createFilterUsingLogicToolStripMenuItem.Click += new EventHandler(this.CreateFilterUsingLogicToolStripMenuItem_Click);
            // 
            // _addBlankRowToolStripMenuItem
            // 
            this._addBlankRowToolStripMenuItem.Name = "_addBlankRowToolStripMenuItem";
            this._addBlankRowToolStripMenuItem.Size = new Size(355, 22);
            this._addBlankRowToolStripMenuItem.Text = "Add blank row";
            this._addBlankRowToolStripMenuItem.Click += new EventHandler(this.AddBlankRowToolStripMenuItem_Click);
            // 
            // _removeFilterToolStripButton
            // 
            this._removeFilterToolStripButton.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_cancel_16;
            this._removeFilterToolStripButton.ImageTransparentColor = Color.Magenta;
            this._removeFilterToolStripButton.Name = "_removeFilterToolStripButton";
            this._removeFilterToolStripButton.Size = new Size(70, 20);
            this._removeFilterToolStripButton.Text = "Remove";
            this._removeFilterToolStripButton.ToolTipText = "Remove filter";
            this._removeFilterToolStripButton.Click += new EventHandler(this.DeleteRow_Click);
            // 
            // _clipboardToolStripSeparator
            // 
            this._clipboardToolStripSeparator.Name = "_clipboardToolStripSeparator";
            this._clipboardToolStripSeparator.Size = new Size(6, 23);
            // 
            // _cutToolStripButton
            // 
            this._cutToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this._cutToolStripButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_16;
            this._cutToolStripButton.ImageTransparentColor = Color.Magenta;
            this._cutToolStripButton.Name = "_cutToolStripButton";
            this._cutToolStripButton.Size = new Size(23, 20);
            this._cutToolStripButton.Text = "toolStripButton1";
            this._cutToolStripButton.ToolTipText = "Cut";
            this._cutToolStripButton.Click += new EventHandler(this.Cut_Click);
            // 
            // _copyToolStripButton
            // 
            this._copyToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this._copyToolStripButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
            this._copyToolStripButton.ImageTransparentColor = Color.Magenta;
            this._copyToolStripButton.Name = "_copyToolStripButton";
            this._copyToolStripButton.Size = new Size(23, 20);
            this._copyToolStripButton.Text = "toolStripButton2";
            this._copyToolStripButton.ToolTipText = "Copy";
            this._copyToolStripButton.Click += new EventHandler(this.Copy_Click);
            // 
            // _pasteToolStripButton
            // 
            this._pasteToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this._pasteToolStripButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_16;
            this._pasteToolStripButton.ImageTransparentColor = Color.Magenta;
            this._pasteToolStripButton.Name = "_pasteToolStripButton";
            this._pasteToolStripButton.Size = new Size(23, 20);
            this._pasteToolStripButton.Text = "toolStripButton3";
            this._pasteToolStripButton.ToolTipText = "Paste";
            this._pasteToolStripButton.Click += new EventHandler(this.Paste_Click);
            // 
            // _warningsLinkLabel
            // 
            this._warningsLinkLabel.Dock = DockStyle.Fill;
            this._warningsLinkLabel.Location = new Point(8, 397);
            this._warningsLinkLabel.Name = "_warningsLinkLabel";
            this._warningsLinkLabel.Size = new Size(471, 30);
            this._warningsLinkLabel.TabIndex = 3;
            this._warningsLinkLabel.TabStop = true;
            this._warningsLinkLabel.Text = "Success! Filter logic verified.";
            this._warningsLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
            this._warningsLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.Warnings_LinkClicked);
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.BackColor = Color.Transparent;
            this._mainTableLayoutPanel.ColumnCount = 3;
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._filtersSpread, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._warningsLinkLabel, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 2, 1);
            this._mainTableLayoutPanel.Controls.Add(this._okButton, 1, 1);
            this._mainTableLayoutPanel.Dock = DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new Point(0, 29);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.Padding = new Padding(5, 0, 5, 5);
            this._mainTableLayoutPanel.RowCount = 2;
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            this._mainTableLayoutPanel.Size = new Size(684, 432);
            this._mainTableLayoutPanel.TabIndex = 1;
            // 
            // FiltersForm
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(684, 461);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.Controls.Add(this._toolStrip);
            this.MinimumSize = new Size(600, 400);
            this.Name = "FiltersForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Filters";
            this.HelpRequested += new HelpEventHandler(this.FiltersForm_HelpRequested);
            ((ISupportInitialize)this._filtersSpread).EndInit();
            ((ISupportInitialize)this._filtersSpread_Sheet).EndInit();
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this._mainTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Designer
    }
}
