/*
 * Edits the hierarchical clustering settings of a ClusteringAnalysisModel in a dialog. The public
 * constructor copies the model into text and enum properties and into three child view models.
 * Every property setter and every dirty event from a child goes through SetDirty, and raising
 * IsDirty makes the OK command re-run CloseWindowOkCanExecute, which rebuilds ErrorText. OK and
 * Cancel only set the current window's DialogResult and close it. The caller then writes the
 * values back with SaveToAnalysisModel.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Cluster.Hierarchical;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    /// <summary>
    /// View model for the hierarchical clustering settings dialog; it follows the same
    /// text-then-validate pattern as the k-means dialog, with fewer options.
    /// </summary>
    internal class HierarchicalClusteringSettingsWindowViewModel : BindableBase, ISupportDirtyEvents
    {
        #region Constructor

        /// <summary>
        /// Creates the commands before any property is assigned, so the public constructor, which
        /// chains here through this(), already has a working OK command when its assignments call
        /// SetDirty.
        /// </summary>
        private HierarchicalClusteringSettingsWindowViewModel()
        {
            this.RestoreDefaultsCommand = new DelegateCommand(this.RestoreDefaultsExecute);
            this.CloseWindowOkCommand = new DelegateCommand(this.CloseWindowOkExecute, this.CloseWindowOkCanExecute);
            // The OK command observes IsDirty, so each edit re-runs validation through SetDirty.
            this.CloseWindowOkCommand.ObservesProperty(() => this.IsDirty);
            // Cancel has no can-execute predicate, so it stays enabled even while validation
            // fails.
            this.CloseWindowCancelCommand = new DelegateCommand(this.CloseWindowCancelExecute);
        }

        public HierarchicalClusteringSettingsWindowViewModel(ClusteringAnalysisModel analysisModel, ILighthouseProject lighthouseProject)
            : this()
        {
            // The help topic key is fixed and set only here, since the property is get-only.
            this.HelpContextId = "Introduction-to-Clustering";

            // The candidate list comes from the project, while the initial selection comes from
            // analysisModel.Variables.
            var variableCandidates = ClusterBasisVariables.GetCandidates(lighthouseProject);
            this.VariablesVM = new UnsupervisedVariableModelSelectionViewModel(variableCandidates, analysisModel.Variables) { IndependentVariablesLabel = "Basis Variables" };
            // Only dirty transitions from child view models are forwarded into this dialog.
            this.VariablesVM.DirtyChanged += (o, args) => { if (args.IsDirty) { this.SetDirty(); } };
            this.FiltersVM = new RespondentFilterSelectionViewModel(lighthouseProject.FilterManager, analysisModel.Filters);
            this.FiltersVM.DirtyChanged += (o, args) => { if (args.IsDirty) { this.SetDirty(); } };

            // The adjustments view model shares VariablesVM so it works on the same basis variable
            // selection. Categorical variables are always treated as continuous, and the resolver
            // is built from the project.
            this.AdjustmentsVM = new ClusterVariableAdjustmentsViewModel(
                this.VariablesVM,
                analysisModel,
                CategoricalVariableHandling.AlwaysContinuous,
                ClusterBasisVariables.BuildIsCategoricalResolver(lighthouseProject));
            this.AdjustmentsVM.DirtyChanged += (o, args) => { if (args.IsDirty) { this.SetDirty(); } };
            // Group counts are held as text so that invalid typing can be kept and reported; for
            // example, a MinGroups of 3 becomes "3" using the current culture.
            this.MinGroups = analysisModel.MinGroups.ToString();
            this.MaxGroups = analysisModel.MaxGroups.ToString();
            // Enum and bool settings are typed, so CloseWindowOkCanExecute never checks them.
            this.LinkageMethod = analysisModel.LinkageMethod;
            this.ShowSeparationStatistics = analysisModel.ShowSeparationStatistics;
            // The assignments above each call SetDirty, so the flag is reset last to open the
            // dialog clean.
            this.IsDirty = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Assumes validation has passed; Convert.ToInt32 throws on non-numeric group counts.
        /// </summary>
        public void SaveToAnalysisModel(ClusteringAnalysisModel analysisModel)
        {
            // ToArray snapshots the child selections, so later edits in those view models do not
            // flow into the model.
            analysisModel.Variables = this.VariablesVM.GetIndependentVariables().ToArray();
            analysisModel.Filters = this.FiltersVM.GetSelectedFilters().ToArray();
            // The adjustments view model writes its own part of the model before the group
            // settings are stored.
            this.AdjustmentsVM.SaveToAnalysisModel(analysisModel);
            // When OK was enabled, these strings passed the 2..30 check, so "4" is stored as 4.
            analysisModel.MinGroups = Convert.ToInt32(this.MinGroups);
            analysisModel.MaxGroups = Convert.ToInt32(this.MaxGroups);
            analysisModel.LinkageMethod = this.LinkageMethod;
            analysisModel.ShowSeparationStatistics = this.ShowSeparationStatistics;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read by the view to open the matching help topic.
        /// </summary>
        public string HelpContextId { get; }

        public UnsupervisedVariableModelSelectionViewModel VariablesVM { get; }

        public ClusterVariableAdjustmentsViewModel AdjustmentsVM { get; }

        public RespondentFilterSelectionViewModel FiltersVM { get; }

        private string _minGroups;
        public string MinGroups
        {
            get { return _minGroups; }
            set
            {
                // SetProperty returns true only when the value differs, so assigning the same text
                // leaves IsDirty and the OK state alone.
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

        /// <summary>
        /// Returns every value of the enum on each get, for the linkage selector.
        /// </summary>
        public IEnumerable<HierarchicalLinkageMethod> AllLinkageMethods
        {
            get { return EnumerationExtensions.GetValues<HierarchicalLinkageMethod>(); }
        }

        private HierarchicalLinkageMethod _linkageMethod;
        public HierarchicalLinkageMethod LinkageMethod
        {
            get { return _linkageMethod; }
            set
            {
                if (this.SetProperty(ref _linkageMethod, value))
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
        #endregion

        #region RestoreDefaults

        /// <summary>
        /// Resets only the group counts, linkage and statistics flag; variables, filters and
        /// adjustments keep their current state.
        /// </summary>
        public DelegateCommand RestoreDefaultsCommand { get; }

        private void RestoreDefaultsExecute()
        {
            try
            {
                // Asks for confirmation through the application dialog service; only an explicit
                // No aborts, and any other result continues.
                var response = LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "This will restore the default settings. Do you want to continue?",
                    "Restore Defaults",
                    UserInteractionOption.YesNo, UserInteractionIcon.Information);
                if (response == UserInteractionResult.No)
                {
                    return;
                }

                // Assignments mark the dialog dirty only when the value actually changes.
                this.MinGroups = 2.ToString();
                // The defaults are 2 to 5 groups with Average linkage, so the restored values pass
                // validation.
                this.MaxGroups = 5.ToString();
                this.LinkageMethod = HierarchicalLinkageMethod.Average;
                this.ShowSeparationStatistics = false;
            }
            catch (Exception exception)
            {
                // Any exception raised while restoring is shown as an error message rather than
                // escaping from the command.
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    exception.Message,
                    "Error",
                    UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }

        #endregion

        #region Inputs Validation

        /// <summary>
        /// Bound to the view; only CloseWindowOkCanExecute writes it.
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
        /// Rebuilds ErrorText on each evaluation; OK is enabled only when no message was added.
        /// </summary>
        private bool CloseWindowOkCanExecute()
        {
            // Starting empty keeps messages from earlier evaluations from piling up.
            this.ErrorText = string.Empty;

            void AddToErrorText(string newText)
            {
                // Messages are joined with a newline but never start with one; for example, two
                // failures give "A\nB".
                if (!string.IsNullOrEmpty(this.ErrorText)) { this.ErrorText += "\n"; }
                this.ErrorText += newText;
            }

            // The format check guards the conversion below; values such as "1" pass it and then
            // fail the 2..30 range.
            if (string.IsNullOrWhiteSpace(this.MinGroups) || !this.MinGroups.IsIntegerGreaterThanZero())
            {
                AddToErrorText("'Minimum number of groups' must be an integer between 2 and 30.");
            }
            else
            {
                // Reached only after the format check, so the conversion sees digits only.
                int minGroups = Convert.ToInt32(this.MinGroups);
                if (minGroups < 2 || minGroups > 30)
                {
                    AddToErrorText("'Minimum number of groups' must be an integer between 2 and 30.");
                }
            }

            // Min and max are each range-checked on their own, and the minimum must not exceed
            // the maximum.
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
            // OK is enabled exactly when no check added text.
            return string.IsNullOrEmpty(this.ErrorText);
        }

        /// <summary>
        /// DialogResult true tells the caller to apply SaveToAnalysisModel.
        /// </summary>
        private void CloseWindowOkExecute()
        {
            // DialogResult is set before Close so the caller can read it once the window returns.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion

        #region Window Cancel

        public DelegateCommand CloseWindowCancelCommand { get; }

        private void CloseWindowCancelExecute()
        {
            // DialogResult false leaves the analysis model untouched, because only
            // SaveToAnalysisModel writes to it.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion

        #region ISupportDirtyEvents

        /// <summary>
        /// Lets outer code learn that this dialog changed, in the same way this class listens to
        /// its children.
        /// </summary>
        public event DirtyEventHandler DirtyChanged;

        public bool IsDirty { get; private set; }
        /// <summary>
        /// Always raises DirtyChanged with the Dirty arguments, even when already dirty, and then
        /// raises the IsDirty change that re-evaluates the OK command.
        /// </summary>
        public void SetDirty()
        {
            this.IsDirty = true;
            DirtyChanged?.Invoke(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
            RaisePropertyChanged(nameof(IsDirty));
        }

        /// <summary>
        /// Always reports NotDirty, since the flag has just been set to false.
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
