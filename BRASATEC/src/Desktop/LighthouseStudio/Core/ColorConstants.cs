/*
 * Holds shared colour constants: a palette of twenty picker colours and one tiled checkerboard
 * brush. Each value is a static readonly field, so it is created once, when the class is first
 * used, and every caller shares that same Color value or brush instance.
 */
namespace BRASATEC.Desktop.LighthouseStudio.Core
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Media;

    [ExcludeFromCodeCoverage]
    public static class ColorConstants
    {
        #region Color Picker

        /// <summary>
        /// The blue, green, orange and red entries come in numbered pairs or groups of the same
        /// hue.
        /// </summary>
        public static readonly Color ColorPickerBlue1 = Color.FromRgb(0x29, 0x5A, 0xB9);
        public static readonly Color ColorPickerBlue2 = Color.FromRgb(0x14, 0x39, 0x83);
        public static readonly Color ColorPickerBlue3 = Color.FromRgb(0x21, 0x8E, 0xBC);
        public static readonly Color ColorPickerBlue4 = Color.FromRgb(0x07, 0x4F, 0x77);
        public static readonly Color ColorPickerGreen1 = Color.FromRgb(0x20, 0xAD, 0x6B);
        public static readonly Color ColorPickerGreen2 = Color.FromRgb(0x0B, 0x75, 0x42);
        public static readonly Color ColorPickerOrange1 = Color.FromRgb(0xDB, 0x8E, 0x1B);
        public static readonly Color ColorPickerOrange2 = Color.FromRgb(0xD5, 0x4F, 0x16);
        public static readonly Color ColorPickerRed1 = Color.FromRgb(0xDB, 0x22, 0x22);
        public static readonly Color ColorPickerRed2 = Color.FromRgb(0x97, 0x0F, 0x0F);
        /// <summary>
        /// The ten grayscale steps run from black to white in even steps of about 255/9 ≈ 28 per
        /// channel: 0x00, 0x1C, 0x38, 0x55 and so on up to 0xE2, then 0xFF. The gaps are 28, 28,
        /// 29, repeating.
        /// </summary>
        public static readonly Color ColorPickerGrayscale1 = Colors.Black;
        public static readonly Color ColorPickerGrayscale2 = Color.FromRgb(0x1C, 0x1C, 0x1C);
        public static readonly Color ColorPickerGrayscale3 = Color.FromRgb(0x38, 0x38, 0x38);
        public static readonly Color ColorPickerGrayscale4 = Color.FromRgb(0x55, 0x55, 0x55);
        public static readonly Color ColorPickerGrayscale5 = Color.FromRgb(0x71, 0x71, 0x71);
        public static readonly Color ColorPickerGrayscale6 = Color.FromRgb(0x8D, 0x8D, 0x8D);
        public static readonly Color ColorPickerGrayscale7 = Color.FromRgb(0xAA, 0xAA, 0xAA);
        public static readonly Color ColorPickerGrayscale8 = Color.FromRgb(0xC6, 0xC6, 0xC6);
        public static readonly Color ColorPickerGrayscale9 = Color.FromRgb(0xE2, 0xE2, 0xE2);
        public static readonly Color ColorPickerGrayscale10 = Colors.White;

        #endregion Color Picker

        /// <summary>
        /// The drawing is 2×2 units and is stretched into a 16×16 absolute viewport that tiles
        /// across the painted area. Each unit cell therefore ends up 8×8.
        /// </summary>
        public static readonly DrawingBrush CheckerboardBrush = new DrawingBrush()
        {
            TileMode = TileMode.Tile,
            Viewport = new Rect(0, 0, 16, 16),
            ViewportUnits = BrushMappingMode.Absolute,
            Drawing = new DrawingGroup()
            {
                Children = new DrawingCollection()
                {
                    new GeometryDrawing()
                    {
                        // The white square fills the whole 2×2 tile first. The gray path drawn
                        // next traces x=1 and y=1 and encloses only the top-left and bottom-right
                        // cells, which gives a two-by-two checker pattern.
                        Brush = Brushes.White,
                        Geometry = Geometry.Parse("M0,0 L2,0 2,2, 0,2Z")
                    },
                    new GeometryDrawing()
                    {
                        Brush = Brushes.LightGray,
                        Geometry = Geometry.Parse("M0,1 L2,1 2,2, 1,2 1,0 0,0Z")
                    }
                }
            }
        };
    }
}
