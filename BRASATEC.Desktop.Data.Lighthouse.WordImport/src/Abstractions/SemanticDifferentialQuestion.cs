/*
 * Models a rating question between two opposing labels, with optional left and right values, a
 * scale list, and separate row and column randomization. Left and right side lists start empty,
 * while ScaleList has no initializer and may stay null. ToImportModel copies the shared question
 * fields with trimmed texts, maps the input type and the column randomization onto their import
 * enums, and converts whichever lists are present.
 */
using System;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class SemanticDifferentialQuestion : Question
    {
        public SemanticDifferentialInputType Type { get; set; }

        public BrasatecList LeftSideList { get; set; } = new BrasatecList();

        public BrasatecList RightSideList { get; set; } = new BrasatecList();
        
        /// <summary>
        /// Unlike the side lists this starts null, and it exports as null when never assigned.
        /// </summary>
        public BrasatecList ScaleList { get; set; }

        public int? Left { get; set; }

        public int? Right { get; set; }
        
        public bool RandomizeRows { get; set; }
        
        /// <summary>
        /// Three-valued, unlike the row flag, and each value has a matching import value.
        /// </summary>
        public SemanticDifferentialColumnRandomization RandomizeColumns { get; set; }

        public override SurveyItemImportModel ToImportModel()
        {
            SemanticDifferentialQuestionImportModel semanticDifferentialQuestionImportModel = new SemanticDifferentialQuestionImportModel
            {
                Name = Name,
                Header1 = Header1?.ToString().Trim(),
                Header2 = Header2?.ToString().Trim(),
                QuestionText = QuestionText?.ToString().Trim(),
                Footer = Footer?.ToString().Trim(),
                Required = Required,
                Skips = Skips?.Select(s => s.ToImportModel()).ToArray()
            };
            // Undefined exports as Slider, and Slider and RadioButton map to their namesakes. Any
            // other value throws NotImplementedException, so a new input type needs a branch here.
            semanticDifferentialQuestionImportModel.Type = ((Type == SemanticDifferentialInputType.Undefined) ? SemanticDifferentialQuestionInputTypeImportModel.Slider : ((Type == SemanticDifferentialInputType.Slider) ? SemanticDifferentialQuestionInputTypeImportModel.Slider : ((Type != SemanticDifferentialInputType.RadioButton) ? throw new NotImplementedException() : SemanticDifferentialQuestionInputTypeImportModel.RadioButton)));
            // The null-conditional calls let any of the three lists be null, and a null list
            // exports as null instead of throwing.
            semanticDifferentialQuestionImportModel.LeftSideList = LeftSideList?.ToImportModel();
            semanticDifferentialQuestionImportModel.RightSideList = RightSideList?.ToImportModel();
            semanticDifferentialQuestionImportModel.ScaleList = ScaleList?.ToImportModel();
            semanticDifferentialQuestionImportModel.Left = Left;
            semanticDifferentialQuestionImportModel.Right = Right;
            semanticDifferentialQuestionImportModel.RandomizeRows = RandomizeRows;
            // This second variable refers to the same object, so the switch below writes into the
            // model that is returned.
            SemanticDifferentialQuestionImportModel semanticDifferentialQuestionImportModel2 = semanticDifferentialQuestionImportModel;
            // Each value maps to the import value of the same name. An unlisted value throws.
            switch (RandomizeColumns)
            {
                case SemanticDifferentialColumnRandomization.None:
                    semanticDifferentialQuestionImportModel2.RandomizeColumns = SemanticDifferentialQuestionColumnRandomizationImportModel.None;
                    break;
                case SemanticDifferentialColumnRandomization.Columns:
                    semanticDifferentialQuestionImportModel2.RandomizeColumns = SemanticDifferentialQuestionColumnRandomizationImportModel.Columns;
                    break;
                case SemanticDifferentialColumnRandomization.IndividualItems:
                    semanticDifferentialQuestionImportModel2.RandomizeColumns = SemanticDifferentialQuestionColumnRandomizationImportModel.IndividualItems;
                    break;
                default:
                    throw new NotImplementedException();
            }
            return semanticDifferentialQuestionImportModel;
        }
    }
}
