/*
 * Converts an attribute table to a flat string dictionary and back again. ToSettingsDictionary
 * writes the attribute count and, for each attribute, its label, variable type, rank order, price
 * flag and levels. Every entry sits under a key built from the caller's key and 1-based positions.
 * LoadFromSettingsDictionary reads those keys back into a new table. The key layout is the one
 * used for attribute models, minus coding methods and interactions, and the AttributeTable
 * property carries the table into and out of the two methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Shared.Extensions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Abstractions;

namespace BRASATEC.Data.Conjoint.Attributes.SettingsSerialization
{
    internal class AttributeTableSerializationWrapper : ISerializeSettings
    {
        const string AttributeCountKey = "AttributeCount";
        const string AttributeKey = "Attribute";
        const string AttributeLabelKey = "Label";
        const string AttributeVariableTypeKey = "VariableType";
        const string AttributeRankOrderKey = "RankOrder";
        const string AttributeIsPriceKey = "IsPrice";
        const string LevelCountKey = "LevelCount";
        const string LevelKey = "Level";
        const string LevelLabelKey = "Label";
        const string LevelValueKey = "Value";

        /// <summary>
        /// Must be set before ToSettingsDictionary is called; LoadFromSettingsDictionary overwrites
        /// it.
        /// </summary>
        public IAttributeTable AttributeTable { get; set; }

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] e)
        {
            // Throws before building anything when no table has been set.
            if (AttributeTable == null)
            {
                throw new NullReferenceException("The attribute table is null");
            }

            Dictionary<string, string> settings;

            settings = new Dictionary<string, string>
            {
                [key.CreateKey("Version")] = "1",
                [key.CreateKey(AttributeCountKey)] = AttributeTable.Count.ToString(),
            };

            // The attribute at index i is written under number i + 1, so the first attribute's
            // level count goes under Attribute, 1, LevelCount.
            for (var i = 0; i < AttributeTable.Count; i++)
            {
                settings[key.CreateKey(AttributeKey, (i + 1).ToString(), AttributeLabelKey)] = AttributeTable[i].Label;
                settings[key.CreateKey(AttributeKey, (i + 1).ToString(), AttributeVariableTypeKey)] = AttributeTable[i].VariableType.ToString();
                settings[key.CreateKey(AttributeKey, (i + 1).ToString(), AttributeRankOrderKey)] = AttributeTable[i].RankOrder.ToString();
                settings[key.CreateKey(AttributeKey, (i + 1).ToString(), AttributeIsPriceKey)] = AttributeTable[i].IsPrice.ToString(CultureInfo.InvariantCulture);
                settings[key.CreateKey(AttributeKey, (i + 1).ToString(), LevelCountKey)] = AttributeTable[i].Count.ToString();

                for (var j = 0; j < AttributeTable[i].Count; j++)
                {
                    settings[key.CreateKey(AttributeKey, (i + 1).ToString(), LevelKey, (j + 1).ToString(), LevelLabelKey)] = AttributeTable[i][j].Label;
                    // The invariant culture means a level value such as 2.5 is written with a dot
                    // regardless of locale.
                    settings[key.CreateKey(AttributeKey, (i + 1).ToString(), LevelKey, (j + 1).ToString(), LevelValueKey)] = AttributeTable[i][j].Value.ToString(CultureInfo.InvariantCulture);
                }
            }

            return settings;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] e)
        {
            // A new table replaces any earlier one.
            AttributeTable = new AttributeTable();

            // The count is read with 0 passed as the default, so a dictionary without it yields an
            // empty table.
            var attributeCount = settings.GetInt32(key.CreateKey(AttributeCountKey), 0);
            for (int a = 0; a < attributeCount; a++)
            {
                var attribute = new Abstractions.Attribute
                {
                    Label = settings.GetString(key.CreateKey(AttributeKey, (a + 1).ToString(), AttributeLabelKey)),
                    VariableType = settings.Get<VariableType>(key.CreateKey(AttributeKey, (a + 1).ToString(), AttributeVariableTypeKey)),
                    RankOrder = settings.Get<AttributeRankOrder>(key.CreateKey(AttributeKey, (a + 1).ToString(), AttributeRankOrderKey)),
                    IsPrice = settings.GetBoolean(key.CreateKey(AttributeKey, (a + 1).ToString(), AttributeIsPriceKey), false)
                };

                // This count decides how many level keys are read; any further level keys in the
                // dictionary are not looked at.
                var levelCount = settings.GetInt32(key.CreateKey(AttributeKey, (a + 1).ToString(), LevelCountKey), 0);

                for (int l = 0; l < levelCount; l++)
                {
                    var level = new AttributeLevel
                    {
                        Label = settings.GetString(key.CreateKey(AttributeKey, (a + 1).ToString(), LevelKey, (l + 1).ToString(), LevelLabelKey)),
                        Value = settings.GetDouble(key.CreateKey(AttributeKey, (a + 1).ToString(), LevelKey, (l + 1).ToString(), LevelValueKey), (l + 1))
                    };
                    attribute.Add(level);
                }

                AttributeTable.Add(attribute);
            }
        }
    }
}
