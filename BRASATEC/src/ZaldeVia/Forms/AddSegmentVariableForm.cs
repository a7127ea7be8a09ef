/*
 * Lets the user create or edit a segment or weight variable: a name plus categories, each pairing
 * a filter name with a numeric value, entered in a two-column grid. The caller calls Initialize,
 * optionally sets Variable (to edit) and IsWeight, then shows the form; Load copies Variable into
 * the grid and fills the filter combo from FilterManager. OK runs Verify, then MakeVariable builds
 * a new SegmentVariable that is stored in Variable, and the dialog closes with OK. The verify
 * button builds the same object without storing it and checks it against the project. Manage
 * Filters may replace FilterManager, after which grid cells naming removed filters are cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using LighthouseStudio.Core.WPF.Views;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class AddSegmentVariableForm : Form
    {
        /// <summary>
        /// Set only by Initialize and dereferenced by Verify, the filter editor and the verify
        /// button, so Initialize must run before any of those are used.
        /// </summary>
        private ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Input when editing (null means a new variable) and output after OK, when Save replaces
        /// it with a freshly built object.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SegmentVariable Variable
        {
            get;
            set;
        }

        /// <summary>
        /// Supplies the combo's filter names and the filters used by the verify button; replaced
        /// when the filter editor closes with OK.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FilterList FilterManager
        {
            get;
            set;
        }

        /// <summary>
        /// Data columns whose names a new or renamed variable must not reuse.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Data.DataTable Schema
        {
            get;
            set;
        }

        /// <summary>
        /// Chooses the grid label, window title, the missing-filter message and whether picking a
        /// filter fills in a default value; overwritten from Variable on Load when editing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsWeight
        {
            get;
            set;
        }

        public AddSegmentVariableForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the project whose data columns the variable joins and the filters (a copy the
        /// caller takes back on OK) its categories use.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, FilterList filterManager)
        {
            this._lighthouseProject = lighthouseProject;
            this.FilterManager = filterManager;
            this.Schema = lighthouseProject.DataManager.Schema;
        }

        private bool Verify()
        {
			string vErrorMessage = null;
			// The name must first pass the project's naming rules; the message text comes back
			// through vErrorMessage.
			if (!this._lighthouseProject.NameManager.Verify(this.txtVariableName.Text, Modules.ENameType.Enum.QUESTION, ref vErrorMessage))
            {
                MessageBox.Show(this, vErrorMessage, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.txtVariableName.Focus();
                return false;
            }

            // make sure the variable name is unique
            if (this.Variable == null || this.Variable.Name != this.txtVariableName.Text.Trim())
            {
                // Skipped when editing and the trimmed name is unchanged, so a variable does not
                // clash with its own existing column.
                if (this.Schema.Columns.Contains(this.txtVariableName.Text.Trim()))
                {
                    MessageBox.Show(this, "The name is already in use by another data column.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.txtVariableName.Focus();
                    return false;
                }
            }

            // make sure that we have a filter
            bool bAtLeast1Filter = false;

            // Case-insensitive, so rows "North" and "north" count as the same filter and the
            // second is rejected.
            HashSet<string> hashSegmentNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            for (int i = 0; i < this.fpSegment_Sheet.RowCount; i++)
            {
                string strFilter = this.fpSegment_Sheet.GetCellValue(i, 0, bTrim: true);
                string strFilterValue = this.fpSegment_Sheet.GetCellValue(i, 1, bTrim: true);

                // A filter without a value is an error and moves the active cell to that row's
                // value column; a value without a filter is not caught here and the row is later
                // ignored by MakeVariable.
                if (strFilter.Length > 0 && strFilterValue.Length == 0)
                {
                    bAtLeast1Filter = true;
                    this.fpSegment_Sheet.ActiveRowIndex = i;
                    this.fpSegment_Sheet.ActiveColumnIndex = 1;
                    MessageBox.Show("Value not specified.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (strFilter.Length == 0 && strFilterValue.Length == 0)
                {
                    continue;
                }

                if (strFilter.Length > 0)
                {
                    bAtLeast1Filter = true;
                    // Add returns false on a repeat, which selects the repeated filter cell and
                    // stops at the first clash found.
                    if (!hashSegmentNames.Add(strFilter))
                    {
                        this.fpSegment_Sheet.ActiveRowIndex = i;
                        this.fpSegment_Sheet.ActiveColumnIndex = 0;
                        MessageBox.Show(string.Format("Filter name '{0}' cannot be used for multiple categories.", strFilter), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }

            // Only rows with a filter name set the flag, so a grid holding only values or only
            // blanks fails here.
            if (!bAtLeast1Filter)
            {
                MessageBox.Show(string.Format("{0} variables must have at least 1 filter.", this.IsWeight ? "Weight" : "Segment"), "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        private void Save()
        {
            Variable = MakeVariable();
        }

        private SegmentVariable MakeVariable()
        {
            SegmentVariable obj = new SegmentVariable();

            obj.Name = this.txtVariableName.Text.Trim();
            obj.IsWeight = this.IsWeight;

            bool bIsDecimal = false;
            for (int i = 0; i < this.fpSegment_Sheet.RowCount; i++)
            {
                string strFilterValue = this.fpSegment_Sheet.GetCellValue(i, 1, bTrim: true);
                // Rows are kept in grid order and skipped when the value or the filter is empty, so
                // category order follows the row order.
                if (strFilterValue.Length == 0 || this.fpSegment_Sheet.GetCellValue(i, 0, bTrim: true).Length == 0)
                {
                    continue;
                }

                // Whole numbers are stored as long and anything else as double, so categories can
                // mix types: values "3" and "2.5" give 3L and 2.5.
                if (long.TryParse(strFilterValue, out long test))
                {
                    obj.Categories.Add(new KeyValuePair<string, ValueType>(this.fpSegment_Sheet.GetCellValue(i, 0, bTrim: true), test));
                }
                else
                {
                    obj.Categories.Add(new KeyValuePair<string, ValueType>(this.fpSegment_Sheet.GetCellValue(i, 0, bTrim: true), NumericHelpers.StringToDouble(strFilterValue, allowNonNumeric: false)));
                    bIsDecimal = true;
                }
            }

            // DataType is set to long only when every stored value parsed as long; otherwise it
            // keeps whatever SegmentVariable itself sets.
            if (!bIsDecimal)
            {
                obj.DataType = typeof(long);
            }

            // Copies the edited variable's extended properties onto the new object so they survive
            // an edit.
            if (this.Variable != null)
            {
                foreach (var kvp in this.Variable.ExtendedProperties)
                {
                    obj.ExtendedProperties[kvp.Key] = kvp.Value;
                }
            }

            return obj;
        }

        private void RefreshComboFilters(bool bRefreshRowData)
        {
            // A blank entry is placed first in both Items and ItemData so a row's filter can be
            // chosen as empty.
            List<string> listFilters = this.FilterManager.Select(f => f.Name).ToList();

            ComboBoxCellType cbo = (ComboBoxCellType)this.fpSegment_Sheet.Columns[0].CellType;
            cbo.Items = new string[]{""}.Concat(listFilters).ToArray();
            cbo.ItemData = new string[]{""}.Concat(listFilters).ToArray();

            // Filter cells naming a filter no longer in the list (compared case-insensitively) are
            // blanked; their values stay but are then skipped by Verify and MakeVariable.
            if (bRefreshRowData)
            {
                HashSet<string> hashFilters = new HashSet<string>(listFilters, StringComparer.OrdinalIgnoreCase);

                for (int i = 0; i < this.fpSegment_Sheet.RowCount; i++)
                {
                    if (!hashFilters.Contains(this.fpSegment_Sheet.GetCellValue(i, 0, bTrim: true)))
                    {
                        this.fpSegment_Sheet.SetValue(i, 0, "");
                    }
                }
            }
        }

        #region Event Handlers

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // On a failed check the form stays open with Variable untouched.
            if (!this.Verify()) return;

            this.Save();

            this.DialogResult = DialogResult.OK;
        }

        private void AddSegmentVariableForm_Load(object sender, EventArgs e)
        {
            // The same F2 and Enter bindings go in both focus maps so they work whether the grid
            // or one of its cell editors has focus.
            InputMap map = fpSegment.GetInputMap(InputMapMode.WhenFocused);
            map.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing); //F2 key for edit
            map.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow); //Enter key for Enter navigation after edit

            InputMap map2 = fpSegment.GetInputMap(InputMapMode.WhenAncestorOfFocused);
            map2.Put(new Keystroke(Keys.F2, Keys.None), SpreadActions.StartEditing); //F2 key for edit
            map2.Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow); //Enter key for Enter navigation after edit

            // For a new variable the grid is empty, so only the combo items need filling.
            if (this.Variable == null)
            {
                this.RefreshComboFilters(false);
                if (this.IsWeight)
                {
                    this.fpSegment_Sheet.Columns[1].Label = "Weight";
                    this.Text = "Add Weight Variable Column";
                }
            }
            else
            {
                if (this.Variable.IsWeight)
                {
                    this.fpSegment_Sheet.Columns[1].Label = "Weight";
                    this.Text = "Edit Weight Variable Column";
                }

                this.IsWeight = this.Variable.IsWeight;
                this.txtVariableName.Text = this.Variable.Name;

                // The grid keeps its designer rows and grows only when there are more categories:
                // 20 categories turn the starting 15 rows into 20, so every category gets a row.
                this.fpSegment_Sheet.RowCount = Math.Max(this.fpSegment_Sheet.RowCount, this.Variable.Categories.Count);
                int rows = Math.Min(this.Variable.Categories.Count, this.fpSegment_Sheet.RowCount);
                for (int i = 0; i < rows; i++)
                {
                    this.fpSegment_Sheet.SetValue(i, 0, this.Variable.Categories[i].Key);
                    this.fpSegment_Sheet.SetValue(i, 1, this.Variable.Categories[i].Value);
                }

                // Runs after the grid is filled so categories whose filters were removed since the
                // variable was saved lose their filter name.
                this.RefreshComboFilters(true);
            }

            this.txtVariableName.Focus();
        }

        private void cmdAddRows_Click(object sender, EventArgs e)
        {
            this.fpSegment_Sheet.RowCount++;
        }

        private void cmdDeleteRow_Click(object sender, EventArgs e)
        {
            // Removes the rows themselves, so RowCount shrinks; deleting every row leaves the
            // paste button beeping.
            this.fpSegment_Sheet.DeleteSelectedRows();
        }

        private void cmdCut_Click(object sender, EventArgs e)
        {
            // With no selection there is nothing to cut, so a system beep replaces the action.
            if (this.fpSegment_Sheet.GetSelections().Length < 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            this.fpSegment_Sheet.ClipboardCut();
        }

        private void cmdCopy_Click(object sender, EventArgs e)
        {
            if (this.fpSegment_Sheet.GetSelections().Length < 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            this.fpSegment_Sheet.ClipboardCopy();
        }

        private void cmdPaste_Click(object sender, EventArgs e)
        {
            // Paste needs at least one cell to land in.
            if (this.fpSegment_Sheet.RowCount == 0 || this.fpSegment_Sheet.ColumnCount == 0)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            this.fpSegment_Sheet.ClipboardPaste();
        }

        private void cmdFilter_Click(object sender, EventArgs e)
        {
            // The filter editor works on a clone of the project holding a clone of the filters, so
            // Cancel discards its changes. The clone's filters replace FilterManager only on OK.
            var projectClone = ((BRASATEC.Extensions.Core.ICloneable<ILighthouseProject>)this._lighthouseProject).Clone();
            projectClone.FilterManager = this.FilterManager.Clone();
            using (var frmFilters = new Desktop.WinForms.Lighthouse.Core.Forms.FiltersForm())
            {
                frmFilters.Initialize(projectClone);
                // Show returns a nullable bool, so both false and null are treated as cancel.
                if (LighthouseApplicationSingleton.Instance.DialogService.Show(frmFilters, true) != true)
                {
                    return;
                }

                this.FilterManager = projectClone.FilterManager;
                // Passing true clears grid cells that name filters the editor deleted or renamed.
                this.RefreshComboFilters(true);
            }
        }

        private void fpSegment_KeyDown(object sender, KeyEventArgs e)
        {
            int iRow;
            int iRowCount;
            int iColumn;
            int iColumnCount;

            // KeyData must equal Delete exactly, so Shift+Delete and other combinations pass
            // through untouched.
            if (e.KeyData == Keys.Delete)
            {
                // Clears the block spanned by the selected rows and columns: rows 2 to 4 with both
                // columns selected clears six cells; nothing happens unless both calls report a
                // selection.
                if (this.fpSegment_Sheet.GetSelectedRows(out iRow, out iRowCount) && this.fpSegment_Sheet.GetSelectedColumns(out iColumn, out iColumnCount))
                {
                    for (int r = 0; r < iRowCount; r++)
                    {
                        for (int c = 0; c < iColumnCount; c++)
                        {
                            this.fpSegment_Sheet.SetValue(r + iRow, c + iColumn, null);
                        }
                    }
                }
            }
        }

        private void cmdVerify_Click(object sender, EventArgs e)
        {
            // The grid must pass the same checks as OK before a variable can be built.
            if (!this.Verify())
            {
                return;
            }

            // Built for checking only; Variable is not changed, so verifying commits nothing.
            SegmentVariable segment = this.MakeVariable();

            try
            {
                //Create wait cursor
                Cursor.Current = Cursors.WaitCursor;

                var results = new ErrorQueryResultList();
                // Problems are collected into results rather than thrown; exceptions are caught by
                // the outer catch.
                segment.VerifySegmentVariable(this.FilterManager, results, this._lighthouseProject);

                // The wait cursor is reset before any window or message appears, on every branch.
                if (results.Count > 0)
                {
                    //Restore cursor       
                    Cursor.Current = DefaultCursor;

                    var view = new ErrorListWindow();
                    view.Initialize(results, false, true);
                    LighthouseApplicationSingleton.Instance.DialogService.Show(view);
                }
                else
                {
                    try
                    {
                        //Restore cursor                
                        Cursor.Current = DefaultCursor;

                        MessageBox.Show("Success!", "Check for Errors", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception excep)
                    {
                        //Restore cursor                
                        Cursor.Current = DefaultCursor;

                        using (ReportForm frmReport = new ReportForm
                        {
                            HideHelpButton = true,
                            HideSaveButton = true,
                            Report = excep.Message
                        })
                        {
                            frmReport.ShowDialog(this);
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                //Restore cursor       
                Cursor.Current = DefaultCursor;
                MessageBox.Show(this, excep.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void fpSegment_ComboSelChange(object sender, EditorNotifyEventArgs e)
        {
            // For segments only, picking a filter on a row with no value fills in the row's
            // one-based position: row 0 gets 1, row 4 gets 5. An existing value is kept.
            if (!this.IsWeight && this.fpSegment_Sheet.Cells[e.Row, 1].Value == null)
            {
                this.fpSegment_Sheet.Cells[e.Row, 1].Value = e.Row + 1;
            }
        }

        private void AddSegmentVariableForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("filters__segments__and_weights");
            // Marking the event handled stops it passing on after the topic is shown.
            hlpevent.Handled = true;
        }

        #endregion
    }
}
