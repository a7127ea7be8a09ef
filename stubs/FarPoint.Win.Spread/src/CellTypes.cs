// Stand-in for FarPoint Spread: the cell types, which hold the display format of a cell.
using System.Globalization;

namespace FarPoint.Win.Spread
{
    /// <summary>
    /// How a cell is drawn.
    /// </summary>
    public class Appearance
    {
        public System.Drawing.Color BackColor { get; set; }

        public System.Drawing.Color ForeColor { get; set; } = System.Drawing.SystemColors.WindowText;

        public System.Drawing.Font Font { get; set; }

        public CellHorizontalAlignment HorizontalAlignment { get; set; }

        public CellVerticalAlignment VerticalAlignment { get; set; }
    }

    /// <summary>
    /// A cell type that says how its cells are written to Excel.
    /// </summary>
    public interface IOOXmlSupport
    {
        /// <summary>
        /// The value written instead of the cell's, or null to write the cell's value.
        /// </summary>
        object ExcelGetValue { get; }

        string ExcelNumberFormat { get; }

        FarPoint.Win.TextOrientation ExcelTextOrientation { get; }

        double ExcelTextRotationAngle { get; }

        bool IsEquals(object cellType);
    }
}

namespace FarPoint.Win.Spread.CellType
{
    /// <summary>
    /// How a cell shows its value; Format turns a value into the shown text.
    /// </summary>
    public abstract class BaseCellType
    {
        public virtual string Format(object value) => System.Convert.ToString(value, CultureInfo.CurrentCulture);

        /// <summary>
        /// Turns edited text back into a cell value (the reverse of Format); the text itself here.
        /// </summary>
        public virtual object Parse(string text) => text;

        /// <summary>
        /// The control that edits a cell of this type; the grid's own text box when null.
        /// </summary>
        public virtual System.Windows.Forms.Control GetEditorControl(FarPoint.Win.Spread.Appearance appearance, float zoomFactor) => null;

        public virtual object GetEditorValue() => null;

        public virtual void SetEditorValue(object value)
        {
        }

        public virtual void ShowSubEditor()
        {
        }

        public virtual System.Drawing.Size GetPreferredSize(System.Drawing.Graphics g, System.Drawing.Size size, FarPoint.Win.Spread.Appearance appearance, object value, float zoomFactor) =>
            System.Windows.Forms.TextRenderer.MeasureText(Format(value), appearance?.Font ?? System.Drawing.SystemFonts.DefaultFont);

        public virtual void PaintCell(System.Drawing.Graphics g, System.Drawing.Rectangle r, FarPoint.Win.Spread.Appearance appearance, object value, bool isSelected, bool isLocked, float zoomFactor)
        {
            System.Windows.Forms.TextRenderer.DrawText(g, Format(value), appearance?.Font ?? System.Drawing.SystemFonts.DefaultFont, r, appearance?.ForeColor ?? System.Drawing.SystemColors.WindowText);
        }

        public virtual bool CanOverflow() => true;

        public virtual bool CanBeOverflown() => true;

        /// <summary>
        /// The Excel number format that matches this cell type, or null for General.
        /// </summary>
        public virtual string ExcelFormat => null;

        /// <summary>
        /// The picture drawn behind the cell; kept.
        /// </summary>
        public FarPoint.Win.Picture BackgroundImage { get; set; }
    }

    public class GeneralCellType : BaseCellType
    {
    }

    public class TextCellType : BaseCellType
    {
        public bool Multiline { get; set; }

        public bool WordWrap { get; set; }

        public int MaxLength { get; set; } = 255;

        public bool ReadOnly { get; set; }

        public bool Static { get; set; }

        public bool EnableSubEditor { get; set; }

        public System.Windows.Forms.ScrollBars ScrollBars { get; set; }

        public System.Drawing.StringTrimming StringTrim { get; set; }
    }

    public enum LeadingZero
    {
        UseRegional,
        No,
        Yes,
        UseCellLocale,
    }

    /// <summary>
    /// Where the minus sign of a negative amount goes; the parenthesis forms write the amount in
    /// parentheses instead.
    /// </summary>
    public enum CurrencyNegativeFormat
    {
        UseRegional,
        LeftParenMinus,
        LeadingMinusSign,
        SignSymbolBefore,
        NegativeSignPrefix,
        BeforeCurrencySymbol,
        ParenthesisSymbolNumberParenthesis,
    }

    public enum PercentPositiveFormat
    {
        UseRegional,
        PercentAfterWithSpace,
        PercentAfter,
        PercentBefore,
    }

    /// <summary>
    /// A number with a fixed count of decimal places in a chosen culture.
    /// </summary>
    public class NumberCellType : BaseCellType
    {
        protected CultureInfo Culture { get; private set; } = CultureInfo.CurrentCulture;

        public int DecimalPlaces { get; set; } = 2;

        public string DecimalSeparator { get; set; }

        public string Separator { get; set; }

        public bool ShowSeparator { get; set; }

        public LeadingZero LeadingZero { get; set; }

        public double MinimumValue { get; set; } = -99999999999999;

        public double MaximumValue { get; set; } = 99999999999999;

        public bool ReadOnly { get; set; }

        public bool Static { get; set; }

        public bool EnableSubEditor { get; set; }

        public bool SpinButton { get; set; }

        public bool WordWrap { get; set; }

        public bool AutoFillAutoCompleteCustomSource { get; set; }

        /// <summary>
        /// Whether all decimal places show; when false, trailing zeros are dropped.
        /// </summary>
        public bool FixedPoint { get; set; } = true;

        public void SetCurrentCulture(CultureInfo culture) => Culture = culture;

        protected string Number(double value, string format)
        {
            var numberFormat = (NumberFormatInfo)Culture.NumberFormat.Clone();
            if (!string.IsNullOrEmpty(DecimalSeparator))
                numberFormat.NumberDecimalSeparator = DecimalSeparator;
            var text = value.ToString(format + DecimalPlaces, numberFormat);
            if (!FixedPoint && DecimalPlaces > 0 && text.Contains(numberFormat.NumberDecimalSeparator))
            {
                text = text.TrimEnd('0');
                if (text.EndsWith(numberFormat.NumberDecimalSeparator))
                    text = text.Substring(0, text.Length - numberFormat.NumberDecimalSeparator.Length);
            }
            return text;
        }

        public override string Format(object value) => IsNumber(value, out var d) ? Number(d, ShowSeparator ? "N" : "F") : base.Format(value);

        public override string ExcelFormat => DecimalPlaces > 0 ? "0." + new string('0', DecimalPlaces) : "0";

        protected static bool IsNumber(object value, out double d)
        {
            d = 0;
            if (value == null || value is string)
                return false;
            try
            {
                d = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// A fraction shown as a percentage: 0.25 shows as 25 %.
    /// </summary>
    public class PercentCellType : NumberCellType
    {
        public string PercentSign { get; set; } = "%";

        public PercentPositiveFormat PositiveFormat { get; set; }

        public override string Format(object value)
        {
            if (!IsNumber(value, out var d))
                return base.Format(value);
            var number = Number(d * 100, "F");
            return PositiveFormat == PercentPositiveFormat.PercentAfter ? number + PercentSign
                : PositiveFormat == PercentPositiveFormat.PercentBefore ? PercentSign + number
                : number + " " + PercentSign;
        }

        public override string ExcelFormat => base.ExcelFormat + "%";
    }

    /// <summary>
    /// An amount of money with a currency symbol.
    /// </summary>
    public class CurrencyCellType : NumberCellType
    {
        public string CurrencySymbol { get; set; }

        public CurrencyNegativeFormat NegativeFormat { get; set; }

        public bool ShowCurrencySymbol { get; set; } = true;

        public override string Format(object value)
        {
            if (!IsNumber(value, out var d))
                return base.Format(value);
            var symbol = ShowCurrencySymbol ? CurrencySymbol ?? Culture.NumberFormat.CurrencySymbol : string.Empty;
            var number = Number(System.Math.Abs(d), "N");
            var parenthesis = NegativeFormat == CurrencyNegativeFormat.LeftParenMinus || NegativeFormat == CurrencyNegativeFormat.ParenthesisSymbolNumberParenthesis;
            return d < 0 ? (parenthesis ? "(" + symbol + number + ")" : "-" + symbol + number) : symbol + number;
        }

        public override string ExcelFormat => (ShowCurrencySymbol ? "\"" + (CurrencySymbol ?? Culture.NumberFormat.CurrencySymbol) + "\"" : string.Empty) + "#,##" + base.ExcelFormat;
    }

    public class CheckBoxCellType : BaseCellType
    {
        public bool ThreeState { get; set; }

        public string TextTrue { get; set; }

        public string TextFalse { get; set; }
    }

    public enum EditorValue
    {
        Text,
        Index,
        ItemData,
        ItemIndex = Index,
    }

    public class ComboBoxCellType : BaseCellType
    {
        public string[] Items { get; set; } = new string[0];

        public string[] ItemData { get; set; } = new string[0];

        public bool Editable { get; set; }

        public EditorValue EditorValue { get; set; }

        public int MaxDrop { get; set; } = 8;

        public FarPoint.Win.AutoSearch AutoSearch { get; set; }

        public FarPoint.Win.ButtonAlign ButtonAlign { get; set; } = FarPoint.Win.ButtonAlign.Right;

        public int MaxLength { get; set; } = 255;

        public override string Format(object value)
        {
            if (EditorValue == EditorValue.Index && value is int index && index >= 0 && index < Items.Length)
                return Items[index];
            return base.Format(value);
        }
    }

    public class ImageCellType : BaseCellType
    {
        public override string Format(object value) => string.Empty;

        public FarPoint.Win.RenderStyle Style { get; set; }

        public System.Drawing.Color TransparencyColor { get; set; }

        public int TransparencyTolerance { get; set; }
    }

    public class ProgressCellType : BaseCellType
    {
        public System.Drawing.Color FillColor { get; set; }

        public System.Drawing.Color FillColor2 { get; set; }
    }

    public class RegularExpressionCellType : BaseCellType
    {
        public string RegularExpression { get; set; }

        /// <summary>
        /// The stand-in has no sub-editors; the setting is kept.
        /// </summary>
        public bool EnableSubEditor { get; set; } = true;
    }

    /// <summary>
    /// Plain stand-in for the enhanced header look; it holds its word-wrap setting.
    /// </summary>
    public class EnhancedColumnHeaderRenderer
    {
        public bool WordWrap { get; set; } = true;
    }

    /// <summary>
    /// A cell shown as a button with a text and/or picture; clicking it raises the grid's
    /// ButtonClicked.
    /// </summary>
    public class ButtonCellType : BaseCellType
    {
        public string Text { get; set; }

        public System.Drawing.Image Picture { get; set; }

        public override string Format(object value) => Text ?? string.Empty;
    }
}
