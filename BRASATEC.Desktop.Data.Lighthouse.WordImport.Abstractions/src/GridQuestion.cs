/*
 * A grid question with separate row and column lists, one input type and direction, and optional
 * numeric bounds, don't-know value and text settings.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class GridQuestion : Question
    {
        public GridInputType Type { get; set; }
        public GridDirection Direction { get; set; }
        public BrasatecList RowList { get; set; } = new BrasatecList();
        public BrasatecList ColumnList { get; set; } = new BrasatecList();
        public bool RandomizeRows { get; set; }
        public bool RandomizeColumns { get; set; }
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
        public double? DontKnow { get; set; }
        /// <summary>
        /// These flags are nullable, unlike NumericQuestion's plain bool, so "not given" stays
        /// distinct from false.
        /// </summary>
        public bool? AllowDecimals { get; set; }
        public bool? MultipleLines { get; set; }
    }
}
