using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.ViewModels
{
    /// <summary>
    /// Class for stashing the data for an individual analysis option view model.
    /// </summary>
    public
    class AnalysisOptionViewModel : ViewModelBase
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the analysis name combo box.
        /// </summary>
        public
        ComboBoxOptionViewModel AnalysisNameVM { get; set; }

        /// <summary>
        /// Gets or sets the analysis type enum.
        /// </summary>
        public
        AnalysisSettingsEnum AnalysisType { get; set; }

        /// <summary>
        /// Basic command for actions that require callbacks from the UI.
        /// </summary>
        public
        BasicCommand CallAnalysisCallbackCommand { get; set; }

        /// <summary>
        /// Basic command for actions that calls an action to open the settings window.
        /// </summary>
        public
        BasicCommand OpenCommonSettingsActionCommand { get; set; }

        /// <summary>
        /// Basic command for actions that calls an action to open the settings window.
        /// </summary>
        public
        BasicCommand OpenAnalysisSpecificSettingsActionCommand { get; set; }

        #endregion

        /// <summary>
        /// Hides the base Clone. The name view model is cloned, but the three command references
        /// are shared with the original rather than copied.
        /// </summary>
        public new
        AnalysisOptionViewModel Clone() => new AnalysisOptionViewModel()
                                           {
                                               AnalysisNameVM = AnalysisNameVM.Clone(), AnalysisType = AnalysisType,
                                               CallAnalysisCallbackCommand = CallAnalysisCallbackCommand,
                                               OpenCommonSettingsActionCommand = OpenCommonSettingsActionCommand,
                                               OpenAnalysisSpecificSettingsActionCommand = OpenAnalysisSpecificSettingsActionCommand
                                           };
    }
}
