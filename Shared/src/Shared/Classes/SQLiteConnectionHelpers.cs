using System.Data.SQLite;
using Shared;
using Shared.FileHelpers;

namespace Shared.Classes
{
	public static class SQLiteConnectionHelpers
	{
		public static SQLiteConnection GetSqliteConnection(string dataSource, bool isReadOnly)
		{
			// The path is converted to UNC form before it goes into the connection string.
			dataSource = FileMethods.GetUNCPath(dataSource);
			SQLiteConnectionStringBuilder sqliteConnectionStringBuilder = new SQLiteConnectionStringBuilder
			{
				DataSource = dataSource,
				ReadOnly = isReadOnly
			};
			return new SQLiteConnection(sqliteConnectionStringBuilder.ConnectionString, true);
		}

		/// <summary>
		/// Returns an SqliteConnection object that should be used for all Respondents data table connections.
		/// </summary>
		/// <param name="dataSource">The data source.</param>
		/// <param name="isReadOnly">if set to <c>true</c> the connection is read only.</param>
		/// <returns>SqliteConnection.</returns>
		public static SQLiteConnection GetSqliteConnectionForRespondentsDataTable(string dataSource, bool isReadOnly)
		{
			dataSource = FileMethods.GetUNCPath(dataSource);
			// Tuned for large tables. With the journal off there is no rollback journal, so an
			// interrupted write cannot be rolled back.
			SQLiteConnectionStringBuilder sqliteConnectionStringBuilder = new SQLiteConnectionStringBuilder
			{
				DataSource = dataSource,
				ReadOnly = isReadOnly,
				MaxPageCount = 2147483646,
				CacheSize = 268435456,
				PageSize = 65536,
				JournalMode = SQLiteJournalModeEnum.Off,
				["Count Changes"] = "Off"
			};
			return new SQLiteConnection(sqliteConnectionStringBuilder.ConnectionString, true);
		}
	}
}
