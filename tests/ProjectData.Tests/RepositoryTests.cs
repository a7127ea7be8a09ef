/*
 * Stores data in a SQLite file unique to each test instance and reads it back through a second
 * connection opened with the other flag value. The tests cover the key-value properties table and
 * the AnalysisRepositoryVersion400 tables. Dispose forces a collection and waits for finalizers so
 * that connection objects not yet finalized let go of the file before it is deleted.
 */
using System;
using System.IO;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Repository.AnalysisRuns;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Core;
using Xunit;

namespace ProjectData.Tests
{
    public class RepositoryTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "projectdata-" + Guid.NewGuid().ToString("N") + ".sqlite");

        public void Dispose()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            File.Delete(_file);
        }

        [Fact]
        public void PropertiesAreStoredInTheSqliteFileAndReadBack()
        {
            // Disposing this connection at the end of the block ends the write phase before the
            // reading connection opens.
            using (var sqlite = SQLiteConnectionHelpers.GetSqliteConnection(_file, false))
            {
                sqlite.Open();
                var repository = new PropertiesRepository(new RepositoryConnection(sqlite));
                repository.CreatePropertiesTable(null);
                repository.InsertProperty(null, "Name", "Study1");
                repository.InsertProperty(null, "Count", 42);
                // Inserting "Name" again replaces the earlier value: the read below gets "Study2".
                repository.InsertProperty(null, "Name", "Study2");
            }

            using (var sqlite = SQLiteConnectionHelpers.GetSqliteConnection(_file, true))
            {
                sqlite.Open();
                var repository = new PropertiesRepository(new RepositoryConnection(sqlite));
                Assert.Equal("Study2", repository.GetPropertyOrDefault("Name", ""));
                // The default's type picks the return type, and the stored 42 comes back as a
                // long.
                Assert.Equal(42L, repository.GetPropertyOrDefault("Count", 0L));
                // A key that was never inserted yields the given default.
                Assert.Equal("none", repository.GetPropertyOrDefault("Missing", "none"));
            }
        }

        [Fact]
        public void PropertyKeysIgnoreCaseAndAStoredNullValueLoads()
        {
            using (var sqlite = SQLiteConnectionHelpers.GetSqliteConnection(_file, false))
            {
                sqlite.Open();
                var repository = new PropertiesRepository(new RepositoryConnection(sqlite));
                repository.CreatePropertiesTable(null);
                repository.InsertProperty(null, "Name", "Study1");
                // This key differs from the one above only in case, and "NAME" later reads this
                // value, so keys compare without regard to case.
                repository.InsertProperty(null, "name", "Study2");
                // The type argument is spelled out because a null literal gives nothing to infer T
                // from.
                repository.InsertProperty<string>(null, "Note", null);
            }

            using (var sqlite = SQLiteConnectionHelpers.GetSqliteConnection(_file, true))
            {
                sqlite.Open();
                var repository = new PropertiesRepository(new RepositoryConnection(sqlite));
                Assert.Equal("Study2", repository.GetPropertyOrDefault("NAME", ""));
                // A property stored with a null value still counts as present.
                Assert.True(repository.ContainsProperty("Note"));
            }
        }

        [Fact]
        public void AnAnalysisRunIsStoredWithItsSettingsAndFile()
        {
            using (var sqlite = SQLiteConnectionHelpers.GetSqliteConnection(_file, false))
            {
                sqlite.Open();
                var connection = new RepositoryConnection(sqlite);
                // The tables and all three rows are created in one transaction and committed
                // before the reads.
                using (var transaction = connection.BeginTransaction())
                {
                    AnalysisRepositoryVersion400.CreateTables(connection, transaction);
                    AnalysisRepositoryVersion400.AnalysisRun.Create(connection, transaction, "1", "HB Run", "HB", 0, new DateTime(2024, 5, 1));
                    AnalysisRepositoryVersion400.AnalysisRunSetting.Create(connection, transaction, "1", "Iterations", "20000");
                    AnalysisRepositoryVersion400.AnalysisRunFile.Create(connection, transaction, "1", "out.csv", new byte[] { 1, 2, 3 });
                    transaction.Commit();
                }

                var run = AnalysisRepositoryVersion400.AnalysisRun.Read(connection, "1");
                Assert.Equal("HB Run", run.RunName);
                Assert.Equal("HB", run.RunType);
                // The run id can be found again from the run's name.
                Assert.Equal("1", AnalysisRepositoryVersion400.AnalysisRun.GetRunIdFromRunName(connection, "HB Run"));
                Assert.Equal("20000", AnalysisRepositoryVersion400.AnalysisRunSetting.Read(connection, "1", "Iterations").Value);
                Assert.Equal(new byte[] { 1, 2, 3 }, AnalysisRepositoryVersion400.AnalysisRunFile.Read(connection, "1", "out.csv").Contents);

                using (var transaction = connection.BeginTransaction())
                {
                    AnalysisRepositoryVersion400.AnalysisRun.Delete(connection, transaction, "1");
                    transaction.Commit();
                }
                // Read without a run id lists all runs; after the committed delete there are none.
                Assert.Empty(AnalysisRepositoryVersion400.AnalysisRun.Read(connection));
            }
        }
    }
}
