/*
 * Holds a constant-sum question built during the Word import and turns it into the schema import
 * model. The shared question fields are copied with their text trimmed, skips and the item list go
 * through their own ToImportModel methods, and the total and decimals settings pass through
 * unchanged.
 */
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class ConstantSumQuestion : Question
    {
        /// <summary>
        /// Starts as an empty list so ToImportModel can call List.ToImportModel without a null
        /// check; assigning null here would make that call throw.
        /// </summary>
        public BrasatecList List { get; set; } = new BrasatecList();
        public bool Randomize { get; set; }
        public double? Total { get; set; }
        public bool AllowDecimals { get; set; }

        public override SurveyItemImportModel ToImportModel()
        {
            return new ConstantSumQuestionImportModel
            {
                Name = Name,
                Header1 = Header1?.ToString().Trim(),
                Header2 = Header2?.ToString().Trim(),
                QuestionText = QuestionText?.ToString().Trim(),
                Footer = Footer?.ToString().Trim(),
                Required = Required,
                Skips = Skips?.Select(s => s.ToImportModel()).ToArray(),
                List = List.ToImportModel(),
                Randomize = Randomize,
                Total = Total,
                AllowDecimals = AllowDecimals
            };
        }
    }
}
