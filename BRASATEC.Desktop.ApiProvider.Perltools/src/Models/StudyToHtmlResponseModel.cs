using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    /// <summary>
    /// Lighthouse Studio QPLOCAL Study To Html File Response Model
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class StudyToHtmlResponseModel : ApiResponse
    {
    }
}
