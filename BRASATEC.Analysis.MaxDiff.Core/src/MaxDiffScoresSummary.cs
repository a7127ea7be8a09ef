using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.MaxDiff.Core;

/// <summary>
/// Maximum difference (maxdiff) is choice-based conjoint analysis.
/// This method shows the score based on the number of times different variables are deemed the
/// best or worst in an exercise.
/// </summary>
public class MaxDiffScoresSummary
{
    /// <summary>
    /// Sentinel returned in place of a statistic when too few respondents exist to compute it.
    /// </summary>
    public const double ArithmeticErrorValue = double.MinValue;

    private readonly List<double[]> _scores;

    public MaxDiffScoresSummary(int itemCount)
    {
        ItemCount = itemCount;

        _scores = new List<double[]>();
    }

    public int ItemCount { get; }

    public double[] Averages
    {
        get
        {
            if (_scores.Count == 0)
            {
                // With no respondents, every item's average is the sentinel instead of dividing by
                // zero.
                return Enumerable.Repeat(ArithmeticErrorValue, ItemCount).ToArray();
            }

            double[] avg = new double[ItemCount];

            foreach (double[] individualScore in _scores)
            {
                // Assumes every added array has at least ItemCount entries; a shorter array throws
                // here.
                for (int i = 0; i < ItemCount; i++)
                {
                    avg[i] += individualScore[i];
                }
            }

            return avg.Select(x => x / _scores.Count).ToArray();
        }
    }

    public double[,] Confidences
    {
        get
        {
            double[,] confidence = new double[ItemCount, 2];

            // Error Happened
            if (_scores.Count <= 1)
            {
                // Array.Initialize on a double array does not take a fill value, so this must
                // resolve to an extension from Extensions.Core.
                confidence.Initialize(ArithmeticErrorValue);
            }
            else
            {
                // Confidence 95%
                double[] avgs = Averages;
                double[] x = new double[ItemCount];

                // Tally Squares.
                foreach (double[] individualScore in _scores)
                {
                    for (int item = 0; item < ItemCount; item++)
                    {
                        x[item] += Math.Pow(individualScore[item] - avgs[item], 2);
                    }
                }

                // Square Root of above and divide by total samples minus 1.
                for (int item = 0; item < ItemCount; item++)
                {
                    // Sample standard deviation, with n - 1 in the denominator.
                    x[item] = Math.Sqrt(x[item] / (_scores.Count - 1));
                }

                // Divide by square toot of total amount of samples.
                for (int item = 0; item < ItemCount; item++)
                {
                    // Standard error times 1.96, the normal two-sided 95% z value. Example: SD 2
                    // with n 4 gives 2 / 2 * 1.96 = 1.96.
                    x[item] /= Math.Sqrt(_scores.Count);

                    // The 95% Confidence Rating.
                    x[item] *= 1.96;
                }

                // The range from mean to 95% deviation is added to the result array.
                for (int item = 0; item < ItemCount; item++)
                {
                    confidence[item, 0] = avgs[item] - x[item];
                    confidence[item, 1] = avgs[item] + x[item];
                }
            }
            
            return confidence;
        }
    }

    public void AddScores(IEnumerable<double> scores)
    {
        // Stores a copy, so later changes to the source sequence do not affect the summary; the
        // length is not checked against ItemCount.
        _scores.Add(scores.ToArray());
    }
}
