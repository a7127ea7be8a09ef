/*
 * Log entries from the get_survey_log action: the items array fills Logs, and each element exposes
 * only its message text.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using BRASATEC.Desktop.LocalServer.Perl.Models;

[ExcludeFromCodeCoverage]
public class SurveyLogsResponseModel : ApiResponse
{
    [JsonProperty(PropertyName = "items")]
    public SurveyLogResponseModel[] Logs { get; set; }
}

[ExcludeFromCodeCoverage]
public class SurveyLogResponseModel
{
    [JsonProperty(PropertyName = "message")]
    public string Message { get; set; }
}
