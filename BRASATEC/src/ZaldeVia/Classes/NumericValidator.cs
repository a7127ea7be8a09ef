/*
 * Validates numeric text held in Text against format rules and comparison bounds, and writes a
 * user-facing message to LastError whenever a check fails. Verify enforces the format rules. Each
 * comparison method first calls IsNumericallyVerifiable, which reports success for tagged script
 * text when AllowScript is set and for blank text when AllowEmpty is set. Otherwise it runs Verify
 * before comparing. The Allow flags and Description must be set before calling. A successful check
 * leaves LastError unchanged, so it is only meaningful right after a false return.
 */
using System;
using System.Text.RegularExpressions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// NumericValidator
    /// </summary>
    public class NumericValidator
    {
        /// <summary>
        /// AllowDecimal
        /// </summary>
        public bool AllowDecimal { get; set; }

        /// <summary>
        /// AllowEmpty
        /// </summary>
        public bool AllowEmpty { get; set; }

        /// <summary>
        /// AllowNegative
        /// </summary>
        public bool AllowNegative { get; set; }

        /// <summary>
        /// AllowScript
        /// </summary>
        public bool AllowScript { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// LastError
        /// </summary>
        public string LastError { get; set; }

        /// <summary>
        /// Text
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// NumericValidator
        /// </summary>
        public NumericValidator()
        {
            // Every rule starts strict: no decimals, blanks, negatives or script, and an empty
            // Description gives the generic "The value" prefix.
            AllowDecimal = false;
            AllowEmpty = false;
            AllowNegative = false;
            AllowScript = false;
            Description = string.Empty;
            LastError = string.Empty;
            Text = string.Empty;
        }

        /// <summary>
        /// Verify
        /// </summary>
        public bool Verify()
        {
            // Allowed script or blank text skips every format rule and counts as valid.
            if (!IsNumericallyVerifiable())
            {
                return true;
            }

            // Text that NumericHelpers.IsDouble rejects fails here, so the later sign, comma and
            // length checks only see text it accepted.
            if (!NumericHelpers.IsDouble(Text, false))
            {
                if (AllowScript)
                {
                    LastError = GetPrefix() + " is not valid.  Please enter a number or CalvaVel.  CalvaVel must begin with [% and end with %].";
                }
                else
                {
                    LastError = GetPrefix() + " is not valid.  Please enter a number.";
                }
                return false;
            }

            // A trailing point is tolerated even without AllowDecimal: "12." passes, while "12.5"
            // fails.
            if (!AllowDecimal &&
                Text.IndexOf('.') != -1 &&
                !Text.EndsWith("."))
            {
                LastError = GetPrefix() + " cannot include decimals.";
                return false;
            }
            if (AllowNegative)
            {
                // Differing first and last indexes mean at least two minus signs, as in "--3".
                if (Text.IndexOf('-') != Text.LastIndexOf('-'))
                {
                    LastError = GetPrefix() + " cannot have more than one negative sign.";
                    return false;
                }
                // A single minus sign must be the first character, so "3-" fails.
                if (Text.IndexOf('-') > 0)
                {
                    LastError = GetPrefix() + " cannot have a negative sign except as the first character.";
                    return false;
                }
            }
            else if (Text.IndexOf('-') != -1)
            {
                LastError = GetPrefix() + " cannot include negatives.";
                return false;
            }
            if (Text.IndexOf(',') != -1)
            {
                LastError = GetPrefix() + " cannot include commas.";
                return false;
            }

            // The "before" group captures the digits ahead of any decimal point, and only that
            // integer part is limited to nine digits. So "1234567890.5" gives 10 digits and fails,
            // while ".5" gives an empty group and passes.
            const string pattern = @"-?(?:(?:(?<before>\d*)\.\d+)|(?<before>\d+))";
            Match m = Regex.Match(Text, pattern);
            if (m.Success && (m.Groups["before"].Value.Length > 9))
            {
                LastError = string.Format("{0} cannot be more than {1} characters long.", GetPrefix(), 9);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks for &gt;= dMin and &lt;= dMax
        /// </summary>
        public bool VerifyBetween(double dMin, double dMax)
        {
            if (!IsNumericallyVerifiable())
            {
                return true;
            }

            // Each bound check runs Verify itself, so a format error is reported by the first
            // bound check and the second is never reached.
            if (!VerifyGreaterThanOrEqual(dMin))
            {
                return false;
            }
            if (!VerifyLessThanOrEqual(dMax))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks for &lt; dMin or &gt; dMax
        /// </summary>
        public bool VerifyNotBetween(double dMin, double dMax)
        {
            if (!IsNumericallyVerifiable())
            {
                return true;
            }

            if (!Verify())
            {
                return false;
            }

            // Both bound checks passing means the value lies inside the closed range, which is the
            // failing case here. With bounds 1 and 5, a value of 5 fails and 6 passes.
            if (VerifyLessThanOrEqual(dMax)
                && VerifyGreaterThanOrEqual(dMin))
            {
                LastError = string.Format("{0} cannot be between {1} and {2}.", GetPrefix(), dMin, dMax);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks for == dValue
        /// </summary>
        public bool VerifyEqual(double dValue)
        {
            if (!IsNumericallyVerifiable())
            {
                return true;
            }
            if (!Verify())
            {
                return false;
            }
            // With decimals allowed the text is compared as a double; otherwise both sides are
            // compared as Int32.
            if (AllowDecimal)
            {
                if (NumericHelpers.ToDouble(Text, false) != dValue)
                {
                    LastError = GetPrefix() + " must be equal to " + dValue.ToFriendlyString() + ".";
                    return false;
                }
            }
            else
            {
                // Whole-number mode drops a trailing point, so "12." compares as 12.
                // Convert.ToInt32 rounds the bound to the nearest integer, with halves going to
                // the even neighbour, so 2.5 becomes 2.
                if (Convert.ToInt32(Text.TrimEnd('.')) != Convert.ToInt32(dValue))
                {
                    LastError = string.Format("{0} must be equal to {1}.", GetPrefix(), Convert.ToInt32(dValue));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks for != dValue
        /// </summary>
        public bool VerifyNotEqual(double dValue)
        {
            if (!IsNumericallyVerifiable())
            {
                return true;
            }
            if (!Verify())
            {
                return false;
            }
            if (AllowDecimal)
            {
                if (NumericHelpers.ToDouble(Text, false) == dValue)
                {
                    LastError = GetPrefix() + " must not be equal to " + dValue.ToFriendlyString() + ".";
                    return false;
                }
            }
            else
            {
                if (Convert.ToInt32(Text.TrimEnd('.')) == Convert.ToInt32(dValue))
                {
                    LastError = string.Format("{0} must not be equal to {1}.", GetPrefix(), Convert.ToInt32(dValue));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks for &gt; dValue
        /// </summary>
        public bool VerifyGreaterThan(double dValue)
        {
            if (!IsNumericallyVerifiable())
            {
                return true;
            }
            if (!Verify())
            {
                return false;
            }
            if (AllowDecimal)
            {
                if (NumericHelpers.ToDouble(Text, false) <= dValue)
                {
                    LastError = GetPrefix() + " must be greater than " + dValue.ToFriendlyString() + ".";
                    return false;
                }
            }
            else
            {
                // Both sides are compared as Int32, so a bound of 4.6 becomes 5 and the text "5"
                // is not greater.
                if (Convert.ToInt32(Text.TrimEnd('.')) <= Convert.ToInt32(dValue))
                {
                    LastError = string.Format("{0} must be greater than {1}.", GetPrefix(), Convert.ToInt32(dValue));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks for &gt;= dValue
        /// </summary>
        public bool VerifyGreaterThanOrEqual(double dValue)
        {
            if (!IsNumericallyVerifiable())
            {
                return true;
            }
            if (!Verify())
            {
                return false;
            }
            if (AllowDecimal)
            {
                if (NumericHelpers.ToDouble(Text, false) < dValue)
                {
                    LastError = GetPrefix() + " must be greater than or equal to " + dValue.ToFriendlyString() + ".";
                    return false;
                }
            }
            else
            {
                if (Convert.ToInt32(Text.TrimEnd('.')) < Convert.ToInt32(dValue))
                {
                    LastError = string.Format("{0} must be greater than or equal to {1}.", GetPrefix(), Convert.ToInt32(dValue));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks for &lt; dValue
        /// </summary>
        public bool VerifyLessThan(double dValue)
        {
            if (!IsNumericallyVerifiable())
            {
                return true;
            }
            if (!Verify())
            {
                return false;
            }
            if (AllowDecimal)
            {
                if (NumericHelpers.ToDouble(Text, false) >= dValue)
                {
                    LastError = GetPrefix() + " must be less than " + dValue.ToFriendlyString() + ".";
                    return false;
                }
            }
            else
            {
                if (Convert.ToInt32(Text.TrimEnd('.')) >= Convert.ToInt32(dValue))
                {
                    LastError = string.Format("{0} must be less than {1}.", GetPrefix(), Convert.ToInt32(dValue));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks for &lt;= dValue
        /// </summary>
        public bool VerifyLessThanOrEqual(double dValue)
        {
            if (!IsNumericallyVerifiable())
            {
                return true;
            }
            if (!Verify())
            {
                return false;
            }
            if (AllowDecimal)
            {
                if (NumericHelpers.ToDouble(Text, false) > dValue)
                {
                    LastError = GetPrefix() + " must be less than or equal to " + dValue.ToFriendlyString() + ".";
                    return false;
                }
            }
            else
            {
                if (Convert.ToInt32(Text.TrimEnd('.')) > Convert.ToInt32(dValue))
                {
                    LastError = string.Format("{0} must be less than or equal to {1}.", GetPrefix(), Convert.ToInt32(dValue));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// VerifyZeroOrBetween
        /// </summary>
        public bool VerifyZeroOrBetween(double dMin, double dMax)
        {
            if (!IsNumericallyVerifiable())
            {
                return true;
            }
            // Zero is accepted before the range is checked, so 0 passes even when dMin is 1.
            if (VerifyEqual(0))
            {
                return true;
            }
            // A failure from either bound is replaced by one combined message naming both 0 and
            // the range.
            if (!VerifyGreaterThanOrEqual(dMin) || !VerifyLessThanOrEqual(dMax))
            {
                LastError = GetPrefix() + " must be either 0 or between " + dMin.ToFriendlyString() + " and " + dMax.ToFriendlyString() + ".";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the subject of every error message, quoting Description when it is set.
        /// </summary>
        private string GetPrefix()
        {
            if (string.IsNullOrEmpty(Description))
            {
                return "The value";
            }
            return "The value for '" + Description + "'";
        }

        private bool IsEmpty()
        {
            // Whitespace-only text counts as empty.
            return string.IsNullOrEmpty(Text.Trim());
        }

        private bool IsScript()
        {
            // The text is trimmed so surrounding spaces do not hide a tagged script.
            return global::LighthouseStudio.Core.Classes.Scripting.ScriptMethods.IsTaggedScript(Text.Trim());
        }

        /// <summary>
        /// Returns false only for exempt input, which callers treat as success without any numeric
        /// check.
        /// </summary>
        private bool IsNumericallyVerifiable()
        {
            if (IsScript() && AllowScript)
            {
                return false;
            }
            if (IsEmpty() && AllowEmpty)
            {
                return false;
            }
            return true;
        }
    }
}
