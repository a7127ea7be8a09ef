using System;

namespace BRASATEC.Analysis.LegacyHb
{
    /// <summary>
    /// The saved draws of every respondent, kept as running sums so that the mean and standard
    /// deviation of each beta, and the mean fit, can be read at any time.
    /// </summary>
    public interface ICumulativeBetas
    {
        /// <summary>
        /// Adds one saved draw of a respondent. With reset the draws saved before are dropped
        /// first, so this draw starts a new accumulation.
        /// </summary>
        void Add(int respondent, double fit, double[] betas, bool reset);

        /// <summary>
        /// The number of draws saved for a respondent.
        /// </summary>
        int GetDrawCount(int respondent);

        /// <summary>
        /// Copies out the mean fit, the mean betas and their standard deviations over the saved
        /// draws of a respondent (all zero before any draw is saved).
        /// </summary>
        void GetAverage(int respondent, ref double fit, ref double[] averages, ref double[] standardDeviations);
    }

    public static class CumulativeBetasFactory
    {
        public static ICumulativeBetas Create(int respondentCount, int variableCount)
        {
            return new CumulativeBetas(respondentCount, variableCount);
        }
    }

    internal class CumulativeBetas : ICumulativeBetas
    {
        private readonly int[] _counts;
        private readonly double[] _sumFit;
        private readonly double[][] _sum;
        private readonly double[][] _sumSquares;

        public CumulativeBetas(int respondentCount, int variableCount)
        {
            _counts = new int[respondentCount];
            _sumFit = new double[respondentCount];
            _sum = new double[respondentCount][];
            _sumSquares = new double[respondentCount][];
            for (int i = 0; i < respondentCount; i++)
            {
                _sum[i] = new double[variableCount];
                _sumSquares[i] = new double[variableCount];
            }
        }

        public void Add(int respondent, double fit, double[] betas, bool reset)
        {
            var sum = _sum[respondent];
            var sumSquares = _sumSquares[respondent];
            if (reset)
            {
                _counts[respondent] = 0;
                _sumFit[respondent] = 0;
                Array.Clear(sum, 0, sum.Length);
                Array.Clear(sumSquares, 0, sumSquares.Length);
            }

            _counts[respondent]++;
            _sumFit[respondent] += fit;
            for (int i = 0; i < sum.Length; i++)
            {
                sum[i] += betas[i];
                sumSquares[i] += betas[i] * betas[i];
            }
        }

        public int GetDrawCount(int respondent) => _counts[respondent];

        public void GetAverage(int respondent, ref double fit, ref double[] averages, ref double[] standardDeviations)
        {
            var sum = _sum[respondent];
            var sumSquares = _sumSquares[respondent];
            int n = _counts[respondent];
            if (averages == null || averages.Length != sum.Length) averages = new double[sum.Length];
            if (standardDeviations == null || standardDeviations.Length != sum.Length) standardDeviations = new double[sum.Length];

            fit = n > 0 ? _sumFit[respondent] / n : 0.0;
            for (int i = 0; i < sum.Length; i++)
            {
                double mean = n > 0 ? sum[i] / n : 0.0;
                averages[i] = mean;
                // Population variance of the draws; rounding can leave a tiny negative value.
                double variance = n > 0 ? sumSquares[i] / n - mean * mean : 0.0;
                standardDeviations[i] = variance > 0 ? Math.Sqrt(variance) : 0.0;
            }
        }
    }
}
