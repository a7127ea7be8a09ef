using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    /// <summary>
    /// Lighthouse Studio QPLOCAL Preview Paper and Pencil Response Model
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PaperAndPencilPreviewResponseModel : ApiResponse
    {
    }
}
