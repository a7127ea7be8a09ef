/*
 * Exposes a SQLiteDataReader through IRepositoryDataReader. The two indexers swallow errors and
 * return null, while the typed getters pass straight through and throw whatever the reader throws.
 */
using System;
using System.Data.SQLite;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Core
{
	internal class RepositoryDataReader : IRepositoryDataReader
	{
		private readonly SQLiteDataReader _reader;

		public RepositoryDataReader(SQLiteDataReader reader)
		{
			_reader = reader;
		}

		/// <summary>
		/// Disposes only the reader; the command that produced it is disposed separately.
		/// </summary>
		public void Dispose()
		{
			_reader.Dispose();
		}

		public bool Read()
		{
			return _reader.Read();
		}

		/// <summary>
		/// Any failure, such as an ordinal past FieldCount, gives null, so null here means a failed
		/// lookup; a database NULL comes back as DBNull.
		/// </summary>
		public object this[int i]
		{
			get
			{
				try
				{
					return _reader[i];
				}
				catch
				{
					return null;
				}
			}
		}

		/// <summary>
		/// An unknown column name likewise gives null instead of throwing.
		/// </summary>
		public object this[string columnName]
		{
			get
			{
				try
				{
					return _reader[columnName];
				}
				catch
				{
					return null;
				}
			}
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

		/// <summary>
		/// The reader returns a plain DateTime, so the result always has a value.
		/// </summary>
		public DateTime? GetDateTime(int ordinal)
		{
			return _reader.GetDateTime(ordinal);
		}

		public bool GetBoolean(int ordinal)
		{
			return _reader.GetBoolean(ordinal);
		}

		/// <summary>
		/// Returns the double boxed as a ValueType.
		/// </summary>
		public ValueType GetDouble(int ordinal)
		{
			return _reader.GetDouble(ordinal);
		}

		public int StepCount => _reader.StepCount;

		public int FieldCount => _reader.FieldCount;

		public Type GetFieldType(int ordinal)
		{
			return _reader.GetFieldType(ordinal);
		}

		public string GetName(int ordinal)
		{
			return _reader.GetName(ordinal);
		}
	}
}
