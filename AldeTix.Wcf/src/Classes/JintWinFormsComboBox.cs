/*
 * Exposes a WinForms ComboBox to scripts: its item list, selection, drop-down state and text.
 * Reads go through the control's InvokeIfRequired and return plain values; the items come back as
 * a list of strings. Each setter writes only while the combo box is enabled, focusing it and
 * processing pending messages first. SelectedItem is set by text search rather than by object,
 * which maps a string from a script onto an index.
 */
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;
using System.Linq;
using System.Windows.Forms;

namespace AldeTix.Wcf.Classes
{
    public class JintWinFormsComboBox : BaseJintWinFormsControl<ComboBox>
    {
        #region INITIALIZATION
        public JintWinFormsComboBox(ComboBox combobox, string key = null)
        {
            // Initialize hands the combo box and key to the base class.
            Initialize(combobox, key);
        }
        #endregion INITIALIZATION

        #region VARIABLES
        public bool DroppedDown
        {
            get { 
                return Control.InvokeIfRequired(() => { return Control.DroppedDown; }); 
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    if (Control.Enabled)
                    {
                        Control.Focus();
                        Application.DoEvents();
                        // Opens or closes the drop-down list. The change is skipped while the
                        // control is disabled.
                        Control.DroppedDown = value;
                    }
                });
            }
        }

        public System.Collections.Generic.List<string> Items
        {
            get { 
                // Builds a new list each read by calling ToString on every item, so changing the
                // returned list does not affect the combo box. An empty combo box yields an empty
                // list.
                return Control.InvokeIfRequired(() => { return Control.Items.Cast<object>().Select(o => o.ToString()).ToList(); }); 
            }
        }

        public int SelectedIndex
        {
            get { 
                return Control.InvokeIfRequired(() => { return Control.SelectedIndex; }); 
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    if (Control.Enabled)
                    {
                        Control.Focus();
                        Application.DoEvents();
                        // Uses the standard ComboBox rules: -1 clears the selection, and any other
                        // index outside the item range throws ArgumentOutOfRangeException.
                        Control.SelectedIndex = value;
                    }
                });
            }
        }

        public string SelectedItem
        {
            get { 
                // Returns null when nothing is selected, thanks to the null-conditional operator.
                // Otherwise it returns the item's ToString text.
                return Control.InvokeIfRequired(() => { return Control.SelectedItem?.ToString(); }); 
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    if (Control.Enabled)
                    {
                        Control.Focus();
                        Application.DoEvents();
                        // FindString returns the index of the first item whose text starts with
                        // value, ignoring case, or -1 when none does. For example, with items
                        // "Apple" and "Apricot", setting "ap" selects index 0. A value that
                        // matches nothing clears the selection.
                        Control.SelectedIndex = Control.FindString(value);
                    }
                });
            }
        }

        public string SelectedText
        {
            get { 
                return Control.InvokeIfRequired(() => { return Control.SelectedText; }); 
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    if (Control.Enabled)
                    {
                        Control.Focus();
                        Application.DoEvents();
                        // Replaces the highlighted text in the editable portion of the box. Like
                        // every setter here, it does nothing while the control is disabled.
                        Control.SelectedText = value;
                    }
                });
            }
        }

        public string Text
        {
            get { 
                return Control.InvokeIfRequired(() => { return Control.Text; }); 
            }
        }

        public override EJintControlType Type => EJintControlType.COMBOBOX;
        #endregion VARIABLES

        #region METHODS
        /// <summary>
        /// The report is fixed text apart from Key. Unlike the other sections, the final line
        /// carries no extra "\r\n", and no Methods section follows.
        /// </summary>
        public override void PrintInspectReport(System.Text.StringBuilder builder)
        {
            builder.AppendLine($"ComboBox(\"{this.Key}\")\r\n");
            builder.AppendLine($"    Properties\r\n");
            builder.AppendLine($"        DroppedDown - boolean: Get whether the combobox drop down is visible");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Items - array[string]: Get the combo box items");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        SelectedIndex - integer: Gets or sets the index of the currently selected item");
            builder.AppendLine($"        SelectedItem - string: Gets or sets the currently selected item");
            builder.AppendLine($"        SelectedText - string: Get or set the text that is selected in the editable portion of the combo box");
            builder.AppendLine($"        Text - string: Get the text displayed by the button");
            builder.AppendLine($"        Type - string: Get the control type");
        }
        #endregion METHODS
    }
}
