/*
 * Lets a user split variable names into two lists, an unassigned pool and an independent list, and
 * reports the chosen labels. The constructor numbers each name by its input position and places it
 * in one list. The add and remove commands move the selected items between the two collections,
 * re-sort the receiving one by that position, and mark the model dirty. The commands are enabled
 * from the selection properties, which the view sets as object lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    internal class UnsupervisedVariableModelSelectionViewModel : BindableBase, ISupportDirtyEvents
    {
        /// <summary>
        /// Unassigned pool. The constructor places each item either here or in
        /// _independentVariables, and the commands move items between the two.
        /// </summary>
        private ObservableCollection<IndexedVariable> _allVariables;
        /// <summary>
        /// The pool items selected in the view, held as objects and cast to IndexedVariable when a
        /// command runs.
        /// </summary>
        private IList<object> _selectedVariables;

        private ObservableCollection<IndexedVariable> _independentVariables;
        private IList<object> _selectedIndependentVariables;

        private string _independentVariablesLabel = "Independent Variables";

        private UnsupervisedVariableModelSelectionViewModel()
        {
            // ObservesProperty re-queries CanExecute only when SelectedVariables is reassigned
            // through its setter, not when an existing list changes its contents.
            this.AddIndVariableCommand = new DelegateCommand(this.AddIndVariableExecute, this.AddIndVariableCanExecute);
            this.AddIndVariableCommand
                .ObservesProperty(() => this.SelectedVariables);

            this.RemoveIndVariableCommand = new DelegateCommand(this.RemoveIndVariableExecute, this.RemoveIndVariableCanExecute);
            this.RemoveIndVariableCommand
                .ObservesProperty(() => this.SelectedIndependentVariables);
        }

        /// <summary>
        /// Example: names a, b, c with independentVariables c give AllVariables a(0), b(1) and
        /// IndependentVariables c(2). A null independentVariables leaves every name in the pool. A
        /// name listed twice yields two items with different indexes, and the same label test
        /// places both.
        /// </summary>
        public UnsupervisedVariableModelSelectionViewModel(IEnumerable<string> allVariables, IEnumerable<string> independentVariables)
            : this()
        {
            // Index is the zero-based input position, which Sort uses to restore input order after
            // moves.
            var allVars = allVariables.Select((l, i) => new IndexedVariable(i, l)).ToList();

            this.AllVariables = new ObservableCollection<IndexedVariable>();

            this.IndependentVariables = new ObservableCollection<IndexedVariable>();

            foreach (var variable in allVars)
            {
                if ((independentVariables != null) && independentVariables.Contains(variable.Label))
                {
                    this.IndependentVariables.Add(variable);
                } else {
                    this.AllVariables.Add(variable);
                }
            }

            // Set directly, so construction raises no DirtyChanged event.
            this.IsDirty = false;
        }

        public IEnumerable<string> GetIndependentVariables()
        {
            // Lazy projection, so the labels reflect the collection and its order at the time they
            // are enumerated.
            return this.IndependentVariables.Select(x => x.Label);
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

        public string IndependentVariablesLabel
        {
            get => _independentVariablesLabel;
            set
            {
                // SetProperty returns true only when the value changed. The tooltips are computed
                // from the label, so their bindings are told to refresh too.
                if (base.SetProperty(ref _independentVariablesLabel, value))
                {
                    base.RaisePropertyChanged(nameof(AddIndVariableToolTip));
                    base.RaisePropertyChanged(nameof(RemoveIndVariableToolTip));
                }
            }
        }

        public string AddIndVariableToolTip
        {
            get => "Add the selected variable to the " + this.IndependentVariablesLabel + " list";
        }

        public string RemoveIndVariableToolTip
        {
            get => "Remove the selected variable from the " + this.IndependentVariablesLabel + " list";
        }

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
            // Enabled when at least one pool item is selected; a null selection counts as none.
            return (this.SelectedVariables?.Count() ?? 0) > 0;
        }

        private void AddIndVariableExecute()
        {
            // Copies the selection first, so the loop does not depend on the selection list
            // staying unchanged while the bound collections are edited. Cast throws if an item is
            // not an IndexedVariable.
            var vars = this.SelectedVariables.Cast<IndexedVariable>().ToList();

            for (int i = 0; i < vars.Count(); i++)
            {
                var variable = vars[i];
                this.IndependentVariables.Add(variable);
                // Remove uses default equality, which is reference equality for IndexedVariable,
                // so the selected items must be the same instances held in the pool.
                this.AllVariables.Remove(variable);
            }

            // Only the receiving list needs sorting, because removals leave the rest of the pool
            // in its existing order.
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
            // Raised on every call, even if the model was already dirty.
            this.DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        public void ClearDirty()
        {
            this.IsDirty = false;
            this.DirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        /// <summary>
        /// Sorts in place by Index, ascending, swapping through the indexer and comparing every
        /// pair. Example: indexes 3,1,2 become 1,3,2 after the first pass and 1,2,3 after the
        /// second.
        /// </summary>
        private void Sort(ObservableCollection<IndexedVariable> variables)
        {
            for (int index = 0; index < variables.Count - 1; index++) {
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
            /// Pairs a label with its input position. The class defines no equality, so two items
            /// with equal values are still distinct.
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
