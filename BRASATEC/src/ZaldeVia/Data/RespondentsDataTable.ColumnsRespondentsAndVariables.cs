/*
 * Keeps a SQLite respondent file and its in-memory column schema in step: columns are added,
 * renamed, reordered or deleted in the column_map table and in m_schema together, while each
 * respondent's values are stored as one compressed blob per row in field_data. Most methods clear
 * LastError, then run their SQL on m_connection inside m_transaction when one is open, so a caller
 * can group several calls and finish them with Commit or Close. Bulk insert and update keep one
 * prepared command in m_bulkCommands between their Begin and End calls, and AddRespondent and
 * UpdateRespondent use it when present. Compiled segment functions in m_compiledSegments are keyed
 * by column name, so renames and deletions move or drop their entries, and SelectRespondent runs
 * them after decoding a row. Opening a file closes any previous one, builds the tables in an empty
 * file, then loads properties and schema.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using FarPoint.Win.Spread.Model;
using Shared.Classes;
using Alphaleonis.Win32.Filesystem;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using System.Linq;
using System.Runtime.Caching;
using BRASATEC.Extensions.Caching;
using System.Text;
using System.Threading.Tasks;
using ZalmeRex.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using WPF.Core;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;

namespace BRASATEC.ZaldeVia.Data
{
    public partial class RespondentsDataTable : BaseSheetDataModel, IDisposable, IDataOwner, IManageExportSymbols
    {
		#region Bulk Update Methods

		/// <summary>
		/// Deletes the specified column names from the current respondent table.
		/// </summary>
		/// <param name="columnNames">The column names.</param>
		public void DeleteColumns(IEnumerable<string> columnNames)
        {
            LastError = "";
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                    command.Transaction = m_transaction;

                // Captured before any removal: it sizes the decode buffer for stored records,
                // which still hold every column, and comparing it with m_columnCount afterwards
                // decides whether the data rewrite and the segment recompile run at all.
                int prevColumnCount = ColumnCount;

                // Holds each removed column's position in the stored records as they were before
                // this call, not its shifting in-memory data_index; the rewrite loop skips exactly
                // these positions.
                var deletedIndexes = new List<int>();

                // One unnamed positional parameter serves both DELETE statements below; its value
                // is set once per column and reused by the second statement.
                command.Parameters.Add(null, DbType.Int64);
                foreach (var columnName in columnNames)
                {
                    // column_id is unboxed as long and data_index as int, so these casts only
                    // succeed when the schema holds values boxed with exactly those types; an
                    // unknown column name fails here, after earlier names in the list have already
                    // been deleted.
                    long columnid = (long)m_schema.Columns[columnName].ExtendedProperties["column_id"];
                    int oldDataIndex = (int) m_schema.Columns[columnName].ExtendedProperties["data_index"];

                    // map the current index back to its position in the stored data
                    int originalIndex = oldDataIndex;
                    // Earlier deletions are replayed in ascending order because each increment can
                    // push originalIndex past a later deleted position. Example: deleted {2,1} and
                    // current index 1: 1<=1 gives 2, then 2<=2 gives 3; unsorted, 2<=1 fails first
                    // and the result would stay 2.
                    foreach (int deletedIndex in deletedIndexes.OrderBy(index => index))
                        if (deletedIndex <= originalIndex)
                            originalIndex++;

                    // The column is removed by id from segment_and_category_values and column_map,
                    // and by name from the compiled segments, so it leaves both storage and
                    // evaluation.
                    command.CommandText = "DELETE FROM segment_and_category_values WHERE column_id=?";
                    command.Parameters[0].Value = columnid;
                    command.ExecuteNonQuery();
                    m_compiledSegments.Remove(columnName);


                    command.CommandText = "DELETE FROM column_map WHERE column_id=?";
                    command.ExecuteNonQuery();

                    // shift all the columns after this one down
                    Parallel.For(0, m_schema.Columns.Count, (i) =>
                    {
                        // Every column after the removed one moves down by one, so the next pass
                        // of the loop sees current indexes; the removed column itself is visited
                        // too but keeps its index because it is not greater than itself.
                        int dataIndex = (int) m_schema.Columns[i].ExtendedProperties["data_index"];
                        if (dataIndex > oldDataIndex) 
                            m_schema.Columns[i].ExtendedProperties["data_index"] = dataIndex - 1;
                    });

                    m_schema.Columns.Remove(columnName);
                    deletedIndexes.Add(originalIndex);
                }

				// The cached count now reflects the schema after all removals; it is compared with
				// prevColumnCount below.
				m_columnCount = m_schema.Columns.Count;

                // rewrite the field data (remove the corresponding data_index entries)
                if (RowCount > 0 && 
                    prevColumnCount != m_columnCount)
                {
                    command.CommandText = "UPDATE field_data SET data=? WHERE sys_RespNum=?";
                    // The delete parameter is replaced by a blob and an Int64 key, in the same
                    // order as the placeholders data then sys_RespNum.
                    command.Parameters.Clear();
                    command.Parameters.Add(null, DbType.Binary);
                    command.Parameters.Add(null, DbType.Int64);

                    using (var readCommand = m_connection.CreateCommand())
                    {
                        // A second command reads the rows in sys_RespNum order while the first
                        // writes each rewritten blob back on the same connection; column 0 is the
                        // respondent number and column 1 the compressed data.
                        readCommand.CommandText = "SELECT * FROM field_data ORDER BY sys_RespNum";
                        using (var reader = readCommand.ExecuteReader())
                        {
                            // The buffer uses the width before deletion, because stored records
                            // still hold every column. narrowedData is the narrowed copy and is filled
                            // but never read after this point.
                            var data = new string[prevColumnCount];
                            var narrowedData = new string[prevColumnCount - deletedIndexes.Count];

                            int progress = 0;

                            while (reader.Read())
                            {
                                long respondentId = reader.GetInt64(0);
                                var fielddatazip = (byte[]) reader[1];

                                // Progress is sent per row as a percentage of m_rowCount, only
                                // when a Reporter is attached.
                                if (Reporter != null)
                                {
                                    progress++;
                                    Reporter.SendProgress(NumericHelpers.ToPercentage(progress, m_rowCount, 100d));
                                }

                                // The stored blob is decoded into the full-width buffer, which is
                                // reused for every row.
                                FillRespondentFieldData(data, fielddatazip, -1);

                                using (var output = new MemoryStream())
                                {
                                    // leaveOpen is true so output survives disposing the deflate
                                    // stream; disposing it first writes the final compressed block
                                    // before output.ToArray reads the bytes.
                                    using (var deflateStream = new DeflateStream(output, CompressionMode.Compress, true))
                                    {
                                        var sb = new StringBuilder();
                                        string delim = "";
                                        
                                        int nextFree = 0;
                                        // Walks the stored positions, skips deleted ones and joins
                                        // kept values with a two-character NUL delimiter. Example:
                                        // old width 5 and deletedIndexes {1,3} keep positions 0, 2
                                        // and 4, written as v0, delimiter, v2, delimiter, v4.
                                        for (int i = 0; i < data.Length; i++)
                                        {
                                            if (deletedIndexes.Contains(i))
                                                continue;
                                            String datum = data[i];
                                            narrowedData[nextFree++] = datum;
                                            sb.Append(delim);
                                            sb.Append(datum);
                                            delim = "\0\0";
                                        }
                                        
                                        // The joined text is UTF-8 encoded before compression, so
                                        // each blob is deflated UTF-8 text.
                                        var recordBytes = Encoding.UTF8.GetBytes(sb.ToString());
                                        deflateStream.Write(recordBytes);
                                    }

                                    command.Parameters[0].Value = output.ToArray();
                                    command.Parameters[1].Value = respondentId;
                                    command.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }

                // Asks SQLite to free the memory it can release after rewriting every row.
                m_connection.ReleaseMemory();

			    // When columns were removed, the surviving compiled segments are rebuilt against
			    // the reduced schema.
			    if (m_compiledSegments.Count > 0 && 
                    prevColumnCount != m_columnCount)
			    {
			        // Deleted columns were already dropped from m_compiledSegments in the loop
			        // above, so only surviving columns are looked up here.
			        var segments = (from segmentName in m_compiledSegments.Keys
			            select m_schema.Columns[segmentName]).ToArray();

			        var i = 0;
			        var errors = new StringBuilder();
			        // Results are matched to segments by position i, so CompileSegments has to
			        // yield one function per input column in the same order; LastError is read and
			        // cleared after each item so every segment's message is collected.
			        foreach (var segmentfunc in CompileSegments(segments))
			        {
			            if (LastError.Length > 0)
			                errors.AppendLine(LastError);
			            LastError = "";
			            m_compiledSegments[segments[i].ColumnName] = segmentfunc;
			            i++;
			        }
			        // Collected messages replace LastError only when at least one segment reported
			        // an error.
			        if (errors.Length > 0)
			            LastError = errors.ToString();
			    }
            }
        }
		/// <summary>
		/// Renames a column (does not touch the data).
		/// </summary>
		/// <param name="oldname">The old name.</param>
		/// <param name="newname">The new name.</param>
		public void RenameColumn(string oldname, string newname)
        {
            LastError = "";
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                    command.Transaction = m_transaction;

                // The file row is matched by name, so nothing changes in column_map if oldname is
                // not stored there; the schema lookup below still expects oldname to exist in
                // memory.
                command.CommandText = "UPDATE column_map SET column_name=? WHERE column_name=?";
                command.Parameters.AddWithValue(null, newname);
                command.Parameters.AddWithValue(null, oldname);
                command.ExecuteNonQuery();

				// update schema dictionary
			    if (m_schema != null)
			    {
					// The extended property is set first, while the column can still be found
					// under oldname; after ColumnName changes, that lookup would no longer
					// resolve.
					m_schema.Columns[oldname].ExtendedProperties["column_name"] = newname;
					m_schema.Columns[oldname].ColumnName = newname;
				}

                Func<RespondentRecord, string> segmentFunc;
                // A compiled segment moves to the new key with the same function; columns without
                // one are left as they are.
                if (m_compiledSegments.TryGetValue(oldname, out segmentFunc))
                {
                    m_compiledSegments.Remove(oldname);
                    m_compiledSegments[newname] = segmentFunc;
                }
            }
        }

		#endregion Bulk Update Methods

		#region Column Methods

		public bool ColumnExists(string columnname)
		{
			// Checks only the in-memory schema, not column_map.
			return m_schema.Columns.Contains(columnname);
		}

		/// <summary>
		/// Swaps the column order in the table.
		/// </summary>
		/// <param name="col1">The col1.</param>
		/// <param name="col2">The col2.</param>
		public void SwapColumns(DataColumn col1, DataColumn col2)
        {
            LastError = "";
            // These casts unbox long values, so the column's extended properties must hold ordinal
            // and column_id boxed as long.
            long ord1 = (long)col1.ExtendedProperties["ordinal"];
            long ord2 = (long) col2.ExtendedProperties["ordinal"];
            long colid1 = (long)col1.ExtendedProperties["column_id"];
            long colid2 = (long) col2.ExtendedProperties["column_id"];
            using (var command = m_connection.CreateCommand())
            {
                // A transaction is started here only when none is open; in that case this method
                // also commits it, otherwise the caller's Commit or Close finishes the work.
                bool ownsTransaction = true;
                if (m_transaction != null)
                {
                    command.Transaction = m_transaction;
                    ownsTransaction = false;
                }
                else
                {
                    command.Transaction = m_connection.BeginTransaction();
                }

                // update the ordinals in successive steps
                command.CommandText = "UPDATE column_map SET ordinal=? WHERE column_id=?";
                // Three updates park col1 at -1, give col2 ord1, then give col1 ord2, so the two
                // rows never hold the same ordinal at once. Example: ord1=3 and ord2=7 give col1
                // -1, col2 3, col1 7.
                command.Parameters.AddWithValue(null, -1);
                command.Parameters.AddWithValue(null, colid1);
                command.ExecuteNonQuery();
                command.Parameters[0].Value = ord1;
                command.Parameters[1].Value = colid2;
                command.ExecuteNonQuery();
                command.Parameters[0].Value = ord2;
                command.Parameters[1].Value = colid1;
                command.ExecuteNonQuery();

                if (ownsTransaction)
                    command.Transaction.Commit();

                // The stored ordinals are swapped in memory to match what was just written.
                col1.ExtendedProperties["ordinal"] = ord2;
                col2.ExtendedProperties["ordinal"] = ord1;
                // Both positions are read before either move. Example: columns A,B,C,D,E with
                // col1=B at 1 and col2=E at 4; B to 4 gives A,C,D,E,B, then E (now at 3) to 1
                // gives A,E,C,D,B, a clean swap.
                var col1Ordinal = col1.Ordinal;
                var col2Ordinal = col2.Ordinal;
                col1.SetOrdinal(col2Ordinal);
                col2.SetOrdinal(col1Ordinal);
            }
        }

		#endregion Column Methods

		#region Respondents

		public void AddRespondent(long respondentId, string[] respondent)
        {
            LastError = "";
            // Between BeginBulkInsertRespondent and EndBulkInsertRespondent the prepared insert is
            // reused; otherwise a one-off insert runs, inside m_transaction when one is open.
            if (m_bulkCommands.ContainsKey("insert_respondent"))
            {
                var command = m_bulkCommands["insert_respondent"];
                command.Parameters[0].Value = respondentId;
                command.Parameters[1].Value = ZipFieldData(respondent);
                command.ExecuteNonQuery();
            }
            else
            {
                using (var command = m_connection.CreateCommand())
                {
                    if (m_transaction != null)
                        command.Transaction = m_transaction;
                    command.CommandText = "INSERT INTO field_data (sys_RespNum, data) VALUES(?, ?)";
                    command.Parameters.AddWithValue(null, respondentId);
                    command.Parameters.AddWithValue(null, ZipFieldData(respondent));
                    command.ExecuteNonQuery();
                }
            }
            // m_rowCount grows by one on either path, so the count stays in step without a count
            // query.
            m_rowCount++;
        }
        public RespondentRecord SelectRespondent(long respondentId)
        {
            LastError = "";

            // The record is created before the query; if no row matches, it is returned without
            // Data assigned here and no segments evaluated.
            var record = new RespondentRecord(this);

            using (var command = m_connection.CreateCommand())
            {
                command.CommandText = "SELECT data FROM field_data WHERE sys_RespNum=?";
                command.Parameters.AddWithValue(null, respondentId);
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // The array is ColumnCount wide and filled before the segment functions
                        // run, because each function reads the decoded record.
                        record.Data = new string[ColumnCount];
                        var fielddatazip = (byte[]) reader[0];
                        FillRespondentFieldData(record.Data, fielddatazip, -1);
                        // Each compiled segment's result is stored in the record under its segment
                        // column name.
                        foreach (var segmentfunc in m_compiledSegments)
                            record.PutValue(segmentfunc.Key, segmentfunc.Value(record));
                    }
                }
            }

            return record;
        }
        /// <summary>
        /// Same lookup as the public overload, but fills the record the caller passes in instead of
        /// creating one.
        /// </summary>
        internal void SelectRespondent(long respondentId, RespondentRecord respondent)
        {
            LastError = "";
            using (var command = m_connection.CreateCommand())
            {
                command.CommandText = "SELECT data FROM field_data WHERE sys_RespNum=?";
                command.Parameters.AddWithValue(null, respondentId);
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        respondent.Data = new string[ColumnCount];
                        var fielddatazip = (byte[]) reader[0];
                        FillRespondentFieldData(respondent.Data, fielddatazip, -1);
                        foreach (var segmentfunc in m_compiledSegments)
                            respondent.PutValue(segmentfunc.Key, segmentfunc.Value(respondent));
                    }
                }
            }
        }

		public void UpdateRespondent(RespondentRecord respondent)
        {
            LastError = "";
            // The bulk update command takes the blob first and the respondent key second, matching
            // its UPDATE placeholders.
            if (m_bulkCommands.ContainsKey("update_respondent"))
            {
                var command = m_bulkCommands["update_respondent"];
                command.Parameters[0].Value = ZipFieldData(respondent.Data);
                // InternalRespondentNumber is the sys_RespNum key of the row to overwrite.
                command.Parameters[1].Value = respondent.InternalRespondentNumber;
                command.ExecuteNonQuery();
            }
            else
            {
                using (var command = m_connection.CreateCommand())
                {
                    if (m_transaction != null)
                        command.Transaction = m_transaction;

                    command.CommandText = "UPDATE field_data SET data=? WHERE sys_RespNum=?";
                    command.Parameters.AddWithValue(null, ZipFieldData(respondent.Data));
                    command.Parameters.AddWithValue(null, respondent.InternalRespondentNumber);
                    command.ExecuteNonQuery();
                }
            }
        }

		public void DeleteRespondents(params long[] respondentIds)
        {
            LastError = "";

            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                    command.Transaction = m_transaction;

                // One prepared DELETE is reused for every id; all run inside m_transaction when
                // one is open.
                command.Parameters.Add(null, DbType.Int64);
                command.CommandText = "DELETE FROM field_data WHERE sys_RespNum=?";
                foreach (long respondentId in respondentIds)
                {
                    // delete the record itself
                    command.Parameters[0].Value = respondentId;
                    command.ExecuteNonQuery();
                }
            }
            // The row count drops by one per id passed in.
            m_rowCount -= respondentIds.Length;
            m_connection.ReleaseMemory();
        }
		#endregion Respondents

		#region Database State Methods

		/// <summary>
		/// Opens a shared transaction if none is open and parks a prepared two-parameter insert in
		/// m_bulkCommands, so AddRespondent reuses it until EndBulkInsertRespondent.
		/// </summary>
		public void BeginBulkInsertRespondent()
        {
            LastError = "";
            var command = m_connection.CreateCommand();
            if (m_transaction == null)
                m_transaction = m_connection.BeginTransaction();
            command.CommandText = "INSERT INTO field_data (sys_RespNum, data) VALUES(?, ?)";
            command.Parameters.Add(null, DbType.Int64);
            command.Parameters.Add(null, DbType.Binary);
            m_bulkCommands["insert_respondent"] = command;
        }
		public void EndBulkInsertRespondent()
        {
            LastError = "";
            // The command is removed from m_bulkCommands before EndBulkTransaction, so later
            // AddRespondent calls fall back to one-off inserts.
            var command = m_bulkCommands["insert_respondent"];
            m_bulkCommands.Remove("insert_respondent");
            EndBulkTransaction(command);
        }

		/// <summary>
		/// Same pattern as the bulk insert, for UpdateRespondent; parameters are the blob first,
		/// then the respondent number.
		/// </summary>
		public void BeginBulkUpdateRespondent()
        {
            LastError = "";
            var command = m_connection.CreateCommand();
            if (m_transaction == null)
                m_transaction = m_connection.BeginTransaction();
            command.CommandText = "UPDATE field_data SET data=? WHERE sys_RespNum=?";
            command.Parameters.Add(null, DbType.Binary);
            command.Parameters.Add(null, DbType.Int64);
            m_bulkCommands["update_respondent"] = command;
        }
		public void EndBulkUpdateRespondent()
        {
            LastError = "";
            var command = m_bulkCommands["update_respondent"];
            m_bulkCommands.Remove("update_respondent");
            EndBulkTransaction(command);
        }

		public void BeginTransaction()
        {
            LastError = "";
            // Does nothing when a transaction is already open, so repeated calls share one
            // transaction that Commit or Close finishes.
            if (m_transaction == null)
                m_transaction = m_connection.BeginTransaction();
        }

		/// <summary>
		/// Close the file
		/// </summary>
		public void Close()
        {
            // Prepared bulk commands are disposed before the transaction is committed and the
            // connection closed.
            if (m_bulkCommands.Count > 0)
            {
                foreach (var command in m_bulkCommands.Values)
                    command.Dispose();
                m_bulkCommands.Clear();
            }

            // Any open transaction is committed, not rolled back, so pending work from bulk and
            // grouped calls is kept when the file closes.
            if (m_transaction != null)
            {
                m_transaction.Commit(); // assume all commands finished (or will let it raise exception)
                m_transaction.Dispose();
                m_transaction = null;
            }
            if (m_connection != null)
            {
                m_connection.Close();
                m_connection.Dispose();
                m_connection = null;
            }
            LastError = "";
            FileName = null;
            ReadOnly = false;

            // Cached respondents, compiled segments and properties are cleared so nothing from
            // this file carries over to the next open.
            m_respondentcache.Clear();
            m_compiledSegments.Clear();
            m_properties.Clear();

            // invalidate counts
            m_columnCount = -1;
            m_rowCount = -1;

            // finalize object references
            m_schema = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

		public void Commit()
        {
            // Clearing m_transaction lets the next BeginTransaction or bulk Begin start a fresh
            // one; with no open transaction this does nothing.
            if (m_transaction != null)
            {
                m_transaction.Commit();
                m_transaction.Dispose();
                m_transaction = null;
            }
        }

		#endregion Database State Methods

		public void Dispose()
        {
            // Close already clears the respondent cache; Dispose then disposes it.
            Close();
            m_respondentcache.Dispose();
        }

		#region File methods

		/// <summary>
		/// Create a new database file
		/// </summary>
		/// <param name="filename"></param>
		public static void CreateFile8Dot4(string filename)
        {
            // Refuses to overwrite; the new file is built only from an absent path.
            if (File.Exists(filename))
                throw new Exception(String.Format("The file {0} cannot be created because it already exists.", filename));
            using (var connection = SQLiteConnectionHelpers.GetSqliteConnectionForRespondentsDataTable(filename, false))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    using (var transaction = connection.BeginTransaction())
                    {
                        command.Transaction = transaction;
                        // Keys are unique and compared without case, so the version rows below can
                        // be found regardless of case.
                        command.CommandText = "CREATE TABLE IF NOT EXISTS properties (key TEXT COLLATE NOCASE NOT NULL UNIQUE PRIMARY KEY," +
                                              " value TEXT COLLATE NOCASE)";
                        command.ExecuteNonQuery();

                        command.CommandText = "INSERT INTO properties (key, value) VALUES(?, ?)";

                        command.Parameters.Add(null, DbType.String);
                        command.Parameters.Add(null, DbType.String);

                        // Three property rows record the schema version, the data schema version
                        // and the application version.
                        command.Parameters[0].Value = SchemaVersion8Dot4Key;
                        command.Parameters[1].Value = SchemaVersion8Dot4;
                        command.ExecuteNonQuery();

                        command.Parameters[0].Value = DataSchemaVersion8Dot4Key;
                        command.Parameters[1].Value = DataSchemaVersion8Dot4;
                        command.ExecuteNonQuery();

                        command.Parameters[0].Value = LighthouseVersionKey;
                        command.Parameters[1].Value = ZaldeViaVersion8Dot4Value;
                        command.ExecuteNonQuery();

                        // The column map, field data and segment tables come from schema strings
                        // defined on this class.
                        command.CommandText = ColumnsSchema;
                        command.ExecuteNonQuery();

                        command.CommandText = FieldDataSchema;
                        command.ExecuteNonQuery();

                        command.CommandText = SegmentSchema;
                        command.ExecuteNonQuery();

                        // column_id leads the index, so lookups and deletes by column_id in
                        // segment_and_category_values can use it.
                        command.CommandText = "CREATE INDEX IF NOT EXISTS segment_and_category_index1 " +
                                              "ON segment_and_category_values (column_id, label)";
                        command.ExecuteNonQuery();

                        // All tables and property rows are committed together; an exception before
                        // this point leaves the transaction uncommitted when it is disposed.
                        transaction.Commit();
                    }
                }
                connection.ReleaseMemory();
            }
        }

        /// <summary>
        /// Open a respondent file.  If the file is empty, it will be populated with the default schema.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="readOnly"></param>
        /// <param name="loadSchema"></param>
        public void OpenCreateIfNotExist(string filename, bool readOnly = false, bool loadSchema = true)
        {
            LastError = "";
            // Closing first drops any previous connection, transaction and cached state before the
            // new file is touched.
            Close();

            if (!File.Exists(filename))
            {
                // A missing file is created empty, so the zero-length check below then builds its
                // tables.
                File.Create(filename).Dispose();
            }
            
            var fileInfo = new FileInfo(filename);
            // An empty file gets a writable connection even when readOnly is requested, because
            // CreateTables has to write; the connection is closed again right after.
            if (fileInfo.Length == 0)
            {
                m_connection = SQLiteConnectionHelpers.GetSqliteConnectionForRespondentsDataTable(filename, false);
                m_connection.Open();

                CreateTables();
                // Close resets FileName and other state, which is why FileName is assigned only
                // after this block.
                Close();
            }

            FileName = filename;
            // The working connection is opened in the requested mode, either after table creation
            // or straight away for a file that already has content.
            m_connection = SQLiteConnectionHelpers.GetSqliteConnectionForRespondentsDataTable(filename, readOnly);
            m_connection.Open();

            // With loadSchema false, m_schema stays null from Close and the properties stay empty.
            if (loadSchema)
            {
                LoadProperties();
                LoadSchema();
            }
        }
		#endregion File methods

		#region Database Compact Methods

		public void Vacuum()
        {
            LastError = "";
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                    command.Transaction = m_transaction;
                // Runs SQLite VACUUM to rebuild the database file, then releases memory.
                command.CommandText = "VACUUM";
                command.ExecuteNonQuery();
            }
            m_connection.ReleaseMemory();
        }

		#endregion Database Compact Methods

		#region Extended Variables

		public void AddMergedVariable(MergedVariable variable)
        {
            LastError = "";
            var column = new DataColumn(variable.Name, variable.DataType);
            // AddColumn adds the column for a merged variable and fills its extended properties.
            AddColumn(column, VariableType.Merged);

            // inject column extended properties into variable's ExtendedProperties dictionary
            foreach (string key in column.ExtendedProperties.Keys)
            {
                // Copying hands the variable the column's keys, including column_id, so later
                // calls can address the column through the variable.
                variable.ExtendedProperties[key] = column.ExtendedProperties[key];
            }

            // Only categorical merged variables get category rows; others have only the column.
            if (variable.VariableType == MergedVariableType.Categorical)
            {
                UpdateVariableCategories(new AnalysisVariable[]{variable});
            }
        }

		public void AddSegmentVariable(SegmentVariable variable)
        {
            LastError = "";
            var column = new DataColumn(variable.Name, variable.DataType);
            // IsWeight chooses between the weight and segment variable types stored for the
            // column.
            AddColumn(column, variable.IsWeight
                              ? VariableType.Weight
                              : VariableType.Segment);

            // inject column extended properties into variable's ExtendedProperties dictionary
            foreach (string key in column.ExtendedProperties.Keys)
            {
                // UpdateSegmentVariable later reads column_id from the variable's
                // ExtendedProperties, so this copy has to happen when the variable is added.
                variable.ExtendedProperties[key] = column.ExtendedProperties[key];
            }

            // Category rows are always written for segment and weight variables, unlike merged
            // ones.
            UpdateVariableCategories(new AnalysisVariable[] { variable });
        }

		public static void VerifySegmentVariable(SegmentVariable segment, FilterManager oFilterManager, VerifyResultCollection oResults)
        {
            // Records the error count before checking, so only errors added here decide the early
            // return.
            int newErrors = oResults.ErrorCount;

            for (int catIndex = 0; catIndex < segment.Categories.Count; catIndex++)
            {
                var filterName = segment.Categories[catIndex].Key;
                // A blank category key is reported as having no filter; otherwise the key is
                // looked up by name in the filter manager.
                if (string.IsNullOrWhiteSpace(filterName))
                {
                    oResults.Add(new VerifyResult
                    {
                        ErrorLevel = 2,
                        ErrorMessage =
                            string.Format("Category {0} for {1} '{2}' does not have an assigned filter.",
                                catIndex + 1, segment.IsWeight ? "weight" : "segment", segment.Name)
                    });
                }
                else if (oFilterManager.FilterByName(filterName) == null)
                {                    
                    oResults.Add(new VerifyResult
                    {
                        ErrorLevel = 2,
                        ErrorMessage =
                                string.Format("Category {0} for {1} '{2}' is using a filter named '{3}' which is no longer available.",
                                    catIndex + 1, segment.IsWeight ? "weight" : "segment", segment.Name, filterName)
                    });
                }
            }

            // Example: oResults starts with 3 errors and one category has a missing filter, so the
            // count becomes 4 and the filter logic check below is not run.
            if (newErrors != oResults.ErrorCount)
                return; // don't both reading the segment variable

            if (segment.Categories.Count == 0)
            {
                oResults.Add(new VerifyResult(2, "Segment variable '" + segment.Name + "' has no categories."));
            }
            else
            {
                // All category filter names are checked together against the study's symbol table
                // and configuration.
                var categories = segment.Categories.Select(pair => pair.Key).ToList();

                var calvaVelManager = GlobalVariablesSingleton.Study.CalvaVelManager;
                oFilterManager.VerifyRespFilterLogic(categories, calvaVelManager.DataManagerSymbolTable, calvaVelManager.DataManagerConfiguration, out var filterLogicResults);
                if (filterLogicResults.Count > 0)
                    oResults.AddRange(filterLogicResults.Select(r => new VerifyResult(r.Type == ErrorQueryType.Error ? 2 : 1, r.Text)));
            }
        }

		/// <summary>
		/// Check that all filters are present.  Throw an exception is something is missing.
		/// </summary>
		/// <param name="oSegmentVariable"></param>
		/// <param name="dialogService"></param>
		/// <exception cref="Exception">Contains a list of missing categories or overlapping categories.</exception>
		public void CheckSegmentVariableCategories(SegmentVariable oSegmentVariable, IDialogService dialogService)
        {
            LastError = "";
            StringBuilder errorText = new StringBuilder();

            var oFilterManager = GlobalVariablesSingleton.Study.FilterManager;
            var missingfilters = new List<string>();
            // Maps each internal respondent number to the names of every category filter that
            // respondent matched.
            var counts = new MultiDictionary<long, string>();

            // Internal numbering on sys_RespNum makes each record's InternalRespondentNumber the
            // key used in counts.
            var view = new RespondentsDataView(_licenseManager)
            {
                Numbering = ERespondentNumbering.Enum.INTERNAL,
                NumberingField = "sys_RespNum"
            };

            // check to make sure that each category has its filter available
            foreach (var pair in oSegmentVariable.Categories)
            {
                // Blank category keys are skipped here, unlike VerifySegmentVariable, which
                // reports them.
                if (!string.IsNullOrWhiteSpace(pair.Key))
                {
                    var filter = oFilterManager.FilterByName(pair.Key);
                    if (filter == null)
                    {
                        missingfilters.Add(pair.Key);
                    }
                    else
                    {
                        // verify that we can convert to sql
                        var filterNames = new List<string> {pair.Key};
                        
                        // Only filters that pass the logic check are run; a filter that fails
                        // contributes no respondents and no message here.
                        if (GlobalVariablesSingleton.Study.FilterManager
                            .VerifyRespFilterLogic(GlobalVariablesSingleton.Study, filterNames).GetErrorCount() == 0)
                        {
                            view.SetView(filterNames, GlobalVariablesSingleton.Study.DataManager, BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.DialogService, false);
                            // Example: respondent 17 matching both "Young" and "Urban" ends with
                            // counts[17] holding both names and is listed as an overlap below.
                            foreach (var record in view)
                            {
                                counts.Add(record.InternalRespondentNumber, pair.Key);
                            }
                        }
                    }
                }
            }

            // One missing filter gets a single-line message; several are listed one per indented
            // line.
            if (missingfilters.Count == 1)
            {
                errorText.AppendFormat("{0} '{1}' is missing a category (filter) named '{2}'\r\n\r\n",
                    oSegmentVariable.IsWeight ? "Weight" : "Segment", oSegmentVariable.Name, missingfilters[0]);
            }
            else if (missingfilters.Count > 1)
            {
                errorText.AppendFormat("{0} '{1}' is missing the following categories (filters):\r\n       {2}\r\n\r\n",
                    oSegmentVariable.IsWeight ? "Weight" : "Segment", oSegmentVariable.Name,
                    string.Join("\r\n       ", missingfilters));
            }

            // A general overlap line is written once before the per-respondent details.
            if (counts.Any(p => p.Value.Count > 1))
            {
                errorText.Append("Some respondents qualified for multiple categories (filters).\r\n\r\n");
            }

            foreach (KeyValuePair<long, List<string>> pair in counts)
            {
                if (pair.Value.Count > 1)
                {
                    errorText.AppendFormat("Respondent {0} qualifies for the following categories (filters):\r\n       {1}\r\n\r\n", pair.Key,
                        string.Join("\r\n       ", pair.Value));
                }
            }

            if (errorText.Length > 0)
            {
                // Missing filters and overlaps are reported together in one exception rather than
                // one at a time.
                throw new Exception(errorText.ToString());
            }
        }

		/// <summary>
		/// Update a segment variable, changing the name and/or category values.
		/// </summary>
		/// <param name="oldvariable"></param>
		/// <param name="newvariable"></param>
		public void UpdateSegmentVariable(SegmentVariable oldvariable, SegmentVariable newvariable)
        {
            LastError = "";
            // Equal variables need no change at all.
            if (oldvariable.Equals(newvariable))
                return;

            // Each flag decides one part of the update; categories are compared separately because
            // they are written through UpdateVariableCategories, not column_map.
            bool isSameType = (oldvariable.IsWeight == newvariable.IsWeight);
            bool isSameDataType = oldvariable.DataType == newvariable.DataType;
            bool isSameCategories = oldvariable.Categories.Equals(newvariable.Categories);
            bool isSameName = oldvariable.Name == newvariable.Name;
            using (var command = m_connection.CreateCommand())
            {
                if (m_transaction != null)
                    command.Transaction = m_transaction;

                // The SET list is built from changed fields only, with parameters added in
                // placeholder order. Example: new name and new type with the same data type give
                // "UPDATE column_map SET column_name=?,variable_type=? WHERE column_id=?".
                command.CommandText = "UPDATE column_map SET ";
                string sep = "";
                // The column is looked up under the old name before any rename below changes it.
                var column = m_schema.Columns[oldvariable.Name];
                if (!isSameName)
                {
                    command.CommandText += "column_name=?";
                    command.Parameters.AddWithValue(null, newvariable.Name);
                    sep = ",";
                    // The compiled segment function moves from the old name to the new one
                    // alongside the column.
                    var segmentCompiler = m_compiledSegments[oldvariable.Name];
                    m_compiledSegments.Remove(oldvariable.Name);
                    m_compiledSegments[newvariable.Name] = segmentCompiler;

                    column.ColumnName = newvariable.Name;
                    column.ExtendedProperties["column_name"] = newvariable.Name;
                }

                // update data type
                if (!isSameDataType)
                {
                    command.CommandText += sep + "data_type=?";
                    command.Parameters.AddWithValue(null, DataType.ToValue(newvariable.DataType));
                    column.ExtendedProperties["data_type"] = DataType.ToValue(newvariable.DataType);
                    sep = ",";
                }

                // update variable type
                if (!isSameType)
                {
                    command.CommandText += sep + "variable_type=?";
                    // The variable type is stored as a long, the same type GetSegmentVariable
                    // unboxes.
                    command.Parameters.AddWithValue(null, (newvariable.IsWeight
                                                           ? (long) VariableType.Weight
                                                           : (long) VariableType.Segment));
                    column.ExtendedProperties["variable_type"] = newvariable.IsWeight
                                                                 ? (long) VariableType.Weight
                                                                 : (long) VariableType.Segment;
                }

                // The statement runs only when at least one column_map field changed; a change in
                // categories alone skips it.
                if (!isSameName || !isSameDataType || !isSameType)
                {
                    command.CommandText += " WHERE column_id=?";
                    // The row is found by the column_id copied into the old variable when it was
                    // added.
                    command.Parameters.AddWithValue(null, oldvariable.ExtendedProperties["column_id"]);
                    command.ExecuteNonQuery();
                }

                // New category rows come from newvariable; name and type changes above do not
                // touch them.
                if (!isSameCategories)
                    UpdateVariableCategories(new AnalysisVariable[]{newvariable});
            }
        }

		public SegmentVariable GetSegmentVariable(DataColumn column)
        {
            LastError = "";
            // Every extended property is unboxed as long, so the column must hold column_id,
            // ordinal, data_type and variable_type boxed as long.
            return GetSegmentVariable((long) column.ExtendedProperties["column_id"], column.ColumnName,
                                      (long) column.ExtendedProperties["ordinal"],
                                      (long) column.ExtendedProperties["data_type"],
                                      (long) column.ExtendedProperties["variable_type"]);
        }

		#endregion Extended Variables
    }
}
