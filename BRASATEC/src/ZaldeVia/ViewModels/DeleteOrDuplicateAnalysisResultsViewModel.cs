/*
 * Backs a three-button dialog that records whether to delete results, duplicate with new settings,
 * or cancel, and then closes the window.
 */
using System.Windows;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class DeleteOrDuplicateAnalysisResultsViewModel : ViewModelBase
    {
        public string IntroMessage { get; set; }
        /// <summary>
        /// Button texts come from the enum descriptions, so each label matches the action its
        /// command stores.
        /// </summary>
        public string DeleteMessage => AnalysisSettingsSaveAction.DELETE_RESULTS.ToDescription();
        public string DuplicateMessage => AnalysisSettingsSaveAction.DUPLICATE_USE_NEW_SETTINGS.ToDescription();
        public string CancelMessage => AnalysisSettingsSaveAction.CANCEL.ToDescription();
        public string WindowTitle { get; set; }

        /// <summary>
        /// Keeps the enum's default value if the window is closed without using any of the three
        /// commands.
        /// </summary>
        public AnalysisSettingsSaveAction Action { get; set; } = default(AnalysisSettingsSaveAction);

        public BasicCommand DeleteUtilitiesCommand { get; set; }
        public BasicCommand DuplicateSettingsCommand { get; set; }
        public BasicCommand CancelCommand { get; set; }

        public DeleteOrDuplicateAnalysisResultsViewModel()
        {
            // Each command expects the Window as its parameter; any other object makes the cast
            // throw.
            DeleteUtilitiesCommand = new BasicCommand(o =>
            {
                Action = AnalysisSettingsSaveAction.DELETE_RESULTS;
                ((Window)o).Close();
            });

            DuplicateSettingsCommand = new BasicCommand(o =>
            {
                Action = AnalysisSettingsSaveAction.DUPLICATE_USE_NEW_SETTINGS;
                ((Window)o).Close();
            });

            CancelCommand = new BasicCommand(o =>
            {
                Action = AnalysisSettingsSaveAction.CANCEL;
                ((Window)o).Close();
            });
            WindowTitle = "Lighthouse Studio";
        }
    }
}
