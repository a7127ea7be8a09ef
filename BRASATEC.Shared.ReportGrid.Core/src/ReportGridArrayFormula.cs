/*
 * Holds one buffered array formula: its tab, its text, its starting cell and how many columns it
 * spans.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Shared.ReportGrid.Core
{
    [ExcludeFromCodeCoverage]
    internal class ReportGridArrayFormula
    {
        public string? Tab { get; set; }

        public string? Formula { get; set; }

        public int Row { get; set; }

        public int Column { get; set; }

        public int ColumnCount { get; set; }
    }
}
