/*
 * Creates the first schema of the analysis-run repository: three SQLite tables for runs, per-run
 * output files and per-respondent run data. All three are built through one reused command inside
 * one transaction. Each CREATE statement uses IF NOT EXISTS, so calling UpgradeToVersion100 on a
 * database that already has these tables leaves them unchanged instead of failing. The version 200
 * and 300 upgrades read some of the internal name constants to look for columns that these version
 * 100 tables do not yet have.
 */
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns
{
    /// <summary>
    /// Defines the version 100 repository schema.
    /// </summary>
    public static class AnalysisRepositoryVersion100
    {
        #region Constants

        // SQLite object identifiers.
        internal const string AnalysisUtilityRunsVersion100TableName = "analysis_utility_runs";
        internal const string AnalysisUtilityRunDataVersion100TableName = "analysis_utility_run_data";
        const string AnalysisRunOutputFilesVersion100TableName = "analysis_utility_run_output_files";
        internal const string NameVersion100ColumnName = "name";
        const string RunIdVersion100ColumnName = "run_id";
        const string RunNameVersion100ColumnName = "run_name";
        const string RunTypeVersion100ColumnName = "run_type";
        const string LastRunDateVersion100ColumnName = "last_run_date";
        const string MetaDataVersion100ColumnName = "metadata";
        const string RespondentCountLastRunVersion100ColumnName = "respondent_count_last_run";
        const string SettingsVersion100ColumnName = "settings";
        const string ExerciseNameVersion100ColumnName = "exercise_name";
        const string HasNoneParameterVersion100ColumnName = "has_none_parameter";
        const string RestartVersion100ColumnName = "restart";
        const string SimulationInfoVersion100ColumnName = "simulation_info";
        const string UtilityRescaleVersion100ColumnName = "utility_rescale";
        const string MaxDiffRescaleAnchoredVersion100ColumnName = "maxdiff_rescale_anchored";
        const string MaxDiffRescaleNotAnchoredVersion100ColumnName = "maxdiff_rescale_not_anchored";
        const string ReasonNeedsRefreshVersion100ColumnName = "reason_needs_refresh";
        const string RespIdVersion100ColumnName = "resp_id";
        const string FitVersion100ColumnName = "fit";
        const string WeightVersion100ColumnName = "weight";
        const string UtilitiesVersion100ColumnName = "utilities";
        const string LClassGroupVersion100ColumnName = "lclass_group";
        const string IsMaxDiffVersion100ColumnName = "is_maxdiff";
        const string FileNameVersion100ColumnName = "filename";
        const string ContentsVersion100ColumnName = "contents";
        /// <summary>
        /// None of the CREATE statements below contains these three columns. UpgradeToVersion200
        /// compares table_info names against these strings and adds whichever are absent.
        /// </summary>
        internal const string IncludeImportancesVersion100ColumnName = "include_importances";
        internal const string LClassGroupMembershipVersion100ColumnName = "lclass_group_membership";
        internal const string ImportancesVersion100ColumnName = "importances";

        // Create the various tables to be used in the repository.
        const string UtilityRunsVersion100CreateTableCommandText =
            "CREATE TABLE IF NOT EXISTS analysis_utility_runs (" +
                "run_id INTEGER NOT NULL UNIQUE PRIMARY KEY AUTOINCREMENT, " +
                "run_name TEXT COLLATE NOCASE NOT NULL, " +
                "run_type INTEGER NOT NULL, " +
                "last_run_date INTEGER," +
                "metadata TEXT," +
                "respondent_count_last_run INTEGER," +
                "settings BLOB NOT NULL," +
                "exercise_name TEXT NOT NULL," +
                "has_none_parameter INTEGER NOT NULL," +
                "restart BLOB," +
                "simulation_info BLOB," +
                "utility_rescale INTEGER NOT NULL DEFAULT 0," +
                "maxdiff_rescale_anchored INTEGER NOT NULL DEFAULT 0," +
                "maxdiff_rescale_not_anchored INTEGER NOT NULL DEFAULT 0," +
                "reason_needs_refresh TEXT)";

        /// <summary>
        /// Each output file row links by run_id to a run. No primary key or UNIQUE constraint is
        /// declared, so one run can own several files and the same filename can repeat; filename
        /// comparisons ignore case.
        /// </summary>
        const string UtilityRunOutputFilesVersion100CreateTableCommandText =
            "CREATE TABLE IF NOT EXISTS analysis_utility_run_output_files (" +
                "run_id INTEGER NOT NULL, " +
                "filename TEXT COLLATE NOCASE NOT NULL, " +
                "contents BLOB NOT NULL, " +
                "FOREIGN KEY(run_id) REFERENCES analysis_utility_runs(run_id))";

        /// <summary>
        /// No key or uniqueness constraint is declared, so nothing prevents repeated run_id/resp_id
        /// pairs. Fit, weight and utilities are stored as case-insensitive text, and is_maxdiff is
        /// 0 when an insert omits it.
        /// </summary>
        const string UtilityRunDataVersion100CreateTableCommandText =
            "CREATE TABLE IF NOT EXISTS analysis_utility_run_data (" +
                "run_id INTEGER NOT NULL , " +
                "resp_id TEXT COLLATE NOCASE NOT NULL, " +
                "fit TEXT COLLATE NOCASE NOT NULL, " +
                "weight TEXT COLLATE NOCASE NOT NULL, " +
                "utilities TEXT COLLATE NOCASE NOT NULL, " +
                "lclass_group INTEGER, " +
                "is_maxdiff INTEGER NOT NULL DEFAULT 0," +
                "FOREIGN KEY(run_id) REFERENCES analysis_utility_run_output_files(run_id))";

        #endregion


        #region Methods

        /// <summary>
        /// Upgrades the specified database to version 100 of the repository schema.
        /// </summary>
        /// <param name="connection">The connection to the sqlite3 database to upgrade.</param>
        public static void UpgradeToVersion100(IRepositoryConnection connection)
        {
            // One command object serves all three statements by swapping CommandText. The inner
            // using disposes the transaction before the outer one disposes the command.
            using (IRepositoryCommand command = connection.CreateCommand())
            {
                using (IRepositoryTransaction repositoryTransaction = connection.BeginTransaction())
                {
                    // Binding the command to the transaction makes every statement below run
                    // inside it. Commit is reached only if all three ExecuteNonQuery calls return;
                    // an exception leaves both using blocks without calling Commit.
                    command.Transaction = repositoryTransaction;

                    //Create the analysis_utility_runs table.
                    command.CommandText = UtilityRunsVersion100CreateTableCommandText;
                    command.ExecuteNonQuery();

                    //Create the analysis_utility_run_output_files table.
                    command.CommandText = UtilityRunOutputFilesVersion100CreateTableCommandText;
                    // Created after analysis_utility_runs, the table its foreign key names.
                    command.ExecuteNonQuery();

                    //Create the analysis_utility_run_data table.
                    command.CommandText = UtilityRunDataVersion100CreateTableCommandText;
                    // Created last; its foreign key names run_id of
                    // analysis_utility_run_output_files.
                    command.ExecuteNonQuery();

                    //Commit the table.
                    repositoryTransaction.Commit();
                }
            }

            // Cleanup resources allocated under the hood.
            connection.ReleaseMemory();
        }

        #endregion
    }
}
