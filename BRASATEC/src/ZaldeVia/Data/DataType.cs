using System;
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// Enumerates what data types a field can have
    /// </summary>
    public static class DataType
    {
        /// <summary>
        /// Holds a Byte value, an integral value ranging from 0 to 255
        /// </summary>
        public const Int32 Byte = 1;

        /// <summary>
        /// Holds a Boolean value, a two-state (1 or 0) logical value (the actual values stored are 1 or 0)
        /// </summary>
        public const Int32 Boolean = 2;

        /// <summary>
        /// Holds a Int16 value, an integral value ranging from -32,768 to 32,767
        /// </summary>
        public const Int32 Int16 = 3;

        /// <summary>
        /// Holds a Int32 value, and integral value that ranges from -2,147,483,648 to 2,147,483,647
        /// </summary>
        public const Int32 Int32 = 4;

        /// <summary>
        /// Holds a Int64 value, an integral value that ranges from -9,223,372,036,854,775,808 to 9,223,372,036,854,775,807 
        /// </summary>
        public const Int32 Int64 = 5;

        /// <summary>
        /// Holds a Single value, a floating point value that ranges from +/- 1.401298 * 10^-45 to 3.402823 * 10^38 (may be represented in scientific notation (i.e., 314E-2) if needed
        /// </summary>
        public const Int32 Single = 6;

        /// <summary>
        /// Holds a Double value, a floating point value that ranges from +/- 4.94065645841246 * 10^-324 to 1.79769313486232 * 10^308 (may be represented in scientific notation (i.e., 314E-2) if needed
        /// </summary>
        public const Int32 Double = 7;

        /// <summary>
        /// Holds a Decimal value, a floating point value of 28-29 significant digits that ranges form +/- 1.0 * 10^-28 to +/- 7.9 * 10^28 (may be represented in scientific notation (i.e., 314E-2) if needed
        /// </summary>
        public const Int32 Decimal = 8;

        /// <summary>
        /// Holds a String value, a char data-type holding up to 2,147,483,647 2-byte unicode characters
        /// </summary>
        public const Int32 String = 9;

        /// <summary>
        /// Holds a Byte[] value, which is an array of Bytes.  Supports up to 2^31 (2,147,483,648) bytes
        /// </summary>
        public const Int32 Blob = 10;

        /// <summary>
        /// Byte has no case and throws "Unknown Type", as does any value outside 1 to 10. Blob maps
        /// to an empty name.
        /// </summary>
        public static string FriendlyName(long type)
        {
            switch (type)
            {
                case Boolean:
                    return "Binary 1 or 0 value";

                case Int16:
                case Int32:
                case Int64:
                    return "Integer number";

                case Single:
                case Double:
                case Decimal:
                    return "Decimal number";

                case String:
                    return "Text value";

                case Blob:
                    return "";
            }

            throw new Exception("Unknown Type");
        }

        /// <summary>
        /// Unlike the other mappings, unknown values and Byte never throw: Byte is categorical, and
        /// String, Blob and any unknown value become TEXT.
        /// </summary>
        public static EMergedVariableType.Enum ToMergedType(long value)
        {
            switch (value)
            {
                case Byte:
                case Boolean:
                case Int16:
                case Int32:
                case Int64:
                    return EMergedVariableType.Enum.CATEGORICAL;

                case Single:
                case Double:
                case Decimal:
                    return EMergedVariableType.Enum.CONTINUOUS;
            }

            return EMergedVariableType.Enum.TEXT;
        }

        /// <summary>
        /// Converts this DataType into a typeof based on the item provided
        /// </summary>
        /// <example>
        /// If the DataType was DataType.Boolean, this function will
        /// return typeof(bool).
        /// </example>
        public static Type ToType(long type)
        {
            switch (type)
            {
                case Boolean:
                    return typeof(bool);
                case Int16:
                    return typeof(short);
                case Int32:
                    return typeof(int);
                case Int64:
                    return typeof(long);
                case Single:
                    return typeof(float);
                case Double:
                    return typeof(double);
                case Decimal:
                    return typeof(decimal);
                case String:
                    return typeof(string);
                case Blob:
                    return typeof(byte[]);
            }

            throw new Exception("Unknown Type");
        }

        /// <summary>
        /// Gets the SScript data type given a data type of d_type
        /// </summary>
        /// <example>
        /// If the type were typeof(bool), this would return a DataType.Boolean
        /// value.
        /// </example>
        public static long ToValue(Type type)
        {
            // An unmapped type, including typeof(byte), leaves toReturn at 0, which is not a
            // DataType value. Callers must treat 0 as unknown.
            long toReturn;
            // Built on every call; lookups match the exact type only, so nullable types such as
            // typeof(int?) return 0.
            var mapping = new Dictionary<Type, long>
            {
                {typeof (bool), DataType.Boolean},
                {typeof (short), DataType.Int16},
                {typeof (int), DataType.Int32},
                {typeof (long), DataType.Int64},
                {typeof (float), DataType.Single},
                {typeof (double), DataType.Double},
                {typeof (decimal), DataType.Decimal},
                {typeof (string), DataType.String},
                {typeof (byte[]), DataType.Blob}
            };

            mapping.TryGetValue(type, out toReturn);
            return toReturn;
        }

        /// <summary>
        /// Translates the given datatype (as defined in the DataType class) to a script type value
        /// </summary>
        /// <param name="dataType">the DataType field value (as defined in the DataType class)</param>
        /// <returns></returns>
        public static CalvaVelType DataTypeToScriptType(long dataType)
        {
            // Byte and Blob fall to Unknown, while ToMergedType treats Byte as categorical, so the
            // two mappings disagree for Byte.
            switch (dataType)
            {
                case Boolean:
                    return CalvaVelType.Boolean;
                case Int16:
                case Int32:
                case Int64:
                case Single:
                case Double:
                case Decimal:
                    return CalvaVelType.Numeric;
                case String:
                    return CalvaVelType.String;
                default:
                    return CalvaVelType.Unknown;
            }
        }

        /// <summary>
        /// Translates the given Type to the corresponding script type for the datatype (see DataTypeToScriptType)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static CalvaVelType TypeToScriptType(Type type)
        {
            // Mirrors DataTypeToScriptType by CLR type; typeof(byte) and typeof(byte[]) give
            // Unknown.
            if (type == typeof(bool)) return CalvaVelType.Boolean;
            if (type == typeof(short) || type == typeof(int) || type == typeof(long) || type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                return CalvaVelType.Numeric;
            if (type == typeof(string)) return CalvaVelType.String;
            return CalvaVelType.Unknown;
        }
    }
}
