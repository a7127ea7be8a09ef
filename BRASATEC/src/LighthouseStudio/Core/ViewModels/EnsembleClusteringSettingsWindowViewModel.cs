/*
 * Backs an ensemble clustering settings dialog. The public constructor copies a
 * ClusteringAnalysisModel into child selection view models and string-valued numeric fields, the
 * user edits them, and SaveToAnalysisModel writes them back to a model. Every property setter and
 * every child view model's dirty event leads to SetDirty, which raises IsDirty's change
 * notification; the OK command observes IsDirty, so each edit re-runs CloseWindowOkCanExecute.
 * That method rebuilds ErrorText from scratch and enables OK only when no message was added.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Cluster.Ensemble;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using System.Linq;


namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    internal class EnsembleClusteringSettingsWindowViewModel : BindableBase, ISupportDirtyEvents
    {
        /// <summary>
        /// Inclusive bounds used by CloseWindowOkCanExecute, both for the checks and for the
        /// numbers shown in its messages; RandomSeed alone allows zero.
        /// </summary>
        private const int MinGroupsMinimum = 2;
        private const int MinGroupsMaximum = 30;
        private const int MaxGroupsMinimum = 2;
        private const int MaxGroupsMaximum = 30;
        private const int ReplicationCountMinimum = 1;
        private const int ReplicationCountMaximum = 1000;
        private const int IterationCountMinimum = 1;
        private const int IterationCountMaximum = 10000;
        private const int RandomSeedMinimum = 0;
        private const int RandomSeedMaximum = 10000;

        private bool _customEnsembleReplace;
        /// <summary>
        /// Wires the three commands; the public constructor chains here through this() so the
        /// commands exist before any property is assigned.
        /// </summary>
        private EnsembleClusteringSettingsWindowViewModel()
        {
            RestoreDefaultsCommand = new DelegateCommand(RestoreDefaultsExecute);
            CloseWindowOkCommand = new DelegateCommand(CloseWindowOkExecute, CloseWindowOkCanExecute);
            // Prism re-queries CanExecute whenever IsDirty's PropertyChanged is raised, so
            // validation runs on every edit rather than only when OK is pressed.
            CloseWindowOkCommand.ObservesProperty(() => IsDirty);
            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
        }

        public EnsembleClusteringSettingsWindowViewModel(ClusteringAnalysisModel ensembleAnalysisModel, ILighthouseProject lighthouseProject)
            : this()
        {
            HelpContextId = "Introduction-to-Clustering";

            // One candidate list is fetched and shared by both the basis variable selector and the
            // custom portfolio selector.
            var candidates = ClusterBasisVariables.GetCandidates(lighthouseProject);

            VariablesVM = new UnsupervisedVariableModelSelectionViewModel(candidates,
                ensembleAnalysisModel.Variables)
            {
                IndependentVariablesLabel = "Basis Variables"
            };
            // Only transitions to dirty are forwarded; a child reporting that it became clean does
            // not clear this view model's flag.
            VariablesVM.DirtyChanged += (o, args) => { if (args.IsDirty) SetDirty(); };

            CustomEnsembleVM = new UnsupervisedVariableModelSelectionViewModel(candidates,
                ensembleAnalysisModel.CustomEnsembleVariables)
            {
                IndependentVariablesLabel = "Custom Portfolio Variables"
            };
            CustomEnsembleVM.DirtyChanged += (o, args) => { if (args.IsDirty) SetDirty(); };

            // Any mode other than Replace is shown as Augment.
            _customEnsembleReplace = ensembleAnalysisModel.CustomEnsembleMode == CustomEnsembleMode.Replace;

            FiltersVM = new RespondentFilterSelectionViewModel(lighthouseProject.FilterManager,
                ensembleAnalysisModel.Filters);
            FiltersVM.DirtyChanged += (o, args) => { if (args.IsDirty) SetDirty(); };

            // AdjustmentsVM receives VariablesVM itself, so its adjustments follow the current
            // basis variable selection.
            AdjustmentsVM = new ClusterVariableAdjustmentsViewModel(
                VariablesVM, ensembleAnalysisModel,
                CategoricalVariableHandling.AlwaysContinuous,
                ClusterBasisVariables.BuildIsCategoricalResolver(lighthouseProject));
            AdjustmentsVM.DirtyChanged += (o, args) => { if (args.IsDirty) SetDirty(); };

            // Numbers are held as strings so the fields can hold invalid text, which
            // CloseWindowOkCanExecute then reports.
            MinGroups = ensembleAnalysisModel.MinGroups.ToString();
            MaxGroups = ensembleAnalysisModel.MaxGroups.ToString();
            ReplicationCount = ensembleAnalysisModel.ReplicationCount.ToString();
            IterationCount = ensembleAnalysisModel.IterationCount.ToString();
            RandomSeed = ensembleAnalysisModel.RandomSeed.ToString();

            EnsemblePortfolioVM = new EnsemblePortfolioListViewModel(ensembleAnalysisModel.EnsemblePortfolio, this);

            ConsensusMethod = ensembleAnalysisModel.ConsensusMethod;

            ShowSeparationStatistics = ensembleAnalysisModel.ShowSeparationStatistics;
            ShowReproducibility = ensembleAnalysisModel.ShowReproducibility;

            // Each assignment above calls SetDirty through its setter, so the flag is reset last
            // to start the dialog clean; this assignment raises neither DirtyChanged nor
            // PropertyChanged.
            IsDirty = false;
        }

        /// <summary>
        /// Convert.ToInt32 throws on text that is not an integer, so this expects the numeric
        /// strings to have passed CloseWindowOkCanExecute. Lists are copied to new arrays with
        /// ToArray, and AdjustmentsVM writes its own part of the model.
        /// </summary>
        public void SaveToAnalysisModel(ClusteringAnalysisModel ensembleAnalysisModel)
        {
            ensembleAnalysisModel.Variables = VariablesVM.GetIndependentVariables().ToArray();
            ensembleAnalysisModel.Filters = FiltersVM.GetSelectedFilters().ToArray();
            AdjustmentsVM.SaveToAnalysisModel(ensembleAnalysisModel);

            ensembleAnalysisModel.MinGroups = Convert.ToInt32(MinGroups);
            ensembleAnalysisModel.MaxGroups = Convert.ToInt32(MaxGroups);
            ensembleAnalysisModel.ReplicationCount = Convert.ToInt32(ReplicationCount);
            ensembleAnalysisModel.IterationCount = Convert.ToInt32(IterationCount);
            ensembleAnalysisModel.RandomSeed = Convert.ToInt32(RandomSeed);
            ensembleAnalysisModel.EnsemblePortfolio = EnsemblePortfolioVM.ToModels();
            ensembleAnalysisModel.ConsensusMethod = ConsensusMethod;
            ensembleAnalysisModel.CustomEnsembleVariables = CustomEnsembleVM.GetIndependentVariables().ToArray();
            ensembleAnalysisModel.CustomEnsembleMode = CustomEnsembleReplace
                ? CustomEnsembleMode.Replace
                : CustomEnsembleMode.Augment;

            ensembleAnalysisModel.ShowSeparationStatistics = ShowSeparationStatistics;
            ensembleAnalysisModel.ShowReproducibility = ShowReproducibility;
        }

        public string HelpContextId { get; }

        public UnsupervisedVariableModelSelectionViewModel VariablesVM { get; }
        public RespondentFilterSelectionViewModel FiltersVM { get; }
        public UnsupervisedVariableModelSelectionViewModel CustomEnsembleVM { get; }

        /// <summary>
        /// CustomEnsembleReplace and CustomEnsembleAugment are two views of the single
        /// _customEnsembleReplace field, so a change notifies both names.
        /// </summary>
        public bool CustomEnsembleReplace
        {
            get => _customEnsembleReplace;
            set
            {
                if (SetProperty(ref _customEnsembleReplace, value))
                {
                    RaisePropertyChanged(nameof(CustomEnsembleAugment));
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Setting this to true routes through CustomEnsembleReplace, which raises the
        /// notifications and marks dirty; setting it to false is ignored, since turning Replace on
        /// is done through CustomEnsembleReplace.
        /// </summary>
        public bool CustomEnsembleAugment
        {
            get => !_customEnsembleReplace;
            set
            {
                if (value)
                    CustomEnsembleReplace = false;
            }
        }

        /// <summary>
        /// Lists the values of EnsembleConsensusMethod that ConsensusMethod can take; it is
        /// evaluated again on each read.
        /// </summary>
        public IEnumerable<EnsembleConsensusMethod> AllConsensusMethods => EnumerationExtensions.GetValues<EnsembleConsensusMethod>();

        private EnsembleConsensusMethod _consensusMethod;
        public EnsembleConsensusMethod ConsensusMethod
        {
            get { return _consensusMethod; }
            set { if (SetProperty(ref _consensusMethod, value)) SetDirty(); }
        }

        public ClusterVariableAdjustmentsViewModel AdjustmentsVM { get; }

        private string _minGroups;
        public string MinGroups
        {
            get { return _minGroups; }
            set { if (SetProperty(ref _minGroups, value)) SetDirty(); }
        }

        private string _maxGroups;
        public string MaxGroups
        {
            get { return _maxGroups; }
            set { if (SetProperty(ref _maxGroups, value)) SetDirty(); }
        }

        private string _replicationCount;
        public string ReplicationCount
        {
            get { return _replicationCount; }
            set { if (SetProperty(ref _replicationCount, value)) SetDirty(); }
        }

        private string _iterationCount;
        public string IterationCount
        {
            get { return _iterationCount; }
            set { if (SetProperty(ref _iterationCount, value)) SetDirty(); }
        }

        private string _randomSeed;
        public string RandomSeed
        {
            get { return _randomSeed; }
            set { if (SetProperty(ref _randomSeed, value)) SetDirty(); }
        }

        public EnsemblePortfolioListViewModel EnsemblePortfolioVM { get; }

        private bool _showSeparationStatistics;
        public bool ShowSeparationStatistics
        {
            get { return _showSeparationStatistics; }
            set { if (SetProperty(ref _showSeparationStatistics, value)) SetDirty(); }
        }

        private bool _showReproducibility;
        public bool ShowReproducibility
        {
            get { return _showReproducibility; }
            set { if (SetProperty(ref _showReproducibility, value)) SetDirty(); }
        }

        #region RestoreDefaults Command

        public DelegateCommand RestoreDefaultsCommand { get; }

        /// <summary>
        /// Only a No answer cancels; any other dialog result proceeds. Variables, filters,
        /// adjustments, the portfolio and the custom portfolio settings keep their values. All the
        /// defaults fall inside the ranges checked on OK, and each setter whose value changes marks
        /// the dialog dirty.
        /// </summary>
        private void RestoreDefaultsExecute()
        {
            try
            {
                var choice = LighthouseApplicationSingleton.Instance.DialogService.Present("This will restore the default settings. Do you want to continue?", "Restore Defaults", UserInteractionOption.YesNo, UserInteractionIcon.Question);
                if (choice == UserInteractionResult.No)
                    return;
                MinGroups = 2.ToString();
                MaxGroups = 5.ToString();
                ReplicationCount = 30.ToString();
                IterationCount = 1000.ToString();
                RandomSeed = 1.ToString();
                ConsensusMethod = EnsembleConsensusMethod.KMeans;

                ShowSeparationStatistics = false;
                ShowReproducibility = false;
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Error");
            }
        }

        #endregion

        public string ErrorText
        {
            get { return _errorText; }
            set { SetProperty(ref _errorText, value); }
        }

        #region CloseWindowOk Command


        public DelegateCommand CloseWindowOkCommand { get; }

        private string _errorText;

        /// <summary>
        /// Runs on every IsDirty notification as well as on normal CanExecute queries, and
        /// ErrorText is rebuilt on each run, so it always shows the messages for the current
        /// values.
        /// </summary>
        private bool CloseWindowOkCanExecute()
        {
            // Separates messages with a newline only when ErrorText already holds text, so the
            // first message has no leading newline.
            void AddToErrorText(string newText)
            {
                if (!string.IsNullOrEmpty(ErrorText))
                    ErrorText += "\n";

                ErrorText += newText;
            }

            ErrorText = string.Empty;

	        // MinGroups and MaxGroups use IsIntegerGreaterThanZero while the counts and seed use
	        // IsInteger; text failing either test gets the same range message as an out-of-range
	        // number.
	        if (string.IsNullOrWhiteSpace(MinGroups) || !MinGroups.IsIntegerGreaterThanZero())
	        {
		        AddToErrorText($"'Minimum number of groups' must be an integer between {MinGroupsMinimum} and {MinGroupsMaximum}.");
	        }
	        else
	        {
		        int minGroups = Convert.ToInt32(MinGroups);
		        // MinGroups and MaxGroups are each range-checked alone here; a minimum above the
		        // maximum, such as 6 and 5, is reported with the maximum below.
		        if (minGroups < MinGroupsMinimum || minGroups > MinGroupsMaximum) AddToErrorText($"'Minimum number of groups' must be an integer between {MinGroupsMinimum} and {MinGroupsMaximum}.");
	        }

	        if (string.IsNullOrWhiteSpace(MaxGroups) || !MaxGroups.IsIntegerGreaterThanZero())
	        {
		        AddToErrorText($"'Maximum number of groups' must be an integer between {MaxGroupsMinimum} and {MaxGroupsMaximum}.");
	        }
	        else
	        {
		        int maxGroups = Convert.ToInt32(MaxGroups);
		        if (maxGroups < MaxGroupsMinimum || maxGroups > MaxGroupsMaximum) AddToErrorText($"'Maximum number of groups' must be an integer between {MaxGroupsMinimum} and {MaxGroupsMaximum}.");
		        else if (!string.IsNullOrWhiteSpace(MinGroups) && MinGroups.IsIntegerGreaterThanZero() && Convert.ToInt32(MinGroups) > maxGroups) AddToErrorText("'Minimum number of groups' must not be greater than 'Maximum number of groups'.");
	        }

	        if (string.IsNullOrWhiteSpace(ReplicationCount) || !ReplicationCount.IsInteger())
	        {
		        AddToErrorText($"'Replication count' must be an integer between {ReplicationCountMinimum} and {ReplicationCountMaximum}.");
	        }
	        else
	        {
		        int replicationCount = Convert.ToInt32(ReplicationCount);
		        if (replicationCount < ReplicationCountMinimum || replicationCount > ReplicationCountMaximum) AddToErrorText($"'Replication count' must be an integer between {ReplicationCountMinimum} and {ReplicationCountMaximum}.");
	        }

	        if (string.IsNullOrWhiteSpace(IterationCount) || !IterationCount.IsInteger())
	        {
		        AddToErrorText($"'Iteration count' must be an integer between {IterationCountMinimum} and {IterationCountMaximum}.");
	        }
	        else
	        {
		        int iterationCount = Convert.ToInt32(IterationCount);
		        if (iterationCount < IterationCountMinimum || iterationCount > IterationCountMaximum) AddToErrorText($"'Iteration count' must be an integer between {IterationCountMinimum} and {IterationCountMaximum}.");
            }

	        // The seed accepts zero because RandomSeedMinimum is 0, so "0" passes while "-1" and
	        // "10001" are reported.
	        if (string.IsNullOrWhiteSpace(RandomSeed) || !RandomSeed.IsInteger())
	        {
		        AddToErrorText($"'Random seed' must be an integer between {RandomSeedMinimum} and {RandomSeedMaximum}.");
	        }
	        else
	        {
		        int randomSeed = Convert.ToInt32(RandomSeed);
		        if (randomSeed < RandomSeedMinimum || randomSeed > RandomSeedMaximum) AddToErrorText($"'Random seed' must be an integer between {RandomSeedMinimum} and {RandomSeedMaximum}.");
	        }

            // Reads the current custom portfolio selection on each validation.
            bool anyCustomVariables = CustomEnsembleVM.GetIndependentVariables().Any();

            if (CustomEnsembleReplace && !anyCustomVariables)
                AddToErrorText("'Replace the generated portfolio' requires at least one custom portfolio variable.");

            // Portfolio entries are checked unless Replace is on and at least one custom variable
            // is chosen. With Replace on and no variables, the message above is added and the
            // entries are still checked.
            if (!(CustomEnsembleReplace && anyCustomVariables))
            {
                var portfolioErrors = EnsemblePortfolioVM.ValidatePortfolioEntries();
                if (portfolioErrors.Any())
                    AddToErrorText(string.Join("\n", portfolioErrors.Take(3)));
            }

            return string.IsNullOrEmpty(ErrorText);
        }

        private void CloseWindowOkExecute()
        {
            // DialogResult is set before Close so the window's result is already recorded when it
            // closes; Cancel below does the same with false.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion

        #region CloseWindowCancel Command

        public DelegateCommand CloseWindowCancelCommand { get; }

        private void CloseWindowCancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion

        #region ISupportDirtyEvents

        public event DirtyEventHandler DirtyChanged;
        /// <summary>
        /// The private setter raises no notification; SetDirty and ClearDirty raise it themselves.
        /// </summary>
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Raises DirtyChanged and PropertyChanged on every call, even when already dirty, which is
        /// what makes the OK command re-validate after each edit.
        /// </summary>
        public void SetDirty()
        {
            IsDirty = true;
            // IsDirty was just set to true, so this always passes DirtyEventArgs.Dirty.
            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            RaisePropertyChanged(nameof(IsDirty));
        }

        public void ClearDirty()
        {
            IsDirty = false;
            // IsDirty was just set to false, so this always passes DirtyEventArgs.NotDirty, and
            // the PropertyChanged that follows re-runs the OK validation.
            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            RaisePropertyChanged(nameof(IsDirty));
        }

        #endregion
    }
}
