/*
 * Newtonsoft.Json bodies for removing collaborators by email: the request lists the addresses, and
 * the result lists the ones removed.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models
{
    [ExcludeFromCodeCoverage]
    public class RemoveCollaboratorsRequestModel
    {
        [JsonProperty("emails")]
        public List<string> Emails { get; set; } = new List<string>();
    }

    [ExcludeFromCodeCoverage]
    public class RemoveCollaboratorsResultModel
    {
        /// <summary>
        /// Starts as an empty list, so a response without "removed" reads as nothing removed.
        /// </summary>
        [JsonProperty("removed")]
        public List<string> Removed { get; set; } = new List<string>();
    }
}
