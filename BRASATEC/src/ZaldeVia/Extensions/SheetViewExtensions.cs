using System.Collections.Generic;
using System.Globalization;
using System.IO;
using FarPoint.Win.Spread;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Extensions for fpSpread framework
    /// </summary>
    public static class SheetViewExtensions
    {
        /// <summary>
        /// Writes every row of the sheet as comma-separated text, skipping the given column
        /// indexes.
        /// </summary>
        public static void WriteToCsv(this SheetView oSheet, string fileName, List<int> lstExcludedColumns = null)
        {
            using (var oWriter = new StreamWriter(fileName))
            {
                for (var j = 0; j < oSheet.RowCount; j++)
                {
                    // Reset per row so each line starts without a leading comma.
                    var strDelimiter = "";
                    for (var i = 0; i < oSheet.ColumnCount; i++)
                    {
                        if (lstExcludedColumns != null && lstExcludedColumns.Contains(i)) continue;
                        oWriter.Write(strDelimiter);

                        // Numeric cells are parsed with the current culture and written as
                        // numbers in the invariant culture, so the decimal separator never
                        // clashes with the field delimiter.
                        if (double.TryParse(oSheet.Cells[j, i].Value?.ToString(), out double dParsed))
                        {
                            oWriter.Write(dParsed.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            // Null cells become empty fields; other text goes through the CSV
                            // quoting helper.
                            oWriter.Write(oSheet.Cells[j, i].Value == null ? "" : FormatCsvValueHelpers.FormatCsvString(oSheet.Cells[j, i].Value.ToString()));
                        }
                        strDelimiter = ",";
                    }
                    oWriter.WriteLine();
                }
            }
        }
    }
}
