/*
 * Keeps a table of variable names with their combined quick-info type flags, rebuilt on demand
 * from a symbol table. RefreshVariables clears the table, loads one row per variable whose mapped
 * types are OR-ed together, then accepts all changes, all under a lock; IsCompleted reads false
 * while a refresh is running.
 */
using System.Data;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Authoring.Abstractions
{
    [UsedImplicitly]
    public class AuthoringVariables
    {
        /// <summary>
        /// Starts true, so the object reports completion before any refresh has run.
        /// </summary>
        public bool IsCompleted { get; private set; } = true;
        public AuthoringVariables()
        {
            VariableInfo = new DataTable {Locale = CultureInfo.InvariantCulture };

            var varname = new DataColumn {ColumnName = "varname", DataType = typeof(string), Unique = true};

            var vartype = new DataColumn("vartype", typeof(QuickInfoTypes));

            VariableInfo.Columns.AddRange(new[] { varname, vartype }); 

            // The name column is the key that LoadDataRow uses to find an existing row.
            VariableInfo.PrimaryKey = new[] {varname };

            VariableInfo.AcceptChanges();
        }

        public DataTable VariableInfo { get; }

        private readonly object _lockObject = new object();

        public void RefreshVariables(ICalvaVelSymbolTable symbolTable)
        {
            lock (_lockObject)
            {
                try
                {
                    // The finally block resets this even if loading throws, for example when a
                    // variable has no types and Aggregate has nothing to combine.
                    IsCompleted = false;

                    VariableInfo.Clear();

                    VariableInfo.BeginLoadData();

                    var allVariables = symbolTable.GetAllVariables();

                    foreach (var variable in allVariables)
                    {
                        // A variable typed Integer and Boolean maps to Numeric (1) and Boolean
                        // (4), which combine to 5.
                        var variableType = variable.Types
                            .Select(QuickInfoTypesExtensions.CalvaVelTypeToQuickInfo)
                            .Aggregate((compound, next) => compound | next);

                        // Passing false leaves the rows unaccepted here, because AcceptChanges
                        // runs once after EndLoadData.
                        VariableInfo.LoadDataRow(new object[] { variable.Name, variableType }, false );
                    }

                    VariableInfo.EndLoadData();

                    VariableInfo.AcceptChanges();
                }
                finally
                {
                    IsCompleted = true;
                }
            }
        }
    }
}
