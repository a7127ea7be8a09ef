/*
 * Accumulates weighted utility vectors for one segment and one scaling method, and derives
 * per-item statistics from them. Add stores a copy of each vector with its weight and clears the
 * cached averages and standard errors. The next read of those properties recomputes them lazily.
 * Confidence intervals and box plots are produced per item on demand. Where a value cannot be
 * computed, the marker ArithmeticErrorValue is returned instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.BoxPlots;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Analysis.Mathematics.Statistics;

namespace BRASATEC.Analysis.Utilities.MaxDiff.UtilityReport
{
    public class MaxDiffUtilitySummary
    {
        /// <summary>
        /// The smallest positive double, returned as a marker for averages, standard errors and
        /// interval bounds that cannot be computed.
        /// </summary>
        public const double ArithmeticErrorValue = double.Epsilon;
        /// <summary>
        /// Each entry is one respondent's copied utilities with its weight, and each utility array
        /// is expected to hold at least ItemCount values.
        /// </summary>
        private readonly List<(double[], double)> _respondents = new List<(double[], double)>();
        private double[] _averages;
        private double[] _standardErrors;

        public MaxDiffUtilitySummary(int itemCount)
        {
            ItemCount = itemCount;
        }

        public int ItemCount { get; }
        public int RespondentCount => _respondents.Count;
        public double SumWeights => _respondents.Sum(x => x.Item2);
        public double EffectiveSampleSize => StatisticalFunctions.EffectiveSampleSize(_respondents.Select(x => x.Item2));

        public double[] Averages
        {
            get
            {
                if (_averages == null)
                {
                    // With no respondents every item gets the marker value, and this result is not
                    // cached.
                    if (_respondents.Count == 0)
                    {
                        return Enumerable.Repeat(ArithmeticErrorValue, ItemCount).ToArray();
                    }

                    var sumWeights = SumWeights;
                    // Weights can cancel out, for example 1 and -1, which would make the division
                    // below meaningless, so this case is reported as an error.
                    if (sumWeights == 0.0)
                    {
                        throw new Exception("The sum of the respondent weights is zero.");
                    }

                    var sums = new double[ItemCount];
                    foreach (var (utilities, weight) in _respondents)
                    {
                        for (var i = 0; i < ItemCount; i++)
                        {
                            sums[i] += utilities[i] * weight;
                        }
                    }

                    // Weighted mean per item; for example, values 2 and 4 with weights 1 and 3
                    // give (2 + 12) / 4 = 3.5.
                    _averages = sums.Select(x => x / sumWeights).ToArray();
                }

                return _averages;
            }
        }

        public double[] StandardErrors
        {
            get
            {
                if (_standardErrors == null)
                {
                    // A spread needs at least two respondents, so fewer gives marker values, which
                    // are not cached.
                    if (_respondents.Count() <= 1)
                    {
                        return Enumerable.Repeat(ArithmeticErrorValue, ItemCount).ToArray();
                    }

                    var weightedSums = new double[ItemCount];
                    var weightedSumsOfSquares = new double[ItemCount];

                    for (var i = 0; i < ItemCount; i++)
                    {
                        // The terms are sorted before summing, so the rounding of the result does
                        // not depend on the order respondents were added.
                        weightedSums[i] = _respondents.Select(x => x.Item1[i] * x.Item2).OrderBy(x => x).Sum();
                        weightedSumsOfSquares[i] = _respondents.Select(x => x.Item1[i] * x.Item1[i] * x.Item2).OrderBy(x => x).Sum();
                    }

                    var averageWeight = _respondents.Select(x => x.Item2).OrderBy(x => x).Average();
                    var standardDeviations = new double[ItemCount];

                    for (var i = 0; i < ItemCount; i++)
                    {
                        var sumSquared = weightedSums[i] * weightedSums[i] / SumWeights;
                        // This is the weighted variance with the mean weight as the correction,
                        // and it reduces to the usual n - 1 sample variance when all weights are
                        // 1; for example, values 2 and 4 with weights 1 and 1 give (20 - 36/2) /
                        // (2 - 1) = 2.
                        standardDeviations[i] = (weightedSumsOfSquares[i] - sumSquared) / (SumWeights - averageWeight);
                        if (standardDeviations[i] > 0)
                        {
                            standardDeviations[i] = Math.Sqrt(standardDeviations[i]);
                        }
                        else
                        {
                            // A variance that is zero, negative from rounding, or NaN has no real
                            // square root and gets the marker.
                            standardDeviations[i] = ArithmeticErrorValue;
                        }
                    }

                    // Each standard deviation is divided by the square root of the effective
                    // sample size, which StatisticalFunctions computes from the weights.
                    _standardErrors = standardDeviations.Select(s => s / Math.Sqrt(EffectiveSampleSize)).ToArray();
                    _standardErrors = _standardErrors.Select(x => Math.Abs(x)).ToArray();
                }

                return _standardErrors;
            }
        }

        /// <summary>
        /// The caches are cleared first, so the next read of Averages or StandardErrors includes
        /// the new respondent.
        /// </summary>
        public void Add(IEnumerable<double> utilities, double? weight = null)
        {
            _averages = null;
            _standardErrors = null;

            _respondents.Add((utilities.ToArray(), weight ?? 1.0));
        }

        public IEnumerable<ConfidenceInterval> GetConfidenceIntervals(
            ConfidenceIntervalPercentage confidenceIntervalPercentage,
            CriticalValueTable criticalValueTable = CriticalValueTable.Normal,
            double minValue = double.MinValue,
            double maxValue = double.MaxValue)
        {
            for (var i = 0; i < ItemCount; i++)
            {
                // An item whose average or standard error equals the marker gets a marker interval
                // instead of one computed from the standard error.
                if (_respondents.Count > 1 && Averages[i] != ArithmeticErrorValue && StandardErrors[i] != ArithmeticErrorValue)
                {
                    yield return ConfidenceIntervalFunctions.FromStandardError(
                        Averages[i],
                        StandardErrors[i],
                        EffectiveSampleSize,
                        confidenceIntervalPercentage,
                        criticalValueTable,
                        minValue,
                        maxValue);
                }
                else
                {
                    // unable to calculate a confidence interval with a single respondent or zero standard error
                    yield return new ConfidenceInterval(ArithmeticErrorValue, ArithmeticErrorValue);
                }
            }
        }

        public IEnumerable<BoxPlot> GetBoxPlots()
        {
            for (var i = 0; i < ItemCount; i++)
            {
                // Box plots use the raw utilities of every respondent, and the weights are
                // ignored.
                yield return new BoxPlot(_respondents.Select(x => x.Item1[i]));
            }
        }
    }
}
