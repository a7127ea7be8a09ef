/*
 * Defines an estimation result that inherits its behavior from OperationResult and has a public
 * parameterless constructor.
 */
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.MaxDiff.LegacyHb.Abstractions
{
    public partial class MaxDiffHbEstimationResult : OperationResult
    {
        public MaxDiffHbEstimationResult() { }
    }
}
