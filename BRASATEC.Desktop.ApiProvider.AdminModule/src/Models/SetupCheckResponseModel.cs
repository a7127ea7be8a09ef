/*
 * Response for setup_check that adds nothing to ApiResponse.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl.Models;

[ExcludeFromCodeCoverage]
public class SetupCheckResponseModel : ApiResponse
{
}
