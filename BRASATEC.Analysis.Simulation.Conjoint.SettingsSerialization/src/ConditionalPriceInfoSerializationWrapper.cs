using System;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization
{
    /// <summary>
    /// Stores a list of conditional price tables as Table1, Table2 and so on, each written by the
    /// table wrapper under its own numbered key.
    /// </summary>
    public class ConditionalPriceInfoSerializationWrapper : ISerializeSettings
    {
        /// <summary>
        /// Gets or sets the conditional price info.
        /// </summary>
        /// <value>The conditional price info.</value>
        public ConditionalPriceInfo ConditionalPriceInfo { get; set; }

        /// <summary>
        /// Converts to a system settings dictionary.
        /// </summary>
        /// <returns>The settings dictionary.</returns>
        /// <param name="key">The <see cref="System.String"/> key for the wrapper.</param>
        /// <param name="dependencies">Any objects which this wrapper depends on to fulfill correct serialization operations.</param>
        public System.Collections.Generic.IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            if (ConditionalPriceInfo == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            System.Collections.Generic.Dictionary<string, string> retVal;
            retVal = new System.Collections.Generic.Dictionary<string, string> {
                { SerializationSettingHelpers.CreateKey (key, "Version"), "1" },
                { SerializationSettingHelpers.CreateKey (key, "TableCount"), SerializationSettingHelpers.Serialize (ConditionalPriceInfo.Count) }
            };

            for (int i = 0; i < ConditionalPriceInfo.Count; i++)
            {
                var key1 = SerializationSettingHelpers.CreateKey(key, "Table" + (i + 1).ToString());
                ConditionalPriceTableSerializationWrapper wrapper = new ConditionalPriceTableSerializationWrapper() { Table = ConditionalPriceInfo[i] };
                // Each table writes under a distinct numbered prefix, so its keys are not expected
                // to clash with those of other tables.
                retVal.AddRange(wrapper.ToSettingsDictionary(key1, dependencies));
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
            if (ConditionalPriceInfo == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            var version = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "Version"), "");
            var ruleCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "TableCount"), int.MinValue);
            // Existing tables are cleared first, so loading replaces the whole list; a missing
            // TableCount reads as int.MinValue and loads no tables.
            ConditionalPriceInfo.Clear();
            for (int i = 0; i < ruleCount; i++)
            {
                var key1 = SerializationSettingHelpers.CreateKey(key, "Table" + (i + 1).ToString());
                ConditionalPriceTable rule = new ConditionalPriceTable();
                // The table wrapper fills the new table in place, so the table must exist before
                // this call and be added only afterwards.
                new ConditionalPriceTableSerializationWrapper() { Table = rule }.LoadFromSettingsDictionary(key1, settings, dependencies);
                
                ConditionalPriceInfo.Add(rule);
            }
        }
    }
}
