/*
 * Response whose finished key maps to IsFinished and password_offset to a nullable PasswordOffset,
 * which stays null when that key is absent or null.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using BRASATEC.Desktop.LocalServer.Perl.Models;

[ExcludeFromCodeCoverage]
public class ApplyChangesResponseModel : ApiResponse
{
    [JsonProperty(PropertyName = "finished")]
    public bool IsFinished { get; set; }

    [JsonProperty(PropertyName = "password_offset")]
    public long? PasswordOffset { get; set; }
}
