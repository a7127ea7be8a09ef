/*
 * Pins the score rescalers on a three-value raw vector, with a fourth, reference item at 0 added
 * by the rescalers. Worked expected values check the zero-centred, interval and probability
 * scalings and their anchored counterparts.
 */
using System;
using System.Linq;
using BRASATEC.Analysis.MaxDiff;
using Xunit;

namespace LegacyMaxDiff.Tests
{
    public class RescalingTests
    {
        private static readonly double[] Raw = { 2.0, 1.0, -1.0 };

        [Fact]
        public void Zero_centered_scores_add_the_reference_item_and_keep_the_order()
        {
            var centered = ScoreRescaler.ToZeroCenteredScores(Raw).ToArray();
            // The four values {2, 1, -1, 0} have mean 0.5. Subtracting it gives 1.5, 0.5, -1.5,
            // -0.5, with the reference item last.
            Assert.Equal(new[] { 1.5, 0.5, -1.5, -0.5 }, centered);

            var interval = ScoreRescaler.ToZeroCenteredIntervalScores(Raw).ToArray();
            Assert.Equal(100.0, interval.Max() - interval.Min(), 10);
            Assert.Equal(0.0, interval.Sum(), 10);
            // Scores must rank the items as 2 > 1 > 0 (reference) > -1, giving indices 0, 1, 3, 2.
            Assert.Equal(new[] { 0, 1, 3, 2 }, Enumerable.Range(0, 4).OrderByDescending(i => interval[i]));

            // The probability scaling takes 3 as its second argument, and its four scores must
            // total 100 while keeping the same order.
            var probability = ScoreRescaler.ToProbabilityScaledScores(Raw, 3).ToArray();
            Assert.Equal(100.0, probability.Sum(), 10);
            Assert.Equal(new[] { 0, 1, 3, 2 }, Enumerable.Range(0, 4).OrderByDescending(i => probability[i]));
        }

        [Fact]
        public void Anchored_scores_keep_the_anchor_at_zero_and_a_share_of_one_over_set_size()
        {
            double factor = 0;
            var interval = AnchoredScoreRescaler.ToAnchoredIntervalScores(Raw, ref factor).ToArray();
            // The factor must be 100/3. The raw values times 100/3 give 66.67, 33.33 and -33.33,
            // with the appended anchor at 0.
            Assert.Equal(100.0 / 3, factor, 10);
            Assert.Equal(new[] { 66.66667, 33.33333, -33.33333, 0.0 }, interval.Select(v => Math.Round(v, 5)));

            var probability = AnchoredScoreRescaler.ToProbabilityScaledScores(Raw, 4).ToArray();
            // The anchor (0) gives exp(0)/(exp(0)+3) * 400 = 100.
            Assert.Equal(100.0, probability[3], 10);
            // Probability scores must follow the raw values, with the anchor between raw 1 and raw
            // -1.
            Assert.True(probability[0] > probability[1] && probability[1] > probability[3] && probability[3] > probability[2]);
        }
    }
}
