/*
 * Models a free-text question whose Required flag is not stored but derived from Minimum. Setting
 * Required rewrites Minimum, and ToImportModel exports both the derived flag and the raw Minimum.
 */
using System;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class OpenEndQuestion : Question
    {
        public bool? MultipleLines { get; set; }
        
        public override bool? Required
        {
            get
            {
                int? Min = Minimum;
                // Minimum 3 gives true, while 0 or null gives false, so this getter never returns
                // null.
                return (Min ?? 0) > 0 && Min != null;
            }

            set
            {
                // Null leaves Minimum untouched. True sets it to 1 and false sets it to 0, which
                // replaces any larger minimum already set.
                if (value != null)
                {
                    Minimum = value.Value ? 1 : 0;
                }
            }

        }
        
        public int? Minimum { get; set; }
        
        public int? Maximum { get; set; }

        public override SurveyItemImportModel ToImportModel()
        {
            return new OpenEndQuestionImportModel
            {
                Name = Name,
                Header1 = Header1?.ToString().Trim(),
                Header2 = Header2?.ToString().Trim(),
                QuestionText = QuestionText?.ToString().Trim(),
                Footer = Footer?.ToString().Trim(),
                Required = Required,
                Skips = Skips?.Select(s => s.ToImportModel()).ToArray(),
                MultipleLines = MultipleLines,
                Minimum = Minimum,
                Maximum = Maximum
            };
        }
    }
}
