/*
 * Connection abstraction that creates commands, begins transactions, reports the last inserted row
 * id and closes.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions
{
    public interface IRepositoryConnection
    {
        IRepositoryCommand CreateCommand();
        IRepositoryTransaction BeginTransaction();
        void ReleaseMemory();
        long LastInsertRowId { get; }
        void Close();
    }
}
