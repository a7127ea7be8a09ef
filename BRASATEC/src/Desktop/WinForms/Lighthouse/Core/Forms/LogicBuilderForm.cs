/*
 * A WinForms dialog for building one named filter as rows of data field, operator, value and
 * And/Or connector in a Spread grid, then turning those rows into a single logic string on a
 * Filter added to FilterManager. The caller must fill DataInfo and OrderedKeys before the form
 * first activates. LoadForm uses OrderedKeys for the field dropdown, and every handler looks up
 * DataInfo by the field cell's text. The first activation runs LoadForm behind a progress dialog
 * to set the column cell types. Combo changes then adapt each row's Value cell and grow the grid,
 * and OK verifies the name, validates all rows and connectors, builds the logic and registers the
 * name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread;



namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    public class LogicBuilderForm : Form
    {
        #region Constructor
        public LogicBuilderForm(IEventManager eventManager, IDialogService dialogService)
        {
            _eventManager = eventManager;
            _dialogService = dialogService;
            InitializeComponent();
            FilterManager = new FilterManager(eventManager);
        }
        #endregion

        #region Instance Variables
        private readonly IEventManager _eventManager;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Set to true when the first activation starts loading and never cleared, so later
        /// Activated events (every refocus of the form) do not reopen the progress dialog.
        /// </summary>
        private bool m_bLoading = false;

        // Basic Tab ID's
        private const int BasicFieldColumn = 0;
        /// <summary>
        /// Column indexes into fpBasicLogic_Sheet; they must match the four columns
        /// InitializeComponent creates: Data Field, Operator, Value, And/Or.
        /// </summary>
        private const int BasicOperColumn = 1;
        private const int BasicValueColumn = 2;
        private const int BasicCollColumn = 3;

        /// <summary>
        /// Readonly and initialised to true, so the activation guard in practice depends on
        /// m_bLoading alone.
        /// </summary>
        private readonly bool m_bHasNotLoaded = true;
        #endregion

        #region Properties
        /// <summary>
        /// Created from the event manager in the constructor; cmdOK_Click appends each accepted
        /// filter to its Filters collection.
        /// </summary>
        internal FilterManager FilterManager { get; }
        /// <summary>
        /// Keyed by the exact text shown in the Data Field column; lookups use the indexer, so a
        /// field text with no entry throws KeyNotFoundException.
        /// </summary>
        internal Dictionary<string, DataInfo> DataInfo { get; set; }
        /// <summary>
        /// Becomes the Data Field dropdown items in LoadForm, so the order of this array is the
        /// order the user sees.
        /// </summary>
        internal string[] OrderedKeys { get; set; }
        #endregion

        #region Events
        /// <summary>
        /// Runs after any dropdown selection in the grid. It first refreshes the type label from
        /// the row's field, then reacts to the column that changed: field choice reshapes the Value
        /// cell, operator choice locks or unlocks it, and a connector on the last row adds a new
        /// row.
        /// </summary>
        private void fpBasicLogic_ComboSelChange(object sender, EditorNotifyEventArgs e)
        {
            // Column 0 is read whatever column changed, so the label always shows the type of the
            // row's field, not of the edited cell.
            string sField = fpBasicLogic_Sheet.GetCellText(e.Row, 0);
            if (sField != "")
            {
                DataInfo oInfo = DataInfo[sField];
                lblLogicBuilderDataFieldRefType.Text = "Selected type: " + oInfo.DataType.ToDescription();
            }

            switch (e.Column)
            {
                case BasicFieldColumn:
                    sField = fpBasicLogic_Sheet.GetCellText(e.Row, e.Column);
                    if (sField != "")
                    {
                        DataInfo oInfo = DataInfo[sField];
                        // A field whose DataInfo has no Owner gets no value labels and falls
                        // through to a plain text Value cell.
                        IList<ExportSymbol.ValueLabel> oValueLabels = (oInfo.Owner == null) ? null : oInfo.Owner.GetValueLabels(GlobalVariablesSingleton.Study, sField);

                        if (oValueLabels != null)
                        {
                            // The combo displays labels but keeps the matching values in ItemData
                            // at the same indexes; cmdOK_Click relies on that pairing to turn the
                            // chosen label back into its value.
                            ComboBoxCellType cmb = new ComboBoxCellType
                            {
                                EditorValue = EditorValue.Text,
                                MaxDrop = 25,
                                Items = oValueLabels.Select(x => x.Label).ToArray(),
                                ItemData = oValueLabels.Select(x => x.Value.ToString()).ToArray()
                            };
                            fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].CellType = cmb;
                            // Clears any earlier value, which may not be one of the new field's
                            // labels.
                            fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].ResetValue();
                        }
                        else
                        {
                            // Replaces the cell only when it is not already text, so a typed value
                            // survives switching between fields that both lack value labels.
                            if (!(fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].CellType is TextCellType))
                            {
                                fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].CellType = new TextCellType();
                                fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].Value = "";
                            }
                        }
                    }
                    break;
                case BasicOperColumn:
                    string oper = fpBasicLogic_Sheet.GetCellText(e.Row, e.Column);
                    // The blank tests take no value, so the Value cell is emptied and locked;
                    // locking only blocks editing because LoadForm sets Protect on the sheet.
                    if (oper == "IS BLANK" || oper == "IS NOT BLANK")
                    {
                        fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].ResetValue();
                        fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].Locked = true;
                    }
                    else 
                    { 
                        fpBasicLogic_Sheet.Cells[e.Row, BasicValueColumn].Locked = false; 
                    }
                    break;
                case BasicCollColumn:
                    // Only choosing AND or OR on the bottom row appends a row, so the grid grows
                    // one condition at a time as connectors are chosen.
                    if (e.Row == (fpBasicLogic_Sheet.RowCount - 1) && fpBasicLogic_Sheet.GetCellText(e.Row, e.Column) != "" 
                        && fpBasicLogic_Sheet.RowCount == e.Row + 1)
                    {
                        fpBasicLogic_Sheet.RowCount++;
                    }
                    break;
            }
        }

        private void cmdReset_Click(object sender, EventArgs e)
        {
            ctlBasicName.Text = "";
            txtBasicComment.Text = "";

            // Shrinking to one row keeps row 0's contents, so ClearRow empties its four cells
            // afterwards.
            fpBasicLogic_Sheet.RowCount = 1;
            ClearRow(0);
        }

        private void cmdDeleteRow_Click(object sender, EventArgs e)
        {
            // When this returns false, the user is prompted and nothing is removed.
            bool bRowsSelected = fpBasicLogic_Sheet.GetSelectedRows(
                out int iRow, out int iCount);

            if (!bRowsSelected)
            {
                ((IUserInteraction)_dialogService).Present("Please select one or more rows to remove.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                return;
            }

            fpBasicLogic_Sheet.RemoveRows(iRow, iCount);
            // Removing every row would leave no editable row, so one empty row is put back.
            if (fpBasicLogic_Sheet.RowCount == 0)
            {
                fpBasicLogic_Sheet.RowCount = 1;
            }
        }

        private void ClearRow(int iRow)
        {
            fpBasicLogic_Sheet.Cells[iRow, BasicFieldColumn].ResetValue();
            fpBasicLogic_Sheet.Cells[iRow, BasicOperColumn].ResetValue();
            fpBasicLogic_Sheet.Cells[iRow, BasicValueColumn].ResetValue();
            fpBasicLogic_Sheet.Cells[iRow, BasicCollColumn].ResetValue();
        }

        /// <summary>
        /// Activated fires every time the form gains focus; this guard lets the load run only on
        /// the first activation.
        /// </summary>
        private void StepFilters_Activated(object sender, EventArgs e)
        {
            if (m_bHasNotLoaded && m_bLoading == false)
            {
                m_bLoading = true;

                var form = new TextProgressForm
                {
                    Text = "Loading Filter Builder",
                    ProgressBarStyle = ProgressBarStyle.Continuous,
                    RunMode = ApartmentState.STA
                };
                form.Action = () =>
                {
                    // This is a strange call in that we're telling our callback function to execute itself.
                    // We do this because we wanted our visual element to be initiated before we passed it to our
                    // callback function.
                    LoadForm(form);

                    return System.Threading.Tasks.Task.CompletedTask;
                };

                // The progress form runs its Action, which calls LoadForm with the progress form
                // itself as the progress sink.
                _dialogService.Show(form, true);
            }
        }

        /// <summary>
        /// Reports progress through oCallback, then sets up the columns. Data Field gets a new
        /// non-editable combo listing OrderedKeys. Operator and And/Or keep their designer combos
        /// but switch EditorValue to Text, so their cells hold strings such as "IS BLANK" and "AND"
        /// that the handlers compare. Value is reset to a text cell.
        /// </summary>
        private void LoadForm(IProgress<BRASATEC.Shared.Progress.Abstractions.ProgressUpdate> oCallback)
        {
            oCallback.Report(new BRASATEC.Shared.Progress.Abstractions.ProgressUpdate(0, "Loading data field information"));

            NaturalStringComparer oComparer = new NaturalStringComparer();

            oCallback.Report(new BRASATEC.Shared.Progress.Abstractions.ProgressUpdate(0.25));
            oCallback.Report(new BRASATEC.Shared.Progress.Abstractions.ProgressUpdate(0.25, "Loading basic tab"));

            ComboBoxCellType oComboBoxCellType;
            ComboBoxCellType oComboCellTypeOperator = new ComboBoxCellType
            {
                EditorValue = EditorValue.Text,
                Items = OrderedKeys,
                Editable = false,
                AutoSearch = FarPoint.Win.AutoSearch.Off,
                MaxDrop = 25
            };
            fpBasicLogic_Sheet.Columns[BasicFieldColumn].CellType = oComboCellTypeOperator;

            // The casts assume the designer set combo cell types on these columns; any other type
            // gives null and the next line throws.
            oComboBoxCellType = fpBasicLogic_Sheet.Columns[BasicOperColumn].CellType as ComboBoxCellType;
            oComboBoxCellType.EditorValue = EditorValue.Text;
            fpBasicLogic_Sheet.LockBackColor = SystemColors.Control;
            // Locked cells, such as Value cells beside IS BLANK or IS NOT BLANK, become
            // non-editable and take the Control colour.
            fpBasicLogic_Sheet.Protect = true;

            fpBasicLogic_Sheet.Columns[BasicValueColumn].CellType = new TextCellType();

            oComboBoxCellType = fpBasicLogic_Sheet.Columns[BasicCollColumn].CellType as ComboBoxCellType;
            oComboBoxCellType.EditorValue = EditorValue.Text;
        }

        /// <summary>
        /// Validates in stages and stops at the first problem, showing a message and focusing the
        /// offending cell: name, then each row's contents, then the connectors, then that at least
        /// one condition exists. Only after all checks pass does it build the filter, store it,
        /// register the name and set DialogResult.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            NameManager oNameManager = (NameManager)_eventManager.GetListener("NameManager");
            string sName = ctlBasicName.Text;
            string sReason = "";

            // The reason NameManager returns is appended to the prompt so the user sees why the
            // name was rejected.
            if (oNameManager.Verify(sName, NameType.Filter, out sReason) == false)
            {
                ((IUserInteraction)_dialogService).Present("Please enter a valid name.  " + sReason, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                ctlBasicName.Focus();
                return;
            }

            List<int> rowsToParse = new List<int>(fpBasicLogic_Sheet.RowCount);

            for (int iRow = 0; iRow < fpBasicLogic_Sheet.RowCount; iRow++)
            {
                string sField = fpBasicLogic_Sheet.GetCellText(iRow, BasicFieldColumn);
                string sOpr = fpBasicLogic_Sheet.GetCellText(iRow, BasicOperColumn);
                string sValue = fpBasicLogic_Sheet.GetCellText(iRow, BasicValueColumn);
                string sColl = fpBasicLogic_Sheet.GetCellText(iRow, BasicCollColumn);

                // A row with every cell empty is skipped silently, so blank rows between
                // conditions are allowed and left out of the logic.
                if (sField == "")
                {
                    if (sOpr != "" || sValue != "" || sColl != "")
                    {
                        ((IUserInteraction)_dialogService).Present("A data field is required.  Please choose a data field or remove the row.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                        fpBasicLogic.Focus();
                        fpBasicLogic_Sheet.SetActiveCell(iRow, BasicFieldColumn);
                        return;
                    }
                }
                else
                {
                    string sType = DataInfo[sField].DataType.ToDescription();
                    // Types are compared through their description strings; only INTEGER and
                    // NUMERIC fields are barred from the CONTAINS operators.
                    if (sType == EDataType.Enum.INTEGER.ToDescription() || sType == EDataType.Enum.NUMERIC.ToDescription())
                    {
                        if (sOpr == "CONTAINS" || sOpr == "DOES NOT CONTAIN")
                        {
                            ((IUserInteraction)_dialogService).Present(sType + " types cannot be used with the CONTAINS or DOES NOT CONTAIN " +
                                "operators.  Please choose a new operator.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                            fpBasicLogic.Focus();
                            fpBasicLogic_Sheet.SetActiveCell(iRow, BasicOperColumn);
                            return;
                        }
                    }
                    if (sOpr == "")
                    {
                        ((IUserInteraction)_dialogService).Present("An operator is required.  Please choose an operator.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                        fpBasicLogic.Focus();
                        fpBasicLogic_Sheet.SetActiveCell(iRow, BasicOperColumn);
                        return;
                    }
                    // Every operator except the two blank tests needs a value.
                    if ((sOpr != "IS BLANK" && sOpr != "IS NOT BLANK") && sValue == "")
                    {
                        ((IUserInteraction)_dialogService).Present("A value is required.  Please enter a value.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                        fpBasicLogic.Focus();
                        fpBasicLogic_Sheet.SetActiveCell(iRow, BasicValueColumn);
                        return;
                    }

                    //it's a row for evaluation
                    rowsToParse.Add(iRow);
                }
            }

            //We must create an "and" relationship on the rows if there's more than one
            for (int rIndex = 0; rIndex < rowsToParse.Count; rIndex++)
            {
                int currentRow = rowsToParse[rIndex];
                // Connectors are checked on the collected rows, not on the raw grid. For example,
                // if rows 0 and 2 hold conditions and row 1 is empty, rowsToParse is [0, 2], so
                // row 0 must have AND or OR and row 2 must have none.
                string sColl = fpBasicLogic_Sheet.GetCellText(currentRow, BasicCollColumn);

                //Next row exists, last row must not have an And/ Or
                if (rIndex < rowsToParse.Count - 1)
                {
                    if (sColl == "")
                    {
                        ((IUserInteraction)_dialogService).Present("And/Or is required.  Please enter a value.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                        fpBasicLogic.Focus();
                        fpBasicLogic_Sheet.SetActiveCell(currentRow, BasicCollColumn);
                        return;
                    }
                }
                //Second to last row (or currently the last row, so cant use direct compare)
                else if (sColl != "")
                {
                    ((IUserInteraction)_dialogService).Present("And/Or must be blank for the last row.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                    fpBasicLogic.Focus();
                    fpBasicLogic_Sheet.SetActiveCell(currentRow, BasicCollColumn);
                    return;
                }
            }
            // With no conditions the connector loop above does nothing, so the empty case is
            // caught here.
            if (rowsToParse.Count == 0)
            {
                ((IUserInteraction)_dialogService).Present("Please enter logic for the filter.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None, null);
                fpBasicLogic.Focus();
                return;
            }

            // Logic is built by appending one piece per condition below.
            Filter filter = new Filter
            {
                Name = sName,
                Comment = txtBasicComment.Text
            };

            foreach (int row in rowsToParse)
            {
                string field = fpBasicLogic_Sheet.GetCellText(row, BasicFieldColumn);
                string oper = fpBasicLogic_Sheet.GetCellText(row, BasicOperColumn);
                string value = fpBasicLogic_Sheet.GetCellText(row, BasicValueColumn);
                string coll = fpBasicLogic_Sheet.GetCellText(row, BasicCollColumn);

                string evaluationRow;

                // Each row becomes one expression. For example, CONTAINS on field City with value
                // York gives CONTAINS(City, "York"), and IS NOT BLANK on City gives NOT
                // BLANK(City); comparison operators are written unquoted, as in (Age >= 18).
                switch (oper)
                {
                    case "CONTAINS":
                        evaluationRow = "CONTAINS(" + field + ", \"" + value + "\")";
                        break;
                    case "DOES NOT CONTAIN":
                        evaluationRow = "NOT CONTAINS(" + field + ", \"" + value + "\")";
                        break;
                    case "IS BLANK":
                        evaluationRow = "BLANK(" + field + ")";
                        break;
                    case "IS NOT BLANK":
                        evaluationRow = "NOT BLANK(" + field + ")";
                        break;
                    default:
                        // For comparison operators, a combo Value cell holds the displayed label,
                        // so its index in Items picks the stored value from ItemData. For example,
                        // Items {"Male","Female"} and ItemData {"1","2"} turn "Female" on field
                        // Gender with "=" into (Gender = 2).
                        ComboBoxCellType oComboBoxCellType = fpBasicLogic_Sheet.Cells[row, BasicValueColumn].CellType as ComboBoxCellType;
                        if (oComboBoxCellType != null)
                        {
                            int iValue = Array.IndexOf(oComboBoxCellType.Items, fpBasicLogic_Sheet.Cells[row, BasicValueColumn].Value);
                            value = oComboBoxCellType.ItemData[iValue];
                        }
                        evaluationRow = "(" + field + " " + oper + " " + value + ")";
                        break;
                }

                // Each expression is followed by its row's connector and a space. The last row has
                // an empty connector, so the string ends in spaces that Trim removes; two rows
                // give, for example, "(Age > 30) AND BLANK(Name)".
                filter.Logic += evaluationRow + " " + coll + " ";
            }
            filter.Logic = filter.Logic.Trim();

            // Outer parentheses are stripped only for a single condition: "(Age > 30)" becomes
            // "Age > 30". With several rows the same pattern would wrongly match "(a) AND (b)" and
            // leave "a) AND (b". CONTAINS and BLANK forms do not start with "(", so they are
            // unchanged.
            if (rowsToParse.Count == 1)
            {
                Match match = Regex.Match(filter.Logic, @"^\((.+)\)$");

                if (match.Value != string.Empty)
                {
                    filter.Logic = match.Groups[1].Value;
                }
            }

            FilterManager.Filters.Add(filter);
            sReason = "";
            // The second verification result and reason are not checked; the name was already
            // verified at the start of this method.
            oNameManager.AddNameIfVerified(sName, NameType.Filter, out sReason);
            // Setting DialogResult closes the form when it is shown modally and reports success to
            // the caller.
            DialogResult = DialogResult.OK;
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            // The designer also gives this button DialogResult.Cancel, so closing reports Cancel
            // to a modal caller.
            Close();
        }

        /// <summary>
        /// Moving into any cell resets the type label, then fills it from that row's Data Field, so
        /// empty rows show no type.
        /// </summary>
        private void fpBasicLogic_EnterCell(object sender, EnterCellEventArgs e)
        {
            lblLogicBuilderDataFieldRefType.Text = "Selected type: ";

            string sField = fpBasicLogic_Sheet.GetCellText(e.Row, 0);
            if (sField != "")
            {
                DataInfo oInfo = DataInfo[sField];
                lblLogicBuilderDataFieldRefType.Text = "Selected type: " + oInfo.DataType.ToDescription();
            }
        }
        #endregion

        #region Designer
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            var cellType1 = new ComboBoxCellType();
            var cellType2 = new ComboBoxCellType();
            var cellType3 = new TextCellType();
            var cellType5 = new ComboBoxCellType();
            this.cmdDeleteRow = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.ctlBasicName = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.NameMaskEdit();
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
            this.cmdDeleteRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.ctlBasicName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.fpBasicLogic.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
            this.fpBasicLogic.Location = new System.Drawing.Point(89, 39);
            this.fpBasicLogic.Name = "fpBasicLogic";
            this.fpBasicLogic.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.fpBasicLogic.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.fpBasicLogic_Sheet});
            this.fpBasicLogic.Size = new System.Drawing.Size(607, 239);
            this.fpBasicLogic.TabIndex = 11;
            this.fpBasicLogic.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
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
            cellType1.AutoSearch = FarPoint.Win.AutoSearch.Off;
            cellType1.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.UseDefault, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.Left, FarPoint.Win.VerticalAlignment.Bottom);
            cellType1.ButtonAlign = FarPoint.Win.ButtonAlign.Right;
            cellType1.EditorValue = FarPoint.Win.Spread.CellType.EditorValue.Text;
            cellType1.MaxDrop = 25;
            this.fpBasicLogic_Sheet.Columns.Get(0).CellType = cellType1;
            this.fpBasicLogic_Sheet.Columns.Get(0).Label = "Data Field";
            this.fpBasicLogic_Sheet.Columns.Get(0).Width = 189F;
            cellType2.AutoSearch = FarPoint.Win.AutoSearch.Off;
            cellType2.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.UseDefault, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.Left, FarPoint.Win.VerticalAlignment.Bottom);
            cellType2.ButtonAlign = FarPoint.Win.ButtonAlign.Right;
            cellType2.Items = new string[] {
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
            cellType2.MaxDrop = 25;
            this.fpBasicLogic_Sheet.Columns.Get(1).CellType = cellType2;
            this.fpBasicLogic_Sheet.Columns.Get(1).Label = "Operator";
            this.fpBasicLogic_Sheet.Columns.Get(1).Width = 110F;
            cellType3.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.UseDefault, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.Left, FarPoint.Win.VerticalAlignment.Bottom);
            this.fpBasicLogic_Sheet.Columns.Get(2).CellType = cellType3;
            this.fpBasicLogic_Sheet.Columns.Get(2).Label = "Value";
            this.fpBasicLogic_Sheet.Columns.Get(2).Width = 116F;
            cellType5.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.UseDefault, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.Left, FarPoint.Win.VerticalAlignment.Bottom);
            cellType5.ButtonAlign = FarPoint.Win.ButtonAlign.Right;
            cellType5.Items = new string[] {
            "",
            "AND",
            "OR"};
            this.fpBasicLogic_Sheet.Columns.Get(3).CellType = cellType5;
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
            this.lblLogicBuilderDataFieldRefType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblLogicBuilderDataFieldRefType.AutoSize = true;
            this.lblLogicBuilderDataFieldRefType.BackColor = System.Drawing.SystemColors.Control;
            this.lblLogicBuilderDataFieldRefType.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblLogicBuilderDataFieldRefType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
        #endregion

        private Button cmdDeleteRow;
        private Button cmdOK;
        private Controls.NameMaskEdit ctlBasicName;
        private Button cmdClose;
        private Label label6;
        private FpSpread fpBasicLogic;
        /// <summary>
        /// The only sheet of fpBasicLogic; every handler reads and writes the grid through this
        /// sheet, using the column constants above.
        /// </summary>
        private SheetView fpBasicLogic_Sheet;
        private Label lblBasicName;
        private TextBox txtBasicComment;
        private Label lblBasicComment;
        private Label lblLogicBuilderDataFieldRefType;
    }
}
