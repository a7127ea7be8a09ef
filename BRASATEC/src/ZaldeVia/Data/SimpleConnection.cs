using System.Data.SQLite;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// Represents a database connection
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class SimpleConnection : ISimpleConnection
    {
        private readonly SQLiteConnection _sqLiteConnection;

        /// <summary>
        /// Rowid of most-recently inserted row on the database connection.
        /// </summary>
        public long LastInsertRowId { get { return _sqLiteConnection.LastInsertRowId; } }

        public SimpleConnection(SQLiteConnection sqLiteConnection)
        {
            _sqLiteConnection = sqLiteConnection;
        }

        public ISimpleCommand CreateCommand()
        {
            // Each command is new and belongs to the caller, who must dispose it.
            return new SimpleCommand(_sqLiteConnection.CreateCommand());
        }

        public ISimpleTransaction BeginTransaction()
        {
            // The returned transaction must be assigned to each command that should take part in
            // it, and committed or rolled back by the caller.
            return new SimpleTransaction(_sqLiteConnection.BeginTransaction()); ;
        }

        public void ReleaseMemory()
        {
            _sqLiteConnection.ReleaseMemory();
        }
    }
}
