/*
 * Maps operator text from a script to its OperatorToken flag through one case-insensitive table.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.Shared.CalvaVel.Abstractions.OperatorFunctions
{
    public static class OperatorTokenFunctions
    {
        /// <summary>
        /// Matching ignores case, so "and", "And" and "AND" all give And. Because Plus and Minus
        /// are aliases of Add and Subtract, "+" gives 1 and "-" gives 4 whether used as a sign or
        /// between values; "!=" and "&lt;&gt;" both give NotEqualTo.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, OperatorToken> Operators = new Dictionary<string, OperatorToken>(StringComparer.InvariantCultureIgnoreCase)
        {
            {"NOT", OperatorToken.Not},
            {"+", OperatorToken.Plus},
            {"-", OperatorToken.Minus},
            {"^", OperatorToken.Power},
            {"*", OperatorToken.Mult},
            {"/", OperatorToken.Division},
            {"MOD", OperatorToken.Mod},
            {"&", OperatorToken.Concat},
            {"AND", OperatorToken.And},
            {"OR", OperatorToken.Or},
            {"<", OperatorToken.LessThan},
            {">", OperatorToken.GreaterThan},
            {"<=", OperatorToken.LessThanEqual},
            {">=", OperatorToken.GreaterThanEqual},
            {"=", OperatorToken.EqualTo},
            {"!=", OperatorToken.NotEqualTo},
            {"<>", OperatorToken.NotEqualTo}
        };

        /// <summary>
        /// Text that is no operator gives OperatorToken.Invalid.
        /// </summary>
        public static OperatorToken ConvertToOperatorToken(this string operatorText)
        {
            // A null text makes the lookup throw ArgumentNullException.
            return Operators.TryGetValue(operatorText, out var token) ? token : OperatorToken.Invalid;
        }
    }
}
