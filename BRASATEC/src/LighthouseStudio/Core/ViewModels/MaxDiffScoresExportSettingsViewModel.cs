/*
 * Holds the settings for exporting MaxDiff scores: an unanchored scaling method, an anchored one,
 * and whether missing values export as blanks. Both method lists hold every value of their enum,
 * shown as its description, and the selections are stored as those description strings.
 * ScalingMethod and AnchoredScalingMethod map the strings back to enum values on each read.
 * IsAnchored is fixed at construction, and Save is the only command, closing the current dialog
 * with a true result.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Utilities.MaxDiff.UtilityConversion;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;

namespace LighthouseStudio.Core.ViewModels
{
    public class MaxDiffScoresExportSettingsViewModel : BindableBase
    {
        #region Constructor

        private MaxDiffScoresExportSettingsViewModel()
        {
            CloseWindowSaveCommand = new DelegateCommand(CloseWindowSaveExecute);
            // The constructor fills the selections with the same ToDescription call, so each
            // initial selection matches an entry in these lists.
            ScalingMethods = new ObservableCollection<string>(EnumerationExtensions.GetValues<MaxDiffUnanchoredUtilityScalingMethod>().Select(x => x.ToDescription()));
            AnchoredScalingMethods = new ObservableCollection<string>(EnumerationExtensions.GetValues<MaxDiffAnchoredUtilityScalingMethod>().Select(x => x.ToDescription()));
        }

        public MaxDiffScoresExportSettingsViewModel(bool isAnchored, MaxDiffUnanchoredUtilityScalingMethod scalingMethod, MaxDiffAnchoredUtilityScalingMethod anchoredScalingMethod, bool exportMissingsAsBlanks) : this()
        {
            IsAnchored = isAnchored;
            // Both selections are stored whatever the value of IsAnchored.
            SelectedScalingMethod = scalingMethod.ToDescription();
            SelectedAnchoredScalingMethod = anchoredScalingMethod.ToDescription();
            ExportMissingsAsBlanks = exportMissingsAsBlanks;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Recomputed on every read from the selected description, and no change notification is
        /// raised for it when the selection changes.
        /// </summary>
        public MaxDiffUnanchoredUtilityScalingMethod ScalingMethod => SelectedScalingMethod.FromDescription<MaxDiffUnanchoredUtilityScalingMethod>();

        public MaxDiffAnchoredUtilityScalingMethod AnchoredScalingMethod => SelectedAnchoredScalingMethod.FromDescription<MaxDiffAnchoredUtilityScalingMethod>();

        /// <summary>
        /// Has no setter, so anchoring cannot be switched from within this dialog.
        /// </summary>
        public bool IsAnchored { get; }

        public ObservableCollection<string> ScalingMethods { get; }

        private string _selectedScalingMethod;
        public string SelectedScalingMethod
        {
            get => _selectedScalingMethod;
            set => SetProperty(ref _selectedScalingMethod, value);
        }

        public ObservableCollection<string> AnchoredScalingMethods { get; }

        private string _selectedAnchoredScalingMethod;
        public string SelectedAnchoredScalingMethod
        {
            get => _selectedAnchoredScalingMethod;
            set => SetProperty(ref _selectedAnchoredScalingMethod, value);
        }

        private bool _exportMissingsAsBlanks;
        public bool ExportMissingsAsBlanks
        {
            get => _exportMissingsAsBlanks;
            // SetProperty notifies the view only when the flag actually changes.
            set => SetProperty(ref _exportMissingsAsBlanks, value);
        }

        #endregion

        #region Commands

        public DelegateCommand CloseWindowSaveCommand { get; }

        private void CloseWindowSaveExecute()
        {
            // The result is set before Close, so ShowDialog returns true.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion
    }
}
