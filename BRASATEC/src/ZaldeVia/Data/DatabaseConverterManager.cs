/*
 * Converts an older respondent database into the current repository layout and then runs each
 * repository's own version upgrade. Convert falls back to the "_data.sqlite" file name when
 * needed, then tries each stage in order: the oldest .sqlite layout is rebuilt into a new .db3
 * file, an 8.3 layout (info and columnmap tables) is rebuilt in place, an 8.4 version record is
 * reset to per-repository keys, and Upgrade runs last. Both rebuild paths move the old file to a
 * temp path, create the empty 8.4 schema with CreateFile8Dot4, then add columns before rows
 * through the respondents repository. ShouldConvert makes the same format checks without
 * converting, so the user can be asked first. The 8.3 path shares its open source connection
 * through _oldConnection.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Core;
using BRASATEC.Extensions.Comparers;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Data
{
	/// <summary>
	/// Depends on four injected collaborators: the upgradable repositories, the connection used for
	/// version transactions, the respondents repository that receives converted columns and rows,
	/// and the properties repository that holds version keys.
	/// </summary>
	public class DatabaseConverterManager
	{
		/// <summary>
		/// Numeric codes stored in the 8.3 columnmap table; ConvertFrom8Dot3 reads the data_type
		/// byte and matches it against the Type constants to choose the new column type.
		/// </summary>
		private static class RespondentDatabaseTypeConstants
		{
			public static class VarType
			{
				public const int ZaldeVia = 0;
				public const int Merged = 1;
				public const int Segment = 2;
				public const int Weight = 3;
			}

			public const byte TypeSbyte = 0;
			public const byte TypeByte = 1;
			public const byte TypeShort = 2;
			public const byte TypeUShort = 3;
			public const byte TypeInt = 4;
			public const byte TypeUInt = 5;
			public const byte TypeLong = 6;
			public const byte TypeULong = 7;
			public const byte TypeChar = 8;
			public const byte TypeFloat = 9;
			public const byte TypeDouble = 10;
			public const byte TypeDecimal = 11;
			public const byte TypeBool = 12;
			public const byte TypeString = 13;
			public const byte TypeBlob = 14;
		}

		// General
		private const string SelectTablesCommandText = "SELECT name FROM sqlite_master WHERE type='table' AND name!='sqlite_sequence'";

		/// <summary>
		/// The properties key is case-insensitive and unique, so each version key can occur only
		/// once in a new file.
		/// </summary>
		private const string Properties8Dot4Schema = "CREATE TABLE IF NOT EXISTS properties (key TEXT COLLATE NOCASE NOT NULL UNIQUE PRIMARY KEY, value TEXT COLLATE NOCASE)";
		/// <summary>
		/// One row per respondent, keyed by respondent number, with the respondent's data in a
		/// single blob.
		/// </summary>
		private const string FieldData8Dot4Schema = "CREATE TABLE IF NOT EXISTS field_data (sys_RespNum INTEGER NOT NULL UNIQUE PRIMARY KEY, data BLOB)";

		// 8.3 columnmap -> 8.4 column_map
		private const string CreateColumnMap8Dot4TableCommandText = "CREATE TABLE IF NOT EXISTS column_map (column_id INTEGER NOT NULL UNIQUE PRIMARY KEY, column_name TEXT COLLATE NOCASE NOT NULL UNIQUE, ordinal INTEGER UNIQUE NOT NULL, data_type INTEGER NOT NULL, variable_type INTEGER NOT NULL)";
		/// <summary>
		/// Each category row points at a column in column_map through its foreign key.
		/// </summary>
		private const string CreateSegmentAndCategoryValues8Dot4TableCommandText = "CREATE TABLE IF NOT EXISTS segment_and_category_values (column_id INTEGER NOT NULL, value TEXT COLLATE NOCASE, label TEXT COLLATE NOCASE, FOREIGN KEY(column_id) REFERENCES column_map(column_id))";
		/// <summary>
		/// The index covers the column and label pair used to look up categories.
		/// </summary>
		private const string SegmentAndCategoryValues8Dot4TableIndexCommandText = "CREATE INDEX IF NOT EXISTS segment_and_category_index1 ON segment_and_category_values (column_id, label)";
		private const string SegmentAndCategoryValuesIndexName = "segment_and_category_index1";
		private const string TypeColumnName = "type";
		private const string NameColumnName = "name";
		private const string SqLiteMasterTableName = "sqlite_master";
		private const string SqLiteMasterTableTypeColumnTableValue = "'table'";
		private const string NameColumnSqLiteSequenceValue = "'sqlite_sequence'";

		// 8.3.* Converter.
		private const string SelectColumnMapCommandText = "SELECT column_map_id,name,variable_type,data_type FROM columnmap ORDER BY ordinal";
		/// <summary>
		/// 8.3 files record in info how many data1..dataN tables hold respondent columns.
		/// </summary>
		private const string SelectNumberOfTablesCommandText = "SELECT number_of_datatables FROM info";
		/// <summary>
		/// Placeholder {0} is the data table number and {1} is the sequential respondent number of
		/// the row taken from data1.
		/// </summary>
		private const string SelectFromDataIWhereRespRecSequentialRespNumCommandTextFormat = "SELECT * FROM data{0} WHERE sys_SequentialRespNum={1}";
		private const string SelectFromData1CommandText = "SELECT * FROM data1";
		/// <summary>
		/// The column_map_id value is appended straight to the end of this text, so it must be the
		/// last part of the query.
		/// </summary>
		private const string SelectLabelValueWhereColumnMapIdCommandText = "SELECT label,value FROM segment_and_category_values WHERE column_map_id=";

		//SQLite Converter
		private const string SelectFromTableCommandText = "SELECT * FROM ";
		/// <summary>
		/// Thrown by ConvertFromSQLite when, after helper tables are removed and the rest are
		/// sorted, the first table is not t1.
		/// </summary>
		private const string BadFirstTableErrorMessage = "First non-variable table was not t1.";
		/// <summary>
		/// Placeholder {0} receives a table name already quoted by QuoteIdentifier, and {1}
		/// receives the sequential respondent number.
		/// </summary>
		private const string SelectFromTableWhereRespRecSequentialRespNumClauseCommandTextFormat = "SELECT * FROM {0} WHERE sys_SequentialRespNum={1}";
		private const string PragmaTableInfoCommandTextFormat = "PRAGMA table_info({0})";

		// Common.
		private const string InsertProperties8Dot4CommandText = "INSERT INTO properties (key, value) VALUES(?, ?)";
		private const string TableInfoPragmaCommand = "table_info";
		private const string PropertiesTableName = "properties";
		private const string AltColumnMapTableName = "columnmap";
		private const string ColumnMapTableName = "column_map";
		private const string InfoTableName = "info";
		private const string DataTableNamePrefix = "data";
		private const string T1TableName = "t1";
		private const string SegmentAndCategoryValuesTableName = "segment_and_category_values";
		private const string SegmentVariablesTableName = "segment_vars";
		private const string MergedVariablesTableName = "merged_vars";
		/// <summary>
		/// Each segment variable in the oldest layout keeps its categories in a table named with
		/// this prefix followed by the variable name.
		/// </summary>
		private const string VariableTableNamePrefix = "__";
		private const string FieldDataTableName = "field_data";
		private const string DataColumnName = "data";
		private const string TypeColumnIntegerValue = "INTEGER";
		private const string TypeColumnNumericValue = "NUMERIC";
		private const string TypeColumnDoubleValue = "DOUBLE";
		private const string TypeColumnTextValue = "TEXT";
		private const string ColumnMapIdColumnName = "column_map_id";
		private const string ColumnIdColumnName = "column_id";
		private const string ColumnNameColumnName = "column_name";
		private const string NumberOfDataTablesColumnName = "number_of_datatables";
		private const string DataTypeColumnName = "data_type";
		private const string VariableTypeColumnName = "variable_type";
		private const string OrdinalColumnName = "ordinal";
		private const string LabelColumnName = "label";
		private const string ValueColumnName = "value";
		private const string KeyColumnName = "key";
		/// <summary>
		/// 8.3 data tables name their columns "var" followed by the columnmap id; ConvertFrom8Dot3
		/// builds its lookup keys the same way from a literal.
		/// </summary>
		private const string IndexMapperKeyPrefix = "var";
		private const string SchemaVersion8Dot4Key = "schema_version";
		private const string DataSchemaVersion8Dot4Key = "data_schema_version";
		private const string LighthouseVersionKey = "lighthouse_version";
		/// <summary>
		/// These two versions and the version text below are the three rows CreateFile8Dot4 writes
		/// into properties.
		/// </summary>
		private const long SchemaVersion8Dot4 = 1;
		private const long DataSchemaVersion8Dot4 = 1;
		private const string ZaldeViaVersion8Dot4Value = "8_4_0";
		/// <summary>
		/// The respondent database file is named after the project label plus this suffix, with
		/// extension .db3 for the current file and .sqlite for the oldest one.
		/// </summary>
		private const string DatabaseFileNameSuffix = "_data";

		/// <summary>
		/// Passed as the third argument of AddColumn, in the same slot where 0 marks a plain column
		/// and 1 marks the respondent number column. These are not the 8.3 codes 1 to 3 that
		/// Add8Dot3Converted switches on.
		/// </summary>
		private const int MergedColumnVariableType = 2;
		private const int SegmentColumnVariableType = 3;
		private const int WeightColumnVariableType = 4;

		private readonly IEnumerable<IRepository> _repositories;
		private readonly IRepositoryConnection _connection;
		private readonly IRespondentsRepository _respondentsColumnRepository;
		private readonly IPropertiesRepository _propertiesRepository;
		/// <summary>
		/// Set only while ConvertFrom8Dot3 has the moved-aside 8.3 file open, so Add8Dot3Converted
		/// can read category rows from it; outside that using block it refers to a closed
		/// connection.
		/// </summary>
		private SQLiteConnection _oldConnection;

		public DatabaseConverterManager(IEnumerable<IRepository> repositories, IRepositoryConnection connection, IRespondentsRepository respondentsColumnRepository, IPropertiesRepository propertiesRepository)
		{
			_repositories = repositories;
			_connection = connection;
			_respondentsColumnRepository = respondentsColumnRepository;
			_propertiesRepository = propertiesRepository;
		}

		/// <summary>
		/// Returns true when the project may go ahead, false when a type-2 project has no usable
		/// database file, and throws ProjectConversionCanceledException when the user declines a
		/// needed conversion. Type-1 project files return true after the version check alone. For
		/// type 2, a .sqlite file always prompts, and a .db3 file prompts for the 8.3 or 8.4 layout
		/// or, otherwise, when at least one repository needs an upgrade. Any other extension
		/// returns true without prompting, and unknown project file types throw.
		/// </summary>
		public bool ShouldConvert(string databaseFileName, string projectFileName, IProjectConversion projectConversion)
		{
			// studyPath holds the base name of the given file without its extension; together with
			// its folder it is used to build the fallback .sqlite name.
			var studyPath = Path.GetFileNameWithoutExtension(databaseFileName);
			var projectDir = Path.GetDirectoryName(databaseFileName)?.TrimEnd(Path.DirectorySeparatorChar);
			try
			{
				var (fileType, version) = StudyFile.ReadVersions(projectFileName);
				switch (fileType)
				{
					case 1:
						StudyFile.CheckFileVersion(projectConversion, LighthouseApplicationSingleton.Instance.Version, version, projectFileName);
						return true;

					case 2:
						{
							StudyFile.CheckFileVersion(projectConversion, LighthouseApplicationSingleton.Instance.Version, version, projectFileName);
							var databaseFileInfo = new FileInfo(databaseFileName);
							// A missing or zero-length file counts as absent, so the older .sqlite
							// name is tried next.
							if (!databaseFileInfo.Exists || databaseFileInfo.Length <= 0)
							{
								databaseFileName = GetOldDatabaseFilename(projectDir, studyPath);
								databaseFileInfo = new FileInfo(databaseFileName);
								if (!databaseFileInfo.Exists || databaseFileInfo.Length <= 0)
								{
									return false;
								}
							}

							switch (Path.GetExtension(databaseFileName))
							{
								case ".sqlite":
									projectConversion.AddConversionNote("The local data file format has changed and you will not be able to open it in previous versions of Lighthouse Studio.");
									if (!projectConversion.ShouldConvert(projectFileName, version.ToString()))
									{
										throw new ProjectConversionCanceledException();
									}

									break;

								case ".db3":
									if (Is8Dot3DatabaseFormat(databaseFileName) || Is8Dot4RespondentDatabaseFormat())
									{
										projectConversion.AddConversionNote("The local data file format has changed and you will not be able to open it in previous versions of Lighthouse Studio.");
										if (!projectConversion.ShouldConvert(projectFileName, version.ToString()))
										{
											throw new ProjectConversionCanceledException();
										}
									}
									else
									{
										// Only the first repository that reports it needs an
										// upgrade triggers the note and the prompt; the break
										// stops a second prompt for the same file.
										foreach (var repository in _repositories)
										{
											var versionKey = repository.VersionKey;
											var persistedVersion = _propertiesRepository.GetPropertyOrDefault(versionKey, 0L);
											if (!repository.ShouldUpgrade(persistedVersion))
											{
												continue;
											}

											projectConversion.AddConversionNote("The local data file format has changed and you will not be able to open it in previous versions of Lighthouse Studio.");
											if (!projectConversion.ShouldConvert(projectFileName, version.ToString()))
											{
												throw new ProjectConversionCanceledException();
											}

											break;
										}
									}

									break;
							}

							return true;
						}
				}

				throw new Exception("Invalid project file version.");
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// A missing file with no .sqlite fallback, or a file whose extension is neither .sqlite
		/// nor .db3, returns without doing anything. The stages after the switch run in a fixed
		/// order, and each one checks for itself whether it applies, so a file can pass through
		/// more than one.
		/// </summary>
		public void Convert(ILighthouseProject lighthouseProject, string databaseFileName)
		{
			if (!File.Exists(databaseFileName))
			{
				databaseFileName = GetOldDatabaseFilename(lighthouseProject.GetProjectFolder(false), lighthouseProject.GetProjectLabel());
				if (!File.Exists(databaseFileName))
				{
					return;
				}
			}

			var extension = Path.GetExtension(databaseFileName);
			switch (extension)
			{
				case ".sqlite":
					ConvertFromSQLite(databaseFileName);
					// ConvertFromSQLite writes its output next to the old file with the extension
					// changed to .db3; the remaining stages go on from the project's "_data.db3"
					// path.
					databaseFileName = Path.Combine(lighthouseProject.GetProjectFolder(false), lighthouseProject.GetProjectLabel() + DatabaseFileNameSuffix + ".db3");
					break;

				case ".db3":
					break;

				default:
					return;
			}

			// The 8.3 check runs on the .db3 path, so it also sees a file just produced from
			// .sqlite; that file has no info or columnmap tables and so does not qualify.
			if (Is8Dot3DatabaseFormat(databaseFileName))
			{
				ConvertFrom8Dot3(databaseFileName);
			}

			// CreateFile8Dot4 writes schema_version, so a file produced by either rebuild also
			// carries that key in its own properties table.
			if (Is8Dot4RespondentDatabaseFormat())
			{
				ConvertVersioning();
			}

			try
			{
				Upgrade();
			}
			catch (Exception e)
			{
				// The failure is logged with a timestamp and rethrown, so the caller still sees
				// the original exception.
				System.Diagnostics.Trace.WriteLine($"{DateTime.Now} - Exception occurred during upgrade database:\n\n {e}");
				throw;
			}
		}

		/// <summary>
		/// Returns false for a missing or empty file without opening it. Otherwise it lists the
		/// user tables and returns true only when both info and columnmap are present.
		/// </summary>
		private bool Is8Dot3DatabaseFormat(string oldDatabaseFilename)
		{
			var databaseFileInfo = new FileInfo(oldDatabaseFilename);
			if (!databaseFileInfo.Exists || databaseFileInfo.Length == 0)
			{
				return false;
			}

			using (var oldConnection = SQLiteConnectionHelpers.GetSqliteConnection(oldDatabaseFilename, false))
			{
				oldConnection.Open();
				using (var oldCommand = oldConnection.CreateCommand())
				{
					oldCommand.CommandText = SelectTablesCommandText;
					var tableNames = new HashSet<string>();
					using (var reader = oldCommand.ExecuteReader())
					{
						while (reader.Read())
						{
							tableNames.Add(reader.GetString(0));
						}
					}

					if (tableNames.Contains(InfoTableName) && tableNames.Contains(AltColumnMapTableName))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Does not open a file; it asks the injected properties repository whether the
		/// schema_version key is stored.
		/// </summary>
		private bool Is8Dot4RespondentDatabaseFormat()
		{
			if (_propertiesRepository.ContainsProperty(SchemaVersion8Dot4Key))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Refuses to overwrite: throws if the file already exists. All tables, the index and the
		/// three version rows are created in one transaction, so a failure before Commit leaves
		/// none of them behind.
		/// </summary>
		private void CreateFile8Dot4(string filename)
		{
			if (!File.Exists(filename))
			{
				using (var connection = SQLiteConnectionHelpers.GetSqliteConnectionForRespondentRepository(filename, false))
				{
					connection.Open();
					using (var command = connection.CreateCommand())
					using (var transaction = connection.BeginTransaction())
					{
						command.Transaction = transaction;

						command.CommandText = Properties8Dot4Schema;
						command.ExecuteNonQuery();

						command.CommandText = InsertProperties8Dot4CommandText;
						// The two unnamed parameters bind in order to the two "?" placeholders and
						// are reused for each of the three property rows.
						command.Parameters.Add(null, DbType.String);
						command.Parameters.Add(null, DbType.String);

						command.Parameters[0].Value = SchemaVersion8Dot4Key;
						command.Parameters[1].Value = SchemaVersion8Dot4;
						command.ExecuteNonQuery();

						command.Parameters[0].Value = DataSchemaVersion8Dot4Key;
						command.Parameters[1].Value = DataSchemaVersion8Dot4;
						command.ExecuteNonQuery();

						command.Parameters[0].Value = LighthouseVersionKey;
						command.Parameters[1].Value = ZaldeViaVersion8Dot4Value;
						command.ExecuteNonQuery();

						command.CommandText = CreateColumnMap8Dot4TableCommandText;
						command.ExecuteNonQuery();

						command.CommandText = CreateSegmentAndCategoryValues8Dot4TableCommandText;
						command.ExecuteNonQuery();

						command.CommandText = SegmentAndCategoryValues8Dot4TableIndexCommandText;
						command.ExecuteNonQuery();

						command.CommandText = FieldData8Dot4Schema;
						command.ExecuteNonQuery();

						transaction.Commit();
					}

					connection.ReleaseMemory();
				}
			}
			else
			{
				throw new Exception("The file " + filename + " cannot be created because it already exists.");
			}
		}

		/// <summary>
		/// Handles the oldest layout: one or more data tables t1, t2 and so on, plus optional
		/// merged_vars, segment_vars and "__"-prefixed category tables. Missing or empty files are
		/// ignored. The original file is moved to a temp path and read from there, and the new 8.4
		/// file is created beside the original's location.
		/// </summary>
		private void ConvertFromSQLite(string oldDatabaseFilename)
		{
			// Lighthouse 8.2 and earlier databases
			var databaseFileInfo = new FileInfo(oldDatabaseFilename);
			if (!databaseFileInfo.Exists || databaseFileInfo.Length == 0)
			{
				return;
			}

			// GetTempFileName creates an empty file, so it is deleted first; otherwise MoveTo
			// would fail because the destination already exists.
			var tempFile = Path.GetTempFileName();
			if (File.Exists(tempFile))
			{
				File.Delete(tempFile);
			}

			databaseFileInfo.MoveTo(tempFile);

			using (var oldConnection = SQLiteConnectionHelpers.GetSqliteConnection(tempFile, false))
			{
				oldConnection.Open();

				var newFile = Path.ChangeExtension(oldDatabaseFilename, ".db3");
				CreateFile8Dot4(newFile);

				using (var command = oldConnection.CreateCommand())
				{
					var tableNames = GetSQLiteTables(command);

					// The merged and segment readers remove their helper tables from tableNames,
					// so only respondent data tables are left to sort and convert.
					var oldMergedVars = GetSQLiteMergedVars(command, tableNames);

					var oldSegmentVariables = GetSQLiteSegmentVariables(command, tableNames);

					var sortedTables = tableNames.OrderBy(x => x, new NaturalStringComparer()).ToArray();

					// Columns are added before any rows so the respondents repository knows its
					// ColumnCount, which ConvertSQLiteRows uses to size each row.
					ConvertSQLiteColumns(command, oldMergedVars, oldSegmentVariables, sortedTables);

					if (sortedTables[0] != DatabaseConverterManager.T1TableName)
					{
						throw new DataException(BadFirstTableErrorMessage);
					}

					ConvertSQLiteRows(oldConnection, command, sortedTables);
				}
			}
		}

		/// <summary>
		/// Builds each respondent by reading a t1 row and then the matching row from every later
		/// table, appending values in the same table and column order used to add the columns. Rows
		/// are sent inside one bulk-insert Begin/End pair.
		/// </summary>
		private void ConvertSQLiteRows(SQLiteConnection oldConnection, SQLiteCommand command, string[] sortedTables)
		{
			_respondentsColumnRepository.BeginBulkInsertRespondent();

			command.CommandText = SelectFromTableCommandText + T1TableName;
			// One buffer is reused for every respondent, and each column's value is written into
			// it in place.
			var currentRow = new string[_respondentsColumnRepository.ColumnCount];
			using (var oldReader = command.ExecuteReader())
			using (var oldTableCommand = oldConnection.CreateCommand())
			{
				while (oldReader.Read())
				{
					// Column 0 of each table is the sequential respondent number; it is used as
					// the join key and is not copied into the row.
					var sequential = oldReader.GetInt64(0);
					var i = 0;
					for (var j = 1; j < oldReader.FieldCount; j++)
					{
						currentRow[i++] = GetValueToConvert(oldReader, j);
					}

					foreach (var table in sortedTables.Skip(1))
					{
						oldTableCommand.CommandText = string.Format(SelectFromTableWhereRespRecSequentialRespNumClauseCommandTextFormat,
							QuoteIdentifier(table), sequential);
						using (var additionalReader = oldTableCommand.ExecuteReader())
						{
							while (additionalReader.Read())
							{
								for (var j = 1; j < additionalReader.FieldCount; j++)
								{
									currentRow[i++] = GetValueToConvert(additionalReader, j);
								}
							}
						}
					}

					// The first copied column must hold the respondent number as integer text,
					// because long.Parse throws on null or non-numeric input.
					_respondentsColumnRepository.AddRespondent(null, long.Parse(currentRow[0]), currentRow);
				}
			}

			_respondentsColumnRepository.EndBulkInsertRespondent();
		}

		private void ConvertSQLiteColumns(SQLiteCommand command, HashSet<string> oldMergedVars, Dictionary<string, SegmentVariable> oldSegmentVariables, string[] sortedTables)
		{
			foreach (var table in sortedTables)
			{
				command.CommandText = string.Format(PragmaTableInfoCommandTextFormat, QuoteIdentifier(table));
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						AddSQLiteConvertedColumn(reader, oldMergedVars, oldSegmentVariables);
					}
				}
			}
		}

		/// <summary>
		/// Reads segment_vars (name, is-weight flag) into a dictionary keyed case-insensitively, so
		/// a later duplicate name replaces an earlier one. Then, for each variable, it reads the
		/// "__" table as label and value pairs. DataType ends up as the runtime type of the last
		/// value read.
		/// </summary>
		private Dictionary<string, SegmentVariable> GetSQLiteSegmentVariables(SQLiteCommand command, HashSet<string> tableNames)
		{
			var oldSegmentVariables = new Dictionary<string, SegmentVariable>(StringComparer.OrdinalIgnoreCase);
			if (tableNames.Contains(SegmentVariablesTableName))
			{
				command.CommandText = "SELECT * FROM " + SegmentVariablesTableName;

				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						var segmentVariable = new SegmentVariable
						{
							Name = reader.GetString(0),
							IsWeight = reader.GetBoolean(1)
						};
						oldSegmentVariables[segmentVariable.Name] = segmentVariable;
					}
				}

				foreach (var sv in oldSegmentVariables.Values)
				{
					command.CommandText = SelectFromTableCommandText + QuoteIdentifier(VariableTableNamePrefix + sv.Name);
					// The category table is taken out of tableNames, ignoring case, so it is never
					// treated as a respondent data table.
					tableNames.RemoveWhere(t => string.Equals(t, VariableTableNamePrefix + sv.Name, StringComparison.OrdinalIgnoreCase));

					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							sv.DataType = reader[1].GetType();
							var value = (ValueType)reader[1];
							sv.Categories.Add(new KeyValuePair<string, ValueType>(reader.GetString(0), value));
						}
					}
				}
			}

			// Removed whether or not it existed, so a later lookup never finds it among the data
			// tables.
			tableNames.Remove(SegmentVariablesTableName);

			return oldSegmentVariables;
		}

		/// <summary>
		/// Collects merged variable names from column 0 of merged_vars. Unlike the segment
		/// dictionary, this set compares names case-sensitively.
		/// </summary>
		private HashSet<string> GetSQLiteMergedVars(SQLiteCommand command, HashSet<string> tableNames)
		{
			var oldMergedVars = new HashSet<string>();
			if (tableNames.Contains(MergedVariablesTableName))
			{
				command.CommandText = SelectFromTableCommandText + MergedVariablesTableName;

				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						oldMergedVars.Add(reader.GetString(0));
					}
				}
			}

			tableNames.Remove(MergedVariablesTableName);

			return oldMergedVars;
		}

		private HashSet<string> GetSQLiteTables(SQLiteCommand command)
		{
			command.CommandText = SelectTablesCommandText;
			var tableNames = new HashSet<string>();
			using (var reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					tableNames.Add(reader.GetString(0));
				}
			}

			return tableNames;
		}

		private void AddSQLiteConvertedColumn(IDataRecord reader,
												ICollection<string> oldMergedVars,
												IDictionary<string, SegmentVariable> oldSegmentVariables)
		{
			var indentity = 0;
			var name = reader.GetString(reader.GetOrdinal(NameColumnName));
			var databaseType = reader.GetString(reader.GetOrdinal("type"));
			var notNull = reader.GetInt64(reader.GetOrdinal("notnull"));

			Type type;
			switch (databaseType)
			{
				case TypeColumnIntegerValue:
					type = typeof(long);
					break;

				case TypeColumnNumericValue:
					type = typeof(bool);
					break;

				case TypeColumnDoubleValue:
					type = typeof(double);
					break;

				case TypeColumnTextValue:
					type = typeof(string);
					break;

				default:
					type = typeof(string);
					break;
			}

			switch (name)
			{
				case RespondentRepositoryColumnNameConstants.SequentialRespNumName:
					return;

				case RespondentRepositoryColumnNameConstants.RespNumName:
					indentity = 1;
					break;

				default:
					if (oldMergedVars.Contains(name))
					{
						var mergedType = MergedVariableType.Text;
						// Any of the three numeric declared types makes the merged variable
						// Continuous; all other declared types leave it as Text.
						if (databaseType == TypeColumnIntegerValue
							|| databaseType == TypeColumnNumericValue
							|| databaseType == TypeColumnDoubleValue)
						{
							mergedType = MergedVariableType.Continuous;
						}

						var mergedVariable = new MergedVariable
						{
							DataType = type,
							Name = name,
							VariableType = mergedType
						};
						AddVariable(mergedVariable, MergedColumnVariableType, mergedVariable.VariableType == MergedVariableType.Categorical);
						return;
					}

					if (oldSegmentVariables.ContainsKey(name))
					{
						var segmentVariable = oldSegmentVariables[name];
						// Segment variables always have their categories written, with the weight
						// flag choosing between the weight and segment codes.
						AddVariable(segmentVariable, segmentVariable.IsWeight ? WeightColumnVariableType : SegmentColumnVariableType, true);
						return;
					}

					break;
			}

			var column2 = new DataColumn(name, type);
			// AllowDBNull is set false only when the column is declared NOT NULL.
			column2.AllowDBNull = notNull != 1;
			_respondentsColumnRepository.AddColumn(null, column2, indentity, null);
		}

		/// <summary>
		/// Adds a column named and typed from the variable, passing variableType in the AddColumn
		/// slot that plain columns use for identity. When categories are requested, the delete runs
		/// before the insert.
		/// </summary>
		private void AddVariable(AnalysisVariable variable, int variableType, bool shouldUpdateVariableCategories)
		{
			var newColumn = new DataColumn(variable.Name, variable.DataType);
			_respondentsColumnRepository.AddColumn(null, newColumn, variableType, null);
			if (shouldUpdateVariableCategories)
			{
				_respondentsColumnRepository.DeleteVariableCategories(null, null, 0, variable);
				_respondentsColumnRepository.InsertVariableCategories(null, null, 0, variable);
			}
		}

		/// <summary>
		/// Rebuilds an 8.3 file in place: the original is moved to a temp path and a new 8.4 file
		/// is created at the original name. Columns come from columnmap in ordinal order; rows come
		/// from data1 joined by sequential number to data2..dataN. No rows are copied when info
		/// reports zero tables or has no row.
		/// </summary>
		private void ConvertFrom8Dot3(string databaseFileName)
		{
			var tempFile = Path.GetTempFileName();
			if (File.Exists(tempFile))
			{
				File.Delete(tempFile);
			}

			// We need to move the original DB file to the tempFile, since we are 
			// now going to create the new database in its place.
			File.Move(databaseFileName, tempFile);
			using (var oldConnection = SQLiteConnectionHelpers.GetSqliteConnection(tempFile, false))
			{
				oldConnection.Open();

				_oldConnection = oldConnection;
				CreateFile8Dot4(databaseFileName);

				var numDataTables = 0L;
				using (var oldTableCommand = oldConnection.CreateCommand())
				{
					// Zero is passed as the fallback, returned when info has no row.
					numDataTables = Get8Dot3NumberOfDataTables(numDataTables, oldTableCommand);

					var columnIdToIndexMap = new Dictionary<string, int>();

					oldTableCommand.CommandText = SelectColumnMapCommandText;
					using (var reader = oldTableCommand.ExecuteReader())
					{
						var colIndex = 0;
						while (reader.Read())
						{
							var id = System.Convert.ToInt64(reader[0]);
							// Column map id 1 is skipped and gets no index, so the remaining
							// columns are numbered from 0 in ordinal order.
							if (id != 1)
							{
								var name = reader.GetString(1);
								var variableType = reader.GetByte(2);
								var databaseType = reader.GetByte(3);

								// Example: ids 1, 5 and 7 in ordinal order give var5 index 0 and
								// var7 index 1; data table columns are later placed by looking up
								// their names here.
								columnIdToIndexMap["var" + id.ToString()] = colIndex++;

								var mergedType = MergedVariableType.Text;
								Type type;
								switch (databaseType)
								{
									case RespondentDatabaseTypeConstants.TypeSbyte:
									case RespondentDatabaseTypeConstants.TypeByte:
									case RespondentDatabaseTypeConstants.TypeShort:
									case RespondentDatabaseTypeConstants.TypeUShort:
									case RespondentDatabaseTypeConstants.TypeInt:
									case RespondentDatabaseTypeConstants.TypeUInt:
									case RespondentDatabaseTypeConstants.TypeLong:
									case RespondentDatabaseTypeConstants.TypeULong:
										type = typeof(long);
										// Integer and bool types make merged variables
										// Categorical, floating types make them Continuous, and
										// text types leave them as Text.
										mergedType = MergedVariableType.Categorical;
										break;

									case RespondentDatabaseTypeConstants.TypeBool:
										mergedType = MergedVariableType.Categorical;
										type = typeof(bool);
										break;

									case RespondentDatabaseTypeConstants.TypeChar:
									case RespondentDatabaseTypeConstants.TypeString:
									case RespondentDatabaseTypeConstants.TypeBlob:
										type = typeof(string);
										break;

									case RespondentDatabaseTypeConstants.TypeFloat:
									case RespondentDatabaseTypeConstants.TypeDouble:
									case RespondentDatabaseTypeConstants.TypeDecimal:
										mergedType = MergedVariableType.Continuous;
										type = typeof(double);
										break;

									default:
										type = typeof(string);
										break;
								}

								Add8Dot3Converted(variableType, name, type, mergedType, id);
							}
						}
					}

					if (numDataTables > 0)
					{
						var currentRow = new string[_respondentsColumnRepository.ColumnCount];
						oldTableCommand.CommandText = SelectFromData1CommandText;
						_respondentsColumnRepository.BeginBulkInsertRespondent();

						using (var tableCommand = oldConnection.CreateCommand())
						using (var reader = oldTableCommand.ExecuteReader())
						{
							while (reader.Read())
							{
								var sequential = System.Convert.ToInt64(reader[0]);

								int ordinal;
								for (int i = 1; i < reader.FieldCount; i++)
								{
									// Every data column name after the first must be a key in the
									// map; a name not found in it throws KeyNotFoundException.
									ordinal = columnIdToIndexMap[reader.GetName(i)];
									currentRow[ordinal] = GetValueToConvert(reader, i);
								}

								// Tables 2 through numDataTables are joined on the sequential
								// number from data1, and their values land at the mapped indexes
								// in the same row buffer.
								for (var i = 2; i <= numDataTables; i++)
								{
									tableCommand.CommandText =
										string.Format(SelectFromDataIWhereRespRecSequentialRespNumCommandTextFormat, i, sequential);
									using (var extraDataTableReader = tableCommand.ExecuteReader())
									{
										while (extraDataTableReader.Read())
										{
											for (var j = 1; j < extraDataTableReader.FieldCount; j++)
											{
												ordinal = columnIdToIndexMap[extraDataTableReader.GetName(j)];
												currentRow[ordinal] = GetValueToConvert(extraDataTableReader, j);
											}
										}
									}
								}

								// Index 0 comes from the first non-skipped columnmap entry and
								// must hold the respondent number as integer text.
								_respondentsColumnRepository.AddRespondent(null, long.Parse(currentRow[0]), currentRow);
							}
						}

						_respondentsColumnRepository.EndBulkInsertRespondent();
					}
				}
			}
		}

		/// <summary>
		/// variableType is the 8.3 columnmap code: 0 is a plain column (identity 1 only for the
		/// respondent number column), 1 is a merged variable, and 2 or 3 is a segment or weight
		/// variable. Any other code is added as a plain column with identity 0. Category rows are
		/// read through _oldConnection, so this must run while ConvertFrom8Dot3 holds that
		/// connection open.
		/// </summary>
		private void Add8Dot3Converted(byte variableType, string name, Type newDataType, MergedVariableType mergedType, long uid)
		{
			var identity = 0;
			switch (variableType)
			{
				case 0:
					if (name == RespondentRepositoryColumnNameConstants.RespNumName)
                    {
						identity = 1;
                    }
					break;

				case 1:
					{
						var variable = new MergedVariable
						{
							Name = name,
							DataType = newDataType,
							VariableType = mergedType
						};
						if (mergedType == MergedVariableType.Categorical) //only categorical mergevars have trailers
						{
							// Categories are read from the moved-aside 8.3 file, using
							// column_map_id = uid.
							using (var command = _oldConnection.CreateCommand())
							{
								command.CommandText = SelectLabelValueWhereColumnMapIdCommandText + uid;
								using (var trailerReader = command.ExecuteReader())
								{
									while (trailerReader.Read())
									{
										// Category values are read as doubles, and labels come
										// from column 0 of the query.
										variable.Categories.Add(new KeyValuePair<string, ValueType>(trailerReader.GetString(0), trailerReader.GetDouble(1)));
									}
								}
							}
						}

						AddVariable(variable, MergedColumnVariableType, variable.VariableType == BRASATEC.ZaldeVia.Modules.MergedVariableType.Categorical);
					}

					return;

				case 2:
				case 3:
					{
						var variable = new SegmentVariable
						{
							Name = name,
							DataType = newDataType,
							IsWeight = variableType == 3
						};

						// Segment and weight variables always load their categories, whatever
						// their data type.
						using (var command = _oldConnection.CreateCommand())
						{
							command.CommandText = SelectLabelValueWhereColumnMapIdCommandText + uid;
							using (var trailerReader = command.ExecuteReader())
							{
								while (trailerReader.Read())
								{
									variable.Categories.Add(new KeyValuePair<string, ValueType>(trailerReader.GetString(0), trailerReader.GetDouble(1)));
								}
							}
						}

						AddVariable(variable, variable.IsWeight ? WeightColumnVariableType : SegmentColumnVariableType, true);
					}

					return;
			}

			var column = new DataColumn(name, newDataType);
			_respondentsColumnRepository.AddColumn(null, column, identity, null);
		}

		/// <summary>
		/// Returns the passed-in value unchanged when info has no row; otherwise converts the first
		/// column of the first row to long.
		/// </summary>
		private static long Get8Dot3NumberOfDataTables(long numDataTables, SQLiteCommand command)
		{
			command.CommandText = SelectNumberOfTablesCommandText;
			using (var reader = command.ExecuteReader())
			{
				if (reader.Read())
				{
					numDataTables = System.Convert.ToInt64(reader[0]);
				}
			}

			return numDataTables;
		}

		/// <summary>
		/// Replaces the single 8.4 schema version pair with one key per repository, each set to 0,
		/// so the following Upgrade runs every repository's upgrade from version 0. The
		/// lighthouse_version key is left in place. On failure the transaction is rolled back,
		/// Clear is called on the properties repository, and the exception is rethrown.
		/// </summary>
		private void ConvertVersioning()
		{
			using (var transaction = _connection.BeginTransaction())
			{
				try
				{
					_propertiesRepository.RemoveProperty(transaction, SchemaVersion8Dot4Key);
					_propertiesRepository.RemoveProperty(transaction, DataSchemaVersion8Dot4Key);

					foreach (var repository in _repositories)
					{
						// everything exists, so set it to 0
						var versionKey = repository.VersionKey;
						_propertiesRepository.InsertProperty(transaction, versionKey, 0L);
					}

					transaction.Commit();
				}
				catch
				{
					transaction.Rollback();
					_propertiesRepository.Clear();
					throw;
				}
			}
		}

		/// <summary>
		/// Every value is passed to AddRespondent as text: database nulls become null, doubles go
		/// through ToFriendlyString, and anything else uses its ToString.
		/// </summary>
		private string GetValueToConvert(IDataRecord reader, int i)
		{
			if (reader.IsDBNull(i))
			{
				return null;
			}

			if (reader[i].GetType() == typeof(double))
			{
				return reader.GetDouble(i).ToFriendlyString();
			}

			return reader[i].ToString();
		}

		/// <summary>
		/// For each repository, reads the stored version (0 if absent), calls its Upgrade, then
		/// records CurrentVersion. The version writes join the transaction; the Upgrade calls are
		/// not given it. Any failure rolls back the version writes and rethrows.
		/// </summary>
		private void Upgrade()
		{
			using (var transaction = _connection.BeginTransaction())
			{
				try
				{
					foreach (var repository in _repositories)
					{
						var versionKey = repository.VersionKey;
						var persistedVersion = _propertiesRepository.GetPropertyOrDefault(versionKey, 0L);
						repository.Upgrade(persistedVersion);
						_propertiesRepository.InsertProperty(transaction, versionKey, repository.CurrentVersion);
					}

					transaction.Commit();
				}
				catch
				{
					transaction.Rollback();
					throw;
				}
			}
		}

		/// <summary>
		/// Example: folder "C:\proj" and name "study" give "C:\proj\study_data.sqlite".
		/// </summary>
		private static string GetOldDatabaseFilename(string studyPath, string studyName)
		{
			return Path.Combine(studyPath, studyName + DatabaseFileNameSuffix + ".sqlite");
		}

		/// <summary>
		/// Wraps the name in double quotes and doubles any embedded quote so it can be placed in
		/// SQL as an identifier; for example my"tbl becomes "my""tbl", and null becomes "".
		/// </summary>
		private static string QuoteIdentifier(string identifier)
		{
			return "\"" + (identifier ?? string.Empty).Replace("\"", "\"\"") + "\"";
		}
	}
}
