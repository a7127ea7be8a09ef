using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Analysis.MaxDiff.LegacyHb
{
    /// <summary>
    /// Results from running the legacy HB estimator for MaxDiff.  
    /// Particularly for a normal multinomial logit (MNL) model.
    /// </summary>
    public class MaxDiffHbEstimationResult : OperationResult
    {
        /// <summary>
        /// The parameterless constructor leaves Utilities null and every number at zero until the
        /// estimator fills them in.
        /// </summary>
        public MaxDiffHbEstimationResult()
        {
        }

        public IMaxDiffUtilityProvider Utilities { get; set; }
        public int TotalIterations { get; set; }
        public double Fit { get; set; }
        public double IterationsPerSecond { get; set; }
    }
}
