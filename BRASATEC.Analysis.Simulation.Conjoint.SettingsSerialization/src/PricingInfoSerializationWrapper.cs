/*
 * Converts a pricing info collection to and from a flat string dictionary, with each pricing table
 * nested under its own numbered key. Writing stores a version marker and a table count, hands each
 * table to a PricingTableSerializationWrapper under "Table1", "Table2" and so on, then appends any
 * user-defined variables as numbered Key/Value pairs. Loading reads the same keys in the same
 * order, empties the target collection, rebuilds each table through the same wrapper, and writes
 * the variables into the existing dictionary. PricingInfo must be set before either call, and both
 * methods must build identical key names.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization
{
    /// <summary>
    /// Wraps a supplied IPricingInfo that is the source when writing and the target that is filled
    /// in place when loading.
    /// </summary>
    public class PricingInfoSerializationWrapper : ISerializeSettings
    {
        public IPricingInfo PricingInfo { get; set; }

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // Both methods throw when no target is set instead of returning or accepting an empty
            // result.
            if (PricingInfo == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            // The table count is written up front because the loader uses it as the bound for
            // reading the numbered table sections.
            var dict = new Dictionary<string, string>
                       {
                           { SerializationSettingHelpers.CreateKey(key, "Version"), "1" },
                           { SerializationSettingHelpers.CreateKey(key, "TableCount"), SerializationSettingHelpers.Serialize(PricingInfo.Count) }
                       };

            for (var pricingTableIndex = 0; pricingTableIndex < PricingInfo.Count; pricingTableIndex++)
            {
                // Table numbers are one-based, so index 0 becomes "Table1"; the loader adds 1 to
                // its index in the same way.
                var pricingTableKey = SerializationSettingHelpers.CreateKey(key, $"Table{pricingTableIndex + 1}");
                var pricingTableSettingWrapper = new PricingTableSerializationWrapper { PricingTable = PricingInfo[pricingTableIndex] };
                // The nested wrapper builds every one of its keys from pricingTableKey, and its
                // entries are merged into this dictionary.
                dict.AddRange(pricingTableSettingWrapper.ToSettingsDictionary(pricingTableKey, dependencies));
            }

            // The count and the variable entries are written only when the collection is non-null
            // and has at least one entry, so with no variables there is no
            // UserDefinedVariablesCount key at all.
            if (PricingInfo.UserDefinedVariables?.Any() == true)
            {
                dict[SerializationSettingHelpers.CreateKey(key, "UserDefinedVariablesCount")] =
                    SerializationSettingHelpers.Serialize(PricingInfo.UserDefinedVariables.Count);

                // Numbering follows the dictionary's enumeration order, so two variables yield
                // UserDefinedVariable1 and UserDefinedVariable2, each with a Key and a Value
                // sub-key.
                var userDefinedVariableIndex = 1;
                foreach (var userDefinedVariable in PricingInfo.UserDefinedVariables)
                {
                    dict[SerializationSettingHelpers.CreateKey(key, $"UserDefinedVariable{userDefinedVariableIndex}", "Key")] =
                        SerializationSettingHelpers.Serialize(userDefinedVariable.Key);

                    dict[SerializationSettingHelpers.CreateKey(key, $"UserDefinedVariable{userDefinedVariableIndex}", "Value")] =
                        SerializationSettingHelpers.Serialize(userDefinedVariable.Value);

                    userDefinedVariableIndex++;
                }
            }

            return dict;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            if (PricingInfo == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            var serVal = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "Version"));

            var tableCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "TableCount"));
            // Clearing comes after the count is read, so a failed count read leaves the existing
            // tables in place.
            PricingInfo.Clear();

            for (var pricingTableIndex = 0; pricingTableIndex < tableCount; pricingTableIndex++)
            {
                var pricingTableKey = SerializationSettingHelpers.CreateKey(key, $"Table{pricingTableIndex + 1}");
                // Each table is filled by the nested wrapper before it is added, so a failure part
                // way through leaves only the tables completed so far.
                var pricingTable = new PricingTable();
                var pricingTableSettingWrapper = new PricingTableSerializationWrapper { PricingTable = pricingTable };
                pricingTableSettingWrapper.LoadFromSettingsDictionary(pricingTableKey, settings, dependencies);
                PricingInfo.Add(pricingTable);
            }

            var userDefinedVariableCount =
                SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "UserDefinedVariablesCount"));
            // Reads the pairs with the same one-based scheme the writer used; values are stored
            // through the indexer, so a repeated key keeps the last value read.
            for (var userDefinedVariableIndex = 0; userDefinedVariableIndex < userDefinedVariableCount; userDefinedVariableIndex++)
            {
                var userDefinedVariableKey =
                    SerializationSettingHelpers.CreateKey(key, $"UserDefinedVariable{userDefinedVariableIndex + 1}", "Key");
                var userDefinedVariableValue =
                    SerializationSettingHelpers.CreateKey(key, $"UserDefinedVariable{userDefinedVariableIndex + 1}", "Value");

                var userDefinedVariableKeyValue =
                    SerializationSettingHelpers.GetString(settings, userDefinedVariableKey);
                var userDefinedVariableValueValue =
                    SerializationSettingHelpers.GetString(settings, userDefinedVariableValue);

                PricingInfo.UserDefinedVariables[userDefinedVariableKeyValue] = userDefinedVariableValueValue;
            }
        }
    }
}
