using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions
{
    [ExcludeFromCodeCoverage]
    public class DataColumnDataTypeAttribute : Attribute
    {
        public Type Type { get; set; }

        public DataColumnDataTypeAttribute(Type type)
        {
            Type = type;
        }
    }

    public static class DataColumnDataTypeAttributeExtensions
    {
        public static Type GetDataColumnDataType(this Enum value)
        {
            // Get the type    
            var type = value.GetType();

            // Get the member info.  There can only be a single member info, because you cannot overload
            // the name of an enum value.
            var memInfo = type.GetField(value.ToString());

            // Only the first attribute is read, and inherited attributes are not considered
            // because inherit is false.
            var attributes = memInfo.GetCustomAttributes(typeof(DataColumnDataTypeAttribute), false);
            if (attributes.Length == 0)
            {
                // Enum members without the attribute return null rather than throwing, so callers
                // must handle null.
                return null;
            }
            return ((DataColumnDataTypeAttribute)attributes[0]).Type;
        }
    }
}
