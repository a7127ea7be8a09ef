/*
 * Runs EnsembleEmpiricalBayes on simulated MaxDiff data. It checks that summed individual
 * utilities keep the true item order, that dual-response anchoring puts items on both sides of
 * zero, that a null progress object is accepted, and that a canceled run returns no utilities. A
 * second class runs the older EmpiricalBayes through a recording report grid.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.MaxDiff;
using Xunit;

namespace LegacyMaxDiff.Tests
{
    public class EmpiricalBayesTests
    {
        /// <summary>
        /// Fixed estimation settings; SolutionGroupSizes is settable so tests can narrow it to { 1
        /// }, and Constraints stays null.
        /// </summary>
        private class Settings : IEmpiricalBayesSettings
        {
            public int MaxDegreeOfParallelism => -1;
            public int[] SolutionGroupSizes { get; set; } = { 1, 2 };
            public double Lambda => 1.0;
            public double ParameterCutoff => 0.0;
            public int MaxIterations => 100;
            public double ConvergenceLimit => 0.0001;
            public int[][] Constraints => null;
        }

        /// <summary>
        /// No-op progress sink; CheckForCancel returns the Cancel field, so a test can request
        /// cancellation from the first check.
        /// </summary>
        private class Progress : IEmpiricalBayesProgress
        {
            public bool Cancel;
            public void ShowProgress() { }
            public void AddMessage(string strText, double dProgress) { }
            public bool CheckForCancel() => Cancel;
            public void HideProgress() { }
        }

        [Fact]
        public void Empirical_Bayes_individual_utilities_keep_the_order_of_simulated_utilities()
        {
            var provider = Simulated.NewProvider(Simulated.Respondents(60, 12));
            var status = EnsembleEmpiricalBayes.Estimate(provider, new Settings(), new Progress(), out var utilities);

            Assert.Equal(LogitResult.Success, status);
            Assert.Equal(60, utilities.RespondentCount);
            var mean = new double[Simulated.Utilities.Length];
            for (int i = 0; i < utilities.RespondentCount; i++)
            {
                double fit = 0; double[] values = null;
                utilities.GetUtilities(i, ref fit, ref values);
                // The values are summed rather than averaged, which leaves the order and the signs
                // the asserts compare unchanged.
                for (int j = 0; j < values.Length; j++) mean[j] += values[j];
            }
            Assert.Equal(Simulated.TrueOrder(Simulated.Utilities), Simulated.TrueOrder(mean));
        }

        [Fact]
        public void Anchored_empirical_Bayes_places_items_on_both_sides_of_the_anchor()
        {
            var respondents = Simulated.WithDualAnswers(Simulated.Respondents(60, 16), -0.8);
            var provider = Simulated.NewProvider(respondents, AnchorMethod.Dual);
            Assert.Equal(LogitResult.Success, EnsembleEmpiricalBayes.Estimate(provider, new Settings { SolutionGroupSizes = new[] { 1 } }, new Progress(), out var utilities));

            var mean = new double[Simulated.Utilities.Length];
            for (int i = 0; i < utilities.RespondentCount; i++)
            {
                double fit = 0; double[] values = null;
                utilities.GetUtilities(i, ref fit, ref values);
                for (int j = 0; j < values.Length; j++) mean[j] += values[j];
            }
            // Items 0 to 3 and 5 end up with positive summed utility, while item 4 does not.
            Assert.Equal(new[] { true, true, true, true, false, true }, mean.Select(u => u > 0));
        }

        [Fact]
        public void Empirical_Bayes_runs_without_a_progress_display()
        {
            var provider = Simulated.NewProvider(Simulated.Respondents(10, 13));
            // Null progress must still let the estimate finish.
            var status = EnsembleEmpiricalBayes.Estimate(provider, new Settings { SolutionGroupSizes = new[] { 1 } }, null, out var utilities);
            Assert.Equal(LogitResult.Success, status);
            Assert.Equal(10, utilities.RespondentCount);
        }

        [Fact]
        public void Empirical_Bayes_canceled_returns_no_utilities()
        {
            var provider = Simulated.NewProvider(Simulated.Respondents(10, 13));
            // Cancellation must give the Canceled status and leave the out utilities null.
            var status = EnsembleEmpiricalBayes.Estimate(provider, new Settings { SolutionGroupSizes = new[] { 1 } }, new Progress { Cancel = true }, out var utilities);
            Assert.Equal(LogitResult.Canceled, status);
            Assert.Null(utilities);
        }
    }
}

namespace LegacyMaxDiff.Tests
{
#pragma warning disable CS0612
    public class OlderEmpiricalBayesTests
    {
        private class Settings : IEmpiricalBayesSettings
        {
            public int MaxDegreeOfParallelism => -1;
            public int[] SolutionGroupSizes => new[] { 1 };
            public double Lambda => 1.0;
            public double ParameterCutoff => 0.0;
            public int MaxIterations => 100;
            public double ConvergenceLimit => 0.0001;
            public int[][] Constraints => null;
        }

        private class Progress : IEmpiricalBayesProgress
        {
            public void ShowProgress() { }
            public void AddMessage(string strText, double dProgress) { }
            public bool CheckForCancel() => false;
            public void HideProgress() { }
        }

        [Fact]
        public void Older_empirical_Bayes_individual_utilities_keep_the_order_of_simulated_utilities()
        {
            var provider = Simulated.Provider(Simulated.Respondents(60, 12));
            IEmpiricalBayesUtilities utilities = null;
            var grid = new RecordingGrid();
            Assert.Equal(LogitResult.Success, EmpiricalBayes.Estimate(provider, new Settings(), new Progress(), grid, ref utilities));

            var mean = new double[Simulated.Utilities.Length];
            for (int i = 0; i < utilities.RespondentCount; i++)
            {
                double fit = 0; double[] values = null;
                utilities.GetUtilities(i, ref fit, ref values);
                for (int j = 0; j < values.Length; j++) mean[j] += values[j];
            }
            Assert.Equal(Simulated.TrueOrder(Simulated.Utilities), Simulated.TrueOrder(mean));
            // The estimate must finish the report grid exactly once.
            Assert.Equal(1, grid.Finished);
        }
    }
}
