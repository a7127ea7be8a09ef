/*
 * Backs a utility export settings dialog. It offers two rescaling methods, defaults to the first,
 * holds an include-importances flag, and has a command that closes the window passed to it.
 */
using System.Collections.ObjectModel;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions;
using System.Windows;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class UtilityExportSettingsViewModel : ViewModelBase
    {
        RescalingMethodViewModel _selectedRescalingMethod;
        public ObservableCollection<RescalingMethodViewModel> RescalingMethods { get; set; }
        /// <summary>
        /// The setter raises a notification on every assignment, even when the value is unchanged.
        /// </summary>
        public RescalingMethodViewModel SelectedRescalingMethod
        {
            get { return _selectedRescalingMethod; }
            set
            {
                _selectedRescalingMethod = value;
                RaisePropertyChanged("SelectedRescalingMethod");
            }
        }

        bool _includeImportances;
        public bool IncludeImportances { get { return _includeImportances; } set { _includeImportances = value; RaisePropertyChanged("IncludeImportances"); } }

        public string WindowTitle { get; set; }

        public BasicCommand CloseWindowCommand { get; set; }

        public UtilityExportSettingsViewModel()
        {
            // The list order fixes the default below: index 0 is Zero-Centered Differences.
            RescalingMethods = new ObservableCollection<RescalingMethodViewModel>
            {
                new RescalingMethodViewModel{ Name = "Zero-Centered Differences", Value = UtilityScalingMethod.ZeroCenteredDifferences },
                new RescalingMethodViewModel{ Name = "Raw", Value = UtilityScalingMethod.Raw }
            };
            // Assigning through the property starts with a selected method and notifies any early
            // bindings.
            SelectedRescalingMethod = RescalingMethods[0];
            CloseWindowCommand = new BasicCommand(CloseWindow);
            WindowTitle = "Lighthouse Studio";
            // Set through the property so the notification fires, even though false is already the
            // field's default.
            IncludeImportances = false;
        }

        /// <summary>
        /// The parameter must be a Window, or the cast throws.
        /// </summary>
        private void CloseWindow(object parameter)
        {
            ((Window)parameter).Close();
        }
    }
}
