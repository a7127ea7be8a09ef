/*
 * Symbol table contracts for the Perl writer: the add-only part lets callers define constants, and
 * the full interface adds output-spelling lookups and a reset.
 */
using CalvaVel.Tools.Visitors;

namespace CalvaVel.Tools.PerlWriter.Visitors
{
    public interface IAddOnlyWritePerlSymbolTable : IAddOnlySymbolTable
    {
        void AddConstant(string name, int value);
        void AssignConstantValue(string name, int value);
    }
    public interface IWritePerlSymbolTable : IAddOnlyWritePerlSymbolTable, ISymbolTable
    {
        void ClearConstantsAndVariables();
        string GetCaseSensitiveFunctionSymbol(string name);
        string GetCaseSensitiveVariableSymbol(string name);
        string GetConstantValue(string name);
    }
}
