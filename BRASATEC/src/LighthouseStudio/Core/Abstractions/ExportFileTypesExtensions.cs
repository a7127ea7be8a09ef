/*
 * Turns a flags value of export file types into file extensions. ToExtensions collects the
 * extension of each of five flags that HasFlag reports as set, in a fixed order, and joins them
 * with "; ". ToCount checks the same five flags and counts them.
 */
namespace LighthouseStudio.Core.Abstractions;

using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

[ExcludeFromCodeCoverage]
internal static class ExportFileTypesExtensions
{
    public static string ToExtensions(this ExportFileTypes fileTypes)
    {
        // Extensions are added in the order of the checks below, so a value combining Csv and
        // Excel2007 gives ".csv; .xlsx".
        var extensions = new List<string>();
        if (fileTypes.HasFlag(ExportFileTypes.Csv))
        {
            extensions.Add(".csv");
        }

        if (fileTypes.HasFlag(ExportFileTypes.Spss))
        {
            extensions.Add(".sav");
        }

        if (fileTypes.HasFlag(ExportFileTypes.Tab))
        {
            extensions.Add(".tab");
        }

        if (fileTypes.HasFlag(ExportFileTypes.Excel))
        {
            extensions.Add(".xls");
        }

        if (fileTypes.HasFlag(ExportFileTypes.Excel2007))
        {
            extensions.Add(".xlsx");
        }

        return string.Join("; ", extensions);
    }

    public static int ToCount(this ExportFileTypes fileTypes)
    {
        // The checks mirror ToExtensions one for one, so this count equals the number of
        // extensions that method joins for the same value.
        var count = 0;
        if (fileTypes.HasFlag(ExportFileTypes.Csv))
        {
            count++;
        }

        if (fileTypes.HasFlag(ExportFileTypes.Spss))
        {
            count++;
        }

        if (fileTypes.HasFlag(ExportFileTypes.Tab))
        {
            count++;
        }

        if (fileTypes.HasFlag(ExportFileTypes.Excel))
        {
            count++;
        }

        if (fileTypes.HasFlag(ExportFileTypes.Excel2007))
        {
            count++;
        }

        return count;
    }
}
