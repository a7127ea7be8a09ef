/*
 * Checks that Text is a six-character hexadecimal color, in either case. On failure it builds a
 * message in LastError from Description and DefaultColor. Empty text passes only when AllowEmpty
 * is set.
 */
using System.Globalization;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ColorValidator
    {
        public string Description { get; set; } = string.Empty;
        public bool AllowEmpty { get; set; }
        public string DefaultColor { get; set; } = string.Empty;
        public string LastError { get; private set; } = string.Empty;
        public string Text { get; set; } = string.Empty;

        public ColorValidator()
        {
            AllowEmpty = false;
            DefaultColor = "FFFFFF";
            Description = "";
            LastError = "";
            Text = "";
        }

        /// <summary>
        /// LastError is set on failure but never cleared on success, so it holds the most recent
        /// failure. Empty Text with AllowEmpty false reaches ColorValid and fails on length.
        /// </summary>
        public bool Verify()
        {
            // handle empty string
            if (Text == "" && AllowEmpty)
                return true;

            // normal, non-empty string
            if (!(ColorValid(Text)))
            {
                LastError = "The value for " + Description + " must be a 6-digit hexidecimal number";
                // With an empty DefaultColor, the message ends in a plain period and offers no
                // example.
                if (DefaultColor != "")
                    LastError += " such as '" + DefaultColor + "'.";
                else
                    LastError += ".";
                return false;
            }
            return true;
        }

        private bool ColorValid(string strHexValue)
        {
            bool bValid = false;
            bValid = true;
            if (strHexValue.Length == 6)
            {
                char ch;
                for (int i = 1; i <= 6; i++)
                {
                    // Each character is upper-cased in the invariant culture before the range
                    // check, so lowercase a–f pass; e.g. "1a2B3c" passes and "12345G" fails.
                    ch = strHexValue[i - 1].ToString(CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture)[0];
                    if ((ch < '0' || ch > '9') && (ch < 'A' || ch > 'F'))
                        bValid = false;
                }
            }
            else
                bValid = false;
            return bValid;
        }


    }
}
