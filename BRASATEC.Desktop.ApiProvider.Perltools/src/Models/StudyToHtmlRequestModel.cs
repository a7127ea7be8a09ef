using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    /// <summary>
    /// Lighthouse Studio QPLOCAL Study To Html File Request Model
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class StudyToHtmlRequestModel : ApiRequest
    {
        /// <inheritdoc />
        public override string Action { get; } = "study_to_html";

        /// <summary>
        /// Gets or sets the adminPath or destination folder
        /// </summary>
        [WebFormProperty("admin_path")]
        public string AdminPath { get; set; }

        /// <summary>
        /// Gets or sets ShowQuestionNames
        /// </summary>
        [WebFormProperty("show_question_names")]
        public bool ShowQuestionNames { get; set; }

        /// <summary>
        /// Gets or sets ShowVariableNames
        /// </summary>
        [WebFormProperty("show_variable_names")]
        public bool ShowVariableNames { get; set; }

        /// <summary>
        /// Gets or sets HtmlMode
        /// </summary>
        [WebFormProperty("for_html")]
        public bool HtmlMode { get; set; }

        /// <summary>
        /// Gets or sets the graphicsPath or graphics folder
        /// </summary>
        [WebFormProperty("graphics_path")]
        public string GraphicsPath { get; set; }

        /// <summary>
        /// Gets or sets the TestId
        /// </summary>
        [WebFormProperty("test_id")]
        public string TestId { get; set; }

        /// <summary>
        /// Gets or sets StudyName
        /// </summary>
        [WebFormProperty("studyname")]
        public string StudyName { get; set; }
    }
}
