/*
 * Round-trips simulator scenarios and conditional price tables through settings dictionaries. Each
 * wrapper writes its content with ToSettingsDictionary under a key. A second wrapper, bound to an
 * empty collection, then reads the same key back with LoadFromSettingsDictionary and fills the
 * collection it was given.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Simulation.Conjoint.SettingsSerialization;
using Xunit;

namespace ConjointSimulation.Tests
{
    public class SettingsSerializationTests
    {
        [Fact]
        public void ScenarioListRoundTripKeepsOptionsSettingsAndWtp()
        {
            var scenario = new ConjointScenario { Label = "Base case", IncludeNoneOption = true };
            scenario.Options.Add(new ScenarioOption { Label = "Brand A", Variables = new[] { "1", "2", "9.99" } });
            scenario.Options.Add(new ScenarioOption { Label = "Brand B", Variables = new[] { "2", "1", "12.5" } });
            scenario.Settings.SimulationMethod = SimulationMethod.RandomizedFirstChoice;
            scenario.Settings.Exponent = 0.7;
            scenario.Settings.RFCSettings.AttributesUsingCorrelatedError = new[] { 0, 2 };
            scenario.Settings.SegmentationVariables["Region"] = new[] { "North", "South" };
            scenario.Settings.WtpSettings.CustomReferenceLevels[2] = 9.99;
            scenario.Settings.WtpSettings.WtpAltSpecTargetPrices = new[] { new WtpAltSpecTargetPrice { Attribute = 1, Level = 2, TargetPriceAttribute = 2 } };

            var saved = new ScenarioListSerializationWrapper<ConjointScenario> { Scenarios = new List<IConjointScenario> { scenario } }
                .ToSettingsDictionary("Scenarios");

            var loaded = new List<IConjointScenario>();
            // The test reads the local loaded list afterwards, so loading must add into the list
            // handed to the wrapper rather than only replacing the property.
            new ScenarioListSerializationWrapper<ConjointScenario> { Scenarios = loaded }.LoadFromSettingsDictionary("Scenarios", saved);

            var copy = Assert.Single(loaded);
            // ID is never set in this test; the check only needs the copy to carry whatever value
            // the original had.
            Assert.Equal(scenario.ID, copy.ID);
            Assert.Equal(new[] { "Brand A", "Brand B" }, new[] { copy.Options[0].Label, copy.Options[1].Label });
            Assert.Equal(new[] { "2", "1", "12.5" }, copy.Options[1].Variables);
            Assert.True(copy.IncludeNoneOption);
            Assert.Equal(SimulationMethod.RandomizedFirstChoice, copy.Settings.SimulationMethod);
            // Assert.Equal on doubles is exact here, so 0.7 and 9.99 must be written in a form
            // that parses back to the identical double.
            Assert.Equal(0.7, copy.Settings.Exponent);
            Assert.Equal(new[] { 0, 2 }, copy.Settings.RFCSettings.AttributesUsingCorrelatedError);
            Assert.Equal(new[] { "North", "South" }, copy.Settings.SegmentationVariables["Region"]);
            Assert.Equal(9.99, copy.Settings.WtpSettings.CustomReferenceLevels[2]);
            Assert.Equal(2, copy.Settings.WtpSettings.WtpAltSpecTargetPrices[0].TargetPriceAttribute);
        }

        [Fact]
        public void ConditionalPriceRoundTripFindsPricesByLevelTuple()
        {
            var info = new ConditionalPriceInfo
            {
                ConditionalPriceTable.Create(2, new[] { 0, 2 }, new[] { new[] { 0, 0 }, new[] { 1, 0 } }, new[] { "$10", "$15" }, new[] { 10.0, 15.0 }),
            };

            var saved = new ConditionalPriceInfoSerializationWrapper { ConditionalPriceInfo = info }.ToSettingsDictionary("Prices");
            var loaded = new ConditionalPriceInfo();
            new ConditionalPriceInfoSerializationWrapper { ConditionalPriceInfo = loaded }.LoadFromSettingsDictionary("Prices", saved);

            // Enabled is never set when the table is built, yet it must read true after loading.
            var table = Assert.Single(loaded);
            Assert.True(table.Enabled);
            Assert.Equal(new[] { 0, 2 }, table.ParticipatingAttributes);
            // Indexing by the level tuple {1, 0} picks the second row given to Create, labelled
            // "$15" with value 15.0. The lookup therefore matches on array contents, not on the
            // array instance used at creation.
            Assert.Equal(("$15", 15.0), table[new[] { 1, 0 }]);
        }
    }
}
