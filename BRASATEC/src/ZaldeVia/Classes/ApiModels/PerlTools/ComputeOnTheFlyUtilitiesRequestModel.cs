/*
 * Request for compute_on_the_fly_utilities. It extends ApiRequest directly, so no study name or
 * admin credentials are sent. A null RespondentNumber is written as an empty value, and
 * NumberOfItems and Seed are always written.
 */
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools
{
    public class ComputeOnTheFlyUtilitiesRequestModel : ApiRequest
    {
        public override string Action { get; } = "compute_on_the_fly_utilities";

        [WebFormProperty("respnum")]
        public string RespondentNumber { get; set; }

        [WebFormProperty("task_info")]
        public string TaskInfo { get; set; }

        [WebFormProperty("num_items")]
        public int NumberOfItems { get; set; }

        [WebFormProperty("seed")]
        public int Seed { get; set; }
    }
}
