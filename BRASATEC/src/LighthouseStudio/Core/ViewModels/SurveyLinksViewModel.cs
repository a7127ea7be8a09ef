/*
 * Holds the links shown for a published survey, with commands to copy a link, open it, and close
 * the window. There are always a respondent link and an admin link. A third respondent link with
 * variables is inserted between them when its URL is non-empty and differs from the plain
 * respondent link.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Diagnostics;
using System.Windows;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    internal class SurveyLinksViewModel : BindableBase
    {
        private SurveyLinksViewModel()
        {
            CopyToClipboardCommand = new DelegateCommand<string>(CopyToClipboard);
            LaunchUrlCommand = new DelegateCommand<SurveyLink>(LaunchUrl);
            CloseWindowOkCommand = new DelegateCommand<Window>(CloseWindowOk);
        }

        public SurveyLinksViewModel(string respondentLink, string respondentWithPassInsLink, string adminLink, Action adminLinkClick) : this()
        {
            var initLinks = new System.Collections.Generic.List<SurveyLink>()
            {
                new SurveyLink() { Title = "Respondent Link", Url = respondentLink, ClickAction = () => Process.Start(respondentLink) },
                new SurveyLink() { Title = "Admin Module Link", Url = adminLink, ClickAction = adminLinkClick },
            };
            // string.Compare here is case-sensitive, so URLs that differ only in letter case count
            // as different.
            if (!string.IsNullOrEmpty(respondentWithPassInsLink) && string.Compare(respondentLink, respondentWithPassInsLink) != 0)
            {
                // Inserting at index 1 places this link between the respondent and admin links.
                initLinks.Insert(1, new SurveyLink() { Title = "Respondent Link (w/ variables)", Url = respondentWithPassInsLink, ClickAction = () => Process.Start(respondentWithPassInsLink) });
            }
            Links = initLinks.ToArray();
        }

        public SurveyLink[] Links { get; }

        public DelegateCommand<string> CopyToClipboardCommand { get; }

        private void CopyToClipboard(string url)
        {
            try
            {
                // An ExternalException from the clipboard is swallowed, so a failed copy has no
                // visible effect.
                Clipboard.SetText(url);
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // Another process holds the clipboard; the user can try again.
            }
        }

        public DelegateCommand<SurveyLink> LaunchUrlCommand { get; }

        private void LaunchUrl(SurveyLink surveyLink)
        {
            // Runs the link's own action: Process.Start for the respondent links, and the caller's
            // callback for the admin link.
            surveyLink.ClickAction();
        }

        public DelegateCommand<Window> CloseWindowOkCommand { get; }

        private void CloseWindowOk(Window window)
        {
            if (window != null)
            {
                // Setting DialogResult to true makes ShowDialog return true to the code that
                // opened the window.
                window.DialogResult = true;
                window.Close();
            }
        }


        public class SurveyLink
        {
            public string Title { get; set; }

            public string Url { get; set; }

            public Action ClickAction { get; set; }
        }
    }
}
