/*
 * Fills a given empty symbol table with the symbols for one script context.
 */
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Scripting
{
    public interface IPopulateSymbolTables
    {
        void PopulateSymbolTable(SymbolTableType symbolTableType, ICalvaVelSymbolTable symbolTable);
    }
}
