/*
 * Converts between hex color strings and nullable WPF Colors, treating an empty or null string as
 * "no color".
 */
using System;
using System.Windows.Media;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class ColorHelpers
    {
        public static bool TryHexToNullableColor(string hex, out Color? color)
        {
            if (string.IsNullOrEmpty(hex))
            {
                color = null;
                return true;
            }
            // A missing "#" is added, so "FF8000" and "#FF8000" parse alike.
            if (!hex.StartsWith("#"))
                hex = $"#{hex}";

            try
            {
                color = (Color?)ColorConverter.ConvertFromString(hex);
                return true;
            }
            catch
            {
                // Any parse failure leaves color null and returns false, unlike the empty case,
                // which returns true.
                color = null;
                return false;
            }
        }

        public static string NullableColorToHex(Color? color, string nullValue = null)
        {
            if (color.HasValue)
            {
                Color c = color.Value;
                // Alpha is dropped: R=255, G=128, B=0 gives "#FF8000".
                return ($"#{c.R:X2}{c.G:X2}{c.B:X2}");
            }
            else
                return nullValue;
        }
    }
}
