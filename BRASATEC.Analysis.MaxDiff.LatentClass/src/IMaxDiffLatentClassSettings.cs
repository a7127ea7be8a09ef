/*
 * Describes the inputs to a latent class MaxDiff run: parallelism, group counts to solve,
 * replication count, iteration and convergence limits, constraints, scale constraint use and
 * random seed.
 */
namespace BRASATEC.Analysis.MaxDiff.LatentClass
{
  public interface IMaxDiffLatentClassSettings
  {
    int MaxDegreeOfParallelism { get; }
    int[] SolutionGroupSizes { get; }
    int ReplicationCount { get; }
    int MaxIterations { get; }
    double ConvergenceLimit { get; }
    int[][] Constraints { get; }
    bool UseScaleConstraints { get; }
    int RandomSeed { get; }
  }
}
