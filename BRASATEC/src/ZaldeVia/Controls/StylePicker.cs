/*
 * Lists the subfolders of two folders as items in two groups, reading the folder names again on
 * each Refresh. The caller must set SystemFolder and UserFolder and then call Refresh before any
 * items appear, and SelectStyle can only match items that are already loaded. The delete button
 * follows the selection. After a Yes answer it deletes the folder recursively, reloads the list,
 * and then raises DeleteStyle with the full folder path.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
	/// <summary>
	/// Lists the styles, one per folder under SystemFolder and UserFolder. Style is the folder name
	/// of the selected style ("" when none is selected) and IsUserStyle tells which of the two
	/// folders holds it. A user style can be deleted; DeleteStyle then names its folder.
	/// </summary>
	public class StylePicker : UserControl
	{
		private ListView lvStyles;
		private Button cmdDelete;
		/// <summary>
		/// The groups are compared by reference to tell whether an item comes from the system
		/// folder or the user folder.
		/// </summary>
		private readonly ListViewGroup m_oSystemGroup = new ListViewGroup("System Styles");
		private readonly ListViewGroup m_oUserGroup = new ListViewGroup("User Styles");

		public StylePicker()
		{
			InitializeComponent();
			lvStyles.Groups.Add(m_oSystemGroup);
			lvStyles.Groups.Add(m_oUserGroup);
		}

		public event ChangeStyleEventHandler DeleteStyle;

		public string HelpContextId { get; set; }

		public string SystemFolder { get; set; }

		public string UserFolder { get; set; }

		public string Style
		{
			// Text holds the bare folder name, not a path.
			get { return lvStyles.SelectedItems.Count == 0 ? "" : lvStyles.SelectedItems[0].Text; }
		}

		public bool IsUserStyle
		{
			get { return lvStyles.SelectedItems.Count > 0 && lvStyles.SelectedItems[0].Group == m_oUserGroup; }
		}

		/// <summary>
		/// Reloads the style folders and redraws the control.
		/// </summary>
		public override void Refresh()
		{
			// Clearing the items drops the selection, so the delete button is re-evaluated once
			// the list has been rebuilt.
			lvStyles.BeginUpdate();
			lvStyles.Items.Clear();
			AddStyles(SystemFolder, m_oSystemGroup);
			AddStyles(UserFolder, m_oUserGroup);
			lvStyles.EndUpdate();
			UpdateDeleteButton();
			base.Refresh();
		}

		public void SelectStyle(string strStyle, bool bUserStyle)
		{
			ListViewGroup oGroup = bUserStyle ? m_oUserGroup : m_oSystemGroup;
			foreach (ListViewItem oItem in lvStyles.Items)
			{
				// Matches ignore case and only look in the requested group; every other item is
				// deselected. A folder with the same name in the other group is not selected.
				oItem.Selected = oItem.Group == oGroup && string.Equals(oItem.Text, strStyle, StringComparison.OrdinalIgnoreCase);
				if (oItem.Selected)
				{
					oItem.EnsureVisible();
				}
			}
		}

		private void AddStyles(string strFolder, ListViewGroup oGroup)
		{
			// An unset or missing folder simply adds no items, without raising an error.
			if (string.IsNullOrEmpty(strFolder) || !Directory.Exists(strFolder)) return;

			// Folder names are sorted ignoring case, and only their last path segment is shown.
			foreach (string strStyle in Directory.GetDirectories(strFolder).Select(Path.GetFileName).OrderBy(s => s, StringComparer.OrdinalIgnoreCase))
			{
				lvStyles.Items.Add(new ListViewItem(strStyle, oGroup));
			}
		}

		private void UpdateDeleteButton()
		{
			cmdDelete.Enabled = IsUserStyle;
		}

		private void lvStyles_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateDeleteButton();
		}

		private void cmdDelete_Click(object sender, EventArgs e)
		{
			if (!IsUserStyle) return;

			// The path is built before the deletion, while the selection still exists, so the
			// event can name the removed folder.
			string strStylePath = Path.Combine(UserFolder, Style);
			if (MessageBox.Show(this, "Delete the style \"" + Style + "\"?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			// Refresh runs before the event is raised, so handlers already see a list without the
			// deleted style.
			Directory.Delete(strStylePath, true);
			Refresh();
			DeleteStyle?.Invoke(this, new ChangeStyleEventArgs(strStylePath));
		}

		private void InitializeComponent()
		{
			this.lvStyles = new System.Windows.Forms.ListView();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvStyles
			// 
			this.lvStyles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lvStyles.HideSelection = false;
			this.lvStyles.Location = new System.Drawing.Point(0, 0);
			this.lvStyles.MultiSelect = false;
			this.lvStyles.Name = "lvStyles";
			this.lvStyles.Size = new System.Drawing.Size(761, 385);
			this.lvStyles.TabIndex = 0;
			this.lvStyles.View = System.Windows.Forms.View.SmallIcon;
			this.lvStyles.SelectedIndexChanged += new System.EventHandler(this.lvStyles_SelectedIndexChanged);
			// 
			// cmdDelete
			// 
			this.cmdDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdDelete.Enabled = false;
			this.cmdDelete.Location = new System.Drawing.Point(661, 391);
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.Size = new System.Drawing.Size(100, 23);
			this.cmdDelete.TabIndex = 1;
			this.cmdDelete.Text = "Delete Style";
			this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
			// 
			// StylePicker
			// 
			this.Controls.Add(this.lvStyles);
			this.Controls.Add(this.cmdDelete);
			this.Name = "StylePicker";
			this.Size = new System.Drawing.Size(761, 417);
			this.ResumeLayout(false);
		}
	}
}
