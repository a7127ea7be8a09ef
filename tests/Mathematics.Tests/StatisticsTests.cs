/*
 * Checks statistical and linear algebra helpers against values worked out by hand or taken from
 * standard tables. Each assertion uses an input with a simple exact answer. Most comparisons allow
 * a fixed number of decimal places for rounding.
 */
using System;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Analysis.Mathematics.Statistics;
using Xunit;

namespace Mathematics.Tests
{
    public class StatisticsTests
    {
        [Fact]
        public void StandardDeviationAndEffectiveSampleSizeOfKnownValues()
        {
            // Sample standard deviation: squared deviations sum to 32 over n - 1 = 7.
            Assert.Equal(Math.Sqrt(32.0 / 7.0), new double[] { 2, 4, 4, 4, 5, 5, 7, 9 }.StandardDeviation(), 12);
            // (1 + 1 + 2)^2 / (1 + 1 + 4)
            Assert.Equal(16.0 / 6.0, StatisticalFunctions.EffectiveSampleSize(new double[] { 1, 1, 2 }), 12);
        }

        [Fact]
        public void ChiSquaredTailMatchesTables()
        {
            // 3.8415 and 18.307 are the chi-squared values with a 5% upper tail at 1 and 10
            // degrees of freedom. So ChiSquaredC returns the upper-tail probability.
            Assert.Equal(0.05, StatisticalFunctions.ChiSquaredC(3.841458820694124, 1), 9);
            Assert.Equal(0.05, StatisticalFunctions.ChiSquaredC(18.307038053275146, 10), 9);
        }

        [Fact]
        public void ConfidenceIntervalUsesTheTableAndClampsToTheBounds()
        {
            // 2.228 is the two-sided 95% Student t value for 10 degrees of freedom. With standard
            // error 1, the interval is 10 ± 2.228, so a count of 11 gives those 10 degrees.
            var t = ConfidenceIntervalFunctions.FromStandardError(10.0, 1.0, 11, ConfidenceIntervalPercentage.NinetyFive, CriticalValueTable.StudentT);
            Assert.Equal(10.0 - 2.228138851986274, t.LowerBound, 8);
            Assert.Equal(10.0 + 2.228138851986274, t.UpperBound, 8);

            // With no table given, the normal value 1.96 is used. 2 ± 1.96 × 5 spans about -7.8 to
            // 11.8; the lower end is clamped to 0, and the upper end already lies inside 100.
            var clamped = ConfidenceIntervalFunctions.FromStandardError(2.0, 5.0, 100, ConfidenceIntervalPercentage.NinetyFive, lowerBound: 0.0, upperBound: 100.0);
            Assert.Equal(0.0, clamped.LowerBound);
            Assert.Equal(2.0 + 1.959963984540054 * 5.0, clamped.UpperBound, 8);
        }

        [Fact]
        public void InverseDeterminantAndCholeskyOfAKnownMatrix()
        {
            // The determinant is 4·6 - 7·2 = 10, so the inverse is [[6, -7], [-2, 4]] / 10.
            var a = new[] { new[] { 4.0, 7.0 }, new[] { 2.0, 6.0 } };
            Assert.Equal(10.0, LinearAlgebra.Determinant(a), 12);
            var inverse = LinearAlgebra.Inverse(a);
            Assert.Equal(0.6, inverse[0][0], 12);
            Assert.Equal(-0.7, inverse[0][1], 12);
            Assert.Equal(-0.2, inverse[1][0], 12);
            Assert.Equal(0.4, inverse[1][1], 12);

            // L times its transpose must give back the matrix: 2·2 = 4, 2·1 = 2, and 1·1 + 2·2 =
            // 5.
            var l = LinearAlgebra.Cholesky(new[] { new[] { 4.0, 2.0 }, new[] { 2.0, 5.0 } });
            Assert.Equal(new[] { 2.0, 0.0 }, l[0]);
            Assert.Equal(new[] { 1.0, 2.0 }, l[1]);
        }

        [Fact]
        public void SingularMatrixThrowsTheExceptionBothNamespacesCatch()
        {
            // The second row is twice the first, so the determinant is 0.
            var singular = new[] { new[] { 1.0, 2.0 }, new[] { 2.0, 4.0 } };
            // Throws checks the exact type, and ThrowsAny accepts anything derived from the
            // imported CannotInvertMatrixException, so the one thrown type must satisfy both.
            Assert.Throws<BRASATEC.Analysis.Mathematics.Core.Statistics.CannotInvertMatrixException>(() => LinearAlgebra.Inverse(singular));
            Assert.ThrowsAny<CannotInvertMatrixException>(() => LinearAlgebra.Inverse(singular));
        }

        [Fact]
        public void ComputeYHatGivesLogitShares()
        {
            // With coefficient log 3, the two rows get utilities log 3 and 0, giving logit shares
            // 3/4 and 1/4.
            var yhat = AnalysisFunctions.ComputeYHat(new[] { new[] { 1.0 }, new[] { 0.0 } }, new[] { Math.Log(3.0) });
            Assert.Equal(0.75, yhat[0], 12);
            Assert.Equal(0.25, yhat[1], 12);
        }

        [Fact]
        public void UtilitiesBecomeSharesAndCountsOfUniqueSets()
        {
            // The mean, 2, is subtracted from each value.
            var centered = new[] { 1.0, 2.0, 3.0 }.ZeroCenter();
            Assert.Equal(new[] { -1.0, 0.0, 1.0 }, centered);

            // Exp gives 1 and 3, which normalise to 1/4 and 3/4.
            var shares = new[] { 0.0, Math.Log(3.0) }.Exp().Normalize();
            Assert.Equal(0.25, shares[0], 12);
            Assert.Equal(0.75, shares[1], 12);

            // 5 choose 3 is 10, and the distance is the hypotenuse of a 3-4-5 triangle.
            Assert.Equal(10, BinomialCoefficient.Compute(5, 3));
            Assert.Equal(5.0, Functions.EuclideanDistance(new[] { 0.0, 0.0 }, new[] { 3.0, 4.0 }));
        }
    }
}
