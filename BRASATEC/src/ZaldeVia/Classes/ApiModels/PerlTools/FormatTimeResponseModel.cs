/*
 * Reply to format_time; formatted_time fills FormattedTime, which stays null if the field is
 * absent.
 */
using Newtonsoft.Json;
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools
{
    public class FormatTimeResponseModel : ApiResponse
    {
        [JsonProperty(PropertyName = "formatted_time")]
        public string FormattedTime { get; set; }
    }
}
