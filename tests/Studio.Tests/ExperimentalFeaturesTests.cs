/*
 * Checks that the settings page lists every flag that is not Internal, and that a flag switched on
 * there reads as on after a new start. Start initializes the static FeatureFlags with an override
 * store on this test's temp JSON file and takes defaults from the shipped App.config. The test
 * calls Start twice, so the second start sees only what the save wrote to that file. Dispose calls
 * Initialize with null arguments and deletes both temp files, because FeatureFlags is static state
 * shared with other tests.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.Application.ViewModels;
using BRASATEC.Shared.FeatureFlags;
using Xunit;

namespace Studio.Tests
{
    public class ExperimentalFeaturesTests : IDisposable
    {
        /// <summary>
        /// Each test instance builds its own file names from a new GUID, so separate tests never
        /// share flag overrides or settings.
        /// </summary>
        private readonly string _flagsFile = Path.Combine(Path.GetTempPath(), "flags-" + Guid.NewGuid().ToString("N") + ".json");
        private readonly string _settingsFile = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N") + ".settings");

        public void Dispose()
        {
            FeatureFlags.Initialize(null, null, false);
            File.Delete(_flagsFile);
            File.Delete(_settingsFile);
        }

        // A start as the program's (App.InitializeFeatureFlags) with the settings file it ships: LighthouseStudio.Shell's App.config,
        // built into LighthouseStudio.Shell.exe.config.
        private void Start()
        {
            // The first ".." drops the assembly's file name and the other five climb to the folder
            // beside the shell project. Moving the test output folder breaks this path.
            var shipped = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap
            {
                ExeConfigFilename = Path.GetFullPath(Path.Combine(typeof(ExperimentalFeaturesTests).Assembly.Location, "..", "..", "..", "..", "..", "..", "LighthouseStudio.Shell", "App.config"))
            }, ConfigurationUserLevel.None);
            // A key missing from appSettings gives null through the ?. operator. Overrides are
            // read from and written to the temp flags file.
            FeatureFlags.Initialize(new JsonFileFeatureFlagOverrideStore(_flagsFile), key => shipped.AppSettings.Settings[key]?.Value, false);
        }

        [Fact]
        public void TheSettingsListTheReleasedAndBetaFlagsAndTheAssistantSwitchedOnThereIsOnAtTheNextStart()
        {
            Start();
            // The view model is looked up by its full name and built by reflection over settings
            // stored in this test's temp file.
            var viewModel = Activator.CreateInstance(typeof(FeatureFlagSettingViewModel).Assembly.GetType("BRASATEC.Desktop.Wpf.Lighthouse.Application.ViewModels.ApplicationSettingsViewModel"), new LighthouseApplicationSettings(_settingsFile));
            var rows = (IEnumerable<FeatureFlagSettingViewModel>)viewModel.GetType().GetProperty("FeatureFlagSettings").GetValue(viewModel);

            // The rows must hold exactly the registry's flags that are not Internal, in the same
            // order.
            Assert.Equal(FeatureFlags.Current.Flags.Where(flag => flag.Stage != FeatureStage.Internal).Select(flag => flag.Key), rows.Select(row => row.Key));
            Assert.False(FeatureFlags.IsEnabled(FeatureFlagRegistry.AIPromptWindow));
            rows.Single(row => row.Key == FeatureFlagRegistry.AIPromptWindow).IsOn = true;
            // The save stores the changed flag, then its notice goes through the WPF dialog service, which is not set
            // under Mono.
            Assert.Throws<TargetInvocationException>(() => viewModel.GetType().GetMethod("SaveFeatureFlagSettings", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, null));

            // The second start reads the overrides again from the flags file, so the flag is on
            // only if the save wrote it there before the dialog call threw.
            Start();
            Assert.True(FeatureFlags.IsEnabled(FeatureFlagRegistry.AIPromptWindow));
        }
    }
}
