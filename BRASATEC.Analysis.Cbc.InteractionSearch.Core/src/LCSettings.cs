/*
 * Fixed latent-class settings: one group size of 1, one replication, up to 100 iterations, a 1e-5
 * convergence limit and no constraints. Only parallelism comes from the caller.
 */
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Cbc.InteractionSearch.Core
{
    internal class LCSettings : ICbcLatentClassSettings
    {
        public int MaxDegreeOfParallelism { get; } = -1;

        public LCSettings(int maxDegreeOfParallelism)
        {
            MaxDegreeOfParallelism = maxDegreeOfParallelism;
        }

        public int[] SolutionGroupSizes => new[] { 1 };

        public int ReplicationCount => 1;

        public int MaxIterations => 100;

        public double ConvergenceLimit => 0.00001D;

        public bool EstimateNoneIfPresent => true;

        public IList<CbcConstraint> Constraints => null;


        // we don't need to rescale anything since we don't group ANYTHING
        public bool UseScaleConstraints => false;

        /// <summary>
        /// A constant seed, so any randomized start repeats on every run.
        /// </summary>
        public int RandomSeed => 1;
    }
}
