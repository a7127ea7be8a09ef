/*
 * Adjustment settings: per-variable adjustments plus a row-centering flag.
 */
using System.Collections.Generic;

namespace BRASATEC.Analysis.Cluster.Core
{
    public interface IClusterDataAdjustmentSettings
    {
        IReadOnlyList<ClusterVariableAdjustment> VariableAdjustments { get; }
        bool RowCenter { get; }
    }
}
