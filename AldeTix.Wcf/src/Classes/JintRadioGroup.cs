/*
 * Presents a set of WinForms radio buttons to scripts as one group, selectable by index or by
 * text. The constructor rejects an empty set and points each button's Group at this object.
 * Because at least one button always exists, the first button's control is used for every
 * InvokeIfRequired call. Writes focus the target, process messages with Application.DoEvents and
 * click it.
 */
using AldeTix.Wcf.Interfaces;

using System;
using System.Linq;
using System.Windows.Forms;
using System.Text;

using BRASATEC.Application.WinForms;

using AldeTix.Wcf.Interfaces;

namespace AldeTix.Wcf.Classes
{
    public class JintRadioGroup : IJintControl
    {
        /// <summary>
        /// Kept in the order passed to the constructor; all indexes refer to this order.
        /// </summary>
        protected JintWinFormsRadioButton[] Controls;
        public JintRadioGroup(string key, params JintWinFormsRadioButton[] buttons)
        {
            // Guarantees that Controls[0] exists for the members below.
            if (buttons.Length == 0)
                throw new InvalidOperationException("Expected at least 1 Radio Button");
            Key = key;
            Name = key;
            Controls = buttons;
            Array.ForEach(buttons, b => b.Group = this);
        }
        public int Count
        {
            get
            {
                return Controls.Length;
            }
        }
        public bool Enabled
        {
            get
            {
                // True only when every button is enabled; a single disabled button makes the group
                // report disabled.
                return Controls.All(p => p.Enabled);
            }
        }
        public string Key { get; }
        public string Name { get; }
        public int SelectedIndex
        {
            get
            {
                // Index of the first selected button, or -1 when none is selected. For example,
                // with three buttons and the second selected, this returns 1.
                return Controls[0].Control.InvokeIfRequired(() => Array.FindIndex(Controls, p => p.Selected));
            }
            set
            {
                // An index outside 0 to Count - 1 throws before anything is invoked. A disabled
                // target is left unclicked.
                Controls[value].Control.InvokeIfRequired(() =>
                {
                    if (Controls[value].Enabled)
                    {
                        Controls[value].Control.Focus();
                        Application.DoEvents();

                        Controls[value].Click();
                    }
                });
            }
        }
        public string SelectedText
        {
            get
            {
                return Controls[0].Control.InvokeIfRequired(() =>
                {
                    // Text of the first selected button, or null when none is selected.
                    var selected = Array.Find(Controls, p => p.Selected);
                    return selected?.Text;
                });
            }
            set
            {
                Controls[0].Control.InvokeIfRequired(() =>
                {
                    // Only the first button's enabled state decides whether this setter runs; the
                    // target button's state is not checked.
                    if (Controls[0].Control.Enabled)
                    {
                        // Exact text match against each button. With buttons "Yes" and "No",
                        // setting "No" clicks the second. Text with no match clicks nothing,
                        // though DoEvents still runs.
                        var selected = Array.Find(Controls, p => p.Text == value);
                        selected?.Control.Focus();
                        Application.DoEvents();

                        selected?.Click();
                    }
                });
            }
        }
        public JintWinFormsRadioButton this[int index]
        {
            get
            {
                return Controls[index];
            }
        }
        public JintWinFormsRadioButton this[string name]
        {
            get
            {
                // The first button whose text equals the name, or null when none does.
                return Controls[0].Control.InvokeIfRequired(() => Array.Find(Controls, p => p.Text == name));

            }
        }
        public EJintControlType Type { get { return EJintControlType.RADIOGROUP; } }


        public void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine("RadioButtonGroup(\"" + Key + "\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine("        [integer] - RadioButton: Get the RadioButton at the given index");
            builder.AppendLine("        [string] - RadioButton: Get the RadioButton with the given text");
            builder.AppendLine("        Count - int: Get the number of RadionButtons in this group");
            builder.AppendLine("        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine("        Name - string: Get the real control name");
            builder.AppendLine("        SelectedIndex - integer: Gets or sets the index specifying the currently selected radio button");
            builder.AppendLine("        SelectedText - string: Gets or sets the currently selected radio button");
            builder.AppendLine("        Text - string: Get the text displayed in the button");
            builder.AppendLine("        Type - string: Get the control type");
            builder.AppendLine("    Methods\r\n");
            builder.AppendLine("        Click - void: Click the button");
        }
    }
}
