using System;

namespace BRASATEC.Analysis.KeyDriver
{
    /// <summary>
    /// Accumulates weighted sums for one pair of variables so their Pearson correlation can be read
    /// at any time without keeping the data points.
    /// </summary>
    internal class CorrelationDataHelper
    {
        public int SampleSize { get; private set; }

        public double WeightedSampleSize { get; private set; }

        private double _sumX;

        private double _sumX2;

        private double _sumY;

        private double _sumY2;

        private double _sumXY;

        public double Correlation
        {
            get
            {
                // Gives 0 rather than dividing by zero when no points were added, or when the
                // weights sum to zero.
                if (WeightedSampleSize == 0)
                {
                    return 0;
                }

                var avgX = _sumX / WeightedSampleSize;
                var avgY = _sumY / WeightedSampleSize;

                var xy = (_sumXY / WeightedSampleSize) - (avgX * avgY);
                var x = Math.Sqrt((_sumX2 / WeightedSampleSize) - (avgX * avgX));
                var y = Math.Sqrt((_sumY2 / WeightedSampleSize) - (avgY * avgY));

                // A variable with no variance has no defined correlation, so 0 is reported. If
                // rounding makes a variance slightly negative, Sqrt gives NaN and that NaN passes
                // through to the result.
                if (x == 0 || y == 0)
                {
                    return 0;
                }

                // Example: the points (1,2), (2,4), (3,6) with weight 1 give a covariance of 4/3
                // and standard deviations of about 0.816 and 1.633, so r = 1.
                var r = xy / (x * y);
                return r;
            }
        }

        /// <summary>
        /// A point is skipped when either value is missing. Counts and sums therefore differ from
        /// pair to pair when some data is missing.
        /// </summary>
        public void AddPoint(double x, double y, double weight = 1)
        {
            // ReSharper disable CompareOfFloatsByEqualityOperator
            // --- This is ok, since we are using a special "sentinel" value of Epsilon to mean Missing (which is the only reason we'd be looking for an exact equality)...
            if (x == double.Epsilon || y == double.Epsilon)
            // ReSharper restore CompareOfFloatsByEqualityOperator
            {
                return;
            }

            SampleSize++;
            WeightedSampleSize += weight;
            _sumX += x * weight;
            _sumX2 += x * x * weight;
            _sumY += y * weight;
            _sumY2 += y * y * weight;
            _sumXY += x * y * weight;
        }
    }
}
