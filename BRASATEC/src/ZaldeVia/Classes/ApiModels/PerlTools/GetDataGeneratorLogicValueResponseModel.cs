/*
 * Reply to get_data_generator_logic_value. With NullValueHandling.Include, a JSON null for
 * logic_value is assigned, which leaves LogicValue null.
 */
using Newtonsoft.Json;
using BRASATEC.ZaldeVia.Classes.ApiModels.AdminModule;

namespace BRASATEC.ZaldeVia.Classes.ApiModels.PerlTools
{
    public class GetDataGeneratorLogicValueResponseModel : ApiResponse
    {
        [JsonProperty(PropertyName = "logic_value", NullValueHandling = Newtonsoft.Json.NullValueHandling.Include)]
        public string LogicValue { get; set; }
    }
}
