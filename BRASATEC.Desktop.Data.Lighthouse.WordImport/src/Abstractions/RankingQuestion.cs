/*
 * Models a question where respondents rank the entries of a list. The chosen input type decides
 * whether ranking is drag-and-drop or field-based, and that in turn decides which settings govern
 * whether every entry must be ranked: Partial for drag-and-drop, Minimum and Maximum otherwise.
 * ToImportModel copies the shared question fields with trimmed texts, maps the input type onto the
 * import enum, converts the list, and copies the randomize flag and the three limits. RankAll is
 * computed only on this class and is not written into the import model.
 */
using System;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class RankingQuestion : Question
    {
        public RankingInputType Type { get; set; }
        
        /// <summary>
        /// Only these three input types count. Undefined does not, even though export maps it to
        /// DragToContainer, so an Undefined type takes the Minimum/Maximum path in RankAll.
        /// </summary>
        public bool IsDragAndDrop
        {
            get
            {
                return Type == RankingInputType.DragToContainer || Type == RankingInputType.SortVertically || Type == RankingInputType.SortHorizontally;
            }
        }
        
        public BrasatecList List { get; set; } = new BrasatecList();
        
        public bool Randomize { get; set; }
        
        /// <summary>
        /// Drag-and-drop ranks everything unless Partial is set. Otherwise a set Minimum with no
        /// Maximum gives true, Minimum 1 with Maximum 3 gives false, and a missing Minimum gives
        /// true whatever Maximum is.
        /// </summary>
        public bool RankAll
        {
            get
            {
                if (IsDragAndDrop)
                {
                    return Partial == null;
                }
                if (Minimum != null)
                {
                    return Maximum == null;
                }
                return true;
            }
        }
        
        public int? Partial { get; set; }

        public int? Minimum { get; set; }

        public int? Maximum { get; set; }

        public override SurveyItemImportModel ToImportModel()
        {
            RankingQuestionImportModel rankingQuestionImportModel = new RankingQuestionImportModel
            {
                Name = Name,
                Header1 = Header1?.ToString().Trim(),
                Header2 = Header2?.ToString().Trim(),
                QuestionText = QuestionText?.ToString().Trim(),
                Footer = Footer?.ToString().Trim(),
                Required = Required,
                Skips = Skips?.Select(s => s.ToImportModel()).ToArray()
            };
            // Undefined falls back to DragToContainer. An enum value not listed here throws
            // NotImplementedException, so a new RankingInputType needs a case here.
            rankingQuestionImportModel.Type = ((Type == RankingInputType.Undefined) ? RankingQuestionInputTypeImportModel.DragToContainer : ((Type == RankingInputType.Numeric) ? RankingQuestionInputTypeImportModel.Numeric : ((Type == RankingInputType.Dropdown) ? RankingQuestionInputTypeImportModel.Dropdown : ((Type == RankingInputType.SortVertically) ? RankingQuestionInputTypeImportModel.SortVertically : ((Type == RankingInputType.SortHorizontally) ? RankingQuestionInputTypeImportModel.SortHorizontally : ((Type != RankingInputType.DragToContainer) ? throw new NotImplementedException() : RankingQuestionInputTypeImportModel.DragToContainer))))));
            // The list defaults to an empty one, which exports with a null name and no items.
            rankingQuestionImportModel.List = List.ToImportModel();
            rankingQuestionImportModel.Randomize = Randomize;
            rankingQuestionImportModel.Partial = Partial;
            rankingQuestionImportModel.Minimum = Minimum;
            rankingQuestionImportModel.Maximum = Maximum;
            return rankingQuestionImportModel;
        }
    }
}
