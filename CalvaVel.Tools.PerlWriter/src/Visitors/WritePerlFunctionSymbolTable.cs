/*
 * Holds the fixed map from script function names to Perl function names, built once in the static
 * constructor and keyed with TokenUtilities.StringComparer; WritePerlSymbolTable consults it first
 * and upper-cases any name not found.
 */
using System.Collections.Generic;
using CalvaVel.Tools.Visitors;

namespace CalvaVel.Tools.PerlWriter.Visitors
{
    public static class WritePerlFunctionSymbolTable
    {
        static WritePerlFunctionSymbolTable()
        {
            // Conversion functions map to an empty name, so a call is written as only its
            // parenthesized arguments, for example NumberToString(x) becomes the argument text in
            // parentheses.
            Table = new Dictionary<string, string>(TokenUtilities.StringComparer)
            {
                // Exceptions for Perl
                ["SystemTime"] = "time",

                // Standard Perl functions used for math operations
                ["Abs"] = "abs",
                ["Exp"] = "exp",
                ["Ln"] = "log",
                ["Sqrt"] = "sqrt",

                // Standard Perl functions for string operations
                ["Length"] = "length",
                ["ToLower"] = "lc",
                ["ToUpper"] = "uc",
                
                // Conversion functions
                ["BooleanToNumber"] = "",
                ["NumberToBoolean"] = "",
                ["NumberToString"] = "",
                ["StringToNumber"] = "",
            };
        }
        public static IReadOnlyDictionary<string, string> Table { get; }
    }
}
