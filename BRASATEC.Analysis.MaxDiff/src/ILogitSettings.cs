/*
 * Read-only logit settings: step value, iteration and convergence limits, constraints, and whether
 * to display the covariance matrix.
 */
namespace BRASATEC.Analysis.MaxDiff
{
	// Estimation module interfaces.
	public interface ILogitSettings
	{
		double StepValue { get; }
		int MaxIterations { get; }
		double ConvergenceLimit { get; }

		int[][] Constraints { get; }
		bool DisplayCovarianceMatrix { get; }
	}
}
