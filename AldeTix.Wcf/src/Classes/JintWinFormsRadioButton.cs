/*
 * Exposes a WinForms RadioButton to scripts. Selected maps to Checked, Click focuses the button
 * and clicks it, and PrintInspectReport writes help text. Every UI access runs inside
 * Control.InvokeIfRequired, and writes and clicks are skipped while the button is disabled.
 */
using System.Text;
using System.Windows.Forms;
using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;

#pragma warning disable CA1822

namespace AldeTix.Wcf.Classes
{
    public class JintWinFormsRadioButton : BaseJintWinFormsControl<RadioButton>
    {
        public JintWinFormsRadioButton(RadioButton button, string? key = null)
        {
            this.Initialize(button, key);
        }

        public bool Selected
        {
            get => Control.InvokeIfRequired(() => Control.Checked);
            set =>
                Control.InvokeIfRequired(() =>
                {
                    // A disabled button ignores the write silently instead of throwing.
                    if (Control.Enabled)
                        Control.Checked = value;
                });
        }

        /// <summary>
        /// Only code in this assembly can set the group; nothing in this class assigns it.
        /// </summary>
        public JintRadioGroup? Group { get; internal set; }

        public string Text => Control.InvokeIfRequired(() => Control.Text);

        public override EJintControlType Type => EJintControlType.RADIO;

        // These methods aren't exposed via TestStack, so we need to call the WinForms methods.
        public void Click() =>
            Control.InvokeIfRequired(() =>
            {
                if (Control.Enabled)
                {
                    Control.Focus();
                    // DoEvents handles pending window messages so the focus change is processed
                    // before PerformClick raises the click.
                    System.Windows.Forms.Application.DoEvents();
                    Control.PerformClick();
                }
            });

        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine($"RadioButton(\"{Key}\")\r\n");
            builder.AppendLine("    Properties\r\n");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        Selected - boolean: Gets or sets whether the control is selected or not");
            builder.AppendLine($"        Text - string: Get the text displayed in the button");
            builder.AppendLine($"        Type - string: Get the control type\r\n");
            builder.AppendLine("    Methods\r\n");
            builder.AppendLine($"        Click(void) - void: Click the button");
        }
    }
}
