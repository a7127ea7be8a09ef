using System;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys
{
    /// <summary>
    /// Limits and conventions of the hosted surveys REST API.
    /// </summary>
    public static class HostedSurveysApiLimits
    {
        /// <summary>Resource root, relative to the service base URL.</summary>
        public const string BasePath = "hostedSurveys";

        /// <summary>
        /// API version sent on every request.
        /// </summary>
        public const string ApiVersion = "1.0";

        /// <summary>Name of the header that carries the API version.</summary>
        public const string ApiVersionHeaderName = "Api-Version";

        /// <summary>
        /// Maximum length of a hosted survey's name.
        /// </summary>
        public const int MaximumNameLength = 128;

        /// <summary>Maximum upload archive size, in bytes.</summary>
        public const long MaximumUploadBytes = 50 * 1024 * 1024;

        /// <summary>How long a deleted survey is retained before it is permanently removed.</summary>
        public const int DeletionRetentionDays = 90;
    }
}
