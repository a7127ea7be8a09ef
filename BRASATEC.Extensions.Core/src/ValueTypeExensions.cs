using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace BRASATEC.Extensions.Core
{
    /// <summary>
    /// Extensions to ValueType.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class ValueTypeExensions
    {
        /// <summary>
        /// Determines if the type is an integer (regardless if signed or unsigned).
        /// </summary>
        /// <param name="valueType">The value type.</param>
        /// <returns>True if it is an integer (regardless if signed or unsigned).</returns>
        public static bool IsInteger(this System.ValueType valueType)
        {
            // Only these integer types are counted. sbyte, char and decimal are not.
            return valueType is byte || valueType is short ||
                valueType is ushort || valueType is int || valueType is uint ||
                valueType is long || valueType is ulong;
        }

        /// <summary>
        /// Determines if the type ValueType can be expressed as a number.
        /// </summary>
        /// <param name="valueType">The value type.</param>
        /// <returns>True if it is a number (regardless if signed or unsigned).</returns>
        public static bool IsNumeric(this System.ValueType valueType)
        {
            // decimal is not counted as numeric here.
            return IsInteger(valueType) || valueType is float || valueType is double;
        }

        /// <summary>
        /// Determines if the type is a Boolean.
        /// </summary>
        /// <param name="valueType">The value type.</param>
        /// <returns>True if it is a Boolean.</returns>
        public static bool IsBoolean(this System.ValueType valueType)
        {
            return valueType is bool;
        }
    }
}
