/*
 * Keeps a key/value table of settings in SQLite and mirrors it in a case-insensitive in-memory
 * dictionary. The dictionary fills lazily: the private Properties getter calls Load on first use
 * or after Clear, and Load rereads every row. Writes go to the database first, optionally inside a
 * caller's transaction, and then to the dictionary, so later reads see the new value without
 * reloading. The table must exist before Load runs, and CreatePropertiesTable creates it.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Core
{
	public class PropertiesRepository : IPropertiesRepository
	{
		private const string PropertiesTableName = "properties";
		private const string KeyColumnName = "key";
		private const string ValueColumnName = "value";
		/// <summary>
		/// IF NOT EXISTS lets this run on every start, and NOCASE on key makes "Theme" and "theme"
		/// the same row, which matches the OrdinalIgnoreCase dictionary built in Load.
		/// </summary>
		private const string CreatePropertiesTableCommandText = "CREATE TABLE IF NOT EXISTS properties (key TEXT COLLATE NOCASE NOT NULL UNIQUE PRIMARY KEY, value TEXT COLLATE NOCASE)";
		private const string InsertPropertyCommandText = "INSERT INTO properties (key, value) VALUES(?, ?)";
		private const string UpdatePropertyByKeyCommandText = "UPDATE properties SET value=? WHERE key=?";
		private const string SelectPropertiesCommandText = "SELECT * FROM properties";
		private const string DeletePropertyByKeyCommandText = "DELETE FROM properties WHERE key=?";

		private readonly IRepositoryConnection _connection;
		/// <summary>
		/// Null means not loaded yet; the Properties getter loads it on the next access.
		/// </summary>
		private Dictionary<string, object> _properties;

		public PropertiesRepository(IRepositoryConnection connection)
		{
			_connection = connection;
		}

		public string VersionKey => "properties_version";
		public long CurrentVersion => 100;

		/// <summary>
		/// No upgrade is ever requested, so Upgrade has nothing to do.
		/// </summary>
		public bool ShouldUpgrade(long previousVersion)
		{
			return false;
		}

		public void Upgrade(long previousVersion)
		{
		}

		public void CreatePropertiesTable(IRepositoryTransaction transaction)
		{
			using (var command = _connection.CreateCommand())
			{
				// With a null transaction the statement runs on its own, outside any explicit
				// transaction.
				if (transaction != null)
					command.Transaction = transaction;

				command.CommandText = CreatePropertiesTableCommandText;
				command.ExecuteNonQuery();
			}
		}

		public void Load()
		{
			if (_properties == null)
			{
				_properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			}
			else
			{
				_properties.Clear();
			}

			using (var command = _connection.CreateCommand())
			{
				command.CommandText = SelectPropertiesCommandText;
				using (var reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						// SELECT * relies on the column order key, value from the CREATE
						// statement; a NULL value is cached as null.
						_properties[reader.GetString(0)] = TryConvertType(reader.IsDBNull(1) ? null : reader.GetString(1));
					}
				}
			}

			// Numeric text becomes a long and anything else stays a string: "42" gives 42L, while
			// "4.2" and null come back unchanged because TryParse fails.
			object TryConvertType(string value)
			{
				if (long.TryParse(value, out var longVal))
					return longVal;
				return value;
			}
		}

		public bool ContainsProperty(string propertyKey)
		{
			return Properties.ContainsKey(propertyKey);
		}

		public TResult GetPropertyOrDefault<TResult>(string propertyKey, TResult defaultValue)
		{
			// The default is returned only when the key is absent; a key stored with a null value
			// still goes through Field.
			return ContainsProperty(propertyKey) ? Properties.Field<TResult>(propertyKey) : defaultValue;
		}

		public void InsertProperty<TValue>(IRepositoryTransaction transaction, string propertyKey, TValue value)
		{
			using (var command = _connection.CreateCommand())
			{
				if (transaction != null)
					command.Transaction = transaction;

				// The cache, not the database, decides between INSERT and UPDATE, and this first
				// access can trigger a full Load.
				if (!Properties.ContainsKey(propertyKey))
				{
					command.CommandText = InsertPropertyCommandText;
					// The SQL uses positional "?" markers, so the parameters are unnamed and
					// filled by index.
					command.Parameters.Add(null, System.Data.DbType.String);
					command.Parameters.Add(null, System.Data.DbType.String);
					command.Parameters[0].Value = propertyKey;
					command.Parameters[1].Value = value;
					command.ExecuteNonQuery();
				}
				else
				{
					command.CommandText = UpdatePropertyByKeyCommandText;
					command.Parameters.Add(null, System.Data.DbType.String);
					command.Parameters.Add(null, System.Data.DbType.String);
					// In the UPDATE, index 0 is the SET value and index 1 the WHERE key, the
					// reverse of the INSERT order.
					command.Parameters[1].Value = propertyKey;
					command.Parameters[0].Value = value;
					command.ExecuteNonQuery();
				}
			}

			_connection.ReleaseMemory();
			// The cache keeps the value as passed, so an int 5 stays an int here until the next
			// Load returns it as long 5.
			Properties[propertyKey] = value;
		}

		public void RemoveProperty(IRepositoryTransaction transaction, string propertyKey)
		{
			using (var command = _connection.CreateCommand())
			{
				if (transaction != null)
					command.Transaction = transaction;

				command.CommandText = DeletePropertyByKeyCommandText;
				command.Parameters.Add(null, System.Data.DbType.String);
				command.Parameters[0].Value = propertyKey;
				command.ExecuteNonQuery();
			}

			_connection.ReleaseMemory();
			// An absent key is allowed: DELETE matches no row and Dictionary.Remove just returns
			// false.
			Properties.Remove(propertyKey);
		}

		public void Clear()
		{
			// Only the cache is dropped; the table is untouched and the next access reloads it.
			_properties = null;
		}

		private Dictionary<string, object> Properties
		{
			get
			{
				if (_properties == null)
				{
					Load();
				}
				return _properties;
			}
		}
	}
}
