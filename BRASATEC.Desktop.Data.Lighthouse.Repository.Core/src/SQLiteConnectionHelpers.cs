/*
 * Builds SQLite connections from a file path after passing it through PathHelpers.GetUNCPath. The
 * plain variant sets only the path and read-only mode; the respondent variant adds large page and
 * cache settings and turns journaling off.
 */
using System.Data.SQLite;
using BRASATEC.Extensions.File.Core;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Core
{
	public static class SQLiteConnectionHelpers
	{
		public static SQLiteConnection GetSqliteConnection(string dataSource, bool isReadOnly)
		{
			dataSource = PathHelpers.GetUNCPath(dataSource);

			var connectionStringBuilder = new SQLiteConnectionStringBuilder
			{
				DataSource = dataSource,
				ReadOnly = isReadOnly
			};

			// The true argument makes the framework parse the connection string.
			return new SQLiteConnection(connectionStringBuilder.ConnectionString, true);
		}

		public static SQLiteConnection GetSqliteConnectionForRespondentRepository(string dataSource, bool isReadOnly)
		{
			dataSource = PathHelpers.GetUNCPath(dataSource);
			return new SQLiteConnection(GetSqliteConnectionStringForRespondentRepository(dataSource, isReadOnly), true);
		}

		public static string GetSqliteConnectionStringForRespondentRepository(string dataSource, bool isReadOnly)
		{
			// A path starting with \\ gets two more, so \\server\share\a.db becomes
			// \\\\server\share\a.db.
			if (dataSource.StartsWith(@"\\"))
				dataSource = @"\\" + dataSource;

			var connectionStringBuilder = new SQLiteConnectionStringBuilder
			{
				DataSource = dataSource,
				ReadOnly = isReadOnly,
				MaxPageCount = int.MaxValue - 1,
				CacheSize = 256 * 1024 * 1024,
				PageSize = 64 * 1024,
				JournalMode = SQLiteJournalModeEnum.Off,
				["Count Changes"] = "Off"
			};

			return connectionStringBuilder.ConnectionString;
		}
	}
}
