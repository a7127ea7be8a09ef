/*
 * Exposes a WinForms TabControl to scripts for selecting and reading tabs by index or by page
 * text. Every access runs inside Control.InvokeIfRequired. Each setter checks that the control is
 * enabled, focuses it and calls DoEvents before changing the selection. The two SelectTab
 * overloads just forward to the property setters. The inspect report text is the same as the WPF
 * tab control's.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;
using TestStack.White.UIItems.WindowItems;

#pragma warning disable CA1724
#pragma warning disable CA1822

namespace AldeTix.Wcf.Classes
{
    public class JintWinFormsTabControl : BaseJintWinFormsControl<System.Windows.Forms.TabControl>
    {
        public JintWinFormsTabControl(System.Windows.Forms.TabControl tabcontrol, string? key = null)
        {
            this.Initialize(tabcontrol, key);
        }

        public int SelectedIndex
        {
            get => Control.InvokeIfRequired(() => Control.SelectedIndex);
            set =>
                Control.InvokeIfRequired(() =>
                {
                    // Writes to a disabled control are dropped without an error.
                    if (Control.Enabled)
                    {
                        Control.Focus();
                        // Pending messages are processed so the focus change takes effect before
                        // the selection changes.
                        System.Windows.Forms.Application.DoEvents();
                        Control.SelectedIndex = value;
                    }
                });
        }

        public string? SelectedTab
        {
            // Gives the Text of the selected TabPage, the page caption rather than its Name.
            get => Control.InvokeIfRequired(() => Control.SelectedTab.Text);
            set =>
                Control.InvokeIfRequired(() =>
                {
                    if (Control.Enabled)
                    {
                        Control.Focus();
                        System.Windows.Forms.Application.DoEvents();
                        // Matches the page text exactly and falls back to the first page when
                        // nothing matches, e.g. "Setup" with pages "General" and "Advanced"
                        // selects "General".
                        Control.SelectedTab = Control.TabPages.Cast<TabPage>().FirstOrDefault(t => t.Text == value) ?? Control.TabPages[0];
                    }
                });
        }

        public int TabCount => Control.InvokeIfRequired(() => Control.TabCount);

        /// <summary>
        /// Both overloads go through the property setters and share their enabled check and
        /// fallback.
        /// </summary>
        public void SelectTab(string tabText) => SelectedTab = tabText;

        public void SelectTab(int index) => SelectedIndex = index;

        // Properties
        public override EJintControlType Type => EJintControlType.TABCONTROL;

        // Report
        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine($"TabControl(\"{Key}\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        SelectedIndex - integer: Gets or sets the index of the currently selected tab");
            builder.AppendLine($"        SelectedTab - string: Gets or sets the selected tab with the given text");
            builder.AppendLine($"        Text - string: Get the text displayed in the button");
            builder.AppendLine($"        Type - string: Get the control type\r\n");
            builder.AppendLine("    Methods\r\n");
            builder.AppendLine($"        SelectTab(tabtext: string) - void: Select the tab with the given text");
            builder.AppendLine($"        SelectTab(index: integer) - void: Select the tab with the given index");
        }
    }
}
