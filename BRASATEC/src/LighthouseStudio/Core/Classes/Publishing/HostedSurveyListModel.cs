using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models
{
    /// <summary>
    /// The listing returned by the hosted surveys API: the surveys the user owns and, apart from
    /// them, the surveys others own and share with the user.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HostedSurveyListModel
    {
        [JsonProperty("ownedSurveys")]
        public List<HostedSurveyListItemModel> OwnedSurveys { get; set; } = new List<HostedSurveyListItemModel>();

        [JsonProperty("collaboratedSurveys")]
        public List<HostedSurveyListItemModel> CollaboratedSurveys { get; set; } = new List<HostedSurveyListItemModel>();
    }

    /// <summary>
    /// One survey of the listing; the detail call (<see cref="HostedSurveyModel"/>) gives the rest.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HostedSurveyListItemModel
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("hostedSurveyName")]
        public string? HostedSurveyName { get; set; }

        [JsonProperty("lighthouseProjectId")]
        public Guid LighthouseProjectId { get; set; }

        [JsonProperty("status")]
        public HostedSurveyDeploymentStatus Status { get; set; }
    }
}
