/*
 * Lets the user edit a list of price adjustments in a grid. Each row holds a price in column 0, a
 * one-based attribute and level number in columns 1 and 2 that receive the price, and more
 * attribute and level number pairs from column 3 onward that form the condition. The caller must
 * call Initialize before showing the form: it stores the project and attribute manager, then
 * InitializeTableGrid sizes the columns and fills the rows from the list, turning its zero-based
 * indices into one-based text. Buttons and keyboard shortcuts edit cells, rows and the clipboard,
 * and Import replaces the grid content from a CSV file. On OK, Verify checks every non-blank row
 * against the attribute manager's attribute and level counts, and only if all rows pass does Save
 * clear and refill the same list object that Initialize received.
 */
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using ZaldeViaNumericValidator = BRASATEC.ZaldeVia.Classes.NumericValidator;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Edits an ACBC price adjustments table.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [SavesWindowStateInfo]
    public class AcbcPriceAdjustmentsForm : Form
    {
        #region Constructor

        // =================================================================
        // CONSTRUCTOR
        // =================================================================

        /// <summary>
        /// Constructor.
        /// </summary>
        public AcbcPriceAdjustmentsForm()
        {
            // Builds the controls and wires the event handlers; the grid has no columns until
            // Initialize runs InitializeTableGrid.
            InitializeComponent();
        }

        #endregion Constructor

        #region Public methods

        // =================================================================
        // PUBLIC METHODS
        // =================================================================

        /// <summary>
        /// Initialize the price adjustments table.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, AttributeManager attributeManager, AcbcPriceAdjustmentList priceAdjustments)
        {
            // The grid formatting, validation, paste and import code all read these two fields, so
            // every handler depends on Initialize having run first.
            _lighthouseProject = lighthouseProject;
            _attributeManager = attributeManager;
            // The list is kept by reference: Save later clears and refills this same object, so on
            // OK the caller sees the edited adjustments in the list it passed in.
            PriceAdjustments = priceAdjustments;
            InitializeTableGrid();
        }

        /// <summary>
        /// The price adjustment list.
        /// </summary>
        public AcbcPriceAdjustmentList PriceAdjustments { get; private set; }

        #endregion Public methods

        #region Private event handlers

        // =================================================================
        // PRIVATE EVENT HANDLERS
        // =================================================================

        /// <summary>
        /// Handles a user request for help on this form.
        /// Shows help on the price adjustments form.
        /// </summary>
        private void AcbcPriceAdjustmentsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpProvider.ShowHelpTopic(HelpContextID);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Acts only when the current cell is not in edit mode, so keys typed inside an editing
        /// cell are left alone.
        /// </summary>
        private void PriceAdjustmentsGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Don't interfere with any grid editing
            if (!_priceAdjustmentsGrid.CurrentCell.IsInEditMode)
            {
                // Delete and Backspace both blank every selected cell and its tool tip, setting
                // the value to an empty string rather than null.
                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    foreach (DataGridViewCell dataGridViewCell in _priceAdjustmentsGrid.SelectedCells)
                    {
                        dataGridViewCell.Value = "";
                        dataGridViewCell.ToolTipText = "";
                    }
                    // Backspace then opens the current cell for editing so the user can type a new
                    // value at once; Delete leaves the cells closed.
                    if (e.KeyCode == Keys.Back)
                    {
                        _priceAdjustmentsGrid.BeginEdit(false);
                    }
                    // Marking the key as handled keeps the grid from also processing it.
                    e.Handled = true;
                    return;
                }
                // Ctrl+C and Ctrl+X call the grid's clipboard helpers directly, while Ctrl+V goes
                // through Paste so content that does not fit is reported the same way as from the
                // Paste button.
                if (e.Control)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.C:
                            _priceAdjustmentsGrid.ClipboardCopy();
                            e.Handled = true;
                            break;
                        case Keys.X:
                            _priceAdjustmentsGrid.ClipboardCut();
                            e.Handled = true;
                            break;
                        case Keys.V:
                            Paste();
                            e.Handled = true;
                            break;
                    }
                }
            }
        }

        // Only enable Edit when a price is selected.
        private void PriceAdjustmentsGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Column 0 holds the price text, the only cell the text editor opens; entering any
            // other column disables the button, and EditTextButton_Click checks the column again.
            _editTextButton.Enabled = (e.ColumnIndex == 0);
        }

        // Set the tool tip of each cell
        private void PriceAdjustmentsGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells arrive with a row or column index of -1 and get no tool tip.
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }

            // The tool tip is recomputed on every formatting pass, so it follows edits to the
            // numbers; for example, a level cell holding 3 beside an attribute cell holding 2
            // shows the names of the second attribute and its third level.
            _priceAdjustmentsGrid[e.ColumnIndex, e.RowIndex].ToolTipText
                = GetCellDescription(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Handles the Click event for the Edit Text button.
        /// Allows the user to edit the table cell's text.
        /// </summary>
        private void EditTextButton_Click(object sender, EventArgs e)
        {
            // A current cell outside the price column gets a warning instead of the editor.
            if (_priceAdjustmentsGrid.CurrentCell.RowIndex < 0
                || _priceAdjustmentsGrid.CurrentCell.ColumnIndex != 0)
            {
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("Please select a price to edit.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                return;
            }
            // The editor starts from the cell's text, or null if the cell holds no string, and
            // uses the HTML syntax language with its HTML tool bar hidden.
            var editTextForm = new SyntaxEditorForm(_lighthouseProject, LighthouseApplicationSingleton.Instance.DialogService) { EditText = _priceAdjustmentsGrid.CurrentCell.Value as string, Language = LanguageSyntaxSingletons.HtmlLanguage, HtmlToolBar = false };
            // Only a true result from the dialog service counts as accepted; false or null leaves
            // the cell unchanged.
            bool result = LighthouseApplicationSingleton.Instance.DialogService.Show(editTextForm, true) == true;
            if (result)
            {
                _priceAdjustmentsGrid.CurrentCell.Value = editTextForm.EditText;
            }
            // Focus goes back to the grid so keyboard editing continues there after the dialog
            // closes.
            _priceAdjustmentsGrid.Focus();
        }

        /// <summary>
        /// Handles the Cell event for the Cut button.
        /// Cuts the selected cells to the Clipboard.
        /// </summary>
        private void CutButton_Click(object sender, EventArgs e)
        {
            // Clicking the button takes focus away from the grid; focusing the grid first puts the
            // user back in the table before the cut.
            _priceAdjustmentsGrid.Focus();
            _priceAdjustmentsGrid.ClipboardCut();
        }

        /// <summary>
        /// Handles the Cell event for the Copy button.
        /// Copies the selected cells to the Clipboard.
        /// </summary>
        private void CopyButton_Click(object sender, EventArgs e)
        {
            // As with Cut, the grid gets focus back before its selection is copied.
            _priceAdjustmentsGrid.Focus();
            _priceAdjustmentsGrid.ClipboardCopy();
        }

        /// <summary>
        /// Handles the Click event for the Paste button.
        /// Pastes the Clipboard contents into the table.
        /// </summary>
        private void PasteButton_Click(object sender, EventArgs e)
        {
            // Paste works from the grid's current cell, which keeps its position while the button
            // has focus.
            _priceAdjustmentsGrid.Focus();
            Paste();
        }

        /// <summary>
        /// Handles the Click event for the Import button.  Replaces all the
        /// price adjustments with values imported from a comma-separated values file.
        /// </summary>
        private void ImportButton_Click(object sender, EventArgs e)
        {
            // Import asks for confirmation and a file by itself and reports its own errors, so the
            // handler needs nothing else.
            Import();
        }

        /// <summary>
        /// Handles the Click event for the Add Rows button.
        /// </summary>
        private void AddRowButton_Click(object sender, EventArgs e)
        {
            _priceAdjustmentsGrid.Focus();
            // Each click appends ten empty rows; they stay blank, and Verify and Save skip them
            // until they are filled.
            _priceAdjustmentsGrid.RowCount += 10;
        }

        /// <summary>
        /// Handles the Click event for the Delete Row button.
        /// </summary>
        private void DeleteRowButton_Click(object sender, EventArgs e)
        {
            _priceAdjustmentsGrid.Focus();
            // The grid extension gives the selected row indices that may be deleted; when there
            // are none the user hears a beep instead of a prompt.
            IReadOnlyList<int> rowIndices = _priceAdjustmentsGrid.GetDeletableSelectedRowIndices();
            if (rowIndices.Count == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }
            // Row numbers are shown one-based, so grid row index 4 appears as row 5.
            string message =
                rowIndices.Count == 1
                    ? $"Are you sure you want to delete row {rowIndices[0] + 1}?"
                    : $"Are you sure you want to delete {rowIndices.Count} selected rows?";
            if (((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(message,
                "Lighthouse Studio", UserInteractionOption.YesNo,
            UserInteractionIcon.Question) == UserInteractionResult.Yes)
            {
                // Rows are removed only after a Yes answer; any other answer leaves the table as
                // it is.
                _priceAdjustmentsGrid.DeleteRows(rowIndices);
            }
        }

        /// <summary>
        /// Handles the Click event for the Help button.
        /// Shows help on the price adjustments form.
        /// </summary>
        private void HelpButton_Click(object sender, EventArgs e)
        {
            HelpProvider.ShowHelpTopic(HelpContextID);
        }

        /// <summary>
        /// Handles the Click event for the OK button.
        /// Verifies the table and saves the price adjustments if they are valid.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // Verify has already made the first bad cell current and shown its message, so the
            // form simply stays open.
            if (!Verify())
            {
                // Do not close the form
                return;
            }
            // Save runs only after every row has passed Verify, so the numbers it parses have
            // already been range-checked against the attribute manager.
            Save();
            // Setting DialogResult to OK tells the caller that PriceAdjustments now holds the
            // edited list.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handles the Click event for the Cancel button.
        /// Closes the form without saving the price adjustments.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Save is not called here, so PriceAdjustments keeps the content it had when
            // Initialize ran.
            Close();
        }

        /// <summary>
        /// Pastes the table from the clipboard.
        /// </summary>
        private void Paste()
        {
            // The finally block restores the default cursor even if the paste throws.
            Cursor = Cursors.WaitCursor;
            // The paste starts at the current cell; a false result is reported as values that did
            // not fit. The pair count in the message is the attribute count plus one, the smallest
            // pair count InitializeTableGrid gives the grid.
            try
            {
                // Discard any extra values from the clipboard if the grid fills up.
                if (!_priceAdjustmentsGrid.ClipboardPaste(_priceAdjustmentsGrid.CurrentCell.RowIndex,
                        _priceAdjustmentsGrid.CurrentCell.ColumnIndex, growRowsToFit: true))
                {
                    ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("Some of the pasted values did not fit in the table and "
                        + "were discarded.  Each row holds a price followed by up to "
                        + $"{_attributeManager.Count + 1} attribute and level pairs.", "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.Question);
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Imports the price adjustments from a csv file.
        /// </summary>
        private void Import()
        {
            // Title of the file dialog.
            const string title = "Import Price Adjustments";

            try
            {
                // The confirmation appears only when some row has a price; answering No cancels,
                // while a grid without prices is replaced without asking.
                if (PriceAdjustmentsGridHasData() && ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("Importing price adjustments will replace ALL "
                    + "the price adjustments currently in this table.\n\nAre you sure you "
                    + "want to continue?", "Lighthouse Studio",
                    UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No)
                {
                    return;
                }

                string fileName;
                // The dialog starts in the project folder with CSV files as the first filter; a
                // cancelled dialog ends the import before anything changes.
                using (var openFileDialog = new OpenFileDialog
                {
                    InitialDirectory = _lighthouseProject.GetProjectFolder(),
                    Title = title,
                    Filter = @"Comma-separated values (*.csv)|*.csv|All Files (*.*)|*.*"
                })
                {
                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(openFileDialog, true) != true)
                    {
                        return;
                    }
                    // Only the chosen path is kept, so the dialog is disposed before the file is
                    // read.
                    fileName = openFileDialog.FileName;
                }

                // From here on, the catch block restores the cursor if reading or pasting throws.
                Cursor = Cursors.WaitCursor;

                var values = new List<string[]>();
                using (var reader = new CsvFileReader(fileName, false, null))
                {
                    foreach (string[] v in reader)
                    {
                        // Each record is an array of field strings; records whose fields are all
                        // null or whitespace are dropped, so blank lines anywhere in the file do
                        // not become empty rows.
                        if (!v.All(string.IsNullOrWhiteSpace))
                        {
                            values.Add(v);
                        }
                    }
                }
                // Throwing here sends an empty file through the same error message as a read
                // failure, and it happens before the grid is cleared.
                if (values.Count == 0)
                {
                    throw new Exception("The file contains no price adjustments.");
                }
                // The old rows are cleared only after the file has been read, so a failed or empty
                // read leaves the table as it was.
                _priceAdjustmentsGrid.Rows.Clear();
                // At least ten rows are kept, as in InitializeTableGrid; for example, 3 imported
                // records give 10 grid rows and 25 give 25.
                _priceAdjustmentsGrid.RowCount = Math.Max(values.Count, 10);
                // Records are pasted from the top-left cell, so the first field of each record
                // lands in the price column; a false result means some record had more fields than
                // the grid has columns.
                bool valuesFitTable = _priceAdjustmentsGrid.PasteBlock(values, 0, 0, true);
                _priceAdjustmentsGrid.CurrentCell = _priceAdjustmentsGrid[0, 0];
                Cursor = Cursors.Default;
                // The count in the success message is the number of non-blank CSV records; the
                // values themselves are not checked until OK runs Verify.
                if (!valuesFitTable)
                {
                    ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("The file has more columns than the table holds and the extra "
                        + "values were discarded.  Each row holds a price followed by up to "
                        + $"{_attributeManager.Count + 1} attribute and level pairs."
                        , "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Question);
                }
                else
                {
                    ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present($"{values.Count} price adjustments were imported successfully.",
                        "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                }
            }
            catch (Exception e)
            {
                // The cursor is reset here because the wait cursor may have been set before the
                // failure.
                Cursor = Cursors.Default;
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("The following error occurred while importing the "
                    + "price adjustments:\n\n" + e.Message, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Checks whether any cells in the grid contain data.
        /// </summary>
        private bool PriceAdjustmentsGridHasData()
        {
            // Only the price column is read, so a row holding only attribute or level numbers does
            // not count as data here; Save also drops such rows.
            for (int iRow = 0; iRow < _priceAdjustmentsGrid.RowCount; iRow++)
            {
                if (_priceAdjustmentsGrid.GetCellValue(iRow, 0, true) != "")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the names of the attributes/level for a cell, or the value in that cell.
        /// </summary>
        private string GetCellDescription(int iRow, int iCol)
        {
            // Attribute and level columns get the attribute and level display names, and column 0
            // gets its own text; an unknown attribute number gives an empty description, and a
            // valid attribute with a bad level gives a description whose level part is empty.
            var description = "";
            var iAtt = 0;
            string attName = "";

            // If it's an attribute cell...
            if (iCol > 0 && iRow >= 0)
            {
                // This validator is set to accept only non-empty whole numbers with no sign or
                // script, so text such as 2.5 or -1 produces no names.
                ZaldeViaNumericValidator validator = new ZaldeViaNumericValidator
                    {
                        AllowDecimal = false,
                        AllowEmpty = false,
                        AllowNegative = false,
                        AllowScript = false
                    };

                // Find the columns of the att/lev pair
                int iColAtt;
                int iColLev;
                // Odd columns hold attribute numbers and even columns from 2 up hold level
                // numbers, so both cells of a pair are found from either one: column 4 maps to
                // attribute column 3 and level column 4, and column 5 maps to 5 and 6.
                if (iCol % 2 == 1)
                {
                    // we're on the att column
                    iColAtt = iCol;
                    iColLev = iColAtt + 1;
                }
                else
                {
                    // we're on the lev column
                    iColAtt = iCol - 1;
                    iColLev = iCol;
                }

                //
                // Get the attribute name
                //

                bool attOK = false;
                validator.Text = _priceAdjustmentsGrid.GetCellValue(iRow, iColAtt, true);
                if (validator.Verify())
                {
                    // The grid shows one-based numbers, so text 1 becomes index 0; an index
                    // outside the attribute manager's range gives no name.
                    iAtt = int.Parse(validator.Text) - 1;   // -1 so zero-based
                    if (iAtt >= 0 && iAtt < _attributeManager.Count)
                    {
                        attOK = true;
                        attName = _attributeManager[iAtt].DisplayText;
                    }
                }

                //
                // Get the level name
                //

                var levOK = false;
                string levName = "";
                // The level is looked up only under a valid attribute, because its range is that
                // attribute's own level count.
                if (attOK)
                {
                    validator.Text = _priceAdjustmentsGrid.GetCellValue(iRow, iColLev, true);
                    if (validator.Verify())
                    {
                        int iLev = int.Parse(validator.Text) - 1;   // -1 so zero-based
                        if (iLev >= 0 && iLev < _attributeManager[iAtt].Count)
                        {
                            levOK = true;
                            levName = _attributeManager[iAtt][iLev].DisplayText;
                        }
                    }
                }

                // Example: a valid attribute 2 with level 3 gives two lines with both names, while
                // level 9 on an attribute with 4 levels leaves the text after "Level: " empty.
                if (attOK)
                {
                    description = "Attribute: " + attName + "\nLevel: ";
                    if (levOK)
                    {
                        description += levName;
                    }
                }
            }
            else
            {
                // Column 0 shows its own text as the tool tip.
                description = _priceAdjustmentsGrid.GetCellValue(iRow, iCol, true);
            }

            return description;
        }

        /// <summary>
        /// Saves the values in the price adjustments table.
        /// </summary>
        private void Save()
        {
            // The list is emptied first and rebuilt from the grid in row order, so rows that are
            // blank, deleted or without a price are gone from it afterwards.
            PriceAdjustments.Clear();
            for (var iRow = 0; iRow < _priceAdjustmentsGrid.RowCount; iRow++)
            {
                string price = _priceAdjustmentsGrid.GetCellValue(iRow, 0, true);
                // A row without a price is skipped even if it holds attribute and level numbers.
                if (price != "")
                {
                    var newAdjustment = new AcbcPriceAdjustment { Price = price };
                    // Pairs are read from column 1 in steps of two, so the target pair in columns
                    // 1 and 2 becomes element 0 and each condition pair follows in column order;
                    // pairs whose attribute cell is empty are skipped.
                    for (int iCol = 1; iCol < _priceAdjustmentsGrid.Columns.Count; iCol += 2)
                    {
                        string attribute = _priceAdjustmentsGrid.GetCellValue(iRow, iCol, true);
                        if (attribute != "")
                        {
                            string level = _priceAdjustmentsGrid.GetCellValue(iRow, iCol + 1, true);
                            // Grid numbers are one-based and stored zero-based, so attribute 3 and
                            // level 1 are added as 2 and 0; this reverses the conversion in
                            // InitializeTableGrid.
                            newAdjustment.AddAttLev((int.Parse(attribute) - 1), (int.Parse(level) - 1));
                        }
                    }
                    PriceAdjustments.Add(newAdjustment);
                } // if price is not empty
            } // for each table row
        }

        /// <summary>
        /// Populates the price adjustments grid.
        /// </summary>
        private void InitializeTableGrid()
        {
            // The designer turns off adding and deleting rows; they are turned on here, along with
            // clipboard copy without header text. Each call adds columns, so the method expects a
            // grid that has none yet.
            Cursor = Cursors.WaitCursor;

            _priceAdjustmentsGrid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            _priceAdjustmentsGrid.AllowUserToAddRows = true;
            _priceAdjustmentsGrid.AllowUserToDeleteRows = true;
            _priceAdjustmentsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            // Add columns to fit existing price adjustments and attributes.
            int requiredNumberOfColumns = 1;    // Start with the price column
            // requiredNumberOfColumns counts attribute and level pairs, not grid columns: it
            // starts at 1, grows to the largest pair count of any adjustment, then is raised to at
            // least the attribute count plus one.
            for (int iPriceAdjustment = 0; iPriceAdjustment <= PriceAdjustments.Count - 1; iPriceAdjustment++)
            {
                if (PriceAdjustments[iPriceAdjustment].Count > requiredNumberOfColumns)
                {
                    requiredNumberOfColumns = PriceAdjustments[iPriceAdjustment].Count;
                }
            }
            // Example: 4 attributes and adjustments with at most 3 pairs give 5 pairs, so the grid
            // gets 1 + 5 × 2 = 11 columns; an adjustment with 7 pairs would give 15.
            if (requiredNumberOfColumns < 1 + _attributeManager.Count)
            {
                requiredNumberOfColumns = 1 + _attributeManager.Count;
            }

            // Each price adjustment can have any set of attribute and level pairs
            _priceAdjustmentsGrid.Columns.Add(new DataGridViewTextBoxColumn());
            // The column added just before this loop is the price column; the loop adds two
            // columns per pair, which leaves an odd column count so each attribute column has a
            // level column after it.
            for (var iPair = 0; iPair < (requiredNumberOfColumns * 2); iPair++)
            {
                _priceAdjustmentsGrid.Columns.Add(new DataGridViewTextBoxColumn());
            }
            // Columns 0 to 2 cannot be resized, and the label positions computed below come from
            // their widths.
            _priceAdjustmentsGrid.Columns[0].Resizable = DataGridViewTriState.False;
            _priceAdjustmentsGrid.Columns[1].Resizable = DataGridViewTriState.False;
            _priceAdjustmentsGrid.Columns[2].Resizable = DataGridViewTriState.False;
            _priceAdjustmentsGrid.RowHeadersVisible = true;
            _priceAdjustmentsGrid.Columns[0].HeaderText = @"Price";
            _priceAdjustmentsGrid.Columns[1].HeaderText = @"Attribute #";
            _priceAdjustmentsGrid.Columns[1].DefaultCellStyle.BackColor = System.Drawing.Color.AliceBlue;
            _priceAdjustmentsGrid.Columns[2].HeaderText = @"Level #";
            _priceAdjustmentsGrid.Columns[2].DefaultCellStyle.BackColor = System.Drawing.Color.AliceBlue;

            // Define column headers for remaining columns (attribute and level)
            _priceAdjustmentsGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomLeft;
            // From column 3 on, odd columns hold condition attribute numbers and are shaded
            // Cornsilk, and even columns hold their level numbers, the same parity that
            // GetCellDescription and VerifyTableRow use.
            for (var iCol = 3; iCol < _priceAdjustmentsGrid.ColumnCount; iCol++)
            {
                if ((iCol % 2) == 1)
                {
                    _priceAdjustmentsGrid.Columns[iCol].HeaderText = "Attribute #";
                    _priceAdjustmentsGrid.Columns[iCol].DefaultCellStyle.BackColor = System.Drawing.Color.Cornsilk;
                }
                else
                {
                    _priceAdjustmentsGrid.Columns[iCol].HeaderText = "Level #";
                }
            }

            // Position the labels above the grid...
            int x = _priceAdjustmentsGrid.Left + _priceAdjustmentsGrid.RowHeadersWidth;
            // Label positions start after the row headers: the price label sits over column 0, the
            // To label over column 1, and the combination label over column 3, where the
            // conditions begin.
            _priceLabel.Left = x;
            x += _priceAdjustmentsGrid.Columns[0].Width;
            _toLabel.Left = x;
            x += _priceAdjustmentsGrid.Columns[1].Width;
            x += _priceAdjustmentsGrid.Columns[2].Width;
            _combinationLabel.Left = x;

            // Add rows to fit existing price adjustments, plus the new row that RowCount counts
            _priceAdjustmentsGrid.RowCount = Math.Max(PriceAdjustments.Count + 1, 10);
            // With the new row counted, RowCount is at least ten: 3 adjustments give 10 rows and
            // 12 give 13. Adjustment i then fills row i.
            for (int iPriceAdjustment = 0; iPriceAdjustment < PriceAdjustments.Count; iPriceAdjustment++)
            {
                int iRow = iPriceAdjustment;
                _priceAdjustmentsGrid[0, iRow].Value = PriceAdjustments[iPriceAdjustment].Price;
                for (int iElement = 0; iElement < PriceAdjustments[iPriceAdjustment].Count; iElement++)
                {
                    int iAtt;
                    int iLev;
                    PriceAdjustments[iPriceAdjustment].GetAttLev(iElement, out iAtt, out iLev);
                    // Element k goes to columns 1 + 2k and 2 + 2k, so element 0 fills the target
                    // pair and later elements fill the condition pairs; indices are shown
                    // one-based, so attribute index 2 and level index 0 appear as 3 and 1.
                    int iCol = 1 + iElement * 2;
                    _priceAdjustmentsGrid[iCol, iRow].Value = (iAtt + 1).ToString();
                    iCol++;
                    _priceAdjustmentsGrid[iCol, iRow].Value = (iLev + 1).ToString();
                }
            }

            Cursor = Cursors.Default;
            // The first price cell starts as the current cell, the position that paste and Edit
            // Text work from.
            _priceAdjustmentsGrid.CurrentCell = _priceAdjustmentsGrid[0, 0];
        }

        /// <summary>
        /// Verifies all the price adjustments table.
        /// </summary>
        /// <returns>
        /// true if OK, false if there's an error; if there's an error, the cause
        /// of the error is tabled.
        /// </returns>
        private bool Verify()
        {
            // We don't test for DBNull.Value cause the grid view won't let us put anything
            // into a cell without it being a string.
            for (int iRow = 0; iRow < _priceAdjustmentsGrid.RowCount; iRow++)
            {
                // Rows are checked top to bottom and the first failing row ends the check, so one
                // problem is reported at a time.
                if (!VerifyTableRow(iRow))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Verifies a single table row.
        /// </summary>
        /// <param name="iRow">index of row to verify</param>
        /// <returns>
        /// true if OK, false if there's an error; if there's an error, the cause
        /// of the error is tabled.
        /// </returns>
        private bool VerifyTableRow(int iRow)
        {
            int iCol;
            // A row counts as blank when every cell is null or whitespace; blank rows pass, so
            // padding rows from initialization, Add Rows or Import need no values.
            bool rowNotBlank = false;

            // Is the table row even needed?  (Ignore rows that are completely blank.)
            iCol = 0;
            while (iCol < _priceAdjustmentsGrid.ColumnCount)
            {
                if (_priceAdjustmentsGrid[iCol, iRow].Value != null
                        && _priceAdjustmentsGrid[iCol, iRow].Value.ToString().Trim() != "")
                {
                    rowNotBlank = true;
                    break;
                }
                iCol++;
            }
            if (!rowNotBlank)
            {
                return true;
            }

            // Instantiate numeric validators
            ZaldeViaNumericValidator priceValidator = new ZaldeViaNumericValidator
                {
                    AllowDecimal = true,
                    AllowEmpty = false,
                    AllowNegative = true,
                    AllowScript = true
                };

            // The price validator allows decimals, negatives and script, while this one allows
            // only non-negative whole numbers; it is reused for every attribute and level cell
            // below by resetting its Text.
            ZaldeViaNumericValidator nonNegativeIntegerValidator = new ZaldeViaNumericValidator
                {
                    AllowDecimal = false,
                    AllowEmpty = false,
                    AllowNegative = false,
                    AllowScript = false
                };

            // Verify the price
            // Column 0 is the price
            iCol = 0;
            // On each failure below, the bad cell becomes current and the grid takes focus before
            // the message, so the user lands on the value to correct.
            priceValidator.Text = _priceAdjustmentsGrid.GetCellValue(iRow, iCol, true);
            if (!priceValidator.Verify())
            {
                _priceAdjustmentsGrid.CurrentCell = _priceAdjustmentsGrid[iCol, iRow];
                _priceAdjustmentsGrid.Focus();
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("There is an error with the price adjustment value.  " +
                    priceValidator.LastError, "Lighthouse Studio", UserInteractionOption.OK,
                    UserInteractionIcon.Warning);
                return false;
            }

            // Verify the attribute that gets the price adjustment
            // Column 1 is the attribute that gets the price adjustment because the
            // combinations of levels are listed later
            iCol = 1;
            var value = _priceAdjustmentsGrid.GetCellValue(iRow, iCol, true);
            nonNegativeIntegerValidator.Text = value;
            // The target attribute must be between 1 and the attribute count; with 4 attributes,
            // for example, 0 and 5 both fail.
            if (!nonNegativeIntegerValidator.VerifyBetween(1, _attributeManager.Count))
            {
                _priceAdjustmentsGrid.CurrentCell = _priceAdjustmentsGrid[iCol, iRow];
                _priceAdjustmentsGrid.Focus();
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("There is an error with the attribute "
                    + "value that will receive the price adjustment.  " +
                    nonNegativeIntegerValidator.LastError, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Warning);
                return false;
            }

            // Verify the level that gets the price adjustment
            // Column 2 is the level
            var iAtt = int.Parse(value) - 1;
            // The level range depends on the attribute just checked: its one-based number minus
            // one indexes the attribute manager, and the level must lie between 1 and that
            // attribute's level count.
            iCol = 2;
            nonNegativeIntegerValidator.Text = _priceAdjustmentsGrid.GetCellValue(iRow, iCol, true);
            if (!nonNegativeIntegerValidator.VerifyBetween(1, _attributeManager[iAtt].Count))
            {
                _priceAdjustmentsGrid.CurrentCell = _priceAdjustmentsGrid[iCol, iRow];
                _priceAdjustmentsGrid.Focus();
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("There is an error with the level "
                    + "value that will receive the price adjustment.  " +
                    nonNegativeIntegerValidator.LastError, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Warning); 
                return false;
            }

            // Verify the attribute/level pairs
            // Columns 3+ are att/lev pairs that constitute the "IF"
            var entryFound = false;
            // Condition pairs start at column 3 and advance by two; with the odd column count
            // built by InitializeTableGrid, iCol + 1 is the level column of each pair.
            iCol = 3;
            while (iCol < _priceAdjustmentsGrid.ColumnCount)
            {
                value = _priceAdjustmentsGrid.GetCellValue(iRow, iCol, true);
                string levValue = _priceAdjustmentsGrid.GetCellValue(iRow, iCol + 1, true);

                // Only verify attribute if the cell isn't empty or the next one isn't empty
                if (value != "" || levValue != "")
                {
                    // A pair with either cell filled is checked in full, attribute first and then
                    // level; pairs with both cells empty are skipped and may sit between filled
                    // pairs.
                    nonNegativeIntegerValidator.Text = value;
                    if (!nonNegativeIntegerValidator.VerifyBetween(1, _attributeManager.Count))
                    {
                        _priceAdjustmentsGrid.CurrentCell = _priceAdjustmentsGrid[iCol, iRow];
                        _priceAdjustmentsGrid.Focus();
                        ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("There is an error with an attribute "
                            + "value.  " + nonNegativeIntegerValidator.LastError,
                            "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                        return false;
                    }

                    // The attribute text has just passed the range check; its zero-based index
                    // then sets the level range for this pair.
                    iAtt = Convert.ToInt32(value) - 1;
                    nonNegativeIntegerValidator.Text = levValue;
                    if (!nonNegativeIntegerValidator.VerifyBetween(1, _attributeManager[iAtt].Count))
                    {
                        _priceAdjustmentsGrid.CurrentCell = _priceAdjustmentsGrid[iCol + 1, iRow];
                        _priceAdjustmentsGrid.Focus();
                        ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("There is an error with a level "
                            + "value.  " + nonNegativeIntegerValidator.LastError, "Lighthouse Studio",
                            UserInteractionOption.OK, UserInteractionIcon.Warning);
                        return false;
                    }

                    // Any checked pair sets entryFound, so a row needs at least one condition pair
                    // besides the target pair in columns 1 and 2.
                    entryFound = true;
                }

                // Move on to the next pair...
                iCol += 2;
            }

            // Without a condition, the first condition attribute cell in column 3 becomes current
            // before the message.
            if (!entryFound)
            {
                _priceAdjustmentsGrid.CurrentCell = _priceAdjustmentsGrid[3, iRow];
                _priceAdjustmentsGrid.Focus();
                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("Please enter an attribute value.", "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Warning);
                return false;
            }
            return true;
        }

        #endregion Private event handlers

        #region Non-public members

        // =================================================================
        // NON-PUBLIC MEMBERS
        // =================================================================

        /// <summary>
        /// Help context ID of this form.
        /// </summary>
        private const string HelpContextID = "acbc-price-adjustments";

        // CBC Project
        private ILighthouseProject _lighthouseProject;

        // attribute Manager
        private AttributeManager _attributeManager;

        #endregion Non-public members

        #region Windows Form Designer generated code

        // =================================================================
        // WINDOWS FORM DESIGNER GENERATED CODE - DON'T TOUCH!
        // =================================================================

        /// <summary>
        /// Dispose of resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the tool tip, then lets the base class
            // dispose the form and its controls.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        // Required designer variable.
        private System.ComponentModel.IContainer components;

        // Tool tips
        private System.Windows.Forms.ToolTip _toolTip;

        /// <summary>
        /// The designer defines no columns for this grid; InitializeTableGrid adds its columns and
        /// rows at run time.
        /// </summary>
        private System.Windows.Forms.DataGridView _priceAdjustmentsGrid;
        private System.Windows.Forms.Label _toLabel;
        private System.Windows.Forms.Label _priceLabel;
        private System.Windows.Forms.Label _combinationLabel;
        private System.Windows.Forms.Button _deleteRowButton;
        private System.Windows.Forms.Button _addRowButton;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Button _helpButton;
        private System.Windows.Forms.Button _editTextButton;
        private System.Windows.Forms.Button _copyButton;
        private System.Windows.Forms.Button _cutButton;
        private System.Windows.Forms.Button _pasteButton;
        private System.Windows.Forms.Button _importButton;

        /// <summary>
        /// Initialize components (required for Windows Form Designer support).
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AcbcPriceAdjustmentsForm));
            _toolTip = new System.Windows.Forms.ToolTip(components);
            _deleteRowButton = new System.Windows.Forms.Button();
            _addRowButton = new System.Windows.Forms.Button();
            _helpButton = new System.Windows.Forms.Button();
            _editTextButton = new System.Windows.Forms.Button();
            _copyButton = new System.Windows.Forms.Button();
            _cutButton = new System.Windows.Forms.Button();
            _pasteButton = new System.Windows.Forms.Button();
            _importButton = new System.Windows.Forms.Button();
            _okButton = new System.Windows.Forms.Button();
            _cancelButton = new System.Windows.Forms.Button();
            _priceAdjustmentsGrid = new System.Windows.Forms.DataGridView();
            _toLabel = new System.Windows.Forms.Label();
            _priceLabel = new System.Windows.Forms.Label();
            _combinationLabel = new System.Windows.Forms.Label();
            ((ISupportInitialize)(_priceAdjustmentsGrid)).BeginInit();
            SuspendLayout();
            // 
            // _deleteRowButton
            // 
            _deleteRowButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            _deleteRowButton.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
            _deleteRowButton.Location = new System.Drawing.Point(639, 240);
            _deleteRowButton.Name = "_deleteRowButton";
            _deleteRowButton.Size = new System.Drawing.Size(33, 33);
            _deleteRowButton.TabIndex = 9;
            _toolTip.SetToolTip(_deleteRowButton, "Delete Row");
            _deleteRowButton.UseVisualStyleBackColor = true;
            _deleteRowButton.Click += new System.EventHandler(DeleteRowButton_Click);
            // 
            // _addRowButton
            // 
            _addRowButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            _addRowButton.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_add_24;
            _addRowButton.Location = new System.Drawing.Point(639, 201);
            _addRowButton.Name = "_addRowButton";
            _addRowButton.Size = new System.Drawing.Size(33, 33);
            _addRowButton.TabIndex = 8;
            _toolTip.SetToolTip(_addRowButton, "Add Rows");
            _addRowButton.UseVisualStyleBackColor = true;
            _addRowButton.Click += new System.EventHandler(AddRowButton_Click);
            // 
            // _helpButton
            // 
            _helpButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            _helpButton.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            _helpButton.Location = new System.Drawing.Point(12, 347);
            _helpButton.Name = "_helpButton";
            _helpButton.Size = new System.Drawing.Size(25, 25);
            _helpButton.TabIndex = 11;
            _toolTip.SetToolTip(_helpButton, "Help");
            _helpButton.UseVisualStyleBackColor = true;
            _helpButton.Click += new System.EventHandler(HelpButton_Click);
            // 
            // _editTextButton
            // 
            _editTextButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            _editTextButton.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            _editTextButton.Location = new System.Drawing.Point(639, 25);
            _editTextButton.Name = "_editTextButton";
            _editTextButton.Size = new System.Drawing.Size(33, 33);
            _editTextButton.TabIndex = 4;
            _toolTip.SetToolTip(_editTextButton, "Edit Text");
            _editTextButton.UseVisualStyleBackColor = true;
            _editTextButton.Click += new System.EventHandler(EditTextButton_Click);
            // 
            // _copyButton
            // 
            _copyButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            _copyButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            _copyButton.Location = new System.Drawing.Point(639, 113);
            _copyButton.Name = "_copyButton";
            _copyButton.Size = new System.Drawing.Size(33, 33);
            _copyButton.TabIndex = 6;
            _toolTip.SetToolTip(_copyButton, "Copy");
            _copyButton.UseVisualStyleBackColor = true;
            _copyButton.Click += new System.EventHandler(CopyButton_Click);
            // 
            // _cutButton
            // 
            _cutButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            _cutButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            _cutButton.Location = new System.Drawing.Point(639, 74);
            _cutButton.Name = "_cutButton";
            _cutButton.Size = new System.Drawing.Size(33, 33);
            _cutButton.TabIndex = 5;
            _toolTip.SetToolTip(_cutButton, "Cut");
            _cutButton.UseVisualStyleBackColor = true;
            _cutButton.Click += new System.EventHandler(CutButton_Click);
            // 
            // _pasteButton
            // 
            _pasteButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            _pasteButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            _pasteButton.Location = new System.Drawing.Point(639, 152);
            _pasteButton.Name = "_pasteButton";
            _pasteButton.Size = new System.Drawing.Size(33, 33);
            _pasteButton.TabIndex = 7;
            _toolTip.SetToolTip(_pasteButton, "Paste");
            _pasteButton.UseVisualStyleBackColor = true;
            _pasteButton.Click += new System.EventHandler(PasteButton_Click);
            // 
            // _importButton
            // 
            _importButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            _importButton.Image = global::LighthouseStudio.Core.Properties.Resources.query_import_24;
            _importButton.Location = new System.Drawing.Point(639, 289);
            _importButton.Name = "_importButton";
            _importButton.Size = new System.Drawing.Size(33, 33);
            _importButton.TabIndex = 10;
            _toolTip.SetToolTip(_importButton, "Import from CSV");
            _importButton.UseVisualStyleBackColor = true;
            _importButton.Click += new System.EventHandler(ImportButton_Click);
            // 
            // _okButton
            // 
            _okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            _okButton.Location = new System.Drawing.Point(488, 347);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(89, 25);
            _okButton.TabIndex = 12;
            _okButton.Text = @"&OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += new System.EventHandler(OkButton_Click);
            // 
            // _cancelButton
            // 
            _cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            _cancelButton.Location = new System.Drawing.Point(583, 347);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(89, 25);
            _cancelButton.TabIndex = 13;
            _cancelButton.Text = @"&Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            _cancelButton.Click += new System.EventHandler(CancelButton_Click);
            // 
            // _priceAdjustmentsGrid
            // 
            _priceAdjustmentsGrid.AllowUserToAddRows = false;
            _priceAdjustmentsGrid.AllowUserToDeleteRows = false;
            _priceAdjustmentsGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            _priceAdjustmentsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _priceAdjustmentsGrid.Location = new System.Drawing.Point(12, 25);
            _priceAdjustmentsGrid.Name = "_priceAdjustmentsGrid";
            _priceAdjustmentsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            _priceAdjustmentsGrid.Size = new System.Drawing.Size(621, 316);
            _priceAdjustmentsGrid.TabIndex = 3;
            _priceAdjustmentsGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(PriceAdjustmentsGrid_CellEnter);
            _priceAdjustmentsGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(PriceAdjustmentsGrid_CellFormatting);
            _priceAdjustmentsGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(PriceAdjustmentsGrid_KeyDown);
            // 
            // _toLabel
            // 
            _toLabel.AutoSize = true;
            _toLabel.Location = new System.Drawing.Point(116, 9);
            _toLabel.Name = "_toLabel";
            _toLabel.Size = new System.Drawing.Size(23, 13);
            _toLabel.TabIndex = 1;
            _toLabel.Text = @"To:";
            // 
            // _priceLabel
            // 
            _priceLabel.AutoSize = true;
            _priceLabel.Location = new System.Drawing.Point(12, 9);
            _priceLabel.Name = "_priceLabel";
            _priceLabel.Size = new System.Drawing.Size(74, 13);
            _priceLabel.TabIndex = 0;
            _priceLabel.Text = @"Add this price:";
            // 
            // _combinationLabel
            // 
            _combinationLabel.AutoSize = true;
            _combinationLabel.Location = new System.Drawing.Point(278, 9);
            _combinationLabel.Name = "_combinationLabel";
            _combinationLabel.Size = new System.Drawing.Size(130, 13);
            _combinationLabel.TabIndex = 2;
            _combinationLabel.Text = @"If this combination occurs:";
            // 
            // AcbcPriceAdjustmentsForm
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            BackColor = System.Drawing.SystemColors.Control;
            ClientSize = new System.Drawing.Size(684, 384);
            ControlBox = false;
            Controls.Add(_toLabel);
            Controls.Add(_priceLabel);
            Controls.Add(_combinationLabel);
            Controls.Add(_priceAdjustmentsGrid);
            Controls.Add(_deleteRowButton);
            Controls.Add(_addRowButton);
            Controls.Add(_okButton);
            Controls.Add(_cancelButton);
            Controls.Add(_helpButton);
            Controls.Add(_editTextButton);
            Controls.Add(_copyButton);
            Controls.Add(_cutButton);
            Controls.Add(_pasteButton);
            Controls.Add(_importButton);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MinimumSize = new System.Drawing.Size(550, 400);
            Name = "AcbcPriceAdjustmentsForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = @"Price Adjustments";
            HelpRequested += new System.Windows.Forms.HelpEventHandler(AcbcPriceAdjustmentsForm_HelpRequested);
            ((ISupportInitialize)(_priceAdjustmentsGrid)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Form Designer generated code
    }
}
