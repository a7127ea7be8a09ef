/*
 * Holds one spelling issue for display: the id of the text it was found in, that text in full, and
 * the issue itself, each raising a change notice when set.
 */
using Prism.Mvvm;
using BRASATEC.Shared.SpellChecker.Abstractions;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    public class SpellCheckIssueViewModel : BindableBase
    {
        private string _id;
        private string _text;
        private SpellCheckIssue _issue;

        /// <summary>
        /// All three values go through the property setters, so bindings get the same notices as
        /// for later changes.
        /// </summary>
        public SpellCheckIssueViewModel(string id, string text, SpellCheckIssue issue)
        {
            Id = id;
            Text = text;
            Issue = issue;
        }
                
        public string Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public SpellCheckIssue Issue
        {
            get => _issue;
            set => SetProperty(ref _issue, value);
        }
    }
}
