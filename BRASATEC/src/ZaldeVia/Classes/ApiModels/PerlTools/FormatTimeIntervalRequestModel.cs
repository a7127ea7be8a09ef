/*
 * Request for format_time_interval. Action is a computed getter instead of an initialized
 * property, and it serializes the same way.
 */
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools
{
    public class FormatTimeIntervalRequestModel : ApiRequest
    {
        public override string Action
        {
            get { return "format_time_interval"; }
        }

        [WebFormProperty("interval")]
        public int Interval { get; set; }
    }
}
