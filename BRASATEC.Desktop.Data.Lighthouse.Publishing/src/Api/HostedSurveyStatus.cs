/*
 * Snapshot of a hosted survey's live state: response counts, quota progress, whether it is open or
 * paused, and its public URL.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.Api
{
    [ExcludeFromCodeCoverage]
    public class HostedSurveyStatus
    {
        /// <summary>
        /// Starts as an empty list, so a status with no quotas can be enumerated without a null
        /// check unless a caller sets it to null.
        /// </summary>
        public IReadOnlyList<HostedSurveyQuota> Quotas { get; set; } = new List<HostedSurveyQuota>();

        public int Completes { get; set; }

        public int Incompletes { get; set; }

        public int Disqualifieds { get; set; }

        public bool IsOpen { get; set; }

        public bool IsPaused { get; set; }

        public string? SurveyUrl { get; set; }
    }
}
