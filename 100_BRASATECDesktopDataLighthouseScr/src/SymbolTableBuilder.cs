using System;
using System.Collections.Generic;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Scripting
{
    /// <summary>
    /// Adds variable symbols to one table, using either a plain or a loop declaration.
    /// </summary>
    public class SymbolTableBuilder
    {
        private readonly ICalvaVelSymbolTable _symbolTable;

        public SymbolTableBuilder(ICalvaVelSymbolTable symbolTable)
        {
            _symbolTable = symbolTable;
        }

        /// <summary>
        /// Handed to every loop variable declaration; it is null unless set before such a
        /// declaration is added.
        /// </summary>
        public List<int> MaxDotNotation { get; set; }

        /// <summary>
        /// Starts as Undefined, so AddVariableDeclaration silently adds nothing until this is set.
        /// </summary>
        public VariableDeclarationType DefaultVarDefType { get; set; }

        public enum VariableDeclarationType
        {
            Undefined,
            VariableDeclaration,
            LoopVariableDeclaration
        }

        public void AddVariableDeclaration(string name, CalvaVelType scriptType, params CalvaVelType[] moreScriptTypes)
        {
            AddVarDef(name, DefaultVarDefType, scriptType, moreScriptTypes);
        }

        public void AddVarDef(string name, VariableDeclarationType variableDeclarationType, CalvaVelType scriptType, params CalvaVelType[] moreScriptTypes)
        {
            switch (variableDeclarationType)
            {
                case VariableDeclarationType.VariableDeclaration:
                    _symbolTable.AddVariableSymbol(new VariableDeclaration(name, scriptType, moreScriptTypes));
                    break;
                case VariableDeclarationType.LoopVariableDeclaration:
                    _symbolTable.AddVariableSymbol(new LoopVariableDeclaration(name, MaxDotNotation, scriptType, moreScriptTypes));
                    break;
                // Undefined deliberately adds no symbol.
                case VariableDeclarationType.Undefined:
                    break;
                default:
                    // Any value cast outside the enum ends up here.
                    throw new Exception("Handle more variable definition types!");
            }
        }
    }
}
