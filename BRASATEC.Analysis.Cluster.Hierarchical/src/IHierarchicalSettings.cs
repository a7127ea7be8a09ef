using System.Collections.Generic;
using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.Hierarchical
{
    /// <summary>
    /// Read-only view of the settings used when generating the report.
    /// </summary>
    public interface IHierarchicalSettings : IClusterMethodSettings, IClusterSeparationReportSettings
    {
        /// <summary>
        /// Gets a list of group solutions to be calculated.
        /// </summary>
        /// <value>
        /// The group solutions.
        /// </value>
        IList<int> GroupSolutions { get; }

        /// <summary>
        /// Gets the linkage method.
        /// </summary>
        /// <value>
        /// The linkage method.
        /// </value>
        HierarchicalLinkageMethod LinkageMethod { get; }
    }
}
