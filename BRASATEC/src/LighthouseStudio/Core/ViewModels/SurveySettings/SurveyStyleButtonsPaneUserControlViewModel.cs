/*
 * Backs the survey settings pane for navigation buttons and graphical radio and checkbox inputs.
 * The constructor copies values from the project's FormatSettings into bindable properties and
 * into child text-editor and image-upload view models, and Save writes them all back; until Save
 * runs, FormatSettings is untouched, so dropping the view model drops the edits. Every property
 * setter that changes its value, and every image-upload callback, publishes a refresh event so the
 * settings preview redraws. The constructor assigns through those setters, so building the view
 * model can itself publish refresh events.
 */
using System.Drawing;
using Microsoft.Win32;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings
{
    internal class SurveyStyleButtonsPaneUserControlViewModel : BindableBase
    {
        /// <summary>
        /// Project whose FormatSettings are the source of every initial value and the target of
        /// Save.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;
        private bool _useTextNavigationButtons;
        private bool _useGraphicNavigationButtons;
        private bool _enableTextPreviousButton;
        private bool _enableGraphicPreviousButton;
        private string _graphicNavigationWidth;
        private string _graphicNavigationHeight;
        private bool _useGraphicalInput;
        private string _inputWidth;
        private string _inputHeight;

        public SurveyStyleButtonsPaneUserControlViewModel(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;

            var submitButtonText = new ZaldeVia.Classes.FormattedText(string.Empty);
            submitButtonText.Text = this._lighthouseProject.FormatSettings.SubmitButtonText;
            var previousButtonText = new ZaldeVia.Classes.FormattedText(string.Empty);
            previousButtonText.Text = this._lighthouseProject.FormatSettings.PreviousButtonText;
            
            // The two flags are worked out separately from the stored style, so a style that is
            // neither Buttons nor Graphics leaves both false.
            this.UseTextNavigationButtons =
                _lighthouseProject.FormatSettings.NavButtonStyle == SurveySubmitButtonStyle.Buttons;
            this.UseGraphicNavigationButtons =
                _lighthouseProject.FormatSettings.NavButtonStyle == SurveySubmitButtonStyle.Graphics;
            // Seeds the editor with the stored submit text as HTML; Save later reads the text back
            // from the editor, not from a property of this class.
            this.SubmitButtonTextEditor = FormattedTextEditorViewModel.Create(
                lighthouseProject, 
                this._lighthouseProject.FormatSettings.SubmitButtonText,
                LanguageSyntaxSingletons.HtmlLanguage);
            this.EnableTextPreviousButton = this._lighthouseProject.FormatSettings.UsePreviousButtonText;
            this.PreviousButtonTextEditor = FormattedTextEditorViewModel.Create(
                lighthouseProject, 
                this._lighthouseProject.FormatSettings.PreviousButtonText,
                LanguageSyntaxSingletons.HtmlLanguage);
            // Each image-upload view model gets a callback that refreshes the preview when its
            // image changes, and its Image is loaded from the matching stored graphic.
            this.GraphicSubmitButtonViewModel = new ImageUploadControlViewModel(lighthouseProject, "Submit Button Image", "Select Submit Button", name => {
                this.RefreshPreview();
            }) { Image = this._lighthouseProject.FormatSettings.SubmitButtonGraphic };
            this.EnableGraphicPreviousButton = this._lighthouseProject.FormatSettings.UsePreviousButtonGraphic;
            this.GraphicPreviousButtonViewModel = new ImageUploadControlViewModel(lighthouseProject, null, "Select Previous Button", name => {
                this.RefreshPreview();
            }) { Image = this._lighthouseProject.FormatSettings.PreviousButtonGraphic };
            // Width and height are kept as plain strings and stored back unchanged, with no
            // parsing or range checks anywhere in this class.
            this.GraphicNavigationWidth = this._lighthouseProject.FormatSettings.NavGraphicWidth;
            this.GraphicNavigationHeight = this._lighthouseProject.FormatSettings.NavGraphicHeight;
            this.UseGraphicalInput = this._lighthouseProject.FormatSettings.UseGraphicalSelect;
            this.SelectedRadioButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Selected Radio Button", "Select Selected Radio Button", name => {
                this.RefreshPreview();
            }) { Image = this._lighthouseProject.FormatSettings.GraphicalRadioButtonSelected };
            this.UnselectedRadioButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Unselected Radio Button", "Select Unselected Radio Button", name => {
                this.RefreshPreview();
            }) { Image = this._lighthouseProject.FormatSettings.GraphicalRadioButton };
            this.SelectedCheckButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Selected Checkbox Button", "Select Selected Checkbox Button", name => {
                this.RefreshPreview();
            }) { Image = this._lighthouseProject.FormatSettings.GraphicalCheckboxChecked };
            this.UnselectedCheckButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Unselected Checkbox Button", "Select Unselected Checkbox Button", name => {
                this.RefreshPreview();
            }) { Image = this._lighthouseProject.FormatSettings.GraphicalCheckbox };
            this.InputWidth = this._lighthouseProject.FormatSettings.GraphicalSelectWidth;
            this.InputHeight = this._lighthouseProject.FormatSettings.GraphicalSelectHeight;
        }

        /// <summary>
        /// Copies the current state back into FormatSettings in one pass; it does no validation and
        /// can be called more than once.
        /// </summary>
        public void Save()
        {
            // Only UseGraphicNavigationButtons decides the saved style, and
            // UseTextNavigationButtons is not read here; for example, both flags false saves
            // Buttons, and both true saves Graphics.
            this._lighthouseProject.FormatSettings.NavButtonStyle = this.UseGraphicNavigationButtons
                ? SurveySubmitButtonStyle.Graphics
                : SurveySubmitButtonStyle.Buttons;
            this._lighthouseProject.FormatSettings.UsePreviousButtonText = this.EnableTextPreviousButton;
            // Reads the submit text from the editor's FormattedText at save time, so edits made in
            // the editor are picked up here.
            this._lighthouseProject.FormatSettings.SubmitButtonText = this.SubmitButtonTextEditor.FormattedText.Text;
            this._lighthouseProject.FormatSettings.UsePreviousButtonGraphic = this.EnableGraphicPreviousButton;
            this._lighthouseProject.FormatSettings.PreviousButtonText = this.PreviousButtonTextEditor.FormattedText.Text;
            this._lighthouseProject.FormatSettings.SubmitButtonGraphic = this.GraphicSubmitButtonViewModel.Image;
            this._lighthouseProject.FormatSettings.PreviousButtonGraphic = this.GraphicPreviousButtonViewModel.Image;
            this._lighthouseProject.FormatSettings.NavGraphicWidth = this.GraphicNavigationWidth;
            this._lighthouseProject.FormatSettings.NavGraphicHeight = this.GraphicNavigationHeight;
            this._lighthouseProject.FormatSettings.UseGraphicalSelect = this.UseGraphicalInput;
            this._lighthouseProject.FormatSettings.GraphicalRadioButtonSelected = this.SelectedRadioButtonVm.Image;
            this._lighthouseProject.FormatSettings.GraphicalRadioButton = this.UnselectedRadioButtonVm.Image;
            this._lighthouseProject.FormatSettings.GraphicalCheckboxChecked = this.SelectedCheckButtonVm.Image;
            this._lighthouseProject.FormatSettings.GraphicalCheckbox = this.UnselectedCheckButtonVm.Image;
            this._lighthouseProject.FormatSettings.GraphicalSelectWidth = this.InputWidth;
            this._lighthouseProject.FormatSettings.GraphicalSelectHeight = this.InputHeight;
        }

        /// <summary>
        /// UseTextNavigationButtons and UseGraphicNavigationButtons are separate fields, and
        /// setting one here never clears the other.
        /// </summary>
        public bool UseTextNavigationButtons
        {
            get => _useTextNavigationButtons;
            set
            {
                // SetProperty returns true only when the value actually changed, so assigning the
                // same value raises no change notice and no preview refresh.
                if (SetProperty(ref _useTextNavigationButtons, value))
                    RefreshPreview();
            }
        }
        public bool UseGraphicNavigationButtons
        {
            get => _useGraphicNavigationButtons;
            set
            {
                if (SetProperty(ref _useGraphicNavigationButtons, value))
                    RefreshPreview();
            }
        }

        public FormattedTextEditorViewModel SubmitButtonTextEditor { get; }
        public bool EnableTextPreviousButton

        {
            get => _enableTextPreviousButton;
            set
            {
                if (SetProperty(ref _enableTextPreviousButton, value))
                    RefreshPreview();
            }
        }
        public FormattedTextEditorViewModel PreviousButtonTextEditor { get; }

        public ImageUploadControlViewModel GraphicSubmitButtonViewModel { get; }

        public bool EnableGraphicPreviousButton
        {
            get => _enableGraphicPreviousButton;
            set
            {
                // Does by hand what SetProperty does in the other setters: it compares, stores,
                // raises the change notice, and only then refreshes the preview.
                if (_enableGraphicPreviousButton != value)
                {
                    _enableGraphicPreviousButton = value;
                    RaisePropertyChanged();
                    RefreshPreview();
                }
            }
        }

        public ImageUploadControlViewModel GraphicPreviousButtonViewModel { get; }

        public string GraphicNavigationWidth
        {
            get => _graphicNavigationWidth;
            set
            {
                if (SetProperty(ref _graphicNavigationWidth, value))
                    RefreshPreview();
            }
        }
        public string GraphicNavigationHeight
        {
            get => _graphicNavigationHeight;
            set
            {
                if (SetProperty(ref _graphicNavigationHeight, value))
                    RefreshPreview();
            }
        }

        public bool UseGraphicalInput
        {
            get => _useGraphicalInput;
            set
            {
                if (SetProperty(ref _useGraphicalInput, value))
                    RefreshPreview();
            }
        }
        public ImageUploadControlViewModel SelectedRadioButtonVm { get; }
        public ImageUploadControlViewModel UnselectedRadioButtonVm { get; }
        public ImageUploadControlViewModel SelectedCheckButtonVm { get; }
        public ImageUploadControlViewModel UnselectedCheckButtonVm { get; }
        /// <summary>
        /// InputWidth and InputHeight hold the size used for the graphical select images and, like
        /// the navigation size, stay unvalidated strings.
        /// </summary>
        public string InputWidth
        {
            get => _inputWidth;
            set
            {
                if (SetProperty(ref _inputWidth, value))
                    RefreshPreview();
            }
        }
        public string InputHeight
        {
            get => _inputHeight;
            set
            {
                if (SetProperty(ref _inputHeight, value))
                    RefreshPreview();
            }
        }
        /// <summary>
        /// Publishes through the application-wide event aggregator with the Normal delay, the same
        /// call the style selection pane makes; this pane never talks to the preview directly.
        /// </summary>
        private void RefreshPreview()
        {
            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshSurveySettingsPreviewEvent>().Publish(RefreshSurveySettingsDelay.Normal);
        }
    }
}
