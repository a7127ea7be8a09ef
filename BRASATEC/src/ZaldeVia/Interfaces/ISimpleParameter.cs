using System.Data;

namespace BRASATEC.ZaldeVia.Interfaces
{
     /// <summary>
     /// A named parameter whose value and DbType can be set, and whose type can be reset.
     /// </summary>
     public interface ISimpleParameter
    {
        object Value { get; set; }
        string ParameterName { get; }
        DbType DbType { get; set; }
        void ResetDbType();
    }
}
