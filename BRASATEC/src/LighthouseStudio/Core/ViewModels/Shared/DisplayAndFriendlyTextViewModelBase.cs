namespace LighthouseStudio.Core.ViewModels.Shared
{
    using System;

    using Prism.Mvvm;

    using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

    /// <summary>
    /// This base class builds to support UIs with ordered lists whose elements
    /// have meaningful display text and optional friendly labels. 
    /// </summary>
    public abstract class DisplayAndFriendlyTextViewModelBase : BindableBase
    {
        #region Fields

        private int _index;
        private string _displayText;
        private string _friendlyLabel;
        private bool _isSelected;

        #endregion

        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                // The combined label depends on Index, so it must be raised again whenever Index
                // changes.
                if (SetProperty(ref _index, value))
                {
                    RaisePropertyChanged(nameof(FriendlyLabelOrDisplayTextIfNone));
                }
            }
        }

        /// <summary>
        /// The text used to display elements in the user interface.
        /// 
        /// Examples of the display text include:
        ///   Attribute 1
        ///   Screener 3
        ///   Checkbox Question 2
        ///   NCC
        ///   "Block on Gender"
        /// </summary>
        public string DisplayText
        {
            get
            {
                return _displayText;
            }
            set
            {
                // The combined label falls back to DisplayText, so it must be raised again here.
                if (SetProperty(ref _displayText, value))
                {
                    RaisePropertyChanged(nameof(FriendlyLabelOrDisplayTextIfNone));
                }
            }
        }

        /// <summary>
        /// The friendly label represents an optional name the user might
        /// choose for the element instead of seeing the display label in the
        /// application's user interface.
        /// 
        /// An example of a friendly label might be:
        ///   "Male"
        ///   "18-24"
        ///   "Evening News"
        ///   
        /// Generally, works with this concept will also supply a logical method
        /// such as FriendlyLabelOrDisplayTextIfNone to apply the friendly label
        /// for use in the user's UI. 
        /// </summary>
        public string FriendlyLabel
        {
            get
            {
                return _friendlyLabel;
            }
            set
            {
                // A change here switches which text the combined label uses.
                if (SetProperty(ref _friendlyLabel, value))
                {
                    RaisePropertyChanged(nameof(FriendlyLabelOrDisplayTextIfNone));
                }
            }
        }

        /// <summary>
        /// Index 0 with friendly label "Male" gives "1. Male"; a blank or whitespace friendly label
        /// falls back to the display text, and a null display text in that case throws.
        /// </summary>
        public string FriendlyLabelOrDisplayTextIfNone =>
            $"{Index + 1}. {(string.IsNullOrWhiteSpace(FriendlyLabel) ? StringHelpers.WhiteSpaceToSpaces(DisplayText) : FriendlyLabel)}";

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // The callback fires only on a real change, not when the same value is set again.
                if (SetProperty(ref _isSelected, value))
                {
                    SelectionChangedAction?.Invoke();
                }
            }
        }

        public Action SelectionChangedAction { get; set; }
    }
}
