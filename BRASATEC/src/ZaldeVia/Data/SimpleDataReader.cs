/*
 * Adapts a SQLite data reader to the ISimpleDataReader interface. SimpleCommand.ExecuteReader
 * creates one around the reader its command returns, and each member passes straight through to
 * that reader.
 */
using System;
using System.Data.SQLite;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// Represents a database data reader
    /// </summary>
    // ReSharper disable once InconsistentNaming
    internal class SimpleDataReader : ISimpleDataReader
    {
        /// <summary>
        /// This object owns the wrapped reader, because Dispose disposes it, so callers should
        /// dispose the wrapper once they finish reading.
        /// </summary>
        private readonly SQLiteDataReader _reader;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="reader"></param>
        public SimpleDataReader(SQLiteDataReader reader)
        {
            _reader = reader;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            _reader.Dispose();
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <returns></returns>
        public bool Read()
        {
            // Moves to the next row and returns false when no rows remain. It must return true
            // before the column accessors can read a row.
            return _reader.Read();
        }

        /// <summary>
        /// Row count
        /// </summary>
        public int StepCount
        {
            get { return _reader.StepCount; }
        }

        /// <summary>
        /// Column count
        /// </summary>
        public int FieldCount
        {
            get { return _reader.FieldCount; }
        }

        /// <summary>
        /// Values read by ordinal or by name come back as object, so callers cast them themselves.
        /// </summary>
        public object this[int i] => _reader[i];

        public object this[string columnName] => _reader[columnName];

        /// <summary>
        /// Get field type
        /// </summary>
        /// <param name="ordinal"></param>
        /// <returns></returns>
        public Type GetFieldType(int ordinal)
        {
            return _reader.GetFieldType(ordinal);
        }

        /// <summary>
        /// Get field name
        /// </summary>
        /// <param name="ordinal"></param>
        /// <returns></returns>
        public string GetName(int ordinal)
        {
            return _reader.GetName(ordinal);
        }

        public int GetOrdinal(string columnName)
        {
            return _reader.GetOrdinal(columnName);
        }

        public bool IsDBNull(int ordinal)
        {
            return _reader.IsDBNull(ordinal);
        }

        public int GetInt32(int ordinal)
        {
            return _reader.GetInt32(ordinal);
        }

        public long GetInt64(int ordinal)
        {
            return _reader.GetInt64(ordinal);
        }
        
        public string GetString(int ordinal)
        {
            return _reader.GetString(ordinal);
        }

        public DateTime? GetDateTime(int ordinal)
        {
            // The reader's DateTime is wrapped in a nullable, so this result is never null. Check
            // IsDBNull first for empty columns.
            return _reader.GetDateTime(ordinal);
        }

        public bool GetBoolean(int ordinal)
        {
            return _reader.GetBoolean(ordinal);
        }

        public ValueType GetDouble(int ordinal)
        {
            // The double is boxed as a ValueType, so callers unbox it to double.
            return _reader.GetDouble(ordinal);
        }
    }
}
