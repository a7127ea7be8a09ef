using Newtonsoft.Json;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class SurveyLogsRequestModel : NeedsDbApiRequest
    {
        public override string Action { get; } = "get_survey_log";

        /// <summary>
        /// These carry JsonProperty rather than WebFormProperty, so the form serializer sends them
        /// under their C# names.
        /// </summary>
        [JsonProperty(PropertyName = "survey_log_filter")]
        public int LogFilter { get; set; }

        [JsonProperty(PropertyName = "survey_log_all")]
        public int IncludeAll { get; set; }
    }
}
