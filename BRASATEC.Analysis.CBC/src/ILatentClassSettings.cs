/*
 * Declares the read-only inputs to a latent class run: parallelism, group sizes to solve,
 * replications, iteration and convergence limits, constraints and seed.
 */
using BRASATEC.Data.CBC;
using System.Collections.Generic;

namespace BRASATEC.Analysis.CBC
{
    public interface ILatentClassSettings
    {
        int MaxDegreeOfParallelism { get; }
        int[] SolutionGroupSizes { get; }
        int ReplicationCount { get; }
        int MaxIterations { get; }
        double ConvergenceLimit { get; }
        IEnumerable<Constraint> Constraints { get; }
        bool UseScaleConstraints { get; }
        int RandomSeed { get; }
    }
}
