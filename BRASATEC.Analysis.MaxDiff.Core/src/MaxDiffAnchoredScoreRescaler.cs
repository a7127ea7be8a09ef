using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.MaxDiff.Core;

/// <summary>
/// Rescales score to be based on a anchored value.
/// The anchored value is considered zero.
/// </summary>
public static class MaxDiffAnchoredScoreRescaler
{
    /// <summary>
    /// Rescales scores to anchored scores scaled to have an interval of 100.
    /// i.e. Anchor will be 0, min will be negative, max will be positive.
    /// </summary>
    /// <param name="originalScores">Original scores</param>
    /// <param name="addAnchor">Whether to include anchor</param>
    /// <returns>Scaled scores</returns>
    public static MaxDiffAnchoredScoreRescalerResult ToAnchoredIntervalScores(IList<double> originalScores, bool addAnchor)
    {
        // Copies the input so adding the anchor never changes the caller's list; an empty list
        // with no anchor makes Min and Max throw.
        List<double> scores = originalScores.ToList();

        if (addAnchor)
        {
            // The anchor sits last at 0.0, and being in the list it widens the range whenever all
            // scores share a sign.
            scores.Add(0.0);
        }

        // Scores are scaled, not shifted, so the anchor stays at 0. Example: [-1, 3] gives factor
        // 100 / 4 = 25 and scores [-25, 75]. Equal scores make the denominator zero and the factor
        // infinite or NaN.
        MaxDiffAnchoredScoreRescalerResult result = new()
        {
            ScaleFactor = 100 / (scores.Max() - scores.Min())
        };

        result.Scores = scores
            .Select(s => s * result.ScaleFactor)
            .ToArray()
            ;
        return result;
    }


    /// <summary>
    /// Rescales scores to scores relative to the anchored score,
    /// and the proportion thereof.
    /// These are scores representative of how maximally
    /// different alternatives should be rendered in discrete choice
    /// modelling.
    /// E.g. a 25% on a score means that you are 25% more likely to
    /// choose this score. :) 
    /// </summary>
    /// <param name="originalScores">Original scores</param>
    /// <param name="itemsPerSet">Number of items shown in a Maximum Difference exercise</param>
    /// <param name="addAnchor">Whether to add an anchor to returned set</param>
    /// <returns>Scaled scores</returns>
    public static MaxDiffAnchoredScoreRescalerResult ToProbabilityScaledScores(IList<double> originalScores, int itemsPerSet, bool addAnchor)
    {
        // Unlike the zero-centred version, no average is subtracted, so each score is read
        // relative to the anchor at 0.
        List<double> scores = originalScores.ToList();

        if (addAnchor)
        {
            scores.Add(0.0);
        }

        // Each item's share is e^s / (e^s + n - 1) times 100n. Example: s = 0, n = 4 gives 1 / 4 *
        // 400 = 100, so the anchor always maps to 100.
        return new MaxDiffAnchoredScoreRescalerResult
        {
            Scores = scores
                .Select(s => Math.Exp(s))
                .Select(s => s / (s + itemsPerSet - 1))
                .Select(s => s * 100.0 * itemsPerSet)
                .ToArray()
        };
    }
}

public class MaxDiffAnchoredScoreRescalerResult
{
    public double[] Scores { get; set; }
    public double ScaleFactor { get; set; } = 1.0;
}
