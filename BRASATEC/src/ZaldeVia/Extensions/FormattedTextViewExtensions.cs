using System;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.ZaldeVia.Classes;
using ActiproSoftware.SyntaxEditor;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using SyntaxLanguage = ActiproSoftware.SyntaxEditor.SyntaxLanguage;

namespace BRASATEC.ZaldeVia.Extensions
{
    [ExcludeFromCodeCoverage]
    internal static class FormattedTextViewExtensions
    {
        /// <summary>
        /// Opens a modal syntax editor. The ref text changes only when the dialog returns true;
        /// cancel or null leaves it as is.
        /// </summary>
        public static bool ShowTextEditor(this IDialogService dialogService, ref string text, SyntaxLanguage syntaxLanguage, bool showHtmlToolbar, ILighthouseProject lighthouseProject)
        {
            //show
            var form = new SyntaxEditorForm(lighthouseProject, dialogService) { EditText = text, Language = syntaxLanguage, HtmlToolBar = showHtmlToolbar };
            var retVal = dialogService.Show(form, true).GetValueOrDefault();

            //on ok, set the graphic texts changes
            if (retVal)
            {
                text = form.EditText;
            }

            return retVal;
        }

        /// <summary>
        /// Like ShowTextEditor, but it writes back into the Text of the formatted text passed in
        /// and also takes the form to preview and the action that saves the edited text for it.
        /// </summary>
        public static bool ShowFormattedTextEditor(this IDialogService dialogService, ref FormattedText formattedText, SyntaxLanguage syntaxLanguage, bool showHtmlToolbar, ILighthouseProject lighthouseProject, IPreviewableForm previewableForm, Action<string> saveValFunc)
        {
            //show
            var form = new SyntaxEditorForm(lighthouseProject, dialogService) { EditText = formattedText.Text, Language = syntaxLanguage, HtmlToolBar = showHtmlToolbar, PreviewableForm = previewableForm, SaveValFunc = saveValFunc };
            var retVal = dialogService.Show(form, true).GetValueOrDefault();

            //on ok, set the graphic texts changes
            if (retVal)
            {
                formattedText.Text = form.EditText;
            }

            return retVal;
        }

        public static bool ShowFormattedTextStyleSettings(this IDialogService dialogService, ref FormattedText formattedText, bool showAlign = true)
        {
            //show
            var form = new FormattedTextStyleSettingsForm();
            // The form edits a clone, so a cancelled dialog leaves the caller's object untouched.
            form.Initialize(formattedText.Clone(), null, showAlign);
            var retVal = dialogService.Show(form, true).GetValueOrDefault();

            //on ok, set the graphic texts changes
            if (retVal)
            {
                // On OK the reference is swapped for the form's object rather than copied field by
                // field.
                formattedText = form.FormattedText;
            }

            return retVal;
        }
    }
}
