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
            DefaultValue = flag.GetDefaultValue(isDeveloperBuild);
            _initialState = state;
            _state = state;
        }

        public string Key { get; }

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
        /// True when the user picked another override than the one the row was loaded with.
        /// </summary>
        public bool HasChanged => _state != _initialState;
    }
}
