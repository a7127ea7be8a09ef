/*
 * Maps source function names to the names written into Perl output, e.g. "Ln" to "log" and
 * "ToUpper" to "uc". GetCaseSensitiveFunctionSymbol uses this map before falling back to
 * uppercasing the name.
 */
using BRASATEC.Shared.CalvaVel.Core;
using System.Collections.Generic;

namespace BRASATEC.Shared.CalvaVel.PerlWriter
{
    public static class WritePerlFunctionSymbolTable
    {
        static WritePerlFunctionSymbolTable()
        {
            // Entries with an empty value are returned as they are by
            // GetCaseSensitiveFunctionSymbol and are not uppercased.
            Table = new Dictionary<string, string>(TokenUtilities.StringComparer)
            {
                { "SystemTime", "time" },
                { "Abs", "abs" },
                { "Exp", "exp" },
                { "Ln", "log" },
                { "Sqrt", "sqrt" },
                { "Length", "length" },
                { "ToLower", "lc" },
                { "ToUpper", "uc" },
                { "BooleanToNumber", "" },
                { "NumberToBoolean", "" },
                { "NumberToString", "" },
                { "StringToNumber", "" }
            };
        }

        public static IReadOnlyDictionary<string, string> Table { get; }
    }
}
