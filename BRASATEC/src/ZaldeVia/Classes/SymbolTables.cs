/*
 * Builds the three tables a script checker consults: constants, functions and variables. The
 * authoring set draws constants and variables from the current study and functions from the
 * authoring function list. The analysis set has no constants, a fixed function list, and variables
 * taken from respondent data columns. Each table is created by a Lazy on first access, so nothing
 * is read from the study or the data until a property is used. The static ActiveSymbolTable holds
 * one shared instance.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.Classes.Extensions;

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
        /// Lazy defers each factory to the first property read and caches its result, so later
        /// changes in the study or data are not reflected.
        /// </summary>
        private readonly Lazy<SymbolTable> m_variableSymbolTable;
        private readonly Lazy<SymbolTable> m_functionSymbolTable;
        private readonly Lazy<Hashtable> m_constantSymbolTable;

        public static SymbolTables ActiveSymbolTable { get; set; }
        public Hashtable ConstantSymbolTable { get { return m_constantSymbolTable.Value; } }
        public SymbolTable FunctionSymbolTable { get { return m_functionSymbolTable.Value; } }
        public SymbolTable VariableSymbolTable { get { return m_variableSymbolTable.Value; } }

        public SymbolTables(SymbolTypes enumSymbolTypes)
        {
            if (enumSymbolTypes == SymbolTypes.AUTHORING)
            {
                m_constantSymbolTable = new Lazy<Hashtable>(GetAuthoringConstantSymbolTable);
                m_functionSymbolTable = new Lazy<SymbolTable>(GetAuthoringFunctionSymbolTable);
                m_variableSymbolTable = new Lazy<SymbolTable>(GetAuthoringVariableSymbolTable);
            }
            else
            {
                // Unlike the authoring constant table, this Hashtable uses the default comparer,
                // so its keys are case-sensitive.
                m_constantSymbolTable = new Lazy<Hashtable>(() => new Hashtable());
                m_functionSymbolTable = new Lazy<SymbolTable>(GetAnalysisFunctionSymbolTable);
                // A lambda is needed because the method's optional parameter keeps the method
                // group from matching Func<SymbolTable>. The default null means the active
                // respondent table is read at first access, not at construction.
                m_variableSymbolTable = new Lazy<SymbolTable>(() => GetAnalysisVariableSymbolTable());
            }
        } // end public SymbolTables
        public SymbolTables(Hashtable oConstantTable, SymbolTable oFunctionTable, SymbolTable oVariableTable)
        {
            // The given tables are returned as they are, null included.
            m_constantSymbolTable = new Lazy<Hashtable>(() => oConstantTable);
            m_functionSymbolTable = new Lazy<SymbolTable>(() => oFunctionTable);
            m_variableSymbolTable = new Lazy<SymbolTable>(() => oVariableTable);
        } // end public SymbolTables

        /// <summary>
        /// The analysis scripts' functions, the data manager's: CONTAINS of two texts and BLANK of a
        /// number or a text, both true or false.
        /// </summary>
        public static SymbolTable GetAnalysisFunctionSymbolTable()
        {
            var functions = new SymbolTable();
            functions.Add(new FunctionDefinition("CONTAINS", EIlType.Enum.BOOLEAN_TYPE, EIlType.Enum.STRING_TYPE, EIlType.Enum.STRING_TYPE));
            functions.Add(new FunctionDefinition("BLANK", EIlType.Enum.BOOLEAN_TYPE, EIlType.Enum.NUMBER_TYPE));
            // BLANK is added twice with different argument types. The SymbolTable keeps both under
            // one name, so they act as overloads.
            functions.Add(new FunctionDefinition("BLANK", EIlType.Enum.BOOLEAN_TYPE, EIlType.Enum.STRING_TYPE));
            return functions;
        }

        /// <summary>
        /// The columns of the respondent data (the active table when none is given) as variables:
        /// text columns as strings, the others as numbers, and the sequential respondent number.
        /// </summary>
        public static SymbolTable GetAnalysisVariableSymbolTable(RespondentsDataTable respondentsDataTable = null)
        {
            var variables = new SymbolTable();
            var dataTable = respondentsDataTable ?? RespondentsDataTable.ActiveRespondentsDataTable;
            if (dataTable != null)
            {
                foreach (DataColumn column in dataTable.Schema.Columns)
                {
                    // Any column that is not a string, such as a date or boolean column, becomes a
                    // number variable.
                    variables.Add(new VariableDefinition(column.ColumnName, column.DataType == typeof(string) ? EIlType.Enum.STRING_TYPE : EIlType.Enum.NUMBER_TYPE));
                }
            }
            // Added even when there is no data table. A data column with this name in any letter
            // case would sit beside it as a second entry.
            variables.Add(new VariableDefinition("sys_SequentialRespNum", EIlType.Enum.NUMBER_TYPE));
            return variables;
        }

        /// <summary>
        /// The study's quota cell names, each a number constant holding the cell's value.
        /// </summary>
        private static Hashtable GetAuthoringConstantSymbolTable()
        {
            var constants = new Hashtable(StringComparer.OrdinalIgnoreCase);
            var symbolTable = new CalvaVelSymbolTable();
            symbolTable.AddAuthoringConstants(GlobalVariablesSingleton.Study);
            foreach (var constant in symbolTable.ConstantTable)
            {
                // Indexer assignment replaces an earlier entry, so keys equal apart from letter
                // case leave only the last constant.
                constants[constant.Key] = new ConstantSymbol(constant.Key, EIlType.Enum.NUMBER_TYPE, constant.Value);
            }
            return constants;
        }

        /// <summary>
        /// The survey script functions of ScriptFunctionSymbols.AddAuthoringFunctions.
        /// </summary>
        private static SymbolTable GetAuthoringFunctionSymbolTable()
        {
            var functions = new SymbolTable();
            var functionSymbols = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.ISet<TypeCheckFunctionSymbol>>();
            functionSymbols.AddAuthoringFunctions();
            // Flattens each name's set of overloads so that every overload becomes its own
            // FunctionDefinition.
            foreach (var symbol in functionSymbols.Values.SelectMany(overloads => overloads))
            {
                functions.Add(new FunctionDefinition(symbol.Name, ToIlType(symbol.Type), symbol.ArgumentTypeList.Select(ToIlType).ToArray()));
            }
            return functions;
        }

        /// <summary>
        /// The study's script variables (questions, exercises, lists...), each by the value type of
        /// its declaration.
        /// </summary>
        private static SymbolTable GetAuthoringVariableSymbolTable()
        {
            var variables = new SymbolTable();
            var symbolTable = new CalvaVelSymbolTable();
            symbolTable.AddAuthoringVariables(GlobalVariablesSingleton.Study);
            foreach (var declaration in symbolTable.GetAllVariables())
            {
                // Only the first declared type is used. First throws if a declaration has no
                // types.
                variables.Add(new VariableDefinition(declaration.Name, ToIlType(declaration.Types.First())));
            }
            return variables;
        }

        private static EIlType.Enum ToIlType(CalvaVelType type)
        {
            switch (type)
            {
                case CalvaVelType.Number:
                case CalvaVelType.Integer:
                case CalvaVelType.Float:
                case CalvaVelType.Decimal:
                case CalvaVelType.Long:
                case CalvaVelType.Numeric:
                    return EIlType.Enum.NUMBER_TYPE;
                case CalvaVelType.String:
                case CalvaVelType.Text:
                    return EIlType.Enum.STRING_TYPE;
                case CalvaVelType.Boolean:
                    return EIlType.Enum.BOOLEAN_TYPE;
                case CalvaVelType.Void:
                    return EIlType.Enum.VOID;
                // Any type not listed above, for example one added to CalvaVelType later, maps to
                // UNDEFINED instead of failing.
                default:
                    return EIlType.Enum.UNDEFINED;
            }
        }
    } // end public class SymbolTables
}
