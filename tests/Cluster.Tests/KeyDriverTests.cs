/*
 * Tests key driver analysis on a seeded survey of forty respondents. Each rating is built from
 * three drivers with weights 4, 1 and 0.3 plus noise below 1. The tests check the ranking and sums
 * of the weights, bootstrapped standard errors, failure on duplicated drivers, sample sizes with
 * missing values, and per-segment results. A private provider serves the respondents from a list,
 * and a private settings class defaults to two parallel tasks and no bootstrap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.KeyDriver;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace Cluster.Tests
{
    public class KeyDriverTests
    {
        /// <summary>
        /// Forty respondents with three drivers; the rating leans mostly on "price", a little on
        /// "service" and hardly on "colour".
        /// </summary>
        private static DataProvider Survey(Func<double[], double[]> ivs = null)
        {
            // Seed 1 makes every call build the same survey. The ivs function can replace the
            // drivers the analysis sees, while the rating is still built from the original x.
            var random = new Random(1);
            var respondents = new List<KeyDriverAnalysisRespondent>();
            for (int i = 0; i < 40; i++)
            {
                // Each driver is uniform in [0, 10), so driver 1, at weight 4, dominates the
                // rating.
                var x = new[] { random.NextDouble() * 10, random.NextDouble() * 10, random.NextDouble() * 10 };
                respondents.Add(new KeyDriverAnalysisRespondent
                {
                    ID = "r" + i,
                    DependentVariable = (4 * x[0]) + x[1] + (0.3 * x[2]) + random.NextDouble(),
                    IndependentVariables = ivs == null ? x : ivs(x),
                });
            }

            return new DataProvider(respondents);
        }

        [Fact]
        public void KeyDriverAnalysisRanksTheStrongestDriverFirst()
        {
            var provider = Survey();

            var result = new KeyDriverAnalysis(provider, new Settings()).DoAnalysisAsync(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Success, result.Status);
            // Results are read under the total-segment key because no segment labels are set.
            var total = result.Model.SegmentResults[KeyDriverAnalysisDataProviderConstants.TotalSegmentKey];
            Assert.Equal(40, total.DVSampleSize);
            // Expects price, service and colour in that order, matching the weights 4, 1 and 0.3;
            // the message lists the weights on failure.
            Assert.True(total.NormalizedWeights[0] > total.NormalizedWeights[1] && total.NormalizedWeights[1] > total.NormalizedWeights[2], string.Join(";", total.NormalizedWeights));
            Assert.Equal(1.0, total.NormalizedWeights.Sum(), 6);
            // The raw weights share out R-squared, which is close to 1 for this nearly exact rating.
            Assert.Equal(total.RSquared, total.RawWeights.Sum(), 6);
            Assert.True(total.RSquared > 0.9, total.RSquared.ToString());

            var grid = new RecordingReportGrid();
            KeyDriverAnalysisReportGenerator.Generate(grid, result.Model, provider, new Settings(), true);
            Assert.Contains("price", grid.Cells["Summary"]);
        }

        [Fact]
        public void BootstrappedKeyDriverAnalysisGivesStandardErrorsFromItsResamples()
        {
            // 20 resamples with seed 9, which the model reports back as RandomSeedUsed.
            var settings = new Settings { UseBootstrapSampling = true, BootstrapSampleCount = 20, BootstrapRandomSeed = 9 };

            var result = new KeyDriverAnalysis(Survey(), settings).DoAnalysisAsync(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Success, result.Status);
            Assert.Equal(9, result.Model.RandomSeedUsed);
            var total = result.Model.SegmentResults[KeyDriverAnalysisDataProviderConstants.TotalSegmentKey];
            // 1.0 means all 20 resamples were analysed.
            Assert.Equal(1.0, total.SuccessfulBootstrappedSamplePercentage);
            Assert.All(total.NormalizedStandardErrors, e => Assert.True(e > 0 && e < 0.2, e.ToString()));
        }

        [Fact]
        public void TwoIdenticalDriversMakeTheAnalysisFailWithAnExplanation()
        {
            // The first two drivers are identical, so they are perfectly collinear. The test
            // expects a failure result with an explanation instead of an exception.
            var provider = Survey(x => new[] { x[0], x[0], x[2] });

            var result = new KeyDriverAnalysis(provider, new Settings()).DoAnalysisAsync(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Failure, result.Status);
            Assert.StartsWith("There was a problem during the analysis.", result.Message);
        }

        [Fact]
        public void MissingValuesAreLeftOutOfTheSampleSizes()
        {
            var provider = Survey();
            // Respondent 0 lacks the third driver and respondent 1 lacks the rating. The rating
            // count drops to 39. Respondent 1 is also left out of every driver count, giving 39,
            // 39, and 38 for the third driver, which also loses respondent 0.
            provider.Respondents[0].IndependentVariables[2] = KeyDriverAnalysisRespondent.DataMissingValue;
            provider.Respondents[1].DependentVariable = KeyDriverAnalysisRespondent.DataMissingValue;

            var result = new KeyDriverAnalysis(provider, new Settings()).DoAnalysisAsync(null, CancellationToken.None).GetAwaiter().GetResult();

            var total = result.Model.SegmentResults[KeyDriverAnalysisDataProviderConstants.TotalSegmentKey];
            Assert.Equal(39, total.DVSampleSize);
            Assert.Equal(new[] { 39, 39, 38 }, total.IVSampleSizes);
        }

        [Fact]
        public void EachSegmentIsAnalysedOverItsOwnMembers()
        {
            var provider = Survey();
            provider.SegmentLabels = new[] { "Even", "Odd" };
            for (int i = 0; i < provider.Respondents.Count; i++)
            {
                // Every respondent is in exactly one segment, so each segment has 20.
                provider.Respondents[i].Segments = new[] { i % 2 == 0, i % 2 == 1 };
            }

            var result = new KeyDriverAnalysis(provider, new Settings()).DoAnalysisAsync(null, CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(OperationResultStatus.Success, result.Status);
            // Only the two labelled segments appear, with no total-segment entry alongside them.
            Assert.Equal(new[] { "Even", "Odd" }, result.Model.SegmentResults.Keys.OrderBy(k => k));
            Assert.All(result.Model.SegmentResults.Values, s => Assert.Equal(20, s.DVSampleSize));
        }

        /// <summary>
        /// Serves respondents straight from the list; RespondentCount and GetRespondent both read
        /// it.
        /// </summary>
        private class DataProvider : IKeyDriverAnalysisDataProvider
        {
            public DataProvider(List<KeyDriverAnalysisRespondent> respondents) => Respondents = respondents;

            public List<KeyDriverAnalysisRespondent> Respondents { get; }

            public string DependentVariableLabel => "rating";

            /// <summary>
            /// The driver labels are in the same order as each respondent's IndependentVariables.
            /// </summary>
            public IList<string> IndependentVariableLabels => new[] { "price", "service", "colour" };

            public bool UsingWeighting => false;

            public IList<string> SegmentLabels { get; set; }

            public int RespondentCount => Respondents.Count;

            /// <summary>
            /// Returns an already completed task, so the analysis never waits on I/O.
            /// </summary>
            public Task<KeyDriverAnalysisRespondent> GetRespondent(int idx) => Task.FromResult(Respondents[idx]);
        }

        /// <summary>
        /// Only parallelism has a non-default value. The bootstrap interval, correlations and
        /// eigens are left at their defaults unless a test sets them.
        /// </summary>
        private class Settings : IKeyDriverAnalysisSettings
        {
            public int MaxDegreeOfParallelism { get; set; } = 2;

            public bool UseBootstrapSampling { get; set; }

            public int BootstrapSampleCount { get; set; }

            public int BootstrapRandomSeed { get; set; }

            public ConfidenceIntervalPercentage BootstrapConfidenceInterval { get; set; }

            public bool ReportCorrelations { get; set; }

            public bool ReportEigens { get; set; }
        }
    }
}
