/*
 * Converts null-level prohibition settings (an enforce flag, a minimum, a maximum and a
 * per-attribute integer map) to flat settings keys and back. Map entries are written as one-based
 * NullLevelInfo1, NullLevelInfo2, ... groups holding Key and Value, after a count that the loader
 * uses as its loop bound. Loading assigns into the object held in NullLevelInfo in place: scalars
 * are overwritten and map entries are set through the indexer, without clearing entries already
 * present. The target must be assigned before either call.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization
{
    public class NullLevelProhibitionInfoSerializationWrapper : ISerializeSettings
    {
        /// <summary>
        /// Gets or sets the null level prohibition info.
        /// </summary>
        /// <value>The null level prohibition info.</value>
        public INullLevelProhibitionInfo NullLevelInfo { get; set; }

        /// <summary>
        /// Converts to a system settings dictionary.
        /// </summary>
        /// <returns>The settings dictionary.</returns>
        /// <param name="key">The <see cref="System.String"/> key for the wrapper.</param>
        /// <param name="dependencies">Any objects which this wrapper depends on to fulfill correct serialization operations.</param>
        public System.Collections.Generic.IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // Both directions need NullLevelInfo assigned; a null target raises
            // NullReferenceException.
            if (NullLevelInfo == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            System.Collections.Generic.Dictionary<string, string> retVal;
            // The map count is written with the scalars so the loader knows how many NullLevelInfo
            // groups follow.
            retVal = new System.Collections.Generic.Dictionary<string, string> {
                { SerializationSettingHelpers.CreateKey (key, "Version"), "1" },
                { SerializationSettingHelpers.CreateKey (key, "Enforce"), SerializationSettingHelpers.Serialize (NullLevelInfo.Enforce) },
                { SerializationSettingHelpers.CreateKey (key, "Minimum"), SerializationSettingHelpers.Serialize (NullLevelInfo.Minimum) },
                { SerializationSettingHelpers.CreateKey (key, "Maximum"), SerializationSettingHelpers.Serialize (NullLevelInfo.Maximum) },
                { SerializationSettingHelpers.CreateKey (key, "NullLevelByAttributeCount"), SerializationSettingHelpers.Serialize (NullLevelInfo.NullLevelByAttribute.Count) }
            };

            // Attribute keys may be sparse, so a running one-based counter names the groups; for
            // example, attributes 3 and 7 become NullLevelInfo1 and NullLevelInfo2 in enumeration
            // order.
            int cnt = 1;
            foreach (var pair in NullLevelInfo.NullLevelByAttribute)
            {
                retVal [SerializationSettingHelpers.CreateKey (key, "NullLevelInfo" + cnt, "Key")] = SerializationSettingHelpers.Serialize (pair.Key);
                retVal [SerializationSettingHelpers.CreateKey (key, "NullLevelInfo" + cnt, "Value")] = SerializationSettingHelpers.Serialize (pair.Value);
                cnt++;
            }

            return retVal;
        }

        /// <summary>
        /// Loads from settings dictionary.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="settings">Settings.</param>
        /// <param name="dependencies">Any objects which this wrapper depends on to fulfill correct serialization operations.</param>
        public void LoadFromSettingsDictionary(string key, System.Collections.Generic.IDictionary<string, string> settings, params object[] dependencies)
        {
            if (NullLevelInfo == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            var version = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "Version"), "");
            // Missing keys fall back to defaults: Enforce becomes false, and Minimum and Maximum
            // become int.MinValue.
            NullLevelInfo.Enforce = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "Enforce"), false);
            NullLevelInfo.Minimum = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "Minimum"), int.MinValue);
            NullLevelInfo.Maximum = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "Maximum"), int.MinValue);
            // A missing count gives int.MinValue, so the loop runs zero times and the map keeps
            // its prior entries.
            var nalAbl = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "NullLevelByAttributeCount"), int.MinValue);
            for (int j = 0; j < nalAbl; j++)
            {
                var entryName = "NullLevelInfo" + (j + 1).ToString();
                // If a group's Key is missing, its value is stored under int.MinValue; a missing
                // Value is also stored as int.MinValue.
                var nullLevelKey = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, entryName, "Key"), int.MinValue);
                var nullLevelValues = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, entryName, "Value"), int.MinValue);
                // Assigning through the indexer means that when two groups carry the same key, the
                // later one wins.
                NullLevelInfo.NullLevelByAttribute[nullLevelKey] = nullLevelValues;
            }
        }
    }
}
