/*
 * Writes MaxDiff TURF settings into a flat string dictionary under a caller-supplied key prefix
 * and reads them back into the Settings object, which must be assigned first. Scalar values and
 * required items get one entry each. Prohibitions are stored as a count followed by one
 * ProhibitedItems entry per prohibition, numbered from 1, and loading rebuilds the list from that
 * count.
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
    internal class MaxDiffTurfSettingsSerializationWrapper : ISerializeSettings
    {
        private const int CurrentVersion = 1;
        public MaxDiffTurfSettings Settings { get; set; }

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            if (Settings is null) throw new NullReferenceException("The settings is null");

            var settings = new Dictionary<string, string>
            {
                [SerializationSettingHelpers.CreateKey(key, "Version")] = $"{CurrentVersion}",
                [SerializationSettingHelpers.CreateKey(key, "PortfolioSize")] = SerializationSettingHelpers.Serialize(Settings.PortfolioSize),
                [SerializationSettingHelpers.CreateKey(key, "PortfolioCount")] = SerializationSettingHelpers.Serialize(Settings.PortfolioCount),
                [SerializationSettingHelpers.CreateKey(key, "ThresholdValue")] = SerializationSettingHelpers.Serialize(Settings.ThresholdValue),
                [SerializationSettingHelpers.CreateKey(key, "PostThresholdingValue")] = SerializationSettingHelpers.Serialize(Settings.PostThresholdingValue),
                [SerializationSettingHelpers.CreateKey(key, "RequiredItems")] = SerializationSettingHelpers.Serialize(Settings.RequiredItems),
                [SerializationSettingHelpers.CreateKey(key, "ProhibitionsCount")] = SerializationSettingHelpers.Serialize(Settings.Prohibitions?.Count ?? 0),
            };

            // For two prohibitions this writes ProhibitionsCount as 2 and entries under the
            // sub-keys Prohibitions, 1, ProhibitedItems and Prohibitions, 2, ProhibitedItems; the
            // 1-based label must match the one the loader builds.
            if (Settings.Prohibitions?.Count > 0)
            {
                for (var pIndex = 0; pIndex < Settings.Prohibitions.Count; pIndex++)
                {
                    var prohibitionLabel = $"{pIndex + 1}";
                    settings[SerializationSettingHelpers.CreateKey(key, "Prohibitions", prohibitionLabel, "ProhibitedItems")] = SerializationSettingHelpers.Serialize(Settings.Prohibitions[pIndex]);
                }
            }

            return settings;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            if (Settings == null) throw new NullReferenceException("The settings is null");

            var version = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "Version"));

            // Each scalar read passes a default to the helper: portfolio size 5, portfolio count
            // 100, threshold 0.8 and post-thresholding value 0.9.
            Settings.PortfolioSize = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "PortfolioSize"), defaultValue: 5);
            Settings.PortfolioCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "PortfolioCount"), defaultValue: 100);
            Settings.ThresholdValue = SerializationSettingHelpers.GetDouble(settings, SerializationSettingHelpers.CreateKey(key, "ThresholdValue"), defaultValue: 0.8);
            Settings.PostThresholdingValue = SerializationSettingHelpers.GetDouble(settings, SerializationSettingHelpers.CreateKey(key, "PostThresholdingValue"), defaultValue: 0.9);
            Settings.RequiredItems = SerializationSettingHelpers.GetInt32Collection(settings, SerializationSettingHelpers.CreateKey(key, "RequiredItems")).ToArray();

            // The count written by ToSettingsDictionary decides how many numbered entries are
            // read; with 0 the loop below is skipped.
            var numProhibitions = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "ProhibitionsCount"));

            var tempProh = new List<MaxDiffTurfProhibition>();
            for (var pIndex = 0; pIndex < numProhibitions; pIndex++)
            {
                var prohibitionLabel = $"{pIndex + 1}";
                // Each entry is read back as an integer collection and wrapped in a new
                // MaxDiffTurfProhibition.
                var prohibition = SerializationSettingHelpers.GetInt32Collection(settings, SerializationSettingHelpers.CreateKey(key, "Prohibitions", prohibitionLabel, "ProhibitedItems")).AsArray();
                tempProh.Add(new MaxDiffTurfProhibition(prohibition));
            }
            // The list is assigned in every case, so loading a count of 0 leaves Prohibitions as
            // an empty list rather than null, and any earlier prohibitions are discarded.
            Settings.Prohibitions = tempProh;
        }
    }
}
