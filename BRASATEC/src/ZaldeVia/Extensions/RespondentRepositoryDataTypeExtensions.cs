/*
 * Converts RespondentRepositoryDataType values to display text, merged-variable kinds, CalvaVel
 * types and CLR types, and converts CLR types back. ToType and FromType cover the same ten
 * repository types, so those ten round-trip exactly. Other values are handled differently in each
 * direction: ToFriendlyName and ToType throw NotSupportedException for values outside their cases,
 * ToMergedType and ToCalvaVelType fall back to Text and None, and FromType returns Invalid.
 */
using System;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Maps between the repository's column data types, CLR types, merged-variable types and
    /// CalvaVel types. Byte, Blob and Invalid get different treatment in each mapping.
    /// </summary>
    public static class RespondentRepositoryDataTypeExtensions
    {
        /// <summary>
        /// Any value without a case here, such as Byte or Invalid, throws NotSupportedException.
        /// Blob returns an empty string instead. Int16 through Int64 share "Integer number", and
        /// Single through Decimal share "Decimal number".
        /// </summary>
        public static string ToFriendlyName(this RespondentRepositoryDataType dataType)
        {
            switch (dataType)
            {
                case RespondentRepositoryDataType.Boolean:
                    return "Binary 1 or 0 value";
                case RespondentRepositoryDataType.Int16:
                case RespondentRepositoryDataType.Int32:
                case RespondentRepositoryDataType.Int64:
                    return "Integer number";
                case RespondentRepositoryDataType.Single:
                case RespondentRepositoryDataType.Double:
                case RespondentRepositoryDataType.Decimal:
                    return "Decimal number";
                case RespondentRepositoryDataType.String:
                    return "Text value";
                case RespondentRepositoryDataType.Blob:
                    return string.Empty;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Byte, Boolean and every integer width count as Categorical, and the three floating types
        /// as Continuous. String, Blob, Invalid and any other unlisted value fall to Text, so this
        /// method never throws.
        /// </summary>
        public static MergedVariableType ToMergedType(this RespondentRepositoryDataType dataType)
        {
            switch (dataType)
            {
                case RespondentRepositoryDataType.Byte:
                case RespondentRepositoryDataType.Boolean:
                case RespondentRepositoryDataType.Int16:
                case RespondentRepositoryDataType.Int32:
                case RespondentRepositoryDataType.Int64:
                    return MergedVariableType.Categorical;
                case RespondentRepositoryDataType.Single:
                case RespondentRepositoryDataType.Double:
                case RespondentRepositoryDataType.Decimal:
                    return MergedVariableType.Continuous;
                default:
                    return MergedVariableType.Text;
            }
        }

        /// <summary>
        /// Integer and floating types both map to Decimal, so the CalvaVel type cannot tell Int32
        /// from Double. Byte, Blob and Invalid get None rather than an error.
        /// </summary>
        public static CalvaVelType ToCalvaVelType(this RespondentRepositoryDataType dataType)
        {
            switch (dataType)
            {
                case RespondentRepositoryDataType.Boolean:
                    return CalvaVelType.Boolean;
                case RespondentRepositoryDataType.Int16:
                case RespondentRepositoryDataType.Int32:
                case RespondentRepositoryDataType.Int64:
                case RespondentRepositoryDataType.Single:
                case RespondentRepositoryDataType.Double:
                case RespondentRepositoryDataType.Decimal:
                    return CalvaVelType.Decimal;
                case RespondentRepositoryDataType.String:
                    return CalvaVelType.String;
                default:
                    return CalvaVelType.None;
            }
        }

        /// <summary>
        /// Each of the ten listed values maps to one CLR type, with Blob as byte[]. Invalid and any
        /// other value throw NotSupportedException.
        /// </summary>
        public static Type ToType(this RespondentRepositoryDataType dataType)
        {
            switch (dataType)
            {
                case RespondentRepositoryDataType.Byte:
                    return typeof(byte);
                case RespondentRepositoryDataType.Boolean:
                    return typeof(bool);
                case RespondentRepositoryDataType.Int16:
                    return typeof(short);
                case RespondentRepositoryDataType.Int32:
                    return typeof(int);
                case RespondentRepositoryDataType.Int64:
                    return typeof(long);
                case RespondentRepositoryDataType.Single:
                    return typeof(float);
                case RespondentRepositoryDataType.Double:
                    return typeof(double);
                case RespondentRepositoryDataType.Decimal:
                    return typeof(decimal);
                case RespondentRepositoryDataType.String:
                    return typeof(string);
                case RespondentRepositoryDataType.Blob:
                    return typeof(byte[]);

                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Matching uses exact type equality, so int? or any unlisted type returns Invalid, and a
        /// null type also falls through to Invalid.
        /// </summary>
        public static RespondentRepositoryDataType FromType(this Type type)
        {
            if (type == typeof(byte))
            {
                return RespondentRepositoryDataType.Byte;
            }

            if (type == typeof(bool))
            {
                return RespondentRepositoryDataType.Boolean;
            }

            if (type == typeof(short))
            {
                return RespondentRepositoryDataType.Int16;
            }

            if (type == typeof(int))
            {
                return RespondentRepositoryDataType.Int32;
            }

            if (type == typeof(long))
            {
                return RespondentRepositoryDataType.Int64;
            }

            if (type == typeof(float))
            {
                return RespondentRepositoryDataType.Single;
            }

            if (type == typeof(double))
            {
                return RespondentRepositoryDataType.Double;
            }

            if (type == typeof(decimal))
            {
                return RespondentRepositoryDataType.Decimal;
            }

            if (type == typeof(string))
            {
                return RespondentRepositoryDataType.String;
            }

            if (type == typeof(byte[]))
            {
                return RespondentRepositoryDataType.Blob;
            }

            return RespondentRepositoryDataType.Invalid;
        }
    }
}
