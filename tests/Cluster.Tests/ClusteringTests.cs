/*
 * Runs batch k-means, single k-means, hierarchical, latent class, DBSCAN, HDBSCAN and ensemble
 * clustering on small data sets. It checks the status, memberships and report cells they produce,
 * and the failure messages for empty, unreplicated, oversized, blank-portfolio and cancelled runs.
 * Each run blocks on Cluster and shares one engine configuration capped at two parallel tasks.
 * Report generators write into a recording grid whose cells are looked up under names such as
 * "Summary".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Analysis.Cluster.Dbscan;
using BRASATEC.Analysis.Cluster.Ensemble;
using BRASATEC.Analysis.Cluster.Hierarchical;
using BRASATEC.Analysis.Cluster.KMeans;
using BRASATEC.Analysis.Cluster.LatentClass;
using BRASATEC.Data.Abstractions;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace Cluster.Tests
{
    public class ClusteringTests
    {
        /// <summary>
        /// Shared by every test; a cap of two keeps runs light while still exercising parallel code
        /// paths.
        /// </summary>
        private static readonly IClusterEngineConfiguration Engine = new DefaultClusterEngineConfiguration { MaxDegreeOfParallelism = 2 };

        /// <summary>
        /// The expression body returns a new object on each call, so a test that changes a field
        /// does not affect the others. The distance start and seed 7 make results repeatable.
        /// </summary>
        private static KMeansSettings KMeans(int groupCount) => new KMeansSettings
        {
            GroupCount = groupCount,
            ReplicationCount = 3,
            IterationCount = 50,
            MinimumGroupSize = 1,
            StartStrategy = KMeansStartStrategy.Distance,
            RandomSeed = 7,
        };

        [Fact]
        public void BatchKMeansSplitsTheTwoGroupsAndWritesTheMembershipReport()
        {
            var provider = TestData.TwoGroups();
            // Batch k-means runs each group count from 2 to 3, and the test expects both counts as
            // keys of ResultsByGroupCount.
            var settings = new BatchKMeansSettings { MinGroups = 2, MaxGroups = 3, ReplicationCount = 3, IterationCount = 50, MinimumGroupSize = 1, StartStrategy = KMeansStartStrategy.Distance, RandomSeed = 3 };

            var result = new BatchKMeansClustering(provider, settings, Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Success, result.Status);
            // The second argument of Assert.True is the failure message, here the membership
            // written as a string.
            var two = result.Model.ResultsByGroupCount[2];
            Assert.True(TestData.SplitsAFromB(two), TestData.Groups(two));
            Assert.Equal(3, result.Model.ResultsByGroupCount[3].GroupCount);

            var grid = new RecordingReportGrid();
            BatchKMeansClusteringReportGenerator.Generate(grid, result.Model, provider, settings);
            var summary = grid.Cells["Summary"];
            Assert.Contains("2 Groups", summary);
            // The membership row of a1 shows its one-based group in the 2-group solution.
            int a1 = summary.IndexOf("a1");
            Assert.Equal((two.Membership[0] + 1).ToString(), summary[a1 + 1]);
            Assert.Contains("3 Groups", grid.Cells.Keys);
        }

        [Fact]
        public void HierarchicalClusteringCutsTheTreeIntoTheRequestedSolutionsWithTheirDendrograms()
        {
            var provider = TestData.TwoGroups();
            var settings = new HierarchicalSettings { GroupSolutions = new[] { 2, 3 }, LinkageMethod = HierarchicalLinkageMethod.Wards };

            var result = new HierarchicalClustering(provider, settings, Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Success, result.Status);
            var two = result.Model.ResultsByGroupCount[2];
            Assert.True(TestData.SplitsAFromB(two), TestData.Groups(two));
            Assert.Equal(3, result.Model.ResultsByGroupCount[3].GroupCount);

            // One dendrogram per group, each holding the records (leaves named by record index) of
            // one of the two groups.
            var trees = two.Dendrograms.Select(d => string.Join(",", d.GetAllRecordIds().OrderBy(id => id.Length).ThenBy(id => id))).OrderBy(s => s).ToArray();
            Assert.Equal(new[] { "[0],[1],[2],[3],[4],[5]", "[6],[7],[8],[9],[10],[11]" }, trees);
            Assert.All(two.Dendrograms, d => Assert.Equal(6, d.Count));
            // Both group dendrograms must have merged at a positive distance below 5.
            Assert.All(two.Dendrograms, d => Assert.True(d.MergeDistance > 0 && d.MergeDistance < 5));

            var grid = new RecordingReportGrid();
            HierarchicalClusteringReportGenerator.Generate(grid, result.Model, provider, settings);
            Assert.Contains("3 Groups", grid.Cells["Summary"]);
        }

        [Fact]
        public void HierarchicalReportMarksASolutionWithoutResultsAndStillWritesTheRest()
        {
            // Twelve records: the first merge already leaves eleven clusters, so a solution of
            // twelve groups has no result.
            var provider = TestData.TwoGroups();
            var settings = new HierarchicalSettings { GroupSolutions = new[] { 2, 12 }, LinkageMethod = HierarchicalLinkageMethod.Wards };
            var result = new HierarchicalClustering(provider, settings, Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();
            // The 12-group solution is absent from the results, so the report generator has to
            // handle a requested count with no entry.
            Assert.False(result.Model.ResultsByGroupCount.ContainsKey(12));

            var grid = new RecordingReportGrid();
            HierarchicalClusteringReportGenerator.Generate(grid, result.Model, provider, settings);

            // The missing solution gets its own sheet showing N/A, and the Settings sheet is still
            // written.
            Assert.Contains("N/A", grid.Cells["12 Groups"]);
            Assert.Contains("Settings", grid.Cells.Keys);
        }

        [Fact]
        public void LatentClassClusteringFindsTheTwoClasses()
        {
            // Diagonal covariances; the better of 2 seeded replications is kept by log-likelihood.
            var settings = new LatentClassSettings { GroupCount = 2, ReplicationCount = 2, IterationCount = 100, ConvergenceThreshold = 0.001, BestReplicationCriterion = LatentClassReplicationCriterion.LogLikelihood, CovarianceType = LatentClassCovarianceType.Diagonal, RandomSeed = 5 };

            var result = new LatentClassClustering(TestData.TwoGroups(), settings, Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Success, result.Status);
            Assert.True(TestData.SplitsAFromB(result.Model), TestData.Groups(result.Model));
            // A NaN log-likelihood would mean the fit broke down even if the memberships looked
            // right.
            Assert.False(double.IsNaN(result.Model.LogLikelihood));
        }

        [Fact]
        public void DbscanFindsTheTwoDenseGroupsAndMarksTheLoneRecordAsNoise()
        {
            var provider = TestData.TwoGroups();
            // The added record follows the twelve records, so its membership is at index 12.
            provider.Add(new ClusterDataRecord("lone", new[] { 30.0, -30.0 }));

            var result = new DbscanClustering(provider, new DbscanSettings { Epsilon = 2, MinPoints = 3 }, Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Success, result.Status);
            Assert.True(TestData.SplitsAFromB(result.Model), TestData.Groups(result.Model));
            // Noise is stored as -2 (unclassified would be -1).
            Assert.Equal(-2, result.Model.Membership[12]);
        }

        [Fact]
        public void DbscanTakesARecordFirstSeenAsNoiseIntoTheClusterThatReachesIt()
        {
            // "edge" comes first and has only one neighbour, so it is first marked as noise; the
            // core record "c1" then reaches it.
            var records = new[] { 0.0, 1.5, 2.5, 3.5 }.Select((x, i) => new ClusterDataRecord(i == 0 ? "edge" : "c" + i, new[] { x, 0.0 })).ToList();
            // Two continuous variables, matching the two values each record carries.
            var provider = new ClusteringDataProvider(records)
            {
                VariableLabels = new[] { "x", "y" },
                VariableInfo = new[] { new ClusterVariableInfo(VariableType.Continuous), new ClusterVariableInfo(VariableType.Continuous) },
            };

            var result = new DbscanClustering(provider, new DbscanSettings { Epsilon = 2, MinPoints = 3 }, Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Success, result.Status);
            // "0000" means all four records are in group 0, "edge" included.
            Assert.Equal("0000", TestData.Groups(result.Model));
        }

        [Fact]
        public void DensityStartPicksEachSampledRecordOnlyOnce()
        {
            var records = new[] { 0.0, 1.0, 2.0, 3.0 }.Select((x, i) => new ClusterDataRecord("r" + i, new[] { x, 0.0 })).ToList();
            var provider = new ClusteringDataProvider(records)
            {
                VariableLabels = new[] { "x", "y" },
                VariableInfo = new[] { new ClusterVariableInfo(VariableType.Continuous), new ClusterVariableInfo(VariableType.Continuous) },
            };
            var settings = KMeans(4);
            settings.ReplicationCount = 1;
            settings.StartStrategy = KMeansStartStrategy.Density;
            // One pass shows the start itself: a repeated start point leaves a group empty.
            settings.IterationCount = 1;

            var result = new KMeansClustering(provider, settings, Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Success, result.Status);
            // Four records and four groups, so four distinct memberships show that each start
            // point was a different record.
            Assert.Equal(4, ((int[])result.Model.Membership).Distinct().Count());
        }

        [Fact]
        public void HdbscanFindsTheTwoDenseGroups()
        {
            // Uses the property-only settings class defined at the end of this class;
            // AllowSingleCluster stays false.
            var settings = new HdbscanTestSettings { MinClusterSize = 3, MinPoints = 3, ClusterSelectionMethod = HdbscanClusterSelectionMethod.ExcessOfMass };

            var result = new HdbscanClustering(TestData.TwoGroups(), settings, Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Success, result.Status);
            Assert.True(TestData.SplitsAFromB(result.Model), TestData.Groups(result.Model));
        }

        [Fact]
        public void EnsembleClusteringReachesAConsensusOverItsPortfolio()
        {
            // The portfolio has three methods, each asked for 2 groups. Their results are combined
            // by a k-means consensus.
            var settings = new EnsembleSettings
            {
                MinGroups = 2,
                MaxGroups = 2,
                ReplicationCount = 2,
                IterationCount = 50,
                RandomSeed = 11,
                ConsensusMethod = EnsembleConsensusMethod.KMeans,
                EnsemblePortfolio = new List<EnsemblePortfolioEntry>
                {
                    new EnsemblePortfolioEntry(EnsemblePortfolioClusteringMethod.KMeans, 2, KMeansStartStrategy.Distance),
                    new EnsemblePortfolioEntry(EnsemblePortfolioClusteringMethod.Hierarchical, 2, linkageMethod: HierarchicalLinkageMethod.Average),
                    new EnsemblePortfolioEntry(EnsemblePortfolioClusteringMethod.LatentClass, 2),
                },
            };

            var provider = TestData.TwoGroups();
            var result = new EnsembleClustering(provider, settings, Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Success, result.Status);
            Assert.True(TestData.SplitsAFromB(result.Model.ResultsByGroupCount[2]), TestData.Groups(result.Model.ResultsByGroupCount[2]));

            var grid = new RecordingReportGrid();
            EnsembleClusteringReportGenerator.Generate(grid, result.Model, provider, settings);
            // "b6" is one of the record ids, so the membership rows reach the summary.
            Assert.Contains("b6", grid.Cells["Summary"]);
        }

        [Fact]
        public void EnsembleWithABlankPortfolioFails()
        {
            // An empty, non-null portfolio is reported as a failure with a fixed message.
            var settings = new EnsembleSettings { MinGroups = 2, MaxGroups = 2, ReplicationCount = 1, IterationCount = 10, EnsemblePortfolio = new List<EnsemblePortfolioEntry>() };

            var result = new EnsembleClustering(TestData.TwoGroups(), settings, Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Failure, result.Status);
            Assert.Equal("The ensemble portfolio is blank.", result.Message);
        }

        [Fact]
        public void KMeansOnNoRespondentsFails()
        {
            // A provider with no records and no variables.
            var empty = new ClusteringDataProvider { VariableLabels = new string[0], VariableInfo = new ClusterVariableInfo[0] };

            var result = new KMeansClustering(empty, KMeans(2), Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Failure, result.Status);
            Assert.Null(result.Model);
        }

        [Fact]
        public void KMeansWithoutReplicationsFails()
        {
            var settings = KMeans(2);
            // With zero replications, nothing is produced to choose from, so the run fails and
            // gives a message.
            settings.ReplicationCount = 0;

            var result = new KMeansClustering(TestData.TwoGroups(), settings, Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Failure, result.Status);
            Assert.StartsWith("No replication was produced", result.Message);
        }

        [Fact]
        public void KMeansWithMoreGroupsThanRespondentsCannotMeetTheMinimumGroupSize()
        {
            // Thirteen groups over twelve records leave at least one group empty in every
            // replication, so none meets a minimum size of 1.
            var settings = KMeans(13);
            settings.MinimumGroupSize = 1;

            var result = new KMeansClustering(TestData.TwoGroups(), settings, Engine).Cluster(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Failure, result.Status);
            Assert.Equal("No replication met the minimum group size.", result.Message);
        }

        [Fact]
        public void CancelledHierarchicalClusteringReportsCanceled()
        {
            var settings = new HierarchicalSettings { GroupSolutions = new[] { 2 }, LinkageMethod = HierarchicalLinkageMethod.Single };
            using var cancellation = new CancellationTokenSource();
            var clustering = new HierarchicalClustering(TestData.TwoGroups(), settings, Engine);
            // Cancels on the first progress report, so the token is set while clustering is under
            // way; the result is Canceled with no model.
            var progress = new SynchronousProgress(() => cancellation.Cancel());

            var result = clustering.Cluster(progress, cancellation.Token).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Canceled, result.Status);
            Assert.Null(result.Model);
        }

        [Fact]
        public void ACategoricalClusterVariableNeedsTwoCategoriesAndOtherTypesAreRefused()
        {
            // A categorical variable needs at least two categories, and a text variable is refused
            // outright.
            Assert.Equal(3, new ClusterVariableInfo(VariableType.Categorical, 3).CategoryCount);
            Assert.Throws<ArgumentException>(() => new ClusterVariableInfo(VariableType.Categorical, 1));
            Assert.Throws<ArgumentException>(() => new ClusterVariableInfo(VariableType.Text));
        }

        [Fact]
        public void HopkinsStatisticOfAnEvenGridIsLow()
        {
            // Integer division lays out a 10 by 10 grid: i = 37 gives the point (3, 7).
            var grid = new double[100, 2];
            for (int i = 0; i < 100; i++)
            {
                grid[i, 0] = i / 10;
                grid[i, 1] = i % 10;
            }

            // Each sampled point's nearest other point is 1 away, a random point at most 0.71.
            Assert.InRange(HopkinsStatistic.Compute(grid, 50), 0.0, 0.5);
        }

        /// <summary>
        /// A plain property bag for the HDBSCAN settings interface.
        /// </summary>
        private class HdbscanTestSettings : IHdbscanSettings
        {
            public int MinClusterSize { get; set; }

            public int MinPoints { get; set; }

            public bool AllowSingleCluster { get; set; }

            public HdbscanClusterSelectionMethod ClusterSelectionMethod { get; set; }
        }

        /// <summary>
        /// Calls the action on the reporting thread for every report. Progress&lt;T&gt; would post
        /// it through the captured synchronization context instead, so this makes the cancellation
        /// in the test take effect during the run.
        /// </summary>
        private class SynchronousProgress : IProgress<BRASATEC.Shared.Progress.Abstractions.ProgressUpdate>
        {
            private readonly Action _onReport;

            public SynchronousProgress(Action onReport) => _onReport = onReport;

            public void Report(BRASATEC.Shared.Progress.Abstractions.ProgressUpdate value) => _onReport();
        }
    }
}
