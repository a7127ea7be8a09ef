/*
 * Marks a page break among questionnaire items and carries no data.
 */
namespace BRASATEC.OpenXml.Data
{
    public class PageBreak : QuestionnaireItem
    {
    }
}
