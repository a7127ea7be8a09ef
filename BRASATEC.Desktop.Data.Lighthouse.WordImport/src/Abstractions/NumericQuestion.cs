/*
 * Models a question that takes a number, with optional lower and upper bounds, an optional "don't
 * know" value and a flag for decimals. ToImportModel copies the shared question fields, trimming
 * each text part, then adds the numeric settings unchanged.
 */
using System;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class NumericQuestion : Question
    {
        public double? Minimum { get; set; }

        public double? Maximum { get; set; }

        public double? DontKnow { get; set; }

        public bool AllowDecimals { get; set; }

        public override SurveyItemImportModel ToImportModel()
        {
            return new NumericQuestionImportModel
            {
                Name = Name,
                Header1 = Header1?.ToString().Trim(),
                Header2 = Header2?.ToString().Trim(),
                QuestionText = QuestionText?.ToString().Trim(),
                Footer = Footer?.ToString().Trim(),
                Required = Required,
                Skips = Skips?.Select(s => s.ToImportModel()).ToArray(),
                Minimum = Minimum,
                Maximum = Maximum,
                DontKnow = DontKnow,
                AllowDecimals = AllowDecimals
            };
        }
    }
}
