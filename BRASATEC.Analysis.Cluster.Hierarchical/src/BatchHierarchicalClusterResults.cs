/*
 * Holds the hierarchical clustering result for each group count in a batch, keyed by that number
 * of groups.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Analysis.Cluster.Core;

namespace BRASATEC.Analysis.Cluster.Hierarchical
{
    [ExcludeFromCodeCoverage]
   public class BatchHierarchicalClusterResults
    {
        public IDictionary<int, HierarchicalClusterResults> ResultsByGroupCount { get; set; }
   }
}
