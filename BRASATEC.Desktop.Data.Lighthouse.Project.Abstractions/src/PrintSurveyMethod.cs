/*
 * The output formats a survey can be printed in: text, PDF or HTML.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions
{
    public enum PrintSurveyMethod
    {
        Text,
        Pdf,
        Html
    }
}
