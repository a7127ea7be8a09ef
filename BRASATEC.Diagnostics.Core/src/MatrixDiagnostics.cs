/*
 * Renders rectangular and jagged arrays as comma-separated rows, written to a UTF-8 file or
 * returned as a string. All matrix variants share one pattern: emit column 0, prefix each later
 * column with a comma, then end the row.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Diagnostics.Core
{
    [ExcludeFromCodeCoverage]
    public static class MatrixDiagnostics
    {
        /// <summary>
        /// Overwrites any existing strFile; with Encoding.UTF8 the StreamWriter writes a byte order
        /// mark first.
        /// </summary>
        public static void ToFile<T>(this T[,] matrix, string strFile)
        {
            using (var sw = new StreamWriter(strFile, false, Encoding.UTF8))
            {
                for (var row = 0; row < matrix.RowCount(); row++)
                {
                    sw.Write(matrix[row, 0]);
                    for (var col = 1; col < matrix.ColumnCount(); col++)
                    {
                        sw.Write(",{0}", matrix[row, col]);
                    }
                    sw.WriteLine();
                }
            }
        }

        public static void ToFile<T>(this T[][] matrix, string strFile)
        {
            using (var sw = new StreamWriter(strFile, false, Encoding.UTF8))
            {
                for (var row = 0; row < matrix.RowCount(); row++)
                {
                    sw.Write(matrix[row][0]);
                    for (var col = 1; col < matrix.ColumnCount(); col++)
                    {
                        sw.Write(",{0}", matrix[row][col]);
                    }
                    sw.WriteLine();
                }
            }
        }

        public static string FormatString<T>(this T[] array)
        {
            // Produces one line with no trailing newline, unlike the matrix overloads.
            return string.Join(",", array);
        }

        public static string FormatString<T>(this T[][] matrix)
        {
            var sb = new StringBuilder();
            for (var row = 0; row < matrix.RowCount(); row++)
            {
                sb.Append(matrix[row][0]);
                for (var col = 1; col < matrix.ColumnCount(); col++)
                {
                    sb.AppendFormat(",{0}", matrix[row][col]);
                }
                // AppendLine adds Environment.NewLine, so the result ends with a line break after
                // the last row.
                sb.AppendLine();
            }
            return sb.ToString();
        }

        public static string FormatString<T>(this T[,] matrix)
        {
            var sb = new StringBuilder();
            for (var row = 0; row < matrix.RowCount(); row++)
            {
                sb.Append(matrix[row, 0]);
                for (var col = 1; col < matrix.ColumnCount(); col++)
                {
                    sb.AppendFormat(",{0}", matrix[row, col]);
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
