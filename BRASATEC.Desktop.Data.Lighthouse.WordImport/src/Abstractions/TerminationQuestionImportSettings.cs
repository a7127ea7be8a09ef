/*
 * Turns termination-question settings into a TerminationQuestionImportModel. It copies the shared
 * question fields, trims the text fields and converts each skip through its own ToImportModel,
 * then adds Qualified and Url.
 */
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;
using System.Linq;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class TerminationQuestionImportSettings
        : Question
    {
        public bool? Qualified { get; set; }

        /// <summary>
        /// Only null or empty gives false, so a whitespace-only Url still counts as present.
        /// </summary>
        public bool HasUrl => !string.IsNullOrEmpty(Url);

        public string Url { get; set; }

        public override SurveyItemImportModel ToImportModel()
        {
            // Null text fields and a null Skips pass through as null rather than empty values.
            SurveyItemImportModel surveyItem =
                new TerminationQuestionImportModel
                {
                    Name = Name,
                    Header1 = Header1?.ToString().Trim(),
                    Header2 = Header2?.ToString().Trim(),
                    QuestionText = QuestionText?.ToString().Trim(),
                    Footer = Footer?.ToString().Trim(),
                    Required = Required,
                    Skips = Skips?.Select(s => s.ToImportModel()).ToArray(),

                    // TerminationQuestionImportModel specific properties
                    Qualified = Qualified,
                    Url = Url
                };

            return surveyItem;
        }
    }
}
