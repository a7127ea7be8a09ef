/*
 * Backs a dialog for MaxDiff score export settings. It offers both anchored and not-anchored
 * rescaling method lists, the caller's current choices, a flag for exporting missing values as
 * blanks, and a command that closes the window.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class MaxDiffScoresExportSettingsViewModel : BindableBase
    {
        #region Constructors

        /// <summary>
        /// The public constructor chains here through this(), so the close command and window title
        /// are set for every instance. It is private because the lists and choices below are only
        /// filled by the public constructor.
        /// </summary>
        private MaxDiffScoresExportSettingsViewModel()
        {
            CloseWindowCommand = new DelegateCommand<Window>(CloseWindow);
            WindowTitle = "Lighthouse Studio";
        }

        public MaxDiffScoresExportSettingsViewModel(
            bool isAnchored, 
            MaxDiffAnchoredUtilityConversionType selectedAnchoredRescalingMethod,
            MaxDiffNotAnchoredUtilityConversionType selectedNotAnchoredRescalingMethod,
            bool exportMissingsAsBlanks) : this()
        {
            // Both lists are filled from EnumerationExtensions.GetValues for their enum type, and
            // the selected values passed in are assigned afterwards.
            AnchoredRescalingMethods =
                new ObservableCollection<MaxDiffAnchoredUtilityConversionType>(EnumerationExtensions
                    .GetValues<MaxDiffAnchoredUtilityConversionType>());
            NotAnchoredRescalingMethods =
                new ObservableCollection<MaxDiffNotAnchoredUtilityConversionType>(EnumerationExtensions
                    .GetValues<MaxDiffNotAnchoredUtilityConversionType>());
            IsAnchored = isAnchored;
            SelectedAnchoredRescalingMethod = selectedAnchoredRescalingMethod;
            SelectedNotAnchoredRescalingMethod = selectedNotAnchoredRescalingMethod;
            ExportMissingsAsBlanks = exportMissingsAsBlanks;
        }

        #endregion

        #region MVVM properties
        
        public string WindowTitle { get; }

        /// <summary>
        /// Get-only and fixed at construction, like WindowTitle and the two method lists.
        /// </summary>
        public bool IsAnchored { get; }

        public ObservableCollection<MaxDiffAnchoredUtilityConversionType> AnchoredRescalingMethods { get; }

        private MaxDiffAnchoredUtilityConversionType _selectedAnchoredRescalingMethod;
        /// <summary>
        /// SetProperty raises a change notification only when the new value differs from the stored
        /// one; the same holds for the properties below.
        /// </summary>
        public MaxDiffAnchoredUtilityConversionType SelectedAnchoredRescalingMethod
        {
            get => _selectedAnchoredRescalingMethod;
            set => SetProperty(ref _selectedAnchoredRescalingMethod, value);
        }

        public ObservableCollection<MaxDiffNotAnchoredUtilityConversionType> NotAnchoredRescalingMethods { get; }

        private MaxDiffNotAnchoredUtilityConversionType _selectedNotAnchoredRescalingMethod;
        public MaxDiffNotAnchoredUtilityConversionType SelectedNotAnchoredRescalingMethod
        {
            get => _selectedNotAnchoredRescalingMethod;
            set => SetProperty(ref _selectedNotAnchoredRescalingMethod, value);
        }

        private bool _exportMissingsAsBlanks;
        public bool ExportMissingsAsBlanks
        {
            get => _exportMissingsAsBlanks;
            set => SetProperty(ref _exportMissingsAsBlanks, value);
        }

        #endregion

        #region Commands

        public DelegateCommand<Window> CloseWindowCommand { get; }

        #endregion

        #region Methods

        /// <summary>
        /// The null-conditional call makes a null parameter do nothing instead of throwing.
        /// </summary>
        private void CloseWindow(Window window)
        {
            window?.Close();
        }

        #endregion
    }
}
