namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

[ExcludeFromCodeCoverage]
public class SurveyLogsRequestModel : NeedsDbApiRequest
{
    /// <summary>
    /// Set from 0 to 3 by GetSurveyLogs; serialized as JSON name, unlike the WebForm base fields.
    /// </summary>
    [JsonProperty(PropertyName = "survey_log_filter")]
    public int LogFilter { get; set; }

    [JsonProperty(PropertyName = "survey_log_all")]
    public int IncludeAll { get; set; }

    /// <summary>
    /// Action "get_survey_log".
    /// </summary>
    public override string Action { get; } = "get_survey_log";
}
