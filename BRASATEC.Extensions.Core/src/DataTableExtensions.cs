/*
 * Reorders DataTable columns so that the named ones come first, in the order given.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Extensions.Core
{
    [ExcludeFromCodeCoverage]
    public static class DataTableExtensions
    {
        public static void SetColumnsOrder(this DataTable table, params string[] columnNames) => SetColumnsOrder(table, (IEnumerable<string>) columnNames);
        public static void SetColumnsOrder(this DataTable table, IEnumerable<string> columnNames)
        {
            var i = 0;
            foreach (var name in columnNames)
            {
                // Each named column moves to position i, pushing the others right. Columns A,B,C
                // with names C,A end as C,A,B.
                table.Columns[name].SetOrdinal(i);
                i++;
            }
        }
    }
}
