/*
 * Shows the recode maps of a RecodeManager in a checkable list where the user can add, edit,
 * delete, cut, copy and paste them, with a label naming the checked map. LoadControl fills the
 * list from RecodeManager.RecodeMaps and SelectedMap, and each item's Tag holds its RecodeMap.
 * Edits change only the list until Save writes the items back to the manager in display order.
 * m_bIgnoreEvents suppresses the label refresh during bulk list changes, so handlers call
 * lvRecodeMaps_ItemChecked themselves afterwards where they need it. Column widths are stored in
 * FormSettings under keys built from a section and control id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Forms;


namespace BRASATEC.ZaldeVia.Controls
{
	/// <summary>
	/// A control for editing the Lighthouse Studio recodes...
	/// </summary>
	public partial class RecodeControl : UserControl
	{
		#region Private vars

		/// <summary>
		/// Appended to "section.controlId_" to form the settings keys, e.g. section "Main" and id
		/// "Recode" give "Main.Recode_NameColumnWidth".
		/// </summary>
		private const string m_strNameWidthKey = "NameColumnWidth";
		private const string m_strDescWidthKey = "DescriptionColumnWidth";
		/// <summary>
		/// While true, lvRecodeMaps_ItemChecked returns at once, so clearing and adding items does
		/// not rewrite the label for each change.
		/// </summary>
		private bool m_bIgnoreEvents = false;

		private const string m_strNoRecodeDesc = "No Recode Map Applied";
		/// <summary>
		/// The {0} placeholder receives the checked item's display text.
		/// </summary>
		private const string m_strOneRecodeDesc = "Applied Recode Map: {0}";
		private const string m_strMultRecodeDesc = "ERROR: More than one recode map is checked.  Only one recode map can be applied.";

		#endregion


		#region Public properties

		/// <summary>
		/// Hidden from the designer and not serialized; it must be set before LoadControl or Save,
		/// which read its RecodeMaps.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RecodeManager RecodeManager { get; set; }

		/// <summary>
		/// On load, items whose Name equals this map's Name start checked; Save overwrites it with
		/// the checked item or null.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RecodeMap SelectedMap { get; set; }

		#endregion


		public RecodeControl()
		{
			InitializeComponent();
		}

		public void LoadControl()
		{
			// Insert the recodes
			lvRecodeMaps.BeginUpdate();

			// Checking items as they are added would otherwise fire ItemChecked for each one.
			m_bIgnoreEvents = true;
			lvRecodeMaps.Items.Clear();

			foreach (RecodeMap map in RecodeManager.RecodeMaps)
			{
				var item = lvRecodeMaps.Items.Add(map.Name);
				item.SubItems.Add(map.Comment);
				item.Tag = map;
				// Comparison is by name with ==, so it is case-sensitive, and every map sharing
				// that name is checked.
				item.Checked = (SelectedMap != null && map.Name == SelectedMap.Name);
			}
			m_bIgnoreEvents = false;

			lvRecodeMaps.EndUpdate();
			lvRecodeMaps.Select();


			// Refreshes the label once suppression is lifted; the handler scans every item, so the
			// item passed does not matter. An empty list leaves the label unchanged.
			if (lvRecodeMaps.Items.Count > 0)
				lvRecodeMaps_ItemChecked(lvRecodeMaps, new ItemCheckedEventArgs(lvRecodeMaps.Items[0]));
		}

		public void LoadControlProperties(string strSection, string strControlId)
		{
			if (GlobalVariablesSingleton.FormSettings == null)
				return;

			// The saved width is used if present; otherwise the current width is the default.
			columnRecodeMap.Width = GlobalVariablesSingleton.FormSettings.GetSetting(strSection + "." + strControlId + "_" + m_strNameWidthKey, columnRecodeMap.Width);

			// See if there is a description column width setting
			if (GlobalVariablesSingleton.FormSettings.SettingsExist(strSection + "." + strControlId + "_" + m_strDescWidthKey))
				columnRecodeComment.Width = GlobalVariablesSingleton.FormSettings.GetSetting(strSection + "." + strControlId + "_" + m_strDescWidthKey, columnRecodeComment.Width);
			else
				columnRecodeComment.Width = lvRecodeMaps.Width - columnRecodeMap.Width - 5;
		}

		public void SaveControlProperties(string strSection, string strControlId)
		{
			// The store is reloaded before the two widths are written and saved.
			GlobalVariablesSingleton.FormSettings.Load();

			GlobalVariablesSingleton.FormSettings.SetSetting(strSection + "." + strControlId + "_" + m_strNameWidthKey, columnRecodeMap.Width);
			GlobalVariablesSingleton.FormSettings.SetSetting(strSection + "." + strControlId + "_" + m_strDescWidthKey, columnRecodeComment.Width);

			GlobalVariablesSingleton.FormSettings.Save();
		}

		public void Save()
		{
			// Rebuilds the manager's list from the items, so removed items are dropped and pasted
			// ones are added.
			RecodeManager.RecodeMaps.Clear();
			SelectedMap = null;

			foreach (ListViewItem item in lvRecodeMaps.Items)
			{
				RecodeManager.RecodeMaps.Add((RecodeMap)item.Tag);

				// If several items are checked, the last one wins; Verify reports that case
				// beforehand.
				if (item.Checked)
					SelectedMap = (RecodeMap)item.Tag;
			}
		}

		/// <summary>
		/// Returns false at the second checked item, e.g. checks [no, yes, no, yes] fail at the
		/// fourth. An empty list passes.
		/// </summary>
		public bool Verify()
		{
			bool bPreviousChecked = false;
			foreach (ListViewItem item in lvRecodeMaps.Items)
			{
				if (bPreviousChecked && item.Checked)
					return false;

				bPreviousChecked |= item.Checked;
			}

			return true;
		}


		#region Copy-and-paste handlers

		private bool CopySelectedRecodes()
		{
			// Bundle up the selected recodes to put on the clipboard...
			var recodes = lvRecodeMaps.SelectedItems.Cast<ListViewItem>().Select(x => (RecodeMap)x.Tag);
			// Both sequences come from SelectedItems in the same order, so each name lines up with
			// its map; a false result means the copy failed.
			var names = lvRecodeMaps.SelectedItems.Cast<ListViewItem>().Select(x => ((RecodeMap)x.Tag).Name);
			return ClipboardHelpers.CopyObjectsToClipboard(recodes, names);
		}

		private void cmdCutRecode_Click(object sender, EventArgs e)
		{
			//Ignore if there's no current selection
			if (lvRecodeMaps.SelectedItems.Count == 0)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			Clipboard.GetDataObject();

			// Bundle up the selected recode maps to put on the clipboard...
			if (CopySelectedRecodes() == false)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			// Delete the recode maps from the recodes list.
			lvRecodeMaps.BeginUpdate();
			m_bIgnoreEvents = true;

			// Removing from the highest selected index down keeps the lower indices valid, since
			// each removal shifts later items up.
			for (int i = lvRecodeMaps.SelectedIndices.Count - 1; i >= 0; --i)
				lvRecodeMaps.Items.RemoveAt(lvRecodeMaps.SelectedIndices[i]);

			lvRecodeMaps.EndUpdate();
			m_bIgnoreEvents = false;
		}

		private void cmdCopyRecode_Click(object sender, EventArgs e)
		{
			//Ignore if there's no current selection
			if (lvRecodeMaps.SelectedIndices.Count == 0)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			// Bundle up the selected recode maps to put on the clipboard...
			CopySelectedRecodes();
		}

		private void cmdPasteRecode_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			// Paste the saved recodes into the recode maps list.
			var mapsToPaste = ClipboardHelpers.GetObjectsFromClipboard<RecodeMap>(null);
			if (mapsToPaste.Count == 0)
			{
				System.Media.SystemSounds.Beep.Play();
				Cursor.Current = Cursors.Default;
				return;
			}

			// Pasted maps go after the last selected item, or at the end if nothing is selected,
			// e.g. selection {1, 3} gives index 4.
			int index = lvRecodeMaps.SelectedIndices.Count == 0 ? lvRecodeMaps.Items.Count : lvRecodeMaps.SelectedIndices[lvRecodeMaps.SelectedIndices.Count - 1] + 1;

			lvRecodeMaps.BeginUpdate();
			m_bIgnoreEvents = true;
			// Clearing the selection makes the pasted items the only ones selected.
			lvRecodeMaps.SelectedIndices.Clear();

			// Names are compared case-insensitively, as in the Add and Edit dialogs.
			var existingNames = new HashSet<string>(lvRecodeMaps.Items.Cast<ListViewItem>().Select(x => ((RecodeMap)x.Tag).Name), StringComparer.OrdinalIgnoreCase);

			// The lazy first group takes everything before the trailing digits, e.g. "Age2" gives
			// prefix "Age" and digits "2".
			var reEndsWithNumber = new Regex(@"^(.*?)([0-9]*)$", RegexOptions.Compiled);
			foreach (var map in mapsToPaste)
			{
				// If we have any collisions with our existing recode names,
				// strip off any number at the end of the name and renumber.
				var parsedName = reEndsWithNumber.Match(map.Name);
				string prefix = parsedName.Groups[1].Value;
				// No trailing digits, or too many to fit an int, means counting starts at 1, e.g.
				// "Income" becomes "Income1".
				if (!int.TryParse(parsedName.Groups[2].Value, out int seq))
					seq = 0;
				int nextSeq = seq + 1;
				// Worked example: pasting "Age2" when "Age2" and "Age3" exist tries "Age3" and
				// then settles on "Age4".
				while (existingNames.Contains(map.Name))
				{
					map.Name = prefix + nextSeq;
					nextSeq++;
				}

				// Later maps in the same paste are checked against this name too.
				existingNames.Add(map.Name);

				var item = lvRecodeMaps.Items.Insert(index, map.Name);
				item.SubItems.Add(map.Comment);
				item.Tag = map;
				item.Selected = true;
				item.EnsureVisible();
				index++;
			}

			lvRecodeMaps.EndUpdate();
			m_bIgnoreEvents = false;

			Cursor.Current = Cursors.Default;
		}
		#endregion


		private void cmdAddRecode_Click(object sender, EventArgs e)
		{
			// All current names are passed so the dialog can reject a duplicate.
			var usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			foreach (ListViewItem existingItem in lvRecodeMaps.Items)
				usedNames.Add(existingItem.Text);


			using (var recodeDlg = new RecodeMapSettingsForm())
			{
				recodeDlg.UsedRecodeNames = usedNames;
				recodeDlg.RecodeMap = new RecodeMap();

				if (recodeDlg.ShowDialog() != DialogResult.OK)
					return;

				m_bIgnoreEvents = true;

				// Add the recode
				lvRecodeMaps.BeginUpdate();

				// The new map is appended at the end and becomes the only selection.
				lvRecodeMaps.SelectedIndices.Clear();

				var item = lvRecodeMaps.Items.Add(recodeDlg.RecodeMap.Name);
				item.SubItems.Add(recodeDlg.RecodeMap.Comment);
				item.Tag = recodeDlg.RecodeMap;
				item.Selected = true;
				item.EnsureVisible();

				lvRecodeMaps.EndUpdate();
				m_bIgnoreEvents = false;

			}
		}

		private void cmdEditRecode_Click(object sender, EventArgs e)
		{
			if (lvRecodeMaps.SelectedItems.Count == 0)
			{
				MessageBox.Show(this, "Please select a recode map to edit.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			if (lvRecodeMaps.SelectedItems.Count > 1)
			{
				MessageBox.Show(this, "Please select only one recode map to edit.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The edited item's own name is left out, so the map can keep its current name.
			var usedNames = new HashSet<string>(lvRecodeMaps.Items.Cast<ListViewItem>().Where(item => item.Selected == false).Select(item => item.Text), StringComparer.OrdinalIgnoreCase);

			using (RecodeMapSettingsForm recodeDlg = new RecodeMapSettingsForm())
			{
				recodeDlg.UsedRecodeNames = usedNames;
				// The dialog works on a clone, so cancelling leaves the item's map untouched; on
				// OK the clone replaces the Tag.
				recodeDlg.RecodeMap = ((RecodeMap)lvRecodeMaps.SelectedItems[0].Tag).Clone();
				recodeDlg.Text = "Edit Recode Map";

				if (recodeDlg.ShowDialog() == DialogResult.OK)
				{
					// Update the recode
					lvRecodeMaps.BeginUpdate();

					m_bIgnoreEvents = true;
					lvRecodeMaps.SelectedItems[0].Text = recodeDlg.RecodeMap.Name;
					lvRecodeMaps.SelectedItems[0].SubItems[1].Text = recodeDlg.RecodeMap.Comment;
					lvRecodeMaps.SelectedItems[0].Tag = recodeDlg.RecodeMap;
					m_bIgnoreEvents = false;

					lvRecodeMaps.EndUpdate();

					// The name may have changed, and the label shows the checked item's text.
					lvRecodeMaps_ItemChecked(lvRecodeMaps, new ItemCheckedEventArgs(lvRecodeMaps.SelectedItems[0]));
				}
			}
		}

		private void cmdDelete_Click(object sender, EventArgs e)
		{
			if (lvRecodeMaps.SelectedIndices.Count == 0)
			{
				MessageBox.Show(this, "Please select a recode map to delete.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			string strMessage = "Are you sure you would like to delete ";
			if (lvRecodeMaps.SelectedIndices.Count == 1)
				strMessage += "the selected recode map?";
			else
				strMessage += "all " + lvRecodeMaps.SelectedItems.Count + " selected recode maps?";

			if (MessageBox.Show(this, strMessage, "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;

			// Delete the recodes
			lvRecodeMaps.BeginUpdate();
			m_bIgnoreEvents = true;

			// Reverse order for the same reason as in cut.
			for (int i = lvRecodeMaps.SelectedIndices.Count - 1; i >= 0; --i)
				lvRecodeMaps.Items.RemoveAt(lvRecodeMaps.SelectedIndices[i]);

			lvRecodeMaps.EndUpdate();
			lvRecodeMaps.Select();
			m_bIgnoreEvents = false;

			// The handler ignores its arguments and rescans the list, so a null item is enough.
			lvRecodeMaps_ItemChecked(lvRecodeMaps, new ItemCheckedEventArgs(null));
		}

		/// <summary>
		/// Rescans every item to give one of three labels: more than one checked, exactly one
		/// checked, or none.
		/// </summary>
		private void lvRecodeMaps_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (m_bIgnoreEvents)
				return;

			ListViewItem firstChecked = null;
			foreach (ListViewItem item in lvRecodeMaps.Items)
			{
				if (item == null)
					continue;

				// Check for errors.
				if (firstChecked != null && item.Checked)
				{
					lblCurrentRecoding.Text = m_strMultRecodeDesc;
					return;
				}

				// Update the firstChecked pointer.
				if (item.Checked)
					firstChecked = item;
			}

			if (firstChecked != null && firstChecked.Checked)
				lblCurrentRecoding.Text = string.Format(m_strOneRecodeDesc, firstChecked.Text);
			else
				lblCurrentRecoding.Text = m_strNoRecodeDesc;
		}

		/// <summary>
		/// Ctrl+X, Ctrl+C and Ctrl+V and Delete are routed to the button handlers, so the same
		/// empty-selection checks apply.
		/// </summary>
		private void lvRecodeMaps_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.X && e.Control)
				cmdCutRecode_Click(cmdCutRecode, EventArgs.Empty);
			else if (e.KeyCode == Keys.C && e.Control)
				cmdCopyRecode_Click(cmdCopyRecode, EventArgs.Empty);
			else if (e.KeyCode == Keys.V && e.Control)
				cmdPasteRecode_Click(cmdPasteRecode, EventArgs.Empty);
			else if (e.KeyCode == Keys.Delete)
				cmdDelete_Click(cmdDelete, EventArgs.Empty);
		}
	}
}
