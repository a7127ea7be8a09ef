/*
 * Wraps a WinForms ToolStripItem so scripts can read its name, text and enabled state and click
 * it. Every access goes through InvokeIfRequired on the item. It reports its type as a button.
 */
using AldeTix.Wcf.Interfaces;

using System;
using System.Text;
using System.Windows.Forms;

namespace AldeTix.Wcf.Classes
{
    public class JintToolStripItem : IJintControl
    {
        public ToolStripItem Control { get; protected set; }

        public JintToolStripItem(ToolStripItem item, string key = null)
        {
            Control = item;
            // Control is assigned first because the Name fallback reads it. With no key given, the
            // item's Name is used.
            Key = key ?? Name;
        }

        public string Key { get; }
        public string Name
        {
            get
            {
                return Control.InvokeIfRequired(() => Control.Name);
            }
        }
        public string Text
        {
            get
            {
                return Control.InvokeIfRequired(() => Control.Text);
            }

        }
        public bool Enabled
        {
            get
            {
                return Control.InvokeIfRequired(() => Control.Enabled);
            }
        }

        public void Click()
        {
            Control.InvokeIfRequired(() =>
            {
                // A disabled item is not clicked and no error is raised. Otherwise the item is
                // selected and pending messages are processed, then PerformClick runs the item's
                // click handling.
                if (Control.Enabled)
                {
                    Control.Select();
                    Application.DoEvents();
                    Control.PerformClick();
                }
            });
        }

        public EJintControlType Type { get { return EJintControlType.BUTTON; } }

        public void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine("Button(\"" + Key + "\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine("        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine("        Name - string: Get the real control name");
            builder.AppendLine("        Text - string: Get the text displayed in the button");
            builder.AppendLine("        Type - string: Get the control type\r\n");
            builder.AppendLine("    Methods\r\n");
            builder.AppendLine("        Click(void) - void: Click the button");
        }
    }
}
