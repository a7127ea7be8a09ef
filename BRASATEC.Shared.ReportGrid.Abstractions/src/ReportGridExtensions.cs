using System.Drawing;

namespace BRASATEC.Shared.ReportGrid.Abstractions
{
    public static class ReportGridExtensions
    {
        /// <summary>
        /// Writes one cell through <see cref="IReportGrid.Write"/>, for report generators that name
        /// the arguments differently: decimals or decimalPlaces for the precision, alignment or
        /// aligment for the alignment, style/styles/cellStyles for the cell styles,
        /// font/fontStyles (or styles given as font styles) for the font styles, color or
        /// foregroundColor for the font colour and backgroundColor for the cell colour. Styles
        /// given under several names are combined.
        /// </summary>
        public static void Write(this IReportGrid reportGrid, object value,
            ReportGridContentType contentType = ReportGridContentType.Default,
            int? decimals = null,
            ReportGridAlignment alignment = ReportGridAlignment.Default,
            ReportGridCellStyles cellStyles = ReportGridCellStyles.None,
            int? fontSize = null,
            ReportGridFontStyles fontStyles = ReportGridFontStyles.None,
            Color? color = null,
            Color? backgroundColor = null,
            int? decimalPlaces = null,
            ReportGridAlignment aligment = ReportGridAlignment.Default,
            ReportGridAlignment horizontalAlignment = ReportGridAlignment.Default,
            ReportGridCellStyles cellStyle = ReportGridCellStyles.None,
            ReportGridCellStyles style = ReportGridCellStyles.None,
            object? styles = null,
            ReportGridFontStyles fontStyle = ReportGridFontStyles.None,
            ReportGridFontStyles font = ReportGridFontStyles.None,
            Color? foregroundColor = null)
        {
            var allCellStyles = cellStyles | cellStyle | style;
            var allFontStyles = fontStyles | fontStyle | font;
            if (styles is ReportGridCellStyles stylesAsCellStyles)
            {
                allCellStyles |= stylesAsCellStyles;
            }
            else if (styles is ReportGridFontStyles stylesAsFontStyles)
            {
                allFontStyles |= stylesAsFontStyles;
            }

            var horizontal = alignment != ReportGridAlignment.Default ? alignment
                : aligment != ReportGridAlignment.Default ? aligment
                : horizontalAlignment;

            reportGrid.Write(value, contentType, decimals ?? decimalPlaces, horizontal, allCellStyles, fontSize, allFontStyles, color ?? foregroundColor, backgroundColor);
        }
    }
}
