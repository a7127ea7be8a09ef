using System;
using System.Data.SQLite;

namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Disposable transaction; SetTransaction ties it to a System.Data.SQLite command.
    /// </summary>
    public interface ISimpleTransaction : IDisposable
    {
        void Commit();
        void Rollback();
        void SetTransaction(SQLiteCommand command);
    }
}
