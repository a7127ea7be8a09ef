/*
 * Settings for a designer run: version and iteration counts, seed, weights, parallelism,
 * permitting indeterminate results, early breakout with its minimum time, and a maximum design
 * time.
 */
using System.Collections.Generic;

namespace BRASATEC.Design.MaxDiff.Abstractions
{
    public class MaxDiffGenerationSettings
    {
        public int VersionCount { get; set; }
        public int IterationCount { get; set; } 

        public int RandomSeed { get; set; }

        public IList<double> Weights { get; set; }

        public int MaxDegreeOfParallelism { get; set; } = -1;

        public bool PermitIndeterminate { get; set; }

        public bool AllowEarlyBreakout { get; set; }

        public double? EarlyBreakoutMinimumTime { get; set; } = 0.1;
        public double? MaxDesignTime { get; set; }
    }
}
