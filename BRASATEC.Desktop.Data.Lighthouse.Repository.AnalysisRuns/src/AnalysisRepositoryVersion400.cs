/*
 * Upgrades an analysis repository to a new schema and provides the row types and SQL helpers for
 * the new tables. UpgradeToVersion400 first creates and commits the six new tables. It then copies
 * rows from three legacy tables in a fixed order: runs, then respondent data, then output files.
 * Finally it drops the legacy tables. The runs phase fills a map from each legacy numeric run id
 * to a newly generated GUID string, and the two later phases look up their parent run in that map,
 * so the order of the phases cannot change. Each nested class maps one table, and all child tables
 * link to AnalysisRun through a text RunId.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns
{
    /// <summary>
    /// Static holder for the schema upgrade, the table-wide create and delete helpers, and one
    /// nested class per new table.
    /// </summary>
    public static class AnalysisRepositoryVersion400
    {
        /// <summary>
        /// Converts every legacy run, respondent row and output file into the new tables, with the
        /// converter turning legacy column values into new keys, values and blobs. Each phase runs
        /// in its own transaction and commits at its end. If a phase throws, the phases before it
        /// stay committed, its own transaction never reaches Commit, and the legacy tables are not
        /// dropped, because DropOldTables only runs after the three copy phases.
        /// </summary>
        public static void UpgradeToVersion400(IRepositoryConnection connection, IConvertLegacyAnalysisDatabaseFields converter)
        {
            // Keeps the value only when the reader returned a DateTime. DBNull or any other type
            // becomes null, so the new LastRun column is written without a date.
            DateTime? ConvertLastRunDate(object value)
            {
                return value is DateTime ? (DateTime?)value : null;
            }

            // Returns the blob, or null when the column held DBNull or anything that is not a byte
            // array.
            byte[] ConvertData(object value)
            {
                return value as byte[];
            }

            // Accepts an integer boxed either as long or as int. Any other value, DBNull included,
            // gives null. A long outside the Int32 range makes Convert.ToInt32 throw an
            // OverflowException. For example, a boxed 3L becomes 3.
            int? ConvertInt32(object value)
            {
                if (value is long)
                {
                    return Convert.ToInt32((long)value);
                }

                if (value is int)
                {
                    return (int)value;
                }

                return null;
            }

            // Turns DBNull or a non-string value into null, so optional text columns do not throw
            // on the cast.
            string ConvertString(object value)
            {
                return value as string;
            }

            // The new tables are created and committed before any row is copied, so the inserts in
            // the later phases always find their target tables.
            var transaction = connection.BeginTransaction();
            CreateTables(connection, transaction);
            transaction.Commit();

            // The state shared by the phases: ConvertAnalysisRuns writes it, and the respondent
            // and file phases read it with the indexer. A child row whose run_id has no matching
            // legacy run makes the lookup throw a KeyNotFoundException, which aborts that phase.
            var oldRunIdToNewId = new Dictionary<long, string>();

            // Copies each legacy run into AnalysisRun, its settings into AnalysisRunSetting and
            // its restart data into AnalysisRunFile, all under one transaction.
            void ConvertAnalysisRuns()
            {
                var runsTransaction = connection.BeginTransaction();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM analysis_utility_runs";

                    using (var reader = command.ExecuteReader())
                    {
                        // Numbers the runs 0, 1, 2 and so on in the order the unordered SELECT
                        // returns them. That order becomes the new OrderIndex.
                        var orderIndex = 0;
                        while (reader.Read())
                        {
                            // Columns read with a direct cast or with Convert.ToInt32 must not be
                            // NULL, because DBNull fails both conversions. Only last_run_date,
                            // restart and reason_needs_refresh go through the tolerant helpers
                            // above.
                            var runName = (string) reader["run_name"];
                            var runType = Convert.ToInt32(reader["run_type"]);
                            var lastRunDate = ConvertLastRunDate(reader["last_run_date"]);
                            var respondentCountLastRun = Convert.ToInt32(reader["respondent_count_last_run"]);
                            var runSettings = (byte[]) reader["settings"];
                            var exerciseName = (string) reader["exercise_name"];
                            var hasNoneParameter = Convert.ToInt32(reader["has_none_parameter"]);
                            var restart = ConvertData(reader["restart"]);
                            var utilityRescale = Convert.ToInt32(reader["utility_rescale"]);
                            var maxDiffRescaleAnchored = Convert.ToInt32(reader["maxdiff_rescale_anchored"]);
                            var maxDiffRescaleNotAnchored = Convert.ToInt32(reader["maxdiff_rescale_not_anchored"]);
                            var reasonNeedsRefresh = ConvertString(reader["reason_needs_refresh"]);
                            var includeImportances = Convert.ToInt32(reader["include_importances"]);
                            var maxDiffExportMissingsAsBlanks = Convert.ToInt32(reader["maxdiff_export_missings_as_blanks"]);

                            // The legacy numeric id is not kept. Each run gets a fresh GUID string
                            // as its RunId, and the map below records the link for the child
                            // phases.
                            var runId = Guid.NewGuid().ToString();
                            // The converter turns the legacy integer run type into the text stored
                            // in RunType. The run row is inserted before its settings and files,
                            // which reference it by RunId.
                            AnalysisRun.Create(connection, runsTransaction, runId,runName, converter.ConvertAnalysisType(runType), orderIndex, lastRunDate);
                            oldRunIdToNewId[Convert.ToInt64(reader["run_id"])] = runId;

                            // Decodes the binary settings blob according to the run type. The
                            // result is the collection that the per-column conversions below add
                            // to.
                            var runSettingsDictionary = converter.ConvertBinaryFormat(runType, runSettings);

                            // The exercise name contributes a range of entries. Each remaining
                            // legacy column is then applied as a single pair through AddOrSet,
                            // after the blob-decoded entries.
                            runSettingsDictionary.AddRange(converter.ConvertExerciseName(exerciseName));
                            runSettingsDictionary.AddOrSet(converter.ConvertHasNoneParameter(hasNoneParameter));
                            runSettingsDictionary.AddOrSet(converter.ConvertIncludeImportances(includeImportances));
                            runSettingsDictionary.AddOrSet(converter.ConvertRespondentCount(respondentCountLastRun));
                            runSettingsDictionary.AddOrSet(converter.ConvertUtilityScalingMethod(utilityRescale));
                            runSettingsDictionary.AddOrSet(converter.ConvertMaxDiffScaling(maxDiffRescaleNotAnchored));
                            runSettingsDictionary.AddOrSet(converter.ConvertMaxDiffAnchoredScaling(maxDiffRescaleAnchored));
                            runSettingsDictionary.AddOrSet(converter.ConvertMaxDiffExportMissingsAsBlanks(maxDiffExportMissingsAsBlanks));
                            runSettingsDictionary.AddOrSet(converter.ConvertReasonNeedsRefresh(reasonNeedsRefresh));

                            // Settings with a null or empty value are not written. This matches
                            // the NOT NULL constraint on AnalysisRunSetting.Value.
                            foreach (var setting in runSettingsDictionary)
                            {
                                if (!string.IsNullOrEmpty(setting.Value))
                                {
                                    AnalysisRunSetting.Create(connection, runsTransaction, runId, setting.Key, setting.Value);
                                }
                            }

                            // The converter returns a file name and its bytes. A null Value means
                            // no file row is written, which matters because
                            // AnalysisRunFile.Contents is NOT NULL and Create zips the bytes.
                            var fileContents = converter.ConvertRestartData(restart);
                            if (fileContents.Value != null)
                            {
                                AnalysisRunFile.Create(connection, runsTransaction, runId, fileContents.Key, fileContents.Value);
                            }

                            orderIndex++;
                        }
                    }
                }

                // A single commit covers every run, so the run phase either stores all converted
                // runs or, if it throws first, none of them.
                runsTransaction.Commit();
            }

            // Copies each legacy respondent row into AnalysisRunRespondent, pointing it at the new
            // GUID of its run.
            void ConvertAnalysisRunRespondents()
            {
                var respondentsTransaction = connection.BeginTransaction();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM analysis_utility_run_data";

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The legacy run id is read as a long so it matches the keys stored in
                            // oldRunIdToNewId.
                            long oldRunId = Convert.ToInt64(reader["run_id"]);
                            var respondentId = (string) reader["resp_id"];
                            // Fit and weight are stored as text in the legacy table and are parsed
                            // to doubles below. The resp_id, fit, weight and utilities columns are
                            // cast directly, so a NULL in any of them throws.
                            var fitToQuadratic = (string) reader["fit"];
                            var weight = (string) reader["weight"];
                            var utilities = (string) reader["utilities"];
                            var importances = ConvertString(reader["importances"]);
                            // The latent class columns may be NULL. ConvertInt32 turns NULL into
                            // null, and the converter then decides whether an entry is produced.
                            var latentClassGroup = ConvertInt32(reader["lclass_group"]);
                            var latentClassGroupMembership = ConvertInt32(reader["lclass_group_membership"]);
                            var isMaxDiff = Convert.ToInt32(reader["is_maxdiff"]);

                            // TryParse uses the invariant culture, and on failure its out value is
                            // 0. For example, "0.85" becomes 0.85, while "0,85" fails because
                            // NumberStyles.Float does not allow group separators, so it becomes
                            // 0.0.
                            var fitDouble = 0.0d;
                            double.TryParse(fitToQuadratic, NumberStyles.Float, CultureInfo.InvariantCulture, out fitDouble);
                            var weightDouble = 0.0d;
                            double.TryParse(weight, NumberStyles.Float, CultureInfo.InvariantCulture, out weightDouble);
                            // Only conversions that yield a non-null value are added. If none do,
                            // the dictionary stays empty and AnalysisRunRespondent.Create stores
                            // NULL instead of an empty JSON object.
                            IDictionary<string, string> additionalData = new Dictionary<string, string>();
                            DictionaryExtensions.AddIfNonNullValue(additionalData, converter.ConvertImportances(importances));
                            DictionaryExtensions.AddIfNonNullValue(additionalData, converter.ConvertLatentClassGroup(latentClassGroup));
                            DictionaryExtensions.AddIfNonNullValue(additionalData, converter.ConvertLatentClassGroupMembership(latentClassGroupMembership));
                            DictionaryExtensions.AddIfNonNullValue(additionalData, converter.ConvertIsMaxDiff(isMaxDiff));

                            // The utilities text is split by Tokenize, and each token is parsed
                            // with the invariant culture. A token that is not a number throws a
                            // FormatException, which aborts the phase before its commit. Create
                            // then stores the array as JSON.
                            AnalysisRunRespondent.Create(connection, respondentsTransaction, oldRunIdToNewId[oldRunId], respondentId, weightDouble, fitDouble,
                                utilities.Tokenize().Select(x => Convert.ToDouble(x, CultureInfo.InvariantCulture)).ToArray(), additionalData);
                        }
                    }
                }

                respondentsTransaction.Commit();
            }

            // Copies each legacy output file into AnalysisRunFile under its run's new GUID,
            // passing the contents through the converter before Create zips them.
            void ConvertAnalysisRunFiles()
            {
                var runFilesTransaction = connection.BeginTransaction();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM analysis_utility_run_output_files";

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            long oldRunId = Convert.ToInt64(reader["run_id"]);
                            var fileName = (string) reader["filename"];
                            // The contents column is cast directly, so a NULL blob throws an
                            // InvalidCastException.
                            var contents = (byte[]) reader["contents"];

                            AnalysisRunFile.Create(connection, runFilesTransaction, oldRunIdToNewId[oldRunId], fileName, converter.ConvertFileContents(contents));
                        }
                    }
                }

                runFilesTransaction.Commit();
            }

            // Drops the three legacy tables in one transaction. It runs only after all copy phases
            // have committed, so the legacy data is removed once it exists in the new tables. IF
            // EXISTS lets the statements succeed even when a table is already gone.
            void DropOldTables()
            {
                var dropOldTablesTransaction = connection.BeginTransaction();

                using (var command = connection.CreateCommand())
                {
                    command.Transaction = dropOldTablesTransaction;

                    // The child tables are dropped before analysis_utility_runs, the table that
                    // holds their parent runs.
                    command.CommandText = "DROP TABLE IF EXISTS analysis_utility_run_data";
                    command.ExecuteNonQuery();

                    command.CommandText = "DROP TABLE IF EXISTS analysis_utility_run_output_files";
                    command.ExecuteNonQuery();

                    command.CommandText = "DROP TABLE IF EXISTS analysis_utility_runs";
                    command.ExecuteNonQuery();
                }


                dropOldTablesTransaction.Commit();
                // Called after the commit, following the same pattern as the other delete helpers
                // in this file.
                connection.ReleaseMemory();
            }

            // The runs phase must come first because it fills oldRunIdToNewId, which the next two
            // phases read.
            ConvertAnalysisRuns();
            ConvertAnalysisRunRespondents();
            ConvertAnalysisRunFiles();

            DropOldTables();
        }

        /// <summary>
        /// Creates all six tables in the caller's transaction, AnalysisRun first, since the other
        /// five declare a foreign key to it. Every statement uses IF NOT EXISTS, so calling this
        /// again leaves existing tables and their rows unchanged.
        /// </summary>
        public static void CreateTables(IRepositoryConnection connection, IRepositoryTransaction transaction)
        {
            AnalysisRun.CreateTable(connection, transaction);
            AnalysisRunSetting.CreateTable(connection, transaction);
            AnalysisRunRespondent.CreateTable(connection, transaction);
            AnalysisRunFile.CreateTable(connection, transaction);
            AnalysisRunClusterMembership.CreateTable(connection, transaction);
            AnalysisRunClusterDendrogram.CreateTable(connection, transaction);
        }

        /// <summary>
        /// Empties all six tables but keeps them. The child tables are cleared before AnalysisRun,
        /// so at no step do child rows remain for runs that have already been deleted. A null
        /// transaction runs the deletes without one.
        /// </summary>
        public static void DeleteAllData(IRepositoryConnection connection, IRepositoryTransaction transaction)
        {
            using (var command = connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }

                command.CommandText = "DELETE FROM AnalysisRunFile";
                command.ExecuteNonQuery();
                command.CommandText = "DELETE FROM AnalysisRunRespondent";
                command.ExecuteNonQuery();
                command.CommandText = "DELETE FROM AnalysisRunClusterMembership";
                command.ExecuteNonQuery();
                command.CommandText = "DELETE FROM AnalysisRunClusterDendrogram";
                command.ExecuteNonQuery();
                command.CommandText = "DELETE FROM AnalysisRunSetting";
                command.ExecuteNonQuery();
                command.CommandText = "DELETE FROM AnalysisRun";
                command.ExecuteNonQuery();
            }

            connection.ReleaseMemory();
        }

        /// <summary>
        /// One row of AnalysisRun, plus static helpers that create, read, update and delete runs.
        /// Deleting a run also removes its rows in every child table.
        /// </summary>
        public class AnalysisRun
        {
            public string RunId { get; set; }
            public string RunName { get; set; }
            public string RunType { get; set; }
            public int OrderIndex { get; set; }
            public DateTime? LastRun { get; set; }

            /// <summary>
            /// The position of LastRun in the CREATE TABLE column list: RunId 0, RunName 1, RunType
            /// 2, OrderIndex 3, LastRun 4. ReadAnalysisRun relies on SELECT * returning the columns
            /// in that order, so moving or inserting a column before LastRun breaks the read.
            /// </summary>
            private const int LastRunParameterIndex = 4;

            /// <summary>
            /// RunId is the primary key, so inserting a second run with the same id fails. LastRun
            /// is the only nullable column, which is why the upgrade can store a run that has no
            /// date.
            /// </summary>
            public static void CreateTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "CREATE TABLE IF NOT EXISTS AnalysisRun " +
                                          "(RunId TEXT COLLATE NOCASE NOT NULL UNIQUE PRIMARY KEY, " +
                                          "RunName TEXT COLLATE NOCASE NOT NULL, " +
                                          "RunType TEXT COLLATE NOCASE NOT NULL, " +
                                          "OrderIndex INTEGER NOT NULL," +
                                          "LastRun INTEGER)";
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Drops only AnalysisRun. The child tables that reference it are left in place.
            /// </summary>
            public static void DeleteTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DROP TABLE IF EXISTS AnalysisRun";
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// The placeholders are positional, so the parameters must be added in exactly the
            /// column order of the INSERT. Their null names leave binding to position alone. The
            /// transaction is attached only when one is given.
            /// </summary>
            public static void Create(IRepositoryConnection connection, IRepositoryTransaction transaction, string runId, string runName, string runType, int orderIndex, DateTime? lastRun = null)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "INSERT INTO AnalysisRun (RunId,RunName,RunType,OrderIndex,LastRun) VALUES (?,?,?,?,?)";

                    command.Parameters.AddWithValue(null, runId);
                    command.Parameters.AddWithValue(null, runName);
                    command.Parameters.AddWithValue(null, runType);
                    command.Parameters.AddWithValue(null, orderIndex);
                    command.Parameters.AddWithValue(null, lastRun);

                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Returns null when no row matches. Because RunId is the primary key, the loop sees at
            /// most one row, and it would otherwise keep the last one.
            /// </summary>
            public static AnalysisRun Read(IRepositoryConnection connection, string runId)
            {
                AnalysisRun result = null;

                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM AnalysisRun WHERE RunId=?";
                    command.Parameters.AddWithValue(null, runId);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result = ReadAnalysisRun(reader);
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Returns every run in whatever order the database yields, since there is no ORDER BY.
            /// Callers that need the user-facing order must sort by OrderIndex themselves.
            /// </summary>
            public static IEnumerable<AnalysisRun> Read(IRepositoryConnection connection)
            {
                var result = new List<AnalysisRun>();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM AnalysisRun";

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(ReadAnalysisRun(reader));
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// The parameters follow the placeholders: the four SET values first, then RunId for
            /// the WHERE clause. RunId itself cannot change, and an unknown id updates nothing
            /// without raising an error.
            /// </summary>
            public static void Update(IRepositoryConnection connection, IRepositoryTransaction transaction, AnalysisRun analysisRun)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "UPDATE AnalysisRun SET RunName=?,RunType=?,OrderIndex=?,LastRun=? WHERE RunId=?";

                    command.Parameters.AddWithValue(null, analysisRun.RunName);
                    command.Parameters.AddWithValue(null, analysisRun.RunType);
                    command.Parameters.AddWithValue(null, analysisRun.OrderIndex);
                    command.Parameters.AddWithValue(null, analysisRun.LastRun);

                    command.Parameters.AddWithValue(null, analysisRun.RunId);

                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// A single parameter is added before any SQL text and reused by all six statements,
            /// each of which has exactly one placeholder. Child rows are deleted before the
            /// AnalysisRun row, in the same order DeleteAllData uses.
            /// </summary>
            public static void Delete(IRepositoryConnection connection, IRepositoryTransaction transaction, string runId)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.Parameters.AddWithValue(null, runId);

                    command.CommandText = "DELETE FROM AnalysisRunFile WHERE RunId =?";
                    command.ExecuteNonQuery();
                    command.CommandText = "DELETE FROM AnalysisRunRespondent WHERE RunId =?";
                    command.ExecuteNonQuery();
                    command.CommandText = "DELETE FROM AnalysisRunClusterMembership WHERE RunId =?";
                    command.ExecuteNonQuery();
                    command.CommandText = "DELETE FROM AnalysisRunClusterDendrogram WHERE RunId =?";
                    command.ExecuteNonQuery();
                    command.CommandText = "DELETE FROM AnalysisRunSetting WHERE RunId =?";
                    command.ExecuteNonQuery();
                    command.CommandText = "DELETE FROM AnalysisRun WHERE RunId =?";
                    command.ExecuteNonQuery();
                }

                connection.ReleaseMemory();
            }

            /// <summary>
            /// Looks up a run id by its display name. RunName has no unique constraint, so with
            /// duplicate names ExecuteScalar returns the RunId from the first row the query yields.
            /// The result is null when no run has that name.
            /// </summary>
            public static string GetRunIdFromRunName(IRepositoryConnection connection, string runName)
            {
                string result = null;

                using (var command = connection.CreateCommand())
                {
                    // The parameter is created with a String type before the command text is set,
                    // and its value is assigned afterwards by index 0.
                    command.Parameters.Add(null, System.Data.DbType.String);
                    command.CommandText = "SELECT RunId FROM AnalysisRun WHERE RunName=?";
                    command.Parameters[0].Value = runName;

                    var runId = command.ExecuteScalar();
                    if (runId != null)
                    {
                        result = (string) runId;
                    }

                    command.Parameters.Clear();
                }

                return result;
            }

            /// <summary>
            /// Reads the text and integer columns by name, but LastRun by ordinal. A NULL LastRun
            /// leaves the property null instead of calling GetDateTime on it.
            /// </summary>
            private static AnalysisRun ReadAnalysisRun(IRepositoryDataReader reader)
            {
                var result = new AnalysisRun
                {
                    RunId = (string) reader["RunId"],
                    RunName = (string) reader["RunName"],
                    RunType = (string) reader["RunType"],
                    OrderIndex = Convert.ToInt32(reader["OrderIndex"])
                };

                if (!reader.IsDBNull(LastRunParameterIndex))
                {
                    result.LastRun = reader.GetDateTime(LastRunParameterIndex);
                }

                return result;
            }
        }

        /// <summary>
        /// One key/value pair attached to a run. The table has no unique constraint on RunId and
        /// Key, so the schema allows the same key to appear twice for one run.
        /// </summary>
        public class AnalysisRunSetting
        {
            public string RunId { get; set; }
            public string Key { get; set; }
            public string Value { get; set; }

            public static void CreateTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    // Value is NOT NULL, which is why the upgrade skips settings whose value is
                    // null or empty.
                    command.CommandText = "CREATE TABLE IF NOT EXISTS AnalysisRunSetting " +
                                          "(RunId TEXT COLLATE NOCASE NOT NULL, " +
                                          "Key TEXT COLLATE NOCASE NOT NULL, " +
                                          "Value TEXT COLLATE NOCASE NOT NULL, " +
                                          "FOREIGN KEY(RunId) REFERENCES AnalysisRun(RunId))";
                    command.ExecuteNonQuery();
                }
            }

            public static void DeleteTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DROP TABLE IF EXISTS AnalysisRunSetting";
                    command.ExecuteNonQuery();
                }
            }

            public static void Create(IRepositoryConnection connection, IRepositoryTransaction transaction, string runId, string key, string value)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "INSERT INTO AnalysisRunSetting (RunId,Key,Value) VALUES (?,?,?)";

                    command.Parameters.AddWithValue(null, runId);
                    command.Parameters.AddWithValue(null, key);
                    command.Parameters.AddWithValue(null, value);

                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Returns null when the key is missing. If duplicate keys exist, the loop keeps the
            /// last row read. RunId comes from the argument, not from the row.
            /// </summary>
            public static AnalysisRunSetting Read(IRepositoryConnection connection, string runId, string key)
            {
                AnalysisRunSetting result = null;
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM AnalysisRunSetting WHERE RunId=? AND Key=?";
                    command.Parameters.AddWithValue(null, runId);
                    command.Parameters.AddWithValue(null, key);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result = new AnalysisRunSetting
                            {
                                RunId = runId,
                                Key = (string) reader["Key"],
                                Value = (string) reader["Value"]
                            };
                        }
                    }
                }

                return result;

            }

            /// <summary>
            /// Returns every setting of the run, or an empty list when it has none. RunId is copied
            /// from the argument into each item.
            /// </summary>
            public static IEnumerable<AnalysisRunSetting> Read(IRepositoryConnection connection, string runId)
            {
                var result = new List<AnalysisRunSetting>();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM AnalysisRunSetting WHERE RunId=?";
                    command.Parameters.AddWithValue(null, runId);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var tmp = new AnalysisRunSetting { RunId = runId, Key = (string) reader["Key"], Value = (string) reader["Value"] };
                            result.Add(tmp);
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Changes the Value of every row matching the run and key. When no such row exists,
            /// nothing is inserted, so a new key has to go through Create instead.
            /// </summary>
            public static void Update(IRepositoryConnection connection, IRepositoryTransaction transaction, AnalysisRunSetting analysisRunSetting)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "UPDATE AnalysisRunSetting SET Value=? WHERE RunId=? AND Key=?";
                    command.Parameters.AddWithValue(null, analysisRunSetting.Value);
                    command.Parameters.AddWithValue(null, analysisRunSetting.RunId);
                    command.Parameters.AddWithValue(null, analysisRunSetting.Key);

                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Removes all settings of the run, whatever their keys.
            /// </summary>
            public static void Delete(IRepositoryConnection connection, IRepositoryTransaction transaction, string runId)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.Parameters.AddWithValue(null, runId);
                    command.CommandText = "DELETE FROM AnalysisRunSetting WHERE RunId =?";
                    command.ExecuteNonQuery();
                }

                connection.ReleaseMemory();
            }
        }

        /// <summary>
        /// Per-respondent results of a run. Utilities is stored as JSON text, and AdditionalData as
        /// a JSON object or NULL.
        /// </summary>
        public class AnalysisRunRespondent
        {
            public string RunId { get; set; }
            public string RespondentId { get; set; }
            public double Weight { get; set; }
            public double Fit { get; set; }
            public double[] Utilities { get; set; }
            public IDictionary<string, string> AdditionalData { get; set; }

            public static void CreateTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    // AdditionalData is the only nullable column. Create writes NULL there
                    // whenever there is nothing extra to store.
                    command.CommandText = "CREATE TABLE IF NOT EXISTS AnalysisRunRespondent " +
                                          "(RunId TEXT COLLATE NOCASE NOT NULL, " +
                                          "RespondentId TEXT COLLATE NOCASE NOT NULL, " +
                                          "Weight REAL NOT NULL, " +
                                          "Fit REAL NOT NULL, " +
                                          "Utilities TEXT COLLATE NOCASE NOT NULL, " +
                                          "AdditionalData TEXT COLLATE NOCASE, " +
                                          "FOREIGN KEY(RunId) REFERENCES AnalysisRun(RunId))";
                    command.ExecuteNonQuery();
                }
            }

            public static void DeleteTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DROP TABLE IF EXISTS AnalysisRunRespondent";
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Serialises the utilities array to JSON. A null or empty additionalData is stored as
            /// NULL, so reading the row back yields a null AdditionalData, not an empty dictionary.
            /// </summary>
            public static void Create(IRepositoryConnection connection, IRepositoryTransaction transaction, string runId, string respondentId, double respondentWeight,
                double fit, double[] utilities, IDictionary<string, string> additionalData)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "INSERT INTO AnalysisRunRespondent (RunId,RespondentId,Weight,Fit,Utilities,AdditionalData) VALUES (?,?,?,?,?,?)";

                    command.Parameters.AddWithValue(null, runId);
                    command.Parameters.AddWithValue(null, respondentId);
                    command.Parameters.AddWithValue(null, respondentWeight);
                    command.Parameters.AddWithValue(null, fit);
                    command.Parameters.AddWithValue(null, utilities.ToJsonString());
                    command.Parameters.AddWithValue(null, additionalData != null && additionalData.Any() ? additionalData.ToJsonString() : null);

                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// LIMIT 1 stops the query at the first match. ExecuteScalar yields null when there is
            /// no row, and that null casts to a null string, so the method returns false.
            /// </summary>
            public static bool Any(IRepositoryConnection connection, string runId)
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT RunId FROM AnalysisRunRespondent WHERE RunId=? LIMIT 1";
                    command.Parameters.AddWithValue(null, runId);

                    return !string.IsNullOrEmpty((string) command.ExecuteScalar());
                }
            }

            /// <summary>
            /// Same check as above, narrowed to one respondent within the run.
            /// </summary>
            public static bool Any(IRepositoryConnection connection, string runId, string respondentId)
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT RunId FROM AnalysisRunRespondent WHERE RunId=? AND RespondentId=? LIMIT 1";
                    command.Parameters.AddWithValue(null, runId);
                    command.Parameters.AddWithValue(null, respondentId);

                    return !string.IsNullOrEmpty((string) command.ExecuteScalar());
                }
            }

            /// <summary>
            /// Returns every respondent row of the run, or an empty list when there is none.
            /// </summary>
            public static IEnumerable<AnalysisRunRespondent> Read(IRepositoryConnection connection, string runId)
            {
                var result = new List<AnalysisRunRespondent>();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM AnalysisRunRespondent WHERE RunId=?";
                    command.Parameters.AddWithValue(null, runId);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(ReadAnalysisRunRespondent(reader));
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Returns a list because the table has no uniqueness on RunId and RespondentId, so one
            /// respondent can have several rows in a run.
            /// </summary>
            public static IEnumerable<AnalysisRunRespondent> Read(IRepositoryConnection connection, string runId, string respondentId)
            {
                var result = new List<AnalysisRunRespondent>();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM AnalysisRunRespondent WHERE RunId=? AND RespondentId=?";
                    command.Parameters.AddWithValue(null, runId);
                    command.Parameters.AddWithValue(null, respondentId);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(ReadAnalysisRunRespondent(reader));
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Deletes every respondent row of the run in the caller's transaction, if one is
            /// given.
            /// </summary>
            public static void Delete(IRepositoryConnection connection, IRepositoryTransaction transaction, string runId)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DELETE FROM AnalysisRunRespondent WHERE RunId=?";
                    command.Parameters.AddWithValue(null, runId);

                    command.ExecuteNonQuery();
                }

                connection.ReleaseMemory();
            }


            private static AnalysisRunRespondent ReadAnalysisRunRespondent(IRepositoryDataReader reader)
            {
                var result = new AnalysisRunRespondent
                {
                    RunId = (string)reader["RunId"],
                    RespondentId = (string)reader["RespondentId"],
                    Weight = (double)reader["Weight"],
                    Fit = (double)reader["Fit"],
                };

                var utilitiesStr = (string)reader["Utilities"];
                result.Utilities = utilitiesStr.ToDoubleArray();

                // The column is located by name, then checked for NULL and for an empty string.
                // Either case leaves AdditionalData null.
                var ordinal = reader.GetOrdinal("AdditionalData");
                if (!reader.IsDBNull(ordinal))
                {
                    var additionalData = (string)reader["AdditionalData"];
                    if (!string.IsNullOrEmpty(additionalData))
                    {
                        result.AdditionalData = additionalData.ToDictionary();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// A named binary file attached to a run. Contents is zipped on every write and unzipped on
        /// every read, so callers always handle raw bytes.
        /// </summary>
        public class AnalysisRunFile
        {
            public string RunId { get; set; }
            public string FileName { get; set; }
            public byte[] Contents { get; set; }

            public static void CreateTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    // Contents is NOT NULL. The compressed bytes are stored, not the raw ones.
                    command.CommandText = "CREATE TABLE IF NOT EXISTS AnalysisRunFile (RunId TEXT COLLATE NOCASE NOT NULL, " +
                                          "FileName TEXT COLLATE NOCASE NOT NULL, " +
                                          "Contents BLOB NOT NULL, " +
                                          "FOREIGN KEY(RunId) REFERENCES AnalysisRun(RunId))";
                    command.ExecuteNonQuery();
                }
            }

            public static void DeleteTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DROP TABLE IF EXISTS AnalysisRunFile";
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Zips the contents before inserting. Nothing stops a second file with the same name
            /// for the same run, because the table has no unique constraint.
            /// </summary>
            public static void Create(IRepositoryConnection connection, IRepositoryTransaction transaction, string runId, string fileName, byte[] contents) 
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "INSERT INTO AnalysisRunFile (RunId,FileName,Contents) VALUES (?,?,?)";

                    command.Parameters.AddWithValue(null, runId);
                    command.Parameters.AddWithValue(null, fileName);
                    command.Parameters.AddWithValue(null, contents.Zip());

                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Returns null when no file matches. With duplicates, the loop keeps the last row
            /// read, and each row's blob is unzipped.
            /// </summary>
            public static AnalysisRunFile Read(IRepositoryConnection connection, string runId, string fileName) 
            {
                AnalysisRunFile result = null;
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM AnalysisRunFile WHERE RunId=? AND FileName=?";
                    command.Parameters.AddWithValue(null, runId);
                    command.Parameters.AddWithValue(null, fileName);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result = new AnalysisRunFile { RunId = (string)reader["RunId"], FileName = (string)reader["FileName"] };
                            var zippedContents = (byte[]) reader["Contents"];
                            result.Contents = zippedContents.Unzip();
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Replaces only the zipped contents. RunId and FileName select the row and are not
            /// changed, and no row is created when none matches.
            /// </summary>
            public static void Update(IRepositoryConnection connection, IRepositoryTransaction transaction, AnalysisRunFile analysisRunFile)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "UPDATE AnalysisRunFile SET Contents=? WHERE RunId=? AND FileName=?";

                    command.Parameters.AddWithValue(null, analysisRunFile.Contents.Zip());
                    command.Parameters.AddWithValue(null, analysisRunFile.RunId);
                    command.Parameters.AddWithValue(null, analysisRunFile.FileName);
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Removes the named file of the run, and any duplicates with that name.
            /// </summary>
            public static void Delete(IRepositoryConnection connection, IRepositoryTransaction transaction, string runId, string fileName)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DELETE FROM AnalysisRunFile WHERE RunId=? AND FileName=?";
                    command.Parameters.AddWithValue(null, runId);
                    command.Parameters.AddWithValue(null, fileName);
                    command.ExecuteNonQuery();
                }

                connection.ReleaseMemory();
            }
        }

        /// <summary>
        /// Records which cluster each record falls into for a given number of groups, so one record
        /// can have one row per GroupCount.
        /// </summary>
        public class AnalysisRunClusterMembership
        {
            public string RunId { get; set; }
            public string RecordId { get; set; }
            public int GroupCount { get; set; }
            public int ClusterLabel { get; set; }

            public static void CreateTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    // GroupCount and ClusterLabel are INTEGER NOT NULL and are read back with
                    // Convert.ToInt32.
                    command.CommandText = "CREATE TABLE IF NOT EXISTS AnalysisRunClusterMembership " +
                                          "(RunId TEXT COLLATE NOCASE NOT NULL, " +
                                          "RecordId TEXT COLLATE NOCASE NOT NULL, " +
                                          "GroupCount INTEGER NOT NULL, " +
                                          "ClusterLabel INTEGER NOT NULL, " +
                                          "FOREIGN KEY(RunId) REFERENCES AnalysisRun(RunId))";
                    command.ExecuteNonQuery();
                }
            }

            public static void DeleteTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DROP TABLE IF EXISTS AnalysisRunClusterMembership";
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// The parameters are bound by position in the column order of the INSERT. No
            /// uniqueness is enforced on RunId, RecordId and GroupCount.
            /// </summary>
            public static void Create(IRepositoryConnection connection, IRepositoryTransaction transaction, string runId, string recordId, int groupCount, int clusterLabel)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "INSERT INTO AnalysisRunClusterMembership (RunId,RecordId,GroupCount,ClusterLabel) VALUES (?,?,?,?)";

                    command.Parameters.AddWithValue(null, runId);
                    command.Parameters.AddWithValue(null, recordId);
                    command.Parameters.AddWithValue(null, groupCount);
                    command.Parameters.AddWithValue(null, clusterLabel);

                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// True as soon as one membership row exists for the run. LIMIT 1 keeps the query from
            /// scanning further.
            /// </summary>
            public static bool Any(IRepositoryConnection connection, string runId)
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT RunId FROM AnalysisRunClusterMembership WHERE RunId=? LIMIT 1";
                    command.Parameters.AddWithValue(null, runId);

                    return !string.IsNullOrEmpty((string) command.ExecuteScalar());
                }
            }

            /// <summary>
            /// Builds one membership object per row of the run. The result is an empty list when
            /// the run has no clustering rows.
            /// </summary>
            public static IEnumerable<AnalysisRunClusterMembership> Read(IRepositoryConnection connection, string runId)
            {
                var result = new List<AnalysisRunClusterMembership>();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM AnalysisRunClusterMembership WHERE RunId=?";
                    command.Parameters.AddWithValue(null, runId);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var analysisRunClusterDendrogram = new AnalysisRunClusterMembership
                            {
                                RunId = (string)reader["RunId"],
                                RecordId = (string)reader["RecordId"],
                                GroupCount = Convert.ToInt32(reader["GroupCount"]),
                                ClusterLabel = Convert.ToInt32(reader["ClusterLabel"])
                            };
                            result.Add(analysisRunClusterDendrogram);
                        }
                    }
                }

                return result;
            }


            /// <summary>
            /// Removes every membership row of the run for all group counts.
            /// </summary>
            public static void Delete(IRepositoryConnection connection, IRepositoryTransaction transaction, string runId)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DELETE FROM AnalysisRunClusterMembership WHERE RunId=?";
                    command.Parameters.AddWithValue(null, runId);

                    command.ExecuteNonQuery();
                }

                connection.ReleaseMemory();
            }
        }

        /// <summary>
        /// Stores a dendrogram as text for a run and a group count.
        /// </summary>
        public class AnalysisRunClusterDendrogram
        {
            public string RunId { get; set; }
            public int GroupCount { get; set; }
            public string Dendrogram { get; set; }

            public static void CreateTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    // Dendrogram is NOT NULL text. Several rows per run are allowed, one for each
                    // GroupCount the caller stores.
                    command.CommandText = "CREATE TABLE IF NOT EXISTS AnalysisRunClusterDendrogram " +
                                          "(RunId TEXT COLLATE NOCASE NOT NULL, " +
                                          "GroupCount INTEGER NOT NULL, " +
                                          "Dendrogram TEXT COLLATE NOCASE NOT NULL, " +
                                          "FOREIGN KEY(RunId) REFERENCES AnalysisRun(RunId))";
                    command.ExecuteNonQuery();
                }
            }

            public static void DeleteTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DROP TABLE IF EXISTS AnalysisRunClusterDendrogram";
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Inserts one dendrogram row, with the parameters bound by position. A repeated
            /// GroupCount for the same run adds another row rather than replacing the existing one.
            /// </summary>
            public static void Create(IRepositoryConnection connection, IRepositoryTransaction transaction, string runId, int groupCount, string dendrogram)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "INSERT INTO AnalysisRunClusterDendrogram (RunId,GroupCount,Dendrogram) VALUES (?,?,?)";

                    command.Parameters.AddWithValue(null, runId);
                    command.Parameters.AddWithValue(null, groupCount);
                    command.Parameters.AddWithValue(null, dendrogram);

                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// True when at least one dendrogram exists for the run. A missing row gives a null
            /// scalar, and so false.
            /// </summary>
            public static bool Any(IRepositoryConnection connection, string runId)
            {
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT RunId FROM AnalysisRunClusterDendrogram WHERE RunId=? LIMIT 1";
                    command.Parameters.AddWithValue(null, runId);

                    return !string.IsNullOrEmpty((string) command.ExecuteScalar());
                }
            }

            /// <summary>
            /// Returns every dendrogram row of the run, or an empty list when there is none.
            /// </summary>
            public static IEnumerable<AnalysisRunClusterDendrogram> Read(IRepositoryConnection connection, string runId)
            {
                var result = new List<AnalysisRunClusterDendrogram>();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM AnalysisRunClusterDendrogram WHERE RunId=?";
                    command.Parameters.AddWithValue(null, runId);

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var analysisRunClusterDendrogram = new AnalysisRunClusterDendrogram
                            {
                                RunId = (string) reader["RunId"],
                                GroupCount = Convert.ToInt32(reader["GroupCount"]),
                                Dendrogram = (string) reader["Dendrogram"]
                            };
                            result.Add(analysisRunClusterDendrogram);
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Removes all dendrograms of the run, for every group count.
            /// </summary>
            public static void Delete(IRepositoryConnection connection, IRepositoryTransaction transaction, string runId)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DELETE FROM AnalysisRunClusterDendrogram WHERE RunId=?";
                    command.Parameters.AddWithValue(null, runId);

                    command.ExecuteNonQuery();
                }

                connection.ReleaseMemory();
            }
        }
    }
}
