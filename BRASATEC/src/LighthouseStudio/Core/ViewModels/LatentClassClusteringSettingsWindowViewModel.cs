using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Cluster.LatentClass;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
	/// <summary>
	/// Provides the view model implementation for the Latent Class Clustering Settings Window.
	/// </summary>
	internal class LatentClassClusteringSettingsWindowViewModel : BindableBase, ISupportDirtyEvents
	{
		#region Private fields

		private string _minGroups;
		private string _maxGroups;
		private string _replicationCount;
		private string _iterationCount;
		private string _convergenceThreshold;
		private LatentClassReplicationCriterion _bestReplicationCriterion;
		private LatentClassCovarianceType _covarianceType;
		private string _randomSeed;
		private bool _showSeparationStatistics;
		private bool _showReproducibility;
		private string _errorText;

		#endregion // Private fields

		#region Construction

		/// <summary>
		/// Method is required for XAML preview functionality.
		/// </summary>
		/// <remarks>
		/// Prism does some inspecting of the code for commands and this triggers a lot of class constructors. It happens when using properties with commands externally (i.e. `Command="{Binding x.CloseWindowOkCommand}"`).
		/// This is an issue when the views containing those bindings are constructed because it results in deep constructor chaining.
		/// </remarks>
		LatentClassClusteringSettingsWindowViewModel()
		{
			// The parameterless constructor only builds the commands. The public constructor
			// chains to it, so the commands exist before any field setter raises IsDirty.
			RestoreDefaultsCommand = new DelegateCommand(RestoreDefaultsExecute);
			CloseWindowOkCommand = new DelegateCommand(CloseWindowOkExecute, CloseWindowOkCanExecute);
			// OK is re-evaluated whenever IsDirty is raised. Every field setter calls SetDirty,
			// which raises IsDirty, so each edit re-runs validation and refreshes ErrorText.
			CloseWindowOkCommand.ObservesProperty(() => IsDirty);
			CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LatentClassClusteringSettingsWindowViewModel"/> class.
		/// </summary>
		/// <param name="analysisModel">The analysis model.</param>
		/// <param name="lighthouseProject">The lighthouse project.</param>
		public LatentClassClusteringSettingsWindowViewModel(ClusteringAnalysisModel analysisModel, ILighthouseProject lighthouseProject) : this()
		{
			HelpContextId = "Introduction-to-Clustering";

			// Only these candidates can be offered as basis variables. analysisModel.Variables
			// supplies the current selection.
			IEnumerable<string> candidates = ClusterBasisVariables.GetCandidates(lighthouseProject);
			VariablesVM = new UnsupervisedVariableModelSelectionViewModel(candidates, analysisModel.Variables)
			{
				IndependentVariablesLabel = "Basis Variables"
			};
			// A child only passes on becoming dirty. A child turning clean never clears this view
			// model, because edits made elsewhere may still be pending.
			VariablesVM.DirtyChanged += (_, args) => {
				if (args.IsDirty) SetDirty();
			};

			FiltersVM = new RespondentFilterSelectionViewModel(lighthouseProject.FilterManager, analysisModel.Filters);
			FiltersVM.DirtyChanged += (_, args) => {
				if (args.IsDirty) SetDirty();
			};

			// Takes VariablesVM itself, so the variables it adjusts follow the current basis
			// selection. Because of this it must be created after VariablesVM.
			AdjustmentsVM = new ClusterVariableAdjustmentsViewModel(
				VariablesVM,
				analysisModel,
				CategoricalVariableHandling.UserChoice,
				ClusterBasisVariables.BuildIsCategoricalResolver(lighthouseProject));
			AdjustmentsVM.DirtyChanged += (_, args) => {
				if (args.IsDirty) SetDirty();
			};

			MinGroups = analysisModel.MinGroups.ToString();
			MaxGroups = analysisModel.MaxGroups.ToString();
			ReplicationCount = analysisModel.ReplicationCount.ToString();
			IterationCount = analysisModel.IterationCount.ToString();
			// ToFriendlyString is used here and in RestoreDefaults, so the threshold text has the
			// same form whether it is loaded or restored.
			ConvergenceThreshold = analysisModel.ConvergenceThreshold.ToFriendlyString();
			BestReplicationCriterion = analysisModel.BestReplicationCriterion;
			CovarianceType = analysisModel.CovarianceType;
			RandomSeed = analysisModel.RandomSeed.ToString();
			ShowSeparationStatistics = analysisModel.ShowSeparationStatistics;
			ShowReproducibility = analysisModel.ShowReproducibility;

			// The property assignments above all call SetDirty, so the dirty state is reset here
			// once loading is done. Opening the dialog therefore does not count as an edit.
			// Setting IsDirty directly raises no DirtyChanged event and no notification.
			IsDirty = false;
		}

		/// <summary>
		/// Saves to analysis model.
		/// </summary>
		/// <param name="analysisModel">The analysis model.</param>
		public void SaveToAnalysisModel(ClusteringAnalysisModel analysisModel)
		{
			// The collections are copied with ToArray. This way the model does not hold the child
			// view models' live enumerations.
			analysisModel.Variables = VariablesVM.GetIndependentVariables().ToArray();
			analysisModel.Filters = FiltersVM.GetSelectedFilters().ToArray();
			AdjustmentsVM.SaveToAnalysisModel(analysisModel);

			// This assumes CloseWindowOkCanExecute has passed, since Convert throws on text that
			// does not parse. Call it only after the dialog closed with OK.
			analysisModel.MinGroups = Convert.ToInt32(MinGroups);
			analysisModel.MaxGroups = Convert.ToInt32(MaxGroups);
			analysisModel.ReplicationCount = Convert.ToInt32(ReplicationCount);
			analysisModel.IterationCount = Convert.ToInt32(IterationCount);
			analysisModel.ConvergenceThreshold = Convert.ToDouble(ConvergenceThreshold, CultureInfo.InvariantCulture);
			analysisModel.BestReplicationCriterion = BestReplicationCriterion;
			analysisModel.CovarianceType = CovarianceType;
			analysisModel.RandomSeed = Convert.ToInt32(RandomSeed);
			analysisModel.ShowSeparationStatistics = ShowSeparationStatistics;
			analysisModel.ShowReproducibility = ShowReproducibility;
		}

		#endregion // Construction

		#region Interface

		/// <summary>
		/// Gets the help context identifier (anchor from CHM help).
		/// </summary>
		/// <value>
		/// The help context identifier.
		/// </value>
		public string HelpContextId { get; }

		/// <summary>
		/// View model for required variable list/selection logic.
		/// </summary>
		/// <value>
		/// The variables view model.
		/// </value>
		public UnsupervisedVariableModelSelectionViewModel VariablesVM { get; }

		/// <summary>
		/// View model for filter list/selection logic.
		/// </summary>
		/// <value>
		/// The filters view model.
		/// </value>
		public RespondentFilterSelectionViewModel FiltersVM { get; }

		/// <summary>
		/// View model for variable categorical / interval / ordinal.
		/// </summary>
		/// <value>
		/// The adjustments view model.
		/// </value>
		public ClusterVariableAdjustmentsViewModel AdjustmentsVM { get; }
		
		/// <summary>
		/// Gets or sets the minimum number of groups.
		/// </summary>
		/// <value>
		/// The minimum number of groups.
		/// </value>
		public string MinGroups
		{
			get => _minGroups;
			set
			{
				if (SetProperty(ref _minGroups, value, nameof(MinGroups)))
				{
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of groups.
		/// </summary>
		/// <value>
		/// The maximum number of groups.
		/// </value>
		public string MaxGroups
		{
			get => _maxGroups;
			set
			{
				if (SetProperty(ref _maxGroups, value, nameof(MaxGroups)))
				{
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets or sets the replication count.
		/// </summary>
		/// <value>
		/// The replication count.
		/// </value>
		public string ReplicationCount
		{
			get => _replicationCount;
			set
			{
				if (SetProperty(ref _replicationCount, value, nameof(ReplicationCount)))
				{
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets or sets the iteration count.
		/// </summary>
		/// <value>
		/// The iteration count.
		/// </value>
		public string IterationCount
		{
			get => _iterationCount;
			set
			{
				if (SetProperty(ref _iterationCount, value, nameof(IterationCount)))
				{
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets or sets the convergence threshold.
		/// </summary>
		/// <value>
		/// The convergence threshold.
		/// </value>
		public string ConvergenceThreshold
		{
			get => _convergenceThreshold;
			set
			{
				if (SetProperty(ref _convergenceThreshold, value, nameof(ConvergenceThreshold)))
				{
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets all replication criterions.
		/// </summary>
		/// <value>
		/// All replication criterions.
		/// </value>
		public IEnumerable<LatentClassReplicationCriterion> AllReplicationCriterions => EnumerationExtensions.GetValues<LatentClassReplicationCriterion>();

		/// <summary>
		/// Gets or sets the best replication criterion.
		/// </summary>
		/// <value>
		/// The best replication criterion.
		/// </value>
		public LatentClassReplicationCriterion BestReplicationCriterion
		{
			get => _bestReplicationCriterion;
			set
			{
				if (SetProperty(ref _bestReplicationCriterion, value, nameof(BestReplicationCriterion)))
				{
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets all covariance types.
		/// </summary>
		/// <value>
		/// All covariance types.
		/// </value>
		public IEnumerable<LatentClassCovarianceType> AllCovarianceTypes => EnumerationExtensions.GetValues<LatentClassCovarianceType>();

		/// <summary>
		/// Gets or sets the type of the covariance.
		/// </summary>
		/// <value>
		/// The type of the covariance.
		/// </value>
		public LatentClassCovarianceType CovarianceType
		{
			get => _covarianceType;
			set
			{
				if (SetProperty(ref _covarianceType, value, nameof(CovarianceType)))
				{
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets or sets the random seed.
		/// </summary>
		/// <value>
		/// The random seed.
		/// </value>
		public string RandomSeed
		{
			get => _randomSeed;
			set
			{
				if (SetProperty(ref _randomSeed, value, nameof(RandomSeed)))
				{
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [show separation statistics].
		/// </summary>
		/// <value>
		/// <c>true</c> if [show separation statistics]; otherwise, <c>false</c>.
		/// </value>
		public bool ShowSeparationStatistics
		{
			get => _showSeparationStatistics;
			set
			{
				if (SetProperty(ref _showSeparationStatistics, value, nameof(ShowSeparationStatistics)))
				{
					SetDirty();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [show reproducibility].
		/// </summary>
		/// <value>
		/// <c>true</c> if [show reproducibility]; otherwise, <c>false</c>.
		/// </value>
		public bool ShowReproducibility
		{
			get => _showReproducibility;
			set
			{
				if (SetProperty(ref _showReproducibility, value, nameof(ShowReproducibility)))
				{
					SetDirty();
				}
			}
		}

		#endregion // Interface

		#region Commands

		/// <summary>
		/// The restore defaults command.
		/// </summary>
		public DelegateCommand RestoreDefaultsCommand { get; }

		private void RestoreDefaultsExecute()
		{
			try
			{
				UserInteractionResult result = LighthouseApplicationSingleton.Instance.DialogService.Present("This will restore the default settings. Do you want to continue?", "Restore Defaults", UserInteractionOption.YesNo, UserInteractionIcon.Question);
				// Any answer other than an explicit No goes on to restore the defaults.
				if (result == UserInteractionResult.No)
				{
					return;
				}

				// Each assignment goes through its setter, so restoring defaults marks the dialog
				// dirty and re-runs validation. The values are 2 to 5 groups, 30 replications,
				// 1000 iterations, a threshold of 0.001 and seed 1.
				MinGroups = 2.ToString();
				MaxGroups = 5.ToString();
				ReplicationCount = 30.ToString();
				IterationCount = 1000.ToString();
				ConvergenceThreshold = 0.001.ToFriendlyString();
				// The criterion and covariance defaults come from ClusterLimits. The numeric
				// defaults are written inline, so keep them within the ranges checked in
				// CloseWindowOkCanExecute.
				BestReplicationCriterion = ClusterLimits.BestReplicationCriterion_Default;
				CovarianceType = ClusterLimits.CovarianceType_Default;
				RandomSeed = 1.ToString();
				ShowSeparationStatistics = false;
				ShowReproducibility = false;
			}
			catch (Exception ex)
			{
				// Exceptions from the confirmation dialog or from a setter are shown to the user
				// instead of escaping the command.
				LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Error", UserInteractionOption.OK, UserInteractionIcon.Error);
			}
		}

		/// <summary>
		/// Gets or sets the error text.
		/// </summary>
		/// <value>
		/// The error text.
		/// </value>
		public string ErrorText
		{
			get => _errorText;
			// The setter does not call SetDirty, so rebuilding messages during validation never
			// marks the dialog as edited.
			set => SetProperty(ref _errorText, value);
		}

		/// <summary>
		/// The close window ok command.
		/// </summary>
		public DelegateCommand CloseWindowOkCommand { get; }

		/// <summary>
		/// Validates every text field and rebuilds ErrorText as a side effect, so the dialog's
		/// message list stays in step with whether OK is enabled. All checks run, none stop early,
		/// so every failing field gets its own line. It returns true only when no message was
		/// added.
		/// </summary>
		private bool CloseWindowOkCanExecute()
		{
			// Joins messages with a newline only between entries, so the text never starts with an
			// empty line. For example, two failures give "a\nb".
			void AddToErrorText(string newText)
			{
				if (!String.IsNullOrEmpty(ErrorText)) ErrorText += "\n";
				ErrorText += newText;
			}

			ErrorText = String.Empty;

			// The first branch rejects empty, non-integer or non-positive text before
			// Convert.ToInt32 runs. The range check below then only sees parsable text. Both
			// branches give the same message, so the user sees one wording for either failure.
			if (String.IsNullOrWhiteSpace(MinGroups) || !MinGroups.IsIntegerGreaterThanZero())
			{
				AddToErrorText("'Minimum number of groups' must be an integer between 2 and 30.");
			}
			else
			{
				int value = Convert.ToInt32(MinGroups);
				if (value < 2 || value > 30)
				{
					AddToErrorText("'Minimum number of groups' must be an integer between 2 and 30.");
				}
			}

			if (String.IsNullOrWhiteSpace(MaxGroups) || !MaxGroups.IsIntegerGreaterThanZero())
			{
				AddToErrorText("'Maximum number of groups' must be an integer between 2 and 30.");
			}
			else
			{
				int value = Convert.ToInt32(MaxGroups);
				if (value < 2 || value > 30)
				{
					AddToErrorText("'Maximum number of groups' must be an integer between 2 and 30.");
				}
				else if (!String.IsNullOrWhiteSpace(MinGroups) && MinGroups.IsIntegerGreaterThanZero() && Convert.ToInt32(MinGroups) > value)
				{
					AddToErrorText("'Minimum number of groups' must not be greater than 'Maximum number of groups'.");
				}
			}

			// These fields use IsInteger rather than IsIntegerGreaterThanZero, so zero and
			// negatives reach the range check. This matters for the seed, where 0 is a valid
			// value.
			if (String.IsNullOrWhiteSpace(ReplicationCount) || !ReplicationCount.IsInteger())
			{
				AddToErrorText("'Replication count' must be an integer between 1 and 1000.");
			}
			else
			{
				int value = Convert.ToInt32(ReplicationCount);
				if (value < 1 || value > 1000)
				{
					AddToErrorText("'Replication count' must be an integer between 1 and 1000.");
				}
			}

			if (String.IsNullOrWhiteSpace(IterationCount) || !IterationCount.IsInteger())
			{
				AddToErrorText("'Iteration count' must be an integer between 1 and 10000.");
			}
			else
			{
				int value = Convert.ToInt32(IterationCount);
				if (value < 1 || value > 10000)
				{
					AddToErrorText("'Iteration count' must be an integer between 1 and 10000.");
				}
			}

			// The braces format the limits when the message is built. The text the user sees
			// therefore depends on how those doubles format as strings.
			if (String.IsNullOrWhiteSpace(ConvergenceThreshold) || !ConvergenceThreshold.IsNumber(CultureInfo.InvariantCulture))
			{
				AddToErrorText($"'Convergence threshold' must be a number between {1e-05} and {100d}.");
			}
			else
			{
				double value = Convert.ToDouble(ConvergenceThreshold, CultureInfo.InvariantCulture);
				if (value < 1e-05 || value > 100d)
				{
					AddToErrorText($"'Convergence threshold' must be a number between {1e-05} and {100d}.");
				}
			}

			if (String.IsNullOrWhiteSpace(RandomSeed) || !RandomSeed.IsInteger())
			{
				AddToErrorText("'Random seed' must be an integer between 0 and 10000.");
			}
			else
			{
				int value = Convert.ToInt32(RandomSeed);
				if (value < 0 || value > 10000)
				{
					AddToErrorText("'Random seed' must be an integer between 0 and 10000.");
				}
			}

			return String.IsNullOrEmpty(ErrorText);
		}

		private void CloseWindowOkExecute()
		{
			// DialogResult is set before Close, so the caller can tell OK from Cancel when
			// ShowDialog returns.
			LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
			LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
		}

		/// <summary>
		/// The close window cancel command.
		/// </summary>
		public DelegateCommand CloseWindowCancelCommand { get; }

		private void CloseWindowCancelExecute()
		{
			LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
			LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
		}

		#endregion // Commands

		#region ISupportDirtyEvents members

		/// <summary>
		/// Occurs when the view model dirty state changes.
		/// </summary>
		public event DirtyEventHandler DirtyChanged;

		/// <summary>
		/// Gets a value indicating whether the view model is in a dirty state.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is dirty; otherwise, <c>false</c>.
		/// </value>
		public bool IsDirty { get; private set; }

		/// <summary>
		/// Puts the current instance of the view model in a dirty state.
		/// </summary>
		public void SetDirty()
		{
			// The event and the property notification are always raised, even when the view model
			// was already dirty. Handlers may therefore get repeated Dirty events.
			IsDirty = true;
			DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
			RaisePropertyChanged(nameof(IsDirty));
		}

		/// <summary>
		/// Puts the current instance of the view model in a clean state.
		/// </summary>
		public void ClearDirty()
		{
			IsDirty = false;
			DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
			RaisePropertyChanged(nameof(IsDirty));
		}

		#endregion // ISupportDirtyEvents members
	}
}
