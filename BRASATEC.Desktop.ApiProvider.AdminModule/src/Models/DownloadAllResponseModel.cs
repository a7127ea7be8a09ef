/*
 * Extends ApiResponse with an Html string, which has no JsonProperty name and so binds by its
 * property name.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl.Models;

[ExcludeFromCodeCoverage]
public class DownloadAllResponseModel : ApiResponse
{
    public string Html { get; set; }
}
