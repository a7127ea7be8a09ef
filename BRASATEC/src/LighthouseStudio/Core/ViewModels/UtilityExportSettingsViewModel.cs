/*
 * Holds the settings for exporting conjoint utilities: a rescaling method and whether importances
 * are included. The rescaling list offers only two of the enum's methods, integer range and auto,
 * as description strings. UtilityScalingMethod maps the selected string back to the enum on each
 * read. Save closes the current dialog with a true result.
 */
using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;

namespace LighthouseStudio.Core.ViewModels
{
    public class UtilityExportSettingsViewModel : BindableBase
    {
        #region Constructor

        private UtilityExportSettingsViewModel()
        {
            CloseWindowSaveCommand = new DelegateCommand(CloseWindowSaveExecute);
            // Only these two methods are offered, so a different method passed to the constructor
            // is stored as the selection but has no matching entry in this list.
            RescalingMethods = new ObservableCollection<string>
            {
                ConjointUtilityScalingMethod.IntegerRange.ToDescription(),
                ConjointUtilityScalingMethod.Auto.ToDescription()
            };
        }

        public UtilityExportSettingsViewModel(ConjointUtilityScalingMethod utilityScaling, bool includeImportances) : this()
        {
            SelectedRescalingMethod = utilityScaling.ToDescription();
            IncludeImportances = includeImportances;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Computed from SelectedRescalingMethod on every read, and no change notification is
        /// raised for it.
        /// </summary>
        public ConjointUtilityScalingMethod UtilityScalingMethod => SelectedRescalingMethod.FromDescription<ConjointUtilityScalingMethod>();

        public ObservableCollection<string> RescalingMethods { get; }

        private string _selectedRescalingMethod;
        public string SelectedRescalingMethod
        {
            get => _selectedRescalingMethod;
            set => SetProperty(ref _selectedRescalingMethod, value);
        }

        private bool _includeImportances;
        public bool IncludeImportances
        {
            get => _includeImportances;
            set => SetProperty(ref _includeImportances, value);
        }

        #endregion

        #region Commands

        public DelegateCommand CloseWindowSaveCommand { get; }

        /// <summary>
        /// The result is set before Close, so ShowDialog returns true.
        /// </summary>
        private void CloseWindowSaveExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion
    }
}
