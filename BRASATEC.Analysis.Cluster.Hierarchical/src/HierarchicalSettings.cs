using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.Hierarchical
{
    /// <summary>
    /// Plain settings container; the report reads GroupSolutions for its tab order and its columns.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HierarchicalSettings : IHierarchicalSettings, IClusterMethodSettings, IClusterSeparationReportSettings
    {
        /// <summary>
        /// Gets or sets a list of group solutions to be calculated.
        /// </summary>
        /// <value>
        /// The group solutions.
        /// </value>
        public IList<int> GroupSolutions { get; set; }

        /// <summary>
        /// Gets or sets the linkage method.
        /// </summary>
        /// <value>
        /// The linkage method.
        /// </value>
        public HierarchicalLinkageMethod LinkageMethod { get; set; }

        /// <summary>
        /// When true, all output reports include each solution's Euclidean Cluster Separation (ECS)
        /// and Point Bi-serial (PBS) data transformations. Defaults to false.
        /// </summary>
        public bool ShowSeparationStatistics { get; set; }
    }
}
