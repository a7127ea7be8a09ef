/*
 * Plain data classes with no logic hold a conjoint scenario's settings. ConjointScenarioSettings
 * owns one instance each of the randomized first-choice, share-of-preference, external-effects,
 * search and willingness-to-pay settings, and the external-effects settings own the multi-store
 * settings in turn. Every collection and nested settings object starts as an empty instance,
 * except SearchEngineSettings.CustomInitialPopulation and
 * WillingnessToPaySettings.WtpAltSpecTargetPrices, which start null. Strings start null and enums
 * start at their zero value. Every number starts at zero except Exponent, which starts at 1.0.
 */
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Shared.SpecializedCollections;

namespace BRASATEC.Analysis.Simulation.Conjoint.Abstractions
{
    /// <summary>
    /// Everything a scenario needs besides its options: the simulation method and the settings of
    /// each method, searches, segments and willingness to pay. The nested settings objects always
    /// exist, so loaders can fill them in place.
    /// </summary>
    public class ConjointScenarioSettings
    {
        public SimulationMethod SimulationMethod { get; set; }
        public bool SaveIndividualResults { get; set; }
        /// <summary>
        /// The only number in these settings that starts non-zero, so a loaded scenario that never
        /// sets it keeps an exponent of 1.0.
        /// </summary>
        public double Exponent { get; set; } = 1.0;
        public string WeightingVariable { get; set; }

        /// <summary>
        /// Each nested object also has a public setter, so a loader may replace the default
        /// instance; anything still holding the old instance then sees none of the later changes.
        /// </summary>
        public RandomizedFirstChoiceSettings RFCSettings { get; set; } = new RandomizedFirstChoiceSettings();
        public ShareOfPreferenceSettings SoPSettings { get; set; } = new ShareOfPreferenceSettings();
        public ExternalEffectsSettings ExternalEffectsSettings { get; set; } = new ExternalEffectsSettings();
        public SearchEngineSettings SearchSettings { get; set; } = new SearchEngineSettings();
        public WillingnessToPaySettings WtpSettings { get; set; } = new WillingnessToPaySettings();

        public SegmentationAnalysisMethod SegmentationAnalysisMethod { get; set; }
        public SerializableDictionary<string, string[]> SegmentationVariables { get; set; } = new SerializableDictionary<string, string[]>();
        public SerializableDictionary<string, string[]> NettedShareVariables { get; set; } = new SerializableDictionary<string, string[]>();

        /// <summary>
        /// Kept separate from SearchSettings.Objectives; nothing in these classes copies one to the
        /// other.
        /// </summary>
        public ObjectiveFunction[] ReportObjectives { get; set; } = new ObjectiveFunction[0];
    }

    public class RandomizedFirstChoiceSettings
    {
        public bool AutoComputeIterations { get; set; }
        public int IterationsPerRespondent { get; set; }
        public bool AutoCalibrateAttributeError { get; set; }
        public double AttributeErrorMultiplier { get; set; }
        /// <summary>
        /// Starts as an empty array rather than null, so it can be enumerated without a check.
        /// </summary>
        public int[] AttributesUsingCorrelatedError { get; set; } = new int[0];
        public bool ApplyProductError { get; set; }
        public double ProductErrorMultiplier { get; set; }
    }

    public class ShareOfPreferenceSettings
    {
        public bool UseProductLimit { get; set; }
        public int ProductLimit { get; set; }
    }

    public class ExternalEffectsSettings
    {
        public bool UseShareAdjustment { get; set; }
        public ShareAdjustmentMethod ShareAdjustmentMethod { get; set; }
        /// <summary>
        /// These three arrays start empty, and nothing here ties their lengths to each other or to
        /// the number of options.
        /// </summary>
        public double[] MultiplierAdjustments { get; set; } = new double[0];
        public double[] UtilityAdjustments { get; set; } = new double[0];
        public double[] TargetShares { get; set; } = new double[0];
        public bool UseMultistore { get; set; }
        /// <summary>
        /// Exists even while UseMultistore is false, because it is created together with the
        /// object.
        /// </summary>
        public MultiStoreSimulatorSettings MultiStoreSettings { get; set; } = new MultiStoreSimulatorSettings();
        public bool UseProductAwareness { get; set; }
        public SerializableDictionary<string, bool[]> RespondentProductAwareness { get; set; } = new SerializableDictionary<string, bool[]>();
    }

    public class MultiStoreSimulatorSettings
    {
        public enum DataType
        {
            Granular,
            Marginal,
        }

        /// <summary>
        /// Starts as Granular, the enum's first member (value 0).
        /// </summary>
        public DataType Type { get; set; }
        public int TripCount { get; set; }
        public float[] MarginalProductAvailability { get; set; } = new float[0];
        public string[] StoreLabels { get; set; } = new string[0];
        /// <summary>
        /// A jagged array: the default has no rows, and each row, once set, may have its own
        /// length.
        /// </summary>
        public bool[][] StoreAvailability { get; set; } = new bool[0][];
        public float[] StoreHitProbability { get; set; } = new float[0];
        public bool UseRespondentStoreHitProbabilities { get; set; }
        public SerializableDictionary<string, float[]> RespondentStoreHitProbabilities { get; set; } = new SerializableDictionary<string, float[]>();
    }

    public class SearchEngineSettings
    {
        public SensitivityMethod SensitivityMethod { get; set; }
        public SearchAlgorithm SearchAlgorithm { get; set; }
        public ObjectiveFunction[] Objectives { get; set; } = new ObjectiveFunction[0];
        public ObjectiveLimit[] ObjectiveLimits { get; set; } = new ObjectiveLimit[0];
        public bool LimitResults { get; set; }
        public int SetsToReport { get; set; }
        public string[] IncludedStaticOptions { get; set; } = new string[0];
        public int GridReplications { get; set; }
        public int MinGenerations { get; set; }
        public int MaxGenerations { get; set; }
        public int ConvergenceGenerations { get; set; }
        public double ConvergenceImprovementPercent { get; set; }
        public int PopulationSize { get; set; }
        public double MutationRate { get; set; }
        public int RandomSeed { get; set; }
        public bool UseCustomInitialPopulation { get; set; }
        /// <summary>
        /// Starts null, unlike the other arrays in these settings, so check it before reading, even
        /// when UseCustomInitialPopulation is true.
        /// </summary>
        public MultiKeyDictionary<int, double>[] CustomInitialPopulation { get; set; }
        public bool UseTargetedInitialPopulation { get; set; }
    }

    /// <summary>
    /// A bound on one objective; the bounds are kept as entered (text), per unit or in total.
    /// </summary>
    public class ObjectiveLimit
    {
        public ObjectiveFunction Objective { get; set; }
        public bool PerUnit { get; set; }
        /// <summary>
        /// Both bounds stay as entered text and start null when nothing was entered; turning them
        /// into numbers is left to the code that reads them.
        /// </summary>
        public string Minimum { get; set; }
        public string Maximum { get; set; }
    }

    public class WillingnessToPaySettings
    {
        public int WtpProductIndex { get; set; }
        public int NumberOfCompetitiveSets { get; set; }
        public bool UseBootstrapSamples { get; set; }
        public int BootstrapSampleCount { get; set; }
        public int BootstrapCompetitiveSetsPerSample { get; set; }
        public int RandomSeed { get; set; }
        public bool UseCustomReferenceLevels { get; set; }
        public SerializableDictionary<int, double> CustomReferenceLevels { get; set; } = new SerializableDictionary<int, double>();
        /// <summary>
        /// Starts null, unlike CustomReferenceLevels above, which starts as an empty dictionary.
        /// </summary>
        public WtpAltSpecTargetPrice[] WtpAltSpecTargetPrices { get; set; }
        public int ExtrapolationAttemptCount { get; set; }
        public WtpExtrapolationStrategy ExtrapolationStrategy { get; set; }
        public int RejectionFaultLimitMultiple { get; set; }
        public int BinarySearchMaxIterations { get; set; }
        public double BinarySearchTolerance { get; set; }
    }

    /// <summary>
    /// For an alternative-specific level of the WTP product, the price attribute to move.
    /// </summary>
    public class WtpAltSpecTargetPrice
    {
        public int Attribute { get; set; }
        public int Level { get; set; }
        public int TargetPriceAttribute { get; set; }
    }
}
