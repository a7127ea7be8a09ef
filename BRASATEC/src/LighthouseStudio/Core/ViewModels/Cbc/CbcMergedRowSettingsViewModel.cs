/*
 * Authoring tab that lists the exercise's merged-row groups and adds, edits or deletes them
 * through a modal add/edit window. The exercise's MergedRowManager holds the groups. MergedRows is
 * a projection of it that RefreshMergedRows rebuilds after each change and whenever
 * AttributesChangedEvent is published. Each row view model carries its position in the manager,
 * and edit and delete use that position to reach the underlying group. Verify checks the groups
 * against the current attribute labels and throws a tab verification exception if any result is an
 * error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core.WPF.Views;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class CbcMergedRowSettingsViewModel : BindableBase, ICbcAuthoringTabViewModel
    {
        /// <summary>
        /// Builds the commands. The public constructor chains here through this() so the commands
        /// exist before RefreshMergedRows calls RaiseCanExecuteChanged on them.
        /// </summary>
        private CbcMergedRowSettingsViewModel()
        {
            AddMergedRowCommand = new DelegateCommand(AddMergedRowExecute);
            // Edit is enabled only for exactly one selected row. ObservesProperty re-evaluates
            // this when SelectedMergedRows is assigned, not when an existing list changes in
            // place.
            EditMergedRowCommand = new DelegateCommand(EditMergedRowExecute, () => SelectedMergedRows?.Count == 1);
            EditMergedRowCommand.ObservesProperty(() => SelectedMergedRows);
            // A null selection makes Count null, and null > 0 is false, so delete stays disabled
            // until something is selected.
            DeleteMergedRowCommand = new DelegateCommand(DeleteMergedRowExecute, () => SelectedMergedRows?.Count > 0);
            DeleteMergedRowCommand.ObservesProperty(() => SelectedMergedRows);
        }
        public CbcMergedRowSettingsViewModel(
            ILighthouseProject lighthouseProject,
            CbcExercise exercise,
            IPreviewableForm previewableForm,
            IEventAggregator eventAggregator,
            bool isAdm) : this()
        {
            _lighthouseProject = lighthouseProject;
            EventAggregator = eventAggregator;
            PreviewableForm = previewableForm;
            Exercise = exercise;
            IsAdm = isAdm;
            // Row labels and attribute indexes come from the attribute list, so the rows are
            // rebuilt whenever attributes change.
            EventAggregator.GetEvent<AttributesChangedEvent>().Subscribe(RefreshMergedRows);
            RefreshMergedRows();
        }

        private ObservableCollection<CbcMergedRowViewModel>? _mergedRows;
        public ObservableCollection<CbcMergedRowViewModel>? MergedRows
        {
            get => _mergedRows; 
            set => SetProperty(ref _mergedRows, value);
        }


        private IList<object>? _selectedMergedRows;
        public IList<object>? SelectedMergedRows
        { 
            get => _selectedMergedRows;
            set => SetProperty(ref _selectedMergedRows, value); 
        }

        #region Exercise

        public DelegateCommand AddMergedRowCommand { get; }
        /// <summary>
        /// The window gets the current attribute labels. A non-null Result after Show is appended
        /// to the manager, and a null Result leaves the exercise unchanged.
        /// </summary>
        private void AddMergedRowExecute()
        {
            CbcAddEditMergedRowWindowViewModel viewModel = CbcAddEditMergedRowWindowViewModel.CreateAddNewMergedRow(
                _lighthouseProject, PreviewableForm, Exercise.AttManager.GetAttributeLabels());

            // create the window
            CbcAddEditMergedRowWindow editMergedRowWindow = new CbcAddEditMergedRowWindow() { DataContext = viewModel };
            LighthouseApplicationSingleton.Instance.DialogService!.Show(editMergedRowWindow);
            if (viewModel.Result != null)
            {
                Exercise.MergedRowManager.Add(viewModel.Result);
                // Refresh Screen
                RefreshMergedRows();
            }
        }

        public DelegateCommand EditMergedRowCommand { get; set; }
        private void EditMergedRowExecute()
        {
            // CanExecute guarantees exactly one selected row. Its Index is the group's position in
            // MergedRowManager at the last refresh.
            var mergedRowViewModel = (CbcMergedRowViewModel)SelectedMergedRows![0];
            CbcAddEditMergedRowWindowViewModel viewModel = CbcAddEditMergedRowWindowViewModel.CreateEditMergedRow(
                _lighthouseProject, PreviewableForm, Exercise.AttManager.GetAttributeLabels(), Exercise.MergedRowManager[mergedRowViewModel.Index]);

            // create the window
            CbcAddEditMergedRowWindow editMergedRowWindow = new CbcAddEditMergedRowWindow() { DataContext = viewModel };
            LighthouseApplicationSingleton.Instance.DialogService!.Show(editMergedRowWindow);
            if (viewModel.Result != null)
            {
                // The edited group replaces the old one at the same position, so the group order
                // is kept.
                Exercise.MergedRowManager[mergedRowViewModel.Index] = viewModel.Result;
                // Refresh
                RefreshMergedRows();
            }
        }
        public DelegateCommand DeleteMergedRowCommand { get; }
        private void DeleteMergedRowExecute()
        {
            if (LighthouseApplicationSingleton.Instance.DialogService!.Present(
                    "Are you sure you want to remove the selected items?",
                    "Lighthouse Studio",
                    UserInteractionOption.YesNo,
                    UserInteractionIcon.Question
                    ) == UserInteractionResult.Yes)
            {
                // Indexes are sorted ascending and then removed from the highest down, so a
                // removal never shifts a position still to be removed. For example, with rows 1
                // and 3 selected, 3 is removed and then 1. Removing 1 first would move the old 3
                // to position 2.
                var selectedIndexes = SelectedMergedRows!.Cast<CbcMergedRowViewModel>().Select(row => row.Index).OrderBy(index => index).ToList();

                for (var i = selectedIndexes.Count - 1; i >= 0; i--)
                {
                    Exercise.MergedRowManager.RemoveAt(selectedIndexes[i]);
                }

                RefreshMergedRows();
            }

        }

        #endregion Exercise


        #region ICbcAuthoringTabViewModel
        public IEventAggregator EventAggregator { get; }
        public IPreviewableForm PreviewableForm { get; }
        public CbcExercise Exercise { get; }
        /// <summary>
        /// Fixed tab position, passed in the verification exception so the failing tab can be
        /// identified.
        /// </summary>
        public int TabIndex => 4;
        public bool IsAdm { get; }
        public void Verify()
        {
            // Only results of type Error cause a throw. The exception carries the message of the
            // first entry in the list.
            ErrorQueryResultList result = new ErrorQueryResultList(Exercise.MergedRowManager.Verify(Exercise.AttManager.GetAttributeLabels(), string.Empty));

            if (result.Any(v => v.Type == ErrorQueryResultType.Error))
            {
                throw new CbcTabVerificationException(TabIndex, result[0].Message);
            }
        }

        /// <summary>
        /// Nothing to persist here, because each command writes straight into
        /// Exercise.MergedRowManager.
        /// </summary>
        public void Save()
        {
        }
        #endregion ICbcAuthoringTabViewModel

        #region Services
        private readonly ILighthouseProject _lighthouseProject;
        #endregion

        #region Helper Methods
        /// <summary>
        /// Assigns a new collection rather than updating the old one, so bindings receive a
        /// MergedRows change. Each row's Index is its loop position i in the manager.
        /// </summary>
        private void RefreshMergedRows()
        {
            CbcMergedRowViewModel ToViewModel(MergedRowGroup group, int index) => new CbcMergedRowViewModel()
            {
                AttributesInvolved = group.AttributesInvolved,
                MergedRowLabel = group.MergedRowLabel,
                MultipleStartText = group.MultipleStartText,
                MultipleItemSeparator = group.MultipleItemSeparator,
                MultipleEndText = group.MultipleEndText,
                MergedDestination = group.MergedDestination,
                MultipleItemStyle = group.MultipleItemStyle,
                Index = index,
                AttributesInvolvedStrings = GetGetAttributeLabelsFromIndexes()(group.AttributesInvolved)
            };
            // Returns a formatter that turns attribute indexes into their labels joined by ", ".
            // For example, indexes [0, 2] with labels A, B, C give "A, C". ToViewModel calls this
            // for each group, so the labels are read again for each row.
            Func<IList<int>, string> GetGetAttributeLabelsFromIndexes()
            {
                IList<string> attLabels = Exercise.AttManager.GetAttributeLabels();
                return lstIndexes => string.Join(", ", lstIndexes.Select(aIndex => attLabels[aIndex]));
            }

            MergedRows = new ObservableCollection<CbcMergedRowViewModel>();

            for (int i = 0; i < Exercise.MergedRowManager.Count; i++)
            {
                MergedRowGroup group = Exercise.MergedRowManager[i];
                MergedRows.Add(ToViewModel(group, i));
            }
            // Re-queries edit and delete availability once the rows are rebuilt.
            EditMergedRowCommand.RaiseCanExecuteChanged();
            DeleteMergedRowCommand.RaiseCanExecuteChanged();
        }


        #endregion Helper Methods
    }
}
