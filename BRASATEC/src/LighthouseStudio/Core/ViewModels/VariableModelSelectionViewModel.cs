/*
 * Lets a user assign variable names to an unassigned pool, a dependent list or an independent
 * list, and reports the chosen labels. The constructor numbers names by input position and places
 * each one, testing the dependent name first. The set-dependent command moves the first selected
 * pool item into the dependent list and sends the current entry back. The add and remove commands
 * move selected items between the pool and the independent list. After each move the receiving
 * list is re-sorted by input position and the model is marked dirty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    internal class VariableModelSelectionViewModel : BindableBase, ISupportDirtyEvents
    {
        /// <summary>
        /// Unassigned pool; the commands move items out of it and back into it.
        /// </summary>
        private ObservableCollection<IndexedVariable> _allVariables;
        private IList<object> _selectedVariables;
        private ObservableCollection<IndexedVariable> _dependentVariables;
        /// <summary>
        /// Set to the item that the set-dependent command has just moved in.
        /// </summary>
        private IndexedVariable _selectedDependentVariable;

        private ObservableCollection<IndexedVariable> _independentVariables;
        private IList<object> _selectedIndependentVariables;

        private VariableModelSelectionViewModel()
        {
            // Enabled whenever at least one pool item is selected; a null selection counts as
            // none. Observing DependentVariables also re-queries it when that collection is
            // reassigned.
            this.SetDepVariableCommand = new DelegateCommand(this.SetDepVariableExecute, () => this.SelectedVariables?.Any() == true);
            this.SetDepVariableCommand
                .ObservesProperty(() => this.SelectedVariables)
                .ObservesProperty(() => this.DependentVariables);

            this.AddIndVariableCommand = new DelegateCommand(this.AddIndVariableExecute, this.AddIndVariableCanExecute);
            this.AddIndVariableCommand
                .ObservesProperty(() => this.SelectedVariables);

            this.RemoveIndVariableCommand = new DelegateCommand(this.RemoveIndVariableExecute, this.RemoveIndVariableCanExecute);
            this.RemoveIndVariableCommand
                .ObservesProperty(() => this.SelectedIndependentVariables);

        }

        /// <summary>
        /// The dependent name is matched ignoring case and takes precedence over the independent
        /// list, while independent names are matched with Contains. Example: names Y, x1, x2 with
        /// dependentVariable y and independentVariables x1 give DependentVariables Y(0),
        /// IndependentVariables x1(1) and AllVariables x2(2). A null dependentVariable matches no
        /// non-null label.
        /// </summary>
        public VariableModelSelectionViewModel(IEnumerable<string> allVariables, string dependentVariable, IEnumerable<string> independentVariables)
            : this()
        {
            var allVars = allVariables.Select((l,i) => new IndexedVariable(i, l)).ToList();

            this.AllVariables = new ObservableCollection<IndexedVariable>();

            this.DependentVariables = new ObservableCollection<IndexedVariable>();

            this.IndependentVariables = new ObservableCollection<IndexedVariable>();

            foreach (var variable in allVars)
            {
                if (string.Compare(dependentVariable, variable.Label, true) == 0)
                {
                    this.DependentVariables.Add(variable);
                } else if ((independentVariables != null) && independentVariables.Contains(variable.Label))
                {
                    this.IndependentVariables.Add(variable);
                } else {
                    this.AllVariables.Add(variable);
                }
            }

            // Refreshes the set-dependent command's enabled state now that the lists are filled.
            this.SetDepVariableCommand.RaiseCanExecuteChanged();
            this.IsDirty = false;
        }

        public IEnumerable<string> GetDependentVariables()
        {
            return this.DependentVariables.Select(x => x.Label);
        }

        public IEnumerable<string> GetIndependentVariables()
        {
            return this.IndependentVariables.Select(x => x.Label);
        }

        /// <summary>
        /// Returns only the assigned labels, dependent first and then independent; the pool in
        /// AllVariables is not included. As an iterator it reads the collections when enumerated,
        /// not when called.
        /// </summary>
        public IEnumerable<string> GetAllVariables()
        {
            foreach (var variable in this.DependentVariables)
            {
                yield return variable.Label;
            }
            foreach (var variable in this.IndependentVariables)
            {
                yield return variable.Label;
            }
        }

        // All Variables

        public ObservableCollection<IndexedVariable> AllVariables
        {
            get => _allVariables;
            set => base.SetProperty(ref _allVariables, value);
        }

        public IList<object> SelectedVariables
        {
            get => _selectedVariables;
            set => base.SetProperty(ref _selectedVariables, value);
        }

        // Dependent variables

        public ObservableCollection<IndexedVariable> DependentVariables
        {
            get => _dependentVariables;
            set => base.SetProperty(ref _dependentVariables, value);
        }

        public IndexedVariable SelectedDependentVariable
        {
            get => _selectedDependentVariable;
            set => base.SetProperty(ref _selectedDependentVariable, value);
        }

        public DelegateCommand SetDepVariableCommand { get; }

        /// <summary>
        /// Only the first selected item becomes dependent; any other selected items stay in the
        /// pool.
        /// </summary>
        private void SetDepVariableExecute()
        {
            // Only the first current entry goes back to the pool, which makes room for the new
            // choice.
            if (this.DependentVariables?.Any() == true)
            {
                // Move current dep variable back to all variables
                var currentDepVar = this.DependentVariables.First();
                this.DependentVariables.Remove(currentDepVar);
                this.AllVariables.Add(currentDepVar);
            }

            // vars[0] needs a non-empty selection, which is the same condition that CanExecute
            // tests.
            var vars = this.SelectedVariables.Cast<IndexedVariable>().ToList();
            var newDepVar = vars[0];
            this.DependentVariables.Add(newDepVar);

            this.AllVariables.Remove(newDepVar);

            this.SelectedDependentVariable = newDepVar;

            // The pool is re-sorted because the returned item was appended at its end.
            Sort(this.AllVariables);
            Sort(this.DependentVariables);

            base.RaisePropertyChanged(nameof(this.AllVariables));
            base.RaisePropertyChanged(nameof(this.DependentVariables));
            this.SetDirty();
        }

        // Independent Variables

        public ObservableCollection<IndexedVariable> IndependentVariables
        {
            get => _independentVariables;
            set => base.SetProperty(ref _independentVariables, value);
        }

        public IList<object> SelectedIndependentVariables
        {
            get => _selectedIndependentVariables;
            set => base.SetProperty(ref _selectedIndependentVariables, value);
        }

        public DelegateCommand AddIndVariableCommand { get; }

        private bool AddIndVariableCanExecute()
        {
            return (this.SelectedVariables?.Count() ?? 0) > 0;
        }

        private void AddIndVariableExecute()
        {
            // Copies the selection before editing the collections. Remove finds items by
            // reference, since IndexedVariable defines no equality, so they must be the instances
            // held in the pool.
            var vars = this.SelectedVariables.Cast<IndexedVariable>().ToList();

            for (int i = 0; i < vars.Count(); i++) {
                var variable = vars[i];
                this.IndependentVariables.Add(variable);
                this.AllVariables.Remove(variable);
            }

            // Removals keep the pool in order, so only the independent list is re-sorted.
            Sort(this.IndependentVariables);

            base.RaisePropertyChanged(nameof(this.AllVariables));
            base.RaisePropertyChanged(nameof(this.IndependentVariables));
            base.RaisePropertyChanged(nameof(this.SelectedIndependentVariables));
            this.SetDirty();
        }

        public DelegateCommand RemoveIndVariableCommand { get; }

        private bool RemoveIndVariableCanExecute()
        {
            return (this.SelectedIndependentVariables?.Count() ?? 0) > 0;
        }

        private void RemoveIndVariableExecute()
        {
            var vars = this.SelectedIndependentVariables.Cast<IndexedVariable>().ToList();

            for (int i = 0; i < vars.Count(); i++)
            {
                var variable = vars[i];
                this.AllVariables.Add(variable);
                this.IndependentVariables.Remove(variable);
            }

            // Only the pool needs sorting, because the returned items were appended at its end.
            Sort(this.AllVariables);

            base.RaisePropertyChanged(nameof(this.AllVariables));
            base.RaisePropertyChanged(nameof(this.IndependentVariables));
            base.RaisePropertyChanged(nameof(this.SelectedIndependentVariables));
            this.SetDirty();
        }


        #region ISupportDirtyEvents implementation

        public event BRASATEC.Desktop.Application.Abstractions.DirtyEventHandler DirtyChanged;

        public bool IsDirty { get; private set; }

        public void SetDirty()
        {
            this.IsDirty = true;
            // Raised on each call, even if the model was already dirty; ClearDirty likewise raises
            // NotDirty every time.
            this.DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        public void ClearDirty()
        {
            this.IsDirty = false;
            this.DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        /// <summary>
        /// Ascending sort by input Index, done in place through the indexer, so the bound
        /// collection reports each swap. Example: indexes 2,0,1 become 0,2,1 after the first pass
        /// and 0,1,2 after the second.
        /// </summary>
        private void Sort(ObservableCollection<IndexedVariable> variables)
        {
            for (int index = 0; index < variables.Count - 1; index++)
            {
                for (int swapindex = index + 1; swapindex < variables.Count; swapindex++)
                {
                    if (variables[index].Index > variables[swapindex].Index)
                    {
                        var temp = variables[index];
                        variables[index] = variables[swapindex];
                        variables[swapindex] = temp;
                    }
                }
            }
        }

        #endregion

        // Embedded class

        public class IndexedVariable
        {
            /// <summary>
            /// Index is the input position that Sort uses, and Label is what the getters return.
            /// </summary>
            public IndexedVariable(int index, string label)
            {
                this.Index = index;
                this.Label = label;
            }

            public int Index { get; }

            public string Label { get; }

        }
    }


}
