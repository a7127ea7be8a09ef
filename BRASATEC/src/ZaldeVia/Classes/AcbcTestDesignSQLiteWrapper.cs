/*
 * Wraps one SQLite database file and keeps a row-less DataSet, _dataSet, as a cache of its table
 * schema. Connect opens the connection. If the file already existed, LoadInfo rebuilds that cache
 * by parsing each table's CREATE statement from sqlite_master. The reading and deleting methods
 * rely on the cache for table lists, column types and key columns, so it must match the file.
 * SaveOverwrite goes the other way: it deletes the file, writes every table and row of a given
 * DataSet inside one transaction, then reloads the cache from the new file.
 */
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Core;
using BRASATEC.Extensions.Core;
using System.Collections.Generic;
using System;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    internal class AcbcTestDesignSQLiteWrapper
    {
        /// <summary>
        /// Positions of the columns in the table returned by GetSchemaTable. Members are cast to
        /// int and used as column ordinals, so their order must match the provider's schema table
        /// (ColumnName 0, IsKey 6, BaseTableName 11) and must not be reordered.
        /// </summary>
        private enum SchemaColumns
        {
            ColumnName,
            ColumnOrdinal,
            ColumnSize,
            NumericPrecision,
            NumericScale,
            IsUnique,
            IsKey,
            BaseServerName,
            BaseCatalogName,
            BaseColumnName,
            BaseSchemaName,
            BaseTableName,
            DataType,
            AllowDBNull,
            ProviderType,
            IsAliased,
            IsExpression,
            IsAutoIncrement,
            IsRowVersion,
            IsHidden,
            IsLong,
            IsReadOnly,
            ProviderSpecificDataType,
            DefaultValue,
            DataTypeName,
            CollationType,
        }

        /// <summary>
        /// Declared SQL type that SaveOverwrite writes for each .NET column type. Each name is one
        /// that LoadInfo maps back, so int, short and long reload as Int64, float reloads as
        /// double, and bool goes through NUMERIC back to bool. Columns of any other type get no
        /// type word and reload as string.
        /// </summary>
        private static readonly Dictionary<Type, string> _dataToColumnType = new Dictionary<Type, string>
        {
            { typeof(bool), "NUMERIC" },
            { typeof(int), "INTEGER" },
            { typeof(long), "INTEGER" },
            { typeof(short), "INTEGER" },
            { typeof(string), "TEXT" },
            { typeof(double), "DOUBLE" },
            { typeof(float), "DOUBLE" }
        };

        /// <summary>
        /// Matches one column definition. Group 1 is the backtick-quoted name and group 2 is the
        /// text after it. The match ends at the next comma, or at a closing parenthesis not
        /// preceded by digits, so the ')' of a size such as VARCHAR(50) does not end it while the
        /// one closing the column list does.
        /// </summary>
        private readonly Regex _columnMatchRegEx = new Regex("`([0-9_a-z\\.]+)`\\s+(.*?)(?:,|(?<!\\d+)\\))", RegexOptions.IgnoreCase);
        private SQLiteConnection _connection;
        /// <summary>
        /// Schema cache with one table per database table, holding typed columns and keys but no
        /// rows. GetSchema and SelectAllData clone it, Select and Delete look columns and keys up
        /// in it, and LoadInfo fills it.
        /// </summary>
        private DataSet _dataSet = new DataSet { Locale = CultureInfo.InvariantCulture };

        public string DataSource { get; private set; }

        public bool IsReadOnly { get; private set; }

        /// <summary>
        /// Replaces the cached schema by clearing its tables first. Existence is checked before the
        /// connection opens, so only a file that was present beforehand is parsed; otherwise the
        /// cache stays empty until SaveOverwrite.
        /// </summary>
        public void Connect(string strFile, bool bReadOnly = false)
        {
            DataSource = strFile;
            IsReadOnly = bReadOnly;
            _dataSet.Tables.Clear();

            var fileExists = File.Exists(strFile);
            _connection = SQLiteConnectionHelpers.GetSqliteConnection(strFile, bReadOnly);

            _connection.Open();
            if (fileExists)
                LoadInfo();
        }

        public void Close()
        {
            if (_connection != null)
            {
                _connection.Close();
                _connection = null;
            }
        }

        public bool TableExists(string strTableName)
        {
            return _dataSet.Tables[strTableName] != null;
        }

        /// <summary>
        /// Gets schema as a data set
        /// </summary>
        public DataSet GetSchema()
        {
            // Clone copies tables, columns, keys and constraints but no rows.
            return _dataSet.Clone();
        }

        /// <summary>
        /// Select all data from the source file
        /// </summary>
        public DataSet SelectAllData()
        {
            var returnedDataSet = _dataSet.Clone();
            returnedDataSet.Locale = CultureInfo.InvariantCulture;

            if (_dataSet.Tables.Count > 0)
            {
                using (var command = _connection.CreateCommand())
                {
                    foreach (DataTable table in returnedDataSet.Tables)
                    {
                        // Values are copied by position, so the cached column order must match the
                        // order SELECT * returns. Extra database columns are dropped and missing
                        // ones keep their default.
                        command.CommandText = "SELECT * FROM `" + table.TableName + "`";
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var fieldCount = Math.Min(table.Columns.Count, reader.FieldCount);
                                var row = table.NewRow();
                                for (var i = 0; i < fieldCount; i++)
                                    row[i] = reader[i];
                                // Adding the row enforces the cached constraints, so a null in a
                                // NOT NULL column or a duplicate key throws.
                                table.Rows.Add(row);
                            }
                        }
                    }
                }
            }

            return returnedDataSet;
        }

        /// <summary>
        /// Select rows matching the query
        /// </summary>
        public DataTable Select(string strQuery)
        {
            var dt = new DataTable { Locale = CultureInfo.InvariantCulture };
            using (var cmd = _connection.CreateCommand())
            {
                // strQuery supplies everything after SELECT, e.g. "`Id`,`Name` FROM `Items`".
                cmd.CommandText = "SELECT " + strQuery.Trim();
                using (var reader = cmd.ExecuteReader())
                {
                    var dtSchema = reader.GetSchemaTable();
                    var primaryKeyCols = new List<DataColumn>();
                    foreach (DataRow dr in dtSchema.Rows)
                    {
                        // Every result column must come from a table and column present in the
                        // cache. Its cached definition is reused so that types and constraints
                        // match, and the provider's IsKey flag decides which columns form the
                        // primary key.
                        var dcSchema = _dataSet.Tables[dr.Field<string>((int)SchemaColumns.BaseTableName)].Columns[dr.Field<string>((int)SchemaColumns.ColumnName)];
                        var dc = dcSchema.Clone();
                        dt.Columns.Add(dc);
                        if (dr.Field<bool>((int)SchemaColumns.IsKey))
                            primaryKeyCols.Add(dc);
                    }
                    dt.PrimaryKey = primaryKeyCols.ToArray();
                    while (reader.Read())
                    {
                        var values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        // Row values are added in reader order, matching the column order built
                        // above.
                        dt.Rows.Add(values);
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Delete a row with the specified object Id
        /// </summary>
        public bool Delete<T>(T oId, string strTableName)
        {
            int retVal;
            using (var command = _connection.CreateCommand())
            {
                // Only the first primary key column is matched, so the table must be cached with
                // at least one key column. With a composite key, every row sharing that first
                // value is targeted.
                command.CommandText = "DELETE FROM `" + strTableName + "` WHERE `" + _dataSet.Tables[strTableName].PrimaryKey[0].ColumnName + "`=@id";
                // The id is bound as its string form, and null becomes an empty string.
                command.Parameters.AddWithValue("@id", oId?.ToString() ?? string.Empty);
                retVal = command.ExecuteNonQuery();
            }
            // True only when exactly one row was deleted; zero or several affected rows both give
            // false.
            return retVal == 1;
        }

        /// <summary>
        /// Run the specified query and return the single value
        /// </summary>
        public object Compute(string strExpression)
        {
            object oRet = null;
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = strExpression;
                // Runs the whole statement as given, unlike Select. ExecuteScalar returns the
                // first column of the first row, or null when there are no rows.
                oRet = command.ExecuteScalar();
            }
            return oRet;
        }

        public void SaveOverwrite(DataSet oDs)
        {
            // Appends one column definition. For example, a non-null, unique, auto-increment long
            // column that is the table's only key becomes "`Id` INTEGER NOT NULL UNIQUE PRIMARY
            // KEY AUTOINCREMENT", and LoadInfo accepts every word of it.
            void ColumnToSqLiteSchema(StringBuilder builder, DataColumn column)
            {
                builder.Append("`" + column.ColumnName + "` ");
                if (_dataToColumnType.TryGetValue(column.DataType, out var type))
                    builder.Append(type);

                if (!column.AllowDBNull)
                    builder.Append(" NOT NULL");
                if (column.Unique)
                    builder.Append(" UNIQUE");
                // PRIMARY KEY is written inline only for a single-column key; multi-column keys
                // are added below as a table constraint.
                if (column.Table.PrimaryKey.Length == 1 && column.Table.PrimaryKey.Contains(column))
                    builder.Append(" PRIMARY KEY");
                if (column.AutoIncrement)
                    builder.Append(" AUTOINCREMENT");
            }

            // drop and recreate the database
            var fInfo = new FileInfo(DataSource);
            // A read-only file stops the overwrite before anything is deleted. Otherwise the
            // connection is closed so the file can be deleted, then reopened on the same data
            // source.
            if (fInfo.Exists)
            {
                if (fInfo.IsReadOnly)
                    throw new Exception("Cannot edit " + DataSource);
                _connection.Close();
                fInfo.Delete();
                _connection.Open();
            }

            // create the database
            using (var transaction = _connection.BeginTransaction())
            using (var command = _connection.CreateCommand())
            {
                // The CREATE and INSERT statements for every table run in one transaction, and any
                // failure rolls it back and rethrows.
                try
                {
                    var createBuilder = new StringBuilder();
                    var insertBuilder = new StringBuilder();
                    foreach (DataTable table in oDs.Tables)
                    {
                        createBuilder.Clear();
                        insertBuilder.Clear();
                        insertBuilder.Append("INSERT INTO ");

                        createBuilder.Append("CREATE TABLE `" + table.TableName + "` (");
                        insertBuilder.Append("`" + table.TableName + "` (");

                        foreach (DataColumn column in table.Columns)
                        {
                            insertBuilder.Append("`" + column.ColumnName + "`");

                            ColumnToSqLiteSchema(createBuilder, column);
                            // A separator follows every column except the one with the last
                            // ordinal.
                            if (column.Ordinal != table.Columns.Count - 1)
                            {
                                createBuilder.Append(", ");
                                insertBuilder.Append(", ");
                            }
                        }

                        if (table.PrimaryKey.Length > 1)
                            createBuilder.Append(", PRIMARY KEY (" + String.Join(",", table.PrimaryKey.Select(c => "`" + c.ColumnName + "`")) + ")");
                        createBuilder.Append(");");
                        command.CommandText = createBuilder.ToString();
                        command.ExecuteNonQuery();

                        // One positional '?' is written per column, so three columns give "VALUES
                        // (?,?,?)".
                        insertBuilder.Append(") VALUES (" + String.Join(",", new string('?', table.Columns.Count).ToArray()) + ")");
                        // Parameters are cleared because the same command is reused for every
                        // table. One parameter is then added per column and refilled by index for
                        // each row.
                        command.Parameters.Clear();
                        command.CommandText = insertBuilder.ToString();
                        foreach (var d in table.Columns)
                            command.Parameters.Add(command.CreateParameter());
                        var reader = table.CreateDataReader();
                        try
                        {
                            while (reader.Read())
                            {
                                for (int i = 0; i < reader.FieldCount; i++)
                                    command.Parameters[i].Value = reader[i];
                                command.ExecuteNonQuery();
                            }
                        }
                        finally { reader?.Dispose(); }
                    }

                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }

            // reload the engine
            _dataSet = new DataSet { Locale = CultureInfo.InvariantCulture };
            // The cache is rebuilt from what SQLite stored, so its column types follow LoadInfo's
            // mapping rather than the types in oDs.
            LoadInfo();
        }

        /// <summary>
        /// Adds tables to _dataSet from sqlite_master, skipping SQLite's sqlite_sequence
        /// bookkeeping table. It does not clear the cache, so Connect clears it and SaveOverwrite
        /// replaces it before calling.
        /// </summary>
        private void LoadInfo()
        {
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = "SELECT name,sql FROM `sqlite_master` WHERE type='table' AND name!='sqlite_sequence';";
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var table = _dataSet.Tables.Add(reader.GetString(0));
                        var primaryKeyCols = new List<DataColumn>();
                        var sql = reader.GetString(1);
                        // Matching starts just past the backtick-quoted table name. For "CREATE
                        // TABLE `Foo` (" the first backtick is at 13, so the start is 13 + 3 + 2 =
                        // 18 and the table name is not read as a column. The table name must
                        // therefore be backtick-quoted.
                        var matchColumnCollection = _columnMatchRegEx.Matches(sql, sql.IndexOf('`') + table.TableName.Length + 2);
                        foreach (Match match in matchColumnCollection)
                        {
                            var colName = match.Groups[1].Value;
                            // Size specifiers are replaced by a space, so "VARCHAR(50) NOT NULL"
                            // becomes "VARCHAR NOT NULL" before it is split into words.
                            var typeName = Regex.Replace(match.Groups[2].Value, @"\s*\(\s*\d+\s*\)\s*", " ").Trim();

                            // A new column starts as string and keeps that type unless a type word
                            // below changes it.
                            var column = table.Columns.Add(colName);
                            var notnull = false;

                            foreach (string iv in typeName.Split(' '))
                            {
                                switch (iv.ToUpper())
                                {
                                    case "":
                                    case "KEY":
                                        break;
                                    case "COLLATE":
                                        break;
                                    case "NOCASE":
                                        break;
                                    case "INT":
                                    case "INTEGER":
                                        column.DataType = typeof(Int64);
                                        break;
                                    case "VARCHAR":
                                    case "TEXT":
                                    case "LONGTEXT":
                                        column.DataType = typeof(string);
                                        break;
                                    case "REAL":
                                    case "DOUBLE":
                                        column.DataType = typeof(double);
                                        break;
                                    case "TINYINT":
                                    case "NUMERIC":
                                        column.DataType = typeof(bool);
                                        break;
                                    // NOT only sets a flag; the following NULL turns it into
                                    // AllowDBNull = false, and a NULL without NOT is ignored.
                                    case "NOT":
                                        notnull = true;
                                        break;
                                    case "NULL":
                                        if (notnull)
                                        {
                                            column.AllowDBNull = false;
                                            notnull = false;
                                        }
                                        break;
                                    case "UNIQUE":
                                        column.Unique = true;
                                        break;
                                    // PRIMARY marks the column unique and a key column; the KEY
                                    // word after it is skipped above.
                                    case "PRIMARY":
                                        column.Unique = true;
                                        primaryKeyCols.Add(column);
                                        break;
                                    case "AUTOINCREMENT":
                                        column.AutoIncrement = true;
                                        column.AutoIncrementSeed = 1;
                                        column.AutoIncrementStep = 1;
                                        break;
                                    // Any other word, such as an unlisted type or constraint,
                                    // stops loading with NotSupportedException.
                                    default:
                                        throw new NotSupportedException("Unexpected database type!");
                                }
                            }
                        }
                        table.PrimaryKey = primaryKeyCols.ToArray();
                    }
                }
            }
        }
    }
}
