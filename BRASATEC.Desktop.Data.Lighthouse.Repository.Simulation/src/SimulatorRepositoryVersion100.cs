/*
 * Upgrades the simulator database to schema version 100 by creating global_study_settings, a
 * key/value table whose key is unique and whose value is a blob. The create runs in its own
 * transaction, committed before memory is released, and IF NOT EXISTS leaves an existing table and
 * its rows untouched on a repeat run.
 */
using System.Runtime.CompilerServices;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;

[assembly: InternalsVisibleTo("Desktop.Data.Lighthouse.Repository.SimulationTests")]

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Simulation
{
    public static class SimulatorRepositoryVersion100
    {
        private const string CreateGlobalStudySettingsTableCommandText =
            "CREATE TABLE IF NOT EXISTS global_study_settings (" +
            "key NOT NULL UNIQUE PRIMARY KEY, " +
            "value BLOB" +
            ")";

        public static void UpgradeToVersion100(IRepositoryConnection connection)
        {
            using (var command = connection.CreateCommand())
            using (var transaction = connection.BeginTransaction())
            {
                command.Transaction = transaction;
                command.CommandText = CreateGlobalStudySettingsTableCommandText;
                command.ExecuteNonQuery();

                transaction.Commit();
            }

            connection.ReleaseMemory();
        }
    }
}
