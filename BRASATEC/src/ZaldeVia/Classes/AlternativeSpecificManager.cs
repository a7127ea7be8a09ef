using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Manages Alternative-Specific rules for a project
    /// </summary>
    public class AlternativeSpecificManager : BRASATEC.Extensions.Core.ICloneable<AlternativeSpecificManager>, System.ICloneable, IPersistProjectData
    {
        #region Nested Types

        /// <summary>
        /// Contains rules for alternative-specific attributes
        /// </summary>
        public AlternativeSpecificRulesModel Rules { get; set; } = new AlternativeSpecificRulesModel();

        #endregion Nested Types

        #region Public Methods

        /// <summary>
        /// Return if the specified conditional attribute is included in any alternative-specific
        /// rules
        /// </summary>
        /// <param name="conditionalAttribute">Conditional attribute index</param>
        /// <returns>True if attribute is in rules, else false</returns>
        public bool ContainsConditionalAttribute(int conditionalAttribute)
        {
            foreach (var attributeRule in this.Rules.AttributeRules)
            {
                foreach (var levelRule in attributeRule.LevelRules)
                {
                    if (levelRule.ConditionalAttributeIds.Contains(conditionalAttribute))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Return if the specified conditional attribute is included in any alternative-specific
        /// rules for the specified primary attribute
        /// </summary>
        /// <param name="primaryAttribute">Primary attribute index</param>
        /// <param name="conditionalAttribute">Conditional attribute index</param>
        /// <returns>True if attribute is in rules, else false</returns>
        public bool ContainsConditionalAttributeWithinPrimaryAttribute(int primaryAttribute, int conditionalAttribute)
        {
            if (this.TryGetAttributeRule(primaryAttribute, out AttributeRuleModel attributeRule))
            {
                foreach (var levelRule in attributeRule.LevelRules)
                {
                    if (levelRule.ConditionalAttributeIds.Contains(conditionalAttribute))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Attempts to get the specified attribute rules.  Returns whether or not they exist.
        /// </summary>
        /// <param name="primaryAttribute">Primary attribute index</param>
        /// <param name="result">Found result.  Only valid if method returns true.</param>
        /// <returns>Returns true if the rule exists, else false</returns>
        public bool TryGetAttributeRule(int primaryAttribute, out AttributeRuleModel result)
        {
            // Returns the first rule with this primary index. Duplicate primary indices are not
            // checked for.
            foreach (var attributeRule in this.Rules.AttributeRules)
            {
                if (attributeRule.PrimaryAttributeIndex == primaryAttribute)
                {
                    result = attributeRule;
                    return true;
                }
            }

            result = null;
            return false;
        }

        /// <summary>
        /// Yields the level positions of the primary attribute whose rules list the conditional
        /// attribute, in ascending order. It yields nothing if the primary attribute has no rule.
        /// </summary>
        public IEnumerable<int> GetLevelsForConditionalAttribute(int primaryAttribute, int conditionalAttribute)
        {
            if (this.TryGetAttributeRule(primaryAttribute, out AttributeRuleModel attributeRule))
            {
                for (int i = 0; i < attributeRule.LevelRules.Count; i++)
                {
                    if (attributeRule.LevelRules[i].ConditionalAttributeIds.Contains(conditionalAttribute))
                        yield return i;
                }
            }
        }

        /// <summary>
        /// Maps each conditional attribute to the primary attributes whose levels reference it. The
        /// SortedSet removes duplicates and sorts the primaries in ascending order.
        /// </summary>
        public IDictionary<int, List<int>> MapConditionalAttributesToPrimaryAttributes()
        {
            IDictionary<int, SortedSet<int>> dict = new Dictionary<int, SortedSet<int>>();
            foreach (var attributeRule in this.Rules.AttributeRules)
            {
                foreach (var levelRule in attributeRule.LevelRules)
                {
                    foreach (int conditionalAttributeId in levelRule.ConditionalAttributeIds)
                    {
                        if (!dict.ContainsKey(conditionalAttributeId))
                            dict.Add(conditionalAttributeId, new SortedSet<int>());
                        dict[conditionalAttributeId].Add(attributeRule.PrimaryAttributeIndex);
                    }
                }
            }

            return dict.ToDictionary(kvp => kvp.Key, kvp => new List<int>(kvp.Value));
        }

        /// <summary>
        /// Maps each conditional attribute of one primary to the level indices that list it, in
        /// ascending order. A level listed twice in one rule appears twice. Throws if the attribute
        /// has no rule.
        /// </summary>
        public IDictionary<int, List<int>> GetInvertedLevelRules(int attribute)
        {
            if (TryGetAttributeRule(attribute, out AttributeRuleModel attributeRule))
            {
                IDictionary<int, List<int>> rules = new Dictionary<int, List<int>>();
                for (int levelIndex = 0; levelIndex < attributeRule.LevelRules.Count; ++levelIndex)
                {
                    foreach (int conditionalAttribute in attributeRule.LevelRules[levelIndex].ConditionalAttributeIds)
                    {
                        if (!rules.ContainsKey(conditionalAttribute))
                            rules.Add(conditionalAttribute, new List<int>());
                        rules[conditionalAttribute].Add(levelIndex);
                    }
                }

                return rules.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            }
            else
                throw new ArgumentException("Specified attribute does not exist in alternative specific rules.");
        }

        /// <summary>
        /// Removes the specified attribute from the rules
        /// </summary>
        /// <param name="attributes">Attribute indices</param>
        /// <param name="shiftAttributeIndices">True if remaining attribute indices should be shifted down, else false if only removal of this attribute is desired.  Use true if removing the attribute from the project entirely, else use false if moving this configuration elsewhere</param>
        /// <returns>True if anything was removed, else false</returns>
        public bool RemoveAttributes(IEnumerable<int> attributes, bool shiftAttributeIndices)
        {
            var sortedSet = new SortedSet<int>(attributes);

            bool result = false;

            for (int i = this.Rules.AttributeRules.Count - 1; i >= 0; i--)
            {
                AttributeRuleModel attributeRule = this.Rules.AttributeRules[i];
                if (sortedSet.Contains(attributeRule.PrimaryAttributeIndex))
                {
                    this.Rules.AttributeRules.RemoveAt(i);
                    result = true;
                    continue;
                }

                if (shiftAttributeIndices)
                {
                    attributeRule.PrimaryAttributeIndex = GetShiftedValue(sortedSet, attributeRule.PrimaryAttributeIndex);
                }

                // Walks level rules and conditional ids backwards so RemoveAt does not skip the
                // element after a removed one. The same reverse walk is used for the attribute
                // rules themselves.
                for (int k = attributeRule.LevelRules.Count - 1; k >= 0; k--)
                {
                    LevelRuleModel levelRule = attributeRule.LevelRules[k];
                    IList<int> conditionalAttributeIndices = levelRule.ConditionalAttributeIds;
                    for (int l = conditionalAttributeIndices.Count - 1; l >= 0; l--)
                    {
                        if (sortedSet.Contains(conditionalAttributeIndices[l]))
                        {
                            conditionalAttributeIndices.RemoveAt(l);
                            result = true;
                            continue;
                        }

                        if (shiftAttributeIndices)
                        {
                            conditionalAttributeIndices[l] = GetShiftedValue(sortedSet, conditionalAttributeIndices[l]);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps an index to where it lands once every index in the set has been removed: it drops
        /// by the number of removed indices below it. Example: with {1, 3} removed, 4 becomes 2 and
        /// 2 becomes 1. The set is sorted, so the loop can stop at the first value not below ours.
        /// A value that is itself in the set is never passed in, because callers remove those
        /// first.
        /// </summary>
        private int GetShiftedValue(SortedSet<int> set, int value)
        {
            int shift = 0;
            foreach (int otherValue in set)
            {
                // stop at the first removed value that is not less than ours
                if (value <= otherValue)
                    break;

                // shift by one for every value less than ours
                shift++;
            }
            return value - shift;
        }

        /// <summary>
        /// Removes the specified attribute and all greater attributes from the rules
        /// </summary>
        /// <param name="attribute">Attribute index.  If zero, clears all rules.</param>
        /// <returns>True if anything was removed, else false</returns>
        public bool RemoveAttributeAndGreater(int attribute)
        {
            // Special case: if the attribute index is zero, clear all rules
            if (attribute == 0)
            {
                this.Rules.AttributeRules.Clear();
                return true;
            }

            bool result = false;

            for (int i = this.Rules.AttributeRules.Count - 1; i >= 0; i--)
            {
                AttributeRuleModel attributeRule = this.Rules.AttributeRules[i];
                // Removes any rule whose primary index is at or above the cutoff, and every
                // conditional reference to such an index. Indices below the cutoff are never
                // shifted.
                if (attributeRule.PrimaryAttributeIndex >= attribute)
                {
                    this.Rules.AttributeRules.RemoveAt(i);
                    result = true;
                    continue;
                }

                for (int k = attributeRule.LevelRules.Count - 1; k >= 0; k--)
                {
                    LevelRuleModel levelRule = attributeRule.LevelRules[k];
                    IList<int> conditionalAttributeIndices = levelRule.ConditionalAttributeIds;
                    for (int l = conditionalAttributeIndices.Count - 1; l >= 0; l--)
                    {
                        if (conditionalAttributeIndices[l] >= attribute)
                        {
                            conditionalAttributeIndices.RemoveAt(l);
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Despite the name, this adds shiftBy to every index at or above index, primary and
        /// conditional alike, which opens a gap for inserted attributes.
        /// </summary>
        public void ShiftAttributesDown(int index, int shiftBy = 1)
        {
            foreach (var attributeRule in this.Rules.AttributeRules)
            {
                if (attributeRule.PrimaryAttributeIndex >= index)
                {
                    attributeRule.PrimaryAttributeIndex += shiftBy;
                }

                foreach (var levelRule in attributeRule.LevelRules)
                {
                    for (int i = 0; i < levelRule.ConditionalAttributeIds.Count; ++i)
                    {
                        if (levelRule.ConditionalAttributeIds[i] >= index)
                        {
                            levelRule.ConditionalAttributeIds[i] += shiftBy;
                        }
                    }
                }
            }
        }

        public void SwapAttributesUpOne(IEnumerable<int> attributes)
        {
            // ToDictionary throws on duplicate indices. An index of 0 maps to -1, and nothing here
            // guards against it.
            var moves = new SortedDictionary<int, int>(attributes.ToDictionary(a => a, a => a - 1));

            // calculate swaps
            int previous = SwapAttributesDefaultValue;
            int numrows = 1;

            // Walks the selected keys from highest to lowest to find runs of adjacent indices.
            // Each run of n rows moving up one displaces the single row just above it, and that
            // row has to move down past the whole run.
            foreach (int key in moves.Keys.Reverse().ToList())
            {
                if (key == previous - 1)
                {
                    numrows++;
                }
                else if (previous != SwapAttributesDefaultValue)
                {
                    // Closes the run that started at previous: the row at previous - 1 is
                    // displaced to the bottom of the run. Example: moving {3, 4} up gives 3→2 and
                    // 4→3, and this adds 2→4.
                    moves.Add(previous - 1, previous + numrows - 1);
                    numrows = 1;
                }

                previous = key;
            }

            // Closes the last run. It stays open after the loop because only a following
            // non-adjacent key closes a run inside the loop.
            if (previous != SwapAttributesDefaultValue)
                moves.Add(previous - 1, previous + numrows - 1);

            SwapAttributes(moves);
        }

        public void SwapAttributesDownOne(IEnumerable<int> attributes)
        {
            // Mirror of SwapAttributesUpOne: keys are walked upwards, and the row just below each
            // run moves up to the top of the run. Example: moving {2, 3} down gives 2→3 and 3→4,
            // plus 4→2.
            var moves = new SortedDictionary<int, int>(attributes.ToDictionary(a => a, a => a + 1));

            // calculate swaps
            int previous = SwapAttributesDefaultValue;
            int numrows = 1;

            foreach (int key in moves.Keys.ToList())
            {
                if (key == previous + 1)
                {
                    numrows++;
                }
                else if (previous != SwapAttributesDefaultValue)
                {
                    moves.Add(previous + 1, previous - numrows + 1);
                    numrows = 1;
                }

                previous = key;
            }

            if (previous != SwapAttributesDefaultValue)
            {
                moves.Add(previous + 1, previous - numrows + 1);
            }

            SwapAttributes(moves);
        }

        /// <summary>
        /// Applies every remap in one pass over primary and conditional indices, so the swap is
        /// read from the original indices and no index is remapped twice. The swaps must form a
        /// permutation, or two rules could end up sharing an index.
        /// </summary>
        private void SwapAttributes(IDictionary<int, int> swaps)
        {
            foreach (var attributeRule in Rules.AttributeRules)
            {
                if (swaps.TryGetValue(attributeRule.PrimaryAttributeIndex, out int newIndex))
                {
                    attributeRule.PrimaryAttributeIndex = newIndex;
                }

                foreach (var levelRule in attributeRule.LevelRules)
                {
                    IList<int> attributes = levelRule.ConditionalAttributeIds;
                    for (int conditionalIndex = 0; conditionalIndex < levelRule.ConditionalAttributeIds.Count; ++conditionalIndex)
                    {
                        if (swaps.TryGetValue(attributes[conditionalIndex], out int attribute))
                        {
                            attributes[conditionalIndex] = attribute;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes levels from one or more alternative-specific attribute rules using level numbers
        /// </summary>
        /// <param name="attribute">Attribute index</param>
        /// <param name="levels">Levels to be removed - zero-based index</param>
        /// <returns>True if anything was removed, else false</returns>
        public bool RemoveLevels(int attribute, IEnumerable<int> levels)
        {
            bool result = false;

            if (TryGetAttributeRule(attribute, out AttributeRuleModel attributeRule))
            {
                // Indices are removed from highest to lowest so earlier removals do not shift the
                // later ones. Out-of-range high indices are ignored, while negative ones still
                // reach RemoveAt. Duplicate indices would remove two different levels.
                foreach (int level in levels.Where(l => l < attributeRule.LevelRules.Count).OrderByDescending(l => l))
                {
                    attributeRule.LevelRules.RemoveAt(level);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the level count for an attribute.
        /// </summary>
        /// <param name="attribute">Attribute index</param>
        /// <param name="count">Level count</param>
        public void SetLevelCount(int attribute, int count)
        {
            if (TryGetAttributeRule(attribute, out AttributeRuleModel attributeRule))
            {
                // A count of zero keeps the attribute rule but leaves it with no levels. Levels
                // are trimmed or padded at the end only, and new levels have no conditional
                // attributes.
                if (count == 0)
                {
                    attributeRule.LevelRules.Clear();
                    return;
                }

                // remove levels from the end
                if (attributeRule.LevelRules.Count > count)
                {
                    for (int i = attributeRule.LevelRules.Count - 1; i >= count; --i)
                    {
                        attributeRule.LevelRules.RemoveAt(i);
                    }
                }

                // add levels to the end
                for (int i = attributeRule.LevelRules.Count; i < count; ++i)
                {
                    attributeRule.LevelRules.Add(new LevelRuleModel());
                }
            }
        }

        /// <summary>
        /// Inserts new levels into the rules at the specified location
        /// </summary>
        /// <param name="attribute">Attribute index</param>
        /// <param name="index">Index to insert new levels</param>
        /// <param name="count">Number of new levels to insert</param>
        public void InsertNewLevels(int attribute, int index, int count)
        {
            if (TryGetAttributeRule(attribute, out AttributeRuleModel attributeRule))
            {
                for (int i = 0; i < count; ++i)
                {
                    // Inserting at the same index each time puts count empty level rules in a row,
                    // starting at index. Levels at index and above move up by count.
                    attributeRule.LevelRules.Insert(index, new LevelRuleModel());
                }
            }
        }

        public void SwapLevelsUpOne(int primaryAttribute, IEnumerable<int> levels)
        {
            if (TryGetAttributeRule(primaryAttribute, out AttributeRuleModel attributeRule))
            {
                IList<LevelRuleModel> levelRules = attributeRule.LevelRules;
                // Levels are moved lowest first, so adjacent selected levels move up together in
                // order. Level 0 would be inserted at -1 and throw.
                foreach (int level in levels.OrderBy(l => l))
                {
                    LevelRuleModel levelOne = levelRules[level];
                    levelRules.RemoveAt(level);
                    levelRules.Insert(level - 1, levelOne);
                }
            }
        }

        public void SwapLevelsDownOne(int primaryAttribute, IEnumerable<int> levels)
        {
            if (TryGetAttributeRule(primaryAttribute, out AttributeRuleModel attributeRule))
            {
                IList<LevelRuleModel> levelRules = attributeRule.LevelRules;
                // Levels are moved highest first, so a run of adjacent levels moves down without
                // one level leapfrogging another.
                foreach (int level in levels.OrderByDescending(l => l))
                {
                    LevelRuleModel levelOne = levelRules[level];
                    levelRules.RemoveAt(level);
                    levelRules.Insert(level + 1, levelOne);
                }
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public AlternativeSpecificManager Clone()
        {
            var clone = new AlternativeSpecificManager();
            foreach (var sourceAttributeRule in Rules.AttributeRules)
            {
                var destinationAttributeRule = new AttributeRuleModel
                {
                    PrimaryAttributeIndex = sourceAttributeRule.PrimaryAttributeIndex
                };
                foreach (var sourceLevelRule in sourceAttributeRule.LevelRules)
                {
                    var destinationLevelRule = new LevelRuleModel();
                    foreach (int index in sourceLevelRule.ConditionalAttributeIds)
                    {
                        destinationLevelRule.ConditionalAttributeIds.Add(index);
                    }
                    destinationAttributeRule.LevelRules.Add(destinationLevelRule);
                }
                clone.Rules.AttributeRules.Add(destinationAttributeRule);
            }

            return clone;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        #endregion Public Methods

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public AlternativeSpecificManager()
        {
        }

        #endregion Constructors

        #region Private Fields

        /// <summary>
        /// Sentinel meaning no previous key has been seen yet. Attribute indices never reach
        /// Int32.MinValue, so a real key never equals it, and previous - 1 is never evaluated while
        /// it holds the sentinel.
        /// </summary>
        private const int SwapAttributesDefaultValue = Int32.MinValue;

        /// <summary>
        /// The file version we are saving.
        /// </summary>
        private const int CurrentFileVersion = 2;

        #endregion Private Fields

        #region Private Methods

        public void StudyVerify(ErrorQueryResultList results, IList<string> attributeLabels, string prefix)
        {
            VerifyNoCircularDependencies(results, attributeLabels, prefix);
        }

        /// <summary>
        /// Verifies no circular dependencies exist
        /// </summary>
        /// <param name="oResults">Collection of results to be populated with any verification errors</param>
        /// <param name="strPrefix">Prefix for any warning or error messages</param>
        private void VerifyNoCircularDependencies(ErrorQueryResultList oResults, IList<string> attributeLabels, string strPrefix)
        {
            // The path starts empty for every root, so a loop is reported once for each rule that
            // reaches it, and for each entry point into it.
            var breadcrumbs = new HashSet<int>();
            foreach (var attributeRule in Rules.AttributeRules)
            {
                VerifyNoCircularDependenciesRecursive(oResults, attributeLabels, attributeRule, breadcrumbs, strPrefix);
            }
        }

        /// <summary>
        /// Attribute for tracking recursive calls to <see cref="VerifyNoCircularDependenciesRecursive"/>
        /// </summary>
        /// <param name="oResults">Collection of results to be populated with any verification errors</param>
        /// <param name="attributeLabels">Attribute labels - optional and may be null</param>
        /// <param name="attributeRule">Current attribute being checked</param>
        /// <param name="breadcrumbs">Already checked attributes</param>
        /// <param name="strPrefix">Prefix for any warning or error messages</param>
        private void VerifyNoCircularDependenciesRecursive(ErrorQueryResultList oResults, IList<string> attributeLabels, AttributeRuleModel attributeRule, ISet<int> breadcrumbs, string strPrefix)
        {
            // check if we have already checked this attribute
            // if yes, we have a loop
            if (breadcrumbs.Contains(attributeRule.PrimaryAttributeIndex))
            {
                // add attribute labels if they exist
                string strLabel = null;
                // Labels are optional. An index beyond the label list is reported by number only.
                if (attributeLabels != null && attributeLabels.Count > attributeRule.PrimaryAttributeIndex)
                {
                    strLabel = attributeLabels[attributeRule.PrimaryAttributeIndex];
                }

                var stringBuilder = new StringBuilder();
                // Using format placeholders to correct an incompatibility between resharper's code style rules and our custom format string for localization
                stringBuilder.Append(string.Format("A circular dependency exists in Alternative-Specific settings involving attribute {0}", attributeRule.PrimaryAttributeIndex + 1));
                if (!string.IsNullOrWhiteSpace(strLabel))
                {
                    stringBuilder.Append(" (" + strLabel + ")");
                }
                stringBuilder.Append(".  A circular dependency is when two attributes are both primary and conditional attributes to one another.  This can happen with two attributes directly or with nested Alternative-Specific designs.  This is not allowed.");

                oResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
                    strPrefix + stringBuilder.ToString()));
                return;
            }

            // Each branch gets its own copy of the path, so an attribute reached by two separate
            // routes, such as a diamond, is not taken for a loop. Only an attribute that reappears
            // on its own path is.
            var newBreadcrumbs = new HashSet<int>(breadcrumbs) { attributeRule.PrimaryAttributeIndex };
            foreach (var levelRule in attributeRule.LevelRules)
            {
                foreach (int conditionalIndex in levelRule.ConditionalAttributeIds)
                {
                    // prevents exception on corrupt project, but does not trigger the error message above
                    if (TryGetAttributeRule(conditionalIndex, out AttributeRuleModel nextAttributeRule))
                    {
                        VerifyNoCircularDependenciesRecursive(oResults, attributeLabels, nextAttributeRule, newBreadcrumbs, strPrefix);
                    }
                }
            }
        }

        #endregion Private Methods

        /// <summary>
        /// Loads this model from a project file.
        /// </summary>
        /// <param name="reader">The stream to read from.</param>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion,
            IDictionary<string, object> dependencies)
        {
            var version = reader.ReadLineInt32();

            // check if we can't convert
            if (version < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (version)
            {
                case 1:
                    LoadV1(reader);
                    break;
                case 2:
                    LoadV2(reader);
                    break;
                // Versions newer than CurrentFileVersion, and unknown versions, are rejected.
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Loads the model from the specified reader until the correct number of rows are read.
        /// </summary>
        /// <param name="reader">The reader to load from.</param>
        private void LoadV2(TextStreamReader reader)
        {
            int primaryAttributeCount = reader.ReadLineInt32();
            // Replaces the existing rules instead of appending to them. The count read from the
            // file also becomes the list capacity, so a negative count throws.
            Rules.AttributeRules = new List<AttributeRuleModel>(primaryAttributeCount);
            for (int i = 0; i < primaryAttributeCount; i++)
            {
                AttributeRuleModel attributeRule = new AttributeRuleModel
                {
                    PrimaryAttributeIndex = reader.ReadLineInt32()
                };
                int levelCount = reader.ReadLineInt32();
                var levelRules = new List<LevelRuleModel>(levelCount);
                for (int j = 0; j < levelCount; j++)
                {
                    var levelRule = new LevelRuleModel
                    {
                        ConditionalAttributeIds = reader.ReadLineInt32Array().ToList()
                    };
                    levelRules.Add(levelRule);
                }
                attributeRule.LevelRules = levelRules;
                Rules.AttributeRules.Add(attributeRule);
            }
        }

        private void LoadV1(TextStreamReader reader)
        {
            int primaryAttributeCount = reader.ReadLineInt32();
            Rules.AttributeRules = new List<AttributeRuleModel>(primaryAttributeCount);

            for (int i = 0; i < primaryAttributeCount; i++)
            {
                AttributeRuleModel attributeRule = new AttributeRuleModel
                {
                    PrimaryAttributeIndex = reader.ReadLineInt32()
                };
                int levelCount = reader.ReadLineInt32();
                var levelRules = new List<LevelRuleModel>(levelCount);
                for (int j = 0; j < levelCount; j++)
                {
                    var levelRule = new LevelRuleModel();
                    // Version 1 has an extra integer before each level's conditional ids. It is
                    // read and discarded so the stream stays aligned.
                    reader.ReadLineInt32();
                    levelRule.ConditionalAttributeIds = reader.ReadLineInt32Array().ToList();

                    levelRules.Add(levelRule);
                }

                attributeRule.LevelRules = levelRules;
                Rules.AttributeRules.Add(attributeRule);
            }
        }

        /// <summary>
        /// Saves this model to a project file.
        /// </summary>
        /// <param name="writer">The stream to write to.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Save always writes the current version, which is 2. The layout must stay in step
            // with LoadV2: count, then for each rule its index, its level count and one id array
            // per level.
            writer.WriteLine(CurrentFileVersion);

            writer.WriteLine(this.Rules.AttributeRules.Count);
            foreach (var attributeRule in this.Rules.AttributeRules)
            {
                writer.WriteLine(attributeRule.PrimaryAttributeIndex);

                IList<LevelRuleModel> levelRules = attributeRule.LevelRules.ToList();
                writer.WriteLine(levelRules.Count);
                foreach (var levelRule in levelRules)
                {
                    writer.WriteLineInt32Array(levelRule.ConditionalAttributeIds.ToArray());
                }
            }
        }
    }
}
