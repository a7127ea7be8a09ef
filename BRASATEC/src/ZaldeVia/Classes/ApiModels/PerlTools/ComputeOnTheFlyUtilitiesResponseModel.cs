/*
 * Reply to compute_on_the_fly_utilities; the utilities JSON object is deserialized into a
 * MaxDiffOnTheFlyResult.
 */
using Newtonsoft.Json;
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools
{
    public class ComputeOnTheFlyUtilitiesResponseModel : ApiResponse
    {
        [JsonProperty(PropertyName = "utilities")]
        public MaxDiffOnTheFlyResult OnTheFlyResult { get; set; }
    }
}
