/*
 * Edits a list of price adjustments in a grid, one row per entry: column 0 holds the price and the
 * columns after it hold attribute/level number pairs (1-2, 3-4, and so on). The caller must set
 * PriceAdjustments and AttMgr before showing the form. Load restores the saved window size and
 * builds the grid from PriceAdjustments through InitializeTableGrid, turning stored zero-based
 * indexes into one-based text. While the user edits, CellFormatting keeps each cell's tooltip
 * current through GetCellDescription, and the buttons and keyboard shortcuts send cut, copy,
 * paste, delete and add-rows to grid helper methods. OK runs Verify over every row and, only if
 * that passes, Save rebuilds PriceAdjustments; Cancel closes and leaves the list unchanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.WinForms.Lighthouse.Core;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.LighthouseStudio.Modules;
using AldeTix.Wcf.Interfaces;


namespace BRASATEC.ZaldeVia.Forms
{
    public class dlgPriceAdjustments : System.Windows.Forms.Form
    {
        #region " Properties "

        private const string m_strSection = "Price_Adjustments_Dialog"; //key for getting/saving form position and size

        /// <summary>
        /// Title used on every message box this dialog shows.
        /// </summary>
        private const string m_strCaption = "Lighthouse Studio";

        /// <summary>
        /// Read by InitializeTableGrid when the form loads, then cleared and refilled by Save when
        /// OK is pressed, so the caller's own collection is the one that changes.
        /// </summary>
        public BRASATEC.ZaldeVia.Classes.PriceAdjustmentArray PriceAdjustments { get; set; }

        /// <summary>
        /// Gives the number of attributes and each attribute's LevelCount. These set the valid
        /// ranges in VerifyTableRow, the tooltip names, and the minimum number of column pairs.
        /// </summary>
        public BRASATEC.ZaldeVia.Classes.AttributeManager AttMgr { get; set; }

        /// <summary>
        /// Load overwrites this with a fixed topic, so any value the caller sets before the form
        /// loads is replaced.
        /// </summary>
        public string HelpContextID { get; set; }

        #endregion

        #region " Controls "

        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.ToolTip ToolTipMain;
        public System.Windows.Forms.Button cmdDeleteRow;
        public System.Windows.Forms.Button cmdAddRows;
        public System.Windows.Forms.Button cmdOK;
        public System.Windows.Forms.Button cmdCancel;
        public System.Windows.Forms.Button cmdHelp;
        public System.Windows.Forms.Button cmdEditText;
        public System.Windows.Forms.Button cmdCopy;
        public System.Windows.Forms.Button cmdCut;
        public System.Windows.Forms.Button cmdPaste;
        private System.Windows.Forms.DataGridView dgvTable;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.Label lblPrice;
        private System.Windows.Forms.Label lblCombo;

        #endregion

        #region " Constructor "

        public dlgPriceAdjustments()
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

        #endregion

        #region " Event Handlers "

        private void cmdAddRows_Click(object sender, EventArgs e)
        {
            dgvTable.Focus();
            // Raising RowCount adds ten empty rows at the bottom and keeps the existing rows.
            dgvTable.RowCount += 10;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Closes without calling Save, so PriceAdjustments keeps the contents it had on entry.
            this.Close();
        }

        private void cmdCopy_Click(object sender, EventArgs e)
        {
            dgvTable.Focus();
            dgvTable.ClipboardCopy();
        }

        private void cmdCut_Click(object sender, EventArgs e)
        {
            dgvTable.Focus();
            dgvTable.ClipboardCut();
        }

        private void cmdDeleteRow_Click(object sender, EventArgs e)
        {
            dgvTable.Focus();
            // Row removal is handled by a grid helper that is passed the application's dialog
            // service.
            dgvTable.DeleteSelectedRows(LighthouseApplicationSingleton.Instance.DialogService);
        }

        private void cmdEditText_Click(object sender, EventArgs e)
        {
            // Only price cells (column 0) open the text editor. CellEnter also disables this
            // button in every other column.
            if (dgvTable.CurrentCell.RowIndex >= 0 && dgvTable.CurrentCell.ColumnIndex == 0)
            {
                using (SyntaxEditorForm f = new SyntaxEditorForm())
                {
                    f.HtmlToolBar = false;
                    f.EditText = (string)dgvTable.CurrentCell.Value;
                    f.Language = GlobalVariablesSingleton.HtmlLanguage;
                    if (JintMethods.ShowDialog((IJintControlProviderForm)f, this) == DialogResult.OK)
                    {
                        // The cell is written only when the editor returns OK and reports a
                        // change, so cancelling or closing it unchanged leaves the price as it
                        // was.
                        if (f.Modified)
                        {
                            dgvTable.CurrentCell.Value = f.EditText;
                        }
                    }
                }

                // Focus goes back to the grid so keyboard editing can go on straight away.
                dgvTable.Focus();
            }
            else
            {
                MessageBox.Show("Please select a price to edit.", m_strCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(this.HelpContextID);
        }


        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Verify has already shown its message and selected the bad cell, so on failure the
            // dialog just stays open and nothing is saved.
            if (!Verify())
            {
                return;
            }

            // Save runs before DialogResult is set, so the caller sees the rebuilt list as soon as
            // ShowDialog returns OK.
            Save();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cmdPaste_Click(object sender, EventArgs e)
        {
            dgvTable.Focus();
            // The paste is anchored at the current cell's row and column.
            dgvTable.ClipboardPaste(dgvTable.CurrentCell.RowIndex, dgvTable.CurrentCell.ColumnIndex);
        }

        private void dlgPriceAdjustments_Load(object sender, EventArgs e)
        {
            int iTop;
            int iLeft;
            int iHeight;
            int iWidth;

            //get the saved position and size of the form
            GlobalVariablesSingleton.FormSettingsHelper.GetWindowSettings(m_strSection, out iTop, out iLeft, out iHeight, out iWidth, false);

            //validate the position and width to make sure it will be visible on the user's screen
            //  if not, we ignore them (see BRASATEC.ZaldeVia.Classes.FormSettingsHelper
            if (iTop != int.MinValue)
            {
                // Each of the four values is checked on its own, so a setting that was rejected or
                // never stored keeps the designer default for that value only.
                this.Top = iTop;
            }

            if (iLeft != int.MinValue)
            {
                this.Left = iLeft;
            }

            if (iWidth != int.MinValue)
            {
                this.Width = iWidth;
            }

            if (iHeight != int.MinValue)
            {
                this.Height = iHeight;
            }

            // Centers the form over its parent using the width and height just restored.
            this.CenterToParent();
            // This fixed topic replaces anything the caller put in HelpContextID.
            this.HelpContextID = "PriceAdjustments_BeyondSumm";

            // The grid is built here and not in the constructor because it needs PriceAdjustments
            // and AttMgr, which are set after construction.
            InitializeTableGrid();
        }

        /// <summary>
        /// Runs after both OK and Cancel, so the window geometry is saved whatever the outcome.
        /// </summary>
        private void dlgPriceAdjustments_FormClosed(object sender, FormClosedEventArgs e)
        {
            //get the current position
            GlobalVariablesSingleton.FormSettingsHelper.SaveWindowSettings(m_strSection, this.Top, this.Left, this.Height, this.Width, true);
        }

        /// <summary>
        /// Keys are intercepted only while the current cell is not in edit mode, so the editing
        /// text box keeps its own Delete, Backspace and clipboard handling.
        /// </summary>
        private void dgvTable_KeyDown(object sender, KeyEventArgs e)
        {
            //handle the delete key for cell delete
            if (!dgvTable.CurrentCell.IsInEditMode)
            {
                // Each selected cell gets an empty string and loses its tooltip. CellFormatting
                // rebuilds the tooltip the next time the cell is painted.
                if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
                {
                    foreach (DataGridViewCell cellCurrent in dgvTable.SelectedCells)
                    {
                        cellCurrent.Value = "";
                        cellCurrent.ToolTipText = "";
                    }
                    if (e.KeyCode == Keys.Back)
                    {
                        // BeginEdit(false) opens the current cell for typing without selecting its
                        // text.
                        dgvTable.BeginEdit(false);
                    }
                    //mark the event as handled so the underlying control doesn't get it (which clears the row)
                    e.Handled = true;
                }
                else if (e.Control)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.C:
                            //handle the copy key command
                            dgvTable.ClipboardCopy();
                            e.Handled = true;
                            break;
                        case Keys.X:
                            //handle the cut key command
                            dgvTable.ClipboardCut();
                            e.Handled = true;
                            break;
                        case Keys.V:
                            //handle the paste key command
                            dgvTable.ClipboardPaste(dgvTable.CurrentCell.RowIndex, dgvTable.CurrentCell.ColumnIndex);
                            e.Handled = true;
                            break;
                    }
                }
            }
        }

        private void dgvTable_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Keeps the edit button in step with the column-0 check in cmdEditText_Click.
            cmdEditText.Enabled = (e.ColumnIndex == 0);
        }

        private void dgvTable_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells come through with index -1 and are skipped, because the grid indexer
            // needs a real cell.
            if (e.ColumnIndex != -1 && e.RowIndex != -1)
            {
                // The tooltip is rebuilt on every formatting pass, so it follows edits without
                // needing a separate value-changed handler.
                dgvTable[e.ColumnIndex, e.RowIndex].ToolTipText = this.GetCellDescription(e.RowIndex, e.ColumnIndex);
            }
        }

        private void dlgPriceAdjustments_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(this.HelpContextID);
            // Marking the request handled stops it from passing on to parent controls.
            hlpevent.Handled = true;
        }

        #endregion

        #region " Non Event Methods "

        /// <summary>
        /// Returns the tooltip text for a cell. A price cell returns its own text. A pair cell
        /// reads both the attribute and the level of its pair and names them from AttMgr. If the
        /// attribute is not valid the result is an empty string.
        /// </summary>
        private string GetCellDescription(int iRow, int iCol)
        {
            string strRet = "";
            int iAttribute = 0;
            string strAttribute = "";
            string strLevel = "";

            //based on which column, display the appropriate description
            if (iCol > 0 && iRow >= 0)
            {
                //validate the value
                NumericValidator v = new NumericValidator()
                {
                    AllowDecimal = false,
                    AllowEmpty = false,
                    AllowNegative = false,
                    AllowScript = false
                };

                int iColAtt;
                int iColLev;
                // Attribute columns are odd and level columns are even. For example, column 5
                // gives attribute column 5 and level column 6, and column 6 maps to the same pair.
                if (iCol % 2 == 1)
                {
                    iColAtt = iCol;
                    iColLev = iCol + 1;
                }
                else
                {
                    iColAtt = iCol - 1;
                    iColLev = iCol;
                }

                bool bAttribute = false;
                //the attribute column
                v.Text = dgvTable.GetCellValue(iRow, iColAtt, true);
                if (v.Verify())
                {
                    // Converts the one-based entry to a zero-based index, so typing 1 selects
                    // AttMgr[0].
                    iAttribute = (int.Parse(v.Text)) - 1;
                    if (iAttribute >= 0 && iAttribute < AttMgr.Count)
                    {
                        bAttribute = true;
                        strAttribute = AttMgr[iAttribute].DisplayText;
                    }
                }

                bool bLevel = false;
                // The level is looked up only once the attribute is valid, because its range
                // depends on that attribute's LevelCount.
                if (bAttribute == true)
                {
                    v.Text = dgvTable.GetCellValue(iRow, iColLev, true);
                    if (v.Verify())
                    {
                        int iLevel = (int.Parse(v.Text)) - 1;
                        if (iLevel >= 0 && iLevel < AttMgr[iAttribute].LevelCount)
                        {
                            bLevel = true;
                            strLevel = AttMgr[iAttribute].GetLevel(iLevel).DisplayText;
                        }
                    }
                }

                // A valid attribute with a missing or out-of-range level gives "Level: " with
                // nothing after it.
                if (bAttribute)
                {
                    strRet = "Attribute: " + strAttribute + Environment.NewLine + "Level: ";
                    if (bLevel)
                    {
                        strRet += strLevel;
                    }
                }
            }
            else
            {
                //the price column or the header
                strRet = dgvTable.GetCellValue(iRow, iCol, true);
            }

            return (strRet);
        }

        /// <summary>
        /// Rebuilds PriceAdjustments from scratch. Rows with an empty price are skipped. Within a
        /// row, pairs with an empty attribute are skipped. It expects Verify to have passed,
        /// because it parses the level text without checking it.
        /// </summary>
        private void Save()
        {
            PriceAdjustments.RemoveAll();

            // RowCount includes the blank rows at the end; the empty-price check drops them, so
            // the saved list has no gaps.
            for (int iRow = 0; iRow < dgvTable.RowCount; iRow++)
            {
                //get the price
                string strPrice = dgvTable.GetCellValue(iRow, 0, true);
                if (strPrice != "")
                {
                    //create an entry
                    AcbcPriceAdjustment adjCurrent = new AcbcPriceAdjustment()
                    {
                        Price = strPrice
                    };
                    //add the attribute/level combos to it
                    for (int iCol = 1; iCol < dgvTable.Columns.Count; iCol += 2)
                    {
                        string strAttNumber = dgvTable.GetCellValue(iRow, iCol, true);
                        if (strAttNumber != "")
                        {
                            string strLevelNumber = dgvTable.GetCellValue(iRow, iCol + 1, true);
                            // One-based text becomes zero-based indexes: attribute "2", level "3"
                            // is stored as (1, 2).
                            adjCurrent.AddAttLev((int.Parse(strAttNumber)) - 1, (int.Parse(strLevelNumber)) - 1);
                        }
                    }
                    PriceAdjustments.Add(adjCurrent);
                }
            }
        }

        /// <summary>
        /// Builds the columns and loads the data. The number of pairs is the largest of 1, the
        /// biggest combination count in the list, and 1 + AttMgr.Count. The grid then gets one
        /// price column plus two columns per pair.
        /// </summary>
        private void InitializeTableGrid()
        {
            this.Cursor = Cursors.WaitCursor;

            dgvTable.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            // These replace the designer's false values for adding and deleting rows.
            dgvTable.AllowUserToAddRows = true;
            dgvTable.AllowUserToDeleteRows = true;
            dgvTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            //determine how many col need to be displayed
            int iColCount = 1;
            for (int iPrice = 0; iPrice <= this.PriceAdjustments.Count - 1; iPrice++)
            {
                if (PriceAdjustments[iPrice].Count > iColCount)
                {
                    iColCount = PriceAdjustments[iPrice].Count;
                }
            }
            // Example: with 3 attributes and no entry holding more than 4 combinations, there are
            // 4 pairs, so 1 + 8 = 9 columns.
            if (iColCount < 1 + AttMgr.Count)
            {
                iColCount = 1 + AttMgr.Count;
            }

            //add the columns
            //----------------
            dgvTable.Columns.Add(new DataGridViewTextBoxColumn());
            for (int iCol = 0; iCol < iColCount * 2; iCol++)
            {
                dgvTable.Columns.Add(new DataGridViewTextBoxColumn());
            }

            //only allow the row height to be changed
            dgvTable.Columns[0].Resizable = DataGridViewTriState.False;
            // Columns 1 and 2 hold the first pair, which VerifyTableRow checks on every used row.
            // Their widths also set where the labels are placed below.
            dgvTable.Columns[1].Resizable = DataGridViewTriState.False;
            dgvTable.Columns[2].Resizable = DataGridViewTriState.False;

            //set the header text
            dgvTable.RowHeadersVisible = true;

            //the header for the first column
            dgvTable.Columns[0].HeaderText = "Price";

            dgvTable.Columns[1].HeaderText = "Attribute #";
            // The first pair is shaded AliceBlue and each later attribute column Cornsilk, to set
            // the two groups apart.
            dgvTable.Columns[1].DefaultCellStyle.BackColor = Color.AliceBlue;

            dgvTable.Columns[2].HeaderText = "Level #";
            dgvTable.Columns[2].DefaultCellStyle.BackColor = Color.AliceBlue;

            dgvTable.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.BottomLeft;
            // From column 3 on, odd columns are attributes and even columns are levels.
            // GetCellDescription, Save and VerifyTableRow use the same rule.
            for (int iCol = 3; iCol < dgvTable.ColumnCount; iCol++)
            {
                if (iCol % 2 == 1)
                {
                    dgvTable.Columns[iCol].HeaderText = "Attribute #";
                    dgvTable.Columns[iCol].DefaultCellStyle.BackColor = Color.Cornsilk;
                }
                else
                {
                    dgvTable.Columns[iCol].HeaderText = "Level #";
                }
            }

            //set up the label headers
            int x = dgvTable.Left + dgvTable.RowHeadersWidth;
            // The labels line up with the grid: lblPrice sits over the price column, lblTo over
            // the first pair, and lblCombo where column 3 begins. Each one is offset by adding
            // column widths to the grid's left edge plus its row header width.
            lblPrice.Left = x;
            x += dgvTable.Columns[0].Width;
            lblTo.Left = x;
            x += dgvTable.Columns[1].Width;
            x += dgvTable.Columns[2].Width;
            lblCombo.Left = x;

            //add the row space at least equal to the existing data rows plus the new row, or at least 10
            dgvTable.RowCount = Math.Max(this.PriceAdjustments.Count + 1, 10);
            // Entry i fills row i. RowCount was set above to at least Count + 1, so every entry
            // has a row.
            for (int iPrice = 0; iPrice < PriceAdjustments.Count; iPrice++)
            {
                //add the data
                int iRow = iPrice;
                dgvTable[0, iRow].Value = PriceAdjustments[iPrice].Price;
                for (int iCombo = 0; iCombo < (PriceAdjustments[iPrice].Count); iCombo++)
                {
                    int iAtt;
                    int iLev;
                    PriceAdjustments[iPrice].GetAttLev(iCombo, out iAtt, out iLev);

                    //+1 to prise and +2 to attribute and level since these are 1-based columns and we need to skip the price column
                    int iCol = 1 + (iCombo * 2);
                    // Example: combination 1 with attribute 0 and level 4 writes "1" into column 3
                    // and "5" into column 4.
                    dgvTable[iCol, iRow].Value = (iAtt + 1).ToString();
                    iCol++;
                    dgvTable[iCol, iRow].Value = (iLev + 1).ToString();
                }
            }

            this.Cursor = Cursors.Default;
            // RowCount is at least 10, so cell (0, 0) always exists. Making it current gives the
            // edit and paste commands a starting cell.
            dgvTable.CurrentCell = dgvTable[0, 0];
        }

        /// <summary>
        /// Stops at the first row that fails. That row has already shown its message and selected
        /// the bad cell.
        /// </summary>
        private bool Verify()
        {
            for (int iRow = 0; iRow < dgvTable.RowCount; iRow++)
            {
                if (!this.VerifyTableRow(iRow))
                {
                    return (false);
                }
            }

            return (true);
        }
        /// <summary>
        /// A fully blank row passes. Otherwise the price must be numeric (decimals, negatives and
        /// script are allowed). Columns 1-2 must hold an attribute from 1 to AttMgr.Count and a
        /// level within that attribute's LevelCount. Every later pair with either cell filled must
        /// be valid in the same way, and at least one later pair must be filled.
        /// </summary>
        private bool VerifyTableRow(int iRow)
        {

            //see if this row is blank by checking the first column, if so, it's ok
            int iCol;
            bool fValue = false;
            // Any cell with non-whitespace text marks the row as used, even a lone pair cell. The
            // price check then reports that row.
            for (iCol = 0; iCol < dgvTable.ColumnCount; iCol++)
            {
                if (dgvTable[iCol, iRow].Value != null)
                {
                    if (dgvTable[iCol, iRow].Value.ToString().Trim() != "")
                    {
                        fValue = true;
                        break;
                    }
                }
            }
            if (!fValue)
            {
                return (true);
            }

            NumericValidator check = new NumericValidator()
            {
                AllowDecimal = true,
                AllowEmpty = false,
                AllowNegative = true,
                AllowScript = true
            };
            //verify the price
            iCol = 0;
            check.Text = dgvTable.GetCellValue(iRow, iCol, true);
            if (!check.Verify())
            {
                dgvTable.CurrentCell = dgvTable[iCol, iRow];
                dgvTable.Focus();
                System.Windows.Forms.MessageBox.Show("There is an error with the price adjustment value.  " + check.LastError, m_strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return (false);
            }

            // The same validator is reused with tighter flags: attribute and level numbers must be
            // whole, non-negative and free of script.
            check.AllowDecimal = false;
            check.AllowNegative = false;
            check.AllowScript = false;

            //verify the attribute
            iCol = 1;
            string strVerify = dgvTable.GetCellValue(iRow, iCol, true);
            check.Text = strVerify;
            if (!check.VerifyBetween(1, AttMgr.Count))
            {
                dgvTable.CurrentCell = dgvTable[iCol, iRow];
                dgvTable.Focus();
                System.Windows.Forms.MessageBox.Show("There is an error with the attribute value that will receive the price adjustment.  " + check.LastError, m_strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return (false);
            }

            // The zero-based index picks which attribute's LevelCount limits the level in column
            // 2.
            int iAtt = int.Parse(strVerify) - 1;
            //verify the lev
            iCol = 2;
            check.Text = dgvTable.GetCellValue(iRow, iCol, true);
            if (!check.VerifyBetween(1, AttMgr[iAtt].LevelCount))
            {
                dgvTable.CurrentCell = dgvTable[iCol, iRow];
                dgvTable.Focus();
                System.Windows.Forms.MessageBox.Show("There is an error with the level value that will receive the price adjustment.  " + check.LastError, m_strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return (false);
            }


            //verify the attribute/level pairs
            bool fOneAttLev = false;
            // The column count is always odd (1 + 2 per pair), so iCol + 1 is always a valid level
            // column.
            for (iCol = 3; iCol < dgvTable.ColumnCount; iCol += 2)
            {
                //verify the attribute
                strVerify = (dgvTable.GetCellValue(iRow, iCol, true));
                string strVerify2 = (dgvTable.GetCellValue(iRow, iCol + 1, true));
                // A pair with only the level filled still goes through the attribute check and
                // fails there.
                if (strVerify != "" || strVerify2 != "")
                {
                    check.Text = strVerify;
                    if (!check.VerifyBetween(1, AttMgr.Count))
                    {
                        dgvTable.CurrentCell = dgvTable[iCol, iRow];
                        dgvTable.Focus();
                        System.Windows.Forms.MessageBox.Show("There is an error with an attribute value.  " + check.LastError, m_strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return (false);
                    }

                    iAtt = System.Convert.ToInt32(strVerify) - 1;

                    //verify the level
                    check.Text = strVerify2;
                    if (!check.VerifyBetween(1, AttMgr[iAtt].LevelCount))
                    {
                        dgvTable.CurrentCell = dgvTable[iCol + 1, iRow];
                        dgvTable.Focus();
                        System.Windows.Forms.MessageBox.Show("There is an error with a level value.  " + check.LastError, m_strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return (false);
                    }
                    fOneAttLev = true;
                }
            }

            //make sure there is at least one attribute/level pair in the row
            if (!fOneAttLev)
            {
                // Column 3 is the first optional pair. The filled columns 1-2 do not count toward
                // this rule, so the cursor is placed there.
                dgvTable.CurrentCell = dgvTable[3, iRow];
                dgvTable.Focus();
                System.Windows.Forms.MessageBox.Show("Please enter an attribute value.", m_strCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return (false);
            }
            return (true);
        }
        #endregion

        #region " Designer "

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(dlgPriceAdjustments));
            this.ToolTipMain = new ToolTip(this.components);
            this.cmdDeleteRow = new Button();
            this.cmdAddRows = new Button();
            this.cmdHelp = new Button();
            this.cmdEditText = new Button();
            this.cmdCopy = new Button();
            this.cmdCut = new Button();
            this.cmdPaste = new Button();
            this.cmdOK = new Button();
            this.cmdCancel = new Button();
            this.dgvTable = new DataGridView();
            this.lblTo = new Label();
            this.lblPrice = new Label();
            this.lblCombo = new Label();
            ((ISupportInitialize)this.dgvTable).BeginInit();
            this.SuspendLayout();

            //cmdDeleteRow
            this.cmdDeleteRow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdDeleteRow.BackColor = SystemColors.Control;
            this.cmdDeleteRow.Cursor = Cursors.Default;
            this.cmdDeleteRow.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdDeleteRow.ForeColor = SystemColors.ControlText;
            this.cmdDeleteRow.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
            this.cmdDeleteRow.Location = new Point(464, 280);
            this.cmdDeleteRow.Name = "cmdDeleteRow";
            this.cmdDeleteRow.RightToLeft = RightToLeft.No;
            this.cmdDeleteRow.Size = new Size(33, 33);
            this.cmdDeleteRow.TabIndex = 9;
            this.cmdDeleteRow.TextAlign = ContentAlignment.BottomCenter;
            this.cmdDeleteRow.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdDeleteRow, "Delete Row");
            this.cmdDeleteRow.UseVisualStyleBackColor = true;
            this.cmdDeleteRow.Click += new EventHandler(this.cmdDeleteRow_Click);

            //cmdAddRows
            this.cmdAddRows.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdAddRows.BackColor = SystemColors.Control;
            this.cmdAddRows.Cursor = Cursors.Default;
            this.cmdAddRows.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdAddRows.ForeColor = SystemColors.ControlText;
            this.cmdAddRows.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_add_24;
            this.cmdAddRows.Location = new Point(464, 240);
            this.cmdAddRows.Name = "cmdAddRows";
            this.cmdAddRows.RightToLeft = RightToLeft.No;
            this.cmdAddRows.Size = new Size(33, 33);
            this.cmdAddRows.TabIndex = 8;
            this.cmdAddRows.TextAlign = ContentAlignment.BottomCenter;
            this.cmdAddRows.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdAddRows, "Add Rows");
            this.cmdAddRows.UseVisualStyleBackColor = true;
            this.cmdAddRows.Click += new EventHandler(this.cmdAddRows_Click);

            //cmdHelp
            this.cmdHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cmdHelp.BackColor = SystemColors.Control;
            this.cmdHelp.Cursor = Cursors.Default;
            this.cmdHelp.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdHelp.ForeColor = SystemColors.ControlText;
            this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this.cmdHelp.Location = new Point(8, 328);
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.RightToLeft = RightToLeft.No;
            this.cmdHelp.Size = new Size(25, 25);
            this.cmdHelp.TabIndex = 10;
            this.cmdHelp.TextAlign = ContentAlignment.BottomCenter;
            this.cmdHelp.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdHelp, "Help");
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new EventHandler(this.cmdHelp_Click);

            //cmdEditText
            this.cmdEditText.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdEditText.BackColor = SystemColors.Control;
            this.cmdEditText.Cursor = Cursors.Default;
            this.cmdEditText.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdEditText.ForeColor = SystemColors.ControlText;
            this.cmdEditText.Image = global::LighthouseStudio.Core.Properties.Resources.tool_pencil_24;
            this.cmdEditText.Location = new Point(464, 32);
            this.cmdEditText.Name = "cmdEditText";
            this.cmdEditText.RightToLeft = RightToLeft.No;
            this.cmdEditText.Size = new Size(33, 33);
            this.cmdEditText.TabIndex = 4;
            this.cmdEditText.TextAlign = ContentAlignment.BottomCenter;
            this.cmdEditText.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdEditText, "Edit Text");
            this.cmdEditText.UseVisualStyleBackColor = true;
            this.cmdEditText.Click += new EventHandler(this.cmdEditText_Click);

            //cmdCopy
            this.cmdCopy.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdCopy.BackColor = SystemColors.Control;
            this.cmdCopy.Cursor = Cursors.Default;
            this.cmdCopy.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdCopy.ForeColor = SystemColors.ControlText;
            this.cmdCopy.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_24;
            this.cmdCopy.Location = new Point(464, 136);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.RightToLeft = RightToLeft.No;
            this.cmdCopy.Size = new Size(33, 33);
            this.cmdCopy.TabIndex = 6;
            this.cmdCopy.TextAlign = ContentAlignment.BottomCenter;
            this.cmdCopy.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdCopy, "Copy");
            this.cmdCopy.UseVisualStyleBackColor = true;
            this.cmdCopy.Click += new EventHandler(this.cmdCopy_Click);

            //cmdCut
            this.cmdCut.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdCut.BackColor = SystemColors.Control;
            this.cmdCut.Cursor = Cursors.Default;
            this.cmdCut.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdCut.ForeColor = SystemColors.ControlText;
            this.cmdCut.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_24;
            this.cmdCut.Location = new Point(464, 96);
            this.cmdCut.Name = "cmdCut";
            this.cmdCut.RightToLeft = RightToLeft.No;
            this.cmdCut.Size = new Size(33, 33);
            this.cmdCut.TabIndex = 5;
            this.cmdCut.TextAlign = ContentAlignment.BottomCenter;
            this.cmdCut.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdCut, "Cut");
            this.cmdCut.UseVisualStyleBackColor = true;
            this.cmdCut.Click += new EventHandler(this.cmdCut_Click);

            //cmdPaste
            this.cmdPaste.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmdPaste.BackColor = SystemColors.Control;
            this.cmdPaste.Cursor = Cursors.Default;
            this.cmdPaste.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdPaste.ForeColor = SystemColors.ControlText;
            this.cmdPaste.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_24;
            this.cmdPaste.Location = new Point(464, 176);
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.RightToLeft = RightToLeft.No;
            this.cmdPaste.Size = new Size(33, 33);
            this.cmdPaste.TabIndex = 7;
            this.cmdPaste.TextAlign = ContentAlignment.BottomCenter;
            this.cmdPaste.TextImageRelation = TextImageRelation.ImageAboveText;
            this.ToolTipMain.SetToolTip(this.cmdPaste, "Paste");
            this.cmdPaste.UseVisualStyleBackColor = true;
            this.cmdPaste.Click += new EventHandler(this.cmdPaste_Click);

            //cmdOK
            this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdOK.BackColor = SystemColors.Control;
            this.cmdOK.Cursor = Cursors.Default;
            this.cmdOK.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdOK.ForeColor = SystemColors.ControlText;
            this.cmdOK.Location = new Point(304, 329);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.RightToLeft = RightToLeft.No;
            this.cmdOK.Size = new Size(89, 25);
            this.cmdOK.TabIndex = 11;
            this.cmdOK.Text = "&OK";
            this.cmdOK.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);

            //cmdCancel
            this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdCancel.BackColor = SystemColors.Control;
            this.cmdCancel.Cursor = Cursors.Default;
            this.cmdCancel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmdCancel.ForeColor = SystemColors.ControlText;
            this.cmdCancel.Location = new Point(408, 329);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.RightToLeft = RightToLeft.No;
            this.cmdCancel.Size = new Size(89, 25);
            this.cmdCancel.TabIndex = 12;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.TextImageRelation = TextImageRelation.ImageAboveText;
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new EventHandler(this.cmdCancel_Click);

            //dgvTable
            this.dgvTable.AllowUserToAddRows = false;
            this.dgvTable.AllowUserToDeleteRows = false;
            this.dgvTable.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTable.Location = new Point(8, 32);
            this.dgvTable.Name = "dgvTable";
            this.dgvTable.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dgvTable.Size = new Size(450, 290);
            this.dgvTable.TabIndex = 3;
            this.dgvTable.CellEnter += new DataGridViewCellEventHandler(this.dgvTable_CellEnter);
            this.dgvTable.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgvTable_CellFormatting);
            this.dgvTable.KeyDown += new KeyEventHandler(this.dgvTable_KeyDown);

            //lblTo
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new Point(116, 16);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new Size(23, 13);
            this.lblTo.TabIndex = 1;
            this.lblTo.Text = "To:";

            //lblPrice
            this.lblPrice.AutoSize = true;
            this.lblPrice.Location = new Point(12, 16);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new Size(74, 13);
            this.lblPrice.TabIndex = 0;
            this.lblPrice.Text = "Add this price:";

            //lblCombo
            this.lblCombo.AutoSize = true;
            this.lblCombo.Location = new Point(278, 16);
            this.lblCombo.Name = "lblCombo";
            this.lblCombo.Size = new Size(130, 13);
            this.lblCombo.TabIndex = 2;
            this.lblCombo.Text = "If this combination occurs:";

            //dlgPriceAdjustments
            this.AutoScaleBaseSize = new Size(5, 13);
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(514, 367);
            this.ControlBox = false;
            this.Controls.Add(this.lblTo);
            this.Controls.Add(this.lblPrice);
            this.Controls.Add(this.lblCombo);
            this.Controls.Add(this.dgvTable);
            this.Controls.Add(this.cmdDeleteRow);
            this.Controls.Add(this.cmdAddRows);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdHelp);
            this.Controls.Add(this.cmdEditText);
            this.Controls.Add(this.cmdCopy);
            this.Controls.Add(this.cmdCut);
            this.Controls.Add(this.cmdPaste);
            this.Cursor = Cursors.Default;
            this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(522, 401);
            this.Name = "dlgPriceAdjustments";
            this.RightToLeft = RightToLeft.No;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Price Adjustments";
            this.FormClosed += new FormClosedEventHandler(this.dlgPriceAdjustments_FormClosed);
            this.Load += new EventHandler(this.dlgPriceAdjustments_Load);
            this.HelpRequested += new HelpEventHandler(this.dlgPriceAdjustments_HelpRequested);
            ((ISupportInitialize)this.dgvTable).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
