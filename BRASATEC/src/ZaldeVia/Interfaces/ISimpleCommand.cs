/*
 * Minimal disposable database command: text, parameters, an optional transaction, and the three
 * usual execute forms.
 */
using System;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface ISimpleCommand : IDisposable
    {
        string CommandText { get; set; }
        ISimpleParameterCollection Parameters { get; }
        ISimpleTransaction Transaction { get; set; }
        void ExecuteNonQuery();
        object ExecuteScalar();
        ISimpleDataReader ExecuteReader();
    }
}
