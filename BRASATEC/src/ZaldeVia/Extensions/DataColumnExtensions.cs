/*
 * Builds a short type label for a data column: "Unique " when the column is unique, then Text for
 * strings, Integer for bool and the listed integer types, and Decimal for the rest.
 */
using System.Data;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class DataColumnExtensions
    {
        public static string DataTypeLabel(this DataColumn oColumn)
        {
            var sLabel = "";
            if (oColumn.Unique)
            {
                sLabel = "Unique ";
            }

            if (oColumn.DataType == typeof(string))
            {
                sLabel += "Text";
            }
            else if (oColumn.DataType == typeof(bool) ||
                oColumn.DataType == typeof(long) ||
                oColumn.DataType == typeof(int) ||
                oColumn.DataType == typeof(uint) ||
                oColumn.DataType == typeof(ulong) ||
                oColumn.DataType == typeof(long))
            {
                sLabel += "Integer";
            }
            else
            {
                // Any other type, such as double or DateTime, ends up here, so a unique double
                // column reads "Unique Decimal".
                sLabel += "Decimal";
            }

            return sLabel;
        }
    }
}
