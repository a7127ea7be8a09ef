/*
 * Runs the hierarchical Bayes MaxDiff estimator on simulated best-worst answers and checks what it
 * recovers. CodeAsync codes each simulated respondent and writes the result through the provider's
 * writer. The writer is disposed before the provider is returned. Settings fixes the prior, skips
 * and seed, and lets tests shorten the chain or add constraints.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Build.MaxDiff.Legacy;
using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Analysis.MaxDiff.LegacyHb;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace MaxDiffAnalysis.Tests
{
    public class MaxDiffHbTests
    {
        internal class Settings : IMaxDiffHbSettings
        {
            /// <summary>
            /// The iteration counts are settable, so tests can trade accuracy for run time.
            /// </summary>
            public int BurnInIterations { get; set; } = 300;
            public int NumDrawsToSave { get; set; } = 100;
            public int SkipDraws => 2;
            public int SkipGraph => 10;
            public int[][] Constraints { get; set; }
            public int PriorDegreesOfFreedom => 5;
            public double PriorVariance => 1.0;
            public double TargetAcceptance => 0.3;
            /// <summary>
            /// A fixed seed makes every run repeat the same draws.
            /// </summary>
            public int RandomSeed => 11;
            public GraphData GraphData => GraphData.PopulationAverages;
            public bool UseCovariates => false;
            public string[] Covariates => null;
        }

        internal static async Task<MaxDiffCodedDataProvider> CodeAsync(IList<MaxDiffRespondent> respondents, int itemCount)
        {
            // The coding uses no anchor and keeps both best and worst answers.
            var build = new MaxDiffCodedBuild(itemCount, MaxDiffAnchorMethod.None, MaxDiffIncludedResponses.BestAndWorst, null);
            var provider = new MaxDiffCodedDataProvider(Simulation.Labels(itemCount), 4, MaxDiffAnchorMethod.None, null);
            // Closing the writer before returning ends the writing before estimation reads the
            // data.
            using (var writer = provider.GetWriter())
            {
                foreach (var respondent in respondents)
                {
                    writer.Add(await build.CodeAsync(respondent));
                }
            }
            return provider;
        }

        [Fact]
        public async Task EstimateAsync_RecoversTheOrderOfTheSimulatedScores()
        {
            // The data is 60 respondents with 12 tasks of 4 items each, from seed 1.
            var provider = await CodeAsync(Simulation.Respondents(60, 12, 4, 1), Simulation.Scores.Length);

            var result = await new MaxDiffHb(provider, null, new Settings()).EstimateAsync(null);

            Assert.Equal(OperationResultStatus.Success, result.Status);
            var ids = (await result.Utilities.GetRespondentIdsAsync(CancellationToken.None)).ToList();
            Assert.Equal(60, ids.Count);
            var mean = new double[Simulation.Scores.Length];
            foreach (var id in ids)
            {
                var record = await result.Utilities.GetUtilitiesAsync(id, CancellationToken.None);
                // Dividing each utility by the count while summing yields the mean directly.
                for (int i = 0; i < mean.Length; i++) mean[i] += record.Utilities[i] / ids.Count;
            }
            // Simulation.Scores fall steadily, so the true ranking is 0 to 7, and the mean
            // utilities must rank the same way.
            Assert.Equal(Enumerable.Range(0, mean.Length).ToArray(), Simulation.Ranking(mean));
            // Fit must reach at least 0.3.
            Assert.InRange(result.Fit, 0.3, 1.0);
        }

        [Fact]
        public async Task EstimateAsync_KeepsAConstrainedPairInOrder()
        {
            // Item 7 is constrained to score at least as high as item 1, against the data.
            var provider = await CodeAsync(Simulation.Respondents(20, 12, 4, 2), Simulation.Scores.Length);
            // The pair uses zero-based indexes, 6 then 0. The shorter chain keeps the test quick.
            var settings = new Settings { BurnInIterations = 50, NumDrawsToSave = 20, Constraints = new[] { new[] { 6, 0 } } };

            var result = await new MaxDiffHb(provider, null, settings).EstimateAsync(null);

            var record = await result.Utilities.GetUtilitiesAsync("R1", CancellationToken.None);
            // Only respondent R1 is checked for the constrained order.
            Assert.True(record.Utilities[6] >= record.Utilities[0]);
        }
    }
}
