/*
 * Wraps one WinForms ListViewItem for scripting. Every read and write goes through the owning list
 * view's control with InvokeIfRequired, since ListViewItem is not itself a Control. Setters and
 * actions act only while the list view is enabled: they focus the list view, process pending
 * messages with Application.DoEvents, then change the item. When the list view is disabled they
 * return without doing anything and without reporting it.
 */
using AldeTix.Wcf.Interfaces;
using System;
using System.Text;
using System.Windows.Forms;

using BRASATEC.Application.WinForms;
 
using AldeTix.Wcf.Interfaces;

namespace AldeTix.Wcf.Classes
{
    public class JintListViewItem : IJintControl
    {
        public JintListViewItem(ListViewItem item, JintWinFormsListView listview, string key = null)
        {
            // Control and WinFormsListView must be set before Key, because the Name fallback is
            // read through WinFormsListView.Control. With no key given, the item's Name becomes
            // its key.
            Control = item;
            WinFormsListView = listview;
            Key = key ?? Name;
        }

        public ListViewItem Control { get; }
        public bool Checked
        {
            get
            {
                return WinFormsListView.Control.InvokeIfRequired(() => Control.Checked);
            }
            set
            {
                WinFormsListView.Control.InvokeIfRequired(() =>
                {
                    // If the list view is disabled, the assignment is skipped with no error.
                    if (WinFormsListView.Control.Enabled)
                    {
                        WinFormsListView.Control.Focus();
                        // Lets the focus change be processed before the item is changed.
                        Application.DoEvents();
                        Control.Checked = value;
                    }
                });
            }
        }
        public bool Enabled
        {
            get
            {
                // The enabled state comes from the owning list view rather than from the item.
                return WinFormsListView.Enabled;
            }
        }
        public bool Focused
        {
            get
            {
                return WinFormsListView.Control.InvokeIfRequired(() => Control.Focused);
            }
            set
            {
                WinFormsListView.Control.InvokeIfRequired(() =>
                {
                    if (WinFormsListView.Control.Enabled)
                    {
                        // Focus goes to the whole list view first. The item's own Focused flag is
                        // set afterwards, inside the same invoke.
                        WinFormsListView.Control.Focus();
                        Application.DoEvents();
                        Control.Focused = value;
                    }
                });
            }
        }
        public int Index
        {
            get
            {
                // The item's position in the list view's Items collection, read inside the invoke.
                return WinFormsListView.Control.InvokeIfRequired(() => Control.Index);
            }
        }
        public string Key { get; }
        public JintWinFormsListView WinFormsListView { get; }
        public string Name
        {
            get
            {
                return WinFormsListView.Control.InvokeIfRequired(() => Control.Name);
            }
        }
        public bool Selected
        {
            get
            {
                return WinFormsListView.Control.InvokeIfRequired(() => Control.Selected);
            }
            set
            {
                WinFormsListView.Control.InvokeIfRequired(() =>
                {
                    if (WinFormsListView.Control.Enabled)
                    {
                        WinFormsListView.Control.Focus();
                        Application.DoEvents();
                        Control.Selected = value;
                    }
                });
            }
        }
        public EJintControlType Type { get { return EJintControlType.LISTVIEWITEM; } }
        public string Text
        {
            get
            {
                return WinFormsListView.Control.InvokeIfRequired(() => Control.Text);
            }
        }

        public void Click()
        {
            // Makes the item selected and focused and scrolls it into view, all inside one invoke
            // after focus and message processing. A disabled list view leaves the item untouched.
            WinFormsListView.Control.InvokeIfRequired(() =>
            {
                if (WinFormsListView.Control.Enabled)
                {
                    WinFormsListView.Control.Focus();
                    Application.DoEvents();
                    Control.Selected = true;
                    Control.Focused = true;
                    Control.EnsureVisible();
                }
            });
        }

        public void EnsureVisible()
        {
            // Uses the same enabled check as the setters, so scrolling is skipped when the list
            // view is disabled.
            WinFormsListView.Control.InvokeIfRequired(() =>
            {
                if (WinFormsListView.Control.Enabled)
                {
                    WinFormsListView.Control.Focus();
                    Application.DoEvents();
                    Control.EnsureVisible();
                }
            });
        }

        public void PrintInspectReport(StringBuilder builder)
        {
            // Writes a fixed help text for scripts, with Key put into the heading.
            builder.AppendLine("ListViewItem(\"" + Key + "\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine("        Checked - boolean: Get or set whether the item is checked");
            builder.AppendLine("        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine("        Focused - boolean: Gets or sets whether this item has focus within the list view");
            builder.AppendLine("        Index - integer: Get the position of this item in the list view");
            builder.AppendLine("        Name - string: Get the real control name");
            builder.AppendLine("        ListView - ListView: Get the list view where this item belongs");
            builder.AppendLine("        Selected - boolean: Gets or sets whether this item is selected in the list view");
            builder.AppendLine("        Text - string: Get the control text");
            builder.AppendLine("        Type - string: Get the control type\r\n");
            builder.AppendLine("    Methods\r\n");
            builder.AppendLine("        Click(void) - void: Click this item in the list view");
            builder.AppendLine("        EnsureVisible(void) - void: Ensure this item is visible scrolling the list view as necessary");
        }
    }
}
