using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using Xunit;

namespace Studio.Tests
{
    public class AnalysisSettingsComparisonTests
    {
        [Fact]
        public void ComparingMonotoneRegressionSettingsLeavesTheirMissingLevelsAsTheyWere()
        {
            var settings = new CAcbcMonoRegSettings();

            Assert.True(settings.Equals(settings.Clone()));

            Assert.Equal(EMissingLevels.Enum.UNDEFINED, settings.MissingLevels);
        }
    }
}
