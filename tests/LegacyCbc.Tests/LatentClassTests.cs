/*
 * Checks latent class estimation on a pool of two simulated segments with opposite preferences,
 * and checks that canceling at the first chance stops before any run completes. The same provider
 * object is passed in several argument roles of LatentClass.Estimate.
 */
using System.Linq;
using BRASATEC.Analysis.CBC;
using Xunit;

namespace LegacyCbc.Tests
{
    public class LatentClassTests
    {
        [Fact]
        public void Estimate_TwoSegments_FindsBothBrandOrders()
        {
            // The second segment's part-worths are the first's, reversed in sign.
            var first = Simulated.Respondents(120, 3);
            // Seed 4 differs from the first segment's seed 3, so the second segment is not the
            // first with its choices flipped.
            var second = Simulated.Respondents(120, 4, sign: -1);
            var provider = new Provider(first.Concat(second)) { SolutionGroupSizes = new[] { 2 } };
            ILatentClassResults results = null;

            var result = LatentClass.Estimate(provider, provider, provider, ref results);

            Assert.Equal(LatentClassResultStatus.Success, result.Status);
            double[][] utilities = null, errors = null;
            double[] membership = null;
            results.GetSolution(2, ref utilities, ref errors, ref membership);
            // Brand is the first three parameters. Sorted highest first, the first segment gives
            // 0, 1, 2 because 1.2 > 0.2 > -1.4, and the negated segment gives 2, 1, 0.
            var brandOrders = utilities.Select(u => Simulated.Order(u.Take(3).ToArray())).ToList();
            Assert.Contains(brandOrders, o => o.SequenceEqual(new[] { 0, 1, 2 }));
            Assert.Contains(brandOrders, o => o.SequenceEqual(new[] { 2, 1, 0 }));
            // Segments of 120 respondents each put every membership share near one half; the range
            // 0.35 to 0.65 allows some misassignment.
            Assert.All(membership, m => Assert.InRange(m, 0.35, 0.65));
        }

        private class CancelAtOnce : ILatentClassProgress
        {
            public int Completed;
            public void ShowProgress() { }
            /// <summary>
            /// Counts progress messages that start with "Completed"; the test expects none.
            /// </summary>
            public void AddMessage(string strText, double dProgress) { if (strText.StartsWith("Completed")) Completed++; }
            /// <summary>
            /// Returning true at every check cancels at the first chance.
            /// </summary>
            public bool CheckForCancel() => true;
            public void HideProgress() { }
        }

        [Fact]
        public void Estimate_Canceled_FinishesNoRun()
        {
            var provider = new Provider(Simulated.Respondents(60, 3));
            var progress = new CancelAtOnce();
            ILatentClassResults results = null;

            var result = LatentClass.Estimate(provider, provider, progress, ref results);

            Assert.Equal(LatentClassResultStatus.Canceled, result.Status);
            Assert.Equal(0, progress.Completed);
        }
    }
}
