/*
 * Wraps a SQLite transaction opened by SimpleConnection.BeginTransaction. SimpleCommand's
 * Transaction setter calls SetTransaction to enlist its command. Commit or Rollback then ends the
 * work, and Dispose releases it.
 */
using System.Data.SQLite;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// Represents a database transaction
    /// </summary>
    internal class SimpleTransaction : ISimpleTransaction
    {
        private readonly SQLiteTransaction _transaction;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="transaction"></param>
        public SimpleTransaction(SQLiteTransaction transaction)
        {
            _transaction = transaction;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            _transaction.Dispose();
        }

        /// <summary>
        /// Commit
        /// </summary>
        public void Commit()
        {
            _transaction.Commit();
        }

        /// <summary>
        /// Rollback
        /// </summary>
        public void Rollback()
        {
            _transaction.Rollback();
        }

        public void SetTransaction(SQLiteCommand command)
        {
            // Binds the command to this transaction so that its statements run inside it and share
            // its commit or rollback.
            command.Transaction = _transaction;
        }
    }
}
