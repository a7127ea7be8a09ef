/*
 * Edits a list of segment and weight variables: a list view shows each one, with a cloned variable
 * in its Tag, and the right-hand pane edits the single selected variable through a name box and a
 * two-column grid of filter name and value. m_oSelectedSegments mirrors the list selection. Before
 * the selection changes, and before copy, paste, add or OK, the open variable is validated with
 * ValidateCurrentSelection and written back from the grid with SaveCurrentSelection. Load starts
 * building the analysis symbol tables in the background, and Verify waits for that work before
 * checking the open variable. OK replaces the caller's Segments with the edited clones; Cancel
 * leaves Segments as it was.
 */
using FarPoint.Win.Spread;
using LegacyData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Windows.Forms;
using LighthouseStudio.Core.Properties;
using ZalmeRex.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Windows.Application;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class SegmentsAndWeightsForm : Form
    {
        /// <summary>
        /// Handle of the background symbol-table build started in Load; cmdVerify_Click passes it
        /// to EndInvoke.
        /// </summary>
        private IAsyncResult m_oLoaded;
        /// <summary>
        /// Delegate that builds the symbol tables; it is kept so a failed build can be started
        /// again with BeginInvoke.
        /// </summary>
        private MethodInvoker m_invoker;
        /// <summary>
        /// Set once EndInvoke has been called, so Verify waits for a build only once, because
        /// EndInvoke may be called only once per BeginInvoke. It is reset when a build is restarted
        /// after a failure.
        /// </summary>
        private bool m_bEndCalled;
        /// <summary>
        /// Database column names that no segment or weight may take, compared ignoring case.
        /// </summary>
        private HashSet<string> m_oUsedNames;
        /// <summary>
        /// While true, txtVariableName_Change ignores text set by code, so filling the name box is
        /// not treated as a rename.
        /// </summary>
        private bool m_bIgnoreEvents;
        private readonly IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;

        /// <summary>
        /// The two services are only passed on, to FiltersForm and to the category check in Verify.
        /// </summary>
        public SegmentsAndWeightsForm(IDialogService dialogService, ILicenseManager licenseManager)
        {
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            InitializeComponent();
        }

        /// <summary>
        /// Input and output: the dialog works on clones, and only OK clears this list and refills
        /// it from the list view.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<SegmentVariable> Segments { get; set; }

        /// <summary>
        /// Replaced by the edited copy when the filter dialog returns OK.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FilterManager FilterManager { get; set; }

        /// <summary>
        /// Supplies the column names for the name clash check and the data for the symbol tables
        /// and the category check.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RespondentsDataTable Database { get; set; }

        /// <summary>
        /// Variables now selected in the list; the editing pane is active only when it holds
        /// exactly one.
        /// </summary>
        private readonly List<SegmentVariable> m_oSelectedSegments = new List<SegmentVariable>();



        /// <summary>
        /// With zero or several variables selected nothing is open, so there is nothing to check
        /// and the result is true. Rows are checked from the top and the first failing row is
        /// reported, with the active cell moved onto it in most cases.
        /// </summary>
        private bool ValidateCurrentSelection()
        {
            if (m_oSelectedSegments.Count != 1)
            {
                return true;
            }
            if (!ValidateName(true))
            {
                return false;
            }
            var uniqueValues = new SortedSet<string>();
            var usedCategoryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int r = 0; r < fpSegment_Sheet.RowCount; r++)
            {
                // Both cells are read as strings, so an empty cell gives "" rather than null here.
                var strCategoryName = fpSegment_Sheet.GetCellValue(r, 0);
                var strValue = fpSegment_Sheet.GetCellValue(r, 1);
                if (strCategoryName.Length > 0 && strValue.Length == 0)
                {
                    fpSegment_Sheet.ActiveRowIndex = r;
                    fpSegment_Sheet.ActiveColumnIndex = 1;
                    MessageBox.Show("Value not specified.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                // A value counts as a duplicate when adding it leaves the set's size unchanged.
                // The check applies only when the column label is "Value", that is for segments;
                // weights may repeat values. Values are compared as text, so "1" and "1.0" are
                // distinct.
                int n = uniqueValues.Count;
                uniqueValues.Add(strValue);
                if (strValue != "" && n == uniqueValues.Count && fpSegment_Sheet.ColumnHeader.Columns[1].Label == "Value")
                {
                    MessageBox.Show("Values for segment categories must be unique.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (strCategoryName.Length == 0 && strValue.Length > 0)
                {
                    fpSegment_Sheet.ActiveRowIndex = r;
                    fpSegment_Sheet.ActiveColumnIndex = 0;
                    MessageBox.Show("A filter must be specified.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (strCategoryName.Length > 0 && !usedCategoryNames.Add(strCategoryName))
                {
                    fpSegment_Sheet.ActiveRowIndex = r;
                    fpSegment_Sheet.ActiveColumnIndex = 0;
                    MessageBox.Show($"Filter name '{strCategoryName}' cannot be used for multiple categories.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the open variable's categories from the grid in row order. Rows with an empty
        /// value are skipped; validation has already rejected a filter with no value.
        /// </summary>
        private void SaveCurrentSelection()
        {
            if (m_oSelectedSegments.Count != 1)
            {
                return;
            }
            var selectedSegment = m_oSelectedSegments[0];
            selectedSegment.Categories.Clear();
            selectedSegment.Name = txtVariableName.Text.Trim();
            bool bAllValuesNumeric = false;
            for (int r = 0; r < fpSegment_Sheet.RowCount; r++)
            {
                string strValue = fpSegment_Sheet.GetCellValue(r, 1);
                if (strValue == "")
                {
                    continue;
                }
                // A whole number such as "3" is stored as long 3; any other text, such as "2.5",
                // goes through StringToDouble and makes the type double.
                if (long.TryParse(strValue, out var result))
                {
                    selectedSegment.Categories.Add(new KeyValuePair<string, ValueType>(fpSegment_Sheet.GetCellValue(r, 0), result));
                }
                else
                {
                    selectedSegment.Categories.Add(new KeyValuePair<string, ValueType>(fpSegment_Sheet.GetCellValue(r, 0), strValue.StringToDouble()));
                    selectedSegment.DataType = typeof(double);
                    bAllValuesNumeric = true;
                }
            }
            // DataType becomes long only when every kept value parsed as long. Otherwise it is
            // double.
            if (!bAllValuesNumeric)
            {
                selectedSegment.DataType = typeof(long);
            }
        }

        /// <summary>
        /// Returns false when nothing is selected or validation fails, and cut depends on that so
        /// nothing is deleted unless it was copied. The open variable is saved first so the
        /// clipboard gets the grid's current edits.
        /// </summary>
        private bool CopySelectedSegments()
        {
            if (m_oSelectedSegments.Count == 0)
            {
                SystemSounds.Beep.Play();
                return false;
            }
            if (!ValidateCurrentSelection())
            {
                return false;
            }
            SaveCurrentSelection();
            return ClipboardHelpers.CopyObjectsToClipboard(m_oSelectedSegments, null);
        }

        /// <summary>
        /// Items are found by name, which works because the item key is kept equal to its text. The
        /// open variable is not saved first because it is being removed. Clearing the selection
        /// then makes UpdateSettingsView empty and disable the editing pane.
        /// </summary>
        private void DeleteSelectedSegments()
        {
            foreach (SegmentVariable variable in m_oSelectedSegments)
            {
                ViewRemove(variable.Name);
            }
            m_oSelectedSegments.Clear();
            UpdateSettingsView();
        }

        /// <summary>
        /// The combo list starts with a blank entry so a row's filter can be cleared.
        /// </summary>
        private void RefreshComboFilters(bool bRefreshRowData)
        {
            List<string> names = new List<string>(from f in FilterManager.Filters select f.Name);
            FarPoint.Win.Spread.CellType.ComboBoxCellType filterCellType = (FarPoint.Win.Spread.CellType.ComboBoxCellType)fpSegment_Sheet.Columns[0].CellType;
            filterCellType.Items = new string[1] { "" }.Concat(names).ToArray();
            filterCellType.ItemData = new string[1] { "" }.Concat(names).ToArray();
            if (bRefreshRowData)
            {
                // With bRefreshRowData, any cell naming a filter that no longer exists, compared
                // ignoring case, is blanked. This is how a filter removed or renamed in the filter
                // dialog drops out of the grid.
                HashSet<string> oFilterValues = new HashSet<string>(names, StringComparer.OrdinalIgnoreCase);
                for (int r = 0; r < fpSegment_Sheet.RowCount; r++)
                {
                    if (!oFilterValues.Contains(fpSegment_Sheet.GetCellValue(r, 0)))
                    {
                        fpSegment_Sheet.SetValue(r, 0, "");
                    }
                }
            }
        }

        /// <summary>
        /// With bShowMsg false this is the silent check used while typing; with true it reports the
        /// problem and moves focus back to the name box.
        /// </summary>
        private bool ValidateName(bool bShowMsg)
        {
            if (m_oSelectedSegments.Count != 1)
            {
                return true;
            }
            string strName = txtVariableName.Text.Trim();
            string strError = null;
            if (!((NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager")).Verify(strName, ENameType.Enum.QUESTION, ref strError))
            {
                if (bShowMsg)
                {
                    MessageBox.Show(this, strError, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    txtVariableName.Focus();
                }
                return false;
            }
            // Names of every other list item; the selected item is left out by its Tag so its own
            // name does not count as a clash.
            var oExistingNames = new HashSet<string>(from item in lvSegments.Items.Cast<ListViewItem>()
                                                   where !item.Tag.Equals(m_oSelectedSegments[0])
                                                   select item.Text, StringComparer.OrdinalIgnoreCase);
            // The check ignores case, so if the database has a column "Age", typing "age" is
            // refused.
            if (m_oUsedNames.Contains(strName) || oExistingNames.Contains(strName))
            {
                if (bShowMsg)
                {
                    MessageBox.Show(this, "The name is already in use by another data field.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    txtVariableName.Focus();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// The open variable is validated and saved first; if validation fails nothing is added.
        /// The default name is made unique against list names and database columns.
        /// </summary>
        private void AddVariable(bool bIsWeight)
        {
            if (!ValidateCurrentSelection())
            {
                return;
            }
            SaveCurrentSelection();
            var oAllUsedNames = new HashSet<string>(lvSegments.Items.Cast<ListViewItem>().Select((ListViewItem n) => n.Text)
                                                                        .Concat(m_oUsedNames), StringComparer.OrdinalIgnoreCase);
            string targetName = bIsWeight ? "NewWeight" : "NewSegment";
            targetName = targetName.MangleName(oAllUsedNames);
            SegmentVariable oVariable = new SegmentVariable
            {
                Name = targetName,
                IsWeight = bIsWeight
            };
            // column_id is stored as the long 0L because paste unboxes it with a (long) cast, and
            // unboxing a boxed int that way would throw InvalidCastException.
            oVariable.ExtendedProperties["column_id"] = 0L;
            oVariable.ExtendedProperties["ordinal"] = 0L;
            oVariable.ExtendedProperties["data_index"] = -1;
            oVariable.ExtendedProperties["data_type"] = 7;
            oVariable.ExtendedProperties["variable_type"] = (bIsWeight ? 4 : 3);
            // The old selection is cleared in the view and in the list so only the new item is
            // open.
            ViewUnselectAll();
            m_oSelectedSegments.Clear();
            ViewAdd(oVariable);
            m_oSelectedSegments.Add(oVariable);
            UpdateSettingsView();
            // Focus moves to the name box with all its text selected, so typing replaces the
            // default name.
            txtVariableName.Focus();
            txtVariableName.SelStart = 0;
            txtVariableName.SelLength = txtVariableName.Text.Length;
        }

        /// <summary>
        /// Loads the pane from the selection: with exactly one variable it fills the name and grid
        /// and enables the pane; otherwise it empties the grid and disables the pane.
        /// </summary>
        private void UpdateSettingsView()
        {
            if (m_oSelectedSegments.Count == 1)
            {
                var selectedSegment = m_oSelectedSegments[0];
                splitContainer.Panel2.Enabled = true;
                m_bIgnoreEvents = true;
                txtVariableName.Text = selectedSegment.Name;
                m_bIgnoreEvents = false;
                // The grid keeps at least two rows: 5 categories give 5 rows and 0 categories give
                // 2 blank rows. ClearRange removes the previous variable's cells before filling.
                fpSegment_Sheet.RowCount = Math.Max(2, selectedSegment.Categories.Count);
                fpSegment_Sheet.ClearRange(0, 0, fpSegment_Sheet.RowCount, 2, clear: true);
                for (int i = 0, n = Math.Min(selectedSegment.Categories.Count, fpSegment_Sheet.RowCount); i < n; i++)
                {
                    fpSegment_Sheet.SetValue(i, 0, selectedSegment.Categories[i].Key);
                    fpSegment_Sheet.SetValue(i, 1, selectedSegment.Categories[i].Value);
                }
                // Filter names that no longer exist are blanked after the grid is filled.
                RefreshComboFilters(true);
                // This label also decides whether values must be unique in
                // ValidateCurrentSelection.
                fpSegment_Sheet.Columns[1].Label = ((selectedSegment.IsWeight) ? "Weight" : "Value");
            }
            else
            {
                m_bIgnoreEvents = true;
                txtVariableName.Text = "";
                m_bIgnoreEvents = false;
                fpSegment_Sheet.RowCount = 0;
                splitContainer.Panel2.Enabled = false;
            }
        }

        /// <summary>
        /// Called on mouse move to catch selection changes that did not raise Click, such as items
        /// selected by paste. If the selected names differ from m_oSelectedSegments in count or
        /// content, the click handler is run to save and reload.
        /// </summary>
        private void CheckUpdateSelectedSegments()
        {
            var strSelections = new List<string>(from l in lvSegments.SelectedItems.Cast<ListViewItem>()
                                                 select l.Text);
            if (strSelections.Count != m_oSelectedSegments.Count)
            {
                lvSegments_Click(lvSegments, EventArgs.Empty);
                return;
            }
            if (strSelections.Any((t1) => m_oSelectedSegments.All((t) => t1 != t.Name)))
            {
                lvSegments_Click(lvSegments, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The item key is the name, so Find can locate it later; the new item is selected and
        /// scrolled into view.
        /// </summary>
        private void ViewAdd(SegmentVariable variable)
        {
            var oItem = lvSegments.Items.Add(variable.Name, variable.Name, (variable.IsWeight) ? "weight" : "segment");
            oItem.Tag = variable;
            oItem.Selected = true;
            oItem.Focused = true;
            oItem.EnsureVisible();
        }

        /// <summary>
        /// Assumes an item with this name is present; Find returning nothing would make the [0]
        /// index throw.
        /// </summary>
        private void ViewRemove(string strName)
        {
            lvSegments.Items.Find(strName, false)[0].Remove();
        }

        /// <summary>
        /// Used to put the selection back on the variables still open when validation refuses a
        /// change.
        /// </summary>
        private void ViewSelect(string strName)
        {
            var oItem = lvSegments.Items.Find(strName, false);
            oItem[0].Selected = true;
            oItem[0].Focused = true;
            oItem[0].EnsureVisible();
        }

        private void ViewUnselectAll()
        {
            for (int i = 0; i < lvSegments.Items.Count; i++)
            {
                lvSegments.Items[i].Selected = false;
                lvSegments.Items[i].Focused = false;
            }
        }

        /// <summary>
        /// Starts the symbol-table build on a thread-pool thread through the delegate's
        /// BeginInvoke, so the form opens without waiting; only Verify waits for it.
        /// </summary>
        private void SegmentsAndWeightsForm_Load(object sender, EventArgs e)
        {
            m_invoker = delegate
            {
                Hashtable userNumberVariableIndexes = new Hashtable();
                SymbolTable functionSymbolTable = ScriptMethods.GetAnalysisFunctionSymbolTable();
                SymbolTable dataSymbolTable = ScriptMethods.GetAnalysisVariableSymbolTable(Database.GetDataInfo(null, null));
                SymbolTables.ActiveSymbolTable = new SymbolTables(userNumberVariableIndexes, functionSymbolTable, dataSymbolTable);
            };
            m_bEndCalled = false;
            m_oLoaded = m_invoker.BeginInvoke(null, null);
            // Return moves to the next row both when the grid has focus and when one of its
            // children, such as a cell editor, has it.
            fpSegment.GetInputMap(InputMapMode.WhenFocused).Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
            fpSegment.GetInputMap(InputMapMode.WhenAncestorOfFocused).Put(new Keystroke(Keys.Return, Keys.None), SpreadActions.MoveToNextRow);
            lvSegments.Sorting = SortOrder.Ascending;
            lvSegments.ListViewItemSorter = new ListViewItemComparer();
            foreach (var s in Segments)
            {
                var i = lvSegments.Items.Add(s.Name, s.Name, (s.IsWeight) ? "weight" : "segment");
                // Each item holds a clone, so edits touch the caller's variables only when OK
                // copies them back.
                i.Tag = s.Clone();
            }
            if (Segments.Count > 0)
            {
                // With sorting on, index 0 is the first name in sort order. The click handler
                // ignores its arguments, so nulls are passed.
                lvSegments.Items[0].Selected = true;
                lvSegments_Click(null, null);
            }
            var oUsedSegmentWeightNames = Segments.Select((s) => s.Name);
            // Database column names minus the original segment and weight names, so those
            // variables can keep or swap their names. Except compares with case, while the
            // resulting set ignores case.
            m_oUsedNames = new HashSet<string>(Database.Schema.Columns
                                                .Cast<DataColumn>().Select((c) => c.ColumnName)
                                                .Except(oUsedSegmentWeightNames), StringComparer.OrdinalIgnoreCase);
            RefreshComboFilters(false);
            UpdateSettingsView();
        }

        /// <summary>
        /// The open variable is validated and saved first; on failure the dialog stays open.
        /// Segments is refilled in list order, which is the sorted order.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            if (!ValidateCurrentSelection())
            {
                return;
            }
            SaveCurrentSelection();
            Segments.Clear();
            foreach (SegmentVariable v in lvSegments.Items.Cast<ListViewItem>().Select((ListViewItem i) => (SegmentVariable)i.Tag))
            {
                Segments.Add(v);
            }
            // The active symbol table is cleared on both OK and Cancel.
            SymbolTables.ActiveSymbolTable = null;
            DialogResult = DialogResult.OK;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            SymbolTables.ActiveSymbolTable = null;
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Items are deleted only when the copy succeeded.
        /// </summary>
        private void cmdCutSegment_Click(object sender, EventArgs e)
        {
            if (CopySelectedSegments())
            {
                DeleteSelectedSegments();
            }
        }

        private void cmdCopySegment_Click(object sender, EventArgs e)
        {
            CopySelectedSegments();
        }

        /// <summary>
        /// The open segment is saved before the list changes. Pasted names are made unique against
        /// the list and database columns, ignoring case. Each accepted name is added to the set, so two pasted copies of
        /// one name also get distinct names.
        /// </summary>
        private void cmdPasteSegment_Click(object sender, EventArgs e)
        {
            if (!ValidateCurrentSelection())
            {
                return;
            }
            SaveCurrentSelection();
            Cursor.Current = Cursors.WaitCursor;
            List<SegmentVariable> l = ClipboardHelpers.GetObjectsFromClipboard<SegmentVariable>();
            if (l.Count == 0)
            {
                SystemSounds.Beep.Play();
                Cursor.Current = Cursors.Default;
                return;
            }
            // Every name now in the list and every database column is taken before mangling
            // starts.
            var oUsedColumnNames = new HashSet<long>();
            var oUsedSurveyNames = new HashSet<string>(m_oUsedNames, StringComparer.OrdinalIgnoreCase);
            foreach (ListViewItem i in lvSegments.Items.Cast<ListViewItem>())
            {
                oUsedColumnNames.Add((long)((SegmentVariable)i.Tag).ExtendedProperties["column_id"]);
                oUsedSurveyNames.Add(i.Text);
            }
            lvSegments.BeginUpdate();
            foreach (SegmentVariable variable in l)
            {
                variable.Name = variable.Name.MangleName(oUsedSurveyNames);
                oUsedSurveyNames.Add(variable.Name);
                ListViewItem item = lvSegments.Items.Add(variable.Name, variable.Name, (variable.IsWeight) ? "weight" : "segment");
                item.Tag = variable;
                item.EnsureVisible();
                // Pasted items are selected along with any already selected; m_oSelectedSegments
                // is brought in line later by the click handler or CheckUpdateSelectedSegments.
                item.Selected = true;
            }
            lvSegments.EndUpdate();
            Cursor.Current = Cursors.Default;
        }

        private void cmdAddSegment_Click(object sender, EventArgs e)
        {
            AddVariable(false);
        }

        private void cmdAddWeight_Click(object sender, EventArgs e)
        {
            AddVariable(true);
        }

        /// <summary>
        /// Beeps when nothing is selected; otherwise asks first, e.g. "Are you sure you want to
        /// delete the weight 'W1'?" for one item or "Are you sure you want to delete 3 variables?"
        /// for several.
        /// </summary>
        private void cmdDelete_Click(object sender, EventArgs e)
        {
            if (m_oSelectedSegments.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }
            string strMsg = "Are you sure you want to delete ";
            if (m_oSelectedSegments.Count == 1)
            {
                var selectedSegment = m_oSelectedSegments[0];
                strMsg = strMsg + "the " + ((selectedSegment.IsWeight) ? "weight" : "segment") + " '" + selectedSegment.Name + "'?";
            }
            else
            {
                strMsg = strMsg + m_oSelectedSegments.Count + " variables?";
            }
            if (MessageBox.Show(strMsg, "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                DeleteSelectedSegments();
            }
        }

        /// <summary>
        /// Renames the item and the variable as the user types, but only while the name passes the
        /// silent check; invalid text stays in the box until validation refuses it later. The item
        /// key is updated too so name lookups keep working.
        /// </summary>
        private void txtVariableName_Change(object sender, EventArgs e)
        {
            if (m_bIgnoreEvents)
            {
                return;
            }
            if (ValidateName(false))
            {
                var oItem = lvSegments.Items.Cast<ListViewItem>().First((i) => i.Tag.Equals(m_oSelectedSegments[0]));
                oItem.Text = txtVariableName.Text.Trim();
                oItem.Name = oItem.Text;
                m_oSelectedSegments[0].Name = oItem.Text;
            }
        }

        /// <summary>
        /// The dialog edits a clone, so Cancel discards its changes; after OK the combo list is
        /// rebuilt and grid cells naming removed filters are blanked.
        /// </summary>
        private void cmdFilter_Click(object sender, EventArgs e)
        {
            FiltersForm frm = new FiltersForm(_dialogService, _licenseManager);
            frm.FilterManager = FilterManager.Clone();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                FilterManager = frm.FilterManager;
                RefreshComboFilters(true);
            }
        }

        /// <summary>
        /// Beeps instead of pasting when the grid has no rows, which is the case when no single
        /// variable is open.
        /// </summary>
        private void cmdPasteCategory_Click(object sender, EventArgs e)
        {
            if (fpSegment_Sheet.RowCount == 0 || fpSegment_Sheet.ColumnCount == 0)
            {
                SystemSounds.Beep.Play();
            }
            else
            {
                fpSegment_Sheet.ClipboardPaste();
            }
        }

        private void cmdCopyCategory_Click(object sender, EventArgs e)
        {
            if (fpSegment_Sheet.GetSelections().Length < 1)
            {
                SystemSounds.Beep.Play();
            }
            else
            {
                fpSegment_Sheet.ClipboardCopy();
            }
        }

        private void cmdCutCategory_Click(object sender, EventArgs e)
        {
            if (fpSegment_Sheet.GetSelections().Length < 1)
            {
                SystemSounds.Beep.Play();
            }
            else
            {
                fpSegment_Sheet.ClipboardCut();
            }
        }

        /// <summary>
        /// At least one row is kept after removal so the grid is never left empty.
        /// </summary>
        private void cmdDeleteRow_Click(object sender, EventArgs e)
        {
            if (!fpSegment_Sheet.GetSelectedRows(out int firstSelectedRow, out int lastSelectedRow))
            {
                MessageBox.Show("Please select one or more rows to remove.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            fpSegment_Sheet.RemoveRows(firstSelectedRow, lastSelectedRow);
            if (fpSegment_Sheet.RowCount == 0)
            {
                fpSegment_Sheet.RowCount = 1;
            }
        }

        /// <summary>
        /// Adds one blank row at the bottom.
        /// </summary>
        private void cmdAddRows_Click(object sender, EventArgs e)
        {
            fpSegment_Sheet.RowCount++;
        }

        private void fpSegment_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete && fpSegment_Sheet.GetSelectedRows(out int firstSelectedRow, out int lastSelectedRow) && fpSegment_Sheet.GetSelectedColumns(out int firstSelectedColumn, out int lastSelectedColumn))
            {
                for (int r = 0; r < lastSelectedRow; r++)
                {
                    for (int c = 0; c < lastSelectedColumn; c++)
                    {
                        fpSegment_Sheet.SetValue(r + firstSelectedRow, c + firstSelectedColumn, null);
                    }
                }
            }
        }

        /// <summary>
        /// Ctrl+X, Ctrl+C, Ctrl+V and Delete call the button handlers, so keyboard and buttons go
        /// through the same validation.
        /// </summary>
        private void lvSegments_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.X && e.Control)
            {
                cmdCutSegment_Click(cmdCutSegment, EventArgs.Empty);
                return;
            }
            if (e.KeyCode == Keys.C && e.Control)
            {
                cmdCopySegment_Click(cmdCopySegment, EventArgs.Empty);
                return;
            }
            if (e.KeyCode == Keys.V && e.Control)
            {
                cmdPasteSegment_Click(cmdPasteSegment, EventArgs.Empty);
                return;
            }
            if (e.KeyCode == Keys.Delete)
            {
                cmdDelete_Click(cmdDelete, EventArgs.Empty);
                return;
            }
            // Moves from the last selected item; Shift keeps the current selection and extends it.
            // The key is marked handled so the list view's own handling does not also move the
            // selection, and the click handler is called because arrow keys do not raise Click.
            if (e.KeyCode == Keys.Down)
            {
                if (lvSegments.SelectedIndices.Count > 0)
                {
                    int index = lvSegments.SelectedIndices[lvSegments.SelectedIndices.Count - 1];
                    if (index < lvSegments.Items.Count - 1)
                    {
                        if (!e.Shift)
                        {
                            ViewUnselectAll();
                        }
                        ListViewItem oItem = lvSegments.Items[index + 1];
                        oItem.Selected = true;
                        oItem.Focused = true;
                        lvSegments.EnsureVisible(oItem.Index);
                        lvSegments_Click(lvSegments, EventArgs.Empty);
                    }
                }
                e.Handled = true;
                return;
            }
            // Same as Down but moves from the first selected item; at the top nothing changes but
            // the key is still handled.
            if (e.KeyCode == Keys.Up)
            {
                if (lvSegments.SelectedIndices.Count > 0)
                {
                    int index = lvSegments.SelectedIndices[0];
                    if (index > 0)
                    {
                        if (!e.Shift)
                        {
                            ViewUnselectAll();
                        }
                        ListViewItem oItem = lvSegments.Items[index - 1];
                        oItem.Selected = true;
                        oItem.Focused = true;
                        lvSegments.EnsureVisible(oItem.Index);
                        lvSegments_Click(lvSegments, EventArgs.Empty);
                    }
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// When the open variable fails validation, the list selection is put back on the variables
        /// still open, so the user stays on the invalid one. Otherwise the open variable is saved
        /// before the selection is rebuilt from the list.
        /// </summary>
        private void lvSegments_Click(object sender, EventArgs e)
        {
            if (!ValidateCurrentSelection())
            {
                ViewUnselectAll();
                foreach (SegmentVariable variable in m_oSelectedSegments)
                {
                    ViewSelect(variable.Name);
                }
                return;
            }
            SaveCurrentSelection();
            m_oSelectedSegments.Clear();
            for (int i = 0; i < lvSegments.SelectedItems.Count; i++)
            {
                m_oSelectedSegments.Add((SegmentVariable)lvSegments.SelectedItems[i].Tag);
            }
            UpdateSettingsView();
        }

        private void lvSegments_MouseMove(object sender, MouseEventArgs e)
        {
            CheckUpdateSelectedSegments();
        }

        /// <summary>
        /// Marking the event handled stops the help request from going on to the parent.
        /// </summary>
        private void SegmentsAndWeightsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic("filters__segments__and_weights");
            hlpevent.Handled = true;
        }

        /// <summary>
        /// For segments only, choosing a filter on a row whose value is empty fills in the row
        /// number counting from 1, so row 0 gets 1. The segment or weight is judged from the first
        /// selected list item.
        /// </summary>
        private void fpSegment_ComboSelChange(object sender, EditorNotifyEventArgs e)
        {
            if (lvSegments.SelectedItems.Count == 0 || ((SegmentVariable)lvSegments.SelectedItems[0].Tag).IsWeight)
            {
                return;
            }
            if (fpSegment_Sheet.Cells[e.Row, 1].Value == null)
            {
                fpSegment_Sheet.Cells[e.Row, 1].Value = e.Row + 1;
            }
        }

        /// <summary>
        /// Needs exactly one open variable that passes validation; it is saved before checking so
        /// the grid's edits are what gets verified.
        /// </summary>
        private void cmdVerify_Click(object sender, EventArgs e)
        {
            if (m_oSelectedSegments.Count != 1)
            {
                SystemSounds.Beep.Play();
                return;
            }
            if (!ValidateCurrentSelection())
            {
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            SaveCurrentSelection();
            var selectedSegment = m_oSelectedSegments[0];
            try
            {
                // Waits for the background symbol-table build the first time only. If it failed,
                // the error is shown and a new build is started so the next Verify can try again.
                if (!m_bEndCalled)
                {
                    m_bEndCalled = true;
                    m_invoker.EndInvoke(m_oLoaded);
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                m_bEndCalled = false;
                m_oLoaded = m_invoker.BeginInvoke(null, null);
                return;
            }
            try
            {
                VerifyResultCollection verifyResults = new VerifyResultCollection();
                // Problems found here are listed in the verify form; only when there are none does
                // the category check against the data run.
                RespondentsDataTable.VerifySegmentVariable(selectedSegment, FilterManager, verifyResults);
                if (verifyResults.Count > 0)
                {
                    Cursor.Current = Cursors.Default;
                    GlobalVariablesSingleton.Study.ShowVerifyForm(verifyResults);
                }
                else
                {
                    try
                    {
                        Database.CheckSegmentVariableCategories(selectedSegment, _dialogService);
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Success!", "Check for Errors", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    catch (Exception ex2)
                    {
                        Cursor.Current = Cursors.Default;
                        // A failed category check shows its message in a report window instead of
                        // a message box.
                        new ReportForm
                        {
                            HideHelpButton = true,
                            HideSaveButton = true,
                            Report = ex2.Message
                        }.ShowDialog(this);
                    }
                }
            }
            catch (Exception ex3)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, ex3.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
