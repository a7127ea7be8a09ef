/*
 * Lets the user edit a study's password table in a grid and writes it back to "<study path>\<study
 * name>_pwds.csv". ShowForm builds the columns in a fixed order: password fields, then merged
 * fields, then a max-responses column last. It loads the file, registers a Ctrl+V/X/C message
 * filter and shows the dialog modally. Buttons insert, delete, verify, import, export and
 * auto-generate rows. Most row loops skip the grid's final entry row. Closing checks every data
 * row and rewrites the file; any failed check cancels the close.
 */
using LighthouseStudio.Core.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BRASATEC.Forms.Controls;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using DataGridView = BRASATEC.Forms.Controls.DataGridView;
using Path = Alphaleonis.Win32.Filesystem.Path;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class dlgPasswordData : Form, IMessageFilter, IJintControlProviderForm
    {
        /// <summary>
        /// Keeps the dialog service, which is used for the custom-button prompts during import and
        /// close. InitializeComponent creates the grid and buttons and wires their events.
        /// </summary>
        public dlgPasswordData(WPF.Core.IDialogService dialogService)
        {
            _dialogService = dialogService;
            InitializeComponent();
        }
        #region "Member Variables"

        /// <summary>
        /// Key under which the window position and size are read at load and written on close.
        /// </summary>
        private const string m_strSection = "Password_Data_Dialog";
        /// <summary>
        /// Win32 key-down message number; PreFilterMessage looks at no other message.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;
        /// <summary>
        /// Set when ShowForm fails to read the file; the closing handler then returns at once, so a
        /// failed load never leads to a save.
        /// </summary>
        private bool m_bLoadErrors;

        //Used to prevent form change events from firing while loading the form.
        private bool m_bIgnoreEvents;

        /// <summary>
        /// Supplies the password field definitions; their count is how many leading grid columns
        /// are password columns.
        /// </summary>
        private PasswordManager m_oPwdMgr;
        /// <summary>
        /// Supplies the merged field definitions, whose columns follow the password columns.
        /// </summary>
        private MergedFieldManager m_oMergedFieldMgr;

        /// <summary>
        /// When true, closing warns about the characters in ContainsInvalidChars found in password
        /// cells. Choosing to continue sets it to false, so the warning does not come back for this
        /// dialog.
        /// </summary>
        public bool CheckForIllegalChars { get; set; }
        private readonly WPF.Core.IDialogService _dialogService;

        #endregion

        #region "IMessageFilter"

        /// <summary>
        /// Sees application messages before any control does while the filter is registered. The
        /// equality test means only Ctrl held alone counts; Ctrl+Shift does not match.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_KEYDOWN && ModifierKeys == Keys.Control)
            {
                // Only a message whose target handle resolves to a grid is handled; any other
                // control, or no control, lets the key pass.
                var oControl = Control.FromHandle(m.HWnd);
                if (oControl is System.Windows.Forms.DataGridView oGrid)
                {
                    // WParam holds the virtual key code; only exact matches for V, X and C are
                    // acted on.
                    var keys = (Keys)(int)m.WParam;
                    // Paste goes through PasswordsPaste, which checks the target area and grows
                    // the grid; cut and copy use the grid's own clipboard methods.
                    if (oGrid.Name == "fpPasswords")
                    {
                        if (keys == Keys.V)
                        {
                            PasswordsPaste();
                        }
                        else if (keys == Keys.X)
                        {
                            oGrid.ClipboardCut();
                        }
                        else if (keys == Keys.C)
                        {
                            oGrid.ClipboardCopy();
                        }
                        // True is returned for every Ctrl key aimed at this grid, not only V, X
                        // and C, so none of these messages reaches the grid itself.
                        return true;
                    }
                }
            }
            // Every other message passes on unchanged.
            return false;
        }

        #endregion

        #region "Public Functions"

        /// <summary>
        /// Fills the grid from the password file and shows the dialog modally, so the call returns
        /// only after the dialog closes. The parent's cursor shows wait while the file is read. If
        /// column setup or reading throws, the load is marked failed, the filter is removed and the
        /// form is closed, so the closing handler skips saving.
        /// </summary>
        public void ShowForm(PasswordManager oPwdMgr, MergedFieldManager oMergedMgr, dlgQuestionnaireAccessSettings parent)
        {
            m_bLoadErrors = false;
            m_oPwdMgr = oPwdMgr;
            m_oMergedFieldMgr = oMergedMgr;
            // Silences fpPasswords_RowsAdded during loading, so rows keep exactly the file's
            // values. A record with no max-responses value leaves that cell empty instead of 1.
            m_bIgnoreEvents = true;

            try
            {
                // Grid column i takes the name oFields[i]. Import, save, export and verify all
                // depend on this order: password fields first, then merged fields, with max
                // responses last.
                var oFields = GetFieldNames();

                for (int i = 0; i < oFields.Count; i++)
                {
                    fpPasswords.Columns.Add(oFields[i], oFields[i]);
                    fpPasswords.Columns[i].Width = 100;
                    // Sorting is turned off, so row order changes only through the dialog's own
                    // actions.
                    fpPasswords.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                }

                parent.Cursor = Cursors.WaitCursor;

                var oPwdFile = new PasswordFile();
                // The close handler writes to the same path, built from the study folder and study
                // name.
                oPwdFile.OpenFile(GlobalVariablesSingleton.Study.Path + @"\" + GlobalVariablesSingleton.Study.Name + @"_pwds.csv");
                oPwdFile.BeginRead();

                var recValues = new Dictionary<string, string>();
                // GetNextRecord fills recValues with one record per call, keyed by field name, and
                // returns false at the end. A grid column whose name is not a key in recValues is
                // left unset for that row.
                while (oPwdFile.GetNextRecord(recValues))
                {
                    int lRow = fpPasswords.Rows.Add();
                    for (int i = 0; i < oFields.Count; i++)
                    {
                        if (recValues.ContainsKey(oFields[i]))
                        {
                            fpPasswords[i, lRow].Value = recValues[oFields[i]];
                        }
                    }
                }

                oPwdFile.EndRead();
                oPwdFile.CloseFile();

                // The final row is the entry row that the data loops skip. Its max-responses cell
                // is set to 1 here because RowsAdded is still silenced at this point.
                fpPasswords[fpPasswords.ColumnCount - 1, fpPasswords.RowCount - 1].Value = "1";

                parent.Cursor = Cursors.Default;
                m_bIgnoreEvents = false;

                // The filter is added only after a successful load. It is removed by the close
                // handler after a save, or in the catch below.
                Application.AddMessageFilter(this);
                JintMethods.ShowDialog(this, null);
            }
            catch (Exception ex)
            {
                parent.Cursor = Cursors.Default;
                MessageBox.Show("The following error occurred while reading the password file:\n\n" + ex.Message, @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                m_bLoadErrors = true;
                Application.RemoveMessageFilter(this);
                Close();
            }
        }

        #endregion

        #region "Form Event Handlers"

        /// <summary>
        /// Closing runs dlgPasswordData_FormClosing, which can cancel the close if a row fails its
        /// checks.
        /// </summary>
        private void cmdClose_Click(Object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Deletes the selected rows after a confirmation. The trailing entry row is never deleted.
        /// If it was the only row selected, the user is told so; if nothing was selected, a beep is
        /// played.
        /// </summary>
        private void cmdDeleteRow_Click(Object sender, EventArgs e)
        {
            var hasLastRowSelected = false;

            var rowIndices = fpPasswords.GetSelectedRowIndices();

            if (rowIndices.Contains(fpPasswords.RowCount - 1))
            {
                // The entry row has the highest index in the grid, so when it is in the set it is
                // the set's Max.
                rowIndices.Remove(rowIndices.Max);
                hasLastRowSelected = true;
            }

            var message = "Are you sure that you want to delete ";
            int count = rowIndices.Count;

            if (count > 1) 
            { 
                message += $"{count} selected rows?  WARNING:  All the data in the selected rows will be lost forever!";
            }
            else if (count == 1)
            {
                // Row numbers shown to the user are one-based: index 4 is shown as row 5.
                var indexStr = (rowIndices.ElementAt(0) + 1).ToString();
                message += $"row {indexStr}?   WARNING:  All the data in row {indexStr} will be lost forever!";
            }
            else
            {
                if (hasLastRowSelected)
                {
                    JintMethods.ShowMessageBox(this, "Cannot delete last row!", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }

                SystemSounds.Beep.Play();
                return;
            }

            if (JintMethods.ShowMessageBox(this, message, @"Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.No)
            {
                return;
            }

            Cursor = Cursors.WaitCursor;

            // When every data row is selected, the grid is emptied in one call instead of row by
            // row.
            if (fpPasswords.RowCount - 1 == rowIndices.Count)
            {
                fpPasswords.Rows.Clear();
                Cursor = Cursors.Default;
                return;
            }

            // Small deletions go through the set in reverse, so higher rows are removed before
            // lower ones and no pending index shifts. For {2, 5}, row 5 goes first; removing 2
            // first would move the old row 5 to index 4.
            if (rowIndices.Count < 20)
            {
                foreach (var index in rowIndices.Reverse())
                {
                    fpPasswords.Rows.RemoveAt(index);
                }
                Cursor = Cursors.Default;
                return;
            }

            // Large deletions rebuild the grid instead of calling RemoveAt once per row. Every
            // row, the entry row included, is snapshotted; the grid is cleared and resized to the
            // survivor count; then the surviving values are copied back in order. Example: 30 rows
            // with 22 selected gives RowCount 8.
            var rows = new DataGridViewRow[fpPasswords.RowCount];
            fpPasswords.Rows.CopyTo(rows, 0);
            fpPasswords.Rows.Clear();

            fpPasswords.RowCount = rows.Length - rowIndices.Count;
            var lNewRowCount = 0;
            var linqRowVals = new object[fpPasswords.ColumnCount];

            // lNewRowCount is the next target row and advances only for rows that are kept, so the
            // survivors stay in their original relative order.
            for (var iIndex = 0; iIndex < rows.Length; iIndex++)
            {
                if (rowIndices.Contains(iIndex)) 
                    continue;
                
                for (var lColumn = 0; lColumn < fpPasswords.ColumnCount; lColumn++) 
                    linqRowVals[lColumn] = rows[iIndex].Cells[lColumn].Value;

                fpPasswords.Rows[lNewRowCount].SetValues(linqRowVals);
                lNewRowCount++;
            }

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Exports the grid as CSV: a header of every column name, then one line per row, up to the
        /// last row with data outside the max-responses column. Any error, including a read-only
        /// target, ends in the catch with a message.
        /// </summary>
        private void cmdExportPwds_Click(object sender, EventArgs e)
        {
            try
            {
                using var objSaveFileDialog = new System.Windows.Forms.SaveFileDialog
                {
                    FileName = @"Passwords",
                    InitialDirectory = GlobalVariablesSingleton.CurrentDirectory,
                    OverwritePrompt = true,
                    Title = @"Export Passwords",
                    Filter = FileFilters.BuildFilter("CSV (Comma Delimited) (*.csv)|*.csv")
                };

                if (JintMethods.ShowDialog(objSaveFileDialog, this) == DialogResult.Cancel)
                {
                    return;
                }

                CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(objSaveFileDialog.FileName));

                // A read-only target stops the export; a writable one is deleted before the new
                // file is created.
                if (File.Exists(objSaveFileDialog.FileName))
                {
                    var file = new FileInfo(objSaveFileDialog.FileName);
                    if (file.IsReadOnly)
                    {
                        throw new Exception("The following file is currently a read-only file:\n\n" + objSaveFileDialog.FileName + "\n\nPlease make the file writable, or choose another file.");
                    }

                    file.Delete();
                }

                // FilterIndex is one-based, and only index 1 goes on to write the file.
                if (objSaveFileDialog.FilterIndex != 1)
                    return;

                var objExportFile = new Utf8File();

                objExportFile.Create(objSaveFileDialog.FileName, true);

                // Header cells are wrapped in double quotes with inner quotes doubled and
                // separated by commas, with no comma after the last one. A column named My "key"
                // is written as "My ""key""".
                for (var lColumn = 0; lColumn < fpPasswords.ColumnCount - 1; lColumn++)
                {
                    objExportFile.Write("\"" + fpPasswords.Columns[lColumn].Name.Replace("\"", "\"\"") + "\"");
                    objExportFile.Write(",");
                }

                objExportFile.Write("\"" + fpPasswords.Columns[fpPasswords.ColumnCount - 1].Name.Replace("\"", "\"\"") + "\"");

                objExportFile.WriteBlankLines(1);

                Cursor = Cursors.WaitCursor;

                // Rows after this index are not exported, for example trailing rows whose only
                // content is a max-responses value.
                var lLastRow = GetLastSignificantRow();
                var lLastColumn = fpPasswords.ColumnCount - 1;

                for (var lRow = 0; lRow <= lLastRow; lRow++)
                {
                    for (var lColumn = 0; lColumn < fpPasswords.ColumnCount; lColumn++)
                    {
                        var strCellValue = fpPasswords.GetCellValue(lRow, lColumn);
                        // Values that parse as numbers are written bare; all other values are
                        // quoted with inner quotes doubled. So 12 stays 12, and ab"c becomes
                        // "ab""c".
                        if (NumericHelpers.IsDouble(strCellValue, false))
                        {
                            objExportFile.Write(strCellValue);
                        }
                        else
                        {
                            objExportFile.Write("\"" + strCellValue.Replace("\"", "\"\"") + "\"");
                        }

                        // Cells are separated by commas; after the last column, WriteBlankLines(1)
                        // ends the record.
                        if (lColumn == lLastColumn)
                        {
                            objExportFile.WriteBlankLines(1);
                        }
                        else
                        {
                            objExportFile.Write(",");
                        }
                    }
                }

                Cursor = Cursors.Default;
                objExportFile.Close();
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                JintMethods.ShowMessageBox(this, "The following error occurred while exporting Passwords:\n\n" + ex.Message, @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Asks for generation settings, then fills new rows below the existing data with random
        /// passwords inside a progress form. A success message appears only when that form returns
        /// OK.
        /// </summary>
        private void cmdGeneratePwds_Click(Object sender, EventArgs e)
        {
            using (dlgPasswordAutoGenerate oAutoGenDlg = new dlgPasswordAutoGenerate())
            {
                if (JintMethods.ShowDialog(oAutoGenDlg, this) == DialogResult.OK)
                {
                    var oProgressForm = new TextProgressForm {RunMode = ApartmentState.STA, ProgressBarStyle = ProgressBarStyle.Blocks};

                    oProgressForm.Action = delegate
                    {
                        oProgressForm.SendMessage("Verifying usable character set");

                        string strTotalCharSet = "";

                        // The allowed set is upper-case A to Z and/or the ten digits, minus the
                        // excluded characters. The exclusion test ignores case, so excluding 'o'
                        // also removes 'O'. Example: letters and digits with the exclusion O0I1
                        // leave 32 of the 36 characters.
                        if (oAutoGenDlg.UseLetters)
                        {
                            strTotalCharSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        }

                        if (oAutoGenDlg.UseNumbers)
                        {
                            strTotalCharSet += "0123456789";
                        }

                        var strExclude = oAutoGenDlg.Exclude;
                        var strCharSet = "";

                        for (int i = 0; i < strTotalCharSet.Length; i++)
                        {
                            string strChar = strTotalCharSet[i].ToString();
                            if (strExclude.IndexOf(strChar, StringComparison.OrdinalIgnoreCase) == -1)
                            {
                                strCharSet += strChar;
                            }
                        }

                        int lNumChars = oAutoGenDlg.NumChars;
                        int lNumPwds = m_oPwdMgr.DataDefinitions.Count;

                        // An empty set, or a set holding only the digit 0, is refused by throwing
                        // before any row is changed.
                        if (strCharSet == "" || strCharSet == "0")
                        {
                            throw new Exception("Unable to generate passwords.  Please review the password generation settings.");
                        }

                        // New rows start just after the last row with data, so trailing blank rows
                        // are reused. Example: last data row 4 with 10 rows requested fills rows 5
                        // to 14.
                        int lStartRow = GetLastSignificantRow() + 1;
                        int lEndRow = (lStartRow + oAutoGenDlg.NumRows) - 1;

                        Cursor = Cursors.WaitCursor;

                        // One row past lEndRow is kept as the entry row, so the example gives
                        // RowCount 16. Added rows get 1 in the max-responses column from
                        // fpPasswords_RowsAdded. Setting RowCount can also shrink the grid,
                        // dropping rows that lie past the last data row.
                        fpPasswords.RowCount = lEndRow + 2;

                        // CryptoRandom takes its values from cryptographic random bytes, not from
                        // System.Random's own sequence.
                        var objRandom = new CryptoRandom();
                        for (int i = lStartRow; i <= lEndRow; i++)
                        {
                            // percentComplete is the one-based count of rows done so far; the bar
                            // shows it as a percentage of NumRows.
                            var percentComplete = (i - lStartRow) + 1;
                            oProgressForm.SendMessage("Auto generating password for new row " + percentComplete);
                            oProgressForm.SendProgress(NumericHelpers.ToPercentage(percentComplete, oAutoGenDlg.NumRows, 100));

                            // Only the password columns, the first DataDefinitions.Count columns,
                            // are filled; merged-field cells keep their empty values.
                            for (int j = 0; j < lNumPwds; j++)
                            {
                                fpPasswords[j, i].Value = StringHelpers.GetRandomString(lNumChars, strCharSet, objRandom);
                            }
                        }

                        Cursor = Cursors.Default;
                    };

                    if (JintMethods.ShowDialog(oProgressForm, this) == DialogResult.OK)
                    {
                        JintMethods.ShowMessageBox(this, $"Auto generation of {oAutoGenDlg.NumRows} new rows successful.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                }
            }
        }

        /// <summary>
        /// Help topic opened by the Help button and by F1; a caller may replace the default.
        /// </summary>
        public string HelpContextId { get; set; } = "HID_WEB_PASSWORDSADD";

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
        }

        /// <summary>
        /// Imports a CSV file that has a header row. File columns are matched to grid columns by
        /// name, ignoring case; unmatched columns are listed and skipped if the user goes on. The
        /// file is opened twice: once to count records for the progress bar, once to load them.
        /// </summary>
        private void cmdImportPwds_Click(object Sender, EventArgs e)
        {
            string strError = "";
            string strFilename;
            List<string> oFields;
            string[] oRecord;
            bool bFound;

            //Open file dialog
            StringBuilder strNotFound = new StringBuilder();
            using (OpenFileDialog objOpenFileDialog = new OpenFileDialog
            {
                InitialDirectory = GlobalVariablesSingleton.CurrentDirectory,
                Title = @"Import Password Data",
                Filter = FileFilters.BuildFilter("CSV (Comma Delimited) (*.csv)|*.csv", "All Files (*.*)|*.*")
            })
            {
                if (JintMethods.ShowDialog(objOpenFileDialog, this) == DialogResult.Cancel)
                {
                    return;
                }

                CurDirHelpersRemoveMe.SaveCurDirFromPath(Path.GetDirectoryName(objOpenFileDialog.FileName));
                strFilename = objOpenFileDialog.FileName;
            }

            var iTotalCnt = 0;
            var oProgressBar = new TextProgressForm
            {
                ProgressBarStyle = ProgressBarStyle.Blocks,
                RunMode = ApartmentState.STA
            };
                        
            oProgressBar.Action = delegate
            {
                int lLastRow = GetLastSignificantRow();

                // The entry row is turned off while importing, so RowCount equals the number of
                // data rows. The cancel return, the catch and the normal end all turn it back on.
                fpPasswords.AllowUserToAddRows = false;
                try
                {
                    int[] arrMap = null;
                    //Scope to make sure that the file handle is released.
                    using (var objReader = new LumenWorks.Framework.IO.Csv.CsvReader(
                                               new StreamReader(File.Open(strFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)),
                                               true))
                    {
                        oProgressBar.SendProgress(0);
                        oProgressBar.SendMessage("Verifing the header row");
                        oFields = GetFieldNames();
                        oRecord = objReader.GetFieldHeaders();

                        // arrMap[i] is the grid column for file column i, or -1 when no field has
                        // that name. Example: headers Password,Region against fields
                        // Password,MaxResps give [0, -1], and Region is listed as not imported.
                        arrMap = new int[oRecord.Length];
                        for (int i = 0; i < arrMap.Length; i++)
                        {
                            arrMap[i] = -1;
                        }

                        //Build the Mapping Array, used in faster import
                        strNotFound = new StringBuilder();

                        for (int i = 0; i < oRecord.Length; i++)
                        {
                            oProgressBar.SendProgress(NumericHelpers.ToPercentage(i, oRecord.Length, 100));
                            bFound = false;

                            for (int j = 0; j < oFields.Count; j++)
                            {
                                if (String.Compare(oRecord[i], oFields[j], StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    arrMap[i] = j;
                                    bFound = true;
                                    break;
                                }
                            }

                            if (!bFound)
                            {
                                if (strNotFound.ToString().Length > 0)
                                {
                                    strNotFound.Append(", ");
                                }

                                strNotFound.Append(oRecord[i]);
                            }
                        }

                        if (strNotFound.ToString().Length > 0)
                        {
                            // Choosing Cancel here returns before any row is touched; the grid
                            // only gets its entry row back.
                            int lResult = _dialogService.MsgBoxCustom(
                                "The following fields are in the file but are not defined in Lighthouse Studio:\n\n" + strNotFound.ToString() +
                                "\n\nThese fields will not be imported.",
                                MessageBoxIcon.Exclamation,
                                "Continue Import",
                                "Cancel",
                                "",
                                1);

                            if (lResult == 2) //Cancel
                            {
                                fpPasswords.AllowUserToAddRows = true;
                                return;
                            }
                        }

                        // If the grid already has data, the user chooses between appending after
                        // it and clearing the grid first.
                        if (lLastRow >= 0)
                        {
                            int lResult = _dialogService.MsgBoxCustom(
                                "Password data already exists!\n\nWould you like to append the imported data to the existing password data or would you like to delete the existing password data before importing?",
                                MessageBoxIcon.Exclamation,
                                @"Append",
                                @"Delete",
                                "",
                                1);

                            if (lResult == 2) //Delete
                            {
                                fpPasswords.Rows.Clear();
                                lLastRow = -1;
                            }
                            else //Append
                            {
                                // Append cuts trailing blank rows, so records start right after
                                // the last data row. Example: last data row 7 gives RowCount 8,
                                // and the first record goes to row 8.
                                fpPasswords.RowCount = lLastRow + 1;
                            }
                        }

                        oProgressBar.SendProgress(0);
                        oProgressBar.SendMessage("Reading passwords");
                        // Count() reads through the whole file only to size the progress bar and
                        // the success message. The reader is then disposed, and the file is
                        // reopened from the start.
                        iTotalCnt = objReader.Count();
                    }

                    //Scope to make sure that the file handle is released.
                    using (var objReader = new LumenWorks.Framework.IO.Csv.CsvReader(
                                               new StreamReader(File.Open(strFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)),
                                               true))
                    {
                        Cursor = Cursors.WaitCursor;

                        var lRow = lLastRow + 1;
                        var k = 0;
                        foreach (var record in objReader)
                        {
                            oProgressBar.SendMessage("Reading line " + k);
                            oProgressBar.SendProgress(NumericHelpers.ToPercentage(k, iTotalCnt, 100));

                            // Each record must have as many fields as the header. The line number
                            // in the message is one-based over data lines and does not count the
                            // header.
                            if (record.Length != arrMap.Length)
                            {
                                throw new Exception(
                                    "Line " + (k + 1) + " does not have the correct number of columns (" + arrMap.Length + ").  The import has been canceled.");
                            }

                            // When the grid had no data, its existing blank rows are reused first;
                            // after append or delete, each record adds a row.
                            if (lRow >= fpPasswords.RowCount)
                            {
                                fpPasswords.Rows.Add();
                            }

                            for (int i = 0; i < record.Length; i++)
                            {
                                if (arrMap[i] != -1)
                                {
                                    // Each \n inside a value becomes a space, so a value stays on
                                    // one grid line.
                                    fpPasswords[arrMap[i], lRow].Value = record[i].Replace('\n', ' ');
                                }
                            }

                            lRow++;
                            k++;
                        }

                        Cursor = Cursors.Default;
                    }
                }
                catch (Exception ex)
                {
                    strError = ex.Message;
                    // On failure the grid is cut back to its size before the import, keeping
                    // every existing data row. The exception is then rethrown to the progress form.
                    fpPasswords.RowCount = lLastRow >= 0 ? lLastRow + 1 : 0;
                    fpPasswords.AllowUserToAddRows = true;
                    Cursor = Cursors.Default;
                    throw ;
                }

                fpPasswords.AllowUserToAddRows = true;
            };
            
            if (JintMethods.ShowDialog(oProgressBar, this) == DialogResult.OK)
            {
                 JintMethods.ShowMessageBox(this,
                    "Successfully imported " + iTotalCnt + " new records.", 
                    @"Lighthouse Studio", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Asterisk, 
                    MessageBoxDefaultButton.Button1);
            }

            // The progress form is created outside a using block, so it is disposed here after its
            // result has been handled.
            oProgressBar.Dispose();
        }

        /// <summary>
        /// Inserts a blank row at the first selected row's index and moves the current cell to the
        /// same column in that new row.
        /// </summary>
        private void cmdInsertRow_Click(Object sender, EventArgs e)
        {
            var lColumn = 0;

            if (fpPasswords.CurrentCell != null)
            {
                lColumn = fpPasswords.CurrentCell.ColumnIndex;
            }

            var rowIndices = fpPasswords.GetSelectedRowIndices();

            // With no selection, the index returned by Rows.Add is used as the insert position.
            var lRow = rowIndices.Count == 0 ? fpPasswords.Rows.Add() : rowIndices.ElementAt(0);

            fpPasswords.Rows.Insert(lRow);

            // Max responses starts at 1 in the new row, matching what RowsAdded writes for rows
            // added after loading.
            fpPasswords[fpPasswords.ColumnCount - 1, lRow].Value = "1";
            fpPasswords.CurrentCell = fpPasswords[lColumn, lRow];
        }

        /// <summary>
        /// Checks each data row with VerifyRow and stops at the first failure. It then finds rows
        /// whose password fields repeat those of an earlier row and lets the user keep the first,
        /// keep the last, or keep all and highlight them.
        /// </summary>
        private void cmdVerifyPasswordData_Click(Object sender, EventArgs e)
        {
            var strKey = "";

            try
            {
                Cursor = Cursors.WaitCursor;

                // Keys compare ignoring case, so passwords that differ only in letter case count
                // as duplicates.
                var oDictionary = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                var oDuplicates = new List<int>();
                var oOriginalDup = new List<int>();

                // The loop stops before the entry row. Fully blank rows return an empty key and
                // take no part in the duplicate check.
                for (int i = 0; i < fpPasswords.RowCount - 1; i++)
                {
                    if (!VerifyRow(i, ref strKey))
                    {
                        return;
                    }

                    if (strKey != "")
                    {
                        if (oDictionary.ContainsKey(strKey))
                        {
                            // The dictionary then points at the newest row for this key. Example:
                            // keys _AB, _ab and _Ab on rows 0, 2 and 5 give duplicates [2, 5] and
                            // originals [0, 2].
                            oDuplicates.Add(i);
                            oOriginalDup.Add(oDictionary[strKey]);
                            oDictionary[strKey] = i;
                        }
                        else
                        {
                            oDictionary.Add(strKey, i);
                        }
                    }
                }

                Cursor = Cursors.Default;

                if (oDuplicates.Count > 0)
                {
                    using (dlgPasswordDuplicates oDlg = new dlgPasswordDuplicates())
                    {
                        JintMethods.ShowDialog(oDlg, this);

                        Cursor = Cursors.WaitCursor;
                        // Keep first removes the duplicates from the highest index down; in the
                        // example, rows 5 and 2 go and row 0 stays. All colours are then reset.
                        if (oDlg.KeepFirst)
                        {
                            //Most to least so as to not mess up other rows
                            for (int i = oDuplicates.Count - 1; i >= 0; i--)
                            {
                                fpPasswords.Rows.RemoveAt(oDuplicates[i]);
                            }
                            foreach (DataGridViewRow row in fpPasswords.Rows)
                            {
                                SetRowColor(row.Index, Color.White, Color.Black);
                            }
                        }
                        else if (oDlg.KeepLast)
                        {
                            // Keep last removes the originals, highest first after sorting; in the
                            // example, rows 2 and 0 go and row 5 stays.
                            oOriginalDup.Sort(ESortOrder.Enum.ASCENDING);
                            //Most to least so as to not mess up other rows
                            for (int i = oOriginalDup.Count - 1; i >= 0; i--)
                            {
                                fpPasswords.Rows.RemoveAt(oOriginalDup[i]);
                            }
                            foreach (DataGridViewRow row in fpPasswords.Rows)
                            {
                                SetRowColor(row.Index, Color.White, Color.Black);
                            }
                        }
                        else if (oDlg.KeepAll)
                        {
                            // Keep all colours every duplicate and every original red with white
                            // text, so each member of every group is marked.
                            for (int i = 0; i < oDuplicates.Count; i++)
                            {
                                SetRowColor(oDuplicates[i], Color.Red, Color.White);
                            }
                            for (int i = 0; i < oOriginalDup.Count; i++)
                            {
                                SetRowColor(oOriginalDup[i], Color.Red, Color.White);
                            }
                        }
                    }
                    Cursor = Cursors.Default;
                }
                else
                {

                    // A clean check resets every row to black on white, clearing marks from
                    // earlier checks.
                    foreach (DataGridViewRow row in fpPasswords.Rows)
                    {
                        SetRowColor(row.Index, Color.White, Color.Black);
                    }
                    JintMethods.ShowMessageBox(this, "Success!", "Verify Password Data", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                JintMethods.ShowMessageBox(this, "The following error occurred while verifying password data:\n\n" + ex.Message, @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Applies the saved position and size; a value of int.MinValue means nothing was stored
        /// for that setting.
        /// </summary>
        private void dlgPasswordData_Load(Object eventSender, EventArgs eventArgs)
        {
            int lTop;
            int lLeft;
            int lWidth;
            int lHeight;

            GlobalVariablesSingleton.FormSettingsHelper.GetWindowSettings(m_strSection, out lTop, out lLeft, out lHeight, out lWidth);

            if (lTop != int.MinValue)
            {
                Top = lTop;
            }
            if (lLeft != int.MinValue)
            {
                Left = lLeft;
            }
            if (lWidth != int.MinValue)
            {
                Width = lWidth;
            }
            if (lHeight != int.MinValue)
            {
                Height = lHeight;
            }

            //Centering on Parent
            CenterToParent();
        }

        private void dlgPasswordData_FormClosed(object Sender, FormClosedEventArgs eventArgs)
        {
            // Runs only when the close went ahead, so the size and position of a cancelled close
            // are not saved.
            GlobalVariablesSingleton.FormSettingsHelper.SaveWindowSettings(m_strSection, Top, Left, Height, Width);
        }

        /// <summary>
        /// Closing writes the grid back to the study's credential file. Any validation failure
        /// cancels the close and selects the offending cell. The file is written only after every
        /// row has passed validation.
        /// </summary>
        private void dlgPasswordData_FormClosing(object sender, FormClosingEventArgs e)
        {
            PasswordFile oPwdFile = null;
            // After a failed load nothing is checked or written, and the close goes ahead.
            if (m_bLoadErrors)
            {
                return;
            }
            try
            {
                //Save from grid to object
                int lNumPwdFields = m_oPwdMgr.DataDefinitions.Count;
                Cursor = Cursors.WaitCursor;

                var linqFields = GetFieldNames();

                // Name of the max-responses field; it is used as that value's key in each saved
                // record.
                var strMaxRespField = new PasswordFile().MaxRespsName;

                var recValues = new Dictionary<string, string>();
                var oRecords = new List<Dictionary<string, string>>();
                // Goes through the data rows only, skipping the entry row. recValues is cleared
                // and reused for each row.
                for (int lRow = 0; lRow < fpPasswords.RowCount - 1; lRow++)
                {
                    recValues.Clear();
                    string strCellValue = "";
                    // Every column except the last, max responses, which is checked below once the
                    // row is known to hold data.
                    for (int u = 0; u < linqFields.Count - 1; u++)
                    {
                        strCellValue = fpPasswords.GetCellValue(lRow, u);

                        if (strCellValue.Length > 255)
                        {
                            Cursor = Cursors.Default;
                            JintMethods.ShowMessageBox(this, $"Fields may not be longer than {255}.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            fpPasswords[u, lRow].Selected = true;
                            fpPasswords.Focus();
                            e.Cancel = true;
                            return;
                        }

                        // The character warning covers only password columns, the first
                        // lNumPwdFields. Continuing turns the check off, so later cells are not
                        // asked about again.
                        if (u < lNumPwdFields && CheckForIllegalChars && ContainsInvalidChars(strCellValue))
                        {
                            Cursor = Cursors.Default;
                            if (_dialogService.MsgBoxCustom(
                                "WARNING: Some text characters require special treatment when included as part of an HTML hyperlink or web form.  This does not impact normal operation of the software, but modification of these values may be necessary when using an HTML hyperlink or web form to pass data into or out of a Lighthouse Studio survey.  This data file contains one or more of the following nonstandard characters:\n\n& + / : ; = ? @ \" < > # % { } | \\ ^ ~ [ ] ` space\n\nWould you like to continue and save?",
                                MessageBoxIcon.Question,
                                "Continue and Save",
                                "Cancel") == 1)
                            {
                                CheckForIllegalChars = false;
                                Cursor = Cursors.WaitCursor;
                            }
                            else
                            {
                                fpPasswords[u, lRow].Selected = true;
                                fpPasswords.Focus();
                                e.Cancel = true;
                                return;
                            }
                        }

                        // Empty cells are left out of the record instead of being stored as empty
                        // strings.
                        if (strCellValue != "")
                        {
                            recValues[linqFields[u]] = strCellValue;
                        }
                    }
                    // A row with nothing outside the max-responses column is not saved, even when
                    // that column holds a value.
                    if (recValues.Count > 0)
                    {
                        strCellValue = fpPasswords.GetCellValue(lRow, fpPasswords.ColumnCount - 1);

                        // An empty cell fails TryParse, so any row with data needs a whole number
                        // from 0 to 999,999,999 in the last column.
                        if (!int.TryParse(strCellValue, out int lMR)
                            || lMR > 999999999
                            || lMR < 0)
                        {
                            Cursor = Cursors.Default;
                            JintMethods.ShowMessageBox(this, "\"" + linqFields[linqFields.Count - 1] + "\" must be a number between 0 and " + 999999999 + ".", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            fpPasswords[fpPasswords.ColumnCount - 1, lRow].Selected = true;
                            fpPasswords.Focus();
                            e.Cancel = true;
                            return;
                        }

                        if (strCellValue != "")
                        {
                            recValues[strMaxRespField] = strCellValue;
                        }

                        // A copy is stored because recValues is cleared and refilled for the next
                        // row.
                        oRecords.Add(new Dictionary<string, string>(recValues));
                    }
                }

                // oPwdFile stays null until every row has passed, so CloseDB does nothing after an
                // early return. Once it is set, the finally block ends the write and closes the
                // file, even if AddRecord throws.
                oPwdFile = new PasswordFile();
                oPwdFile.OpenFile(GlobalVariablesSingleton.Study.Path + @"\" + GlobalVariablesSingleton.Study.Name + @"_pwds.csv");
                oPwdFile.BeginWrite();
                foreach (var oRecord in oRecords)
                {
                    oPwdFile.AddRecord(oRecord);
                }

                // The message filter is removed only after a successful save; a cancelled close
                // keeps Ctrl handling active.
                Application.RemoveMessageFilter(this);

                Cursor = Cursors.Default;
                return;
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                JintMethods.ShowMessageBox(this, "The following save error occurred:\n\n" + ex.Message, @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                e.Cancel = true;
                return;
            }
            finally
            {
                CloseDB(oPwdFile);
            }
        }


        #endregion

        #region "Datagrid Event Handlers"

        /// <summary>
        /// Gives each row added after loading a max-responses value of 1. The new rows run from
        /// e.RowIndex to e.RowIndex + e.RowCount - 1; 3 rows added at index 10 set rows 10, 11 and
        /// 12.
        /// </summary>
        private void fpPasswords_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            if (m_bIgnoreEvents)
            {
                return;
            }

            for (Int32 RowIndex = e.RowIndex, RowsAddedCount = e.RowIndex + e.RowCount; RowIndex < RowsAddedCount; RowIndex++)
            {
                fpPasswords[fpPasswords.ColumnCount - 1, RowIndex].Value = "1";
            }
        }

        #endregion

        #region "Private Functions"

        private void dlgPasswordData_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the request handled stops the default help handling after the topic has been
            // shown.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Ends the write, then closes the file. An error here is shown but not rethrown, so it
        /// does not cancel the close.
        /// </summary>
        private void CloseDB(PasswordFile oPwdDb)
        {
            try
            {
                if (oPwdDb != null)
                {
                    oPwdDb.EndWrite();
                    oPwdDb.CloseFile();
                }
            }
            catch (Exception ex)
            {
                JintMethods.ShowMessageBox(this, ex.Message, @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        private static bool ContainsInvalidChars(string strValue)
        {
            // Space is in the list as well as the punctuation, so a password with a space triggers
            // the warning when closing.
            return strValue.IndexOfAny("&+/:;=?@ \"<>#%{}|\\^~[]`".ToCharArray()) >= 0;
        }

        /// <summary>
        /// Builds the column names in grid order: password definitions, then merged definitions,
        /// then the max-responses name last. A PasswordFile is created here only to read that last
        /// name.
        /// </summary>
        private List<string> GetFieldNames()
        {
            PasswordFile oPwdFile = new PasswordFile();

            //Get all field names and Max Responses, set up data grid
            var oFields = m_oPwdMgr.DataDefinitions.GetNames();
            oFields.AddRange(m_oMergedFieldMgr.DataDefinitions.GetNames());
            oFields.Add(oPwdFile.MaxRespsName);
            return oFields;
        }

        private static string GetInvalidChars(string strField)
        {
            // Returns each distinct character outside printable ASCII 32 to 126, joined by spaces.
            // For "pä" followed by a tab it yields ä and the tab character.
            var i = strField.Where(c => c < 32 || c > 126).Distinct();
            return string.Join(" ", i);
        }

        /// <summary>
        /// Scans from the bottom up and ignores the max-responses column, so rows holding only that
        /// value do not count. Example: data in row 3 and only a 1 in row 5 returns 3. Returns -1
        /// when no row has data.
        /// </summary>
        private int GetLastSignificantRow()
        {
            for (int lRow = fpPasswords.RowCount - 1; lRow >= 0; lRow--)
            {
                for (int lColumn = 0; lColumn < fpPasswords.ColumnCount - 1; lColumn++)
                {
                    if (fpPasswords.GetCellValue(lRow, lColumn) != "")
                    {
                        return lRow;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Pastes tab-separated text starting at one selected cell. It checks that the block fits
        /// the columns and adds rows when the block runs past the end. Without clipboard text, or
        /// with empty text, it beeps.
        /// </summary>
        private void PasswordsPaste()
        {
            var lRows = fpPasswords.GetSelectedRowIndices();
            var lColumns = fpPasswords.GetSelectedColumnIndices();

            if (Clipboard.ContainsText())
            {
                string clipboardText = Clipboard.GetText();

                if (!string.IsNullOrEmpty(clipboardText))
                {
                    if (fpPasswords.SelectedCells.Count == 1)
                    {
                        // Lines are split on CRLF. A trailing empty element, left by text that
                        // ends with CRLF, is dropped so it does not count as a row.
                        var lines = clipboardText.Split(new[] { "\r\n" }, StringSplitOptions.None);
                        if (lines[lines.GetUpperBound(0)] == "")
                        {
                            Array.Resize(ref lines, lines.GetUpperBound(0));
                        }
                        int lLines = lines.Length;
                        int lMaxColumns = 0;
                        for (int i = 0; i < lines.Length; i++)
                        {
                            var strColumns = lines[i].Split('\t');
                            if (strColumns.Length > lMaxColumns)
                            {
                                lMaxColumns = strColumns.Length;
                            }
                        }

                        // One past the last target row and column. Example: start at row 3, column
                        // 2, with 4 lines of up to 3 cells gives 7 and 5.
                        int lMaxRow = lRows.Min + lLines;
                        int lMaxColumn = lColumns.Min + lMaxColumns;

                        if (lMaxColumns > fpPasswords.ColumnCount)
                        {
                            JintMethods.ShowMessageBox(this, "The data to be pasted requires more columns than are allowed.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        // With 4 columns, the example's 5 is reported as 1 column too many, and
                        // the user must pick a cell further left.
                        if (lMaxColumn > fpPasswords.ColumnCount)
                        {
                            JintMethods.ShowMessageBox(this, "The data to be pasted is " + (lMaxColumn - fpPasswords.ColumnCount) + " column(s) more than allowed.  Please select another cell that will allow more space.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            return;
                        }

                        // Grows the grid so the pasted block fits with one row to spare for the
                        // entry row. In the example, a grid of 6 rows becomes 8: rows 3 to 6 take
                        // data and row 7 stays empty.
                        if (lMaxRow >= fpPasswords.RowCount)
                        {
                            lMaxRow++;
                            fpPasswords.RowCount = lMaxRow;
                        }

                        fpPasswords.ClipboardPaste(lRows.Min, lColumns.Min);
                    }
                    else
                    {
                        JintMethods.ShowMessageBox(this, "Please select a single cell where the paste should occur.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    SystemSounds.Beep.Play();
                }
            }
            else
            {
                SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// Checks one cell against its field's data type. Text may have up to 255 characters. Every
        /// other type must be at most 9 characters, parse as a number, and not start with 0 unless
        /// it is exactly "0", so "007" and "0.5" fail while "0" passes. On failure it shows the
        /// message and returns false.
        /// </summary>
        private bool VerifyField(string field, string strErrorPrefix, EDataType.Enum enumType)
        {
            const int lShortFieldMax = 255;
            const int lLongFieldMax = 9;

            if (enumType == EDataType.Enum.TEXT)
            {
                if (field.Length > lShortFieldMax)
                {
                    Cursor = Cursors.Default;
                    JintMethods.ShowMessageBox(this, $"{strErrorPrefix}Fields cannot be longer than {lShortFieldMax} characters.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            else
            {
                if (field.Length > lLongFieldMax)
                {
                    Cursor = Cursors.Default;
                    JintMethods.ShowMessageBox(this, $"{strErrorPrefix}Numeric fields cannot be longer than {lLongFieldMax} characters.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return false;
                }

                if (!NumericHelpers.IsDouble(field, false))
                {
                    Cursor = Cursors.Default;
                    JintMethods.ShowMessageBox(this, $"{strErrorPrefix}Numeric fields cannot contain non-numeric characters.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return false;
                }

                if (field[0].ToString() == "0" && field.Length > 1)
                {
                    Cursor = Cursors.Default;
                    JintMethods.ShowMessageBox(this, $"{strErrorPrefix}Numbers cannot start with 0 (zero).", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks one row and returns the password key used for duplicate detection. A fully blank
        /// row passes with an empty key. Otherwise, every password field must be filled, and the
        /// max-responses cell must hold a whole number from 0 to 999,999,999. On failure the
        /// offending cell is selected and false is returned.
        /// </summary>
        private bool VerifyRow(int lRow, ref string strKey)
        {
            strKey = "";
            int lNumPwdFields = m_oPwdMgr.DataDefinitions.Count;

            bool bNullPwd = false;
            bool bAllNull = true;

            for (int i = 0; i < lNumPwdFields; i++)
            {
                string field = fpPasswords.GetCellValue(lRow, i);

                if (field == "")
                {
                    bNullPwd = true;
                }
                else
                {
                    bAllNull = false;
                    //First verify field - checks for length, etc.
                    if (!VerifyField(field, "Error on row " + (lRow + 1) + ", password field '" + m_oPwdMgr.DataDefinitions[i].Name + @"': ", m_oPwdMgr.DataDefinitions[i].DataType))
                    {
                        fpPasswords.ClearSelection();
                        fpPasswords[i, lRow].Selected = true;
                        fpPasswords.Focus();
                        return false;
                    }

                    // Password fields also reject characters outside printable ASCII; merged
                    // fields get only the VerifyField checks.
                    string strInvalidChars = GetInvalidChars(field);

                    if (strInvalidChars.Length > 0)
                    {
                        Cursor = Cursors.Default;
                        fpPasswords.ClearSelection();
                        fpPasswords[i, lRow].Selected = true;
                        JintMethods.ShowMessageBox(this,
                            $"Error on row {lRow + 1}, password field '{m_oPwdMgr.DataDefinitions[i].Name}': Passwords may not contain the character(s)  {strInvalidChars}",
                            @"Lighthouse Studio",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button1);
                        fpPasswords.Focus();
                        return false;
                    }
                }
                // Every password column adds "_" plus its value, empty ones included, so the key
                // keeps column positions: A and B give _A_B, while AB and an empty field give
                // _AB_.
                strKey += "_" + field;
            }
            //Verify Merged Fields
            int lNumMergeFields = m_oMergedFieldMgr.DataDefinitions.Count;
            for (int i = lNumPwdFields; i < lNumPwdFields + lNumMergeFields; i++)
            {
                string field = fpPasswords.GetCellValue(lRow, i);

                if (field != "")
                {
                    bAllNull = false;
                    //First verify field - checks for length, etc.
                    if (!VerifyField(field, "Error on row " + (lRow + 1) + @", merged field '" + m_oMergedFieldMgr.DataDefinitions[i - lNumPwdFields].Name + @"': ", m_oMergedFieldMgr.DataDefinitions[i - lNumPwdFields].DataType))
                    {
                        fpPasswords.ClearSelection();
                        fpPasswords[i, lRow].Selected = true;
                        fpPasswords.Focus();
                        return false;
                    }
                }
            }
            if (bAllNull)
            {
                strKey = "";
                return true;
            }

            if (bNullPwd)
            {
                Cursor = Cursors.Default;
                JintMethods.ShowMessageBox(this, $"Error on row {lRow + 1}: Empty password field", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                fpPasswords.ClearSelection();
                // An empty password selects column 0 of the row, not the empty cell itself.
                fpPasswords[0, lRow].Selected = true;
                fpPasswords.Focus();
                return false;

            }

            var field2 = fpPasswords.GetCellValue(lRow, fpPasswords.ColumnCount - 1);

            if (!int.TryParse(field2, out int lMR) || lMR > 999999999 || lMR < 0)
            {
                Cursor = Cursors.Default;
                string strFieldName = fpPasswords.GetCellValue(0, fpPasswords.ColumnCount - 1);
                JintMethods.ShowMessageBox(this, $"Error on row {lRow + 1}: '{strFieldName}' must be a number between 0 and {999999999}.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                fpPasswords.ClearSelection();
                fpPasswords[fpPasswords.ColumnCount - 1, lRow].Selected = true;
                fpPasswords.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Colours only the password columns of a row; merged-field and max-responses cells keep
        /// their style. All of these cells share one style object.
        /// </summary>
        private void SetRowColor(int lRow, Color backColor, Color foreColor)
        {
            var Style = new DataGridViewCellStyle
            {
                BackColor = backColor,
                ForeColor = foreColor
            };

            int lMaxColumn = m_oPwdMgr.DataDefinitions.GetNames().Count;

            for (int i = 0; i < lMaxColumn; i++)
            {
                fpPasswords[i, lRow].Style = Style;
            }
        }

        /// <summary>
        /// A Random whose overridden members all draw on the system cryptographic generator, so
        /// callers that take a Random get cryptographic values.
        /// </summary>
        private sealed class CryptoRandom : Random
        {
            private readonly RandomNumberGenerator m_oRng = RandomNumberGenerator.Create();

            protected override double Sample()
            {
                var bytes = new byte[8];
                m_oRng.GetBytes(bytes);
                // Shifting the 64 random bits right by 11 keeps 53 bits, the precision of a
                // double. Dividing by 2^53 gives a value from 0 up to, but not including, 1.
                return (BitConverter.ToUInt64(bytes, 0) >> 11) / (double)(1UL << 53);
            }

            public override int Next()
            {
                // Gives 0 to int.MaxValue - 1, since Sample never reaches 1.
                return (int)(Sample() * int.MaxValue);
            }

            public override int Next(int maxValue)
            {
                return Next(0, maxValue);
            }

            public override int Next(int minValue, int maxValue)
            {
                if (minValue > maxValue)
                {
                    throw new ArgumentOutOfRangeException(nameof(minValue));
                }
                // The range is computed in long so wide ranges such as int.MinValue to
                // int.MaxValue do not overflow. The result lies from minValue up to, but not
                // including, maxValue; minValue equal to maxValue returns minValue. Example:
                // Next(-5, 5) with a sample of 0.5 returns 0.
                return minValue + (int)(Sample() * ((long)maxValue - minValue));
            }

            public override double NextDouble()
            {
                return Sample();
            }

            public override void NextBytes(byte[] buffer)
            {
                // Bytes come straight from the generator instead of from Sample.
                m_oRng.GetBytes(buffer);
            }
        }

        #endregion

        #region IJintControlProvider

        /// <summary>
        /// Yields the form, the grid and the eight buttons, each paired with a fixed name. Renaming
        /// a string changes the name under which that control is exposed through
        /// IJintControlProvider.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormPasswordData");
            yield return new JintWinFormsDataGridView(fpPasswords, "GridPasswords");
            yield return new JintWinFormsButton(cmdInsertRow, "ButtonInsertRow");
            yield return new JintWinFormsButton(cmdDeleteRow, "ButtonDeleteRow");
            yield return new JintWinFormsButton(cmdVerifyPasswordData, "ButtonVerifyPasswordData");
            yield return new JintWinFormsButton(cmdHelp, "ButtonHelp");
            yield return new JintWinFormsButton(cmdImportPwds, "ButtonImportPasswords");
            yield return new JintWinFormsButton(cmdExportPwds, "ButtonExportPasswords");
            yield return new JintWinFormsButton(cmdGeneratePwds, "ButtonGeneratePasswords");
            yield return new JintWinFormsButton(cmdClose, "ButtonClose");
        }

        DialogResult IJintControlProviderForm.ShowDialog()
        {
            // Calls Form.ShowDialog directly, with no owner window.
            return base.ShowDialog();
        }


        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            // Calls Form.ShowDialog with the given owner window.
            return base.ShowDialog(parent);
        }

        /// <summary>
        /// Exposes the form's own control name, "dlgPasswordData", set in InitializeComponent.
        /// </summary>
        string IJintControlProvider.Name => base.Name;

        #endregion
    }
}
