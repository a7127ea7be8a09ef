/*
 * Lets a user move numbered text entries between an Available list box and a Selected list box,
 * and reports each move by the entry's zero-based position in the sequence given to Initialize.
 * Initialize writes each entry as a number, a dot and a label. Every move handler then parses that
 * number back out through OnItemSelected, so this string format is the only link between a list
 * entry and its source item. Moves are made with the buttons or by double-clicking. The Refresh
 * link does nothing but raise RefreshItems.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class DualPaneSelectView : UserControl
    {
        /// <summary>
        /// Input record for Initialize; Selected decides which box the label starts in.
        /// </summary>
        public class DualPaneSelectItem
        {
            public string Label { get; private set; }
            public bool Selected { get; private set; }

            public DualPaneSelectItem(string strLabel,
                                      bool bSelected)
            {
                Label = strLabel;
                Selected = bSelected;
            }
        }

        /// <summary>
        /// iItem is the zero-based position of the moved item in the sequence passed to Initialize;
        /// bSelected is true when the item moved into the Selected box.
        /// </summary>
        public delegate void DualPaneItemSelected(int iItem,
                                                  bool bSelected);
        public event DualPaneItemSelected ItemSelected;

        public string AvailableListLabel
        {
            get { return lblAvailable.Text; }
            set { lblAvailable.Text = value; }
        }
        public string SelectedListLabel
        {
            get { return lblSelected.Text; }
            set { lblSelected.Text = value; }
        }

        public bool RefreshVisible
        {
            get { return linkRefresh.Visible; }
            set { linkRefresh.Visible = value; }
        }
        public string RefreshLabel
        {
            get { return linkRefresh.Text; }
            set { linkRefresh.Text = value; }
        }
        /// <summary>
        /// Raised when the Refresh link is clicked; the control does not change its own lists in
        /// response.
        /// </summary>
        public event EventHandler RefreshItems;

        public DualPaneSelectView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears both boxes, then numbers items from 1 in enumeration order whichever box they
        /// land in, so the number is the item's identity. The width-4 padding keeps numbers of up
        /// to four digits the same width, so the sorted boxes list "   2.  B" before "  10.  A".
        /// </summary>
        public void Initialize(IEnumerable<DualPaneSelectItem> items)
        {
            listBoxSelected.Items.Clear();
            listBoxUnselected.Items.Clear();

            int count = 1;
            foreach (DualPaneSelectItem i in items)
            {
                if (i.Selected)
                {
                    listBoxSelected.Items.Add(string.Format("{0,4}.  {1}", count, i.Label));
                }
                else
                {
                    listBoxUnselected.Items.Add(string.Format("{0,4}.  {1}", count, i.Label));
                }
                count++;
            }
        }

        /// <summary>
        /// Centres the four buttons in the middle column however tall it gets: Select and Select
        /// All sit above the midline, Unselect and Unselect All below, and btSelect.Height stands
        /// in for the height of all four. For a panel 387 high, half is 193, which gives tops of
        /// 137, 166, 195 and 224 for &gt;&gt;, &gt;, &lt; and &lt;&lt;.
        /// </summary>
        private void SelButtons_Resize(object sender,
                                       EventArgs e)
        {
            btSelect.Top = (panelSelButtons.Height >> 1) - btSelect.Height - 2;
            btSelectAll.Top = (panelSelButtons.Height >> 1) - (btSelect.Height << 1) - 6;

            btUnselect.Top = (panelSelButtons.Height >> 1) + 2;
            btUnselectAll.Top = (panelSelButtons.Height >> 1) + 6 + btSelect.Height;
        }

        /// <summary>
        /// Walks the selection from last to first because removing an entry from Items also drops
        /// it from SelectedItems; counting down keeps the remaining lower indexes valid. Listeners
        /// are told before the entry moves.
        /// </summary>
        private void Select_Click(object sender,
                                  EventArgs e)
        {
            if (listBoxUnselected.SelectedItems.Count > 0)
            {
                for (int i = listBoxUnselected.SelectedItems.Count - 1; i >= 0; i--)
                {
                    object item = listBoxUnselected.SelectedItems[i];
                    OnItemSelected(item,
                                   true);
                    listBoxSelected.Items.Add(item);
                    // Remove matches by value; the number prefix makes each entry string distinct,
                    // so only the moved entry is removed.
                    listBoxUnselected.Items.Remove(item);
                }
            }
        }
        /// <summary>
        /// Reuses the button path, so a double-click moves every highlighted entry, not just the
        /// one under the pointer.
        /// </summary>
        private void BoxUnselected_DoubleClick(object sender,
                                               EventArgs e)
        {
            Select_Click(sender,
                         e);
        }

        /// <summary>
        /// Mirror of Select_Click: moves highlighted entries back to the Available box and reports
        /// false.
        /// </summary>
        private void Unselect_Click(object sender,
                                    EventArgs e)
        {
            if (listBoxSelected.SelectedItems.Count > 0)
            {
                for (int i = listBoxSelected.SelectedItems.Count - 1; i >= 0; i--)
                {
                    object item = listBoxSelected.SelectedItems[i];
                    OnItemSelected(item,
                                   false);
                    listBoxUnselected.Items.Add(item);
                    listBoxSelected.Items.Remove(item);
                }
            }
        }
        private void BoxSelected_DoubleClick(object sender,
                                             EventArgs e)
        {
            Unselect_Click(sender,
                           e);
        }

        /// <summary>
        /// Moves every entry, not only the highlighted ones, from the last to the first, and raises
        /// ItemSelected once per entry.
        /// </summary>
        private void SelectAll_Click(object sender,
                                     EventArgs e)
        {
            if (listBoxUnselected.Items.Count > 0)
            {
                for (int i = listBoxUnselected.Items.Count - 1; i >= 0; i--)
                {
                    object item = listBoxUnselected.Items[i];
                    OnItemSelected(item,
                                   true);
                    listBoxSelected.Items.Add(item);
                    listBoxUnselected.Items.Remove(item);
                }
            }
        }
        /// <summary>
        /// Mirror of SelectAll_Click, moving every entry toward the Available box.
        /// </summary>
        private void UnselectAll_Click(object sender,
                                       EventArgs e)
        {
            if (listBoxSelected.Items.Count > 0)
            {
                for (int i = listBoxSelected.Items.Count - 1; i >= 0; i--)
                {
                    object item = listBoxSelected.Items[i];
                    OnItemSelected(item,
                                   false);
                    listBoxUnselected.Items.Add(item);
                    listBoxSelected.Items.Remove(item);
                }
            }
        }

        private void Refresh_LinkClicked(object sender,
                                         LinkLabelLinkClickedEventArgs e)
        {
            RefreshItems?.Invoke(this,
                                 EventArgs.Empty);
        }

        /// <summary>
        /// Recovers the source index from the entry text. For "   3.  Name", the text before the
        /// first dot is "   3", Convert.ToInt32 accepts the leading spaces, and 3 - 1 gives index
        /// 2. A dot inside the label does no harm, because only the first dot is used.
        /// </summary>
        private void OnItemSelected(object obj,
                                    bool bSelected)
        {
            string strItem = obj as string;

            // Strip off the number
            string strCount = strItem.Substring(0,
                                                strItem.IndexOf('.'));

            ItemSelected?.Invoke(Convert.ToInt32(strCount) - 1,
                                 bSelected);
        }
    }
}
