/*
 * Simulates 300 respondents with 8 three-item tasks each, drawn from five fixed scores with logit
 * choice rules. It then checks that Counts ranks items by best share, highest first, and by worst
 * share, lowest first, in the order of the true scores, with one counted set per task.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.MaxDiff;
using Xunit;

namespace LegacyMaxDiff.Tests
{
    public class CountsTests
    {
        /// <summary>
        /// Strictly decreasing, so item 0 should be chosen best most often and item 4 worst most
        /// often.
        /// </summary>
        private static readonly double[] Scores = { 2.0, 1.0, 0.0, -1.0, -2.0 };

        // Picks one of the items with logit probabilities of sign * score.
        private static int Choose(Random random, int[] items, double sign)
        {
            // Example with items { 0, 1 } and sign 1: weights e^2 ≈ 7.39 and e^1 ≈ 2.72, total ≈
            // 10.11, so a draw below 7.39 picks item 0.
            var weights = items.Select(i => Math.Exp(sign * Scores[i])).ToArray();
            var draw = random.NextDouble() * weights.Sum();
            for (int i = 0; i < items.Length; i++)
            {
                draw -= weights[i];
                if (draw <= 0) return items[i];
            }
            // Reached only if rounding leaves the draw just above zero after the last weight; the
            // last item is returned.
            return items[items.Length - 1];
        }

        [Fact]
        public void Counts_of_choices_simulated_from_known_scores_keep_their_order()
        {
            var random = new Random(11);
            var counts = Counts.Create(Scores.Length, AnchorMethod.None, MaxDiffIncludedResponses.BestAndWorst);
            for (int r = 0; r < 300; r++)
            {
                var tasks = Enumerable.Range(0, 8).Select(t =>
                {
                    // Shuffles the five items with random keys and keeps three distinct ones.
                    var items = Enumerable.Range(0, Scores.Length).OrderBy(i => random.Next()).Take(3).ToArray();
                    var best = Choose(random, items, 1.0);
                    // The worst answer comes from the two items left after best, with sign -1, so
                    // lower scores are more likely.
                    var worst = Choose(random, items.Where(i => i != best).ToArray(), -1.0);
                    return new Task { Items = items, Best = best, Worst = worst };
                }).ToArray();
                counts.AddRespondent(new Respondent { ID = r.ToString(), Tasks = tasks });
            }

            var byBest = Enumerable.Range(0, Scores.Length).OrderByDescending(i => counts.BestProportions[i]);
            var byWorst = Enumerable.Range(0, Scores.Length).OrderBy(i => counts.WorstProportions[i]);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, byBest);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, byWorst);
            // 300 respondents × 8 tasks = 2400.
            Assert.Equal(300 * 8, counts.TotalSets);
        }
    }
}
