/*
 * Backs a dialog that edits one merged row group. The attribute labels become checkable items
 * whose Index is their list position, and the group's involved attributes, destination, label and
 * item style set the starting state. Checking items updates CheckedAttributes and may pick a
 * destination. The save command's can-execute runs Verify, which fills ErrorText with the first
 * broken rule. Save builds a new group into ResultingMergedRowGroup and closes the window, while
 * Cancel sets that property to null and closes, so the caller reads it after the window closes to
 * learn the outcome.
 */
using System.Linq;
using BRASATEC.Desktop.Wpf.Application;
using System.Windows;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio = BRASATEC.LighthouseStudio;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using UserInteractionOption = BRASATEC.Desktop.Application.Abstractions.UserInteractionOption;
using UserInteractionIcon = BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public abstract class MergedRowsWindowViewModel : ViewModelBase
    {
        private LargeSyntaxEditorControlViewModel _mergedRowLabel;
        private MergedRowAttributeViewModel _mergedRowDestinationAttribute;
        private FormatOptionViewModel _selectedFormatOption;
        public abstract string WindowTitle { get; }

        /// <summary>
        /// A fixed set of choices in which "None" maps to the LineBreak style; the constructor
        /// selects the one whose style matches the group, or null if none does.
        /// </summary>
        public IEnumerable<FormatOptionViewModel> FormatOptions { get; } = new[]
        {
            new FormatOptionViewModel
            {
                Name = "None",
                Style = MergedRowsMultipleItemStyle.LineBreak
            },
            new FormatOptionViewModel
            {
                Name = "Bulleted List",
                Style = MergedRowsMultipleItemStyle.Bullets
            },
            new FormatOptionViewModel
            {
                Name = "Numbered List",
                Style = MergedRowsMultipleItemStyle.Numbered
            }
        };

        // stores passed or created merged row group for editing (view to viewmodel)
        private readonly MergedRowGroup _mergedRowGroup;
        // stores new merged row group after changes have been made (viewmodel to view)
        public MergedRowGroup ResultingMergedRowGroup { get; set; }
        private readonly List<string> _newAttLabels;
        private readonly List<int> _placeholderIdxs;
        private readonly int _summedPriceIdx;

        /// <summary>
        /// True until validation goes live. While it is set and nothing is checked, Verify lets the
        /// save command run without showing errors; the first Verify that gets past that check, or
        /// the first Save, clears it.
        /// </summary>
        private bool _firstTime = true;
        public MergedRowsWindowViewModel(MergedRowGroup mergedRowGroup,
            List<string> newAttLabels,
            List<int> placeholderIdxs,
            int summedPriceIdx,
            IDialogService dialogService)
        {
            DialogService = dialogService;
            _mergedRowGroup = mergedRowGroup;
            _newAttLabels = newAttLabels;
            _placeholderIdxs = placeholderIdxs;
            _summedPriceIdx = summedPriceIdx;

            MergedRowLabel = new LargeSyntaxEditorControlViewModel(
                DialogService,
                new FormattedText { Text = mergedRowGroup.MergedRowLabel },
                "Merged Row Label",
                null,
                LanguageSyntaxSingletons.HtmlLanguage);
            // In each object initializer IsChecked is set before CheckChangedAction, so the
            // starting checks run no action; the change notification for CheckedAttributes is
            // raised once afterwards instead.
            Attributes =
                new ObservableCollection<MergedRowAttributeViewModel>(
                    _newAttLabels.Select(
                        (v, i) => new MergedRowAttributeViewModel { Name = v, IsChecked = mergedRowGroup.AttributesInvolved.Contains(i), Index = i, CheckChangedAction = () => {
                            // Runs on every later check change; it only fills an empty destination
                            // with the first checked item and keeps an existing one.
                            RaisePropertyChanged(nameof(CheckedAttributes));
                            if (this.MergedRowDestinationAttribute == null)
                            {
                                this.MergedRowDestinationAttribute = CheckedAttributes.FirstOrDefault();
                            }
                        } }
                    )
                );
            RaisePropertyChanged(nameof(CheckedAttributes));
            // Because Index equals list position, this picks the checked item at
            // MergedDestination, or null if that attribute is not checked; MergedDestination must
            // be a valid position in newAttLabels or the indexer throws. Example:
            // MergedDestination 2 with items 0 and 2 checked selects item 2.
            MergedRowDestinationAttribute = CheckedAttributes.SingleOrDefault(v => v.Index == Attributes[mergedRowGroup.MergedDestination].Index);

            SelectedFormatOption = FormatOptions.SingleOrDefault(v => v.Style == mergedRowGroup.MultipleItemStyle);

            RaisePropertyChanged(nameof(WindowTitle));

            CloseWindowSaveCommand = new BasicCommand(Save, Verify);
            CloseWindowCancelCommand = new BasicCommand(Cancel);
        }

        public LargeSyntaxEditorControlViewModel MergedRowLabel
        {
            get => _mergedRowLabel;
            set
            {
                _mergedRowLabel = value;
                RaisePropertyChanged(nameof(MergedRowLabel));
            }
        }

        public ObservableCollection<MergedRowAttributeViewModel> Attributes { get; set; }

        /// <summary>
        /// Re-evaluated on each access, so it always reflects the current IsChecked values.
        /// </summary>
        public IEnumerable<MergedRowAttributeViewModel> CheckedAttributes => Attributes.Where(v => v.IsChecked);

        public MergedRowAttributeViewModel MergedRowDestinationAttribute
        {
            get => _mergedRowDestinationAttribute;
            set
            {
                _mergedRowDestinationAttribute = value;
                RaisePropertyChanged(nameof(MergedRowDestinationAttribute));
            }
        }

        public FormatOptionViewModel SelectedFormatOption
        {
            get => _selectedFormatOption;
            set
            {
                _selectedFormatOption = value;
                RaisePropertyChanged(nameof(SelectedFormatOption));
            }
        }

        public BasicCommand CloseWindowSaveCommand { get; set; }

        public BasicCommand CloseWindowCancelCommand { get; set; }

        private string _errorText;

        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                _errorText = value;
                RaisePropertyChanged(nameof(ErrorText));
            }
        }

        public IDialogService DialogService { get; }

        #region Command Actions

        private bool Verify(object obj)
        {
            // ErrorText is cleared first; the rules are then checked in order and only the first
            // failure is reported.
            ErrorText = "";

            if (_firstTime && !CheckedAttributes.Any())
            {
                return true;
            }

            _firstTime = false;

            if (CheckedAttributes.Count() < 2)
            {
                ErrorText = "Please select at least two attributes to merge.";
                return false;
            }

            // Only an exactly empty label fails this check.
            if (MergedRowLabel.FormattedText.Text == "")
            {
                ErrorText = "The Merged Row Label cannot be blank.";
                return false;
            }

            if (MergedRowDestinationAttribute == null)
            {
                ErrorText = "Please select a merged location (this is the location for the merged attributes new label to replace).";
                return false;
            }

            return true;
        }

        private void Save(object obj)
        {
            var window = (Window)obj;
            // If Verify never got past its first-time exit, validation runs here once. Clicking
            // Save on a fresh dialog with nothing checked shows the two-attribute message in a
            // dialog and keeps the window open; after that, the command's can-execute blocks Save
            // directly.
            if (_firstTime)
            {
                _firstTime = false;
                if (!Verify(obj))
                {
                    DialogService.Present(ErrorText, "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.Info);
                    return;
                }
            }

            // AttributesInvolved keeps the order of Attributes, so the indices come out ascending;
            // SelectedFormatOption must be non-null here.
            ResultingMergedRowGroup = new MergedRowGroup
            {
                AttributesInvolved = CheckedAttributes.Select(v => v.Index).ToList(),
                MergedDestination = MergedRowDestinationAttribute.Index,
                MergedRowLabel = MergedRowLabel.FormattedText.Text,
                MultipleItemStyle = SelectedFormatOption.Style
            };
            window.Close();
        }

        private void Cancel(object obj)
        {
            var window = (Window)obj;
            // A null result tells the caller the dialog was cancelled.
            ResultingMergedRowGroup = null;
            window.Close();
        }
        #endregion Command Actions
    }
}
