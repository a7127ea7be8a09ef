/*
 * Base view model for an indexed list item that has a display text, an optional friendly label and
 * a selection flag. Its setters keep the combined caption FriendlyLabelOrDisplayTextIfNone current
 * for bindings. A selection change is passed to whatever callback the owner sets in
 * SelectionChangedAction.
 */
using Prism.Mvvm;
using System;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using BRASATEC.LighthouseStudio.Core;
using System.Windows;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Modules;
using StringHelpers = BRASATEC.Desktop.Data.Lighthouse.Application.Core.StringHelpers;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    [Obsolete("Deprecated in favor of DisplayAndFriendlyTextViewModelBase")]
    public abstract class CbcDisplayAndFriendlyTextViewModelBase : BindableBase
    {
        #region Props

        private int _index;
        public int Index
        {
            get => _index;
            set
            {
                SetProperty(ref _index, value);
                // The combined caption has no setter, so it must be raised by hand. This happens
                // on every set, even when SetProperty finds the value unchanged.
                RaisePropertyChanged("FriendlyLabelOrDisplayTextIfNone");
            }
        }

        private string _displayText;
        public string DisplayText
        {
            get => _displayText;
            set
            {
                SetProperty(ref _displayText, value);
                RaisePropertyChanged("FriendlyLabelOrDisplayTextIfNone");
            }
        }

        private string _friendlyLabel;
        public string FriendlyLabel
        {
            get => _friendlyLabel;
            set
            {
                SetProperty(ref _friendlyLabel, value);
                RaisePropertyChanged("FriendlyLabelOrDisplayTextIfNone");
            }
        }

        /// <summary>
        /// FriendlyLabel is used only when it is not exactly "", so a null label interpolates as
        /// nothing. Example: Index 2 and FriendlyLabel "Price" give "3. Price". With FriendlyLabel
        /// "" the caption falls back to DisplayText passed through
        /// StringHelpers.WhiteSpaceToSpaces.
        /// </summary>
        public string FriendlyLabelOrDisplayTextIfNone => $"{Index + 1}. {(FriendlyLabel == "" ? StringHelpers.WhiteSpaceToSpaces(DisplayText) : FriendlyLabel)}";

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                SetProperty(ref _isSelected, value);
                // Runs after the field is updated, so the callback sees the new value. It runs on
                // every set, including sets that change nothing.
                SelectionChangedAction?.Invoke();
            }
        }

        public Action SelectionChangedAction { get; set; }

        #endregion
    }
}
