/*
 * Holds one buffered cell: its position, its value and its formatting. WriteTo later passes these
 * values back to a target grid's Write method in the same argument order, so each field here maps
 * one-to-one to a Write parameter.
 */
using System.Drawing;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Shared.ReportGrid.Core
{
    internal class ReportGridCell
    {
        public int Row { get; set; }

        public int Column { get; set; }

        public object? Data { get; set; }

        public ReportGridContentType ContentType { get; set; }

        public int? NumericPrecision { get; set; }

        public ReportGridAlignment HorizontalAlignment { get; set; }

        public ReportGridCellStyles CellStyle { get; set; }

        public int? FontSize { get; set; }

        public ReportGridFontStyles FontStyle { get; set; }

        public Color? FontColor { get; set; }

        public Color? CellColor { get; set; }
    }
}
