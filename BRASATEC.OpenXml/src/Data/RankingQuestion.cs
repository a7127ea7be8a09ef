/*
 * Ranking question settings, where the input style decides which limits count: the three
 * drag-and-drop styles use Partial, the others use Minimum and Maximum.
 */
using System;
using System.Collections.Generic;
using BRASATEC.OpenXml.Utilities;

namespace BRASATEC.OpenXml.Data
{
    public class RankingQuestion : Question
    {
        public RankingInputType Type { get; set; }

        public BrasatecList List { get; set; } = new BrasatecList();

        public bool IsDragAndDrop
        {
            get
            {
                return (Type == RankingInputType.DragToContainer ||
                    Type == RankingInputType.SortHorizontally ||
                    Type == RankingInputType.SortVertically);
            }
        }

        public bool Randomize { get; set; }

        public int? Partial { get; set; }

        public int? Minimum { get; set; }

        public int? Maximum { get; set; }

        /// <summary>
        /// Drag-and-drop ranks all only when Partial is null; other styles rank all unless both
        /// limits are set, e.g. Numeric with Minimum 1 and Maximum null gives true.
        /// </summary>
        public bool RankAll
        {
            get
            {
                if (IsDragAndDrop)
                {
                    return Partial == null;
                }

                return Minimum == null || Maximum == null;
            }
        }
    }
}
