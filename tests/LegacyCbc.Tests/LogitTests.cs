/*
 * Fits an aggregate logit to a build file of simulated choices. It checks that the fit recovers
 * the part-worth order and that the L-BFGS and Newton-Raphson updates reach the same optimum.
 * Settings supplies fixed options, and Progress is a sink that never cancels.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.CBC;
using BRASATEC.Data.CBC;
using BRASATEC.Shared.ReportGrid.Core;
using Xunit;

namespace LegacyCbc.Tests
{
    internal class Settings : ILogitSettings
    {
        public LogitReportDetail ReportDetail => LogitReportDetail.Standard;
        public double StepValue => 1.0;
        public int MaxIterations => 100;
        public double ConvergenceLimit => 1e-6;
        public bool UseRespondentWeights => false;
        public bool EstimateNoneIfPresent => true;
        public IEnumerable<Constraint> Constraints => new Constraint[0];
    }

    internal class Progress : ILogitProgress
    {
        public void ShowProgress() { }
        public void AddMessage(string strText, double dProgress) { }
        public bool CheckForCancel() => false;
    }

    public class LogitTests
    {
        [Fact]
        public void Estimate_OnSimulatedChoices_RecoversThePartWorthOrder()
        {
            // 300 respondents from seed 7, with the default 10 tasks each.
            var file = Simulated.BuildFile(Simulated.Respondents(300, 7));
            double[] utilities = null, errors = null;
            var stats = new Dictionary<string, double>();
            string warnings = null;

            var result = Logit.Estimate(file, new Settings(), new Progress(), new ReportGridData(), ref utilities, ref errors, ref stats, ref warnings);

            Assert.Equal(LogitResult.Success, result);
            // Eight utilities, one per level of the three attributes (3 + 3 + 2).
            Assert.Equal(8, utilities.Length);
            // Comparing the Order of the estimates with the Order of the simulated values checks
            // ranking only, not size.
            Assert.Equal(Simulated.Order(new[] { 1.2, 0.2, -1.4 }), Simulated.Order(new[] { utilities[0], utilities[1], utilities[2] }));
            Assert.Equal(Simulated.Order(new[] { -0.8, 0.1, 0.7 }), Simulated.Order(new[] { utilities[3], utilities[4], utilities[5] }));
            Assert.True(utilities[6] > utilities[7]);
            Assert.True(stats["PctCert"] > 0);
        }

        [Fact]
        public void Lbfgs_Estimate_ReachesTheNewtonRaphsonOptimum()
        {
            var file = Simulated.BuildFile(Simulated.Respondents(300, 7));
            double[] newton = null, lbfgs = null, errors = null;
            var newtonStats = new Dictionary<string, double>();
            var lbfgsStats = new Dictionary<string, double>();
            string warnings = null;

            // Both updates read the same file; the second call overwrites errors, and errors is
            // not checked.
            Logit<LogitNewtonRhapsonUpdate>.Estimate(file, new Settings(), new Progress(), new ReportGridData(), ref newton, ref errors, ref newtonStats, ref warnings);
            Logit<LogitLBFGSUpdate>.Estimate(file, new Settings(), new Progress(), new ReportGridData(), ref lbfgs, ref errors, ref lbfgsStats, ref warnings);

            // The log-likelihood and every utility must agree to 3 decimals.
            Assert.Equal(newtonStats["LogLikelihood"], lbfgsStats["LogLikelihood"], 3);
            for (int i = 0; i < newton.Length; i++)
                Assert.Equal(newton[i], lbfgs[i], 3);
        }
    }
}
