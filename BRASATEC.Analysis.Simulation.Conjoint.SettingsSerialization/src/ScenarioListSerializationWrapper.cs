/*
 * Converts a list of conjoint scenarios to flat settings and back, delegating each scenario to
 * ScenarioSerializationWrapper under a numbered key. Writing stores a version marker and the
 * scenario count; loading reads that count, clears the list and appends the scenarios in saved
 * order. The generic parameter is used only when loading, where it picks the concrete type created
 * for each entry.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization
{
    public class ScenarioListSerializationWrapper<TScenario> : ISerializeSettings
        where TScenario : IConjointScenario, new()
    {
        /// <summary>
        /// Typed as the interface, so any IConjointScenario can be written, but loading fills it
        /// only with TScenario instances.
        /// </summary>
        public IList<IConjointScenario> Scenarios { get; set; }

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            if (Scenarios == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            var dict = new Dictionary<string, string>
                       {
                           { SerializationSettingHelpers.CreateKey(key, "Version"), "1" },
                           { SerializationSettingHelpers.CreateKey(key, "ScenarioCount"), SerializationSettingHelpers.Serialize(Scenarios.Count) }
                       };

            for (var scenarioIndex = 0; scenarioIndex < Scenarios.Count; scenarioIndex++)
            {
                // Scenario numbers are one-based, so index 0 is written under "Scenario1",
                // matching the loader's key.
                var scenarioKey = SerializationSettingHelpers.CreateKey(key, $"Scenario{scenarioIndex + 1}");
                var scenarioSettingWrapper = new ScenarioSerializationWrapper { Scenario = Scenarios[scenarioIndex] };
                dict.AddRange(scenarioSettingWrapper.ToSettingsDictionary(scenarioKey, dependencies));
            }

            return dict;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            if (Scenarios == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            var serVal = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "Version"));

            var scenarioCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "ScenarioCount"));
            // Clearing comes after the count is read, so a failed count read leaves the existing
            // list unchanged.
            Scenarios.Clear();
            for (var scenarioIndex = 0; scenarioIndex < scenarioCount; scenarioIndex++)
            {
                var scenarioKey = SerializationSettingHelpers.CreateKey(key, $"Scenario{scenarioIndex + 1}");
                // The new() constraint allows this construction; the scenario is fully loaded
                // before it is added to the list.
                var scenario = new TScenario();
                var scenarioSettingWrapper = new ScenarioSerializationWrapper { Scenario = scenario };
                scenarioSettingWrapper.LoadFromSettingsDictionary(scenarioKey, settings, dependencies);
                Scenarios.Add(scenario);
            }
        }
    }
}
