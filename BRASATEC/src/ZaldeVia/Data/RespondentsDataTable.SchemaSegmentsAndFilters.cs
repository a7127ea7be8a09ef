/*
 * Upgrades stored respondent data to layout 100, decides from the stored version properties
 * whether an upgrade is needed, loads the column schema from the column_map table into an
 * in-memory prototype table, and turns filter and segment logic into compiled delegates over
 * RespondentRecord. Filter and segment text is parsed and type-checked into IL, and each IL node
 * is turned into a LINQ expression tree by a small recursive set of converters that dispatch on
 * the node's runtime type name. LoadSchema must set m_schema before it compiles segments, because
 * symbol conversion checks column names against m_schema. Compilation problems are reported
 * through the shared LastError string rather than by exceptions, except in the list form of
 * CompileFilter, which rethrows. Small deflate helpers pack and unpack per-respondent field data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using FarPoint.Win.Spread.Model;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;
using LinqExpressions = System.Linq.Expressions;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// Specific implementation for the Data tab.
    /// </summary>
    public partial class RespondentsDataTable : BaseSheetDataModel, IDisposable, IDataOwner, IManageExportSymbols
    {
        /// <summary>
        /// upgrade older respondent data to the current layout
        /// </summary>
        private void UpgradeToVersion100()
        {
            // Read once and reused for formatting every respondent's start and end stamps.
            var timezoneId =
                GlobalVariablesSingleton.Study.FormatSettings
                    .TimeZoneId; //call it once now so we don't do it in every record
            // Each flag becomes true only when its rename happens in this run; the second
            // ColumnExists test skips the rename once the new name exists, so running the upgrade
            // again does not reformat data.
            var updateElapsedTime =
                false; //make sure that it needs to be updated (this is because its pretty common to have a sys_StartTimeStamp or similar column)
            var updateStartTime = false;
            var updateEndTime = false;
            // Example: a file with an integer sys_ElapsedTime and no sys_ElapsedTimeAsInt renames
            // it, then a new string sys_ElapsedTime is added below and filled from the renamed
            // integers.
            if (ColumnExists("sys_ElapsedTime") && !ColumnExists("sys_ElapsedTimeAsInt"))
            {
                RenameColumn("sys_ElapsedTime", "sys_ElapsedTimeAsInt");
                updateElapsedTime = true;
            }

            if (ColumnExists("sys_StartTime") && !ColumnExists("sys_StartTimeStamp"))
            {
                RenameColumn("sys_StartTime", "sys_StartTimeStamp");
                updateStartTime = true;
            }

            if (ColumnExists("sys_EndTime") && !ColumnExists("sys_EndTimeStamp"))
            {
                RenameColumn("sys_EndTime", "sys_EndTimeStamp");
                updateEndTime = true;
            }

            // Only when at least one rename happened are string columns added and every respondent
            // rewritten; otherwise only the table creation below runs.
            if (updateElapsedTime || updateStartTime || updateEndTime)
            {
                var columnsToAdd = new List<KeyValuePair<DataColumn, int>>();
                if (updateStartTime)
                {
                    columnsToAdd.Add(new KeyValuePair<DataColumn, int>(new DataColumn("sys_StartTime", typeof(string)), 0));
                }

                if (updateEndTime)
                {
                    columnsToAdd.Add(new KeyValuePair<DataColumn, int>(new DataColumn("sys_EndTime", typeof(string)), 0));
                }

                if (updateElapsedTime)
                {
                    columnsToAdd.Add(new KeyValuePair<DataColumn, int>(new DataColumn("sys_ElapsedTime", typeof(string)), 0));
                }

                // The new columns must exist before PutValue writes into them in the loop.
                AddColumns(columnsToAdd);
                // Paired with EndBulkUpdateRespondent after the loop; every UpdateRespondent call
                // runs between the two.
                BeginBulkUpdateRespondent(); //use sqlite transactions to speed up reprocessing
                foreach (var respondent in Respondents)
                {
                    if (updateElapsedTime)
                    {
                        // The value is held as object so it can be compared with DBNull.Value; in
                        // that case the new column gets an empty string.
                        object elapsed = respondent.GetNonNullInt32("sys_ElapsedTimeAsInt");
                        var output = "";
                        if (elapsed != DBNull.Value)
                        {
                            output = DateTimeHelpers.FormatIntervalTime((int)elapsed);
                        }

                        respondent.PutValue("sys_ElapsedTime", output);
                    }

                    if (updateStartTime)
                    {
                        object start = respondent.GetNonNullInt32("sys_StartTimeStamp");
                        var output = "";
                        if (start != DBNull.Value)
                        {
                            // The integer stamp is formatted with the study time zone read at the
                            // top of this method.
                            output = DateTimeHelpers.FormatTime((int)start, timezoneId);
                        }

                        respondent.PutValue("sys_StartTime", output);
                    }

                    if (updateEndTime)
                    {
                        object end = respondent.GetNonNullInt32("sys_EndTimeStamp");
                        var output = "";
                        if (end != DBNull.Value)
                        {
                            output = DateTimeHelpers.FormatTime((int)end, timezoneId);
                        }

                        respondent.PutValue("sys_EndTime", output);
                    }

                    // Writes the three recomputed strings back for this respondent.
                    UpdateRespondent(respondent);
                }
                EndBulkUpdateRespondent();
                // Only the elapsed integer column is dropped; the renamed start and end stamp
                // columns stay alongside their new string forms.
                if (updateElapsedTime)
                {
                    string[] columnsToRemove = { "sys_ElapsedTimeAsInt" };
                    DeleteColumns(columnsToRemove);
                }
            }
            // All tables are created in one transaction, and IF NOT EXISTS lets this run on files
            // that already have some of them; if a statement throws, the transaction is disposed
            // without Commit and none of the creations are kept.
            using (var scopeCommand = m_connection.CreateCommand())
            {
                using (var scopeTransaction = m_connection.BeginTransaction())
                {
                    scopeCommand.Transaction = scopeTransaction;
                    scopeCommand.CommandText =
                        "CREATE TABLE IF NOT EXISTS analysis_utility_runs (run_id INTEGER NOT NULL UNIQUE PRIMARY KEY AUTOINCREMENT, run_name TEXT COLLATE NOCASE NOT NULL, run_type INTEGER NOT NULL, last_run_date INTEGER,metadata TEXT,respondent_count_last_run INTEGER,settings BLOB NOT NULL,exercise_name TEXT NOT NULL,has_none_parameter INTEGER NOT NULL,restart BLOB,simulation_info BLOB,utility_rescale INTEGER NOT NULL DEFAULT 0,maxdiff_rescale_anchored INTEGER NOT NULL DEFAULT 0,maxdiff_rescale_not_anchored INTEGER NOT NULL DEFAULT 0,reason_needs_refresh TEXT)";
                    scopeCommand.ExecuteNonQuery();
                    scopeCommand.CommandText =
                        UtilityRunOutputFilesSchema;
                    scopeCommand.ExecuteNonQuery();
                    // This table's foreign key points at the output-files table created by the
                    // statement just before it.
                    scopeCommand.CommandText =
                        "CREATE TABLE IF NOT EXISTS analysis_utility_run_data (run_id INTEGER NOT NULL , resp_id TEXT COLLATE NOCASE NOT NULL, fit TEXT COLLATE NOCASE NOT NULL, weight TEXT COLLATE NOCASE NOT NULL, utilities TEXT COLLATE NOCASE NOT NULL, lclass_group INTEGER, is_maxdiff INTEGER NOT NULL DEFAULT 0,FOREIGN KEY(run_id) REFERENCES analysis_utility_run_output_files(run_id))";
                    scopeCommand.ExecuteNonQuery();
                    scopeCommand.CommandText =
                        GlobalStudySettingsSchema;
                    scopeCommand.ExecuteNonQuery();
                    scopeTransaction.Commit();
                }
            }
            // Frees SQLite cache memory after the bulk rewrite and table creation.
            m_connection.ReleaseMemory();
            // Records production version 100 with development version 0, the two values
            // ShouldConvert compares.
            InsertPropertyVersions(100L, 0L, ZaldeViaConstants.FullVersionUnderscores);
        }

        /// <summary>
        /// a dev version upgrade for the weekly builds.  number here is the source version
        /// create a function for each weekly build data update that is needed
        /// this upgrades to the next highest dev version, so only create a function based on the number at time of reading
        /// </summary>
        /// <param name="sourceDevelopmentVersion">source development version from file</param>
        private void UpgradeDevelopmentVersion(long sourceDevelopmentVersion)
        {
        }

        /// <summary>
        /// Check versions to see if there is an update needed
        /// </summary>
        /// <returns>bool indicates if conversion needed</returns>
        private bool ShouldConvert()
        {
            // Any difference, older or newer, from the current production version asks for a
            // conversion.
            if (m_properties.Field<long>(ProductionVersionKey) != CurrentProductionVersion)
            {
                return true;
            }
            // A non-zero development version asks for a conversion even when the production
            // version already matches.
            if (m_properties.Field<long>(DevelopmentVersionKey) != 0L)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds m_schema from column_map, then compiles a callback for each segment or weight
        /// column into m_compiledSegments.
        /// </summary>
        private void LoadSchema()
        {
            var fields = new List<DataColumn>();

            using (var scopeCommand = m_connection.CreateCommand())
            {
                scopeCommand.CommandText = "SELECT * FROM column_map ORDER BY column_id";
                var segmentColumnIndex = 0;
                var segmentColumns = new List<DataColumn>();
                using (var reader = scopeCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Fields are read by position, so column_map must keep id, name, ordinal,
                        // data type and variable type as its first five columns.
                        var id = reader.GetInt64(0);
                        var name = reader.GetString(1);
                        var ordinal = reader.GetInt64(2);
                        var dataType = reader.GetInt64(3);
                        var variableType = reader.GetInt64(4);
                        var column = new DataColumn()
                        {
                            ColumnName = name, DataType = DataType.ToType(dataType), AllowDBNull = VariableType.AllowDBNull(variableType), ReadOnly = VariableType.ReadOnly(variableType)
                        };
                        // String columns get no practical length limit.
                        if (dataType == DataType.String)
                        {
                            column.MaxLength = int.MaxValue;
                        }
                        // The raw metadata travels with the column; CompileSegments later reads
                        // column_id to fetch that column's category rows.
                        column.ExtendedProperties.Add("column_id", id);
                        column.ExtendedProperties.Add("column_name", name);
                        column.ExtendedProperties.Add("ordinal", ordinal);
                        column.ExtendedProperties.Add("data_type", dataType);
                        column.ExtendedProperties.Add("variable_type", variableType);
                        // data_index follows column_id order, not ordinal order: if column_id
                        // order gives A (ordinal 2) then B (ordinal 1), A gets data_index 0 and B
                        // gets 1, while m_schema below places B before A.
                        column.ExtendedProperties.Add("data_index", segmentColumnIndex++);
                        fields.Add(column);
                        // Weight columns are compiled through the same segment path as segment
                        // columns.
                        if (variableType == VariableType.Segment || variableType == VariableType.Weight)
                        {
                            segmentColumns.Add(column);
                        }
                    }
                }

                // Counts every column read, of any variable type.
                m_columnCount = fields.Count;

                // add to our in-memory prototype table the system and public columns
                m_schema = new DataTable() { Locale = CultureInfo.InvariantCulture };
                m_schema.BeginLoadData();
                // The prototype table is rebuilt on every call, with columns placed by their
                // stored ordinal.
                m_schema.Columns.AddRange(fields.OrderBy(c => (long)c.ExtendedProperties["ordinal"]).ToArray());
                m_schema.EndLoadData();

                // compile logic for segments
                if (segmentColumns.Count > 0)
                {
                    // Old callbacks are dropped before the new ones are stored under their column
                    // names.
                    m_compiledSegments.Clear();
                    var segmentIndex = 0;
                    var compilationErrors = new StringBuilder();
                    foreach (var segmentCallback in CompileSegments(segmentColumns.ToArray()))
                    {
                        // CompileSegments is lazy and sets LastError just before yielding a failed
                        // column's callback, so checking here collects that column's message;
                        // clearing it keeps the next column's message separate.
                        if (LastError.Length > 0)
                        {
                            compilationErrors.AppendLine(LastError);
                            LastError = "";
                        }
                        // Callbacks arrive in the same order as segmentColumns, so segmentIndex maps each
                        // callback to its column.
                        m_compiledSegments[segmentColumns[segmentIndex].ColumnName] = segmentCallback;
                        // CompileSegments yields exactly one callback per input column, even on
                        // error, so this index stays in step with segmentColumns.
                        segmentIndex++;
                    }
                    if (compilationErrors.Length > 0)
                    {
                        // All collected messages are left in LastError for the caller after the
                        // loop.
                        LastError = compilationErrors.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Compile data segments so they can be queried efficiently
        /// </summary>
        private IEnumerable<Func<RespondentRecord, string>> CompileSegments(params DataColumn[] segmentVariables)
        {
            // With no columns the iterator yields nothing.
            if (segmentVariables.Length == 0)
            {
                yield break;
            }

            SymbolTables oSymbolTables;
            // Reuses the active symbol tables if there are any; otherwise builds analysis function
            // and variable tables for this data set.
            if (SymbolTables.ActiveSymbolTable == null)
            {
                var symbolTables = new Hashtable();
                var functionSymbolTable = ScriptMethods.GetAnalysisFunctionSymbolTable();
                var variableSymbolTable = ScriptMethods.GetAnalysisVariableSymbolTable(this);
                oSymbolTables = new SymbolTables(symbolTables, functionSymbolTable, variableSymbolTable);
            }
            else
            {
                oSymbolTables = SymbolTables.ActiveSymbolTable;
            }

            CalvaVelParser oParser = new CalvaVelParser();
            TypeChecker oTypeChecker = new TypeChecker();
            using (var command = m_connection.CreateCommand())
            {
                // One command with a single positional parameter is reused; only its value changes
                // per column.
                command.CommandText = "SELECT label,value FROM segment_and_category_values WHERE column_id=?";
                command.Parameters.Add(null, DbType.Int64);
                var oCategoryValues = new List<string>();
                var oExpressions = new List<LinqExpressions.Expression>();
                var oCategoryExpressions = new List<LinqExpressions.Expression>();
                var respondentRecord = LinqExpressions.Expression.Parameter(typeof(RespondentRecord), "respondentrecord");
                var missingColumnNames = new List<string>();
                var errors = new List<string>();
                foreach (var segmentColumn in segmentVariables)
                {
                    // Per-column lists are reset, but oCategoryExpressions is not; the nesting
                    // below reads it from the end, so it uses the expressions most recently
                    // appended, which are this column's.
                    errors.Clear();
                    oExpressions.Clear();
                    oCategoryValues.Clear();
                    long columnId = (long)segmentColumn.ExtendedProperties["column_id"];
                    command.Parameters[0].Value = columnId;
                    List<string> labels = new List<string>();
                    HashSet<string> labelsUsed = new HashSet<string>();
                    using (var reader = command.ExecuteReader())
                    {
                        List<LinqExpressions.Expression> tokenExpressions = new List<LinqExpressions.Expression>();
                        while (reader.Read())
                        {
                            // Reset per category row so each error lists only the missing columns
                            // of that row's filter.
                            missingColumnNames.Clear();
                            tokenExpressions.Clear();
                            string label = reader.GetString(0);
                            string value = reader.GetString(1);
                            labels.Add(label);
                            oCategoryValues.Add(value);

                            // The category label is looked up as a filter name; rows whose label
                            // names no filter add a value but no condition, and are skipped when
                            // the condition is nested.
                            Filter oFilter = GlobalVariablesSingleton.Study.FilterManager.FilterByName(label);
                            if (oFilter != null)
                            {
                                labelsUsed.Add(label);
                                oParser.Parse(oFilter.Logic, oSymbolTables);
                                oTypeChecker.TypeCheck(oParser.IL, oSymbolTables);
                                // Only IL items whose runtime type name is ILExpression are
                                // converted, and only the first one becomes the category's
                                // condition.
                                tokenExpressions.AddRange(
                                    oParser.IL.Cast<object>().Where(
                                        t => t.GetType().Name == "ILExpression").Select(
                                            t => IilExpressionToDynamicExpression(((ILExpression)t).GetIILExpression(), respondentRecord, missingColumnNames)));
                                if (missingColumnNames.Count > 0)
                                {
                                    // The column stays failed for this compile, and the error
                                    // names the segment, the label and the missing columns.
                                    errors.Add("The following columns are missing for segment " + segmentColumn.ColumnName + " - '" + label + "': " + string.Join(",", missingColumnNames) + "\nPlease adjust the logic for filter '" + label + "' to fix the issue");
                                }
                                else
                                {
                                    oCategoryExpressions.Add(tokenExpressions[0]);
                                }
                            }
                        }
                    }
                    if (errors.Count > 0)
                    {
                        // A failed column still yields a callback, one that returns null for every
                        // respondent, so LoadSchema's index pairing stays aligned.
                        LastError = string.Join("\n\n", errors);
                        yield return (r) => null;
                    }
                    else
                    {
                        // nest the check
                        LinqExpressions.Expression condition = LinqExpressions.Expression.Constant(null, typeof(string));
                        // The conditional is built from the last category back to the first, so
                        // the earliest matching category wins. Example: rows Young ("1") and Old
                        // ("2") give Young ? "1" : (Old ? "2" : null), and a respondent matching
                        // neither gets null.
                        var categoryExpressionsIndex = oCategoryExpressions.Count - 1;
                        for (var categoryValuesIndex = oCategoryValues.Count - 1; categoryValuesIndex >= 0; categoryValuesIndex--)
                        {
                            if (labelsUsed.Contains(labels[categoryValuesIndex]))
                            {
                                // Each used label takes the next expression from the end, matching
                                // the reverse walk over the category rows.
                                condition = LinqExpressions.Expression.Condition(oCategoryExpressions[categoryExpressionsIndex--], LinqExpressions.Expression.Constant(oCategoryValues[categoryValuesIndex]), condition);
                            }
                        }
                        // Compiled once per column; the delegate is then reused for every
                        // respondent.
                        var segmentLambda = LinqExpressions.Expression.Lambda<Func<RespondentRecord, string>>(condition, respondentRecord);
                        yield return segmentLambda.Compile();
                    }
                }
            }
        }

        /// <summary>
        /// Compile the logic for a filter into a lambda function
        /// </summary>
        /// <param name="logic">logic to compile</param>
        /// <returns>a function that takes a respondent row and returns whether or not the filter is satisfied</returns>
        internal Func<RespondentRecord, bool> CompileFilter(string logic)
        {
            // No logic means no restriction, so every respondent passes.
            if (logic == null)
            {
                return (r) => true;
            }
            // Falls back to fresh analysis symbol tables when none is active.
            SymbolTables oSymbolTables = SymbolTables.ActiveSymbolTable ?? new SymbolTables(SymbolTables.SymbolTypes.ANALYSIS);
            CalvaVelParser oParser = new CalvaVelParser();
            TypeChecker oTypeChecker = new TypeChecker();
            var tokenExpressions = new List<LinqExpressions.Expression>();
            var respondentRecord = LinqExpressions.Expression.Parameter(typeof(RespondentRecord), "respondentrecord");
            var missingColumnNames = new List<string>();
            // Cleared before parsing, so only problems from this compile are reported.
            LastError = "";
            oParser.Parse(logic, oSymbolTables);
            oTypeChecker.TypeCheck(oParser.IL, oSymbolTables);
            tokenExpressions.AddRange(
                oParser.IL.Cast<object>().Where(
                    t => t.GetType().Name == "ILExpression").Select(
                        t => IilExpressionToDynamicExpression(((ILExpression)t).GetIILExpression(), respondentRecord, missingColumnNames)));
            // Missing columns are reported but do not stop conversion; HasError decides the
            // outcome below.
            if (missingColumnNames.Count > 0)
            {
                LastError += "The following columns are missing: " + string.Join(",", missingColumnNames) + "Please adjust the logic to fix the issue.";
            }
            if (HasError)
            {
                // On error the filter rejects every respondent instead of throwing.
                return (r) => false;
            }
            // Multiple top-level IL expressions are joined with OrElse, so for expressions a and b
            // a respondent passes when a || b holds.
            var filterLambda = LinqExpressions.Expression.Lambda<Func<RespondentRecord, bool>>(tokenExpressions.Aggregate(LinqExpressions.Expression.OrElse), respondentRecord);
            return filterLambda.Compile();
        }

        /// <summary>
        /// Compile the logic for a list of filters into a lambda function
        /// </summary>
        /// <param name="filters">filters to compile</param>
        /// <returns>a function that takes a respondent row and returns whether or not the filters are satisfied</returns>
        internal Func<RespondentRecord, bool> CompileFilter(List<string> filters)
        {
            // Returns an accept-all filter when the list is null, empty, or names only filters
            // that do not exist.
            if (filters == null || filters.Count == 0 || filters.All(f => GlobalVariablesSingleton.Study.FilterManager.FilterByName(f) == null))
            {
                return (r) => true;
            }
            SymbolTables oSymbolTables = SymbolTables.ActiveSymbolTable ?? new SymbolTables(SymbolTables.SymbolTypes.ANALYSIS);
            CalvaVelParser oParser = new CalvaVelParser();
            TypeChecker oTypeChecker = new TypeChecker();
            var tokenExpressions = new List<LinqExpressions.Expression>();
            var respondentRecord = LinqExpressions.Expression.Parameter(typeof(RespondentRecord), "respondentrecord");
            var missingColumnNames = new List<string>();
            LastError = "";
            // Unknown filter names are skipped; each known filter adds its converted IL
            // expressions to one shared list.
            foreach (var filterName in filters)
            {
                Filter oFilter = GlobalVariablesSingleton.Study.FilterManager.FilterByName(filterName);
                if (oFilter != null)
                {
                    // Reset per filter so each message names only that filter's missing columns.
                    missingColumnNames.Clear();
                    oParser.Parse(oFilter.Logic, oSymbolTables);
                    oTypeChecker.TypeCheck(oParser.IL, oSymbolTables);
                    try
                    {
                        tokenExpressions.AddRange(
                            oParser.IL.Cast<object>().Where(
                                t => t.GetType().Name == "ILExpression").Select(
                                    t => IilExpressionToDynamicExpression(((ILExpression)t).GetIILExpression(), respondentRecord, missingColumnNames)));
                    }
                    catch (Exception e)
                    {
                        // Conversion failures are rethrown with the filter's name added so the
                        // user can find the bad logic.
                        throw new Exception("There was an error in your logic for filter '" + filterName + "'.\n\nDetails: " + e.Message);
                    }
                    if (missingColumnNames.Count > 0)
                    {
                        LastError += "The following columns are missing from filter '" + filterName + "': " + string.Join(",", missingColumnNames) + "Please adjust the logic to fix the issue.";
                    }
                }
            }
            if (HasError)
            {
                return (r) => false;
            }
            // All filters' expressions are ORed together, so a respondent passes if any listed
            // filter matches.
            var filterLambda = LinqExpressions.Expression.Lambda<Func<RespondentRecord, bool>>(tokenExpressions.Aggregate(LinqExpressions.Expression.OrElse), respondentRecord);
            return filterLambda.Compile();
        }

        /// <summary>
        /// Dispatches on the IL node's runtime type name and returns null for node kinds or value
        /// types it does not handle; the composite converters pass that null up to their callers.
        /// </summary>
        private LinqExpressions.Expression IilExpressionToDynamicExpression(IILExpression oExpression, LinqExpressions.ParameterExpression respondentRecord, List<string> missingColumns)
        {
            LinqExpressions.Expression returnValue = null;
            switch (oExpression.GetType().Name)
            {
                case "ILNumber":
                    var token = oExpression.Token.Value;
                    
                    // Leading zeros are stripped while more than one character is left: "007"
                    // becomes "7", "0.5" becomes ".5", "00" becomes "0", and a lone "." becomes
                    // "0" below.
                    while (token[0].ToString() == "0" && token.Length > 1)
                        token = token.Substring(1);
                    if (token == ".")
                        token = "0";
                    // Numbers are typed as double? so they combine with the nullable doubles read
                    // from columns.
                    returnValue = LinqExpressions.Expression.Convert(LinqExpressions.Expression.Constant(NumericHelpers.StringToDouble(token, false)), typeof(double?));
                    break;
                case "ILString":
                    // Backslashes in string literals are doubled before becoming a constant.
                    returnValue = LinqExpressions.Expression.Constant(oExpression.Token.Value.Replace("\\", "\\\\"));
                    break;
                case "ILSymbol":
                    // Unknown names are recorded but still converted, so callers can report every
                    // missing column at once; sys_SequentialRespNum is exempt because it reads a
                    // record property, not a column.
                    if (!m_schema.Columns.Contains(oExpression.Token.Value) && oExpression.Token.Value != "sys_SequentialRespNum")
                    {
                        missingColumns.Add(oExpression.Token.Value);
                    }
                    var block = "";
                    switch (oExpression.ILType)
                    {
                        case EIlType.Enum.NUMBER_TYPE:
                            if (oExpression.Token.Value == "sys_SequentialRespNum")
                            {
                                // Returns early, bypassing the column-read call built below.
                                return LinqExpressions.Expression.Convert(LinqExpressions.Expression.Property(respondentRecord, "SequentialRespondentNumber"), typeof(double?));
                            }
                            block = "GetNullableDouble";
                            break;
                        case EIlType.Enum.STRING_TYPE:
                            block = "GetNonNullString";
                            break;
                        case EIlType.Enum.BOOLEAN_TYPE:
                            block = "GetNullableBoolean";
                            break;
                        // Symbols of any other IL type yield null.
                        default:
                            return null;
                    }
                    var columnNameParameter = LinqExpressions.Expression.Constant(oExpression.Token.Value, typeof(string));
                    // The read method is found by name with a single string parameter, then called
                    // on the record with the column name.
                    var method = typeof(RespondentRecord).GetMethod(block, new Type[] { typeof(string) });
                    returnValue = LinqExpressions.Expression.Call(respondentRecord, method, columnNameParameter);
                    break;
                case "ILFunctionCall":
                    returnValue = IlFunctionCallToExpressionTree((ILFunctionCall)oExpression, respondentRecord, missingColumns);
                    break;
                case "ILBinaryExpression":
                    returnValue = IlBinaryExpressionToExpressionTree((ILBinaryExpression)oExpression, respondentRecord, missingColumns);
                    break;
                case "ILUnaryExpression":
                    returnValue = IilUnaryExpressionToExpressionTree((ILUnaryExpression)oExpression, respondentRecord, missingColumns);
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// A null operand makes the whole unary expression null; "not" matches in any case, "-"
        /// negates, and any other operator returns the operand unchanged.
        /// </summary>
        private LinqExpressions.Expression IilUnaryExpressionToExpressionTree(ILUnaryExpression oUnaryExpression, LinqExpressions.ParameterExpression respondentRecord, List<string> missingColumns)
        {
            LinqExpressions.Expression operand = IilExpressionToDynamicExpression(oUnaryExpression.Expression, respondentRecord, missingColumns);
            if (operand == null)
            {
                return null;
            }
            if (string.Compare(oUnaryExpression.Token.Value, "not", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return LinqExpressions.Expression.Not(operand);
            }
            if (oUnaryExpression.Token.Value == "-")
            {
                return LinqExpressions.Expression.Negate(operand);
            }
            return operand;
        }
        
        /// <summary>
        /// Both sides are converted first; if either is null the whole binary expression is null.
        /// </summary>
        private LinqExpressions.Expression IlBinaryExpressionToExpressionTree(ILBinaryExpression oIlBinaryExpression, LinqExpressions.ParameterExpression respondentRecord, List<string> missingColumns)
        {
            LinqExpressions.Expression oLeftExpression = IilExpressionToDynamicExpression(oIlBinaryExpression.LeftExpression, respondentRecord, missingColumns);
            LinqExpressions.Expression oRightExpression = IilExpressionToDynamicExpression(oIlBinaryExpression.RightExpression, respondentRecord, missingColumns);
            if (oLeftExpression == null || oRightExpression == null)
            {
                return null;
            }
            // Lower-casing lets AND, Or and MOD match the word operators.
            switch (oIlBinaryExpression.Token.Value.ToLower())
            {
                case "^":
                    return LinqExpressions.Expression.Power(oLeftExpression, oRightExpression);
                case "*":
                    return LinqExpressions.Expression.Multiply(oLeftExpression, oRightExpression);
                case "/":
                    return LinqExpressions.Expression.Divide(oLeftExpression, oRightExpression);
                case "mod":
                    return LinqExpressions.Expression.Modulo(oLeftExpression, oRightExpression);
                case "+":
                    return LinqExpressions.Expression.Add(oLeftExpression, oRightExpression);
                case "-":
                    return LinqExpressions.Expression.Subtract(oLeftExpression, oRightExpression);
                case "<":
                    return LinqExpressions.Expression.LessThan(oLeftExpression, oRightExpression);
                case ">":
                    return LinqExpressions.Expression.GreaterThan(oLeftExpression, oRightExpression);
                case "<=":
                    return LinqExpressions.Expression.LessThanOrEqual(oLeftExpression, oRightExpression);
                case ">=":
                    return LinqExpressions.Expression.GreaterThanOrEqual(oLeftExpression, oRightExpression);
                case "=":
                    return LinqExpressions.Expression.Equal(oLeftExpression, oRightExpression);
                case "<>":
                    return LinqExpressions.Expression.NotEqual(oLeftExpression, oRightExpression);
                case "&":
                    return LinqExpressions.Expression.Add(oLeftExpression, oRightExpression);
                case "and":
                    return LinqExpressions.Expression.AndAlso(oLeftExpression, oRightExpression);
                case "or":
                    return LinqExpressions.Expression.OrElse(oLeftExpression, oRightExpression);
                default:
                    // An unmatched operator becomes a block that evaluates both sides and yields
                    // the right-hand value.
                    return LinqExpressions.Expression.Block(oLeftExpression, oRightExpression);
            }
        }

        private LinqExpressions.Expression IlFunctionCallToExpressionTree(ILFunctionCall oIlFunctionCall, LinqExpressions.ParameterExpression respondentRecord, List<string> missingColumns)
        {
            var functionName = oIlFunctionCall.Token.Value;
            // Function names match in any case.
            functionName = functionName.ToUpper();
            switch (functionName)
            {
                case "CONTAINS":
                {
                    var originalExpression = IilExpressionToDynamicExpression(oIlFunctionCall.GetArgument(0), respondentRecord, missingColumns);
                    var substringExpression = IilExpressionToDynamicExpression(oIlFunctionCall.GetArgument(1), respondentRecord, missingColumns);
                    if (originalExpression == null || substringExpression == null)
                    {
                        return null;
                    }
                    // CONTAINS searches from index 0 with ordinal case-insensitive comparison and
                    // is true when the index is not -1; for example CONTAINS("Hello", "ELL") finds
                    // index 1 and gives true.
                    var indexOfMethod = typeof(string).GetMethod("IndexOf", new[] { typeof(string), typeof(int), typeof(StringComparison) });
                    return LinqExpressions.Expression.NotEqual(
                        LinqExpressions.Expression.Call(originalExpression,
                        indexOfMethod,
                        substringExpression,
                        LinqExpressions.Expression.Constant(0),
                        LinqExpressions.Expression.Constant(StringComparison.OrdinalIgnoreCase)),
                    LinqExpressions.Expression.Constant(-1));
                }
                case "BLANK":
                {
                    var respondentRecordValue = IilExpressionToDynamicExpression(oIlFunctionCall.GetArgument(0), respondentRecord, missingColumns);
                    if (respondentRecordValue == null)
                    {
                        return null;
                    }
                    // BLANK is true when the value equals null or its ToString result is the empty
                    // string.
                    var toStringMethod = typeof(Object).GetMethod("ToString");
                    var nullTest = LinqExpressions.Expression.Equal(respondentRecordValue, LinqExpressions.Expression.Constant(null));
                    var emptyStringTest = LinqExpressions.Expression.Equal(LinqExpressions.Expression.Call(respondentRecordValue, toStringMethod), LinqExpressions.Expression.Constant(""));
                    return LinqExpressions.Expression.Or(nullTest, emptyStringTest);
                }
            }
            // Any other function becomes a null constant.
            return LinqExpressions.Expression.Constant(null);
        }

        /// <summary>
        /// Decompresses the blob, decodes it as UTF-8, splits it on a double NUL separator and
        /// copies the first length pieces into fieldData; -1 means fill the whole array. Example:
        /// "a\0\0b\0\0c" gives "a", "b", "c". The split must give at least length pieces, or
        /// Array.Copy throws.
        /// </summary>
        private static void FillRespondentFieldData(string[] fieldData, byte[] data, int length = -1)
        {
            if (length == -1)
            {
                length = fieldData.Length;
            }
            Array.Copy(Encoding.UTF8.GetString(UnzipData(data)).Split(new string[] { "\0\0" }, StringSplitOptions.None), fieldData, length);
        }

        /// <summary>
        /// Reverses ZipData: raw deflate data, with no gzip or zlib header, is inflated fully into
        /// memory.
        /// </summary>
        private static byte[] UnzipData(byte[] zipped)
        {
            using (var output = new MemoryStream())
            {
                using (var input = new MemoryStream(zipped))
                {
                    using (var deflateStream = new DeflateStream(input, CompressionMode.Decompress, false))
                    {
                        deflateStream.CopyTo(output);
                    }
                }
                return output.ToArray();
            }
        }

        private static byte[] ZipData(byte[] unzipped)
        {
            using (var output = new MemoryStream())
            {
                // leaveOpen is true so output can still be read after the deflate stream is
                // disposed; disposing it flushes the last compressed bytes before ToArray runs.
                using (var deflateStream = new DeflateStream(output, CompressionMode.Compress, true))
                {
                    deflateStream.Write(unzipped);
                }
                return output.ToArray();
            }
        }

        /// <summary>
        /// Disposes the bulk command and then frees SQLite cache memory.
        /// </summary>
        private void EndBulkTransaction(SQLiteCommand bulkCommand)
        {
            bulkCommand.Dispose();
            m_connection.ReleaseMemory();
        }
    }
}
