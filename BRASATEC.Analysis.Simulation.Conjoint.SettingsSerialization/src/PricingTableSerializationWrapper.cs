/*
 * Converts a single pricing table to and from flat string settings under a given key prefix.
 * Writing stores a version marker, the label, the price attribute, the participating attributes
 * list and a tuple count, then each tuple as a numbered Key/Value pair whose key is an integer
 * collection and whose value is a string. Loading reads the same keys and sets them on the
 * existing PricingTable, adding tuples through its indexer. PricingInfoSerializationWrapper calls
 * both methods once per table with a prefix such as "Table1".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization
{
    public class PricingTableSerializationWrapper : ISerializeSettings
    {
        /// <summary>
        /// The table must be set before either call; loading writes into this instance rather than
        /// creating a new one.
        /// </summary>
        public PricingTable PricingTable { get; set; }

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            if (PricingTable == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            // The loader reads exactly TupleCount numbered tuples, so this count bounds what comes
            // back.
            var dict = new Dictionary<string, string>
                       {
                           { SerializationSettingHelpers.CreateKey(key, "Version"), "1" },
                           { SerializationSettingHelpers.CreateKey(key, "Label"), SerializationSettingHelpers.Serialize(PricingTable.Label) },
                           {
                               SerializationSettingHelpers.CreateKey(key, "PriceAttribute"),
                               SerializationSettingHelpers.Serialize(PricingTable.PriceAttribute)
                           },
                           {
                               SerializationSettingHelpers.CreateKey(key, "ParticipatingAttributes"),
                               SerializationSettingHelpers.Serialize(PricingTable.ParticipatingAttributes)
                           },
                           { SerializationSettingHelpers.CreateKey(key, "TupleCount"), SerializationSettingHelpers.Serialize(PricingTable.Count) }
                       };

            // Tuples are numbered from 1 in enumeration order, so the first tuple becomes
            // Tuple1.Key and Tuple1.Value.
            var tupleIndex = 1;
            foreach (var tuple in PricingTable.Tuples)
            {
                var tupleKeyKey = SerializationSettingHelpers.CreateKey(key, $"Tuple{tupleIndex}", "Key");
                var tupleValueKey = SerializationSettingHelpers.CreateKey(key, $"Tuple{tupleIndex}", "Value");

                // The integer key collection is serialized into one string and read back with
                // GetInt32Collection and turned into an array.
                dict[tupleKeyKey] = SerializationSettingHelpers.Serialize(tuple.Key);
                dict[tupleValueKey] = SerializationSettingHelpers.Serialize(tuple.Value);
                tupleIndex++;
            }

            return dict;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            if (PricingTable == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            var serVal = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "Version"));

            // Label, price attribute and participating attributes replace the values already on
            // the table.
            PricingTable.Label = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "Label"));
            PricingTable.PriceAttribute = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "PriceAttribute"));
            PricingTable.ParticipatingAttributes =
                SerializationSettingHelpers.GetInt32Collection(settings, SerializationSettingHelpers.CreateKey(key, "ParticipatingAttributes")).ToArray();

            var tupleCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "TupleCount"));
            for (var tupleIndex = 0; tupleIndex < tupleCount; tupleIndex++)
            {
                // One-based numbering mirrors the writer: loop index 0 reads Tuple1.Key and
                // Tuple1.Value.
                var tupleKey = SerializationSettingHelpers.GetInt32Collection(settings, SerializationSettingHelpers.CreateKey(key, $"Tuple{tupleIndex + 1}", "Key")).ToArray();
                var tupleValue = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, $"Tuple{tupleIndex + 1}", "Value"));

                PricingTable.Tuples[tupleKey] = tupleValue;
            }
        }
    }
}
