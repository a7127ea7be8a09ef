/*
 * Base reply read from JSON, where result maps to IsSuccess and error maps to Error; every
 * response model extends it.
 */
using Newtonsoft.Json;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule
{
    public class ApiResponse
    {
        [JsonProperty(PropertyName = "result")]
        public bool IsSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public string Error { get; set; }
    }
}
