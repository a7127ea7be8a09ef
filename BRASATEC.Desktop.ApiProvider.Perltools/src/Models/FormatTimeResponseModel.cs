/*
 * Holds the result of a formatting call. Newtonsoft.Json maps FormattedTime to and from the JSON
 * property "formatted_time".
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    [ExcludeFromCodeCoverage]
    public class FormatTimeResponseModel : ApiResponse
    {
        [JsonProperty(PropertyName = "formatted_time")]
        public string FormattedTime { get; set; }
    }
}
