using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace AldeTix.Wcf.Classes
{
    /// <summary>
    /// Jint control for contrlling a ListView control.
    /// </summary>
    public class JintWinFormsListView : BaseJintWinFormsControl<ListView>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="listview">List view to be controlled</param>
        /// <param name="key">Unique ID for the control</param>
        public JintWinFormsListView(ListView listview, string key = null)
        {
            this.Initialize(listview, key);
        }

        /// <summary>
        /// Get the ListViewItem at the given index
        /// </summary>
        /// <param name="index">Index of the list view listitem to get</param>
        /// <returns>List view listitem at the given index</returns>
        public JintListViewItem this[int index] => this.Control.InvokeIfRequired(() => new JintListViewItem(this.Control.Items[index], this));

        /// <summary>
        /// Get the ListViewItem with the matching given text
        /// </summary>
        /// <param name="key">Text to match in a list view listitem</param>
        /// <returns>List view listitem with the matching given text</returns>
        public JintListViewItem this[string key] => this.Control.InvokeIfRequired(() => new JintListViewItem(this.Control.Items.Cast<ListViewItem>().First(p => p.Text == key), this));

        /// <summary>
        /// Get the indexes of the currently checked items
        /// </summary>
        public int[] CheckedIndices => this.Control.InvokeIfRequired(() => this.Control.CheckedIndices.Cast<int>().ToArray());

        /// <summary>
        /// Get the currently checked items
        /// </summary>
        public JintListViewItem[] CheckedItems => this.Control.InvokeIfRequired(() => this.Control.CheckedItems.Cast<ListViewItem>().Select(c => new JintListViewItem(c, this)).ToArray());

        /// <summary>
        /// Gets or sets the item the has the current focus.
        /// </summary>
        public JintListViewItem FocusedItem
        {
            // When no item has focus, FocusedItem is null and the wrapper is built around null.
            get => this.Control.InvokeIfRequired(() => new JintListViewItem(this.Control.FocusedItem, this));
            set => this.Control.InvokeIfRequired(() =>
            {
                if (!this.Control.Enabled)
                {
                    return;
                }

                this.Control.Focus();
                Application.DoEvents();
                // value must not be null; its Control is the ListViewItem to focus and should
                // belong to this list view.
                this.Control.FocusedItem = value.Control;
            });
        }

        /// <summary>
        /// Gets or sets the item index the has the current focus.
        /// </summary>
        public int FocusedItemIndex
        {
            // Returns -1 when no item has focus, because FocusedItem is then null.
            get => this.Control.InvokeIfRequired(() => this.Control.FocusedItem?.Index ?? -1);
            set => this.Control.InvokeIfRequired(() =>
            {
                if (!this.Control.Enabled)
                {
                    return;
                }

                this.Control.Focus();
                Application.DoEvents();
                // Any negative value clears the focus instead of indexing; values at or past Count
                // throw from Items.
                if (value < 0)
                {
                    this.Control.FocusedItem = null;
                }
                else
                {
                    this.Control.Items[value].Focused = true;
                }
            });
        }

        /// <summary>
        /// Gets all of the items in the list view
        /// </summary>
        public JintListViewItem[] Items => this.Control.InvokeIfRequired(() => this.Control.Items.Cast<ListViewItem>().Select(c => new JintListViewItem(c, this)).ToArray());

        /// <summary>
        /// Get the indexes of the currently selectd items
        /// </summary>
        public int[] SelectedIndices => this.Control.InvokeIfRequired(() => this.Control.SelectedIndices.Cast<int>().ToArray());

        /// <summary>
        /// Get the currently selected items
        /// </summary>
        public JintListViewItem[] SelectedItems => this.Control.InvokeIfRequired(() => this.Control.SelectedItems.Cast<ListViewItem>().Select(c => new JintListViewItem(c, this)).ToArray());

        /// <summary>
        /// Gets the JintControlType for this control.
        /// </summary>
        public override EJintControlType Type => EJintControlType.LISTVIEW;

        /// <summary>
        /// Is the item at the given index selected
        /// </summary>
        /// <param name="index">Index to check</param>
        /// <returns>Item at given index is selected</returns>
        public bool GetSelected(int index) => this.Control.InvokeIfRequired(() => this.Control.Items[index].Selected);

        /// <summary>
        /// Is the item with matching given text selected
        /// </summary>
        /// <param name="name">Text to check</param>
        /// <returns>Item with given name is selected</returns>
        public bool GetSelected(string name) => this.Control.InvokeIfRequired(() => this.Control.Items.Cast<ListViewItem>().Any(p => p.Text == name && p.Selected));

        /// <summary>
        /// Select the item at the given index
        /// </summary>
        /// <param name="index">Index to select</param>
        public void Select(int index) => this.Control.InvokeIfRequired(() =>
        {
            if (!this.Control.Enabled)
            {
                return;
            }

            this.Control.Focus();
            Application.DoEvents();
            // Selection, focus and scrolling are done in that order so the chosen item ends up
            // selected, focused and on screen; other selected items stay selected in multi-select
            // mode.
            this.Control.Items[index].Selected = true;
            this.Control.Items[index].Focused = true;
            this.Control.Items[index].EnsureVisible();
        });

        /// <summary>
        /// Select the item with matching given text
        /// </summary>
        /// <param name="name">Text to select</param>
        public void Select(string name) => this.Control.InvokeIfRequired(() =>
        {
            if (!this.Control.Enabled)
            {
                return;
            }

            // Focus is taken only once a match is found, so an unknown name leaves focus and
            // selection unchanged.
            for (int i = 0; i < this.Control.Items.Count; ++i)
            {
                if (this.Control.Items[i].Text == name)
                {
                    this.Control.Focus();
                    Application.DoEvents();
                    this.Control.Items[i].Selected = true;
                    this.Control.Items[i].Focused = true;
                    this.Control.Items[i].EnsureVisible();
                    return;
                }
            }
        });

        /// <summary>
        /// Clears all selected items
        /// </summary>
        public void ClearSelected() => this.Control.InvokeIfRequired(() =>
        {
            if (!this.Control.Enabled)
            {
                return;
            }

            this.Control.Focus();
            // DoEvents runs after clearing so the resulting selection events are handled before
            // returning.
            this.Control.SelectedItems.Clear();
            Application.DoEvents();
        });

        /// <summary>
        /// The string builder to append the inspect report to.
        /// </summary>
        /// <param name="builder">Builder for report</param>
        public override void PrintInspectReport(StringBuilder builder)
        {
            // Each line of the help report is shown to script authors as they stand.
            builder.AppendLine($"ListView(\"{this.Key}\")\r\n");
            builder.AppendLine($"    Properties\r\n");
            builder.AppendLine($"        [integer] - ListViewItem: Get the ListViewItem at the given index");
            builder.AppendLine($"        [string] - ListViewItem: Get the ListViewItem with the matching given text");
            builder.AppendLine($"        CheckedIndices - array[integer]: Get the indexes of the currently checked items");
            builder.AppendLine($"        CheckedItems - array[ListViewItem]: Get the currently checked items");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        FocusedItem - ListViewItem: Gets or sets the item that has the current focus");
            builder.AppendLine($"        FocusedItemIndex - integer: Gets or sets the index of the currently focused item");
            builder.AppendLine($"        Items - array[ListViewItem]: Gets all of the items in the list view");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        SelectedIndices - array[integer]: Get the indexes of the currently selected items");
            builder.AppendLine($"        SelectedIndices - array[ListViewItem]: Get the currently selected items");
            builder.AppendLine($"        Type - string: Get the control type\r\n");
            builder.AppendLine($"    Methods\r\n");
            builder.AppendLine($"        GetSelected(index: integer) - boolean: Is the item at the given index selected");
            builder.AppendLine($"        GetSelected(name: string) - boolean: Is the item with matching given text selected");
            builder.AppendLine($"        Select(index: integer) - void: Select the item at the given index");
            builder.AppendLine($"        Select(name: string) - void: Select the item with matching given text");
            builder.AppendLine($"        ClearSelected() - void: Clears all selected items");
        }
    }
}
