/*
 * Checks that CalvaVelManager has its populator fill each of three symbol tables. Each table is
 * paired with its own configuration for translation and type checking. RefreshCache rebuilds only
 * the named table. The test populator records the table types it is called with and adds an Abs
 * function plus a variable named after the table type, so each variable exists in one table only.
 */
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using Xunit;

namespace CalvaVel.Tests
{
    public class CalvaVelManagerTests
    {
        private class Populator : IPopulateSymbolTables
        {
            public List<SymbolTableType> Populated { get; } = new List<SymbolTableType>();

            public void PopulateSymbolTable(SymbolTableType symbolTableType, ICalvaVelSymbolTable symbolTable)
            {
                Populated.Add(symbolTableType);
                symbolTable.FunctionSymbolTable.AddFunctionSymbol("Abs", CalvaVelType.Number, CalvaVelType.Number);
                // The variable name is the table type followed by Var, for example AuthoringVar.
                symbolTable.AddVariableSymbol(new VariableDeclaration(symbolTableType + "Var", CalvaVelType.Number));
            }
        }

        [Fact]
        public void ThreeTablesAreBuiltAndUsedForTranslation()
        {
            var populator = new Populator();
            var manager = new CalvaVelManager(populator);

            // Abs becomes Perl abs, and the variable is read through VALUE, as the expected string
            // shows.
            var perl = new PerlTranslator(manager.AuthoringSymbolTable, manager.AuthoringConfiguration).Translate("Abs(-AuthoringVar)");
            var dataManagerTypes = new PerlTranslator(manager.DataManagerSymbolTable, manager.DataManagerConfiguration).TypeCheck("DataManagerVar > 1");
            // Reading the property twice gives the same instance.
            Assert.Same(manager.AuthoringSymbolTable, manager.AuthoringSymbolTable);

            Assert.Equal("abs((-VALUE(\"AuthoringVar\")));", perl);
            Assert.True(dataManagerTypes.Contains(CalvaVelType.Boolean));
            // AuthoringVar is not declared in the data generator table, so type checking there
            // throws.
            Assert.Throws<TypeCheckException>(() => new PerlTranslator(manager.DataGeneratorSymbolTable, manager.DataGeneratorConfiguration).TypeCheck("AuthoringVar"));
            // The populator was called exactly three times, in the order Authoring, DataManager,
            // DataGenerator.
            Assert.Equal(new List<SymbolTableType> { SymbolTableType.Authoring, SymbolTableType.DataManager, SymbolTableType.DataGenerator }, populator.Populated);
        }

        [Fact]
        public void DataGeneratorConfigurationAllowsOnlyAddition()
        {
            var manager = new CalvaVelManager(new Populator());
            var translator = new PerlTranslator(manager.DataGeneratorSymbolTable, manager.DataGeneratorConfiguration);

            Assert.Equal("(VALUE(\"DataGeneratorVar\") + 1);", translator.Translate("DataGeneratorVar + 1"));
            // Under the data generator configuration, multiplication is rejected with a
            // CalvaVelException, while addition still translates.
            Assert.Throws<CalvaVelException>(() => translator.TypeCheck("DataGeneratorVar * 2"));
        }

        [Fact]
        public void RefreshCacheRebuildsOnlyTheNamedTable()
        {
            var populator = new Populator();
            var manager = new CalvaVelManager(populator);
            var authoring = manager.AuthoringSymbolTable;
            var dataManager = manager.DataManagerSymbolTable;

            // After the refresh, the authoring table is a new instance and the data manager table
            // is unchanged.
            manager.RefreshCache(SymbolTableType.Authoring);

            Assert.NotSame(authoring, manager.AuthoringSymbolTable);
            Assert.Same(dataManager, manager.DataManagerSymbolTable);
        }
    }
}
