/*
 * Extends the shared symbol table with a map from constant names to their value text, and with
 * lookups that give names in their output spelling. Constants are also declared as number
 * variables, and WritePerlVisitor checks the constant map first, so it emits the stored digits
 * instead of a variable reference. ClearConstantsAndVariables resets both together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaVel.Tools.Visitors;

namespace CalvaVel.Tools.PerlWriter.Visitors
{
    public class WritePerlSymbolTable : SymbolTable, IWritePerlSymbolTable
    {
        private readonly IReadOnlyDictionary<string, string> _exceptionFunctionSymbolTable;
        private readonly IDictionary<string, string> _constantTable;
        public WritePerlSymbolTable() : base()
        {
            _exceptionFunctionSymbolTable = WritePerlFunctionSymbolTable.Table;
            _constantTable = new Dictionary<string, string>(TokenUtilities.StringComparer);
        }
        
        /// <summary>
        /// Returns the stored key spelling, matched ignoring case, so asking for "total" yields
        /// "Total" when that is how it was stored; throws KeyNotFoundException when the table's own
        /// lookup finds no entry.
        /// </summary>
        public string GetCaseSensitiveVariableSymbol(string name)
        {
            if (!VariableSymbolTable.ContainsKey(name))
            {
                throw new KeyNotFoundException("A variable symbol is being looked up that does *not* exist in the symbol table!");
            }
            return VariableSymbolTable.Keys.First(key => key.Equals(name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Names in the exception map use their Perl spelling; any other name is upper-cased, so
        /// "Round" is written as "ROUND".
        /// </summary>
        public string GetCaseSensitiveFunctionSymbol(string name)
        {
            if (_exceptionFunctionSymbolTable.ContainsKey(name))
            {
                return _exceptionFunctionSymbolTable[name];
            }
            return name.ToUpper();
        }

        /// <summary>
        /// Dictionary.Add throws on a name already in the constant map, and the name is then also
        /// declared as a number variable.
        /// </summary>
        public void AddConstant(string name, int value)
        {
            _constantTable.Add(name, value.ToString());
            AddVariableSymbol(new VariableDeclaration(name, CalvaVelType.NumberType));
        }

        /// <summary>
        /// Checks run in order: the variable must exist, must not be a loop variable, must have
        /// exactly one type, that type must be number, and it must not already have a value.
        /// </summary>
        public void AssignConstantValue(string name, int value)
        {
            if (!VariableSymbolTable.ContainsKey(name))
            {
                throw new ConstantAssignmentException(ConstantAssignmentException.GetNoExistingVariableMessage(name));
            }
            var symbol = VariableSymbolTable[name];
            if (symbol is LoopVariableDeclaration)
            {
                throw new ConstantAssignmentException(
                    ConstantAssignmentException.GetCantAssignValueToLoopVariablesMessage());
            }
            if (symbol.Types.Count != 1)
            {
                throw new ConstantAssignmentException(
                    ConstantAssignmentException.GetConstantsCanOnlyHaveOneTypeMessage());
            }
            var symbolType = symbol.Types.First();
            if (symbolType != CalvaVelType.NumberType)
            {
                throw new ConstantAssignmentException(
                    ConstantAssignmentException.GetSymbolAndValueTypeMustMatchMessage(symbolType));
            }
            if (_constantTable.ContainsKey(name))
            {
                throw new ConstantAssignmentException(ConstantAssignmentException.SymbolHasExistingValue(name));
            }
            _constantTable.Add(name, value.ToString());
        }

        public string GetConstantValue(string name)
        {
            return _constantTable.ContainsKey(name) ? _constantTable[name] : null;
        }

        public void ClearConstantsAndVariables()
        {
            _constantTable.Clear();
            ClearVariableSymbols();
        }
    }
}
