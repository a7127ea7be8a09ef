/*
 * Holds the data for a custom message box: a title, text before and after the buttons, a list of
 * buttons each with its text and command, and an optional checkbox. ShowCheckBox is derived from
 * CheckBoxLabel, and the label's setter raises change notifications for both, so a binding on the
 * checkbox's visibility follows the label.
 */
using BRASATEC.Desktop.Wpf.Application;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.LighthouseStudio.ViewModels
{
    public class CustomMessageBoxViewModel : ViewModelBase
    {
        private string _checkBoxLabel;
        /// <summary>
        /// afterText and checkBoxLabel default to null, and a null checkBoxLabel hides the
        /// checkbox.
        /// </summary>
        public CustomMessageBoxViewModel(string title, string beforeText, List<MessageBoxButtonViewModel> buttons, string? afterText = null, string? checkBoxLabel = null)
        {
            this.Title = title;
            this.BeforeText = beforeText;
            this.Buttons = buttons;
            this.AfterText = afterText;
            this.CheckBoxLabel = checkBoxLabel;
        }

        public string Title { get; set; }
        public string BeforeText { get; set; }
        public string? AfterText { get; set; }
        public string? CheckBoxLabel
        {
            get { return _checkBoxLabel; }
            set
            {
                _checkBoxLabel = value;
                base.RaisePropertyChanged("CheckBoxLabel");
                base.RaisePropertyChanged("ShowCheckBox");
            }
        }
        /// <summary>
        /// True for any non-null label. It has no setter, so it changes only through the
        /// CheckBoxLabel setter's notification.
        /// </summary>
        public bool ShowCheckBox { get { return CheckBoxLabel != null; } }
        /// <summary>
        /// A plain auto-property, so setting it from code raises no change notification.
        /// </summary>
        public bool CheckBoxChecked { get; set; }
        public Action<object>? SelectedAction { get; set; }
        public List<MessageBoxButtonViewModel> Buttons { get; set; }
    }

    public class MessageBoxButtonViewModel : ViewModelBase
    {
        public string? Text { get; set; }
        public BasicCommand? Command { get; set; }
    }
}
