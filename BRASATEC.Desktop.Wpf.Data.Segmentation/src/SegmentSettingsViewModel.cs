/*
 * Backs a segment settings dialog. Create builds one checkbox item for each demographic variable
 * whose type is in the requested set, seeds the share and analysis-method choices, and then clears
 * IsDirty so that only later user edits count. Each item's Checked setter calls back into the view
 * model to mark it dirty and to recompute the three-state select-all box. Setting SelectAllState
 * pushes its value to every item. The save command stays disabled until at least one item is
 * checked, and ErrorText explains why; cancel clears IsDirty before closing.
 */
namespace BRASATEC.Desktop.Wpf.Data.Segmentation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using BRASATEC.Analysis.Segmentation;
    using BRASATEC.Data.Abstractions;
    using BRASATEC.Data.Demographics.Abstractions;
    using BRASATEC.Desktop.Wpf.Application;

    public class SegmentSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Three-state value: true when every item is checked, false when none are, and null when
        /// the items are mixed. UpdateSelectAllState keeps it in sync.
        /// </summary>
        private bool? _selectallstate;
        private bool _sharevariables;
        private SegmentationAnalysisMethod _segmentAnalysisMethod;
        private ObservableCollection<SelectionItem> _selectedvariables = new();

        private SegmentSettingsViewModel()
        {
            this.CloseWindowSaveCommand = new(this.CloseWindowSave, this.CanCloseWindowSave);
            this.CloseWindowCancelCommand = new(this.CloseWindowCancel);
        }

        public bool IsDirty { get; private set; }
        
        public string? ErrorText { get; private set; }

        public bool? SelectAllState
        {
            get => this._selectallstate;
            set
            {
                // A null assignment, the indeterminate checkbox state, is only stored and leaves
                // the items untouched.
                if (value is not null)
                {
                    if (value is true)
                    {
                        // Each item's Checked setter fires its DirtyAction, which marks the view
                        // model dirty and recalculates _selectallstate; the assignment below then
                        // stores the requested value anyway.
                        foreach (var variable in this.SelectedVariables)
                        {
                            variable.Checked = true;
                        }
                    }
                    else
                    {
                        foreach (var variable in this.SelectedVariables)
                        {
                            variable.Checked = false;
                        }
                    }
                }

                this._selectallstate = value;
                this.RaisePropertyChanged(nameof(this.SelectAllState));
                this.RaisePropertyChanged(nameof(this.SelectedVariables));
            }
        }

        /// <summary>
        /// Set once in Create: Visible when a share flag was supplied, Collapsed when it was null.
        /// </summary>
        public Visibility ShareVariablesVisibility { get; private set; }
        public bool ShareVariables
        {
            get => this._sharevariables;
            set
            {
                this._sharevariables = value;
                this.IsDirty = true;
                this.RaisePropertyChanged(nameof(this.ShareVariables));
            }
        }
        
        public SegmentationAnalysisMethod SegmentationAnalysisMethod
        {
            get => this._segmentAnalysisMethod;
            set 
            {
                this._segmentAnalysisMethod = value;
                this.IsDirty = true;
                this.RaisePropertyChanged(nameof(this.SegmentationAnalysisMethod));
            }
        }
        /// <summary>
        /// Radio-button adapter: only a true assignment selects Additive, and a false assignment is
        /// ignored, so clearing this option alone never changes the method.
        /// </summary>
        public bool SegmentAnalysisMethodAdditive
        {
            get => this._segmentAnalysisMethod is SegmentationAnalysisMethod.Additive;
            set
            {
                if (value)
                {
                    this.SegmentationAnalysisMethod = SegmentationAnalysisMethod.Additive;
                }
            }
        }

        /// <summary>
        /// Same adapter pattern as above, for Multiplicative.
        /// </summary>
        public bool SegmentAnalysisMethodMultiplicative
        {
            get => this._segmentAnalysisMethod is SegmentationAnalysisMethod.Multiplicative;
            set
            {
                if (value)
                {
                    this.SegmentationAnalysisMethod = SegmentationAnalysisMethod.Multiplicative;
                }
            }
        }

        public ObservableCollection<SelectionItem> SelectedVariables
        {
            get => this._selectedvariables;
            set
            {
                this._selectedvariables = value;
                this.RaisePropertyChanged(nameof(this.SelectedVariables));
            }
        }

        /// <summary>
        /// Yields lazily, so the labels reflect the check states at the time the sequence is
        /// enumerated, not when this method is called.
        /// </summary>
        public IEnumerable<string> GetHiddenVariables()
        {
            foreach (var variable in this.SelectedVariables)
            {
                if (variable.Checked is false)
                {
                    yield return variable.Label;
                }
            }
        }

        public class SelectionItem : ViewModelBase
        {
            public string Label { get; set; }
            public bool Enabled { get; set; }
            /// <summary>
            /// Items start checked; Create overrides this from the hidden list.
            /// </summary>
            private bool _ischecked = true;
            public bool Checked
            {
                get => this._ischecked;
                set
                {
                    this._ischecked = value;
                    // Null until Create attaches it, so values assigned while the item is being
                    // built mark nothing dirty.
                    DirtyAction?.Invoke();
                    this.RaisePropertyChanged(nameof(this.Checked));
                }
            }
            internal Action? DirtyAction { get; set; }
        }

        /// <summary>
        /// hiddenvariables lists the labels that start unchecked, and vartypes filters which
        /// demographic variables appear; an empty vartypes produces no items.
        /// </summary>
        public static SegmentSettingsViewModel Create(IDemographicProvider demographics, bool? sharevariables, string[] hiddenvariables, SegmentationAnalysisMethod segmentAnalysisMethod, params VariableType[] vartypes)
        {
            var vm = new SegmentSettingsViewModel();
            // A null share flag hides the share option. The backing field is written directly so
            // that IsDirty is not touched.
            if (sharevariables is true || sharevariables is false) 
            {
                vm._sharevariables = sharevariables.Value;
                vm.ShareVariablesVisibility = Visibility.Visible;
            }
            else
            {
                vm.ShareVariablesVisibility = Visibility.Collapsed;
            }
            foreach (var segment in demographics.DemographicVariables.Where(v => vartypes.Contains(v.VariableType)).Select(v => v.Label))
            {
                // Checked is set in the initializer before DirtyAction exists, so seeding does not
                // mark the view model dirty.
                var item = new SelectionItem()
                {
                    Label = segment,
                    Checked = !hiddenvariables.Contains(segment),
                    Enabled = true,
                };
                // The lambda captures vm, so any later checkbox change flags the dialog as edited
                // and refreshes the select-all box.
                item.DirtyAction = () =>
                {
                    vm.IsDirty = true;
                    vm.UpdateSelectAllState();
                };
                vm.SelectedVariables.Add(item);
            }
            // Going through the property sets IsDirty, which is cleared again below once setup is
            // done.
            vm.SegmentationAnalysisMethod = segmentAnalysisMethod;
            vm.UpdateSelectAllState();
            vm.IsDirty = false;
            return vm;
        }

        /// <summary>
        /// With no items both All checks succeed, so the state becomes true.
        /// </summary>
        private void UpdateSelectAllState()
        {
            if (this.SelectedVariables.All(x => x.Checked))
            {
                this._selectallstate = true;
            }
            else if (this.SelectedVariables.All(x => !x.Checked))
            {
                this._selectallstate = false;
            }
            else
            {
                this._selectallstate = null;
            }
            this.RaisePropertyChanged(nameof(this.SelectAllState));
        }
        
        public BasicCommand CloseWindowSaveCommand { get; private set; }
        /// <summary>
        /// Also refreshes ErrorText as a side effect each time the command is queried. For example,
        /// 0 of 5 checked sets the message and disables save, while 2 of 5 clears it.
        /// </summary>
        private bool CanCloseWindowSave(object parameter)
        {
            var count = this.SelectedVariables.Count(x => x.Checked);
            if (count is 0)
            {
                this.ErrorText = "Please select one or more variables to be shown as segments.";
            }
            else
            {
                this.ErrorText = string.Empty;
            }
            this.RaisePropertyChanged(nameof(this.ErrorText));
            return count > 0;
        }
        private void CloseWindowSave(object parameter)
        {
            // Signals the busy state and closes the window passed as the command parameter;
            // IsDirty is left as it is, so edits remain visible through it.
            UIServices.SetBusyState();
            if (parameter is Window window)
            {
                window.Close();
            }
        }
        
        public BasicCommand CloseWindowCancelCommand { get; private set; }
        private void CloseWindowCancel(object parameter)
        {
            // Clearing the flag before closing means a cancelled dialog reports no edits through
            // IsDirty.
            this.IsDirty = false;
            if (parameter is Window window)
            {
                window.Close();
            }
        }
    }
}
