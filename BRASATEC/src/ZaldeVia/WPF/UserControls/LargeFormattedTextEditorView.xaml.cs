/*
 * Binds a hosted syntax editor to a FormattedTextEditorViewModel in both directions. On a data
 * context change it unsubscribes from the previous view model, loads the new one's text and
 * language, and subscribes a handler that copies FormattedText changes into the editor. Edits go
 * back through SetFormattedText on each text change not caused by the view model, and again when
 * the editor loses focus. The _textUpdatingFromVM flag stops the view model's own writes from
 * being sent straight back to it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.SyntaxEditor;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    [ExcludeFromCodeCoverage]
    public partial class LargeFormattedTextEditorView : UserControl
    {
        private bool _textUpdatingFromVM = false;
        /// <summary>
        /// Remembers which view model holds the handler, so it can be detached from that instance
        /// on the next data context change.
        /// </summary>
        private ViewModels.FormattedTextEditorViewModel _subscribedVM;
        private System.ComponentModel.PropertyChangedEventHandler _vmPropertyChanged;
        public static readonly DependencyProperty ShowFormattingProperty = DependencyProperty.Register(nameof(ShowFormatting), typeof(bool), typeof(LargeFormattedTextEditorView), new PropertyMetadata(true));

        public bool ShowFormatting
        {
            get => (bool)GetValue(ShowFormattingProperty);
            set => SetValue(ShowFormattingProperty, value);
        }

        public LargeFormattedTextEditorView()
        {
            this.InitializeComponent();
        }

        private void FormattedTextEditorView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaching first and then clearing both fields means a data context that is not a
            // FormattedTextEditorViewModel leaves no subscription behind.
            if (_subscribedVM != null && _vmPropertyChanged != null) { _subscribedVM.PropertyChanged -= _vmPropertyChanged; }
            _subscribedVM = null;
            _vmPropertyChanged = null;
            var datacontext = this.DataContext;
            if (datacontext is ViewModels.FormattedTextEditorViewModel vm)
            {
                // Multi-line variant: text is passed through unchanged, with no single-line
                // conversion in either direction.
                _syntaxEditor.Text = vm.FormattedText?.Text ?? String.Empty;
                _syntaxEditor.Document.Language = vm.Language;

                _vmPropertyChanged = (_a, _c) =>
                {
                    if (_c.PropertyName == nameof(vm.FormattedText))
                    {
                        try
                        {
                            // Suppresses the TextChanged echo while the view model's value is
                            // written into the editor.
                            _textUpdatingFromVM = true;
                            var localText = vm.FormattedText.Text;
                            // Skipping equal text keeps the caret and selection in place when the
                            // view model returns the user's own edit.
                            if (String.Compare(_syntaxEditor.Text, localText) != 0) { _syntaxEditor.Text = localText; }
                        }
                        finally { _textUpdatingFromVM = false; }
                    }
                };
                // Stored together with the handler so the pair always refers to the same view
                // model.
                _subscribedVM = vm;
                vm.PropertyChanged += _vmPropertyChanged;
            }
        }

        private void WindowsFormsHost_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ViewModels.FormattedTextEditorViewModel vm) { vm.SetFormattedText(_syntaxEditor.Text); }
            // The parameter-info popup is hidden so it does not stay open after focus leaves the
            // editor.
            _syntaxEditor.IntelliPrompt.ParameterInfo.Hide();
        }

        private void SyntaxEditor_TextChanged(object sender, EventArgs e)
        {
            if (_textUpdatingFromVM) { return; }
            if (this.DataContext is ViewModels.FormattedTextEditorViewModel vm) { vm.SetFormattedText(_syntaxEditor.Text); }
        }
    }
}
