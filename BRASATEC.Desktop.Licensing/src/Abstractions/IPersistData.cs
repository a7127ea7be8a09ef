/*
 * A keyed store under a base folder that can check, delete, save and load objects by key;
 * disposing it releases whatever the store holds.
 */
using System;

namespace BRASATEC.Desktop.Licensing.Abstractions
{
    public interface IPersistData : IDisposable
    {
        string BasePath { get; }
        bool Exists(string key);
        void Delete(string key);
        void Store(string key, object data);
        T Retrieve<T>(string key);
    }
}
