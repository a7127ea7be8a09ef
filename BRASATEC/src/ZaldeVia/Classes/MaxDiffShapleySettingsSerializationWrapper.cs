/*
 * Converts a MaxDiffShapleySettings object into flat string key/value pairs and reads them back
 * into the same object. Each entry key is built by CreateKey from the caller's prefix and a field
 * name, so both methods must be given the same prefix for a round trip. Loading writes into the
 * object already assigned to Settings rather than creating a new one.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.ZaldeVia.Classes
{
    class MaxDiffShapleySettingsSerializationWrapper
    {
        public MaxDiffShapleySettings Settings { get; set; }
        /// <summary>
        /// Writes four entries: a version marker fixed at "1" and the three Shapley fields, each
        /// turned into a string by the shared serializer. The dependencies argument is not used.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // Both methods throw when Settings has not been assigned, instead of creating a fresh
            // settings object.
            if (this.Settings == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            var result = new Dictionary<string, string>();

            var settingsVersionKey = SerializationSettingHelpers.CreateKey(key, "Version");
            result[settingsVersionKey] = "1";

            var fullShapleyLimitKey = SerializationSettingHelpers.CreateKey(key, "FullShapleyLimit");
            result[fullShapleyLimitKey] = SerializationSettingHelpers.Serialize(this.Settings.FullShapleyLimit);

            var thresholdValueKey = SerializationSettingHelpers.CreateKey(key, "ThresholdValue");
            result[thresholdValueKey] = SerializationSettingHelpers.Serialize(this.Settings.ThresholdValue);

            var postThresholdingValueKey = SerializationSettingHelpers.CreateKey(key, "PostThresholdingValue");
            result[postThresholdingValueKey] = SerializationSettingHelpers.Serialize(this.Settings.PostThresholdingValue);

            return result;

        }

        /// <summary>
        /// Overwrites the three fields of the object already held in Settings, so any other holder
        /// of that reference sees the loaded values. The version entry is read but does not change
        /// how the fields are read.
        /// </summary>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            if (this.Settings == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            var settingsVersionKey = SerializationSettingHelpers.CreateKey(key, "Version");
            var settingsVersion = settings.GetString(settingsVersionKey);

            var fullShapleyLimitKey = SerializationSettingHelpers.CreateKey(key, "FullShapleyLimit");
            this.Settings.FullShapleyLimit = SerializationSettingHelpers.GetInt32(settings, fullShapleyLimitKey, 8);

            var thresholdValueKey = SerializationSettingHelpers.CreateKey(key, "ThresholdValue");
            this.Settings.ThresholdValue = SerializationSettingHelpers.GetDouble(settings, thresholdValueKey, 0.8);

            var postThresholdingValueKey = SerializationSettingHelpers.CreateKey(key, "PostThresholdingValue");
            this.Settings.PostThresholdingValue = SerializationSettingHelpers.GetDouble(settings, postThresholdingValueKey, 0.9);
        }
    }
}
