/*
 * JSON bodies for creating a hosted survey, which ties it to a project ID and a CAPI flag, and for
 * editing one, which changes only its name.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models
{
    [ExcludeFromCodeCoverage]
    public class CreateHostedSurveyRequestModel
    {
        [JsonProperty("hostedSurveyName")]
        public string? HostedSurveyName { get; set; }

        /// <summary>
        /// Serialized as a GUID string under this name.
        /// </summary>
        [JsonProperty("lighthouseProjectId")]
        public Guid LighthouseProjectId { get; set; }

        [JsonProperty("capiEnabled")]
        public bool CapiEnabled { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class EditHostedSurveyRequestModel
    {
        [JsonProperty("hostedSurveyName")]
        public string? HostedSurveyName { get; set; }
    }
}
