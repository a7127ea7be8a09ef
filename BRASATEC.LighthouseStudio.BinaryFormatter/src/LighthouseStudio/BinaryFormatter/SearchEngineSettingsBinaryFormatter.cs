/*
 * Holds search settings, most of them with defaults from property initializers, so a new instance
 * starts with 100 reported sets, 10 grid replications, 5 to 100 generations and a population of
 * 300. Objectives is an array of flag enum values. ObjectiveLimits pairs one objective with
 * minimum and maximum bounds that are kept as strings.
 */
using BRASATEC.Shared.SpecializedDictionaries;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    public class SearchEngineSettingsBinaryFormatter
    {
        public SensitivityMethodBinaryFormatter SensitivityMethod { get; set; }
        public SearchAlgorithmBinaryFormatter SearchAlgorithm { get; set; }

        /// <summary>
        /// Each element is itself a flags value, so a single entry can combine several objectives.
        /// </summary>
        public ObjectiveFunctionBinaryFormatter[] Objectives { get; set; }
        public ObjectiveLimit[] ObjectiveLimits { get; set; }
        public string[] IncludedStaticOptions { get; set; }
        public bool LimitResults { get; set; } = true;
        public int SetsToReport { get; set; } = 100;
        public int GridReplications { get; set; } = 10;
        public int MinGenerations { get; set; } = 5;
        public int MaxGenerations { get; set; } = 100;
        public int ConvergenceGenerations { get; set; } = 5;
        public double ConvergenceImprovementPercent { get; set; } = 0.005;
        public int PopulationSize { get; set; } = 300;
        public double MutationRate { get; set; } = 0.5;
        public int RandomSeed { get; set; } = 1;

        public bool UseCustomInitialPopulation { get; set; }
        /// <summary>
        /// This has no initializer, so it stays null until assigned, whatever
        /// UseCustomInitialPopulation says.
        /// </summary>
        public MultikeyDictionary<int, double>[] CustomInitialPopulation { get; set; }
        public bool UseTargetedInitialPopulation { get; set; }

        #region Nested Types

        /// <summary>
        /// Each limit ties one objective value to string bounds, with PerUnit as a separate switch.
        /// </summary>
        public class ObjectiveLimit
        {
            public ObjectiveFunctionBinaryFormatter Objective { get; set; }
            public bool PerUnit { get; set; }
            public string Minimum { get; set; }  // XML long limits exceeding precision of double
            public string Maximum { get; set; }  // XML long limits exceeding precision of double
        }

        #endregion
    }
}
