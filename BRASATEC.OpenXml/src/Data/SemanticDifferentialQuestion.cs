/*
 * Semantic differential settings: the left and right lists start empty, but ScaleList starts null,
 * and Left and Right are nullable public fields rather than properties.
 */
namespace BRASATEC.OpenXml.Data
{
    public class SemanticDifferentialQuestion : Question
    {
        public SemanticDifferentialInputType Type { get; set; }

        public BrasatecList LeftSideList { get; set; } = new BrasatecList();

        public BrasatecList RightSideList { get; set; } = new BrasatecList();

        public BrasatecList ScaleList { get; set; }

        public bool RandomizeRows { get; set; }

        public SemanticDifferentialColumnRandomization RandomizeColumns { get; set; }

        public int? Left;

        public int? Right;
    }
}
