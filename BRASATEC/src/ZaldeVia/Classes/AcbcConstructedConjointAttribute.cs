/*
 * Keeps the settings of one constructed attribute and moves them between three forms: a line-based
 * text stream, a flat string dictionary, and deep copies. The settings are a list index, a coding
 * method, an omitted-level option, a price constraint, nested string lists of level constraints
 * and a list of doubles. Load reads stream versions 1 to 3, while Save writes version 3, in the
 * same field order as Load's version 3 branch. The dictionary form stores each field under a key
 * built from a caller-supplied prefix. Equals and GetHashCode compare by content, and the order of
 * list items matters to both.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.ZaldeVia.Extensions;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Stores ACBC Constructed conjoint attribute data.
    /// </summary>
    public class AcbcConstructedConjointAttribute : ICloneable<AcbcConstructedConjointAttribute>, IPersistProjectData, ISerializeSettings
    {
        #region Constants

        /// <summary>
        /// The current file version
        /// </summary>
        private const int CurrentFileVersion = 3;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets the defaults a fresh instance carries. The stream and dictionary loaders overwrite
        /// some or all of these, depending on the version or keys read.
        /// </summary>
        public AcbcConstructedConjointAttribute()
        {
            AttributeListIndex = -1;
            Coding = AttributeCodingMethod.PartWorth;
            MissingLevels = AcbcOmittedLevelOption.NoLevelsOmitted;
            PriceConstraint = AcbcPriceConstraint.None;
            // A fresh instance starts with one empty inner list, so LevelConstraints.Count is 1,
            // not 0. Save on a fresh object therefore writes a count of 1 followed by one empty
            // list.
            LevelConstraints = new List<List<string>>() { new List<string>() };
            Values = new List<double>();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The index of the attribute in the list of attributes available.
        /// </summary>
        public int AttributeListIndex { get; set; }

        /// <summary>
        /// The coding method used.
        /// </summary>
        public AttributeCodingMethod Coding { get; set; }

        /// <summary>
        /// The ACBC templates.
        /// </summary>
        public List<List<string>> LevelConstraints { get; set; }

        /// <summary>
        /// The allow omitted levels
        /// </summary>
        public AcbcOmittedLevelOption MissingLevels { get; set; }

        /// <summary>
        /// Defines whether price must be removed or included for constructing the 2nd Reminder Choice Task.
        /// </summary>
        public AcbcPriceConstraint PriceConstraint { get; set; }

        /// <summary>
        /// The values.
        /// </summary>
        public List<double> Values { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Two instances are equal when every scalar field matches and both nested lists and Values
        /// hold the same items in the same order. Any other object type, including null, gives
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is AcbcConstructedConjointAttribute attribute)
            {
                // The outer counts are compared first so the indexed loop below never reads past
                // the end of the shorter list.
                var levelsEqual = LevelConstraints.Count == attribute.LevelConstraints.Count;
                if (levelsEqual)
                {
                    for (var i = 0; i < LevelConstraints.Count; i++)
                    {
                        // The &= keeps the result false once any inner list differs. SequenceEqual
                        // is order-sensitive, so ["a","b"] and ["b","a"] make the instances
                        // unequal.
                        levelsEqual &= LevelConstraints[i].SequenceEqual(attribute.LevelConstraints[i]);
                    }
                }

                return AttributeListIndex == attribute.AttributeListIndex
                    && Coding == attribute.Coding
                    && MissingLevels == attribute.MissingLevels
                    && PriceConstraint == attribute.PriceConstraint
                    && levelsEqual
                    && Values.SequenceEqual(attribute.Values);
            }

            return false;
        }

        /// <summary>
        /// Folds every field, each level-constraint string in order and each value into one number
        /// with the 17/31 multiply-and-add pattern. Equal instances by Equals thus hash the same.
        /// The hash reads mutable properties, so an instance shouldn't be changed while it sits in
        /// a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 17;

            hash = (hash * 31) + AttributeListIndex.GetHashCode();
            hash = (hash * 31) + Coding.GetHashCode();
            hash = (hash * 31) + MissingLevels.GetHashCode();
            hash = (hash * 31) + PriceConstraint.GetHashCode();

            // The inner lists are flattened into one sequence, so [["a"],["b"]] and [["a","b"]]
            // hash alike. Equals still tells them apart by the outer count.
            foreach (var levelConstraints in LevelConstraints)
            {
                foreach (var levelConstraint in levelConstraints)
                {
                    // A null string adds 0 instead of throwing.
                    hash = (hash * 31) + (levelConstraint?.GetHashCode() ?? 0);
                }
            }

            foreach (var value in Values)
            {
                hash = (hash * 31) + value.GetHashCode();
            }

            return hash;
        }

        /// <summary>
        /// Provides a deep clone of the object.
        /// </summary>
        /// <returns></returns>
        public AcbcConstructedConjointAttribute Clone()
        {
            // Each inner list and the Values list are copied into new lists, so changing the
            // clone's collections leaves this instance's collections as they are.
            var result = new AcbcConstructedConjointAttribute
            {
                AttributeListIndex = AttributeListIndex,
                Coding = Coding,
                LevelConstraints = LevelConstraints.Select(constraints => new List<string>(constraints)).ToList(),
                MissingLevels = MissingLevels,
                PriceConstraint = PriceConstraint,
                Values = new List<double>(Values)
            };

            return result;
        }

        /// <summary>
        /// Satisfies the non-generic clone contract by returning the same deep copy as object.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Load ACBC constructed attribute data from a file being converted.
        /// </summary>
        /// <param name="reader">The text reader.</param>
        /// <param name="projectConversion">The result generated by a project conversion method.</param>
        /// <param name="dependencies">The optional dependencies.</param>
        /// <exception cref="ProjectConversionCanceledException">The project conversion was cancelled.</exception>
        /// <exception cref="InvalidFileVersionException">The file version is not valid.</exception>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line of every stream record is its version number, and it picks the branch
            // below.
            var fileVersion = reader.ReadLineInt32();
            // Older data loads only when the reader's ShouldConvert reports true; otherwise the
            // load is cancelled before any field changes. A version of 3 or above skips this
            // check, and one above 3 reaches the default case below.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 3:
                    // Current version.
                    AttributeListIndex = reader.ReadLineInt32();
                    // These locals receive the array and its count from ReadLineDoubleArray.
                    // Values is filled from the array alone.
                    double[] values;
                    int count;
                    var coding = reader.ReadLineInt32();

                    AttributeCodingMethod codingMethod;

                    // The stored coding number is mapped through this table rather than cast, so
                    // both 0 and 4 load as PartWorth and any number above 6 throws.
                    switch (coding)
                    {
                        // Ordinary
                        case 0:
                            codingMethod = AttributeCodingMethod.PartWorth;
                            break;
                        // Logit
                        case 1:
                            codingMethod = AttributeCodingMethod.Excluded;
                            break;
                        // Linear
                        case 2:
                            codingMethod = AttributeCodingMethod.Linear;
                            break;
                        // Polynomial
                        case 3:
                            codingMethod = AttributeCodingMethod.LogLinear;
                            break;
                        // Piece-wise Linear
                        case 4:
                            codingMethod = AttributeCodingMethod.PartWorth;
                            break;
                        // Piece-wise Linear Continuous
                        case 5:
                            codingMethod = AttributeCodingMethod.Piecewise;
                            break;
                        // Piece-wise Linear Continuous Left
                        case 6:
                            codingMethod = AttributeCodingMethod.UserSpecified;
                            break;
                        default:
                            throw new NotImplementedException();
                    }

                    Coding = codingMethod;
                    // The stored integer is converted through the legacy-index extension, the
                    // counterpart of the conversion Save uses.
                    MissingLevels = reader.ReadLineInt32().LegacyIndexToAcbcOmittedLevelOption();
                    // Reads and discards one integer. Save writes the constant 1 in this slot, so
                    // the line layout stays aligned.
                    reader.ReadLineInt32();
                    reader.ReadLineDoubleArray(out values, out count);
                    // Clearing and then adding reuses the existing Values list rather than
                    // replacing it.
                    Values.Clear();
                    Values.AddRange(values);

                    // Cast directly from the stored integer, with no mapping table and no range
                    // check.
                    PriceConstraint = (AcbcPriceConstraint)reader.ReadLineInt32();

                    // A count line comes first, then that many lines, each read as one whole inner
                    // list. For example, a count of 2 followed by two list lines gives two inner
                    // lists.
                    var constraintCount = reader.ReadLineInt32();

                    LevelConstraints.Clear();
                    for (var i = 0; i < constraintCount; i++)
                    {
                        LevelConstraints.Add(reader.ReadLineList());
                    }
                    break;

                // Version 2 stores one flat list of strings, one per line, rather than a list of
                // lists. The coding table and the fields before the price constraint match version
                // 3.
                case 2:
                    // Version 2.
                    AttributeListIndex = reader.ReadLineInt32();
                    double[] doubleValues;
                    int doubleCount;
                    var doubleCoding = reader.ReadLineInt32();

                    AttributeCodingMethod doubleCodingMethod;

                    switch (doubleCoding)
                    {
                        // Ordinary
                        case 0:
                            doubleCodingMethod = AttributeCodingMethod.PartWorth;
                            break;
                        // Logit
                        case 1:
                            doubleCodingMethod = AttributeCodingMethod.Excluded;
                            break;
                        // Linear
                        case 2:
                            doubleCodingMethod = AttributeCodingMethod.Linear;
                            break;
                        // Polynomial
                        case 3:
                            doubleCodingMethod = AttributeCodingMethod.LogLinear;
                            break;
                        // Piece-wise Linear
                        case 4:
                            doubleCodingMethod = AttributeCodingMethod.PartWorth;
                            break;
                        // Piece-wise Linear Continuous
                        case 5:
                            doubleCodingMethod = AttributeCodingMethod.Piecewise;
                            break;
                        // Piece-wise Linear Continuous Left
                        case 6:
                            doubleCodingMethod = AttributeCodingMethod.UserSpecified;
                            break;
                        default:
                            throw new NotImplementedException();
                    }

                    Coding = doubleCodingMethod;
                    MissingLevels = reader.ReadLineInt32().LegacyIndexToAcbcOmittedLevelOption();
                    reader.ReadLineInt32();
                    reader.ReadLineDoubleArray(out doubleValues, out doubleCount);
                    Values.Clear();
                    Values.AddRange(doubleValues);

                    PriceConstraint = (AcbcPriceConstraint)reader.ReadLineInt32();

                    var constraints = reader.ReadLineInt32();

                    LevelConstraints.Clear();
                    // With a positive count, a new outer list holding one inner list replaces the
                    // cleared one. With a count of 0, LevelConstraints stays empty (Count 0),
                    // unlike the one-empty-list state of a fresh instance.
                    if (constraints > 0)
                    {
                        LevelConstraints = new List<List<string>> { new List<string>() };
                    }

                    // Each following line becomes one string in the single inner list. For
                    // example, a count of 3 and lines "x", "y", "z" give [["x","y","z"]].
                    for (var i = 0; i < constraints; i++)
                    {
                        LevelConstraints[0].Add(reader.ReadLine());
                    }
                    break;

                // Version 1 stores only the fields up to Values. PriceConstraint and
                // LevelConstraints keep whatever they held before Load, which for a fresh instance
                // are the constructor defaults.
                case 1:
                    // First version.
                    AttributeListIndex = reader.ReadLineInt32();
                    double[] attributeValues;
                    int attributeCount;
                    var attributeCoding = reader.ReadLineInt32();

                    AttributeCodingMethod attributeCodingMethod;

                    switch (attributeCoding)
                    {
                        // Ordinary
                        case 0:
                            attributeCodingMethod = AttributeCodingMethod.PartWorth;
                            break;
                        // Logit
                        case 1:
                            attributeCodingMethod = AttributeCodingMethod.Excluded;
                            break;
                        // Linear
                        case 2:
                            attributeCodingMethod = AttributeCodingMethod.Linear;
                            break;
                        // Polynomial
                        case 3:
                            attributeCodingMethod = AttributeCodingMethod.LogLinear;
                            break;
                        // Piece-wise Linear
                        case 4:
                            attributeCodingMethod = AttributeCodingMethod.PartWorth;
                            break;
                        // Piece-wise Linear Continuous
                        case 5:
                            attributeCodingMethod = AttributeCodingMethod.Piecewise;
                            break;
                        // Piece-wise Linear Continuous Left
                        case 6:
                            attributeCodingMethod = AttributeCodingMethod.UserSpecified;
                            break;
                        default:
                            throw new NotImplementedException();
                    }

                    Coding = attributeCodingMethod;
                    MissingLevels = reader.ReadLineInt32().LegacyIndexToAcbcOmittedLevelOption();
                    reader.ReadLineInt32();
                    reader.ReadLineDoubleArray(out attributeValues, out attributeCount);
                    Values.Clear();
                    Values.AddRange(attributeValues);
                    break;

                default:
                    // The exception is given the reader's current Line, so the caller can report
                    // where the unknown version was found.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Saves ACBC constructed attribute data to a file.
        /// </summary>
        /// <param name="writer">The text writer.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Field order here must match Load's version 3 branch line for line, because Load
            // reads by position and not by name.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(AttributeListIndex);
            // Writes the number of Load's coding table, so a save and reload return the same
            // coding.
            writer.WriteLine(Coding switch
            {
                AttributeCodingMethod.Excluded => 1,
                AttributeCodingMethod.Linear => 2,
                AttributeCodingMethod.LogLinear => 3,
                AttributeCodingMethod.Piecewise => 5,
                AttributeCodingMethod.UserSpecified => 6,
                _ => 0,
            });
            // Converts the option back to the legacy index that Load turns into an option again.
            writer.WriteLine(MissingLevels.AcbcOmittedLevelOptionToLegacyIndex());
            // Fills the slot that every Load branch reads and discards.
            writer.WriteLine(1);
            // The count written with the array is Values.Count, the same length as the array
            // passed.
            writer.WriteLineDoubleArray(Values.ToArray(), Values.Count);

            // Written as the raw enum integer, which Load's version 3 branch casts back.
            writer.WriteLine((int)PriceConstraint);

            // The count is written before the lists so Load knows how many list lines follow. An
            // empty LevelConstraints writes 0 and no list lines.
            writer.WriteLine(LevelConstraints.Count);
            for (var i = 0; i < LevelConstraints.Count; i++)
            {
                writer.WriteLineList(LevelConstraints[i]);
            }
        }

        /// <summary>
        /// Converts the object to a settings dictionary.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="dependencies">The dependencies.</param>
        /// <returns>
        /// The settings dictionary.
        /// </returns>
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            // Each key is built from the caller's key plus field names, so several instances can
            // share one dictionary under different prefixes. Unlike the stream, Coding is stored
            // through the helper's enum serialization, not the numeric table.
            var result = new Dictionary<string, string>
            {
                [SerializationSettingHelpers.CreateKey(key, "Version")] = "1",
                [SerializationSettingHelpers.CreateKey(key, "AttributeListIndex")] = SerializationSettingHelpers.Serialize(AttributeListIndex),
                [SerializationSettingHelpers.CreateKey(key, "Coding")] = SerializationSettingHelpers.Serialize(Coding),
                [SerializationSettingHelpers.CreateKey(key, "LevelConstraints", "Count")] = SerializationSettingHelpers.Serialize(LevelConstraints.Count)
            };
            
            // Inner lists are numbered from 1. Two lists give keys ending in Item1 and Item2, with
            // the Count key holding 2, which LoadFromSettingsDictionary reads back in the same
            // numbering.
            for (var i = 0; i < LevelConstraints.Count; i++)
            {
                result[SerializationSettingHelpers.CreateKey(key, "LevelConstraints", $"Item{i + 1}")] = SerializationSettingHelpers.Serialize(LevelConstraints[i]);
            }
            
            result[SerializationSettingHelpers.CreateKey(key, "MissingLevels")] = SerializationSettingHelpers.Serialize(MissingLevels);
            result[SerializationSettingHelpers.CreateKey(key, "PriceConstraint")] = SerializationSettingHelpers.Serialize(PriceConstraint);
            result[SerializationSettingHelpers.CreateKey(key, "Values")] = SerializationSettingHelpers.Serialize(Values);

            return result;
        }

        /// <summary>
        /// Loads the object from a settings dictionary.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="dependencies">The dependencies.</param>
        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            // int.MinValue is passed as the fallback for the list index, not the constructor's -1.
            AttributeListIndex = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "AttributeListIndex"), int.MinValue);
            Coding = SerializationSettingHelpers.Get<AttributeCodingMethod>(settings, SerializationSettingHelpers.CreateKey(key, "Coding"));
            // Cleared before reloading, so the lists present afterwards come only from the
            // dictionary and not from the constructor's default empty list.
            LevelConstraints.Clear();
            // Reads the count through the dictionary indexer rather than a helper, so an absent
            // Count key makes the indexer throw instead of falling back. Convert.ToInt32 of a null
            // string gives 0 lists.
            var levelConstraintCount = Convert.ToInt32(settings[SerializationSettingHelpers.CreateKey(key, "LevelConstraints", "Count")]);
            for (var i = 0; i < levelConstraintCount; i++)
            {
                // Looks up Item1 through ItemN, matching the numbering written by
                // ToSettingsDictionary, and copies each collection into a new list.
                LevelConstraints.Add(SerializationSettingHelpers.GetStringCollection(settings, SerializationSettingHelpers.CreateKey(key, "LevelConstraints", $"Item{i + 1}")).ToList());
            }

            MissingLevels = SerializationSettingHelpers.Get<AcbcOmittedLevelOption>(settings, SerializationSettingHelpers.CreateKey(key, "MissingLevels"));
            PriceConstraint = SerializationSettingHelpers.Get<AcbcPriceConstraint>(settings, SerializationSettingHelpers.CreateKey(key, "PriceConstraint"));
            // Values is replaced with a new list rather than cleared and refilled, so any outside
            // reference to the previous list no longer tracks this instance.
            Values = SerializationSettingHelpers.GetDoubleCollection(settings, SerializationSettingHelpers.CreateKey(key, "Values")).ToList();
        }

        #endregion
    }
}
