using BRASATEC.Application.WinForms;
using AldeTix.Wcf.Interfaces;
using System.Text;
using System.Windows.Forms;

namespace AldeTix.Wcf.Classes
{
    /// <summary>
    /// Jint control for controlling a NumericUpDown control.
    /// </summary>
    public class JintWinFormsNumericUpDown : BaseJintWinFormsControl<NumericUpDown>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="numericUpDown">NumericUpDown to be controlled</param>
        /// <param name="key">Unique key</param>
        public JintWinFormsNumericUpDown(NumericUpDown numericUpDown, string key = null)
        {
            // Stores the wrapped control and key in the base class; the members below need it.
            this.Initialize(numericUpDown, key);
        }

        /// <summary>
        /// Get the maximum number the Value can be.
        /// </summary>
        public decimal Maximum => this.Control.InvokeIfRequired(() => this.Control.Maximum);

        /// <summary>
        /// Get the minimum number the Value can be.
        /// </summary>
        public decimal Minimum => this.Control.InvokeIfRequired(() => this.Control.Minimum);

        /// <summary>
        /// Get or set the value of the control.
        /// </summary>
        public decimal Value
        {
            get => this.Control.InvokeIfRequired(() => this.Control.Value);
            set => this.Control.InvokeIfRequired(() =>
            {
                // A disabled control ignores the new value, as a user could not enter it.
                if (!this.Control.Enabled)
                {
                    return;
                }

                this.Control.Focus();
                // DoEvents lets the focus change be processed before the value changes, so
                // handlers run in user order.
                Application.DoEvents();
                // NumericUpDown throws ArgumentOutOfRangeException for a value below Minimum or
                // above Maximum.
                this.Control.Value = value;
            });
        }

        /// <summary>
        /// Gets the JintControlType for this control.
        /// </summary>
        public override EJintControlType Type => EJintControlType.NUMERICUPDOWN;

        /// <summary>
        /// The string builder to append the inspect report to.
        /// </summary>
        /// <param name="builder">Builder for report</param>
        public override void PrintInspectReport(StringBuilder builder)
        {
            builder.AppendLine($"NumericUpDown(\"{this.Key}\")\r\n");
            builder.AppendLine($"    Properties\r\n");
            builder.AppendLine($"        Enabled - boolean: Get whether the control is enabled or not");
            builder.AppendLine($"        Name - string: Get the real control name");
            builder.AppendLine($"        Maximum - decimal: Get the maximum value for the control");
            builder.AppendLine($"        Minimum - decimal: Get the minimum value for the control");
            builder.AppendLine($"        Text - string: Get or set the text in the control");
            builder.AppendLine($"        Type - string: Get the control type");
            builder.AppendLine($"        Value - decimal: Get or set the value assigned to the control");
        }
    }
}
