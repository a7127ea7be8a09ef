/*
 * Serializes one conditional price table to flat settings keys and reads it back into an existing
 * table. The table holds an enabled flag, a price attribute, the participating attributes and a
 * map whose keys load as int arrays and whose values are label/value pairs. Map entries are stored
 * as one-based Tuple1, Tuple2, ... groups with Key, Label and Value sub-keys, after a TupleCount
 * that bounds the loading loop. Loading writes into the Table object in place: it overwrites the
 * scalar properties and sets each tuple through the indexer, without clearing entries already
 * present.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization
{
    public class ConditionalPriceTableSerializationWrapper : ISerializeSettings
    {
        /// <summary>
        /// Gets or sets the conditional price table.
        /// </summary>
        /// <value>The conditional price table.</value>
        public ConditionalPriceTable Table { get; set; }

        /// <summary>
        /// Converts to a system settings dictionary.
        /// </summary>
        /// <returns>The settings dictionary.</returns>
        /// <param name="key">The <see cref="System.String"/> key for the wrapper.</param>
        /// <param name="dependencies">Any objects which this wrapper depends on to fulfill correct serialization operations.</param>
        public System.Collections.Generic.IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // Both directions need Table assigned; a null target raises NullReferenceException.
            if (Table == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            System.Collections.Generic.Dictionary<string, string> retVal;
            // Scalar properties and the tuple count go in first; the per-tuple groups are added by
            // the loop below.
            retVal = new System.Collections.Generic.Dictionary<string, string> {
                { SerializationSettingHelpers.CreateKey (key, "Version"), "1" },
                { SerializationSettingHelpers.CreateKey (key, "Enabled"), SerializationSettingHelpers.Serialize (Table.Enabled) },
                { SerializationSettingHelpers.CreateKey (key, "PriceAttribute"), SerializationSettingHelpers.Serialize (Table.PriceAttribute) },
                { SerializationSettingHelpers.CreateKey (key, "ParticipatingAttributes"),  SerializationSettingHelpers.Serialize (Table.ParticipatingAttributes) },
                { SerializationSettingHelpers.CreateKey (key, "TupleCount"), SerializationSettingHelpers.Serialize (Table.Count) }
            };

            // A running one-based counter names the groups, because the table's own keys are
            // arrays and cannot be used in a key name; for example, the third pair enumerated
            // becomes Tuple3.
            int cnt = 1;
            foreach (var pair in Table)
            {
                retVal [SerializationSettingHelpers.CreateKey (key, "Tuple" + cnt, "Key")] = SerializationSettingHelpers.Serialize (pair.Key);
                // Item1 is stored as Label and Item2 as Value; the loader rebuilds the pair in
                // that same order.
                retVal [SerializationSettingHelpers.CreateKey (key, "Tuple" + cnt, "Label")] = SerializationSettingHelpers.Serialize (pair.Value.Item1);
                retVal [SerializationSettingHelpers.CreateKey (key, "Tuple" + cnt, "Value")] = SerializationSettingHelpers.Serialize (pair.Value.Item2);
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
            if (Table == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            var version = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "Version"), "");
            // Missing keys fall back to defaults: Enabled becomes false and PriceAttribute becomes
            // int.MinValue.
            Table.Enabled = SerializationSettingHelpers.GetBoolean(settings, SerializationSettingHelpers.CreateKey(key, "Enabled"), false);
            Table.PriceAttribute = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "PriceAttribute"), int.MinValue);
            // The stored collection is materialized as an array before it is assigned to
            // ParticipatingAttributes.
            Table.ParticipatingAttributes = SerializationSettingHelpers.GetInt32Collection(settings, SerializationSettingHelpers.CreateKey(key, "ParticipatingAttributes")).ToArray();
            // A missing TupleCount gives int.MinValue, so no tuples are read and the table keeps
            // only what it already held.
            var ruleCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "TupleCount"), int.MinValue);
            for (int i = 0; i < ruleCount; i++)
            {
                var tupleName = "Tuple" + (i + 1).ToString();
                var tupleKey = SerializationSettingHelpers.GetInt32Collection(settings, SerializationSettingHelpers.CreateKey(key, tupleName, "Key")).ToArray();
                var tupleLabel = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, tupleName, "Label"), "");
                // A missing Value reads as double.NaN, and a missing Label reads as an empty
                // string.
                var tupleValue = SerializationSettingHelpers.GetDouble (settings, SerializationSettingHelpers.CreateKey (key, tupleName, "Value"), double.NaN);
                // The pair is rebuilt as (label, value), matching the Item1/Item2 order used when
                // writing.
                Table[tupleKey] = (tupleLabel, tupleValue);
            }
        }
    }
}
