/*
 * Rejects HTML snippets that contain document-level tags. There is one public overload for an
 * Actipro SyntaxEditor and one for a WinForms TextBox. Each searches the text for the opening and
 * closing forms of BODY, HTML, FORM and HEAD. For the first tag found in that list order, the
 * private helper shows a message, selects the match, focuses the control and throws. The public
 * method catches that exception and returns false.
 */
using System;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class ParseHTML
    {
        public static bool CheckForBadTag(SyntaxEditor syntaxEditor, IDialogService dialogService)
        {
            try
            {
                // Checking stops at the first tag in this list that occurs anywhere in the text,
                // not at the earliest match in the text.
                CheckForBadTag(syntaxEditor, "<BODY", dialogService);
                CheckForBadTag(syntaxEditor, "</BODY", dialogService);
                CheckForBadTag(syntaxEditor, "<HTML", dialogService);
                CheckForBadTag(syntaxEditor, "</HTML", dialogService);
                CheckForBadTag(syntaxEditor, "<FORM", dialogService);
                CheckForBadTag(syntaxEditor, "</FORM", dialogService);
                CheckForBadTag(syntaxEditor, "<HEAD", dialogService);
                CheckForBadTag(syntaxEditor, "</HEAD", dialogService);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static bool CheckForBadTag(TextBox txtHTML, IDialogService dialogService)
        {
            try
            {
                CheckForBadTag(txtHTML, "<BODY", dialogService);
                CheckForBadTag(txtHTML, "</BODY", dialogService);
                CheckForBadTag(txtHTML, "<HTML", dialogService);
                CheckForBadTag(txtHTML, "</HTML", dialogService);
                CheckForBadTag(txtHTML, "<FORM", dialogService);
                CheckForBadTag(txtHTML, "</FORM", dialogService);
                CheckForBadTag(txtHTML, "<HEAD", dialogService);
                CheckForBadTag(txtHTML, "</HEAD", dialogService);
            }
            catch
            {
                return false;
            }
            return true;
        }

        private static void CheckForBadTag(SyntaxEditor syntaxEditor, string strTag, IDialogService dialogService)
        {
            // The search ignores case and matches only the start of the tag, so "<body class=x>"
            // is caught. Adding one turns "not found" (-1) into 0.
            var iBadTag = syntaxEditor.Text.IndexOf(strTag, StringComparison.OrdinalIgnoreCase) + 1;
            if (iBadTag != 0)
            {
                dialogService.Present(strTag + "> tags should not appear in your HTML", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                // The selection covers the tag plus one more character, normally its ">". For
                // "<BODY>" at index 10, iBadTag is 11, which gives offsets 10 to 16.
                syntaxEditor.SelectedView.Selection.StartOffset = iBadTag - 1;
                syntaxEditor.SelectedView.Selection.EndOffset = iBadTag + strTag.Length;
                syntaxEditor.Focus();
                throw new Exception();
            }
        }

        private static void CheckForBadTag(TextBox txtHTML, string strTag, IDialogService dialogService)
        {
            var iBadTag = txtHTML.Text.IndexOf(strTag, StringComparison.OrdinalIgnoreCase) + 1;
            if (iBadTag != 0)
            {
                dialogService.Present(strTag + "> tags should not appear in your HTML", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                txtHTML.SelectionStart = iBadTag - 1;
                // This selects the same span as the SyntaxEditor version: it starts at the match
                // and its length is the tag plus one.
                txtHTML.SelectionLength = strTag.Length + 1;
                txtHTML.Focus();
                throw new Exception();
            }
        }
    }
}
