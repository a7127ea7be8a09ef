/*
 * Edits the HDBSCAN clustering settings of a ClusteringAnalysisModel in a dialog, together with
 * child view models for basis variables, respondent filters and variable adjustments. The
 * constructor copies the model's values into string and bool properties, and SaveToAnalysisModel
 * writes them back, parsing the strings. Every setter that changes a value, and every dirty event
 * from a child, calls SetDirty. Its IsDirty notification makes the OK command re-run its
 * validation, which also rebuilds ErrorText.
 */
using Prism.Commands;
using Prism.Mvvm;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Analysis.Cluster.Dbscan;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    internal class HdbscanClusteringSettingsWindowViewModel : BindableBase, ISupportDirtyEvents
    {
        /// <summary>
        /// Numeric settings are held as strings, so unparseable text can sit in them until
        /// validation reports it in ErrorText.
        /// </summary>
        private string _minClusterSize;
        private string _minPoints;
        private string _alpha;
        private bool _allowSingleCluster;
        private string _clusterSelectionMethod;
        private bool _showSeparationStatistics;
        private string _errorText;

        private HdbscanClusteringSettingsWindowViewModel()
        {
            RestoreDefaultsCommand = new DelegateCommand(RestoreDefaultsExecute);
            CloseWindowOkCommand = new DelegateCommand(CloseWindowOkExecute, CloseWindowOkCanExecute);
            // Re-evaluates CanExecute whenever IsDirty raises PropertyChanged; since SetDirty
            // raises it on every change, validation reruns after each edit.
            CloseWindowOkCommand.ObservesProperty(() => IsDirty);
            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
        }

        public HdbscanClusteringSettingsWindowViewModel(ClusteringAnalysisModel analysisModel, ILighthouseProject lighthouseProject) : this()
        {
            HelpContextId = "Introduction-to-Clustering";

            var availableBaseVariables = ClusterBasisVariables.GetCandidates(lighthouseProject);
            VariablesVM = new UnsupervisedVariableModelSelectionViewModel(availableBaseVariables, analysisModel.Variables)
            {
                IndependentVariablesLabel = "Basis Variables",
            };

            // Only dirty notifications are forwarded; a child reporting clean does not clear this
            // view model.
            VariablesVM.DirtyChanged += (object o, DirtyEventArgs args) =>
            {
                if (args.IsDirty)
                    SetDirty();
            };

            FiltersVM = new RespondentFilterSelectionViewModel(lighthouseProject.FilterManager, analysisModel.Filters);
            FiltersVM.DirtyChanged += (object o, DirtyEventArgs args) =>
            {
                if (args.IsDirty)
                    SetDirty();
            };

            AdjustmentsVM = new ClusterVariableAdjustmentsViewModel(
                VariablesVM,
                analysisModel,
                categoricalHandling: CategoricalVariableHandling.AlwaysContinuous,
                isCategoricalResolver: ClusterBasisVariables.BuildIsCategoricalResolver(lighthouseProject));
            AdjustmentsVM.DirtyChanged += (object o, DirtyEventArgs args) =>
            {
                if (args.IsDirty)
                    SetDirty();
            };

            MinClusterSize = analysisModel.MinClusterSize.ToString();
            MinPoints = analysisModel.MinPoints.ToString();
            // Alpha is turned into text with ToFriendlyString and is parsed back with the
            // invariant culture on save.
            Alpha = analysisModel.Alpha.ToFriendlyString();
            AllowSingleCluster = analysisModel.AllowSingleCluster;
            ClusterSelectionMethod = analysisModel.ClusterSelectionMethod.ToDescription();
            ShowSeparationStatistics = analysisModel.ShowSeparationStatistics;

            // Each property set above called SetDirty, so the flag is reset here. It is assigned
            // directly, so no DirtyChanged event or IsDirty notification is raised for this reset.
            IsDirty = false;
        }

        public void SaveToAnalysisModel(ClusteringAnalysisModel analysisModel)
        {
            analysisModel.Variables = VariablesVM.GetIndependentVariables().ToArray();
            analysisModel.Filters = FiltersVM.GetSelectedFilters().ToArray();

            AdjustmentsVM.SaveToAnalysisModel(analysisModel);

            analysisModel.MinClusterSize = Convert.ToInt32(MinClusterSize);
            analysisModel.MinPoints = Convert.ToInt32(MinPoints);
            analysisModel.Alpha = Convert.ToDouble(Alpha, CultureInfo.InvariantCulture);
            analysisModel.AllowSingleCluster = AllowSingleCluster;
            analysisModel.ClusterSelectionMethod = ClusterSelectionMethod.FromDescription<HdbscanClusterSelectionMethod>();
            analysisModel.ShowSeparationStatistics = ShowSeparationStatistics;
        }

        public string HelpContextId { get; }

        public UnsupervisedVariableModelSelectionViewModel VariablesVM { get; }
        public RespondentFilterSelectionViewModel FiltersVM { get; }
        public ClusterVariableAdjustmentsViewModel AdjustmentsVM { get; }

        public string MinClusterSize
        {
            get => _minClusterSize;
            set
            {
                if (SetProperty(ref _minClusterSize, value))
                    SetDirty();
            }
        }

        public string MinPoints
        {
            get => _minPoints;
            set
            {
                if (SetProperty(ref _minPoints, value))
                    SetDirty();
            }
        }

        public string Alpha
        {
            get => _alpha;
            set
            {
                if (SetProperty(ref _alpha, value))
                    SetDirty();
            }
        }

        public bool AllowSingleCluster
        {
            get => _allowSingleCluster;
            set
            {
                if (SetProperty(ref _allowSingleCluster, value))
                    SetDirty();
            }
        }

        /// <summary>
        /// Descriptions of every HdbscanClusterSelectionMethod; ClusterSelectionMethod holds one of
        /// these strings and is parsed back by description on save.
        /// </summary>
        public IEnumerable<string> AllClusterSelectionMethods
        {
            get => EnumerationExtensions.GetValues<HdbscanClusterSelectionMethod>().Select(x => x.ToDescription());
        }

        public string ClusterSelectionMethod
        {
            get => _clusterSelectionMethod;
            set
            {
                if (SetProperty(ref _clusterSelectionMethod, value))
                    SetDirty();
            }
        }

        public bool ShowSeparationStatistics
        {
            get => _showSeparationStatistics;
            set
            {
                if (SetProperty(ref _showSeparationStatistics, value))
                    SetDirty();
            }
        }

        public DelegateCommand RestoreDefaultsCommand { get; }
        /// <summary>
        /// Only on Yes, resets the six HDBSCAN settings; variables, filters and adjustments keep
        /// their values. Each setter marks dirty only when its value actually changes, and any
        /// exception is shown in an error dialog instead of propagating.
        /// </summary>
        private void RestoreDefaultsExecute()
        {
            try
            {
                // Check if the user would like to restore the default settings.
                var result = LighthouseApplicationSingleton.Instance.DialogService.Present("This will restore the default settings. Do you want to continue?", 
                    "Restore Defaults", UserInteractionOption.YesNo, UserInteractionIcon.Question);
                // The dialog offers Yes and No, so anything other than Yes stops here.
                if (result != UserInteractionResult.Yes)
                    return; // User cancelled action.


                // Restore some default settings.
                MinClusterSize = 15.ToString();
                MinPoints = 10.ToString();
                Alpha = 1.0.ToFriendlyString();
                AllowSingleCluster = false;
                // The numeric defaults 15, 10 and 1.0 lie inside the ranges
                // CloseWindowOkCanExecute allows, so OK validates after a reset.
                ClusterSelectionMethod = HdbscanClusterSelectionMethod.ExcessOfMass.ToDescription();
                ShowSeparationStatistics = false;
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Error", UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        public string ErrorText
        {
            get => _errorText;
            set => SetProperty(ref _errorText, value);
        }

        public DelegateCommand CloseWindowOkCommand { get; }
        /// <summary>
        /// Validates the three numeric fields, returns true only when none fails, and rebuilds
        /// ErrorText as a side effect. It does not look at IsDirty, so OK is enabled for valid
        /// unchanged settings too. Each field adds at most one message; if the texts parse,
        /// MinClusterSize 31 and Alpha 2.5 fail their range checks and give two lines.
        /// </summary>
        private bool CloseWindowOkCanExecute()
        {
            // Joins messages with a newline, adding none before the first.
            void AddToErrorText(string newText)
            {
                if (!string.IsNullOrEmpty(ErrorText))
                {
                    ErrorText += "\n";
                }
                ErrorText += newText;
            }


            // Cleared first so messages from an earlier evaluation do not linger.
            ErrorText = string.Empty;


            // Validate Min Cluster Size
            if (string.IsNullOrWhiteSpace(MinClusterSize) || !MinClusterSize.IsIntegerGreaterThanZero())
            {
                AddToErrorText("'Minimum cluster size' must be an integer between 1 and 30.");
            }
            else
            {
                // The range is inclusive: 1 and 30 pass, 31 fails.
                int minClusterSizeValue = Convert.ToInt32(MinClusterSize);
                if (minClusterSizeValue < 1 || minClusterSizeValue > 30)
                {
                    AddToErrorText("'Minimum cluster size' must be an integer between 1 and 30.");
                }
            }


            // Validate Min Points
            if (string.IsNullOrWhiteSpace(MinPoints) || !MinPoints.IsIntegerGreaterThanZero())
            {
                AddToErrorText("'Minimum point density' must be an integer between 1 and 50.");
            }
            else
            {
                int minPointsValue = Convert.ToInt32(MinPoints);
                if (minPointsValue < 1 || minPointsValue > 50)
                {
                    AddToErrorText("'Minimum point density' must be an integer between 1 and 50.");
                }
            }


            // Validate Alpha.
            if (string.IsNullOrWhiteSpace(Alpha) || !Alpha.IsNumber(CultureInfo.InvariantCulture, false))
            {
                AddToErrorText($"'Alpha' must be a number between {0.5} and {2.0}.");
            }
            else
            {
                // Like the save path, this parses with the invariant culture used by the check.
                double alphaValue = Convert.ToDouble(Alpha, CultureInfo.InvariantCulture);
                // Inclusive bounds: 0.5 and 2.0 pass, 0.49 fails.
                if (alphaValue < 0.5 || alphaValue > 2.0)
                {
                    AddToErrorText($"'Alpha' must be a number between {0.5} and {2.0}.");
                }
            }


            return string.IsNullOrEmpty(ErrorText);
        }
        private void CloseWindowOkExecute()
        {
            // True tells whoever showed the dialog that the settings were accepted; the cancel
            // command sets false instead.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseWindowCancelCommand { get; }
        private void CloseWindowCancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public event DirtyEventHandler DirtyChanged;
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Always sets the flag and raises DirtyChanged with Dirty, then the IsDirty notification
        /// that re-runs OK validation. It fires even when already dirty.
        /// </summary>
        public void SetDirty()
        {
            IsDirty = true;
            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);

            RaisePropertyChanged(nameof(IsDirty));
        }

        /// <summary>
        /// Counterpart of SetDirty: clears the flag and raises DirtyChanged with NotDirty, then the
        /// IsDirty notification.
        /// </summary>
        public void ClearDirty()
        {
            IsDirty = false;
            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);

            RaisePropertyChanged(nameof(IsDirty));
        }
    }
}
