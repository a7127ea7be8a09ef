/*
 * Operation result that carries IMaxDiffLatentClassResults; a new instance starts with Success
 * status and passes null for both other base arguments.
 */
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.MaxDiff.LatentClass.Abstractions;

public class MaxDiffLatentClassEstimationResult : OperationResult<IMaxDiffLatentClassResults>
{
    public MaxDiffLatentClassEstimationResult() : base(OperationResultStatus.Success, null, null) { }
}
