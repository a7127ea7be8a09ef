/*
 * Backs the survey style selection pane: a fixed list of style choices, a survey color, and the
 * name of an imported custom style folder, all loaded from and saved to the project's
 * FormatSettings. The public constructor chains to the private one, which builds the commands and
 * the three combo items before any project values are loaded. Importing a custom style has the
 * user pick a folder, requires a CSS file named after that folder, copies the folder into the
 * project's graphics folder, and then stores the folder name as CustomStyle, which refreshes the
 * preview.
 */
using Alphaleonis.Win32.Filesystem;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using System.Collections.Generic;
using System.IO;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings
{
    internal class SurveyStyleSelectionPaneUserControlViewModel : BindableBase
    {
        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Sets up everything that does not depend on the project, so it runs before the public
        /// constructor reads FormatSettings.
        /// </summary>
        private SurveyStyleSelectionPaneUserControlViewModel()
        {
            this.OpenCustomStyleHelpCommand = new DelegateCommand(this.OpenCustomStyleHelpExecute);
            this.SelectCustomStyleCommand = new DelegateCommand(this.SelectCustomStyleExecute);

            // The array order is the order shown in the combo box, and each label is paired with
            // the SurveyStyle value that gets saved.
            this.SurveyStyles = new[]
            {
                new SurveyStyleComboBoxItem("Default Style", SurveyStyle.DefaultStyle),
                new SurveyStyleComboBoxItem("Import Custom Style", SurveyStyle.CustomStyle),
                new SurveyStyleComboBoxItem("No Style", SurveyStyle.NoStyle)
            };
        }

        public SurveyStyleSelectionPaneUserControlViewModel(ILighthouseProject lighthouseProject)
            : this()
        {
            this._lighthouseProject = lighthouseProject;

            // Assigned through the setter, so a stored style other than the enum default publishes
            // a preview refresh during construction.
            this.SelectedSurveyStyle = lighthouseProject.FormatSettings.SurveyStyle;
            this.SurveyColorViewModel =
                new ColorPickerControlViewModel(lighthouseProject.FormatSettings.SurveyColor);
            this.CustomStyle = lighthouseProject.FormatSettings.CustomStyle;
        }

        public void Save()
        {
            this._lighthouseProject.FormatSettings.SurveyStyle = this.SelectedSurveyStyle;
            // The color is taken from the color picker view model at save time, so picker changes
            // are not written until Save.
            this._lighthouseProject.FormatSettings.SurveyColor = this.SurveyColorViewModel.Color;
            this._lighthouseProject.FormatSettings.CustomStyle = this.CustomStyle;
        }

        public IList<SurveyStyleComboBoxItem> SurveyStyles { get; }

        private SurveyStyle _selectedSurveyStyle;
        public SurveyStyle SelectedSurveyStyle
        {
            get => _selectedSurveyStyle;
            set
            {
                if (SetProperty(ref _selectedSurveyStyle, value))
                    this.RefreshPreview();
            }
        }

        public ColorPickerControlViewModel SurveyColorViewModel { get; }

        private string _customStyle;
        public string CustomStyle
        {
            get => _customStyle;
            set
            {
                if (SetProperty(ref _customStyle, value))
                    this.RefreshPreview();
            }
        }
        
        /// <summary>
        /// Pairs a display label with the SurveyStyle value it stands for.
        /// </summary>
        public class SurveyStyleComboBoxItem
        {
            public SurveyStyleComboBoxItem(string label, SurveyStyle style)
            {
                this.Label = label;
                this.Style = style;
            }

            public string Label { get; }
            public SurveyStyle Style { get; }
        }

        public DelegateCommand OpenCustomStyleHelpCommand { get; }
        private void OpenCustomStyleHelpExecute() => HelpProvider.ShowHelpTopic("survey-style.htm");
        public DelegateCommand SelectCustomStyleCommand { get; }

        private void SelectCustomStyleExecute()
        {
            // The folder dialog opens at the folder returned by GetProjectFolder(true).
            var vm = new FolderBrowserDialog()
            {
                Title = "Choose the Style Folder",
                SelectedFolder = _lighthouseProject.GetProjectFolder(true)
            };

            // Only a true dialog result goes on; any other result leaves everything unchanged.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(vm, true) == true)
            {
                UIServices.SetBusyState();
                //check for css file in folder
                var parentFolder = vm.SelectedFolder;
                // The folder name is the text after the last backslash; for "C:\Styles\Blue",
                // LastIndexOf gives 9, so newIndex is 10, folderName is "Blue" and cssFile is
                // "C:\Styles\Blue\Blue.css". With no backslash, -1 + 1 gives 0 and the whole path
                // is the name.
                var newIndex = parentFolder == string.Empty
                    ? 0
                    : (parentFolder.LastIndexOf('\\') + 1);
                var folderName = parentFolder.Substring(newIndex);
                string cssFile = parentFolder + "\\" + folderName + ".css";
                // Without the matching CSS file, the method reports an error and returns before
                // copying anything, so CustomStyle stays as it was.
                if (!Alphaleonis.Win32.Filesystem.File.Exists(cssFile))
                {
                    const string message = "The style folder must contain a \"{0}.css\" file.";
                    LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format(message, folderName), "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.Error);
                    return;
                }

                //copy folder
                var newFolder = _lighthouseProject.GetProjectFolder(false) + "\\graphics\\" + folderName;
                //check if folder already exists
                if (Alphaleonis.Win32.Filesystem.Directory.Exists(newFolder))
                {
                    const string message = "There is an existing folder with the same name in the study's graphics folder.\n\nWould you like to replace the existing folder with the new folder?";
                    var result = LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio",
                        UserInteractionOption.YesNo, UserInteractionIcon.Question);
                    // Answering No leaves the existing graphics folder and CustomStyle untouched;
                    // any other answer falls through to the copy.
                    if (result == UserInteractionResult.No)
                        return;
                }

                // The target is the project folder from GetProjectFolder(false), then graphics,
                // then the style folder name. Because CustomStyle is set only after this call, an
                // exception here leaves the previous style selected.
                PathHelpers.CopyFolder(parentFolder, newFolder, true);
                // Re-importing a folder with the same name copies the files but, since SetProperty
                // sees no change, publishes no preview refresh.
                this.CustomStyle = folderName;
            }
        }

        /// <summary>
        /// Publishes the same Normal-delay refresh event as the buttons pane, so both panes drive
        /// the preview the same way.
        /// </summary>
        private void RefreshPreview()
        {
            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshSurveySettingsPreviewEvent>().Publish(RefreshSurveySettingsDelay.Normal);
        }
    }
}
