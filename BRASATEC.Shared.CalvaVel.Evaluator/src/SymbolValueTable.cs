/*
 * Keeps a type-checking symbol table and runtime variable values side by side. Each
 * AddVariableValue overload first declares the variable with its matching type (Number, String or
 * Boolean, with no parameter types) and then stores the value under the same name. The indexer
 * reads values back by name.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;

namespace BRASATEC.Shared.CalvaVel.Evaluator
{
    public class SymbolValueTable
    {
        public SymbolValueTable()
        {
            // Value names are compared ignoring case, so names differing only in casing count as
            // one entry.
            _symbolValues = new Dictionary<string, ICalvaVelValue>(StringComparer.InvariantCultureIgnoreCase);
            SymbolTable = new CalvaVelSymbolTable
            {
                FunctionSymbolTable = new Dictionary<string, ISet<TypeCheckFunctionSymbol>>(TokenUtilities.StringComparer)
            };
        }

        public void AddVariableValue(string name, double value)
        {
            SymbolTable.AddVariableSymbol(new VariableDeclaration(name, CalvaVelType.Number, Array.Empty<CalvaVelType>()));
            // If the name, in any casing, is already stored, Dictionary.Add throws
            // ArgumentException after the symbol has already been declared.
            _symbolValues.Add(name, new NumberValue{Value = value});
        }

        public void AddVariableValue(string name, string value)
        {
            SymbolTable.AddVariableSymbol(new VariableDeclaration(name, CalvaVelType.String, Array.Empty<CalvaVelType>()));
            _symbolValues.Add(name, new StringValue {Value = value});
        }

        public void AddVariableValue(string name, bool value)
        {
            SymbolTable.AddVariableSymbol(new VariableDeclaration(name, CalvaVelType.Boolean, Array.Empty<CalvaVelType>()));
            _symbolValues.Add(name, new BooleanValue {Value = value});
        }

        private readonly Dictionary<string, ICalvaVelValue> _symbolValues;

        internal ICalvaVelSymbolTable SymbolTable { get; }

        /// <summary>
        /// A name that was never added throws KeyNotFoundException.
        /// </summary>
        public ICalvaVelValue this[string variableName] => _symbolValues[variableName];
    }
}
