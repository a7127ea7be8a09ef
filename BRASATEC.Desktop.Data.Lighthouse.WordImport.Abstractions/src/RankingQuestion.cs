/*
 * A ranking question over one list, with derived properties that classify its input type and
 * decide whether every item must be ranked.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class RankingQuestion : Question
    {
        public RankingInputType Type { get; set; }
        public BrasatecList List { get; set; } = new BrasatecList();
        public int? Partial { get; set; }
        public bool Randomize { get; set; }
        public int? Minimum { get; set; }
        public int? Maximum { get; set; }

        public bool IsDragAndDrop
        {
            get
            {
                return Type == RankingInputType.DragToContainer
                    || Type == RankingInputType.SortVertically
                    || Type == RankingInputType.SortHorizontally;
            }
        }

        public bool RankAll
        {
            get
            {
                if (IsDragAndDrop)
                {
                    // Drag-and-drop types look only at Partial and ignore Minimum and Maximum.
                    return !Partial.HasValue;
                }

                // For other types all items are ranked unless both bounds are set: Minimum 1 with
                // Maximum 3 gives false, while Minimum 2 alone gives true.
                return Minimum.HasValue ? !Maximum.HasValue : true;
            }
        }
    }
}
