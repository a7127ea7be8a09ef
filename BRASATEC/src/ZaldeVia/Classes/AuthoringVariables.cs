/*
 * Keeps a DataTable of variable names, each with its combined quick-info type flags, and rebuilds
 * it from a symbol table on demand. The table is keyed on a unique name column and uses the
 * invariant culture. A refresh runs under a lock, and IsCompleted reads false while it runs.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using BRASATEC.Shared.CalvaVel.Core;
using QuickInfoType = BRASATEC.ZaldeVia.Modules.QuickInfoType;

namespace BRASATEC.ZaldeVia.Classes
{
	public class AuthoringVariables
	{
		public AuthoringVariables()
		{
			var varName = new DataColumn { ColumnName = "varname", DataType = typeof(string), Unique = true };
			var varType = new DataColumn("vartype", typeof(QuickInfoType.Enum));

			VariableInfo = new DataTable { Locale = CultureInfo.InvariantCulture };
			VariableInfo.Columns.AddRange(new[] { varName, varType });
			// With the primary key set, LoadDataRow below updates the existing row when a name
			// repeats, instead of adding a second one.
			VariableInfo.PrimaryKey = new[] { varName };
			VariableInfo.AcceptChanges();
		}

        readonly object _lockObject = new object();

		public DataTable VariableInfo { get; }

		public bool IsCompleted { get; private set; } = true;

        public void RefreshVariables(SymbolTable symbolTable)
        {
            lock(_lockObject)
            {
                IsCompleted = false;

                VariableInfo.Clear();
                // BeginLoadData suspends notifications, index upkeep and constraint checks during
                // the bulk load, and EndLoadData restores them.
                VariableInfo.BeginLoadData();

                foreach (var each in symbolTable.GetAllVariables())
                {
                    // Each of the variable's types is mapped to a flag and the flags are OR-ed
                    // together; e.g. types mapping to 1 and 4 give 5. Aggregate has no seed, so it
                    // throws for a variable with no types.
                    var miscInfo = each.Types.Select(QuickInfoType.CalvaVelTypeToQuickInfo).Aggregate((compound, next) => compound | next);
                    VariableInfo.LoadDataRow(new object[] { each.Name, miscInfo }, false);
                }

                VariableInfo.EndLoadData();
                VariableInfo.AcceptChanges();

                IsCompleted = true;
            }
        }
    }
}
