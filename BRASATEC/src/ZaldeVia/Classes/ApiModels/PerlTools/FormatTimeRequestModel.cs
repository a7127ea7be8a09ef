/*
 * Request for format_time, sending the int TimeStamp as in_time_stamp and TimeZoneId as
 * ms_timezone_id, with no study credentials.
 */
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools
{
    public class FormatTimeRequestModel : ApiRequest
    {
        public override string Action { get; } = "format_time";

        [WebFormProperty("in_time_stamp")]
        public int TimeStamp { get; set; }

        [WebFormProperty("ms_timezone_id")]
        public string TimeZoneId { get; set; }
    }
}
