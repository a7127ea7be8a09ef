/*
 * Adds variable symbols to a wrapped symbol table as either a plain or a loop declaration. Callers
 * set DefaultVarDefType, and MaxDotNotation for loop variables, before adding. Question variables
 * go through AddVariableDeclaration, which appends QuestionName to their types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Scripting
{
    public class SymbolTableBuilder
    {
        private readonly ICalvaVelSymbolTable _symbolTable;

        public SymbolTableBuilder(ICalvaVelSymbolTable symbolTable)
        {
            _symbolTable = symbolTable;
        }

        /// <summary>
        /// Read when a loop variable is added, so it must be set before then.
        /// </summary>
        public List<int> MaxDotNotation { get; set; }

        /// <summary>
        /// Defaults to Undefined, the first member, under which AddVariableDeclaration adds
        /// nothing.
        /// </summary>
        public VariableDeclarationType DefaultVarDefType { get; set; }

        public enum VariableDeclarationType
        {
            Undefined,
            VariableDeclaration,
            LoopVariableDeclaration
        }

        /// <summary>
        /// The questions declare their variables here, so each is also a QuestionName, which the
        /// functions that take a question by name (Answered, Shown...) accept.
        /// </summary>
        public void AddVariableDeclaration(string name, CalvaVelType scriptType, params CalvaVelType[] moreScriptTypes)
        {
            // A null extra list becomes empty, so AddVariableDeclaration("q1", T) passes the extra
            // types [QuestionName].
            AddVarDef(name, DefaultVarDefType, scriptType, (moreScriptTypes ?? Array.Empty<CalvaVelType>()).Concat(new[] { CalvaVelType.QuestionName }).ToArray());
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
                case VariableDeclarationType.Undefined:
                    break;
                default:
                    // Any value outside the three members, such as a cast integer, throws.
                    throw new Exception("Handle more variable definition types!");
            }
        }
    }
}
