/*
 * Converts grid variable directions to the short text tokens "rows" and "cols" and parses such
 * tokens back. Parsing accepts both "cols" and "columns" for the same value, so a parsed "columns"
 * is written back as "cols". Any other enum value or text throws ArgumentOutOfRangeException.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.ZaldeVia.Classes
{
    [ExcludeFromCodeCoverage]
    internal static class GridQuestionVariableDirectionExtensions
    {
        public static string ToQstString(this GridQuestionVariableDirection gridDirection)
        {
            switch (gridDirection)
            {
                case GridQuestionVariableDirection.Rows:
                    return "rows";
                case GridQuestionVariableDirection.Columns:
                    return "cols";
                default:
                    throw new ArgumentOutOfRangeException(nameof(gridDirection));
            }
        }
        public static GridQuestionVariableDirection FromString(string text)
        {
            // Lower-casing first makes the match case-insensitive, so "ROWS" yields Rows. A null
            // text throws a NullReferenceException before the switch is reached.
            switch (text.ToLower())
            {
                case "rows":
                    return GridQuestionVariableDirection.Rows;
                case "cols":
                    return GridQuestionVariableDirection.Columns;
                case "columns":
                    return GridQuestionVariableDirection.Columns;
                default:
                    throw new ArgumentOutOfRangeException(nameof(text));
            }
        }
    }
}
