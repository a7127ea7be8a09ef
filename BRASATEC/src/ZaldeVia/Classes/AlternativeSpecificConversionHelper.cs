using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Converts between alternative-specific rules and the prohibitions that stood for them in older
    /// project files and that the CBC designer still takes: a conditional attribute left out of a
    /// primary level is a prohibition between that level and every level (-1) of the conditional
    /// attribute.
    /// </summary>
    public static class AlternativeSpecificConversionHelper
    {
        /// <summary>
        /// Turns the pairwise prohibitions that ban every level of one attribute with a level of
        /// another into alternative-specific rules and removes them from the manager. A conditional
        /// attribute banned with every level of its primary could never show; its prohibitions are
        /// removed and the (primary, conditional) pair is returned in invalidRules.
        /// </summary>
        public static AlternativeSpecificRulesModel CbcProhibitionsToAlternativeSpecificRules(ProhibitionManager prohibitionManager,
            IList<int> levelCounts, out IList<(int, int)> invalidRules)
        {
            var hiddenLevels = new SortedDictionary<(int Primary, int Conditional), SortedSet<int>>();
            var converted = new List<Prohibition>();
            var sides = prohibitionManager
                .Where(p => p.Count == 2 && p[0].Attribute != p[1].Attribute)
                .SelectMany(p => new[] { (Primary: p[0], Conditional: p[1], Prohibition: p), (Primary: p[1], Conditional: p[0], Prohibition: p) });
            foreach (var group in sides.GroupBy(s => (s.Primary.Attribute, s.Primary.Level, s.Conditional.Attribute)))
            {
                var (primary, primaryLevel, conditional) = group.Key;
                var levels = new HashSet<int>(group.Select(s => s.Conditional.Level));
                if (!levels.Contains(-1) && !Enumerable.Range(0, levelCounts[conditional]).All(levels.Contains))
                {
                    continue;
                }

                if (!hiddenLevels.TryGetValue((primary, conditional), out var primaryLevels))
                {
                    hiddenLevels.Add((primary, conditional), primaryLevels = new SortedSet<int>());
                }
                primaryLevels.UnionWith(primaryLevel == -1 ? Enumerable.Range(0, levelCounts[primary]) : new[] { primaryLevel });
                converted.AddRange(group.Select(s => s.Prohibition));
            }

            invalidRules = hiddenLevels.Where(kvp => kvp.Value.Count >= levelCounts[kvp.Key.Primary]).Select(kvp => (kvp.Key.Primary, kvp.Key.Conditional)).ToList();
            var rules = new AlternativeSpecificRulesModel();
            foreach (var primaryGroup in hiddenLevels.Where(kvp => kvp.Value.Count < levelCounts[kvp.Key.Primary]).GroupBy(kvp => kvp.Key.Primary))
            {
                var attributeRule = new AttributeRuleModel { PrimaryAttributeIndex = primaryGroup.Key };
                for (var level = 0; level < levelCounts[primaryGroup.Key]; level++)
                {
                    attributeRule.LevelRules.Add(new LevelRuleModel
                    {
                        ConditionalAttributeIds = primaryGroup.Where(kvp => !kvp.Value.Contains(level)).Select(kvp => kvp.Key.Conditional).ToList()
                    });
                }
                rules.AttributeRules.Add(attributeRule);
            }

            prohibitionManager.RemoveAll(converted.Contains);
            return rules;
        }

        /// <summary>
        /// Builds the rules from the design levels older ACBC files kept on each conditional
        /// attribute (primary attribute index to the primary levels that show it).
        /// </summary>
        public static AlternativeSpecificRulesModel AcbcAlternativeSpecificRulesToModels(AcbcAttributeList attributes, IListManager listManager)
        {
            var rules = new AlternativeSpecificRulesModel();
            for (var conditional = 0; conditional < attributes.Count; conditional++)
            {
                if (!(attributes[conditional] is AcbcListAttribute listAttribute))
                {
                    continue;
                }

                foreach (var design in listAttribute.AltSpecDesigns)
                {
                    var attributeRule = rules.AttributeRules.FirstOrDefault(r => r.PrimaryAttributeIndex == design.Key);
                    if (attributeRule == null)
                    {
                        attributeRule = new AttributeRuleModel { PrimaryAttributeIndex = design.Key };
                        var levelCount = listManager.GetParentListByNameOrDefault(attributes[design.Key].LevelListName)?.Count ?? 0;
                        attributeRule.LevelRules.AddRange(Enumerable.Range(0, levelCount).Select(_ => new LevelRuleModel()));
                        rules.AttributeRules.Add(attributeRule);
                    }

                    foreach (var level in design.Value.Where(l => l < attributeRule.LevelRules.Count))
                    {
                        attributeRule.LevelRules[level].ConditionalAttributeIds.Add(conditional);
                    }
                }
            }

            return rules;
        }

        /// <summary>
        /// Returns a copy of the prohibitions with, for each primary level, a prohibition between
        /// that level and every level of each conditional attribute of the primary it leaves out.
        /// </summary>
        public static ProhibitionManager CombineCbcAlternativeSpecificWithProhibitions(ProhibitionManager prohibitionManager,
            AlternativeSpecificManager alternativeSpecificManager)
        {
            var combined = prohibitionManager.Clone();
            foreach (var attributeRule in alternativeSpecificManager.Rules.AttributeRules)
            {
                var conditionals = attributeRule.LevelRules.SelectMany(l => l.ConditionalAttributeIds).Distinct().OrderBy(a => a).ToList();
                for (var level = 0; level < attributeRule.LevelRules.Count; level++)
                {
                    foreach (var conditional in conditionals.Except(attributeRule.LevelRules[level].ConditionalAttributeIds))
                    {
                        combined.Add(new Prohibition { (attributeRule.PrimaryAttributeIndex, level), (conditional, -1) });
                    }
                }
            }

            return combined;
        }
    }
}
