using Newtonsoft.Json;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class SurveyLogsRequestModel : NeedsDbApiRequest
    {
        public override string Action { get; } = "get_survey_log";

        /// <summary>
        /// These carry WebFormProperty, so the form serializer sends them under the server's keys.
        /// </summary>
        [WebFormProperty("survey_log_filter")]
        public int LogFilter { get; set; }

        [WebFormProperty("survey_log_all")]
        public int IncludeAll { get; set; }
    }
}
