/*
 * A right-aligned text cell that is edited through DataGridViewNumericTextBoxEditingControl and
 * stores its value as a double. Each value is checked against the owning column's AllowNegative
 * and AllowDecimal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    public class DataGridViewNumericTextBoxCell : DataGridViewTextBoxCell
    {
        public override Type EditType => typeof(DataGridViewNumericTextBoxEditingControl);

        public override Type ValueType => typeof(double);

        public override object DefaultNewRowValue => null;

        public DataGridViewNumericTextBoxCell() => Style.Alignment = DataGridViewContentAlignment.MiddleRight;

        protected override bool SetValue(int row, object value)
        {
            try
            {
                if ((value is DBNull) || !(OwningColumn is DataGridViewNumericTextBoxColumn column))
                    return base.SetValue(row, value);

                double v = Convert.ToDouble(value);
                if (!column.AllowNegative && v < 0)
                    throw new Exception();

                if (!column.AllowDecimal && (v % 1 != 0))
                    throw new Exception();

                return base.SetValue(row, v);
            }
            catch
            {
                return false;
            }
        }
    }
}
