/*
 * Defines the version-300 simulator schema and migrates earlier data into it. UpgradeToVersion300
 * creates the SimulatorProjectSetting and SimulatorResult tables. It then copies the rows of the
 * version-100 global_study_settings and version-200 simulator_results tables into them, tagging
 * each copied row with the Conjoint project type, and finally drops the two earlier tables. The
 * nested classes give the row shapes and the static SQL helpers used both by the migration and for
 * later reads, inserts and deletes. Every helper accepts an optional transaction and leaves the
 * command unattached when it is null. Result contents pass through Zip on insert and Unzip on
 * read.
 */
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Simulation
{
    public static class SimulatorRepositoryVersion300
    {
        /// <summary>
        /// Values written into the ProjectType column; the migration below writes
        /// ConjointProjectType for every row it copies.
        /// </summary>
        public const string ConjointProjectType = "Conjoint";
        public const string MaxDiffProjectType = "MaxDiff";

        /// <summary>
        /// Settings table first, then results, both in the caller's transaction; IF NOT EXISTS in
        /// each helper leaves existing tables and rows as they are.
        /// </summary>
        public static void CreateTables(IRepositoryConnection connection, IRepositoryTransaction transaction)
        {
            SimulatorProjectSetting.CreateTable(connection, transaction);
            SimulatorResult.CreateTable(connection, transaction);
        }

        /// <summary>
        /// Empties both tables but keeps their definitions, unlike the DeleteTable helpers, which
        /// drop them; with a null transaction the deletes run without an explicit transaction.
        /// </summary>
        public static void DeleteAllData(IRepositoryConnection connection, IRepositoryTransaction transaction)
        {
            using (var command = connection.CreateCommand())
            {
                if (transaction != null)
                {
                    command.Transaction = transaction;
                }

                command.CommandText = "DELETE FROM SimulatorResult";
                command.ExecuteNonQuery();

                command.CommandText = "DELETE FROM SimulatorProjectSetting";
                command.ExecuteNonQuery();
            }

            connection.ReleaseMemory();
        }

        /// <summary>
        /// Order matters: the new tables are created and committed first so the inserts have a
        /// target. Both conversions then read the old tables, and those tables are dropped only
        /// after both conversions have committed. Each step commits its own transaction, so a
        /// failure partway through leaves the earlier steps committed.
        /// </summary>
        public static void UpgradeToVersion300(IRepositoryConnection connection, IConvertLegacySimulationDatabaseFields converter)
        {
            var transaction = connection.BeginTransaction();
            CreateTables(connection, transaction);
            transaction.Commit();

            ConvertProjectSettings();
            ConvertSimulatorResults();
            DropOldTables();

            // Reads every row of the version-100 settings table, decodes each blob with the
            // converter and inserts one settings row per decoded pair, committing once at the end.
            // For example, a blob decoding to {A: "1", B: ""} yields one Conjoint row with key A
            // and value 1.
            void ConvertProjectSettings()
            {
                var innerTransaction = connection.BeginTransaction();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM global_study_settings";
                    using (var dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            var projectType = (string) dataReader["key"];
                            var contents = (byte[]) dataReader["value"];
                            var settings = converter.ConvertBinaryFormat(contents);
                            foreach (var setting in settings)
                            {
                                // Null and empty values are skipped, so only pairs with a
                                // non-empty value are stored.
                                if (!string.IsNullOrEmpty(setting.Value))
                                {
                                    SimulatorProjectSetting.Create(connection, innerTransaction, ConjointProjectType, setting.Key,
                                        setting.Value);
                                }
                            }
                        }
                    }
                }

                innerTransaction.Commit();
            }

            // Copies each version-200 result row into SimulatorResult under the Conjoint project
            // type: scenario_key becomes ScenarioId, item_key becomes FileName, and the blob is
            // compressed by SimulatorResult.Create on the way in.
            void ConvertSimulatorResults()
            {
                var innerTransaction = connection.BeginTransaction();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM simulator_results";
                    using (var dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            var scenarioId = (string) dataReader["scenario_key"];
                            var fileName = (string) dataReader["item_key"];
                            var contents = (byte[]) dataReader["results"];
                            SimulatorResult.Create(connection, innerTransaction, ConjointProjectType, scenarioId, fileName, contents);
                        }
                    }
                }

                innerTransaction.Commit();
            }

            // Runs last and drops both earlier tables in one transaction; IF EXISTS keeps it from
            // failing when a table is already gone.
            void DropOldTables()
            {
                var innerTransaction = connection.BeginTransaction();
                using (var command = connection.CreateCommand())
                {
                    command.Transaction = innerTransaction;

                    command.CommandText = "DROP TABLE IF EXISTS global_study_settings";
                    command.ExecuteNonQuery();

                    command.CommandText = "DROP TABLE IF EXISTS simulator_results";
                    command.ExecuteNonQuery();
                }

                innerTransaction.Commit();
                connection.ReleaseMemory();
            }
        }

        /// <summary>
        /// One row of SimulatorProjectSetting: a text key/value pair scoped by project type. The
        /// table declares no key, so two rows may share ProjectType and Key, and the single-key
        /// Read then returns whichever it reads last.
        /// </summary>
        public class SimulatorProjectSetting
        {
            public string ProjectType { get; set; }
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

                    // COLLATE NOCASE makes comparisons on these columns ignore ASCII case, so a
                    // lookup for "conjoint" also matches rows stored as "Conjoint".
                    command.CommandText =
                        "CREATE TABLE IF NOT EXISTS SimulatorProjectSetting (ProjectType TEXT COLLATE NOCASE NOT NULL, Key TEXT COLLATE NOCASE NOT NULL, Value TEXT COLLATE NOCASE NOT NULL)";
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Drops the table together with all its rows; IF EXISTS makes this a no-op when the
            /// table is absent.
            /// </summary>
            public static void DeleteTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DROP TABLE IF EXISTS SimulatorProjectSetting";
                    command.ExecuteNonQuery();
                }
            }

            public static void Create(IRepositoryConnection connection, IRepositoryTransaction transaction, string projectType, string key,
                string value)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    // The values bind to the ? placeholders in the order they are added, so the
                    // three calls must stay in the column order ProjectType, Key, Value.
                    command.CommandText = "INSERT INTO SimulatorProjectSetting (ProjectType,Key,Value) VALUES (?,?,?)";
                    command.Parameters.AddWithValue(null, projectType);
                    command.Parameters.AddWithValue(null, key);
                    command.Parameters.AddWithValue(null, value);
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Inserts one row per dictionary entry, each through its own command, under the given
            /// transaction; an empty dictionary inserts nothing. Unlike the migration, this does
            /// not filter out empty values.
            /// </summary>
            public static void Create(IRepositoryConnection connection, IRepositoryTransaction transaction, string projectType,
                IDictionary<string, string> dictionary)
            {
                foreach (var item in dictionary)
                {
                    using (var command = connection.CreateCommand())
                    {
                        if (transaction != null)
                        {
                            command.Transaction = transaction;
                        }

                        command.CommandText = "INSERT INTO SimulatorProjectSetting (ProjectType,Key,Value) VALUES (?,?,?)";
                        command.Parameters.AddWithValue(null, projectType);
                        command.Parameters.AddWithValue(null, item.Key);
                        command.Parameters.AddWithValue(null, item.Value);
                        command.ExecuteNonQuery();
                    }
                }
            }

            /// <summary>
            /// Returns null when no row matches. Each row read overwrites the previous result, so
            /// with duplicates the last one wins. ProjectType is copied from the argument, not the
            /// row, so it keeps the caller's casing.
            /// </summary>
            public static SimulatorProjectSetting Read(IRepositoryConnection connection, string projectType, string key)
            {
                SimulatorProjectSetting projectSetting = null;
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT Key,Value FROM SimulatorProjectSetting WHERE ProjectType=? AND Key=?";
                    command.Parameters.AddWithValue(null, projectType);
                    command.Parameters.AddWithValue(null, key);
                    using (var dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            projectSetting = new SimulatorProjectSetting
                            {
                                ProjectType = projectType,
                                Key = (string) dataReader["Key"],
                                Value = (string) dataReader["Value"]
                            };
                        }
                    }
                }

                return projectSetting;
            }

            /// <summary>
            /// Builds the full list before returning; it is empty rather than null when nothing
            /// matches. As in the single-key Read, ProjectType echoes the argument.
            /// </summary>
            public static IEnumerable<SimulatorProjectSetting> Read(IRepositoryConnection connection, string projectType)
            {
                var results = new List<SimulatorProjectSetting>();

                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT Key,Value FROM SimulatorProjectSetting WHERE ProjectType=?";
                    command.Parameters.AddWithValue(null, projectType);
                    using (var dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            results.Add(new SimulatorProjectSetting
                            {
                                ProjectType = projectType,
                                Key = (string) dataReader["Key"],
                                Value = (string) dataReader["Value"]
                            });
                        }
                    }
                }

                return results;
            }

            /// <summary>
            /// Deletes every settings row of the given project type, matched without regard to
            /// ASCII case, and leaves other project types in place.
            /// </summary>
            public static void Delete(IRepositoryConnection connection, IRepositoryTransaction transaction, string projectType)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.Parameters.AddWithValue(null, projectType);
                    command.CommandText = "DELETE FROM SimulatorProjectSetting WHERE ProjectType=?";
                    command.ExecuteNonQuery();
                }

                connection.ReleaseMemory();
            }
        }

        /// <summary>
        /// One stored simulation output, identified by project type, scenario and file name.
        /// Contents holds the uncompressed bytes in memory, while the database column holds the Zip
        /// output.
        /// </summary>
        public class SimulatorResult
        {
            public string ProjectType { get; set; }
            public string ScenarioId { get; set; }
            public string FileName { get; set; }
            public byte[] Contents { get; set; }

            /// <summary>
            /// Creates the results table if it is absent. The three identifying columns ignore
            /// ASCII case in comparisons, and Contents must be non-null.
            /// </summary>
            public static void CreateTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText =
                        "CREATE TABLE IF NOT EXISTS SimulatorResult (ProjectType TEXT COLLATE NOCASE NOT NULL, ScenarioId TEXT COLLATE NOCASE NOT NULL, FileName TEXT COLLATE NOCASE NOT NULL, Contents BLOB NOT NULL)";
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Drops the results table and every stored blob in it; a no-op when the table is
            /// absent.
            /// </summary>
            public static void DeleteTable(IRepositoryConnection connection, IRepositoryTransaction transaction)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DROP TABLE IF EXISTS SimulatorResult";
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Values bind to the placeholders in the order ProjectType, ScenarioId, FileName,
            /// Contents. The contents are passed through Zip before storage, so a direct read of
            /// the column yields the Zip output, not the original bytes.
            /// </summary>
            public static void Create(IRepositoryConnection connection, IRepositoryTransaction transaction, string projectType,
                string scenarioId, string fileName, byte[] contents)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "INSERT INTO SimulatorResult (ProjectType,ScenarioId,FileName,Contents) VALUES (?,?,?,?)";
                    command.Parameters.AddWithValue(null, projectType);
                    command.Parameters.AddWithValue(null, scenarioId);
                    command.Parameters.AddWithValue(null, fileName);
                    command.Parameters.AddWithValue(null, contents.Zip());
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Returns null when nothing matches; otherwise it returns the last matching row read.
            /// Unlike the settings reader, ProjectType comes from the stored row, so it keeps the
            /// stored casing.
            /// </summary>
            public static SimulatorResult Read(IRepositoryConnection connection, string projectType, string scenarioId,
                string fileName)
            {
                SimulatorResult projectSetting = null;
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM SimulatorResult WHERE ProjectType=? AND ScenarioId=? AND FileName=?";
                    command.Parameters.AddWithValue(null, projectType);
                    command.Parameters.AddWithValue(null, scenarioId);
                    command.Parameters.AddWithValue(null, fileName);
                    using (var dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            projectSetting = new SimulatorResult
                            {
                                ProjectType = (string) dataReader["ProjectType"],
                                ScenarioId = (string) dataReader["ScenarioId"],
                                FileName = (string) dataReader["FileName"]
                            };
                            // These bytes are the Zip output written by Create, so Unzip restores
                            // what the caller originally passed in.
                            var zippedContents = (byte[]) dataReader["Contents"];
                            projectSetting.Contents = zippedContents.Unzip();
                        }
                    }
                }

                return projectSetting;
            }

            /// <summary>
            /// Removes every row matching all three identifiers, compared without regard to ASCII
            /// case; with no match nothing is deleted.
            /// </summary>
            public static void Delete(IRepositoryConnection connection, IRepositoryTransaction transaction,
                string projectType, string scenarioId, string fileName)
            {
                using (var command = connection.CreateCommand())
                {
                    if (transaction != null)
                    {
                        command.Transaction = transaction;
                    }

                    command.CommandText = "DELETE FROM SimulatorResult WHERE ProjectType=? AND ScenarioId=? AND FileName=?";
                    command.Parameters.AddWithValue(null, projectType);
                    command.Parameters.AddWithValue(null, scenarioId);
                    command.Parameters.AddWithValue(null, fileName);
                    command.ExecuteNonQuery();
                }

                connection.ReleaseMemory();
            }
        }
    }
}
