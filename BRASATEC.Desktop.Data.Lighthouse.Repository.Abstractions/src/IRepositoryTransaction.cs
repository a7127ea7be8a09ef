/*
 * Disposable transaction that commits or rolls back; SetTransaction attaches it to a
 * System.Data.SQLite command.
 */
using System;
using System.Data.SQLite;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions
{
    public interface IRepositoryTransaction : IDisposable
    {
        void Commit();
        void Rollback();
        void SetTransaction(SQLiteCommand command);
    }
}
