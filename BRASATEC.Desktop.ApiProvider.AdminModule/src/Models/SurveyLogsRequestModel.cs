namespace BRASATEC.Desktop.ApiProvider.AdminModule.Models;

using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl;

[ExcludeFromCodeCoverage]
public class SurveyLogsRequestModel : NeedsDbApiRequest
{
    /// <summary>
    /// Set from 0 to 3 by GetSurveyLogs; sent under its form key, like the WebForm base fields.
    /// </summary>
    [WebFormProperty("survey_log_filter")]
    public int LogFilter { get; set; }

    [WebFormProperty("survey_log_all")]
    public int IncludeAll { get; set; }

    /// <summary>
    /// Action "get_survey_log".
    /// </summary>
    public override string Action { get; } = "get_survey_log";
}
