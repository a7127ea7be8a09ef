/*
 * Layers the symbol table interfaces: code that only declares variables needs IAddOnlySymbolTable,
 * ISymbolTable adds lookup and type checks of functions and variables, and ICalvaVelSymbolTable
 * adds constants and cloning.
 */
using System.Collections.Generic;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Shared.CalvaVel.Abstractions
{
    public interface IAddOnlySymbolTable
    {
        void AddVariableSymbol(VariableDeclaration declaration);
    }

    /// <summary>
    /// The functions and variables a script may use, and the checks of their use.
    /// </summary>
    public interface ISymbolTable : IAddOnlySymbolTable
    {
        /// <summary>
        /// Each function name maps to the set of its overloads, which AddFunctionSymbol fills.
        /// </summary>
        IDictionary<string, ISet<TypeCheckFunctionSymbol>> FunctionSymbolTable { get; set; }

        IDictionary<string, VariableDeclaration> VariableSymbolTable { get; }

        void ClearVariableSymbols();

        IEnumerable<VariableDeclaration> GetAllVariables();

        IEnumerable<TypeCheckFunctionSymbol> GetFunctionSymbols(string name, int numArguments);

        VariableDeclaration TypeCheckVariableSymbol(string name);

        ExpressionTypeCheckResult TypeCheckFunctionSymbol(string name, ExpressionTypeCheckResult[] typesOfArguments);
    }

    public interface ICalvaVelSymbolTable : ISymbolTable, ICloneable<ICalvaVelSymbolTable>
    {
        IDictionary<string, string> ConstantTable { get; }

        void ClearConstantsAndVariables();

        void AddConstant(string name, int value);
    }
}
