/*
 * Reply to get_survey_log. The items array becomes Logs, and each entry keeps only its message
 * text; if the items field is missing, Logs stays null.
 */
using Newtonsoft.Json;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class SurveyLogsResponseModel : ApiResponse
    {
        [JsonProperty(PropertyName = "items")]
        public SurveyLogResponseModel[] Logs { get; set; }
    }

    public class SurveyLogResponseModel
    {
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
