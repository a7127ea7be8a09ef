using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.MaxDiff.LatentClass
{
    /// <summary>
    /// Wraps latent class MaxDiff estimation results in the shared operation result type.
    /// </summary>
    public class MaxDiffLatentClassEstimationResult : OperationResult<IMaxDiffLatentClassResults>
    {
        /// <summary>
        /// Starts as Success with null message and results; estimation sets them.
        /// </summary>
        public MaxDiffLatentClassEstimationResult()
            : base(OperationResultStatus.Success, (string)null, (IMaxDiffLatentClassResults)null)
        {
        }
    }
}
