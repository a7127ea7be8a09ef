/*
 * Accumulates weighted running sums for one pair of variables and derives their weighted Pearson
 * correlation from those sums on demand. Points are added one at a time through AddPoint, and
 * Correlation can be read at any point from whatever has been accumulated so far.
 */
using System;

namespace BRASATEC.Analysis.KeyDriver.Core
{
    internal class CorrelationDataHelper
    {
        private double _sumX;
        private double _sumX2;
        private double _sumY;
        private double _sumY2;
        private double _sumXY;

        public int SampleSize { get; private set; }
        public double WeightedSampleSize { get; private set; } = 0.0;

        /// <summary>
        /// Uses E[XY] − E[X]E[Y] over the weighted means. For example, points (1,2) and (2,4) at
        /// weight 1 give means 1.5 and 3, covariance 5 − 4.5 = 0.5, and deviations 0.5 and 1, so
        /// the result is 1.0.
        /// </summary>
        public double Correlation
        {
            get
            {
                if (WeightedSampleSize == 0)
                    return 0.0;

                double xAvg = _sumX / WeightedSampleSize;
                double yAvg = _sumY / WeightedSampleSize;

                double xy = (_sumXY / WeightedSampleSize) - (xAvg * yAvg);
                double xStdDev = Math.Sqrt((_sumX2 / WeightedSampleSize) - (xAvg * xAvg));
                double yStdDev = Math.Sqrt((_sumY2 / WeightedSampleSize) - (yAvg * yAvg));

                // A variable with no variation, or one with rounding below zero variance, would
                // divide by zero, so the result is 0 instead.
                if (xStdDev == 0 || yStdDev == 0)
                    return 0.0;
                else
                    return xy / (xStdDev * yStdDev);
            }
        }

        public void AddPoint(double x, double y, double weight = 1.0d)
        {
            // A point where either value equals double.Epsilon is skipped entirely. Its weight and
            // the count stay unchanged, so different pairs can end up with different sample sizes.
            if (x == double.Epsilon || y == double.Epsilon)
            {
                return;
            }

            this.SampleSize++;
            this.WeightedSampleSize += weight;
            _sumX += x * weight;
            _sumX2 += x * x * weight;
            _sumY += y * weight;
            _sumY2 += y * y * weight;
            _sumXY += x * y * weight;
        }
    }
}
