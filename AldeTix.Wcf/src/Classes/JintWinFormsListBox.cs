using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace AldeTix.Wcf.Classes
{
    /// <summary>
    /// Jint control for controlling a ListBox control.
    /// </summary>
    /// <typeparam name="TItem">Type of the items inside the ListBox</typeparam>
    public class JintWinFormsListBox<TItem> : BaseJintWinFormsControl<ListBox>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="listbox">List view to be controlled</param>
        /// <param name="key">Unique ID for the control</param>
        public JintWinFormsListBox(ListBox listbox, string key = null)
        {
            this.Initialize(listbox, key);
        }

        /// <summary>
        /// Get the item at the given index
        /// </summary>
        /// <param name="index">Index of the list listitem to get</param>
        /// <returns>List listitem at the given index</returns>
        public TItem this[int index] => this.Control.InvokeIfRequired(() => (TItem)this.Control.Items[index]);

        /// <summary>
        /// Get the item with the matching given text
        /// </summary>
        /// <param name="key">Text to match in a list listitem</param>
        /// <returns>List listitem with the matching given text</returns>
        public TItem this[string key] => this.Control.InvokeIfRequired(() => this.Control.Items.Cast<TItem>().First(p => p.ToString() == key));

        /// <summary>
        /// Get the indexes of the currently checked items
        /// </summary>
        public int[] CheckedIndices
        {
            get
            {
                // Only a CheckedListBox has check state; a plain ListBox yields an empty array
                // instead of failing.
                var clb = this.Control as CheckedListBox;

                if (clb == null)
                {
                    return new int[0];
                }

                // The cast is checked outside InvokeIfRequired because it touches no control
                // state; only the collection read needs the UI thread.
                return clb.InvokeIfRequired(() => clb.CheckedIndices.Cast<int>().ToArray());
            }
        }

        /// <summary>
        /// Get the currently checked items
        /// </summary>
        public TItem[] CheckedItems
        {
            get {
                // A plain ListBox has no checked items, so an empty array is returned.
                var clb = this.Control as CheckedListBox;

                if (clb == null)
                {
                    return new TItem[0];
                }

                return clb.InvokeIfRequired(() => clb.CheckedItems.Cast<TItem>().ToArray()); 
            }
        }

        /// <summary>
        /// Gets or sets the item the has the current focus.
        /// </summary>
        public TItem FocusedItem
        {
            get => this.Control.InvokeIfRequired(() => (TItem)this.Control.SelectedItem);
            set => this.Control.InvokeIfRequired(() =>
            {
                // A disabled control ignores the assignment, as a user could not change it either.
                if (!this.Control.Enabled)
                {
                    return;
                }

                this.Control.Focus();
                // DoEvents lets the focus change be processed before the selection, so handlers
                // see the events in the order a user would cause them.
                Application.DoEvents();
                // Setting an item that is not in the list leaves the selection as the ListBox
                // decides; no error is raised here.
                this.Control.SelectedItem = value;
            });
        }

        /// <summary>
        /// Gets or sets the item index the has the current focus.
        /// </summary>
        public int FocusedItemIndex
        {
            get => this.Control.InvokeIfRequired(() => this.Control.SelectedIndex);
            set => this.Control.InvokeIfRequired(() =>
            {
                if (!this.Control.Enabled)
                {
                    return;
                }

                this.Control.Focus();
                Application.DoEvents();
                // An index of -1 clears the selection; other out-of-range values throw from the
                // ListBox.
                this.Control.SelectedIndex = value;
            });
        }

        /// <summary>
        /// Gets all of the items in the list view
        /// </summary>
        public TItem[] Items => this.Control.InvokeIfRequired(() => this.Control.Items.Cast<TItem>().ToArray());
        
        /// <summary>
        /// Get the indexes of the currently selectd items
        /// </summary>
        public int[] SelectedIndices => this.Control.InvokeIfRequired(() => this.Control.SelectedIndices.Cast<int>().ToArray());

        /// <summary>
        /// Get the currently selected items
        /// </summary>
        public TItem[] SelectedItems => this.Control.InvokeIfRequired(() => this.Control.SelectedItems.Cast<TItem>().ToArray());

        /// <summary>
        /// Gets the JintControlType for this control.
        /// </summary>
        public override EJintControlType Type => EJintControlType.LISTBOX;

        /// <summary>
        /// Is the item at the given index selected
        /// </summary>
        /// <param name="index">Index to check</param>
        /// <returns>Item at given index is selected</returns>
        public bool GetSelected(int index) => this.Control.InvokeIfRequired(() => this.Control.GetSelected(index));

        /// <summary>
        /// Is the item with matching given text selected
        /// </summary>
        /// <param name="name">Text to check</param>
        /// <returns>Item with given name is selected</returns>
        public bool GetSelected(string name) => this.Control.InvokeIfRequired(() =>
        {
            // Items are compared by ToString(), so only the first item with that text is checked;
            // no match gives false.
            for (int i = 0; i < this.Control.Items.Count; ++i)
            {
                if (this.Control.Items[i].ToString() == name)
                {
                    return this.Control.GetSelected(i);
                }
            }

            return false;
        });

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
            // SetSelected adds to the selection in multi-select modes rather than replacing it.
            this.Control.SetSelected(index, true);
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

            this.Control.Focus();
            Application.DoEvents();

            // Only the first item whose text matches is selected; if none matches, focus has still
            // moved and nothing is selected.
            for (int i = 0; i < this.Control.Items.Count; ++i)
            {
                if (this.Control.Items[i].ToString() == name)
                {
                    this.Control.SetSelected(i, true);
                    return;
                }
            }
        });

        /// <summary>
        /// Clears all selected items
        /// </summary>
        public void ClearSelected() => this.Control.InvokeIfRequired(() =>
        {
            // This method uses InvokeIfRequired, so it touches the control on the UI thread.
            if (!this.Control.Enabled)
            {
                return;
            }

            this.Control.Focus();
            // DoEvents runs after the clear so the selection-change events are handled before the
            // call returns.
            this.Control.SelectedItems.Clear();
            Application.DoEvents();
        });

        /// <summary>
        /// The string builder to append the inspect report to.
        /// </summary>
        /// <param name="builder">Builder for report</param>
        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine($"ListBox(\"{this.Key}\")\r\n");
            builder.AppendLine($"    Properties\r\n");
            builder.AppendLine($"        [integer] - object: Get the object at the given index");
            builder.AppendLine($"        [string] - object: Get the object with the matching given text");
            builder.AppendLine($"        CheckedIndices - array[integer]: Get the indexes of the currently checked items");
            builder.AppendLine($"        CheckedItems - array[object]: Get the currently checked items");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        FocusedItem - object: Gets or sets the item that has the current focus");
            builder.AppendLine($"        FocusedItemIndex - integer: Gets or sets the index of the currently focused item");
            builder.AppendLine($"        Items - array[object]: Gets all of the items in the list view");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        SelectedIndices - array[integer]: Get the indexes of the currently selected items");
            builder.AppendLine($"        SelectedIndices - array[object]: Get the currently selected items");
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
