/*
 * Upgrades the simulator database to schema version 200 by creating simulator_results, which
 * stores one non-null results blob per scenario and item pair; the composite primary key allows at
 * most one row for each pair. The create runs in its own committed transaction, and IF NOT EXISTS
 * leaves an existing table untouched on a repeat run.
 */
using System.Runtime.CompilerServices;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;

[assembly: InternalsVisibleTo("Desktop.Data.Lighthouse.Repository.SimulationTests")]

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Simulation
{
    public static class SimulatorRepositoryVersion200
    {
        private const string CreateSimulationResultsTableCommandText =
            "CREATE TABLE IF NOT EXISTS simulator_results (" +
            "scenario_key TEXT NOT NULL, " +
            "item_key TEXT NOT NULL, " +
            "results BLOB NOT NULL, " +
            "PRIMARY KEY (scenario_key, item_key)" +
            ")";

        public static void UpgradeToVersion200(IRepositoryConnection connection)
        {
            using (var command = connection.CreateCommand())
            using (var transaction = connection.BeginTransaction())
            {
                command.Transaction = transaction;
                command.CommandText = CreateSimulationResultsTableCommandText;
                command.ExecuteNonQuery();

                transaction.Commit();
            }

            connection.ReleaseMemory();
        }
    }
}
