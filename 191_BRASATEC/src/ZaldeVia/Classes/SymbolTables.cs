using System;
using System.Collections;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class SymbolTables
    {
        public enum SymbolTypes
        {
            AUTHORING,
            ANALYSIS
        } // end enum SymbolTypes

        /// <summary>
        /// Each table is built on first access and only once, even under concurrent access.
        /// </summary>
        private readonly Lazy<SymbolTable> m_variableSymbolTable;
        private readonly Lazy<SymbolTable> m_functionSymbolTable;
        private readonly Lazy<Hashtable> m_constantSymbolTable;

        /// <summary>
        /// This is static and settable, so one instance is shared process-wide by every reader.
        /// </summary>
        public static SymbolTables ActiveSymbolTable { get; set; }
        public Hashtable ConstantSymbolTable { get { return m_constantSymbolTable.Value; } }
        public SymbolTable FunctionSymbolTable { get { return m_functionSymbolTable.Value; } }
        public SymbolTable VariableSymbolTable { get { return m_variableSymbolTable.Value; } }

        public SymbolTables(SymbolTypes enumSymbolTypes)
        {
            if (enumSymbolTypes == SymbolTypes.AUTHORING)
            {
                m_constantSymbolTable = new Lazy<Hashtable>(ScriptMethods.GetAuthoringConstantSymbolTable);
                m_functionSymbolTable = new Lazy<SymbolTable>(ScriptMethods.GetAuthoringFunctionSymbolTable);
                m_variableSymbolTable = new Lazy<SymbolTable>(ScriptMethods.GetAuthoringVariableSymbolTable);
            }
            else
            {
                // Analysis has no constants, so it gets an empty table rather than null.
                m_constantSymbolTable = new Lazy<Hashtable>(() => new Hashtable());
                m_functionSymbolTable = new Lazy<SymbolTable>(ScriptMethods.GetAnalysisFunctionSymbolTable);
                m_variableSymbolTable = new Lazy<SymbolTable>(() => ScriptMethods.GetAnalysisVariableSymbolTable());
            }
        } // end public SymbolTables
        public SymbolTables(Hashtable oConstantTable, SymbolTable oFunctionTable, SymbolTable oVariableTable)
        {
            // The Lazy wrappers only let both constructors share the same fields; the given
            // tables, null included, are returned unchanged.
            m_constantSymbolTable = new Lazy<Hashtable>(() => oConstantTable);
            m_functionSymbolTable = new Lazy<SymbolTable>(() => oFunctionTable);
            m_variableSymbolTable = new Lazy<SymbolTable>(() => oVariableTable);
        } // end public SymbolTables
    } // end public class SymbolTables
}
