/*
 * Describes one MaxDiff exercise for the simulator and converts that description to and from a
 * flat string dictionary. It holds the exercise label, item count and labels, items per task,
 * design prohibitions, scenarios and extra settings. It inherits the utility run manager and
 * exposes itself as UtilityManager. Scenarios and prohibitions are serialized through their
 * wrapper types under keys nested below the exercise's prefix, and loading rebuilds the scenario
 * list from the stored count.
 */
using System.Collections.Generic;
using System.Linq;
using LighthouseStudio.Core.Classes.MaxDiff;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The inherited MaxDiffUtilityRunManager holds the per-run utility providers, which the
    /// project's PopulateData adds by label. This class adds the exercise description and its
    /// scenarios.
    /// </summary>
    public class MaxDiffSimulationExerciseInfo : MaxDiffUtilityRunManager, IMaxDiffSimulationExerciseInfo
    {
        /// <summary>
        /// Scenarios and AdditionalSettings start as empty collections, so CreateScenario and the
        /// serializer can use them straight away. ItemLabels and DesignProhibitions stay null until
        /// they are set.
        /// </summary>
        public MaxDiffSimulationExerciseInfo()
        {
            this.Scenarios         = new List<IMaxDiffSimulationScenario>();
            this.AdditionalSettings = new Dictionary<string, string>();
        }

        #region IMaxDiffExerciseInfo Members

        public string ExerciseLabel { get; set; }

        public int ItemCount { get; set; }

        public int ItemsPerTask { get; set; }

        public IList<string> ItemLabels { get; set; }
        
        public IList<MaxDiffDesignProhibition> DesignProhibitions { get; set; }

        #endregion

        #region IMaxDiffSimulationExerciseInfo Members

        public IList<IMaxDiffSimulationScenario> Scenarios
        {
            get;
            private set;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns this instance, so callers reach the inherited run manager through the interface
        /// type.
        /// </summary>
        public IMaxDiffUtilityRunManager UtilityManager
        {
            get
            {
                return this;
            }
        }

        #endregion

        #region ISerializeSettingsDictionary Members

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            var settings = new Dictionary<string, string>();

            //  VERSION
            var settingsVersionKey = SerializationSettingHelpers.CreateKey(key, "Version");
            settings[settingsVersionKey] = "1";

            var exerciseLabelKey = SerializationSettingHelpers.CreateKey(key, "ExerciseLabel");
            settings[exerciseLabelKey] = SerializationSettingHelpers.Serialize(this.ExerciseLabel);

            var itemCountKey = SerializationSettingHelpers.CreateKey(key, "ItemCount");
            settings[itemCountKey] = SerializationSettingHelpers.Serialize(this.ItemCount);

            var itemsPerTaskKey = SerializationSettingHelpers.CreateKey(key, "ItemsPerTask");
            settings[itemsPerTaskKey] = SerializationSettingHelpers.Serialize(this.ItemsPerTask);

            var itemLabelsKey = SerializationSettingHelpers.CreateKey(key, "ItemLabels");
            settings[itemLabelsKey] = SerializationSettingHelpers.Serialize(this.ItemLabels);
            
            var designProhibitionsKey = SerializationSettingHelpers.CreateKey(key, "DesignProhibitions");
            settings.AddRange(new MaxDiffDesignProhibitionSerializationWrapper { Prohibitions = DesignProhibitions }.ToSettingsDictionary(designProhibitionsKey, dependencies));

            // A null scenario list is written as a count of zero, so the loader then builds an
            // empty list.
            var scenarioCount = Scenarios?.Count ?? 0;

            var scenarioCountKey = SerializationSettingHelpers.CreateKey(key, "ScenarioCount");
            settings[scenarioCountKey] = SerializationSettingHelpers.Serialize(scenarioCount);

            for (var i = 0; i < scenarioCount; i++)
            {
                var scenarioKey = SerializationSettingHelpers.CreateKey(key, string.Format("Scenario{0}", (i + 1)));
                
                var wrapper = new MaxDiffSimulationScenarioSerializationWrapper()
                                  {
                                      Scenario = this.Scenarios[i]
                                  };

                settings.AddRange(wrapper.ToSettingsDictionary(scenarioKey, dependencies));
            }

            // The AdditionalSettings block is written only when the dictionary has entries; an
            // empty or null dictionary adds no key.
            if (this.AdditionalSettings?.Any() == true)
            {
                settings.Serialize(
                    SerializationSettingHelpers.CreateKey(key, "AdditionalSettings"),
                    this.AdditionalSettings);
            }

            return settings;
        }

        /// <summary>
        /// Replaces Scenarios with a newly built list instead of merging into the current one. Each
        /// scenario is read into a fresh MaxDiffSimulationScenario, so its constructor defaults
        /// remain for anything the wrapper does not set.
        /// </summary>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            var settingsVersionKey = SerializationSettingHelpers.CreateKey(key, "Version");
            var settingsVersion = settings.GetString(settingsVersionKey);

            var exerciseLabelKey = SerializationSettingHelpers.CreateKey(key, "ExerciseLabel");
            this.ExerciseLabel = settings.GetString(exerciseLabelKey);

            var itemCountKey = SerializationSettingHelpers.CreateKey(key, "ItemCount");
            this.ItemCount = settings.GetInt32(itemCountKey);

            var itemsPerTaskKey = SerializationSettingHelpers.CreateKey(key, "ItemsPerTask");
            this.ItemsPerTask = settings.GetInt32(itemsPerTaskKey);

            var itemLabelsKey = SerializationSettingHelpers.CreateKey(key, "ItemLabels");
            this.ItemLabels = settings.GetStringCollection(itemLabelsKey).AsArray();
            
            var designProhibitionsKey = SerializationSettingHelpers.CreateKey(key, "DesignProhibitions");
            var designProhibitionsWrapper = new MaxDiffDesignProhibitionSerializationWrapper();
            designProhibitionsWrapper.LoadFromSettingsDictionary(designProhibitionsKey, settings, dependencies);
            this.DesignProhibitions = designProhibitionsWrapper.Prohibitions;

            

            // Scenario keys are rebuilt with the same 1-based Scenario{n} pattern used when
            // writing, so a stored count of 3 reads Scenario1, Scenario2 and Scenario3.
            var scenarioCountKey = SerializationSettingHelpers.CreateKey(key, "ScenarioCount");
            var scenarioCount = settings.GetInt32(scenarioCountKey);

            var scenarioList = new List<IMaxDiffSimulationScenario>();

            for (var i = 0; i < scenarioCount; i++)
            {
                var scenarioKey = SerializationSettingHelpers.CreateKey(key, string.Format("Scenario{0}", (i + 1)));

                var wrapper = new MaxDiffSimulationScenarioSerializationWrapper()
                                  {
                                      Scenario = new MaxDiffSimulationScenario()
                                  };

                wrapper.LoadFromSettingsDictionary(scenarioKey, settings, dependencies);

                scenarioList.Add(wrapper.Scenario);
            }
            this.Scenarios = scenarioList;

            this.AdditionalSettings = settings.GetDictionary(
                SerializationSettingHelpers.CreateKey(key, "AdditionalSettings"));
        }

        #endregion

        #region IMaxDiffExerciseInfo Members

        /// <summary>
        /// Adds the new scenario to Scenarios and returns that same instance, so later edits to the
        /// returned object show up in the exercise.
        /// </summary>
        public IMaxDiffSimulationScenario CreateScenario(string label)
        {
            var result = new MaxDiffSimulationScenario(label);

            this.Scenarios.Add(result);

            return result;
        }

        /// <summary>
        /// Only this class can replace the dictionary; loading swaps in whatever GetDictionary
        /// returns for the AdditionalSettings key.
        /// </summary>
        public IDictionary<string, string> AdditionalSettings { get; private set; }

        #endregion
    }
}
