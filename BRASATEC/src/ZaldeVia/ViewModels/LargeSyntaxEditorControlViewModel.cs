/*
 * Holds what a syntax editor control binds to: the formatted text, a label, an optional dynamic
 * language, a dialog service and a callback that takes a string.
 */
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using Prism.Mvvm;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class LargeSyntaxEditorControlViewModel : BindableBase
    {
        private FormattedText _formattedText;
        private string _label;
        private DynamicOutliningSyntaxLanguage _language;

        /// <summary>
        /// language may be omitted and then stays null.
        /// </summary>
        public LargeSyntaxEditorControlViewModel(IDialogService dialogService, FormattedText text, string label, System.Action<string> saveValFunc, DynamicOutliningSyntaxLanguage language = null)
        {
            DialogService = dialogService;
            FormattedText = text;
            Label = label;
            Language = language;
            SaveValFunc = saveValFunc;
        }

        /// <summary>
        /// Raises the FormattedText notification without replacing the instance. This is for when
        /// its contents were changed in place, since SetProperty raises nothing when handed the
        /// same value.
        /// </summary>
        public void FormattedTextChanged()
        {
            RaisePropertyChanged(nameof(FormattedText));
        }

        public IDialogService DialogService { get; }

        public System.Action<string> SaveValFunc { get; }

        public FormattedText FormattedText
        {
            get => _formattedText;
            set => SetProperty(ref _formattedText, value);
        }

        public string Label
        {
            get => _label;
            set => SetProperty(ref _label, value);
        }

        public DynamicOutliningSyntaxLanguage Language
        {
            get => _language;
            set => SetProperty(ref _language, value);
        }
    }
}
