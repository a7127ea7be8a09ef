using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.MaxDiff.LegacyHb.Abstractions
{
    /// <summary>
    /// Outcome of MaxDiff hierarchical Bayes estimation; success or failure comes from
    /// OperationResult.
    /// </summary>
    public partial class MaxDiffHbEstimationResult: OperationResult
    {
    }
}
