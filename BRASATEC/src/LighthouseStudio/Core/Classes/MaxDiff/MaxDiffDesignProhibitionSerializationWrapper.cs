/*
 * Flattens a list of item-pair prohibitions into string settings under keys built from a
 * caller-supplied prefix, and rebuilds the list from those settings. A count entry says how many
 * indexed pair entries there are, so loading reads exactly that many and ignores any extra ones.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;

namespace LighthouseStudio.Core.Classes.MaxDiff
{
    /// <summary>
    /// This wrapper class was added as way to get the prohibitions stored in the design prohibition editor
    /// </summary>
    internal class MaxDiffDesignProhibitionSerializationWrapper : ISerializeSettings
    {
        public IList<MaxDiffDesignProhibition> Prohibitions { get; set; }

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            var result = new Dictionary<string, string>();

            // For example, prohibitions (1,3) and (2,5) give a version entry, a count of 2, and
            // entries Prohibition0 and Prohibition1 holding [1,3] and [2,5], each key built by
            // CreateKey from the prefix.
            var versionKey = SerializationSettingHelpers.CreateKey(key, "Version");
            result[versionKey] = "1";

            var countKey = SerializationSettingHelpers.CreateKey(key, "ProhibitionsCount");
            // A null list is stored as count 0 with no pair entries.
            result[countKey] = SerializationSettingHelpers.Serialize(Prohibitions?.Count ?? 0);

            if (Prohibitions?.Count > 0)
            {
                for (int i = 0; i < Prohibitions.Count; i++)
                {
                    var prohibition = new int[] { Prohibitions[i].FirstItem, Prohibitions[i].SecondItem };
                    result[SerializationSettingHelpers.CreateKey(key, $"Prohibition{i}")] = SerializationSettingHelpers.Serialize(prohibition);
                }
            }

            return result;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            var versionKey = SerializationSettingHelpers.CreateKey(key, "Version");
            var version = SerializationSettingHelpers.GetString(settings, versionKey, "");

            //Load Prohibitions
            var countKey = SerializationSettingHelpers.CreateKey(key, "ProhibitionsCount");
            // A missing count falls back to Int32.MinValue, so the loop runs zero times and an
            // empty list is loaded.
            var prohibitionsCount = SerializationSettingHelpers.GetInt32(settings, countKey, Int32.MinValue);
            var prohibitionsList = new List<MaxDiffDesignProhibition>();
            for (int i = 0; i < prohibitionsCount; i++)
            {
                var prohibitionKey = SerializationSettingHelpers.CreateKey(key, $"Prohibition{i}");
                // Each entry must hold at least two integers, first item then second, as
                // ToSettingsDictionary writes them; a shorter entry throws when indexed.
                var prohibitionData = SerializationSettingHelpers.GetInt32Collection(settings, prohibitionKey).AsArray();
                prohibitionsList.Add(new MaxDiffDesignProhibition(prohibitionData[0], prohibitionData[1]));
            }

            // The previous list is replaced, not merged, and Prohibitions is never null after
            // loading.
            Prohibitions = prohibitionsList;
        }
    }
}
