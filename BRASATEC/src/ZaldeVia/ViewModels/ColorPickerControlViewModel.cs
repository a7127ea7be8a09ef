/*
 * Drives a color picker that offers a palette popup, a selection command and the system color
 * dialog, and holds the chosen color as a nullable WPF color. Every route ends in the Color
 * setter, which notifies the view and runs ColorChangedAction only when the value actually
 * changes.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.LighthouseStudio.Core.ViewModels.SurveySettings;
using BRASATEC.ZaldeVia.Extensions;
using System;
using System.Windows.Forms;
using System.Windows.Media;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class ColorPickerControlViewModel : BindableBase
    {
        #region Fields

        private Color? _color;

        #endregion

        #region Properties

        public Color? Color
        {
            get { return _color; }
            set
            {
                if (_color != value)
                {
                    _color = value;
                    RaisePropertyChanged(nameof(Color));
                    ColorChangedAction?.Invoke();
                }
            }
        }

        public DelegateCommand OpenPopupCommand { get; }

        public DelegateCommand OpenMoreColorsCommand { get; }

        public DelegateCommand<Color?> SelectColorCommand { get; }

        public Action ColorChangedAction { get; set; }

        public PalettePopupViewModel Popup { get; } = new PalettePopupViewModel();
        #endregion

        #region Constructors

        public ColorPickerControlViewModel()
        {
            OpenPopupCommand = new DelegateCommand(OpenPopupExecute);
            OpenMoreColorsCommand = new DelegateCommand(OpenMoreColorsExecute);
            SelectColorCommand = new DelegateCommand<Color?>(SelectColorExecute);
        }

        /// <summary>
        /// Color is assigned before ColorChangedAction is set, so the initial value does not
        /// publish a preview refresh; later changes publish RefreshSurveySettingsPreviewEvent with
        /// the normal delay. The parameterless constructor leaves the action null, so nothing is
        /// published.
        /// </summary>
        public ColorPickerControlViewModel(Color? color) : this()
        {
            Color = color;
            ColorChangedAction = () => {
                LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshSurveySettingsPreviewEvent>().Publish(RefreshSurveySettingsDelay.Normal);
            };
        }

        #endregion

        #region Command Execute Methods

        private void OpenPopupExecute()
        {
            Popup.IsOpen = true;
        }

        /// <summary>
        /// Seeds the WinForms dialog with the current color converted to System.Drawing form. Only
        /// a true dialog result converts the pick back and assigns it, so cancelling leaves Color
        /// unchanged.
        /// </summary>
        private void OpenMoreColorsExecute()
        {
            var colorDialog = new ColorDialog
            {
                FullOpen = true
            };

            if (Color.HasValue)
            {
                colorDialog.Color = Color.Value.ToSystemDrawingColor();
            }

            if (LighthouseApplicationSingleton.Instance.DialogService.Show(colorDialog, true) == true)
            {
                Color = colorDialog.Color.ToSystemWindowsMediaColor();
            }
        }

        /// <summary>
        /// A null argument clears the color, which still counts as a change if a color was set.
        /// </summary>
        private void SelectColorExecute(Color? color)
        {
            Color = color;
        }

        #endregion
    }


}
