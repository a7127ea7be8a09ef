using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Data;

namespace BRASATEC.ZaldeVia.Modules
{
    #region Export

    /// <summary>
    /// Helper methods related to exporting data.
    /// </summary>
    public static class ExportHelpers
    {
        #region Calculate widths
        /// <summary>
        /// This function sums the total number of spaces needed to accomodate all items in the list.
        /// </summary>
        /// <param name="lNumItems">The size of the list.</param>
        /// <returns>Row width in spaces.</returns>
        internal static int GetMaxListExportWidth(int lNumItems)
        {
            // The width is the total character count of the numbers 1..n written out, plus n-1
            // separators; zero or negative n gives 0.
            int lWidth = 0;

            // Example: with n=12, the separators add 11, then 10..12 add 3*2=6 and 1..9 add 9*1=9,
            // for a total of 26.
            if (lNumItems > 0)
            {
                // one separator between each pair of items
                lWidth = lNumItems - 1;
            }

            // add the digits of every item number, one group of equal digit count at a time
            while (lNumItems > 0)
            {
                // Each pass counts the numbers that share n's digit count, from 10^(d-1) up to n,
                // then drops n to the largest number with one digit fewer.
                int lDigits = lNumItems.ToString().Length;
                int lLargestShorter = 0;
                for (int i = 1; i <= lDigits - 1; i++)
                {
                    // This builds 9, 99, 999..., the largest number with d-1 digits; for a single
                    // digit it stays 0.
                    lLargestShorter = lLargestShorter * 10 + 9;
                }
                lWidth += (lNumItems - lLargestShorter) * lDigits;
                lNumItems = lLargestShorter;
            }

            return lWidth;
        }
        #endregion

        #region Formatted respondent record

        /// <summary>
        /// Format the output response stored in the given respondent record for the specifed column name. This options takes into account the column data type, to format it accordingly, e.g. removing trailing zeroes on doubles.
        /// </summary>
        /// <param name="oRespRec">The respondent record containing the specified column</param>
        /// <param name="strColumnName">The column in the respondent record to output</param>
        internal static string GetExportValue(RespondentRecord oRespRec, string strColumnName)
        {
            string strValue = string.Empty;
            // This throws if the column is missing or has no data_type property; the property must
            // hold a DataTypes value.
            Data.RecordingSchema.DataTypes oDataType = (Data.RecordingSchema.DataTypes)oRespRec.Schema.Columns[strColumnName].ExtendedProperties["data_type"];

            switch (oDataType)
            {
                case Data.RecordingSchema.DataTypes.DOUBLE:
                    // Doubles are written with up to 15 digits through ToFriendlyString; every
                    // other type goes through the non-null string read.
                    strValue = oRespRec.GetDouble(strColumnName).ToFriendlyString(15);
                    break;
                default:
                    strValue = oRespRec.GetNonNullString(strColumnName);
                    break;
            }
            return strValue;
        }
        #endregion
    }
    #endregion
}
