// Stand-in for FarPoint Spread: the FarPoint.Win types (borders, visual styles, alignments).
using System.Drawing;

namespace FarPoint.Win
{
    public enum VisualStyles
    {
        Auto,
        On,
        Off,
    }

    public enum HorizontalAlignment
    {
        Left,
        Right,
        Center,
        CenterForRenderStyle,
    }

    public enum VerticalAlignment
    {
        Top,
        Bottom,
        Center,
        NearForRenderStyle,
    }

    public enum TextOrientation
    {
        TextHorizontal,
        TextVertical,
        TextRotateUp,
        TextRotateDown,
    }

    public enum AutoSearch
    {
        Off,
        SingleCharacter,
        Starts_With,
    }

    public enum ButtonAlign
    {
        Left,
        Right,
    }

    public enum RenderStyle
    {
        UseDefault,
        Normal,
    }

    /// <summary>
    /// A cell border.
    /// </summary>
    public interface IBorder
    {
        Color Color { get; }

        int Thickness { get; }

        bool DrawLeft { get; }

        bool DrawTop { get; }

        bool DrawRight { get; }

        bool DrawBottom { get; }
    }

    /// <summary>
    /// A solid border of one color and thickness on the chosen sides.
    /// </summary>
    public class LineBorder : IBorder
    {
        public LineBorder(Color color)
            : this(color, 1)
        {
        }

        public LineBorder(Color color, int thickness)
            : this(color, thickness, true, true, true, true)
        {
        }

        public LineBorder(Color color, int thickness, bool left, bool top, bool right, bool bottom)
        {
            Color = color;
            Thickness = thickness;
            DrawLeft = left;
            DrawTop = top;
            DrawRight = right;
            DrawBottom = bottom;
        }

        public Color Color { get; }

        public int Thickness { get; }

        public bool DrawLeft { get; }

        public bool DrawTop { get; }

        public bool DrawRight { get; }

        public bool DrawBottom { get; }
    }

    /// <summary>
    /// An image shown in a cell.
    /// </summary>
    public class Picture
    {
        public Picture(Image image)
        {
            Image = image;
        }

        public Picture(Image image, RenderStyle style, Color transparencyColor, int transparencyTolerance, HorizontalAlignment alignHorz, VerticalAlignment alignVert)
            : this(image)
        {
            Style = style;
            TransparencyColor = transparencyColor;
            TransparencyTolerance = transparencyTolerance;
            AlignHorz = alignHorz;
            AlignVert = alignVert;
        }

        public Image Image { get; }

        public RenderStyle Style { get; }

        public Color TransparencyColor { get; }

        public int TransparencyTolerance { get; }

        public HorizontalAlignment AlignHorz { get; }

        public VerticalAlignment AlignVert { get; }
    }
}

namespace FarPoint.Excel
{
    [System.Flags]
    public enum ExcelSaveFlags
    {
        NoFlagsSet = 0,
        SaveCustomRowHeaders = 1,
        SaveCustomColumnHeaders = 2,
        SaveAsFiltered = 4,
        SaveAsViewed = 8,
        SaveAsView = SaveAsViewed,
        DataOnly = 16,
        UseOOXMLFormat = 32,
        SaveAsXLSX = UseOOXMLFormat,
        NoFormulas = 64,
        SaveCustomColumnWidth = 128,
        SaveCustomRowColumnCount = 256,
        Exchangeable = 512,
        IncludeBoundDataFields = 1024,
        AllowOverwriteDataFields = 2048,
        DocumentCaching = 4096,
        SupportEW3 = 8192,
        SaveBinary = 16384,
        NPOIExcel2007 = 32768,
        KeepOriginalValueForCoreCells = 65536,
        PerfectFormulaCalcOnLoad = 131072,
        SaveBothCustomAndVisibleValues = 262144,
    }
}
