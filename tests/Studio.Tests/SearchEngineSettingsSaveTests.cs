/*
 * Checks that converting search-engine settings whose objectives and objective limits are null to
 * their binary-formatter form leaves both null, rather than filling them in.
 */
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using LighthouseStudio.Core.UtilityClasses;
using Xunit;

namespace Studio.Tests
{
    public class SearchEngineSettingsSaveTests
    {
        [Fact]
        public void SettingsWithoutObjectivesAreSavedWithoutThem()
        {
            var settings = new SearchEngineSettings { Objectives = null, ObjectiveLimits = null };

            var saved = settings.ToSearchEngineSettingsBinaryFormatter();

            Assert.Null(saved.Objectives);
            Assert.Null(saved.ObjectiveLimits);
        }
    }
}
