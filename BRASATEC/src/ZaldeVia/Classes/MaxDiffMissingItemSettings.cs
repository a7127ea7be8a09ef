/*
 * Holds how missing MaxDiff items are explained: one global reason mode, optional per-item reasons
 * with a variable name, and the utility used for unavailable items. Instances are compared and
 * hashed by content, and Clone copies the entries into a fresh dictionary. Values are stored two
 * ways: Save and Load write and read a text stream with one value per line in a fixed order, while
 * ToSettingsDictionary and LoadFromSettingsDictionary use keys built from a caller prefix. Each
 * writer and its reader must keep the same field order or key names for stored data to load back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffMissingItemSettings : ICloneable<MaxDiffMissingItemSettings>, IPersistProjectData, ISerializeSettings
    {
        #region Contants

        /// <summary>
        /// Written first by Save; Load reads it as the first line, so the stream read here
        /// must begin with a version line.
        /// </summary>
        private const int CurrentFileVersion = 1;

        #endregion

        #region Constructor

        /// <summary>
        /// Defaults are missing-at-random for every item, no per-item entries, and -20 as the
        /// unavailable utility.
        /// </summary>
        public MaxDiffMissingItemSettings()
        {
            GlobalMissingReason = MaxDiffMissingItemReasonSource.MissingAtRandom;
            PerItemReasons = new Dictionary<int, (MaxDiffMissingItemReasonSource reason, string variableName)>();
            UnavailableUtility = -20;
        }

        #endregion

        #region Properties

        public MaxDiffMissingItemReasonSource GlobalMissingReason { get; set; }

        /// <summary>
        /// Keys are zero-based item indices, the same indices MaxDiffMissingItemInfo looks up for
        /// missing items. The variable name is read there only when the reason is
        /// CustomOrFromVariable.
        /// </summary>
        public Dictionary<int, (MaxDiffMissingItemReasonSource reason, string variableName)> PerItemReasons { get; set; }

        public double UnavailableUtility { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Two settings are equal when the global mode, the utility and every per-item entry match,
        /// whatever the dictionary order. Counts are compared first, so checking each of this
        /// side's keys in the other covers both directions.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is not MaxDiffMissingItemSettings other)
            {
                return false;
            }

            if (GlobalMissingReason != other.GlobalMissingReason)
            {
                return false;
            }

            if (UnavailableUtility != other.UnavailableUtility)
            {
                return false;
            }

            if (PerItemReasons.Count != other.PerItemReasons.Count)
            {
                return false;
            }

            foreach (KeyValuePair<int, (MaxDiffMissingItemReasonSource reason, string variableName)> kvp in PerItemReasons)
            {
                if (!other.PerItemReasons.TryGetValue(kvp.Key, out (MaxDiffMissingItemReasonSource reason, string variableName) otherValue))
                {
                    return false;
                }

                if (kvp.Value.reason != otherValue.reason)
                {
                    return false;
                }

                // string.Compare treats two null names as equal, and a null name against a
                // non-null one as different.
                if (string.Compare(kvp.Value.variableName, otherValue.variableName) != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Combines the fields with the usual multiply-by-31 scheme. The per-item entries are
        /// folded with XOR, so the result does not depend on the order the dictionary enumerates
        /// them, which matches Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;

            hash = hash * 31 + GlobalMissingReason.GetHashCode();
            hash = hash * 31 + UnavailableUtility.GetHashCode();

            int xorOfPairs = 0;

            foreach (KeyValuePair<int, (MaxDiffMissingItemReasonSource reason, string variableName)> kvp in PerItemReasons)
            {
                // Example: key 2, a reason whose hash is 1 and a null name give (2*31+1)*31+0 =
                // 1953.
                int pairHash = kvp.Key;
                pairHash = pairHash * 31 + kvp.Value.reason.GetHashCode();
                // A null variable name contributes 0 instead of throwing.
                pairHash = pairHash * 31 + (kvp.Value.variableName?.GetHashCode() ?? 0);

                xorOfPairs ^= pairHash;
            }

            hash = hash * 31 + xorOfPairs;

            return hash;
        }

        /// <summary>
        /// Builds a new dictionary for the clone, so later edits to either PerItemReasons leave the
        /// other alone. The tuple entries are value types and are copied.
        /// </summary>
        public MaxDiffMissingItemSettings Clone()
        {
            MaxDiffMissingItemSettings clone = new()
            {
                GlobalMissingReason = GlobalMissingReason,
                UnavailableUtility = UnavailableUtility
            };

            foreach (KeyValuePair<int, (MaxDiffMissingItemReasonSource reason, string variableName)> kvp in PerItemReasons)
            {
                clone.PerItemReasons[kvp.Key] = kvp.Value;
            }

            return clone;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #region IPersistProjectData

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line is the file version. An older version loads only if the reader agrees
            // to convert; otherwise the load is canceled.
            int version = reader.ReadLineInt32();
            if (version < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            Action loadAction;

            // Only version 1 has a reader. Any other version, including a newer one, raises
            // InvalidFileVersionException with the current reader line.
            if (version == 1)
            {
                loadAction = () =>
                {
                    // Entries are cleared first, so a load replaces the existing per-item reasons
                    // rather than merging into them. The reads below must follow Save's order:
                    // global reason, count, then item, reason and variable for each entry, then
                    // the utility.
                    PerItemReasons.Clear();
                    GlobalMissingReason = EnumerationExtensions.FromString<MaxDiffMissingItemReasonSource>(reader.ReadLine());
                    int count = reader.ReadLineInt32();
                    for (int index = 0; index < count; index++)
                    {
                        int itemNumber = reader.ReadLineInt32();
                        MaxDiffMissingItemReasonSource source = EnumerationExtensions.FromString<MaxDiffMissingItemReasonSource>(reader.ReadLine());
                        string variableName = reader.ReadLine();

                        PerItemReasons[itemNumber] = (source, variableName);
                    }
                        
                    UnavailableUtility = reader.ReadLineDouble();
                };
            }
            else
            {
                throw new InvalidFileVersionException(reader.Line);
            }

            loadAction.Invoke();
        }

        /// <summary>
        /// Writes one value per line in the order Load expects. Enums are written as names, so Load
        /// can parse them back with FromString.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(GlobalMissingReason.ToString());
            writer.WriteLine(PerItemReasons.Count);
            foreach (KeyValuePair<int, (MaxDiffMissingItemReasonSource reason, string variableName)> kvp in PerItemReasons)
            {
                writer.WriteLine(kvp.Key);
                writer.WriteLine(kvp.Value.reason.ToString());
                writer.WriteLine(kvp.Value.variableName);
            }
            
            writer.WriteLine(UnavailableUtility);
        }

        #endregion

        #region ISerializeSettings

        /// <summary>
        /// Builds flat keys under the given prefix. Each entry gets keys made from PerItemReasons,
        /// its one-based position and a field name (Item, Reason, Variable). Entries appear in
        /// dictionary enumeration order.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            var result = new Dictionary<string, string>
            {
                [SerializationSettingHelpers.CreateKey(key, "Version")] = "1",
                [SerializationSettingHelpers.CreateKey(key, "GlobalMissingReason")] = SerializationSettingHelpers.Serialize(GlobalMissingReason),
                [SerializationSettingHelpers.CreateKey(key, "PerItemReasons", "Count")] = SerializationSettingHelpers.Serialize(PerItemReasons.Count)
            };

            // Copied to an array so each entry gets a fixed one-based position for its key names.
            KeyValuePair<int, (MaxDiffMissingItemReasonSource, string)>[] perItemReasons = PerItemReasons.ToArray();
            for (int index = 0; index < perItemReasons.Length; index++)
            {
                result[SerializationSettingHelpers.CreateKey(key, "PerItemReasons",$"{index + 1}", "Item")] = SerializationSettingHelpers.Serialize(perItemReasons[index].Key);
                result[SerializationSettingHelpers.CreateKey(key, "PerItemReasons",$"{index + 1}", "Reason")] = SerializationSettingHelpers.Serialize(perItemReasons[index].Value.Item1);
                result[SerializationSettingHelpers.CreateKey(key, "PerItemReasons",$"{index + 1}", "Variable")] = SerializationSettingHelpers.Serialize(perItemReasons[index].Value.Item2);
            }
            
            result[SerializationSettingHelpers.CreateKey(key, "UnavailableUtility")] = SerializationSettingHelpers.Serialize(UnavailableUtility);
            
            return result;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            GlobalMissingReason = SerializationSettingHelpers.Get<MaxDiffMissingItemReasonSource>(settings, SerializationSettingHelpers.CreateKey(key, "GlobalMissingReason"));
            
            // A missing count falls back to int.MinValue, so the loop runs zero times and no
            // per-item reasons are read.
            int count = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "PerItemReasons", "Count"), int.MinValue);
            for (int index = 0; index < count; index++)
            {
                int itemNumber = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "PerItemReasons", $"{index + 1}", "Item"), int.MinValue);
                MaxDiffMissingItemReasonSource reason = SerializationSettingHelpers.Get<MaxDiffMissingItemReasonSource>(settings, SerializationSettingHelpers.CreateKey(key, "PerItemReasons", $"{index + 1}", "Reason"));
                // A missing variable name comes back as an empty string.
                string variableName = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "PerItemReasons", $"{index + 1}", "Variable"), "");
                
                PerItemReasons[itemNumber] = (reason, variableName);
            }
            
            // A missing utility key leaves UnavailableUtility as NaN rather than the -20 default.
            UnavailableUtility = SerializationSettingHelpers.GetDouble(settings, SerializationSettingHelpers.CreateKey(key, "UnavailableUtility"), double.NaN);
        }

        #endregion

        #endregion
    }
}
