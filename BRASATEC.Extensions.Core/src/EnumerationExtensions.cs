/*
 * Enumerates enum values and maps them to and from strings. The mapping uses a
 * DescriptionAttribute text when one is present and otherwise the value's name. FromDescription
 * and FromString search linearly through GetValues and throw when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace BRASATEC.Extensions.Core
{
    [ExcludeFromCodeCoverage]
    // Source: http://www.codeproject.com/Articles/13821/Inside-Code-Generic-programming-for-Enumeration/
    public static class EnumerationExtensions
    {
        /// <summary>
        /// Enum cannot be used as a constraint here, so a non-enum T is rejected at run time.
        /// </summary>
        public static IEnumerable<T> GetValues<T>()
        {
            // Can't use generic type constraints on value types, 
            // so have to do check like this
            if (typeof(T).IsEnum == false)
                throw new Exception("This method cannot be called on objects that are not enumerations.");
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static string ToDescription<T>(this T t)
        {
            // Looks up the member named by ToString(). A combined flags value such as "A, B"
            // matches no member and falls back to its ToString().
            var memInfo = t.GetType().GetMember(t.ToString());
            if (memInfo != null && memInfo.Length > 0)
            {
                var attr = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attr != null && attr.Length > 0)
                    return ((DescriptionAttribute)attr[0]).Description;
            }
            return t.ToString();
        }


        public static T FromDescription<T>(this string description)
        {
            // Matching is exact and case-sensitive.
            foreach (var value in GetValues<T>())
                if (string.Compare(description, ToDescription(value)) == 0)
                    return value;

            throw new Exception("The description '" + description + "' does not match to a value.");
        }


        public static T FromString<T>(this string str)
        {
            // Compares against value names only, so descriptions and numeric strings do not match.
            foreach (var value in GetValues<T>())
                if (string.Compare(str, value.ToString()) == 0)
                    return value;

            throw new Exception("The string '" + str + "' does not match to a value.");
        }
    }
}
