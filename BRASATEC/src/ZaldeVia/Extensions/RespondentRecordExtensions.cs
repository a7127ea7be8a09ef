using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Data;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class RespondentRecordExtensions
    {
        /// <summary>
        /// Returns the text written for a column on export; the column must carry a "data_type"
        /// extended property holding a boxed long, or the cast throws.
        /// </summary>
        public static string GetExportValue(this RespondentRecord respondentRecord, string columnName)
        {
            // If this is a float field, we get the string representation of the string. This causes some very strange
            // behavior in cases where we lose precision. This is also a problem with nulls.
            var dataType = (long)respondentRecord.Schema.Columns[columnName].ExtendedProperties["data_type"];

            // Doubles are formatted with 15 significant digits, so a value such as 0.1 + 0.2
            // exports as 0.3 rather than 0.30000000000000004.
            return dataType == DataType.Double
                ? respondentRecord.GetDouble(columnName).ToFriendlyString(15, null)
                : respondentRecord.GetNonNullString(columnName);
        }
    }
}
