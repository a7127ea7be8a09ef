/*
 * Backs the merged-rows tab of a CBC exercise by mirroring the exercise's MergedRowManager.Groups
 * list as MergedRowViewModel rows and editing that list through modal MergedRowsWindow dialogs.
 * Each add, edit or delete changes Groups first and then calls RefreshMergedRows. That method
 * rebuilds the whole collection, so every row's Index again equals its position in Groups, and
 * edit and delete depend on that Index. The rebuild also runs on each AttributesChangedEvent,
 * which keeps the attribute label text current. Verify checks the groups against the current
 * attribute labels and reports the first error found.
 */
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Interfaces.AuthoringTabInterface;
using BRASATEC.LighthouseStudio.Interfaces.CbcTabInterface;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.Windows;
using BRASATEC.ZaldeVia.WPF.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using BRASATEC.Desktop.Licensing.Abstractions;
using Prism.Events;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.LighthouseStudio.Core.Wpf.Converters;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.LighthouseStudio.ViewModels.Cbc
{
    public class MergedRowsTabViewModel : CbcAuthoringTabBase
    {
        private readonly IExercise _exercise;

        private ObservableCollection<MergedRowViewModel> _mergedRows;
        private MergedRowViewModel _selectedMergedRow;
        /// <summary>
        /// Labels are fetched once each time this property is read, so the returned function works
        /// on that snapshot. Each index is looked up directly, so an index outside the label list
        /// throws. Example: labels [Brand, Price, Color] and indexes [0, 2] give "Brand, Color".
        /// </summary>
        private Func<List<int>, string> GetAttributeLabelsFromIndexes
        {
            get
            {
                var labels = GetAttributeLabels();

                return (lstIndexes =>
                {
                    return string.Join(", ", lstIndexes.Select(aIndex => labels[aIndex]));
                });
            }
        }

        public MergedRowsTabViewModel(IExercise exercise, IPreviewableForm previewableForm, IEventAggregator ea, bool isAdm, ILicenseManager licenseManager, IEventManager eventManager, IDialogService dialogService) : base(exercise as CbcExercise, previewableForm, ea, isAdm, licenseManager, eventManager, dialogService)
        {
            _exercise = exercise;

            // Rebuilding the rows on attribute changes keeps each row's AttributesInvolvedStrings
            // in step with the current labels.
            EventAgg.GetEvent<AttributesChangedEvent>().Subscribe(RefreshMergedRows);

            this.AddMergedRowCommand = new(AddMergedRow);
            // Edit and delete are enabled only while a row is selected, because EditMergedRow and
            // GetEditViewModel read SelectedMergedRow.Index.
            this.EditMergedRowCommand = new(EditMergedRow, _ => SelectedMergedRow != null);
            this.DeleteMergedRowCommand = new(DeleteMergedRow, _ => SelectedMergedRow != null);

            RefreshMergedRows();
        }

        public override string HeaderLabel { get { return "Merged Rows"; } }

        public override string HelpContextId => "Merge_Rows";

        public override int TabIndex => 4;

        public void RefreshMergedRows()
        {
            // A new collection replaces the old one instead of being cleared, so the setter raises
            // MergedRows changed and bound views rebind. The selection then resets to the first
            // row, or to null when Groups is empty.
            this.MergedRows = new ObservableCollection<MergedRowViewModel>();

            for (int i = 0; i < this._exercise.MergedRowManager.Groups.Count; i++)
            {
                MergedRowGroup lGroup = this._exercise.MergedRowManager.Groups[i];

                // The loop position becomes the row's Index, which is the only link from a row
                // back to its group in Groups.
                this.MergedRows.Add(this.ToViewModel(lGroup, i));
            }

            this.SelectedMergedRow = MergedRows.FirstOrDefault();
        }

        /// <summary>
        /// Copies the group's fields into a new row. The row shares the group's AttributesInvolved
        /// list instead of holding a copy of it.
        /// </summary>
        public MergedRowViewModel ToViewModel(MergedRowGroup group, int index)
        {
            return new()
            {
                AttributesInvolved = group.AttributesInvolved,
                MergedRowLabel = group.MergedRowLabel,
                MultipleStartText = group.MultipleStartText,
                MultipleItemSeparator = group.MultipleItemSeparator,
                MultipleEndText = group.MultipleEndText,
                MergedDestination = group.MergedDestination,
                MultipleItemStyle = group.MultipleItemStyle,
                Index = index,
                AttributesInvolvedStrings = GetAttributeLabelsFromIndexes(group.AttributesInvolved)
            };
        }

        public ObservableCollection<MergedRowViewModel> MergedRows
        {
            get { return _mergedRows; }
            set
            {
                _mergedRows = value;
                base.RaisePropertyChanged("MergedRows");
            }
        }

        public MergedRowViewModel SelectedMergedRow
        {
            get { return _selectedMergedRow; }
            set
            {
                _selectedMergedRow = value;
                base.RaisePropertyChanged("SelectedMergedRow");
            }
        }

        public BasicCommand AddMergedRowCommand { get; set; }
        private void AddMergedRow(object obj)
        {
            // The command parameter must be the owner Window; any other type makes this cast
            // throw.
            Window oOwner = (Window)obj;
            AddNewMergedRowViewModel vm = GetAddNewViewModel();

            MergedRowsWindow oOpenWindow = new MergedRowsWindow
            {
                Owner = oOwner,
                DataContext = vm
            };

            // The second argument shows the dialog modally, so the check below runs only after the
            // dialog closes. A null ResultingMergedRowGroup leaves Groups unchanged.
            base.DialogService.Show(oOpenWindow, true);

            if (vm.ResultingMergedRowGroup != null)
            {
                this._exercise.MergedRowManager.Groups.Add(vm.ResultingMergedRowGroup);
                this.RefreshMergedRows();
            }
        }

        private AddNewMergedRowViewModel GetAddNewViewModel()
        {
            List<string> attributeLabels = GetAttributeLabels();

            // Only a CbcExercise gets an add dialog; any other exercise type throws
            // NotSupportedException.
            if (this._exercise is CbcExercise)
            {
                return new AddNewCbcMergedRowViewModel(attributeLabels, base.DialogService);
            }
            else
            {
                throw new NotSupportedException("Exercise type not supported for merged rows.");
            }
        }

        private List<string> GetAttributeLabels()
        {
            if (this._exercise is CbcExercise exercise)
            {
                return exercise.AttManager.GetAttLabels();
            }
            else
            {
                throw new NotSupportedException("Exercise type not supported for merged rows.");
            }
        }
        public BasicCommand EditMergedRowCommand { get; set; }
        private void EditMergedRow(object obj)
        {
            // The parameter is either a WindowSelectedItemsModel or an EventToCommandArgs whose
            // CommandParameter holds one; anything else throws on the cast.
            WindowSelectedItemsModel model = obj as WindowSelectedItemsModel ?? (WindowSelectedItemsModel)((EventToCommandArgs)obj).CommandParameter;

            // Editing needs exactly one selected item, otherwise it beeps and returns. The group
            // that is edited comes from SelectedMergedRow, not from model.Items.
            if (model.Items.Count != 1)
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            Window oOwner = model.Window;
            EditMergedRowViewModel vm = GetEditViewModel();

            MergedRowsWindow oOpenWindow = new MergedRowsWindow
            {
                Owner = oOwner,
                DataContext = vm
            };
            base.DialogService.Show(oOpenWindow, true);

            if (vm.ResultingMergedRowGroup != null)
            {
                // Replaces the group at the same position, so its place in the list is kept, then
                // renumbers the rows.
                this._exercise.MergedRowManager.Groups[SelectedMergedRow.Index] = vm.ResultingMergedRowGroup;
                this.RefreshMergedRows();
            }
        }
        private EditMergedRowViewModel GetEditViewModel()
        {
            List<string> attributeLabels = GetAttributeLabels();

            // Chooses by AnalysisType rather than by the runtime type check used in
            // GetAddNewViewModel. Only CBC gets an editor; ACBC and any other value throw.
            switch (_exercise.AnalysisType)
            {
                case EExerciseType.Enum.CBC:
                    return new EditCbcMergedRowViewModel(_exercise.MergedRowManager.Groups[SelectedMergedRow.Index], attributeLabels, base.DialogService);
                case EExerciseType.Enum.ACBC:
                default:
                    throw new NotSupportedException("Exercise type not supported for merged rows.");
            }
        }

        public BasicCommand DeleteMergedRowCommand { get; set; }
        private void DeleteMergedRow(object obj)
        {
            WindowSelectedItemsModel model = obj as WindowSelectedItemsModel ?? (WindowSelectedItemsModel)((EventToCommandArgs)obj).CommandParameter;

            bool multiple = model.Items.Count > 1;
            // Example: three selected items give "Delete all 3 selected items?", and one gives
            // "Delete the selected item?".
            var question = $"Delete {(multiple ? $"all {model.Items.Count}" : "the")} selected item{(multiple ? "s" : "")}?";

            if (DialogService.Present(question, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Exclamation) == UserInteractionResult.Yes)
            {
                List<MergedRowViewModel> items = new List<MergedRowViewModel>();
                for (int i = model.Items.Count - 1; i >= 0; i--)
                {
                    items.Add((MergedRowViewModel)model.Items[i]);
                }
                // Removing the highest Index first keeps the lower indexes valid. For rows 1 and 3
                // out of five groups, 3 is removed and then 1. In ascending order, removing 1
                // would shift the old group 3 to position 2, and the wrong group would be deleted.
                foreach (MergedRowViewModel item in items.OrderByDescending(aItem => aItem.Index))
                {
                    this._exercise.MergedRowManager.Groups.RemoveAt(item.Index);
                }
                this.RefreshMergedRows();
            }

        }

        public override void Verify(Window w)
        {
            var diag = new ErrorQueryList();
            // StudyVerify fills diag. Only entries of type Error fail verification, and only the
            // first error's message is passed to ThrowVerificationException; other entry types are
            // ignored here.
            _exercise.MergedRowManager.StudyVerify(GetAttributeLabels(), diag);

            if (diag.Any(v => v.Type == ErrorQueryType.Error))
            {
                ThrowVerificationException(diag.First(v => v.Type == ErrorQueryType.Error).Message);
            }
        }

        /// <summary>
        /// Nothing to write here: each add, edit and delete already changes MergedRowManager.Groups
        /// directly.
        /// </summary>
        public override void Save()
        {

        }
    }

    /// <summary>
    /// One row of the merged-rows list. Index is the group's position in Groups at the last
    /// rebuild, and AttributesInvolvedStrings holds its attribute labels joined with commas. The
    /// plain auto-properties raise no change notifications, so the tab replaces rows instead of
    /// updating them.
    /// </summary>
    public class MergedRowViewModel : ViewModelBase
    {
        public int Index { get; set; }
        public List<int> AttributesInvolved { get; set; } = new();
        public string MergedRowLabel { get; set; } = "";
        public string MultipleStartText { get; set; } = "";
        public string MultipleItemSeparator { get; set; } = "";
        public string MultipleEndText { get; set; } = "";
        public int MergedDestination { get; set; } = -1;
        public string AttributesInvolvedStrings { get; set; }
        public EMergedRowsMultipleItemStyle.Enum MultipleItemStyle { get; set; }
    }
}
