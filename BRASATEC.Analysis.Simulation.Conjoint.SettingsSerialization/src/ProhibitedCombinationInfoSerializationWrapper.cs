/*
 * Converts a list of prohibited combinations to flat string settings and back. Each combination is
 * stored under a numbered "Prohitibion" key as a jagged grid: a row count, then a column count per
 * row, then an attribute and a level integer per cell. Loading reads each count before the entries
 * it governs so it can size the arrays before filling them, clears the target list, and adds each
 * rebuilt combination in saved order. The key text, including its spelling, must stay identical in
 * both methods, because saved settings are found only by exact key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization
{
    public class ProhibitedCombinationInfoSerializationWrapper : ISerializeSettings
    {
        /// <summary>
        /// The target list must be set before either call; loading clears and refills this
        /// instance.
        /// </summary>
        public IProhibitedCombinationInfo ProhibitionInfo { get; set; }

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies)
        {
            if (ProhibitionInfo == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            var dict = new Dictionary<string, string>
                       {
                           { SerializationSettingHelpers.CreateKey(key, "Version"), "1" },
                           { SerializationSettingHelpers.CreateKey(key, "ProhibitionCount"), SerializationSettingHelpers.Serialize(ProhibitionInfo.Count) }
                       };

            // A combination with two rows of three and one cells writes RowCount 2,
            // Row1.ColumnCount 3, Row2.ColumnCount 1, and then four Attribute/Level pairs, which
            // makes eight cell entries.
            for (var prohibitedCombinationIndex = 0; prohibitedCombinationIndex < ProhibitionInfo.Count; prohibitedCombinationIndex++)
            {
                // This key text must match the one built during loading, or saved combinations are
                // not found.
                var prohibitedCombinationKey = SerializationSettingHelpers.CreateKey(key, $"Prohitibion{prohibitedCombinationIndex + 1}");

                var combination = ProhibitionInfo[prohibitedCombinationIndex];
                // The row count precedes the rows so the loader can allocate the outer array
                // first.
                dict[SerializationSettingHelpers.CreateKey(prohibitedCombinationKey, "RowCount")] = SerializationSettingHelpers.Serialize(combination.Concepts.RowCount());
                for (var conceptIndex = 0; conceptIndex < combination.Concepts.RowCount(); conceptIndex++)
                {
                    var prohibitedCombinationConceptKey = SerializationSettingHelpers.CreateKey(prohibitedCombinationKey, $"Row{conceptIndex + 1}");
                    // Each row stores its own column count because rows in the jagged array can
                    // differ in length.
                    dict[SerializationSettingHelpers.CreateKey(prohibitedCombinationConceptKey, "ColumnCount")] = SerializationSettingHelpers.Serialize(combination.Concepts[conceptIndex].Length);
                    for (var attributeIndex = 0; attributeIndex < combination.Concepts[conceptIndex].Length; attributeIndex++)
                    {
                        // Each cell becomes two entries, Attribute and Level, under a one-based
                        // ColumnN key nested inside its RowN key.
                        dict[SerializationSettingHelpers.CreateKey(prohibitedCombinationConceptKey, $"Column{attributeIndex + 1}", "Attribute")] =
                            SerializationSettingHelpers.Serialize(combination.Concepts[conceptIndex][attributeIndex].Attribute);
                        dict[SerializationSettingHelpers.CreateKey(prohibitedCombinationConceptKey, $"Column{attributeIndex + 1}", "Level")] =
                            SerializationSettingHelpers.Serialize(combination.Concepts[conceptIndex][attributeIndex].Level);
                    }
                }
            }

            return dict;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies)
        {
            if (ProhibitionInfo == null)
            {
                throw new NullReferenceException("The settings is null");
            }

            var serVal = SerializationSettingHelpers.GetString(settings, SerializationSettingHelpers.CreateKey(key, "Version"));

            var prohibitionCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(key, "ProhibitionCount"));
            // Clearing comes after the count is read, so a failed count read leaves the existing
            // combinations in place.
            ProhibitionInfo.Clear();

            for (var prohibitedCombinationIndex = 0; prohibitedCombinationIndex < prohibitionCount; prohibitedCombinationIndex++)
            {
                var prohibitedCombinationKey = SerializationSettingHelpers.CreateKey(key, $"Prohitibion{prohibitedCombinationIndex + 1}");

                var combination = new ProhibitedCombination();
                var prohibitionRowCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(prohibitedCombinationKey, "RowCount"));
                // The outer array is sized from the stored row count, and the row loop then runs
                // over this freshly sized array.
                combination.Concepts = new ProhibitedCombination.AttributeLevelPair[prohibitionRowCount][];
                for (var conceptIndex = 0; conceptIndex < combination.Concepts.RowCount(); conceptIndex++)
                {
                    var prohibitedCombinationConceptKey = SerializationSettingHelpers.CreateKey(prohibitedCombinationKey, $"Row{conceptIndex + 1}");
                    var conceptAttributeCount = SerializationSettingHelpers.GetInt32(settings, SerializationSettingHelpers.CreateKey(prohibitedCombinationConceptKey, "ColumnCount"));

                    // Each row array is sized from its ColumnCount before its cells are filled; a
                    // count of zero gives an empty row.
                    combination.Concepts[conceptIndex] = new ProhibitedCombination.AttributeLevelPair[conceptAttributeCount];
                    for (var attributeIndex = 0; attributeIndex < conceptAttributeCount; attributeIndex++)
                    {
                        // Each cell is a new pair built from two integer reads that use the same
                        // key layout the writer produced.
                        combination.Concepts[conceptIndex][attributeIndex] = new ProhibitedCombination.AttributeLevelPair
                                                                             {
                                                                                 Attribute = SerializationSettingHelpers.GetInt32(settings,
                                                                                     SerializationSettingHelpers.CreateKey(prohibitedCombinationConceptKey, $"Column{attributeIndex + 1}", "Attribute")),
                                                                                 Level = SerializationSettingHelpers.GetInt32(settings,
                                                                                     SerializationSettingHelpers.CreateKey(prohibitedCombinationConceptKey, $"Column{attributeIndex + 1}", "Level"))
                                                                             };
                    }
                }

                // A combination is added only after all its rows are read, so a failure part way
                // through never adds a half-built entry.
                ProhibitionInfo.Add(combination);
            }
        }
    }
}
