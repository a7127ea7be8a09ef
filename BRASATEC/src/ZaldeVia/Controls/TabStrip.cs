/*
 * Shows a row of header labels above a set of panels, only one of which is visible. The item
 * collection notifies the strip on every insert and remove. The strip then docks the panel, places
 * its header, and wires a click on the header to select that item. The SelectedItem setter shows
 * only the chosen panel, bolds its header and raises SelectedItemChanged. Outside
 * BeginInit/EndInit the first item added becomes selected. Inside that span, selection waits until
 * EndInit, which picks the first item.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Forms.Controls
{
	/// <summary>
	/// A strip of tab headers over the page of the selected item. Each item is a panel filling the
	/// area under the headers; only the selected one is shown.
	/// </summary>
	public class TabStrip : Control, ISupportInitialize
	{
		public enum ShowOverflowGlyphOptions
		{
			Always,
			Auto,
			Never
		}

		/// <summary>
		/// Docked to the top with autosizing and no wrapping, so the headers stay in one row and
		/// take only the height they need.
		/// </summary>
		private readonly FlowLayoutPanel m_pnlHeaders;
		private TabStripItem m_oSelectedItem;
		private bool m_bInitializing;

		public TabStrip()
		{
			m_pnlHeaders = new FlowLayoutPanel
			{
				Dock = DockStyle.Top,
				AutoSize = true,
				WrapContents = false
			};
			Controls.Add(m_pnlHeaders);
			Items = new TabStripItemCollection(this);
		}

		public event EventHandler SelectedItemChanged;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TabStripItemCollection Items { get; }

		[DefaultValue(ShowOverflowGlyphOptions.Auto)]
		public ShowOverflowGlyphOptions ShowOverflowGlyph { get; set; } = ShowOverflowGlyphOptions.Auto;

		public Color TabBackColor
		{
			get { return m_pnlHeaders.BackColor; }
			set { m_pnlHeaders.BackColor = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TabStripItem SelectedItem
		{
			get { return m_oSelectedItem; }
			set
			{
				// Setting the current value again neither updates anything nor raises the event.
				// Setting null hides every panel.
				if (value == m_oSelectedItem) return;
				m_oSelectedItem = value;
				foreach (TabStripItem oItem in Items)
				{
					oItem.Visible = oItem == value;
					// Each header gets a new Font built from its current one, bold for the
					// selected item and regular for all others.
					oItem.Header.Font = new Font(oItem.Header.Font, oItem == value ? FontStyle.Bold : FontStyle.Regular);
				}
				value?.BringToFront();
				SelectedItemChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public void BeginInit()
		{
			m_bInitializing = true;
		}

		public void EndInit()
		{
			m_bInitializing = false;
			// Selects the first item only if nothing was selected, whether by code or by a click,
			// during initialization.
			if (m_oSelectedItem == null && Items.Count > 0)
			{
				SelectedItem = Items[0];
			}
		}

		internal void OnItemAdded(TabStripItem oItem)
		{
			oItem.Dock = DockStyle.Fill;
			oItem.Visible = false;
			oItem.Header.Click += (sender, e) => SelectedItem = oItem;
			m_pnlHeaders.Controls.Add(oItem.Header);
			Controls.Add(oItem);
			// Docking is laid out from the back of the z-order. Bringing the Fill panel to the
			// front makes it take the space left below the top-docked header row.
			oItem.BringToFront();
			if (!m_bInitializing && m_oSelectedItem == null)
			{
				SelectedItem = oItem;
			}
		}

		internal void OnItemRemoved(TabStripItem oItem)
		{
			m_pnlHeaders.Controls.Remove(oItem.Header);
			Controls.Remove(oItem);
			if (oItem == m_oSelectedItem)
			{
				// Falls back to the first remaining item, or to null when the collection is now
				// empty.
				SelectedItem = Items.Count > 0 ? Items[0] : null;
			}
		}
	}

	/// <summary>
	/// One page of a TabStrip; Title is the text of its header.
	/// </summary>
	public class TabStripItem : Panel
	{
		/// <summary>
		/// The header label is placed in the strip's header row, not inside this panel.
		/// </summary>
		internal readonly Label Header = new Label { AutoSize = true, Padding = new Padding(6, 3, 6, 3), Cursor = Cursors.Hand };

		public string Title
		{
			get { return Header.Text; }
			set { Header.Text = value; }
		}
	}

	public class TabStripItemCollection : Collection<TabStripItem>
	{
		private readonly TabStrip m_oOwner;

		internal TabStripItemCollection(TabStrip oOwner)
		{
			m_oOwner = oOwner;
		}

		public void AddRange(TabStripItem[] items)
		{
			foreach (TabStripItem oItem in items)
			{
				Add(oItem);
			}
		}

		protected override void InsertItem(int index, TabStripItem item)
		{
			// The base insert runs first, so Items already contains the item when the strip reacts
			// to it.
			base.InsertItem(index, item);
			m_oOwner.OnItemAdded(item);
		}

		protected override void RemoveItem(int index)
		{
			// The item is read before removal, and the base removal runs first, so the strip's
			// fallback choice cannot pick the removed item.
			TabStripItem oItem = this[index];
			base.RemoveItem(index);
			m_oOwner.OnItemRemoved(oItem);
		}
	}
}
