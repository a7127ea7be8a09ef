/*
 * Reply to new_errors_exist; the JSON field exists fills NewLogsExist.
 */
using Newtonsoft.Json;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class NewErrorsExistResponseModel : ApiResponse
    {
        [JsonProperty(PropertyName = "exists")]
        public bool NewLogsExist { get; set; }
    }
}
