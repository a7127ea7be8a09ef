/*
 * Checks respondent numbers one at a time and remembers each accepted number, so one instance
 * rejects repeats across all the calls made on it. Each failure returns false with a message in
 * error, and success sets error to null.
 */
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Validates SMRT Respondent Numbers
    /// </summary>
    public class SmrtRespNumValidator
    {
        readonly HashSet<long> _respondentNumbers = new HashSet<long>();

        /// <summary>
        /// Validates a respondent number and adds it to the validator to prevent duplicates
        /// </summary>
        public bool Validate(string respondentId, out string error)
        {
            string strError = "The value '" + respondentId + "' is not a valid respondent number: ";

            // Blank or whitespace-only input is rejected before any parsing.
            if (string.IsNullOrWhiteSpace(respondentId))
            {
                error = strError + "Blank respondent numbers are not allowed. Please consider choosing another respondent numbering method.";
                return false;
            }

            // Only allow numbers.
            double doubleRespondentId;
            if (!NumericHelpers.IsDouble(respondentId, out doubleRespondentId, false))
            {
                error = strError + "Non-Numeric character found in respondent number.";
                return false;
            }

            long numericId;
            // long.TryParse rejects text with a fractional part, so "12.5" fails here even after
            // passing the numeric check.
            if (!long.TryParse(respondentId, out numericId))
            {
                error = strError + "Respondent Number must be an integer value.";
                return false;
            }

            // The accepted range is 1 to 999999999, so 0 and 1000000000 both fail.
            if (numericId > 999999999L || numericId < 1)
            {
                error = string.Format("{0}Respondent number out of range ({1} - {2}).", strError, 1, 999999999);
                return false;
            }

            // Only numbers that pass every earlier check are recorded. Because the text is reduced
            // to a number, "007" and "7" count as duplicates.
            if (!_respondentNumbers.Add(numericId))
            {
                error = strError + "Respondent Numbers must be unique.";
                return false;
            }
            error = null;
            return true;
        }
    }
}
