/*
 * Simulates choice data from known part-worths, writes it to a temporary ACBC build file, runs the
 * logit and monotone regression estimators on that file, and checks that the estimated utilities
 * rank each attribute's levels in the same order as the truth. AcbcData.Simulate produces the
 * respondents and AcbcData.WriteBuildFile writes them and returns the file path. Each test reads
 * that path, either directly or through a data provider, and deletes the file in its finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BRASATEC.Analysis.Acbc.LatentClass;
using BRASATEC.Analysis.Acbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Acbc.LatentClass.Core;
using BRASATEC.Analysis.Acbc.Constraints;
using BRASATEC.Analysis.Acbc.MonotoneRegression.Abstractions;
using BRASATEC.Analysis.Acbc.MonotoneRegression.Core;
using BRASATEC.Analysis.Build.Acbc.Abstractions;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.ReportGrid.Core;
using Xunit;

namespace AcbcCvaAca.Tests
{
    public class AcbcLogitTests
    {
        /// <summary>
        /// Fixed estimation settings with no constraints, read by the logit data provider.
        /// </summary>
        private class Settings : IAcbcLogitSettings
        {
            public AcbcLogitReportDetail ReportDetail => AcbcLogitReportDetail.Standard;
            public double StepValue => 1.0;
            public int MaxIterations => 100;
            public double ConvergenceLimit => 1e-05;
            public IEnumerable<AcbcConstraint> Constraints => new AcbcConstraint[0];
        }

        [Fact]
        public void LogitOnABuildFileRecoversTheOrderOfKnownUtilities()
        {
            var model = new AttributeModel(new[] { 3, 3 });
            // The first attribute's part-worths fall from level 1 to level 3 and the second's
            // rise. The asserts read utilities 0-2 as the first attribute's levels and 3-5 as the
            // second's, so they expect a descending triple followed by an ascending one.
            var truth = new[] { new[] { 1.0, 0.0, -1.0 }, new[] { -0.8, 0.0, 0.8 } };
            // 150 respondents with 12 tasks each, seeded with 3, so the simulated data and the
            // outcome repeat from run to run.
            var respondents = AcbcData.Simulate(model, truth, 150, 12, new Random(3));
            var path = AcbcData.WriteBuildFile(model, respondents, AcbcEstimationMethod.Logit);
            try
            {
                OperationResult<AcbcLogitResults> estimate;
                // The using block disposes the provider before the finally block deletes the file
                // it read.
                using (var provider = new AcbcLogitBuildFileDataProvider(path, new Settings()))
                    estimate = new AcbcLogit(provider).Estimate(null, CancellationToken.None, new ReportGridData());

                Assert.Equal(OperationResultStatus.Success, estimate.Status);
                var u = estimate.Model.Utilities;
                // The message argument lists every estimated utility when the order check fails.
                Assert.True(u[0] > u[1] && u[1] > u[2], string.Join(", ", u));
                Assert.True(u[3] < u[4] && u[4] < u[5], string.Join(", ", u));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }

    public class AcbcMonotoneRegressionTests
    {
        private class Settings : IAcbcMonotoneRegressionSettings
        {
            public bool ReportRespondentInfo => false;
            public double InferiorExtrapPct => 2.0;
            public double UnavailableUtility => -3.0;
            public bool UseQuadraticFit => false;
            public int ReplicationCount => 5;
            public int MaxIterations => 1000;
            public int MaxSteps => 100;
            public double GradientScaleFactor => 10.0;
            public int RandomSeed => 1;
        }

        [Fact]
        public void MonotoneRegressionRecoversTheOrderOfKnownUtilitiesOnAverage()
        {
            var model = new AttributeModel(new[] { 3, 3 });
            // 20 respondents with larger part-worths than in the logit test, so a small sample
            // still shows the order.
            var truth = new[] { new[] { 2.0, 0.0, -2.0 }, new[] { -1.5, 0.0, 1.5 } };
            var path = AcbcData.WriteBuildFile(model, AcbcData.Simulate(model, truth, 20, 12, new Random(5)), AcbcEstimationMethod.MonotoneRegression);
            try
            {
                var result = new AcbcMonotoneRegression(path, new Settings()).Estimate(null, CancellationToken.None);
                Assert.True(result.Status == OperationResultStatus.Success, result.Message);
                var utilities = result.Model.Utilities;
                // The estimator returns one row of utilities per simulated respondent.
                Assert.Equal(20, utilities.RespondentCount);
                // The loop sums rather than averages. Dividing each total by 20 would not change
                // the order being checked.
                var mean = new double[6];
                for (int r = 0; r < utilities.RespondentCount; r++)
                {
                    // Only the last out value, the level utilities, is used.
                    utilities.GetUtilities(r, out _, out _, out var u);
                    for (int i = 0; i < 6; i++) mean[i] += u[i];
                }
                Assert.True(mean[0] > mean[1] && mean[1] > mean[2], string.Join(", ", mean));
                Assert.True(mean[3] < mean[4] && mean[4] < mean[5], string.Join(", ", mean));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }

    internal static class AcbcData
    {
        /// <summary>
        /// Writes the respondents to a new temporary file and returns its path; the caller deletes
        /// the file.
        /// </summary>
        public static string WriteBuildFile(AttributeModel model, IEnumerable<AcbcRespondent> respondents, AcbcEstimationMethod method)
        {
            var path = Path.GetTempFileName();
            // One NoLevelsOmitted option is given per attribute in the model. The estimation
            // method is written into the build so the file suits the estimator that reads it.
            using (var writer = new AcbcBuildFileWriter(path, model, model.Select(a => AcbcOmittedLevelOption.NoLevelsOmitted), -1, null, 1.0, false, method, null))
            {
                foreach (var r in respondents)
                    Assert.True(writer.AddRespondent(r, out var message), message);
                // Any EndBuild result other than Error passes, so warnings do not fail the test.
                Assert.NotEqual(AcbcBuildFileWriter.BuildResult.Error, writer.EndBuild(false, null, CancellationToken.None, out _, out _, out _, out var results));
            }
            return path;
        }

        /// <summary>
        /// Respondents with choice tasks of three concepts (level values 1..n), each choice drawn
        /// from the logit probabilities of the given part-worths.
        /// </summary>
        public static List<AcbcRespondent> Simulate(AttributeModel model, double[][] partWorths, int respondentCount, int taskCount, Random random)
        {
            var respondents = new List<AcbcRespondent>();
            for (int r = 0; r < respondentCount; r++)
            {
                var resp = new AcbcRespondent { ID = (r + 1).ToString(), IncludedLevels = Enumerable.Repeat(true, model.Sum(a => a.Count)).ToArray() };
                for (int t = 0; t < taskCount; t++)
                {
                    // Each task has three concepts. exp holds each concept's exponentiated total
                    // utility.
                    var concepts = new double[3][];
                    var exp = new double[3];
                    for (int c = 0; c < 3; c++)
                    {
                        concepts[c] = new double[model.Count];
                        double v = 0;
                        for (int a = 0; a < model.Count; a++)
                        {
                            // The level is drawn as a 0-based index and used directly for the
                            // part-worth lookup, but it is stored in the concept as a 1-based
                            // level value.
                            int level = random.Next(model[a].Count);
                            concepts[c][a] = level + 1;
                            v += partWorths[a][level];
                        }
                        exp[c] = Math.Exp(v);
                    }
                    // The draw is uniform over the summed weights, and the walk picks the first
                    // concept whose running sum reaches it. Concept c is therefore chosen with
                    // probability exp[c]/sum. For example, with weights 1, 2, 1 and a draw of 2.5,
                    // the running sums are 1 and then 3, so the second concept is chosen.
                    double draw = random.NextDouble() * exp.Sum(), sum = 0;
                    var responses = new double[3];
                    for (int c = 0; c < 3; c++)
                    {
                        sum += exp[c];
                        if (draw <= sum) { responses[c] = 1; break; }
                    }
                    // If the walk marked nothing, the last concept is taken, so every task has
                    // exactly one chosen concept.
                    if (responses.Sum() == 0) responses[2] = 1;
                    resp.AddTask(new AcbcTask { Type = AcbcTaskType.Standard, Concepts = concepts, Responses = responses });
                }
                respondents.Add(resp);
            }
            return respondents;
        }
    }
}
