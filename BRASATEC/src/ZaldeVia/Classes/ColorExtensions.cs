using System;
using System.Drawing;

using MediaColor = System.Windows.Media.Color;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class ColorExtensions
    {
        /// <summary>
        /// A C# Extension method that creates a deep copy of the Color.
        /// </summary>
        /// <param name="color">Color to be cloned.</param>
        /// <returns>A deep copy of the Color</returns>
        public static System.Nullable<MediaColor> Clone(this MediaColor? color)
        {
            //Exit early if color == null. Can not clone a null object.
            if (!color.HasValue)
                return default(System.Nullable<MediaColor>);

            var newColor = MediaColor.FromArgb((byte) color.Value.A, (byte) color.Value.R,
                (byte) color.Value.G, (byte) color.Value.B);

            return newColor;
        }

        /// <summary>
        /// Both conversions copy alpha and the three colour channels unchanged in either direction.
        /// </summary>
        public static Color ToSystemDrawingColor(this MediaColor color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static MediaColor ToSystemWindowsMediaColor(this Color color)
        {
            return MediaColor.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
