using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    /// <summary>
    /// Lighthouse Studio QPLOCAL Check Perl Syntax Request Model
    /// </summary>
    public class PerlSyntaxCheckRequestModel : ApiRequest
    {
        /// <inheritdoc />
        public override string Action { get; } = "check_perl_syntax";

        /// <summary>
        /// Gets or sets the path of the Perl file to check
        /// </summary>
        [WebFormProperty("perl_file_name")]
        public string PerlFileName { get; set; }
    }
}
