/*
 * Pairs a caption label with a NumericTextBox and keeps the field's colour and tool tip in step
 * with whether its value lies in Min..Max. Each change of the box's value runs that range check
 * and then raises this control's ValueChanged. Leaving an emptied box writes Default back through
 * Value. LayoutFields places both parts on every resize and whenever the field width or alignment
 * is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Forms.Controls
{
    /// <summary>
    /// A caption and a number field. A value outside Min..Max turns the field ErrorColor and its
    /// tool tip tells the range through OutOfRangeText ({0} is Min, {1} is Max); leaving the field
    /// empty puts Default back.
    /// </summary>
    [DefaultEvent("ValueChanged")]
    public class NumberSetting : UserControl
    {
        /// <summary>
        /// Which side of the control the number field sits on; the caption takes the rest of the
        /// width.
        /// </summary>
        public enum NumberFieldAlignment
        {
            Left,
            Right,
        }

        private readonly Label _lblCaption;
        private readonly NumericTextBox _txtNumber;
        /// <summary>
        /// Shows the out-of-range text on the number field, and is cleared with an empty string
        /// once the value is back in range.
        /// </summary>
        private readonly ToolTip _tip = new ToolTip();
        private NumberFieldAlignment _numberFieldAlign = NumberFieldAlignment.Right;
        private int _numberFieldWidth = 75;
        private Color _textColor = SystemColors.ControlText;

        public NumberSetting()
        {
            _lblCaption = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
            _txtNumber = new NumericTextBox { TextAlign = HorizontalAlignment.Right, CultureInfo = CultureInfo.CurrentCulture };
            // The colours and tool tip are updated before ValueChanged is raised, so handlers
            // already see the new state.
            _txtNumber.ValueChanged += (s, e) =>
            {
                ShowRangeState();
                ValueChanged?.Invoke(this, EventArgs.Empty);
            };
            _txtNumber.Leave += (s, e) =>
            {
                if (string.IsNullOrEmpty(_txtNumber.Text))
                    Value = Default;
            };
            Controls.Add(_lblCaption);
            Controls.Add(_txtNumber);
            // Setting Size raises a resize, which lays out the two controls at their starting
            // widths.
            Size = new Size(200, 20);
        }

        public event EventHandler ValueChanged;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get => _lblCaption.Text;
            set => _lblCaption.Text = value;
        }

        public ContentAlignment TextAlign
        {
            get => _lblCaption.TextAlign;
            set => _lblCaption.TextAlign = value;
        }

        public Color TextColor
        {
            get => _textColor;
            set
            {
                _textColor = value;
                ShowRangeState();
            }
        }

        public Color ErrorColor { get; set; } = Color.Red;

        /// <summary>
        /// Formatted with Min as {0} and Max as {1}: with Min 0 and Max 10 the tip reads "This
        /// value must be between 0 and 10."
        /// </summary>
        public string OutOfRangeText { get; set; } = "This value must be between {0} and {1}.";

        public NumberFieldAlignment NumberFieldAlign
        {
            get => _numberFieldAlign;
            set
            {
                _numberFieldAlign = value;
                LayoutFields();
            }
        }

        public int NumberFieldWidth
        {
            get => _numberFieldWidth;
            set
            {
                _numberFieldWidth = value;
                LayoutFields();
            }
        }

        public bool AllowDecimal
        {
            get => _txtNumber.AllowDecimal;
            set => _txtNumber.AllowDecimal = value;
        }

        public bool AllowNegative
        {
            get => _txtNumber.AllowNegative;
            set => _txtNumber.AllowNegative = value;
        }

        /// <summary>
        /// Setting Min or Max does not rerun the range check; the colours follow at the next value
        /// change or TextColor set.
        /// </summary>
        public double Min { get; set; }

        public double Max { get; set; }

        public double Default { get; set; }

        public double Value
        {
            get => Convert.ToDouble(_txtNumber.Value, CultureInfo.InvariantCulture);
            set => _txtNumber.Value = value;
        }

        /// <summary>
        /// Whether Value lies within Min..Max.
        /// </summary>
        public bool IsValid() => Value >= Min && Value <= Max;

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutFields();
        }

        private void LayoutFields()
        {
            // Guards calls that come before the constructor has created the two controls.
            if (_txtNumber == null)
                return;
            int fieldWidth = Math.Min(_numberFieldWidth, Width);
            _txtNumber.Width = fieldWidth;
            _txtNumber.Top = 0;
            _lblCaption.Height = Height;
            // The label takes what is left after the field and a 3-pixel gap: at Width 200 and
            // field width 75 it is 122 wide, with the field at Left 125 when aligned right, or the
            // label at Left 78 when aligned left. A Width under the field width shrinks the field
            // to Width and the label to 0.
            _lblCaption.Width = Math.Max(0, Width - fieldWidth - 3);
            if (_numberFieldAlign == NumberFieldAlignment.Left)
            {
                _txtNumber.Left = 0;
                _lblCaption.Left = fieldWidth + 3;
            }
            else
            {
                _lblCaption.Left = 0;
                _txtNumber.Left = Width - fieldWidth;
            }
        }

        private void ShowRangeState()
        {
            bool inRange;
            try
            {
                // Reading Value can throw FormatException in its conversion, and such a value is
                // shown as out of range.
                inRange = IsValid();
            }
            catch (FormatException)
            {
                inRange = false;
            }
            _txtNumber.ForeColor = inRange ? _textColor : ErrorColor;
            _lblCaption.ForeColor = _textColor;
            _tip.SetToolTip(_txtNumber, inRange ? string.Empty : string.Format(OutOfRangeText ?? string.Empty, Min, Max));
        }
    }
}
