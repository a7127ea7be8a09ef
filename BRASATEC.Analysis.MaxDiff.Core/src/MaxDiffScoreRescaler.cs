using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.MaxDiff.Core;

/// <summary>
/// Class used for rescaling raw scores to Probability Scaled, Zero centered or Interval scaled.
/// If the raw score input is given in Constant Sum Scoring they will be rescaled to relative value.
/// </summary>
/// <example>
/// [1, 2, 3, 4, 5] ->
/// Admonishment: "Average A score should equal Average B Score when converting to Zero Centered Individual Relative Scores."
///      Each Value is subtracted by the average of the group (3).
/// Zero Centered Score: ZS(i) = [-2, -1, 0, 1, 2] -> MaxDiff -> [0, 1, 2, 3, 4, 5]
/// "Subtract each score with the average value in the group to center it around 0."
///
/// Interval Scaled Score: [ ((-2-3)/((5-3)-(1-3))), ((-1-3)/((5-3)-(1-3))), ((0-3)/((5-3)-(1-3))), ((1-3)/((5-3)-(1-3))), ((1-3)/((5-3)-(1-3))) ] * 100 -> MaxDiff -> [-50, -25, 0, 25, 50, 75]
/// "Intervals created by subtracting each score to the average of the group. Then dividing these differences by the sum of the
/// differences between the highest and the lowest score in the group.
/// Final Score is formed by multiplying the result by 100 to convert it to a number on a 100 point scale."
/// "Admonishment: Only differences between interval scaled scores for respondent are meaningful."
///
/// Probability Scaled Score: PS(i) = from Zero Centered:
/// "1. Take ZS(i) and raise it to the power of e (exponentiate it).
/// 2. Then take that result and divide it with the same result, but add j - 1, where j is number of alternatives.
/// 3. Multiply the result by 100 to convert to a 100 point scale."
/// PS(i)) = [5.74, 7.73, 10.4, 14.0, 18.9, 25,5] -> MaxDiff -> [11.49, 15.47, 20.84, 28.01, 37.79, 51.01]
///
/// </example>
public static class MaxDiffScoreRescaler
{
    /// <summary>
    /// Converts raw scores to Zero Centered Scores.
    /// </summary>
    /// <param name="originalScores">Raw scores</param>
    /// <param name="addReferenceItem">Whether to add a 0 value reference item to returned set</param>
    /// <returns>Rescaled scores</returns>
    public static IList<double> ToZeroCenteredScores(IList<double> originalScores, bool addReferenceItem)
    {
        // Copies the input so the caller's list is untouched; an empty list with no reference item
        // makes Average throw.
        List<double> scores = originalScores.ToList();

        if (addReferenceItem)
        {
            // The reference item is added before averaging, so it shifts the mean and ends up at
            // minus the mean rather than at 0.
            scores.Add(0.0);
        }

        // Taken once before the loop, because the loop overwrites the values the average depends
        // on.
        double avg = scores.Average();

        for (int i = 0; i < scores.Count; i++)
        {
            scores[i] = scores[i] - avg;
        }

        return scores;
    }

    /// <summary>
    /// Converts raw scores to Zero Centered Interval Scores.
    /// </summary>
    /// <param name="originalScores">Raw scores</param>
    /// <param name="addReferenceItem">Whether to add a 0 value reference item to returned set</param>
    /// <returns>Rescaled scores</returns>
    public static IList<double> ToZeroCenteredIntervalScores(IList<double> originalScores, bool addReferenceItem)
    {
        List<double> scores = originalScores.ToList();

        if (addReferenceItem)
        {
            scores.Add(0.0);
        }

        double minScore = scores.Min();
        double maxScore = scores.Max();
        double avgScore = scores.Average();
        double multiplier = 0;

        // Equal scores give zero range; the multiplier stays 0 so every score becomes 0 instead of
        // dividing by zero.
        if (minScore != maxScore)
        {
            multiplier = 100.0 / (maxScore - minScore);
        }

        for (int i = 0; i < scores.Count; i++)
        {
            // Centres on the mean, then spreads the scores over a 100-point range. Example: [1, 5]
            // has mean 3 and multiplier 25, giving [-50, 50].
            scores[i] = (scores[i] - avgScore) * multiplier;
        }

        return scores;
    }

    /// <summary>
    /// Converts raw scores scores to Probability Scaled Scores.
    /// </summary>
    /// <param name="originalScores">Raw scores</param>
    /// <param name="itemsPerSet">Number of items shown in a Maximum Difference exercise</param>
    /// <param name="addReferenceItem">Whether to add a 0 value reference item to returned set</param>
    /// <returns>Rescaled scores</returns>
    public static IList<double> ToProbabilityScaledScores(IList<double> originalScores, int itemsPerSet, bool addReferenceItem)
    {
        List<double> scores = originalScores.ToList();

        if (addReferenceItem)
        {
            scores.Add(0.0);
        }

        // The average is recomputed for every element but reads the original list, since the
        // reassignment only happens after ToList. Example: centred score 0 with itemsPerSet 4
        // gives 1 / (1 + 3) = 0.25.
        scores = scores.Select(s => Math.Exp(s - scores.Average()))
            .Select(s => s / (s + itemsPerSet - 1))
            .ToList()
            ;

        // Sum all the probability scaled scores.
        double sum = scores.Sum();

        // Early return if the result would be divided by zero.
        if (sum == 0)
        {
            // Each value is e^x / (e^x + n - 1), which is positive for n of at least 1, so the sum
            // is 0 only for an empty list or an unusual itemsPerSet.
            return scores;
        }

        for (int i = 0; i < scores.Count; i++)
        {
            // Normalises the results into shares that add up to 100.
            scores[i] = scores[i] / sum * 100;
        }

        return scores;
    }
}
