/*
 * Response for pause and unpause that reads two error texts, error_msg and error, and merges them
 * into FailureReason.
 */
namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using BRASATEC.Desktop.LocalServer.Perl.Models;

/// <summary>
/// Response returning a message from the perl admin module.
/// </summary>
[ExcludeFromCodeCoverage]
public class PauseSurveyResponseModel : ApiResponse
{
    [JsonProperty(PropertyName = "error_msg")]
    public string ErrorMessage { get; set; }

    [JsonProperty(PropertyName = "error")]
    public string RefusalMessage { get; set; }

    /// <summary>
    /// Prefers error_msg; error is used only when error_msg is null or whitespace. JsonIgnore keeps
    /// it out of serialization.
    /// </summary>
    [JsonIgnore]
    public string FailureReason => string.IsNullOrWhiteSpace(ErrorMessage) ? RefusalMessage : ErrorMessage;
}
