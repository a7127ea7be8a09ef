/*
 * Key-value property store built on IRepository; members that change the table take an
 * ISimpleTransaction, while reads and LoadProperties do not.
 */
using System.Data.SQLite;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Data
{
    public interface IPropertiesRepository : IRepository
    {
        bool ContainsProperty(string property);
        void CreatePropertiesTable(ISimpleTransaction transaction);
        void InsertProperty<TValue>(ISimpleTransaction transaction, string key, TValue value);
        void LoadProperties();
        void RemoveProperty(ISimpleTransaction transaction, string property);
        TResult GetPropertyOrDefault<TResult>(string propertyKey, TResult defaultValue);
        void Clear();
    }
}
