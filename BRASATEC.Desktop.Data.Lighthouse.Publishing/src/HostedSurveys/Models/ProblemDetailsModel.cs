/*
 * Newtonsoft.Json model of a problem details error body, with title, detail, status code and
 * per-field validation messages.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models
{
    /// <summary>
    /// RFC 7807 problem details body returned by the service API.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ProblemDetailsModel
    {
        [JsonProperty("type")]
        public string? Type { get; set; }

        [JsonProperty("title")]
        public string? Title { get; set; }

        /// <summary>
        /// Defaults to 0 when the body leaves out "status".
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("detail")]
        public string? Detail { get; set; }

        /// <summary>
        /// Both the map and each message list may be null, so check each level before reading it.
        /// </summary>
        [JsonProperty("errors")]
        public Dictionary<string, List<string>?>? Errors { get; set; }
    }
}
