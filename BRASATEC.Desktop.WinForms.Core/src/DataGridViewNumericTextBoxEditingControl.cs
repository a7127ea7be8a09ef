/*
 * A cell text box that filters typed characters by the current column's numeric rules and refuses
 * pastes that do not parse as a number.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    public class DataGridViewNumericTextBoxEditingControl : DataGridViewTextBoxEditingControl
    {
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            var column = EditingControlDataGridView.CurrentCell.OwningColumn as DataGridViewNumericTextBoxColumn;

            // Digits and control characters such as Backspace always pass. A decimal separator is
            // accepted once per text when decimals are allowed. With "," as the separator, "12"
            // accepts a ',' but "12,5" rejects another. A negative sign is accepted only with the
            // caret at position 0 and no sign already present.
            if (char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar))
            {
                e.Handled = false;
                base.OnKeyPress(e);
                return;
            }

            if (column.AllowDecimal && column.Locale.NumberFormat.NumberDecimalSeparator.IndexOf(e.KeyChar) >= 0 &&
                Text.IndexOf(column.Locale.NumberFormat.NumberDecimalSeparator) == -1)
            {
                e.Handled = false;
                base.OnKeyPress(e);
                return;
            }

            if (column.AllowNegative && column.Locale.NumberFormat.NegativeSign.IndexOf(e.KeyChar) >= 0 &&
                SelectionStart == 0 && Text.IndexOf(column.Locale.NumberFormat.NegativeSign) == -1)
            {
                e.Handled = false;
                base.OnKeyPress(e);
                return;
            }

            // Any other character is discarded by marking the key as handled.
            e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Shift && e.KeyCode == Keys.Insert || e.Control && e.KeyCode == Keys.V)
            {
                // Parsing uses the current culture, not the column's Locale. A paste that parses
                // goes through without the per-key checks.
                if (!double.TryParse(Clipboard.GetDataObject().GetData(DataFormats.Text) as string, out _))
                {
                    e.SuppressKeyPress = true;
                    System.Media.SystemSounds.Beep.Play();
                }
            }
            base.OnKeyDown(e);
        }
    }
}
