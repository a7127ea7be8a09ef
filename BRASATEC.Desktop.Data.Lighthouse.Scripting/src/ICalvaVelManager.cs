/*
 * Contract for a holder of symbol tables and configurations, one pair per script context.
 * RefreshCache rebuilds the tables for the listed contexts, or for all of them, and can optionally
 * use another populator.
 */
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Scripting
{
    public interface ICalvaVelManager
    {
        ICalvaVelSymbolTable AuthoringSymbolTable { get; }
        ICalvaVelConfiguration AuthoringConfiguration { get; }

        ICalvaVelSymbolTable DataManagerSymbolTable { get; }
        ICalvaVelConfiguration DataManagerConfiguration { get; }

        ICalvaVelSymbolTable DataGeneratorSymbolTable { get; }
        ICalvaVelConfiguration DataGeneratorConfiguration { get; }

        void RefreshCache(params SymbolTableType[] symbolTableTypes);
        void RefreshCache(IPopulateSymbolTables populateSymbolTables, params SymbolTableType[] symbolTableTypes);
    }
}
