using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Design.Cbc.TestDesign.Core
{
    /// <summary>
    /// Holds the checks on one test design; the extension methods read the frequencies, while the
    /// legacy efficiency figures and flag are stored only.
    /// </summary>
    public class CbcTestDesignResultsModel
    {
        /// <summary>
        /// A count of the number of versions of the design
        /// </summary>
        public int VersionCount { get; set; }

        /// <summary>
        /// A count of the number of total tasks
        /// </summary>
        public int TotalTasks { get; set; }

        /// <summary>
        /// A count of the number of concepts per task
        /// </summary>
        public int ConceptsPerTask { get; set; }

        /// <summary>
        /// A count of the number of attributes
        /// </summary>
        public int AttributeCount { get; set; }

        /// <summary>
        /// Keyed by attribute and level; the two-way matrix is sized from the entry count here, so
        /// it must hold one entry per level.
        /// </summary>
        public Dictionary<(int attributeId, int level), int> OneWayFrequencies { get; set; }

        /// <summary>
        /// The 1 way frequencies as a vector
        /// </summary>
        public int[] OneWayFrequenciesVector =>
            OneWayFrequencies
            .OrderBy(kv => kv.Key.attributeId)
            .ThenBy(kv => kv.Key.level)
            .Select(kv => kv.Value)
            .ToArray();

        /// <summary>
        /// Expected to hold every ordered pair of levels, including same-attribute pairs, so its
        /// count equals the square of the one-way count.
        /// </summary>
        public Dictionary<(int attIndex1, int level1, int attIndex2, int level2), int> TwoWayFrequencies { get; set; }

        /// <summary>
        /// Legacy approximations on design efficiency
        /// </summary>
        public Dictionary<(int attributeId, int level), CbcTestDesignLevelEfficiencyInfo> LegacyEfficiencies { get; set; }

        /// <summary>
        /// Is the design legacy illconditioned
        /// </summary>
        public bool IsLegacyIllConditioned { get; set; }

        /// <summary>
        /// Logit Results
        /// </summary>
        public ICbcLatentClassResults LogitResults { get; set; }
    }
}
