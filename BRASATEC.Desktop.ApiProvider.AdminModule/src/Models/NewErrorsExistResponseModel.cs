/*
 * Response whose NewLogsExist flag is read from the JSON key exists and stays false when that key
 * is missing.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using BRASATEC.Desktop.LocalServer.Perl.Models;

[ExcludeFromCodeCoverage]
public class NewErrorsExistResponseModel : ApiResponse
{
    [JsonProperty(PropertyName = "exists")]
    public bool NewLogsExist { get; set; }
}
