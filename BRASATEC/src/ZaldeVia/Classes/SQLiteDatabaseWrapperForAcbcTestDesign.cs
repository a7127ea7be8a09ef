/*
 * Keeps an open SQLite connection beside an in-memory DataSet that mirrors each table's columns,
 * types, keys and constraints, parsed from the CREATE statements in sqlite_master. Connect must
 * come first: it opens the file and loads that schema. SelectAllData, Select and Delete then use
 * the schema to shape results and find key columns. SaveOverwrite works the other way: inside one
 * transaction it replaces the whole file with the tables of a given DataSet, then reloads the
 * schema from what it wrote. Close releases the connection and can be called more than once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules.Shared.Classes;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// This class is a lazy wrapper, once exceptions are thrown it is recomended that you call close and destroy this class
    /// </summary>
    internal class SQLiteDatabaseWrapperForAcbcTestDesign
    {
        #region "Member Variables"

        /// <summary>
        /// Null before Connect and after Close; the query methods use it without checking.
        /// </summary>
        private SQLiteConnection m_oConnection;

        /// <summary>
        /// SaveOverwrite uses these type names when writing tables, and LoadInfo maps them back. So
        /// an Int32 column is saved as INTEGER and read back as long, and a float column comes back
        /// as double. A type not listed here is written with no type name.
        /// </summary>
        private static readonly Dictionary<Type, string> DataToColumnType = new Dictionary<Type, string>
        {
            {typeof (bool), "NUMERIC"},
            {typeof (Int32), "INTEGER"},
            {typeof (Int64), "INTEGER"},
            {typeof (Int16), "INTEGER"},
            {typeof (string), "TEXT"},
            {typeof (double), "DOUBLE"},
            {typeof (float), "DOUBLE"}
        };

        /// <summary>
        /// Holds the schema only, never rows. Connect clears it, and SaveOverwrite replaces it.
        /// </summary>
        private DataSet m_oDataSet = new DataSet { Locale = CultureInfo.InvariantCulture };

        /// <summary>
        /// Captures a backquoted column name and the definition after it, up to a comma or a
        /// closing parenthesis not preceded by digits. So in `Q1` VARCHAR(255) NOT NULL, the (255)
        /// does not end the match, and the groups are Q1 and VARCHAR(255) NOT NULL.
        /// </summary>
        private readonly Regex m_rColumns = new Regex(@"`([0-9_a-z\.]+)`\s+(.*?)(?:,|(?<!\d+)\))", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        #endregion

        #region "Properties"

        public string DataSource { get; private set; }

        public bool IsReadOnly { get; private set; }

        #endregion

        #region "Public API"

        /// <summary>
        /// needInit is read before the connection opens, so the schema is loaded only for a file
        /// that already existed; a new file starts with no tables. Clearing the tables first means
        /// a second Connect on the same instance drops the previous file's schema.
        /// </summary>
        public void Connect(string strFile, bool bReadOnly = false)
        {
            DataSource = strFile;
            IsReadOnly = bReadOnly;
            m_oDataSet.Tables.Clear();
            var needInit = !File.Exists(strFile);

            m_oConnection = SQLiteConnectionHelpers.GetSqliteConnection(strFile, bReadOnly);
            m_oConnection.Open();
            if (!needInit)
            {
                LoadInfo();
            }
        }

        /// <summary>
        /// Setting the field to null makes a second Close do nothing, which suits calls from
        /// finally blocks.
        /// </summary>
        public void Close()
        {
            if (m_oConnection != null)
            {
                m_oConnection.Close();
                m_oConnection = null;
            }
        }

        /// <summary>
        /// Answers from the loaded schema, not by querying the file.
        /// </summary>
        public bool TableExists(string strTableName)
        {
            return m_oDataSet.Tables[strTableName] != null;
        }

        /// <summary>
        /// DataSet.Clone copies tables and columns without any rows.
        /// </summary>
        public DataSet GetSchema()
        {
            return m_oDataSet.Clone();
        }

        /// <summary>
        /// Reads every table in the loaded schema in full into a fresh copy of that schema. A file
        /// connected with no tables yields an empty DataSet.
        /// </summary>
        public DataSet SelectAllData()
        {
            var scratchDataSet = m_oDataSet.Clone();
            scratchDataSet.Locale = CultureInfo.InvariantCulture;

            if (m_oDataSet.Tables.Count <= 0)
                return scratchDataSet;

            using (var fillCommand = m_oConnection.CreateCommand())
            {
                foreach (DataTable table in scratchDataSet.Tables)
                {
                    fillCommand.CommandText = "SELECT * FROM `"+ table.TableName + "`";
                    using (var dataReader = fillCommand.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // Values go in by position, which works because columns were added in
                            // CREATE statement order. If the stored table has more or fewer fields
                            // than the schema, only the shared leading positions are copied.
                            var fieldCount = Math.Min(table.Columns.Count, dataReader.FieldCount);
                            var dataRow = table.NewRow();

                            for (var i = 0; i < fieldCount; i++)
                            {
                                dataRow[i] = dataReader[i];
                            }

                            table.Rows.Add(dataRow);
                        }
                    }
                }
            }
            return scratchDataSet;
        }

        /// <summary>
        /// The caller supplies all the text after SELECT. Each result column must come directly
        /// from a table in the loaded schema, because its definition is looked up by the base table
        /// and column names the reader reports. Columns the reader marks as keys become the
        /// result's primary key.
        /// </summary>
        public DataTable Select(string strQuery)
        {
            var tbl = new DataTable { Locale = CultureInfo.InvariantCulture };

            using (var cmd = m_oConnection.CreateCommand())
            {
                cmd.CommandText = "SELECT " + strQuery.Trim();
                using (var oRead = cmd.ExecuteReader())
                {
                    var schema = oRead.GetSchemaTable();
                    var primaryKeys = new List<DataColumn>();
                    foreach (DataRow _schema in schema.Rows)
                    {
                        // SchemaColumns supplies the ordinal of each field in the reader's schema
                        // table.
                        var column = m_oDataSet.Tables[_schema.Field<string>((int)SchemaColumns.BaseTableName)].Columns[_schema.Field<string>((int)SchemaColumns.ColumnName)].Clone();
                        tbl.Columns.Add(column);
                        if (_schema.Field<bool>((int)SchemaColumns.IsKey))
                            primaryKeys.Add(column);

                    }
                    tbl.PrimaryKey = primaryKeys.ToArray();

                    while (oRead.Read())
                    {
                        var values = new object[oRead.FieldCount];
                        oRead.GetValues(values);
                        tbl.Rows.Add(values);
                    }
                }
            }

            return tbl;
        }

        /// <summary>
        /// Matches on the first primary key column of the named table, which must have one in the
        /// loaded schema. The id is sent as a string, with null sent as an empty string. Returns
        /// true only when exactly one row was removed.
        /// </summary>
        public bool Delete<T>(T oId, string strTableName)
        {
            int lRowsAffected;
            using (var cmd = m_oConnection.CreateCommand())
            {
                cmd.CommandText = "DELETE FROM `" + strTableName + "` WHERE `" + m_oDataSet.Tables[strTableName].PrimaryKey[0].ColumnName + "`=@id";
                cmd.Parameters.AddWithValue("@id", oId == null ? "" : oId.ToString());
                lRowsAffected = cmd.ExecuteNonQuery();
            }
            return (lRowsAffected == 1);
        }

        /// <summary>
        /// Runs the statement as given and returns the first column of the first row, or null when
        /// there are no rows.
        /// </summary>
        public object Compute(string strExpression)
        {
            object oResult = null;

            using (var cmd = m_oConnection.CreateCommand())
            {
                cmd.CommandText = strExpression;
                oResult = cmd.ExecuteScalar();
            }
            return oResult;
        }

        // this method deletes the preexisting database value, before writting a new file.  There is a currently some potential
        // for conflict if a select call is open at that time.  This could be handled more elegantly (if we determine that there
        // are issues with our current method.)
        public void SaveOverwrite(DataSet oDs)
        {
            // The connection must be closed before the file can be deleted. A file that is
            // read-only on disk, or that was opened read-only through Connect, is refused before
            // anything changes.
            var info = new FileInfo(DataSource);
            if (info.Exists)
            {
                if (info.IsReadOnly || IsReadOnly)
                {
                    throw new Exception("Cannot edit " + DataSource);
                }
                m_oConnection.Close();
                info.Delete();
                m_oConnection.Open();
            }

            // All tables and rows are written in one transaction, so any failure rolls back
            // everything written and rethrows.
            using (var transaction = m_oConnection.BeginTransaction())
            {
                try
                {
                    using (var cmd = m_oConnection.CreateCommand())  
                    {
                        var oStrBldCreate = new StringBuilder();
                        var oStrBldInto = new StringBuilder();

                        foreach (DataTable table in oDs.Tables)
                        {
                            oStrBldCreate.Clear();
                            oStrBldInto.Clear();

                            oStrBldInto.Append("INSERT INTO ");
                            oStrBldCreate.Append("CREATE TABLE `" + table.TableName + "` (");
                            oStrBldInto.Append("`" + table.TableName + "` (");

                            foreach (DataColumn col in table.Columns)
                            {
                                oStrBldInto.Append("`" + col.ColumnName + "`");
                                ColumnToSqLiteSchema(oStrBldCreate, col);

                                if (col.Ordinal != table.Columns.Count - 1)
                                {
                                    oStrBldCreate.Append(", ");
                                    oStrBldInto.Append(", ");
                                }
                            }

                            // ColumnToSqLiteSchema writes a single-column key inline; only a key
                            // of two or more columns needs this table-level clause.
                            if (table.PrimaryKey.Length > 1)
                            {
                                oStrBldCreate.Append(", PRIMARY KEY (" + string.Join(", ", table.PrimaryKey.Select(c => "`" + c.ColumnName + "`")) + ")");
                            }
                            oStrBldCreate.Append(");");
                            cmd.CommandText = oStrBldCreate.ToString();
                            cmd.ExecuteNonQuery();

                            // Builds one positional placeholder per column, so three columns give
                            // VALUES (?,?,?). The same command and parameters serve every row;
                            // only their values are replaced.
                            oStrBldInto.Append(") VALUES (" + string.Join(",", new string('?', table.Columns.Count).ToArray()) + ")");
                            cmd.Parameters.Clear();
                            cmd.CommandText = oStrBldInto.ToString();
                            foreach (var unused in table.Columns)
                            {
                                cmd.Parameters.Add(cmd.CreateParameter());
                            }

                            using (var dataReader = table.CreateDataReader())
                            {
                                while (dataReader.Read())
                                {
                                    for (var i = 0; i < dataReader.FieldCount; i++)
                                    {
                                        // Values are bound by ordinal, matching the column order
                                        // in the INSERT column list.
                                        cmd.Parameters[i].Value = dataReader[i];
                                    }
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }

            // The schema is rebuilt from the newly written file rather than copied from oDs, so it
            // reflects how LoadInfo reads the CREATE statements back.
            m_oDataSet = new DataSet { Locale = CultureInfo.InvariantCulture };
            LoadInfo();
        }

        #endregion

        #region "Helper methods"

        /// <summary>
        /// Adds one DataTable for each table in the file, skipping SQLite's internal
        /// sqlite_sequence table. It fills the columns by scanning the stored CREATE TABLE text
        /// token by token.
        /// </summary>
        private void LoadInfo()
        {
            using (var cmd = m_oConnection.CreateCommand())
            {
                cmd.CommandText = "SELECT name,sql FROM `sqlite_master` WHERE type='table' AND name!='sqlite_sequence';";

                using (var oReader = cmd.ExecuteReader())
                {
                    while (oReader.Read())
                    {
                        var tbl = m_oDataSet.Tables.Add(oReader.GetString(0));
                        var oPrimaryKeys = new List<DataColumn>();
                        var strColumns = oReader.GetString(1);

                        // The search starts just past the backquoted table name. For CREATE TABLE
                        // `t1` (..., the first backquote is at 13, and 13 + 2 + 2 = 17 is the
                        // position right after `t1`, so the table name is not taken for a column.
                        foreach (Match match in m_rColumns.Matches(strColumns, strColumns.IndexOf('`') + tbl.TableName.Length+2))
                        {
                            var strCol = match.Groups[1].Value;
                            // Size suffixes such as (255) are replaced by a space before
                            // splitting, so VARCHAR(255) NOT NULL yields the tokens VARCHAR, NOT
                            // and NULL; the empty tokens from doubled spaces match no case.
                            var strDataInfo = Regex.Replace(match.Groups[2].Value, @"\s*\(\s*\d+\s*\)\s*", " ");
                            var oCol = tbl.Columns.Add(strCol);
                            var bAllowNulls = false;

                            foreach (var strToken in strDataInfo.Trim().Split(' '))
                            {
                                switch (strToken.ToUpper())
                                {
                                    case "KEY":
                                    case "COLLATE":
                                    case "NOCASE":
                                        break;
                                    case "INT":
                                    case "INTEGER":
                                        oCol.DataType = typeof(long);
                                        break;
                                    case "VARCHAR":
                                    case "TEXT":
                                    case "LONGTEXT":
                                        oCol.DataType = typeof(string);
                                        break;
                                    case "DOUBLE":
                                    case "REAL":
                                        oCol.DataType = typeof(double);
                                        break;
                                    case "TINYINT":
                                    case "NUMERIC":
                                        oCol.DataType = typeof(bool);
                                        break;
                                    case "NOT":
                                        // bAllowNulls only marks that NOT was just seen. A NULL
                                        // right after it makes the column reject nulls, while NULL
                                        // on its own changes nothing.
                                        bAllowNulls = true;
                                        break;
                                    case "NULL":
                                        if (bAllowNulls)
                                        {
                                            oCol.AllowDBNull = false;
                                            bAllowNulls = false;
                                        }
                                        break;
                                    case "UNIQUE":
                                        oCol.Unique = true;
                                        break;
                                    // PRIMARY marks the column as a key; the KEY token that
                                    // follows is ignored above.
                                    case "PRIMARY":
                                        oCol.Unique = true;
                                        oPrimaryKeys.Add(oCol);
                                        break;
                                    case "AUTOINCREMENT":
                                        oCol.AutoIncrement = true;
                                        oCol.AutoIncrementSeed = 1;
                                        oCol.AutoIncrementStep = 1;
                                        break;
                                }
                            }
                        }

                        // Key columns collected in declaration order form the table's primary key;
                        // an empty array leaves the table with none.
                        tbl.PrimaryKey = oPrimaryKeys.ToArray();
                    }
                }
            }
        }
    
        /// <summary>
        /// Writes one column definition in the order name, type, NOT NULL, UNIQUE, PRIMARY KEY,
        /// AUTOINCREMENT; for example, a string column that rejects nulls gives `Q1` TEXT NOT NULL.
        /// PRIMARY KEY is added only when the column is its table's sole key column.
        /// </summary>
        private static void ColumnToSqLiteSchema(StringBuilder builder, DataColumn column)
        {
            builder.Append("`" + column.ColumnName + "` ");
            string type;
            if (DataToColumnType.TryGetValue(column.DataType, out type))
            {
                builder.Append(type);
            }
            if (!column.AllowDBNull)
            {
                builder.Append(" NOT NULL");
            }
            if (column.Unique)
            {
                builder.Append(" UNIQUE");
            }
            if (column.Table.PrimaryKey.Length == 1 && column.Table.PrimaryKey[0] == column)
            {
                builder.Append(" PRIMARY KEY");
            }
            if (column.AutoIncrement)
            {
                builder.Append(" AUTOINCREMENT");
            }
        }
        #endregion
        /// <summary>
        /// Ordinals of the fields in the schema table that GetSchemaTable returns, used as indexes
        /// in Select; the order must match that table's layout.
        /// </summary>
        private enum SchemaColumns
        {
        
            ColumnName = 0,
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
    }
}
