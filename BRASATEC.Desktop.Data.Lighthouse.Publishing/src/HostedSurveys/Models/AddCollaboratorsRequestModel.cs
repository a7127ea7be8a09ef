/*
 * JSON bodies for the collaborator calls: the emails to add, the addresses accepted, and the
 * current owner with the collaborator list. The JSON names are fixed by the attributes.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models
{
    [ExcludeFromCodeCoverage]
    public class AddCollaboratorsRequestModel
    {
        /// <summary>
        /// Starts as an empty list, so a new request serializes an empty array rather than null.
        /// </summary>
        [JsonProperty("emails")]
        public List<string> Emails { get; set; } = new List<string>();
    }

    [ExcludeFromCodeCoverage]
    public class AddCollaboratorsResultModel
    {
        [JsonProperty("accepted")]
        public List<string> Accepted { get; set; } = new List<string>();
    }

    /// <summary>
    /// The owner's address and the addresses the hosted survey is shared with.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HostedSurveyCollaboratorsModel
    {
        /// <summary>
        /// May be absent from the response, so it is nullable, unlike the lists.
        /// </summary>
        [JsonProperty("owner")]
        public string? Owner { get; set; }

        [JsonProperty("collaborators")]
        public List<string> Collaborators { get; set; } = new List<string>();
    }
}
