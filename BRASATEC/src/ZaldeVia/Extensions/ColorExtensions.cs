/*
 * Converts colors between the WPF System.Windows.Media type and System.Drawing, and between hex
 * strings and nullable WPF colors.
 */
using System;
using System.Windows.Media;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class ColorExtensions
    {
        public static System.Drawing.Color ToSystemDrawingColor(this Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static Color ToSystemWindowsMediaColor(this System.Drawing.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// Null or empty input counts as success with a null color. A missing "#" is added, so
        /// "FF0000" parses like "#FF0000". Text the converter rejects returns false with a null
        /// color.
        /// </summary>
        public static bool TryHexToNullableColor(this string hex, out Color? color)
        {
            if (string.IsNullOrEmpty(hex))
            {
                color = null;
                return true;
            }

            if (!hex.StartsWith("#"))
            {
                hex = "#" + hex;
            }

            try
            {
                color = (Color)ColorConverter.ConvertFromString(hex);
                return true;
            }
            catch
            {
                color = null;
                return false;
            }
        }

        public static string NullableColorToHex(this Color? color, string nullValue = null)
        {
            if (color.HasValue)
            {
                // Alpha is dropped and only six hex digits are written, so a half-transparent red
                // becomes "#FF0000" and comes back fully opaque through TryHexToNullableColor.
                return $"#{color.Value.R:X2}{color.Value.G:X2}{color.Value.B:X2}";
            }
            // A null color returns nullValue, which is null by default.
            return nullValue;
        }
    }
}
