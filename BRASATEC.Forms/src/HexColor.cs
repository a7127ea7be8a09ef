/*
 * Checks and produces six-digit hexadecimal RGB strings.
 */
using System.Drawing;
using System.Globalization;

namespace BRASATEC.Forms
{
	public static class HexColor
	{
		public static bool IsValidHexColor(string strHexColor)
		{
			if(strHexColor.Length == 0)
			{
				// Nothing entered, so default to white..
				return true;
			}

			if(strHexColor.Length != 6)
			{
				// Not 6 hex characters..
				return false;
			}

			int val;
			// The largest six-digit value, FFFFFF (16777215), fits in an int, so overflow cannot
			// reject the input.
			return int.TryParse(strHexColor, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out val);
		}

		public static string ColorToHexColor(Color color)
		{
			// Uses uppercase with two digits per channel and drops alpha; for example, R=255,
			// G=128, B=0 gives "FF8000".
			return color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
		}

		public static string ToHexColor(this Color color)
		{
			return color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
		}
	}
}
