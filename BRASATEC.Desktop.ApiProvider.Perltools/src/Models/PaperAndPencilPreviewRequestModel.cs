using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    /// <summary>
    /// Lighthouse Studio QPLOCAL Preview Paper and Pencil Request Model
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PaperAndPencilPreviewRequestModel : ApiRequest
    {
        /// <inheritdoc />
        public override string Action { get; } = "pnp_preview";

        /// <summary>
        /// Gets or sets the adminPath or destination folder
        /// </summary>
        [WebFormProperty("admin_path")]
        public string AdminPath { get; set; }

        /// <summary>
        /// Gets or sets the StudyName or Project Path and Name
        /// </summary>
        [WebFormProperty("studyname")]
        public string StudyName { get; set; }

        /// <summary>
        /// Gets or sets the graphicsPath or graphics folder
        /// </summary>
        [WebFormProperty("graphics_path")]
        public string GraphicsPath { get; set; }        
    }
}
