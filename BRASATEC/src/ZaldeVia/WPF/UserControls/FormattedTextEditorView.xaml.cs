/*
 * Keeps a single-line syntax editor and a formatted-text view model in step in both directions.
 * When the data context changes, the editor takes the view model's text and language and listens
 * for further text changes. Edits in the editor, and loss of focus, are converted back to
 * multi-line form and pushed to the view model. A flag marks updates coming from the view model so
 * they are not echoed back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.WPF.UserControls
{
    [ExcludeFromCodeCoverage]
    public partial class FormattedTextEditorView : UserControl
    {
        /// <summary>
        /// True only while the view model's text is being written into the editor, so
        /// SyntaxEditor_TextChanged ignores that change.
        /// </summary>
        private bool _textUpdatingFromVM = false;
        private System.ComponentModel.PropertyChangedEventHandler _vmPropertyChangedHandler;
        public static readonly DependencyProperty ShowFormattingProperty = DependencyProperty.Register(nameof(ShowFormatting), typeof(bool), typeof(FormattedTextEditorView), new PropertyMetadata(true));

        public bool ShowFormatting
        {
            get => (bool)GetValue(ShowFormattingProperty);
            set => SetValue(ShowFormattingProperty, value);
        }

        public FormattedTextEditorView()
        {
            this.InitializeComponent();
            // The editor is forced to one line with no outlining; multi-line text is converted to
            // single-line form before display.
            _syntaxEditor.Document.Multiline = false;
            _syntaxEditor.Document.Outlining.Mode = OutliningMode.None;
        }
        
        private void FormattedTextEditorView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing from the old view model stops its text changes from reaching this
            // editor after the context moves on.
            if (e.OldValue is FormattedTextEditorViewModel oldVm && _vmPropertyChangedHandler != null) { oldVm.PropertyChanged -= _vmPropertyChangedHandler; }
            _vmPropertyChangedHandler = null;
            var datacontext = this.DataContext;
            if (datacontext is FormattedTextEditorViewModel vm)
            {
                _syntaxEditor.Text = StringHelpers.MultiToSingleLine(vm.FormattedText?.Text ?? String.Empty);
                _syntaxEditor.Document.Language = vm.Language;

                // The handler is kept so it can be removed from this view model when the data
                // context changes again.
                _vmPropertyChangedHandler = (_a, _c) =>
                {
                    if (_c.PropertyName == nameof(vm.FormattedText))
                    {
                        try
                        {
                            _textUpdatingFromVM = true;
                            var localText = StringHelpers.MultiToSingleLine(vm.FormattedText.Text);
                            // Assigning only when the text differs leaves the editor untouched
                            // when the view model reports text it already shows.
                            if (String.Compare(_syntaxEditor.Text, localText) != 0) { _syntaxEditor.Text = localText; }
                        }
                        finally { _textUpdatingFromVM = false; }
                    }
                };
                vm.PropertyChanged += _vmPropertyChangedHandler;
            }
        }
        
        private void WindowsFormsHost_LostFocus(object sender, RoutedEventArgs e)
        {
            // On focus loss the editor text is pushed with the same SingleToMultiLine
            // expansion used in TextChanged.
            if (this.DataContext is FormattedTextEditorViewModel vm) { vm.SetFormattedText(StringHelpers.SingleToMultiLine(_syntaxEditor.Text)); }
            _syntaxEditor.IntelliPrompt.ParameterInfo.Hide();
        }

        private void SyntaxEditor_TextChanged(object sender, EventArgs e)
        {
            if (_textUpdatingFromVM) { return; }
            if (this.DataContext is FormattedTextEditorViewModel vm) { vm.SetFormattedText(StringHelpers.SingleToMultiLine(_syntaxEditor.Text)); }
        }
    }
}
