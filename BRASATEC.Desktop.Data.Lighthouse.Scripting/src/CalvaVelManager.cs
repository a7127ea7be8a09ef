/*
 * Holds one symbol table and one fixed configuration for each script context: authoring, data
 * manager and data generator. Each table is built lazily. A getter that finds its field null calls
 * RefreshCache for just that context, which puts a new empty table in the field and has the
 * populator fill it. Later refreshes swap in new table objects rather than clearing the old ones,
 * so callers holding an earlier reference keep the previous object.
 */
using System;
using System.Linq;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;

namespace BRASATEC.Desktop.Data.Lighthouse.Scripting
{
    public class CalvaVelManager : ICalvaVelManager
    {
        private readonly IPopulateSymbolTables _populateSymbolTables;
        /// <summary>
        /// These three fields are null until first read or refresh, and RefreshCache replaces each
        /// one wholesale.
        /// </summary>
        private ICalvaVelSymbolTable _authoringSymbolTable;
        private ICalvaVelSymbolTable _dataManagerSymbolTable;
        private ICalvaVelSymbolTable _dataGeneratorSymbolTable;


        public CalvaVelManager(IPopulateSymbolTables populateSymbolTables)
        {
            // The populator is required because every lazy getter ends up calling it.
            _populateSymbolTables = populateSymbolTables ?? throw new ArgumentNullException(nameof(populateSymbolTables));

            AuthoringConfiguration = new AuthoringCalvaVelConfiguration();
            DataManagerConfiguration = new DataManagerCalvaVelConfiguration();
            DataGeneratorConfiguration = new DataGeneratorCalvaVelConfiguration();
        }

        public ICalvaVelSymbolTable AuthoringSymbolTable
        {
            get
            {
                if (_authoringSymbolTable is null)
                {
                    RefreshCache(SymbolTableType.Authoring);
                }

                return _authoringSymbolTable;
            }
        }

        public ICalvaVelConfiguration AuthoringConfiguration { get; }

        public ICalvaVelSymbolTable DataManagerSymbolTable 
        {
            get
            {
                if (_dataManagerSymbolTable is null)
                {
                    RefreshCache(SymbolTableType.DataManager);
                }

                return _dataManagerSymbolTable;
            }
        }

        public ICalvaVelConfiguration DataManagerConfiguration { get; }

        public ICalvaVelSymbolTable DataGeneratorSymbolTable 
        {
            get
            {
                if (_dataGeneratorSymbolTable is null)
                {
                    RefreshCache(SymbolTableType.DataGenerator);
                }

                return _dataGeneratorSymbolTable;
            }
        }

        public ICalvaVelConfiguration DataGeneratorConfiguration { get; }


        public void RefreshCache(params SymbolTableType[] symbolTableTypes)
        {
            // Uses the populator given at construction.
            RefreshCache(_populateSymbolTables, symbolTableTypes);
        }

        /// <summary>
        /// Lets one refresh use a different populator without storing it, so later lazy loads and
        /// refreshes still use the constructor's populator.
        /// </summary>
        public void RefreshCache(IPopulateSymbolTables populateSymbolTables, params SymbolTableType[] symbolTableTypes)
        {
            if (symbolTableTypes is null || symbolTableTypes.Length == 0)
            {
                // A null or empty list means every context, so RefreshCache() rebuilds all three
                // tables.
                symbolTableTypes = EnumerationExtensions.GetValues<SymbolTableType>().ToArray();
            }

            foreach (var symbolTableType in symbolTableTypes)
            {
                switch (symbolTableType)
                {
                    case SymbolTableType.Authoring:
                        // The field is set before population runs, so if populating throws, the
                        // getter later returns this partly filled table instead of retrying.
                        _authoringSymbolTable = new CalvaVelSymbolTable();
                        populateSymbolTables.PopulateSymbolTable(symbolTableType, _authoringSymbolTable);
                        break;
                    case SymbolTableType.DataManager:
                        _dataManagerSymbolTable = new CalvaVelSymbolTable();
                        populateSymbolTables.PopulateSymbolTable(symbolTableType, _dataManagerSymbolTable);
                        break;
                    case SymbolTableType.DataGenerator:
                        _dataGeneratorSymbolTable = new CalvaVelSymbolTable();
                        populateSymbolTables.PopulateSymbolTable(symbolTableType, _dataGeneratorSymbolTable);
                        break;
                    default:
                        // Reached only for values outside the three named members, such as a cast
                        // integer; tables earlier in the list stay refreshed.
                        throw new ArgumentOutOfRangeException(nameof(symbolTableTypes), symbolTableType, null);
                }
            }
        }
    }
}
