/*
 * Tests whether a DataRow cell counts as empty, reading by index, name, column object or column
 * plus row version. A cell is empty when it is null/DBNull or its ToString() is the empty string.
 * NotEmpty is the exact negation.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Extensions.Core
{
    [ExcludeFromCodeCoverage]
    public static class DataRowExtensions
    {
        /// <summary>
        /// A whitespace-only string is not empty here, because only an exact "" matches.
        /// </summary>
        public static bool IsEmpty(this DataRow row, int columnIndex) { return row.IsNull(columnIndex) || row[columnIndex].ToString() == ""; }
        public static bool IsEmpty(this DataRow row, string columnName) { return row.IsNull(columnName) || row[columnName].ToString() == ""; }
        public static bool IsEmpty(this DataRow row, DataColumn column) { return row.IsNull(column) || row[column].ToString() == ""; }
        public static bool IsEmpty(this DataRow row, DataColumn column, DataRowVersion version) { return row.IsNull(column, version) || row[column, version].ToString() == ""; }

        public static bool NotEmpty(this DataRow row, int columnIndex) { return !row.IsNull(columnIndex) && row[columnIndex].ToString() != ""; }
        public static bool NotEmpty(this DataRow row, string columnName) { return !row.IsNull(columnName) && row[columnName].ToString() != ""; }
        public static bool NotEmpty(this DataRow row, DataColumn column) { return !row.IsNull(column) && row[column].ToString() != ""; }
        public static bool NotEmpty(this DataRow row, DataColumn column, DataRowVersion version) { return !row.IsNull(column, version) && row[column, version].ToString() != ""; }
    }
}
