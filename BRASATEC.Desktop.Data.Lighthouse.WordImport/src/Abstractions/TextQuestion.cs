/*
 * Turns a question that only shows text into an ExplanatoryTextQuestionImportModel. It carries the
 * shared question fields and the skips, and adds nothing of its own.
 */
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;
using System.Linq;

namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public class TextQuestion
        : Question
    {
        public override SurveyItemImportModel ToImportModel()
        {
            // Each text field is trimmed only when present. A null Skips gives null, not an empty
            // array, and each skip builds its own import model.
            SurveyItemImportModel surveyItem =
                new ExplanatoryTextQuestionImportModel
                {
                    Name = Name,
                    Header1 = Header1?.ToString().Trim(),
                    Header2 = Header2?.ToString().Trim(),
                    QuestionText = QuestionText?.ToString().Trim(),
                    Footer = Footer?.ToString().Trim(),
                    Required = Required,
                    Skips = Skips?.Select(s => s.ToImportModel()).ToArray(),
                };

            return surveyItem;
        }
    }
}
