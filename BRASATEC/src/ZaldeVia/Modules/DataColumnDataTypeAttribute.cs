/*
 * Attribute carrying a single Type value, which can be read through GetEnumCustomAttributeValue
 * with the property name Type.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    public class DataColumnDataTypeAttribute : Attribute
    {
        public Type Type { get; set; }

        public DataColumnDataTypeAttribute(Type type)
        {
            Type = type;
        }
    }
}
