/*
 * Keeps a key/value table of settings in a database reached through ISimpleConnection and mirrors
 * it in an in-memory dictionary, so reads come from memory while writes go to the table and then
 * to the dictionary. The dictionary is loaded from the table the first time Properties is read,
 * and Clear drops it so the next read reloads it. Keys match without regard to case both in SQL
 * (COLLATE NOCASE) and in the dictionary (OrdinalIgnoreCase), so "Theme" and "theme" are one
 * entry. Values are written as text and turned back into long, double or string by TryConvertType
 * when loaded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Data
{
    public class PropertiesRepository : IPropertiesRepository, IRepository
    {
        #region Private Members

        private const String CreatePropertiesTableCommandText = "CREATE TABLE IF NOT EXISTS properties (key TEXT COLLATE NOCASE NOT NULL UNIQUE PRIMARY KEY, value TEXT COLLATE NOCASE)";
        private const String InsertPropertyCommandText = "INSERT INTO properties (key, value) VALUES(?, ?)";
        private const String UpdatePropertyByKeyCommandText = "UPDATE properties SET value=? WHERE key=?";
        private const String SelectPropertiesCommandText = "SELECT * FROM properties";
        private const String DeletePropertyByKeyCommandText = "DELETE FROM properties WHERE key=?";

        private const String PropertiesTableName = "properties";
        private const String KeyColumnName = "key";
        private const String ValueColumnName = "value";

        private readonly ISimpleConnection _connection;
        /// <summary>
        /// Null until the first load or after Clear; the Properties getter fills it on demand.
        /// </summary>
        private Dictionary<String, Object> _properties;

        private Dictionary<String, Object> Properties
        {
            get
            {
                if (_properties == null)
                {
                    LoadProperties();
                }

                return _properties;
            }
        }

        #endregion

        #region Constructors

        public PropertiesRepository(ISimpleConnection connection)
        {
            _connection = connection;
            _properties = null;
        }

        #endregion

        #region Public Members

        public Boolean ContainsProperty(String property)
        {
            return Properties.ContainsKey(property);
        }

        /// <summary>
        /// Passes the lookup to the Field extension from BRASATEC.Extensions.Core; here it is
        /// called from GetPropertyOrDefault once the key is known to exist.
        /// </summary>
        private TValue GetProperty<TValue>(String property)
        {
            return Properties.Field<TValue>(property);
        }

        /// <summary>
        /// The default is returned only when the key is absent; a key stored with a null value
        /// still goes through GetProperty.
        /// </summary>
        public TResult GetPropertyOrDefault<TResult>(String propertyKey, TResult defaultValue)
        {
            return ContainsProperty(propertyKey)
                ? GetProperty<TResult>(propertyKey)
                : defaultValue;
        }

        /// <summary>
        /// IF NOT EXISTS makes the call harmless when the table already exists; a null transaction
        /// runs the command outside any transaction.
        /// </summary>
        public void CreatePropertiesTable(ISimpleTransaction transaction)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }

                command.CommandText = CreatePropertiesTableCommandText;
                command.ExecuteNonQuery();
            }
        }

        public void InsertProperty<TValue>(ISimpleTransaction transaction, String key, TValue value)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }

                // INSERT or UPDATE is chosen from the cached dictionary, which is loaded from the
                // table on first use, not by querying the table here.
                if (!Properties.ContainsKey(key))
                {
                    command.CommandText = InsertPropertyCommandText;
                    command.Parameters.Add(null, DbType.String);
                    command.Parameters.Add(null, DbType.String);
                    command.Parameters[0].Value = key;
                    command.Parameters[1].Value = value;

                    command.ExecuteNonQuery();
                }
                else
                {
                    // Parameters are positional, so index 0 is the new value and index 1 the key
                    // to match, the reverse of the INSERT order.
                    command.CommandText = UpdatePropertyByKeyCommandText;
                    command.Parameters.Add(null, DbType.String);
                    command.Parameters.Add(null, DbType.String);
                    command.Parameters[1].Value = key;
                    command.Parameters[0].Value = value;

                    command.ExecuteNonQuery();
                }
            }

            _connection.ReleaseMemory();

            // The cache keeps value as passed, so storing the int 5 caches an int, while a later
            // reload turns the text "5" into a long.
            Properties[key] = value;
        }

        /// <summary>
        /// Reuses the existing dictionary when there is one, so a direct call discards every cached
        /// value and rereads all rows.
        /// </summary>
        public void LoadProperties()
        {
            if (_properties == null)
            {
                _properties = new Dictionary<String, Object>(StringComparer.OrdinalIgnoreCase);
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
                        // Column 0 is key and column 1 is value, by the table's column order; a
                        // NULL value stays null.
                        _properties[reader.GetString(0)] = reader.IsDBNull(1) ? null : TryConvertType(reader.GetString(1));
                    }
                }
            }
        }

        public void RemoveProperty(ISimpleTransaction transaction, String property)
        {
            using (var command = _connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }

                command.CommandText = DeletePropertyByKeyCommandText;
                command.Parameters.Add(null, DbType.String);
                command.Parameters[0].Value = property;

                command.ExecuteNonQuery();
            }

            _connection.ReleaseMemory();

            // Removing a key that is not present deletes no rows and leaves the cache as it was,
            // without error.
            Properties.Remove(property);
        }

        /// <summary>
        /// Only the cache is dropped; the table is untouched.
        /// </summary>
        public void Clear()
        {
            _properties = null;
        }

        /// <summary>
        /// Tries long first, then double: "42" becomes long 42, "3.5" fails Int64.TryParse and
        /// becomes a double if NumericHelpers.IsDouble accepts it, and "abc" stays a string. Digits
        /// too large for a long also fall through to the double test.
        /// </summary>
        private static Object TryConvertType(String value)
        {
            long longValue;

            if (Int64.TryParse(value, out longValue))
            {
                return longValue;
            }

            double doubleValue;

            if (NumericHelpers.IsDouble(value, out doubleValue, false))
            {
                return doubleValue;
            }

            return value;
        }

        #endregion

        #region IRepository

        public void Upgrade(long previousVersion)
        {
        }

        public bool ShouldUpgrade(long previousVersion)
        {
            return false;
        }

        public long CurrentVersion => 100L;

        public string VersionKey => "properties_version";

        #endregion
    }
}
