/*
 * Code-behind for the find-and-replace syntax editor. It applies language, text and selection
 * pushed in through Prism events, and it publishes the editor's own text and selection changes
 * back out. Subscriptions are made on Loaded from the aggregator held by the view model, so
 * DataContext must already be a SyntaxEditorControlViewModel by then. The _changeMadeByUser flag
 * is set to false around every programmatic update, which lets listeners to the published events
 * tell those echoes apart from edits the user made.
 */
using System.Windows;
using BRASATEC.LighthouseStudio.Models;
using BRASATEC.ZaldeVia.FindAndReplace.ViewModels;
using Prism;
using Prism.Events;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions;
using BRASATEC.ZaldeVia.WPF.UserControls;
using System;
using Selection = BRASATEC.Desktop.Data.Lighthouse.FindAndReplace.Abstractions.Selection;
using FindAndReplaceText = BRASATEC.LighthouseStudio.Models.FindAndReplaceText;

namespace BRASATEC.ZaldeVia.FindAndReplace.Views
{
    /// <summary>
    /// Interaction logic for SyntaxEditorControlView.xaml
    /// </summary>
    internal partial class SyntaxEditorControlView
    {
        public static readonly DependencyProperty ShowFormattingProperty =
            DependencyProperty.Register("ShowFormatting", typeof(bool), typeof(SyntaxEditorControlView),
                new PropertyMetadata(true));

        public bool ShowFormatting
        {
            get { return (bool)GetValue(ShowFormattingProperty); }
            set { SetValue(ShowFormattingProperty, value); }
        }

        /// <summary>
        /// True except while an Update...FromPubSubEvent method is writing to MyText. Its value is
        /// copied into each published FindAndReplaceText and Selection.
        /// </summary>
        bool _changeMadeByUser = true;

        public SyntaxEditorControlView()
        {
            InitializeComponent();
        }

        private void MyControl_Loaded(object sender, RoutedEventArgs e)
        {
            SubscribeToFindAndReplacePubSubEvents();
        }

        /// <summary>
        /// Copies the editor text into the view model's FormattedText in place. The cast throws if
        /// DataContext is not a SyntaxEditorControlViewModel.
        /// </summary>
        private void MyTextHost_LostFocus(object sender, RoutedEventArgs e)
        {
            var context = (SyntaxEditorControlViewModel)DataContext;
            context.FormattedText.Text = MyText.Text;
            MyText.IntelliPrompt.ParameterInfo.Hide();
        }

        private void SubscribeToFindAndReplacePubSubEvents()
        {
            var eventAggregator = ((SyntaxEditorControlViewModel)DataContext).EventAggregator;

            //When this event is fired, enable the syntax editor
            eventAggregator.GetEvent<EnableFindAndReplace>().Subscribe(() =>
            {
                Enable();
            });

            eventAggregator.GetEvent<ChangeFindAndReplaceLanguage>().Subscribe((language) =>
            {
                UpdateLanguageFromPubSubEvent(language);
            });

            eventAggregator.GetEvent<ChangeFindAndReplaceText>().Subscribe((findAndReplaceText) =>
            {
                UpdateTextFromPubSubEvent(findAndReplaceText.Text);
            });

            eventAggregator.GetEvent<ChangeFindAndReplaceSelection>().Subscribe((selection) =>
            {
                UpdateSelectionFromPubSubEvent(selection.Offset, selection.Length, selection.Caret);
            });
        }

        private void Enable()
        {
            MyText.Enabled = true;
            MyPencilButton.IsEnabled = true;
        }

        private void UpdateLanguageFromPubSubEvent(SyntaxLanguage language)
        {
            _changeMadeByUser = false;
            MyText.Document.Language = language;
            _changeMadeByUser = true;
        }

        private void UpdateTextFromPubSubEvent( string text)
        {
            _changeMadeByUser = false;
            MyText.Text = text;
            _changeMadeByUser = true;
        }

        private void UpdateSelectionFromPubSubEvent(int offset, int length, int caret)
        {
            // The caret is moved before the range is selected. Any selection events raised by
            // either step publish with the flag false, so subscribers treat them as programmatic.
            _changeMadeByUser = false;
            MyText.Caret.Offset = caret;
            MyText.SelectedView.Selection.SelectRange(offset, length);
            _changeMadeByUser = true;
        }

        private void MyText_TextChanged(object sender, System.EventArgs e)
        {
            var syntaxEditorControlViewModel = (SyntaxEditorControlViewModel)DataContext;
            // Sends the whole document with CR+LF line endings, not just the changed span,
            // together with whether the change came from the user.
            var findAndReplaceText = new FindAndReplaceText(MyText.Document.GetText(LineTerminator.CarriageReturnNewline), _changeMadeByUser);
            syntaxEditorControlViewModel.EventAggregator.GetEvent<FindAndReplaceTextChanged>().Publish(findAndReplaceText);
        }

        private void MyText_SelectionChanged(object sender, System.EventArgs e)
        {
            var syntaxEditorControlViewModel = (SyntaxEditorControlViewModel)DataContext;
            // Publishes offset, length and caret as separate values, in the same order that
            // UpdateSelectionFromPubSubEvent reads them, plus the user flag.
            var selection = new Selection(MyText.SelectedView.Selection.FirstOffset, MyText.SelectedView.Selection.Length, MyText.Caret.Offset, _changeMadeByUser);
            syntaxEditorControlViewModel.EventAggregator.GetEvent<FindAndReplaceSelectionChanged>().Publish(selection);
        }

        private void SyntaxEditorButtonControl_TextChanged(object sender, System.EventArgs e)
        {
            var context = (SyntaxEditorControlViewModel)DataContext;
            // Raised by the button control after its dialog writes the edited text into the shared
            // FormattedText object in place. Because no property change reaches the binding, the
            // editor is reloaded here and reparsed so that highlighting matches the new text.
            MyText.Text = context.FormattedText.Text;
            MyText.Document.Reparse();
        }
    }
}
