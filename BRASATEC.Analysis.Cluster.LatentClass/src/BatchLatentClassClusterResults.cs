using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Analysis.Cluster.LatentClass
{
    /// <summary>
    /// Contains the <see cref="LatentClassClusterResults"/> of a batch <see cref="LatentClassCluster"/> run.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BatchLatentClassClusterResults
    {
        /// <summary>
        /// Gets or sets the dictionary that maps the number of groups to <see cref="LatentClassClusterResults"/> objects.
        /// </summary>
        public IDictionary<int, LatentClassClusterResults> ResultsByGroupCount { get; set; }
    }
}
