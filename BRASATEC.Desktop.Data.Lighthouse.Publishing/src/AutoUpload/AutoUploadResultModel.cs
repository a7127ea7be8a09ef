/*
 * Result of an auto upload; holds the survey URL when one is known.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.AutoUpload
{
    [ExcludeFromCodeCoverage]
    public class AutoUploadResultModel
    {
        public string? SurveyUrl { get; set; }
    }
}
