/*
 * Presents a SQLite database of survey respondents as a spreadsheet data model. Column metadata
 * lives in column_map, and each respondent's values are stored as one blob in field_data, keyed by
 * sys_RespNum. The enumerating properties open their own commands on m_connection and yield rows
 * lazily, so the connection must stay open until enumeration ends. Row and column counts are
 * cached with -1 meaning "not yet read". GetValue and SetValue read m_schema directly, so the
 * schema must be loaded first through Schema, LoadSchema or AddColumn(s). AddColumn and AddColumns
 * register new columns in both column_map and m_schema, then widen every stored respondent blob.
 */
using Alphaleonis.Win32.Filesystem;
using Path = Alphaleonis.Win32.Filesystem.Path;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Caching;
using BRASATEC.Extensions.Caching;
using System.Text;
using FarPoint.Win.Spread.Model;
using Newtonsoft.Json;
using ZalmeRex.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using WPF.Core;

namespace BRASATEC.ZaldeVia.Data
{
    public partial class RespondentsDataTable : BaseSheetDataModel, IDisposable, IDataOwner, IManageExportSymbols
    {
        private readonly ILicenseManager _licenseManager;
        private readonly IDialogService _dialogService;
        #region Database Implementation

        /// <summary>
        /// Static, so a single value is shared by every instance of this class.
        /// </summary>
        public static RespondentsDataTable ActiveRespondentsDataTable { get; set; }
        public static global::LighthouseStudio.Core.ViewModels.AnalysisManagerWindowViewModel UtilityRunManager { get; set; }
        public IEnumerable<string> ColumnNames
        {
            get
            {
                // The command is created on the first MoveNext and disposed when enumeration
                // finishes or the enumerator is disposed. Ordering by ordinal keeps the yielded
                // names in column position order.
                using (var command = m_connection.CreateCommand())
                {
                    command.CommandText = "SELECT column_name from column_map ORDER BY ordinal";
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                            yield return reader.GetString(0);
                }
            }
        }
        public bool Connected => m_connection != null;
        public bool ReadOnly { get; private set; }
        public string FileName { get; private set; }
        public string LastError { get; private set; }
        public bool HasError => !string.IsNullOrWhiteSpace(this.LastError);
        public bool HasData => ColumnCount > 0 && RowCount > 0;
        /// <summary>
        /// Matches by case-insensitive prefix, since both sides are lowered: exName "CBC" matches a
        /// column named "cbc1_r1". Each call runs a fresh column_map query and may also query
        /// RowCount.
        /// </summary>
        public bool HasDataForExercise(string exName) => ColumnNames.Any(v => v.ToLower().StartsWith(exName.ToLower())) && RowCount > 0;
        public IEnumerable<MergedVariable> MergedVariables
        {
            get
            {
                using (var command = m_connection.CreateCommand())
                {
                    // SELECT * depends on the column_map column order in ColumnsSchema: 0
                    // column_id, 1 column_name, 2 ordinal, 3 data_type, 4 variable_type.
                    command.CommandText = "SELECT * FROM column_map WHERE variable_type=" + VariableType.Merged + " ORDER BY ordinal";
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                        {
                            var variable = new MergedVariable
                            {
                                Name = reader.GetString(1),
                                DataType = DataType.ToType(reader.GetInt64(3)),
                                VariableType = DataType.ToMergedType(reader.GetInt64(3))
                            };
                            // Copies the raw column_map row into ExtendedProperties, so callers
                            // can get the id and ordinal without another query.
                            variable.ExtendedProperties.Add("column_id", reader.GetInt64(0));
                            variable.ExtendedProperties.Add("column_name", reader.GetString(1));
                            variable.ExtendedProperties.Add("ordinal", reader.GetInt64(2));
                            variable.ExtendedProperties.Add("data_type", reader.GetInt64(3));
                            variable.ExtendedProperties.Add("variable_type", reader.GetInt64(4));
                            if (variable.VariableType == MergedVariableType.Categorical)
                            {
                                // A second command runs while the outer reader is still open on
                                // the same connection.
                                using (var catcommand = m_connection.CreateCommand())
                                {
                                    // Ordering by ROWID returns categories in insertion order. The
                                    // value is stored as text and turned into a double below.
                                    catcommand.CommandText = "SELECT label,value FROM segment_and_category_values WHERE column_id=" + reader.GetInt64(0) + " ORDER BY ROWID";
                                    using (var catreader = catcommand.ExecuteReader())
                                        while (catreader.Read())
                                        {
                                            string label = catreader.GetString(0);
                                            double data = catreader.GetString(1).StringToDouble();
                                            variable.Categories.Add(new KeyValuePair<string, ValueType>(label, data));
                                        }
                                }
                            }
                            // Each variable is yielded only after all of its categories have been
                            // loaded.
                            yield return variable;
                        }
                }
            }
        }
        public IEnumerable<string> MergedVariableNames
        {
            get
            {
                using (var command = m_connection.CreateCommand())
                {
                    command.CommandText = "SELECT column_name FROM column_map WHERE variable_type=" + VariableType.Merged + " ORDER BY ordinal";
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                            yield return reader.GetString(0);
                }
            }
        }
        public IReporter Reporter { get; set; }
        public IEnumerable<long> RespondentNumbers
        {
            get
            {
                using (var command = m_connection.CreateCommand())
                {
                    // Respondent numbers come back in ascending order. Gaps are kept as stored.
                    command.CommandText = "SELECT sys_RespNum FROM field_data ORDER BY sys_RespNum";
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                            yield return reader.GetInt64(0);
                }
            }
        }
        public IEnumerable<RespondentRecord> Respondents
        {
            get
            {
                // One RespondentRecord and one Data array are reused for every row, and each
                // iteration overwrites them. A consumer that keeps a yielded record past the next
                // iteration must copy it first.
                var respondent = new RespondentRecord(this) { Data = new string[ColumnCount] };
                long sequentialRespondentNumber = 1;
                using (var command = m_connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM field_data ORDER BY sys_RespNum";
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                        {
                            var data = (byte[])reader[1];
                            // Column 1 of field_data is the data blob. FillRespondentFieldData
                            // writes its values into the reused Data array.
                            FillRespondentFieldData(respondent.Data, data, -1);
                            // Each compiled segment is evaluated only after the field data has
                            // been filled, and its result is stored under the segment's key.
                            foreach (var segment in m_compiledSegments)
                                respondent.PutValue(segment.Key, segment.Value(respondent));
                            // Counts rows in sys_RespNum order starting at 1, independent of the
                            // stored numbers: respondents 5, 9 and 12 get 1, 2 and 3.
                            respondent.SequentialRespondentNumber = sequentialRespondentNumber++;
                            yield return respondent;
                        }
                }
            }
        }
        public IEnumerable<SegmentVariable> SegmentVariables
        {
            get
            {
                using (var command = m_connection.CreateCommand())
                {
                    // Segment and weight variables are listed together in ordinal order.
                    command.CommandText = "SELECT * FROM column_map WHERE variable_type IN (" + VariableType.Segment + "," + VariableType.Weight + ") ORDER BY ordinal";
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                            yield return GetSegmentVariable(reader.GetInt64(0), reader.GetString(1), reader.GetInt64(2), reader.GetInt64(3), reader.GetInt64(4));
                }
            }
        }
        public IEnumerable<string> SegmentVariableNames
        {
            get
            {
                using (var command = m_connection.CreateCommand())
                {
                    command.CommandText = "SELECT column_name FROM column_map WHERE variable_type IN (" + VariableType.Segment + "," + VariableType.Weight + ") ORDER BY ordinal";
                    using (var reader = command.ExecuteReader())
                        while (reader.Read())
                            yield return reader.GetString(0);
                }
            }
        }
        public DataTable Schema
        {
            get
            {
                // Loads the schema on first access and reuses it afterwards.
                if (m_schema == null)
                    LoadSchema();
                return m_schema;
            }
        }

        #endregion

        #region BaseSheetDataModel Implementation

        public override int ColumnCount
        {
            get
            {
                // -1 marks the count as unknown, so the query runs once and the result is cached.
                // A database without column_map counts as 0 columns, and any other SQLite error is
                // rethrown.
                if (m_columnCount == -1)
                    try
                    {
                        using (var command = m_connection.CreateCommand())
                        {
                            command.CommandText = "SELECT COUNT(*) FROM column_map";
                            using (var reader = command.ExecuteReader())
                                if (reader.Read())
                                    m_columnCount = (int)reader.GetInt64(0);
                        }
                    }
                    catch (SQLiteException ex)
                    {
                        if (!ex.Message.Contains("no such table: column_map"))
                            throw;
                        m_columnCount = 0;
                    }
                return m_columnCount;
            }
            // Assignments are ignored; the count always comes from column_map or m_schema.
            set { }
        }

        private int m_columnCount = -1;
        private int m_rowCount = -1;
        /// <summary>
        /// Every row is reported as used, whatever its contents.
        /// </summary>
        public override bool IsRowUsed(int row) => true;
        public override bool IsEditable(int row, int column)
        {
            // With the schema loaded, the DataColumn's ReadOnly flag decides. Otherwise column_map
            // is queried with the grid column index as the ordinal. If no row has that ordinal,
            // the cell counts as editable.
            if (m_schema != null)
                return !m_schema.Columns[column].ReadOnly;
            using (var command = m_connection.CreateCommand())
            {
                command.CommandText = "SELECT variable_type FROM column_map WHERE ordinal=" + column;
                using (var reader = command.ExecuteReader())
                    if (reader.Read())
                        return !VariableType.ReadOnly(reader.GetInt64(0));
            }
            return true;
        }
        /// <summary>
        /// Always reports non-empty, even when field_data has no rows.
        /// </summary>
        public override bool IsEmpty() => false;
        public override int RowCount
        {
            get
            {
                // Same caching as ColumnCount: a missing field_data table counts as 0 rows, and
                // other SQLite errors are rethrown.
                if (m_rowCount == -1)
                    try
                    {
                        using (var command = m_connection.CreateCommand())
                        {
                            command.CommandText = "SELECT COUNT(*) FROM field_data";
                            using (var reader = command.ExecuteReader())
                                if (reader.Read())
                                    m_rowCount = (int)reader.GetInt64(0);
                        }
                    }
                    catch (SQLiteException ex)
                    {
                        if (!ex.Message.Contains("no such table: field_data"))
                            throw;
                        m_rowCount = 0;
                    }
                return m_rowCount;
            }
            set { }
        }
        public override object GetValue(int row, int column)
        {
            var respondent = LoadRespondent(row);
            // Unboxing to long requires data_type to have been stored as a long, as AddColumn
            // does.
            var type = (long)m_schema.Columns[column].ExtendedProperties["data_type"];
            switch (type)
            {
                case DataType.String:
                    return respondent.GetNonNullString(column);
                case DataType.Boolean:
                    return respondent.GetNonNullBoolean(column);
                case DataType.Int32:
                // Int16 values are returned as Int32, the same as Int32.
                case DataType.Int16:
                    return respondent.GetNonNullInt32(column);
                case DataType.Int64:
                    return respondent.GetNonNullInt64(column);
                // Single, Double and Decimal columns are all returned as double.
                case DataType.Single:
                case DataType.Double:
                case DataType.Decimal:
                    return respondent.GetNonNullDouble(column);
            }
            // Data types outside the switch fall back to the string value.
            return respondent.GetNonNullString(column);
        }
        public override void SetValue(int row, int column, object value)
        {
            // Writes to read-only columns are dropped silently and raise no change event.
            if (m_schema.Columns[column].ReadOnly)
                return;
            var respondent = LoadRespondent(row);
            var type = (long)m_schema.Columns[column].ExtendedProperties["data_type"];
            // Null clears the cell. A Boolean column needs a bool value, otherwise the cast
            // throws, and stores "1" or "0". Other values are stored as given if they are strings,
            // or else through ToString().
            if (value == null)
                respondent.PutValue(column, null);
            else if (type == DataType.Boolean)
            {
                var boolValue = (bool)value;
                respondent.PutValue(column, boolValue ? "1" : "0");
            }
            else
            {
                var text = value as string;
                respondent.PutValue(column, text ?? value.ToString());
            }
            // Computed segment values are cleared before UpdateRespondent saves the record, so
            // they are saved empty. They are recomputed afterwards, so the cached and displayed
            // copy has fresh values.
            foreach (var segment in m_compiledSegments)
                respondent.PutValue(segment.Key, null);
            UpdateRespondent(respondent);
            foreach (var segment in m_compiledSegments)
                respondent.PutValue(segment.Key, segment.Value(respondent));
            // The cache is keyed by the row index as a string and holds the record's Data array.
            m_respondentcache[row.ToString()] = respondent.Data;
            // Tells listeners that exactly one cell changed.
            OnChanged(new SheetDataModelEventArgs(row, column, 1, 1, SheetDataModelEventType.CellsUpdated));
        }
        public void FireColumnDeleted(int column)
        {
            // Row and column positions shift after a deletion, so every cached record is
            // discarded.
            m_respondentcache.Clear();
            OnChanged(new SheetDataModelEventArgs(-1, column, -1, 1, SheetDataModelEventType.ColumnsDeleted));
        }
        public void FireRowDeleted(int row)
        {
            m_respondentcache.Clear();
            OnChanged(new SheetDataModelEventArgs(row, -1, 1, -1, SheetDataModelEventType.RowsDeleted));
        }
        public void FireAllDataUpdate()
        {
            // Forces RowCount to query again. The column count is taken from m_schema, which must
            // not be null here.
            m_rowCount = -1;
            m_columnCount = m_schema.Columns.Count;
            m_respondentcache.Clear();
            OnChanged(new SheetDataModelEventArgs(-1, -1, -1, -1, SheetDataModelEventType.AllDataUpdate));
        }

        #endregion

        //INIT FUNCTIONS
        public RespondentsDataTable(ILicenseManager licenseManager, IDialogService dialogService)
        {
            _licenseManager = licenseManager;
            _dialogService = dialogService;
            LastError = "";
            m_bulkCommands = new Dictionary<string, SQLiteCommand>();
            m_compiledSegments = new Dictionary<string, Func<RespondentRecord, string>>();
            m_properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // A random cache name gives each instance its own MemoryCache. Entries may be evicted
            // under the 256 MB limit, which is checked every 10 seconds.
            m_respondentcache = new MemoryCache(Path.GetRandomFileName(), new NameValueCollection
            {
                {"CacheMemoryLimitMegabytes", "256"},
                {"PollingInterval", "00:00:10"}
            });
        }
        
        // SQLite Schema and Version History
        const string SchemaVersion8Dot4Key = "schema_version";
        const long SchemaVersion8Dot4 = 1;
        const string DataSchemaVersion8Dot4Key = "data_schema_version";
        const long DataSchemaVersion8Dot4 = 1;
        const string ZaldeViaVersion8Dot4Value = "8_4_0";

        const long CurrentProductionVersion = 300;
        const string ProductionVersionKey = "production_version";
        const long CurrentDevelopmentVersion = 0;
        const string DevelopmentVersionKey = "development_version";
        const string LighthouseVersionKey = "lighthouse_version";

        // Base Schema (Lighthouse 8.4):
        const string PropertiesSchema8Dot4 = "CREATE TABLE IF NOT EXISTS properties (key TEXT COLLATE NOCASE NOT NULL UNIQUE PRIMARY KEY, value TEXT COLLATE NOCASE)";
        const string PropertiesSchema = "CREATE TABLE IF NOT EXISTS properties (key TEXT COLLATE NOCASE NOT NULL UNIQUE PRIMARY KEY, value TEXT COLLATE NOCASE)";
        /// <summary>
        /// Column names are unique regardless of case, and so are ordinals. Adding a second column
        /// with the same name, even in different case, fails the INSERT.
        /// </summary>
        const string ColumnsSchema = "CREATE TABLE IF NOT EXISTS column_map (column_id INTEGER NOT NULL UNIQUE PRIMARY KEY, column_name TEXT COLLATE NOCASE NOT NULL UNIQUE, ordinal INTEGER UNIQUE NOT NULL, data_type INTEGER NOT NULL, variable_type INTEGER NOT NULL)";
        /// <summary>
        /// One row per respondent, with all of that respondent's values held in a single blob.
        /// </summary>
        const string FieldDataSchema = "CREATE TABLE IF NOT EXISTS field_data (sys_RespNum INTEGER NOT NULL UNIQUE PRIMARY KEY, data BLOB)";
        const string SegmentSchema = "CREATE TABLE IF NOT EXISTS segment_and_category_values (column_id INTEGER NOT NULL, label TEXT COLLATE NOCASE, value TEXT COLLATE NOCASE, FOREIGN KEY(column_id) REFERENCES column_map(column_id))";
        const string UtilityRunsSchema = "CREATE TABLE IF NOT EXISTS analysis_utility_runs (run_id INTEGER NOT NULL UNIQUE PRIMARY KEY AUTOINCREMENT, run_name TEXT COLLATE NOCASE NOT NULL, run_type INTEGER NOT NULL, last_run_date INTEGER,metadata TEXT,respondent_count_last_run INTEGER,settings BLOB NOT NULL,exercise_name TEXT NOT NULL,has_none_parameter INTEGER NOT NULL,restart BLOB,simulation_info BLOB,utility_rescale INTEGER NOT NULL DEFAULT 0,maxdiff_rescale_anchored INTEGER NOT NULL DEFAULT 0,maxdiff_rescale_not_anchored INTEGER NOT NULL DEFAULT 0,include_importances INTEGER NOT NULL DEFAULT 0,reason_needs_refresh TEXT)";
        const string UtilityRunOutputFilesSchema = "CREATE TABLE IF NOT EXISTS analysis_utility_run_output_files (run_id INTEGER NOT NULL, filename TEXT COLLATE NOCASE NOT NULL, contents BLOB NOT NULL, FOREIGN KEY(run_id) REFERENCES analysis_utility_runs(run_id))";
        const string UtilityRunDataSchema = "CREATE TABLE IF NOT EXISTS analysis_utility_run_data (run_id INTEGER NOT NULL , resp_id TEXT COLLATE NOCASE NOT NULL, fit TEXT COLLATE NOCASE NOT NULL, weight TEXT COLLATE NOCASE NOT NULL, utilities TEXT COLLATE NOCASE NOT NULL, lclass_group INTEGER, lclass_group_membership INTEGER, is_maxdiff INTEGER NOT NULL DEFAULT 0,importances TEXT COLLATE NOCASE, FOREIGN KEY(run_id) REFERENCES analysis_utility_run_output_files(run_id))";
        const string SimulationResultsSchema = "CREATE TABLE IF NOT EXISTS simulator_results (scenario_key TEXT NOT NULL, item_key TEXT NOT NULL, results BLOB NOT NULL, PRIMARY KEY (scenario_key, item_key))";
        const string GlobalStudySettingsSchema = "CREATE TABLE IF NOT EXISTS global_study_settings (key NOT NULL UNIQUE PRIMARY KEY, value BLOB)";
       
        /// <summary>
        /// Property keys are matched regardless of case, like the NOCASE keys in the properties
        /// table.
        /// </summary>
        readonly Dictionary<string, object> m_properties;
        readonly MemoryCache m_respondentcache;
        /// <summary>
        /// Maps a column key to a function that computes that segment's value from a respondent
        /// record.
        /// </summary>
        readonly Dictionary<string, Func<RespondentRecord, string>> m_compiledSegments;
        readonly Dictionary<string, SQLiteCommand> m_bulkCommands;
        SQLiteConnection m_connection;
        DataTable m_schema;
        /// <summary>
        /// When set, AddColumn and AddColumns enlist their commands in this transaction.
        /// </summary>
        SQLiteTransaction m_transaction;

        public bool m_bUtilityRunDataChanged = true;
        #region Public Schema Functions
        /// <summary>
        /// The DataColumn must not already carry the ExtendedProperties keys added here, because
        /// Dictionary-style Add throws on a duplicate key. Rows in field_data are widened by two
        /// bytes after the column is registered.
        /// </summary>
        public void AddColumn(DataColumn column, int variableType)
        {
            LastError = "";
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                    command.Transaction = m_transaction;
                var dataIndex = ColumnCount;
                // The ordinal is computed inside SQL as one past the current maximum, or 0 for an
                // empty table: with ordinals 0–4 the new column gets 5. The name is passed as a
                // parameter, while the type numbers are formatted into the text.
                command.CommandText = string.Format("INSERT INTO column_map (column_name,ordinal,data_type,variable_type) SELECT @column_name, IFNULL(MAX(ordinal)+1,0),{0},{1} FROM column_map", DataType.ToValue(column.DataType), variableType);
                command.Parameters.AddWithValue("@column_name", column.ColumnName);
                command.ExecuteNonQuery();
                // Clears the parameters so the reused command does not carry @column_name into the
                // next statement.
                command.Parameters.Clear();
                // column_id is an INTEGER PRIMARY KEY, so it aliases the rowid and LastInsertRowId
                // returns it.
                column.ExtendedProperties.Add("column_id", m_connection.LastInsertRowId);
                column.ExtendedProperties.Add("column_name", column.ColumnName);
                column.ExtendedProperties.Add("data_type", DataType.ToValue(column.DataType));
                column.ExtendedProperties.Add("variable_type", (long)variableType);
                // data_index is read from ColumnCount before the column is inserted into
                // column_map, so it equals the zero-based position of the new column.
                column.ExtendedProperties.Add("data_index", dataIndex);
                // Whether the column is read-only and whether it allows nulls both follow from the
                // variable type.
                column.ReadOnly = VariableType.ReadOnly(variableType);
                column.AllowDBNull = VariableType.AllowDBNull(variableType);
                // The ordinal was computed in SQL, so it is read back to store it on the column.
                command.CommandText = "SELECT ordinal FROM column_map WHERE column_id=" + m_connection.LastInsertRowId;
                using (var reader = command.ExecuteReader())
                    if (reader.Read())
                        column.ExtendedProperties.Add("ordinal", reader.GetInt64(0));
                if (m_schema == null)
                    m_schema = new DataTable { Locale = CultureInfo.InvariantCulture };
                m_schema.Columns.Add(column);
                // Keeps the cached column count in step with m_schema without another query.
                m_columnCount = m_schema.Columns.Count;
                if (RowCount > 0)
                {
                    // The same command is reused with two positional parameters: the blob, then
                    // the respondent number.
                    command.CommandText = "UPDATE field_data SET data=? WHERE sys_RespNum=?";
                    command.Parameters.Add(null, DbType.Binary);
                    command.Parameters.Add(null, DbType.Int64);
                    using (var datacommand = m_connection.CreateCommand())
                    {
                        datacommand.CommandText = "SELECT * FROM field_data ORDER BY sys_RespNum";
                        using (var datareader = datacommand.ExecuteReader())
                        {
                            int row = 0;
                            while (datareader.Read())
                            {
                                // The row counter only drives progress reporting, so it is
                                // advanced only when a Reporter is set.
                                if (Reporter != null)
                                {
                                    row++;
                                    Reporter.SendProgress(NumericHelpers.ToPercentage(row, RowCount));
                                }
                                var respnum = datareader.GetInt64(0);
                                var fielddata = (byte[])datareader[1];
                                var uncompresseddata = UnzipData(fielddata);
                                // Appends two zero bytes for the new column, so an unpacked blob
                                // of length n becomes n + 2 before it is repacked.
                                Array.Resize(ref uncompresseddata, uncompresseddata.Length + 2);
                                fielddata = ZipData(uncompresseddata);
                                command.Parameters[0].Value = fielddata;
                                // Writes the widened blob back under the same sys_RespNum.
                                command.Parameters[1].Value = respnum;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Batch form of AddColumn. The stored blobs are widened in a single pass after all the
        /// columns have been registered, not once per column.
        /// </summary>
        public void AddColumns(IList<KeyValuePair<DataColumn, int>> columnInfo)
        {
            LastError = "";
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                    command.Transaction = m_transaction;
                if (m_schema == null)
                    m_schema = new DataTable { Locale = CultureInfo.InvariantCulture };
                var oldColumnCount = m_schema.Columns.Count;
                // New columns get consecutive data_index values from the old schema count: with 12
                // existing columns, adding 3 gives 12, 13 and 14.
                var startingDataIndex = oldColumnCount;
                for (var index = 0; index < columnInfo.Count; index++)
                {
                    if (Reporter != null)
                        Reporter.SendProgress(NumericHelpers.ToPercentage(index, columnInfo.Count));
                    var entry = columnInfo[index];
                    var column = entry.Key;
                    var variableType = entry.Value;
                    command.CommandText = string.Format("INSERT INTO column_map (column_name,ordinal,data_type,variable_type) SELECT @column_name, IFNULL(MAX(ordinal)+1,0),{0},{1} FROM column_map", DataType.ToValue(column.DataType), variableType);
                    command.Parameters.AddWithValue("@column_name", column.ColumnName);
                    command.ExecuteNonQuery();
                    command.Parameters.Clear();
                    column.ExtendedProperties.Add("column_id", m_connection.LastInsertRowId);
                    column.ExtendedProperties.Add("column_name", column.ColumnName);
                    column.ExtendedProperties.Add("data_type", DataType.ToValue(column.DataType));
                    column.ExtendedProperties.Add("variable_type", (long)variableType);
                    column.ExtendedProperties.Add("data_index", startingDataIndex++);
                    command.CommandText = "SELECT ordinal FROM column_map WHERE column_id=" + m_connection.LastInsertRowId;
                    using (var reader = command.ExecuteReader())
                        if (reader.Read())
                            column.ExtendedProperties.Add("ordinal", reader.GetInt64(0));
                    m_schema.Columns.Add(column);
                }
                if (Reporter != null)
                    Reporter.SendProgress(100);

                m_columnCount = m_schema.Columns.Count;
                // Blobs are rewritten only if a column was actually added and rows exist, so an
                // empty columnInfo leaves field_data untouched.
                if (oldColumnCount < m_schema.Columns.Count && RowCount > 0)
                {
                    command.CommandText = "UPDATE field_data SET data=? WHERE sys_RespNum=?";
                    command.Parameters.Add(null, DbType.Binary);
                    command.Parameters.Add(null, DbType.Int64);
                    using (var datacommand = m_connection.CreateCommand())
                    {
                        datacommand.CommandText = "SELECT * FROM field_data ORDER BY sys_RespNum";
                        using (var datareader = datacommand.ExecuteReader())
                        {
                            var index = 0;
                            if (Reporter != null)
                                Reporter.SendMessage("Updating existing respondents with new field information");
                            while (datareader.Read())
                            {
                                if (Reporter != null)
                                {
                                    // Progress is sent before the index is advanced, so it starts
                                    // at 0%.
                                    Reporter.SendProgress(NumericHelpers.ToPercentage(index, RowCount));
                                    index++;
                                }
                                var respnum = datareader.GetInt64(0);
                                var fielddata = (byte[])datareader[1];
                                var uncompresseddata = UnzipData(fielddata);
                                // Grows each blob by two bytes per added column: adding 3 columns
                                // turns a blob of length n into n + 6.
                                Array.Resize(ref uncompresseddata, uncompresseddata.Length + ((m_schema.Columns.Count - oldColumnCount) * 2));
                                fielddata = ZipData(uncompresseddata);
                                command.Parameters[0].Value = fielddata;
                                command.Parameters[1].Value = respnum;
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    if (Reporter != null)
                        Reporter.SendProgress(100);
                }
            }
        }
        #endregion
    }
}
