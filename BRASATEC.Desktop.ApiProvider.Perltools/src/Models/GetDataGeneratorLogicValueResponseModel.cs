using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.LocalServer.Perl.Models;
using Newtonsoft.Json;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    /// <summary>
    /// Get Data Generator Logic Value Response Model
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GetDataGeneratorLogicValueResponseModel : ApiResponse
    {
        /// <summary>
        /// Gets or sets LogicValue
        /// </summary>
        [JsonProperty(PropertyName = "logic_value", NullValueHandling = NullValueHandling.Include)]
        public string LogicValue { get; set; }
    }
}
