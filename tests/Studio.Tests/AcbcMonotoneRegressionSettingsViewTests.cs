/*
 * Builds the settings view on monotone regression settings whose MissingLevels is LevelsOmitted.
 * The test passes if the constructor and disposal do not throw.
 */
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.ZaldeVia.Classes;
using Xunit;

namespace Studio.Tests
{
    public class AcbcMonotoneRegressionSettingsViewTests
    {
        [Fact]
        public void SettingsWithLevelsMissingAtRandomOpenInTheView()
        {
            var settings = new AcbcMonotoneRegressionSettings { MissingLevels = AcbcOmittedLevelOption.LevelsOmitted };

            using (var view = new AcbcMonotoneRegressionSettingsView(settings))
            {
                Assert.NotNull(view);
            }
        }
    }
}
