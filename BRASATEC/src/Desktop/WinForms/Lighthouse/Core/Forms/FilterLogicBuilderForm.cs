/*
 * Lets the user build one named filter as rows of field, operator, value and And/Or in a FarPoint
 * Spread sheet, then joins those rows into a single logic string. Initialize must run first: it
 * supplies the project, the field dictionary and the ordered field keys, and the sheet event
 * handlers read the dictionary. While the user edits, EnterCell and ComboSelChange show the
 * selected field's type, switch the value cell between plain text and a value-label dropdown, lock
 * the value cell for blank tests, and add a row when a connector is chosen on the last row.
 * OkButton_Click validates the name and every row, builds a Filter, adds it to FilterManager,
 * registers the name with the project's NameManager, and closes with OK.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

/// <summary>
/// The form's working state is the three fields set by Initialize plus the public FilterManager
/// result. The designer fields at the end are created by InitializeComponent, which the constructor
/// calls.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class FilterLogicBuilderForm : System.Windows.Forms.Form
{
    #region Field Indexes
    /// <summary>
    /// Column positions in the logic sheet. They match the header order set in InitializeComponent,
    /// where columns 0 to 3 are Data Field, Operator, Value and And/Or. The switch in
    /// LogicSpread_ComboSelChange uses them as case labels, so they must stay constants.
    /// </summary>
    private const int FieldColumnIndex = 0;
    private const int OperandColumnIndex = 1;
    private const int ValueColumnIndex = 2;
    private const int AndOrColumnIndex = 3;
    #endregion

    /// <summary>
    /// Supplies NameManager for validation and registration in OkButton_Click, and is passed to
    /// GetValueLabels. It is null until Initialize runs.
    /// </summary>
    private ILighthouseProject _lighthouseProject = null;
    /// <summary>
    /// Maps each identifier shown in the field combo to its DataInfo. It is indexed directly with
    /// cell text, so a text that is not a key throws KeyNotFoundException.
    /// </summary>
    private IDictionary<string, DataInfo> _dataInfoDictionary = null;
    private string[] _orderedKeys = null;

    public FilterLogicBuilderForm()
    {
        // Only builds the designer controls. The field column has no items until Initialize
        // replaces its cell type.
        this.InitializeComponent();
    }

    /// <summary>
    /// After a successful OK it holds the one Filter that was built. Each Initialize call replaces
    /// it with a new empty list, so calling Initialize again discards an earlier result.
    /// </summary>
    public FilterList FilterManager { get; private set; }

    /// <summary>
    /// Must be called before the form is shown. It creates a new FilterManager, and the event
    /// handlers look up fields in the dictionary by the combo text. Every entry in orderedKeys
    /// therefore needs a matching dictionary key, or the lookup throws.
    /// </summary>
    public void Initialize(ILighthouseProject lighthouseProject, IDictionary<string, DataInfo> dataInfoDictionary, IEnumerable<string> orderedKeys)
    {
        this._lighthouseProject = lighthouseProject;
        this._dataInfoDictionary = dataInfoDictionary;

        // The keys are copied once so the field combo items keep a fixed order.
        this._orderedKeys = orderedKeys.ToArray();

        this.FilterManager = new();

        // The designer's field cell type is replaced, not edited, so that its Items come from the
        // ordered keys. Editable false keeps the user to those keys, which keeps the dictionary
        // lookups on known identifiers.
        var logicComboBoxCellType = new ComboBoxCellType
        {
            EditorValue = EditorValue.Index,
            Items = this._orderedKeys,
            Editable = false,
            AutoSearch = FarPoint.Win.AutoSearch.Starts_With,
            MaxDrop = 25
        };
        this._logicSpread_Sheet.Columns[FieldColumnIndex].CellType = logicComboBoxCellType;

        // The as-cast expects InitializeComponent to have left a ComboBoxCellType on the operator
        // column. With any other type it yields null and the next line throws.
        logicComboBoxCellType = this._logicSpread_Sheet.Columns[OperandColumnIndex].CellType as ComboBoxCellType;
        // Operator and And/Or combos report index values, but the handlers read display text with
        // GetCellText, so the strings above stay valid.
        logicComboBoxCellType.EditorValue = EditorValue.Index;

        this._logicSpread_Sheet.LockBackColor = SystemColors.Control;
        // Protect makes the Locked flag on value cells take effect.
        this._logicSpread_Sheet.Protect = true;
        // This sets the default for the whole column. Rows whose field has value labels later get
        // their own cell-level combo, which takes precedence over this column type.
        this._logicSpread_Sheet.Columns[ValueColumnIndex].CellType = new TextCellType();

        logicComboBoxCellType = this._logicSpread_Sheet.Columns[AndOrColumnIndex].CellType as ComboBoxCellType;
        logicComboBoxCellType.EditorValue = EditorValue.Index;
    }


    #region Events
    private void LogicSpread_EnterCell(object s, EnterCellEventArgs e)
    {
        // The field of the entered row is read whichever column was entered, so the type label
        // follows the row under the cursor.
        var field = this._logicSpread_Sheet.GetCellText(e.Row, FieldColumnIndex, true);

        if (string.IsNullOrEmpty(field) == false)
        {
            this._selectedTypeLabel.Text = "Selected type: "
                + this._dataInfoDictionary[field].DataType.ToDescription();
        }
        else
        {
            this._selectedTypeLabel.Text = "Selected type: ";
        }
    }

    private void LogicSpread_ComboSelChange(object s, EditorNotifyEventArgs e)
    {
        // The label is refreshed here as well, because picking a field from the combo does not
        // enter a new cell. Unlike EnterCell, an empty field leaves the label as it was.
        var field = this._logicSpread_Sheet.GetCellText(e.Row, FieldColumnIndex, true);

        if (string.IsNullOrEmpty(field) == false)
        {
            this._selectedTypeLabel.Text = "Selected type: "
                + this._dataInfoDictionary[field].DataType.ToDescription();
        }

        switch (e.Column)
        {
            case FieldColumnIndex:
                // The changed column is the field column in this case, so identifier equals the
                // field text read above.
                var identifier = this._logicSpread_Sheet.GetCellText(e.Row, e.Column, true);

                if (string.IsNullOrEmpty(identifier) == false)
                {
                    // When Owner is null, the null-conditional gives null, and the value cell
                    // falls back to text below.
                    var valueLabels = this._dataInfoDictionary[identifier].Owner?.GetValueLabels(this._lighthouseProject, identifier);

                    if (valueLabels != null)
                    {
                        // When the field has value labels, the value cell becomes a dropdown whose
                        // ItemData holds the raw values. OkButton_Click depends on this cell type
                        // to swap the label for its value.
                        this._logicSpread_Sheet.Cells[e.Row, ValueColumnIndex].CellType
                            = new ComboBoxCellType
                            {
                                EditorValue = EditorValue.Index,
                                MaxDrop = 25,
                                Items = valueLabels.Select(x => x.Label).ToArray(),
                                ItemData = valueLabels.Select(x => x.Value.ToString()).ToArray()
                            };
                    }
                    else if (this._logicSpread_Sheet.Cells[e.Row, ValueColumnIndex].CellType is not TextCellType)
                    {
                        // Moving from a label dropdown back to text clears the old value, since it
                        // held a combo position rather than typed text. A cell that is already
                        // text keeps what the user typed.
                        this._logicSpread_Sheet.Cells[e.Row, ValueColumnIndex].CellType = new TextCellType();

                        this._logicSpread_Sheet.Cells[e.Row, ValueColumnIndex].Value = string.Empty;
                    }
                }

                break;
            case OperandColumnIndex:
                var operand = this._logicSpread_Sheet.GetCellText(e.Row, e.Column, true);

                // These strings must match the operator items set in InitializeComponent and the
                // cases in OkButton_Click.
                if (operand == "IS BLANK" || operand == "IS NOT BLANK")
                {
                    // Blank tests take no value. The cell is cleared and locked, and the sheet is
                    // protected, so the user cannot type into it.
                    this._logicSpread_Sheet.Cells[e.Row, ValueColumnIndex].ResetValue();
                    this._logicSpread_Sheet.Cells[e.Row, ValueColumnIndex].Locked = true;
                }
                else
                {
                    // Any other operator unlocks the cell, so moving away from a blank test allows
                    // editing again. The value that was cleared stays empty.
                    this._logicSpread_Sheet.Cells[e.Row, ValueColumnIndex].Locked = false;
                }

                break;
            case AndOrColumnIndex:
                // A new row is added only when an And/Or is chosen on the last row. This way the
                // sheet always offers one more row to continue the expression.
                if (e.Row == (this._logicSpread_Sheet.RowCount - 1)
                    && string.IsNullOrEmpty(this._logicSpread_Sheet.GetCellText(e.Row, e.Column, true)) == false
                    && this._logicSpread_Sheet.RowCount == (e.Row + 1))
                {
                    // Example: with three rows, choosing OR on row 2 sets RowCount to 4. Choosing
                    // OR again on row 1 adds nothing, because row 1 is no longer last.
                    this._logicSpread_Sheet.RowCount++;
                }

                break;
            default: break;
        }
    }

    /// <summary>
    /// Deleting rows does not recheck the And/Or connectors of the rows that remain. OkButton_Click
    /// checks them again when the user confirms.
    /// </summary>
    private void DeleteRowButton_Click(object s, System.EventArgs e)
    {

        //delete selected rows
        if (this._logicSpread_Sheet.GetSelectedRows(out int startRow, out int endRow) == false)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more rows to remove.");
            return;
        }

        this._logicSpread_Sheet.RemoveRows(startRow, endRow);
        // At least one row is kept so the user always has a row to type into.
        if (this._logicSpread_Sheet.RowCount == 0)
        {
            this._logicSpread_Sheet.RowCount = 1;
        }
    }

    /// <summary>
    /// Validation runs in stages and stops at the first problem. It shows a message and moves focus
    /// to the cell at fault. Nothing is added to FilterManager or NameManager until every check has
    /// passed.
    /// </summary>
    private void OkButton_Click(object s, System.EventArgs e)
    {
        //Create return value
        var logicName = this._logicNameVariableNameTextBox.Text;

        //trailing dots will cause issues with other logic that will try to use this name as a prefix
        if (this._lighthouseProject.NameManager.Validate(
                logicName,
                NameType.Filter,
                out var objErrDescription,
                false)
            == false)
        {
            // objErrDescription comes from Validate and is appended so the user sees why the name
            // was rejected.
            LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter a valid name. " + objErrDescription);
            this._logicNameVariableNameTextBox.Focus();
            return;
        }

        //Check logic start
        var rowIndices = new List<int>(this._logicSpread_Sheet.RowCount);

        // First pass: rows are checked top to bottom, and the index of every non-blank row that
        // passes is kept. The later passes work only on those rows.
        for (var row = 0; row < this._logicSpread_Sheet.RowCount; row++)
        {
            var sField = this._logicSpread_Sheet.GetCellText(row, FieldColumnIndex, true);
            var sOperand = this._logicSpread_Sheet.GetCellText(row, OperandColumnIndex, true);
            var sValue = this._logicSpread_Sheet.GetCellText(row, ValueColumnIndex, true);
            var sAndOr = this._logicSpread_Sheet.GetCellText(row, AndOrColumnIndex, true);

            // A row with every cell blank is skipped rather than rejected. This lets the spare row
            // added by the And/Or handler stay empty. A row with any other cell filled must have a
            // field.
            if (string.IsNullOrEmpty(sField) == true)
            {
                if (string.IsNullOrEmpty(sOperand) == false || string.IsNullOrEmpty(sValue) == false || string.IsNullOrEmpty(sAndOr) == false)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("A data field is required. Please choose a data field or remove the row.");
                    this._logicSpread.Focus();
                    this._logicSpread_Sheet.SetActiveCell(row, FieldColumnIndex);

                    return;
                }
            }
            else
            {
                // The lookup throws if sField is not a dictionary key. The field combo offers only
                // the ordered keys, and Initialize requires each of those to be a key.
                var sDataType = this._dataInfoDictionary[sField].DataType.ToDescription();

                // The type is compared by its description text, not by enum value. Integer and
                // Numeric fields cannot use the text-matching operators.
                if (sDataType == LegacyDataType.Integer.ToDescription() || sDataType == LegacyDataType.Numeric.ToDescription())
                {
                    if (sOperand == "CONTAINS" || sOperand == "DOES NOT CONTAIN")
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(sDataType + " types cannot be used with the CONTAINS or DOES NOT CONTAIN operators. Please choose a new operator.");
                        this._logicSpread.Focus();
                        this._logicSpread_Sheet.SetActiveCell(row, OperandColumnIndex);
                        return;
                    }
                }

                if (string.IsNullOrEmpty(sOperand) == true)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("An operator is required. Please choose an operator.");
                    this._logicSpread.Focus();
                    this._logicSpread_Sheet.SetActiveCell(row, OperandColumnIndex);
                    return;
                }

                // Only the blank-test operators may have an empty value. This matches the
                // ComboSelChange handler, which clears and locks the value cell for those
                // operators.
                if (sOperand != "IS BLANK" && sOperand != "IS NOT BLANK" && string.IsNullOrEmpty(sValue) == true)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("A value is required. Please enter a value.");
                    this._logicSpread.Focus();
                    this._logicSpread_Sheet.SetActiveCell(row, ValueColumnIndex);

                    return;
                }

                // Only a row that passes every check gets here. The first failing row returns from
                // the whole method.
                rowIndices.Add(row);
            }
        }

        // Only rows kept in rowIndices count here; skipped blank rows are ignored. Every kept row
        // except the last must have AND or OR, and the last must not. This keeps the joined
        // expression from ending on a dangling connector.
        for (var index = 0; index < rowIndices.Count; index++)
        {
            var row = rowIndices[index];
            var sAndOr = this._logicSpread_Sheet.GetCellText(row, AndOrColumnIndex, true);

            if (index < (rowIndices.Count - 1))
            {
                if (string.IsNullOrEmpty(sAndOr) == true)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("And/Or is required.  Please enter a value.");
                    this._logicSpread.Focus();
                    this._logicSpread_Sheet.SetActiveCell(row, AndOrColumnIndex);
                    return;
                }
            }
            else if (string.IsNullOrEmpty(sAndOr) == false)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("And/Or must be blank for the last row.");
                this._logicSpread.Focus();
                this._logicSpread_Sheet.SetActiveCell(row, AndOrColumnIndex);
                return;
            }
        }

        // This is checked after the And/Or loop, which runs zero times on an empty list. A sheet
        // with only blank rows therefore reaches this point with nothing to build.
        if (rowIndices.Count == 0)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter logic for the filter.");
            this._logicSpread.Focus();
            return;
        }

        //Check logic end

        var filter = new Filter(logicName, string.Empty, this._commentTextBox.Text);

        // Second pass: each kept row becomes one fragment. Fragments are appended in sheet order,
        // each followed by its connector.
        foreach (var row in rowIndices)
        {
            var sIdentifier = this._logicSpread_Sheet.GetCellText(row, FieldColumnIndex, true);
            var sOperator = this._logicSpread_Sheet.GetCellText(row, OperandColumnIndex, true);
            var sValue = this._logicSpread_Sheet.GetCellText(row, ValueColumnIndex, true);
            var sAndOr = this._logicSpread_Sheet.GetCellText(row, AndOrColumnIndex, true);

            var sLogic = string.Empty;

            switch (sOperator)
            {
                //CONTAINS, NOT CONTAINS, BLANK, and NOT BLANK are function conditions
                case "CONTAINS":
                    // Example: field Q1 with value abc gives CONTAINS(Q1, "abc"). The value goes
                    // inside the quotes exactly as typed.
                    sLogic = "CONTAINS(" + sIdentifier + ", \"" + sValue + "\")";
                    break;
                case "DOES NOT CONTAIN":
                    sLogic = "NOT CONTAINS(" + sIdentifier + ", \"" + sValue + "\")";
                    break;
                // Blank tests ignore sValue. It is empty because the value cell was reset and
                // locked when the operator was chosen.
                case "IS BLANK":
                    sLogic = "BLANK(" + sIdentifier + ")";
                    break;
                case "IS NOT BLANK":
                    sLogic = "NOT BLANK(" + sIdentifier + ")";
                    break;
                default:

                    // Comparison operators such as = or >= are placed between the identifier and
                    // the value, and the value is not quoted. For example, Q1, >= and 5 give (Q1
                    // >= 5).
                    if (this._logicSpread_Sheet.Cells[row, ValueColumnIndex].CellType
                        is ComboBoxCellType comboBoxCellType)
                    {
                        //value label: replace value with itemData
                        var index = (int)this._logicSpread_Sheet.Cells[row, ValueColumnIndex].Value;

                        // Value holds the combo's selected position because every value combo uses
                        // EditorValue.Index; ItemData at that position is the stored code. For
                        // example, picking the second label sends ItemData[1] into the expression
                        // instead of the visible label text.
                        sValue = comboBoxCellType.ItemData[index];
                    }
                    //Other types should be normally comparable in filter statement
                    sLogic = "(" + sIdentifier + " " + sOperator + " " + sValue + ")";
                    break;
            }

            // Every fragment is followed by its And/Or text and a space, so the last row (And/Or
            // blank) leaves two trailing spaces. Trim below removes them, giving "A AND B" rather
            // than "A AND B  ".
            filter.Logic = filter.Logic + sLogic + " " + sAndOr + " ";
        }

        filter.Logic = filter.Logic.Trim();

        //remove extra parentheses around single pieces of logic
        if (rowIndices.Count == 1)
        {
            // Only a lone comparison row starts with "(" and ends with ")". For example, "(Q1 =
            // 3)" becomes "Q1 = 3". Function fragments such as "BLANK(Q1)" do not start with "(",
            // so they are left unchanged.
            var match = Regex.Match(filter.Logic, @"^\((.+)\)$");

            // match.Value is empty when the pattern does not match, and then the logic stays as
            // built.
            if (string.IsNullOrEmpty(match.Value) == false)
            {
                filter.Logic = match.Groups[1].Value;
            }
        }

        // This runs only after every check has passed and the logic string is complete.
        this.FilterManager.Add(filter);

        //Finally, tell lighthouse project about the new variable name
        this._lighthouseProject.NameManager.TryAdd(logicName, NameType.Filter, out var scratchErrorMessage, true); // above, should have been all valid anyway.

        // Callers read FilterManager only when the result is OK; Cancel closes without adding to
        // it.
        this.DialogResult = DialogResult.OK;
        // DialogResult is set before Close so that a ShowDialog caller sees OK.
        this.Close();
    }

    private void CancelButton_Click(object s, System.EventArgs e)
    {
        // DialogResult is not set here. The Cancel button's DialogResult property, set in
        // InitializeComponent, supplies Cancel when the form is shown as a dialog.
        this.Close();
    }
    #endregion

    #region Designer
    /// <summary>
    /// Container for designer components, released in Dispose. InitializeComponent never assigns
    /// it, so it stays null and the null check in Dispose skips it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button _deleteRowButton;
    private System.Windows.Forms.Button _okButton;
    private VariableNameTextBox _logicNameVariableNameTextBox;
    private System.Windows.Forms.Button _cancelButton;
    private System.Windows.Forms.Label _logicLabel;
    private FarPoint.Win.Spread.FpSpread _logicSpread;
    private FarPoint.Win.Spread.SheetView _logicSpread_Sheet;
    private System.Windows.Forms.Label _logicNameLabel;
    private System.Windows.Forms.TextBox _commentTextBox;
    private System.Windows.Forms.Label _commentLabel;
    private System.Windows.Forms.Label _selectedTypeLabel;
    private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
    private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;

    /// <summary>
    /// Releases designer components only on an explicit Dispose, not when disposing is false from
    /// finalization, then hands off to the base form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out a five-column table. Its rows hold the name, the logic sheet with the delete
    /// button, the type label, the comment, and OK and Cancel. The operator strings set here must
    /// match the ones tested in the event handlers and in OkButton_Click. The And/Or list starts
    /// with an empty item so a row can have no connector. The sheet starts with one row, and the
    /// field column has no items until Initialize fills it.
    /// </summary>
    private void InitializeComponent()
    {
        FarPoint.Win.Spread.CellType.ComboBoxCellType fieldComboBoxCellType = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
        FarPoint.Win.Spread.CellType.ComboBoxCellType operatorComboBoxCellType = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
        FarPoint.Win.Spread.CellType.TextCellType valueComboBoxCellType = new FarPoint.Win.Spread.CellType.TextCellType();
        FarPoint.Win.Spread.CellType.ComboBoxCellType andOrComboBoxCellType = new FarPoint.Win.Spread.CellType.ComboBoxCellType();
        this._deleteRowButton = new System.Windows.Forms.Button();
        this._okButton = new System.Windows.Forms.Button();
        this._logicNameVariableNameTextBox = new VariableNameTextBox();
        this._cancelButton = new System.Windows.Forms.Button();
        this._logicLabel = new System.Windows.Forms.Label();
        this._logicSpread = new FarPoint.Win.Spread.FpSpread();
        this._logicSpread_Sheet = new FarPoint.Win.Spread.SheetView();
        this._logicNameLabel = new System.Windows.Forms.Label();
        this._commentTextBox = new System.Windows.Forms.TextBox();
        this._commentLabel = new System.Windows.Forms.Label();
        this._selectedTypeLabel = new System.Windows.Forms.Label();
        this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
        ((System.ComponentModel.ISupportInitialize)(this._logicSpread)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._logicSpread_Sheet)).BeginInit();
        this._mainTableLayoutPanel.SuspendLayout();
        this._flowLayoutPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // _deleteRowButton
        // 
        this._deleteRowButton.Image = global::LighthouseStudio.Core.Properties.Resources.table_row_delete_24;
        this._deleteRowButton.Location = new System.Drawing.Point(3, 3);
        this._deleteRowButton.Name = "_deleteRowButton";
        this._deleteRowButton.Size = new System.Drawing.Size(33, 33);
        this._deleteRowButton.TabIndex = 0;
        this._deleteRowButton.UseVisualStyleBackColor = true;
        this._deleteRowButton.Click += new System.EventHandler(this.DeleteRowButton_Click);
        // 
        // _okButton
        // 
        this._okButton.Location = new System.Drawing.Point(480, 325);
        this._okButton.Name = "_okButton";
        this._okButton.Size = new System.Drawing.Size(89, 23);
        this._okButton.TabIndex = 8;
        this._okButton.Text = "OK";
        this._okButton.UseVisualStyleBackColor = true;
        this._okButton.Click += new System.EventHandler(this.OkButton_Click);
        // 
        // _logicNameVariableNameTextBox
        // 
        this._mainTableLayoutPanel.SetColumnSpan(this._logicNameVariableNameTextBox, 4);
        this._logicNameVariableNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this._logicNameVariableNameTextBox.Location = new System.Drawing.Point(87, 3);
        this._logicNameVariableNameTextBox.MaximumSize = new System.Drawing.Size(5000, 20);
        this._logicNameVariableNameTextBox.MinimumSize = new System.Drawing.Size(20, 20);
        this._logicNameVariableNameTextBox.Name = "_logicNameVariableNameTextBox";
        this._logicNameVariableNameTextBox.SelectionLength = 0;
        this._logicNameVariableNameTextBox.SelectionStart = 0;
        this._logicNameVariableNameTextBox.Size = new System.Drawing.Size(584, 20);
        this._logicNameVariableNameTextBox.TabIndex = 1;
        // 
        // _cancelButton
        // 
        this._mainTableLayoutPanel.SetColumnSpan(this._cancelButton, 2);
        this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this._cancelButton.Location = new System.Drawing.Point(575, 325);
        this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
        this._cancelButton.Name = "_cancelButton";
        this._cancelButton.Size = new System.Drawing.Size(89, 23);
        this._cancelButton.TabIndex = 9;
        this._cancelButton.Text = "Cancel";
        this._cancelButton.UseVisualStyleBackColor = true;
        this._cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
        // 
        // _logicLabel
        // 
        this._logicLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._logicLabel.Location = new System.Drawing.Point(3, 26);
        this._logicLabel.Name = "_logicLabel";
        this._logicLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this._logicLabel.Size = new System.Drawing.Size(78, 234);
        this._logicLabel.TabIndex = 2;
        this._logicLabel.Text = "Logic";
        this._logicLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // _logicSpread
        // 
        this._logicSpread.AccessibleDescription = "fpBasicLogic, Sheet1, Row 0, Column 0, ";
        this._mainTableLayoutPanel.SetColumnSpan(this._logicSpread, 3);
        this._logicSpread.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Single;
        this._logicSpread.Dock = System.Windows.Forms.DockStyle.Fill;
        this._logicSpread.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
        this._logicSpread.Location = new System.Drawing.Point(87, 29);
        this._logicSpread.Name = "_logicSpread";
        this._logicSpread.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Single;
        this._logicSpread.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
        this._logicSpread_Sheet});
        this._logicSpread.Size = new System.Drawing.Size(539, 228);
        this._logicSpread.TabIndex = 3;
        this._logicSpread.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.Never;
        this._logicSpread.EnterCell += new FarPoint.Win.Spread.EnterCellEventHandler(this.LogicSpread_EnterCell);
        this._logicSpread.ComboSelChange += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.LogicSpread_ComboSelChange);
        // 
        // _logicSpread_Sheet
        // 
        this._logicSpread_Sheet.Reset();
        this._logicSpread_Sheet.SheetName = "Sheet1";
        this._logicSpread_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
        // Formulas and custom names must be loaded with R1C1 reference style
        this._logicSpread_Sheet.ColumnCount = 4;
        this._logicSpread_Sheet.RowCount = 1;
        this._logicSpread_Sheet.ColumnHeader.Cells.Get(0, 0).Value = "Data Field";
        this._logicSpread_Sheet.ColumnHeader.Cells.Get(0, 1).Value = "Operator";
        this._logicSpread_Sheet.ColumnHeader.Cells.Get(0, 2).Value = "Value";
        this._logicSpread_Sheet.ColumnHeader.Cells.Get(0, 3).Value = "And/Or";
        fieldComboBoxCellType.AutoSearch = FarPoint.Win.AutoSearch.Starts_With;
        fieldComboBoxCellType.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.Normal, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.CenterForRenderStyle, FarPoint.Win.VerticalAlignment.NearForRenderStyle);
        fieldComboBoxCellType.ButtonAlign = FarPoint.Win.ButtonAlign.Left;
        fieldComboBoxCellType.EditorValue = FarPoint.Win.Spread.CellType.EditorValue.Index;
        fieldComboBoxCellType.MaxDrop = 25;
        this._logicSpread_Sheet.Columns.Get(0).CellType = fieldComboBoxCellType;
        this._logicSpread_Sheet.Columns.Get(0).Label = "Data Field";
        this._logicSpread_Sheet.Columns.Get(0).Width = 189F;
        operatorComboBoxCellType.AutoSearch = FarPoint.Win.AutoSearch.Starts_With;
        operatorComboBoxCellType.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.Normal, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.CenterForRenderStyle, FarPoint.Win.VerticalAlignment.NearForRenderStyle);
        operatorComboBoxCellType.ButtonAlign = FarPoint.Win.ButtonAlign.Left;
        operatorComboBoxCellType.Items = new string[] {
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
        operatorComboBoxCellType.MaxDrop = 25;
        this._logicSpread_Sheet.Columns.Get(1).CellType = operatorComboBoxCellType;
        this._logicSpread_Sheet.Columns.Get(1).Label = "Operator";
        this._logicSpread_Sheet.Columns.Get(1).Width = 110F;
        valueComboBoxCellType.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.Normal, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.CenterForRenderStyle, FarPoint.Win.VerticalAlignment.NearForRenderStyle);
        this._logicSpread_Sheet.Columns.Get(2).CellType = valueComboBoxCellType;
        this._logicSpread_Sheet.Columns.Get(2).Label = "Value";
        this._logicSpread_Sheet.Columns.Get(2).Width = 116F;
        andOrComboBoxCellType.BackgroundImage = new FarPoint.Win.Picture(null, FarPoint.Win.RenderStyle.Normal, System.Drawing.Color.Empty, 0, FarPoint.Win.HorizontalAlignment.CenterForRenderStyle, FarPoint.Win.VerticalAlignment.NearForRenderStyle);
        andOrComboBoxCellType.ButtonAlign = FarPoint.Win.ButtonAlign.Left;
        andOrComboBoxCellType.Items = new string[] {
        "",
        "AND",
        "OR"};
        this._logicSpread_Sheet.Columns.Get(3).CellType = andOrComboBoxCellType;
        this._logicSpread_Sheet.Columns.Get(3).Label = "And/Or";
        this._logicSpread_Sheet.Columns.Get(3).Width = 75F;
        this._logicSpread_Sheet.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
        this._logicSpread_Sheet.DefaultStyle.Parent = "DataAreaDefault";
        this._logicSpread_Sheet.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.Center;
        ((FarPoint.Win.Spread.Column)(this._logicSpread_Sheet.RowHeader.Columns.Default)).Resizable = false;
        this._logicSpread_Sheet.RowHeader.Visible = false;
        // Reset reference style
        this._logicSpread_Sheet.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
        // 
        // _logicNameLabel
        // 
        this._logicNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._logicNameLabel.Location = new System.Drawing.Point(3, 0);
        this._logicNameLabel.Name = "_logicNameLabel";
        this._logicNameLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this._logicNameLabel.Size = new System.Drawing.Size(78, 26);
        this._logicNameLabel.TabIndex = 0;
        this._logicNameLabel.Text = "Name";
        this._logicNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // _commentTextBox
        // 
        this._mainTableLayoutPanel.SetColumnSpan(this._commentTextBox, 4);
        this._commentTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this._commentTextBox.Location = new System.Drawing.Point(87, 292);
        this._commentTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
        this._commentTextBox.Name = "_commentTextBox";
        this._commentTextBox.Size = new System.Drawing.Size(584, 20);
        this._commentTextBox.TabIndex = 7;
        // 
        // _commentLabel
        // 
        this._commentLabel.AutoSize = true;
        this._commentLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._commentLabel.Location = new System.Drawing.Point(3, 289);
        this._commentLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
        this._commentLabel.Name = "_commentLabel";
        this._commentLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this._commentLabel.Size = new System.Drawing.Size(78, 23);
        this._commentLabel.TabIndex = 6;
        this._commentLabel.Text = "Comment";
        this._commentLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // _selectedTypeLabel
        // 
        this._selectedTypeLabel.AutoSize = true;
        this._mainTableLayoutPanel.SetColumnSpan(this._selectedTypeLabel, 3);
        this._selectedTypeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._selectedTypeLabel.Location = new System.Drawing.Point(87, 260);
        this._selectedTypeLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
        this._selectedTypeLabel.Name = "_selectedTypeLabel";
        this._selectedTypeLabel.Padding = new System.Windows.Forms.Padding(3);
        this._selectedTypeLabel.Size = new System.Drawing.Size(539, 19);
        this._selectedTypeLabel.TabIndex = 5;
        this._selectedTypeLabel.Text = "Selected type:";
        // 
        // _mainTableLayoutPanel
        // 
        this._mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
        this._mainTableLayoutPanel.ColumnCount = 5;
        this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this._mainTableLayoutPanel.Controls.Add(this._okButton, 2, 4);
        this._mainTableLayoutPanel.Controls.Add(this._commentTextBox, 1, 3);
        this._mainTableLayoutPanel.Controls.Add(this._selectedTypeLabel, 1, 2);
        this._mainTableLayoutPanel.Controls.Add(this._commentLabel, 0, 3);
        this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 3, 4);
        this._mainTableLayoutPanel.Controls.Add(this._logicNameLabel, 0, 0);
        this._mainTableLayoutPanel.Controls.Add(this._logicSpread, 1, 1);
        this._mainTableLayoutPanel.Controls.Add(this._logicLabel, 0, 1);
        this._mainTableLayoutPanel.Controls.Add(this._logicNameVariableNameTextBox, 1, 0);
        this._mainTableLayoutPanel.Controls.Add(this._flowLayoutPanel, 4, 1);
        this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
        this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
        this._mainTableLayoutPanel.RowCount = 5;
        this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._mainTableLayoutPanel.Size = new System.Drawing.Size(674, 351);
        this._mainTableLayoutPanel.TabIndex = 0;
        // 
        // _flowLayoutPanel
        // 
        this._flowLayoutPanel.AutoSize = true;
        this._flowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this._flowLayoutPanel.Controls.Add(this._deleteRowButton);
        this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
        this._flowLayoutPanel.Location = new System.Drawing.Point(632, 29);
        this._flowLayoutPanel.Name = "_flowLayoutPanel";
        this._flowLayoutPanel.Size = new System.Drawing.Size(39, 228);
        this._flowLayoutPanel.TabIndex = 4;
        // 
        // LogicBuilderForm
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.ClientSize = new System.Drawing.Size(684, 361);
        this.ControlBox = false;
        this.Controls.Add(this._mainTableLayoutPanel);
        this.MinimumSize = new System.Drawing.Size(700, 400);
        this.Name = "LogicBuilderForm";
        this.Padding = new System.Windows.Forms.Padding(5);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
        this.Text = "Logic Builder";
        ((System.ComponentModel.ISupportInitialize)(this._logicSpread)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._logicSpread_Sheet)).EndInit();
        this._mainTableLayoutPanel.ResumeLayout(false);
        this._mainTableLayoutPanel.PerformLayout();
        this._flowLayoutPanel.ResumeLayout(false);
        this.ResumeLayout(false);
    }
    #endregion
}
