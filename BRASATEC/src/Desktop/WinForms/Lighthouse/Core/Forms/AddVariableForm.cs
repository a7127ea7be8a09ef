/*
 * Lets the user create or edit a merged variable: its name, its data type (categorical, continuous
 * or text) and, for categorical variables, a grid of label/value pairs. On load the controls are
 * filled from Variable, or from defaults when Variable is null, while m_bInitializing makes the
 * combo box and up-down handlers return early. OK runs Verify, then Save, and only then sets
 * DialogResult to OK. A failed check shows a message and leaves the dialog open. Save writes the
 * controls back into Variable, creating a new instance if none was supplied, so callers read
 * Variable after the dialog closes.
 */
#region Imported Namespaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

#endregion

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [ExcludeFromCodeCoverage]
    public partial class AddVariableForm : Form
    {
        /// <summary>
        /// Source of the NameManager that Verify uses to validate the typed name.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Null means create mode: Load shows default categories and Save assigns a new
        /// MergedVariable. Otherwise the instance is edited in place and its categories are
        /// rebuilt.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MergedVariable Variable { get; set; }
        /// <summary>
        /// Names already taken by other merged columns. Verify compares them against the trimmed
        /// text box value, so this must be set before OK whenever NameEnabled is true.
        /// </summary>
        public HashSet<string> MergedNames { get; set; }
        /// <summary>
        /// When false, Verify skips both name checks, but Save still copies the text box (filled
        /// from Variable.Name on load) into Variable.Name.
        /// </summary>
        public bool NameEnabled
        {
            get { return txtVariableName.Enabled; }
            set
            {
                txtVariableName.Enabled = value;
                lblVariableName.Enabled = value;
            }
        }
        /// <summary>
        /// Lets callers relabel the OK button; the button still runs the same Verify/Save path.
        /// </summary>
        public string OKText
        {
            get { return cmdOK.Text; }
            set { cmdOK.Text = value; }
        }
        /// <summary>
        /// Lets callers relabel the Cancel button; its dialog result is unaffected.
        /// </summary>
        public string CancelText
        {
            get { return cmdCancel.Text; }
            set { cmdCancel.Text = value; }
        }

        public AddVariableForm(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            InitializeComponent();

            // Must follow InitializeComponent, since fpMerged is only created there.
            fpMerged.InterfaceRenderer = FarPointInterfaceRendererSingleton.SawtoothInterfaceRenderer;
        }

        /// <summary>
        /// True only while Load fills the controls, so that setting SelectedIndex and Value there
        /// does not run the handlers that toggle the UI and regenerate rows.
        /// </summary>
        private bool m_bInitializing;

        /// <summary>
        /// Runs every check in order and stops at the first failure, with a message and focus on
        /// the bad control: name rules, name uniqueness, data type chosen, category grid contents,
        /// then confirmation of a data-type change. The finally block restores the cursor on every
        /// exit path.
        /// </summary>
        private bool Verify()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                string sError;

                if (NameEnabled)
                {
                    if (!_lighthouseProject.NameManager.Validate(txtVariableName.Text, NameType.MergedField, out sError, false))
                    {
                        Cursor.Current = Cursors.Default;
                        LighthouseApplicationSingleton.Instance.DialogService.Present(sError, "Lighthouse Studio", UserInteractionOption.OK);
                        txtVariableName.Focus();
                        return false;
                    }

                    // Allow name and data type to be changed without being flagged as duplicate.
                    if (Variable == null || Variable.Name != txtVariableName.Text.Trim())
                    {
                        // Trimmed text is checked, so " Q1 " collides with an existing "Q1".
                        if (MergedNames.Contains(txtVariableName.Text.Trim()))
                        {
                            Cursor.Current = Cursors.Default;
                            LighthouseApplicationSingleton.Instance.DialogService.Present("The name is already in use by another data column.", "Lighthouse Studio", UserInteractionOption.OK);
                            txtVariableName.Focus();
                            return false;
                        }
                    }
                }

                // Validate Data Type
                if (cboDataType.SelectedIndex == -1)
                {
                    Cursor.Current = Cursors.Default;
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a data type for this merged variable.", "Lighthouse Studio", UserInteractionOption.OK);
                    cboDataType.Focus();
                    return false;
                }

                // Validate Categories
                if (fpMerged.Enabled)
                {
                    // One map per grid column from cell text to the first row holding it; labels
                    // and values are checked for duplicates separately.
                    Dictionary<int, Dictionary<string, int>> dUniqueCols = new Dictionary<int, Dictionary<string, int>>()
                        {
                            { 0, new Dictionary<string, int>() },       // Labels
                            { 1, new Dictionary<string, int>() },       // Label Values
                        };

                    // Add unique indexes by label and value
                    for (int i = 0; i < fpMerged_Sheet.RowCount; i++)
                    {
                        for (int j = 0; j < fpMerged_Sheet.ColumnCount; j++)
                        {
                            // Compares formatted display text, not raw values, so two cells match
                            // when they display the same.
                            string sCellText = fpMerged_Sheet.GetCellText(i, j, true);

                            // Check for null or empty values and if so, return error
                            if (String.IsNullOrWhiteSpace(sCellText))
                            {
                                Cursor.Current = Cursors.Default;
                                fpMerged_Sheet.ClearSelection();
                                fpMerged_Sheet.ActiveRowIndex = i;
                                fpMerged_Sheet.ActiveColumnIndex = j;
                                fpMerged.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                                // Row numbers are shown one-based and the column is named by its
                                // header label, e.g. "Row 3 Value cannot be empty."
                                LighthouseApplicationSingleton.Instance.DialogService.Present(String.Format("Row {0} {1} cannot be empty.", (i + 1), fpMerged_Sheet.Columns[j].Label), "Lighthouse Studio", UserInteractionOption.OK);
                                return false;
                            }
                            else
                            {
                                int iValue;
                                // Example: rows ("A",1) and ("B",1). At row 1, column 1, "1" is
                                // already mapped to row 0, so the second cell becomes active, the
                                // first is added to the selection, and the message reads "Row 2
                                // contains the same Value as Row 1."
                                if (dUniqueCols[j].TryGetValue(sCellText, out iValue))
                                {
                                    Cursor.Current = Cursors.Default;
                                    fpMerged_Sheet.ClearSelection();
                                    fpMerged_Sheet.ActiveRowIndex = i;
                                    fpMerged_Sheet.ActiveColumnIndex = j;
                                    fpMerged_Sheet.AddSelection(iValue, j, 1, 1);
                                    fpMerged.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                                    LighthouseApplicationSingleton.Instance.DialogService.Present(String.Format("Row {0} contains the same {1} as Row {2}. All {1}s must be unique.", (i + 1), fpMerged_Sheet.Columns[j].Label, (iValue + 1)), "Lighthouse Studio",
                                        UserInteractionOption.OK);
                                    return false;
                                }
                                else
                                {
                                    dUniqueCols[j].Add(sCellText, i);
                                }
                            }
                        }
                    }
                }

                // Maps the stored type to the combo index it loads as: Int64 gives 0, Double gives
                // 1, anything else gives 2.
                if (Variable != null)
                {
                    int iNewDataTypeIndex;

                    if (Variable.DataType == typeof(System.Double))
                    {
                        iNewDataTypeIndex = 1;
                    }
                    else if (Variable.DataType == typeof(System.Int64))
                    {
                        iNewDataTypeIndex = 0;
                    }
                    else
                    {
                        iNewDataTypeIndex = 2;
                    }

                    // Only a move to a lower index asks for confirmation. For example, Text (2) to
                    // Continuous (1) prompts, while Categorical (0) to Continuous (1) does not.
                    // Answering No keeps the dialog open.
                    if (cboDataType.SelectedIndex < iNewDataTypeIndex)
                    {
                        Cursor.Current = Cursors.Default;

                        string message =
                            "Changing the variable data type will delete all existing data associated with this variable.\n" +
                            "Are you sure you want to continue?";

                        if (
                        LighthouseApplicationSingleton.Instance.DialogService.Present(message,
                            "Lighthouse Studio",
                            UserInteractionOption.YesNo,
                            UserInteractionIcon.Question,
                            null)
                        == UserInteractionResult.No)
                        {
                            return false;
                        }
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Assumes Verify has passed. For an existing variable it updates the name and clears the
        /// categories before the switch, so only the categorical branch ends with any categories.
        /// The case indexes follow the combo box item order.
        /// </summary>
        private void Save()
        {
            if (Variable != null)
            {
                Variable.Name = txtVariableName.Text.Trim();
                Variable.Categories.Clear();
            }

            switch (cboDataType.SelectedIndex)
            {
                case 0: // categorical
                    if (Variable != null)
                    {
                        Variable.DataType = typeof(System.Int64);
                        Variable.VariableType = MergedVariableType.Categorical;
                    }
                    else
                    {
                        Variable = new MergedVariable
                        {
                            Name = txtVariableName.Text.Trim(),
                            DataType = typeof(System.Int64),
                            VariableType = MergedVariableType.Categorical,
                        };
                    }

                    for (int i = 0; i < fpMerged_Sheet.RowCount; i++)
                    {
                        string sName = fpMerged_Sheet.GetCellText(i, 0, true);
                        // The value column uses a whole-number cell type, and Verify has already
                        // rejected blank cells, so each row converts to an int.
                        int val = Convert.ToInt32(fpMerged_Sheet.GetValue(i, 1));
                        Variable.Categories.Add(new KeyValuePair<string, ValueType>(sName, val));
                    }
                    break;
                case 1:
                    if (Variable != null)
                    {
                        Variable.DataType = typeof(System.Double);
                        Variable.VariableType = MergedVariableType.Continuous;
                    }
                    else
                    {
                        Variable = new MergedVariable
                        {
                            Name = txtVariableName.Text.Trim(),
                            DataType = typeof(System.Double),
                            VariableType = MergedVariableType.Continuous,
                        };
                    }
                    break;
                case 2:
                    if (Variable != null)
                    {
                        Variable.DataType = typeof(System.String);
                        Variable.VariableType = MergedVariableType.Text;
                    }
                    else
                    {
                        Variable = new MergedVariable
                        {
                            Name = txtVariableName.Text.Trim(),
                            DataType = typeof(System.String),
                            VariableType = MergedVariableType.Text,
                        };
                    }
                    break;
            }
        }

        // Initialize Spread UI to Default Values
        private void SetNewCellValues(int startRow, int endRow)
        {
            for (int i = startRow; i < endRow; i++)
            {
                fpMerged_Sheet.Cells[i, 0].Value = String.Format("{0}{1}", Variable?.Name ?? "Label", i + 1);
                fpMerged_Sheet.Cells[i, 1].Value = i + 1;
                // Lets the UI process pending messages between rows.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        #region UI State Methods

        /// <summary>
        /// Enables or disables the category count and the whole category group together. When
        /// disabled, both grid columns are grey; when enabled, the colours are reset so the grid's
        /// defaults show again.
        /// </summary>
        private void EnableCategoricalUI(bool bEnabled)
        {
            lblNumCategories.Enabled = bEnabled;
            nudNumCategories.Enabled = bEnabled;

            if (bEnabled)
            {
                fpMerged_Sheet.Columns[0, 1].ResetBackColor();
                fpMerged_Sheet.Columns[0, 1].ResetForeColor();
            }
            else
            {
                fpMerged_Sheet.Columns[0, 1].BackColor = SystemColors.Control;
                fpMerged_Sheet.Columns[0, 1].ForeColor = SystemColors.GrayText;
            }

            fraCategories.Enabled = bEnabled;
        }

        #endregion // UI State Methods

        #region UI Event Handlers

        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!Verify())
            {
                return;
            }

            Save();

            // Setting DialogResult closes a modal form; the early return above leaves the dialog
            // open after a failed check.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The flag stays set while values are assigned, so the handlers do not regenerate rows or
        /// toggle the UI in the middle of loading. The categorical UI is then set once, from the
        /// final combo selection.
        /// </summary>
        private void AddMergedVariableForm_Load(object sender, EventArgs e)
        {
            EnableCategoricalUI(true);

            m_bInitializing = true;

            if (Variable == null)
            {
                // Defaults for a new variable: categorical, with two rows labelled Label1 and
                // Label2 and valued 1 and 2.
                cboDataType.SelectedIndex = 0;
                nudNumCategories.Value = 2;
                fpMerged_Sheet.RowCount = 2;
                fpMerged_Sheet.Cells[0, 0].Value = "Label1";
                fpMerged_Sheet.Cells[0, 1].Value = 1;
                fpMerged_Sheet.Cells[1, 0].Value = "Label2";
                fpMerged_Sheet.Cells[1, 1].Value = 2;
            }
            else
            {
                txtVariableName.Text = Variable.Name;

                if (Variable.DataType == typeof(double))
                {
                    cboDataType.SelectedIndex = 1;
                }
                else if (Variable.DataType == typeof(long))
                {
                    cboDataType.SelectedIndex = 0;
                }
                else
                {
                    cboDataType.SelectedIndex = 2;
                }

                // An existing variable with no categories still gets two rows. Since the handler
                // is suppressed, those rows are not auto-filled and stay blank until edited.
                int iCategories = Variable.Categories.Count == 0 ? 2 : Variable.Categories.Count;
                nudNumCategories.Value = iCategories;
                fpMerged_Sheet.RowCount = iCategories;

                txtVariableName.Text = Variable.Name;
                int i = 0;
                // Rows are filled in ascending value order, whatever order the categories were
                // stored in.
                foreach (var kvp in Variable.Categories.OrderBy(kvp => kvp.Value))
                {
                    fpMerged_Sheet.Cells[i, 0].Value = kvp.Key;
                    fpMerged_Sheet.Cells[i, 1].Value = kvp.Value;
                    i++;
                }
            }

            // F2 starts editing and Enter moves down a row, both when the grid has focus and when
            // one of its child controls (such as an open cell editor) does.
            InputMap normalInputMap = fpMerged.GetInputMap(InputMapMode.WhenFocused);
            normalInputMap.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            normalInputMap.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

            InputMap editingInputMap = fpMerged.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            editingInputMap.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing);
            editingInputMap.Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);

            // Widens the row header by 15 so row numbers have room.
            fpMerged_Sheet.RowHeader.Columns[0].Width += 15;

            m_bInitializing = false;

            EnableCategoricalUI(cboDataType.SelectedIndex == 0);

            txtVariableName.Focus();
        }

        /// <summary>
        /// Turns the category UI on only for the first item, Categorical. The rows are kept, not
        /// cleared, so switching back restores them.
        /// </summary>
        private void cboDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bInitializing)
            {
                return;
            }

            EnableCategoricalUI(cboDataType.SelectedIndex == 0);
        }

        /// <summary>
        /// Resizes the grid to the new count. Shrinking drops rows from the end; growing fills only
        /// the added rows, keeping the existing ones. The old count is captured first because the
        /// deferred fill needs it after RowCount has changed.
        /// </summary>
        private void nudNumCategories_ValueChanged(object sender, EventArgs e)
        {
            if (m_bInitializing)
            {
                return;
            }

            int iOldRowCount = fpMerged_Sheet.RowCount;

            fpMerged_Sheet.RowCount = Convert.ToInt32(nudNumCategories.Value);

            // BeginInvoke runs the fill after this handler returns. RowCount is read at that
            // point, so it reflects the resize.
            fpMerged.BeginInvoke((MethodInvoker)(() => { SetNewCellValues(iOldRowCount, fpMerged_Sheet.RowCount); }));
        }

        /// <summary>
        /// Cut, copy and paste act on the grid's current selection through the sheet's clipboard
        /// methods.
        /// </summary>
        private void cmdCut_Click(object sender, EventArgs e)
        {
            fpMerged_Sheet.ClipboardCut();
        }

        private void cmdCopy_Click(object sender, EventArgs e)
        {
            fpMerged_Sheet.ClipboardCopy();
        }

        private void cmdPaste_Click(object sender, EventArgs e)
        {
            fpMerged_Sheet.ClipboardPaste();
        }

        /// <summary>
        /// Delete sets each selected cell's value to null rather than removing rows. Verify then
        /// reports those cells as empty.
        /// </summary>
        private void fpMerged_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                foreach (CellRange range in fpMerged_Sheet.GetSelections())
                {
                    // A count of -1 marks a whole dimension. Both -1 means the whole sheet, a row
                    // count of -1 means whole columns, and a column count of -1 means whole rows.
                    if (range.RowCount == -1 && range.ColumnCount == -1)
                    {
                        fpMerged_Sheet.Cells[0, 0, fpMerged_Sheet.RowCount - 1, fpMerged_Sheet.ColumnCount - 1].Value = null;
                    }
                    else if (range.RowCount == -1)
                    {
                        for (int iColCount = 0; iColCount < range.ColumnCount; iColCount++)
                        {
                            fpMerged_Sheet.Cells[0, iColCount + range.Column, fpMerged_Sheet.RowCount - 1, iColCount + range.Column].Value = null;
                        }
                    }
                    else if (range.ColumnCount == -1)
                    {
                        for (int iRowCount = 0; iRowCount < range.RowCount; iRowCount++)
                        {
                            // A whole-row selection clears columns 0 and 1, which are the grid's
                            // only two columns.
                            fpMerged_Sheet.Cells[iRowCount + range.Row, 0, iRowCount + range.Row, 1].Value = null;
                        }
                    }
                    else
                    {
                        for (int iRowCount = 0; iRowCount < range.RowCount; iRowCount++)
                        {
                            for (int iColCount = 0; iColCount < range.ColumnCount; iColCount++)
                            {
                                fpMerged_Sheet.Cells[iRowCount + range.Row, iColCount + range.Column].Value = null;
                            }
                        }
                    }
                }
            }
        }

        #endregion // UI Event Handlers
    }
}
