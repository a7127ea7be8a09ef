/*
 * Base for list items that show a display text and an optional friendly label. It holds the item's
 * position and selection flag and raises property change notices so bound views refresh. Changing
 * Index, FriendlyLabel or DisplayText also announces FriendlyLabelOrDisplayTextIfNone, which is
 * computed from all three.
 */
using System;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    public abstract class DisplayAndFriendlyTextViewModelBase : ViewModelBase
    {
        private string _displayText;
        private string _friendlyLabel;
        private int _index;
        private bool _isSelected;

        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                _displayText = value;
                RaisePropertyChanged("DisplayText");
                RaisePropertyChanged("FriendlyLabelOrDisplayTextIfNone");
            }
        }

        /// <summary>
        /// Numbering starts at 1: Index 2 with label "Big" gives "3. Big". Only the empty string
        /// counts as no label and falls back to the display text passed through StringHelpers; a
        /// null label yields "3. ".
        /// </summary>
        public string FriendlyLabelOrDisplayTextIfNone
            => $"{Index + 1}. {(FriendlyLabel == "" ? StringHelpers.ReplaceWhitespaceCharactersWithSpaces(DisplayText) : FriendlyLabel)}";

        public string FriendlyLabel
        {
            get { return _friendlyLabel; }
            set
            {
                _friendlyLabel = value;
                RaisePropertyChanged("FriendlyLabel");
                RaisePropertyChanged("FriendlyLabelOrDisplayTextIfNone");
            }
        }

        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                RaisePropertyChanged("Index");
                RaisePropertyChanged("FriendlyLabelOrDisplayTextIfNone");
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");

                // Called after every set, even when the value does not change; MoveUpLevel and
                // MoveDownLevel set IsSelected to true on levels that are already selected, which
                // still runs this callback.
                SelectionChangedAction?.Invoke();
            }
        }

        public Action SelectionChangedAction { get; set; }
    }
}
