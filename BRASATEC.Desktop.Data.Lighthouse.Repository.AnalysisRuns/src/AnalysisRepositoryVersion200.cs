namespace BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns
{
    using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;

    public static class AnalysisRepositoryVersion200
    {
        #region Constants

        const string TableInfoVersion200 = "table_info";
        internal const string PragmaTableInfoUtilityRunsVersion200CommandText = "PRAGMA table_info(analysis_utility_runs)";
        const string PragmaTableInfoUtilityRunDataVersion200CommandText = "PRAGMA table_info(analysis_utility_run_data)";

        /// <summary>
        /// SQLite refuses to add a NOT NULL column without a non-null default, so DEFAULT 0 is
        /// needed; existing runs then read 0.
        /// </summary>
        const string AddIncludeImportancesColumnVersion200CommandText = "ALTER TABLE analysis_utility_runs ADD COLUMN include_importances INTEGER NOT NULL DEFAULT 0";
        /// <summary>
        /// This prefix is joined with one of the two suffixes below to form a complete statement.
        /// For example, the prefix plus AddImportancesVersion200Suffix adds a nullable importances
        /// TEXT column.
        /// </summary>
        const string AddNewUtilityRunDataColumnVersion200Prefix = "ALTER TABLE analysis_utility_run_data ADD COLUMN ";
        const string AddLClassGroupMembershipVersion200Suffix = "lclass_group_membership INTEGER";
        const string AddImportancesVersion200Suffix = "importances TEXT COLLATE NOCASE";

        #endregion


        #region Methods

        /// <summary>
        /// Upgrades the database to version 200 of the database schema.
        /// </summary>
        public static void UpgradeToVersion200(IRepositoryConnection connection)
        {
            using (IRepositoryCommand command = connection.CreateCommand())
            {
                using (IRepositoryTransaction repositoryTransaction = connection.BeginTransaction())
                {
                    command.Transaction = repositoryTransaction;

                    // Check if include_importances exists on the analysis_utility_runs table.
                    command.CommandText = PragmaTableInfoUtilityRunsVersion200CommandText;
                    // The column is assumed missing until a matching row is found. If the table is
                    // absent, no rows come back and the flag stays true.
                    bool isMissingIncludeImportancesColumn = true;
                    using (IRepositoryDataReader dataReader = command.ExecuteReader())
                    {
                        // The ordinal is looked up once before reading. The comparison below is an
                        // exact, case-sensitive match against the lowercase names.
                        int nameOrdinal = dataReader.GetOrdinal(AnalysisRepositoryVersion100.NameVersion100ColumnName);
                        while (dataReader.Read())
                        {
                            if (dataReader.GetString(nameOrdinal) == AnalysisRepositoryVersion100.IncludeImportancesVersion100ColumnName)
                            {
                                isMissingIncludeImportancesColumn = false;
                                // Scanning stops once the column is found. The reader is disposed
                                // before the same command is reused for the ALTER statement.
                                break;
                            }
                        }
                    }
                    if (isMissingIncludeImportancesColumn)
                    {
                        // Add the missing column.
                        command.CommandText = AddIncludeImportancesColumnVersion200CommandText;
                        command.ExecuteNonQuery();
                    }

                    // Check if both new columns (lclass_group_membership and importances) exists on the analysis_utility_run_data table.
                    command.CommandText = PragmaTableInfoUtilityRunDataVersion200CommandText;
                    bool isMissingLClassGroupMembershipColumn = true;
                    bool isMissingImportancesColumn = true;
                    using (IRepositoryDataReader dataReader = command.ExecuteReader())
                    {
                        int nameOrdinal = dataReader.GetOrdinal(AnalysisRepositoryVersion100.NameVersion100ColumnName);
                        // Example: the table already has importances but not
                        // lclass_group_membership. The importances row clears only its own flag,
                        // the loop reads every row without breaking, and only
                        // lclass_group_membership is added below.
                        while (dataReader.Read())
                        {
                            if (dataReader.GetString(nameOrdinal) == AnalysisRepositoryVersion100.LClassGroupMembershipVersion100ColumnName)
                            {
                                isMissingLClassGroupMembershipColumn = false;
                            } else if (dataReader.GetString(nameOrdinal) == AnalysisRepositoryVersion100.ImportancesVersion100ColumnName)
                            {
                                isMissingImportancesColumn = false;
                            }
                            if (!isMissingLClassGroupMembershipColumn && !isMissingImportancesColumn)
                            {
                                break;
                            }
                        }
                    }
                    if (isMissingLClassGroupMembershipColumn || isMissingImportancesColumn)
                    {
                        if (isMissingLClassGroupMembershipColumn)
                        {
                            // Add the missing column.
                            command.CommandText = AddNewUtilityRunDataColumnVersion200Prefix + AddLClassGroupMembershipVersion200Suffix;
                            command.ExecuteNonQuery();
                        }
                        if (isMissingImportancesColumn)
                        {
                            // Add the missing column.
                            command.CommandText = AddNewUtilityRunDataColumnVersion200Prefix + AddImportancesVersion200Suffix;
                            command.ExecuteNonQuery();
                        }
                    }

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
