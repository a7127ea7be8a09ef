/*
 * A semantic differential question that pairs left and right item lists with an optional scale
 * list, an input type, optional Left and Right values and row and column randomization.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class SemanticDifferentialQuestion : Question
    {
        public SemanticDifferentialInputType Type { get; set; }
        public BrasatecList LeftSideList { get; set; } = new BrasatecList();
        public BrasatecList RightSideList { get; set; } = new BrasatecList();
        /// <summary>
        /// Unlike the side lists, this starts null and must be assigned before use.
        /// </summary>
        public BrasatecList ScaleList { get; set; }
        public int? Left { get; set; }
        public int? Right { get; set; }
        public bool RandomizeRows { get; set; }
        public SemanticDifferentialColumnRandomization RandomizeColumns { get; set; }
    }
}
