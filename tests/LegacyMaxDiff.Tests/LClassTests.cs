/*
 * Checks that the older latent class estimator, fed through the Build-coded Provider, splits 160
 * simulated respondents into two groups whose utilities run in opposite orders. Fixed Settings
 * allow one or two groups with two replications. The Progress stub never cancels. A RecordingGrid
 * receives the report and counts its FinishedWriting calls.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.MaxDiff;
using Xunit;

namespace LegacyMaxDiff.Tests
{
    public class LClassTests
    {
        private class Settings : ILClassSettings
        {
            public int MinGroups => 1;
            public int MaxGroups => 2;
            public int NumReplications => 2;
            public int MaxIterations => 100;
            public double ConvergenceLimit => 0.0001;
            public int[][] Constraints => null;
            public bool UseScaleConstraints => false;
            public bool ReportStandardErrors => true;
            public bool TabulateSolutions => true;
            public int RandomSeed => 1;
        }

        private class Progress : ILClassProgress
        {
            public void ShowProgress() { }
            public void AddMessage(string strText, double dProgress) { }
            public bool CheckForCancel() => false;
            public void HideProgress() { }
        }

        [Fact]
        public void Older_latent_class_separates_two_segments_with_opposite_utilities()
        {
            // The first 80 respondents follow Simulated.Utilities and the next 80 the negated
            // values. Each Respondents call numbers its IDs from 1, so the loop renumbers all of
            // them 1 to 160 to avoid duplicate IDs.
            var reversed = Simulated.Utilities.Select(u => -u).ToArray();
            var respondents = Simulated.Respondents(80, 5, tasks: 12)
                .Concat(Simulated.Respondents(80, 6, reversed, 12)).ToList();
            for (int i = 0; i < respondents.Count; i++) respondents[i].ID = (i + 1).ToString();
            var provider = Simulated.Provider(respondents);

            ILClassResults results = null;
            var grid = new RecordingGrid();
            Assert.Equal(LClassResult.Success, LClass.Estimate(provider, new Settings(), new Progress(), grid, ref results));

            string id = null; double weight = 0; double[] first = null, last = null, u = null;
            // In the two-group solution, first receives the group probabilities of respondent 0
            // and last those of respondent 159. The index of each maximum is that respondent's
            // likeliest group, and the two groups must differ.
            results.GetRespondent(0, 2, ref id, ref weight, ref first, ref u);
            results.GetRespondent(respondents.Count - 1, 2, ref id, ref weight, ref last, ref u);
            int a = Array.IndexOf(first, first.Max()), b = Array.IndexOf(last, last.Max());
            Assert.NotEqual(a, b);

            double[][] utilities = null, errors = null; double[] membership = null;
            results.GetSolution(2, ref utilities, ref errors, ref membership);
            // Group utilities omit the last, reference item. Appending its 0 lets TrueOrder
            // compare all six items.
            Assert.Equal(Simulated.TrueOrder(Simulated.Utilities), Simulated.TrueOrder(utilities[a].Concat(new[] { 0.0 }).ToArray()));
            Assert.Equal(Simulated.TrueOrder(reversed), Simulated.TrueOrder(utilities[b].Concat(new[] { 0.0 }).ToArray()));
            // Two equal segments of 80 should give the first group a share near 0.5, compared to
            // one decimal place.
            Assert.Equal(0.5, membership[a], 1);
            // The report must be finished exactly once.
            Assert.Equal(1, grid.Finished);
        }
    }
}
