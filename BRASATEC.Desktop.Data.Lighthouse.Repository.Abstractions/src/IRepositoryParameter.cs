/*
 * One named command parameter that holds a value and its System.Data DbType.
 */
using System.Data;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions
{
    public interface IRepositoryParameter
    {
        object Value { get; set; }
        string ParameterName { get; set; }
        DbType DbType { get; set; }
        void ResetDbType();
    }
}
