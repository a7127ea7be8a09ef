/*
 * Supplies a color palette popup with its open state, two fixed color lists and a checkerboard
 * brush, all read from ColorConstants. The only command, CloseCommand, sets IsOpen to false, and
 * SetProperty raises the change notification for IsOpen.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Prism.Commands;
using BRASATEC.Desktop.LighthouseStudio.Core;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class PalettePopupViewModel : Prism.Mvvm.BindableBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="PalettePopupViewModel"/>.
        /// </summary>
        public PalettePopupViewModel()
        {
            CloseCommand = new DelegateCommand(CloseExecute);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether this <see cref="PalettePopupViewModel"/> <see cref="IsOpen"/>.
        /// </summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            set { SetProperty(ref _isOpen, value); }
        }
        /// <summary>
        /// Backing field for IsOpen; SetProperty raises PropertyChanged only when the value
        /// actually changes, so closing an already closed popup sends no notification.
        /// </summary>
        private bool _isOpen;

        /// <summary>
        /// Ten colors in a fixed order: four blues, two greens, two oranges and two reds. The
        /// property initializer builds the list once per instance and the property is getter-only.
        /// </summary>
        public IEnumerable<Color> PrimaryColors { get; } = new List<Color>()
        {
            ColorConstants.ColorPickerBlue1,
            ColorConstants.ColorPickerBlue2,
            ColorConstants.ColorPickerBlue3,
            ColorConstants.ColorPickerBlue4,
            ColorConstants.ColorPickerGreen1,
            ColorConstants.ColorPickerGreen2,
            ColorConstants.ColorPickerOrange1,
            ColorConstants.ColorPickerOrange2,
            ColorConstants.ColorPickerRed1,
            ColorConstants.ColorPickerRed2
        };

        /// <summary>
        /// Ten grayscale entries, numbered 1 to 10 in ColorConstants and kept in that order.
        /// </summary>
        public IEnumerable<Color> GrayscaleColors { get; } = new List<Color>()
        {
            ColorConstants.ColorPickerGrayscale1,
            ColorConstants.ColorPickerGrayscale2,
            ColorConstants.ColorPickerGrayscale3,
            ColorConstants.ColorPickerGrayscale4,
            ColorConstants.ColorPickerGrayscale5,
            ColorConstants.ColorPickerGrayscale6,
            ColorConstants.ColorPickerGrayscale7,
            ColorConstants.ColorPickerGrayscale8,
            ColorConstants.ColorPickerGrayscale9,
            ColorConstants.ColorPickerGrayscale10
        };

        /// <summary>
        /// Read from ColorConstants once, when the instance is created.
        /// </summary>
        public DrawingBrush Checkerboard { get; } = ColorConstants.CheckerboardBrush;

        #endregion

        #region Commands

        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// Logic when the Close Command is executed
        /// </summary>
        private void CloseExecute()
        {
            IsOpen = false;
        }

        #endregion
    }
}
