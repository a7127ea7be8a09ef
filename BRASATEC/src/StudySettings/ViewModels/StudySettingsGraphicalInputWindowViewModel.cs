/*
 * Edits the four images used for graphical radio buttons and checkboxes, and the width and height
 * of graphical selects. Create loads each image into an ImageUploadControlViewModel whose change
 * callback publishes a preview refresh. It also wires SettingsChangedAction so that width and
 * height edits refresh the preview as well. Nothing reaches FormatSettings until the static Save
 * copies the images and sizes back. CloseCommand closes the current dialog window without saving.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ViewModels;
using System;
using LighthouseStudio.Core;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Extensions.Core;

namespace StudySettings.ViewModels
{
    public class StudySettingsGraphicalInputWindowViewModel : BindableBase
    {
        /// <summary>
        /// Invoked only after InputWidth or InputHeight actually changes; when null, a change just
        /// raises PropertyChanged.
        /// </summary>
        public Action SettingsChangedAction { get; set; }

        public ImageUploadControlViewModel SelectedRadioButtonVm { get; set; }

        public ImageUploadControlViewModel UnselectedRadioButtonVm { get; set; }

        public ImageUploadControlViewModel SelectedCheckButtonVm { get; set; }

        public ImageUploadControlViewModel UnselectedCheckButtonVm { get; set; }

        string _inputWidth;
        public string InputWidth
        {
            get => _inputWidth;

            set
            {
                // Assigning an unchanged value raises no notification and no preview refresh.
                if (_inputWidth != value)
                {
                    _inputWidth = value;
                    RaisePropertyChanged(nameof(InputWidth));
                    SettingsChangedAction?.Invoke();
                }
            }
        }

        string _inputHeight;
        public string InputHeight
        {
            get => _inputHeight;

            set
            {
                if (_inputHeight != value)
                {
                    _inputHeight = value;
                    RaisePropertyChanged(nameof(InputHeight));
                    SettingsChangedAction?.Invoke();
                }
            }
        }

        public DelegateCommand CloseCommand { get; set; }
        
        public StudySettingsGraphicalInputWindowViewModel()
        {
            CloseCommand = new DelegateCommand(CloseExecute);
        }

        public static StudySettingsGraphicalInputWindowViewModel Create(ILighthouseProject lighthouseProject, FormatSettings formatSettings)
        {
            // SettingsChangedAction is set first in this initializer, so the InputWidth and
            // InputHeight assignments below already invoke it and publish refresh events while the
            // object is being built.
            var result = new StudySettingsGraphicalInputWindowViewModel()
            {
                SettingsChangedAction = () => RefreshPreview(),

                SelectedRadioButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Selected Radio Button", "Select Selected Radio Button", _ => RefreshPreview()) { Image = formatSettings.GraphicalRadioButtonSelected },

                UnselectedRadioButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Unselected Radio Button", "Select Unselected Radio Button", _ => RefreshPreview()) { Image = formatSettings.GraphicalRadioButton },

                SelectedCheckButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Selected Checkbox Button", "Select Selected Checkbox Button", _ => RefreshPreview()) { Image = formatSettings.GraphicalCheckboxChecked },

                UnselectedCheckButtonVm = new ImageUploadControlViewModel(lighthouseProject, "Unselected Checkbox Button", "Select Unselected Checkbox Button", _ => RefreshPreview()) { Image = formatSettings.GraphicalCheckbox },

                InputWidth = formatSettings.GraphicalSelectWidth,
                InputHeight = formatSettings.GraphicalSelectHeight
            };

            return result;
        }

        void CloseExecute()
        {
            // Closes the dialog service's current window without setting any DialogResult.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }

        public static void Save(StudySettingsGraphicalInputWindowViewModel vm, FormatSettings formatSettings)
        {
            formatSettings.GraphicalRadioButtonSelected = vm.SelectedRadioButtonVm.Image;
            formatSettings.GraphicalRadioButton = vm.UnselectedRadioButtonVm.Image;
            formatSettings.GraphicalCheckboxChecked = vm.SelectedCheckButtonVm.Image;
            formatSettings.GraphicalCheckbox = vm.UnselectedCheckButtonVm.Image;
            // Width and height are stored as the raw strings from the view, with no parsing or
            // range check here.
            formatSettings.GraphicalSelectWidth = vm.InputWidth;
            formatSettings.GraphicalSelectHeight = vm.InputHeight;
        }

        /// <summary>
        /// Publishes RefreshStudySettingsPreviewEvent with the Normal delay on the application-wide
        /// event aggregator; being static, it can be called from the lambdas in Create before the
        /// instance exists.
        /// </summary>
        internal static void RefreshPreview()
        {
            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>()
                .Publish(RefreshStudySettingsDelay.Normal);
        }
    }
}
