/*
 * Backs a dialog that lists cluster membership solutions as checkable options so the user can pick
 * which ones to add. The public constructor wraps each solution in a SolutionOption that starts
 * checked, and it subscribes to that option's PropertyChanged so every tick re-queries whether OK
 * may run. OK stays enabled only while at least one option is checked. After the dialog closes,
 * GetSelectedSolutions reads back the checked solutions.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Classes;

namespace LighthouseStudio.Core.ViewModels
{
    internal class AddClusterMembershipVariablesViewModel : BindableBase
    {
        #region Constructor

        /// <summary>
        /// The public constructor chains to this one, so Solutions is still null when these
        /// commands are built.
        /// </summary>
        private AddClusterMembershipVariablesViewModel()
        {
            CloseWindowOkCommand = new DelegateCommand(CloseWindowOkExecute, CloseWindowOkCanExecute);
            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
        }

        public AddClusterMembershipVariablesViewModel(IEnumerable<ClusterMembershipSolution> solutions) : this()
        {
            Solutions = new ObservableCollection<SolutionOption>(
                solutions.Select(s => new SolutionOption(s))
            );

            foreach (var solutionOption in Solutions)
            {
                // Any property change on any option, not only IsSelected, re-queries CanExecute;
                // with three options all unchecked, Any returns false and OK disables.
                solutionOption.PropertyChanged += (o, args) =>
                {
                    CloseWindowOkCommand.RaiseCanExecuteChanged();
                };
            }
        }

        #endregion

        #region Properties

        public ObservableCollection<SolutionOption> Solutions { get; }

        #endregion

        #region Operations

        public IReadOnlyList<ClusterMembershipSolution> GetSelectedSolutions()
        {
            // Keeps the input order of the solutions, and ToList returns a snapshot that later
            // ticks do not alter.
            return Solutions.Where(o => o.IsSelected).Select(o => o.Solution).ToList();
        }

        #endregion

        #region Commands

        public DelegateCommand CloseWindowOkCommand { get; }

        private bool CloseWindowOkCanExecute()
        {
            // The null check covers a query made before the public constructor assigns Solutions;
            // an empty list leaves OK disabled.
            return Solutions != null && Solutions.Any(o => o.IsSelected);
        }

        private void CloseWindowOkExecute()
        {
            // DialogResult is set before Close so that ShowDialog returns true.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseWindowCancelCommand { get; }

        private void CloseWindowCancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #endregion

        #region Methods

        public class SolutionOption : BindableBase
        {
            public SolutionOption(ClusterMembershipSolution solution)
            {
                Solution = solution;
                // Options start checked, so OK is enabled as soon as the dialog opens with at
                // least one solution.
                _isSelected = true;
            }

            public ClusterMembershipSolution Solution { get; }
            /// <summary>
            /// A solution with GroupCount 4 reads "4 Groups".
            /// </summary>
            public string DisplayName => $"{Solution.GroupCount} Groups";
            public string VariableName => Solution.DefaultVariableName;

            private bool _isSelected;

            public bool IsSelected
            {
                get => _isSelected;
                set => this.SetProperty(ref _isSelected, value);
            }
        }

        #endregion
    }
}
