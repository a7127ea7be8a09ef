/*
 * Exposes clustering input as a list of ClusterDataRecord with row IDs, variable labels and
 * variable info. The List-backed implementation rebuilds IDs in row order on every read and leaves
 * the two other properties null until assigned.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BRASATEC.Analysis.Cluster.Core
{
    [ExcludeFromCodeCoverage]
    public class ClusteringDataProvider : List<ClusterDataRecord>, IClusteringDataProvider
    {
        public ClusteringDataProvider()
        { }

        public ClusteringDataProvider(IList<ClusterDataRecord> records) : base(records)
        { }

        public IList<string> IDs { get { return this.Select((r) => r.ID).ToList(); } }

        public IList<string> VariableLabels { get; set; }

        public IList<ClusterVariableInfo> VariableInfo { get; set; }
    }

    public interface IClusteringDataProvider : IList<ClusterDataRecord>
    {
        IList<string> IDs { get; }
        IList<string> VariableLabels { get; }
        IList<ClusterVariableInfo> VariableInfo { get; }
    }
}
