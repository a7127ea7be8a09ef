/*
 * Exposes a WinForms TextBox to scripts through three read/write properties: SelectionStart,
 * SelectionLength and Text. Every access runs inside Control.InvokeIfRequired. Each setter does
 * nothing while the box is disabled; otherwise it focuses the box and calls DoEvents before
 * writing, so the focus change is handled first. PrintInspectReport lists only properties, since
 * this wrapper has no script methods.
 */
using System.Text;
using System.Windows.Forms;
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;

#pragma warning disable CA1822

namespace AldeTix.Wcf.Classes
{
    public class JintWinFormsTextBox : BaseJintWinFormsControl<System.Windows.Forms.TextBox>
    {
        public JintWinFormsTextBox(System.Windows.Forms.TextBox textbox, string? key = null)
        {
            this.Initialize(textbox, key);
        }

        /// <summary>
        /// The value is passed to TextBox.SelectionStart unchanged, so range handling is left to
        /// WinForms.
        /// </summary>
        public int SelectionStart
        {
            get => Control.InvokeIfRequired(() => Control.SelectionStart);
            set =>
                Control.InvokeIfRequired(() =>
                {
                    if (Control.Enabled)
                    {
                        Control.Focus();
                        System.Windows.Forms.Application.DoEvents();
                        Control.SelectionStart = value;
                    }
                });
        }

        /// <summary>
        /// Setting this on its own keeps the current SelectionStart, so to select text a script
        /// sets the start first, e.g. start 2 and length 3 on "abcdef" selects "cde".
        /// </summary>
        public int SelectionLength
        {
            get => Control.InvokeIfRequired(() => Control.SelectionLength);
            set =>
                Control.InvokeIfRequired(() =>
                {
                    if (Control.Enabled)
                    {
                        Control.Focus();
                        System.Windows.Forms.Application.DoEvents();
                        Control.SelectionLength = value;
                    }
                });
        }

        public string? Text
        {
            get => Control.InvokeIfRequired(() => Control.Text);
            // Writes to a disabled box are dropped silently and Text keeps its old value.
            set =>
                Control.InvokeIfRequired(() =>
                {
                    if (Control.Enabled)
                    {
                        Control.Focus();
                        System.Windows.Forms.Application.DoEvents();
                        Control.Text = value;
                    }
                });
        }

        // Properties
        public override EJintControlType Type => EJintControlType.TEXTBOX;

        // Report
        public override void PrintInspectReport(StringBuilder builder)
        {
            // The report has no Methods section because the wrapper exposes none.
            builder.AppendLine($"TextBox(\"{Key}\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        SelectionStart - int: Get or set the starting point of text selected in the control");
            builder.AppendLine($"        SelectionLength - int: Get or set the number of characters selected in the control");
            builder.AppendLine($"        Text - string: Get or set the text in the control");
            builder.AppendLine($"        Type - string: Get the control type\r\n");
        }
    }
}
