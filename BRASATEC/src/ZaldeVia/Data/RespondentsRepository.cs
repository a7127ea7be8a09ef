/*
 * Keeps survey respondent data in three SQLite tables: a column catalog, category label and value
 * pairs per column, and one compressed blob per respondent that holds every field as text joined
 * by a separator. A DataTable loaded lazily from the catalog serves as the schema. Each of its
 * DataColumns carries the catalog values plus a data_index, which gives the field's position
 * inside the row blobs. Column adds, deletes, renames and swaps change the catalog and the cached
 * schema together, and when rows exist, adds and deletes then rewrite every stored row so field
 * positions keep matching data_index. Bulk insert and update keep a prepared command between their
 * Begin and End calls, and a cached row count avoids repeated COUNT queries.
 */
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// Every method works through one connection and shares two pieces of cached state, the schema
    /// DataTable and the row count. Methods that change columns or rows update those caches as they
    /// go rather than reloading them.
    /// </summary>
    public class RespondentsRepository : IRespondentsRepository 
    {
        #region Private Constants
        private const string ColumnMapTableName = "column_map";
        private const string SegmentAndCategoryValuesTableName = "segment_and_category_values";
        /// <summary>
        /// Besides naming the table, this is matched against SQLite's error text in RowCount so
        /// that a missing table counts as zero rows.
        /// </summary>
        private const string FieldDataTableName = "field_data";
        private const string SegmentAndCategoryValuesIndexName = "segment_and_category_index1";

        /// <summary>
        /// The ColumnId, ColumnName, Ordinal, DataType, VariableType and DataIndex names are also
        /// the keys of each DataColumn's ExtendedProperties. data_index has no column in
        /// column_map. LoadSchema computes it or the caller passes it to AddColumn, and it lives
        /// only in the cached schema.
        /// </summary>
        private const string ColumnIdColumnName = "column_id";
        private const string ColumnNameColumnName = "column_name";
        private const string DataTypeColumnName = "data_type";
        private const string VariableTypeColumnName = "variable_type";
        private const string DataIndexColumnName = "data_index";
        private const string OrdinalColumnName = "ordinal";
        private const string LabelColumnName = "label";
        private const string ValueColumnName = "value";
        private const string DataColumnName = "data";

        /// <summary>
        /// Each respondent row is stored as its field strings joined by this two-character
        /// separator, UTF-8 encoded, then zipped. For example, ["7","a",""] becomes "7\0\0a\0\0"
        /// before compression. A field that itself contains "\0\0" would split into extra fields
        /// when read back.
        /// </summary>
        private const string DataColumnSeparator = "\0\0";

        /// <summary>
        /// SwapColumns formats these into ArgumentException messages when a column is missing from
        /// the schema or lacks one of the extended properties it needs.
        /// </summary>
        private const string ColumnNotFoundFormat = "Column named {0} not found in schema.";
        private const string ExtendedPropertyNotDefinedFormat = "Column named {0} does not have a property defined for {1}.";

        /// <summary>
        /// Keys into _bulkCommands. The presence of a key is what switches AddRespondent or
        /// UpdateRespondent over to the prepared bulk command.
        /// </summary>
        private const string InsertRespondentBulkCommandKey = "insert_respondent";
        private const string UpdateRespondentBulkCommandKey = "update_respondent";

        /// <summary>
        /// Reported by AddColumns after the stored rows have been widened for the new columns.
        /// </summary>
        private const string UpdatingExistingRespondentsMessage = "Updating existing respondents with new field information.";
        /// <summary>
        /// LoadRespondentData formats this with the zero-based position it was given when no row
        /// exists at that position.
        /// </summary>
        internal const string ReadingRespondentErrorMessageFormat = "An error occured while reading respondent {0}";

        #endregion

        #region Private Variables
        /// <summary>
        /// Source of every command this class runs. AddColumn also reads LastInsertRowId from it,
        /// and the respondent delete and bulk end paths call ReleaseMemory on it.
        /// </summary>
        private readonly IRepositoryConnection _connection;
        /// <summary>
        /// Holds at most one prepared command per key. A command stays here from its Begin call
        /// until the matching End call or CloseBulkCommands disposes it.
        /// </summary>
        private readonly Dictionary<string, IRepositoryCommand> _bulkCommands;
        /// <summary>
        /// Used only by the version 100 upgrade, to format stored start and end timestamps as text.
        /// </summary>
        private readonly string _timeZoneId;
        /// <summary>
        /// Null until LoadSchema or GetSchema runs, and set back to null by ClearSchema. Its
        /// columns' extended properties supply the column ids and data indices that most other
        /// methods rely on.
        /// </summary>
        private DataTable _schema;
        /// <summary>
        /// Number of rows in field_data, or -1 when it has to be queried again. RowCount fills it.
        /// </summary>
        private int _rowCount = -1;
        #endregion

        #region Constructor
        /// <summary>
        /// No database work happens here. The schema and the row count are read on first use.
        /// </summary>
        public RespondentsRepository(IRepositoryConnection connection, string timeZoneId)
        {
            _connection = connection;
            _timeZoneId = timeZoneId;
            _bulkCommands = new Dictionary<string, IRepositoryCommand>();
        }
        #endregion Constructor

        #region Private Constants
        /// <summary>
        /// A new ordinal is one past the current maximum, or 0 when column_map is empty. The data
        /// type and variable type are formatted into the SQL as integers. Only the name is bound as
        /// a parameter.
        /// </summary>
        private const string AddColumnCommandTextFormat = "INSERT INTO column_map (column_name,ordinal,data_type,variable_type) SELECT ?, IFNULL(MAX(ordinal)+1,0),{0},{1} FROM column_map";
        /// <summary>
        /// AddColumn runs this right after the insert to learn the ordinal that the database
        /// computed.
        /// </summary>
        private const string SelectColumnMapOrdinalByColumnIdCommandText = "SELECT ordinal FROM column_map WHERE column_id=?";
        private const string DeleteColumnCommandText = "DELETE FROM column_map WHERE column_id=?";
        /// <summary>
        /// DeleteColumns runs this before DeleteColumnCommandText, so no category row is left with
        /// a column_id that column_map no longer has.
        /// </summary>
        private const string DeleteSegmentCommandText = "DELETE FROM segment_and_category_values WHERE column_id=?";
        /// <summary>
        /// Matches on the old name. Because column_name is declared COLLATE NOCASE, the match
        /// ignores case.
        /// </summary>
        private const string RenameColumnCommandText = "UPDATE column_map SET column_name=? WHERE column_name=?";
        /// <summary>
        /// SwapColumns runs this three times with different values to exchange two ordinals.
        /// </summary>
        private const string ExtendedPropertyKeySwapColumnCommandText = "UPDATE column_map SET ordinal=? WHERE column_id=?";
        private const string LoadColumnMapSchemaCommandText = "SELECT column_id,column_name,ordinal,data_type,variable_type FROM column_map ORDER BY column_id";
        /// <summary>
        /// UpdateSegmentVariable and UpdateMergedVariable put a comma-separated list of "name=?"
        /// assignments between this prefix and UpdateVariableEndCommandText, then bind the column
        /// id last.
        /// </summary>
        private const string UpdateVariableStartCommandText = "UPDATE column_map SET ";
        private const string UpdateVariableEndCommandText = " WHERE column_id=?";
        /// <summary>
        /// ROWID order returns categories in the order they were inserted.
        /// </summary>
        private const string SelectCategoriesByColumnIdCommandText = "SELECT label,value FROM segment_and_category_values WHERE column_id=? ORDER BY ROWID";
        private const string DeleteVariableCategoriesCommandText = "DELETE FROM segment_and_category_values WHERE column_id=?";
        /// <summary>
        /// Parameters bind in the order column_id, label, value, matching the three parameters that
        /// InsertVariableCategories adds.
        /// </summary>
        private const string InsertVariableCategoriesCommandText = "INSERT INTO segment_and_category_values (column_id, label, value) VALUES(?, ?, ?)";
        /// <summary>
        /// column_name is unique without regard to case, so adding a name that differs from an
        /// existing one only in case fails. ordinal is unique too, which shapes how SwapColumns has
        /// to exchange two ordinals.
        /// </summary>
        private const string CreateColumnMapTableCommandText = "CREATE TABLE IF NOT EXISTS column_map (column_id INTEGER NOT NULL UNIQUE PRIMARY KEY, column_name TEXT COLLATE NOCASE NOT NULL UNIQUE, ordinal INTEGER UNIQUE NOT NULL, data_type INTEGER NOT NULL, variable_type INTEGER NOT NULL)";
        /// <summary>
        /// value has TEXT affinity, so SQLite stores numeric category values as text.
        /// FillVariableCategories therefore reads them back with GetString and converts them.
        /// </summary>
        private const string CreateSegmentAndCategoryValuesTableCommandText = "CREATE TABLE IF NOT EXISTS segment_and_category_values (column_id INTEGER NOT NULL, value TEXT COLLATE NOCASE, label TEXT COLLATE NOCASE, FOREIGN KEY(column_id) REFERENCES column_map(column_id))";
        private const string DeleteColumnMapDataCommandText = "DELETE FROM column_map";
        private const string DeleteSegmentAndCategoryValuesDataCommandText = "DELETE FROM segment_and_category_values";
        private const string DeleteFieldDataDataCommandText = "DELETE FROM field_data";
        /// <summary>
        /// Serves the lookups and deletes by column_id that run against this table.
        /// </summary>
        private const string SegmentAndCategoryValuesTableIndexCommandText = "CREATE INDEX IF NOT EXISTS segment_and_category_index1 ON segment_and_category_values (column_id, label)";
        /// <summary>
        /// Callers read sys_RespNum as column 0 and the blob as column 1, which relies on the
        /// table's declared column order.
        /// </summary>
        private const string SelectFieldDataOrderBySysRespNumCommandText = "SELECT * FROM field_data ORDER BY sys_RespNum";
        /// <summary>
        /// The blob is the first parameter and the respondent number the second. Every command
        /// built on this text adds a Binary parameter before an Int64 one.
        /// </summary>
        private const string UpdateFieldDataByRespNum = "UPDATE field_data SET data=? WHERE sys_RespNum=?";
        private const string SelectDataFromFieldDataBySysRespNumCommandText = "SELECT data FROM field_data WHERE sys_RespNum=?";
        private const string SelectSysRespNumFromFieldDataCommandText = "SELECT sys_RespNum FROM field_data ORDER BY sys_RespNum";
        /// <summary>
        /// sys_RespNum is the primary key, so inserting a respondent number that already exists
        /// fails.
        /// </summary>
        private const string CreateFieldDataTableCommandText = "CREATE TABLE IF NOT EXISTS field_data (sys_RespNum INTEGER NOT NULL UNIQUE PRIMARY KEY, data BLOB)";
        private const string DeleteFieldDataBySysRespNumCommandText = "DELETE FROM field_data WHERE sys_RespNum=?";
        private const string InsertIntoFieldDataCommandText = "INSERT INTO field_data (sys_RespNum, data) VALUES(?, ?)";
        private const string SelectFieldDataCountCommandText = "SELECT COUNT(sys_RespNum) FROM field_data";
        /// <summary>
        /// The offset is formatted into the SQL rather than bound. LIMIT 1 returns just the row at
        /// that zero-based position in sys_RespNum order.
        /// </summary>
        private const string SelectDataFromFieldDataBySequentialCommandTextFormat = "SELECT data FROM field_data ORDER BY sys_RespNum LIMIT 1 OFFSET {0}";
        /// <summary>
        /// There is no ORDER BY. UpdateMergedVariable rewrites each row under its own number, so
        /// the read order does not matter there.
        /// </summary>
        private const string SelectFromFieldData = "SELECT * FROM field_data";
        #endregion

        #region IRepository

        /// <summary>
        /// ShouldUpgrade compares the stored version against this value.
        /// </summary>
        public long CurrentVersion => 100;
        public string VersionKey => "respondents_repository_version";

        /// <summary>
        /// The upgrade runs inside one transaction. The local helpers below read and write decoded
        /// rows through the cached schema's data indices.
        /// </summary>
        public void Upgrade(long previousVersion)
        {
            // Moves three integer system columns to new names and adds text columns under the old
            // names that hold formatted values. The order matters: rename, then add, then fill
            // every row, then delete. Each step relies on the schema that the previous step left
            // behind.
            void UpgradeToVersion100(IRepositoryTransaction transaction)
            {
                // These flags record which renames took place, so only those columns get a
                // formatted counterpart and only those fields are filled.
                var changedElapsedTime = false;
                var changedSysStart = false;
                var changedSysEnd = false;

                // First, rename the columns before we alter any data
                if (ColumnExists("sys_ElapsedTime") && !ColumnExists("sys_ElapsedTimeAsInt"))
                {
                    RenameColumn(transaction, "sys_ElapsedTime", "sys_ElapsedTimeAsInt");
                    changedElapsedTime = true;
                }

                // Checking that the new name is absent keeps the rename from colliding with an
                // existing column, since column_name is unique.
                if (ColumnExists("sys_StartTime") && !ColumnExists("sys_StartTimeStamp"))
                {
                    RenameColumn(transaction, "sys_StartTime", "sys_StartTimeStamp");
                    changedSysStart = true;
                }

                if (ColumnExists("sys_EndTime") && !ColumnExists("sys_EndTimeStamp"))
                {
                    RenameColumn(transaction, "sys_EndTime", "sys_EndTimeStamp");
                    changedSysEnd = true;
                }

                // The added columns are appended to the end of every stored row as empty fields.
                // Their values are then filled from the renamed integer columns.
                if (changedElapsedTime || changedSysStart || changedSysEnd)
                {
                    // Add the new formatted columns
                    var newColumns = new List<KeyValuePair<DataColumn, int>>();

                    // Each new column reuses the original name that the rename above freed. The
                    // int in each pair is the variable_type stored in column_map, 0 here.
                    if (changedSysStart)
                    {
                        newColumns.Add(new KeyValuePair<DataColumn, int>(new DataColumn("sys_StartTime", typeof(string)), 0));
                    }

                    if (changedSysEnd)
                    {
                        newColumns.Add(new KeyValuePair<DataColumn, int>(new DataColumn("sys_EndTime", typeof(string)), 0));
                    }

                    if (changedElapsedTime)
                    {
                        newColumns.Add(new KeyValuePair<DataColumn, int>(new DataColumn("sys_ElapsedTime", typeof(string)), 0));
                    }

                    // When rows exist, AddColumns widens every stored blob with empty fields. The
                    // data_index of each new column is then a valid slot when the rows are read
                    // back below.
                    AddColumns(transaction, newColumns, null);

                    // Fill the new columns from the old columns
                    BeginBulkUpdateRespondent();
                    // UpdateRespondent calls in this loop go through the bulk command registered
                    // just above, not a new command per row. Rows stream in sys_RespNum order, and
                    // each decoded array is changed in place and written back under its own
                    // respondent number.
                    foreach (var respondentData in GetRespondentData())
                    {
                        if (changedElapsedTime)
                        {
                            // A missing or unparseable value becomes an empty string rather than
                            // failing the upgrade.
                            var value = GetNullableInt(respondentData, "sys_ElapsedTimeAsInt");

                            var stringValue = "";
                            if (value != null)
                            {
                                stringValue = DateTimeExtensions.FormatIntervalTime(value.Value);
                            }

                            PutValue(respondentData, "sys_ElapsedTime", stringValue);
                        }

                        if (changedSysStart)
                        {
                            var value = GetNullableInt(respondentData, "sys_StartTimeStamp");

                            var stringValue = "";
                            if (value != null)
                            {
                                stringValue = DateTimeExtensions.FormatTime(value.Value, _timeZoneId);
                            }

                            PutValue(respondentData, "sys_StartTime", stringValue);
                        }

                        if (changedSysEnd)
                        {
                            var value = GetNullableInt(respondentData, "sys_EndTimeStamp");

                            var stringValue = "";
                            if (value != null)
                            {
                                stringValue = DateTimeExtensions.FormatTime(value.Value, _timeZoneId);
                            }

                            PutValue(respondentData, "sys_EndTime", stringValue);
                        }

                        // sys_RespNum is parsed from the row itself, so every row must carry a
                        // parseable value in that field.
                        UpdateRespondent(transaction, GetInt64(respondentData, "sys_RespNum"), respondentData);
                    }
                    // Disposes the bulk command and calls ReleaseMemory on the connection.
                    EndBulkUpdateRespondent();

                    // Finally, remove the old columns
                    if (changedElapsedTime)
                    {
                        // Only sys_ElapsedTimeAsInt is removed. The renamed sys_StartTimeStamp and
                        // sys_EndTimeStamp columns stay beside their formatted counterparts.
                        // DeleteColumns also rewrites every row without that field.
                        var columns = new[] { "sys_ElapsedTimeAsInt" };
                        DeleteColumns(transaction, columns, null);
                    }
                }
            }
            // Writes into the decoded row at the column's data_index, which is its position in the
            // blob and not its position in the DataTable.
            void PutValue(string[] respondentData, string columnName, string value)
            {
                respondentData[GetDataIndex(columnName)] = value;
            }

            // Turns a non-integer field into null. For example, "" gives null and "125" gives 125.
            // A number outside the int range also gives null, because TryParse fails on it.
            int? GetNullableInt(string[] respondentData, string columnName)
            {
                var valueString = respondentData[GetDataIndex(columnName)];
                if (valueString == null)
                {
                    return null;
                }
                else
                {
                    if (int.TryParse(valueString, out var value))
                    {
                        return value;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            // long.Parse throws on an empty or non-numeric field, which ends the upgrade before
            // Commit.
            long GetInt64(string[] respondentData, string columnName)
            {
                return long.Parse(respondentData[GetDataIndex(columnName)]);
            }

            // Looks the name up exactly in the cached schema, so it sees the columns AddColumns
            // has just added and the names RenameColumn has just set.
            int GetDataIndex(string columnName)
            {
                var column = CastColumns().FirstOrDefault(c => c.ColumnName == columnName) ?? throw new InvalidOperationException($"Column {columnName} doesn't exist.");
                return (int)column.ExtendedProperties[DataIndexColumnName];
            }

            // Only a store at version 0 is upgraded. Any other version that differs from
            // CurrentVersion makes ShouldUpgrade return true, but this method then does nothing.
            if (previousVersion == 0)
            {
                // Commit runs only after UpgradeToVersion100 returns. An exception from any step
                // skips it.
                using (var transaction = _connection.BeginTransaction())
                {
                    UpgradeToVersion100(transaction);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Any difference counts, including a stored version newer than CurrentVersion.
        /// </summary>
        public bool ShouldUpgrade(long previousVersion)
        {
            return previousVersion != this.CurrentVersion;
        }
        #endregion

        #region Properties
        public int RowCount
        {
            get
            {
                // -1 means the count is unknown and must be queried. ClearSchema, DeleteAllData
                // and DeleteRespondents reset it to -1. AddRespondent adjusts a known count in
                // place instead of re-reading it.
                if (_rowCount == -1)
                {
                    try
                    {
                        using (var command = _connection.CreateCommand())
                        {
                            command.CommandText = SelectFieldDataCountCommandText;
                            using (var reader = command.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    // COUNT comes back as a 64-bit integer and is narrowed to int
                                    // here.
                                    _rowCount = (int)reader.GetInt64(0);
                                }
                            }
                        }
                    }
                    catch (System.Data.SQLite.SQLiteException e)
                    {
                        // A store that has no field data table yet counts as empty. Any other
                        // SQLite error is rethrown.
                        if (!e.Message.Contains($"no such table: {FieldDataTableName}"))
                        {
                            throw;
                        }
                        _rowCount = 0;
                    }
                }
                return _rowCount;
            }
        }

        /// <summary>
        /// Loads the schema first if needed. The count includes every column in the catalog,
        /// whatever its variable type.
        /// </summary>
        public int ColumnCount { get { return GetSchema().Columns.Count; } }
        #endregion

        #region Public Methods

        /// <summary>
        /// The schema is cached after the first load. Catalog changes made outside this class are
        /// not seen until ClearSchema is called.
        /// </summary>
        public void LoadSchema()
        {
            if (_schema != null)
            {
                return;
            }
            var columns = new List<DataColumn>();
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = LoadColumnMapSchemaCommandText;
                // data_index follows column_id order, which is insertion order. That matches the
                // row layout, because new columns are always appended to the end of each row.
                // ordinal is a separate display order and can differ after swaps.
                var index = 0;
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Fields are read by position in the SELECT list: column_id, column_name,
                        // ordinal, data_type, variable_type.
                        var columnId = reader.GetInt64(0);
                        var name = reader.GetString(1);
                        var ordinal = reader.GetInt64(2);
                        // data_type is stored as the integer value of
                        // RespondentRepositoryDataType. ToType maps it to the .NET type that the
                        // DataColumn uses.
                        var dataType = (RespondentRepositoryDataType)reader.GetInt64(3);
                        var variableType = reader.GetInt64(4);
                        var column = new DataColumn
                        {
                            ColumnName = name,
                            DataType = dataType.ToType(),
                            AllowDBNull = LhsDataColumnType.AllowDBNull(variableType),
                            ReadOnly = LhsDataColumnType.ReadOnly(variableType)
                        };
                        // String columns get no practical length limit, so long text values are
                        // never rejected by the DataTable.
                        if (dataType == RespondentRepositoryDataType.String)
                        {
                            column.MaxLength = Int32.MaxValue;
                        }
                        column.ExtendedProperties.Add(ColumnIdColumnName, columnId);
                        column.ExtendedProperties.Add(ColumnNameColumnName, name);
                        column.ExtendedProperties.Add(OrdinalColumnName, ordinal);
                        column.ExtendedProperties.Add(DataTypeColumnName, dataType);
                        column.ExtendedProperties.Add(VariableTypeColumnName, variableType);
                        // The first column read gets 0, the next gets 1, and so on.
                        column.ExtendedProperties.Add(DataIndexColumnName, index++);
                        columns.Add(column);
                    }
                }
            }
            // InvariantCulture keeps the table's string comparisons and formatting independent of
            // the machine's culture.
            _schema = new DataTable { Locale = CultureInfo.InvariantCulture };
            // BeginLoadData and EndLoadData bracket the addition of all columns in one AddRange
            // call.
            _schema.BeginLoadData();
            _schema.Columns.AddRange(columns.ToArray());
            _schema.EndLoadData();
        }

        /// <summary>
        /// Loads lazily. Every other method reaches the schema through here or LoadSchema, so the
        /// catalog is read at most once until ClearSchema.
        /// </summary>
        public DataTable GetSchema()
        {
            if (_schema == null)
            {
                LoadSchema();
            }
            return _schema;
        }

        /// <summary>
        /// The next schema access reloads from column_map, and the next RowCount queries again.
        /// DataColumns handed out before this call belong to the old table, and this class no
        /// longer updates them.
        /// </summary>
        public void ClearSchema()
        {
            _schema = null;
            _rowCount = -1;
        }

        /// <summary>
        /// Names come back in the DataTable's column order, which SwapColumns can change.
        /// </summary>
        public IReadOnlyList<string> GetColumnNames()
        {
            return GetNames(c => true);
        }

        /// <summary>
        /// Only columns whose variable_type marks them as merged variables.
        /// </summary>
        public IReadOnlyList<string> GetMergedVariableNames()
        {
            return GetNames(IsMergedVariable);
        }

        /// <summary>
        /// Includes both weight and non-weight segment columns.
        /// </summary>
        public IReadOnlyList<string> GetSegmentVariableNames()
        {
            return GetNames(IsSegmentVariable);
        }

        /// <summary>
        /// IF NOT EXISTS makes a repeated call do nothing. With a null transaction, the command
        /// runs without one assigned.
        /// </summary>
        public void CreateColumnsTable(IRepositoryTransaction transaction)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                command.CommandText = CreateColumnMapTableCommandText;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The table and its index are created in that order on the same command, because the index
        /// needs the table to exist.
        /// </summary>
        public void CreateSegmentAndCategoryValuesTable(IRepositoryTransaction transaction)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                command.CommandText = CreateSegmentAndCategoryValuesTableCommandText;
                command.ExecuteNonQuery();

                command.CommandText = SegmentAndCategoryValuesTableIndexCommandText;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// An existing field_data table is left as it is.
        /// </summary>
        public void CreateFieldDataTable(IRepositoryTransaction transaction)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                command.CommandText = CreateFieldDataTableCommandText;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the cached schema's columns in DataTable order, loading the schema first if
        /// needed.
        /// </summary>
        public IEnumerable<DataColumn> GetColumns()
        {
            return CastColumns();
        }

        /// <summary>
        /// columnIndex is the DataTable position. After SwapColumns, it can differ from the
        /// column's data_index in the row blobs.
        /// </summary>
        public DataColumn GetColumn(int columnIndex)
        {
            return GetSchema().Columns[columnIndex];
        }

        /// <summary>
        /// Adds one column to the catalog and the schema in the caller's transaction, then widens
        /// every existing row by one empty field.
        /// </summary>
        public void AddColumn(IRepositoryTransaction transaction, DataColumn column, int variableType, IProgress<ProgressUpdate> progress)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                // The new column's data index is the current column count, that is, the next
                // position at the end of every row.
                AddColumn(command, column, variableType, ColumnCount);
                if (RowCount > 0)
                {
                    AddColumnsToRespondentData(command, 1, progress);
                }
            }
        }

        public void AddColumns(IRepositoryTransaction transaction, IList<KeyValuePair<DataColumn, int>> columnInfo, IProgress<ProgressUpdate> progress)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                LoadSchema();
                // dataIndex counts up from the starting column count. Each new column therefore
                // lands one position past the previous one in the row layout.
                var startingColumnCount = ColumnCount;
                var dataIndex = ColumnCount;
                for (var i = 0; i < columnInfo.Count; i++)
                {
                    // Reports the index of the column about to be added against the total, so the
                    // last report inside the loop is Count - 1.
                    progress?.Report(new ProgressUpdate(i, 0, columnInfo.Count));
                    var info = columnInfo[i];
                    var column = info.Key;
                    var variableType = info.Value;
                    // Example: with 5 existing columns and 2 new ones, the new columns get data
                    // indices 5 and 6.
                    AddColumn(command, column, variableType, dataIndex++);
                }
                progress?.Report(new ProgressUpdate(1));
                // The stored rows are widened only when columns were actually added and rows
                // exist. Otherwise the blobs are left untouched.
                if (startingColumnCount < ColumnCount && RowCount > 0)
                {
                    // The difference is how many columns AddColumn actually added, so each stored
                    // row gets one empty field per new column.
                    AddColumnsToRespondentData(command, ColumnCount - startingColumnCount, progress);
                    progress?.Report(new ProgressUpdate(1, UpdatingExistingRespondentsMessage));
                }
            }
        }

        public bool ColumnExists(string columnName)
        {
            return GetSchema().Columns.Contains(columnName);
        }

        /// <summary>
        /// Removes each named column's categories and catalog row and drops it from the schema
        /// while shifting later data indices down. Finally, every stored row is rewritten once
        /// without the removed fields.
        /// </summary>
        public void DeleteColumns(IRepositoryTransaction transaction, IReadOnlyList<string> columnNames, IProgress<ProgressUpdate> progress)
        {
            // rewrites field data with indices provided by the dataIndices list removed
            void DeleteColumnsFromRespondents(List<int> dataIndices, IProgress<ProgressUpdate> l, IRepositoryCommand command, int previousColumnCount)
            {
                // Reuses the caller's command, replacing its text and parameters for the per-row
                // updates.
                command.CommandText = UpdateFieldDataByRespNum;
                command.Parameters.Clear();
                command.Parameters.Add(null, DbType.Binary);
                command.Parameters.Add(null, DbType.Int64);

                // A separate command reads the rows while the outer command writes them.
                using (var selectCommand = _connection.CreateCommand())
                {
                    selectCommand.CommandText = SelectFieldDataOrderBySysRespNumCommandText;
                    using (var reader = selectCommand.ExecuteReader())
                    {
                        // The buffer is sized to the column count before any deletion. Array.Copy
                        // therefore requires every stored row to decode to at least that many
                        // fields.
                        var buffer = new string[previousColumnCount];
                        int rowCounter = 0;

                        while (reader.Read())
                        {
                            // Column 0 is sys_RespNum and column 1 is the blob, as
                            // SelectFieldDataOrderBySysRespNumCommandText returns them.
                            var sysRespNum = reader.GetInt64(0);
                            var data = (byte[])reader[1];
                            l?.Report(new ProgressUpdate(++rowCounter, 0, RowCount));
                            // Fields past previousColumnCount are dropped here. Example: five
                            // fields a, b, c, d, e with removed positions 1 and 3 are rebuilt as
                            // "a\0\0c\0\0e".
                            Array.Copy(ConvertRespondentFieldToStrings(data), buffer, buffer.Length);
                            var sb = new StringBuilder();
                            string separator = "";
                            // Rebuilds the row without the removed positions. The separator goes
                            // before every kept field except the first, so no leading or trailing
                            // separator is produced.
                            for (int i = 0; i < buffer.Length; ++i)
                            {
                                if (!dataIndices.Contains(i))
                                {
                                    var item = buffer[i];
                                    sb.Append(separator);
                                    sb.Append(item);
                                    separator = DataColumnSeparator;
                                }
                            }

                            var fullString = sb.ToString();
                            // Encoded as UTF-8 and zipped, the same format that ZipFieldData
                            // produces.
                            var dataToStore = Encoding.UTF8.GetBytes(fullString);

                            command.Parameters[0].Value = dataToStore.Zip();
                            command.Parameters[1].Value = sysRespNum;
                            command.ExecuteNonQuery();

                        }
                    }
                }
            }

            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                // Taken before any deletion, so the rewrite sees the original row width.
                var previousColumnCount = ColumnCount;
                var dataIndices = new List<int>();
                // One Int64 parameter serves both delete statements, since each binds only the
                // column id.
                command.Parameters.Add(null, DbType.Int64);
                foreach (var columnName in columnNames)
                {
                    // The name must exist in the schema. Otherwise the column lookup yields null
                    // and this line throws, after the deletes for earlier names in the list have
                    // already run on the command.
                    var columnId = Convert.ToInt64(GetSchema().Columns[columnName].ExtendedProperties[ColumnIdColumnName]);
                    var dataIndex = Convert.ToInt32(GetSchema().Columns[columnName].ExtendedProperties[DataIndexColumnName]);
                    command.CommandText = DeleteSegmentCommandText;
                    command.Parameters[0].Value = columnId;
                    command.ExecuteNonQuery();

                    command.CommandText = DeleteColumnCommandText;
                    command.ExecuteNonQuery();
                    // Keeps each remaining column's data_index matching its field position once
                    // this field is gone from the rows. Only columns after the removed one shift
                    // down by one. Each iteration writes a different column's property.
                    Parallel.For(0, GetSchema().Columns.Count, i =>
                    {
                        var index = (int)GetSchema().Columns[i].ExtendedProperties[DataIndexColumnName];
                        if (index > dataIndex)
                        {
                            GetSchema().Columns[i].ExtendedProperties[DataIndexColumnName] = index - 1;
                        }
                    });
                    // The column is removed only after the shift, so the loop above still saw it.
                    // Its own index is not greater than itself, so it stayed unchanged.
                    GetSchema().Columns.Remove(columnName);
                    var originalDataIndex = dataIndex;
                    // dataIndex is the column's position after the earlier deletions in this call
                    // have shifted the schema. The row blobs still use the old layout, so this
                    // maps the position back. The earlier removals are walked in ascending order,
                    // and each one at or below the running index pushes it up by one. Example:
                    // delete original fields 2 then 5. After the first deletion, field 5 sits at
                    // 4; removed 2 <= 4 gives 5, which is stored.
                    foreach (var removedIndex in dataIndices.OrderBy(x => x))
                    {
                        if (removedIndex <= originalDataIndex)
                        {
                            originalDataIndex++;
                        }
                    }
                    // Positions are collected in the original layout, so
                    // DeleteColumnsFromRespondents can skip them in rows that still hold every
                    // field.
                    dataIndices.Add(originalDataIndex);
                }
                // Rows are rewritten only once, after all catalog deletions. dataIndices then
                // holds every removed position in the original row layout.
                if (RowCount > 0 && previousColumnCount != ColumnCount)
                {
                    DeleteColumnsFromRespondents(dataIndices, progress, command, previousColumnCount);
                }
            }
        }

        /// <summary>
        /// Changes the name in column_map, then in the cached schema if one is loaded. A schema
        /// that is not loaded picks up the new name when it is next read.
        /// </summary>
        public void RenameColumn(IRepositoryTransaction transaction, string oldName, string newName)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                command.CommandText = RenameColumnCommandText;
                command.Parameters.AddWithValue(null, newName);
                command.Parameters.AddWithValue(null, oldName);
                command.ExecuteNonQuery();
                if (_schema != null)
                {
                    // The extended property is set first, because the lookup by oldName no longer
                    // finds the column once ColumnName changes.
                    GetSchema().Columns[oldName].ExtendedProperties[ColumnNameColumnName] = newName;
                    GetSchema().Columns[oldName].ColumnName = newName;
                }
            }
        }

        /// <summary>
        /// Exchanges the ordinals of two columns in column_map and in their extended properties,
        /// then swaps their positions in the DataTable.
        /// </summary>
        public void SwapColumns(IRepositoryTransaction transaction, DataColumn firstColumn, DataColumn secondColumn)
        {
            // The checks run in order, so the first one that fails decides which exception is
            // thrown.
            void VerifySwapColumnsArguments(DataColumn col1, DataColumn col2)
            {
                if (!ColumnExists(col1.ColumnName))
                {
                    throw new ArgumentException(string.Format(ColumnNotFoundFormat, col1.ColumnName));
                }
                if (!ColumnExists(col2.ColumnName))
                {
                    throw new ArgumentException(string.Format(ColumnNotFoundFormat, col2.ColumnName));
                }
                if (!col1.ExtendedProperties.ContainsKey(ColumnIdColumnName))
                {
                    throw new ArgumentException(string.Format(ExtendedPropertyNotDefinedFormat, col1.ColumnName, ColumnIdColumnName));
                }
                if (!col2.ExtendedProperties.ContainsKey(ColumnIdColumnName))
                {
                    throw new ArgumentException(string.Format(ExtendedPropertyNotDefinedFormat, col2.ColumnName, ColumnIdColumnName));
                }
                if (!col1.ExtendedProperties.ContainsKey(OrdinalColumnName))
                {
                    throw new ArgumentException(string.Format(ExtendedPropertyNotDefinedFormat, col1.ColumnName, OrdinalColumnName));
                }
                if (!col2.ExtendedProperties.ContainsKey(OrdinalColumnName))
                {
                    throw new ArgumentException(string.Format(ExtendedPropertyNotDefinedFormat, col2.ColumnName, OrdinalColumnName));
                }
                if (!col1.ExtendedProperties.ContainsKey(DataIndexColumnName))
                {
                    throw new ArgumentException(string.Format(ExtendedPropertyNotDefinedFormat, col1.ColumnName, DataIndexColumnName));
                }
                if (!col2.ExtendedProperties.ContainsKey(DataIndexColumnName))
                {
                    throw new ArgumentException(string.Format(ExtendedPropertyNotDefinedFormat, col2.ColumnName, DataIndexColumnName));
                }
            }

            VerifySwapColumnsArguments(firstColumn, secondColumn);
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                // The ordinals come from the given columns' extended properties, not from a fresh
                // query.
                var firstOrdinal = Convert.ToInt64(firstColumn.ExtendedProperties[OrdinalColumnName]);
                var secondOrdinal = Convert.ToInt64(secondColumn.ExtendedProperties[OrdinalColumnName]);
                var firstColumnId = Convert.ToInt64(firstColumn.ExtendedProperties[ColumnIdColumnName]);
                var secondColumnId = Convert.ToInt64(secondColumn.ExtendedProperties[ColumnIdColumnName]);
                command.CommandText = ExtendedPropertyKeySwapColumnCommandText;
                //SQLite doesn't like duplicate db columns when doing an update,
                //so we have to set the first ordinal to something below the 
                //lowest possible, -1
                command.Parameters.AddWithValue(null, -1);
                command.Parameters.AddWithValue(null, firstColumnId);
                command.ExecuteNonQuery();
                // Example: the first column has id 10 and ordinal 2, and the second has id 11 and
                // ordinal 5. The updates set id 10 to -1, then id 11 to 2, then id 10 to 5, so no
                // two rows share an ordinal at any step.
                command.Parameters[0].Value = firstOrdinal;
                command.Parameters[1].Value = secondColumnId;
                command.ExecuteNonQuery();
                command.Parameters[0].Value = secondOrdinal;
                command.Parameters[1].Value = firstColumnId;
                command.ExecuteNonQuery();
                // The cached ordinals are exchanged to match the database.
                firstColumn.ExtendedProperties[OrdinalColumnName] = secondOrdinal;
                secondColumn.ExtendedProperties[OrdinalColumnName] = firstOrdinal;
                // Only the DataColumn positions and the stored ordinals are exchanged. data_index
                // is left as is, because the field order inside the row blobs does not change.
                var firstColumnDataIndex = firstColumn.Ordinal;
                var secondColumnDataIndex = secondColumn.Ordinal;
                // SetOrdinal shifts the columns in between, so both positions are read before
                // either move. Example: the first column is at 1 and the second at 4. Moving the
                // first to 4 puts the second at 3, and moving the second to 1 leaves the first
                // back at 4. The columns in between keep their order.
                firstColumn.SetOrdinal(secondColumnDataIndex);
                secondColumn.SetOrdinal(firstColumnDataIndex);
            }
        }

        /// <summary>
        /// Lazily yields one declaration per schema column whose .NET type maps to a script type,
        /// in DataTable order.
        /// </summary>
        public IEnumerable<VariableDeclaration> GetScriptVariables()
        {
            foreach (var column in GetSchema().Columns.Cast<DataColumn>())
            {
                var type = GetCalvaVelDataType(column.DataType);
                if (type != CalvaVelType.Void)
                {
                    var declaration = new VariableDeclaration(column.ColumnName, type);
                    yield return declaration;
                }
            }
        }

        /// <summary>
        /// One category query runs for each segment column as the sequence is enumerated.
        /// </summary>
        public IEnumerable<SegmentVariable> GetSegmentVariables()
        {
            foreach (var column in CastColumns().Where(IsSegmentVariable))
            {
                yield return GetSegmentVariable(column);
            }
        }

        /// <summary>
        /// variable_type 4 is read as the weight flag. The column id copied into the variable's
        /// extended properties is what the later update and category methods use to find the
        /// catalog row.
        /// </summary>
        public SegmentVariable GetSegmentVariable(DataColumn column)
        {
            var coreType = (RespondentRepositoryDataType)column.ExtendedProperties[DataTypeColumnName];
            var res = new SegmentVariable
            {
                Name = column.ColumnName,
                DataType = coreType.ToType(),
                IsWeight = Convert.ToInt64(column.ExtendedProperties[VariableTypeColumnName]) == 4
            };
            AddExtendedProperties(column, res);
            FillVariableCategories(Convert.ToInt64(column.ExtendedProperties[ColumnIdColumnName]), res);
            return res;
        }

        /// <summary>
        /// Builds the SET clause from only the parts that changed. Example: a new name and a new
        /// weight flag give "UPDATE column_map SET column_name=?,variable_type=? WHERE
        /// column_id=?", bound to the name, 4 or 3, and the column id. The cached column is changed
        /// before the statement runs.
        /// </summary>
        public void UpdateSegmentVariable(IRepositoryTransaction transaction, SegmentVariable oldVariable, SegmentVariable newVariable)
        {
            if (oldVariable.Equals(newVariable))
            {
                return;
            }
            var typesAreTheSame = oldVariable.IsWeight == newVariable.IsWeight;
            var dataTypesAreTheSame = oldVariable.DataType == newVariable.DataType;
            var namesAreTheSame = oldVariable.Name == newVariable.Name;
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                var sb = new StringBuilder(UpdateVariableStartCommandText);
                var comma = "";
                // Looked up by the old name, before any rename below changes the column's key.
                var column = GetSchema().Columns[oldVariable.Name];
                if (!namesAreTheSame)
                {
                    sb.Append("column_name=?");
                    command.Parameters.AddWithValue(null, newVariable.Name);
                    comma = ",";
                    column.ColumnName = newVariable.Name;
                    column.ExtendedProperties[ColumnNameColumnName] = newVariable.Name;
                }
                if (!dataTypesAreTheSame)
                {
                    sb.Append($"{comma}data_type=?");
                    comma = ",";
                    // The data type is stored as the integer of the mapped
                    // RespondentRepositoryDataType, which matches what AddColumn writes into the
                    // SQL.
                    command.Parameters.AddWithValue(null, (int)newVariable.DataType.FromType());
                    column.DataType = newVariable.DataType;
                    column.ExtendedProperties[DataTypeColumnName] = (int)newVariable.DataType.FromType();
                }
                if (!typesAreTheSame)
                {
                    sb.Append($"{comma}variable_type=?");
                    // For a segment variable, variable_type 4 marks a weight and 3 marks a
                    // non-weight.
                    command.Parameters.AddWithValue(null, newVariable.IsWeight ? 4 : 3);
                    column.ExtendedProperties[VariableTypeColumnName] = (long)(newVariable.IsWeight ? 4 : 3);
                }
                // When name, data type and weight flag all match, nothing is written to the
                // catalog. This holds even if Equals reported a difference, for example in
                // categories.
                if (namesAreTheSame && dataTypesAreTheSame && typesAreTheSame)
                {
                    return;
                }
                sb.Append(UpdateVariableEndCommandText);
                command.CommandText = sb.ToString();
                // The id comes from the old variable's extended properties, so oldVariable must
                // carry the column_id that GetSegmentVariable copies in.
                command.Parameters.AddWithValue(null, oldVariable.ExtendedProperties[ColumnIdColumnName]);
                command.ExecuteNonQuery();
            }
        }

        public IEnumerable<MergedVariable> GetMergedVariables()
        {
            foreach (var column in CastColumns().Where(IsMergedVariable))
            {
                var dataType = (RespondentRepositoryDataType)column.ExtendedProperties[DataTypeColumnName];
                var res = new MergedVariable
                {
                    Name = column.ColumnName,
                    DataType = dataType.ToType(),
                    VariableType = dataType.ToMergedType()
                };
                AddExtendedProperties(column, res);
                if (res.VariableType == MergedVariableType.Categorical)
                {
                    FillVariableCategories(Convert.ToInt64(column.ExtendedProperties[ColumnIdColumnName]), res);
                }
                yield return res;
            }
        }

        /// <summary>
        /// Applies a name or data type change to column_map and to the cached column. When the
        /// merged type becomes more restricted, it also clears this field in every stored row.
        /// </summary>
        public void UpdateMergedVariable(IRepositoryTransaction transaction, MergedVariable oldVariable, MergedVariable newVariable, IProgress<ProgressUpdate> progress)
        {
            if (oldVariable.Equals(newVariable))
            {
                return;
            }
            var namesAreTheSame = oldVariable.Name == newVariable.Name;
            var dataTypesAreTheSame = oldVariable.DataType == newVariable.DataType;
            // This relies on the order in which the merged variable type values are declared.
            var newTypeIsMoreRestricted = newVariable.VariableType < oldVariable.VariableType;
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                var sb = new StringBuilder(UpdateVariableStartCommandText);
                var comma = "";
                var column = GetSchema().Columns[oldVariable.Name];
                if (!namesAreTheSame)
                {
                    sb.Append("column_name=?");
                    command.Parameters.AddWithValue(null, newVariable.Name);
                    comma = ",";
                    column.ColumnName = newVariable.Name;
                    column.ExtendedProperties[ColumnNameColumnName] = newVariable.Name;
                }
                if (!dataTypesAreTheSame)
                {
                    sb.Append($"{comma}data_type=?");
                    command.Parameters.AddWithValue(null, (int)newVariable.DataType.FromType());
                    column.DataType = newVariable.DataType;
                    column.ExtendedProperties[DataTypeColumnName] = (int)newVariable.DataType.FromType();
                }
                // column_map is updated only for a name or data type change. A type change alone
                // only rewrites the row data below.
                if (!namesAreTheSame || !dataTypesAreTheSame)
                {
                    sb.Append(UpdateVariableEndCommandText);
                    command.CommandText = sb.ToString();
                    // Parameters are bound in the order the "?" marks appear: the new name if any,
                    // the data type if any, then the column id.
                    command.Parameters.AddWithValue(null, oldVariable.ExtendedProperties[ColumnIdColumnName]);
                    command.ExecuteNonQuery();
                }

                if (newTypeIsMoreRestricted && RowCount > 0)
                {
                    // The same command is reused for the row rewrite, so its earlier parameters
                    // are cleared first.
                    command.Parameters.Clear();
                    command.CommandText = UpdateFieldDataByRespNum;
                    command.Parameters.Add(null, DbType.Binary);
                    command.Parameters.Add(null, DbType.Int64);
                    using (var updateCommand = _connection.CreateCommand())
                    {
                        // Reads through a separate command while the outer command updates the
                        // rows.
                        updateCommand.CommandText = SelectFromFieldData;
                        using (var reader = updateCommand.ExecuteReader())
                        {
                            var counter = 0;
                            while (reader.Read())
                            {
                                progress?.Report(new ProgressUpdate(++counter, 0, RowCount));
                                var sysRespNum = reader.GetInt64(0);

                                var data = (byte[])reader[1];

                                // Decoding and re-encoding keeps every other field as it was.
                                var unzippedStrings = ConvertRespondentFieldToStrings(data);
                                // A move to a more restricted merged type clears this field to an
                                // empty value in every row. string.Join writes null as an empty
                                // string.
                                unzippedStrings[(int)column.ExtendedProperties[DataIndexColumnName]] = null;
                                // The fields are rejoined with the separator and zipped, so the
                                // number of fields in the row does not change.
                                command.Parameters[0].Value = ZipFieldData(unzippedStrings);
                                command.Parameters[1].Value = sysRespNum;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one row per category for each variable, in each variable's enumeration order.
        /// FillVariableCategories preserves that order by reading in ROWID order. Existing rows are
        /// not removed, so calling this twice for a variable stores each category twice.
        /// DeleteVariableCategories clears them.
        /// </summary>
        public void InsertVariableCategories(IRepositoryTransaction transaction, IProgress<ProgressUpdate> progress, double progressScale, params AnalysisVariable[] variables)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                command.CommandText = InsertVariableCategoriesCommandText;
                command.Parameters.Add(null, DbType.Int64);
                command.Parameters.Add(null, DbType.String);
                command.Parameters.Add(null, DbType.Int64);
                for (var i = 0; i < variables.Length; i++)
                {
                    var variable = variables[i];
                    // Progress is the share of variables done, times progressScale. For example,
                    // with scale 0.5 and 4 variables, the reports are 0, 0.125, 0.25 and 0.375.
                    progress?.Report(new ProgressUpdate(i * progressScale / variables.Length));
                    // Each variable must carry the column_id copied from its schema column.
                    var columnId = Convert.ToInt64(variable.ExtendedProperties[ColumnIdColumnName]);
                    command.Parameters[0].Value = columnId;
                    foreach (var category in variable.Categories)
                    {
                        command.Parameters[1].Value = category.Key;
                        // The type is reset for each category, so the provider infers it from the
                        // boxed value, whatever numeric type the category holds.
                        command.Parameters[2].ResetDbType();
                        command.Parameters[2].Value = category.Value;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Removes every category row for each variable's column id. Progress follows the same
        /// scaled formula as InsertVariableCategories.
        /// </summary>
        public void DeleteVariableCategories(IRepositoryTransaction transaction, IProgress<ProgressUpdate> progress, double progressScale, params AnalysisVariable[] variables)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                command.CommandText = DeleteVariableCategoriesCommandText;
                command.Parameters.Add(null, DbType.Int64);
                for (var i = 0; i < variables.Length; i++)
                {
                    var variable = variables[i];
                    progress?.Report(new ProgressUpdate(i * progressScale / variables.Length));
                    var columnId = Convert.ToInt64(variable.ExtendedProperties[ColumnIdColumnName]);
                    command.Parameters[0].Value = columnId;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Lazy: the query runs when enumeration starts, and the reader and command stay open until
        /// enumeration ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<long> GetRespondentNumbers()
        {
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = SelectSysRespNumFromFieldDataCommandText;
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return reader.GetInt64(0);
                    }
                }
            }
        }

        /// <summary>
        /// Yields decoded rows only, without their respondent numbers. A caller gets the number
        /// only where the row holds it as a field, as the upgrade's sys_RespNum lookup expects. The
        /// reader stays open for the whole enumeration.
        /// </summary>
        public IEnumerable<string[]> GetRespondentData()
        {
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = SelectFieldDataOrderBySysRespNumCommandText;
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return ConvertRespondentFieldToStrings((byte[])reader[1]);
                    }
                }
            }
        }

        /// <summary>
        /// Looks the row up by respondent number, which is the primary key, so at most one row
        /// matches.
        /// </summary>
        public string[] SelectRespondentData(long respondentId)
        {
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = SelectDataFromFieldDataBySysRespNumCommandText;
                command.Parameters.AddWithValue(null, respondentId);
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        return ConvertRespondentFieldToStrings((byte[])reader[0]);
                    }
                }
            }
            // An unknown respondent number gives null instead of throwing.
            return null;
        }

        /// <summary>
        /// Example: with respondents 3, 7 and 9 stored, position 1 returns respondent 7's row and
        /// position 3 throws.
        /// </summary>
        public string[] LoadRespondentData(int sequentialRespondentNumber)
        {
            using (var command = _connection.CreateCommand())
            {
                // The position is zero-based in sys_RespNum order, and is not a respondent number.
                // An offset past the last row throws.
                command.CommandText = string.Format(SelectDataFromFieldDataBySequentialCommandTextFormat, sequentialRespondentNumber);
                using (var reader = command.ExecuteReader())
                {
                    //If there are no rows throw and error
                    if (reader.Read())
                    {
                        var compressedData = (byte[])reader[0];
                        return ConvertRespondentFieldToStrings(compressedData);
                    }
                    else
                    {
                        // Thrown as a plain Exception with no inner exception.
                        throw new Exception(String.Format(ReadingRespondentErrorMessageFormat, sequentialRespondentNumber));
                    }
                }
            }
        }

        /// <summary>
        /// Use only within a ctcie file create. The dataset needs to be fully loaded to make sure 
        /// the number are all correct here.
        /// </summary>
        public void AddRespondent(IRepositoryTransaction transaction, long respondentId, string[] respondent)
        {
            // Once BeginBulkInsertRespondent has run, its prepared command is reused, and the
            // transaction argument is ignored.
            if (_bulkCommands.ContainsKey(InsertRespondentBulkCommandKey))
            {
                var command = _bulkCommands[InsertRespondentBulkCommandKey];
                // Parameter 0 is the respondent number and parameter 1 is the blob, the order
                // BeginBulkInsertRespondent set up.
                command.Parameters[0].Value = respondentId;
                command.Parameters[1].Value = ZipFieldData(respondent);
                command.ExecuteNonQuery();
            }
            else
            {
                using (var command = _connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }
                    command.CommandText = InsertIntoFieldDataCommandText;
                    command.Parameters.AddWithValue(null, respondentId);
                    command.Parameters.AddWithValue(null, ZipFieldData(respondent));
                    command.ExecuteNonQuery();
                }
            }
            // A known count goes up by one. An unknown count stays -1 and is queried later.
            if (_rowCount != -1)
            {
                _rowCount++;
            }
        }

        /// <summary>
        /// The row count is unchanged. A number with no row matches nothing, and nothing is
        /// written.
        /// </summary>
        public void UpdateRespondent(IRepositoryTransaction transaction, long respondentNumber, string[] respondentData)
        {
            // Once BeginBulkUpdateRespondent has run, its prepared command is reused, and the
            // transaction argument is ignored.
            if (_bulkCommands.ContainsKey(UpdateRespondentBulkCommandKey))
            {
                var command = _bulkCommands[UpdateRespondentBulkCommandKey];
                // Parameter 0 is the blob and parameter 1 is the respondent number, matching the
                // "?" order in UpdateFieldDataByRespNum.
                command.Parameters[0].Value = ZipFieldData(respondentData);
                command.Parameters[1].Value = respondentNumber;
                command.ExecuteNonQuery();
            }
            else
            {
                using (var command = _connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }
                    command.CommandText = UpdateFieldDataByRespNum;
                    command.Parameters.AddWithValue(null, ZipFieldData(respondentData));
                    command.Parameters.AddWithValue(null, respondentNumber);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes one row per id on a single reused command. An id with no row deletes nothing.
        /// </summary>
        public void DeleteRespondents(IRepositoryTransaction transaction, long[] respondentIds)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                command.CommandText = DeleteFieldDataBySysRespNumCommandText;
                // The typed Int64 parameter is added once and bound again for each id.
                command.Parameters.Add(null, DbType.Int64);
                foreach (var respondentId in respondentIds)
                {
                    command.Parameters[0].Value = respondentId;
                    command.ExecuteNonQuery();
                }
            }
            // Forces the underlying db to remove deleted (deleting is used when there are no
            // more references to the data that was deleted. Without this, the db will
            // be left waaay too big.
            _connection.ReleaseMemory();
            // The count is re-read on next use, since some ids may not have existed.
            _rowCount = -1;
        }

        /// <summary>
        /// The command is kept until EndBulkInsertRespondent or CloseBulkCommands. Its parameters
        /// are the respondent number then the blob, as AddRespondent assigns them.
        /// </summary>
        public void BeginBulkInsertRespondent()
        {
            var command = _connection.CreateCommand();
            command.CommandText = InsertIntoFieldDataCommandText;
            command.Parameters.Add(null, DbType.Int64);
            command.Parameters.Add(null, DbType.Binary);
            _bulkCommands[InsertRespondentBulkCommandKey] = command;
        }

        /// <summary>
        /// Throws if no bulk insert was started.
        /// </summary>
        public void EndBulkInsertRespondent()
        {
            var command = _bulkCommands[InsertRespondentBulkCommandKey];
            _bulkCommands.Remove(InsertRespondentBulkCommandKey);
            EndBulkTransaction(command);
        }

        /// <summary>
        /// The parameters are the blob then the respondent number, matching
        /// UpdateFieldDataByRespNum and the values that UpdateRespondent assigns.
        /// </summary>
        public void BeginBulkUpdateRespondent()
        {
            var command = _connection.CreateCommand();
            command.CommandText = UpdateFieldDataByRespNum;
            command.Parameters.Add(null, DbType.Binary);
            command.Parameters.Add(null, DbType.Int64);
            _bulkCommands[UpdateRespondentBulkCommandKey] = command;
        }

        /// <summary>
        /// Throws if no bulk update was started.
        /// </summary>
        public void EndBulkUpdateRespondent()
        {
            var command = _bulkCommands[UpdateRespondentBulkCommandKey];
            _bulkCommands.Remove(UpdateRespondentBulkCommandKey);
            EndBulkTransaction(command);
        }

        /// <summary>
        /// Disposes any bulk commands still open, so each Begin call without a matching End is
        /// cleaned up here.
        /// </summary>
        public void CloseBulkCommands()
        {
            // The dictionary is cleared afterwards, so later AddRespondent and UpdateRespondent
            // calls fall back to one-off commands.
            if (_bulkCommands.Count > 0)
            {
                foreach (var command in _bulkCommands.Values)
                {
                    command.Dispose();
                }
                _bulkCommands.Clear();
            }
        }

        /// <summary>
        /// Empties all three tables on one command. The tables and the index stay in place.
        /// </summary>
        public void DeleteAllData(IRepositoryTransaction transaction)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }
                command.CommandText = DeleteColumnMapDataCommandText;
                command.ExecuteNonQuery();

                command.CommandText = DeleteSegmentAndCategoryValuesDataCommandText;
                command.ExecuteNonQuery();

                command.CommandText = DeleteFieldDataDataCommandText;
                command.ExecuteNonQuery();
            }
            // The DataTable object is kept and only its columns are cleared, so callers holding
            // the schema see it become empty.
            _rowCount = -1;
            // If no schema was loaded, GetSchema first loads it from the now empty catalog.
            GetSchema().Columns.Clear();
        } 
        #endregion

        #region Private Methods
        /// <summary>
        /// The names are collected into a list at call time, so later schema changes do not alter
        /// the returned list.
        /// </summary>
        private IReadOnlyList<string> GetNames(Func<DataColumn, bool> predicate)
        {
            return CastColumns().Where(predicate).Select(c => c.ColumnName).ToList();
        }

        /// <summary>
        /// Typed view over the cached schema's columns, in DataTable order.
        /// </summary>
        private IEnumerable<DataColumn> CastColumns()
        {
            return GetSchema().Columns.Cast<DataColumn>();
        }

        /// <summary>
        /// Rows are widened without being decoded to strings: the zipped bytes are unzipped, padded
        /// and zipped again.
        /// </summary>
        private void AddColumnsToRespondentData(IRepositoryCommand command, int columnsToAdd, IProgress<ProgressUpdate> progress)
        {
            // The caller's command is repurposed for the per-row updates, replacing its text and
            // parameters.
            command.CommandText = UpdateFieldDataByRespNum;
            command.Parameters.Clear();
            command.Parameters.Add(null, DbType.Binary);
            command.Parameters.Add(null, DbType.Int64);

            using (var selectCommand = _connection.CreateCommand())
            {
                selectCommand.CommandText = SelectFieldDataOrderBySysRespNumCommandText;
                using (var reader = selectCommand.ExecuteReader())
                {
                    int rowCounter = 0;
                    while (reader.Read())
                    {
                        progress?.Report(new ProgressUpdate(++rowCounter, 0, RowCount));
                        var sysRespNum = reader.GetInt64(0);
                        var data = (byte[])reader[1];
                        var unzippedData = data.Unzip();
                        // Array.Resize pads with zero bytes, and each NUL character is one UTF-8
                        // byte. So each added column appends one separator, which reads back as
                        // one more empty field. For example, adding 2 columns to "7\0\0a" appends
                        // 4 zero bytes and splits into ["7","a","",""].
                        Array.Resize(ref unzippedData, unzippedData.Length +  columnsToAdd * DataColumnSeparator.Length);
                        data = unzippedData.Zip();
                        command.Parameters[0].Value = data;
                        command.Parameters[1].Value = sysRespNum;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// The dataIndex passed in must be the column's position at the end of each row. The
        /// ordinal is read back afterwards because the database computes it.
        /// </summary>
        private void AddColumn(IRepositoryCommand command, DataColumn column, int variableType, int dataIndex)
        {
            command.CommandText = string.Format(AddColumnCommandTextFormat,
                (int)column.DataType.FromType(), variableType);
            command.Parameters.Clear();
            command.Parameters.AddWithValue(null, column.ColumnName);
            command.ExecuteNonQuery();
            // LastInsertRowId is the column_id, since column_id is the INTEGER PRIMARY KEY of
            // column_map.
            var id = _connection.LastInsertRowId;
            // ExtendedProperties.Add throws if a key is already present, so the column passed in
            // must be a fresh DataColumn. By this point the catalog row has already been inserted.
            column.ExtendedProperties.Add(ColumnIdColumnName, id);
            column.ExtendedProperties.Add(ColumnNameColumnName, column.ColumnName);
            column.ExtendedProperties.Add(DataTypeColumnName, (int)column.DataType.FromType());
            column.ExtendedProperties.Add(VariableTypeColumnName, (long)variableType);
            column.ExtendedProperties.Add(DataIndexColumnName, dataIndex);
            // ReadOnly and AllowDBNull follow the variable type, the same way LoadSchema sets
            // them.
            column.ReadOnly = LhsDataColumnType.ReadOnly(variableType);
            column.AllowDBNull = LhsDataColumnType.AllowDBNull(variableType);
            command.Parameters.Clear();
            command.CommandText = SelectColumnMapOrdinalByColumnIdCommandText;
            command.Parameters.AddWithValue(null, id);
            using (var reader = command.ExecuteReader())
            {
                if (reader.Read())
                {
                    // If no row comes back, the ordinal property is left unset.
                    column.ExtendedProperties.Add(OrdinalColumnName, reader.GetInt64(0));
                }
            }
            // Columns.Add places the column last in the DataTable. It throws for a name already in
            // the schema or for a column that belongs to another table.
            GetSchema().Columns.Add(column);
        }

        /// <summary>
        /// A blob with no separator decodes to a single field. An empty blob decodes to one empty
        /// string.
        /// </summary>
        private string[] ConvertRespondentFieldToStrings(byte[] zippedData)
        {
            // Example: a blob holding "a\0\0\0\0b" decodes to ["a","","b"], because the adjacent
            // separators enclose an empty field.
            var data = zippedData.Unzip();
            var utf8Data = Encoding.UTF8.GetString(data);
            var respondent = utf8Data.Split(new[] { DataColumnSeparator }, StringSplitOptions.None);
            return respondent;
        }

        /// <summary>
        /// string.Join writes null elements as empty strings. Example: ["1", null, "x"] becomes
        /// "1\0\0\0\0x" before encoding and zipping.
        /// </summary>
        private static byte[] ZipFieldData(IEnumerable<string> fieldData)
        {
            var respondentString = string.Join(DataColumnSeparator, fieldData);
            var respondentBuffer = Encoding.UTF8.GetBytes(respondentString);
            var zip = respondentBuffer.Zip();
            return zip;
        }

        private bool IsMergedVariable(DataColumn column)
        {
            // variable_type 2 identifies merged variables.
            return Convert.ToInt64(column.ExtendedProperties[VariableTypeColumnName]) == 2;
        }

        private bool IsSegmentVariable(DataColumn column)
        {
            var type = Convert.ToInt64(column.ExtendedProperties[VariableTypeColumnName]);
            // Both 3 and 4 count as segment variables, and 4 is the weight form.
            return type == 3 || type == 4;
        }

        /// <summary>
        /// data_index is not copied. The update methods find the column again by name in the
        /// schema.
        /// </summary>
        private static void AddExtendedProperties(DataColumn column, AnalysisVariable variable)
        {
            variable.ExtendedProperties.Add(ColumnIdColumnName, column.ExtendedProperties[ColumnIdColumnName]);
            variable.ExtendedProperties.Add(ColumnNameColumnName, column.ExtendedProperties[ColumnNameColumnName]);
            variable.ExtendedProperties.Add(OrdinalColumnName, column.ExtendedProperties[OrdinalColumnName]);
            variable.ExtendedProperties.Add(DataTypeColumnName, column.ExtendedProperties[DataTypeColumnName]);
            variable.ExtendedProperties.Add(VariableTypeColumnName, column.ExtendedProperties[VariableTypeColumnName]);
        }

        /// <summary>
        /// Appends to the variable's existing categories rather than replacing them, so each call
        /// adds the column's full category list once more.
        /// </summary>
        private void FillVariableCategories(long columnId, AnalysisVariable variable)
        {
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = SelectCategoriesByColumnIdCommandText;
                command.Parameters.AddWithValue(null, columnId);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var label = reader.GetString(0);
                        // Category values come back as doubles, whatever numeric type they were
                        // stored with.
                        var value = NumericHelpers.ToDouble(reader.GetString(1), false);
                        variable.Categories.Add(new KeyValuePair<string, ValueType>(label, value));
                    }
                }
            }
        }

        private void EndBulkTransaction(IRepositoryCommand bulkCommand)
        {
            bulkCommand.Dispose();
            // Forces the underlying db to remove deleted (deleting is used when there are no
            // more references to the data that was deleted. Without this, the db will
            // be left waaay too big.
            _connection.ReleaseMemory();
        }

        private int GetDataIndex(string columnName)
        {
            var column = CastColumns().FirstOrDefault(c => c.ColumnName == columnName) ?? throw new InvalidOperationException($"Column {columnName} doesn't exist.");
            // Throws if the name is not in the schema. The name match is exact, unlike the
            // case-insensitive column_name in the database.
            return (int)column.ExtendedProperties[DataIndexColumnName];
        }
        /// <summary>
        /// Types outside this list map to Void and are left out of the script variables.
        /// </summary>
        internal static CalvaVelType GetCalvaVelDataType(Type type)
        {
            if (type == typeof(bool))
                return CalvaVelType.Boolean;
            // byte, ulong, DateTime and any other type not listed here fall through to Void.
            if (type == typeof(short) || type == typeof(int) || type == typeof(long) ||
                type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                return CalvaVelType.Number;
            if (type == typeof(string))
                return CalvaVelType.String;
            return CalvaVelType.Void;
        }
        #endregion

    }
}
