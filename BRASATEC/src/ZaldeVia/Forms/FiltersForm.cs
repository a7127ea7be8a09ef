/*
 * Edits the study's filter list (name, logic and comment per row) in a modal dialog built around a
 * three-column spreadsheet grid. On load it borrows the active respondent data table or opens one
 * itself. It also sorts that table's data-info keys and copies FilterManager.Filters into the
 * grid, followed by 100 blank rows. Leaving a cell, removing rows, or adding rows from a helper
 * dialog reruns full validation. That pass re-registers names with the shared NameManager and
 * checks each row's logic, filling error and warning lists that drive a clickable status link. OK
 * refuses to close while errors remain and otherwise rebuilds FilterManager.Filters from the named
 * rows, while Cancel re-registers only the previously saved names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using ZalmeRex.Core;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// Both OK and Cancel dispose the data table, but only when this form opened it itself.
    /// </summary>
    public class FiltersForm : BRASATECMemoryForm
    {
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;

        #region Members

        /// <summary>
        /// Settings keys are prefixed with MemoryFormName() and a dot, giving for example
        /// "FiltersForm.FilterNameColumnWidth".
        /// </summary>
        private const string m_strFilterNameWidthKey = "FilterNameColumnWidth";
        private const string m_strFilterLogicWidthKey = "FilterLogicColumnWidth";
        private const string m_strFilterCommentWidthKey = "FilterCommentColumnWidth";

        /// <summary>
        /// The designer creates exactly three columns in this order. The add-filter handlers and
        /// the delete handler use the literals 0, 1 and 2 directly, so a column change has to be
        /// made there too.
        /// </summary>
        private const int m_iFilterNameCol = 0;
        private const int m_iFilterLogicCol = 1;
        private const int m_iFilterCommentCol = 2;

        /// <summary>
        /// Each Point holds X = row and Y = column, not screen coordinates. VerifyRow places
        /// warnings at column 1 (logic), and the list is cleared and rebuilt on every validation
        /// pass.
        /// </summary>
        private readonly List<KeyValuePair<Point, string>> m_oaWarnings;
        /// <summary>
        /// Verify places errors at column 0 (name). A non-empty list stops cmdOK_Click from saving.
        /// </summary>
        private readonly List<KeyValuePair<Point, string>> m_oaErrors;

        /// <summary>
        /// Data-info keys sorted with NaturalStringComparer; only LogicBuilderForm receives them.
        /// </summary>
        private string[] m_orderedNames;
        /// <summary>
        /// Data-info map from m_database, handed to all three filter-creation dialogs.
        /// </summary>
        private Dictionary<string, DataInfo> m_oDataInfo;
        private RespondentsDataTable m_database;
        /// <summary>
        /// True when the form opened the data table itself and must dispose it on OK or Cancel.
        /// False when it borrowed RespondentsDataTable.ActiveRespondentsDataTable, which it leaves
        /// open.
        /// </summary>
        private bool m_bClosedatabase;

        private IContainer components;
        private Button cmdCancel;
        private Button cmdOK;
        private FpSpread fpFilters;
        private SheetView fpFilters_Sheet1;
        private ToolTip toolTip1;
        private ToolStrip toolStrip1;
        private ToolStripDropDownButton cmdAddFilterOptions;
        private ToolStripMenuItem automaticallyCreateFilterFromVariableToolStripMenuItem;
        private ToolStripMenuItem createFilterUsingStepSystemToolStripMenuItem;
        private ToolStripMenuItem createFilterUsingLogicToolStripMenuItem;
        private ToolStripMenuItem addBlankRowToolStripMenuItem;
        private ToolStripButton cmdRemoveFilter;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton cmdCut;
        private ToolStripButton cmdCopy;
        private ToolStripButton cmdPaste;
        private LinkLabel lnkWarnings;

        #endregion

        #region Properties

        /// <summary>
        /// Must be set before the form loads. LoadFilterUI reads it, SaveFilters replaces its
        /// contents, and cmdCancel_Click re-registers its names.
        /// </summary>
        public FilterManager FilterManager { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The warning and error lists are created after InitializeComponent. They exist before the
        /// Load event first runs validation.
        /// </summary>
        public FiltersForm(IDialogService dialogService, ILicenseManager licenseManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            InitializeComponent();
            m_oaWarnings = new List<KeyValuePair<Point, string>>();
            m_oaErrors = new List<KeyValuePair<Point, string>>();
        }

        #endregion

        #region Utility Functions

        private void LoadFilterUI()
        {
            // The row count is set to the filter count first, so that every index written in the
            // loop exists.
            fpFilters_Sheet1.RowCount = FilterManager.Filters.Count;
            for (int i = 0; i < FilterManager.Filters.Count; i++)
            {
                Filter f = FilterManager.Filters[i];

                fpFilters_Sheet1.Cells[i, m_iFilterNameCol].Text = f.Name;
                fpFilters_Sheet1.Cells[i, m_iFilterLogicCol].Text = f.Logic;
                fpFilters_Sheet1.Cells[i, m_iFilterCommentCol].Text = f.Comment;
            }

            fpFilters_Sheet1.Columns[m_iFilterNameCol].HorizontalAlignment = CellHorizontalAlignment.Left;
            fpFilters_Sheet1.Columns[m_iFilterLogicCol].HorizontalAlignment = CellHorizontalAlignment.Left;
            fpFilters_Sheet1.Columns[m_iFilterCommentCol].HorizontalAlignment = CellHorizontalAlignment.Left;

            //add some empty rows for new entries
            fpFilters_Sheet1.RowCount += 100;

            // The handler ignores its arguments, so passing null validates every row right away
            // and shows problems in the loaded filters.
            fpFilters_LeaveCell(null, null);
        }

        /// <summary>
        /// Save only delegates to SaveFilters.
        /// </summary>
        private void Save()
        {
            SaveFilters();
        }

        /// <summary>
        /// Rebuilds the list from scratch in grid row order, with trimmed text. Rows with an empty
        /// name are dropped, which covers the spare blank rows. A row with logic or a comment but
        /// no name is also dropped, but Verify reports such rows as errors, so OK does not reach
        /// here while one exists.
        /// </summary>
        private void SaveFilters()
        {
            FilterManager.Filters.Clear();

            for (int i = 0; i < fpFilters_Sheet1.RowCount; i++)
            {
                var filter = new Filter(fpFilters_Sheet1.Cells[i, m_iFilterNameCol].Text.Trim(), fpFilters_Sheet1.Cells[i, m_iFilterLogicCol].Text.Trim(), fpFilters_Sheet1.Cells[i, m_iFilterCommentCol].Text.Trim());
                if (filter.Name != "")
                    FilterManager.Filters.Add(filter);
            }
        }

        /// <summary>
        /// Every FILTER name is removed from the shared NameManager first and the named rows are
        /// then re-added in row order. A name deleted or renamed in the grid therefore stops being
        /// registered. The registry is changed even if the user later cancels, which
        /// cmdCancel_Click undoes. Callers ignore the return value and rely on m_oaErrors.
        /// </summary>
        private bool Verify()
        {
            NameManager nameManager = (NameManager) GlobalVariablesSingleton.EventManager.GetListener("NameManager");

            nameManager.RemoveAllNamesOfType(ENameType.Enum.FILTER);
            bool bError = false;

            for (int i = 0; i < fpFilters_Sheet1.RowCount; i++)
            {
                string strName = fpFilters_Sheet1.Cells[i, m_iFilterNameCol].Text.Trim();
                if (strName != "")
                {
                    string strResult = "";
                    // strResult receives the reason a name was not accepted, and that reason is
                    // appended to the error text.
                    if (!nameManager.AddNameIfVerified(strName, ENameType.Enum.FILTER, ref strResult))
                    {
                        m_oaErrors.Add(new KeyValuePair<Point, string>(new Point(i, 0), "Please enter a valid name.  " + strResult));
                        bError = true;
                    }
                }
                else
                {
                    // A row with logic or a comment but no name counts as an error and is attached
                    // to its name cell.
                    if (fpFilters_Sheet1.Cells[i, m_iFilterLogicCol].Text.Trim() != "" || fpFilters_Sheet1.Cells[i, m_iFilterCommentCol].Text.Trim() != "")
                    {
                        m_oaErrors.Add(new KeyValuePair<Point, string>(new Point(i, 0), "Please enter a name for the filter."));
                        bError = true;
                    }
                }
            }

            return !bError;
        }

        /// <summary>
        /// Fully blank rows, such as the 100 spare rows, are skipped. Every other row has its logic
        /// checked against the study's symbol table and configuration, even when the logic is
        /// empty. Only the severity of the first result counts, and a non-success result becomes a
        /// warning on the logic cell, which does not block OK.
        /// </summary>
        private void VerifyRow(int iRow)
        {
            string strName = fpFilters_Sheet1.GetCellValue(iRow, m_iFilterNameCol, true);
            string strLogic = fpFilters_Sheet1.GetCellValue(iRow, m_iFilterLogicCol, true);
            string strComment = fpFilters_Sheet1.GetCellValue(iRow, m_iFilterCommentCol, true);
            if (strName != "" || strLogic != "" || strComment != "")
            {
                var results = ScriptMethods.VerifyBooleanLogic(strLogic, GlobalVariablesSingleton.Study.CalvaVelManager.DataManagerSymbolTable, GlobalVariablesSingleton.Study.CalvaVelManager.DataManagerConfiguration);
                string strWarning = results[0].Severity == BRASATEC.Shared.CalvaVel.Abstractions.CalvaVelResultStatus.Success ? "" : results[0].Message;
                if (strWarning != "")
                    m_oaWarnings.Add(new KeyValuePair<Point, string>(new Point(iRow, 1), strWarning));
            }
        }

        #endregion

        #region Form State

        /// <summary>
        /// Saved widths are read with defaults of 90, 260 and 260. When no setting exists, the
        /// comment column therefore opens at 260 rather than the designer's 300.
        /// </summary>
        protected override void LoadWinProperties()
        {
            base.LoadWinProperties();

            int iNameWidth = GlobalVariablesSingleton.FormSettings.GetSetting(MemoryFormName() + "." + m_strFilterNameWidthKey, 90);
            int iLogicWidth = GlobalVariablesSingleton.FormSettings.GetSetting(MemoryFormName() + "." + m_strFilterLogicWidthKey, 260);
            int iCommentWidth = GlobalVariablesSingleton.FormSettings.GetSetting(MemoryFormName() + "." + m_strFilterCommentWidthKey, 260);

            fpFilters_Sheet1.SetColumnWidth(m_iFilterNameCol, iNameWidth);
            fpFilters_Sheet1.SetColumnWidth(m_iFilterLogicCol, iLogicWidth);
            fpFilters_Sheet1.SetColumnWidth(m_iFilterCommentCol, iCommentWidth);
        }

        protected override void SaveWinProperties()
        {
            base.SaveWinProperties();

            // The settings store is reloaded before these three keys are changed and written back
            // with Save.
            GlobalVariablesSingleton.FormSettings.Load();

            GlobalVariablesSingleton.FormSettings.SetSetting(MemoryFormName() + "." + m_strFilterNameWidthKey, fpFilters_Sheet1.GetColumnWidth(m_iFilterNameCol));
            GlobalVariablesSingleton.FormSettings.SetSetting(MemoryFormName() + "." + m_strFilterCommentWidthKey, fpFilters_Sheet1.GetColumnWidth(m_iFilterCommentCol));
            GlobalVariablesSingleton.FormSettings.SetSetting(MemoryFormName() + "." + m_strFilterLogicWidthKey, fpFilters_Sheet1.GetColumnWidth(m_iFilterLogicCol));

            GlobalVariablesSingleton.FormSettings.Save();
        }

        /// <summary>
        /// Serves as the prefix for all three column-width keys.
        /// </summary>
        protected override string MemoryFormName()
        {
            return "FiltersForm";
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Delete clears the selected cells, F2 starts editing and Enter moves to the next row. The
        /// last two are also bound while a cell editor has focus (WhenAncestorOfFocused).
        /// </summary>
        private void FiltersForm_Load(object sender, EventArgs e)
        {
            var inputMap = fpFilters.GetInputMap(InputMapMode.WhenFocused);
            inputMap.Put(new Keystroke(Keys.Delete, Keys.None), SpreadActions.ClearSelectedCells);
            inputMap.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            inputMap.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

            var inputMapEditingMode = fpFilters.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            inputMapEditingMode.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            inputMapEditingMode.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

            // Borrows the table already open; otherwise it opens one. A load error is shown and
            // cleared, and loading continues with whatever data info the table returns.
            if (RespondentsDataTable.ActiveRespondentsDataTable != null)
            {
                m_database = RespondentsDataTable.ActiveRespondentsDataTable;
                m_oDataInfo = m_database.GetDataInfo(null, null);
                m_bClosedatabase = false;

            }
            else
            {
                m_database = RespondentsDataTable.GetRespondentsDataTable(_licenseManager, _dialogService);

                if (m_database.HasError)
                {
                    MessageBox.Show(m_database.LastError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    m_database.ClearLastError();
                }

                m_oDataInfo = m_database.GetDataInfo(null, null);
                m_bClosedatabase = true;
            }

            // A wait cursor is shown while the key list is sorted.
            Cursor.Current = Cursors.WaitCursor;

            var comparer = new NaturalStringComparer();
            m_orderedNames = m_oDataInfo.Select(x => x.Key).ToArray();

            Array.Sort(m_orderedNames, comparer);

            Cursor.Current = Cursors.Default;

            // The grid is filled last, after m_oDataInfo and m_orderedNames are ready.
            LoadFilterUI();
        }

        /// <summary>
        /// Errors block saving, but warnings alone do not. Setting DialogResult closes the modal
        /// dialog.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            //need to verify the info
            fpFilters_LeaveCell(sender, e);

            if (m_oaErrors.Count > 0)
            {
                MessageBox.Show("Please correct any errors before proceeding.  Click on the status bar on the bottom left to see what cell is causing the error.", "Filter Errors Found", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            Save();

            if (m_bClosedatabase)
                m_database.Dispose();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Both lists are emptied and rebuilt from every row on each call. The status link then
        /// shows the first error, or the first warning when there are no errors. Trace for 2 errors
        /// and 3 warnings: "Error: " + first error, then " ", then "1 more error", then " and 3
        /// warnings...". With 3 warnings and no errors it reads "Warning: " + first warning + " 2
        /// warnings...". With errors only, just the first error is shown.
        /// </summary>
        private void fpFilters_LeaveCell(object sender, EventArgs e)
        {
            m_oaWarnings.Clear();
            m_oaErrors.Clear();

            Verify();
            // The row count is read once into col before the loop starts.
            for (int i = 0, col = fpFilters_Sheet1.RowCount; i < col; i++)
                VerifyRow(i);

            if (m_oaWarnings.Count == 0 && m_oaErrors.Count == 0)
            {
                lnkWarnings.Visible = false;
                return;
            }

            lnkWarnings.Visible = true;
            bool bError = false;
            lnkWarnings.Text = "";
            if (m_oaErrors.Count > 0)
            {
                lnkWarnings.Text = "Error: " + m_oaErrors[0].Value;
                bError = true;
            }

            if (m_oaWarnings.Count > 0)
            {
                if (bError)
                {
                    lnkWarnings.Text += " ";
                    if (m_oaErrors.Count > 1)
                        lnkWarnings.Text += (m_oaErrors.Count - 1) + " more error" + (m_oaErrors.Count - 1 > 1 ? "s" : "");

                    lnkWarnings.Text += " and " + m_oaWarnings.Count + " warning" + (m_oaWarnings.Count > 1 ? "s" : "") + "...";
                }
                else
                {
                    lnkWarnings.Text = "Warning: " + m_oaWarnings[0].Value + " ";
                    if (m_oaWarnings.Count > 1)
                        lnkWarnings.Text += (m_oaWarnings.Count - 1) + " warning" + (m_oaWarnings.Count - 1 > 1 ? "s" : "") + "...";
                }
            }
        }

        /// <summary>
        /// Inserts one row directly below the selected block. With rows 4 to 6 selected (start 4,
        /// count 3), the new row goes in at index 7. With nothing selected, the row is appended at
        /// RowCount.
        /// </summary>
        private void cmdInsertRow_Click(object sender, EventArgs e)
        {
            if (!fpFilters_Sheet1.GetSelectedRows(out var iStartRow, out var iRowCount))
            {
                iStartRow = fpFilters_Sheet1.RowCount;
                iRowCount = 0;
            }

            var iRow = iStartRow + iRowCount;
            fpFilters_Sheet1.AddRows(iRow, 1);
        }

        /// <summary>
        /// Before asking for confirmation, checks whether any segment or weight variable has a
        /// category key equal to a name being deleted, and lists those uses in the prompt. An
        /// exception during the scan is shown, and the confirmation still follows.
        /// </summary>
        private void cmdDeleteRow_Click(object sender, EventArgs e)
        {
            if (!fpFilters_Sheet1.GetSelectedRows(out var iStartRow, out var iRowCount))
            {
                MessageBox.Show("Please select one or more rows to delete.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            var referencingVariablesMessages = new List<string>();

            try
            {
                foreach (SegmentVariable v in m_database.SegmentVariables.ToList())
                {
                    var filtersReferenced = new List<string>();

                    foreach (var category in v.Categories)
                    {
                        var filterName = category.Key;
                        for (int i = iStartRow; i < iStartRow + iRowCount; ++i)
                        {
                            // The name is read from the cell Value, not its Text.
                            var rowToDeleteName = (string)fpFilters_Sheet1.Cells[i, 0].Value;
                            if (filterName == rowToDeleteName)
                                filtersReferenced.Add(filterName);
                        }
                    }

                    // if any categories reference this filter, add a warning message
                    if (filtersReferenced.Count > 0)
                    {
                        // Trace for names A and B in segment Region: "Filters: '" plus "A," and
                        // "B," is cut by its last comma and ends as "Filters: 'A,B' are being used
                        // in segment 'Region'." followed by two newlines. A name is added once for
                        // each matching category and row, so it can repeat.
                        var affectedCategories = @"Filter" + (filtersReferenced.Count == 1 ? @"" : @"s") + @": '";
                        affectedCategories = filtersReferenced.Aggregate(affectedCategories, (current, strFilter) => current + (strFilter + @","));
                        affectedCategories = affectedCategories.Substring(0, affectedCategories.Length - 1);
                        affectedCategories += string.Format(@"' {0} being used in {1} '{2}'.{3}{3}", filtersReferenced.Count == 1 ? @"is" : @"are", v.IsWeight ? @"weight" : @"segment", v.Name, '\n');
                        referencingVariablesMessages.Add(affectedCategories);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            var concatenatedString = string.Join("", referencingVariablesMessages);

            // warn the user that the filter is being used in at least one categories
            string strMessage =  concatenatedString + @"Are you sure you want to delete the selected row(s)?";

            DialogResult dlgResult = MessageBox.Show(strMessage, "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dlgResult == DialogResult.No)
                return;

            // Validation is rerun because removing rows shifts the row indices stored in the error
            // and warning lists.
            fpFilters_Sheet1.RemoveRows(iStartRow, iRowCount);
            fpFilters_LeaveCell(null, new EventArgs());
        }

        /// <summary>
        /// Cut, Copy and Paste use the grid's own clipboard support. The designer sets
        /// ClipboardOptions.NoHeaders, so column headers are not included.
        /// </summary>
        private void cmdCut_Click(object sender, EventArgs e)
        {
            fpFilters_Sheet1.ClipboardCut();
        }

        private void cmdCopy_Click(object sender, EventArgs e)
        {
            fpFilters_Sheet1.ClipboardCopy();
        }

        private void cmdPaste_Click(object sender, EventArgs e)
        {
            fpFilters_Sheet1.ClipboardPaste();
        }

        /// <summary>
        /// Shows AutoFiltersForm modally. Whatever filters its FilterManager holds afterwards are
        /// written below the last row containing data, whatever the dialog result was. The rows
        /// that were added are then selected and everything is revalidated.
        /// </summary>
        private void automaticallyCreateFilterFromVariableToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var iRowStart = fpFilters_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data);


            // launch the new form
            using (AutoFiltersForm form = new AutoFiltersForm())
            {
                form.DataInfo = m_oDataInfo;
                form.Database = m_database;
                form.ShowDialog();

                int iRowInsertPosition = fpFilters_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data) + 1;

                // The grid grows by the number of added filters even when spare blank rows remain,
                // so the writes below always stay within range.
                fpFilters_Sheet1.RowCount += form.FilterManager.Filters.Count;
                foreach (Filter autoFilter in form.FilterManager.Filters)
                {
                    fpFilters_Sheet1.Cells[iRowInsertPosition, 0].Text = autoFilter.Name;
                    fpFilters_Sheet1.Cells[iRowInsertPosition, 1].Text = autoFilter.Logic;
                    fpFilters_Sheet1.Cells[iRowInsertPosition, 2].Text = autoFilter.Comment;
                    iRowInsertPosition++;
                }
            }

            var iRowEnd = fpFilters_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data);

            // check the rows are actually greater
            if (iRowEnd > iRowStart)
            {
                // select the new items in the sheet
                fpFilters_Sheet1.ClearSelection();
                // Trace: last data row 9 before and 3 filters added, so iRowEnd is 12. The
                // selection starts at row 10 and spans 12 - 9 = 3 rows across all columns.
                fpFilters_Sheet1.AddSelection(iRowStart + 1, 0, iRowEnd - iRowStart, fpFilters_Sheet1.ColumnCount);

                // verify all the items
                fpFilters_LeaveCell(null, null);
            }
        }

        /// <summary>
        /// Same append, select and verify sequence as the automatic option, using LogicBuilderForm,
        /// which also receives the sorted key list.
        /// </summary>
        private void createFilterUsingStepSystemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var iRowStart = fpFilters_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data);

            using (LogicBuilderForm form = new LogicBuilderForm())
            {
                form.DataInfo = m_oDataInfo;
                form.OrderedKeys = m_orderedNames;
                form.ShowDialog();

                int iRowInsertPosition = fpFilters_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data) + 1;

                fpFilters_Sheet1.RowCount += form.FilterManager.Filters.Count;
                foreach (var filter in form.FilterManager.Filters)
                {
                    fpFilters_Sheet1.Cells[iRowInsertPosition, 0].Text = filter.Name;
                    fpFilters_Sheet1.Cells[iRowInsertPosition, 1].Text = filter.Logic;
                    fpFilters_Sheet1.Cells[iRowInsertPosition, 2].Text = filter.Comment;
                    iRowInsertPosition++;
                }
            }

            var iRowEnd = fpFilters_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data);

            // check the rows are actually greater
            if (iRowEnd > iRowStart)
            {
                // select the new items in the sheet
                fpFilters_Sheet1.ClearSelection();
                fpFilters_Sheet1.AddSelection(iRowStart + 1, 0, iRowEnd - iRowStart, fpFilters_Sheet1.ColumnCount);

                // verify all the items
                fpFilters_LeaveCell(null, null);
            }
        }

        /// <summary>
        /// Same append, select and verify sequence, using CustomLogicForm, which receives only the
        /// data-info map.
        /// </summary>
        private void createFilterUsingLogicToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var iRowStart = fpFilters_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data);

            using (CustomLogicForm form = new CustomLogicForm())
            {
                form.DataInfo = m_oDataInfo;
                form.ShowDialog();

                int iRowInsertPosition = fpFilters_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data) + 1;

                fpFilters_Sheet1.RowCount += form.FilterManager.Filters.Count;
                foreach (var createFilter in form.FilterManager.Filters)
                {
                    fpFilters_Sheet1.Cells[iRowInsertPosition, 0].Text = createFilter.Name;
                    fpFilters_Sheet1.Cells[iRowInsertPosition, 1].Text = createFilter.Logic;
                    fpFilters_Sheet1.Cells[iRowInsertPosition, 2].Text = createFilter.Comment;
                    iRowInsertPosition++;
                }
            }

            var iRowEnd = fpFilters_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data);

            // check the rows are actually greater
            if (iRowEnd > iRowStart)
            {
                // select the new items in the sheet
                fpFilters_Sheet1.ClearSelection();
                fpFilters_Sheet1.AddSelection(iRowStart + 1, 0, iRowEnd - iRowStart, fpFilters_Sheet1.ColumnCount);

                // verify all the items
                fpFilters_LeaveCell(null, null);
            }
        }

        /// <summary>
        /// Same as inserting a row: below the selection, or at the end when nothing is selected.
        /// </summary>
        private void addBlankRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            cmdInsertRow_Click(sender, e);
        }

        /// <summary>
        /// Focuses the grid and scrolls to the first error's cell, or to the first warning's cell
        /// when there are no errors. Point X is the row and Y is the column.
        /// </summary>
        private void lnkWarnings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            fpFilters.Focus();
            if (m_oaErrors.Count == 0 && m_oaWarnings.Count == 0)
                return;

            int iRow, iCol;

            if (m_oaErrors.Count > 0)
            {
                iRow = m_oaErrors[0].Key.X;
                iCol = m_oaErrors[0].Key.Y;
            }
            else
            {
                iRow = m_oaWarnings[0].Key.X;
                iCol = m_oaWarnings[0].Key.Y;
            }

            fpFilters_Sheet1.SetActiveCell(iRow, iCol);
            fpFilters.ShowActiveCell(VerticalPosition.Nearest, HorizontalPosition.Nearest);
        }

        /// <summary>
        /// Marking the event handled stops it from being passed on after the help topic opens.
        /// </summary>
        private void FiltersForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("filters__segments__and_weights");
            hlpevent.Handled = true;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // The filter names are registered again from the saved filters, so names typed in
            // the grid and never saved do not stay registered.
            NameManager nameManager = (NameManager) GlobalVariablesSingleton.EventManager.GetListener("NameManager");
            nameManager.RemoveAllNamesOfType(ENameType.Enum.FILTER);
            // FilterManager.Filters still holds the list as it was loaded, because only OK calls
            // Save. The result of each re-registration is ignored.
            foreach (Filter savedFilter in FilterManager.Filters)
            {
                string strResult = "";
                nameManager.AddNameIfVerified(savedFilter.Name, ENameType.Enum.FILTER, ref strResult);
            }

            if (m_bClosedatabase)
                m_database.Dispose();
            DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer's component container, which holds the tooltip. The data table is
        /// disposed by the OK and Cancel handlers, not here.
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
        /// Builds the layout and wires the events. LeaveCell drives validation, and the Remove
        /// button is bound to cmdDeleteRow_Click. Logic cells accept up to 5000 characters, and the
        /// grid starts with no rows and hides its row header. ControlBox is off, so the dialog has
        /// no title-bar close box.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            FarPoint.Win.Spread.CellType.TextCellType textCellType1 = new FarPoint.Win.Spread.CellType.TextCellType();
            FarPoint.Win.Spread.CellType.TextCellType textCellType2 = new FarPoint.Win.Spread.CellType.TextCellType();
            FarPoint.Win.Spread.CellType.TextCellType textCellType3 = new FarPoint.Win.Spread.CellType.TextCellType();
            cmdCancel = new Button();
            cmdOK = new Button();
            fpFilters = new FpSpread();
            fpFilters_Sheet1 = new SheetView();
            toolTip1 = new ToolTip(components);
            toolStrip1 = new ToolStrip();
            cmdAddFilterOptions = new ToolStripDropDownButton();
            automaticallyCreateFilterFromVariableToolStripMenuItem = new ToolStripMenuItem();
            createFilterUsingStepSystemToolStripMenuItem = new ToolStripMenuItem();
            createFilterUsingLogicToolStripMenuItem = new ToolStripMenuItem();
            addBlankRowToolStripMenuItem = new ToolStripMenuItem();
            cmdRemoveFilter = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            cmdCut = new ToolStripButton();
            cmdCopy = new ToolStripButton();
            cmdPaste = new ToolStripButton();
            lnkWarnings = new LinkLabel();
            ((ISupportInitialize)fpFilters).BeginInit();
            ((ISupportInitialize)fpFilters_Sheet1).BeginInit();
            toolStrip1.SuspendLayout();
            SuspendLayout();
            //
            // cmdCancel
            //
            cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdCancel.Location = new Point(603, 512);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new Size(75, 25);
            cmdCancel.TabIndex = 2;
            cmdCancel.Text = "&Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            cmdCancel.Click += new EventHandler(cmdCancel_Click);
            //
            // cmdOK
            //
            cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cmdOK.Location = new Point(522, 512);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new Size(75, 25);
            cmdOK.TabIndex = 1;
            cmdOK.Text = "&OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += new EventHandler(cmdOK_Click);
            //
            // fpFilters
            //
            fpFilters.AccessibleDescription = "fpFilters, Sheet1";
            fpFilters.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            fpFilters.ClipboardOptions = ClipboardOptions.NoHeaders;
            fpFilters.ColumnSplitBoxPolicy = SplitBoxPolicy.Never;
            fpFilters.EditModeReplace = true;
            fpFilters.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            fpFilters.Location = new Point(12, 33);
            fpFilters.Name = "fpFilters";
            fpFilters.RowSplitBoxPolicy = SplitBoxPolicy.Never;
            fpFilters.Sheets.AddRange(new SheetView[] { fpFilters_Sheet1 });
            fpFilters.Size = new Size(666, 473);
            fpFilters.TabIndex = 8;
            fpFilters.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            fpFilters.LeaveCell += new LeaveCellEventHandler(fpFilters_LeaveCell);
            fpFilters.InterfaceRenderer = BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;
            //
            // fpFilters_Sheet1
            //
            fpFilters_Sheet1.Reset();
            fpFilters_Sheet1.SheetName = "Sheet1";
            fpFilters_Sheet1.ReferenceStyle = ReferenceStyle.R1C1;
            fpFilters_Sheet1.ColumnCount = 3;
            fpFilters_Sheet1.RowCount = 0;
            fpFilters_Sheet1.ActiveColumnIndex = -1;
            fpFilters_Sheet1.ActiveRowIndex = -1;
            fpFilters_Sheet1.ColumnHeader.AutoText = HeaderAutoText.Blank;
            fpFilters_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Name";
            fpFilters_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Logic";
            fpFilters_Sheet1.ColumnHeader.Cells.Get(0, 2).Value = "Comment";
            fpFilters_Sheet1.Columns.Get(0).CellType = textCellType1;
            fpFilters_Sheet1.Columns.Get(0).Label = "Name";
            fpFilters_Sheet1.Columns.Get(0).VerticalAlignment = CellVerticalAlignment.Center;
            fpFilters_Sheet1.Columns.Get(0).Width = 90F;
            textCellType2.MaxLength = 5000;
            fpFilters_Sheet1.Columns.Get(1).CellType = textCellType2;
            fpFilters_Sheet1.Columns.Get(1).Label = "Logic";
            fpFilters_Sheet1.Columns.Get(1).VerticalAlignment = CellVerticalAlignment.Center;
            fpFilters_Sheet1.Columns.Get(1).Width = 260F;
            fpFilters_Sheet1.Columns.Get(2).CellType = textCellType3;
            fpFilters_Sheet1.Columns.Get(2).Label = "Comment";
            fpFilters_Sheet1.Columns.Get(2).VerticalAlignment = CellVerticalAlignment.Center;
            fpFilters_Sheet1.Columns.Get(2).Width = 300F;
            fpFilters_Sheet1.RowHeader.AutoText = HeaderAutoText.Blank;
            fpFilters_Sheet1.RowHeader.Columns.Default.Resizable = false;
            fpFilters_Sheet1.RowHeader.Visible = false;
            fpFilters_Sheet1.ReferenceStyle = ReferenceStyle.A1;
            //
            // toolStrip1
            //
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[] {
                cmdAddFilterOptions,
                cmdRemoveFilter,
                toolStripSeparator1,
                cmdCut,
                cmdCopy,
                cmdPaste});
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Padding = new Padding(10, 6, 1, 0);
            toolStrip1.Size = new Size(694, 29);
            toolStrip1.TabIndex = 16;
            toolStrip1.Text = "toolStrip1";
            //
            // cmdAddFilterOptions
            //
            cmdAddFilterOptions.DropDownItems.AddRange(new ToolStripItem[] {
                automaticallyCreateFilterFromVariableToolStripMenuItem,
                createFilterUsingStepSystemToolStripMenuItem,
                createFilterUsingLogicToolStripMenuItem,
                addBlankRowToolStripMenuItem});
            cmdAddFilterOptions.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_add_16;
            cmdAddFilterOptions.ImageTransparentColor = Color.Magenta;
            cmdAddFilterOptions.Name = "cmdAddFilterOptions";
            cmdAddFilterOptions.Padding = new Padding(0, 0, 8, 0);
            cmdAddFilterOptions.Size = new Size(93, 20);
            cmdAddFilterOptions.Text = "Add filter";
            cmdAddFilterOptions.ToolTipText = "Add filter";
            //
            // automaticallyCreateFilterFromVariableToolStripMenuItem
            //
            automaticallyCreateFilterFromVariableToolStripMenuItem.Name = "automaticallyCreateFilterFromVariableToolStripMenuItem";
            automaticallyCreateFilterFromVariableToolStripMenuItem.Size = new Size(355, 22);
            automaticallyCreateFilterFromVariableToolStripMenuItem.Text = "Automatic - Create filter from variable...";
            automaticallyCreateFilterFromVariableToolStripMenuItem.Click += new EventHandler(automaticallyCreateFilterFromVariableToolStripMenuItem_Click);
            //
            // createFilterUsingStepSystemToolStripMenuItem
            //
            createFilterUsingStepSystemToolStripMenuItem.Name = "createFilterUsingStepSystemToolStripMenuItem";
            createFilterUsingStepSystemToolStripMenuItem.Size = new Size(355, 22);
            createFilterUsingStepSystemToolStripMenuItem.Text = "Logic Builder - Create filter using basic logic builder...";
            createFilterUsingStepSystemToolStripMenuItem.Click += new EventHandler(createFilterUsingStepSystemToolStripMenuItem_Click);
            //
            // createFilterUsingLogicToolStripMenuItem
            //
            createFilterUsingLogicToolStripMenuItem.Name = "createFilterUsingLogicToolStripMenuItem";
            createFilterUsingLogicToolStripMenuItem.Size = new Size(355, 22);
            createFilterUsingLogicToolStripMenuItem.Text = "Custom Logic - Create filter using advanced logic...";
            createFilterUsingLogicToolStripMenuItem.Click += new EventHandler(createFilterUsingLogicToolStripMenuItem_Click);
            //
            // addBlankRowToolStripMenuItem
            //
            addBlankRowToolStripMenuItem.Name = "addBlankRowToolStripMenuItem";
            addBlankRowToolStripMenuItem.Size = new Size(355, 22);
            addBlankRowToolStripMenuItem.Text = "Add blank row";
            addBlankRowToolStripMenuItem.Click += new EventHandler(addBlankRowToolStripMenuItem_Click);
            //
            // cmdRemoveFilter
            //
            cmdRemoveFilter.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_cancel_16;
            cmdRemoveFilter.ImageTransparentColor = Color.Magenta;
            cmdRemoveFilter.Name = "cmdRemoveFilter";
            cmdRemoveFilter.Size = new Size(70, 20);
            cmdRemoveFilter.Text = "Remove";
            cmdRemoveFilter.ToolTipText = "Remove filter";
            cmdRemoveFilter.Click += new EventHandler(cmdDeleteRow_Click);
            //
            // toolStripSeparator1
            //
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 23);
            //
            // cmdCut
            //
            cmdCut.DisplayStyle = ToolStripItemDisplayStyle.Image;
            cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_16;
            cmdCut.ImageTransparentColor = Color.Magenta;
            cmdCut.Name = "cmdCut";
            cmdCut.Size = new Size(23, 20);
            cmdCut.Text = "toolStripButton1";
            cmdCut.ToolTipText = "Cut";
            cmdCut.Click += new EventHandler(cmdCut_Click);
            //
            // cmdCopy
            //
            cmdCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
            cmdCopy.ImageTransparentColor = Color.Magenta;
            cmdCopy.Name = "cmdCopy";
            cmdCopy.Size = new Size(23, 20);
            cmdCopy.Text = "toolStripButton2";
            cmdCopy.ToolTipText = "Copy";
            cmdCopy.Click += new EventHandler(cmdCopy_Click);
            //
            // cmdPaste
            //
            cmdPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
            cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_16;
            cmdPaste.ImageTransparentColor = Color.Magenta;
            cmdPaste.Name = "cmdPaste";
            cmdPaste.Size = new Size(23, 20);
            cmdPaste.Text = "toolStripButton3";
            cmdPaste.ToolTipText = "Paste";
            cmdPaste.Click += new EventHandler(cmdPaste_Click);
            //
            // lnkWarnings
            //
            lnkWarnings.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lnkWarnings.Location = new Point(10, 509);
            lnkWarnings.Name = "lnkWarnings";
            lnkWarnings.Size = new Size(506, 30);
            lnkWarnings.TabIndex = 17;
            lnkWarnings.TabStop = true;
            lnkWarnings.Text = "Success! Filter logic verified.";
            lnkWarnings.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkWarnings_LinkClicked);
            //
            // FiltersForm
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(694, 548);
            ControlBox = false;
            Controls.Add(lnkWarnings);
            Controls.Add(toolStrip1);
            Controls.Add(fpFilters);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);
            MinimumSize = new Size(477, 464);
            Name = "FiltersForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Filters";
            Load += new EventHandler(FiltersForm_Load);
            HelpRequested += new HelpEventHandler(FiltersForm_HelpRequested);
            ((ISupportInitialize)fpFilters).EndInit();
            ((ISupportInitialize)fpFilters_Sheet1).EndInit();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
