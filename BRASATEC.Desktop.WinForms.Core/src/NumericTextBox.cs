/*
 * A right-aligned text box that accepts only digits, plus backspace and, when allowed, the decimal
 * separator and the negative sign of CultureInfo (invariant by default). OnKeyPress rejects typed
 * characters with a beep through IsValidCharacter. OnTextChanged checks the whole text, restores
 * _previousValue when the check fails, and raises ValueChanged for text that parses. OnKeyDown
 * flags Ctrl+C/X/V/Y/Z so that the following key press skips the character check. Value reads the
 * text as an int or a double and writes numbers back as formatted text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.Core
{
    [ExcludeFromCodeCoverage]
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Set while OnTextChanged restores _previousValue, so the nested TextChanged caused by
        /// that assignment returns at once.
        /// </summary>
        private bool _suppressTextChangedEvent;
        /// <summary>
        /// Set by OnKeyDown for clipboard and undo shortcuts. The next OnKeyPress consumes it and
        /// clears it.
        /// </summary>
        private bool _suppressKeyPressEvent;
        /// <summary>
        /// The last text that passed validation. It is the fallback restored when new text fails.
        /// </summary>
        private string _previousValue = string.Empty;

        public event EventHandler ValueChanged;

        public NumericTextBox()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.TextAlign = HorizontalAlignment.Right;
            this.CultureInfo = CultureInfo.InvariantCulture;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo CultureInfo { get; set; }

        [Browsable(true)]
        [DefaultValue(false)]
        [Description("Allow a number with a decimal (.)")]
        public bool AllowDecimal { get; set; }

        [Browsable(true)]
        [DefaultValue(false)]
        [Description("Allow no number as valid input")]
        public bool AllowEmpty { get; set; }

        [Browsable(true)]
        [DefaultValue(false)]
        [Description("Allow a negative number (-)")]
        public bool AllowNegative { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get
            {
                if (string.IsNullOrEmpty(this.Text))
                    return 0;
                else if (this.Text.IsInteger())
                    return Convert.ToInt32(this.Text);
                // Empty text reads as the int 0. Text that takes this path is parsed with
                // NumberStyles.Number in CultureInfo, so "-12.5" gives the double -12.5.
                return double.Parse(this.Text, NumberStyles.Number, CultureInfo);
            }
            set
            {
                string strValue = value as string;
                // Only an empty string with AllowEmpty set clears the text. Every other value,
                // including an empty string when AllowEmpty is false, goes through the numeric
                // conversion below.
                if (strValue != null && string.IsNullOrEmpty(strValue) && this.AllowEmpty)
                {
                    this.Text = string.Empty;
                    return;
                }
                  
                try
                {
                    double dVal = Convert.ToDouble((dynamic)value);
                    this.Text = dVal.ToFriendlyString(15, CultureInfo);
                }
                catch
                {
                    throw new InvalidCastException(string.Format("The value '{0}' could not be converted to a number.", value));
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (_suppressTextChangedEvent) return;
            
            // This checks the whole text, so pasted input is validated here: at most one decimal
            // separator, a negative sign only in front, and every character allowed by
            // IsValidCharacter. ValueChanged is raised only for text that Value can read.
            if (this.Text.Count(c => c == CultureInfo.NumberFormat.NumberDecimalSeparator[0]) < 2  &&
                this.Text.LastIndexOf(CultureInfo.NumberFormat.NegativeSign[0]) <= 0 &&
                this.Text.All(IsValidCharacter))
            {
                // raise the event
                if (this.ValueChanged != null && (this.Text.Length == 0 || double.TryParse(this.Text, NumberStyles.Number, CultureInfo, out _))) this.ValueChanged(this, null);
            }
            else if (!this.DesignMode)
            {
                // text value not valid; set suppress flag, reset to previous value, and beep 
                try
                {
                    // The flag must be raised before Text is assigned, or the assignment would run
                    // this validation again on the restored text.
                    _suppressTextChangedEvent = true;
                    this.Text = _previousValue;
                    this.SelectionStart = 0;
                    this.SelectionLength = this.Text.Length;
                    System.Media.SystemSounds.Beep.Play();
                } 
                finally
                {
                    _suppressTextChangedEvent = false;
                }
            }
            
            // Runs after both branches, so the accepted text or the restored text becomes the next
            // fallback.
            _previousValue = this.Text;
            this.Invalidate(true);
            base.OnTextChanged(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Control)
                switch (e.KeyCode)
                {
                    case Keys.C:
                    case Keys.X:
                    case Keys.V:
                    case Keys.Y:
                    case Keys.Z:
                        // These shortcuts send control characters to KeyPress, and
                        // IsValidCharacter would reject them. The flag lets that one press
                        // through, and OnTextChanged still checks the text that results, such as
                        // pasted text.
                        _suppressKeyPressEvent = true;
                        break;
                }
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (_suppressKeyPressEvent)
            {
                _suppressKeyPressEvent = false;
                return;
            }
            
            if (!IsValidCharacter(e.KeyChar))
            {
                // character wasn't valid number, beep and handle the keypress
                System.Media.SystemSounds.Beep.Play();
                e.Handled = true;
            }

            base.OnKeyPress(e);
        }

        /// <summary>
        /// check to see if character is a valid key for a number
        /// </summary>
        private bool IsValidCharacter(char key)
        {
            // A character passes if it is a digit, backspace, the decimal separator with
            // AllowDecimal set, or the negative sign with AllowNegative set. Only the first
            // character of each culture string is compared.
            if (!char.IsDigit(key) &&
                 (key != CultureInfo.NumberFormat.NumberDecimalSeparator[0] ||
                  key == CultureInfo.NumberFormat.NumberDecimalSeparator[0] && !AllowDecimal) &&
                 (key != CultureInfo.NumberFormat.NegativeSign[0] ||
                  key == CultureInfo.NumberFormat.NegativeSign[0] && !AllowNegative) &&
                 (key != (char)Keys.Back))
            {
                return false;
            }

            return true;
        }
    }
}
