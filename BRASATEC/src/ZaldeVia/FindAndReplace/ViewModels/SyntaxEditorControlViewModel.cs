/*
 * Keeps the label, formatted text and syntax language of the find-and-replace editor in step with
 * Prism events that are published elsewhere. The constructor subscribes straight away, so the
 * aggregator passed in must be non-null, and the three handlers stay attached for as long as the
 * object lives. Language and label updates raise property change notifications. Text updates write
 * into the existing FormattedText object instead, so bindings to FormattedText itself see no
 * change.
 */
using System;
using ActiproSoftware.SyntaxEditor;
using Prism.Events;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.LighthouseStudio.Models;
using BRASATEC.ZaldeVia.Classes;
using SyntaxLanguage = ActiproSoftware.SyntaxEditor.SyntaxLanguage;

namespace BRASATEC.ZaldeVia.FindAndReplace.ViewModels
{
    public class SyntaxEditorControlViewModel : ViewModelBase
    {
        private SyntaxLanguage _language;
        private FormattedText _formattedText = new FormattedText();
        private string _label = string.Empty;

        public SyntaxEditorControlViewModel(IEventAggregator eventAggregator)
        {
            EventAggregator = eventAggregator;
            SubscribeToFindAndReplacePubSubEvents();
        }

        public IEventAggregator EventAggregator { get; set; }

        public string Label
        {
            get { return _label; }
            set
            {
                _label = value;
                RaisePropertyChanged("Label");
            }
        }

        public FormattedText FormattedText
        {
            get { return _formattedText; }
            set
            {
                _formattedText = value;
                RaisePropertyChanged("FormattedText");
            }
        }

        public SyntaxLanguage Language
        {
            get { return _language; }
            set
            {
                _language = value;
                RaisePropertyChanged("Language");
            }
        }

        /// <summary>
        /// True only when the current language is an HtmlDynamicSyntaxLanguage, so a null language
        /// gives false. It has no setter, so it refreshes only through the explicit notification in
        /// UpdateLanguageFromPubSubEvent.
        /// </summary>
        public bool ShowHtmlToolbar
        {
            get { return _language is HtmlDynamicSyntaxLanguage; }
        }

        private void SubscribeToFindAndReplacePubSubEvents()
        {
            EventAggregator.GetEvent<ChangeFindAndReplaceLanguage>().Subscribe((language) =>
            {
                UpdateLanguageFromPubSubEvent(language);
            });

            EventAggregator.GetEvent<ChangeFindAndReplaceTextLabel>().Subscribe((label) =>
            {
                UpdateLabelFromPubSubEvent(label);
            });

            EventAggregator.GetEvent<FindAndReplaceTextChanged>().Subscribe((findAndReplaceText) =>
            {
                // The view publishes FindAndReplaceTextChanged whenever its editor text changes,
                // so text typed there flows back into FormattedText here.
                UpdateTextFromPubSubEvent(findAndReplaceText.Text);
            });
        }

        private void UpdateLanguageFromPubSubEvent(SyntaxLanguage language)
        {
            // Writes the field rather than going through the Language setter, so that
            // ShowHtmlToolbar, which is derived from it, can be notified alongside it.
            _language = language;
            RaisePropertyChanged("Language");
            RaisePropertyChanged("ShowHtmlToolbar");
        }

        private void UpdateLabelFromPubSubEvent(string label)
        {
            Label = label;
        }

        private void UpdateTextFromPubSubEvent(string text)
        {
            FormattedText.Text = text;
        }
    }
}
