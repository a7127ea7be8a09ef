/*
 * Read-only settings for an empirical Bayes run: parallelism, solution group sizes, lambda and
 * parameter cutoff, iteration and convergence limits, and constraints as jagged integer arrays.
 */
namespace BRASATEC.Analysis.MaxDiff
{
    public interface IEmpiricalBayesSettings
    {
        int MaxDegreeOfParallelism { get; }
        int[] SolutionGroupSizes { get; }
        double Lambda { get; }
        double ParameterCutoff { get; }
        int MaxIterations { get; }
        double ConvergenceLimit { get; }

        int[][] Constraints { get; }
    }
}
