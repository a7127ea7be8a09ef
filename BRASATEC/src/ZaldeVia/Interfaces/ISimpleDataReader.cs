/*
 * Disposable row reader with indexers by ordinal and by name, plus typed getters.
 */
using System;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface ISimpleDataReader : IDisposable
    {
        bool Read();
        object this[int i] { get; }
        object this[string columnName] { get; }
        int GetOrdinal(string columnName);
        bool IsDBNull(int ordinal);
        int GetInt32(int ordinal);
        long GetInt64(int ordinal);
        string GetString(int ordinal);
        /// <summary>
        /// Returns a nullable value, so callers must handle null.
        /// </summary>
        System.DateTime? GetDateTime(int ordinal);
        bool GetBoolean(int ordinal);
        /// <summary>
        /// Returns ValueType rather than double, so callers must cast the result.
        /// </summary>
        ValueType GetDouble(int ordinal);
        Type GetFieldType(int ordinal);
        string GetName(int ordinal);
        int StepCount { get; }
        int FieldCount { get; }
    }
}
