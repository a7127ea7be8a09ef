/*
 * JSON model of a hosted survey as the service API returns it. Newtonsoft.Json maps each property
 * to the camelCase field named in its attribute.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models
{
    [ExcludeFromCodeCoverage]
    public class HostedSurveyModel
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("hostedSurveyName")]
        public string? HostedSurveyName { get; set; }

        /// <summary>
        /// A missing field leaves Guid.Empty, not null.
        /// </summary>
        [JsonProperty("lighthouseProjectId")]
        public Guid LighthouseProjectId { get; set; }

        [JsonProperty("createdDate")]
        public DateTimeOffset CreatedDate { get; set; }

        /// <summary>
        /// Newtonsoft.Json reads the enum from either a number or a matching member name.
        /// </summary>
        [JsonProperty("status")]
        public HostedSurveyDeploymentStatus Status { get; set; }

        [JsonProperty("deploymentError")]
        public string? DeploymentError { get; set; }

        [JsonProperty("capiEnabled")]
        public bool CapiEnabled { get; set; }

        [JsonProperty("capiAccessCode")]
        public string? CapiAccessCode { get; set; }

        /// <summary>
        /// Nullable, so a missing or null value stays null and doesn't turn into
        /// DateTimeOffset.MinValue.
        /// </summary>
        [JsonProperty("lastPublishTime")]
        public DateTimeOffset? LastPublishTime { get; set; }

        [JsonProperty("lastUserWhoPublished")]
        public string? LastUserWhoPublished { get; set; }
    }
}
