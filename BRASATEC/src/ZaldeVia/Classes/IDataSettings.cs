/*
 * Settings contract holding remote accounts, with load, save, copy-from and clone operations.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public interface IDataSettings
    {
        List<RemoteAccount> RemoteAccounts { get; set; }

        IDataSettings Clone();

        void Load();
        void CopyFrom(IDataSettings source);

        void Save();
    }
}
