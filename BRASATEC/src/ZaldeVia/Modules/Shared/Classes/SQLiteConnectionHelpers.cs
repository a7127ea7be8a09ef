/*
 * Builds SQLite connections and connection strings from a file path, with a tuned, journal-less
 * variant for the respondents data table; both connection methods first pass the path through
 * PathHelpers.GetUNCPath.
 */
using BRASATEC.Extensions.File.Core;
using System;
using System.Data.SQLite;

namespace BRASATEC.ZaldeVia.Modules.Shared.Classes
{
    public static class SQLiteConnectionHelpers
    {
        public static SQLiteConnection GetSqliteConnection(this string dataSource, bool isReadOnly)
        {
            dataSource = PathHelpers.GetUNCPath(dataSource);
            // The true argument makes System.Data.SQLite parse the connection string with the
            // framework's own parser.
            return new SQLiteConnection(new SQLiteConnectionStringBuilder {
                DataSource = dataSource,
                ReadOnly = isReadOnly,
            }.ConnectionString, true);
        }

        public static SQLiteConnection GetSqliteConnectionForRespondentsDataTable(string dataSource, bool isReadOnly)
        {
            dataSource = PathHelpers.GetUNCPath(dataSource);
            return new SQLiteConnection(GetSqliteConnectionStringForRespondentsDataTable(dataSource, isReadOnly), true);
        }

        public static string GetSqliteConnectionStringForRespondentsDataTable(string dataSource, bool isReadOnly)
        {
            // A path that already starts with two backslashes gets two more, so
            // \\server\share\x.db becomes \\\\server\share\x.db.
            if (dataSource.StartsWith("\\\\"))
            {
                dataSource = "\\\\" + dataSource;
            }

            // MaxPageCount is int.MaxValue minus 1 and PageSize is 65536, SQLite's largest page
            // size; with JournalMode Off there is no rollback journal, so a failure
            // mid-transaction can leave the file corrupt.
            return new SQLiteConnectionStringBuilder
            {
                DataSource = dataSource,
                ReadOnly = isReadOnly,
                MaxPageCount = 2147483646,
                CacheSize = 268435456,
                PageSize = 65536,
                JournalMode = SQLiteJournalModeEnum.Off,
                ["Count Changes"] = "Off"
            }.ConnectionString;
        }
    }
}
