/*
 * Builds the DataTable schemas used for variables. These are a merged table keyed by name, a
 * segment table keyed by name with an isweight flag, and one table per segment variable that lists
 * its categories.
 */
using System;
using System.Data;

namespace BRASATEC.ZaldeVia.Classes
{
    class VariableTableManager
    {
        public const string MergedVariableTableName = "merged_vars";
        public const string SegmentVariableTableName = "segment_vars";
        public const string SegmentTablePrefix = "__";

        public static DataTable MakeMergedVariableTable()
        {
            var oVarTable = new DataTable(MergedVariableTableName);

            // Create columns on the variable table
            var pkcol = oVarTable.Columns.Add("name", typeof(string));
            // With the column unique, non-null and set as the primary key, adding a row with a
            // repeated or null name throws.
            pkcol.Unique = true;
            pkcol.AllowDBNull = false;

            // set the primary key column
            oVarTable.PrimaryKey = new[] { pkcol };
            return oVarTable;
        }

        public static DataTable MakeSegmentVariableTable()
        {
            var oVarTable = new DataTable(SegmentVariableTableName);
            var pkcol = oVarTable.Columns.Add("name", typeof(string));
            pkcol.Unique = true;
            pkcol.AllowDBNull = false;
            oVarTable.PrimaryKey = new[] { pkcol };
            oVarTable.Columns.Add("isweight", typeof(bool));
            return oVarTable;
        }

        public static DataTable MakeNamedSegmentTable(SegmentVariable oSegVar)
        {
            // The prefix marks per-segment tables; for example, a segment variable named age
            // yields a table named __age.
            var oVarTable = new DataTable(SegmentTablePrefix + oSegVar.Name);
            oVarTable.Columns.Add("filter", typeof(string));
            // The value column takes the segment variable's own data type, so each category value
            // must convert to it when its row is added.
            oVarTable.Columns.Add("value", oSegVar.DataType);

            // Load mode suspends notifications and index upkeep until EndLoadData. In between,
            // each category becomes one row holding its key as the filter and its value.
            oVarTable.BeginLoadData();
            foreach (var scat in oSegVar.Categories)
            {
                oVarTable.Rows.Add(new Object[] { scat.Key, scat.Value });
            }
            oVarTable.EndLoadData();

            return oVarTable;
        }
    }
}
