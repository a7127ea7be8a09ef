using System;
using System.Globalization;
using System.IO;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Application.Telemetry;
using Newtonsoft.Json;

namespace BRASATEC.Desktop.Wpf.Simulator.App
{
    /// <summary>
    /// The choice simulator's settings, kept as JSON in a file of the given settings folder. Load reads
    /// them (a missing or unreadable file leaves the defaults); Save writes them.
    /// </summary>
    public class ApplicationSettings : ISimulatorApplicationSettings
    {
        private const string SettingsFileName = "ChoiceSimulator.settings";

        private readonly string _settingsFile;

        public ApplicationSettings(string settingsFolder)
        {
            _settingsFile = Path.Combine(settingsFolder ?? "", SettingsFileName);
            ShowGettingStarted = true;
            UpdateCheckOption = VersionCheckOptions.Latest;
            CurrentCulture = CultureInfo.CurrentCulture;
            TelemetryEnabled = AllowTelemetryOption.NotSet;
        }

        public bool ShowGettingStarted { get; set; }

        public VersionCheckOptions UpdateCheckOption { get; set; }

        [JsonIgnore]
        public CultureInfo CurrentCulture { get; set; }

        /// <summary>
        /// The culture by name, as it is stored.
        /// </summary>
        [JsonProperty("CurrentCulture")]
        private string CurrentCultureName
        {
            get => CurrentCulture?.Name;
            set => CurrentCulture = value == null ? CultureInfo.CurrentCulture : CultureInfo.GetCultureInfo(value);
        }

        public AllowTelemetryOption TelemetryEnabled { get; set; }

        public void Load()
        {
            if (!File.Exists(_settingsFile))
            {
                return;
            }

            try
            {
                JsonConvert.PopulateObject(File.ReadAllText(_settingsFile), this);
            }
            catch (Exception ex) when (ex is JsonException || ex is IOException || ex is CultureNotFoundException)
            {
                // An unreadable file keeps the settings read so far.
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_settingsFile)));
            File.WriteAllText(_settingsFile, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
