/*
 * Holds MaxDiff missing-item settings, a global reason, per-item reasons each with a variable
 * name, and a utility value, and serializes them through ISerializable. The per-item dictionary is
 * flattened into a count entry plus three numbered entries per item. The deserialization
 * constructor accepts only version 1.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    [Serializable]
    public class MaxDiffMissingItemSettingsBinaryFormatter : ISerializable
    {
        private const int CurrentVersion = 1;
        public MaxDiffMissingItemReasonSourceBinaryFormatter GlobalMissingReason { get; set; }
        public Dictionary<int, (MaxDiffMissingItemReasonSourceBinaryFormatter, string)> PerItemReasons { get; set; }
        public double UnavailableUtility { get; set; }

        /// <summary>
        /// Defaults for new objects; the deserialization constructor applies them before
        /// overwriting with stored values.
        /// </summary>
        public MaxDiffMissingItemSettingsBinaryFormatter()
        {
            GlobalMissingReason = MaxDiffMissingItemReasonSourceBinaryFormatter.MissingAtRandom;
            PerItemReasons = new Dictionary<int, (MaxDiffMissingItemReasonSourceBinaryFormatter, string)>();
            UnavailableUtility = -20;
        }

        public MaxDiffMissingItemSettingsBinaryFormatter(SerializationInfo info, StreamingContext context) : this()
        {
            // Any other version, or a stream with no Version entry, ends in
            // SerializationException.
            if (info.GetInt32("Version") == 1)
            {
                ReadVersion1(info, context);
            }
            else
            {
                throw new SerializationException("Unsupported missing item settings version.");
            }
        }
        public void ReadVersion1(SerializationInfo info, StreamingContext s)
        {
            GlobalMissingReason = (MaxDiffMissingItemReasonSourceBinaryFormatter)info.GetValue("GlobalMissingReason", typeof(MaxDiffMissingItemReasonSourceBinaryFormatter));

            int perItemReasonCount = info.GetInt32("PerItemReasonCount");
            // Indices run from 1 through the count, as GetObjectData writes them; a repeated item
            // number overwrites the earlier reason instead of throwing.
            for (int i = 1; i <= perItemReasonCount; i++)
            {
                var item = info.GetInt32($"PerItemReason{i}Item");
                var reason = (MaxDiffMissingItemReasonSourceBinaryFormatter)info.GetValue($"PerItemReason{i}Reason", typeof(MaxDiffMissingItemReasonSourceBinaryFormatter));
                // A missing variable comes back as an empty string.
                var variable = info.GetString($"PerItemReason{i}Variable") ?? "";
                PerItemReasons[item] = (reason, variable);
            }

            UnavailableUtility = info.GetDouble("UnavailableUtility");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Version", CurrentVersion);
            info.AddValue("GlobalMissingReason", GlobalMissingReason);

            // Example: {4: (r, "a"), 9: (s, null)} gives PerItemReasonCount 2, then
            // PerItemReason1Item 4 through PerItemReason2Variable "", with indices following the
            // dictionary's enumeration order.
            info.AddValue("PerItemReasonCount", PerItemReasons.Count);
            int index = 1;
            foreach (var keyValuePair in PerItemReasons)
            {
                info.AddValue($"PerItemReason{index}Item", keyValuePair.Key);
                info.AddValue($"PerItemReason{index}Reason", keyValuePair.Value.Item1);
                info.AddValue($"PerItemReason{index}Variable", keyValuePair.Value.Item2 ?? "");
                index++;
            }

            info.AddValue("UnavailableUtility", UnavailableUtility);
        }
    }
}
