/*
 * Wraps a WinForms ToolStripMenuItem so scripts can read its name, text and enabled state, set its
 * check mark and click it. Every access runs through InvokeIfRequired on the menu item. Both write
 * paths act only while the item is enabled, selecting it and processing messages with
 * Application.DoEvents before the change.
 */
using AldeTix.Wcf.Interfaces;
using System.Text;
using System.Windows.Forms;
using BRASATEC.Application.WinForms;

namespace AldeTix.Wcf.Classes
{
    public class JintToolStripMenuItem : IJintControl
    {
        protected ToolStripMenuItem Control;
        public JintToolStripMenuItem(ToolStripMenuItem menuitem, string key = null)
        {
            Control = menuitem;
            // Name reads Control, so Control must be assigned before this fallback. Without a key,
            // the menu item's Name becomes the key.
            Key = key ?? Name;
        }
        public bool Checked
        {
            get
            {
                return Control.InvokeIfRequired(() => Control.Checked);
            }
            set
            {
                Control.InvokeIfRequired(() =>
                {
                    // When the item is disabled, the check state stays unchanged and no error is
                    // raised.
                    if (Control.Enabled)
                    {
                        Control.Select();
                        Application.DoEvents();
                        // Sets the state directly, so the item's Click handlers do not run on this
                        // path; Click is the path for that.
                        Control.Checked = value;
                    }
                });
            }
        }
        public string Key { get; protected set; }
        public string Name
        {
            get
            {
                return Control.InvokeIfRequired(() => Control.Name);
            }
        }
        public bool Enabled
        {
            get
            {
                return Control.InvokeIfRequired(() => Control.Enabled);
            }
        }
        public string Text
        {
            get
            {
                return Control.InvokeIfRequired(() => Control.Text);
            }

        }

        public EJintControlType Type { get { return EJintControlType.MENU; } }

        public void Click()
        {
            Control.InvokeIfRequired(() =>
            {
                if (Control.Enabled)
                {
                    Control.Select();
                    Application.DoEvents();
                    // Runs the item's click handling as a user click would, after the item has
                    // been selected and pending messages processed.
                    Control.PerformClick();
                }
            });
        }
        public void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine("Menu(\"" + Key + "\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine("        Checked - boolean: Get whether the control is checked or not");
            builder.AppendLine("        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine("        Name - string: Get the real control name");
            builder.AppendLine("        Type - string: Get the control type");
            builder.AppendLine("        Text - string: Get the text displayed in the button\r\n");
            builder.AppendLine("    Methods\r\n");
            builder.AppendLine("        Click(void) - void: Click the button");
        }
    }
}
