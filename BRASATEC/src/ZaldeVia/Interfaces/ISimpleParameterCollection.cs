using System.Data;

namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Parameter list of a command.
    /// </summary>
    public interface ISimpleParameterCollection
    {
        ISimpleParameter this[int index] { get; }
        int Count { get; }
        /// <summary>
        /// Add returns nothing, while AddWithValue returns the new parameter.
        /// </summary>
        void Add(string parameterName, DbType dbType);
        ISimpleParameter AddWithValue(string parameterName, object parameterValue);
        void Clear();
    }
}
