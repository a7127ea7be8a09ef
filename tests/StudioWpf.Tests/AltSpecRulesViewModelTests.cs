/*
 * Builds an alternative-specific rule editor view model from a three-attribute table and one rule
 * whose primary attribute is 1. The first test selects an extra conditional attribute and checks
 * that ToModel writes both levels back and that the dirty callback runs exactly once. The second
 * test passes one attribute as excluded, with another already used by the rule, and checks which
 * primary attributes remain available.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Simulation.Conjoint.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Wpf.AltSpecRules;
using Xunit;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace StudioWpf.Tests
{
    public class AltSpecRulesViewModelTests
    {
        /// <summary>
        /// Brand, Engine and Price each get two numeric levels valued 1 and 2; the tests refer to
        /// the attributes by the numbers 1 to 3.
        /// </summary>
        private static AttributeTable ThreeAttributes()
        {
            var table = new AttributeTable();
            foreach (var label in new[] { "Brand", "Engine", "Price" })
            {
                table.Add(new Attribute(label, default(AttributeRankOrder), false, VariableType.Numeric,
                    new[] { new AttributeLevel(label + " 1", 1), new AttributeLevel(label + " 2", 2) }));
            }
            return table;
        }

        private static AlternativeSpecificRuleInfo BrandRule()
        {
            // Level 1 depends on attribute 2 only and level 2 on attributes 2 and 3, so selecting
            // attribute 3 for level 1 makes both sets equal.
            var rule = new AlternativeSpecificRule { PrimaryAttribute = 1 };
            rule.ConditionalAttsByLevel[1] = new SortedSet<int> { 2 };
            rule.ConditionalAttsByLevel[2] = new SortedSet<int> { 2, 3 };
            return new AlternativeSpecificRuleInfo { rule };
        }

        [Fact]
        public void EditedRulesAreWrittenBackAndMarkTheEditorDirty()
        {
            int dirtyCalls = 0;
            var viewModel = AltSpecRulesViewModel.Create(null, BrandRule(), ThreeAttributes(), null, () => dirtyCalls++);
            Assert.False(viewModel.IsDirty);

            // Levels[0] is level 1, which so far held only attribute 2; after this selection the
            // written rule must hold {2, 3} for it.
            viewModel.AltSpecRules[0].Levels[0].ConditionalAttributes.Single(a => a.Attribute == 3).IsSelected = true;

            var written = new AlternativeSpecificRuleInfo();
            viewModel.ToModel(written);
            Assert.True(viewModel.IsDirty);
            Assert.Equal(1, dirtyCalls);
            Assert.Equal(1, written.Single().PrimaryAttribute);
            Assert.Equal(new[] { 2, 3 }, written.Single().ConditionalAttsByLevel[1]);
            Assert.Equal(new[] { 2, 3 }, written.Single().ConditionalAttsByLevel[2]);
        }

        [Fact]
        public void ExcludedAndAlreadyUsedAttributesCannotGetANewRule()
        {
            // No dirty callback is passed here; only the excluded-attributes list changes what the
            // view model offers.
            var viewModel = AltSpecRulesViewModel.Create(null, BrandRule(), ThreeAttributes(), null, excludedAttributes: new[] { 2 });

            Assert.False(viewModel.CanAddRule(1));
            Assert.False(viewModel.CanAddRule(3));
            Assert.Equal(new[] { 2 }, viewModel.AvailablePrimaryAttributes.Select(a => a.Attribute));
            Assert.DoesNotContain(viewModel.AltSpecRules[0].Levels[0].ConditionalAttributes, a => a.Attribute == 3);
        }
    }
}
