/*
 * Dialog view model for choosing dependent and independent variables for a new variable model from
 * the project's non-system columns, minus any names the caller asks to omit. Selection lives in
 * the nested VariablesVM. Its dirty notifications mark this model dirty, which makes the OK
 * command re-run its check. The check writes the reason for refusal into ErrorText. OK and Cancel
 * close the dialog service's current window with a true or false dialog result, and the caller
 * then reads the chosen variables through the two getter methods.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    internal class AddVariableModelWindowViewModel : BindableBase, ISupportDirtyEvents
    {
        /// <summary>
        /// Builds both commands and is chained by the public constructor, so the commands exist
        /// before VariablesVM is created.
        /// </summary>
        AddVariableModelWindowViewModel()
        {
            CloseWindowOkCommand = new DelegateCommand(CloseWindowOkExecute, CloseWindowOkCanExecute);
            // Re-runs the OK check whenever IsDirty is raised, so the button follows the
            // selection.
            CloseWindowOkCommand.ObservesProperty(() => IsDirty);

            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
        }

        public AddVariableModelWindowViewModel(ILighthouseProject lighthouseProject, IEnumerable<string> variablesToOmit = null) : this()
        {
            var availableVariables = lighthouseProject.DataManager.Columns.Where(x => !x.IsSystemVariable(true)).Select(x => x.ColumnName);
            if (variablesToOmit != null)
            {
                // Except also drops duplicate names, because it yields distinct elements only.
                availableVariables = availableVariables.Except(variablesToOmit);
            }

            VariablesVM = new VariableModelSelectionViewModel(availableVariables, null, null);
            // Only a change to dirty is passed on; a child going back to clean does not clear this
            // model.
            VariablesVM.DirtyChanged += (o, args) =>
            {
                if (args.IsDirty)
                {
                    SetDirty();
                }
            };
        }

        public IEnumerable<string> GetDependentVariables()
        {
            return VariablesVM.GetDependentVariables();
        }

        public IEnumerable<string> GetIndependentVariables()
        {
            return VariablesVM.GetIndependentVariables();
        }

        public VariableModelSelectionViewModel VariablesVM { get; }


        string _errorText;
        public string ErrorText
        {
            get => _errorText;
            set => SetProperty(ref _errorText, value);
        }

        public DelegateCommand CloseWindowOkCommand { get; }

        /// <summary>
        /// Has a side effect: each evaluation rebuilds ErrorText from empty. OK is allowed only if
        /// nothing was added, so with no dependent variable selected the text reads "Please select
        /// a dependent variable." and the command is disabled.
        /// </summary>
        bool CloseWindowOkCanExecute()
        {
            // Puts each message on its own line, with a newline only between messages.
            void AddToErrorText(string newText)
            {
                if (!string.IsNullOrEmpty(ErrorText))
                {
                    ErrorText += "\n";
                }
                ErrorText += newText;
            }

            ErrorText = string.Empty;

            var dependentVariables = VariablesVM.GetDependentVariables();
            if (dependentVariables is null || !dependentVariables.Any())
            {
                AddToErrorText("Please select a dependent variable.");
            }

            return string.IsNullOrEmpty(ErrorText);
        }

        void CloseWindowOkExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseWindowCancelCommand { get; }

        void CloseWindowCancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        #region ISupportDirtyEvents Implementation

        public event DirtyEventHandler DirtyChanged;
        public bool IsDirty { get; private set; }
        /// <summary>
        /// Raises the event, the IsDirty property change and the command refresh, so listeners,
        /// bindings and the OK button all see the new state.
        /// </summary>
        public void SetDirty()
        {
            IsDirty = true;
            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);

            RaisePropertyChanged(nameof(IsDirty));
            CloseWindowOkCommand.RaiseCanExecuteChanged();
        }
        public void ClearDirty()
        {
            IsDirty = false;
            DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);

            RaisePropertyChanged(nameof(IsDirty));
            CloseWindowOkCommand.RaiseCanExecuteChanged();
        }

        #endregion

    }

}
