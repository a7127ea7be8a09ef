/*
 * Converts a WillingnessToPaySettings object to and from a flat string-to-string dictionary,
 * placing every entry under a caller-supplied key prefix. ToSettingsDictionary writes a version
 * marker, the scalar options, and two variable-length collections, each as a count entry followed
 * by entries numbered from 1. LoadFromSettingsDictionary reads the same key layout into a new
 * settings object, using each count to decide how many numbered entries to look up. Both methods
 * build keys through the same CreateKey calls, so any key renamed in one method must be renamed in
 * the other.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization
{
    /// <summary>
    /// Adapts WillingnessToPaySettings to the ISerializeSettings contract, so the settings can be
    /// saved and restored as string pairs by code that handles ISerializeSettings.
    /// </summary>
    public class WillingnessToPaySettingsSerializationWrapper : ISerializeSettings
    {
        /// <summary>
        /// Source of data for ToSettingsDictionary, which throws if it is null, and target of
        /// LoadFromSettingsDictionary, which replaces it with a new instance.
        /// </summary>
        public WillingnessToPaySettings WtpSettings { get; set; }

        /// <summary>
        /// Builds a new dictionary on each call, so the caller owns the result. Every key is
        /// derived from the key argument, which lets several settings objects share one dictionary
        /// under different prefixes. The dependencies argument is not read.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // A missing settings object is reported before anything is written, so a partial
            // dictionary is never returned.
            if (this.WtpSettings == null)
                throw new NullReferenceException("The settings is null");

            Dictionary<string, string> settings = new Dictionary<string, string>();

            string settingName = SerializationSettingHelpers.CreateKey(key, "Version");
            // The format version is written as the literal "1" rather than taken from the settings
            // object.
            settings[settingName] = "1";

            string keyName = SerializationSettingHelpers.CreateKey(key, "WtpProductIndex");
            settings[keyName] = SerializationSettingHelpers.Serialize(WtpSettings.WtpProductIndex);
            string keyName2 = SerializationSettingHelpers.CreateKey(key, "NumberOfCompetitiveSets");
            settings[keyName2] = SerializationSettingHelpers.Serialize(WtpSettings.NumberOfCompetitiveSets);
            string keyName3 = SerializationSettingHelpers.CreateKey(key, "UseBootstrapSamples");
            settings[keyName3] = SerializationSettingHelpers.Serialize(WtpSettings.UseBootstrapSamples);
            string keyName4 = SerializationSettingHelpers.CreateKey(key, "BootstrapSampleCount");
            settings[keyName4] = SerializationSettingHelpers.Serialize(WtpSettings.BootstrapSampleCount);
            string keyName5 = SerializationSettingHelpers.CreateKey(key, "BootstrapCompetitiveSetsPerSample");
            settings[keyName5] = SerializationSettingHelpers.Serialize(WtpSettings.BootstrapCompetitiveSetsPerSample);
            string keyName6 = SerializationSettingHelpers.CreateKey(key, "RandomSeed");
            settings[keyName6] = SerializationSettingHelpers.Serialize(WtpSettings.RandomSeed);
            settings[SerializationSettingHelpers.CreateKey(key, "UseCustomReferenceLevels")] = SerializationSettingHelpers.Serialize(WtpSettings.UseCustomReferenceLevels);
            // The count is stored ahead of the entries because the loader has no other way to know
            // how many numbered pairs to read back.
            settings[SerializationSettingHelpers.CreateKey(key, "CustomReferenceLevelsCount")] = SerializationSettingHelpers.Serialize(WtpSettings.CustomReferenceLevels.Count);
            // Numbering starts at 1. Two reference levels, for example, produce
            // CustomReferenceLevels1 and CustomReferenceLevels2, each split into a Key sub-entry
            // and a Value sub-entry, so each pair becomes two dictionary entries.
            int index = 1;
            foreach (KeyValuePair<int, double> item in WtpSettings.CustomReferenceLevels)
            {
                settings[SerializationSettingHelpers.CreateKey(key, string.Format("{0}{1}", "CustomReferenceLevels", index), "Key")] = SerializationSettingHelpers.Serialize(item.Key);
                settings[SerializationSettingHelpers.CreateKey(key, string.Format("{0}{1}", "CustomReferenceLevels", index), "Value")] = SerializationSettingHelpers.Serialize(item.Value);
                index++;
            }
            // A null array is written with a count of 0. The loader turns a count of 0 back into
            // null, so null round-trips as null.
            int targetPriceCount = WtpSettings.WtpAltSpecTargetPrices == null ? 0 : WtpSettings.WtpAltSpecTargetPrices.Length;
            settings[SerializationSettingHelpers.CreateKey(key, "WtpAltSpecTargetPricesCount")] = SerializationSettingHelpers.Serialize(targetPriceCount);
            for (int i = 0; i < targetPriceCount; i++)
            {
                WtpAltSpecTargetPrice t = WtpSettings.WtpAltSpecTargetPrices[i];
                // Each target price is stored as three sub-entries (Attribute, Level,
                // TargetPriceAttribute) under a 1-based index, the same numbering scheme used for
                // the reference levels.
                settings[SerializationSettingHelpers.CreateKey(key, string.Format("{0}{1}", "WtpAltSpecTargetPrices", i + 1), "Attribute")] = SerializationSettingHelpers.Serialize(t.Attribute);
                settings[SerializationSettingHelpers.CreateKey(key, string.Format("{0}{1}", "WtpAltSpecTargetPrices", i + 1), "Level")] = SerializationSettingHelpers.Serialize(t.Level);
                settings[SerializationSettingHelpers.CreateKey(key, string.Format("{0}{1}", "WtpAltSpecTargetPrices", i + 1), "TargetPriceAttribute")] = SerializationSettingHelpers.Serialize(t.TargetPriceAttribute);
            }
            settings[SerializationSettingHelpers.CreateKey(key, "ExtrapolationAttemptCount")] = SerializationSettingHelpers.Serialize(WtpSettings.ExtrapolationAttemptCount);
            settings[SerializationSettingHelpers.CreateKey(key, "ExtrapolationStrategy")] = SerializationSettingHelpers.Serialize(WtpSettings.ExtrapolationStrategy);
            settings[SerializationSettingHelpers.CreateKey(key, "RejectionFaultLimitMultiple")] = SerializationSettingHelpers.Serialize(WtpSettings.RejectionFaultLimitMultiple);
            string keyName7 = SerializationSettingHelpers.CreateKey(key, "BinarySearchMaxIterations");
            settings[keyName7] = SerializationSettingHelpers.Serialize(WtpSettings.BinarySearchMaxIterations);
            string keyName8 = SerializationSettingHelpers.CreateKey(key, "BinarySearchTolerance");
            settings[keyName8] = SerializationSettingHelpers.Serialize(WtpSettings.BinarySearchTolerance);

            return settings;
        }

        /// <summary>
        /// Reads the entries written by ToSettingsDictionary under the same key prefix and replaces
        /// WtpSettings with the result. For most integer fields int.MinValue is passed as the
        /// default, and for the double fields NaN.
        /// </summary>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {

            // A new instance is created, so values from an earlier load cannot leak into this one.
            this.WtpSettings = new WillingnessToPaySettings();
            string versionKey = SerializationSettingHelpers.CreateKey(key, "Version");
            // The version string is read, but nothing later in the method depends on it.
            string versionString = SerializationSettingHelpers.GetString(settings, versionKey, "");

            string keyName = SerializationSettingHelpers.CreateKey(key, "WtpProductIndex");
            WtpSettings.WtpProductIndex = SerializationSettingHelpers.GetInt32(settings, keyName, int.MinValue);
            string keyName2 = SerializationSettingHelpers.CreateKey(key, "NumberOfCompetitiveSets");
            WtpSettings.NumberOfCompetitiveSets = SerializationSettingHelpers.GetInt32(settings, keyName2, int.MinValue);
            string keyName3 = SerializationSettingHelpers.CreateKey(key, "UseBootstrapSamples");
            WtpSettings.UseBootstrapSamples = SerializationSettingHelpers.GetBoolean(settings, keyName3, false);
            string keyName4 = SerializationSettingHelpers.CreateKey(key, "BootstrapSampleCount");
            WtpSettings.BootstrapSampleCount = SerializationSettingHelpers.GetInt32(settings, keyName4, int.MinValue);
            string keyName5 = SerializationSettingHelpers.CreateKey(key, "BootstrapCompetitiveSetsPerSample");
            WtpSettings.BootstrapCompetitiveSetsPerSample = SerializationSettingHelpers.GetInt32(settings, keyName5, int.MinValue);
            string keyName6 = SerializationSettingHelpers.CreateKey(key, "RandomSeed");
            WtpSettings.RandomSeed = SerializationSettingHelpers.GetInt32(settings, keyName6, int.MinValue);
            WtpSettings.UseCustomReferenceLevels = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "UseCustomReferenceLevels"), false);
            // When the count entry is absent, int.MinValue is passed as its default, and the loop
            // below then runs zero times, leaving the collection empty.
            int customReferenceLevelCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "CustomReferenceLevelsCount"), int.MinValue);
            // Clearing first means the collection holds only the pairs read here, whatever the new
            // instance started with.
            WtpSettings.CustomReferenceLevels.Clear();
            for (int i = 0; i < customReferenceLevelCount; i++)
            {
                int subKey = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, string.Format("{0}{1}", "CustomReferenceLevels", i + 1), "Key"), int.MinValue);
                double subValue = SerializationSettingHelpers.GetDouble(settings, SerializationSettingHelpers.CreateKey(key, string.Format("{0}{1}", "CustomReferenceLevels", i + 1), "Value"), double.NaN);
                // Indexer assignment is used rather than Add, so a repeated key keeps the last
                // value read instead of throwing.
                WtpSettings.CustomReferenceLevels[subKey] = subValue;
            }
            int wtpAltSpecCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "WtpAltSpecTargetPricesCount"), int.MinValue);
            // A count of zero, or anything below it, such as the int.MinValue default, leaves the
            // array null rather than empty. This mirrors the writer, which stores a null array as
            // 0.
            if (wtpAltSpecCount > 0)
            {
                WtpSettings.WtpAltSpecTargetPrices = new WtpAltSpecTargetPrice[wtpAltSpecCount];
                for (int i = 0; i < wtpAltSpecCount; i++)
                {
                    WtpAltSpecTargetPrice s = new WtpAltSpecTargetPrice();
                    s.Attribute = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, string.Format("{0}{1}", "WtpAltSpecTargetPrices", i + 1), "Attribute"), int.MinValue);
                    s.Level = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, string.Format("{0}{1}", "WtpAltSpecTargetPrices", i + 1), "Level"), int.MinValue);
                    s.TargetPriceAttribute = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, string.Format("{0}{1}", "WtpAltSpecTargetPrices", i + 1), "TargetPriceAttribute"), int.MinValue);
                    WtpSettings.WtpAltSpecTargetPrices[i] = s;
                }
            }
            else
            {
                WtpSettings.WtpAltSpecTargetPrices = null;
            }

            WtpSettings.ExtrapolationAttemptCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "ExtrapolationAttemptCount"), int.MinValue);
            WtpSettings.ExtrapolationStrategy = SerializationSettingHelpers.Get<WtpExtrapolationStrategy>(settings, SerializationSettingHelpers.CreateKey(key, "ExtrapolationStrategy"), default(WtpExtrapolationStrategy));
            // Unlike the neighbouring fields, this one falls back to the default from a freshly
            // constructed settings object instead of int.MinValue, so dictionaries written without
            // this key load with the class default.
            WtpSettings.RejectionFaultLimitMultiple = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "RejectionFaultLimitMultiple"), new WillingnessToPaySettings().RejectionFaultLimitMultiple);
            string keyName7 = SerializationSettingHelpers.CreateKey(key, "BinarySearchMaxIterations");
            WtpSettings.BinarySearchMaxIterations = SerializationSettingHelpers.GetInt32(settings, keyName7, int.MinValue);
            string keyName8 = SerializationSettingHelpers.CreateKey(key, "BinarySearchTolerance");
            WtpSettings.BinarySearchTolerance = SerializationSettingHelpers.GetDouble(settings, keyName8, double.NaN);

        }
    }
}
