/*
 * Edits a table of prohibitions in a spreadsheet grid. Each row is one rule made of
 * attribute/level pairs in alternating columns, with 1-based numbers shown to the user and 0-based
 * values held in Prohibition objects. Initialize must run first to create the active-cell stacks
 * and the dialog service. Then AttributeManager is set, and Load_Renamed fills the grid from its
 * ProhibitionManager. Users type into cells or use the add and edit dialogs, the clipboard, row
 * and column buttons, and CSV import and export. Verify runs row, duplicate and gap checks in that
 * order, after which Save rebuilds the ProhibitionManager from the grid rows.
 */
#region

using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Wpf.Application;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Text;
using System.Windows.Forms;
using WPF.Core;
using StudyFilePath = BRASATEC.ZaldeVia.Modules.EPath.Enum;
using CustomIO = BRASATEC.ZaldeVia.Modules.CurDirHelpersRemoveMe;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

#endregion

namespace BRASATEC.ZaldeVia.Controls
{
    /// <summary>
    /// Every helper works on the single sheet fpAdvanced_Sheet1. Helpers that read or write a row
    /// save the active cell on the two stacks first and restore it afterwards.
    /// </summary>
    public class AdvancedProhibitions : UserControl
    {
        #region Constants

        /// <summary>
        /// Load_Renamed never gives the grid fewer rows than this, even when few rules are stored.
        /// </summary>
        private const int m_lMinStartingRows = 100;
        /// <summary>
        /// Load_Renamed never gives the grid fewer columns than this, which is four attribute/level
        /// pairs.
        /// </summary>
        private const int m_lMinStartingCols = 8;

        /// <summary>
        /// This is both the number of rows added by the Add Rows button and the number of spare
        /// rows Load_Renamed adds beyond the stored rule count.
        /// </summary>
        private const int m_lAddRows = 20;
        /// <summary>
        /// Columns grow two at a time, one attribute/level pair per step, so the even/odd labels
        /// from ColorColumns stay aligned with the pairs.
        /// </summary>
        private const int m_lAddCols = 2;

        #endregion

        #region Private Variables

        /// <summary>
        /// These hold the active column and row. AdvancedGridCacheRowCol pushes to both together,
        /// and AdvancedGridRestoreRowCol pops them. Both stay null until Initialize creates them.
        /// </summary>
        private Stack<int> m_colColStack;
        private Stack<int> m_colRowStack;

        /// <summary>
        /// This can only be set from outside. It is passed to the edit dialog and compared with the
        /// concept count in VerifyAdvancedGridRow. It stays 0 until MaxConcepts is set, and while
        /// it is 0 every row with at least one pair fails the concept-count check.
        /// </summary>
        private int m_lMaxConcepts;

        /// <summary>
        /// Supplies the attribute count and each attribute's LevelCount for range checks. Its
        /// ProhibitionManager is read by Load_Renamed and replaced by Save.
        /// </summary>
        private AttributeManager m_oAttMgr;
        /// <summary>
        /// Only the Append/Overwrite/Cancel choice in cmdImport_Click uses this, through
        /// CustomMessageBoxGlobals.MsgBoxCustom.
        /// </summary>
        private IDialogService _dialogService;

        #endregion

        #region Constructor

        /// <summary>
        /// Only the designer controls are built here. The stacks, dialog service and attribute
        /// manager stay unset until Initialize and the AttributeManager setter are called.
        /// </summary>
        public AdvancedProhibitions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The components container owns the tooltip. It is disposed only on an explicit Dispose,
        /// not from a finalizer.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (Disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(Disposing);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the attribute manager that holds the prohibitions
        /// </summary>
        [Browsable(true)]
        public AttributeManager AttributeManager
        {
            // The stored reference is used as given. It must be set before Load_Renamed, Save or
            // any row verification, because all of them dereference it.
            get => m_oAttMgr;
            set => m_oAttMgr = value;
        }

        /// <summary>
        /// The value is only stored here. It takes effect the next time a dialog is opened or a row
        /// is verified.
        /// </summary>
        [Browsable(false)]
        public int MaxConcepts
        {
            set => m_lMaxConcepts = value;
        }

        /// <summary>
        /// Gets/Sets the Help context id
        /// </summary>
        [Browsable(false)]
        public string HelpContextId { get; set; }

        #endregion

        #region Events

        private void fpAdvanced_SubEditorOpening(object sender, SubEditorOpeningEventArgs e)
        {
            // Cell sub-editors are always cancelled, so values are typed directly into cells.
            e.Cancel = true;
        }

        /// <summary>
        /// Two columns are added, and ColorColumns then labels and colors every column so the new
        /// pair gets Attribute and Level headings.
        /// </summary>
        private void cmdAddCols_Click(object sender, EventArgs e)
        {
            this.fpAdvanced_Sheet1.ColumnCount += m_lAddCols;
            ColorColumns();
        }

        /// <summary>
        /// The dialog starts from an empty Prohibition and shares the attribute manager and concept
        /// limit with the grid checks. The grid changes only when the dialog returns OK.
        /// </summary>
        private void cmdAddProhibition_Click(object sender, EventArgs e)
        {
            int lRow;
            using (dlgEditProhibition dlg = new dlgEditProhibition())
            {
                dlg.DialogCaption = "Add Prohibition";
                dlg.MaxConcepts = m_lMaxConcepts;
                dlg.AttMgr = m_oAttMgr;
                dlg.Prohib = new Prohibition();
                dlg.HelpContextId = this.HelpContextId;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // A new rule goes directly below the last row with data, even if blank rows
                    // exist above it.
                    lRow = this.fpAdvanced_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data) + 1;
                    // When the sheet is empty, the last data row is -1 and the rule lands in row
                    // 0. If the last data row is 4, it lands in row 5. SetAdvancedGridProhibition
                    // adds rows or columns when the rule does not fit.
                    this.SetAdvancedGridProhibition(lRow, dlg.Prohib);
                    // One row is selected, from column 0 through the last filled column, so the
                    // new rule is highlighted.
                    this.fpAdvanced_Sheet1.AddSelection(lRow, 0, 1, this.AdvancedGridLastDataCol(lRow) + 1);
                }
            }
        }

        /// <summary>
        /// Only rows are added. The column count and existing values stay as they are.
        /// </summary>
        private void cmdAddRows_Click(object sender, EventArgs e)
        {
            this.fpAdvanced_Sheet1.RowCount += m_lAddRows;
        }

        private void cmdCopy_Click(object sender, EventArgs e)
        {
            // With no selection, the copy plays a beep and leaves the clipboard untouched.
            // Otherwise the selected cells are copied as plain text.
            if (fpAdvanced_Sheet1.GetSelections().Length == 0)
            {
                SystemSounds.Beep.Play();
            }
            else
            {
                this.fpAdvanced_Sheet1.ClipboardCopy(ClipboardCopyOptions.AsString);
            }
        }

        private void cmdCut_Click(object sender, EventArgs e)
        {
            // Cut follows the same rule as copy: a beep with no selection, otherwise the selection
            // is cut as plain text.
            if (fpAdvanced_Sheet1.GetSelections().Length == 0)
            {
                SystemSounds.Beep.Play();
            }
            else
            {
                this.fpAdvanced_Sheet1.ClipboardCut(ClipboardCopyOptions.AsString);
            }
        }

        private void cmdDeleteRow_Click(object sender, EventArgs e)
        {
            // Rows are removed from the bottom up so that earlier indices stay valid. Rows whose
            // first cell is empty are not removed.
            List<int> rows = fpAdvanced_Sheet1.GetSelectedRows().Reverse().ToList();
            foreach (int row in rows)
            {
                // A row with text only in later columns keeps its place, because only column 0
                // decides whether a row is removed.
                if (fpAdvanced_Sheet1.Cells[row, 0].Value != null &&
                    fpAdvanced_Sheet1.Cells[row, 0].Text != "")
                {
                    this.fpAdvanced_Sheet1.RemoveRows(row, 1);
                }
            }
            // At least a few rows are kept so that the grid can still be edited and pasted into.
            if (this.fpAdvanced_Sheet1.RowCount == 0)
            {
                this.fpAdvanced_Sheet1.Rows.Add(0, 10);
            }
            // The selection is dropped after the removals, so no selection remains pointing at
            // shifted rows.
            this.fpAdvanced_Sheet1.ClearSelection();
        }

        private void cmdEditProhibition_Click(object sender, EventArgs e)
        {
            // The active row is verified first because GetAdvancedGridProhibition uses int.Parse
            // and would throw on bad cell text. A failed check shows its message and the dialog
            // never opens.
            if (!this.VerifyAdvancedGridRow(this.fpAdvanced_Sheet1.ActiveRowIndex))
            {
                return;
            }

            using (dlgEditProhibition dlg = new dlgEditProhibition())
            {
                dlg.AttMgr = m_oAttMgr;
                dlg.DialogCaption = "Edit Prohibition";
                dlg.MaxConcepts = m_lMaxConcepts;
                // The dialog is seeded with the row's current pairs, converted to 0-based values.
                dlg.Prohib = this.GetAdvancedGridProhibition(this.fpAdvanced_Sheet1.ActiveRowIndex);
                dlg.HelpContextId = this.HelpContextId;
                // The dialog opens without an owner here, unlike the add path, and its result is
                // read afterwards through dlg.DialogResult.
                dlg.ShowDialog();
                if (dlg.DialogResult == DialogResult.OK)
                {
                    // On OK the same row is overwritten. SetAdvancedGridProhibition clears the
                    // whole row first, so a shorter rule leaves no old pairs behind.
                    SetAdvancedGridProhibition(this.fpAdvanced_Sheet1.ActiveRowIndex, dlg.Prohib);
                }
            }
        }


        private void cmdExport_Click(object sender, EventArgs e)
        {
            try
            {
                // The suggested name is a Prohibitions.csv path from the study helpers. The dialog
                // gets it split into a folder and a file name.
                string strFilename = StudyHelpers.BuildFilename(StudyFilePath.CUR_DIR, false, "", "Prohibitions", ".csv");
                var saveFileDlg = new SaveFileDialog
                {
                    FileName = Path.GetFileName(strFilename),
                    InitialDirectory = Path.GetDirectoryName(strFilename),
                    Title = "Export Prohibitions",
                    Filter = "CSV (Comma Delimited) (*.csv)|*.csv",
                    OverwritePrompt = false
                };
                // Cancel disposes the dialog and leaves without writing anything. The finally
                // block still resets the cursor.
                if (saveFileDlg.ShowDialog() == DialogResult.Cancel)
                {
                    saveFileDlg.Dispose();
                    return;
                }

                // The chosen folder is remembered before the overwrite question, so it is stored
                // even if the user then declines to overwrite.
                CustomIO.SaveCurDirFromPath(Path.GetDirectoryName(saveFileDlg.FileName));

                // The dialog's own overwrite prompt is turned off, so this custom prompt and the
                // read-only check take its place.
                if (File.Exists(saveFileDlg.FileName))
                {
                    if (MessageBox.Show("The following file already exists on your computer:\n\n" +
                        saveFileDlg.FileName +
                        "\n\nWould you like to overwrite this file?", "Lighthouse Studio",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }

                    if (new FileInfo(saveFileDlg.FileName).IsReadOnly)
                    {
                        // The throw is caught below and shown as an export error, so a read-only
                        // target is reported without writing.
                        throw new Exception("The following file is currently a read-only file:\n\n" +
                            saveFileDlg.FileName +
                            "\n\nPlease make the file writable, or choose another file.");
                    }
                }
                Cursor.Current = Cursors.WaitCursor;

                // Export writes rows up to the last data row. Each row stops at its own last
                // filled column, so trailing empty pairs are dropped, while empty rows in between
                // become blank lines.
                int lLastRow = this.AdvancedGridLastDataRow();
                int lLastCol;
                StringBuilder strbLine = new StringBuilder();
                for (int lRow = 0; lRow <= lLastRow; lRow++)
                {
                    lLastCol = this.AdvancedGridLastDataCol(lRow);
                    for (int lCol = 0; lCol <= lLastCol; lCol++)
                    {
                        // Cell Text is written without quoting. The output relies on cells holding
                        // only numbers with no commas.
                        strbLine.Append(fpAdvanced_Sheet1.Cells[lRow, lCol].Text);
                        if (lCol != lLastCol)
                        {
                            strbLine.Append(",");
                        }
                    }
                    strbLine.AppendLine();
                }
                // The whole file is written in one call. When the grid is empty, the last data row
                // is -1 and an empty file is written.
                File.WriteAllText(saveFileDlg.FileName, strbLine.ToString(), Encoding.UTF8);
                saveFileDlg.Dispose();
                MessageBox.Show("The prohibitions were exported successfully.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show("The following error occurred while exporting the prohibitions:\n\n" + ex.Message, "Lighthouse Studio");
            }
            finally
            {
                // Runs on every exit path, including the early returns and the error message.
                Cursor.Current = Cursors.Default;
            }
        }

        private void cmdImport_Click(object sender, EventArgs e)
        {
            int lOldRow = 0;
            int lRow = 0;
            bool bOverwrite = false;
            try
            {
                // When the sheet has data, the user picks a choice: 1 appends after the last data
                // row, 2 clears all rows first, and anything else aborts.
                lRow = this.AdvancedGridLastDataRow();
                if (lRow != -1)
                {
                    // The custom box returns the 1-based position of the pressed button, and
                    // button 1 (Append) is the default.
                    int lCommand = CustomMessageBoxGlobals.MsgBoxCustom(_dialogService,
                        "Would you like to append the new data to the existing data in the table, or would you like to overwrite " +
                        "the table with only the new data?",
                        MessageBoxIcon.Question, "&Append", "&Overwrite", "Cancel", 1);
                    if (lCommand == 1)
                    {
                        // Appending starts one row after the last data row. Example: data ending
                        // at row 7 means the import starts at row 8.
                        lRow++;
                    }
                    else if (lCommand == 2)
                    {
                        if (MessageBox.Show("The existing data in the table will now removed.  Are you sure you want to continue?", "Lighthouse Studio",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }
                        bOverwrite = true;
                        lRow = 0;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // An empty grid needs no question, and the import starts at row 0.
                    lRow = 0;
                }
                // lOldRow marks where this import began. On failure the rows added from there are
                // removed, so a partial file does not stay in the grid.
                lOldRow = lRow;

                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Title = "Import Prohibitions";
                    dlg.InitialDirectory = GlobalVariablesSingleton.CurrentDirectory;
                    dlg.Filter = FileFilters.BuildFilter(new string[]
                        {
                        "CSV (Comma Delimited) (*.csv)|*.csv",
                        "All Files (*.*)|*.*",
                        });
                    if (dlg.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }
                    // The grid is cleared only after a file is chosen, so cancelling the file
                    // dialog leaves the existing rows in place.
                    if (bOverwrite)
                    {
                        // Rows.Clear leaves RowCount at 0, so the loops below add rows one at a
                        // time as lines are written.
                        this.fpAdvanced_Sheet1.Rows.Clear();
                    }
                    CustomIO.SaveCurDirFromPath(Path.GetDirectoryName(dlg.FileName));

                    Cursor.Current = Cursors.WaitCursor;
                    // The whole file is read as UTF-8 before any row is written.
                    string[] aLines = File.ReadAllLines(dlg.FileName, Encoding.UTF8);
                    for (int l = 0; l < aLines.Length; l++)
                    {
                        string strLine = aLines[l];
                        // Blank lines do not take a grid row. The line number in error messages
                        // still counts them, because it is the file line index plus one.
                        if (strLine.Trim() != "")
                        {
                            if (lRow >= this.fpAdvanced_Sheet1.RowCount)
                            {
                                this.fpAdvanced_Sheet1.RowCount++;
                            }
                            // The line is split on every comma, with no quoting. Example: "1,2,,3"
                            // gives four items, the third of them empty.
                            string[] items = strLine.Split(new char[] { ',' });
                            // The whole line is validated before any cell is written, so a bad
                            // item never leaves half a row. Only whole numbers pass, because any
                            // value with a dot is rejected.
                            for (int i = 0; i < items.Length; i++)
                            {
                                if (items[i].Trim() != "")
                                {
                                    if (!NumericHelpers.IsDouble(items[i], false) || items[i].IndexOf('.') >= 0)
                                    {
                                        throw new Exception("The item in column " + (i + 1) + " on line " + (l + 1) + " is not a valid item.");
                                    }
                                }
                            }
                            int lCol = 0;
                            for (int i = 0; i < items.Length; i++)
                            {
                                // Columns grow by m_lAddCols when a line is wider than the sheet.
                                // Empty items are still written as empty cells.
                                if (lCol >= this.fpAdvanced_Sheet1.ColumnCount)
                                {
                                    this.fpAdvanced_Sheet1.ColumnCount += m_lAddCols;
                                }
                                if (lRow >= this.fpAdvanced_Sheet1.RowCount)
                                {
                                    this.fpAdvanced_Sheet1.RowCount++;
                                }
                                // Values are stored as trimmed strings, and the number cell type
                                // of the sheet renders them.
                                this.fpAdvanced_Sheet1.Cells[lRow, lCol].Value = items[i].Trim();
                                lCol++;
                            }
                            // lRow counts only completed rows. The rollback in catch uses it to
                            // know how many rows this import wrote.
                            lRow++;
                        }
                    }
                    MessageBox.Show("The prohibitions were imported successfully.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Rows added by this import are removed, but in overwrite mode the earlier rows
                // were already cleared and are not brought back.
                if (lRow > lOldRow)
                {
                    // Example: an append that starts at row 5 and fails on the third line after
                    // two good lines has lRow 7, so rows 5 and 6 are removed.
                    this.fpAdvanced_Sheet1.RemoveRows(lOldRow, lRow - lOldRow);
                }
                MessageBox.Show("The following error occurred while importing prohibitions:\n\n" + ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            finally
            {
                // Runs on every exit, including cancel and abort, so columns added during the
                // import always get labels and colors.
                ColorColumns();
                Cursor.Current = Cursors.Default;
            }
        }

        private void cmdPaste_Click(object sender, EventArgs e)
        {
            // Pasting into a grid with no rows only beeps.
            if (this.fpAdvanced_Sheet1.Rows.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }
            // Only values are pasted, not formatting. ColorColumns then restyles every column.
            this.fpAdvanced_Sheet1.ClipboardPaste(ClipboardPasteOptions.Values);
            ColorColumns();
        }

        private void fpAdvanced_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+V, C and X go through the same handlers as the buttons, so the beep when
            // nothing is selected also applies to shortcuts.
            if (e.Control && e.KeyCode == Keys.V)
            {
                this.cmdPaste_Click(this.cmdPaste, new EventArgs());
                return;
            }
            else if (e.Control && e.KeyCode == Keys.C)
            {
                this.cmdCopy_Click(this.cmdCopy, new EventArgs());
                return;
            }
            else if (e.Control && e.KeyCode == Keys.X)
            {
                this.cmdCut_Click(this.cmdCut, new EventArgs());
                return;
            }
        }

        private void AdvancedProhibitions_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The same handler is wired to both the grid and the control. Setting Handled keeps
            // the request from going on to parent controls.
            HelpProvider.ShowHelpTopic(this.HelpContextId);
            hlpevent.Handled = true;
        }

        #endregion

        #region Advanced Grid Event Handling Functions

        /// <summary>
        /// Returns the index of the first row whose cells are all empty or whitespace. It returns
        /// -1 when every row has text. Each row is scanned with AdvancedGridLastDataCol.
        /// </summary>
        private int AdvancedGridFirstBlankRow()
        {
            int lFirstRow = -1;
            for (int lRow = 0; lRow < fpAdvanced_Sheet1.RowCount; lRow++)
            {
                if (this.AdvancedGridLastDataCol(lRow) == -1)
                {
                    lFirstRow = lRow;
                    break;
                }
            }
            return lFirstRow;
        }

        /// <summary>
        /// Scans from the rightmost column to the left and stops at the first cell with
        /// non-whitespace text. Example: text in columns 0 to 3 returns 3. An all-blank row returns
        /// -1.
        /// </summary>
        private int AdvancedGridLastDataCol(int lRow)
        {
            int lCol = -1;
            for (int i = fpAdvanced_Sheet1.ColumnCount - 1; i >= 0; i--)
            {
                if (!string.IsNullOrWhiteSpace(fpAdvanced_Sheet1.Cells[lRow, i].Text))
                {
                    lCol = i;
                    break;
                }
            }
            return lCol;
        }

        private int AdvancedGridLastDataRow()
        {
            // Callers treat -1 as an empty sheet, for example the import choice and the loop
            // bounds in Save and Verify.
            return this.fpAdvanced_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data);
        }

        private void AdvancedGridCacheRowCol()
        {
            // Nothing is pushed when no cell is active, so the restore then finds empty stacks and
            // leaves the active cell alone.
            if (fpAdvanced_Sheet1.ActiveCell != null)
            {
                m_colColStack.Push(fpAdvanced_Sheet1.ActiveColumnIndex);
                m_colRowStack.Push(fpAdvanced_Sheet1.ActiveRowIndex);
            }
        }

        /// <summary>
        /// Pops each stack separately and restores only when both gave a value. Nested
        /// cache/restore pairs unwind last-in first-out, for example when the gap check calls
        /// GetAdvancedGridProhibition inside its loop.
        /// </summary>
        private void AdvancedGridRestoreRowCol()
        {
            int lRow = -1;
            int lCol = -1;
            if (m_colColStack.Count > 0)
            {
                lCol = m_colColStack.Pop();
            }
            if (m_colRowStack.Count > 0)
            {
                lRow = m_colRowStack.Pop();
            }

            if (lCol > -1 && lRow > -1)
            {
                fpAdvanced_Sheet1.SetActiveCell(lRow, lCol);
            }
        }

        private void AdvancedGridClearRow(int lRow)
        {
            // Sets every cell from column 0 to the last column of the row to an empty string in
            // one range assignment.
            fpAdvanced_Sheet1.Cells[lRow, 0, lRow, fpAdvanced_Sheet1.ColumnCount - 1].Value = "";
        }

        private Prohibition GetAdvancedGridProhibition(int lRow)
        {
            int lLev = 0, lAtt = 0;
            this.AdvancedGridCacheRowCol();
            Prohibition oProhib = new Prohibition();
            // Only even columns whose attribute cell has text are read. The level cell beside it
            // must parse as an integer, or int.Parse throws, so the row must already be verified.
            for (int lCol = 0; lCol < fpAdvanced_Sheet1.ColumnCount; lCol += 2)
            {
                string strAtt = fpAdvanced_Sheet1.Cells[lRow, lCol].Text;
                if (!string.IsNullOrWhiteSpace(strAtt))
                {
                    // Example: cells "2" and "3" become AddAttLev(1, 2).
                    lAtt = int.Parse(strAtt) - 1;
                    string strLev = fpAdvanced_Sheet1.Cells[lRow, lCol + 1].Text;
                    lLev = int.Parse(strLev) - 1;
                    oProhib.AddAttLev(lAtt, lLev);
                }
            }

            this.AdvancedGridRestoreRowCol();
            return oProhib;
        }

        private void SetAdvancedGridProhibition(int lRow, Prohibition oProhib)
        {
            // L is passed to the iterator but never read here.
            int lLev = 0, lAtt = 0, L = 0, lCol = 0;

            // The active cell is cached and restored around the edit, so writing values does not
            // move the user's cursor.
            this.AdvancedGridCacheRowCol();
            if (lRow >= this.fpAdvanced_Sheet1.RowCount)
            {
                this.fpAdvanced_Sheet1.RowCount = lRow + 1;
            }
            // The column count is widened to fit two columns per pair. It is never narrowed, so
            // other rows keep their columns.
            if (oProhib.Count * 2 > fpAdvanced_Sheet1.ColumnCount)
            {
                // Example: a 5-pair rule in an 8-column sheet widens it to 10 columns, and the new
                // columns are recolored right away.
                int desiredColumnCount = oProhib.Count * 2;
                this.fpAdvanced_Sheet1.ColumnCount = desiredColumnCount;
                ColorColumns();
            }
            // The whole row is cleared first so that cells left over from a longer earlier rule do
            // not survive.
            this.AdvancedGridClearRow(lRow);
            lCol = 0;
            oProhib.InitializeIterator();
            while (oProhib.GetNext(ref L, ref lAtt, ref lLev))
            {
                // Values go back to 1-based for display. Example: internal attribute 1, level 2 is
                // written as "2" and "3".
                fpAdvanced_Sheet1.Cells[lRow, lCol].Value = (lAtt + 1).ToString();
                lCol++;
                fpAdvanced_Sheet1.Cells[lRow, lCol].Value = (lLev + 1).ToString();
                lCol++;
            }
            this.AdvancedGridRestoreRowCol();
        }

        /// <summary>
        /// Rows are read up to the last data row. Rows with no pairs are skipped. The first row
        /// whose key was already seen fails the check, and its filled cells are selected.
        /// </summary>
        private bool VerifyAdvancedGridNoDuplicates(bool bSilent = false)
        {
            string strIndex = "";
            int lAtt = 0, lLev = 0;
            Prohibition oProhib = null;
            HashSet<string> setIndex = new HashSet<string>();
            int lLastRow = this.AdvancedGridLastDataRow();
            for (int lRow = 0; lRow <= lLastRow; lRow++)
            {
                oProhib = this.GetAdvancedGridProhibition(lRow);
                if (oProhib.Count > 0)
                {
                    strIndex = "";
                    for (int i = 0; i < oProhib.Count; i++)
                    {
                        oProhib.GetAttLev(i, out lAtt, out lLev);
                        // The key is built from 0-based attribute,level pairs in iteration order.
                        // Two rows are duplicates only when their pairs match in the same order,
                        // so reordered pairs are not caught.
                        strIndex += lAtt + "," + lLev + ",";
                    }
                    if (setIndex.Contains(strIndex))
                    {
                        fpAdvanced_Sheet1.ClearSelection();
                        fpAdvanced_Sheet1.SetActiveCell(lRow, 0);
                        // Each pair adds two commas to the key, so the comma count equals the
                        // number of filled columns to select.
                        fpAdvanced_Sheet1.AddSelection(lRow, 0, 1, strIndex.Count(x => x == ','));
                        // The grid moves its selection and takes focus even when bSilent is true.
                        // Only the message box is suppressed.
                        this.fpAdvanced.Focus();
                        if (!bSilent)
                        {
                            MessageBox.Show("A duplicate prohibition was found on row " + (lRow + 1) + ".  Duplicate prohibitions are not allowed.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        return false;
                    }
                    else
                    {
                        setIndex.Add(strIndex);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false at the first problem, after selecting the offending cells and focusing the
        /// grid. bSilent suppresses only the message boxes. Concepts collects runs of 0-based
        /// attribute numbers, and Prevs is the run being built.
        /// </summary>
        private bool VerifyAdvancedGridRow(int lRow, bool bSilent = false)
        {
            string strLev = "", strAtt = "", strCommand;
            bool bDoWork = false, bNotEqual = false;
            int lAtt = 0, lLev = 0, lOldI = 0;
            this.AdvancedGridCacheRowCol();
            List<List<int>> Concepts = new List<List<int>>();
            List<int> Prevs = new List<int>();

            // Columns are read in pairs, with the attribute in even columns and the level in the
            // odd column after it. Cells hold 1-based values that are shifted to 0-based before
            // range checks.
            for (int lCol = 0; lCol < fpAdvanced_Sheet1.ColumnCount; lCol += 2)
            {
                // Both cells are compared with "" exactly, so a cell holding only spaces counts as
                // filled and then fails parsing below.
                strAtt = fpAdvanced_Sheet1.Cells[lRow, lCol].Text;
                strLev = fpAdvanced_Sheet1.Cells[lRow, lCol + 1].Text;
                bDoWork = false;
                // A pair with exactly one cell filled is rejected. A pair with both cells empty is
                // skipped, so gaps inside a row pass here and are left to
                // VerifyAdvancedGridShiftEmptyCells.
                if (strAtt == "" && strLev != "")
                {
                    bDoWork = true;
                }
                else if (strAtt != "" && strLev == "")
                {
                    bDoWork = true;
                }
                if (bDoWork)
                {
                    fpAdvanced_Sheet1.ClearSelection();
                    fpAdvanced_Sheet1.AddSelection(lRow, lCol, 1, 2);
                    fpAdvanced_Sheet1.SetActiveCell(lRow, lCol);
                    this.fpAdvanced.Focus();
                    if (!bSilent)
                    {
                        MessageBox.Show("No empty cells are allowed for each attribute / level pair.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    // Only this failure path pops the cached active cell. The other early returns
                    // leave an entry on the cell stacks, so the stacks can grow by one entry per
                    // failed check.
                    AdvancedGridRestoreRowCol();
                    return false;
                }
                else if (strAtt != "" && strLev != "")
                {
                    lAtt = -1;
                    lLev = 0;
                    // Attribute text must be a positive integer before it is used to index
                    // m_oAttMgr in later messages.
                    if (!int.TryParse(strAtt, out lAtt) || lAtt <= 0)
                    {
                        fpAdvanced_Sheet1.ClearSelection();
                        fpAdvanced_Sheet1.SetActiveCell(lRow, lCol);
                        fpAdvanced_Sheet1.AddSelection(lRow, lCol, 1, 1);
                        this.fpAdvanced.Focus();
                        if (!bSilent)
                        {
                            MessageBox.Show("Attributes must be between 1 and " + m_oAttMgr.Count + ".", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        return false;
                    }
                    // A level that does not parse gets one of two messages. If the attribute
                    // number is within Count, the level range is reported, using the still 1-based
                    // number to index m_oAttMgr. Otherwise the attribute is reported as missing.
                    if (!int.TryParse(strLev, out lLev))
                    {
                        fpAdvanced_Sheet1.ClearSelection();
                        fpAdvanced_Sheet1.SetActiveCell(lRow, lCol + 1);
                        fpAdvanced_Sheet1.AddSelection(lRow, lCol + 1, 1, 1);
                        this.fpAdvanced.Focus();
                        if (!bSilent)
                        {
                            MessageBox.Show(lAtt <= m_oAttMgr.Count ? "Levels must be between 0 and " + m_oAttMgr[lAtt - 1].LevelCount + " for attribute " + strAtt + "." : "Attribute " + strAtt + " does not exist.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        return false;
                    }
                    //change to internal 0-based values for verification
                    lAtt--;
                    lLev--;
                    lOldI = 0;
                    // Numbers below 1 were already rejected above. This catches attributes above
                    // m_oAttMgr.Count, which is every attribute when the manager has none.
                    if (lAtt < 0 || lAtt >= m_oAttMgr.Count)
                    {
                        fpAdvanced_Sheet1.ClearSelection();
                        fpAdvanced_Sheet1.SetActiveCell(lRow, lCol);
                        fpAdvanced_Sheet1.AddSelection(lRow, lCol, 1, 1);
                        this.fpAdvanced.Focus();
                        strCommand = "Attribute " + strAtt + " does not exist.";
                        if (m_oAttMgr.Count > 0)
                        {
                            strCommand += string.Format("  Attributes must be between 1 and {0}.", m_oAttMgr.Count);
                        }
                        if (!bSilent)
                        {
                            MessageBox.Show(strCommand, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        return false;
                    }
                    // lOldI is always 0 here, so the level must satisfy 0 <= lLev < LevelCount.
                    // Grid level 1 maps to internal level 0.
                    if (lLev < lOldI || lLev >= (m_oAttMgr[lAtt].LevelCount))
                    {
                        fpAdvanced_Sheet1.ClearSelection();
                        fpAdvanced_Sheet1.SetActiveCell(lRow, lCol + 1);
                        fpAdvanced_Sheet1.AddSelection(lRow, lCol + 1, 1, 1);
                        this.fpAdvanced.Focus();
                        strCommand = "Attribute " + strAtt + " level " + strLev + " does not exist.";
                        if (m_oAttMgr[lAtt].LevelCount > 0)
                        {
                            strCommand += string.Format("  Levels must be between {0} and {1} for attribute {2}.", lOldI + 1, m_oAttMgr[lAtt].LevelCount, strAtt);
                        }
                        if (!bSilent)
                        {
                            MessageBox.Show(strCommand, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        return false;
                    }
                    // A pair whose attribute is not greater than the previous one starts a new
                    // concept. Example: attributes 1,3,1,3 split into concepts [1,3] and [1,3],
                    // while 1,3,2 splits into [1,3] and [2].
                    if (Prevs.Count > 0)
                    {
                        if (lAtt <= Prevs[Prevs.Count - 1])
                        {
                            Concepts.Add(Prevs);
                            Prevs = new List<int>();
                        }
                    }
                    Prevs.Add(lAtt);
                }
            }
            // The run still open after the last pair is closed here, so a row's final concept is
            // never lost.
            if (Prevs.Count > 0)
            {
                Concepts.Add(Prevs);
            }
            // A single concept with one pair is rejected because a prohibition needs at least two
            // attribute / level pairs. A row with no pairs yields zero concepts and passes.
            if (Concepts.Count == 1)
            {
                Prevs = Concepts[0];
                if (Prevs.Count == 1)
                {
                    fpAdvanced_Sheet1.ClearSelection();
                    fpAdvanced_Sheet1.AddSelection(lRow, 0, 1, this.AdvancedGridLastDataCol(lRow) + 1);
                    fpAdvanced_Sheet1.SetActiveCell(lRow, 0);
                    this.fpAdvanced.Focus();
                    if (!bSilent)
                    {
                        MessageBox.Show("A prohibition must include at least two attribute / level pairs.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    return false;
                }
            }
            // Every concept must list the same attributes in the same order as the first concept,
            // and the number of concepts may not exceed m_lMaxConcepts. Within one concept the
            // attributes must be strictly ascending, because any drop or repeat opens a new
            // concept.
            if (Concepts.Count > 0)
            {
                // Every later concept is compared with the first, first by length and then element
                // by element. Example: [0,2] then [0,1] fails, and [0,2] then [0,2] passes.
                bNotEqual = false;
                Prevs = Concepts[0];
                for (int l = 1; l < Concepts.Count && !bNotEqual; l++)
                {
                    List<int> test = Concepts[l];
                    if (test.Count != Prevs.Count)
                    {
                        bNotEqual = true;
                        break;
                    }
                    for (int k = 0; k < test.Count; k++)
                    {
                        if (test[k] != Prevs[k])
                        {
                            bNotEqual = true;
                            break;
                        }
                    }
                }
                if (bNotEqual)
                {
                    fpAdvanced_Sheet1.ClearSelection();
                    fpAdvanced_Sheet1.AddSelection(lRow, 0, 1, this.AdvancedGridLastDataCol(lRow) + 1);
                    fpAdvanced_Sheet1.SetActiveCell(lRow, 0);
                    this.fpAdvanced.Focus();
                    if (!bSilent)
                    {
                        MessageBox.Show("There is an error in the prohibition.\n\n" +
                            "If this is a within-concept prohibition, attributes must be in ascending order.\n\n" +
                            "If this is a between-concept prohibition, attributes for each concept must be in ascending order and " +
                            "each concept must involve the same attributes.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    return false;
                }
                // Example: with m_lMaxConcepts 2, attributes 1,3,1,3,1,3 form three equal concepts
                // and fail here.
                if (Concepts.Count > m_lMaxConcepts)
                {
                    fpAdvanced_Sheet1.ClearSelection();
                    fpAdvanced_Sheet1.AddSelection(lRow, 0, 1, this.AdvancedGridLastDataCol(lRow) + 1);
                    fpAdvanced_Sheet1.SetActiveCell(lRow, 0);
                    this.fpAdvanced.Focus();
                    if (!bSilent)
                    {
                        MessageBox.Show("The same attribute cannot be referenced more than the maximum number of concepts in a prohibition.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    return false;
                }
            }
            // The cache from the start of the method is popped only on this success path and the
            // pair-mismatch path.
            this.AdvancedGridRestoreRowCol();
            return true;
        }

        private bool VerifyAdvancedGridShiftEmptyCells(bool bSilent = false)
        {
            int lRow;
            Prohibition oProhib = null;
            // Both bounds may be -1. An empty sheet skips the blank-row test and the loop below,
            // and returns true.
            int lLastDataRow = this.AdvancedGridLastDataRow();
            int lFirstBlankRow = this.AdvancedGridFirstBlankRow();
            // The first blank row lies before the last data row only when an empty row sits
            // between rows with data. When there are no blank rows the first-blank index is -1.
            if (lFirstBlankRow != -1 && lLastDataRow > lFirstBlankRow)
            {
                if (!bSilent)
                {
                    if (DialogResult.Cancel == MessageBox.Show("Empty rows exist between rows with data.  The empty rows will be ignored.", "Lighthouse Studio",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
                    {
                        this.fpAdvanced.Focus();
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            // GetAdvancedGridProhibition parses with int.Parse here, so this relies on Verify
            // having passed every row through VerifyAdvancedGridRow first.
            for (lRow = 0; lRow <= lLastDataRow; lRow++)
            {
                oProhib = GetAdvancedGridProhibition(lRow);

                // A row is gap-free only when its last filled column index plus one equals twice
                // its pair count. Example: pairs in columns 0-1 and 4-5 give 6 != 4, so the row is
                // flagged.
                if (AdvancedGridLastDataCol(lRow) + 1 != 2 * oProhib.Count)
                {
                    if (!bSilent)
                    {
                        // Pressing OK breaks out and returns true, so the gaps are accepted and
                        // GetAdvancedGridProhibition skips them on save. Cancel selects the row
                        // and returns false.
                        if (DialogResult.Cancel != MessageBox.Show("Empty cells exist between cells with data.  The empty cells will be ignored.",
                            "Lighthouse Studio",
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
                        {
                            break;
                        }
                        fpAdvanced_Sheet1.ClearSelection();
                        fpAdvanced_Sheet1.AddSelection(lRow, 0, 1, this.fpAdvanced_Sheet1.ColumnCount - 1);
                        fpAdvanced_Sheet1.SetActiveCell(lRow, 0);
                        this.fpAdvanced.Focus();
                        return false;
                    }
                    // In silent mode any gap fails at once, with no way to accept it.
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Worker Functions

        /// <summary>
        /// Restyles every column, not only new ones. Calling it again after a resize is harmless.
        /// </summary>
        private void ColorColumns()
        {
            for (int i = 0; i < fpAdvanced_Sheet1.ColumnCount; i++)
            {
                // Even columns are attribute columns and odd columns are level columns. This must
                // be called after any change to the column count so new columns get their label
                // and color.
                fpAdvanced_Sheet1.Columns[i].Label = ((i & 1) == 0) ? "Attribute" : "Level";
                fpAdvanced_Sheet1.Columns[i].BackColor = ((i & 1) == 0) ? Color.Cornsilk : Color.White;
            }
        }

        /// <summary>
        /// Creates the cell stacks. This must run before any grid helper that caches the active
        /// cell, or those helpers will fail on a null stack.
        /// </summary>
        public void Initialize(IDialogService dialogService)
        {
            m_colColStack = new Stack<int>();
            m_colRowStack = new Stack<int>();
            // The service is kept for the import prompt. Nothing else reads it.
            _dialogService = dialogService;
        }

        /// <summary>
        /// The attribute manager must be set before this is called. The grid is rebuilt from its
        /// ProhibitionManager, and any unsaved grid edits are discarded.
        /// </summary>
        public void Load_Renamed()
        {
            InputMap im;

            // These key bindings apply while the grid itself has focus. Delete clears the selected
            // cells instead of only the active one.
            im = this.fpAdvanced.GetInputMap(InputMapMode.WhenFocused);
            // Return moves to the next column and wraps to the next row, which makes entering
            // pairs row by row quicker.
            im.Put(new Keystroke(Keys.Delete, Keys.None), SpreadActions.ClearSelectedCells);
            im.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextColumnWrap);

            // The same Return binding is registered for the ancestor-of-focused mode, so it also
            // applies while focus sits in a child of the grid.
            im = this.fpAdvanced.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            im.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextColumnWrap);

            ProhibitionManager oProhibs = m_oAttMgr.ProhibitionManager;
            // Existing rows and columns are removed before resizing, so no values from an earlier
            // load remain.
            fpAdvanced_Sheet1.Rows.Clear();
            fpAdvanced_Sheet1.Columns.Clear();

            // The grid is sized with m_lAddRows spare rows beyond the stored count, at least
            // m_lMinStartingRows. Example: 90 stored rules give 110 rows, while 30 give 100.
            int lRows = oProhibs.Count + m_lAddRows;
            if (lRows < m_lMinStartingRows)
            {
                lRows = m_lMinStartingRows;
            }

            // Each pair takes two columns, with at least m_lMinStartingCols. Example: a longest
            // rule of 5 pairs gives 10 columns.
            int lCols = oProhibs.GetLongestProhibLength() * 2;
            if (lCols < m_lMinStartingCols)
            {
                lCols = m_lMinStartingCols;
            }

            fpAdvanced_Sheet1.ColumnCount = lCols;
            fpAdvanced_Sheet1.RowCount = lRows;
            ColorColumns();

            int lLev = 0, lAtt = 0, L = 0, C = 0;
            // Row i of the grid holds stored prohibition i, in manager order, from row 0 down.
            for (int i = 0; i < oProhibs.Count; i++)
            {
                oProhibs[i].InitializeIterator();
                // The column counter restarts for each rule, so every row begins in the first
                // Attribute column.
                C = 0;
                // Iterator outputs are bound in the order L, lLev, lAtt, the reverse of
                // SetAdvancedGridProhibition. Whatever lands in lAtt is written to the odd (Level)
                // column and lLev to the even (Attribute) column, so the grid rows depend on which
                // slot GetNext fills second and third.
                while (oProhibs[i].GetNext(ref L, ref lLev, ref lAtt))
                {
                    fpAdvanced_Sheet1.Cells[i, C].Value = (lLev + 1).ToString();
                    C++;
                    fpAdvanced_Sheet1.Cells[i, C].Value = (lAtt + 1).ToString();
                    C++;
                }
            }
        }

        /// <summary>
        /// Replaces every stored prohibition with the grid contents up to the last data row. Rows
        /// with no pairs are skipped, and nothing is validated here, so Verify should succeed
        /// first.
        /// </summary>
        public void Save()
        {
            Prohibition oProhib = null;
            ProhibitionManager oProhibs = m_oAttMgr.ProhibitionManager;
            // The manager is emptied first. An empty grid therefore leaves no stored prohibitions.
            oProhibs.Clear();

            int lLastRow = this.AdvancedGridLastDataRow();
            for (int lRow = 0; lRow <= lLastRow; lRow++)
            {
                // Blank rows between rules are skipped. Stored order follows grid order with those
                // gaps closed up.
                oProhib = this.GetAdvancedGridProhibition(lRow);
                if (oProhib.Count > 0)
                {
                    oProhibs.Add(oProhib);
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order: per-row syntax and ranges, then duplicates, then gaps.
        /// Later checks parse cells with int.Parse, so they rely on every row passing
        /// VerifyAdvancedGridRow first.
        /// </summary>
        public bool Verify(bool bSilent = false)
        {
            // Every row up to RowCount is checked, including trailing blank rows, which pass
            // because they yield no concepts. The duplicate and gap checks stop at the last data
            // row.
            for (int lRow = 0; lRow < fpAdvanced_Sheet1.RowCount; lRow++)
            {
                if (!VerifyAdvancedGridRow(lRow, bSilent))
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
        }

        #endregion

        #region Designer

        /// <summary>
        /// Owns the tooltip and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private ToolTip ToolTipMain;
        private Button cmdAddCols;
        private Button cmdDeleteRow;
        private Button cmdAddRows;
        private Button cmdEditProhibition;
        private Button cmdExport;
        private Button cmdImport;
        private Button cmdAddProhibition;
        private Button cmdCopy;
        private Button cmdCut;
        private Button cmdPaste;
        /// <summary>
        /// The spread control holds one sheet, fpAdvanced_Sheet1, which every helper reads and
        /// writes.
        /// </summary>
        private FpSpread fpAdvanced;
        private SheetView fpAdvanced_Sheet1;

        /// <summary>
        /// Lays out the grid and a column of buttons anchored top-right, and wires each button's
        /// Click to its handler. The sheet's default cell type is a number cell with zero decimal
        /// places. The grid's KeyDown routes clipboard shortcuts, SubEditorOpening cancels
        /// sub-editors, and HelpRequested is wired on both the grid and the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            NumberCellType numberCellType1 = new NumberCellType();
            this.ToolTipMain = new ToolTip(this.components);
            this.cmdCopy = new Button();
            this.cmdCut = new Button();
            this.cmdAddRows = new Button();
            this.cmdAddCols = new Button();
            this.cmdDeleteRow = new Button();
            this.cmdPaste = new Button();
            this.cmdEditProhibition = new Button();
            this.cmdExport = new Button();
            this.cmdImport = new Button();
            this.cmdAddProhibition = new Button();
            this.fpAdvanced = new FpSpread();
            this.fpAdvanced_Sheet1 = new SheetView();
            ((ISupportInitialize)(this.fpAdvanced)).BeginInit();
            ((ISupportInitialize)(this.fpAdvanced_Sheet1)).BeginInit();
            this.SuspendLayout();
            //
            // cmdCopy
            //
            this.cmdCopy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdCopy.BackColor = SystemColors.Control;
            this.cmdCopy.Cursor = Cursors.Default;
            this.cmdCopy.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdCopy.ForeColor = SystemColors.ControlText;
            this.cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.cmdCopy.Location = new Point(610, 255);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.RightToLeft = RightToLeft.No;
            this.cmdCopy.Size = new Size(33, 33);
            this.cmdCopy.TabIndex = 7;
            this.cmdCopy.TextAlign = ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdCopy, "Copy");
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new EventHandler(this.cmdCopy_Click);
            //
            // cmdCut
            //
            this.cmdCut.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdCut.BackColor = SystemColors.Control;
            this.cmdCut.Cursor = Cursors.Default;
            this.cmdCut.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdCut.ForeColor = SystemColors.ControlText;
            this.cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.cmdCut.Location = new Point(610, 215);
            this.cmdCut.Name = "cmdCut";
            this.cmdCut.RightToLeft = RightToLeft.No;
            this.cmdCut.Size = new Size(33, 33);
            this.cmdCut.TabIndex = 6;
            this.cmdCut.TextAlign = ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdCut, "Cut");
            this.cmdCut.UseVisualStyleBackColor = true;
            this.cmdCut.Click += new EventHandler(this.cmdCut_Click);
            //
            // cmdAddRows
            //
            this.cmdAddRows.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdAddRows.BackColor = SystemColors.Control;
            this.cmdAddRows.Cursor = Cursors.Default;
            this.cmdAddRows.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddRows.ForeColor = SystemColors.ControlText;
            this.cmdAddRows.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_add_24;
            this.cmdAddRows.Location = new Point(610, 79);
            this.cmdAddRows.Name = "cmdAddRows";
            this.cmdAddRows.RightToLeft = RightToLeft.No;
            this.cmdAddRows.Size = new Size(33, 33);
            this.cmdAddRows.TabIndex = 3;
            this.cmdAddRows.TextAlign = ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdAddRows, "Add Rows");
            this.cmdAddRows.UseVisualStyleBackColor = true;
            this.cmdAddRows.Click += new EventHandler(this.cmdAddRows_Click);
            //
            // cmdAddCols
            //
            this.cmdAddCols.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdAddCols.BackColor = SystemColors.Control;
            this.cmdAddCols.Cursor = Cursors.Default;
            this.cmdAddCols.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddCols.ForeColor = SystemColors.ControlText;
            this.cmdAddCols.Image = global::LighthouseStudio.Core.Properties.Resources.table_column_add_24;
            this.cmdAddCols.Location = new Point(610, 119);
            this.cmdAddCols.Name = "cmdAddCols";
            this.cmdAddCols.RightToLeft = RightToLeft.No;
            this.cmdAddCols.Size = new Size(33, 33);
            this.cmdAddCols.TabIndex = 4;
            this.cmdAddCols.TextAlign = ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdAddCols, "Add Columns");
            this.cmdAddCols.UseVisualStyleBackColor = true;
            this.cmdAddCols.Click += new EventHandler(this.cmdAddCols_Click);
            //
            // cmdDeleteRow
            //
            this.cmdDeleteRow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdDeleteRow.BackColor = SystemColors.Control;
            this.cmdDeleteRow.Cursor = Cursors.Default;
            this.cmdDeleteRow.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteRow.ForeColor = SystemColors.ControlText;
            this.cmdDeleteRow.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
            this.cmdDeleteRow.Location = new Point(610, 159);
            this.cmdDeleteRow.Name = "cmdDeleteRow";
            this.cmdDeleteRow.RightToLeft = RightToLeft.No;
            this.cmdDeleteRow.Size = new Size(33, 33);
            this.cmdDeleteRow.TabIndex = 5;
            this.cmdDeleteRow.TextAlign = ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdDeleteRow, "Delete Row");
            this.cmdDeleteRow.UseVisualStyleBackColor = true;
            this.cmdDeleteRow.Click += new EventHandler(this.cmdDeleteRow_Click);
            //
            // cmdPaste
            //
            this.cmdPaste.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdPaste.BackColor = SystemColors.Control;
            this.cmdPaste.Cursor = Cursors.Default;
            this.cmdPaste.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdPaste.ForeColor = SystemColors.ControlText;
            this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.cmdPaste.Location = new Point(610, 295);
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.RightToLeft = RightToLeft.No;
            this.cmdPaste.Size = new Size(33, 33);
            this.cmdPaste.TabIndex = 8;
            this.cmdPaste.TextAlign = ContentAlignment.BottomCenter;
            this.ToolTipMain.SetToolTip(this.cmdPaste, "Paste");
            this.cmdPaste.UseVisualStyleBackColor = true;
            this.cmdPaste.Click += new EventHandler(this.cmdPaste_Click);
            //
            // cmdEditProhibition
            //
            this.cmdEditProhibition.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdEditProhibition.BackColor = SystemColors.Control;
            this.cmdEditProhibition.Cursor = Cursors.Default;
            this.cmdEditProhibition.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdEditProhibition.ForeColor = SystemColors.ControlText;
            this.cmdEditProhibition.Location = new Point(610, 35);
            this.cmdEditProhibition.Name = "cmdEditProhibition";
            this.cmdEditProhibition.RightToLeft = RightToLeft.No;
            this.cmdEditProhibition.Size = new Size(129, 25);
            this.cmdEditProhibition.TabIndex = 2;
            this.cmdEditProhibition.Text = "Edit Prohibition...";
            this.cmdEditProhibition.UseVisualStyleBackColor = true;
            this.cmdEditProhibition.Click += new EventHandler(this.cmdEditProhibition_Click);
            //
            // cmdExport
            //
            this.cmdExport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdExport.BackColor = SystemColors.Control;
            this.cmdExport.Cursor = Cursors.Default;
            this.cmdExport.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdExport.ForeColor = SystemColors.ControlText;
            this.cmdExport.Location = new Point(610, 394);
            this.cmdExport.Name = "cmdExport";
            this.cmdExport.RightToLeft = RightToLeft.No;
            this.cmdExport.Size = new Size(129, 25);
            this.cmdExport.TabIndex = 10;
            this.cmdExport.Text = "Export...";
            this.cmdExport.UseVisualStyleBackColor = true;
            this.cmdExport.Click += new EventHandler(this.cmdExport_Click);
            //
            // cmdImport
            //
            this.cmdImport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdImport.BackColor = SystemColors.Control;
            this.cmdImport.Cursor = Cursors.Default;
            this.cmdImport.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdImport.ForeColor = SystemColors.ControlText;
            this.cmdImport.Location = new Point(610, 362);
            this.cmdImport.Name = "cmdImport";
            this.cmdImport.RightToLeft = RightToLeft.No;
            this.cmdImport.Size = new Size(129, 25);
            this.cmdImport.TabIndex = 9;
            this.cmdImport.Text = "Import...";
            this.cmdImport.UseVisualStyleBackColor = true;
            this.cmdImport.Click += new EventHandler(this.cmdImport_Click);
            //
            // cmdAddProhibition
            //
            this.cmdAddProhibition.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdAddProhibition.BackColor = SystemColors.Control;
            this.cmdAddProhibition.Cursor = Cursors.Default;
            this.cmdAddProhibition.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cmdAddProhibition.ForeColor = SystemColors.ControlText;
            this.cmdAddProhibition.Location = new Point(610, 3);
            this.cmdAddProhibition.Name = "cmdAddProhibition";
            this.cmdAddProhibition.RightToLeft = RightToLeft.No;
            this.cmdAddProhibition.Size = new Size(129, 25);
            this.cmdAddProhibition.TabIndex = 1;
            this.cmdAddProhibition.Text = "Add Prohibition...";
            this.cmdAddProhibition.UseVisualStyleBackColor = true;
            this.cmdAddProhibition.Click += new EventHandler(this.cmdAddProhibition_Click);
            //
            // fpAdvanced
            //
            this.fpAdvanced.AccessibleDescription = "fpAdvanced, Sheet1, Row 0, Column 0, ";
            this.fpAdvanced.AllowUserZoom = false;
            this.fpAdvanced.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.fpAdvanced.CellNoteIndicatorVisible = false;
            this.fpAdvanced.ClipboardOptions = ClipboardOptions.NoHeaders;
            this.fpAdvanced.ColumnSplitBoxPolicy = SplitBoxPolicy.Never;
            this.fpAdvanced.EditModeReplace = true;
            this.fpAdvanced.EnableCrossSheetReference = false;
            this.fpAdvanced.HorizontalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            this.fpAdvanced.Location = new Point(0, 0);
            this.fpAdvanced.Name = "fpAdvanced";
            this.fpAdvanced.RowSplitBoxPolicy = SplitBoxPolicy.Never;
            this.fpAdvanced.Sheets.AddRange(new SheetView[] { this.fpAdvanced_Sheet1 });
            this.fpAdvanced.Size = new Size(604, 521);
            this.fpAdvanced.TabIndex = 0;
            this.fpAdvanced.VerticalScrollBarPolicy = ScrollBarPolicy.AsNeeded;
            this.fpAdvanced.SubEditorOpening += new SubEditorOpeningEventHandler(this.fpAdvanced_SubEditorOpening);
            this.fpAdvanced.HelpRequested += new HelpEventHandler(this.AdvancedProhibitions_HelpRequested);
            this.fpAdvanced.KeyDown += new KeyEventHandler(this.fpAdvanced_KeyDown);
            //
            // fpAdvanced_Sheet1
            //
            this.fpAdvanced_Sheet1.Reset();
            this.fpAdvanced_Sheet1.SheetName = "Sheet1";
            this.fpAdvanced_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpAdvanced_Sheet1.AllowNoteEdit = false;
            this.fpAdvanced_Sheet1.AutoCalculation = false;
            this.fpAdvanced_Sheet1.AutoGenerateColumns = false;
            this.fpAdvanced_Sheet1.AutoSortFrozenRows = false;
            this.fpAdvanced_Sheet1.AutoSortTrailingFrozenRows = false;
            this.fpAdvanced_Sheet1.AutoUpdateNotes = false;
            this.fpAdvanced_Sheet1.ColumnFooter.Columns.Default.Width = 75F;
            this.fpAdvanced_Sheet1.ColumnHeader.AutoText = HeaderAutoText.Blank;
            this.fpAdvanced_Sheet1.Columns.Default.Width = 75F;
            this.fpAdvanced_Sheet1.DataAutoCellTypes = false;
            this.fpAdvanced_Sheet1.DataAutoHeadings = false;
            this.fpAdvanced_Sheet1.DataAutoSizeColumns = false;
            numberCellType1.AutoFillAutoCompleteCustomSource = false;
            numberCellType1.DecimalPlaces = 0;
            numberCellType1.FixedPoint = false;
            numberCellType1.LeadingZero = LeadingZero.Yes;
            this.fpAdvanced_Sheet1.DefaultStyle.CellType = numberCellType1;
            this.fpAdvanced_Sheet1.DefaultStyle.NoteIndicatorColor = Color.Red;
            this.fpAdvanced_Sheet1.DefaultStyle.Parent = "DataAreaDefault";
            this.fpAdvanced_Sheet1.DefaultStyle.Renderer = numberCellType1;
            this.fpAdvanced_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            //
            // AdvancedProhibitions
            //
            this.Controls.Add(this.fpAdvanced);
            this.Controls.Add(this.cmdAddCols);
            this.Controls.Add(this.cmdDeleteRow);
            this.Controls.Add(this.cmdAddRows);
            this.Controls.Add(this.cmdEditProhibition);
            this.Controls.Add(this.cmdExport);
            this.Controls.Add(this.cmdImport);
            this.Controls.Add(this.cmdAddProhibition);
            this.Controls.Add(this.cmdCopy);
            this.Controls.Add(this.cmdCut);
            this.Controls.Add(this.cmdPaste);
            this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "AdvancedProhibitions";
            this.Size = new Size(742, 526);
            this.HelpRequested += new HelpEventHandler(this.AdvancedProhibitions_HelpRequested);
            ((ISupportInitialize)(this.fpAdvanced)).EndInit();
            ((ISupportInitialize)(this.fpAdvanced_Sheet1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
