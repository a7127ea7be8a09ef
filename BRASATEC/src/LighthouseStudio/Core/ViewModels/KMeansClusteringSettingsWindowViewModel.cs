/*
 * Backs a settings dialog for k-means clustering: it copies a ClusteringAnalysisModel into
 * editable string, enum and bool properties, and writes them back through SaveToAnalysisModel.
 * Three child view models edit basis variables, respondent filters and variable adjustments, and
 * their dirty notifications feed the same dirty flag as the local properties. Every call to
 * SetDirty raises a change notice for IsDirty, which the OK command observes, so each edit re-runs
 * CloseWindowOkCanExecute. That check validates every numeric field and rebuilds ErrorText. OK and
 * Cancel close the current dialog window with DialogResult true or false.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Cluster.KMeans;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    internal class KMeansClusteringSettingsWindowViewModel : BindableBase, ISupportDirtyEvents
    {
        #region Constructor

        /// <summary>
        /// Wires the three commands. Because the OK command observes IsDirty and SetDirty raises a
        /// notice on every call, each edit refreshes the OK button's enabled state and the
        /// validation text.
        /// </summary>
        private KMeansClusteringSettingsWindowViewModel()
        {
            this.RestoreDefaultsCommand = new DelegateCommand(this.RestoreDefaultsExecute);
            this.CloseWindowOkCommand = new DelegateCommand(this.CloseWindowOkExecute, this.CloseWindowOkCanExecute);
            // Without this observation the validation in CloseWindowOkCanExecute would only run
            // when the command asks on its own.
            this.CloseWindowOkCommand.ObservesProperty(() => this.IsDirty);
            this.CloseWindowCancelCommand = new DelegateCommand(this.CloseWindowCancelExecute);
        }

        public KMeansClusteringSettingsWindowViewModel(ClusteringAnalysisModel analysisModel, ILighthouseProject lighthouseProject)
            : this()
        {
            this.HelpContextId = "Introduction-to-Clustering";

            var variableCandidates = ClusterBasisVariables.GetCandidates(lighthouseProject);
            // The child view model starts from the project's candidate variables with the model's
            // current variables selected.
            this.VariablesVM = new UnsupervisedVariableModelSelectionViewModel(variableCandidates, analysisModel.Variables) { IndependentVariablesLabel = "Basis Variables" };
            // Only dirty notifications are forwarded; a child reporting that it became clean does
            // not clear this view model's flag.
            this.VariablesVM.DirtyChanged += (o, args) => { if (args.IsDirty) { this.SetDirty(); } };
            this.FiltersVM = new RespondentFilterSelectionViewModel(lighthouseProject.FilterManager, analysisModel.Filters);
            this.FiltersVM.DirtyChanged += (o, args) => { if (args.IsDirty) { this.SetDirty(); } };

            // The adjustments view model gets the variables view model itself, so it works from
            // the live selection, with categorical variables always handled as continuous.
            this.AdjustmentsVM = new ClusterVariableAdjustmentsViewModel(
                this.VariablesVM,
                analysisModel,
                CategoricalVariableHandling.AlwaysContinuous,
                ClusterBasisVariables.BuildIsCategoricalResolver(lighthouseProject));
            this.AdjustmentsVM.DirtyChanged += (o, args) => { if (args.IsDirty) { this.SetDirty(); } };
            // Each setter below calls SetDirty when the value changes, so loading the model marks
            // the view model dirty until the reset at the end.
            this.MinGroups = analysisModel.MinGroups.ToString();
            this.MaxGroups = analysisModel.MaxGroups.ToString();
            this.ReplicationCount = analysisModel.ReplicationCount.ToString();
            this.IterationCount = analysisModel.IterationCount.ToString();
            this.MinimumGroupSize = analysisModel.MinimumGroupSize.ToString();
            // The outlier threshold is formatted with ToFriendlyString, while SaveToAnalysisModel
            // parses it with the invariant culture.
            this.OutlierThreshold = analysisModel.OutlierThreshold.ToFriendlyString();
            this.StartStrategy = analysisModel.StartStrategy;
            this.RandomSeed = analysisModel.RandomSeed.ToString();
            this.ShowSeparationStatistics = analysisModel.ShowSeparationStatistics;
            this.ShowReproducibility = analysisModel.ShowReproducibility;
            // Assigned directly through the private setter, so neither DirtyChanged nor a property
            // change notice is raised for this reset.
            this.IsDirty = false;
        }

        #endregion

        #region Methods

        public void SaveToAnalysisModel(ClusteringAnalysisModel analysisModel)
        {
            analysisModel.Variables = this.VariablesVM.GetIndependentVariables().ToArray();
            analysisModel.Filters = this.FiltersVM.GetSelectedFilters().ToArray();
            // The adjustments view model writes its own part of the model, after the variables
            // have been set on the line above.
            this.AdjustmentsVM.SaveToAnalysisModel(analysisModel);
            analysisModel.MinGroups = Convert.ToInt32(this.MinGroups);
            analysisModel.MaxGroups = Convert.ToInt32(this.MaxGroups);
            analysisModel.ReplicationCount = Convert.ToInt32(this.ReplicationCount);
            analysisModel.IterationCount = Convert.ToInt32(this.IterationCount);
            analysisModel.MinimumGroupSize = Convert.ToInt32(this.MinimumGroupSize);
            analysisModel.OutlierThreshold = Convert.ToDouble(this.OutlierThreshold, CultureInfo.InvariantCulture);
            analysisModel.StartStrategy = this.StartStrategy;
            analysisModel.RandomSeed = Convert.ToInt32(this.RandomSeed);
            analysisModel.ShowSeparationStatistics = this.ShowSeparationStatistics;
            analysisModel.ShowReproducibility = this.ShowReproducibility;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Fixed to the clustering introduction topic in the constructor.
        /// </summary>
        public string HelpContextId { get; }

        public UnsupervisedVariableModelSelectionViewModel VariablesVM { get; }

        public RespondentFilterSelectionViewModel FiltersVM { get; }

        public ClusterVariableAdjustmentsViewModel AdjustmentsVM { get; }

        /// <summary>
        /// The numeric settings are kept as strings, so the bound text can hold invalid input that
        /// validation reports rather than rejects.
        /// </summary>
        private string _minGroups;
        public string MinGroups
        {
            get { return _minGroups; }
            set
            {
                if (this.SetProperty(ref _minGroups, value))
                {
                    this.SetDirty();
                }
            }
        }

        private string _maxGroups;
        public string MaxGroups
        {
            get { return _maxGroups; }
            set
            {
                if (this.SetProperty(ref _maxGroups, value))
                {
                    this.SetDirty();
                }
            }
        }

        private string _replicationCount;
        public string ReplicationCount
        {
            get { return _replicationCount; }
            set
            {
                if (this.SetProperty(ref _replicationCount, value))
                {
                    this.SetDirty();
                }
            }
        }

        private string _iterationCount;
        public string IterationCount
        {
            get { return _iterationCount; }
            set
            {
                if (this.SetProperty(ref _iterationCount, value))
                {
                    this.SetDirty();
                }
            }
        }

        private string _minimumGroupSize;
        public string MinimumGroupSize
        {
            get { return _minimumGroupSize; }
            set
            {
                if (this.SetProperty(ref _minimumGroupSize, value))
                {
                    this.SetDirty();
                }
            }
        }

        private string _outlierThreshold;
        public string OutlierThreshold
        {
            get { return _outlierThreshold; }
            set
            {
                if (this.SetProperty(ref _outlierThreshold, value))
                {
                    this.SetDirty();
                }
            }
        }

        /// <summary>
        /// Built from every value of KMeansStartStrategy as the choices offered for StartStrategy;
        /// each read enumerates again.
        /// </summary>
        public IEnumerable<KMeansStartStrategy> AllStartStrategies
        {
            get { return EnumerationExtensions.GetValues<KMeansStartStrategy>(); }
        }

        private KMeansStartStrategy _startStrategy;
        public KMeansStartStrategy StartStrategy
        {
            get { return _startStrategy; }
            set
            {
                if (this.SetProperty(ref _startStrategy, value))
                {
                    this.SetDirty();
                }
            }
        }

        private string _randomSeed;
        public string RandomSeed
        {
            get { return _randomSeed; }
            set
            {
                if (this.SetProperty(ref _randomSeed, value))
                {
                    this.SetDirty();
                }
            }
        }

        private bool _showSeparationStatistics;
        public bool ShowSeparationStatistics
        {
            get { return _showSeparationStatistics; }
            set
            {
                if (this.SetProperty(ref _showSeparationStatistics, value))
                {
                    this.SetDirty();
                }
            }
        }

        private bool _showReproducibility;
        public bool ShowReproducibility
        {
            get { return _showReproducibility; }
            set
            {
                if (this.SetProperty(ref _showReproducibility, value))
                {
                    this.SetDirty();
                }
            }
        }

        #endregion

        #region RestoreDefaults

        public DelegateCommand RestoreDefaultsCommand { get; }

        /// <summary>
        /// Asks for confirmation and then assigns the default values through the setters. A setter
        /// that changes its value marks the view model dirty and so re-runs validation. A default
        /// equal to the current value raises nothing.
        /// </summary>
        private void RestoreDefaultsExecute()
        {
            try
            {
                var response = LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "This will restore the default settings. Do you want to continue?", 
                    "Restore Defaults", 
                    UserInteractionOption.YesNo, 
                    UserInteractionIcon.Information);
                // Only an explicit No cancels; any other result from the dialog goes on to restore
                // the defaults.
                if (response == UserInteractionResult.No)
                {
                    return;
                }

                this.MinGroups = 2.ToString();
                this.MaxGroups = 5.ToString();
                this.ReplicationCount = 30.ToString();
                this.IterationCount = 1000.ToString();
                this.MinimumGroupSize = 1.ToString();
                // A zero threshold goes through ToFriendlyString, the same formatting the
                // constructor uses for the model value.
                this.OutlierThreshold = 0d.ToFriendlyString();
                // The default start strategy comes from ClusterLimits, while the other defaults
                // are written inline here.
                this.StartStrategy = ClusterLimits.StartStrategy_Default;
                this.RandomSeed = 1.ToString();
                this.ShowSeparationStatistics = false;
                this.ShowReproducibility = false;
            }
            catch (Exception exception)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    exception.Message,
                    "Error",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Error);
            }
        }

        #endregion

        #region Inputs Validation

        /// <summary>
        /// Holds one line per failed rule, joined with newline characters. It is rewritten as a
        /// side effect each time CloseWindowOkCanExecute runs.
        /// </summary>
        private string _errorText;
        public string ErrorText
        {
            get { return _errorText; }
            set { this.SetProperty(ref _errorText, value); }
        }

        #endregion

        #region CloseWindowOk

        public DelegateCommand CloseWindowOkCommand { get; }

        /// <summary>
        /// Validates every numeric field and returns true only when no message was added.
        /// StartStrategy and the two check boxes are not checked. Example: MinGroups "5" and
        /// MaxGroups "3" each pass the 2..30 range, then the cross check adds the
        /// min-greater-than-max message, so ErrorText holds one line and OK stays disabled.
        /// </summary>
        private bool CloseWindowOkCanExecute()
        {
            // Cleared first so messages from an earlier evaluation don't pile up, since this runs
            // on every dirty change.
            this.ErrorText = string.Empty;

            // Puts a newline before each message except the first, so ErrorText never starts with
            // a blank line.
            void AddToErrorText(string newText)
            {
                if (!string.IsNullOrEmpty(this.ErrorText)) { this.ErrorText += "\n"; }
                this.ErrorText += newText;
            }

            // The minimum uses IsIntegerGreaterThanZero, while the later fields use IsInteger and
            // rely on the range check to reject values below the bound.
            if (string.IsNullOrWhiteSpace(this.MinGroups) || !this.MinGroups.IsIntegerGreaterThanZero())
            {
                AddToErrorText("'Minimum number of groups' must be an integer between 2 and 30.");
            }
            else
            {
                // Reached only after the string check passed, so this conversion is not given
                // malformed text.
                int minGroups = Convert.ToInt32(this.MinGroups);
                if (minGroups < 2 || minGroups > 30)
                {
                    AddToErrorText("'Minimum number of groups' must be an integer between 2 and 30.");
                }
            }

            // Minimum and maximum group counts are each checked against 2..30, and the minimum
            // must not exceed the maximum.
            if (string.IsNullOrWhiteSpace(this.MaxGroups) || !this.MaxGroups.IsIntegerGreaterThanZero())
            {
                AddToErrorText("'Maximum number of groups' must be an integer between 2 and 30.");
            }
            else
            {
                int maxGroups = Convert.ToInt32(this.MaxGroups);
                if (maxGroups < 2 || maxGroups > 30)
                {
                    AddToErrorText("'Maximum number of groups' must be an integer between 2 and 30.");
                }
                else if (!string.IsNullOrWhiteSpace(this.MinGroups) && this.MinGroups.IsIntegerGreaterThanZero() && Convert.ToInt32(this.MinGroups) > maxGroups)
                {
                    AddToErrorText("'Minimum number of groups' must not be greater than 'Maximum number of groups'.");
                }
            }

            if (string.IsNullOrWhiteSpace(this.ReplicationCount) || !this.ReplicationCount.IsInteger())
            {
                AddToErrorText("'Replication count' must be an integer between 1 and 1000.");
            }
            else
            {
                int replicationCount = Convert.ToInt32(this.ReplicationCount);
                if (replicationCount < 1 || replicationCount > 1000)
                {
                    AddToErrorText("'Replication count' must be an integer between 1 and 1000.");
                }
            }

            // The range is 1 to 10000, and the parsed value is held in a local named
            // intInitialPoints.
            if (string.IsNullOrWhiteSpace(this.IterationCount) || !this.IterationCount.IsInteger())
            {
                AddToErrorText("'Iteration count' must be an integer between 1 and 10000.");
            }
            else
            {
                int intInitialPoints = Convert.ToInt32(this.IterationCount);
                if (intInitialPoints < 1 || intInitialPoints > 10000)
                {
                    AddToErrorText("'Iteration count' must be an integer between 1 and 10000.");
                }
            }

            if (string.IsNullOrWhiteSpace(this.MinimumGroupSize) || !this.MinimumGroupSize.IsInteger())
            {
                AddToErrorText("'Minimum group size' must be an integer between 1 and 1000000.");
            }
            else
            {
                int minimumGroupSize = Convert.ToInt32(this.MinimumGroupSize);
                if (minimumGroupSize < 1 || minimumGroupSize > 1000000)
                {
                    AddToErrorText("'Minimum group size' must be an integer between 1 and 1000000.");
                }
            }

            // The number check uses the invariant culture, matching the parse in
            // SaveToAnalysisModel, so a decimal point is read the same way in both places. Both
            // ends of 0 to 10 are accepted.
            if (string.IsNullOrWhiteSpace(this.OutlierThreshold) || !this.OutlierThreshold.IsNumber(CultureInfo.InvariantCulture, false))
            {
                AddToErrorText("'Outlier threshold' must be a number between 0 and 10.");
            }
            else
            {
                double outlierThreshold = Convert.ToDouble(this.OutlierThreshold, CultureInfo.InvariantCulture);
                if (outlierThreshold < 0d || outlierThreshold > 10d)
                {
                    AddToErrorText("'Outlier threshold' must be a number between 0 and 10.");
                }
            }

            // Zero is a valid seed here, although the restored default is 1.
            if (string.IsNullOrWhiteSpace(this.RandomSeed) || !this.RandomSeed.IsInteger())
            {
                AddToErrorText("'Random seed' must be an integer between 0 and 10000.");
            }
            else
            {
                int randomSeed = Convert.ToInt32(this.RandomSeed);
                if (randomSeed < 0 || randomSeed > 10000)
                {
                    AddToErrorText("'Random seed' must be an integer between 0 and 10000.");
                }
            }

            // An empty ErrorText means every rule passed, and that enables the OK command.
            return string.IsNullOrEmpty(this.ErrorText);
        }

        /// <summary>
        /// DialogResult is set before Close, so whoever showed the window reads true. The settings
        /// are not saved here; that happens through SaveToAnalysisModel.
        /// </summary>
        private void CloseWindowOkExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion

        #region Window Cancel

        public DelegateCommand CloseWindowCancelCommand { get; }

        /// <summary>
        /// Same close sequence as OK but with DialogResult false; the model is left unchanged.
        /// </summary>
        private void CloseWindowCancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion

        #region ISupportDirtyEvents

        public event DirtyEventHandler DirtyChanged;

        public bool IsDirty { get; private set; }

        /// <summary>
        /// IsDirty has just been set to true, so the condition always picks DirtyEventArgs.Dirty.
        /// The event and the change notice are raised on every call, even when the flag was already
        /// set, and that is what makes the observing OK command re-validate after each edit.
        /// </summary>
        public void SetDirty()
        {
            this.IsDirty = true;
            DirtyChanged?.Invoke(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            RaisePropertyChanged(nameof(IsDirty));
        }

        /// <summary>
        /// The reverse of SetDirty: it always sends DirtyEventArgs.NotDirty and an IsDirty change
        /// notice, which also makes the OK command re-evaluate.
        /// </summary>
        public void ClearDirty()
        {
            this.IsDirty = false;
            DirtyChanged?.Invoke(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            RaisePropertyChanged(nameof(IsDirty));
        }

        #endregion
    }
}
