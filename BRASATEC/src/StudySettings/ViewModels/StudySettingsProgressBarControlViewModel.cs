/*
 * Edits progress bar settings: where the bar appears, start and end percentages in HTML editors,
 * and whether progress is based upon position or upon a seen percentage. The setters for position,
 * the two basis flags and the seen percentage call the inherited RefreshPreview whenever their
 * value changes. Advanced options live in a separate view model that is opened in its own window.
 * The static Save stores those advanced options together with the rest.
 */
using Prism.Commands;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using LighthouseStudio.Core.WPF.Views.SurveySettings;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using System;
using System.Collections.Generic;

namespace StudySettings.ViewModels
{
    public class StudySettingsProgressBarControlViewModel : StudySettingsRefreshableViewModel
    {
        EProgressBarPosition.Enum _selectedPosition;
        public EProgressBarPosition.Enum SelectedPosition
        {
            get => _selectedPosition;

            set
            {
                // Only a real change notifies and refreshes, so Create's initializer publishes
                // refreshes just for values that differ from the field defaults.
                if (_selectedPosition != value)
                {
                    _selectedPosition = value;
                    RaisePropertyChanged("SelectedPosition");
                    RefreshPreview();
                }
            }
        }

        public FormattedTextEditorViewModel StartValueEditor { get; set; }

        public FormattedTextEditorViewModel EndValueEditor { get; set; }

        bool _isBasedUponPosition;
        public bool IsBasedUponPosition
        {
            get => _isBasedUponPosition;

            set
            {
                if (_isBasedUponPosition != value)
                {
                    _isBasedUponPosition = value;
                    RaisePropertyChanged("IsBasedUponPosition");
                    RefreshPreview();
                }
            }
        }

        /// <summary>
        /// Create sets this and IsBasedUponPosition as opposites, but Save stores only this flag,
        /// so IsBasedUponPosition never reaches the settings directly.
        /// </summary>
        bool _isBasedUponSeen;
        public bool IsBasedUponSeen
        {
            get => _isBasedUponSeen;

            set
            {
                if (_isBasedUponSeen != value)
                {
                    _isBasedUponSeen = value;
                    RaisePropertyChanged("IsBasedUponSeen");
                    RefreshPreview();
                }
            }
        }

        string _seenPercentage;
        public string SeenPercentage
        {
            get => _seenPercentage;

            set
            {
                if (_seenPercentage != value)
                {
                    _seenPercentage = value;
                    RaisePropertyChanged("SeenPercentage");
                    RefreshPreview();
                }
            }
        }

        public StudySettingsAdvancedProgressBarWindowViewModel AdvancedViewModel { get; set; }

        public DelegateCommand OpenProgressBarSettingsCommand { get; set; }

        /// <summary>
        /// Fixed choices for the position picker, each pairing a display label with an
        /// EProgressBarPosition value.
        /// </summary>
        public IEnumerable<ProgressBarPositionViewModel> Positions { get; } = new List<ProgressBarPositionViewModel>
        {
            new ProgressBarPositionViewModel("Display in Header", EProgressBarPosition.Enum.TOP),
            new ProgressBarPositionViewModel("Display in Footer", EProgressBarPosition.Enum.BOTTOM),
            new ProgressBarPositionViewModel("Hide Progress Bar", EProgressBarPosition.Enum.NONE)
        };

        public StudySettingsProgressBarControlViewModel()
        {
            OpenProgressBarSettingsCommand = new DelegateCommand(OpenProgressBarSettingsExecute);
        }

        public static StudySettingsProgressBarControlViewModel Create(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ILighthouseProject lighthouseProject, ProgressBarSettings progressBarSettings)
        {
            // IsBasedUponPosition is set to the negation of UsePercentToSee, so exactly one of the
            // two flags starts true.
            var result = new StudySettingsProgressBarControlViewModel()
            {
                SelectedPosition = progressBarSettings.Position,

                StartValueEditor = FormattedTextEditorViewModel.Create(lighthouseProject, progressBarSettings.StartPercent, LanguageSyntaxSingletons.HtmlLanguage, "Start Value (%)"),

                EndValueEditor = FormattedTextEditorViewModel.Create(lighthouseProject, progressBarSettings.EndPercent, LanguageSyntaxSingletons.HtmlLanguage, "End Value (%)"),

                IsBasedUponPosition = !progressBarSettings.UsePercentToSee,

                IsBasedUponSeen = progressBarSettings.UsePercentToSee,

                SeenPercentage = progressBarSettings.PercentToSee,

                AdvancedViewModel = StudySettingsAdvancedProgressBarWindowViewModel.Create(progressBarSettings)
            };

            return result;
        }

        void OpenProgressBarSettingsExecute()
        {
            // Declared outside the try so the catch can close a window that was created before
            // Show failed; if construction itself threw, window is still null and the
            // null-conditional call skips Close.
            StudySettingsAdvancedProgressBarWindow window = null;

            try
            {
                window = new StudySettingsAdvancedProgressBarWindow { DataContext = AdvancedViewModel };

                LighthouseApplicationSingleton.Instance.DialogService.Show(window);
            }
            catch (Exception exc)
            {
                // Any exception is shown to the user as a message box built from the exception
                // message instead of being rethrown.
                window?.Close();

                ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present($"The following error occurred: {exc.Message}", "Lighthouse Studio", UserInteractionOption.Ok, UserInteractionIcon.Stop, null);
            }
        }

        public static void Save(StudySettingsProgressBarControlViewModel vm, ProgressBarSettings progressBarSettings)
        {
            progressBarSettings.Position = vm.SelectedPosition;
            // Only the editors' Text strings are stored for the start and end percentages.
            progressBarSettings.StartPercent = vm.StartValueEditor.FormattedText.Text;
            progressBarSettings.EndPercent = vm.EndValueEditor.FormattedText.Text;
            progressBarSettings.UsePercentToSee = vm.IsBasedUponSeen;
            progressBarSettings.PercentToSee = vm.SeenPercentage;

            // Runs after the fields above, writing the advanced options into the same settings
            // object through the advanced view model's own Save.
            StudySettingsAdvancedProgressBarWindowViewModel.Save(vm.AdvancedViewModel, progressBarSettings);
        }
    }
}
