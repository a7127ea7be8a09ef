/*
 * A disposable database command: set its text, parameters and transaction, then run it as a
 * non-query, a scalar or a reader.
 */
using System;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions
{
    public interface IRepositoryCommand : IDisposable
    {
        string CommandText { get; set; }
        IRepositoryParameterCollection Parameters { get; }
        IRepositoryTransaction Transaction { get; set; }
        void ExecuteNonQuery();
        object ExecuteScalar();
        IRepositoryDataReader ExecuteReader();
    }
}
