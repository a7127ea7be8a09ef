using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Core;

/// <summary>
/// Extension method to assist with converting to and from hex strings
/// </summary>
[ExcludeFromCodeCoverage]
public static class HexColor
{
    /// <summary>
    /// Checks whether or not a string is a valid hex color.
    /// </summary>
    /// <param name="strHexColor">Hex string to check.</param>
    //Check for the correct number of characters and that they are all valid characters (hex digits [a-fA-F0-9]).
    public static bool IsValidHexColor(string strHexColor)
    {
        // An empty string counts as valid. Anything else must be exactly six characters that parse
        // as hex, so a leading '#' fails. A null string throws instead of returning false.
        return strHexColor.Length == 0 || (strHexColor.Length == 6 && int.TryParse(strHexColor, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out _));
    }

    public static string ColorToHexColor(System.Drawing.Color color)
    {
        // Each channel is written as two uppercase hex digits and alpha is dropped, so R=255,
        // G=128, B=0 gives "FF8000".
        return color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
    }
    /// <summary>
    /// Converts from Color to a hex string, exactly 6 characters with no leading '#'
    /// </summary>
    public static string ToHexColor(this System.Drawing.Color color)
    {
        return color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
    }
}
