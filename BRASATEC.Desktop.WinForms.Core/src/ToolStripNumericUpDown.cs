/*
 * Hosts a standard NumericUpDown on a tool strip or status strip. Its value, bounds and step are
 * exposed as int properties that read and write straight through to the hosted control, so this
 * class keeps no state of its own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BRASATEC.Desktop.WinForms.Core
{
    /// <summary>
    /// A NumericUpDown hosted on a tool strip, holding whole numbers.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripNumericUpDown : ToolStripControlHost
    {
        public ToolStripNumericUpDown()
            : base(new NumericUpDown())
        {
        }

        public NumericUpDown NumericUpDown => (NumericUpDown)Control;

        public int Value
        {
            // The decimal is cast to int, which drops any fraction toward zero. On the setter
            // side, NumericUpDown rejects a value outside Minimum..Maximum with
            // ArgumentOutOfRangeException.
            get => (int)NumericUpDown.Value;
            set => NumericUpDown.Value = value;
        }

        public int Minimum
        {
            get => (int)NumericUpDown.Minimum;
            set => NumericUpDown.Minimum = value;
        }

        public int Maximum
        {
            get => (int)NumericUpDown.Maximum;
            set => NumericUpDown.Maximum = value;
        }

        public int Increment
        {
            get => (int)NumericUpDown.Increment;
            set => NumericUpDown.Increment = value;
        }
    }
}
