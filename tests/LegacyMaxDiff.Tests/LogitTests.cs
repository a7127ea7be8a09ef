/*
 * Checks the older Logit estimator, marked obsolete, on Build-coded data in the older Provider
 * layout. The tests cover recovering the simulated order, reporting non-convergence when only one
 * iteration is allowed, and holding an order constraint between two items. Settings fix the step,
 * convergence limit and covariance display and let tests override MaxIterations and Constraints.
 * Progress never cancels.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.MaxDiff;
using Xunit;

#pragma warning disable CS0612 // Logit and EmpiricalBayes are marked obsolete but still shipped.

namespace LegacyMaxDiff.Tests
{
    public class LogitTests
    {
        private class Settings : ILogitSettings
        {
            public double StepValue => 1.0;
            public int MaxIterations { get; set; } = 100;
            public double ConvergenceLimit => 0.00001;
            public int[][] Constraints { get; set; }
            public bool DisplayCovarianceMatrix => true;
        }

        private class Progress : ILogitProgress
        {
            public void ShowProgress() { }
            public void AddMessage(string strText, double dProgress) { }
            public bool CheckForCancel() => false;
            public void HideProgress() { }
        }

        [Fact]
        public void Older_logit_on_Build_coded_data_recovers_the_order_of_simulated_utilities()
        {
            var provider = Simulated.Provider(Simulated.Respondents(150, 3));
            double[] utilities = null, errors = null, summary = null; string warnings = null;
            var grid = new RecordingGrid();
            var result = Logit.Estimate(provider, new Settings(), new Progress(), grid, ref utilities, ref errors, ref summary, ref warnings);

            Assert.Equal(LogitResult.Success, result);
            // The estimate omits the reference item F, so a 0 is appended before the orders are
            // compared.
            Assert.Equal(Simulated.TrueOrder(Simulated.Utilities), Simulated.TrueOrder(utilities.Concat(new[] { 0.0 }).ToArray()));
            Assert.All(errors, e => Assert.InRange(e, 0.01, 1.0));
            // summary[0] only has to be positive. summary[1] must equal the value the report
            // writes beside its log-likelihood label.
            Assert.True(summary[0] > 0);
            Assert.Equal(summary[1], (double)grid.RightOf("Log-likelihood for this model"));
        }

        [Fact]
        public void Older_logit_without_enough_iterations_reports_no_convergence()
        {
            var provider = Simulated.Provider(Simulated.Respondents(50, 3));
            double[] utilities = null, errors = null, summary = null; string warnings = null;
            // Capping MaxIterations at 1 must end the run with DidNotConverge and a matching
            // message in warnings.
            var result = Logit.Estimate(provider, new Settings { MaxIterations = 1 }, new Progress(), new RecordingGrid(), ref utilities, ref errors, ref summary, ref warnings);

            Assert.Equal(LogitResult.DidNotConverge, result);
            Assert.Contains("did not converge", warnings);
        }

        [Fact]
        public void Older_logit_keeps_an_item_constrained_above_another()
        {
            var provider = Simulated.Provider(Simulated.Respondents(80, 3));
            double[] utilities = null, errors = null, summary = null; string warnings = null;
            // The pair {4, 0} is expected to keep item 4 (E, simulated -1.2) at or above item 0
            // (A, 2.0), against what the data shows.
            var settings = new Settings { Constraints = new[] { new[] { 4, 0 } } };
            Logit.Estimate(provider, settings, new Progress(), new RecordingGrid(), ref utilities, ref errors, ref summary, ref warnings);
            Assert.True(utilities[4] >= utilities[0]);
        }
    }
}
