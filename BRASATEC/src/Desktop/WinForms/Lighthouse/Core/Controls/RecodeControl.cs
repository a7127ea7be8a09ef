#nullable disable

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	using BRASATEC.ZaldeVia.Classes;
	using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
	using BRASATEC.ZaldeVia;
	using BRASATEC.ZaldeVia.Interfaces;
	using BRASATEC.ZaldeVia.Modules;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Media;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using BRASATEC.Desktop.Application.Abstractions;
	using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

	public partial class RecodeControl : UserControl
	{
		#region Dependencies ================================================

		private readonly IEventManager _eventManager;
		private readonly IDialogService _dialogService;

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="eventManager">The event manager dependency.</param>
		/// <param name="dialogService">The dialog service.</param>
		public RecodeControl(IEventManager eventManager, IDialogService dialogService)
		{
			_eventManager = eventManager;
			_dialogService = dialogService;

			InitializeComponent();
		}

		#region Private Constants ===========================================

		/// <summary>
		///     recode description when no recode map is applied
		/// </summary>
		private const string m_strNoRecodeDesc = "No Recode Map Applied";

		/// <summary>
		///     recode description when recode map is applied
		/// </summary>
		private const string m_strOneRecodeDesc = "Applied Recode Map: {0}";

		/// <summary>
		///     error message
		/// </summary>
		private const string m_strMultRecodeDesc =
			"ERROR: More than one recode map is checked.  Only one recode map can be applied.";

		#endregion

		#region Private Fields ==============================================

		/// <summary>
		///     Suppresses the check handler while the list is being changed in code.
		/// </summary>
		private bool m_bIgnoreEvents;

		#endregion

		#region Public Properties ===========================================

		/// <summary>
		///     Gets/sets the recode map
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
			System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public RecodeManager RecodeManager { get; set; }

		/// <summary>
		///     Gets/sets the selected recode
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
			System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public RecodeMap SelectedMap { get; set; }

		#endregion

		#region Public Methods ==============================================

		/// <summary>
		///     This method loads the Recode Control from a  recode map
		/// </summary>
		public void LoadControl()
		{
			lvRecodeMaps.BeginUpdate();
			m_bIgnoreEvents = true;

			lvRecodeMaps.Items.Clear();

			foreach (var recodeMap in RecodeManager.RecodeMaps)
			{
				var item = lvRecodeMaps.Items.Add(recodeMap.Name);
				item.SubItems.Add(recodeMap.Comment);
				item.Tag = recodeMap;
				// Rows are matched to the applied map by name, not by reference.
				item.Checked = (SelectedMap != null) && (recodeMap.Name == SelectedMap.Name);
			}

			m_bIgnoreEvents = false;
			lvRecodeMaps.EndUpdate();

			lvRecodeMaps.Select();
			if (lvRecodeMaps.Items.Count > 0)
			{
				// Check events were suppressed while the list was filled, so the label is
				// refreshed by hand. The handler scans every row, so which item is passed does not
				// matter.
				lvRecodeMaps_ItemChecked(lvRecodeMaps, new ItemCheckedEventArgs(lvRecodeMaps.Items[0]));
			}
		}

		/// <summary>
		///     Saves the state of the control into the recode map.
		/// </summary>
		public void Save()
		{
			// The project list is rebuilt in the order shown, so cuts, pastes and deletes all
			// carry over. If several rows are checked, the last checked one becomes the selected
			// map.
			RecodeManager.RecodeMaps.Clear();
			SelectedMap = null;

			foreach (ListViewItem item in lvRecodeMaps.Items)
			{
				RecodeManager.RecodeMaps.Add((RecodeMap)item.Tag);
				if (item.Checked)
				{
					SelectedMap = (RecodeMap)item.Tag;
				}
			}
		}

		/// <summary>
		///     Verifies that no two elements are selected.  If more than one is selected returns false.
		/// </summary>
		public bool Verify()
		{
			// True for an empty list, no checked rows, or exactly one checked row. False as soon
			// as a second checked row is found.
			var bChecked = false;

			foreach (ListViewItem item in lvRecodeMaps.Items)
			{
				if (bChecked && item.Checked)
				{
					return false;
				}

				bChecked |= item.Checked;
			}

			return true;
		}

		#endregion

		#region Private Methods =============================================

		/// <summary>
		///     Updates the clipboard to contain the selected recode maps.
		/// </summary>
		private bool CopySelectedRecodes()
		{
			// Maps and names are read in the same selection order, so each name lines up with its
			// map.
			var recodeMaps = lvRecodeMaps.SelectedItems
				.Cast<ListViewItem>()
				.Select(x => (RecodeMap)x.Tag);

			var recodeNames = lvRecodeMaps.SelectedItems
				.Cast<ListViewItem>()
				.Select(x => (string)((RecodeMap)x.Tag).Name);

			return ClipboardHelpers.CopyObjectsToClipboard(GlobalVariablesSingleton.Study, recodeMaps, recodeNames);
		}

		/// <summary>
		///     Copies the selected recode maps to the clipboard and deletes them from this control.
		/// </summary>
		private void cmdCutRecode_Click(object sender, EventArgs e)
		{
			// A beep is the only feedback when nothing is selected or the clipboard copy fails. In
			// both cases no rows are removed.
			if (lvRecodeMaps.SelectedItems.Count == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}
			var dataObject = Clipboard.GetDataObject();
			if (!CopySelectedRecodes())
			{
				SystemSounds.Beep.Play();
				return;
			}

			lvRecodeMaps.BeginUpdate();
			m_bIgnoreEvents = true;

			// Rows are removed from the highest index down. Removing a lower row first would shift
			// the later selected indices onto the wrong rows.
			for (var i = lvRecodeMaps.SelectedIndices.Count - 1; i >= 0; i--)
			{
				lvRecodeMaps.Items.RemoveAt(lvRecodeMaps.SelectedIndices[i]);
			}

			lvRecodeMaps.EndUpdate();
			m_bIgnoreEvents = false;
		}

		/// <summary>
		///     Copies the selected recode maps to the clipboard.
		/// </summary>
		private void cmdCopyRecode_Click(object sender, EventArgs e)
		{
			if (lvRecodeMaps.SelectedIndices.Count == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}
			CopySelectedRecodes();
		}

		/// <summary>
		///     Inserts the recode maps contained in the clipboard into this control.
		/// </summary>
		private void cmdPasteRecode_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			var recodeMaps = ClipboardHelpers.GetObjectsFromClipboard<RecodeMap>();

			if (recodeMaps.Count == 0)
			{
				SystemSounds.Beep.Play();
				Cursor.Current = Cursors.Default;
				return;
			}

			// Pasted maps go right after the last selected row, or at the end when nothing is
			// selected. SelectedIndices is in ascending order, so its last entry is the lowest row
			// on screen.
			var iInsertPosition = lvRecodeMaps.SelectedIndices.Count == 0
				? lvRecodeMaps.Items.Count
				: lvRecodeMaps.SelectedIndices[lvRecodeMaps.SelectedIndices.Count - 1] + 1;

			lvRecodeMaps.BeginUpdate();
			m_bIgnoreEvents = true;

			// Only the pasted rows end up selected, so a paste can be cut or copied again straight
			// away.
			lvRecodeMaps.SelectedIndices.Clear();

			var takenRecodes = new HashSet<string>(
				lvRecodeMaps.Items
					.Cast<ListViewItem>()
					.Select(x => ((RecodeMap)x.Tag).Name),
				StringComparer.OrdinalIgnoreCase);

			// The lazy first group and the greedy trailing digit group split a name into prefix
			// and number, e.g. "recode3" gives "recode" and "3". A name with no trailing digits
			// gives an empty second group.
			var nameParser = new Regex(@"^(.*?)([0-9]*)$", RegexOptions.Compiled);
			foreach (var recodeMap in recodeMaps)
			{
				// If recode map name is conflicting, we will do a few things
				// 1. Parse name for incrementing number "recode3" -> "recode4"
				// 2. Iterate the number until we have an available name (possibly starting with the original)

				var match = nameParser.Match(recodeMap.Name);
				var name = match.Groups[1].Value;

				// An empty or too-long digit run fails to parse, so counting starts from 0. For
				// example, "recode" that is already taken becomes "recode1".
				if (!int.TryParse(match.Groups[2].Value, out int n))
				{
					n = 0;
				}

				var originalName = recodeMap.Name;

				// The original name is kept if it is free. Otherwise numbers are tried upward from
				// one past the parsed number: "recode3" becomes "recode4", then "recode5", until
				// one is unused. The comparison ignores case.
				var nextIncrement = n + 1;
				while (takenRecodes.Contains(recodeMap.Name))
				{
					recodeMap.Name = name + nextIncrement;
					nextIncrement++;
				}

				// The new name is recorded so that later maps in the same paste cannot take it
				// too.
				takenRecodes.Add(recodeMap.Name);

				// Add recode map
				var item = lvRecodeMaps.Items.Insert(iInsertPosition, recodeMap.Name);
				item.SubItems.Add(recodeMap.Comment);
				item.Tag = recodeMap;

				item.Selected = true;
				item.EnsureVisible();
				iInsertPosition++;
			}

			lvRecodeMaps.EndUpdate();
			m_bIgnoreEvents = false;

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		///     This method allows an editor to add a new recode map.  A modal form allows the editor to create a new recode.
		/// </summary>
		private void cmdAddRecode_Click(object sender, EventArgs e)
		{
			// Names are compared ignoring case, so "Recode" and "recode" count as the same name.
			var usedNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			foreach (ListViewItem item in lvRecodeMaps.Items)
			{
				usedNames.Add(item.Text);
			}

			using (var newForm = new RecodeMapSettingsForm())
			{
				// The form edits a clone of the project, copied back only on OK.
				var clonedLighthouseProject = GlobalVariablesSingleton.Study.Clone();
				newForm.Initialize(clonedLighthouseProject, usedNames, new RecodeMap());

				if (_dialogService.Show(newForm, true) != true)
				{
					return;
				}

				GlobalVariablesSingleton.Study.UpdateFromClone(clonedLighthouseProject);

				// Adding the row does not touch check state. The new row starts unchecked, so the
				// label stays as it was.
				m_bIgnoreEvents = true;

				lvRecodeMaps.BeginUpdate();

				lvRecodeMaps.SelectedIndices.Clear();
				var item = lvRecodeMaps.Items.Add(newForm.RecodeMap.Name);
				item.SubItems.Add(newForm.RecodeMap.Comment);
				item.Tag = newForm.RecodeMap;
				item.Selected = true;
				item.EnsureVisible();

				lvRecodeMaps.EndUpdate();

				m_bIgnoreEvents = false;
			}
		}

		/// <summary>
		///     This method allows an editor to edit a recode map.  A modal form allows the editor to edit a recode map.
		/// </summary>
		private void cmdEditRecode_Click(object sender, EventArgs e)
		{
			if (lvRecodeMaps.SelectedItems.Count == 0)
			{
				_dialogService.Present("Please select a recode map to edit.", "Lighthouse Studio");

				return;
			}

			if (lvRecodeMaps.SelectedItems.Count > 1)
			{
				_dialogService.Present("Please select only one recode map to edit.", "Lighthouse Studio");
				return;
			}

			// The row being edited is left out, so the map can keep its own name.
			var usedNames = new HashSet<string>(
				lvRecodeMaps.Items
					.Cast<ListViewItem>()
					.Where(item => !item.Selected)
					.Select(item => item.Text),
				StringComparer.OrdinalIgnoreCase);

			using (var newForm = new RecodeMapSettingsForm())
			{
				// The form edits clones of the project and the map, so cancelling leaves the listed map
				// unchanged. On OK the project is copied back and the map clone replaces the row's tag.
				var clonedLighthouseProject = GlobalVariablesSingleton.Study.Clone();
				newForm.Initialize(clonedLighthouseProject, usedNames, ((RecodeMap)lvRecodeMaps.SelectedItems[0].Tag).Clone());
				newForm.Text = "Edit Recode Map";

				if (_dialogService.Show(newForm, true) != true)
				{
					return;
				}

				GlobalVariablesSingleton.Study.UpdateFromClone(clonedLighthouseProject);

				lvRecodeMaps.BeginUpdate();
				m_bIgnoreEvents = true;

				lvRecodeMaps.SelectedItems[0].Text = newForm.RecodeMap.Name;
				lvRecodeMaps.SelectedItems[0].SubItems[1].Text = newForm.RecodeMap.Comment;
				lvRecodeMaps.SelectedItems[0].Tag = newForm.RecodeMap;

				m_bIgnoreEvents = false;
				lvRecodeMaps.EndUpdate();

				// The name may have changed, so the applied-map label is rebuilt.
				lvRecodeMaps_ItemChecked(lvRecodeMaps,
					new ItemCheckedEventArgs(lvRecodeMaps.SelectedItems[0]));
			}
		}

		/// <summary>
		///     Deletes a recode map from the listview.
		/// </summary>
		private void cmdDelete_Click(object sender, EventArgs e)
		{
			if (lvRecodeMaps.SelectedIndices.Count == 0)
			{
				_dialogService.Present("Please select a recode map to delete.", "Lighthouse Studio");

				return;
			}

			var sMessage = "Are you sure you would like to delete ";

			if (lvRecodeMaps.SelectedIndices.Count == 1)
			{
				sMessage += "the selected recode map?";
			}
			else
			{
				sMessage += $"all {lvRecodeMaps.SelectedItems.Count} selected recode maps?";
			}

			var answer = _dialogService.Present(sMessage,
				"Lighthouse Studio",
				UserInteractionOption.YesNoCancel,
				UserInteractionIcon.Warning);

			if (answer != UserInteractionResult.Yes)
			{
				return;
			}

			// Remove the recode maps in descending order to avoid removing the wrong index
			lvRecodeMaps.BeginUpdate();
			m_bIgnoreEvents = true;

			for (var i = lvRecodeMaps.SelectedIndices.Count - 1; i >= 0; i--)
			{
				lvRecodeMaps.Items.RemoveAt(lvRecodeMaps.SelectedIndices[i]);
			}

			lvRecodeMaps.EndUpdate();
			lvRecodeMaps.Select();

			m_bIgnoreEvents = false;
			// A null item is acceptable because the handler ignores its event arguments and
			// rescans the list.
			lvRecodeMaps_ItemChecked(lvRecodeMaps,
				new ItemCheckedEventArgs(null));
		}

		/// <summary>
		///     Updates the recode map description
		/// </summary>
		private void lvRecodeMaps_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			// Set while rows are added, removed or changed in code, so the label is rebuilt once
			// afterwards instead of once per row.
			if (m_bIgnoreEvents)
			{
				return;
			}

			ListViewItem item = null;
			foreach (ListViewItem i in lvRecodeMaps.Items)
			{
				if (i == null)
				{
					continue;
				}

				// Check for multiple recode map checked
				if ((item != null) && i.Checked)
				{
					lblCurrentRecoding.Text = m_strMultRecodeDesc;
					return;
				}

				if (i.Checked)
				{
					item = i;
				}
			}

			// Check if we have just one checked element
			if ((item != null) && item.Checked)
			{
				lblCurrentRecoding.Text = string.Format(m_strOneRecodeDesc, item.Text);
			}
			else
			{
				// No checked elements, no active recode
				lblCurrentRecoding.Text = m_strNoRecodeDesc;
			}
		}

		/// <summary>
		/// Handles the keyboard shortcuts for cut, copy, paste and delete.
		/// </summary>
		private void lvRecodeMaps_KeyDown(object sender, KeyEventArgs e)
		{
			// Cut, copy, or paste
			if ((e.KeyCode == Keys.X) && e.Control)
			{
				cmdCutRecode_Click(cmdCutRecode, EventArgs.Empty);
				return;
			}

			if ((e.KeyCode == Keys.C) && e.Control)
			{
				cmdCopyRecode_Click(cmdCopyRecode, EventArgs.Empty);
				return;
			}

			if ((e.KeyCode == Keys.V) && e.Control)
			{
				cmdPasteRecode_Click(cmdPasteRecode, EventArgs.Empty);
				return;
			}

			if (e.KeyCode == Keys.Delete)
			{
				cmdDelete_Click(cmdDelete, EventArgs.Empty);
			}
		}

		#endregion
	}
}
