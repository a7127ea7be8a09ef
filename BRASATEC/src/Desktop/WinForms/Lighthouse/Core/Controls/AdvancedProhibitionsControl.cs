/*
 * Edits a table of prohibitions in a FarPoint spreadsheet, where each row is one prohibition
 * written as consecutive attribute/level column pairs: 1-based in the grid and 0-based in the
 * AttributeManager's ProhibitionManager. Initialize supplies the project, attribute manager,
 * concept limit and help topic, and it creates the active-cell stacks, so it must run before Load,
 * Save or any grid handler. Load copies the manager's prohibitions into the sheet. The buttons,
 * shortcut keys, import and export then change only the sheet text. Verify checks each row, then
 * duplicates, then gaps, and Save clears the manager and rebuilds it from the rows that hold
 * pairs. GetAdvancedGridProhibition and SetAdvancedGridProhibition convert one row to and from a
 * Prohibition, saving and restoring the active cell around their work.
 */
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Text;
using System.Windows.Forms;
using LighthouseStudio.Core.Properties;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

/// <summary>
/// Even-numbered columns hold attribute numbers and the odd column after each holds that
/// attribute's level number, so column count is kept even by every resize in this class.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class AdvancedProhibitionsControl : UserControl
{
    /// <summary>
    /// Load never shows fewer than this many rows, even for an empty manager.
    /// </summary>
    const int MinStartingRows = 100;
    /// <summary>
    /// Eight columns give room for four attribute/level pairs before the user adds more.
    /// </summary>
    const int MinStartingCols = 8;
    /// <summary>
    /// Spare rows added below the loaded data in Load, and the step used by the Add Rows button.
    /// </summary>
    const int AddRows = 20;
    const int AddCols = 2;
    
    /// <summary>
    /// Used only for its project folder and label when importing and exporting files.
    /// </summary>
    private ILighthouseProject _lighthouseProject;
    public AttributeManager AttributeManager { get; set; }
    /// <summary>
    /// Upper limit on the number of concepts in one row, enforced by VerifyAdvancedGridRow and
    /// passed on to the edit form.
    /// </summary>
    private int _maxConcepts;
    /// <summary>
    /// Help topic shown on F1 and handed to the edit form.
    /// </summary>
    private string _helpContextId;

    public AdvancedProhibitionsControl()
        : base()
    {
        // Builds the controls only; the grid has no data and the stacks do not exist until
        // Initialize and Load are called.
        InitializeComponent();

    }

    /// <summary>
    /// Stores the collaborators and creates fresh active-cell stacks; calling it again discards any
    /// positions still cached.
    /// </summary>
    public void Initialize(ILighthouseProject lighthouseProject, AttributeManager attributeManager, int maxConcepts, string helpContextId)
    {
        _lighthouseProject = lighthouseProject;
        AttributeManager = attributeManager;
        _maxConcepts = maxConcepts;
        _helpContextId = helpContextId;

        // Created here rather than in the constructor, so AdvancedGridCacheRowCol would throw if
        // used before Initialize.
        _columnStack = new Stack<int>();
        _rowStack = new Stack<int>();
    }

    public void Load()
    {
        // Delete clears the selected cells, and Enter moves to the next column and wraps, both
        // while the sheet has focus and while a cell editor inside it does.
        var inputMap = _prohibitionsSpread.GetInputMap(InputMapMode.WhenFocused);
        inputMap.Put(new Keystroke(Keys.Delete, Keys.None), SpreadActions.ClearSelectedCells);
        inputMap.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextColumnWrap);

        var inputMapEdit = _prohibitionsSpread.GetInputMap(InputMapMode.WhenAncestorOfFocused);
        inputMapEdit.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextColumnWrap);

        var l_Prohibitions = AttributeManager.ProhibitionManager;
        // Clearing rows and columns first removes any data and column styling left by an earlier
        // Load before the sheet is resized.
        _prohibitionsSpread_Sheet1.Rows.Clear();
        _prohibitionsSpread_Sheet1.Columns.Clear();
        // Example: 3 stored prohibitions give 3 + 20 = 23 rows, which the minimum raises to 100;
        // 90 prohibitions give 110 rows.
        var rowCount = l_Prohibitions.Count + AddRows;
        if (rowCount < MinStartingRows)
        {
            rowCount = MinStartingRows;
        }
        var colCount = 0;
        if (l_Prohibitions.Count > 0)
        {
            // Two columns per pair: if the longest prohibition has 5 pairs, 10 columns are made,
            // while 3 pairs give 6, which the minimum raises to 8.
            colCount = l_Prohibitions.Max(x => x.Count) * 2;
        }
        if (colCount < MinStartingCols)
        {
            colCount = MinStartingCols;
        }
        _prohibitionsSpread_Sheet1.ColumnCount = colCount;
        _prohibitionsSpread_Sheet1.RowCount = rowCount;
        // Sets the Attribute/Level headers and colors for the columns just created.
        ColorColumns();

        for (var i = 0; i < l_Prohibitions.Count; i++)
        {
            var l_Prohibition = l_Prohibitions[i];
            var k = 0;

            // Pairs are read in concept-major order, ConceptCount times AttributeCount entries,
            // using the running index j across both loops.
            var conceptCount = l_Prohibition.ConceptCount;
            var attributeCount = l_Prohibition.AttributeCount;

            var j = 0;
            for (var z = 0; z < conceptCount; z++)
            {
                for (var y = 0; y < attributeCount; y++)
                {
                    // Stored values are 0-based, so each is shown plus one: a stored pair (2, 0)
                    // appears as 3 and 1 in adjacent cells.
                    _prohibitionsSpread_Sheet1.Cells[i, k].Value = (l_Prohibition[j].Item1 + 1).ToString();
                    k++;
                    _prohibitionsSpread_Sheet1.Cells[i, k].Value = (l_Prohibition[j].Item2 + 1).ToString();
                    k++;
                    j++;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the manager from the grid text; it does not validate, and
    /// GetAdvancedGridProhibition uses int.Parse, which throws on non-integer text, so Verify is
    /// the step that rejects such rows beforehand.
    /// </summary>
    public void Save()
    {
        Prohibition l_Prohibition = null;
        var l_Prohibitions = AttributeManager.ProhibitionManager;

        // The manager is emptied before reading, so every prohibition that is kept must come from
        // the grid.
        l_Prohibitions.Clear();

        var lastRow = AdvancedGridLastDataRow();
        // Rows with no pairs are skipped, so blank rows between data rows close up in the saved
        // list; a last data row of -1 means an empty grid and nothing is added.
        for (var i = 0; i <= lastRow; i++)
        {
            l_Prohibition = GetAdvancedGridProhibition(i);
            if (l_Prohibition.Count > 0)
            {
                l_Prohibitions.Add(l_Prohibition);
            }
        }
    }

    /// <summary>
    /// Runs three checks in order and stops at the first failure, which has already selected the
    /// offending cells and, unless bSilent is true, shown a message.
    /// </summary>
    public bool Verify(bool bSilent = false)
    {
        // Checks every row up to RowCount, including blank ones, which pass because they contain
        // no half-filled or out-of-range pair.
        for (var i = 0; i < _prohibitionsSpread_Sheet1.RowCount; i++)
        {
            if (!VerifyAdvancedGridRow(i, bSilent))
            {
                return false;
            }
        }

        if (!VerifyAdvancedGridNoDuplicates(bSilent))
        {
            return false;
        }

        if (!VerifyAdvancedGridShiftEmptyCells(bSilent))
        {
            return false;
        }

        return true;

        #region local methods

        // Builds a text key per row from its pairs and fails on the first row whose key was
        // already seen.
        bool VerifyAdvancedGridNoDuplicates(bool silent)
        {
            var has = new HashSet<string>();

            int d1, d2;
            var lLastRow = AdvancedGridLastDataRow();
            for (var i = 0; i <= lLastRow; i++)
            {
                var l_Prohibition = GetAdvancedGridProhibition(i);
                if (l_Prohibition.Count > 0)
                {
                    var s = string.Empty;
                    for (var j = 0; j < l_Prohibition.Count; j++)
                    {
                        l_Prohibition.GetAttributeLevelPair(j, out d1, out d2);
                        // Example key: pairs (0,2) and (3,1) give "0,2,3,1,", so two rows match
                        // only when they hold the same pairs in the same order.
                        s += string.Format("{0},{1},", d1, d2);
                    }

                    if (has.Contains(s))
                    {
                        _prohibitionsSpread_Sheet1.ClearSelection();
                        _prohibitionsSpread_Sheet1.SetActiveCell(i, 0);
                        // The key has one comma per value, so its comma count equals the number of
                        // columns the pairs occupy: two pairs, four commas, four selected columns.
                        _prohibitionsSpread_Sheet1.AddSelection(i, 0, 1, s.Count(x => x == ','));
                        _prohibitionsSpread.Focus();
                        if (!silent)
                        {
                            LighthouseApplicationSingleton.Instance.DialogService.Present($"A duplicate prohibition was found on row {(i + 1)}. Duplicate prohibitions are not allowed.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                        }
                        return false;
                    }

                    has.Add(s);
                }
            }

            return true;
        }

        // Detects blank rows above the last data row and blank cells inside a row; interactively
        // the user may accept either, but in silent mode both fail.
        bool VerifyAdvancedGridShiftEmptyCells(bool silent)
        {
            var firstBlankRow = AdvancedGridFirstBlankRow();
            var lastDataRow = AdvancedGridLastDataRow();
            // A gap exists only when the first fully blank row lies above the last row that has
            // data; -1 means no blank row in the whole sheet.
            if (firstBlankRow != -1 && lastDataRow > firstBlankRow)
            {
                if (!silent)
                {
                    var retValue = LighthouseApplicationSingleton.Instance.DialogService.Present("Empty rows exist between rows with data. The empty rows will be ignored.",
                                                                                             "Lighthouse Studio", UserInteractionOption.OKCancel, UserInteractionIcon.Question);
                    // OK accepts that the rows are ignored. Cancel returns focus to the grid and
                    // fails.
                    if (retValue == UserInteractionResult.Cancel)
                    {
                        _prohibitionsSpread.Focus();
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            // Compares each row's rightmost used column with the columns its pairs would fill if
            // packed from column 0.
            for (var i = 0; i <= lastDataRow; i++)
            {
                var l_Prohibition = GetAdvancedGridProhibition(i);
                // Example: pairs in columns 0-1 and 4-5 with 2-3 blank give last column 5, so 6
                // against 2 * 2 = 4, and the row is reported.
                if ((AdvancedGridLastDataCol(i) + 1) != (2 * l_Prohibition.Count))
                {
                    if (!silent)
                    {
                        var retValue = LighthouseApplicationSingleton.Instance.DialogService.Present("Empty cells exist between cells with data. The empty cells will be ignored.",
                                                                                                 "Lighthouse Studio", UserInteractionOption.OKCancel, UserInteractionIcon.Question);
                        // OK leaves the loop at the first such row, so later rows go unchecked and
                        // the method returns true.
                        if (retValue == UserInteractionResult.OK) break;
                        if (retValue != UserInteractionResult.OK)
                        {
                            _prohibitionsSpread_Sheet1.ClearSelection();
                            _prohibitionsSpread_Sheet1.AddSelection(i, 0, 1, _prohibitionsSpread_Sheet1.ColumnCount - 1);
                            _prohibitionsSpread_Sheet1.SetActiveCell(i, 0);
                            _prohibitionsSpread.Focus();
                            return false;
                        }
                    }
                    // Reached only in silent mode, because OK breaks out and any other answer
                    // returns above.
                    return false;
                }
            }

            return true;

            #region local methods

            // Returns the first row whose cells are all blank or whitespace, or -1 when every row
            // has text.
            int AdvancedGridFirstBlankRow()
            {
                for (var i = 0; i < _prohibitionsSpread_Sheet1.RowCount; i++)
                {
                    if (AdvancedGridLastDataCol(i) == -1)
                    {
                        return i;
                    }
                }

                return -1;
            }

            #endregion
        }

        #endregion
    }

    private void AdvancedProhibitionsControl_HelpRequested(object a, HelpEventArgs hlpevent)
    {
        // Wired to both the control and the spread; marking the event handled stops it from also
        // bubbling up to parent controls.
        BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(_helpContextId);
        hlpevent.Handled = true;
    }

    private void ProhibitionsSpread_KeyDown(object a, KeyEventArgs e)
    {
        // Shortcut keys go through the same handlers as the buttons, so the empty-selection beep
        // and the string-only clipboard format apply to both.
        if (e.Control && e.KeyCode == Keys.V)
        {
            PasteButton_Click(_pasteButton, new EventArgs());
        }
        else if (e.Control && e.KeyCode == Keys.C)
        {
            CopyButton_Click(_copyButton, new EventArgs());
        }
        else if (e.Control && e.KeyCode == Keys.X)
        {
            CutButton_Click(_cutButton, new EventArgs());
        }
    }

    private void ProhibitionsSpread_SubEditorOpening(object a, SubEditorOpeningEventArgs e)
    {
        // Cancelling every request means no sub-editor ever opens, so cells are edited only in
        // place.
        e.Cancel = true;
    }

    private void AddProhibitionButton_Click(object a, EventArgs e)
    {
        // The form starts from an empty Prohibition and works on the attribute manager and concept
        // limit given to Initialize.
        var l_Form = new EditProhibitionForm { Text = "Add Prohibition" };

        l_Form.Initialize(new Prohibition(), AttributeManager, _maxConcepts, _helpContextId);
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(l_Form, true) == true)
        {
            // The new prohibition goes in the row after the last one with data; for an empty grid
            // the last row is -1, so it lands in row 0.
            var l_Row = _prohibitionsSpread_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data) + 1;
            SetAdvancedGridProhibition(l_Row, l_Form.Prohibition);
            // Selects exactly the columns just written, from column 0 to the last filled column.
            _prohibitionsSpread_Sheet1.AddSelection(l_Row, 0, 1, AdvancedGridLastDataCol(l_Row) + 1);
        }
    }

    private void EditProhibitionButton_Click(object a, EventArgs e)
    {
        // The active row must pass the non-silent row check first, because
        // GetAdvancedGridProhibition parses its cells and the form is seeded from the result.
        if (VerifyAdvancedGridRow(_prohibitionsSpread_Sheet1.ActiveRowIndex))
        {
            var l_Form = new EditProhibitionForm { Text = "Edit Prohibition" };

            l_Form.Initialize(GetAdvancedGridProhibition(_prohibitionsSpread_Sheet1.ActiveRowIndex), AttributeManager, _maxConcepts, _helpContextId);
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(l_Form, true) == true)
            {
                // Writes back to the same row; SetAdvancedGridProhibition clears it first, so a
                // shorter result leaves no stale pairs.
                SetAdvancedGridProhibition(_prohibitionsSpread_Sheet1.ActiveRowIndex, l_Form.Prohibition);
            }
        }
    }

    private void AddRowsButton_Click(object a, EventArgs e)
    {
        _prohibitionsSpread_Sheet1.RowCount += AddRows;
    }

    private void AddColumnsButton_Click(object a, EventArgs e)
    {
        // Adds one attribute/level pair of columns, keeping the count even, and relabels all
        // columns.
        _prohibitionsSpread_Sheet1.ColumnCount += 2;
        ColorColumns();
    }

    private void DeleteRowButton_Click(object a, EventArgs e)
    {
        // Rows are removed from the highest index down so each removal does not shift the indexes
        // of rows still waiting to be removed.
        var selectedRows = _prohibitionsSpread_Sheet1.GetSelectedRows().Reverse();
        foreach (int row in selectedRows)
        {
            // Only rows with text in their first cell are removed; selected rows that start blank
            // stay in place.
            if (_prohibitionsSpread_Sheet1.Cells[row, 0].Value != null && _prohibitionsSpread_Sheet1.Cells[row, 0].Text != "")
            {
                _prohibitionsSpread_Sheet1.RemoveRows(row, 1);
            }
        }
        if (_prohibitionsSpread_Sheet1.RowCount == 0)
        {
            // A sheet emptied by deletion gets ten blank rows back so the user still has cells to
            // type into.
            _prohibitionsSpread_Sheet1.Rows.Add(0, 10);
        }
        _prohibitionsSpread_Sheet1.ClearSelection();
    }

    private void CutButton_Click(object a, EventArgs e)
    {
        if (_prohibitionsSpread_Sheet1.GetSelections().Length == 0)
        {
            SystemSounds.Beep.Play();
            return;
        }
        // Copies cell text only, so pasting elsewhere carries no cell formatting.
        _prohibitionsSpread_Sheet1.ClipboardCut(ClipboardCopyOptions.AsString);
    }

    private void CopyButton_Click(object a, EventArgs e)
    {
        if (_prohibitionsSpread_Sheet1.GetSelections().Length == 0)
        {
            SystemSounds.Beep.Play();
            return;
        }
        _prohibitionsSpread_Sheet1.ClipboardCopy(ClipboardCopyOptions.AsString);
    }

    private void PasteButton_Click(object a, EventArgs e)
    {
        // With no rows there is nowhere to paste, so the user hears a beep instead.
        if (_prohibitionsSpread_Sheet1.Rows.Count == 0)
        {
            SystemSounds.Beep.Play();
            return;
        }
        // Pastes values only, then reapplies the alternating labels and colors to every current
        // column.
        _prohibitionsSpread_Sheet1.ClipboardPaste(ClipboardPasteOptions.Values);
        ColorColumns();
    }

    private void ImportButton_Click(object a, EventArgs e)
    {
        var fileRowCount = 0;
        var firstRow = 0;

        try
        {
            // Set first row  to first blank one
            firstRow = AdvancedGridLastDataRow();
            if (firstRow != -1)
            {
                // Returns the chosen button's index: 0 for Append, 1 for Overwrite, anything else
                // cancels.
                int result = LighthouseApplicationSingleton.Instance.DialogService.Present("Would you like to append the new data to the existing data in the table, or would you like to overwrite the table with only the new data?", "Lighthouse Studio", new[] { "Append", "Overwrite", "Cancel" });
                if (result == 0)
                {
                    // Append starts one row below the last data row: data ending at row 4 makes
                    // the import start at row 5.
                    firstRow++;
                }
                else if (result == 1)
                {
                    // Only Yes goes on to clear the table.
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present("The existing data in the table will now removed.  Are you sure you want to continue?", "Lighthouse Studio", UserInteractionOption.YesNoCancel, UserInteractionIcon.Question) != UserInteractionResult.Yes)
                    {
                        return;
                    }
                    // Overwrite removes every row; later rows are added one at a time as lines are
                    // written, and the cleared rows are not brought back if the import fails.
                    _prohibitionsSpread_Sheet1.Rows.Clear();
                    firstRow = 0;
                }
                else
                {
                    return;
                }
            }
            else
            {
                firstRow = 0;
            }

            // fileRowCount tracks the next row to write, so the range from firstRow to
            // fileRowCount is exactly what this import has written so far.
            fileRowCount = firstRow;
            using (var dialog = new OpenFileDialog
            {
                Title = "Import Prohibitions",
                InitialDirectory = _lighthouseProject.GetProjectFolder(true),
                Filter = "Comma-separated values (*.csv)|*.csv|All Files (*.*)|*.*"
            })
            {
                // Cancelling the file dialog returns here, and the finally block still recolors
                // columns and resets the cursor.
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true) != true) return;
                Cursor.Current = Cursors.WaitCursor;
                var lines = File.ReadAllLines(dialog.FileName, Encoding.UTF8);
                for (var i = 0; i < lines.Length; i++)
                {
                    var line = lines[i];

                    // Blank lines are skipped and do not use up a grid row.
                    if (line.Trim() != "")
                    {
                        if (fileRowCount >= _prohibitionsSpread_Sheet1.RowCount) _prohibitionsSpread_Sheet1.RowCount++;

                        // Fields are split on commas only; quoting is not handled.
                        var values = line.Split(',');

                        // The whole line is validated before any of its cells are written, so a
                        // bad line adds nothing of its own and only earlier lines need undoing.
                        for (var j = 0; j < values.Length; j++)
                        {
                            if (values[j].Trim() != "")
                            {
                                if ((!NumericHelpers.IsDouble(values[j], false)) || (values[j].IndexOf('.') >= 0))
                                    throw new Exception("The item in column " + (j + 1) + " on line " + (i + 1) + " is not a valid item.");
                            }
                        }

                        var colCount = 0;
                        for (var j = 0; j < values.Length; j++)
                        {
                            // Columns grow by two at a time, so a line with 5 fields in an
                            // 8-column sheet fits, while one with 9 fields grows the sheet to 10.
                            if (colCount >= _prohibitionsSpread_Sheet1.ColumnCount) _prohibitionsSpread_Sheet1.ColumnCount += 2;

                            if (fileRowCount >= _prohibitionsSpread_Sheet1.RowCount) _prohibitionsSpread_Sheet1.RowCount++;
                            // Values are stored as trimmed text, and blank fields are written as
                            // empty cells rather than skipped, which keeps pair columns aligned.
                            _prohibitionsSpread_Sheet1.Cells[fileRowCount, colCount].Value = values[j].Trim();
                            colCount++;
                        }
                        fileRowCount++;
                    }
                }
                LighthouseApplicationSingleton.Instance.DialogService.Present("The prohibitions were imported successfully.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
            }
        }
        catch (Exception ex)
        {
            // Undoes a partial import. Example: appending at row 5, two good lines then a bad
            // third leave fileRowCount at 7, so rows 5 and 6 are removed.
            if (fileRowCount > firstRow)
            {
                _prohibitionsSpread_Sheet1.RemoveRows(firstRow, fileRowCount - firstRow);
            }
            LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while importing prohibitions:\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
        }
        finally
        {
            // Runs on success, failure and cancel alike, so column styling matches the possibly
            // resized sheet.
            ColorColumns();
            Cursor.Current = Cursors.Default;
        }
    }

    private void ExportButton_Click(object a, EventArgs e)
    {
        try
        {
            // The dialog's own overwrite prompt is off; the Yes/No/Cancel prompt below replaces
            // it.
            var dialog = new SaveFileDialog
            {
                FileName = _lighthouseProject.GetProjectLabel() + "_Prohibitions.csv",
                InitialDirectory = _lighthouseProject.GetProjectFolder(true),
                Title = "Export Prohibitions",
                Filter = "Comma-separated values (*.csv)|*.csv",
                OverwritePrompt = false
            };
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true) != true)
            {
                dialog.Dispose();
                return;
            }

            if (File.Exists(dialog.FileName))
            {
                var msg = "The following file already exists on your computer:\n\n" + dialog.FileName + "\n\nWould you like to overwrite this file?";
                // Only Yes overwrites the file.
                if (LighthouseApplicationSingleton.Instance.DialogService.Present(msg, "Lighthouse Studio", UserInteractionOption.YesNoCancel, UserInteractionIcon.Question) != UserInteractionResult.Yes) return;

                var fileInfo = new FileInfo(dialog.FileName);
                // A read-only target is reported through the catch block as an error message
                // rather than by a failed write.
                if (fileInfo.IsReadOnly)
                {
                    throw new Exception("The following file is currently a read-only file:\n\n" + dialog.FileName + "\n\nPlease make the file writable, or choose another file.");
                }
            }
                
            Cursor.Current = Cursors.WaitCursor;
            var sb = new StringBuilder();

            // Writes every row up to the last data row; blank rows within that range become empty
            // lines, since their last data column is -1.
            var lLastRow = AdvancedGridLastDataRow();
            for (var i = 0; i <= lLastRow; i++)
            {
                var lColumnLastRow = AdvancedGridLastDataCol(i);
                // Each row stops at its rightmost non-blank cell, so trailing blanks are dropped
                // while blanks between values become empty fields.
                for (var j = 0; j <= lColumnLastRow; j++)
                {
                    sb.Append(_prohibitionsSpread_Sheet1.Cells[i, j].Text);
                    if (j != lColumnLastRow) sb.Append(",");
                }
                sb.AppendLine();
            }

            // The whole text is built in memory first, so the file is written in one call only
            // after every row has been read.
            File.WriteAllText(dialog.FileName, sb.ToString(), Encoding.UTF8);
            dialog.Dispose();

            LighthouseApplicationSingleton.Instance.DialogService.Present("The prohibitions were exported successfully.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
        }
        catch (Exception ex)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while exporting the prohibitions:\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Scans from the rightmost column leftward and returns the first column whose text is not
    /// null, empty or whitespace; -1 means the row is blank.
    /// </summary>
    private int AdvancedGridLastDataCol(int lRow)
    {
        int iLastDataCol = -1;

        for (var i = _prohibitionsSpread_Sheet1.ColumnCount - 1; i >= 0; i--)
        {
            if (!string.IsNullOrWhiteSpace(_prohibitionsSpread_Sheet1.Cells[lRow, i].Text))
            {
                iLastDataCol = i;
                break;
            }
        }
                    
        return iLastDataCol;
    }

    /// <summary>
    /// Returns -1 for an empty sheet, so loops written as i &lt;= this value run zero times.
    /// </summary>
    private int AdvancedGridLastDataRow()
    {
        return _prohibitionsSpread_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data);
    }


    /// <summary>
    /// Saved active column and row, pushed and popped in pairs by the cache and restore helpers.
    /// </summary>
    private Stack<int> _columnStack;
    private Stack<int> _rowStack;
    private IContainer components;

    /// <summary>
    /// Saves the active cell before a helper changes selection, so the user's position can be put
    /// back afterwards.
    /// </summary>
    private void AdvancedGridCacheRowCol()
    {
        // Cache row / col position for later restoration
        if (_prohibitionsSpread_Sheet1.ActiveCell != null)
        {
            _columnStack.Push(_prohibitionsSpread_Sheet1.ActiveColumnIndex);
            _rowStack.Push(_prohibitionsSpread_Sheet1.ActiveRowIndex);
        }
    }

    /// <summary>
    /// Pops one saved column and one saved row, and moves the active cell only when both were
    /// available.
    /// </summary>
    private void AdvancedGridRestoreRowCol()
    {
        // Restore cached row / col, if available
        var l_Column = -1;
        var l_Row = -1;
        if (_columnStack.Count > 0)
        {
            l_Column = _columnStack.Pop();
        }
        if (_rowStack.Count > 0)
        {
            l_Row = _rowStack.Pop();
        }
        if (l_Column > -1 && l_Row > -1)
        {
            _prohibitionsSpread_Sheet1.SetActiveCell(l_Row, l_Column);
        }
    }

    /// <summary>
    /// Reads one row as pairs from left to right in steps of two and passes each pair to
    /// Prohibition.Add as 0-based values.
    /// </summary>
    private Prohibition GetAdvancedGridProhibition(int lRow)
    {
        var d1 = 0;
        var d2 = 0;
            
        AdvancedGridCacheRowCol();

        var l_Prohibition = new Prohibition();

        for (var i = 0; i < _prohibitionsSpread_Sheet1.ColumnCount; i = i + 2)
        {
            var lText = _prohibitionsSpread_Sheet1.Cells[lRow, i].Text;

            // A pair is read only when its attribute cell has text; int.Parse then throws if
            // either cell of the pair is not an integer or the level cell is blank.
            if (!string.IsNullOrWhiteSpace(lText))
            {
                // Example: cells 3 and 2 give 2 and 1; the even-column value is passed to Add
                // first.
                d2 = int.Parse(lText) - 1;
                lText = _prohibitionsSpread_Sheet1.Cells[lRow, i + 1].Text;
                d1 = int.Parse(lText) - 1;

                l_Prohibition.Add(d2, d1);
            }
        }

        AdvancedGridRestoreRowCol();

        return l_Prohibition;
    }

    /// <summary>
    /// Writes a prohibition into a row, growing the sheet when needed, in the same concept-major
    /// order Load uses.
    /// </summary>
    private void SetAdvancedGridProhibition(int lRow, Prohibition prohibition)
    {
        void AdvancedGridClearRow(int row)
        {
            // Blanks every column of the row so leftover pairs from a longer earlier prohibition
            // do not remain after the new, shorter one is written.
            _prohibitionsSpread_Sheet1.Cells[row, 0, row, _prohibitionsSpread_Sheet1.ColumnCount - 1].Value = string.Empty;
        }

        AdvancedGridCacheRowCol();

        // Rows are added up to and including lRow, so a write just past the end always has room.
        if (lRow >= _prohibitionsSpread_Sheet1.RowCount)
        {
            _prohibitionsSpread_Sheet1.RowCount = lRow + 1;
        }
        // A prohibition with 5 pairs needs 10 columns; the sheet grows to exactly that and the new
        // columns are labeled.
        if ((prohibition.Count * 2) > _prohibitionsSpread_Sheet1.ColumnCount)
        {
            var iCols = prohibition.Count * 2;
            _prohibitionsSpread_Sheet1.ColumnCount = iCols;
            ColorColumns();
        }
        AdvancedGridClearRow(lRow);
        var col = 0;

        var conceptCount = prohibition.ConceptCount;
        var attributeCount = prohibition.AttributeCount;
        var n = 0;
        for (var j = 0; j < conceptCount; j++)
        {
            for (var z = 0; z < attributeCount; z++)
            {
                _prohibitionsSpread_Sheet1.Cells[lRow, col].Value = (prohibition[n].Item1 + 1).ToString();
                col++;
                _prohibitionsSpread_Sheet1.Cells[lRow, col].Value = (prohibition[n].Item2 + 1).ToString();
                col++;
                n++;
            }
        }

        AdvancedGridRestoreRowCol();
    }

    /// <summary>
    /// Checks one row: each pair must be complete and in range, and the pairs must form concepts
    /// that repeat the same attribute list, up to _maxConcepts of them.
    /// </summary>
    private bool VerifyAdvancedGridRow(int lRow, bool bSilent = false)
    {
        var l_Level = "";
        var l_Attribute = "";
        var l_Message = "";

        var l_Pair = false;

        var l_Level_Int = 0;
        var l_Attribute_Int = 0;
        var l_Level_Temp_Int = 0;

        AdvancedGridCacheRowCol();

        var l_Prohibitions = new List<List<int>>();
        var l_Temp_List_Int = new List<int>();

        for (var i = 0; i < _prohibitionsSpread_Sheet1.ColumnCount; i += 2)
        {
            l_Attribute = _prohibitionsSpread_Sheet1.Cells[lRow, i].Text;
            l_Level = _prohibitionsSpread_Sheet1.Cells[lRow, i + 1].Text;

            l_Pair = false;
            // A pair with exactly one of its two cells filled is rejected; a pair with both cells
            // empty is skipped.
            if (l_Attribute == "" && l_Level != "")          //  No empty attribute / non-blank level pairs allowed
            {
                l_Pair = true;
            }
            else if (l_Attribute != "" && l_Level == "")     //  No empty level / non-blank attribute pairs allowed
            {
                l_Pair = true;
            }

            if (l_Pair)
            {
                _prohibitionsSpread_Sheet1.ClearSelection();
                _prohibitionsSpread_Sheet1.AddSelection(lRow, i, 1, 2);
                _prohibitionsSpread_Sheet1.SetActiveCell(lRow, i);
                _prohibitionsSpread.Focus();
                if (!bSilent)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("No empty cells are allowed for each attribute / level pair.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }

                AdvancedGridRestoreRowCol();
                return false;
            }

            if (l_Attribute != "" && l_Level != "")
            {
                l_Attribute_Int = -1;
                l_Level_Temp_Int = 0;

                // Non-integer attribute text is forced to -999 so it fails the same
                // positive-number check as 0 or negative input.
                if (!int.TryParse(l_Attribute, out l_Attribute_Int))
                {
                    l_Attribute_Int = -999;
                }
                if (l_Attribute_Int <= 0)
                {
                    _prohibitionsSpread_Sheet1.ClearSelection();
                    _prohibitionsSpread_Sheet1.SetActiveCell(lRow, i);
                    _prohibitionsSpread_Sheet1.AddSelection(lRow, i, 1, 1);
                    _prohibitionsSpread.Focus();
                    if (!bSilent)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("Attributes must be between 1 and {0}.", AttributeManager.Count), "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                    }
                    return false;
                }
                if (!int.TryParse(l_Level, out l_Level_Int))
                {
                    _prohibitionsSpread_Sheet1.ClearSelection();
                    _prohibitionsSpread_Sheet1.SetActiveCell(lRow, i + 1);
                    _prohibitionsSpread_Sheet1.AddSelection(lRow, i + 1, 1, 1);
                    _prohibitionsSpread.Focus();
                    if (!bSilent)
                    {
                        // If the attribute number is within the attribute count, the message gives
                        // that attribute's level range; otherwise it reports that the attribute
                        // does not exist.
                        LighthouseApplicationSingleton.Instance.DialogService.Present(l_Attribute_Int <= AttributeManager.Count ? string.Format("Levels must be between 0 and {0} for attribute {1}.", AttributeManager[l_Attribute_Int - 1].Count, l_Attribute) : "Attribute " + l_Attribute + " does not exist.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                    }
                    return false;
                }
                // Both numbers become 0-based here; l_Level_Temp_Int stays 0, so the lowest
                // accepted level is 1 as typed.
                l_Attribute_Int--;
                l_Level_Int--;
                l_Level_Temp_Int = 0;

                // Example with 4 attributes: typed 5 becomes 4, which is not below the count, so
                // it fails with a message giving the range 1 to 4.
                if (l_Attribute_Int < 0 || l_Attribute_Int >= AttributeManager.Count)
                {
                    _prohibitionsSpread_Sheet1.ClearSelection();
                    _prohibitionsSpread_Sheet1.SetActiveCell(lRow, i);
                    _prohibitionsSpread_Sheet1.AddSelection(lRow, i, 1, 1);
                    _prohibitionsSpread.Focus();
                    l_Message = "Attribute " + l_Attribute + " does not exist.";
                    if (AttributeManager.Count > 0)
                    {
                        l_Message = l_Message + string.Format("  Attributes must be between 1 and {0}.", AttributeManager.Count);
                    }
                    if (!bSilent)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(l_Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                    }
                    return false;
                }
                else if (l_Level_Int < l_Level_Temp_Int || l_Level_Int >= AttributeManager[l_Attribute_Int].Count)
                {
                    _prohibitionsSpread_Sheet1.ClearSelection();
                    _prohibitionsSpread_Sheet1.SetActiveCell(lRow, i + 1);
                    _prohibitionsSpread_Sheet1.AddSelection(lRow, i + 1, 1, 1);
                    _prohibitionsSpread.Focus();
                    l_Message = "Attribute " + l_Attribute + " level " + l_Level + " does not exist.";
                    if (AttributeManager[l_Attribute_Int].Count > 0)
                    {
                        l_Message = l_Message + string.Format("  Levels must be between {0} and {1} for attribute {2}.", l_Level_Temp_Int + 1, AttributeManager[l_Attribute_Int].Count, l_Attribute);
                    }
                    if (!bSilent)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(l_Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                    }
                    return false;
                }

                // if an attribute declines, it's a new concept
                if(l_Temp_List_Int.Count != 0 && l_Attribute_Int <= l_Temp_List_Int[l_Temp_List_Int.Count - 1])
                {
                    l_Prohibitions.Add(l_Temp_List_Int);

                    //  Clear out l_Temp_List_ints to get ready for next concept
                    l_Temp_List_Int = new List<int>();
                }

                l_Temp_List_Int.Add(l_Attribute_Int);
            }
        }

        // needed to include the final concept
        if(l_Temp_List_Int.Count > 0)
        {
            // The last concept has no later decrease to close it, so it is added here; a blank row
            // leaves no concepts and passes.
            l_Prohibitions.Add(l_Temp_List_Int);
        }

        // One concept needs at least two pairs: a row holding a single pair is rejected, while two
        // pairs with the same attribute (typed 1,1) form two one-attribute concepts and pass.
        if(l_Prohibitions.Count == 1)
        {
            l_Temp_List_Int = l_Prohibitions[0];

            //  Single concepts must have at least two attributes
            if (l_Temp_List_Int.Count == 1)
            {
                _prohibitionsSpread_Sheet1.ClearSelection();
                _prohibitionsSpread_Sheet1.AddSelection(lRow, 0, 1, AdvancedGridLastDataCol(lRow) + 1);
                _prohibitionsSpread_Sheet1.SetActiveCell(lRow, 0);
                _prohibitionsSpread.Focus();
                if (!bSilent)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("A prohibition must include at least two attribute / level pairs.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }
                return false;
            }
        }

        if (l_Prohibitions.Count > 0)
        {
            var badProhibition = false;
            var refAttributeList = l_Prohibitions[0];
            // Every concept must match the first in length and attribute order. Typed 1,3,2,3
            // gives [0,2] and [1,2], which fails, and typed 3,1 gives [2] and [0], which also
            // fails.
            for (var i = 1; i < l_Prohibitions.Count; i++)
            {
                var tempAttributeList = l_Prohibitions[i];
                if (tempAttributeList.Count != refAttributeList.Count)
                {
                    badProhibition = true;
                    break;
                }

                for (var j = 0; j < tempAttributeList.Count; j++)
                {
                    if (tempAttributeList[j] != refAttributeList[j])
                    {
                        badProhibition = true;
                        break;
                    }
                }
            }
            if (badProhibition)
            {
                _prohibitionsSpread_Sheet1.ClearSelection();
                _prohibitionsSpread_Sheet1.AddSelection(lRow, 0, 1, AdvancedGridLastDataCol(lRow) + 1);
                _prohibitionsSpread_Sheet1.SetActiveCell(lRow, 0);
                _prohibitionsSpread.Focus();
                if (!bSilent)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("There is an error in the prohibition.\n" +
                                        "\n" +
                                        "If this is a within-concept prohibition, attributes must be in ascending order.\n" +
                                        "\n" +
                                        "If this is a between-concept prohibition, attributes for each concept must be in ascending order and each concept must involve the same attributes.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }
                return false;
            }

            // Example with _maxConcepts of 2: typed attributes 1,1,1 make three one-attribute
            // concepts and fail here.
            if (l_Prohibitions.Count > _maxConcepts)
            {
                _prohibitionsSpread_Sheet1.ClearSelection();
                _prohibitionsSpread_Sheet1.AddSelection(lRow, 0, 1, AdvancedGridLastDataCol(lRow) + 1);
                _prohibitionsSpread_Sheet1.SetActiveCell(lRow, 0);
                _prohibitionsSpread.Focus();
                if (!bSilent)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The same attribute cannot be referenced more than the maximum number of concepts in a prohibition.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }
                return false;
            }
        }

        AdvancedGridRestoreRowCol();

        return true;
    }

    private void ColorColumns()
    {
        for (var i = 0; i < _prohibitionsSpread_Sheet1.ColumnCount; i++)
        {
            // The low bit of the index picks the column role: even columns are Cornsilk
            // "Attribute" columns and odd columns are white "Level" columns.
            _prohibitionsSpread_Sheet1.Columns[i].Label = (i & 1) == 0 ? "Attribute" : "Level";
            _prohibitionsSpread_Sheet1.Columns[i].BackColor = (i & 1) == 0 ? Color.Cornsilk : Color.White;
        }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Disposes the designer-created container, which holds the tooltip component.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    ///  Required method for Designer support - do not modify 
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
          components = new System.ComponentModel.Container();
          FarPoint.Win.Spread.CellType.NumberCellType _prohibitionsSpread_Sheet1_Default_Renderer = new FarPoint.Win.Spread.CellType.NumberCellType();
          _toolTip = new System.Windows.Forms.ToolTip(components);
          _copyButton = new System.Windows.Forms.Button();
          _cutButton = new System.Windows.Forms.Button();
          _addRowsButton = new System.Windows.Forms.Button();
          _addColumnsButton = new System.Windows.Forms.Button();
          _deleteRowsButton = new System.Windows.Forms.Button();
          _pasteButton = new System.Windows.Forms.Button();
          _editProhibitionButton = new System.Windows.Forms.Button();
          _exportButton = new System.Windows.Forms.Button();
          _importButton = new System.Windows.Forms.Button();
          _addProhibitionButton = new System.Windows.Forms.Button();
          _prohibitionsSpread = new FarPoint.Win.Spread.FpSpread();
          _prohibitionsSpread_Sheet1 = new FarPoint.Win.Spread.SheetView();
          _tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
          _flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
          ((System.ComponentModel.ISupportInitialize)(_prohibitionsSpread)).BeginInit();
          ((System.ComponentModel.ISupportInitialize)(_prohibitionsSpread_Sheet1)).BeginInit();
          _tableLayoutPanel.SuspendLayout();
        _flowLayoutPanel.SuspendLayout();
        SuspendLayout();
        // 
        // _copyButton
        // 
        _copyButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
        _copyButton.Location = new System.Drawing.Point(3, 235);
        _copyButton.Name = "_copyButton";
        _copyButton.Size = new System.Drawing.Size(33, 33);
        _copyButton.TabIndex = 6;
        _toolTip.SetToolTip(_copyButton, "Copy");
        _copyButton.UseVisualStyleBackColor = true;
        _copyButton.Click += new System.EventHandler(CopyButton_Click);
        // 
        // _cutButton
        // 
        _cutButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
        _cutButton.Location = new System.Drawing.Point(3, 196);
        _cutButton.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
        _cutButton.Name = "_cutButton";
        _cutButton.Size = new System.Drawing.Size(33, 33);
        _cutButton.TabIndex = 5;
        _toolTip.SetToolTip(_cutButton, "Cut");
        _cutButton.UseVisualStyleBackColor = true;
        _cutButton.Click += new System.EventHandler(CutButton_Click);
        // 
        // _addRowsButton
        // 
        _addRowsButton.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_add_24;
        _addRowsButton.Location = new System.Drawing.Point(3, 72);
        _addRowsButton.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
        _addRowsButton.Name = "_addRowsButton";
        _addRowsButton.Size = new System.Drawing.Size(33, 33);
        _addRowsButton.TabIndex = 2;
        _toolTip.SetToolTip(_addRowsButton, "Add Rows");
        _addRowsButton.UseVisualStyleBackColor = true;
        _addRowsButton.Click += new System.EventHandler(AddRowsButton_Click);
        // 
        // _addColumnsButton
        // 
        _addColumnsButton.Image = global::LighthouseStudio.Core.Properties.Resources.table_column_add_24;
        _addColumnsButton.Location = new System.Drawing.Point(3, 111);
        _addColumnsButton.Name = "_addColumnsButton";
        _addColumnsButton.Size = new System.Drawing.Size(33, 33);
        _addColumnsButton.TabIndex = 3;
        _toolTip.SetToolTip(_addColumnsButton, "Add Columns");
        _addColumnsButton.UseVisualStyleBackColor = true;
        _addColumnsButton.Click += new System.EventHandler(AddColumnsButton_Click);
        // 
        // _deleteRowsButton
        // 
        _deleteRowsButton.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
        _deleteRowsButton.Location = new System.Drawing.Point(3, 150);
        _deleteRowsButton.Name = "_deleteRowsButton";
        _deleteRowsButton.Size = new System.Drawing.Size(33, 33);
        _deleteRowsButton.TabIndex = 4;
        _toolTip.SetToolTip(_deleteRowsButton, "Delete Row");
        _deleteRowsButton.UseVisualStyleBackColor = true;
        _deleteRowsButton.Click += new System.EventHandler(DeleteRowButton_Click);
        // 
        // _pasteButton
        // 
        _pasteButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
        _pasteButton.Location = new System.Drawing.Point(3, 274);
        _pasteButton.Name = "_pasteButton";
        _pasteButton.Size = new System.Drawing.Size(33, 33);
        _pasteButton.TabIndex = 7;
        _toolTip.SetToolTip(_pasteButton, "Paste");
        _pasteButton.UseVisualStyleBackColor = true;
        _pasteButton.Click += new System.EventHandler(PasteButton_Click);
        // 
        // _editProhibitionButton
        // 
        _editProhibitionButton.Location = new System.Drawing.Point(3, 34);
        _editProhibitionButton.Name = "_editProhibitionButton";
        _editProhibitionButton.Size = new System.Drawing.Size(129, 25);
        _editProhibitionButton.TabIndex = 1;
        _editProhibitionButton.Text = "Edit Prohibition...";
        _editProhibitionButton.UseVisualStyleBackColor = true;
        _editProhibitionButton.Click += new System.EventHandler(EditProhibitionButton_Click);
        // 
        // _exportButton
        // 
        _exportButton.Location = new System.Drawing.Point(3, 351);
        _exportButton.Name = "_exportButton";
        _exportButton.Size = new System.Drawing.Size(129, 25);
        _exportButton.TabIndex = 9;
        _exportButton.Text = "Export...";
        _exportButton.UseVisualStyleBackColor = true;
        _exportButton.Click += new System.EventHandler(ExportButton_Click);
        // 
        // _importButton
        // 
        _importButton.Location = new System.Drawing.Point(3, 320);
        _importButton.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
        _importButton.Name = "_importButton";
        _importButton.Size = new System.Drawing.Size(129, 25);
        _importButton.TabIndex = 8;
        _importButton.Text = "Import...";
        _importButton.UseVisualStyleBackColor = true;
        _importButton.Click += new System.EventHandler(ImportButton_Click);
        // 
        // _addProhibitionButton
        // 
        _addProhibitionButton.Location = new System.Drawing.Point(3, 3);
        _addProhibitionButton.Name = "_addProhibitionButton";
        _addProhibitionButton.Size = new System.Drawing.Size(129, 25);
        _addProhibitionButton.TabIndex = 0;
        _addProhibitionButton.Text = "Add Prohibition...";
        _addProhibitionButton.UseVisualStyleBackColor = true;
        _addProhibitionButton.Click += new System.EventHandler(AddProhibitionButton_Click);
        // 
        // _prohibitionsSpread
        // 
        _prohibitionsSpread.AccessibleDescription = "fpAdvanced, Sheet1, Row 0, Column 0, ";
        _prohibitionsSpread.AllowUserZoom = false;
        _prohibitionsSpread.CellNoteIndicatorVisible = false;
        _prohibitionsSpread.ClipboardOptions = FarPoint.Win.Spread.ClipboardOptions.NoHeaders;
        _prohibitionsSpread.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
        _prohibitionsSpread.Dock = System.Windows.Forms.DockStyle.Fill;
        _prohibitionsSpread.EditModeReplace = true;
        _prohibitionsSpread.EnableCrossSheetReference = false;
        _prohibitionsSpread.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
        _prohibitionsSpread.Location = new System.Drawing.Point(3, 3);
        _prohibitionsSpread.Name = "_prohibitionsSpread";
        _prohibitionsSpread.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
        _prohibitionsSpread.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            _prohibitionsSpread_Sheet1});
        _prohibitionsSpread.Size = new System.Drawing.Size(653, 594);
        _prohibitionsSpread.TabIndex = 0;
        _prohibitionsSpread.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
        _prohibitionsSpread.SubEditorOpening += new FarPoint.Win.Spread.SubEditorOpeningEventHandler(ProhibitionsSpread_SubEditorOpening);
        _prohibitionsSpread.HelpRequested += new System.Windows.Forms.HelpEventHandler(AdvancedProhibitionsControl_HelpRequested);
        _prohibitionsSpread.KeyDown += new System.Windows.Forms.KeyEventHandler(ProhibitionsSpread_KeyDown);
        // 
        // _prohibitionsSpread_Sheet1
        // 
        _prohibitionsSpread_Sheet1.Reset();
        _prohibitionsSpread_Sheet1.SheetName = "Sheet1";
        _prohibitionsSpread_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
        _prohibitionsSpread_Sheet1.AllowNoteEdit = false;
        _prohibitionsSpread_Sheet1.AutoCalculation = false;
        _prohibitionsSpread_Sheet1.AutoGenerateColumns = false;
        _prohibitionsSpread_Sheet1.AutoSortFrozenRows = false;
        _prohibitionsSpread_Sheet1.AutoSortTrailingFrozenRows = false;
        _prohibitionsSpread_Sheet1.AutoUpdateNotes = false;
        _prohibitionsSpread_Sheet1.ColumnFooter.Columns.Default.Width = 75F;
        _prohibitionsSpread_Sheet1.ColumnHeader.AutoText = FarPoint.Win.Spread.HeaderAutoText.Blank;
        _prohibitionsSpread_Sheet1.Columns.Default.Width = 75F;
        _prohibitionsSpread_Sheet1.DataAutoCellTypes = false;
        _prohibitionsSpread_Sheet1.DataAutoHeadings = false;
        _prohibitionsSpread_Sheet1.DataAutoSizeColumns = false;
        _prohibitionsSpread_Sheet1_Default_Renderer.AutoFillAutoCompleteCustomSource = false;
        _prohibitionsSpread_Sheet1_Default_Renderer.DecimalPlaces = 0;
        _prohibitionsSpread_Sheet1_Default_Renderer.FixedPoint = false;
        _prohibitionsSpread_Sheet1_Default_Renderer.LeadingZero = FarPoint.Win.Spread.CellType.LeadingZero.Yes;
        _prohibitionsSpread_Sheet1.DefaultStyle.CellType = _prohibitionsSpread_Sheet1_Default_Renderer;
        _prohibitionsSpread_Sheet1.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
        _prohibitionsSpread_Sheet1.DefaultStyle.Parent = "DataAreaDefault";
        _prohibitionsSpread_Sheet1.DefaultStyle.Renderer = _prohibitionsSpread_Sheet1_Default_Renderer;
        _prohibitionsSpread_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
        // 
        // _tableLayoutPanel
        // 
        _tableLayoutPanel.ColumnCount = 2;
        _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _tableLayoutPanel.Controls.Add(_flowLayoutPanel, 1, 0);
        _tableLayoutPanel.Controls.Add(_prohibitionsSpread, 0, 0);
        _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
        _tableLayoutPanel.Name = "_tableLayoutPanel";
        _tableLayoutPanel.RowCount = 1;
        _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _tableLayoutPanel.Size = new System.Drawing.Size(800, 600);
        _tableLayoutPanel.TabIndex = 0;
        // 
        // _flowLayoutPanel
        // 
        _flowLayoutPanel.AutoSize = true;
        _flowLayoutPanel.Controls.Add(_addProhibitionButton);
        _flowLayoutPanel.Controls.Add(_editProhibitionButton);
        _flowLayoutPanel.Controls.Add(_addRowsButton);
        _flowLayoutPanel.Controls.Add(_addColumnsButton);
        _flowLayoutPanel.Controls.Add(_deleteRowsButton);
        _flowLayoutPanel.Controls.Add(_cutButton);
        _flowLayoutPanel.Controls.Add(_copyButton);
        _flowLayoutPanel.Controls.Add(_pasteButton);
        _flowLayoutPanel.Controls.Add(_importButton);
        _flowLayoutPanel.Controls.Add(_exportButton);
        _flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        _flowLayoutPanel.Location = new System.Drawing.Point(662, 3);
        _flowLayoutPanel.Name = "_flowLayoutPanel";
        _flowLayoutPanel.Size = new System.Drawing.Size(135, 594);
        _flowLayoutPanel.TabIndex = 0;
        // 
        // AdvancedProhibitionsControl
        // 
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        Controls.Add(_tableLayoutPanel);
        Name = "AdvancedProhibitionsControl";
        Size = new System.Drawing.Size(800, 600);
        HelpRequested += new System.Windows.Forms.HelpEventHandler(AdvancedProhibitionsControl_HelpRequested);
        ((System.ComponentModel.ISupportInitialize)(_prohibitionsSpread)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(_prohibitionsSpread_Sheet1)).EndInit();
        _tableLayoutPanel.ResumeLayout(false);
        _tableLayoutPanel.PerformLayout();
        _flowLayoutPanel.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

    private ToolTip _toolTip;
    private Button _addColumnsButton;
    private Button _deleteRowsButton;
    private Button _addRowsButton;
    private Button _editProhibitionButton;
    private Button _exportButton;
    private Button _importButton;
    private Button _addProhibitionButton;
    private Button _copyButton;
    private Button _cutButton;
    private Button _pasteButton;
    /// <summary>
    /// Spread control that hosts the single sheet; its events route keys, help and sub-editor
    /// requests to the handlers above.
    /// </summary>
    private FpSpread _prohibitionsSpread;
    /// <summary>
    /// Holds all grid data as text; its default cell type is a number cell with no decimal places
    /// and a leading zero.
    /// </summary>
    private SheetView _prohibitionsSpread_Sheet1;
    private TableLayoutPanel _tableLayoutPanel;
    private FlowLayoutPanel _flowLayoutPanel;
}
