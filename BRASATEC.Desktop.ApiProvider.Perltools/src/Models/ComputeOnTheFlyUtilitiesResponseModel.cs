using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using BRASATEC.Desktop.LocalServer.Perl.Models;

namespace BRASATEC.Desktop.ApiProvider.Perltools.Models
{
    /// <summary>
    /// Lighthouse Studio QPLOCAL Compute Preview Utilities Response Model
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ComputeOnTheFlyUtilitiesResponseModel : ApiResponse
    {
        /// <summary>
        /// Gets or sets Utilities
        /// </summary>
        [JsonProperty(PropertyName = "utilities")]
        public MaxDiffOnTheFlyResult OnTheFlyResult { get; set; }
    }

    /// <summary>
    /// Formats time interval
    /// Response Model
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FormatTimeIntervalResponseModel : ApiResponse
    {
        /// <summary>
        /// Gets or sets FormattedInterval
        /// </summary>
        [JsonProperty(PropertyName = "formatted_interval")]
        public string FormattedInterval { get; set; }
    }

    /// <summary>
    /// MaxDiff On The Fly Result
    /// Response Model
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MaxDiffOnTheFlyResult
    {
        /// <summary>
        /// Gets or sets ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets Utilities
        /// </summary>
        public double[] Utilities { get; set; }

        /// <summary>
        /// Gets or sets Ranks
        /// </summary>
        public int[] Ranks { get; set; }

        /// <summary>
        /// Gets or sets RLH
        /// </summary>
        public double RLH { get; set; }

        /// <summary>
        /// Gets or sets RSQ
        /// </summary>
        public double RSQ { get; set; }
    }
}
