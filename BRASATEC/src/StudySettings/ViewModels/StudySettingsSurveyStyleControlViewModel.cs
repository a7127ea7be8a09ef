/*
 * Edits the survey's overall look: the style choice, its color, and the name of an imported style
 * folder. Create seeds these three values from the project's FormatSettings through the setters,
 * and Save copies them back into a given FormatSettings. Importing a style runs through a folder
 * dialog, a check that the folder holds a CSS file named after it, an optional overwrite prompt,
 * and a copy into the project's graphics folder, after which CustomStyle takes the folder name.
 * Changing the style choice or the custom style name calls the base class's RefreshPreview.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Alphaleonis.Win32.Filesystem;
using Prism.Commands;
using BRASATEC.Desktop.Wpf.Application;
using PathHelpers = BRASATEC.Extensions.File.Core.PathHelpers;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using CoreLighthouseStudio = BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton;
using WpfCore = BRASATEC.Desktop.Wpf.Core;

namespace StudySettings.ViewModels
{
    public class StudySettingsSurveyStyleControlViewModel : StudySettingsRefreshableViewModel
    {
        private readonly ILighthouseProject _lighthouseProject;

        public StudySettingsSurveyStyleControlViewModel(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            OpenCustomStyleHelpCommand = new DelegateCommand(OpenCustomStyleHelpExecute);
            SelectCustomStyleCommand = new DelegateCommand(SelectCustomStyleExecute);
        }

        public static StudySettingsSurveyStyleControlViewModel Create(ILighthouseProject lighthouseProject)
        {
            // The initializer goes through the property setters, so a saved style or custom style
            // name that differs from the field defaults already calls RefreshPreview during
            // construction.
            return new StudySettingsSurveyStyleControlViewModel(lighthouseProject)
            {
                SelectedSurveyStyle = lighthouseProject.FormatSettings.SurveyStyle,
                SurveyColorViewModel = new ColorPickerControlViewModel(lighthouseProject.FormatSettings.SurveyColor),
                CustomStyle = lighthouseProject.FormatSettings.CustomStyle
            };
        }

        #region Properties

        /// <summary>
        /// These are the fixed choices offered to the user, in this order, each pairing a display
        /// label with the SurveyStyle value stored in the settings.
        /// </summary>
        public IEnumerable<SurveyStyleViewModel> SurveyStyles { get; } = new List<SurveyStyleViewModel>
        {
            new SurveyStyleViewModel("Default Style", SurveyStyle.DefaultStyle),
            new SurveyStyleViewModel("Import Custom Style", SurveyStyle.CustomStyle),
            new SurveyStyleViewModel("No Style", SurveyStyle.NoStyle),
        };

        private SurveyStyle _selectedSurveyStyle;

        public SurveyStyle SelectedSurveyStyle
        {
            get { return _selectedSurveyStyle; }
            set
            {
                // The equality check keeps repeated assignments of the same value from raising
                // notifications or refreshing the preview again.
                if (_selectedSurveyStyle != value)
                {
                    _selectedSurveyStyle = value;
                    RaisePropertyChanged();
                    RefreshPreview();
                }
            }
        }

        public ColorPickerControlViewModel SurveyColorViewModel { get; set; }

        private string _customStyle;

        public string CustomStyle
        {
            get { return _customStyle; }
            set
            {
                if (_customStyle != value)
                {
                    _customStyle = value;
                    RaisePropertyChanged();
                    RefreshPreview();
                }
            }
        }

        #endregion Properties

        #region Commands

        public DelegateCommand OpenCustomStyleHelpCommand { get; set; }

        public DelegateCommand SelectCustomStyleCommand { get; set; }

        #endregion

        #region Commands Execute Methods

        private void OpenCustomStyleHelpExecute()
        {
            HelpProvider.ShowHelpTopic("survey-style.htm");
        }

        private void SelectCustomStyleExecute()
        {
            var folderBrowserDialog = new WpfCore.FolderBrowserDialog
            {
                Title = "Choose the Style Folder",
                SelectedFolder = _lighthouseProject.GetProjectFolder(true)
            };

            var showFolderBrowserDialogResult = CoreLighthouseStudio.Instance.DialogService.Show(folderBrowserDialog, true);

            if (showFolderBrowserDialogResult.GetValueOrDefault())
            {
                string selectedFolder = folderBrowserDialog.SelectedFolder;
                // The style name is the text after the last backslash, so a chosen folder ending
                // in \Styles\Blue gives Blue; a path with no backslash yields the whole string,
                // because LastIndexOf returns -1 and adding 1 gives 0.
                string styleName = selectedFolder.Substring(selectedFolder == string.Empty ? 0 : selectedFolder.LastIndexOf('\\') + 1);

                // The chosen folder must hold a stylesheet with its own name, for example
                // Blue\Blue.css; otherwise the user is told and nothing is copied or changed.
                if (!File.Exists(selectedFolder + "\\" + styleName + ".css"))
                {
                    CoreLighthouseStudio.Instance.DialogService.Present($"The style folder must contain a \"{styleName}.css\" file.", "Lighthouse Studio",
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.Ok, BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.None);
                    return;
                }

                // The style is copied into a subfolder of the project's graphics folder with the
                // same name, which is also the name CustomStyle records.
                string folderInGraphics = _lighthouseProject.GetProjectFolder(false) + "\\graphics\\" + styleName;

                if (Directory.Exists(folderInGraphics))
                {
                    const string confirmReplaceMessage =
                        "There is an existing folder with the same name in the study's graphics folder.\n\n" +
                        "Would you like to replace the existing folder with the new folder?";

                    // Only Yes goes on to copy over the existing folder; No and Cancel abort.
                    if (CoreLighthouseStudio.Instance.DialogService.Present(confirmReplaceMessage, "Lighthouse Studio",
                          BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.YesNoCancel, BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Question)
                        != BRASATEC.Desktop.Application.Abstractions.UserInteractionResult.Yes)
                    {
                        return;
                    }
                }

                // The finally block restores the cursor even if the copy throws, and CustomStyle
                // is set only after the copy returns, so a failed copy leaves the previous style
                // name in place.
                try
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    PathHelpers.CopyFolder(selectedFolder, folderInGraphics, true);
                    CustomStyle = styleName;
                }
                finally
                {
                    Mouse.OverrideCursor = null;
                }
            }
        }

        #endregion Commands Execute Methods

        #region Save Method

        public static void Save(StudySettingsSurveyStyleControlViewModel vm, FormatSettings formatSettings)
        {
            formatSettings.SurveyStyle = vm.SelectedSurveyStyle;
            // The color is read from the nested picker view model, so Save relies on
            // SurveyColorViewModel having been set, as Create does.
            formatSettings.SurveyColor = vm.SurveyColorViewModel.Color;
            formatSettings.CustomStyle = vm.CustomStyle;
        }

        #endregion Save Method
    }

}
