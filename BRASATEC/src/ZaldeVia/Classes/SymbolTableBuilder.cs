/*
 * Adds variable declarations to the symbol table given at construction. Each call creates either a
 * plain declaration or a loop declaration, and a loop declaration also receives the current
 * MaxDotNotation list.
 */
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public class SymbolTableBuilder
    {
        private readonly SymbolTable _symbolTable;


        public SymbolTableBuilder(SymbolTable symbolTable)
        {
            _symbolTable = symbolTable;
        }

        public List<int> MaxDotNotation { get; set; }

        /// <summary>
        /// Left unset, this is Undefined, the enum's first member, so AddVariableDeclaration then
        /// adds nothing.
        /// </summary>
        public VariableDeclarationType DefaultVarDefType { get; set; }

        public void AddVariableDeclaration(string name, CalvaVelType scriptType, params CalvaVelType[] moreScriptTypes)
        {
            AddVarDef(name, DefaultVarDefType, scriptType, moreScriptTypes);
        }

        public void AddVarDef(string name, VariableDeclarationType variableDeclarationType, CalvaVelType scriptType,
           params CalvaVelType[] moreScriptTypes)
        {
            // Undefined, and any value outside the two cases, returns without adding a symbol.
            switch (variableDeclarationType)
            {
                case VariableDeclarationType.VariableDeclaration:
                    _symbolTable.AddVariableSymbol(new VariableDeclaration(name, scriptType, moreScriptTypes));
                    return;
                case VariableDeclarationType.LoopVariableDeclaration:
                    // MaxDotNotation is read at each call, so this declaration gets whatever list
                    // the property holds at that moment; the property is null until set.
                    _symbolTable.AddVariableSymbol(new LoopVariableDeclaration(name, MaxDotNotation, scriptType, moreScriptTypes));
                    return;
            }
        }

        public enum VariableDeclarationType
        {
            Undefined,
            VariableDeclaration,
            LoopVariableDeclaration
        }
    }
}
