/*
 * Holds one exercise's simulator setup (price, design-constraint and holdout info, scenarios and
 * extra settings) plus a dictionary of utility runs keyed by label, and converts it to and from a
 * flat string dictionary. ToSettingsDictionary builds composite keys from the caller's key and a
 * member name, and hands the price, constraint and scenario parts to their serialization wrappers.
 * It then writes a run count and delegates each run under Run1, Run2 and so on.
 * LoadFromSettingsDictionary reverses this, rebuilding a part only when some stored key starts
 * with that part's prefix. It then re-creates the runs, giving each a back-reference to this
 * adapter and keying it by its own ExerciseLabel.
 */
namespace BRASATEC.ZaldeVia.ChoiceSimulator
{
    using System.Collections.Generic;
    using System.Linq;
    using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
    using BRASATEC.Analysis.Simulation.Conjoint.Core;
    using BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization;
    using BRASATEC.Extensions.Core;
    using BRASATEC.Shared.Serialization.Dictionary;
    using BRASATEC.Shared.SpecializedCollections;

    /// <summary>
    /// Keys are run labels; on load each run is stored under the ExerciseLabel it reads back, not
    /// under a key written by this class.
    /// </summary>
    public class ChoiceSimulatorExerciseAdapter :
        Dictionary<string, ChoiceSimulatorUtilityRunAdapter>,
        ISerializeSettings
    {
        // --- ctors --------------------------------------------------------------

        public ChoiceSimulatorExerciseAdapter()
        {
            // Every part starts non-null, so serialization and load can dereference them without
            // null checks.
            this.ReadOnlyConditionalPriceInfo = new ConditionalPriceInfo();
            this.ConditionalPriceInfo = new ConditionalPriceInfo();
            this.PricingInfo = new PricingInfo();
            this.ReadOnlyDesignConstraintInfo = new DesignConstraintInfo();
            this.DesignConstraintInfo = new DesignConstraintInfo();
            this.ReadOnlyHoldoutTaskInfo = new HoldoutTaskInfo();
            this.HoldoutTaskInfo = new HoldoutTaskInfo();
            this.Scenarios = new List<IConjointScenario>();
            this.AdditionalSettings = new SerializableDictionary<string, string>();
        }

        // --- properties ---------------------------------------------------------

        public ConditionalPriceInfo ReadOnlyConditionalPriceInfo { get; set; }

        public ConditionalPriceInfo ConditionalPriceInfo { get; set; }

        public IPricingInfo PricingInfo { get; set; }

        public IDesignConstraintInfo ReadOnlyDesignConstraintInfo { get; set; }

        public IDesignConstraintInfo DesignConstraintInfo { get; set; }

        public IHoldoutTaskInfo ReadOnlyHoldoutTaskInfo { get; set; }

        public IHoldoutTaskInfo HoldoutTaskInfo { get; set; }

        public IList<IConjointScenario> Scenarios { get; set; }

        public IDictionary<string, string> AdditionalSettings { get; set; }

        // --- methods ------------------------------------------------------------

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // get all values to save

            var settings = new Dictionary<string, string> { { SerializationSettingHelpers.CreateKey([key, "Version"]), "1" } };

            // `?.Any() == true` treats null and empty alike: both skip the block, so no keys are
            // written and a later load keeps the constructor's empty default.
            if (this.ReadOnlyConditionalPriceInfo?.Any() == true)
            {
                var priceInfo =
                    new ConditionalPriceInfoSerializationWrapper { ConditionalPriceInfo = this.ReadOnlyConditionalPriceInfo };
                // The wrapper's keys are nested under key plus the member name, which is the same
                // prefix the load side tests with StartsWith.
                settings.AddRange(priceInfo.ToSettingsDictionary(
                    SerializationSettingHelpers.CreateKey([key, nameof(this.ReadOnlyConditionalPriceInfo)]), dependencies));
            }

            if (this.ConditionalPriceInfo?.Any() == true)
            {
                var priceInfo =
                    new ConditionalPriceInfoSerializationWrapper { ConditionalPriceInfo = this.ConditionalPriceInfo };
                settings.AddRange(priceInfo.ToSettingsDictionary(
                    SerializationSettingHelpers.CreateKey([key, nameof(this.ConditionalPriceInfo)]), dependencies));
            }

            if (this.PricingInfo?.Any() == true)
            {
                var priceInfo = new PricingInfoSerializationWrapper { PricingInfo = this.PricingInfo };
                settings.AddRange(priceInfo.ToSettingsDictionary(
                    SerializationSettingHelpers.CreateKey([key, nameof(this.PricingInfo)]), dependencies));
            }

            // Unlike the price parts, design constraints only need to be non-null, so an empty
            // instance is still handed to the wrapper and serialized.
            if (this.ReadOnlyDesignConstraintInfo != null)
            {
                var designConstraintInfo =
                    new DesignConstraintsInfoSerializationWrapper<AlternativeSpecificRuleInfo, ProhibitedCombinationInfo, NullLevelProhibitionInfo>
                    {
                        DesignConstraints = this.ReadOnlyDesignConstraintInfo
                    };
                settings.AddRange(designConstraintInfo.ToSettingsDictionary(
                    SerializationSettingHelpers.CreateKey([key, nameof(this.ReadOnlyDesignConstraintInfo)]), dependencies));
            }

            if (this.DesignConstraintInfo != null)
            {
                var designConstraintInfo =
                    new DesignConstraintsInfoSerializationWrapper<AlternativeSpecificRuleInfo, ProhibitedCombinationInfo, NullLevelProhibitionInfo>
                    {
                        DesignConstraints = this.DesignConstraintInfo
                    };
                settings.AddRange(designConstraintInfo.ToSettingsDictionary(
                    SerializationSettingHelpers.CreateKey([key, nameof(this.DesignConstraintInfo)]), dependencies));
            }

            // Scenarios are wrapped as ConjointScenario items, so loading rebuilds that concrete
            // type whatever IConjointScenario implementations were stored.
            if (this.Scenarios?.Any() == true)
            {
                var scenarioInfo =
                    new ScenarioListSerializationWrapper<ConjointScenario> { Scenarios = this.Scenarios };
                settings.AddRange(scenarioInfo.ToSettingsDictionary(
                    SerializationSettingHelpers.CreateKey([key, nameof(this.Scenarios)]), dependencies));
            }

            if (this.AdditionalSettings != null)
            {
                settings.Serialize(SerializationSettingHelpers.CreateKey([key, nameof(this.AdditionalSettings)]), this.AdditionalSettings);
            }

            // RunCount is written even when it is zero, so a reload finds 0 and adds no runs.
            settings[SerializationSettingHelpers.CreateKey([key, "RunCount"])] = this.Count.Serialize();

            if (this.Count > 0)
            {
                // Runs are numbered from 1 in dictionary enumeration order; for example, three
                // runs become Run1 to Run3 whatever their labels, so the label must travel inside
                // each run's own settings.
                for (int i = 0; i < this.Count; ++i)
                {
                    var runKey = SerializationSettingHelpers.CreateKey([key, $"Run{i + 1}"]);
                    settings.AddRange(this.Values.ElementAt(i).ToSettingsDictionary(runKey, dependencies));
                }
            }

            return settings;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            // get the version, not currently used
            settings.GetString(SerializationSettingHelpers.CreateKey([key, "Version"]), string.Empty);

            // A part is rebuilt only if at least one key starts with its prefix; otherwise the
            // current value, usually the constructor default, is kept.
            if (settings.Keys.Any(k => k.StartsWith(SerializationSettingHelpers.CreateKey([key, nameof(this.ReadOnlyConditionalPriceInfo)]))))
            {
                // The new instance is stored on the property and then given to the wrapper, so
                // whatever the wrapper loads lands in the object this adapter holds.
                this.ReadOnlyConditionalPriceInfo = new ConditionalPriceInfo();
                var priceInfo = new ConditionalPriceInfoSerializationWrapper { ConditionalPriceInfo = this.ReadOnlyConditionalPriceInfo };
                priceInfo.LoadFromSettingsDictionary(
                    SerializationSettingHelpers.CreateKey([key, nameof(this.ReadOnlyConditionalPriceInfo)]), settings, dependencies);
            }

            if (settings.Keys.Any(k => k.StartsWith(SerializationSettingHelpers.CreateKey([key, nameof(this.ConditionalPriceInfo)]))))
            {
                this.ConditionalPriceInfo = new ConditionalPriceInfo();
                var priceInfo = new ConditionalPriceInfoSerializationWrapper { ConditionalPriceInfo = this.ConditionalPriceInfo };
                priceInfo.LoadFromSettingsDictionary(
                    SerializationSettingHelpers.CreateKey([key, nameof(this.ConditionalPriceInfo)]), settings, dependencies);
            }

            if (settings.Keys.Any(k => k.StartsWith(SerializationSettingHelpers.CreateKey([key, nameof(this.PricingInfo)]))))
            {
                this.PricingInfo = new PricingInfo();
                var priceInfo = new PricingInfoSerializationWrapper { PricingInfo = this.PricingInfo };
                priceInfo.LoadFromSettingsDictionary(
                    SerializationSettingHelpers.CreateKey([key, nameof(this.PricingInfo)]), settings, dependencies);
            }

            if (settings.Keys.Any(k => k.StartsWith(SerializationSettingHelpers.CreateKey([key, nameof(this.ReadOnlyDesignConstraintInfo)]))))
            {
                this.ReadOnlyDesignConstraintInfo = new DesignConstraintInfo();
                var designConstraintInfo =
                    new DesignConstraintsInfoSerializationWrapper<AlternativeSpecificRuleInfo, ProhibitedCombinationInfo, NullLevelProhibitionInfo>
                    {
                        DesignConstraints = this.ReadOnlyDesignConstraintInfo
                    };
                designConstraintInfo.LoadFromSettingsDictionary(
                    SerializationSettingHelpers.CreateKey([key, nameof(this.ReadOnlyDesignConstraintInfo)]), settings, dependencies);
            }

            if (settings.Keys.Any(k => k.StartsWith(SerializationSettingHelpers.CreateKey([key, nameof(this.DesignConstraintInfo)]))))
            {
                this.DesignConstraintInfo = new DesignConstraintInfo();
                var designConstraintInfo =
                    new DesignConstraintsInfoSerializationWrapper<AlternativeSpecificRuleInfo, ProhibitedCombinationInfo, NullLevelProhibitionInfo>
                    {
                        DesignConstraints = this.DesignConstraintInfo
                    };
                designConstraintInfo.LoadFromSettingsDictionary(
                    SerializationSettingHelpers.CreateKey([key, nameof(this.DesignConstraintInfo)]), settings, dependencies);
            }

            if (settings.Keys.Any(k => k.StartsWith(SerializationSettingHelpers.CreateKey([key, nameof(this.Scenarios)]))))
            {
                // Scenarios are replaced, not merged, whenever any scenario key is present.
                this.Scenarios = new List<IConjointScenario>();
                var scenarioInfo = new ScenarioListSerializationWrapper<ConjointScenario> { Scenarios = this.Scenarios };
                scenarioInfo.LoadFromSettingsDictionary(
                    SerializationSettingHelpers.CreateKey([key, nameof(this.Scenarios)]), settings, dependencies);
            }

            if (settings.Keys.Any(k => k.StartsWith(SerializationSettingHelpers.CreateKey([key, nameof(this.AdditionalSettings)]))))
            {
                // AdditionalSettings is replaced with a new dictionary and filled from the stored
                // entries rather than merged with existing ones.
                this.AdditionalSettings = new SerializableDictionary<string, string>();
                this.AdditionalSettings.AddRange(
                    settings.GetDictionary(SerializationSettingHelpers.CreateKey([key, nameof(this.AdditionalSettings)])));
            }

            // The int.MinValue default makes a missing RunCount fail the count > 0 test, so no
            // runs are loaded and existing entries stay.
            var count = settings.GetInt32(SerializationSettingHelpers.CreateKey([key, "RunCount"]), int.MinValue);

            if (count > 0)
            {
                for (int i = 0; i < count; ++i)
                {
                    var runKey = SerializationSettingHelpers.CreateKey([key, $"Run{i + 1}"]);
                    // Each run is built with this adapter as its owner before its own settings are
                    // loaded.
                    var run = new ChoiceSimulatorUtilityRunAdapter(this);
                    run.LoadFromSettingsDictionary(runKey, settings, dependencies);
                    // The indexer overwrites any entry with the same label instead of throwing as
                    // Add would; the dictionary is not cleared first, so existing runs with other
                    // labels remain.
                    this[run.ExerciseLabel] = run;
                }
            }
        }
    }
}
