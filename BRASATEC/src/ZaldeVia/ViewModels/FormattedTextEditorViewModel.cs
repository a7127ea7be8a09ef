/*
 * Wraps a FormattedText object for one labelled editor field and routes changes through a save
 * callback supplied at construction. The Create factories hand the view model the result of Clone
 * and build a callback that writes edits into that object and, if asked, publishes a
 * preview-refresh event. The dialog commands edit a further clone and assign it back only when the
 * dialog returns true, which runs the callback through the FormattedText setter. The
 * ISyntaxEditorAdvancedFunctions members let the editor save and preview through an optional
 * previewable form.
 */
using System;
using System.Collections.Generic;
using ActiproSoftware.SyntaxEditor;
using Prism.Commands;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro;
using BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using SyntaxLanguage = ActiproSoftware.SyntaxEditor.SyntaxLanguage;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class FormattedTextEditorViewModel : Prism.Mvvm.BindableBase, ISyntaxEditorAdvancedFunctions
    {
        #region Constructors

        private readonly ILighthouseProject _lighthouseProject;
        private readonly IPreviewableForm _previewableForm;
        /// <summary>
        /// Callback that receives new text; it may be null, and every place that invokes it uses ?.
        /// to skip it then.
        /// </summary>
        private readonly Action<string> _saveValueAction;
        private readonly bool _showHtmlToolbar;

        public FormattedTextEditorViewModel(
            ILighthouseProject lighthouseProject,
            string label,
            FormattedText text,
            IPreviewableForm previewableForm,
            Action<string> saveValueAction,
            SyntaxLanguage language = null,
            bool showHtmlToolbar = true)
        {
            ShowFormattedTextEditorCommand = new DelegateCommand(ShowFormattedTextEditorExecute);
            ShowFormattedTextStyleSettingsCommand = new DelegateCommand(ShowFormattedTextStyleSettingsExecute);
            _lighthouseProject = lighthouseProject;
            Label = label;
            // FormattedText is assigned before _saveValueAction, so the setter's callback is still
            // null here and construction triggers no save.
            FormattedText = text;
            _previewableForm = previewableForm;
            _saveValueAction = saveValueAction;
            Language = language;
            _showHtmlToolbar = showHtmlToolbar;
        }

        public static FormattedTextEditorViewModel Create(
            ILighthouseProject lighthouseProject,
            string text,
            SyntaxLanguage language,
            string label = null,
            bool refreshPreview = true,
            IPreviewableForm previewableForm = null
        )
        {
            // Wraps the plain string in a new FormattedText whose Text is set to it, then defers
            // to the overload below.
            return Create(lighthouseProject, new FormattedText(string.Empty) { Text = text }, language, label, refreshPreview, previewableForm);
        }

        public static FormattedTextEditorViewModel Create(
            ILighthouseProject lighthouseProject,
            FormattedText text,
            SyntaxLanguage language,
            string label = null,
            bool refreshPreview = true,
            IPreviewableForm previewableForm = null)
        {
            // The view model starts with the result of text.Clone() as its FormattedText, and the
            // callback below writes each saved string into that same object.
            FormattedText clone = text.Clone();
            // showHtmlToolbar is not passed, so editors built by the factories use the constructor
            // default of true.
            return new FormattedTextEditorViewModel(lighthouseProject, label, clone, previewableForm, t =>
            {
                clone.Text = t;
                // With refreshPreview false the text is stored without publishing; otherwise each
                // save publishes the event with the Normal delay.
                if (refreshPreview)
                    LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshSurveySettingsPreviewEvent>()
                        .Publish(RefreshSurveySettingsDelay.Normal);
            }, language);
        }


        public SyntaxLanguage Language { get; }

        #endregion

        /// <summary>
        /// Text is changed on the existing object, so the reference is unchanged and SetProperty
        /// would not fire; the notification is raised by hand after the callback runs.
        /// </summary>
        public void SetFormattedText(string text)
        {
            FormattedText.Text = text;
            _saveValueAction?.Invoke(text);
            RaisePropertyChanged(nameof(FormattedText));
        }

        #region ISyntaxEditorAdvancedFunctions

        /// <summary>
        /// Preview is offered only when a previewable form was supplied.
        /// </summary>
        bool ISyntaxEditorAdvancedFunctions.SupportsPreview => _previewableForm != null;

        /// <summary>
        /// Verifies the form, saves it, passes the editor text to the callback, then verifies again
        /// before showing the preview, so the preview reflects the just-saved text. A null form
        /// makes ?? false skip everything, and any exception is shown in a dialog instead of
        /// propagating.
        /// </summary>
        void ISyntaxEditorAdvancedFunctions.PreviewExecute(string text)
        {
            try
            {
                if (_previewableForm?.Verify() ?? false)
                {
                    _previewableForm.Save();
                    _saveValueAction?.Invoke(text);
                    if (_previewableForm.Verify())
                        _previewableForm.ShowPreview();
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "The following preview error occurred: " + ex.Message,
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Undefined);
            }
        }

        /// <summary>
        /// Free-format variables are not supported, and the two members below return null.
        /// </summary>
        bool ISyntaxEditorAdvancedFunctions.SupportsFreeFormat => false;

        IEnumerable<string> ISyntaxEditorAdvancedFunctions.GetFreeFormatVariableNames()
        {
            return null;
        }

        string ISyntaxEditorAdvancedFunctions.CreateTagForVariable(int position)
        {
            return null;
        }

        #endregion

        #region Properties

        private string _label;

        /// <summary>
        /// A string label that describes this instance of a Text Editor.  We need a Label to describe
        /// a generic Text Editor when it is used in different contexts, e.g. one for Sampling page,
        /// and another for the Banner Top of a Format.
        /// </summary>
        public string Label
        {
            get { return _label; }
            set { SetProperty(ref _label, value); }
        }

        private FormattedText _formattedText;

        public FormattedText FormattedText
        {
            get { return _formattedText; }
            set
            {
                // SetProperty returns true only when the new value differs from the current one,
                // so assigning the current object again does not call the save callback.
                if (SetProperty(ref _formattedText, value))
                    _saveValueAction?.Invoke(_formattedText.Text);
            }
        }

        #endregion

        #region Show Editors

        #region Show Formatted Text Editor

        public DelegateCommand ShowFormattedTextEditorCommand { get; }

        private void ShowFormattedTextEditorExecute()
        {
            // The dialog edits a clone passed by ref; only a true result assigns the returned
            // object, so cancelling leaves FormattedText untouched.
            FormattedText text = FormattedText.Clone();
            if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextEditor(
                ref text,
                Language,
                _showHtmlToolbar,
                _lighthouseProject,
                _previewableForm,
                _saveValueAction))
                FormattedText = text;
        }

        #endregion

        #region Show Formatted Text Style Settings

        public DelegateCommand ShowFormattedTextStyleSettingsCommand { get; }

        private void ShowFormattedTextStyleSettingsExecute()
        {
            // Same pattern as the editor command, with true as the dialog's second argument.
            FormattedText text = FormattedText.Clone();
            if (LighthouseApplicationSingleton.Instance.DialogService.ShowFormattedTextStyleSettings(
                ref text,
                true
            ))
                FormattedText = text;
        }

        #endregion

        #endregion
    }
}
