/*
 * Adapts the shared symbol table for Perl output. Function names become Perl builtins or
 * upper-cased names, and variable names come back in the casing stored in the table. Numeric
 * constants are stored as strings, which the visitor later writes in place of the variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.PerlWriter
{
    internal static class WritePerlSymbolTableExtensions
    {
        /// <summary>
        /// Lookups follow TokenUtilities.StringComparer. A name mapped to an empty string leaves
        /// only the parenthesized arguments, so NumberToString(X) becomes (VALUE("X")) and Perl's
        /// scalar coercion does the conversion.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> _exceptionFunctionSymbolTable = new Dictionary<string, string>(TokenUtilities.StringComparer)
        {
            {"SystemTime", "time"},
            {"Abs", "abs"},
            {"Exp", "exp"},
            {"Ln", "log"},
            {"Sqrt", "sqrt"},
            {"Length", "length"},
            {"ToLower", "lc"},
            {"ToUpper", "uc"},
            {"BooleanToNumber", ""},
            {"NumberToBoolean", ""},
            {"NumberToString", ""},
            {"StringToNumber", ""}
        };

        public static string GetCaseSensitiveFunctionSymbol(this ICalvaVelSymbolTable symbolTable, string name)
        {
            if (_exceptionFunctionSymbolTable.ContainsKey(name))
            {
                return _exceptionFunctionSymbolTable[name];
            }
            // Any other function name is upper-cased, so Round is written as ROUND.
            return name.ToUpper();
        }

        public static string GetCaseSensitiveVariableSymbol(this ICalvaVelSymbolTable symbolTable, string name)
        {
            if (!symbolTable.VariableSymbolTable.ContainsKey(name))
            {
                throw new KeyNotFoundException("A variable symbol is being looked up that does *not* exist in the symbol table!");
            }

            // Returns the key as stored, matched ignoring case under invariant culture rules; for
            // example, a script reading speed gets Speed when the table holds Speed.
            return symbolTable.VariableSymbolTable.Keys.First(
                key => key.Equals(name, StringComparison.InvariantCultureIgnoreCase)
            );
        }

        /// <summary>
        /// Returns null for a name with no constant; VisitIdentifier takes null as the cue to fall
        /// back to a variable lookup.
        /// </summary>
        public static string GetConstantValue(this Abstractions.ICalvaVelSymbolTable symbolTable, string name)
        {
            if (symbolTable.ConstantTable.TryGetValue(name, out var value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// The checks run in this order and the first failure throws, so a loop variable is
        /// reported as such even when its type would also fail.
        /// </summary>
        public static void AssignConstantValue(this ICalvaVelSymbolTable symbolTable, string name, int value)
        {
            if (!symbolTable.VariableSymbolTable.ContainsKey(name))
            {
                throw new ConstantAssignmentException(ConstantAssignmentException.GetNoExistingVariableMessage(name));
            }

            VariableDeclaration variableDeclaration = symbolTable.VariableSymbolTable[name];
            if (variableDeclaration is LoopVariableDeclaration)
            {
                throw new ConstantAssignmentException(ConstantAssignmentException.GetCantAssignValueToLoopVariablesMessage());
            }

            if (variableDeclaration.Types.Count != 1)
            {
                throw new ConstantAssignmentException(ConstantAssignmentException.GetConstantsCanOnlyHaveOneTypeMessage());
            }

            var symbolType = variableDeclaration.Types.First();
            if (symbolType != CalvaVelType.Number)
            {
                throw new ConstantAssignmentException(ConstantAssignmentException.GetSymbolAndValueTypeMustMatchMessage(symbolType));
            }

            if (symbolTable.ConstantTable.ContainsKey(name))
            {
                throw new ConstantAssignmentException(ConstantAssignmentException.SymbolHasExistingValue(name));
            }

            // The int is stored as text, e.g. 5 as "5", and VisitIdentifier emits that text
            // verbatim in place of the variable.
            symbolTable.ConstantTable.Add(name, value.ToString());
        }
    }
}
