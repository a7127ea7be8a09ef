/*
 * Shows the prohibitions of an attribute manager in a spreadsheet grid and writes them back, one
 * prohibition per row, as alternating attribute and level columns holding 1-based numbers.
 * Load_Renamed fills the grid from the prohibition manager. The user then edits cells directly or
 * through the edit dialog, the clipboard, or CSV import and export. Verify checks every row,
 * duplicates and gaps, and Save rebuilds the manager's collection from the grid. Initialize and
 * the AttributeManager property must be set before the grid helpers run, because the helpers use
 * the two position stacks and the manager. Reads and writes save and restore the active cell
 * through those stacks.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using FarPoint.Win.Spread;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	/// <summary>
	/// Besides the designer controls, the only state kept between calls is the attribute manager,
	/// the concept limit, the dialog service and the two position stacks.
	/// </summary>
	public class AdvancedProhibitions : UserControl
	{

		#region Private Data Members

		/// <summary>
		/// Row floor for Load_Renamed: with 3 prohibitions, 3 + 20 = 23 rows are needed, so the
		/// count is raised to 100.
		/// </summary>
		private const int m_lMinStartingRows = 100;
		/// <summary>
		/// Column floor for Load_Renamed: 8 columns hold four attribute/level pairs.
		/// </summary>
		private const int m_lMinStartingCols = 8;
		/// <summary>
		/// Rows added by the Add Rows button and as headroom below loaded data; half of it (10) is
		/// re-added when deleting empties the grid.
		/// </summary>
		private const int m_lAddRows = 20;
		/// <summary>
		/// Columns are added two at a time so that even columns stay Attribute and odd columns stay
		/// Level.
		/// </summary>
		private const int m_lAddCols = 2;
		/// <summary>
		/// Active column and row are pushed together by AdvancedGridCacheRowCol and popped together
		/// by AdvancedGridRestoreRowCol, so both stacks normally have the same depth.
		/// </summary>
		private System.Collections.Generic.Stack<int> m_colColStack;
		private System.Collections.Generic.Stack<int> m_colRowStack;
		/// <summary>
		/// Upper bound on the concepts one grid row may span, checked in VerifyAdvancedGridRow and
		/// passed to the edit dialog; if it is never set it stays 0, and then any row with pairs
		/// fails that check.
		/// </summary>
		private int m_lMaxConcepts;
		/// <summary>
		/// Supplies the prohibition manager that is loaded and saved, and the attribute and level
		/// counts used to range-check cells.
		/// </summary>
		private BRASATEC.ZaldeVia.Classes.AttributeManager m_oAttMgr;
        private IDialogService _dialogService;

        #endregion Private Data Members

        #region Public Properties

        /// <summary>
        /// Must be assigned before Load_Renamed, Save or Verify, which dereference it without a
        /// null check.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
		public BRASATEC.ZaldeVia.Classes.AttributeManager AttributeManager
		{
			set
			{
				m_oAttMgr = value;
			}
			get
			{
				return m_oAttMgr;
			}
		}

		/// <summary>
		/// Write-only; the value is read only inside this control.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int MaxConcepts
		{
			set
			{
				m_lMaxConcepts = value;
			}
        }

        /// <summary>
        /// Passed to both edit dialogs and used as the topic when help is requested on the grid or
        /// the control.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string HelpContextId { get; set; }

        #endregion Public Properties

        #region Initialization
        /// <summary>
        /// Without this call the stacks stay null, and the first grid read or write would throw
        /// when it pushes the active cell.
        /// </summary>
        public void Initialize(IDialogService dialogService)
        {
            m_colColStack = new System.Collections.Generic.Stack<int>();
            m_colRowStack = new System.Collections.Generic.Stack<int>();

            _dialogService = dialogService;
        }

	    #endregion Initialization

		#region Public Methods

		/// <summary>
		/// Remaps keys, sizes the sheet to fit the manager's prohibitions and writes each one into
		/// its own row from column 0.
		/// </summary>
		public void Load_Renamed()
		{
			// Delete clears the selected cells, and Return moves right and wraps to the next row,
			// so pairs are typed left to right.
			InputMap oMap = fpAdvanced.GetInputMap(InputMapMode.WhenFocused);
			oMap.Put(new Keystroke(Keys.Delete, Keys.None), SpreadActions.ClearSelectedCells);
			oMap.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextColumnWrap);

			// The same Return mapping is repeated for the ancestor-of-focused map, so Return
			// behaves the same while focus is in a child of the grid.
			oMap = fpAdvanced.GetInputMap(InputMapMode.WhenAncestorOfFocused);
			oMap.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextColumnWrap);

			BRASATEC.ZaldeVia.Classes.ProhibitionManager oPrhMgr = m_oAttMgr.ProhibitionManager;

			// Clearing rows and columns first drops any values from an earlier load before the
			// sheet is resized.
			fpAdvanced_Sheet1.Rows.Clear();
			fpAdvanced_Sheet1.Columns.Clear();

			// For example, 130 prohibitions give 150 rows, while 5 give 25 and are raised to the
			// 100-row floor.
			int lRows = oPrhMgr.Count + m_lAddRows;
			if (lRows < m_lMinStartingRows)
			{
				lRows = m_lMinStartingRows;
			}
			// Each pair takes two columns: a longest prohibition of 6 pairs gives 12 columns, and
			// one of 3 gives 6, which is raised to 8.
			int lCols = oPrhMgr.GetLongestProhibLength() * 2;
			if (lCols < m_lMinStartingCols)
			{
				lCols = m_lMinStartingCols;
			}

			fpAdvanced_Sheet1.ColumnCount = lCols;
			fpAdvanced_Sheet1.RowCount = lRows;
			ColorColumns();

			// The concept index that GetNext returns is not written to the grid.
			// VerifyAdvancedGridRow later rebuilds concept boundaries from where attribute numbers
			// stop ascending.
			int lAttNum = 0, lConcept = 0, lLevNum = 0;
			int lCol = 0;
			for (int i = 0; i < oPrhMgr.Count; i++)
			{
				// The iterator is reset before each GetNext loop so that every prohibition is read
				// from its first pair.
				oPrhMgr[i].InitializeIterator();
				lCol = 0;
				while (oPrhMgr[i].GetNext(ref lConcept, ref lAttNum, ref lLevNum))
				{
					// Values are stored 1-based: attribute index 0 with level index 2 is written
					// as "1" and "3".
					fpAdvanced_Sheet1.Cells[i, lCol].Value = (lAttNum + 1).ToString();
					lCol++;
					fpAdvanced_Sheet1.Cells[i, lCol].Value = (lLevNum + 1).ToString();
					lCol++;
				}
			}
		}

		/// <summary>
		/// Save exclusions from the grid to our local collection.
		/// </summary>
		public void Save()
		{
			BRASATEC.ZaldeVia.Classes.Prohibition oPrh = null;
			BRASATEC.ZaldeVia.Classes.ProhibitionManager oPrhMgr = m_oAttMgr.ProhibitionManager;

			// The manager is emptied and rebuilt from the rows in grid order, so its order matches
			// the grid.
			oPrhMgr.Clear();
			// Although the variable is named as a column, it holds the last row with data. On an
			// empty grid this is -1, the loop does not run, and the manager ends empty.
			int lMaxCol = AdvancedGridLastDataRow();

			for (int lGridRow = 0; lGridRow <= lMaxCol; lGridRow++)
			{
				oPrh = GetAdvancedGridProhibition(lGridRow);
				// Blank rows yield no pairs and are skipped, so gaps between rows close up in the
				// manager.
				if (oPrh.Count > 0)
				{
					oPrhMgr.Add(oPrh);
				}
			}
		}

		/// <summary>
		/// Verify prohibitions on the grid.
		/// </summary>
		public bool Verify(bool bSilent = false)
		{
			// Every row of the sheet is checked, including blank rows, which pass because they
			// contain no pairs; the first failure stops the checks.
			for (int i = 0; i < fpAdvanced_Sheet1.RowCount; i++)
			{
				if (!VerifyAdvancedGridRow(i, bSilent))
				{
					return false;
				}
			}

			// Duplicates are checked only after every row has passed, so each row parsed here
			// holds valid integers.
			if (!VerifyAdvancedGridNoDuplicates(bSilent))
			{
				return false;
			}

			// Gap checks run last; with bSilent set, messages are suppressed, but the selection
			// still moves to the offending cells.
			if (!VerifyAdvancedGridShiftEmptyCells(bSilent))
			{
				return false;
			}

			return true;
		}

		#endregion Public Methods
			
		#region Control Event Handlers

		/// <summary>
		/// Cancels every sub-editor the sheet would open, so cells are edited only in place.
		/// </summary>
		private void fpAdvanced_SubEditorOpening(object sender, SubEditorOpeningEventArgs e)
		{
			e.Cancel = true;
		}

		private void cmdAddCols_Click(System.Object sender, System.EventArgs e)
		{
			// Recoloring gives the two new columns their Attribute and Level labels.
			fpAdvanced_Sheet1.ColumnCount = fpAdvanced_Sheet1.ColumnCount + m_lAddCols;
			ColorColumns();
		}

		/// <summary>
		/// Opens the edit dialog with an empty prohibition and, on OK, writes the result to the row
		/// just below the last row with data.
		/// </summary>
		private void cmdAddProhibition_Click(System.Object sender, System.EventArgs e)
		{
            int lNewRow;

            dlgEditProhibition setFormPrhOptions = new dlgEditProhibition(_dialogService)
            {
                DialogCaption = "Add Prohibition",
                MaxConcepts = m_lMaxConcepts,
                AttMgr = m_oAttMgr,
                Prohib = new BRASATEC.ZaldeVia.Classes.Prohibition(),
                HelpContextId = HelpContextId
            };
			using (dlgEditProhibition dialog = setFormPrhOptions)
			{
				// Show returns a nullable bool; only true counts as OK, so false and null both
				// leave the grid unchanged.
				if (_dialogService.Show(dialog) == true)
				{
					// On an empty grid the last non-empty row is -1, so the new prohibition goes
					// to row 0.
					lNewRow = fpAdvanced_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data) + 1;
					SetAdvancedGridProhibition(lNewRow, setFormPrhOptions.Prohib);
					// Selects the new row's pairs: with 3 pairs, the last data column is 5, so 6
					// columns are selected.
					fpAdvanced_Sheet1.AddSelection(lNewRow, 0, 1, AdvancedGridLastDataCol(lNewRow) + 1);
				}
			}
		}
			
		private void cmdAddRows_Click(System.Object sender, System.EventArgs e)
		{
			// Row count alone changes, because labels and colors are per column.
			fpAdvanced_Sheet1.RowCount = fpAdvanced_Sheet1.RowCount + m_lAddRows;
		}

		private void cmdCopy_Click(System.Object sender,System.EventArgs e)
		{
			// With no selection there is nothing to copy, so a beep is played instead of touching
			// the clipboard.
			if (fpAdvanced_Sheet1.GetSelections().Length == 0)
			{
				SystemSounds.Beep.Play();
				return ;
			}

			fpAdvanced_Sheet1.ClipboardCopy(ClipboardCopyOptions.DataAreaOnly);
		}

		private void cmdCut_Click(System.Object sender, System.EventArgs e)
		{
			if (fpAdvanced_Sheet1.GetSelections().Length == 0)
			{
				SystemSounds.Beep.Play();
				return ;
			}

			fpAdvanced_Sheet1.ClipboardCut(ClipboardCopyOptions.DataAreaOnly);
		}

		private void cmdDeleteRow_Click(System.Object sender, System.EventArgs e)
		{
			// Rows are removed bottom-up so that earlier indices stay valid. For selected rows 2
			// and 5, row 5 goes first and row 2 still points at the same row.
			foreach (var selectedRow in fpAdvanced_Sheet1.GetSelectedRows().Reverse())
			{
				// Only rows with text in their first cell are removed; selected blank rows remain.
				if (fpAdvanced_Sheet1.Cells[selectedRow, 0].Value != null && fpAdvanced_Sheet1.Cells[selectedRow, 0].Text != "")
				{
					fpAdvanced_Sheet1.RemoveRows(selectedRow, 1);
				}
			}
			
			// If every row was removed, 10 rows are added back so the sheet still has rows to type
			// or paste into.
			if (fpAdvanced_Sheet1.RowCount == 0)
			{
				fpAdvanced_Sheet1.Rows.Add(0, m_lAddRows / 2);
			}

			fpAdvanced_Sheet1.ClearSelection();
		}

		private void cmdEditProhibition_Click(System.Object sender, System.EventArgs e)
		{
			// Verification first makes sure the active row holds whole numbers, because
			// GetAdvancedGridProhibition parses them with int.Parse. A blank row passes and opens
			// the dialog with an empty prohibition.
			if (!VerifyAdvancedGridRow(fpAdvanced_Sheet1.ActiveRowIndex, false))
			{
				return ;
			}

            dlgEditProhibition setFormPrhOptions = new dlgEditProhibition(_dialogService)
            {
                AttMgr = m_oAttMgr,
                DialogCaption = "Edit Prohibition",
                MaxConcepts = m_lMaxConcepts,
                Prohib = GetAdvancedGridProhibition(fpAdvanced_Sheet1.ActiveRowIndex),
                HelpContextId = HelpContextId
            };

			using (dlgEditProhibition dialog = setFormPrhOptions)
			{
				if (_dialogService.Show(dialog) == true)
				{
					// The result is written back to the same row; SetAdvancedGridProhibition
					// clears the row first, so leftover pairs from a longer prohibition vanish.
					SetAdvancedGridProhibition(fpAdvanced_Sheet1.ActiveRowIndex, setFormPrhOptions.Prohib);
				}
			}
		}

		private void cmdExport_Click(System.Object sender, System.EventArgs e)
		{
            try
            {
                // The suggested path is split below into the file name and the starting folder for
                // the save dialog.
                string strFilename = BRASATEC.ZaldeVia.Modules.StudyHelpers.BuildFilename(BRASATEC.ZaldeVia.Modules.EPath.Enum.CUR_DIR, false, "", "Prohibitions", ".csv");
                SaveFileDialog saveFileDlg = new SaveFileDialog
                {
                    FileName = Path.GetFileName(strFilename),
                    InitialDirectory = Path.GetDirectoryName(strFilename),
                    Title = "Export Prohibitions",
                    Filter = "Comma-separated values (*.csv)|*.csv",
                    OverwritePrompt = false
                };

                if (_dialogService.Show(saveFileDlg) != true)
                {
                    saveFileDlg.Dispose();
                    return;
                }

                // Remembers the chosen folder for later file dialogs.
                CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(saveFileDlg.FileName));

                if (File.Exists(saveFileDlg.FileName))
                {
                    string message = "The following file already exists on your computer:\n\n" + saveFileDlg.FileName + "\n\nWould you like to overwrite this file?";
                    if (_dialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                    {
                        return;
                    }

                    FileInfo fileInfo = new FileInfo(saveFileDlg.FileName);

                    if (fileInfo.IsReadOnly)
                    {
                        // The read-only case is raised as an exception so that the catch block
                        // below shows it as an error message.
                        throw new Exception("The following file is currently a read-only file:\n\n" + saveFileDlg.FileName + "\n\nPlease make the file writable, or choose another file.");
                    }
                }

                // The finally block resets the cursor on every path, including errors.
                Cursor.Current = Cursors.WaitCursor;

                StringBuilder stringBuilder = new StringBuilder();

                // Each row up to the last data row becomes one CSV line, ending at that row's own
                // last filled column, so lines differ in length and have no trailing commas. A
                // blank row inside the range has a last column of -1 and gives an empty line.
                for (int lRow = 0, iLastRow = AdvancedGridLastDataRow(); lRow <= iLastRow; ++lRow)
                {
                    for (int lCol = 0, iLastCol = AdvancedGridLastDataCol(lRow); lCol <= iLastCol; ++lCol)
                    {
                        // Blank cells inside a row become empty fields. For example, pairs in
                        // columns 0–1 and 4–5 give "1,2,,,3,1".
                        stringBuilder.Append(fpAdvanced_Sheet1.Cells[lRow, lCol].Text);

                        if (lCol != iLastCol)
                            stringBuilder.Append(",");
                    }

                    stringBuilder.AppendLine();
                }

                // The file is written with UTF-8, the same encoding that import reads back with
                // File.ReadAllLines.
                File.WriteAllText(saveFileDlg.FileName, stringBuilder.ToString(), Encoding.UTF8);
                saveFileDlg.Dispose();

                _dialogService.Present("The prohibitions were exported successfully.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
            }
            catch (Exception ex)
            {
                _dialogService.Present("The following error occurred while exporting the prohibitions:\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
		}

		private void cmdImport_Click(System.Object sender, System.EventArgs e)
		{
			// lLine is the next grid row to write; lStartLine keeps where this import began, so
			// the catch block can remove the rows it wrote.
			int lStartLine = 0;
			int lLine = 0;
			bool bOverwrite = false;

			try
			{
				// A value of -1 means the grid holds no data, so the append-or-overwrite question
				// is skipped and writing starts at row 0.
				lLine = AdvancedGridLastDataRow();
				if (lLine != -1)
				{
                    // The three-button prompt returns the index of the chosen button: 0 appends
                    // after the last data row, 1 overwrites, and anything else cancels.
                    int result = _dialogService.Present("Would you like to append the new data to the existing data in the table, or would you like to overwrite the table with only the new data?",
                        "Lighthouse Studio", "Append", "Overwrite", "Cancel");

                    if (result == 0)
                    {
                        lLine++;
                    }
                    else if (result == 1)
                    {
                        if (_dialogService.Present("The existing data in the table will now removed.  Are you sure you want to continue?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                        {
                            return;
                        }

                        bOverwrite = true;

                        lLine = 0;
                    }
                    else
                    {
                        return;
                    }
				}
				else
				{
					lLine = 0;
				}

				lStartLine = lLine;

                var importFileDlg = new OpenFileDialog
                {
                    Title = "Import Prohibitions",
                    InitialDirectory = BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton.CurrentDirectory,
                    Filter = FileFilters.BuildFilter(new[] { "Comma-separated values (*.csv)|*.csv", "All Files (*.*)|*.*" })
                };

                using (importFileDlg)
                {
                    if (_dialogService.Show(importFileDlg) != true)
                    {
                        return;
                    }

                    // Rows are cleared only after a file has been chosen, so cancelling the file
                    // dialog leaves the existing table intact.
                    if (bOverwrite)
                    {
                        fpAdvanced_Sheet1.Rows.Clear();
                    }

                    CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(importFileDlg.FileName));

                    Cursor.Current = Cursors.WaitCursor;
                    
                    string[] arrLines = File.ReadAllLines(importFileDlg.FileName, Encoding.UTF8);

                    for (int i = 0; i < arrLines.Length; i++)
                    {
                        string strLine = arrLines[i];

                        // Lines that are blank or only whitespace are skipped and do not use up a
                        // grid row.
                        if (strLine.Trim() != "")
                        {
                            if (lLine >= fpAdvanced_Sheet1.RowCount)
                            {
                                fpAdvanced_Sheet1.RowCount++;
                            }

                            // The split is on plain commas, with no quoting; each field maps to
                            // the column with the same index.
                            string[] arrValues = strLine.Split(',');
                            // The whole line is validated before any of it is written, so a bad
                            // line leaves no partial row. "3" passes, while "3.0" and "abc" fail;
                            // blank fields are allowed.
                            for (int j = 0; j < arrValues.Length; j++)
                            {
                                if (arrValues[j].Trim() != "")
                                {
                                    if (!NumericHelpers.IsDouble(arrValues[j]) || arrValues[j].IndexOf('.') >= 0)
                                    {
                                        throw new Exception("The item in column " + (j + 1) + " on line " + (i + 1) + " is not a valid item.");
                                    }
                                }
                            }

                            int lCol = 0;
                            for (int j = 0; j < arrValues.Length; j++)
                            {
                                if (lCol >= fpAdvanced_Sheet1.ColumnCount)
                                {
                                    // Columns grow two at a time to keep the attribute/level
                                    // pairing; ColorColumns in the finally block labels them.
                                    fpAdvanced_Sheet1.ColumnCount = fpAdvanced_Sheet1.ColumnCount + 2;
                                }

                                if (lLine >= fpAdvanced_Sheet1.RowCount)
                                {
                                    fpAdvanced_Sheet1.RowCount++;
                                }

                                // Blank fields are written as empty strings, which keeps every
                                // later value in its column position.
                                fpAdvanced_Sheet1.Cells[lLine, lCol].Value = arrValues[j].Trim();
                                lCol++;
                            }

                            lLine++;
                        }
                    }

                    _dialogService.Present("The prohibitions were imported successfully.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Removes the rows this import wrote: starting at row 5 and failing with lLine at
                // 8 removes rows 5–7. In overwrite mode the rows cleared earlier are not brought
                // back.
                if (lLine > lStartLine)
                {
                    fpAdvanced_Sheet1.RemoveRows(lStartLine, lLine - lStartLine);
                }

                _dialogService.Present("The following error occurred while importing prohibitions:\n\n" + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
            finally
            {
                // Runs on every path, because the import may have added columns that need labels
                // and colors.
                ColorColumns();
                Cursor.Current = Cursors.Default;
            }
        }

		private void cmdPaste_Click(System.Object sender, System.EventArgs e)
		{
			// With no rows there is nowhere to paste, so a beep is played instead.
			if (fpAdvanced_Sheet1.Rows.Count == 0)
			{
				SystemSounds.Beep.Play();
				return ;
			}

			fpAdvanced_Sheet1.ClipboardPaste(ClipboardPasteOptions.DataAreaOnly);
			// Reapplies the Attribute and Level labels and colors to every column after the paste.
			ColorColumns();
		}

		private void fpAdvanced_KeyDown(object sender, KeyEventArgs e)
		{
			// The key code is compared exactly, so only Ctrl with V, C or X triggers these
			// actions.
			if (e.Control && e.KeyCode == Keys.V)
			{
				// The matching button is passed as the sender, so the shortcut runs the same code
				// as a click.
				cmdPaste_Click(cmdPaste, new EventArgs());
			}
			else if (e.Control && e.KeyCode == Keys.C)
			{
				cmdCopy_Click(cmdCopy, new EventArgs());
			}
			else if (e.Control && e.KeyCode == Keys.X)
			{
				cmdCut_Click(cmdCut, new EventArgs());
			}
		}

        private void AdvancedProhibitions_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled stops the request from also reaching the parent control's
            // help handling. The handler is attached to both the grid and the control.
            hlpevent.Handled = true;
        }

        #endregion Control Event Handlers

        #region Grid

        /// <summary>
        /// Returns the first row with no non-whitespace cell, or -1 if every row has data.
        /// VerifyAdvancedGridShiftEmptyCells compares it with the last data row to find blank rows
        /// between data rows.
        /// </summary>
        private int AdvancedGridFirstBlankRow()
		{
			int lCol = 0;
			int lRtn = -1;

			for (int i = 0; i < fpAdvanced_Sheet1.RowCount; i++)
			{
				lCol = AdvancedGridLastDataCol(i);
				if (lCol == -1)
				{
					lRtn = i;
					break;
				}
			}
			return lRtn;
		}

		/// <summary>
		/// Scans from the rightmost column leftward and returns the first column with
		/// non-whitespace text, or -1 for an empty row. For example, cells filled only in columns
		/// 0–3 give 3.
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

		/// <summary>
		/// Callers treat -1 as a grid with no data.
		/// </summary>
		private int AdvancedGridLastDataRow()
		{
			return fpAdvanced_Sheet1.GetLastNonEmptyRow(NonEmptyItemFlag.Data);
		}

		/// <summary>
		/// Pushes nothing when there is no active cell. The matching restore then pops nothing, or
		/// only entries left by earlier unmatched calls.
		/// </summary>
		private void AdvancedGridCacheRowCol()
		{
			// Cache the active cell so that we can reposition
			// in case of programmatic changes.
			if (fpAdvanced_Sheet1.ActiveCell != null)
			{
				m_colColStack.Push(fpAdvanced_Sheet1.ActiveColumnIndex);
				m_colRowStack.Push(fpAdvanced_Sheet1.ActiveRowIndex);
			}
		}

		/// <summary>
		/// Pops both stacks and moves the active cell only when both a row and a column were
		/// available.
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
			// Sets every cell of the row, across all current columns, to an empty string in a
			// single range assignment.
			fpAdvanced_Sheet1.Cells[lRow, 0, lRow, fpAdvanced_Sheet1.ColumnCount - 1].Value = "";
		}

		/// <summary>
		/// Reads the row two columns at a time and turns each filled attribute cell and its level
		/// cell into a 0-based pair: "3" and "2" become attribute 2, level 1. Blank attribute cells
		/// are skipped, so gaps collapse.
		/// </summary>
		private BRASATEC.ZaldeVia.Classes.Prohibition GetAdvancedGridProhibition(int lRow)
		{
			int lLev = 0;
			int lAtt = 0;
			string strVal;

			AdvancedGridCacheRowCol();

			BRASATEC.ZaldeVia.Classes.Prohibition oPrhb = new BRASATEC.ZaldeVia.Classes.Prohibition();
			for (int i = 0; i < fpAdvanced_Sheet1.ColumnCount; i += 2)
			{
				strVal = fpAdvanced_Sheet1.Cells[lRow, i].Text;
                if (!string.IsNullOrWhiteSpace(strVal))
                {
					// int.Parse throws on non-numeric text, and a filled attribute with a blank
					// level also throws here.
					lAtt = int.Parse(strVal) - 1;
					strVal = fpAdvanced_Sheet1.Cells[lRow, i + 1].Text;
					lLev = int.Parse(strVal) - 1;
					oPrhb.AddAttLev(lAtt, lLev);
				}
			}

			AdvancedGridRestoreRowCol();

			return oPrhb;
		}

		private void SetAdvancedGridProhibition(int lRow, BRASATEC.ZaldeVia.Classes.Prohibition oProhib)
		{
			int lLev = 0;
			int lAtt = 0;
			int lConcept = 0;
			int lCol = 0;

			AdvancedGridCacheRowCol();

			// Grows the sheet when the target row lies past the end, for example when adding below
			// the last row.
			if (lRow >= fpAdvanced_Sheet1.RowCount)
			{
				fpAdvanced_Sheet1.RowCount = lRow + 1;
			}

			// A prohibition with 5 pairs needs 10 columns; the sheet is widened and recolored only
			// when it has fewer.
			if (oProhib.Count * 2 > fpAdvanced_Sheet1.ColumnCount)
			{
				fpAdvanced_Sheet1.ColumnCount = oProhib.Count * 2;
				ColorColumns();
			}

			// Clearing first removes pairs from a longer previous value. If 4 pairs are replaced
			// by 2, columns 4–7 end up empty.
			AdvancedGridClearRow(lRow);

			oProhib.InitializeIterator();
			while (oProhib.GetNext(ref lConcept, ref lAtt, ref lLev))
			{
				fpAdvanced_Sheet1.Cells[lRow, lCol].Value = (lAtt + 1).ToString();
				lCol++;
				fpAdvanced_Sheet1.Cells[lRow, lCol].Value = (lLev + 1).ToString();
				lCol++;
			}

			AdvancedGridRestoreRowCol();
		}

		/// <summary>
		/// Builds a key of 0-based "att,lev," pairs for each row in order: grid pairs (1,2),(3,1)
		/// give "0,1,2,0,". Identical pairs in a different order give different keys. The first
		/// occurrence is kept and a later copy is flagged.
		/// </summary>
		private bool VerifyAdvancedGridNoDuplicates(bool bSilent = false)
		{
			string strRow = "";
			int lAtt = 0;
			int lLvl = 0;
			BRASATEC.ZaldeVia.Classes.Prohibition oPrhb = null;
			var hsRows = new System.Collections.Generic.HashSet<string>();

			int lLastRow = AdvancedGridLastDataRow();
			for (int i = 0; i <= lLastRow; i++)
			{
				oPrhb = GetAdvancedGridProhibition(i);
				if (oPrhb.Count > 0)
				{
					strRow = "";
					for (int j = 0; j < oPrhb.Count; j++)
					{
						oPrhb.GetAttLev(j, out lAtt, out lLvl);
						strRow += lAtt + "," + lLvl + ",";
					}

					if (hsRows.Contains(strRow))
					{
						fpAdvanced_Sheet1.ClearSelection();
						fpAdvanced_Sheet1.SetActiveCell(i, 0);
						// The comma count equals twice the pair count, so the selection covers
						// exactly that row's pair columns.
						fpAdvanced_Sheet1.AddSelection(i, 0, 1, strRow.Count(x => x== ','));
						fpAdvanced.Focus();

						if (!bSilent)
						{
							_dialogService.Present(string.Format("A duplicate prohibition was found on row {0}.  Duplicate prohibitions are not allowed.", i + 1), "Lighthouse Studio", 
                                UserInteractionOption.OK, UserInteractionIcon.Warning);
						}

						return false;
					}

					hsRows.Add(strRow);
				}
			}

			return true;
		}

		/// <summary>
		/// Checks each pair, then groups pairs into concepts: a new concept starts whenever an
		/// attribute is not greater than the previous one. Attributes 1,3,1,3 give [0,2],[0,2] and
		/// pass. Attributes 1,3,2,3 give [0,2],[1,2] and fail. A single pair fails, and a blank row
		/// passes.
		/// </summary>
		private bool VerifyAdvancedGridRow(int lRow, bool bSilent = false)
		{
			string strAtt = "";
			string strLev = "";
			string strMsg = "";
			bool bError = false;
			bool bOutOfOrder = false;

			int lLev = 0;
			int lAtt = 0;
			int lLvl = 0;

			AdvancedGridCacheRowCol();

			System.Collections.Generic.List<System.Collections.Generic.List<int>> lstConcepts = new System.Collections.Generic.List<System.Collections.Generic.List<int>>();
			System.Collections.Generic.List<int> currConcept = new System.Collections.Generic.List<int>();

			for (int i = 0; i < fpAdvanced_Sheet1.ColumnCount; i += 2)
			{
				strAtt = fpAdvanced_Sheet1.Cells[lRow, i].Text;
				strLev = fpAdvanced_Sheet1.Cells[lRow, i + 1].Text;

				bError = false;
				// Only exact empty strings count as blank here; an attribute cell and its level
				// cell must be either both filled or both empty.
				if (strAtt == "" && strLev != "")
				{
					bError = true;
				}
				else if (strAtt != "" && strLev == "")
				{
					bError = true;
				}

				if (bError)
				{
					fpAdvanced_Sheet1.ClearSelection();
					fpAdvanced_Sheet1.AddSelection(lRow, i, 1, 2);
					fpAdvanced_Sheet1.SetActiveCell(lRow, i);
					fpAdvanced.Focus();
					if (!bSilent)
					{
						_dialogService.Present("No empty cells are allowed for each attribute / level pair.", "Lighthouse Studio", 
                            UserInteractionOption.OK, UserInteractionIcon.Warning);
					}
					AdvancedGridRestoreRowCol();
					return false;
				}

				if (strAtt != "" && strLev != "")
				{
					lAtt = -1;
					lLev = 0;
					// The attribute must be a positive integer; range checks against the attribute
					// count come after conversion to 0-based.
					if (!(int.TryParse(strAtt, out lAtt) && lAtt > 0))
					{
						fpAdvanced_Sheet1.ClearSelection();
						fpAdvanced_Sheet1.SetActiveCell(lRow, i);
						fpAdvanced_Sheet1.AddSelection(lRow, i, 1, 1);
						fpAdvanced.Focus();
						if (!bSilent)
						{
							_dialogService.Present(string.Format("Attributes must be between 1 and {0}.", m_oAttMgr.Count), "Lighthouse Studio",  
                                UserInteractionOption.OK, UserInteractionIcon.Warning);
						}
						return false;
					}
					// The level only has to be an integer at this point; its range is checked
					// below against that attribute's level count.
					if (!int.TryParse(strLev, out lLev))
					{
						fpAdvanced_Sheet1.ClearSelection();
						fpAdvanced_Sheet1.SetActiveCell(lRow, i + 1);
						fpAdvanced_Sheet1.AddSelection(lRow, i + 1, 1, 1);
						fpAdvanced.Focus();
						if (!bSilent)
						{
							_dialogService.Present(lAtt <= m_oAttMgr.Count ? string.Format("Levels must be between 0 and {0} for attribute {1}.", m_oAttMgr[lAtt - 1].LevelCount, strAtt) : "Attribute " + strAtt + " does not exist.", "Lighthouse Studio", 
                                UserInteractionOption.OK, UserInteractionIcon.Warning);
						}

						return false;
					}

					// Both values are converted to 0-based indexes before the range checks; lLvl
					// is the lowest allowed level index.
					lAtt--;
					lLev--;
					lLvl = 0;
					if ((lAtt < 0) || (lAtt >= m_oAttMgr.Count))
					{
						fpAdvanced_Sheet1.ClearSelection();
						fpAdvanced_Sheet1.SetActiveCell(lRow, i);
						fpAdvanced_Sheet1.AddSelection(lRow, i, 1, 1);
						fpAdvanced.Focus();
						strMsg = "Attribute " + strAtt + " does not exist.";
						if (m_oAttMgr.Count > 0)
						{
							strMsg += string.Format("  Attributes must be between 1 and {0}.", m_oAttMgr.Count);
						}
						if (!bSilent)
						{
							_dialogService.Present(strMsg, "Lighthouse Studio", 
                                UserInteractionOption.OK, UserInteractionIcon.Warning);
						}
						return false;
					}
					if ((lLev < lLvl) || (lLev >= m_oAttMgr[lAtt].LevelCount))
					{
						fpAdvanced_Sheet1.ClearSelection();
						fpAdvanced_Sheet1.SetActiveCell(lRow, i + 1);
						fpAdvanced_Sheet1.AddSelection(lRow, i + 1, 1, 1);
						fpAdvanced.Focus();
						strMsg = "Attribute " + strAtt + " level " + strLev + " does not exist.";
						if (m_oAttMgr[lAtt].LevelCount > 0)
						{
							strMsg += string.Format("  Levels must be between {0} and {1} for attribute {2}.", lLvl + 1, m_oAttMgr[lAtt].LevelCount, strAtt);
						}
						if (!bSilent)
						{
							_dialogService.Present(strMsg, "Lighthouse Studio", 
                                UserInteractionOption.OK, UserInteractionIcon.Warning);
						}
						return false;
					}

					// An attribute at or below the previous one closes the current concept. For
					// example, 2 after 3 starts concept two.
					if (currConcept.Count != 0 && lAtt <= currConcept[currConcept.Count - 1])
					{
						lstConcepts.Add(currConcept);
						currConcept = new System.Collections.Generic.List<int>();
					}

					currConcept.Add(lAtt);
				}
			}

			if (currConcept.Count > 0)
			{
				lstConcepts.Add(currConcept);
			}

			// A row holding one concept of a single pair is rejected, whereas 1,1 forms two
			// one-pair concepts and passes.
			if (lstConcepts.Count == 1)
			{
				if (currConcept.Count == 1)
				{
					fpAdvanced_Sheet1.ClearSelection();
					fpAdvanced_Sheet1.AddSelection(lRow, 0, 1, AdvancedGridLastDataCol(lRow) + 1);
					fpAdvanced_Sheet1.SetActiveCell(lRow, 0);
					fpAdvanced.Focus();
					if (!bSilent)
					{
						_dialogService.Present("A prohibition must include at least two attribute / level pairs.", "Lighthouse Studio", 
                            UserInteractionOption.OK, UserInteractionIcon.Warning);
					}
					return false;
				}
			}

			// Every concept must list the same attributes in the same order as the first.
			// Attributes 3,1 give [2],[0], which differ and fail.
			if (lstConcepts.Count > 0)
			{
				bOutOfOrder = false;
				var prevConcept = lstConcepts[0];
				for (int i = 1; i < lstConcepts.Count && !bOutOfOrder; i++)
				{
					var currConceptStuff = lstConcepts[i];
					if (currConceptStuff.Count != prevConcept.Count)
					{
						bOutOfOrder = true;
						break;
					}
					for (int j = 0; j < currConceptStuff.Count; j++)
					{
						if (currConceptStuff[j] != prevConcept[j])
						{
							bOutOfOrder = true;
							break;
						}
					}
				}

				if (bOutOfOrder)
				{
					fpAdvanced_Sheet1.ClearSelection();
					fpAdvanced_Sheet1.AddSelection(lRow, 0, 1, AdvancedGridLastDataCol(lRow) + 1);
					fpAdvanced_Sheet1.SetActiveCell(lRow, 0);
					fpAdvanced.Focus();
					if (!bSilent)
					{
						_dialogService.Present("There is an error in the prohibition.\n\nIf this is a within-concept prohibition, attributes must be in ascending order.\n\nIf this is a between-concept prohibition, attributes for each concept must be in ascending order and each concept must involve the same attributes.", "Lighthouse Studio", 
                            UserInteractionOption.OK, UserInteractionIcon.Warning);
					}
					return false;
				}

				// With the limit at 3, attributes 1,2,1,2,1,2,1,2 form 4 concepts and fail.
				if (lstConcepts.Count > m_lMaxConcepts)
				{
					fpAdvanced_Sheet1.ClearSelection();
					fpAdvanced_Sheet1.AddSelection(lRow, 0, 1, AdvancedGridLastDataCol(lRow) + 1);
					fpAdvanced_Sheet1.SetActiveCell(lRow, 0);
					fpAdvanced.Focus();
					if (!bSilent)
					{
						_dialogService.Present("The same attribute cannot be referenced more than the maximum number of concepts in a prohibition.", "Lighthouse Studio", 
                            UserInteractionOption.OK, UserInteractionIcon.Warning);
					}
					return false;
				}
			}

			AdvancedGridRestoreRowCol();
			return true;
		}

		/// <summary>
		/// First looks for blank rows between data rows, then for gaps inside rows. In silent mode
		/// either case fails. Otherwise OK accepts the gaps and Cancel fails.
		/// </summary>
		private bool VerifyAdvancedGridShiftEmptyCells(bool bSilent = false)
		{
			BRASATEC.ZaldeVia.Classes.Prohibition oPrhb = null;
			int lLastRow = AdvancedGridLastDataRow();
			// A blank row at index 2 with data at row 4 means there is an interior gap.
			int lBlankRow = AdvancedGridFirstBlankRow();

			if (lBlankRow != -1 && lLastRow > lBlankRow)
			{
				if (!bSilent)
				{
					if (_dialogService.Present("Empty rows exist between rows with data.  The empty rows will be ignored.", "Lighthouse Studio", 
                        UserInteractionOption.OKCancel, UserInteractionIcon.Question) == UserInteractionResult.Cancel)
					{
						fpAdvanced.Focus();
						return false;
					}
				}
				else
				{
					return false;
				}
			}

			for (int lRow = 0; lRow <= lLastRow; lRow++)
			{
				// Verify has already passed every row, so the parsing here sees valid integers.
				oPrhb = GetAdvancedGridProhibition(lRow);
				// Pairs in columns 0–1 and 4–5 give a last column of 5, so 6 columns, but only 2
				// pairs (4 columns), which reveals a gap.
				if (AdvancedGridLastDataCol(lRow) + 1 != oPrhb.Count * 2)
				{
					if (!bSilent)
					{
						if (_dialogService.Present("Empty cells exist between cells with data.  The empty cells will be ignored.", "Lighthouse Studio",
                            UserInteractionOption.OKCancel, UserInteractionIcon.Question) != UserInteractionResult.Cancel)
						{
							// OK stops checking the remaining rows, and the method returns true.
							break;
						}
						fpAdvanced_Sheet1.ClearSelection();
						fpAdvanced_Sheet1.AddSelection(lRow, 0, 1, fpAdvanced_Sheet1.ColumnCount - 1);
						fpAdvanced_Sheet1.SetActiveCell(lRow, 0);
						fpAdvanced.Focus();
						return false;
					}

					return false;
				}
			}

			return true;
		}

		#endregion Grid

		#region Private Helpers

		/// <summary>
		/// Even columns are labeled Attribute on a cornsilk background, and odd columns are labeled
		/// Level on white; column 5, for example, is Level.
		/// </summary>
		private void ColorColumns()
		{
			for (int i = 0; i < fpAdvanced_Sheet1.ColumnCount; i++)
			{
				fpAdvanced_Sheet1.Columns[i].Label = (i & 1) == 0 ? "Attribute" : "Level";
                fpAdvanced_Sheet1.Columns[i].BackColor = (i & 1) == 0 ? Color.Cornsilk : Color.White;
			}
		}

		#endregion Private Helpers

		#region Component Designer generated code

		/// <summary>
		/// Holds the tooltip component and is disposed together with the control.
		/// </summary>
		private System.ComponentModel.IContainer components;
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
		private FpSpread fpAdvanced;
		private SheetView fpAdvanced_Sheet1;

		/// <summary>
		/// Only builds the controls; Initialize and AttributeManager must still be set before the
		/// grid is used.
		/// </summary>
		public AdvancedProhibitions()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool Disposing)
		{
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

		/// <summary>
		/// Lays out the grid and buttons, wires their events, and sets as the sheet's default a
		/// number cell type with zero decimal places.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			FarPoint.Win.Spread.CellType.NumberCellType numberCellType1 = new FarPoint.Win.Spread.CellType.NumberCellType();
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
			((System.ComponentModel.ISupportInitialize)(this.fpAdvanced)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fpAdvanced_Sheet1)).BeginInit();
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
			numberCellType1.LeadingZero = FarPoint.Win.Spread.CellType.LeadingZero.Yes;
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
			((System.ComponentModel.ISupportInitialize)(this.fpAdvanced)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fpAdvanced_Sheet1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion Component Designer generated code
	}
}
