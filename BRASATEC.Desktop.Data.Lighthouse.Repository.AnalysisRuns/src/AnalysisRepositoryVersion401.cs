/*
 * Upgrades a repository to version 401 in one transaction. It creates the cluster membership and
 * dendrogram tables using the table definitions from version 400.
 */
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns
{
    public static class AnalysisRepositoryVersion401
    {
        public static void UpgradeToVersion401(IRepositoryConnection connection)
        {
            using (var tr = connection.BeginTransaction())
            {
                // Both tables are created on tr, so they take effect together at the commit below.
                AnalysisRepositoryVersion400.AnalysisRunClusterMembership.CreateTable(connection, tr);
                AnalysisRepositoryVersion400.AnalysisRunClusterDendrogram.CreateTable(connection, tr);
                tr.Commit();
                connection.ReleaseMemory();
            }
        }
    }
}
