/*
 * Two interfaces for a Perl-writing symbol table: the add-only one adds numeric constants and
 * assigns constant values, and the full one also clears, resolves exact spellings and reads
 * constants.
 */
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.PerlWriter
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
