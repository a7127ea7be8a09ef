using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Utilities.UtilityConversion.Core;

/// <summary>
/// Rescales expanded conjoint utilities (one value per level of each level-coded attribute, one
/// coefficient per linear-type attribute, none for excluded ones, then interaction terms and the
/// none parameter) and derives attribute importances from them.
/// </summary>
public static class UtilityRescaler
{
    /// <summary>
    /// Returns a rescaled copy of the utilities. Interaction terms and the none parameter are
    /// scaled with the main effects but not centered.
    /// </summary>
    /// <param name="userSpecifiedMinMax">Observed value bounds of coded attributes, keyed by
    /// attribute index; null or missing keys fall back to the attribute's level values.</param>
    public static double[] Rescale(UtilityScalingMethod method, IAttributeModel model, bool hasNone, double[] utilities,
        IDictionary<int, (double Min, double Max)>? userSpecifiedMinMax = null)
    {
        var result = utilities.ToArray();
        if (method == UtilityScalingMethod.Raw)
            return result;

        var index = 0;
        for (var a = 0; a < model.Count; a++)
        {
            var count = MainEffectCount(model, a);
            if (IsLevelCoded(model, a) && count > 0)
            {
                var mean = 0d;
                for (var l = 0; l < count; l++)
                    mean += result[index + l];
                mean /= count;
                for (var l = 0; l < count; l++)
                    result[index + l] -= mean;
            }
            index += count;
        }

        if (method == UtilityScalingMethod.ZeroCentered)
            return result;

        var ranges = GetRanges(model, result, userSpecifiedMinMax);
        var included = Enumerable.Range(0, model.Count).Count(a => MainEffectCount(model, a) > 0);
        var sum = ranges.Sum();
        if (sum == 0 || included == 0)
            return result;

        var factor = 100d * included / sum;
        for (var i = 0; i < result.Length; i++)
            result[i] *= factor;
        return result;
    }

    /// <summary>
    /// Each attribute's range of utility as a fraction of the sum of all ranges (0.25 is 25%),
    /// one value per attribute of the model; excluded attributes get 0.
    /// </summary>
    public static double[] GetImportances(IAttributeModel model, double[] utilities,
        IDictionary<int, (double Min, double Max)>? userSpecifiedMinMax = null)
    {
        var ranges = GetRanges(model, utilities, userSpecifiedMinMax);
        var sum = ranges.Sum();
        return ranges.Select(r => sum == 0 ? 0d : r / sum).ToArray();
    }

    private static double[] GetRanges(IAttributeModel model, double[] utilities, IDictionary<int, (double Min, double Max)>? userSpecifiedMinMax)
    {
        var ranges = new double[model.Count];
        var index = 0;
        for (var a = 0; a < model.Count; a++)
        {
            var count = MainEffectCount(model, a);
            if (count == 0)
                continue;
            if (IsLevelCoded(model, a))
            {
                var levels = utilities.Skip(index).Take(count).ToArray();
                ranges[a] = levels.Max() - levels.Min();
            }
            else
            {
                double min, max;
                if (userSpecifiedMinMax != null && userSpecifiedMinMax.TryGetValue(a, out var bounds) && bounds.Max >= bounds.Min)
                {
                    (min, max) = bounds;
                }
                else
                {
                    var values = model[a].Select(l => model.AttributeCodingMethods[a] == AttributeCodingMethod.LogLinear ? Math.Log(l.Value) : l.Value).ToArray();
                    min = values.Length == 0 ? 0 : values.Min();
                    max = values.Length == 0 ? 0 : values.Max();
                }
                ranges[a] = Math.Abs(utilities[index]) * (max - min);
            }
            index += count;
        }
        return ranges;
    }

    private static bool IsLevelCoded(IAttributeModel model, int attribute)
    {
        var method = model.AttributeCodingMethods[attribute];
        return method == AttributeCodingMethod.PartWorth || method == AttributeCodingMethod.Piecewise;
    }

    private static int MainEffectCount(IAttributeModel model, int attribute)
    {
        if (IsLevelCoded(model, attribute))
            return model[attribute].Count;
        return model.AttributeCodingMethods[attribute] == AttributeCodingMethod.Excluded ? 0 : 1;
    }
}
