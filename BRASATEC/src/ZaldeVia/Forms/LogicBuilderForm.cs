/*
 * Dialog that builds one filter from rows of data field, operator, value and And/Or, checks the
 * rows, and joins them into a single logic string. The caller must set DataInfo and OrderedKeys
 * before showing it, because the first activation fills the field list from OrderedKeys and every
 * field lookup goes through DataInfo. While the user edits, combo events keep each row's value
 * cell in step with its field and operator and add rows as connectors are chosen. OK checks the
 * name and rows in order, builds the logic text, adds the new Filter to FilterManager, registers
 * the name and closes the dialog with DialogResult.OK.
 */
namespace BRASATEC.ZaldeVia.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using FarPoint.Win.Spread;
    using FarPoint.Win.Spread.CellType;
    using BRASATEC.Extensions.Core;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Controls;
    using BRASATEC.ZaldeVia.Extensions;
    using BRASATEC.ZaldeVia.Interfaces;
    using BRASATEC.ZaldeVia.Modules;

    /// <summary>
    /// Modal dialog whose result is OK only after a filter has been added to FilterManager.Filters;
    /// the Cancel button carries DialogResult.Cancel from the designer settings.
    /// </summary>
    public class LogicBuilderForm : Form
    {
        /// <summary>
        /// Readonly and set to true, so in the Activated handler m_bLoading alone decides whether
        /// loading runs.
        /// </summary>
        private readonly bool m_bHasNotLoaded = true;

        private bool m_bLoading;
        /// <summary>
        /// Column indexes of the sheet. They must match the column order set up in
        /// InitializeComponent: field, operator, value, And/Or.
        /// </summary>
        private const int BasicFieldColumn = 0;
        private const int BasicOperColumn = 1;
        private const int BasicValueColumn = 2;
        private const int BasicCollColumn = 3;

        private System.ComponentModel.IContainer components = null;
        private Button cmdDeleteRow;
        private Button cmdOK;
        public NameMaskEdit ctlBasicName;
        private Button cmdClose;
        private Label label6;
        private FpSpread fpBasicLogic;
        private SheetView fpBasicLogic_Sheet;
        private Label lblBasicName;
        private TextBox txtBasicComment;
        private Label lblBasicComment;

        internal Label lblLogicBuilderDataFieldRefType;

        public LogicBuilderForm()
        {
            this.InitializeComponent();

            // Filters accepted by OK are appended to this manager's Filters list.
            this.FilterManager = new FilterManager(GlobalVariablesSingleton.EventManager);
        }

        /// <summary>
        /// Created once in the constructor and never replaced, so a caller can read the new filter
        /// from it after the dialog returns.
        /// </summary>
        internal FilterManager FilterManager { get; }

        /// <summary>
        /// Raised for a selection change in any combo cell. The type label is refreshed first, then
        /// the changed column decides the work: a field swaps the value cell's type, an operator
        /// locks or unlocks the value, and an And/Or may append a row.
        /// </summary>
        private void fpBasicLogic_ComboSelChange(object sender, EditorNotifyEventArgs e)
        {
            // The type label follows whichever row's field is set, for a change in any column.
            var sDataField = this.fpBasicLogic_Sheet.GetCellText(e.Row, BasicFieldColumn, true);
            if (sDataField != "")
            {
                // The DataInfo indexer throws when the cell text is not a key, so DataInfo and
                // OrderedKeys must be set before the form is shown.
                var di = this.DataInfo[sDataField];
                this.lblLogicBuilderDataFieldRefType.Text = "Selected type: " +
                                                            di.DataType.ToDescription();
            }


            switch (e.Column)
            {
                case BasicFieldColumn:
                {
                    string sField = this.fpBasicLogic_Sheet.GetCellText(e.Row, e.Column, true);
                    if (sField != "")
                    {
                        var di = this.DataInfo[sField];
                        // A field whose owner returns value labels gets a per-cell combo that
                        // overrides the column's text cell type.
                        IList<ExportSymbol.ValueLabel> values = di.Owner?.GetValueLabels(GlobalVariablesSingleton.Study, sField);
                        if (values != null)
                        {
                            var newEnumType = new ComboBoxCellType();
                            // With EditorValue set to Index, the cell's Value holds the chosen
                            // item's position, which cmdOK_Click maps back to a coded value
                            // through ItemData.
                            newEnumType.EditorValue = EditorValue.Index;
                            newEnumType.MaxDrop = 25;
                            newEnumType.Items = values.Select(x => x.Label).ToArray();
                            // ItemData holds each label's coded value as text, paired with Items
                            // by position.
                            newEnumType.ItemData = values.Select(x => x.Value.ToString()).ToArray();
                            this.fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].CellType = newEnumType;
                            // Clears the value so a choice made under a previous field does not
                            // carry over to the new list of labels.
                            this.fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].ResetValue();
                        }
                        else
                        {
                            // The cell is replaced only when it is not already a text cell. A
                            // value typed for one field without labels survives a switch to
                            // another such field, but a previous label choice is cleared.
                            if (!(this.fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].CellType is TextCellType
                            ))
                            {
                                this.fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].CellType = new TextCellType();
                                this.fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].Value = "";
                            }
                        }
                    }
                }
                    break;
                case BasicOperColumn:
                {
                    string sOper = this.fpBasicLogic_Sheet.GetCellText(e.Row, e.Column, true);
                    // The blank-test operators clear and lock the value cell. The lock only takes
                    // effect because the sheet is protected in LoadForm.
                    if (sOper == "IS BLANK" || sOper == "IS NOT BLANK")
                    {
                        this.fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].ResetValue();


                        this.fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].Locked = true;
                    }
                    else
                    {
                        // Any other operator unlocks the cell again, so switching from a blank
                        // test back to a comparison allows typing a value.
                        this.fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].Locked = false;
                    }
                }
                    break;
                case BasicCollColumn:
                    // A new empty row is appended only when an And/Or is chosen on the current
                    // last row. This keeps one open row at the end for the next condition.
                    if (e.Row == this.fpBasicLogic_Sheet.RowCount - 1 &&
                        this.fpBasicLogic_Sheet.GetCellText(e.Row, e.Column, true) != "" &&
                        this.fpBasicLogic_Sheet.RowCount == e.Row + 1)
                    {
                        this.fpBasicLogic_Sheet.RowCount++;
                    }
                    break;
            }
        }

        private void cmdReset_Click(object sender, EventArgs e)
        {
            this.ctlBasicName.Text = "";
            this.txtBasicComment.Text = "";

            // Resetting to one row drops all extra rows before the remaining row is cleared.
            this.fpBasicLogic_Sheet.RowCount = 1;
            this.ClearRow(0);
        }

        private void cmdDeleteRow_Click(object sender, EventArgs e)
        {
            // Returns false when nothing is selected. Otherwise the start row and count are passed
            // to RemoveRows as one block.
            if (!this.fpBasicLogic_Sheet.GetSelectedRows(out var iStartRow, out var iRowCount))
            {
                MessageBox.Show("Please select one or more rows to remove.", "Lighthouse Studio", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return;
            }

            this.fpBasicLogic_Sheet.RemoveRows(iStartRow, iRowCount);

            // The sheet always keeps at least one row to type into.
            if (this.fpBasicLogic_Sheet.RowCount == 0)
            {
                this.fpBasicLogic_Sheet.RowCount = 1;
            }
        }

        /// <summary>
        /// Only cell values are reset. A per-cell combo or a Locked flag that ComboSelChange set on
        /// the value cell stays in place.
        /// </summary>
        private void ClearRow(int iRow)
        {
            this.fpBasicLogic_Sheet.Cells[iRow, BasicFieldColumn].ResetValue();
            this.fpBasicLogic_Sheet.Cells[iRow, BasicOperColumn].ResetValue();
            this.fpBasicLogic_Sheet.Cells[iRow, BasicValueColumn].ResetValue();
            this.fpBasicLogic_Sheet.Cells[iRow, BasicCollColumn].ResetValue();
        }

        private void StepFilters_Activated(object sender, EventArgs e)
        {
            // m_bLoading is set here and never cleared, so loading runs only on the first
            // activation. Later activations, such as returning from the progress dialog, return at
            // once.
            if (!this.m_bHasNotLoaded || this.m_bLoading)
            {
                return;
            }

            this.m_bLoading = true;

            var oProgressForm = new TextProgressForm
            {
                Text = "Loading Filter Builder",
                ProgressBarStyle = ProgressBarStyle.Continuous,
                RunMode = ApartmentState.STA
            };
            // The load runs inside the modal progress form in STA mode, since it touches Windows
            // Forms and spreadsheet objects.
            oProgressForm.Action = () =>
            {
                this.LoadForm(oProgressForm);
            };
            // ShowDialog returns only when the progress form closes, so the sheet setup in
            // LoadForm is complete before the user can edit cells.
            oProgressForm.ShowDialog();
        }

        /// <summary>
        /// Does the sheet setup for the first activation and reports its steps through the progress
        /// callback. It replaces the field column's combo, sets index mode on the other combos, and
        /// turns on sheet protection.
        /// </summary>
        private void LoadForm(IReportProgress oCallback)
        {
            oCallback.SendMessage("Loading data field information");

            var naturalComparer =
                new NaturalStringComparer(); // Natural compare should be case insensitive for browsing

            oCallback.SendProgress(25);

            #region Basic Logic

            oCallback.SendMessage("Loading basic tab");

            // Field choices come from OrderedKeys in that order. Each item's text must also be a
            // DataInfo key for the lookups elsewhere.
            var comboBoxCellType = new ComboBoxCellType
            {
                EditorValue = EditorValue.Index,
                Items = this.OrderedKeys,
                Editable = false,
                AutoSearch = FarPoint.Win.AutoSearch.SingleCharacter,
                MaxDrop = 25
            };

            // Replaces the field combo created by the designer. GetCellText reads each cell's
            // display text, not its stored index, so lookups elsewhere depend on the item text.
            this.fpBasicLogic_Sheet.Columns[BasicFieldColumn].CellType = comboBoxCellType;
            (this.fpBasicLogic_Sheet.Columns[BasicOperColumn].CellType as ComboBoxCellType)
            .EditorValue = EditorValue.Index;

            this.fpBasicLogic_Sheet.LockBackColor = System.Drawing.SystemColors.Control;
            // Protection makes the Locked flag on value cells take effect. LockBackColor greys
            // those locked cells.
            this.fpBasicLogic_Sheet.Protect = true;

            var txt = new TextCellType();
            // This is the column default. Per-cell types set in ComboSelChange override it for
            // single rows.
            this.fpBasicLogic_Sheet.Columns[BasicValueColumn].CellType = txt;

            (this.fpBasicLogic_Sheet.Columns[BasicCollColumn].CellType as ComboBoxCellType).EditorValue =
                EditorValue.Index;

            #endregion
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // The name is checked before any row, so an invalid name stops the save even when
            // every row is valid.
            var nManager = (NameManager) GlobalVariablesSingleton.EventManager.GetListener("NameManager");
            string sName = this.ctlBasicName.Text;
            string sType = "";
            // When Verify fails, it fills sType with the reason, which is added to the message.
            if (!nManager.Verify(sName, ENameType.Enum.FILTER, ref sType))
            {
                MessageBox.Show("Please enter a valid name.  " + sType, "Lighthouse Studio", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                this.ctlBasicName.Focus();
                return;
            }

            // Collects, in sheet order, the indexes of rows that pass every per-row check. Only
            // these rows are used for connector checks and for building the logic.
            var iRows = new List<int>(this.fpBasicLogic_Sheet.RowCount);

            for (int iRow = 0; iRow < this.fpBasicLogic_Sheet.RowCount; iRow++)
            {
                // For each row the checks run in this order: field present, operator allowed for
                // the type, operator present, value present. The first failure shows a message,
                // moves focus to the offending cell and ends the save, so later rows are not
                // checked.
                string sField = this.fpBasicLogic_Sheet.GetCellText(iRow, BasicFieldColumn, true);
                string sOper = this.fpBasicLogic_Sheet.GetCellText(iRow, BasicOperColumn, true);
                string sValue = this.fpBasicLogic_Sheet.GetCellText(iRow, BasicValueColumn, true);
                string sColl = this.fpBasicLogic_Sheet.GetCellText(iRow, BasicCollColumn, true);

                // A row with nothing in any column is skipped silently. A row with any other
                // column filled but no field stops the save and moves focus to that row's field
                // cell.
                if (sField == "")
                {
                    if (sOper != "" || sValue != "" || sColl != "")
                    {
                        MessageBox.Show("A data field is required.  Please choose a data field or remove the row.",
                            "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.fpBasicLogic.Focus();
                        this.fpBasicLogic_Sheet.SetActiveCell(iRow, BasicFieldColumn);
                        return;
                    }

                    continue;
                }

                // A field text that is not a DataInfo key throws here, so the field list and
                // DataInfo must agree.
                string sDataType = this.DataInfo[sField].DataType.ToDescription();

                // The type is compared through its description text, so INTEGER and NUMERIC fields
                // reject the text-only operators.
                if (sDataType == EDataType.Enum.INTEGER.ToDescription() ||
                    sDataType == EDataType.Enum.NUMERIC.ToDescription())
                {
                    if (sOper == "CONTAINS" || sOper == "DOES NOT CONTAIN")
                    {
                        MessageBox.Show(
                            sDataType +
                            " types cannot be used with the CONTAINS or DOES NOT CONTAIN operators.  Please choose a new operator.",
                            "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.fpBasicLogic.Focus();
                        this.fpBasicLogic_Sheet.SetActiveCell(iRow, BasicOperColumn);
                        return;
                    }
                }

                // A row with a field but no operator fails here. An empty operator matches neither
                // CONTAINS form, so it passes the type check above.
                if (sOper == "")
                {
                    MessageBox.Show("An operator is required.  Please choose an operator.", "Lighthouse Studio",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.fpBasicLogic.Focus();
                    this.fpBasicLogic_Sheet.SetActiveCell(iRow, BasicOperColumn);
                    return;
                }

                // IS BLANK and IS NOT BLANK take no value. Every other operator requires one.
                if (sOper != "IS BLANK" && sOper != "IS NOT BLANK" && sValue == "")
                {
                    MessageBox.Show("A value is required.  Please enter a value.", "Lighthouse Studio",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.fpBasicLogic.Focus();
                    this.fpBasicLogic_Sheet.SetActiveCell(iRow, BasicValueColumn);
                    return;
                }

                iRows.Add(iRow);
            }


            // Connectors are checked only across the rows kept above, so wholly blank rows in
            // between are ignored. Every kept row except the last needs AND or OR, and the last
            // kept row must have none.
            for (int i = 0; i < iRows.Count; i++)
            {
                int iRow = iRows[i];

                string sColl = this.fpBasicLogic_Sheet.GetCellText(iRow, BasicCollColumn, true);
                if (i < iRows.Count - 1)
                {
                    if (sColl == "")
                    {
                        MessageBox.Show("And/Or is required.  Please enter a value.", "Lighthouse Studio",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.fpBasicLogic.Focus();
                        this.fpBasicLogic_Sheet.SetActiveCell(iRow, BasicCollColumn);
                        return;
                    }
                }
                else
                {
                    if (sColl != "")
                    {
                        MessageBox.Show("And/Or must be blank for the last row.", "Lighthouse Studio",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.fpBasicLogic.Focus();
                        this.fpBasicLogic_Sheet.SetActiveCell(iRow, BasicCollColumn);
                        return;
                    }
                }
            }

            // This check comes after the connector loop, which does nothing when no rows were
            // kept.
            if (iRows.Count == 0)
            {
                MessageBox.Show("Please enter logic for the filter.", "Lighthouse Studio", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                this.fpBasicLogic.Focus();
                return;
            }

            // The filter is built only after all checks pass, so a failed check leaves
            // FilterManager unchanged.
            var filter = new Filter {Name = sName, Comment = this.txtBasicComment.Text};

            foreach (int iRow in iRows)
            {
                string sField = this.fpBasicLogic_Sheet.GetCellText(iRow, BasicFieldColumn, true);
                string sOper = this.fpBasicLogic_Sheet.GetCellText(iRow, BasicOperColumn, true);
                string sValue = this.fpBasicLogic_Sheet.GetCellText(iRow, BasicValueColumn, true);
                string sColl = this.fpBasicLogic_Sheet.GetCellText(iRow, BasicCollColumn, true);

                string sLogic;
                switch (sOper)
                {
                    case "CONTAINS":
                        // The value is wrapped in double quotes as text. The comparison form in
                        // the default branch inserts it without quotes.
                        sLogic = "CONTAINS(" + sField + ", \"" + sValue + "\")";
                        break;
                    case "DOES NOT CONTAIN":
                        sLogic = "NOT CONTAINS(" + sField + ", \"" + sValue + "\")";
                        break;
                    case "IS BLANK":
                        sLogic = "BLANK(" + sField + ")";
                        break;
                    case "IS NOT BLANK":
                        sLogic = "NOT BLANK(" + sField + ")";
                        break;
                    default:
                        // The cell type is read per cell, so only rows whose field had value
                        // labels take this path. Typed values are used as entered.
                        var cmbValue = this.fpBasicLogic_Sheet.Cells[iRow, BasicValueColumn].CellType as ComboBoxCellType;
                        if (cmbValue != null)
                        {
                            // The value cell's combo stores the item index, because EditorValue is
                            // Index, so the index is mapped back through ItemData to the coded
                            // value. For example, with labels "Male" and "Female" and values 1 and
                            // 2, picking "Female" stores index 1 and emits "2", not the label.
                            int item = (int) this.fpBasicLogic_Sheet.Cells[iRow, BasicValueColumn].Value;
                            sValue = cmbValue.ItemData[item];
                        }

                        // For field Q1, operator ">=" and value 3, this gives "(Q1 >= 3)".
                        sLogic = "(" + sField + " " + sOper + " " + sValue + ")";
                        break;
                }

                // Each piece is followed by its And/Or and a space, so the last row, whose And/Or
                // is blank, leaves trailing spaces that the Trim below removes. Two rows give "(Q1
                // = 5) AND (Q2 > 3)".
                filter.Logic += sLogic + " " + sColl + " ";
            }

            // Removes the spaces left after the last piece and its blank And/Or. For one row "(Q1
            // = 5)" the text before trimming is "(Q1 = 5)  ".
            filter.Logic = filter.Logic.Trim();
            // Only a single comparison row such as "(Q1 = 5)" matches the outer-parentheses
            // pattern and becomes "Q1 = 5". CONTAINS and BLANK forms do not start with "(" and are
            // left as built.
            if (iRows.Count == 1)
            {
                var result = Regex.Match(filter.Logic, @"^\((.+)\)$");
                // A failed Match has an empty Value, so this tests whether the whole string sits
                // inside outer parentheses.
                if (result.Value != string.Empty)
                {
                    filter.Logic = result.Groups[1].Value;
                }
            }

            // The filter is stored before the name is registered. Setting DialogResult then closes
            // the dialog.
            this.FilterManager.Filters.Add(filter);

            sType = "";
            // Registers the name that was verified at the start. sType is cleared because it is
            // passed by ref.
            nManager.AddNameIfVerified(sName, ENameType.Enum.FILTER, ref sType);
            this.DialogResult = DialogResult.OK;
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            // cmdClose also has DialogResult.Cancel, so the dialog ends with Cancel and no filter
            // is added.
            this.Close();
        }

        /// <summary>
        /// Keeps the type label in step with the row that receives focus, which ComboSelChange
        /// covers only when a combo value changes.
        /// </summary>
        private void fpBasicLogic_EnterCell(object sender, EnterCellEventArgs e)
        {
            // Reset first so that entering a row with no field shows no type instead of the
            // previous row's type.
            lblLogicBuilderDataFieldRefType.Text = "Selected type: ";
            // Column 0 is the field column, the same index as BasicFieldColumn.
            var sDataField = fpBasicLogic_Sheet.GetCellText(e.Row, 0, true);
            if (sDataField != "")
            {
                var di = DataInfo[sDataField];
                lblLogicBuilderDataFieldRefType.Text = "Selected type: " +
                                                       di.DataType.ToDescription();
            }
        }

        /// <summary>
        /// Maps each field name, as shown in the field combo, to its type and owner. It is read by
        /// ComboSelChange, EnterCell and cmdOK_Click, so it must be set before the user can edit.
        /// </summary>
        internal Dictionary<string, DataInfo> DataInfo { get; set; }

        /// <summary>
        /// Gives the field combo its items and their order. It is copied into the combo only on the
        /// first activation, so a later change does not reach the sheet.
        /// </summary>
        internal string[] OrderedKeys { get; set; }

        /// <summary>
        /// Disposes the designer's component container when called from Dispose, then lets the base
        /// form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var comboBoxCellType1 = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
            var comboBoxCellType2 = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
            var textCellType1 = new FarPoint.Win.Spread.CellType.TextCellType();
            var comboBoxCellType3 = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
            this.cmdDeleteRow = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.ctlBasicName = new BRASATEC.ZaldeVia.Controls.NameMaskEdit();
            this.cmdClose = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.fpBasicLogic = new FarPoint.Win.Spread.FpSpread();
            this.fpBasicLogic_Sheet = new FarPoint.Win.Spread.SheetView();
            this.lblBasicName = new System.Windows.Forms.Label();
            this.txtBasicComment = new System.Windows.Forms.TextBox();
            this.lblBasicComment = new System.Windows.Forms.Label();
            this.lblLogicBuilderDataFieldRefType = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.fpBasicLogic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpBasicLogic_Sheet)).BeginInit();
            this.SuspendLayout();
            //
            // cmdDeleteRow
            //
            this.cmdDeleteRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDeleteRow.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDeleteRow.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdDeleteRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdDeleteRow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdDeleteRow.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
            this.cmdDeleteRow.Location = new System.Drawing.Point(702, 42);
            this.cmdDeleteRow.Name = "cmdDeleteRow";
            this.cmdDeleteRow.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdDeleteRow.Size = new System.Drawing.Size(33, 33);
            this.cmdDeleteRow.TabIndex = 12;
            this.cmdDeleteRow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.cmdDeleteRow.UseVisualStyleBackColor = true;
            this.cmdDeleteRow.Click += new System.EventHandler(this.cmdDeleteRow_Click);
            //
            // cmdOK
            //
            this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOK.Location = new System.Drawing.Point(531, 338);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(99, 25);
            this.cmdOK.TabIndex = 13;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            //
            // ctlBasicName
            //
            this.ctlBasicName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlBasicName.Location = new System.Drawing.Point(89, 8);
            this.ctlBasicName.Name = "ctlBasicName";
            this.ctlBasicName.Size = new System.Drawing.Size(301, 20);
            this.ctlBasicName.TabIndex = 9;
            //
            // cmdClose
            //
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Location = new System.Drawing.Point(636, 338);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(99, 25);
            this.cmdClose.TabIndex = 15;
            this.cmdClose.Text = "Cancel";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            //
            // label6
            //
            this.label6.Location = new System.Drawing.Point(12, 42);
            this.label6.Name = "label6";
            this.label6.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.label6.Size = new System.Drawing.Size(73, 17);
            this.label6.TabIndex = 10;
            this.label6.Text = "Logic";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // fpBasicLogic
            //
            this.fpBasicLogic.AccessibleDescription = "fpBasicLogic, Sheet1, Row 0, Column 0, ";
            this.fpBasicLogic.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fpBasicLogic.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpBasicLogic.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpBasicLogic.Location = new System.Drawing.Point(89, 39);
            this.fpBasicLogic.Name = "fpBasicLogic";
            this.fpBasicLogic.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpBasicLogic.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpBasicLogic_Sheet});
            this.fpBasicLogic.Size = new System.Drawing.Size(607, 239);
            this.fpBasicLogic.TabIndex = 11;
            this.fpBasicLogic.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
            this.fpBasicLogic.EnterCell += new FarPoint.Win.Spread.EnterCellEventHandler(this.fpBasicLogic_EnterCell);
            this.fpBasicLogic.ComboSelChange += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.fpBasicLogic_ComboSelChange);
            //
            // fpBasicLogic_Sheet
            //
            this.fpBasicLogic_Sheet.Reset();
            this.fpBasicLogic_Sheet.SheetName = "Sheet1";
            // Formulas and custom names must be loaded with R1C1 reference style
            this.fpBasicLogic_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.fpBasicLogic_Sheet.ColumnCount = 4;
            this.fpBasicLogic_Sheet.RowCount = 1;
            this.fpBasicLogic_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Data Field";
            this.fpBasicLogic_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "Operator";
            this.fpBasicLogic_Sheet.ColumnHeader.Cells.Get(0, 2).Value = "Value";
            this.fpBasicLogic_Sheet.ColumnHeader.Cells.Get(0, 3).Value = "And/Or";
            comboBoxCellType1.AutoSearch = FarPoint.Win.AutoSearch.SingleCharacter;
            comboBoxCellType1.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.Normal, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.Left, FarPoint.Win.VerticalAlignment.Bottom);
            comboBoxCellType1.ButtonAlign = FarPoint.Win.ButtonAlign.Left;
            comboBoxCellType1.EditorValue = FarPoint.Win.Spread.CellType.EditorValue.Index;
            comboBoxCellType1.MaxDrop = 25;
            this.fpBasicLogic_Sheet.Columns.Get(0).CellType = comboBoxCellType1;
            this.fpBasicLogic_Sheet.Columns.Get(0).Label = "Data Field";
            this.fpBasicLogic_Sheet.Columns.Get(0).Width = 189F;
            comboBoxCellType2.AutoSearch = FarPoint.Win.AutoSearch.SingleCharacter;
            comboBoxCellType2.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.Normal, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.Left, FarPoint.Win.VerticalAlignment.Bottom);
            comboBoxCellType2.ButtonAlign = FarPoint.Win.ButtonAlign.Left;
            comboBoxCellType2.Items = new string[] {
        "=",
        "<>",
        ">",
        ">=",
        "<",
        "<=",
        "CONTAINS",
        "DOES NOT CONTAIN",
        "IS BLANK",
        "IS NOT BLANK"};
            comboBoxCellType2.MaxDrop = 25;
            this.fpBasicLogic_Sheet.Columns.Get(1).CellType = comboBoxCellType2;
            this.fpBasicLogic_Sheet.Columns.Get(1).Label = "Operator";
            this.fpBasicLogic_Sheet.Columns.Get(1).Width = 110F;
            textCellType1.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.Normal, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.Left, FarPoint.Win.VerticalAlignment.Bottom);
            this.fpBasicLogic_Sheet.Columns.Get(2).CellType = textCellType1;
            this.fpBasicLogic_Sheet.Columns.Get(2).Label = "Value";
            this.fpBasicLogic_Sheet.Columns.Get(2).Width = 116F;
            comboBoxCellType3.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.Normal, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.Left, FarPoint.Win.VerticalAlignment.Bottom);
            comboBoxCellType3.ButtonAlign = FarPoint.Win.ButtonAlign.Left;
            comboBoxCellType3.Items = new string[] {
        "",
        "AND",
        "OR"};
            this.fpBasicLogic_Sheet.Columns.Get(3).CellType = comboBoxCellType3;
            this.fpBasicLogic_Sheet.Columns.Get(3).Label = "And/Or";
            this.fpBasicLogic_Sheet.Columns.Get(3).Width = 75F;
            this.fpBasicLogic_Sheet.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.fpBasicLogic_Sheet.DefaultStyle.Parent = "DataAreaDefault";
            this.fpBasicLogic_Sheet.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
            this.fpBasicLogic_Sheet.RowHeader.Columns.Default.Resizable = false;
            this.fpBasicLogic_Sheet.RowHeader.Visible = false;
            this.fpBasicLogic_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            //
            // lblBasicName
            //
            this.lblBasicName.Location = new System.Drawing.Point(9, 11);
            this.lblBasicName.Name = "lblBasicName";
            this.lblBasicName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBasicName.Size = new System.Drawing.Size(76, 17);
            this.lblBasicName.TabIndex = 8;
            this.lblBasicName.Text = "Name";
            this.lblBasicName.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // txtBasicComment
            //
            this.txtBasicComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtBasicComment.Location = new System.Drawing.Point(89, 312);
            this.txtBasicComment.Name = "txtBasicComment";
            this.txtBasicComment.Size = new System.Drawing.Size(301, 20);
            this.txtBasicComment.TabIndex = 16;
            //
            // lblBasicComment
            //
            this.lblBasicComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblBasicComment.Location = new System.Drawing.Point(12, 315);
            this.lblBasicComment.Name = "lblBasicComment";
            this.lblBasicComment.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBasicComment.Size = new System.Drawing.Size(73, 17);
            this.lblBasicComment.TabIndex = 14;
            this.lblBasicComment.Text = "Comment";
            this.lblBasicComment.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // lblLogicBuilderDataFieldRefType
            //
            this.lblLogicBuilderDataFieldRefType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLogicBuilderDataFieldRefType.AutoSize = true;
            this.lblLogicBuilderDataFieldRefType.BackColor = System.Drawing.SystemColors.Control;
            this.lblLogicBuilderDataFieldRefType.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLogicBuilderDataFieldRefType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLogicBuilderDataFieldRefType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblLogicBuilderDataFieldRefType.Location = new System.Drawing.Point(89, 288);
            this.lblLogicBuilderDataFieldRefType.Name = "lblLogicBuilderDataFieldRefType";
            this.lblLogicBuilderDataFieldRefType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblLogicBuilderDataFieldRefType.Size = new System.Drawing.Size(75, 13);
            this.lblLogicBuilderDataFieldRefType.TabIndex = 25;
            this.lblLogicBuilderDataFieldRefType.Text = "Selected type:";
            //
            // LogicBuilderForm
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(747, 375);
            this.ControlBox = false;
            this.Controls.Add(this.lblLogicBuilderDataFieldRefType);
            this.Controls.Add(this.cmdDeleteRow);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.ctlBasicName);
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.fpBasicLogic);
            this.Controls.Add(this.lblBasicName);
            this.Controls.Add(this.txtBasicComment);
            this.Controls.Add(this.lblBasicComment);
            this.MinimumSize = new System.Drawing.Size(600, 300);
            this.Name = "LogicBuilderForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Logic Builder";
            this.Activated += new System.EventHandler(this.StepFilters_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.fpBasicLogic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fpBasicLogic_Sheet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
