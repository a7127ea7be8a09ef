using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    /// <summary>
    /// Lighthouse Studio QPLOCAL Question Preview Request Model
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class QuestionPreviewRequestModel : ApiRequest
    {
        /// <inheritdoc />
        public override string Action { get; } = "preview_html";

        /// <summary>
        /// Gets or sets the StudyName or Project Path and Name
        /// </summary>
        [WebFormProperty("studyname")]
        public string StudyName { get; set; }

        /// <summary>
        /// Gets or sets the QstFile or Question File Path and Name
        /// </summary>
        [WebFormProperty("qst_file")]
        public string QstFile { get; set; }

        /// <summary>
        /// Gets or sets the GraphicsPath or Graphics Path
        /// </summary>
        [WebFormProperty("graphics_path")]
        public string GraphicsPath { get; set; }
        
        /// <summary>
        /// When specified, preview only the specified page number from the study
        /// </summary>
        [WebFormProperty("page_num")]
        public int PageNumber { get; set; }
    }
}
