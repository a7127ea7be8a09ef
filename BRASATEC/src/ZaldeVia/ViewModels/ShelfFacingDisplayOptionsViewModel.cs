/*
 * Backs a dialog for the shelf-facing layout of a task: the number of shelves, the number of
 * concepts on each shelf, and the top and front colors. Per-shelf rows live in an observable
 * collection kept at the shelf count, and event subscriptions keep the "current/expected" total
 * label current. Preview and Save both require the per-shelf counts to add up to the concepts per
 * task. Preview writes into a clone and hands it to SaveShelfFacingDisplaySettings; Save writes
 * into the caller's object and closes the current dialog window; Cancel hands the original back
 * before closing.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class ShelfFacingDisplayOptionsViewModel : BindableBase
    {
        #region Ctor
        /// <summary>
        /// Written on every preview; within this class only Save writes into the original.
        /// </summary>
        private readonly CbcShelfFacingDisplaySettings _clonedShelfFacingSettings;
        private readonly CbcShelfFacingDisplaySettings _originalShelfFacingSettings;

        public ShelfFacingDisplayOptionsViewModel(CbcShelfFacingDisplaySettings shelfFacingSettings, int numConceptsPerTask) 
        {
            _originalShelfFacingSettings    = shelfFacingSettings;
            _clonedShelfFacingSettings      = shelfFacingSettings.Clone();
        
            NumberConceptsPerTask = numConceptsPerTask;
            // Each stored count becomes a row with its zero-based position as Index. This
            // collection must exist before NumberOfRowsInTask is set below, because that setter
            // pads or trims it.
            NumberOfConceptsPerRow = new ObservableCollection<NumConceptsPerRowViewModel>(shelfFacingSettings.NumberOfConceptsPerRow
                .Select((v, i) => new NumConceptsPerRowViewModel() { Value = v, Index = i }));
            // Keeps the "current/expected" label in step as rows are added or removed; edits to a
            // row's Value reach it through each row's PropertyChanged.
            NumberOfConceptsPerRow.CollectionChanged += NumberOfConceptsPerRow_CollectionChanged;
            foreach (var row in NumberOfConceptsPerRow)
                row.PropertyChanged += Row_PropertyChanged;

            // Reconciles the rows with the stored shelf count. With NumRows 3 and counts {4, 4}, a
            // third row with Value 0 and Index 2 is added; with counts {3, 3, 2, 2}, the last row
            // is dropped. Added rows get their handler through the CollectionChanged subscription
            // above.
            NumberOfRowsInTask = shelfFacingSettings.NumRows;
            
            shelfFacingSettings.TopColor.TryHexToNullableColor(out var topColor);
            // The parameterless picker constructor leaves ColorChangedAction unset, so color edits
            // here do not publish a preview refresh; the colors only reach the settings through
            // InternalSave.
            TopColor = new ColorPickerControlViewModel() { Color = topColor };
            shelfFacingSettings.FrontColor.TryHexToNullableColor(out var frontColor);
            FrontColor = new ColorPickerControlViewModel() { Color = frontColor };

            PreviewCommand = new DelegateCommand(Preview);
            CloseWindowSaveCommand = new DelegateCommand(Save);
            CloseWindowCancelCommand = new DelegateCommand(Cancel);

        }
        #endregion
        #region Properties

        public string HelpContextId
        {
            get
            {
                return "cbc-shelf-facing-display";
            }
        }

        /// <summary>
        /// Moves the row handler from removed rows to added ones, so only rows still in the
        /// collection feed the total, then refreshes the label because adding or removing a row
        /// changes the sum.
        /// </summary>
        private void NumberOfConceptsPerRow_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (NumConceptsPerRowViewModel row in e.OldItems)
                    row.PropertyChanged -= Row_PropertyChanged;
            if (e.NewItems != null)
                foreach (NumConceptsPerRowViewModel row in e.NewItems)
                    row.PropertyChanged += Row_PropertyChanged;
            RaisePropertyChanged(nameof(RunningTotalOverExpected));
        }

        private void Row_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(NumConceptsPerRowViewModel.Value))
                RaisePropertyChanged(nameof(RunningTotalOverExpected));
        }

        public int NumberConceptsPerTask { get; set; }

        private int _numberOfRowsInTask;
        public int NumberOfRowsInTask
        {
            get
            {
                return _numberOfRowsInTask;
            }
            set
            {
                _numberOfRowsInTask = value;

                RaisePropertyChanged(nameof(NumberOfRowsInTask));

                    // Adds empty rows indexed by position, or removes rows from the end, until the
                    // size matches. Removed rows lose their values, so lowering the count and
                    // raising it again brings back zeros, and a count of 0 empties the collection.
                    while(NumberOfConceptsPerRow.Count < _numberOfRowsInTask)
                    {
                        NumberOfConceptsPerRow.Add(new NumConceptsPerRowViewModel() { Index = NumberOfConceptsPerRow.Count });
                    }

                    while(NumberOfConceptsPerRow.Count > _numberOfRowsInTask)
                    {
                        NumberOfConceptsPerRow.RemoveAt(NumberOfConceptsPerRow.Count - 1);
                    }

                    RaisePropertyChanged(nameof(NumberOfConceptsPerRow));
                

            }
        }

        private ObservableCollection<NumConceptsPerRowViewModel> _numberOfConceptsPerRow;
        public ObservableCollection<NumConceptsPerRowViewModel> NumberOfConceptsPerRow
        {
            get
            {
                return _numberOfConceptsPerRow;
            }
            set
            {
                _numberOfConceptsPerRow = value;
                RaisePropertyChanged(nameof(NumberOfConceptsPerRow));
            }
        }

        private ColorPickerControlViewModel _topColor;
        public ColorPickerControlViewModel TopColor
        {
            get
            {
                return _topColor;
            }
            set
            {
                _topColor = value;
                RaisePropertyChanged(nameof(TopColor));
            }
        }

        private ColorPickerControlViewModel _frontColor;
        public ColorPickerControlViewModel FrontColor
        {
            get
            {
                return _frontColor;
            }
            set
            {
                _frontColor = value;
                RaisePropertyChanged(nameof(FrontColor));
            }
        }


        /// <summary>
        /// Sum of every row's Value: for rows 3, 3 and 2 it is 8, and RunningTotalOverExpected then
        /// reads "8/8" when the task has 8 concepts.
        /// </summary>
        public int CurrentTotal
        {
            get
            {
                return NumberOfConceptsPerRow.Aggregate(0, (cur, v) => cur + v.Value);
            }
        }

        public string RunningTotalOverExpected
        {
            get
            {
                return $"{CurrentTotal}/{NumberConceptsPerTask}";
            }
        }

        #endregion
        #region Cmd handlers
        #region Preview
        public DelegateCommand PreviewCommand { get; set; }
        #endregion

        #region Ok
        public DelegateCommand CloseWindowSaveCommand { get; set; }
        #endregion
        #region Cancel
        public DelegateCommand CloseWindowCancelCommand { get; set; }
        #endregion


        #region Actions?
        /// <summary>
        /// Both are assigned after construction. Preview skips the callback and the preview steps
        /// while PreviewableForm is null.
        /// </summary>
        public IPreviewableForm PreviewableForm { get; internal set; }

        public Action<CbcShelfFacingDisplaySettings> SaveShelfFacingDisplaySettings { get; internal set; }
        #endregion


        #region Handlers

        /// <summary>
        /// Returns after the mismatch message if the totals disagree. The clone is filled even with
        /// no PreviewableForm, but it is only handed to the callback, verified, saved and previewed
        /// when one is set. Any exception is shown in a dialog instead of propagating.
        /// </summary>
        private void Preview()
        {
            try
            {
                if (!Verify())
                    return;

                InternalSave(_clonedShelfFacingSettings);

                if (PreviewableForm != null)
                {
                    SaveShelfFacingDisplaySettings?.Invoke(_clonedShelfFacingSettings);

                    if (PreviewableForm.Verify())
                    {
                        PreviewableForm.Save();
                        PreviewableForm.ShowPreview();
                    }
                }
            }
            catch (Exception ex)
            {
                BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present($"The following preview error occurred:\n\n{ex.Message}", "Lighthouse Studio", BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK);
            }
        }

        /// <summary>
        /// Copies the shelf count, the per-shelf values in row order and both colors as hex strings
        /// into the given object; Preview passes the clone and Save the original.
        /// </summary>
        private void InternalSave(CbcShelfFacingDisplaySettings shelfFactingSettingsToSave)
        {
            //Update
            shelfFactingSettingsToSave.NumRows = NumberOfRowsInTask;
            shelfFactingSettingsToSave.NumberOfConceptsPerRow = NumberOfConceptsPerRow.Select(v => v.Value);
            shelfFactingSettingsToSave.TopColor = TopColor.Color.NullableColorToHex(String.Empty);
            shelfFactingSettingsToSave.FrontColor = FrontColor.Color.NullableColorToHex(String.Empty);
        }

        /// <summary>
        /// Shows the message itself on a mismatch, so callers only need to stop; for example, rows
        /// 3, 3 and 3 against 8 concepts fail because 9 differs from 8.
        /// </summary>
        private bool Verify()
        {
            if (CurrentTotal != NumberConceptsPerTask)
            {
                BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.Present($"The sum of the \"Number of Concepts per Shelf\" for each Shelf must be equal to {NumberConceptsPerTask}, which is the number of \"Concepts per Task\" (excluding the none option) specified on the Design tab.", "Lighthouse Studio", BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes into the settings object passed to the constructor, so the caller sees the edits
        /// in place, then closes the window that DialogService reports as current, with a true
        /// result.
        /// </summary>
        private void Save()
        {
            if (!Verify())
                return;

            InternalSave(_originalShelfFacingSettings);

            global::BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
            global::BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();

        }
        /// <summary>
        /// Hands the untouched original back through the save callback, which replaces whatever a
        /// preview delivered, and closes the current window with a false result.
        /// </summary>
        private void Cancel()
        { 
            if(SaveShelfFacingDisplaySettings!=null)
                SaveShelfFacingDisplaySettings(_originalShelfFacingSettings);

            global::BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            global::BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();

        }
        #endregion
        #endregion

        /// <summary>
        /// One editable shelf row. Index is zero-based while RowText shows it one-based, so Index 0
        /// reads "Shelf 1".
        /// </summary>
        public class NumConceptsPerRowViewModel : BindableBase
        {
            private int _index;
            public int Index
            {
                get
                {
                    return _index;
                }
                set
                {
                    // RowText is announced again only when SetProperty reports a real change of
                    // Index.
                    if (SetProperty(ref _index, value))
                    {
                        RaisePropertyChanged(nameof(RowText));
                    }
                }
            }

            public string RowText
            {
                get
                {
                    return $"Shelf {Index + 1}";
                }
            }

            private int _value;
            public int Value
            {
                get
                {
                    return _value;
                }
                set
                {
                    SetProperty(ref _value, value);
                }
            }
        }
    }
}
