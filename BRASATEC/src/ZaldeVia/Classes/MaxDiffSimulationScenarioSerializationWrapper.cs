/*
 * Flattens a MaxDiff simulation scenario into a string-to-string settings dictionary and reads it
 * back into an existing scenario object. Every entry key is built from the caller's key plus a
 * field name, so several scenarios can share one dictionary under different prefixes. Segmentation
 * variables are written as numbered Key and Value pairs preceded by their count. The nested TURF
 * and Shapley settings are handed to their own wrappers under the sub-keys TurfSettings and
 * ShapleySettings. The Scenario property must be assigned before either method is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Adapts an IMaxDiffSimulationScenario to ISerializeSettings and holds no state beyond the
    /// Scenario reference it reads from or writes into.
    /// </summary>
    internal class MaxDiffSimulationScenarioSerializationWrapper : ISerializeSettings
    {
        /// <summary>
        /// Value stored under the Version entry of every dictionary this wrapper produces.
        /// </summary>
        private const int CurrentVersion = 1;
        public IMaxDiffSimulationScenario Scenario { get; set; }

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            if (Scenario is null) throw new NullReferenceException("The settings is null");
            // The count entry is written even when there are no segmentation variables, as 0 for a
            // null collection, so the loader always finds a number telling it how many numbered
            // pairs to read.
            var settings = new Dictionary<string, string>
            {
                [SerializationSettingHelpers.CreateKey(key, "Version")] = $"{CurrentVersion}",
                [SerializationSettingHelpers.CreateKey(key, "ID")] = SerializationSettingHelpers.Serialize(Scenario.ID),
                [SerializationSettingHelpers.CreateKey(key, "Label")] = SerializationSettingHelpers.Serialize(Scenario.Label),
                [SerializationSettingHelpers.CreateKey(key, "IncludedItems")] = SerializationSettingHelpers.Serialize(Scenario.IncludedItems),
                [SerializationSettingHelpers.CreateKey(key, "SimulationMethod")] = SerializationSettingHelpers.Serialize(Scenario.SimulationMethod),
                [SerializationSettingHelpers.CreateKey(key, "SegmentationAnalysisMethod")] = SerializationSettingHelpers.Serialize(Scenario.SegmentationAnalysisMethod),
                [SerializationSettingHelpers.CreateKey(key, "SegmentationVariableCount")] = SerializationSettingHelpers.Serialize(Scenario.SegmentationVariables?.Count ?? 0)
            };

            if (Scenario.SegmentationVariables?.Any() == true)
            {
                // Numbering starts at 1 to match the loader, which reads pair ind + 1; for two
                // variables, entries are written for segmentVariableKey1 and segmentVariableKey2,
                // each with the sub-keys Key and Value, numbered in the collection's enumeration
                // order.
                var segVarInd = 1;
                foreach (var segVar in Scenario.SegmentationVariables)
                {
                    settings[SerializationSettingHelpers.CreateKey(key, $"{"segmentVariableKey"}{segVarInd}", "Key")] = SerializationSettingHelpers.Serialize(segVar.Key);
                    settings[SerializationSettingHelpers.CreateKey(key, $"{"segmentVariableKey"}{segVarInd}", "Value")] = SerializationSettingHelpers.Serialize(segVar.Value);
                    segVarInd += 1;
                }
            }

            settings[SerializationSettingHelpers.CreateKey(key, "WeightingVariable")] = SerializationSettingHelpers.Serialize(Scenario.WeightingVariable);

            var turfSettingsWrapper = new MaxDiffTurfSettingsSerializationWrapper { Settings = Scenario.TurfSettings };
            // The TURF wrapper's entries are keyed under this scenario's key plus TurfSettings and
            // merged into the same dictionary, so one flat dictionary carries the whole scenario;
            // the Shapley settings below follow the same pattern.
            settings.AddRange(turfSettingsWrapper.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "TurfSettings"), dependencies));

            var shapleySettingsWrapper = new MaxDiffShapleySettingsSerializationWrapper { Settings = Scenario.ShapleySettings };
            settings.AddRange(shapleySettingsWrapper.ToSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "ShapleySettings"), dependencies));

            return settings;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            if (Scenario is null) throw new NullReferenceException("The settings is null");

            var version = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "Version"));

            Scenario.ID = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "ID"));
            Scenario.Label = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "Label"));
            Scenario.IncludedItems = SerializationSettingHelpers.GetInt32Collection(settings, SerializationSettingHelpers.CreateKey(key, "IncludedItems")).ToArray();
            Scenario.SimulationMethod = SerializationSettingHelpers.Get<MaxDiffSimulationMethod>(settings, SerializationSettingHelpers.CreateKey(key, "SimulationMethod"));
            Scenario.SegmentationAnalysisMethod = SerializationSettingHelpers.Get<BRASATEC.Analysis.Segmentation.SegmentationAnalysisMethod>(settings, SerializationSettingHelpers.CreateKey(key, "SegmentationAnalysisMethod"));
            // The stored count decides how many numbered pairs are read: a count of 2 fetches
            // segmentVariableKey1 and segmentVariableKey2, and a count of 0 leaves
            // SegmentationVariables untouched.
            var segmentationVariableCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "SegmentationVariableCount"));
            if (segmentationVariableCount > 0)
            {
                for (var ind = 0; ind < segmentationVariableCount; ind++)
                {
                    var segVariableKey = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, $"{"segmentVariableKey"}{ind + 1}", "Key"));
                    var segVariableValue = SerializationSettingHelpers.GetStringCollection(settings, SerializationSettingHelpers.CreateKey(key, $"{"segmentVariableKey"}{ind + 1}", "Value")).ToArray();
                    // Pairs are added into the scenario's existing collection by key rather than
                    // replacing it, so a key already present has its value overwritten.
                    Scenario.SegmentationVariables[segVariableKey] = segVariableValue;
                }
            }
            Scenario.WeightingVariable = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "WeightingVariable"));

            // Load Turf Settings
            var turfSettingsWrapper = new MaxDiffTurfSettingsSerializationWrapper { Settings = new MaxDiffTurfSettings() };
            // A fresh MaxDiffTurfSettings is filled from the sub-keyed entries and then assigned,
            // so the scenario's previous TURF settings object is replaced, not updated in place;
            // the Shapley settings below are handled the same way.
            turfSettingsWrapper.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "TurfSettings"), settings, dependencies);
            Scenario.TurfSettings = turfSettingsWrapper.Settings;

            // Load Shapley Settings
            var shapleySettingsWrapper = new MaxDiffShapleySettingsSerializationWrapper { Settings = new MaxDiffShapleySettings() };
            shapleySettingsWrapper.LoadFromSettingsDictionary(SerializationSettingHelpers.CreateKey(key, "ShapleySettings"), settings, dependencies);
            Scenario.ShapleySettings = shapleySettingsWrapper.Settings;
        }
    }
}
