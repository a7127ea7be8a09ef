/*
 * Converts a constraint set to and from a flat dictionary of string settings, and back again.
 * Every entry's key is built from a caller-supplied key plus extra segments. The extension methods
 * are the entry points; each creates a wrapper object to do the conversion. Saving writes a
 * version, the enabled flag, the constraint count, and numbered per-constraint entries whose
 * fields depend on the constraint type. Loading reads those same keys back. Constraint numbers and
 * stored attribute and level values are one-based in the settings and zero-based in memory.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.Desktop.Data.Cbc.Constraints.SettingsSerialization
{
    /// <summary>
    /// Extension methods that let callers save or load constraint settings directly on a settings
    /// dictionary.
    /// </summary>
    public static class ConstraintInfoSerializationExtensions
    {
        /// <summary>
        /// Builds the settings for the constraint info under the given key and merges them into the
        /// dictionary. The dependencies are passed through to the wrapper, which does not read
        /// them.
        /// </summary>
        public static void Serialize(this IDictionary<string, string> dictionary, string key, IConstraintInfo constraintInfo, params object[] dependencies)
        {
            var wrapper = new ConstraintInfoSerializationWrapper {ConstraintInfo = constraintInfo};
            dictionary.AddRange(wrapper.ToSettingsDictionary(key, dependencies));
        }

        /// <summary>
        /// Reads the settings saved under the key and rebuilds the constraint info from them. The
        /// cast cannot fail, because loading always stores a concrete ConstraintInfo. Any exception
        /// raised while loading reaches the caller.
        /// </summary>
        public static ConstraintInfo GetConstraintInfo(this IDictionary<string, string> dictionary, string key, params object[] dependencies)
        {
            var wrapper = new ConstraintInfoSerializationWrapper();
            wrapper.LoadFromSettingsDictionary(key, dictionary, dependencies);
            return (ConstraintInfo)wrapper.ConstraintInfo;
        }
    }

    class ConstraintInfoSerializationWrapper : ISerializeSettings
    {
        /// <summary>
        /// Key segments combined with the caller's key. Changing any of them makes previously saved
        /// settings unreadable.
        /// </summary>
        private const string IsEnabledKey = "IsEnabled";
        private const string ConstraintCountKey = "ConstraintCount";
        private const string ConstraintKey = "Constraint";
        private const string ConstraintTypeKey = "ConstraintType";
        private const string ConstraintComparatorKey = "ConstraintComparator";
        private const string ConstraintAttributeKey = "Attribute";
        private const string ConstraintLevelKey = "Level";

        public ConstraintInfoSerializationWrapper()
        {
        }

        public IConstraintInfo ConstraintInfo {get; set;}

        /// <summary>
        /// Writes the header entries, then the entries for each constraint. For example, a Level
        /// constraint at index 0 with Attribute 2, Level1 0 and Level2 3 writes Attribute "3",
        /// Level 1 "1" and Level 2 "4" under constraint number 1.
        /// </summary>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // An unset constraint info is rejected before any keys are built.
            if (ConstraintInfo == null)
            {
                throw new NullReferenceException("The constraint info is null");
            }

            // The version entry is always "1". Loading does not read it back.
            var settings = new Dictionary<string, string>
            {
                {SerializationSettingHelpers.CreateKey(key, "Version"), "1"},
                {SerializationSettingHelpers.CreateKey(key, IsEnabledKey), ConstraintInfo.Enabled.ToString(CultureInfo.InvariantCulture)},
                {SerializationSettingHelpers.CreateKey(key, ConstraintCountKey), ConstraintInfo.Constraints.Length.ToString()}
            };


            // Constraint numbers in the keys start at 1, so index i is stored as i + 1.
            for (var i = 0; i < ConstraintInfo.Constraints.Length; i++)
            {
                settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintTypeKey)] =
                    ConstraintInfo.Constraints[i].Type.ToString();


                settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintComparatorKey)] =
                    ConstraintInfo.Constraints[i].Comparator.ToString();

               
                // Each type writes its own fields and must match the reading branch in
                // LoadFromSettingsDictionary. A type with no case throws NotImplementedException,
                // and the method returns nothing.
                switch (ConstraintInfo.Constraints[i].Type)
                {
                    case CbcConstraintType.Level:
                    {
                        var constraint = (CbcLevelConstraint)ConstraintInfo.Constraints[i];

                        settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintAttributeKey)] =
                            $"{constraint.Attribute + 1}";
                        
                        // The two levels share the Level segment and are told apart by a trailing
                        // 1 or 2.
                        settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintLevelKey, 1.ToString())] =
                            $"{constraint.Level1 + 1}";

                        settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintLevelKey, 2.ToString())] =
                            $"{constraint.Level2 + 1}";

                    }
                    break;

                    case CbcConstraintType.LinearZero:
                    {
                        var constraint = (CbcLinearZeroConstraint)ConstraintInfo.Constraints[i];

                        settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintAttributeKey)] =
                            $"{constraint.Attribute + 1}";
                    }
                    break;

                    case CbcConstraintType.TwoLinears:
                    {
                        var constraint = (CbcTwoLinearsConstraint)ConstraintInfo.Constraints[i];
                        // TwoLinears adds a suffix to the Attribute segment, so its keys differ
                        // from the single Attribute key used by the other types.
                        settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintAttributeKey, 1.ToString())] = $"{constraint.Attribute1 + 1}";
                        settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintAttributeKey, 2.ToString())] = $"{constraint.Attribute2 + 1}";

                    }
                    break;

                    default:
                    {
                        throw new NotImplementedException();
                    }
                }   
            }

            return settings;
        }


        /// <summary>
        /// Reads the count, then rebuilds each numbered constraint by type and subtracts one from
        /// each stored index. A missing key throws from the indexer. A non-numeric value makes
        /// Convert.ToInt32 throw. A count of zero or less yields an empty array.
        /// </summary>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            // Convert.ToBoolean accepts the "True" and "False" text written by bool.ToString
            // during saving.
            var result = new ConstraintInfo
            {
                Enabled = Convert.ToBoolean(settings[SerializationSettingHelpers.CreateKey(key, IsEnabledKey)]),
            };


            var count = Convert.ToInt32(settings[SerializationSettingHelpers.CreateKey(key, ConstraintCountKey)]);
            var cons = new List<CbcConstraint>();

            for (var i = 0; i < count; i++)
            {
                var type = EnumerationExtensions.FromString<CbcConstraintType>(
                    settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintTypeKey)]);

                var comparator = EnumerationExtensions.FromString<CbcConstraintComparator>(
                    settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintComparatorKey)]);


                // Each case either assigns cs or throws, so cs is always set before it is used
                // after the switch.
                CbcConstraint cs;

                switch (type)
                {
                    case CbcConstraintType.Level:
                    {
                        cs = new CbcLevelConstraint
                        {
                            Attribute =
                                Convert.ToInt32(settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintAttributeKey)]) - 1,

                            Level1 =
                                Convert.ToInt32(
                                    settings[
                                        SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintLevelKey,
                                            1.ToString())]) - 1,


                            Level2 =
                                Convert.ToInt32(
                                    settings[
                                        SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintLevelKey,
                                            2.ToString())]) - 1,
                        };
                    }
                    break;

                    case CbcConstraintType.LinearZero:
                    {
                        cs = new CbcLinearZeroConstraint
                        {
                            Attribute =
                                Convert.ToInt32(settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintAttributeKey)]) - 1,
                        };
                    }
                    break;

                    case CbcConstraintType.TwoLinears:
                    {
                        cs = new CbcTwoLinearsConstraint
                        {
                            Attribute1 =
                                Convert.ToInt32(settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintAttributeKey, 1.ToString())]) - 1,
                            Attribute2 =
                                Convert.ToInt32(settings[SerializationSettingHelpers.CreateKey(key, ConstraintKey, (i + 1).ToString(), ConstraintAttributeKey, 2.ToString())]) - 1,

                        };
                    }
                    break;

                    default:
                    {
                        throw new NotImplementedException();
                    }
                }
                    
                // Every type has a comparator, so it is set once here instead of in each case.
                cs.Comparator = comparator;
                cons.Add(cs);
            }  

            result.Constraints = cons.ToArray();

            // The property is replaced only after every constraint has been parsed. An exception
            // part-way through leaves the previous value in place.
            ConstraintInfo = result;
        }
    }
}
