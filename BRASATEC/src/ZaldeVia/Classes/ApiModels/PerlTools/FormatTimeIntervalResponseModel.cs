/*
 * Reply to format_time_interval; the formatted_interval string fills FormattedInterval.
 */
using Newtonsoft.Json;
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools
{
    public class FormatTimeIntervalResponseModel : ApiResponse
    {
        [JsonProperty(PropertyName = "formatted_interval")]
        public string FormattedInterval { get; set; }
    }
}
