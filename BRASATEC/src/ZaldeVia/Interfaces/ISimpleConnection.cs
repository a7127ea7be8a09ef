/*
 * Factory for commands and transactions that also exposes the last inserted row id.
 */
namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface ISimpleConnection
    {
        ISimpleCommand CreateCommand();
        ISimpleTransaction BeginTransaction();
        void ReleaseMemory();
        long LastInsertRowId { get; }
    }
}
