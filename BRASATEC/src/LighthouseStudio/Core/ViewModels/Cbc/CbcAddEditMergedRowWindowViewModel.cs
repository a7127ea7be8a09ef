/*
 * Backs the add and edit dialog for a merged row group, where the user ticks two or more
 * attributes, enters a label, picks which ticked attribute the label replaces and picks a list
 * style. The private constructors build per-attribute check items from a label list, seeded from
 * an existing group when editing. Each tick change re-evaluates the Save command, and that
 * evaluation also writes the message shown in ErrorText. Save packs the choices into a new
 * MergedRowGroup in Result and closes the current dialog window. Cancel closes it and leaves
 * Result null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    public class CbcAddEditMergedRowWindowViewModel : BindableBase
    {
        private CbcMergedRowAttributeViewModel _mergedRowDestinationAttribute;
        private CbcMergedRowFormatOptionViewModel _selectedFormatOption;
        private string _errorText;

        #region Constructors
        /// <summary>
        /// Shared setup for both public paths. Save's enabled state is re-queried whenever a
        /// CheckedAttributes change is raised, which the per-attribute callbacks do.
        /// </summary>
        private CbcAddEditMergedRowWindowViewModel()
        {
            CloseWindowSaveCommand = new DelegateCommand(CloseWindowSaveExecute, CloseWindowSaveCanExecute);
            CloseWindowSaveCommand.ObservesProperty(() => CheckedAttributes);

            CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
        }

        /// <summary>
        /// Callers reach this through CreateAddNewMergedRow or CreateEditMergedRow. A null group
        /// means add mode and is replaced by an empty group, so the seeding below has one path for
        /// both modes.
        /// </summary>
        private CbcAddEditMergedRowWindowViewModel(ILighthouseProject lighthouseProject, IPreviewableForm previewableForm, IList<string> attributeLabels,
            MergedRowGroup mergedRowGroup = null)
            : this()
        {
            WindowTitle = mergedRowGroup != null ? "Edit Merged Row" : "Add Merged Row";
            mergedRowGroup = mergedRowGroup ?? new MergedRowGroup();
            // Index is the label's position in attributeLabels, so Attributes[i].Index equals i.
            // That position is what AttributesInvolved and MergedDestination store.
            Attributes = new ObservableCollection<CbcMergedRowAttributeViewModel>(attributeLabels.Select((v, i) =>
                new CbcMergedRowAttributeViewModel
                {
                    Name = v,
                    Index = i,
                    IsChecked = mergedRowGroup.AttributesInvolved.Contains(i),
                    CheckChangedAction = () =>
                    {
                        // This raise is what makes the Save command re-run its checks, because the
                        // command observes CheckedAttributes.
                        RaisePropertyChanged("CheckedAttributes");
                        // The first tick after the destination becomes null picks a default
                        // destination, so a user who ticks two items can save without choosing a
                        // location.
                        if (MergedRowDestinationAttribute == null)
                        {
                            MergedRowDestinationAttribute = CheckedAttributes.FirstOrDefault();
                        }
                    }
                })
                );
            MergedRowLabel = new FormattedTextEditorViewModel(lighthouseProject, "Merged Row Label", new FormattedText(string.Empty) {Text = mergedRowGroup.MergedRowLabel}, previewableForm, null, LanguageSyntaxSingletons.HtmlLanguage, true);
            // The command does not observe the label editor, so label edits have to re-trigger the
            // blank-label check through this handler.
            MergedRowLabel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "FormattedText")
                {
                    CloseWindowSaveCommand.RaiseCanExecuteChanged();
                }
            };
            // This picks the checked item at the stored MergedDestination position, or null if
            // that attribute is not ticked. MergedDestination must be a valid index into
            // attributeLabels, or the indexer throws.
            MergedRowDestinationAttribute = CheckedAttributes.SingleOrDefault(v => v.Index == Attributes[mergedRowGroup.MergedDestination].Index);
            // This yields null when the group's style matches none of the three options.
            SelectedFormatOption = FormatOptions.SingleOrDefault(v => v.Style == mergedRowGroup.MultipleItemStyle);
        }

        public static CbcAddEditMergedRowWindowViewModel CreateAddNewMergedRow(ILighthouseProject lighthouseProject,
            IPreviewableForm previewableForm, IList<string> newAttLabels)
        {
            return new CbcAddEditMergedRowWindowViewModel(lighthouseProject, previewableForm, newAttLabels);
        }

        public static CbcAddEditMergedRowWindowViewModel CreateEditMergedRow(ILighthouseProject lighthouseProject,
            IPreviewableForm previewableForm, IList<string> newAttLabels, MergedRowGroup mergedRowGroup)
        {
            return new CbcAddEditMergedRowWindowViewModel(lighthouseProject, previewableForm, newAttLabels, mergedRowGroup);
        }
        #endregion

        #region Properties

        /// <summary>
        /// The option shown as None maps to LineBreak, so items are separated only by line breaks.
        /// </summary>
        public IEnumerable<CbcMergedRowFormatOptionViewModel> FormatOptions { get; } = new[]
            {
                new CbcMergedRowFormatOptionViewModel() {Name = "None", Style = MergedRowsMultipleItemStyle.LineBreak},
                new CbcMergedRowFormatOptionViewModel() {Name = "Bulleted List", Style = MergedRowsMultipleItemStyle.Bullets},
                new CbcMergedRowFormatOptionViewModel() {Name = "Numbered List", Style = MergedRowsMultipleItemStyle.Numbered}
            };

        /// <summary>
        /// Stays null until Save runs, so a caller reading it after the dialog closes can tell Save
        /// from Cancel.
        /// </summary>
        public MergedRowGroup Result { get; private set; }

        public string WindowTitle { get; }

        public ObservableCollection<CbcMergedRowAttributeViewModel> Attributes { get; }
        /// <summary>
        /// This is a live filtered view that is re-enumerated on every read, not a stored list.
        /// </summary>
        public IEnumerable<CbcMergedRowAttributeViewModel> CheckedAttributes => Attributes.Where(v => v.IsChecked);
        
        public FormattedTextEditorViewModel MergedRowLabel { get; }

        public CbcMergedRowAttributeViewModel MergedRowDestinationAttribute
        {
            get => _mergedRowDestinationAttribute;
            set => SetProperty(ref _mergedRowDestinationAttribute, value);
        }

        public CbcMergedRowFormatOptionViewModel SelectedFormatOption
        {
            get => _selectedFormatOption;
            set => SetProperty(ref _selectedFormatOption, value);
        }

        public string ErrorText
        {
            get => _errorText;
            set => SetProperty(ref _errorText, value);
        }
        #endregion

        #region Commands
        public DelegateCommand CloseWindowSaveCommand { get; }
        /// <summary>
        /// Besides returning the result, this sets ErrorText as a side effect. The checks run in
        /// order and only the first failing one sets the message. For example, one ticked attribute
        /// and an empty label show only the two-attribute message. A label of spaces is not treated
        /// as blank.
        /// </summary>
        private bool CloseWindowSaveCanExecute()
        {
            if (CheckedAttributes?.Count() < 2)
            {
                ErrorText = "Please select at least two attributes to merge.";
                return false;
            }

            if(MergedRowLabel.FormattedText.Text == string.Empty)
            {
                ErrorText = "The Merged Row Label cannot be blank.";
                return false;
            }

            if (MergedRowDestinationAttribute == null)
            {
                ErrorText = "Please select a merged location (this is the location for the merged attributes new label to replace).";
                return false;
            }

            ErrorText = string.Empty;
            return true;
        }

        private void CloseWindowSaveExecute()
        {
            // Indices are stored in Attributes order, not tick order. For example, ticking
            // positions 3 and then 1 stores [1, 3].
            Result = new MergedRowGroup()
            {
                AttributesInvolved = CheckedAttributes.Select(v => v.Index).ToList(),
                MergedDestination = MergedRowDestinationAttribute.Index,
                MergedRowLabel = MergedRowLabel.FormattedText.Text,
                MultipleItemStyle = SelectedFormatOption.Style
            };
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public DelegateCommand CloseWindowCancelCommand { get; }
        private void CloseWindowCancelExecute()
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
        #endregion
    }
}
