namespace LighthouseStudio.Core.Extensions
{
    using LighthouseStudio.Core.Forms.MaxDiff;
    using BRASATEC.ZaldeVia.Classes;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Maps export settings to and from the editing model; anchor settings are flattened into three
    /// view model properties and rebuilt on the way back.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class MaxDiffDataExportSettingsExtensions
    {
        /// <summary>
        /// Converts a MaxDiffDataExportSettings to the corresponding MaxDiffDataExportSettings ViewModel
        /// </summary>
        /// <param name="settings">The MaxDiffDataExportSettings.</param>
        /// <param name="indirectEnabled">True if indirect asking is defined.</param>
        /// <returns>The corresponding MaxDiffDataExportSettings ViewModel.</returns>
        public static MaxDiffDataExportSettingsViewModel ToViewModel(this MaxDiffDataExportSettings settings, bool indirectEnabled)
        {
            // IndirectEnabled comes from the caller, not from settings, so ToSettings cannot carry
            // it back. MissingItemSettings is passed by reference, not rebuilt.
            return new MaxDiffDataExportSettingsViewModel()
            {
                IndirectEnabled = indirectEnabled,
                UseIndirectInAnalysis = settings.AnchorSettings.UseIndirect,
                UseDirectLogicInAnalysis = settings.AnchorSettings.UseDirectLogic,
                DirectLogic = settings.AnchorSettings.DirectLogic,
                MissingItemSettings = settings.MissingItemSettings
            };
        }

        /// <summary>
        /// Converts a MaxDiffDataExportSettings ViewModel to the corresponding MaxDiffDataExportSettings
        /// </summary>
        /// <param name="viewModel">The MaxDiffDataExportSettings ViewModel.</param>
        /// <returns>The corresponding MaxDiffDataExportSettings.</returns>
        public static MaxDiffDataExportSettings ToSettings(this MaxDiffDataExportSettingsViewModel viewModel)
        {
            // A new MaxDiffAnchorSettings is always built, so any anchor values not held by the
            // view model are not kept.
            return new MaxDiffDataExportSettings()
            {
                AnchorSettings = new MaxDiffAnchorSettings()
                {
                    UseIndirect = viewModel.UseIndirectInAnalysis,
                    UseDirectLogic = viewModel.UseDirectLogicInAnalysis,
                    DirectLogic = viewModel.DirectLogic
                },
                MissingItemSettings = viewModel.MissingItemSettings
            };
        }
    }
}
