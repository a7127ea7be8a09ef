/*
 * Builds a monotone-regression file from 30 simulated respondents with 20 tasks each and estimates
 * utilities for each respondent. It then checks that the mean utilities rank each attribute's
 * levels as the true part-worths do. Settings fixes a random seed, replication count and iteration
 * and step limits; Progress never cancels. The writer must be disposed before
 * MonotoneRegression.Estimate opens the file, and the file is deleted in every case.
 */
using System.IO;
using System.Linq;
using BRASATEC.Analysis.Acbc.MonotoneRegression.Abstractions;
using BRASATEC.Analysis.ACBC;
using BRASATEC.Analysis.HB;
using Xunit;

namespace LegacyAcbc.Tests
{
    public class MonotoneRegressionTests
    {
        private class Settings : IAcbcMonotoneRegressionSettings
        {
            public bool ReportRespondentInfo => false;
            public double InferiorExtrapPct => 2.0;
            public double UnavailableUtility => -30.0;
            public bool UseQuadraticFit => false;
            public int ReplicationCount => 5;
            public int MaxIterations => 1000;
            public int MaxSteps => 100;
            public double GradientScaleFactor => 10.0;
            public int RandomSeed => 1;
        }

        private class Progress : IMonotoneRegressionProgress
        {
            public void ShowProgress() { }
            public void AddMessage(string strText, double dProgress) { }
            public bool CheckForCancel() => false;
            public void HideProgress() { }
        }

        [Fact]
        public void Monotone_regression_of_a_build_file_recovers_the_order_of_simulated_part_worths()
        {
            // Twenty tasks per respondent, rather than the default twelve, give each respondent's
            // own estimate more choices to fit.
            var respondents = Simulated.Respondents(30, 5, tasks: 20);
            string file = Path.GetTempFileName();
            try
            {
                using (var writer = ACBCBuildFileWriter.Create(file, Simulated.Model(), Simulated.Omissions(), -1, null, 1.0, false, EstimationMethod.MonotoneRegression, null))
                {
                    string report = null;
                    foreach (var resp in respondents)
                        Assert.True(writer.AddRespondent(resp, ref report), report);
                    int built = 0, tasks = 0, variables = 0;
                    // A build that does not fail must also have kept all 30 respondents.
                    Assert.NotEqual(ACBCBuildFileWriter.BuildResult.BUILD_FAILED, writer.EndBuild(false, ref built, ref tasks, ref variables, ref report));
                    Assert.Equal(30, built);
                }

                IMonotoneRegressionUtilities utilities = null;
                string results = null;
                var result = MonotoneRegression.Estimate(file, new Settings(), new Progress(), ref utilities, ref results);

                Assert.Equal(EstimationResult.Success, result);
                Assert.Equal(30, utilities.RespondentCount);
                // One slot per level across all attributes, 3 + 3 + 2 = 8. This assumes that
                // values lists the levels in that same attribute-by-attribute order.
                var mean = new double[Simulated.PartWorths.Sum(a => a.Length)];
                for (int r = 0; r < utilities.RespondentCount; r++)
                {
                    string id = null; double fit = 0; double[] values = null;
                    utilities.GetUtilities(r, ref id, ref fit, ref values);
                    for (int i = 0; i < mean.Length; i++)
                        mean[i] += values[i] / utilities.RespondentCount;
                }
                int start = 0;
                foreach (var partworths in Simulated.PartWorths)
                {
                    // Comparing ranks rather than values leaves out differences in scale between
                    // the estimates and the true part-worths.
                    Assert.Equal(Simulated.TrueOrder(partworths), Simulated.TrueOrder(mean.Skip(start).Take(partworths.Length).ToArray()));
                    start += partworths.Length;
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
