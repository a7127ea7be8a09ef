/*
 * Stores keyed properties of any type on top of the repository versioning contract. Creating the
 * table and inserting or removing a property take a transaction; lookups do not.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions
{
    public interface IPropertiesRepository : IRepository
    {
        bool ContainsProperty(string propertyKey);
        void CreatePropertiesTable(IRepositoryTransaction transaction);
        void InsertProperty<TValue>(IRepositoryTransaction transaction, string propertyKey, TValue value);
        void Load();
        void RemoveProperty(IRepositoryTransaction transaction, string propertyKey);
        TResult GetPropertyOrDefault<TResult>(string propertyKey, TResult defaultValue);
        void Clear();
    }
}
