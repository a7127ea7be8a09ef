/*
 * Supplies fixed latent class settings for a single run: one group, one replication, at most 100
 * iterations, no constraints and seed 1; only the degree of parallelism comes from the caller.
 */
using DNA = System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using BRASATEC.Analysis.Cbc.LatentClass;
using BRASATEC.Analysis.Cbc.Constraints;

namespace BRASATEC.Analysis.Cbc.InteractionSearch
{
    [DNA.ExcludeFromCodeCoverage]
    internal class LCSettings : ICbcLatentClassSettings
    {
        public int MaxDegreeOfParallelism { get; } = -1;

        /// <summary>
        /// The constructor always overwrites the -1 initializer, so the value passed in is the one
        /// used.
        /// </summary>
        public LCSettings(int maxDegreeOfParallelism)
        {
            MaxDegreeOfParallelism = maxDegreeOfParallelism;
        }

        public int[] SolutionGroupSizes => new[] { 1 };

        public int ReplicationCount => 1;

        public int MaxIterations => 100;

        public double ConvergenceLimit => 0.00001;

        public bool EstimateNoneIfPresent => true;

        public IList<CbcConstraint> Constraints => null;

        public bool UseScaleConstraints => false;

        public int RandomSeed => 1;
    }
}
