namespace BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns
{
    using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;

    public static class AnalysisRepositoryVersion300
    {
        #region Constants

        const string AnalysisUtilityRunsTableName = "analysis_utility_runs";
        const string MaxDiffExportMissingsAsBlanksColumnName = "maxdiff_export_missings_as_blanks";

        /// <summary>
        /// The statement is concatenated from constants, so the whole text is a compile-time
        /// constant. SQLite accepts the added NOT NULL column only because of DEFAULT 0, and
        /// existing runs then read 0.
        /// </summary>
        private const string AddMaxDiffExportMissingsAsBlanksVersion300CommandText =
            "ALTER TABLE " + AnalysisUtilityRunsTableName + " ADD COLUMN " + MaxDiffExportMissingsAsBlanksColumnName + " INTEGER NOT NULL DEFAULT 0";

        #endregion


        #region Methods

        /// <summary>
        /// Upgrades the database to version 300 of the database schema.
        /// </summary>
        public static void UpgradeToVersion300(IRepositoryConnection connection)
        {
            using (IRepositoryCommand command = connection.CreateCommand())
            {
                using (IRepositoryTransaction repositoryTransaction = connection.BeginTransaction())
                {
                    command.Transaction = repositoryTransaction;

                    // Check if maxdiff_export_missings_as_blanks exists on the analysis_utility_runs table.
                    bool isMissingMissingAsBlanksColumn = true;
                    command.CommandText = "PRAGMA table_info(" + AnalysisUtilityRunsTableName + ")";
                    using (IRepositoryDataReader dataReader = command.ExecuteReader())
                    {
                        // Reuses the "name" constant from version 100 because every table_info row
                        // gives its column's name in that field. The match below is exact and
                        // case-sensitive.
                        int nameOrdinal = dataReader.GetOrdinal(AnalysisRepositoryVersion100.NameVersion100ColumnName);
                        while (dataReader.Read())
                        {
                            if (dataReader.GetString(nameOrdinal) == MaxDiffExportMissingsAsBlanksColumnName)
                            {
                                isMissingMissingAsBlanksColumn = false;
                                break;
                            }
                        }
                    }
                    if (isMissingMissingAsBlanksColumn)
                    {
                        // Add the missing column.
                        command.CommandText = AddMaxDiffExportMissingsAsBlanksVersion300CommandText;
                        command.ExecuteNonQuery();
                    }

                    //Commit the table.
                    repositoryTransaction.Commit();

                    // Cleanup resources allocated under the hood.
                    connection.ReleaseMemory();
                }
            }
        }

        #endregion
    }
}
