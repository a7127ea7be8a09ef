/*
 * A symbol table for writing Perl that adds integer constants, stored as strings, to the variable
 * and function tables it inherits. A constant is either declared and valued at once through
 * AddConstant, or given a value later through AssignConstantValue for a variable already declared.
 * Output names are resolved from the stored symbols: variables keep their declared spelling, and
 * functions go through the shared exception map or are uppercased.
 */
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Shared.CalvaVel.PerlWriter
{
    public class WritePerlSymbolTable : CalvaVelSymbolTable, IWritePerlSymbolTable
    {
        private readonly IReadOnlyDictionary<string, string> _exceptionFunctionSymbolTable;
        private readonly IDictionary<string, string> _constantTable;

        public WritePerlSymbolTable() : base()
        {
            _exceptionFunctionSymbolTable = WritePerlFunctionSymbolTable.Table;
            // Holds whatever the base ConstantTable property returns, so the constant methods
            // below all work on that dictionary.
            _constantTable = ConstantTable;
        }

        public WritePerlSymbolTable Clone()
        {
            var newInstance = new WritePerlSymbolTable();
            foreach (var variableKey in this.VariableSymbolTable.Keys)
            {
                newInstance.VariableSymbolTable[variableKey] = this.VariableSymbolTable[variableKey];
            }
            // Gives the clone its own function dictionary so adding functions to it leaves this
            // one unchanged, though each key's set object is still shared by both tables.
            newInstance.FunctionSymbolTable = new Dictionary<string, ISet<TypeCheckFunctionSymbol>>(TokenUtilities.StringComparer);
            foreach (var functionKey in base.FunctionSymbolTable.Keys)
            {
                newInstance.FunctionSymbolTable[functionKey] = base.FunctionSymbolTable[functionKey];
            }
            foreach (var constantKey in _constantTable.Keys)
            {
                newInstance._constantTable[constantKey] = _constantTable[constantKey];
            }
            return newInstance;
        }

        public string GetCaseSensitiveVariableSymbol(string name)
        {
            if (!this.VariableSymbolTable.ContainsKey(name))
            {
                throw new KeyNotFoundException("A variable symbol is being looked up that does *not* exist in the symbol" +
                    " table!");
            }
            // Matching ignores case and returns the spelling as stored, e.g. looking up "total"
            // when "Total" was declared yields "Total".
            return VariableSymbolTable.Keys.First(key => key.Equals(name, StringComparison.InvariantCultureIgnoreCase));
        }

        public string GetCaseSensitiveFunctionSymbol(string name)
        {
            // Mapped names win, e.g. "Ln" gives "log". Any other name is uppercased, e.g. "Foo"
            // gives "FOO".
            if (_exceptionFunctionSymbolTable.ContainsKey(name)) return _exceptionFunctionSymbolTable[name];
            else return name.ToUpper();
        }

        public void AddConstant(string name, int value)
        {
            _constantTable.Add(name, value.ToString());
            // The constant is also declared as a Number variable, so later variable lookups and
            // AssignConstantValue see it.
            AddVariableSymbol(new VariableDeclaration(name, CalvaVelType.Number));
        }

        public void AssignConstantValue(string name, int value)
        {
            // The checks run in order: the variable must exist, must not be a loop variable, must
            // have exactly one type, that type must be Number, and it must not already have a
            // value.
            if (!VariableSymbolTable.ContainsKey(name))
            {
                throw new ConstantAssignmentException(ConstantAssignmentException.GetNoExistingVariableMessage(name));
            }
            var declaration = VariableSymbolTable[name];
            if (declaration is LoopVariableDeclaration)
            {
                throw new ConstantAssignmentException(ConstantAssignmentException.GetCantAssignValueToLoopVariablesMessage());
            }
            if (declaration.Types.Count != 1)
            {
                throw new ConstantAssignmentException(ConstantAssignmentException.GetConstantsCanOnlyHaveOneTypeMessage());
            }
            var type = declaration.Types.First();
            if (type != CalvaVelType.Number)
            {
                throw new ConstantAssignmentException(ConstantAssignmentException.GetSymbolAndValueTypeMustMatchMessage(type));
            }
            if (_constantTable.ContainsKey(name))
            {
                throw new ConstantAssignmentException(ConstantAssignmentException.SymbolHasExistingValue(name));
            }
            _constantTable.Add(name, value.ToString());
        }

        public string GetConstantValue(string name)
        {
            if (_constantTable.ContainsKey(name))
            {
                return _constantTable[name];
            }
            // Returns null when the name has no value, including declared variables that were
            // never assigned.
            return null;
        }

        public void ClearConstantsAndVariables()
        {
            _constantTable.Clear();
            // Constants are cleared together with variables because each constant also has a
            // variable entry.
            ClearVariableSymbols();
        }
    }
}
