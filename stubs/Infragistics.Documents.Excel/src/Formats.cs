// Stand-in for Infragistics.Documents.Excel: cell formats, fonts, colours and fills.
using System.Drawing;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Holds only an RGB colour, while Infragistics' WorkbookColorInfo can also describe a theme
    /// colour and a tint, which this stub cannot carry.
    /// </summary>
    public class WorkbookColorInfo
    {
        public WorkbookColorInfo(Color color)
        {
            Color = color;
        }

        public Color? Color { get; }
    }

    /// <summary>
    /// Only solid fills exist here, and their colour is read straight from Color; Infragistics also
    /// offers pattern and gradient fills.
    /// </summary>
    public class CellFill
    {
        private CellFill(Color color)
        {
            Color = color;
        }

        public Color Color { get; }

        public static CellFill CreateSolidFill(Color color) => new CellFill(color);
    }

    public interface IWorkbookFont
    {
        ExcelDefaultableBoolean Bold { get; set; }

        ExcelDefaultableBoolean Italic { get; set; }

        ExcelDefaultableBoolean Strikeout { get; set; }

        /// <summary>
        /// The font height in twips (1/20 point); -1 when not set.
        /// </summary>
        int Height { get; set; }

        string Name { get; set; }

        WorkbookColorInfo ColorInfo { get; set; }
    }

    internal class WorkbookFont : IWorkbookFont
    {
        public ExcelDefaultableBoolean Bold { get; set; }

        public ExcelDefaultableBoolean Italic { get; set; }

        public ExcelDefaultableBoolean Strikeout { get; set; }

        public int Height { get; set; } = -1;

        public string Name { get; set; }

        public WorkbookColorInfo ColorInfo { get; set; }

        public void SetFontFormatting(IWorkbookFont source)
        {
            Bold = source.Bold;
            Italic = source.Italic;
            Strikeout = source.Strikeout;
            Height = source.Height;
            Name = source.Name;
            ColorInfo = source.ColorInfo;
        }
    }

    public interface IWorksheetCellFormat
    {
        WorksheetCellFormatOptions FormatOptions { get; set; }

        string FormatString { get; set; }

        HorizontalCellAlignment Alignment { get; set; }

        ExcelDefaultableBoolean ShrinkToFit { get; set; }

        ExcelDefaultableBoolean WrapText { get; set; }

        CellBorderLineStyle LeftBorderStyle { get; set; }

        CellBorderLineStyle RightBorderStyle { get; set; }

        CellBorderLineStyle TopBorderStyle { get; set; }

        CellBorderLineStyle BottomBorderStyle { get; set; }

        WorkbookColorInfo LeftBorderColorInfo { get; set; }

        WorkbookColorInfo RightBorderColorInfo { get; set; }

        WorkbookColorInfo TopBorderColorInfo { get; set; }

        WorkbookColorInfo BottomBorderColorInfo { get; set; }

        IWorkbookFont Font { get; }

        CellFill Fill { get; set; }

        void SetFormatting(IWorksheetCellFormat source);
    }

    internal class WorksheetCellFormat : IWorksheetCellFormat
    {
        private readonly WorkbookFont _font = new WorkbookFont();

        public WorksheetCellFormatOptions FormatOptions { get; set; } = WorksheetCellFormatOptions.All;

        public string FormatString { get; set; }

        public HorizontalCellAlignment Alignment { get; set; }

        public ExcelDefaultableBoolean ShrinkToFit { get; set; }

        public ExcelDefaultableBoolean WrapText { get; set; }

        public CellBorderLineStyle LeftBorderStyle { get; set; }

        public CellBorderLineStyle RightBorderStyle { get; set; }

        public CellBorderLineStyle TopBorderStyle { get; set; }

        public CellBorderLineStyle BottomBorderStyle { get; set; }

        public WorkbookColorInfo LeftBorderColorInfo { get; set; }

        public WorkbookColorInfo RightBorderColorInfo { get; set; }

        public WorkbookColorInfo TopBorderColorInfo { get; set; }

        public WorkbookColorInfo BottomBorderColorInfo { get; set; }

        public IWorkbookFont Font => _font;

        public CellFill Fill { get; set; }

        public void SetFormatting(IWorksheetCellFormat source)
        {
            FormatOptions = source.FormatOptions;
            FormatString = source.FormatString;
            Alignment = source.Alignment;
            ShrinkToFit = source.ShrinkToFit;
            WrapText = source.WrapText;
            LeftBorderStyle = source.LeftBorderStyle;
            RightBorderStyle = source.RightBorderStyle;
            TopBorderStyle = source.TopBorderStyle;
            BottomBorderStyle = source.BottomBorderStyle;
            LeftBorderColorInfo = source.LeftBorderColorInfo;
            RightBorderColorInfo = source.RightBorderColorInfo;
            TopBorderColorInfo = source.TopBorderColorInfo;
            BottomBorderColorInfo = source.BottomBorderColorInfo;
            _font.SetFontFormatting(source.Font);
            Fill = source.Fill;
        }
    }
}
