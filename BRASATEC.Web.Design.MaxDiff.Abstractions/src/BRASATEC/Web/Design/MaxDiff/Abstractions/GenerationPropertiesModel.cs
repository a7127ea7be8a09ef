/*
 * Plain generation settings with no logic.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Web.Design.MaxDiff.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class GenerationPropertiesModel
    {
        public int VersionCount { get; set; }

        public int IterationCount { get; set; }

        /// <summary>
        /// Unlike the other ints here, which default to 0, this one defaults to -1.
        /// </summary>
        public int MaxDegreeOfParallelism { get; set; } = -1;

        public int RandomSeed { get; set; }

        /// <summary>
        /// Nullable, so null stays distinct from any number of seconds.
        /// </summary>
        public double? MaxDesignTimeInSeconds { get; set; }

        public bool PermitIndeterminate { get; set; }
    }
}
