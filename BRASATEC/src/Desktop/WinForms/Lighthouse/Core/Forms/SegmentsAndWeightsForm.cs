/*
 * Edits a list of segment and weight variables: the list on the left holds one item per variable,
 * each item's Tag carrying what Clone() returned for it, and the right pane edits the name and
 * category rows of exactly one selected variable. Before the selection or the list changes,
 * including add, copy, paste, verify and OK, the pane is checked by ValidateCurrentSelection and
 * written back by SaveCurrentSelection. Then m_oSelectedSegments is rebuilt and UpdateSettingsView
 * reloads the pane. Segments, FilterManager and Database must be assigned before the form loads,
 * because Load reads all three. The caller's Segments list is rewritten only on OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Media;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Comparers;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using Cursor=System.Windows.Forms.Cursor;
using HelpEventArgs=System.Windows.Forms.HelpEventArgs;
using MessageBox=System.Windows.Forms.MessageBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    using global::LighthouseStudio.Core.WPF.Views;
    using Array=System.Array;
    using Type=System.Type;
    
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class SegmentsAndWeightsForm : Form
    {
        /// <summary>
        /// Variables the settings pane currently belongs to. The pane is enabled only when this
        /// holds exactly one. It lags behind the list's own selection until lvSegments_Click syncs
        /// it, which lets that handler save the previous variable before switching.
        /// </summary>
        private readonly List<SegmentVariable> m_oSelectedSegments = new List<SegmentVariable>();
        /// <summary>
        /// Reset in Load and set by cmdVerify_Click.
        /// </summary>
        private bool m_bEndCalled;
        /// <summary>
        /// Data column names from Database.Schema, minus the names of the segments passed in,
        /// compared case-insensitively. Built in Load. A new, renamed or pasted variable may not
        /// take any of these names.
        /// </summary>
        private HashSet<string> m_oUsedNames;
        /// <summary>
        /// Set while code writes txtVariableName, so txtVariableName_Change does not treat that
        /// write as a user rename.
        /// </summary>
        private bool m_bIgnoreEvents;
        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Input and output of the dialog: read in Load to fill the list, and replaced with the
        /// list's variables in list order on OK.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<SegmentVariable> Segments { get; set; }

        /// <summary>
        /// Supplies the filter names offered in the first sheet column, and is passed to the
        /// segment syntax check in cmdVerify_Click.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FilterList FilterManager { get; set; }

        /// <summary>
        /// Schema column names feed m_oUsedNames, and category values are checked against it in
        /// cmdVerify_Click.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataManager Database { get; set; }
        
        /// <summary>
        /// Only stores the project; the three properties above are still unset when this returns.
        /// </summary>
        public SegmentsAndWeightsForm(ILighthouseProject lighthouseProject)
		{
		    _lighthouseProject = lighthouseProject;
			InitializeComponent();
		}

        #region Savers

        /// <summary>
        /// Returns true without checking anything unless exactly one variable is selected. It
        /// checks the name first, then walks the sheet rows top to bottom and stops at the first
        /// problem: a filter without a value, a repeated value (segments only), a value without a
        /// filter, or a repeated filter name. Fully blank rows pass. For a missing value or missing
        /// filter, the offending cell is made active. For example, rows ("A","1") and ("B","1")
        /// fail on the second row for a segment but pass for a weight.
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

            // A duplicate is detected when Add leaves the count unchanged. The comparison is on
            // the cell text, so "1" and "1.0" are treated as different values.
            var handledValues = new SortedSet<string>();
            // Filter names are compared case-insensitively, so "Male" and "male" in two rows
            // collide.
            var usedValues = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            for (var rIndex = 0; rIndex < fpSegment_Sheet.RowCount; rIndex++)
            {
                var theFilterName = fpSegment_Sheet.GetCellValue(rIndex, 0);
                var theValue = fpSegment_Sheet.GetCellValue(rIndex, 1);

                // Make sure both name and value have be specified

                if ( theFilterName.Length > 0 && theValue.Length == 0)
                {
                    fpSegment_Sheet.ActiveRowIndex = rIndex;
                    fpSegment_Sheet.ActiveColumnIndex = 1;
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Value not specified.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    return false;
                }

                // Unless it's an empty weight value the value cannot be repeated

                var oldCount = handledValues.Count;
                handledValues.Add(theValue);

                // The column label is "Weight" for weights, set in UpdateSettingsView, so only
                // segments require unique values. Empty values are added to the set but are never
                // reported.
                if (theValue != "" && oldCount == handledValues.Count && fpSegment_Sheet.ColumnHeader.Columns[1].Label == "Value")
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Values for segment categories must be unique.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    return false;
                }

                // Make sure a name is associated with the value

                if (theFilterName.Length == 0 && theValue.Length > 0)
                {
                    fpSegment_Sheet.ActiveRowIndex = rIndex;
                    fpSegment_Sheet.ActiveColumnIndex = 0;
                    LighthouseApplicationSingleton.Instance.DialogService.Present("A filter must be specified.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    return false;
                }

                // Insure the name is not used twice

                if (theFilterName.Length > 0 && !usedValues.Add(theFilterName))
                {
                    fpSegment_Sheet.ActiveRowIndex = rIndex;
                    fpSegment_Sheet.ActiveColumnIndex = 0;
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Filter name '" + theFilterName + "' cannot be used for multiple categories.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the pane back into the single selected variable; with any other selection count
        /// it does nothing. Categories are cleared and rebuilt in row order from rows with a
        /// non-empty value, keyed by the filter cell. It performs no checks of its own, so callers
        /// run ValidateCurrentSelection first.
        /// </summary>
        private void SaveCurrentSelection()
        {
            if (m_oSelectedSegments.Count != 1)
            {
                return;
            }

            var theSegment = m_oSelectedSegments[0];
            theSegment.Categories.Clear();

            // Save name

            theSegment.Name = txtVariableName.Text.Trim();

            // Save categories

            var dataTypeSet = false;

            for (var rIndex = 0; rIndex < fpSegment_Sheet.RowCount; rIndex++)
            {
                var theValue = fpSegment_Sheet.GetCellValue(rIndex, 1);

                // Eliminate all empty values

                if (theValue == "")
                {
                    // A row with an empty value is dropped even if a filter is set; validation has
                    // already rejected that case.
                    continue;
                }

                long tempValue;
                // Whole numbers are stored as long, anything else as double. For "1", "2", "3"
                // every category is a long and DataType becomes long; one "1.5" makes that
                // category a double and DataType becomes double.
                if (long.TryParse(theValue, out tempValue))
                {
                    theSegment.Categories.Add(new KeyValuePair<string, ValueType>(fpSegment_Sheet.GetCellValue(rIndex,0), tempValue));
                }
                else
                {
                    theSegment.Categories.Add(new KeyValuePair<string, ValueType>(fpSegment_Sheet.GetCellValue(rIndex, 0), theValue.ToDouble(false)));
                    theSegment.DataType = typeof (double);
                    dataTypeSet = true;
                }
            }

            // DataType stays long only when every kept value parsed as a long, which includes the
            // case with no categories at all.
            if (!dataTypeSet)
            {
                theSegment.DataType = typeof (long);
            }
        }

        /// <summary>
        /// Beeps and returns false when nothing is selected. Pending edits are validated and saved
        /// first, so the clipboard receives the current name and categories. The return value tells
        /// cmdCutSegment_Click whether it may delete.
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

            return _lighthouseProject.CopyObjectsToClipboard(m_oSelectedSegments);
        }

        /// <summary>
        /// Removes list items by their key, which ViewAdd and txtVariableName_Change keep equal to
        /// the name. The variables drop out of Segments only on OK, because cmdOK_Click rebuilds
        /// Segments from the list. Clearing the selection leaves the pane disabled.
        /// </summary>
        private void DeleteSelectedSegments()
        {
            foreach (var segment in m_oSelectedSegments)
            {
                ViewRemove(segment.Name);
            }
            m_oSelectedSegments.Clear();
            UpdateSettingsView();
        }

        #endregion

        #region Updaters

        /// <summary>
        /// The combo items are an empty entry followed by every filter name, so a row's filter can
        /// be cleared. With bRefreshRowData, any cell whose text is not a current filter name
        /// (case-insensitive) is blanked. For example, after a filter "Age" is renamed "AgeGroup",
        /// rows showing "Age" lose their filter.
        /// </summary>
        private void RefreshComboFilters(bool bRefreshRowData)
        {
            var names = FilterManager.Select(filter => filter.Name).ToList();

            var cbType = (ComboBoxCellType) fpSegment_Sheet.Columns[0].CellType;
            cbType.Items = new[]{""}.Concat(names).ToArray();
            cbType.ItemData = new[] {""}.Concat(names).ToArray();

            if (bRefreshRowData)
            {
                // Clear filter names that no longer exist.
                var filterNames = new HashSet<string>(names, StringComparer.OrdinalIgnoreCase);
                for (var rIndex = 0; rIndex < fpSegment_Sheet.RowCount; rIndex++)
                {
                    if (!filterNames.Contains(fpSegment_Sheet.GetCellValue(rIndex, 0)))
                    {
                        fpSegment_Sheet.SetValue(rIndex, 0, "");
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when not exactly one variable is selected. Otherwise the name must pass the
        /// project's custom-segment naming rules and must not match a data column in m_oUsedNames.
        /// It also must not match any other list item, case-insensitively; the selected variable's
        /// own item is skipped by matching its Tag. With bShowMsg false it only reports, for use
        /// while typing.
        /// </summary>
        private bool ValidateName(bool bShowMsg)
        {
            if (m_oSelectedSegments.Count != 1)
            {
                return true;
            }

            var name = txtVariableName.Text.Trim();
            string errMsg;

            if (!_lighthouseProject.NameManager.Validate(name, NameType.CustomSegment, out errMsg))
            {
                if (bShowMsg)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(errMsg, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    txtVariableName.Focus();
                }
                return false;
            }

            // Items are matched on Tag rather than text because the selected item's text is
            // updated live while its name is edited.
            var names = new HashSet<string>(lvSegments.Items.Cast<ListViewItem>().Where(item => !item.Tag.Equals(m_oSelectedSegments[0])).Select(item => item.Text), StringComparer.OrdinalIgnoreCase);

            if (m_oUsedNames.Contains(name) || names.Contains(name))
            {
                if (bShowMsg)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The name is already in use by another data field.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    txtVariableName.Focus();
                }
                return false;
            }

            return true;
        }

        #endregion

        #region Data Management

        /// <summary>
        /// Aborts, keeping the current selection, if the pending edits are invalid; otherwise it
        /// saves them before adding. The new name is the base "NewWeight" or "NewSegment", made
        /// unique by MangleName against list names and data columns.
        /// </summary>
        private void AddVariable(bool bIsWeight)
        {
            if (!ValidateCurrentSelection())
            {
                return;
            }

            SaveCurrentSelection();

            var oldNames = new HashSet<string>(lvSegments.Items.Cast<ListViewItem>().Select(n => n.Text).Concat(m_oUsedNames), StringComparer.OrdinalIgnoreCase);

            var theName = ProjectExtensions.MangleName(bIsWeight ? "NewWeight" : "NewSegment", oldNames);

            var newVariable = new SegmentVariable
            {
                Name = theName,
                IsWeight = bIsWeight,
            };

            // column_id is stored as a long because cmdPasteSegment_Click unboxes it as long; a
            // boxed int there would throw InvalidCastException.
            newVariable.ExtendedProperties["column_id"] = 0L;
            newVariable.ExtendedProperties["ordinal"] = 0L;
            newVariable.ExtendedProperties["data_index"] = -1;
            newVariable.ExtendedProperties["data_type"] = 7;
            newVariable.ExtendedProperties["variable_type"] = bIsWeight ? 4 : 3;

            // The selection is set directly rather than through lvSegments_Click, because the
            // previous variable has already been validated and saved above.
            ViewUnselectAll();
            m_oSelectedSegments.Clear();

            ViewAdd(newVariable);
            
            m_oSelectedSegments.Add(newVariable);
            
            UpdateSettingsView();

            // Selecting the whole name lets the user type straight over the generated one.
            txtVariableName.Focus();
            txtVariableName.SelectionStart = 0;
            txtVariableName.SelectionLength = txtVariableName.Text.Length;
        }

        #endregion

        #region Updater

        /// <summary>
        /// For a single selection it loads the name with change events suppressed and sizes the
        /// sheet to max(2, category count) rows. For example, 5 categories give 5 rows and 0
        /// categories give 2 blank rows. It then fills the rows, blanks unknown filters, and sets
        /// the value column label that ValidateCurrentSelection reads. For any other selection it
        /// empties the pane and disables it.
        /// </summary>
        private void UpdateSettingsView()
        {
            if (m_oSelectedSegments.Count == 1)
            {
                var theSegment = m_oSelectedSegments[0];

                splitContainer.Panel2.Enabled = true;


                m_bIgnoreEvents = true;
                txtVariableName.Text = theSegment.Name;
                m_bIgnoreEvents = false;

                fpSegment_Sheet.RowCount = Math.Max(2, theSegment.Categories.Count);
                // Rows kept from the previously shown variable would still hold its values, so the
                // whole range is cleared before filling.
                fpSegment_Sheet.ClearRange(0, 0, fpSegment_Sheet.RowCount, 2, true);

                for (int rIndex = 0, rCount = Math.Min(theSegment.Categories.Count, fpSegment_Sheet.RowCount); rIndex < rCount; rIndex++)
                {
                    fpSegment_Sheet.SetValue(rIndex, 0, theSegment.Categories[rIndex].Key);
                    fpSegment_Sheet.SetValue(rIndex, 1, theSegment.Categories[rIndex].Value);
                }

                RefreshComboFilters(true);

                fpSegment_Sheet.Columns[1].Label = theSegment.IsWeight ? "Weight" : "Value";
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

        #endregion

        /// <summary>
        /// Called on mouse moves over the list. It compares the list's selected texts with
        /// m_oSelectedSegments by count and then by name, and re-runs lvSegments_Click whenever
        /// they differ, so the pane follows selection changes that raised no Click.
        /// </summary>
        private void CheckUpdateSelectedSegments()
        {
            var selectedNames = lvSegments.SelectedItems.Cast<ListViewItem>().Select(l => l.Text).ToList();

            if (selectedNames.Count != m_oSelectedSegments.Count)
            {
                lvSegments_Click(lvSegments, EventArgs.Empty);
                return;
            }

            if (selectedNames.Any(t1 => m_oSelectedSegments.All(t => t1 != t.Name)))
            {
                lvSegments_Click(lvSegments, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Assigned as the list's sorter in Load, so the list order, and therefore the order
        /// written back to Segments on OK, follows NaturalStringComparer on item text.
        /// </summary>
        private class ListViewItemComparer : IComparer
        {
            private static readonly NaturalStringComparer _sorter = new NaturalStringComparer();

            #region IComparer Members

            public int Compare(object x, object y)
            {
                var item1 = x as ListViewItem;
                var item2 = y as ListViewItem;

                return _sorter.Compare(item1.Text, item2.Text);
            }

            #endregion
        }

        
        #region View Updaters

        /// <summary>
        /// The item key is the name so Find can locate it later; the image key picks the weight or
        /// segment icon from imageList. The new item is selected and scrolled into view.
        /// </summary>
        private void ViewAdd(SegmentVariable variable)
        {
            var item = lvSegments.Items.Add(variable.Name, variable.Name, variable.IsWeight ? "weight" : "segment");

            item.Tag = variable;

            item.Selected = true;
            item.Focused = true;

            item.EnsureVisible();
        }

        private void ViewRemove(string strName)
        {
            // false means only item keys are searched, not subitems; the first match is removed.
            var items = lvSegments.Items.Find(strName, false);

            items[0].Remove();
        }

        private void ViewSelect(string strName)
        {
            var items = lvSegments.Items.Find(strName, false);

            items[0].Selected = true;
            items[0].Focused = true;

            items[0].EnsureVisible();
        }

        private void ViewUnselectAll()
        {
            for (var i = 0; i < lvSegments.Items.Count; i++)
            {
                lvSegments.Items[i].Selected = false;
                lvSegments.Items[i].Focused = false;
            }
        }

        #endregion

        #region Events

		/// <summary>
		/// Order matters here. Enter is mapped to move to the next row both when the spread has
		/// focus and when its cell editor does. The sorter is set before items are added, so
		/// Items[0] is the first name in sorted order.
		/// </summary>
		private void SegmentsAndWeightsForm_Load(object sender, EventArgs e)
		{
			m_bEndCalled = false;
			
			// Map the enter key

			fpSegment.GetInputMap(InputMapMode.WhenFocused).Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);
			fpSegment.GetInputMap(InputMapMode.WhenAncestorOfFocused).Put(new Keystroke(Keys.Enter, Keys.None), SpreadActions.MoveToNextRow);

            lvSegments.Sorting = SortOrder.Ascending;
            lvSegments.ListViewItemSorter = new ListViewItemComparer();

            // populate with segments
            
            foreach (var segment in Segments)
            {
                lvSegments.Items.Add(segment.Name, segment.Name, segment.IsWeight ? "weight" : "segment").Tag = segment.Clone();
            }

            if (Segments.Count > 0)
            {
                lvSegments.Items[0].Selected = true;
                // This runs before m_oUsedNames exists. That works only because
                // m_oSelectedSegments is still empty, so validation returns before ValidateName is
                // reached.
                lvSegments_Click(null, null);
            }

            // The segments' own names are removed so their columns do not block them. For example,
            // columns {"Q1","Seg1"} with segment "Seg1" give used names {"Q1"}.
            var usedNames = Segments.Select(s => s.Name);

            m_oUsedNames = new HashSet<string>(
                Database.Schema.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Except(usedNames), StringComparer.OrdinalIgnoreCase);

			// refresh combo filters

			RefreshComboFilters(false);

            // update categories

            UpdateSettingsView();
		}

		/// <summary>
		/// If the pending edits are invalid, the dialog stays open. Otherwise Segments is replaced
		/// by the list's Tag objects in list order, and setting DialogResult closes the modal
		/// dialog.
		/// </summary>
		private void cmdOK_Click(object sender, EventArgs e)
		{
			// save current selection

			if (!ValidateCurrentSelection())
			{
				return;
			}

			SaveCurrentSelection();

            Segments.Clear();

            Segments.AddRange(lvSegments.Items.Cast<ListViewItem>().Select(i => (SegmentVariable) i.Tag));

            DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Segments is left as it was on entry.
		/// </summary>
		private void cmdCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Deletes only when the copy succeeded, so a failed validation or clipboard write leaves
		/// the list intact.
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
		/// Saves pending edits, then appends each clipboard variable as a new selected item. Clip
		/// names are made unique against the list and the data columns. m_oSelectedSegments is not
		/// changed here; the next click or mouse move over the list re-syncs it.
		/// </summary>
		private void cmdPasteSegment_Click(object sender, EventArgs e)
		{
			if (!ValidateCurrentSelection())
			{
				return;
			}

			SaveCurrentSelection();

			Cursor.Current = Cursors.WaitCursor;

			var theClips = ClipboardExtensions.GetObjectsFromClipboard<SegmentVariable>();

			if (theClips.Count == 0)
			{
				SystemSounds.Beep.Play();
				Cursor.Current = Cursors.Default;
				return;
			}

            // Collects the column_id of every listed variable so pasted duplicates can be
            // detected.
            var usedIds = new HashSet<long>();
            var usedNames = new HashSet<string>(m_oUsedNames, StringComparer.OrdinalIgnoreCase);

            foreach (ListViewItem item in lvSegments.Items)
            {
                usedIds.Add((long) ((SegmentVariable) item.Tag).ExtendedProperties["column_id"]);
                usedNames.Add(item.Text);
            }

			// Batches the additions so the list repaints once at EndUpdate.
			lvSegments.BeginUpdate();

			foreach (SegmentVariable clip in theClips)
			{
                // A clip whose column_id is already present gets 0. For example, with id 5 in the
                // list, a pasted clip with id 5 becomes 0, and a second clip with 5 in the same
                // batch also becomes 0.
                if (!usedIds.Add((long) clip.ExtendedProperties["column_id"]))
                {
                    clip.ExtendedProperties["column_id"] = 0L;
                }
                
                // Pasted names are made unique against the list, the data columns and names pasted
                // earlier in this batch.
                clip.Name = ProjectExtensions.MangleName(clip.Name, usedNames);
                usedNames.Add(clip.Name);

				var item = lvSegments.Items.Add(clip.Name, clip.Name, clip.IsWeight ? "weight" : "segment");

                item.Tag = clip;

                item.EnsureVisible();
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
		/// Beeps when nothing is selected. Otherwise it asks for confirmation, naming the single
		/// variable or giving the count, and deletes only on Yes.
		/// </summary>
		private void cmdDelete_Click(object sender, EventArgs e)
		{
			if (m_oSelectedSegments.Count == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}

			var strMessage = "Are you sure you want to delete ";

            if (m_oSelectedSegments.Count == 1)
            {
                var theSegment = m_oSelectedSegments[0];

                strMessage += "the " + (theSegment.IsWeight ? "weight" : "segment") + " '" + theSegment.Name + "'?";
            }
            else
            {
                strMessage += m_oSelectedSegments.Count + " variables?";
            }

			if (LighthouseApplicationSingleton.Instance.DialogService.Present(strMessage, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.Yes)
			{
                DeleteSelectedSegments();
			}
		}

		/// <summary>
		/// Skipped during programmatic writes. Each keystroke validates silently; when the name is
		/// valid, the list text, the key used by Find, and the variable's Name are updated at once.
		/// An invalid name leaves the item unchanged, and the error appears only when
		/// ValidateCurrentSelection runs on the next switch.
		/// </summary>
		private void txtVariableName_Change(object sender, EventArgs e)
		{
            if (m_bIgnoreEvents)
            {
                return;
            }
            if (ValidateName(false))
		    {
                var item = lvSegments.Items.Cast<ListViewItem>().First(i => i.Tag.Equals(m_oSelectedSegments[0]));

                item.Text = txtVariableName.Text.Trim();
                item.Name = item.Text;

                m_oSelectedSegments[0].Name = item.Text;
            }
        }

		private void cmdFilter_Click(object sender, EventArgs e)
		{
			// Open filter dialog

			var theDialog = new FiltersForm();

			// Since the filter form can impact other settings we need to clone the entire project

            var theClone = ((ICloneable<ILighthouseProject>) _lighthouseProject).Clone();

			// The dialog edits a clone of the whole project. Only on acceptance is the clone's
			// state applied back; otherwise the clone is discarded. After applying it, rows whose
			// filter no longer exists are blanked.
			theDialog.Initialize(theClone);

		    // when the filters are changed apply them back to the main project
		    if (LighthouseApplicationSingleton.Instance.DialogService.Show(theDialog).GetValueOrDefault())
		    {
		        ((IClonePersistable<ILighthouseProject>) _lighthouseProject).UpdateFromClone(theClone);

		        RefreshComboFilters(true);
		    }
		}
		#endregion

        #region FarPoint Events

		/// <summary>
		/// Beeps when the sheet has no rows, which happens when no single variable is selected.
		/// Otherwise the spread pastes at its active cell.
		/// </summary>
		private void cmdPasteCategory_Click(object sender, EventArgs e)
		{
			// Verify there is something to paste to

			if (fpSegment_Sheet.RowCount == 0 ||
				fpSegment_Sheet.ColumnCount == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}

			fpSegment_Sheet.ClipboardPaste();
		}

		/// <summary>
		/// Copy and cut both beep when the sheet has no selection.
		/// </summary>
		private void cmdCopyCategory_Click(object sender, EventArgs e)
		{
			if (fpSegment_Sheet.GetSelections().Length < 1)
			{
				SystemSounds.Beep.Play();
				return;
			}

			fpSegment_Sheet.ClipboardCopy();
		}

		private void cmdCutCategory_Click(object sender, EventArgs e)
		{
			if (fpSegment_Sheet.GetSelections().Length < 1)
			{
				SystemSounds.Beep.Play();
				return;
			}

			fpSegment_Sheet.ClipboardCut();
		}

		/// <summary>
		/// Removes the selected block of rows; at least one row is kept so the sheet can still be
		/// edited.
		/// </summary>
		private void cmdDeleteRow_Click(object sender, EventArgs e)
		{
			int selectStart, selectCount;

			if (!fpSegment_Sheet.GetSelectedRows(out selectStart, out selectCount))
			{
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more rows to remove.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
				return;
			}

			fpSegment_Sheet.RemoveRows(selectStart, selectCount);


		    if (fpSegment_Sheet.RowCount == 0)
			{
				// There has to be a min row count of 1
				fpSegment_Sheet.RowCount = 1;
			}
		}

		/// <summary>
		/// Appends one empty row at the end.
		/// </summary>
		private void cmdAddRows_Click(object sender, EventArgs e)
		{
		    fpSegment_Sheet.RowCount++;
		}

		/// <summary>
		/// Only a plain Delete is handled, because KeyData includes modifiers. Every cell in the
		/// selected rows-by-columns block is set to null, and the rows themselves remain. For
		/// example, rows 2–3 by columns 0–1 clear four cells.
		/// </summary>
		private void fpSegment_KeyDown(Object sender, KeyEventArgs e)
		{
			if (e.KeyData != Keys.Delete)
			{
				return;
			}

			int nRowStart, nRowSelected;

			if (!fpSegment_Sheet.GetSelectedRows(out nRowStart, out nRowSelected))
			{
				return;
			}

			int nColumnStart, nColumnSelected;

			if (!fpSegment_Sheet.GetSelectedColumns(out nColumnStart, out nColumnSelected))
			{
				return;
			}

			for (int rIndex = 0; rIndex < nRowSelected; rIndex++)
			{
				for (int cIndex = 0; cIndex < nColumnSelected; cIndex++)
				{
                    fpSegment_Sheet.SetValue(rIndex + nRowStart, cIndex + nColumnStart, null);
				}
			}
		}

        /// <summary>
        /// Ctrl+X, Ctrl+C, Ctrl+V and Delete are routed to the matching button handlers. Up and
        /// Down are handled here and marked handled even at the list ends, which stops the list's
        /// own movement. Down steps from the last selected index and Up from the first. Without
        /// Shift the selection collapses to the new item; with Shift it grows. For example, with
        /// {1,2} selected, Shift+Down gives {1,2,3}.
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
            var nextIndex = -1;
            if (e.KeyCode == Keys.Down)
            {
	            if (lvSegments.SelectedIndices.Count > 0)
	            {
	                var selectedIndex = lvSegments.SelectedIndices[lvSegments.SelectedIndices.Count - 1];
	                if (selectedIndex < lvSegments.Items.Count - 1)
	                {
	                    nextIndex = selectedIndex + 1;
	                    if (!e.Shift)
	                    {
	                        ViewUnselectAll();
	                    }
	                }
	            }
	            e.Handled = true;
            }
            if (e.KeyCode == Keys.Up)
            {
                if (lvSegments.SelectedIndices.Count > 0)
                {
                    var selectedIndex = lvSegments.SelectedIndices[0];
                    if (selectedIndex > 0)
                    {
                        nextIndex = selectedIndex - 1;
                        if (!e.Shift)
                        {
                            ViewUnselectAll();
                        }
                    }
                }
                e.Handled = true;
            }

            if (nextIndex >= 0)
            {
                var item = lvSegments.Items[nextIndex];

                item.Selected = true;
                item.Focused = true;

                lvSegments.EnsureVisible(item.Index);

                // Saves the previous variable and loads the new one. If the previous one is
                // invalid, the handler restores the old selection in the list, undoing the
                // ViewUnselectAll above.
                lvSegments_Click(lvSegments, EventArgs.Empty);
            }
        }

		/// <summary>
		/// The central sync point, also called directly by Load, the key handler and
		/// CheckUpdateSelectedSegments. The pane's variable is validated first. On failure the list
		/// selection is put back to m_oSelectedSegments and the pane keeps its content. On success
		/// the variable is saved, the selection is rebuilt from the list, and the pane is reloaded.
		/// </summary>
		private void lvSegments_Click(object sender, EventArgs e)
		{
			// Make sure current settings are valid and save them
			
			if (!ValidateCurrentSelection())
			{	// Revert to old selection if invalid data
                ViewUnselectAll();
                foreach (var segment in m_oSelectedSegments)
			    {
                    ViewSelect(segment.Name);
			    }
				return;
			}

			SaveCurrentSelection();

            m_oSelectedSegments.Clear();

            for (var i = 0; i < lvSegments.SelectedItems.Count; i++)
            {
                m_oSelectedSegments.Add((SegmentVariable) lvSegments.SelectedItems[i].Tag);
            }
            
			// Refresh settings pane

			UpdateSettingsView();
		}

        private void lvSegments_MouseMove(object sender, MouseEventArgs e)
        {
            CheckUpdateSelectedSegments();
        }

        /// <summary>
        /// Marking the event handled stops the default help handling after the topic is shown.
        /// </summary>
        private void SegmentsAndWeightsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("filters-segments-weights");

            hlpevent.Handled = true;
        }


        /// <summary>
        /// For a segment, not a weight, choosing a filter in a row with no value fills in the row
        /// number counted from one. For example, a choice in row 0 sets 1 and one in row 3 sets 4.
        /// The variable is taken from the list's first selected item.
        /// </summary>
        private void fpSegment_ComboSelChange(object sender, EditorNotifyEventArgs e)
        {
            if (lvSegments.SelectedItems.Count == 0)
            {
                return;
            }

            if (!((SegmentVariable) (lvSegments.SelectedItems[0].Tag)).IsWeight && fpSegment_Sheet.Cells[e.Row, 1].Value == null)
            {
                fpSegment_Sheet.Cells[e.Row, 1].Value = e.Row + 1;
            }
        }

		/// <summary>
		/// Beeps unless exactly one variable is selected. After validating and saving, the
		/// segment's syntax is checked against the filters. Any errors are shown in an error list;
		/// with none, its categories are checked against the data, and a failure's message is shown
		/// as a warning. Exceptions from the syntax check are shown the same way.
		/// </summary>
		private void cmdVerify_Click(object sender, EventArgs e)
		{
			// if we are not selecting a single segment or something is wrong just beep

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

			// Save the current selection

			SaveCurrentSelection();

			var theSegment = m_oSelectedSegments[0];

			// make sure End has been called

			try
			{
				if (!m_bEndCalled)
				{
					m_bEndCalled = true;
				}
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
				m_bEndCalled = false;
				return;
			}
			
			// verify the valid segment syntax
			try
			{
				var errors = new ErrorQueryResultList();

                theSegment.VerifySegmentVariable(FilterManager, errors, _lighthouseProject);

			    if (errors.Count > 0)
				{
                    var view = new ErrorListWindow();
                    view.Initialize(errors, false, true);
                    LighthouseApplicationSingleton.Instance.DialogService.Show(view);
				}

				// if there aren't any errors then verify values

				else
				{
					try
					{
                        Database.CheckSegmentVariableCategories(theSegment);

						Cursor.Current = Cursors.Default;
                        LighthouseApplicationSingleton.Instance.DialogService.Present("Success!", "Check for Errors", UserInteractionOption.OK, UserInteractionIcon.Information);
					}
					catch (Exception ex)
					{
                        LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
					}
				}
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
			}
		}

		#endregion
	}
}
