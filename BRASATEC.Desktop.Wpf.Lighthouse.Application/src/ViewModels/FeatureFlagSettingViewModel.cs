using Prism.Mvvm;
using BRASATEC.Shared.FeatureFlags;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Application.ViewModels
{
    /// <summary>
    /// One row of the experimental features list: a visible flag with the in-app override the user
    /// picks for it.
    /// </summary>
    public class FeatureFlagSettingViewModel : BindableBase
    {
        private readonly FeatureFlagState _initialState;
        private FeatureFlagState _state;

        public FeatureFlagSettingViewModel(FeatureFlag flag, FeatureFlagState state, bool isDeveloperBuild)
        {
            Key = flag.Key;
            Name = flag.Name;
            Description = flag.Description;
            DefaultValue = flag.GetDefaultValue(isDeveloperBuild);
            _initialState = state;
            _state = state;
        }

        public string Key { get; }

        /// <summary>
        /// The flag's short label and its description, as the settings tab shows them.
        /// </summary>
        public string Name { get; }

        public string Description { get; }

        /// <summary>
        /// Whether the flag is on when the override is left at Default.
        /// </summary>
        public bool DefaultValue { get; }

        public FeatureFlagState State
        {
            get => _state;
            set => SetProperty(ref _state, value);
        }

        /// <summary>
        /// The row's three-state check box: checked is Enabled, cleared is Disabled, filled is Default.
        /// </summary>
        public bool? IsOn
        {
            get => State == FeatureFlagState.Default ? (bool?)null : State == FeatureFlagState.Enabled;
            set => State = value == null ? FeatureFlagState.Default : value.Value ? FeatureFlagState.Enabled : FeatureFlagState.Disabled;
        }

        /// <summary>
        /// True when the user picked another override than the one the row was loaded with.
        /// </summary>
        public bool HasChanged => _state != _initialState;
    }
}
