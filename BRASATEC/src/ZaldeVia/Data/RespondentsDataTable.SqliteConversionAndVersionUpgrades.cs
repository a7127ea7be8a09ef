/*
 * Detects older respondent database formats, converts the SQLite-extension format into the current
 * .db3 layout, and keeps the properties table and schema versions up to date.
 * ConvertSqliteExtensionTo8Dot4 moves the old file aside and reads its tables in natural order. It
 * turns each column into a new column through AddConvertedSqliteColumn, then rebuilds each
 * respondent row by joining the tables on sys_SequentialRespNum. CreateTables,
 * InsertPropertyVersions, LoadProperties and Upgrade share the m_properties cache: LoadProperties
 * fills it, InsertPropertyVersions chooses insert or update from it, and Upgrade reads the stored
 * production version from it to pick its starting point in a fall-through chain of upgrade steps.
 * Static helpers build the study's old and current data file paths, open throwaway tables to read
 * counts, and sort columns into data owners.
 */
namespace BRASATEC.ZaldeVia.Data
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Alphaleonis.Win32.Filesystem;
    using ZalmeRex.Core;
    using ILicenseManager = BRASATEC.Desktop.Licensing.LicenseManager.ILicenseManager;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Extensions;
    using BRASATEC.ZaldeVia.Interfaces;
    using BRASATEC.ZaldeVia.Modules;
    using BRASATEC.Extensions.Core;
    using BRASATEC.ZaldeVia.Modules.Shared.Classes;

    public partial class RespondentsDataTable : FarPoint.Win.Spread.Model.BaseSheetDataModel, IDisposable, IDataOwner, IManageExportSymbols
    {
        /// <summary>
        /// Returns false for a missing or zero-length file without opening it. Otherwise it lists
        /// the user tables and reports the older format only when both an info table and a
        /// columnmap table are present.
        /// </summary>
        static bool Is8Dot3RespondentDatabaseFormat(string oldDatabaseFilename)
        {
            var fileInfo = new FileInfo(oldDatabaseFilename);
            if (!fileInfo.Exists || fileInfo.Length == 0)
                return false;

            using (var connection = oldDatabaseFilename.GetSqliteConnection(false))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // sqlite_sequence is SQLite's internal table for AUTOINCREMENT counters, so it
                    // is excluded from the list of real tables.
                    command.CommandText = "SELECT name FROM sqlite_master WHERE type='table' AND name!='sqlite_sequence'";
                    var tablenames = new HashSet<string>();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                            tablenames.Add(reader.GetString(0));
                    }

                    if (tablenames.Contains("info") && tablenames.Contains("columnmap"))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the file in a short-lived table instance, disposed when the using block ends, and
        /// reports the 8.4 format when the loaded properties contain SchemaVersion8Dot4Key.
        /// </summary>
        static bool Is8Dot4RespondentDatabaseFormat(ILicenseManager licenseManager, string databaseFilename, global::WPF.Core.IDialogService dialogService)
        {
            using (var datatable = new RespondentsDataTable(licenseManager, dialogService))
            {
                datatable.OpenCreateIfNotExist(databaseFilename, true, true);
                if (datatable.m_properties.ContainsKey(SchemaVersion8Dot4Key))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Converts an old SQLite-extension database in place. The old file is moved to a temporary
        /// path, a new file with the .db3 extension is created and filled, and columns and rows are
        /// added inside a single transaction that is committed at the end. A missing or empty
        /// source file returns without creating anything.
        /// </summary>
        static void ConvertSqliteExtensionTo8Dot4(ILicenseManager licenseManager, string oldDatabaseFilename, global::WPF.Core.IDialogService dialogService)
        {
            var fileInfo = new FileInfo(oldDatabaseFilename);
            if (!fileInfo.Exists || fileInfo.Length == 0)
                return;

            // Move old database to a temp file
            var temporaryFilename = Path.GetTempFileName();
            if (File.Exists(temporaryFilename))
                File.Delete(temporaryFilename);
            // From here on the original path no longer holds the old database; all reads go
            // through the temporary copy.
            fileInfo.MoveTo(temporaryFilename);

            // Read old database and write to the current 8.4 format
            using (var connection = temporaryFilename.GetSqliteConnection(false))
            {
                connection.Open();
                using (var datatable = new RespondentsDataTable(licenseManager, dialogService))
                {
                    // For example Demo_data.sqlite becomes Demo_data.db3, which is the same path
                    // GetDataTableFileName returns for a study named Demo.
                    var newDatabaseFilename = Path.ChangeExtension(oldDatabaseFilename, ".db3");
                    CreateFile8Dot4(newDatabaseFilename);
                    datatable.OpenCreateIfNotExist(newDatabaseFilename, false, true);
                    datatable.BeginTransaction();
                    using (var command = connection.CreateCommand())
                    {
                        // list all the tables
                        command.CommandText = "SELECT name FROM sqlite_master WHERE type='table' AND name!='sqlite_sequence'";
                        var tablenames = new HashSet<string>();
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                                tablenames.Add(reader.GetString(0));
                        }

                        // list of merged variables
                        var oldMergedVars = new HashSet<string>();
                        // Each merged_vars row carries a merged variable name in its first column.
                        // These names later route matching columns to AddMergedVariable.
                        if (tablenames.Contains("merged_vars"))
                        {
                            command.CommandText = "SELECT * FROM merged_vars";
                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                    oldMergedVars.Add(reader.GetString(0));
                            }
                        }

                        // list of segment variables
                        var oldSegmentVars = new Dictionary<string, SegmentVariable>(StringComparer.OrdinalIgnoreCase);
                        if (tablenames.Contains("segment_vars"))
                        {
                            command.CommandText = "SELECT * FROM segment_vars";
                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                    oldSegmentVars[reader.GetString(0)] = new SegmentVariable { Name = reader.GetString(0), IsWeight = reader.GetBoolean(1) };
                            }

                            foreach (var segmentVariable in oldSegmentVars)
                            {
                                // Each segment variable keeps its categories in a table named "__"
                                // plus the variable name, quoted with doubled quotes. Each row
                                // gives a label and a boxed value. DataType is reassigned on every
                                // row, so the last row's runtime type wins, and an empty category
                                // table leaves it unset.
                                command.CommandText = "SELECT * FROM \"__" + segmentVariable.Key.Replace("\"", "\"\"") + "\"";
                                using (var reader = command.ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        segmentVariable.Value.DataType = reader[1].GetType();
                                        segmentVariable.Value.Categories.Add(new KeyValuePair<string, ValueType>(reader.GetString(0), (ValueType)reader[1]));
                                    }
                                }
                            }
                        }

                        // Only data tables remain after this. A "__" table is dropped only when
                        // the rest of its name is a known segment variable, using the dictionary's
                        // case-insensitive lookup.
                        tablenames.Remove("merged_vars");
                        tablenames.Remove("segment_vars");
                        tablenames.RemoveWhere(t => t.StartsWith("__", StringComparison.Ordinal) && oldSegmentVars.ContainsKey(t.Substring(2)));

                        var naturalComparer = new NaturalStringComparer();
                        // Natural ordering puts t2 before t10. This ordering decides the column
                        // order in the new schema, and the data copy below walks sortedTableNames in
                        // the same order.
                        var sortedTableNames = tablenames.OrderBy(x => x, naturalComparer).ToArray();

                        foreach (var tablename in sortedTableNames)
                        {
                            command.CommandText = "PRAGMA table_info(\"" + tablename.Replace("\"", "\"\"") + "\")";
                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                    AddConvertedSqliteColumn(datatable, reader, oldMergedVars, oldSegmentVars);
                            }
                        }

                        // Convert the data from the old file to the new file
                        var sqliteDataCommand = connection.CreateCommand();
                        datatable.BeginBulkInsertRespondent();
                        // The copy treats t1 as the first table: its rows drive the loop, and
                        // Skip(1) over the sorted names then visits every other table once per
                        // respondent.
                        command.CommandText = "SELECT * FROM t1";
                        // Sized to the new schema's column count and reused for every respondent.
                        // columnIndex restarts at 0 for each row, and each source column fills the
                        // next slot in the same table-then-column order used to build the schema.
                        var row = new string[datatable.Schema.Columns.Count];
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                long respnum = reader.GetInt64(0);

                                // fill in the field data
                                int columnIndex = 0;
                                // Index 0 is skipped in every table, just as
                                // AddConvertedSqliteColumn drops sys_SequentialRespNum. Values and
                                // columns stay aligned only while that column comes first in each
                                // table.
                                for (int i = 1; i < reader.FieldCount; ++i)
                                    row[columnIndex++] = GetValueToConvert(reader, i);

                                // fill in the data from the other tables
                                foreach (var tablename in sortedTableNames.Skip(1))
                                {
                                    // The respondent number is a long, so it is written straight
                                    // into the SQL text. A table with several rows for one
                                    // respondent appends each row's columns in turn.
                                    sqliteDataCommand.CommandText = "SELECT * FROM \"" + tablename.Replace("\"", "\"\"") + "\" WHERE sys_SequentialRespNum=" + respnum;
                                    using (var tableReader = sqliteDataCommand.ExecuteReader())
                                    {
                                        while (tableReader.Read())
                                        {
                                            for (int i = 1; i < tableReader.FieldCount; ++i)
                                                row[columnIndex++] = GetValueToConvert(tableReader, i);
                                        }
                                    }
                                }

                                // row[0] is the first copied column of t1, parsed as the
                                // respondent number. long.Parse throws if that value is null or
                                // not integer text.
                                datatable.AddRespondent(long.Parse(row[0]), row);
                            }
                        }
                        // The bulk insert is closed before the transaction opened above is
                        // committed.
                        datatable.EndBulkInsertRespondent();
                    }

                    // write changes to newdb
                    datatable.Commit();
                    datatable.Vacuum();
                }
            }
        }

        static void AddConvertedSqliteColumn(RespondentsDataTable datatable, IDataRecord reader, ICollection<string> oldMergedVars, IDictionary<string, SegmentVariable> oldSegmentVariables)
        {
            int variableType = VariableType.Collected;
            string name = reader.GetString(1);
            string affinity_type = reader.GetString(2);
            long notnull = reader.GetInt64(3);

            Type dataType;
            switch (affinity_type)
            {
            case "INTEGER":
                dataType = typeof(long);
                break;
            case "NUMERIC":
                dataType = typeof(bool);
                break;
            case "DOUBLE":
                dataType = typeof(double);
                break;
            case "TEXT":
                dataType = typeof(string);
                break;
            default:
                dataType = typeof(string);
                break;
            }

            switch (name)
            {
            case "sys_SequentialRespNum":
                return;
            case "sys_RespNum":
                variableType = VariableType.AutoField;
                break;
            default:
                if (oldMergedVars.Contains(name))
                {
                    var mergedVariableType = MergedVariableType.Text;
                    if (affinity_type == "INTEGER" || affinity_type == "NUMERIC" || affinity_type == "DOUBLE")
                        mergedVariableType = MergedVariableType.Continuous;
                    datatable.AddMergedVariable(new MergedVariable { DataType = dataType, Name = name, VariableType = mergedVariableType });
                    return;
                }
                else if (oldSegmentVariables.ContainsKey(name))
                {
                    // The segment variable added here is the instance preloaded with its
                    // categories and weight flag, not a fresh one built from this column.
                    datatable.AddSegmentVariable(oldSegmentVariables[name]);
                    return;
                }
                // regular data column
                break;
            }

            datatable.AddColumn(new DataColumn(name, dataType) { AllowDBNull = notnull == 0 }, variableType);
        }

        /// <summary>
        /// Every value reaches AddRespondent as text. Database nulls stay null, doubles take a
        /// dedicated formatting path, and everything else uses ToString, so a long 42 becomes "42".
        /// </summary>
        static string GetValueToConvert(IDataRecord reader, int i)
        {
            if (reader.IsDBNull(i))
                return null;

            if (DataType.ToValue(reader[i].GetType()) == DataType.Double)
                return reader.GetDouble(i).ToFloatingPointString(15);

            return reader[i].ToString();
        }


        /// <summary>
        /// Older layout path: study folder plus study name plus "_data.sqlite". A study named Demo
        /// gives Demo_data.sqlite.
        /// </summary>
        public static string GetOldDatabaseFilename()
        {
            return Path.Combine(GlobalVariablesSingleton.Study.StudyFolder, GlobalVariablesSingleton.Study.Name + "_data.sqlite");
        }

        /// <summary>
        /// Opens a throwaway instance only to read the row count, and disposes it before the caller
        /// sees the result.
        /// </summary>
        public static int GetRespondentRowCount(ILicenseManager licenseManager, global::WPF.Core.IDialogService dialogService)
        {
            using (var datatable = new RespondentsDataTable(licenseManager, dialogService))
            {
                datatable.OpenCreateIfNotExist(GetDataTableFileName(), true, false);
                return datatable.RowCount;
            }
        }

        /// <summary>
        /// Same throwaway pattern as GetRespondentRowCount, returning both counts from one open.
        /// </summary>
        public static void GetRowAndColumnCount(ILicenseManager licenseManager, out int rowcount, out int columncount, global::WPF.Core.IDialogService dialogService)
        {
            using (var datatable = new RespondentsDataTable(licenseManager, dialogService))
            {
                datatable.OpenCreateIfNotExist(GetDataTableFileName(), true, false);
                rowcount = datatable.RowCount;
                columncount = datatable.ColumnCount;
            }
        }

        /// <summary>
        /// Not wrapped in using: the caller owns the returned instance and must dispose it.
        /// </summary>
        public static RespondentsDataTable GetRespondentsDataTable(ILicenseManager licenseManager, global::WPF.Core.IDialogService dialogService)
        {
            var datatable = new RespondentsDataTable(licenseManager, dialogService);
            datatable.OpenCreateIfNotExist(GetDataTableFileName(), false, true);
            return datatable;
        }

        /// <summary>
        /// Current layout path. It differs from GetOldDatabaseFilename only in the .db3 suffix.
        /// </summary>
        public static string GetDataTableFileName()
        {
            return Path.Combine(GlobalVariablesSingleton.Study.StudyFolder, GlobalVariablesSingleton.Study.Name + "_data.db3");
        }

        ///-----------------------------------------------------------------------------
        /// <summary>
        ///   Put the specified columns into the matching dataowner row such as For
        ///     Loop, Response Scale, etc.</summary>
        ///
        /// <param name="oDataColumns">
        ///   All columns regardless if they belong to a dataowner</param>
        /// <param name="oDataInfo">
        ///   A dictionary of root dataowner name and all its children</param>
        /// <param name="oColumnMatcher">
        ///   A column is processed by the converter if this predicate returns true</param>
        /// <param name="oColumnToOwner">
        ///   Convert a column to a root dataowner name</param>
        ///-----------------------------------------------------------------------------
        public static void CategorizeFields(List<DataColumn> oDataColumns, Dictionary<string, DataInfo> oDataInfo, Predicate<DataColumn> oColumnMatcher, Converter<DataColumn, IDataOwner> oColumnToOwner)
        {
            // Claims every column that matches the predicate. Each match becomes a DataInfo keyed
            // by column name, where a later duplicate name overwrites an earlier one. The claimed
            // slot is set to null, so later calls with other matchers skip it. The list keeps its
            // length, so indices stay stable and the search resumes just past the last hit. Type
            // mapping: Double gives Numeric, String gives Text, and every other type, including
            // long and bool, gives Integer.
            int columnIndex = oDataColumns.FindIndex(x => x != null && oColumnMatcher(x));

            while (columnIndex != -1)
            {
                var oItem = oDataColumns[columnIndex];
                long dataTypeValue = DataType.ToValue(oItem.DataType);
                var dataInfo = new DataInfo { Name = oItem.ColumnName, Owner = oColumnToOwner(oItem), DBInfo = oItem, DataType = dataTypeValue == DataType.Double ? LegacyDataType.Numeric : dataTypeValue == DataType.String ? LegacyDataType.Text : LegacyDataType.Integer };

                oDataInfo[dataInfo.Name] = dataInfo;
                oDataColumns[columnIndex] = null;

                columnIndex = oDataColumns.FindIndex(columnIndex + 1, x => x != null && oColumnMatcher(x));
            }
        }
        
        public static bool IsConstructedList(string strField, HashSet<string> oListVars)
        {
            // Returns true when the looping-variable pattern captures a name that is in the set,
            // or when the whole field name is in the set. When the capture is not in the set, the
            // full name is tested unchanged.
            Match oMatch = LoopingVariableConstants.LoopingVariable.Match(strField);
            if (oMatch.Success && oListVars.Contains(oMatch.Groups[1].Value))
            {
                strField = oMatch.Groups[1].Value;
            }

            return oListVars.Contains(strField);
        }

        public static bool IsConstructedList(DataColumn oItem, HashSet<string> oListVars)
        {
            return IsConstructedList(oItem.ColumnName, oListVars);
        }

        /// <summary>
        /// Creates every table in one transaction. The properties table must exist before
        /// InsertPropertyDefaults writes the version keys into it.
        /// </summary>
        void CreateTables()
        {
            using (var command = m_connection.CreateCommand())
            {
                using (var transaction = m_connection.BeginTransaction())
                {
                    command.Transaction = transaction;

                    // create the properties container
                    command.CommandText = "CREATE TABLE IF NOT EXISTS properties (key TEXT COLLATE NOCASE NOT NULL UNIQUE PRIMARY KEY, value TEXT COLLATE NOCASE)";
                    command.ExecuteNonQuery();

                    // insert all the default properties also
                    InsertPropertyDefaults();

                    // create the rest of the tables

                    command.CommandText = ColumnsSchema;
                    command.ExecuteNonQuery();

                    command.CommandText = FieldDataSchema;
                    command.ExecuteNonQuery();

                    command.CommandText = SegmentSchema;
                    command.ExecuteNonQuery();
                    // Indexes segment categories by column and label, the pair used to look up a
                    // category.
                    command.CommandText = "CREATE INDEX IF NOT EXISTS segment_and_category_index1 ON segment_and_category_values (column_id, label)";
                    command.ExecuteNonQuery();

                    command.CommandText = UtilityRunsSchema;
                    command.ExecuteNonQuery();

                    command.CommandText = UtilityRunOutputFilesSchema;
                    command.ExecuteNonQuery();

                    command.CommandText = UtilityRunDataSchema;
                    command.ExecuteNonQuery();

                    command.CommandText = SimulationResultsSchema;
                    command.ExecuteNonQuery();

                    command.CommandText = GlobalStudySettingsSchema;
                    command.ExecuteNonQuery();

                    transaction.Commit();
                }
            }
            m_connection.ReleaseMemory();
        }

        /// <summary>
        /// Writes the three version keys, inserting each one that is absent from m_properties and
        /// updating it otherwise. The choice follows the cache as last loaded, because this method
        /// never adds to m_properties itself. Values are bound as DbType.String, so versions are
        /// stored as text and LoadProperties converts them back through TryConvertType.
        /// </summary>
        void InsertPropertyVersions(long productionVersion, long developmentVersion, string zaldeViaVersion)
        {
            using (var insertPropertyCommand = m_connection.CreateCommand())
            using (var updatePropertyCommand = m_connection.CreateCommand())
            using (var transaction = m_connection.BeginTransaction())
            {
                insertPropertyCommand.Transaction = transaction;
                insertPropertyCommand.CommandText = "INSERT INTO properties (key, value) VALUES(?, ?)";
                insertPropertyCommand.Parameters.Add(null, DbType.String);
                insertPropertyCommand.Parameters.Add(null, DbType.String);

                updatePropertyCommand.Transaction = transaction;
                // The positional parameters bind in SQL order, value first and key second, which
                // is why the update branches below set index 0 to the version.
                updatePropertyCommand.CommandText = "UPDATE properties SET value=? WHERE key=?";
                updatePropertyCommand.Parameters.Add(null, DbType.String);
                updatePropertyCommand.Parameters.Add(null, DbType.String);

                if (!m_properties.ContainsKey(ProductionVersionKey))
                {
                    insertPropertyCommand.Parameters[0].Value = ProductionVersionKey;
                    insertPropertyCommand.Parameters[1].Value = productionVersion;
                    insertPropertyCommand.ExecuteNonQuery();
                }
                else
                {
                    updatePropertyCommand.Parameters[0].Value = productionVersion;
                    updatePropertyCommand.Parameters[1].Value = ProductionVersionKey;
                    updatePropertyCommand.ExecuteNonQuery();
                }

                if (!m_properties.ContainsKey(DevelopmentVersionKey))
                {
                    insertPropertyCommand.Parameters[0].Value = DevelopmentVersionKey;
                    insertPropertyCommand.Parameters[1].Value = developmentVersion;
                    insertPropertyCommand.ExecuteNonQuery();
                }
                else
                {
                    updatePropertyCommand.Parameters[0].Value = developmentVersion;
                    updatePropertyCommand.Parameters[1].Value = DevelopmentVersionKey;
                    updatePropertyCommand.ExecuteNonQuery();
                }

                if (!m_properties.ContainsKey(LighthouseVersionKey))
                {
                    insertPropertyCommand.Parameters[0].Value = LighthouseVersionKey;
                    insertPropertyCommand.Parameters[1].Value = zaldeViaVersion;
                    insertPropertyCommand.ExecuteNonQuery();
                }
                else
                {
                    updatePropertyCommand.Parameters[0].Value = zaldeViaVersion;
                    updatePropertyCommand.Parameters[1].Value = LighthouseVersionKey;
                    updatePropertyCommand.ExecuteNonQuery();
                }

                transaction.Commit();
            }
            m_connection.ReleaseMemory();
        }

        void InsertPropertyDefaults()
        {
            // A freshly created file starts at the current production version with development
            // version 0, so Upgrade has nothing to run for it.
            InsertPropertyVersions(CurrentProductionVersion, 0, ZaldeViaConstants.FullVersionUnderscores);
        }

        /// <summary>
        /// Clears the cache first so keys from a previously opened file cannot survive. A missing
        /// properties table is recognised by its error text and leaves the cache empty; any other
        /// SQLite error is rethrown.
        /// </summary>
        void LoadProperties()
        {
            m_properties.Clear();
            try
            {
                using (var command = m_connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM properties";
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                            m_properties[reader.GetString(0)] = TryConvertType(reader.GetString(1));
                    }
                }
            }
            catch (SQLiteException ex)
            {
                if (!ex.Message.Contains("no such table: properties"))
                    throw;
            }
        }

        /// <summary>
        /// Deletes the row in its own transaction. The cached m_properties entry is not removed
        /// here.
        /// </summary>
        void RemoveProperty(string property)
        {
            using (var command = m_connection.CreateCommand())
            {
                using (var transaction = m_connection.BeginTransaction())
                {
                    command.CommandText = "DELETE FROM properties WHERE key=?";
                    command.Parameters.Add(null, DbType.String);
                    command.Parameters[0].Value = property;
                    command.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
            m_connection.ReleaseMemory();
        }

        /// <summary>
        /// Steps jump forward with goto case, so an older file runs every later step in turn.
        /// Version 100, for example, runs UpgradeToVersion200, then UpgradeToVersion300, then the
        /// development check. Version 1 is only stamped as 100 before continuing, and version 0
        /// first runs UpgradeToVersion100. CurrentProductionVersion must be a constant distinct
        /// from 0, 1, 100 and 200 for these case labels to compile. An unrecognised version shows a
        /// message box and applies no upgrade.
        /// </summary>
        void Upgrade()
        {
            switch (m_properties.Field<long>(ProductionVersionKey))
            {
            case 0:
                // Baseline 613 beta version
                UpgradeToVersion100();
                goto case 100;
            case 1:
                // 8.3 version (prior to versioning)
                InsertPropertyVersions(100, 0, ZaldeViaConstants.FullVersionUnderscores);
                goto case 100;
            case 100:
                UpgradeToVersion200();
                goto case 200;
            case 200:
                UpgradeToVersion300();
                goto case CurrentProductionVersion;
            case CurrentProductionVersion:
                {
                    var developmentVersion = m_properties.Field<long>(DevelopmentVersionKey);
                    // A nonzero development version at the current production level means extra
                    // development-stage changes are still pending.
                    if (developmentVersion != 0)
                        UpgradeDevelopmentVersion(developmentVersion);
                    break;
                }
            default:
                System.Windows.Forms.MessageBox.Show("Unknown version of database opened", "Lighthouse Studio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                break;
            }
        }

        /// <summary>
        /// Safe to rerun: each column is added only if table_info shows it missing, because SQLite
        /// rejects adding a column that already exists. Both tables change inside one transaction,
        /// and version 200 is stamped afterwards in a separate transaction.
        /// </summary>
        void UpgradeToVersion200()
        {
            using (var command = m_connection.CreateCommand())
            {
                using (var transaction = m_connection.BeginTransaction())
                {
                    command.Transaction = transaction;

                    // add the include_importances column to the analysis_utility_runs table if it doesn't exist
                    var tableInfoString = "PRAGMA table_info(analysis_utility_runs)";
                    command.CommandText = tableInfoString;
                    bool needToAddImportances = true;
                    using (var reader = command.ExecuteReader())
                    {
                        var ordName = reader.GetOrdinal("name");
                        while (reader.Read())
                        {
                            if (reader.GetString(ordName) == "include_importances")
                            {
                                needToAddImportances = false;
                                break;
                            }
                        }
                    }

                    if (needToAddImportances)
                    {
                        // SQLite accepts ADD COLUMN with NOT NULL only when a non-null default is
                        // given, so DEFAULT 0 is required.
                        var addImportancesString = "ALTER TABLE analysis_utility_runs ADD COLUMN include_importances INTEGER NOT NULL DEFAULT 0";
                        command.CommandText = addImportancesString;
                        command.ExecuteNonQuery();
                    }

                    // add the lclass_group_membership and importances columns to the analysis_utility_run_data table if they don't already exist

                    tableInfoString = "PRAGMA table_info(analysis_utility_run_data)";
                    command.CommandText = tableInfoString;
                    bool needToAddMembership = true, needToAddImportances4run = true;
                    using (var reader = command.ExecuteReader())
                    {
                        var ordName = reader.GetOrdinal("name");
                        while (reader.Read())
                        {
                            if (reader.GetString(ordName) == "lclass_group_membership")
                            {
                                needToAddMembership = false;
                            }
                            else if (reader.GetString(ordName) == "importances")
                            {
                                needToAddImportances4run = false;
                            }

                            // Scanning stops once both columns have been seen.
                            if (!(needToAddMembership || needToAddImportances4run))
                                break;
                        }
                    }

                    if (needToAddMembership || needToAddImportances4run)
                    {
                        string alterString = null;
                        var prefix = "ALTER TABLE analysis_utility_run_data ADD COLUMN ";
                        if (needToAddMembership)
                        {
                            alterString = prefix + "lclass_group_membership INTEGER";
                            command.CommandText = alterString;
                            command.ExecuteNonQuery();
                        }
                        if (needToAddImportances4run)
                        {
                            alterString = prefix + "importances TEXT COLLATE NOCASE";
                            command.CommandText = alterString;
                            command.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
            }
            m_connection.ReleaseMemory();

            InsertPropertyVersions(200, 0, ZaldeViaConstants.FullVersionUnderscores);
        }

        /// <summary>
        /// Runs the same SimulationResultsSchema statement that CreateTables uses for new files,
        /// then stamps the current production version with development version 0.
        /// </summary>
        void UpgradeToVersion300()
        {
            using (var command = m_connection.CreateCommand())
            {
                using (var transaction = m_connection.BeginTransaction())
                {
                    command.Transaction = transaction;

                    // create the new simulation results table
                    command.CommandText = SimulationResultsSchema;
                    command.ExecuteNonQuery();

                    transaction.Commit();
                }
            }
            m_connection.ReleaseMemory();

            InsertPropertyVersions(CurrentProductionVersion, 0, ZaldeViaConstants.FullVersionUnderscores);
        }
    }
}
