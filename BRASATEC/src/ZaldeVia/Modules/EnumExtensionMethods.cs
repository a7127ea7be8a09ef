/*
 * Uses reflection to read a named property from the first TAtt attribute on an enum member.
 * Returns default(TValue) when the member has no such attribute or the attribute has no such
 * property.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EnumExtensionMethods
    {
        public static TValue GetEnumCustomAttributeValue<TAtt, TValue>(this Enum value, string strPropertyName)
        {
            object[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(TAtt), false);

            if (attributes.Length == 0)
                return default(TValue);

            var property = attributes[0].GetType().GetProperty(strPropertyName);

            // The cast throws InvalidCastException if the property's value is not a TValue.
            return property == null ? default(TValue) : (TValue) property.GetValue(attributes[0], null);
        }
    }
}
