/*
 * Provides shared fixtures for the CalvaVel tests. FullConfiguration turns on every optional
 * language feature except expanded variable names. SymbolTable builds a fresh WritePerlSymbolTable
 * with six functions, two plain variables, two list names and a loop variable of three iterations.
 */
using System.Collections.Generic;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.PerlWriter;

namespace CalvaVel.Tests
{
    /// <summary>
    /// A configuration with every part of the language on.
    /// </summary>
    internal class FullConfiguration : ICalvaVelConfiguration
    {
        public bool EnableUnverifiedPerl => true;
        public bool EnableFunctionCalls => true;
        public bool EnableIfStatements => true;
        public bool EnableHtmlBlocks => true;
        public bool EnableExpandedVariableNames => false;
        /// <summary>
        /// Only +, - and NOT may be used as unary operators.
        /// </summary>
        public OperatorToken EnabledUnaryOperators => OperatorToken.Add | OperatorToken.Subtract | OperatorToken.Not;
        /// <summary>
        /// Every binary operator flag except Not is enabled.
        /// </summary>
        public OperatorToken EnabledBinaryOperators => ~OperatorToken.Not;
    }

    internal static class TestScripts
    {
        /// <summary>
        /// A symbol table as the start builds one: a function table with the shared comparer,
        /// plus the variables and lists a study would add.
        /// </summary>
        public static WritePerlSymbolTable SymbolTable()
        {
            // The dictionary is keyed with TokenUtilities.StringComparer instead of the default
            // comparer.
            IDictionary<string, ISet<TypeCheckFunctionSymbol>> functions =
                new Dictionary<string, ISet<TypeCheckFunctionSymbol>>(TokenUtilities.StringComparer);
            // The arguments are the name, the return type, then the parameter types. ListLength,
            // for example, returns an Integer from one list name.
            functions.AddFunctionSymbol("Abs", CalvaVelType.Number, CalvaVelType.Number);
            functions.AddFunctionSymbol("Max", CalvaVelType.Number, CalvaVelType.Number, CalvaVelType.Number);
            functions.AddFunctionSymbol("ListLength", CalvaVelType.Integer, CalvaVelType.ListName);
            functions.AddFunctionSymbol("AddList", CalvaVelType.Void, CalvaVelType.ListName);
            functions.AddFunctionSymbol("Mirror", CalvaVelType.Void, CalvaVelType.ListName);
            functions.AddFunctionSymbol("SetListLength", CalvaVelType.Void, CalvaVelType.Number);

            // Each call builds new objects, so no test shares a symbol table with another.
            var symbolTable = new WritePerlSymbolTable { FunctionSymbolTable = functions };
            symbolTable.AddVariableSymbol(new VariableDeclaration("Q1", CalvaVelType.Number));
            symbolTable.AddVariableSymbol(new VariableDeclaration("Name", CalvaVelType.String));
            symbolTable.AddVariableSymbol(new VariableDeclaration("ListA", CalvaVelType.ListName));
            symbolTable.AddVariableSymbol(new VariableDeclaration("ListB", CalvaVelType.ListName));
            // The loop has three iterations, which is the limit TypeCheckTests checks loop indexes
            // against.
            symbolTable.AddVariableSymbol(new LoopVariableDeclaration("Rating", new List<int> { 3 }, CalvaVelType.Number));
            return symbolTable;
        }
    }
}
