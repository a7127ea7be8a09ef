/*
 * Converts an attribute model to a flat string dictionary and back again. ToSettingsDictionary
 * writes the attribute count, then each attribute's label, variable type, rank order, price flag,
 * coding method and levels, then the interactions. Every entry sits under a key built from the
 * caller's key plus 1-based positions. LoadFromSettingsDictionary reads the same keys back into a
 * new model, so the same key must be passed to both methods. The AttributeModel property is the
 * state the two methods share.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.Shared.Extensions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Abstractions;

namespace BRASATEC.Data.Conjoint.Attributes.SettingsSerialization
{
    internal class AttributeModelSerializationWrapper : ISerializeSettings
    {
        /// <summary>
        /// Attribute and level labels share the part "Label" and are told apart by the Attribute or
        /// Level parts that come before them in the key.
        /// </summary>
        const string AttributeCountKey = "AttributeCount";
        const string AttributeKey = "Attribute";
        const string AttributeLabelKey = "Label";
        const string AttributeVariableTypeKey = "VariableType";
        const string AttributeRankOrderKey = "RankOrder";
        const string AttributeIsPriceKey = "IsPrice";
        const string AttributeCodingMethodKey = "CodingMethod";
        const string LevelCountKey = "LevelCount";
        const string LevelKey = "Level";
        const string LevelLabelKey = "Label";
        const string LevelValueKey = "Value";
        const string InteractionCountKey = "InteractionCount";
        const string InteractionKey = "Interaction";

        /// <summary>
        /// Must be set before ToSettingsDictionary is called; LoadFromSettingsDictionary replaces
        /// it with a newly built model.
        /// </summary>
        public IAttributeModel AttributeModel { get; set; }

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] e)
        {
            // Rejects a missing model before any entry is built.
            if (AttributeModel == null)
            {
                throw new NullReferenceException("The attribute model is null");
            }

            Dictionary<string, string> settings;

            settings = new Dictionary<string, string>
            {
                [key.CreateKey("Version")] = "1",
                [key.CreateKey(AttributeCountKey)] = AttributeModel.Count.ToString(),
            };

            // Positions are written 1-based: the label of the attribute at index 0 goes under
            // Attribute, 1, Label, and its second level's value goes under Attribute, 1, Level, 2,
            // Value.
            for (var i = 0; i < AttributeModel.Count; i++)
            {
                settings[key.CreateKey(AttributeKey, (i + 1).ToString(), AttributeLabelKey)] = AttributeModel[i].Label;
                settings[key.CreateKey(AttributeKey, (i + 1).ToString(), AttributeVariableTypeKey)] = AttributeModel[i].VariableType.ToString();
                settings[key.CreateKey(AttributeKey, (i + 1).ToString(), AttributeRankOrderKey)] = AttributeModel[i].RankOrder.ToString();
                // The invariant culture keeps the written text independent of the machine's
                // locale.
                settings[key.CreateKey(AttributeKey, (i + 1).ToString(), AttributeIsPriceKey)] = AttributeModel[i].IsPrice.ToString(CultureInfo.InvariantCulture);

                // The coding method is taken from the model's own list at the attribute's index,
                // not from the attribute object.
                settings[key.CreateKey(AttributeKey, (i + 1).ToString(), AttributeCodingMethodKey)] = AttributeModel.AttributeCodingMethods[i].ToString();

                settings[key.CreateKey(AttributeKey, (i + 1).ToString(), LevelCountKey)] = AttributeModel[i].Count.ToString();

                for (var j = 0; j < AttributeModel[i].Count; j++)
                {
                    settings[key.CreateKey(AttributeKey, (i + 1).ToString(), LevelKey, (j + 1).ToString(), LevelLabelKey)] = AttributeModel[i][j].Label;
                    // The invariant culture means a value such as 2.5 is written with a dot
                    // whatever the locale.
                    settings[key.CreateKey(AttributeKey, (i + 1).ToString(), LevelKey, (j + 1).ToString(), LevelValueKey)] = AttributeModel[i][j].Value.ToString(CultureInfo.InvariantCulture);
                }
            }

            settings[key.CreateKey(InteractionCountKey)] = AttributeModel.Interactions.Count.ToString();
            for (var i = 0; i < AttributeModel.Interactions.Count; i++)
            {
                var interaction = AttributeModel.Interactions[i];
                // Each interaction becomes one string of two 1-based attribute numbers joined by
                // x, so attributes at indexes 0 and 2 give "1x3".
                settings[key.CreateKey(InteractionKey, (i + 1).ToString())] = $"{interaction.Attribute1 + 1}x{interaction.Attribute2 + 1}";
            }

            return settings;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] e)
        {
            // Starts from a fresh model, so whatever AttributeModel held before is dropped.
            AttributeModel = new AttributeModel();

            // The count is read with 0 passed as the default, which leaves the model empty when
            // the count is absent.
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

                // The coding method goes into the model's list at index a before the attribute
                // itself is added, matching the way it was written.
                AttributeModel.AttributeCodingMethods[a] = settings.Get<AttributeCodingMethod>(key.CreateKey(AttributeKey, (a + 1).ToString(), AttributeCodingMethodKey));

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

                AttributeModel.Add(attribute);
            }


            int interactionCount = settings.GetInt32(key.CreateKey(InteractionCountKey), 0);
            for (var i = 0; i < interactionCount; i++)
            {
                // Empty or missing entries are skipped, so fewer interactions than the stored
                // count can be loaded.
                string interactionText = settings.GetString(key.CreateKey(InteractionKey, (i + 1).ToString()), "");
                if (!string.IsNullOrEmpty(interactionText))
                {
                    // Reverses the writer's format: "1x3" splits into 1 and 3, which become
                    // indexes 0 and 2.
                    var indexes = interactionText.Split('x').Select(x => Convert.ToInt32(x)).ToArray();
                    var interaction = new AttributeInteraction(indexes[0] - 1, indexes[1] - 1);
                    AttributeModel.Interactions.Add(interaction);
                }
            }
        }
    }
}
