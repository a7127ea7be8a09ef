/*
 * JSON model in which 'result' maps to IsSuccess and 'error' to Error under Newtonsoft.Json.
 */
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;


namespace BRASATEC.Desktop.LocalServer.Perl.Models {
  [ExcludeFromCodeCoverage]
  public class ApiResponse {
    [JsonProperty(PropertyName = "result")]
    public bool IsSuccess { get; set; }

    [JsonProperty(PropertyName = "error")]
    public string Error { get; set; }
  }
}
