/*
 * Builds a detached copy of a DataColumn by copying every writable public property through
 * reflection, then its extended properties.
 */
using System.Collections;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BRASATEC.Extensions.Core
{
    [ExcludeFromCodeCoverage]
    public static class DataColumnExtensions
    {
        public static DataColumn Clone(this DataColumn dataColumn)
        {
            var dataColumnCopy = new DataColumn();
            var properties = typeof(DataColumn).GetProperties().Where(x => x.CanWrite);
            foreach (var property in properties)
            {
                var value = property.GetValue(dataColumn, null);
                property.SetValue(dataColumnCopy, value, null);
            }

            foreach (DictionaryEntry entry in dataColumn.ExtendedProperties)
                dataColumnCopy.ExtendedProperties.Add(entry.Key, entry.Value);

            return dataColumnCopy;
        }
    }
}
