/*
 * Options for a latent class run: parallelism, which group counts to solve, replications,
 * iteration and convergence limits, and constraints.
 */
namespace BRASATEC.Analysis.MaxDiff.LatentClass.Abstractions;

public interface IMaxDiffLatentClassSettings
{
    int MaxDegreeOfParallelism { get; }
    int[] SolutionGroupSizes { get; }
    int ReplicationCount { get; }
    int MaxIterations { get; }
    double ConvergenceLimit { get; }
    int[][]? Constraints { get; }
    bool UseScaleConstraints { get; }
    int RandomSeed { get; }
}
