/*
 * Edits an ExportLoop's export format flags and its ordered list of LoopColumnSet objects in a
 * modal dialog. Load fills one list view row per set and sets the three checkboxes from the flags.
 * Label, comment and filter edits are written straight into the tagged set objects as they happen.
 * Row order, membership and the flags reach ExportLoop only when OK passes Verify and Save runs.
 * Handlers that change the list set m_bIgnoreEvents while they work, then usually call
 * lvLoopSets_SelectedIndexChanged by hand to refresh the settings panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Media;
using System.Drawing;
using System.Linq;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using WPF.Core;
using ZalmeRex.Core;

namespace BRASATEC.ZaldeVia.Forms
{
	public class LoopExportFilesForm : Form
	{
		/// <summary>
		/// Must be set before the form loads, since Load reads its LoopColumnSets and
		/// LoopExportFileFormat without a null check.
		/// </summary>
		public ExportLoop ExportLoop { get; set; }
		/// <summary>
		/// Resolves filter names for the Logic column and is cloned for the filter dialog; a
		/// confirmed filter edit replaces it with the dialog's manager.
		/// </summary>
		public FilterManager FilterManager { get; set; }
		private readonly IDialogService _dialogService;
		private readonly ILicenseManager _licenseManager;
		/// <summary>
		/// Set while code changes the list or text boxes itself, so the selection and TextChanged
		/// handlers return at once instead of reacting to those changes.
		/// </summary>
		private bool m_bIgnoreEvents;

		/// <summary>
		/// The two services are kept only to pass on to RespondentFilterForm when filters are
		/// edited.
		/// </summary>
		public LoopExportFilesForm(IDialogService dialogService, ILicenseManager licenseManager)
		{
			_dialogService = dialogService;
			_licenseManager = licenseManager;

			InitializeComponent();
		}

		/// <summary>
		/// Called after every selection change, move and grouped toggle; with nothing selected both
		/// move buttons are disabled.
		/// </summary>
		private void RefreshUpDownBtns()
		{
			if (lvLoopSets.SelectedItems.Count >= 1)
			{
				// Up is disabled as soon as the first row is part of the selection, even if other
				// selected rows could still move.
				cmdMoveLoopUp.Enabled = !lvLoopSets.Items[0].Selected;

				// Index of the last row in the list.
				int lowestIndex = lvLoopSets.Items.Count - 1;
				// SelectedIndices is in ascending order, so the last entry is the lowest selected
				// row on screen; Down is disabled only when that row is already the last one.
				int highestIndex = lvLoopSets.SelectedIndices[lvLoopSets.SelectedIndices.Count - 1];
				cmdMoveLoopDown.Enabled = !(highestIndex == lowestIndex);
			}
			else
			{
				cmdMoveLoopUp.Enabled = false;
				cmdMoveLoopDown.Enabled = false;
			}
		}

		/// <summary>
		/// Example: Filters "F1", "F2" both resolvable gives "F1 OR F2"; an empty list gives an
		/// empty string.
		/// </summary>
		private string GetColumnSetLogic(LoopColumnSet oColSet)
		{
			// Filters whose names the current filter manager cannot resolve are left out, so the
			// logic text can be shorter than the stored Filters list.
			return string.Join(" OR ", oColSet.Filters.Where(f => FilterManager.FilterByName(f) != null));
		}

		/// <summary>
		/// Returns the first name in the sequence A, B, ..., Z, AA, AB, ... that no row's Name
		/// already uses, so deleted names are reused first.
		/// </summary>
		private string CreateColumnName()
		{
			// So A-Z
			for (int i = 1; i < int.MaxValue; ++i)
			{
				int remaining = i;
				// Work backwards over the number to make the name
				string name = "";

				while (remaining > 0)
				{
					// Bijective base 26 with no zero digit: 1 gives A, 26 gives Z, 27 gives AA, 28
					// gives AB. For 28, digit is 1 so B is prepended, then remaining becomes (28 - 1) / 26
					// = 1, which yields A.
					int digit = (remaining - 1) % 26;
					name = Convert.ToChar('A' + digit) + name;
					remaining = (remaining - digit) / 26;

				}

				// Find matches on ListViewItem.Name, so every row must keep Name equal to its
				// label for this check to see it.
				if (lvLoopSets.Items.Find(name, false).Length == 0)
				{
					return name;
				}
			}

			// Reached only if every generated name up to int.MaxValue is already taken.
			return "";
		}

		/// <summary>
		/// Returns false after showing a message, so cmdOK_Click leaves the dialog open and does
		/// not save.
		/// </summary>
		private bool Verify()
		{
			if (!chkOneLine.Checked && !chkOnePerLoop.Checked && !chkGroupedColumns.Checked)
			{
				MessageBox.Show(this, @"Please choose at least one file type to export.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			// The grouped format needs at least one column set; the other formats do not check the
			// list.
			if (chkGroupedColumns.Checked && lvLoopSets.Items.Count == 0)
			{
				MessageBox.Show(this, @"Please create at least one column set.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				cmdAddLoopSet.Focus();
				return false;
			}

			return true;
		}

		private void Save()
		{
			// The list is rebuilt from the list view rows, so the saved order is the on screen
			// order and deleted rows are dropped.
			ExportLoop.LoopColumnSets.Clear();
			// The flags are cleared and then ORed one per checkbox, so an unchecked box removes
			// that format.
			ExportLoop.LoopExportFileFormat = ELoopExportFileType.Enum.NONE;

			ExportLoop.LoopExportFileFormat |= chkOneLine.Checked ? ELoopExportFileType.Enum.ALL_ONE_LINE : ELoopExportFileType.Enum.NONE;
			ExportLoop.LoopExportFileFormat |= chkOnePerLoop.Checked ? ELoopExportFileType.Enum.ONE_LINE_PER_LOOP : ELoopExportFileType.Enum.NONE;
			ExportLoop.LoopExportFileFormat |= chkGroupedColumns.Checked ? ELoopExportFileType.Enum.ONE_LINE_PER_LOOP_WITH_COLUMN_SET : ELoopExportFileType.Enum.NONE;

			// Each row's Tag is the LoopColumnSet object itself, so the same objects edited in the
			// dialog are stored.
			foreach (ListViewItem oItem in lvLoopSets.Items)
			{
				ExportLoop.LoopColumnSets.Add((LoopColumnSet)oItem.Tag);
			}
		}

		/// <summary>
		/// Labels are read from the row text and passed alongside the sets; the helper's result
		/// tells the cut handler whether it may remove rows.
		/// </summary>
		private bool CopySelectedLoopColumns()
		{
			IEnumerable<LoopColumnSet> columnSets = lvLoopSets.SelectedItems.Cast<ListViewItem>().Select(x => (LoopColumnSet)x.Tag);
			IEnumerable<string> names = lvLoopSets.SelectedItems.Cast<ListViewItem>().Select(x => x.Text);

			return ClipboardHelpers.CopyObjectsToClipboard(columnSets, names);
		}

		#region Event Handlers

		/// <summary>
		/// Each row keeps Text and Name equal to the set's label, SubItems[1] the logic text,
		/// SubItems[2] the comment, and Tag the set object.
		/// </summary>
		private void LoopExportFilesForm_Load(object sender, EventArgs e)
		{
			foreach (LoopColumnSet oColSet in ExportLoop.LoopColumnSets)
			{
				ListViewItem oItem = lvLoopSets.Items.Add(oColSet.Label);
				oItem.Name = oColSet.Label;
				oItem.SubItems.Add(GetColumnSetLogic(oColSet));
				oItem.SubItems.Add(oColSet.Comment);
				oItem.Tag = oColSet;
			}

			// Each checkbox reflects one flag, so any combination of the three formats can be
			// loaded.
			chkOneLine.Checked = ExportLoop.LoopExportFileFormat.HasFlag(ELoopExportFileType.Enum.ALL_ONE_LINE);
			chkOnePerLoop.Checked = ExportLoop.LoopExportFileFormat.HasFlag(ELoopExportFileType.Enum.ONE_LINE_PER_LOOP);
			chkGroupedColumns.Checked = ExportLoop.LoopExportFileFormat.HasFlag(ELoopExportFileType.Enum.ONE_LINE_PER_LOOP_WITH_COLUMN_SET);

			// Both handlers are called directly because setting the checkboxes here does not
			// guarantee a CheckedChanged event, for example when the value is already false.
			chkGroupedColumns_CheckedChanged(null, null);
			lvLoopSets_SelectedIndexChanged(null, null);
		}

		/// <summary>
		/// Shows or hides the whole column set area together, so the list and its buttons can't be
		/// visible without the grouped format.
		/// </summary>
		private void chkGroupedColumns_CheckedChanged(object sender, EventArgs e)
		{
			lvLoopSets.Visible = chkGroupedColumns.Checked;
			cmdCutLoopColumn.Visible = chkGroupedColumns.Checked;
			cmdCopyLoopColumn.Visible = chkGroupedColumns.Checked;
			cmdPasteLoopColumn.Visible = chkGroupedColumns.Checked;
			cmdMoveLoopUp.Visible  = chkGroupedColumns.Checked;
			cmdMoveLoopDown.Visible = chkGroupedColumns.Checked;
			cmdAddLoopSet.Visible = chkGroupedColumns.Checked;
			cmdDeleteLoopSet.Visible = chkGroupedColumns.Checked;
			fraColumnSetSettings.Visible = chkGroupedColumns.Checked;

			// Collapsing the grouped section shrinks the dialog to 100 pixels below the grouped
			// checkbox; 478 is the fixed height used when the column set list and its buttons are
			// shown.
			Height = chkGroupedColumns.Checked ? 478 : chkGroupedColumns.Bottom + 100;

			RefreshUpDownBtns();
		}

		private void lvLoopSets_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_bIgnoreEvents)
			{
				return;
			}

			// Setting the flag before filling the text boxes stops their TextChanged handlers from
			// writing the same values back into the selected column set.
			m_bIgnoreEvents = true;

			// Only a single selection can be edited; with none or several rows selected the fields
			// are cleared and the frame is disabled.
			if (lvLoopSets.SelectedIndices.Count == 1)
			{
				fraColumnSetSettings.Enabled = true;
				var oColSet = (LoopColumnSet)lvLoopSets.SelectedItems[0].Tag;
				txtLoopComment.Text = oColSet.Comment;
				txtLoopLabel.Text = oColSet.Label;
				// The logic text is copied from the row rather than rebuilt, so it shows what the
				// Logic column shows.
				txtLoopLogic.Text = lvLoopSets.SelectedItems[0].SubItems[1].Text;
				txtLoopLogic.BackColor = SystemColors.Window;
			}
			else
			{
				txtLoopComment.ResetText();
				txtLoopLabel.ResetText();
				txtLoopLogic.ResetText();
				txtLoopLogic.BackColor = SystemColors.Control;
				fraColumnSetSettings.Enabled = false;
			}

			m_bIgnoreEvents = false;
			RefreshUpDownBtns();
		}

		private void txtLoopLabel_TextChanged(object sender, EventArgs e)
		{
			// A label that already names a row, including the selected row itself, is not applied,
			// so item names stay unique for Find and for CreateColumnName; an empty label is also
			// ignored.
			if (m_bIgnoreEvents || string.IsNullOrEmpty(txtLoopLabel.Text) || lvLoopSets.Items.Find(txtLoopLabel.Text, false).Length > 0)
			{
				return;
			}

			// Reached only with the flag clear and the settings frame enabled, which requires
			// exactly one selected row.
			ListViewItem oItem = lvLoopSets.SelectedItems[0];
			((LoopColumnSet)oItem.Tag).Label = txtLoopLabel.Text;

			lvLoopSets.BeginUpdate();
			oItem.SubItems[0].Text = txtLoopLabel.Text;
			oItem.Name = txtLoopLabel.Text;
			lvLoopSets.EndUpdate();
			lvLoopSets.Select();
		}

		/// <summary>
		/// Unlike the label, any comment text is accepted, including empty and duplicate text.
		/// </summary>
		private void txtLoopComment_TextChanged(object sender, EventArgs e)
		{
			if (m_bIgnoreEvents)
			{
				return;
			}

			ListViewItem oItem = lvLoopSets.SelectedItems[0];
			((LoopColumnSet)oItem.Tag).Comment = txtLoopComment.Text;

			lvLoopSets.BeginUpdate();
			// SubItems[2] is the Comment column.
			oItem.SubItems[2].Text = txtLoopComment.Text;
			lvLoopSets.EndUpdate();
			lvLoopSets.Select();
		}

		private void cmdEditLoopFilters_Click(object sender, EventArgs e)
		{
			// Assumes exactly one row is selected, which the enabled settings frame implies.
			var oColSet = (LoopColumnSet)lvLoopSets.SelectedItems[0].Tag;

			// Clone the name manager context so we don't effect the real one
			var nameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
			nameManager.Unregister();
			nameManager.Clone().Register();

			// The dialog works on a clone of the filter manager and the set's current filter list,
			// so nothing changes here until OK.
			var oDlg = new RespondentFilterForm(_dialogService, _licenseManager, FilterManager.Clone(), oColSet.Filters);
			oDlg.ShowDialog();

			// On OK the clone stays registered and the filter manager from the dialog replaces
			// this form's copy; on cancel the clone is unregistered and the original is registered
			// again.
			if (DialogResult.OK == oDlg.DialogResult)
			{
				// The dialog's manager becomes the one used to resolve names, then the Logic
				// column is rebuilt from the new filters.
				FilterManager = oDlg.FilterManager;
				oColSet.Filters = oDlg.RespFilter;

				lvLoopSets.BeginUpdate();
				lvLoopSets.SelectedItems[0].SubItems[1].Text = GetColumnSetLogic(oColSet);
				lvLoopSets.EndUpdate();
				lvLoopSets.Select();
			}
			else
			{
				// Whatever listener is registered under that name now, the clone made above, is
				// removed before the original comes back.
				GlobalVariablesSingleton.EventManager.GetListener("NameManager").Unregister();
				nameManager.Register();
			}
		}

		/// <summary>
		/// Adds one new set with a generated label and makes it the only selected row.
		/// </summary>
		private void cmdAddLoopSet_Click(object sender, EventArgs e)
		{
			// Events stay suppressed while the row is inserted and selected; the selection handler
			// is then run once by hand to load the settings panel.
			m_bIgnoreEvents = true;
			lvLoopSets.BeginUpdate();

			// A new set goes right after the last selected row, or at the end when nothing is
			// selected.
			int iIndex = lvLoopSets.SelectedIndices.Count == 0 ? lvLoopSets.Items.Count : lvLoopSets.SelectedIndices[lvLoopSets.SelectedIndices.Count - 1] + 1;

			// The name is made before the row is inserted, so CreateColumnName sees only the
			// existing rows.
			var column = new LoopColumnSet { Label = CreateColumnName() };
			ListViewItem oItem = lvLoopSets.Items.Insert(iIndex, column.Label);
			oItem.SubItems.Add("");
			oItem.SubItems.Add("");
			oItem.Name = column.Label;
			oItem.Tag = column;
			// Clears the old selection so the new row is the only one selected and the settings
			// panel can edit it.
			lvLoopSets.SelectedIndices.Clear();
			oItem.Selected = true;

			lvLoopSets.EndUpdate();
			lvLoopSets.Select();

			m_bIgnoreEvents = false;

			lvLoopSets_SelectedIndexChanged(null, null);
		}

		/// <summary>
		/// Removes every selected row after one confirmation; the sets leave ExportLoop only when
		/// Save runs.
		/// </summary>
		private void cmdDeleteLoopSet_Click(object sender, EventArgs e)
		{
			if (lvLoopSets.SelectedIndices.Count == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}

			string strMsg = "Are you sure you want to delete ";

			if (lvLoopSets.SelectedItems.Count == 1)
			{
				strMsg += "the column set '" + lvLoopSets.SelectedItems[0].Text + "'?";
			}
			else
			{
				// Example: three selected rows give "Are you sure you want to delete 3 selected
				// column sets?".
				strMsg += lvLoopSets.SelectedItems.Count + " selected column sets?";
			}

			if (MessageBox.Show(this, strMsg, @"Lighthouse Studio", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
			{
				return;
			}

			m_bIgnoreEvents = true;
			lvLoopSets.BeginUpdate();

			// Removing an item drops it from SelectedItems, so index 0 always points to the next
			// selected row until none are left.
			while (lvLoopSets.SelectedItems.Count != 0)
			{
				lvLoopSets.SelectedItems[0].Remove();
			}

			lvLoopSets.EndUpdate();
			lvLoopSets.Select();
			m_bIgnoreEvents = false;

			// With the selection now empty, this clears and disables the settings panel and the
			// move buttons.
			lvLoopSets_SelectedIndexChanged(null, null);
		}

		/// <summary>
		/// The Cancel button closes through its designer DialogResult without calling Save.
		/// </summary>
		private void cmdOK_Click(object sender, EventArgs e)
		{
			if (!Verify())
			{
				return;
			}

			Save();
			// Setting DialogResult closes the modal dialog and reports OK to the caller.
			DialogResult = DialogResult.OK;
		}

		private void cmdCutLoopColumn_Click(object sender, EventArgs e)
		{
			if (lvLoopSets.SelectedIndices.Count == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}

			// Rows are removed only after a successful copy, so a failed clipboard write does not
			// lose the sets.
			if (!CopySelectedLoopColumns())
			{
				SystemSounds.Beep.Play();
				return;
			}

			m_bIgnoreEvents = true;
			lvLoopSets.BeginUpdate();

			while (lvLoopSets.SelectedItems.Count != 0)
			{
				lvLoopSets.SelectedItems[0].Remove();
			}

			lvLoopSets.EndUpdate();
			lvLoopSets.Select();
			m_bIgnoreEvents = false;

			lvLoopSets_SelectedIndexChanged(null, null);
		}

		/// <summary>
		/// The copy result is ignored here; a failed copy gives no beep.
		/// </summary>
		private void cmdCopyLoopColumn_Click(object sender, EventArgs e)
		{
			if (lvLoopSets.SelectedIndices.Count == 0)
			{
				SystemSounds.Beep.Play();
				return;
			}

			CopySelectedLoopColumns();
		}

		private void cmdPasteLoopColumn_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			// Only sets of type LoopColumnSet are taken from the clipboard; an empty result means
			// nothing to paste.
			var columns = ClipboardHelpers.GetObjectsFromClipboard<LoopColumnSet>();

			if (columns.Count == 0)
			{
				SystemSounds.Beep.Play();
				Cursor.Current = Cursors.Default;
				return;
			}

			m_bIgnoreEvents = true;

			lvLoopSets.BeginUpdate();

			// Insert at the end or after the last row selected
			int index = lvLoopSets.SelectedIndices.Count == 0 ? lvLoopSets.Items.Count : lvLoopSets.SelectedIndices[lvLoopSets.SelectedIndices.Count - 1] + 1;

			// Pasted rows are not selected afterwards, so the settings panel ends up disabled.
			lvLoopSets.SelectedIndices.Clear();

			// Rename collisions
			var columnNames = new HashSet<string>(lvLoopSets.Items.Cast<ListViewItem>().Select(x => x.Name), StringComparer.OrdinalIgnoreCase);

			foreach (LoopColumnSet oColSet in columns)
			{
				string strOrigName = oColSet.Label;
				int i = 1;

				// A label that is taken gets 1, 2, ... appended to the original label until it is
				// free, so "A" becomes "A1", then "A2". Labels renamed in this loop are not added
				// to the set, so two pasted sets can end up with the same label.
				while (columnNames.Contains(oColSet.Label))
				{
					oColSet.Label = strOrigName + i;
					++i;
				}

				// Each set goes in after the one before it, so the pasted block keeps its
				// clipboard order.
				ListViewItem oItem = lvLoopSets.Items.Insert(index, oColSet.Label);
				oItem.SubItems.Add(GetColumnSetLogic(oColSet));
				oItem.SubItems.Add(oColSet.Comment);
				oItem.Name = oColSet.Label;
				oItem.Tag = oColSet;

				++index;
			}

			lvLoopSets.EndUpdate();
			lvLoopSets.Select();
			m_bIgnoreEvents = false;

			lvLoopSets_SelectedIndexChanged(null, null);

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Ctrl+X, Ctrl+C, Ctrl+V and Delete run the same handlers as the buttons, including their
		/// beep and confirmation paths.
		/// </summary>
		private void lvLoopSets_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.X && e.Control)
			{
				cmdCutLoopColumn_Click(null, EventArgs.Empty);
			}
			else if (e.KeyCode == Keys.C && e.Control)
			{
				cmdCopyLoopColumn_Click(null, EventArgs.Empty);
			}
			else if (e.KeyCode == Keys.V && e.Control)
			{
				cmdPasteLoopColumn_Click(null, EventArgs.Empty);
			}
			else if (e.KeyCode == Keys.Delete)
			{
				cmdDeleteLoopSet_Click(null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Events are suppressed during the move and only the move buttons are refreshed
		/// afterwards; the settings panel is not reloaded.
		/// </summary>
		private void cmdMoveLoopUp_Click(object sender, EventArgs e)
		{
			if (lvLoopSets.SelectedItems.Count < 1)
			{
				MessageBox.Show(@"Please select one or more items to move up.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			m_bIgnoreEvents = true;
			lvLoopSets.MoveUp(lvLoopSets.SelectedIndices);
			m_bIgnoreEvents = false;
			RefreshUpDownBtns();
		}

		private void cmdMoveLoopDown_Click(object sender, EventArgs e)
		{
			if (lvLoopSets.SelectedItems.Count < 1)
			{
				MessageBox.Show(@"Please select one or more items to move down.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			m_bIgnoreEvents = true;
			lvLoopSets.MoveDown(lvLoopSets.SelectedIndices);
			m_bIgnoreEvents = false;
			RefreshUpDownBtns();
		}

		#endregion Event Handlers

		#region Component Designer generated code

		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> Clean up any resources being used. </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases the designer container when the form is disposed.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> Required method for Designer support - do not modify the contents of this method with the code editor. </summary>
		private void InitializeComponent()
		{
			cmdCancel = new System.Windows.Forms.Button();
			cmdOK = new System.Windows.Forms.Button();
			fraColumnSetSettings = new System.Windows.Forms.GroupBox();
			txtLoopComment = new System.Windows.Forms.TextBox();
			lblComment = new System.Windows.Forms.Label();
			txtLoopLogic = new System.Windows.Forms.TextBox();
			lblLogic = new System.Windows.Forms.Label();
			txtLoopLabel = new System.Windows.Forms.TextBox();
			lblLabel = new System.Windows.Forms.Label();
			cmdEditLoopFilters = new System.Windows.Forms.Button();
			cmdDeleteLoopSet = new System.Windows.Forms.Button();
			cmdAddLoopSet = new System.Windows.Forms.Button();
			lvLoopSets = new System.Windows.Forms.ListView();
			columnHeader1 = new System.Windows.Forms.ColumnHeader();
			columnHeader2 = new System.Windows.Forms.ColumnHeader();
			columnHeader3 = new System.Windows.Forms.ColumnHeader();
			cmdCopyLoopColumn = new System.Windows.Forms.Button();
			cmdCutLoopColumn = new System.Windows.Forms.Button();
			cmdPasteLoopColumn = new System.Windows.Forms.Button();
			cmdMoveLoopDown = new System.Windows.Forms.Button();
			cmdMoveLoopUp = new System.Windows.Forms.Button();
			chkGroupedColumns = new System.Windows.Forms.CheckBox();
			chkOnePerLoop = new System.Windows.Forms.CheckBox();
			chkOneLine = new System.Windows.Forms.CheckBox();
			this.fraColumnSetSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(602, 409);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(89, 25);
			this.cmdCancel.TabIndex = 17;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOK.Location = new System.Drawing.Point(507, 409);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(89, 25);
			this.cmdOK.TabIndex = 16;
			this.cmdOK.Text = "&OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += cmdOK_Click;
			// 
			// fraColumnSetSettings
			// 
			this.fraColumnSetSettings.Controls.Add(this.txtLoopComment);
			this.fraColumnSetSettings.Controls.Add(this.lblComment);
			this.fraColumnSetSettings.Controls.Add(this.txtLoopLogic);
			this.fraColumnSetSettings.Controls.Add(this.lblLogic);
			this.fraColumnSetSettings.Controls.Add(this.txtLoopLabel);
			this.fraColumnSetSettings.Controls.Add(this.lblLabel);
			this.fraColumnSetSettings.Controls.Add(this.cmdEditLoopFilters);
			this.fraColumnSetSettings.Location = new System.Drawing.Point(6, 296);
			this.fraColumnSetSettings.Name = "fraColumnSetSettings";
			this.fraColumnSetSettings.Size = new System.Drawing.Size(689, 103);
			this.fraColumnSetSettings.TabIndex = 78;
			this.fraColumnSetSettings.TabStop = false;
			this.fraColumnSetSettings.Text = "Column Set Settings";
			// 
			// txtLoopComment
			// 
			this.txtLoopComment.HideSelection = false;
			this.txtLoopComment.Location = new System.Drawing.Point(62, 71);
			this.txtLoopComment.Name = "txtLoopComment";
			this.txtLoopComment.Size = new System.Drawing.Size(523, 20);
			this.txtLoopComment.TabIndex = 15;
			this.txtLoopComment.TextChanged += txtLoopComment_TextChanged;
			// 
			// lblComment
			// 
			this.lblComment.AutoSize = true;
			this.lblComment.Location = new System.Drawing.Point(8, 75);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(51, 13);
			this.lblComment.TabIndex = 64;
			this.lblComment.Text = "Comment";
			// 
			// txtLoopLogic
			// 
			this.txtLoopLogic.BackColor = System.Drawing.SystemColors.Window;
			this.txtLoopLogic.HideSelection = false;
			this.txtLoopLogic.Location = new System.Drawing.Point(62, 45);
			this.txtLoopLogic.Name = "txtLoopLogic";
			this.txtLoopLogic.ReadOnly = true;
			this.txtLoopLogic.Size = new System.Drawing.Size(523, 20);
			this.txtLoopLogic.TabIndex = 14;
			// 
			// lblLogic
			// 
			this.lblLogic.AutoSize = true;
			this.lblLogic.Location = new System.Drawing.Point(23, 49);
			this.lblLogic.Name = "lblLogic";
			this.lblLogic.Size = new System.Drawing.Size(33, 13);
			this.lblLogic.TabIndex = 62;
			this.lblLogic.Text = "Logic";
			// 
			// txtLoopLabel
			// 
			this.txtLoopLabel.HideSelection = false;
			this.txtLoopLabel.Location = new System.Drawing.Point(62, 19);
			this.txtLoopLabel.Name = "txtLoopLabel";
			this.txtLoopLabel.Size = new System.Drawing.Size(523, 20);
			this.txtLoopLabel.TabIndex = 12;
			this.txtLoopLabel.TextChanged += txtLoopLabel_TextChanged;
			// 
			// lblLabel
			// 
			this.lblLabel.AutoSize = true;
			this.lblLabel.Location = new System.Drawing.Point(23, 22);
			this.lblLabel.Name = "lblLabel";
			this.lblLabel.Size = new System.Drawing.Size(33, 13);
			this.lblLabel.TabIndex = 60;
			this.lblLabel.Text = "Label";
			// 
			// cmdEditLoopFilters
			// 
			this.cmdEditLoopFilters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdEditLoopFilters.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEditLoopFilters.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdEditLoopFilters.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdEditLoopFilters.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdEditLoopFilters.Location = new System.Drawing.Point(594, 43);
			this.cmdEditLoopFilters.Name = "cmdEditLoopFilters";
			this.cmdEditLoopFilters.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdEditLoopFilters.Size = new System.Drawing.Size(89, 25);
			this.cmdEditLoopFilters.TabIndex = 13;
			this.cmdEditLoopFilters.Text = "Filter";
			this.cmdEditLoopFilters.UseVisualStyleBackColor = true;
			this.cmdEditLoopFilters.Click += cmdEditLoopFilters_Click;
			// 
			// cmdDeleteLoopSet
			// 
			this.cmdDeleteLoopSet.Location = new System.Drawing.Point(112, 265);
			this.cmdDeleteLoopSet.Name = "cmdDeleteLoopSet";
			this.cmdDeleteLoopSet.Size = new System.Drawing.Size(89, 25);
			this.cmdDeleteLoopSet.TabIndex = 6;
			this.cmdDeleteLoopSet.Text = "Delete";
			this.cmdDeleteLoopSet.UseVisualStyleBackColor = true;
			this.cmdDeleteLoopSet.Click += cmdDeleteLoopSet_Click;
			// 
			// cmdAddLoopSet
			// 
			this.cmdAddLoopSet.Location = new System.Drawing.Point(10, 265);
			this.cmdAddLoopSet.Name = "cmdAddLoopSet";
			this.cmdAddLoopSet.Size = new System.Drawing.Size(89, 25);
			this.cmdAddLoopSet.TabIndex = 5;
			this.cmdAddLoopSet.Text = "Add";
			this.cmdAddLoopSet.UseVisualStyleBackColor = true;
			this.cmdAddLoopSet.Click += cmdAddLoopSet_Click;
			// 
			// lvLoopSets
			// 
			this.lvLoopSets.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			this.lvLoopSets.FullRowSelect = true;
			this.lvLoopSets.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvLoopSets.HideSelection = false;
			this.lvLoopSets.Location = new System.Drawing.Point(10, 83);
			this.lvLoopSets.Name = "lvLoopSets";
			this.lvLoopSets.Size = new System.Drawing.Size(647, 176);
			this.lvLoopSets.TabIndex = 3;
			this.lvLoopSets.UseCompatibleStateImageBehavior = false;
			this.lvLoopSets.View = System.Windows.Forms.View.Details;
			this.lvLoopSets.SelectedIndexChanged += lvLoopSets_SelectedIndexChanged;
			this.lvLoopSets.KeyDown += lvLoopSets_KeyDown;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Label";
			this.columnHeader1.Width = 150;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Logic";
			this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader2.Width = 300;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Comment";
			this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader3.Width = 193;
			// 
			// cmdCopyLoopColumn
			// 
			this.cmdCopyLoopColumn.FlatAppearance.BorderSize = 0;
			this.cmdCopyLoopColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdCopyLoopColumn.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
			this.cmdCopyLoopColumn.Location = new System.Drawing.Point(597, 58);
			this.cmdCopyLoopColumn.Name = "cmdCopyLoopColumn";
			this.cmdCopyLoopColumn.Size = new System.Drawing.Size(24, 24);
			this.cmdCopyLoopColumn.TabIndex = 8;
			this.cmdCopyLoopColumn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdCopyLoopColumn.UseVisualStyleBackColor = true;
			this.cmdCopyLoopColumn.Click += cmdCopyLoopColumn_Click;
			// 
			// cmdCutLoopColumn
			// 
			this.cmdCutLoopColumn.FlatAppearance.BorderSize = 0;
			this.cmdCutLoopColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdCutLoopColumn.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_16;
			this.cmdCutLoopColumn.Location = new System.Drawing.Point(567, 58);
			this.cmdCutLoopColumn.Name = "cmdCutLoopColumn";
			this.cmdCutLoopColumn.Size = new System.Drawing.Size(24, 24);
			this.cmdCutLoopColumn.TabIndex = 7;
			this.cmdCutLoopColumn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdCutLoopColumn.UseVisualStyleBackColor = true;
			this.cmdCutLoopColumn.Click += cmdCutLoopColumn_Click;
			// 
			// cmdPasteLoopColumn
			// 
			this.cmdPasteLoopColumn.FlatAppearance.BorderSize = 0;
			this.cmdPasteLoopColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdPasteLoopColumn.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_16;
			this.cmdPasteLoopColumn.Location = new System.Drawing.Point(627, 58);
			this.cmdPasteLoopColumn.Name = "cmdPasteLoopColumn";
			this.cmdPasteLoopColumn.Size = new System.Drawing.Size(24, 24);
			this.cmdPasteLoopColumn.TabIndex = 9;
			this.cmdPasteLoopColumn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.cmdPasteLoopColumn.UseVisualStyleBackColor = true;
			this.cmdPasteLoopColumn.Click += cmdPasteLoopColumn_Click;
			// 
			// cmdMoveLoopDown
			// 
			this.cmdMoveLoopDown.BackColor = System.Drawing.SystemColors.Control;
			this.cmdMoveLoopDown.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdMoveLoopDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdMoveLoopDown.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdMoveLoopDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
			this.cmdMoveLoopDown.Location = new System.Drawing.Point(663, 123);
			this.cmdMoveLoopDown.Name = "cmdMoveLoopDown";
			this.cmdMoveLoopDown.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdMoveLoopDown.Size = new System.Drawing.Size(33, 33);
			this.cmdMoveLoopDown.TabIndex = 11;
			this.cmdMoveLoopDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdMoveLoopDown.UseVisualStyleBackColor = true;
			this.cmdMoveLoopDown.Click += cmdMoveLoopDown_Click;
			// 
			// cmdMoveLoopUp
			// 
			this.cmdMoveLoopUp.BackColor = System.Drawing.SystemColors.Control;
			this.cmdMoveLoopUp.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdMoveLoopUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdMoveLoopUp.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdMoveLoopUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
			this.cmdMoveLoopUp.Location = new System.Drawing.Point(663, 83);
			this.cmdMoveLoopUp.Name = "cmdMoveLoopUp";
			this.cmdMoveLoopUp.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdMoveLoopUp.Size = new System.Drawing.Size(33, 33);
			this.cmdMoveLoopUp.TabIndex = 10;
			this.cmdMoveLoopUp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.cmdMoveLoopUp.UseVisualStyleBackColor = true;
			this.cmdMoveLoopUp.Click += cmdMoveLoopUp_Click;
			// 
			// chkGroupedColumns
			// 
			this.chkGroupedColumns.AutoSize = true;
			this.chkGroupedColumns.Location = new System.Drawing.Point(12, 58);
			this.chkGroupedColumns.Name = "chkGroupedColumns";
			this.chkGroupedColumns.Size = new System.Drawing.Size(529, 17);
			this.chkGroupedColumns.TabIndex = 2;
			this.chkGroupedColumns.Text = "Export loop file format as one line per loop list item per respondent, group varia" +
    "bles by logic into column sets";
			this.chkGroupedColumns.UseVisualStyleBackColor = true;
			this.chkGroupedColumns.Visible = false;
			this.chkGroupedColumns.CheckedChanged += chkGroupedColumns_CheckedChanged;
			// 
			// chkOnePerLoop
			// 
			this.chkOnePerLoop.AutoSize = true;
			this.chkOnePerLoop.Location = new System.Drawing.Point(12, 35);
			this.chkOnePerLoop.Name = "chkOnePerLoop";
			this.chkOnePerLoop.Size = new System.Drawing.Size(452, 17);
			this.chkOnePerLoop.TabIndex = 1;
			this.chkOnePerLoop.Text = "Export loop file format as one line per loop list item per respondent, one column" +
    " per variable";
			this.chkOnePerLoop.UseVisualStyleBackColor = true;
			// 
			// chkOneLine
			// 
			this.chkOneLine.AutoSize = true;
			this.chkOneLine.Location = new System.Drawing.Point(12, 12);
			this.chkOneLine.Name = "chkOneLine";
			this.chkOneLine.Size = new System.Drawing.Size(407, 17);
			this.chkOneLine.TabIndex = 0;
			this.chkOneLine.Text = "Export loop file format as one line per respondent record, one column per variable" +
    "";
			this.chkOneLine.UseVisualStyleBackColor = true;
			// 
			// LoopExportFilesForm
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(703, 446);
			this.ControlBox = false;
			this.Controls.Add(this.fraColumnSetSettings);
			this.Controls.Add(this.cmdDeleteLoopSet);
			this.Controls.Add(this.cmdAddLoopSet);
			this.Controls.Add(this.lvLoopSets);
			this.Controls.Add(this.cmdCopyLoopColumn);
			this.Controls.Add(this.cmdCutLoopColumn);
			this.Controls.Add(this.cmdPasteLoopColumn);
			this.Controls.Add(this.cmdMoveLoopDown);
			this.Controls.Add(this.cmdMoveLoopUp);
			this.Controls.Add(this.chkGroupedColumns);
			this.Controls.Add(this.chkOnePerLoop);
			this.Controls.Add(this.chkOneLine);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "LoopExportFilesForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Loop Export File Formats";
			this.Load += LoopExportFilesForm_Load;
			this.fraColumnSetSettings.ResumeLayout(false);
			this.fraColumnSetSettings.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Button cmdCancel;
		private Button cmdOK;
		private GroupBox fraColumnSetSettings;
		private TextBox txtLoopComment;
		private Label lblComment;
		private TextBox txtLoopLogic;
		private Label lblLogic;
		private TextBox txtLoopLabel;
		private Label lblLabel;
		private Button cmdEditLoopFilters;
		private Button cmdDeleteLoopSet;
		private Button cmdAddLoopSet;
		/// <summary>
		/// Rows are the only working copy of the column set list while the dialog is open; Save
		/// reads them in display order.
		/// </summary>
		private ListView lvLoopSets;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		private Button cmdCopyLoopColumn;
		private Button cmdCutLoopColumn;
		private Button cmdPasteLoopColumn;
		private Button cmdMoveLoopDown;
		private Button cmdMoveLoopUp;
		private CheckBox chkGroupedColumns;
		private CheckBox chkOnePerLoop;
		private CheckBox chkOneLine;
	}
}
