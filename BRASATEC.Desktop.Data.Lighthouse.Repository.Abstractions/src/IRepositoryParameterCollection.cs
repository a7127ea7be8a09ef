/*
 * The parameters of one command, by position. Add declares a name and type, while AddWithValue
 * also sets the value and returns the parameter.
 */
using System.Data;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions
{
    public interface IRepositoryParameterCollection
    {
        IRepositoryParameter this[int index] { get; set; }
        int Count { get; }
        void Add(string parameterName, DbType dbType);
        IRepositoryParameter AddWithValue(string parameterName, object parameterValue);
        void Clear();
    }
}
