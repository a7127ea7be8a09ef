using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Utilities.UtilityConversion.Abstractions;
using BRASATEC.Analysis.Utilities.UtilityConversion.Core;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;

/// <summary>
/// Rescales conjoint utilities and gives attribute importances with <see cref="UtilityRescaler"/>:
/// Raw leaves them as they are, Zero, Zeroed, ZeroCentered and FixMeanToZero zero-center each
/// level-coded attribute, ZeroCenteredDiffs and Rescaled also scale the attribute ranges to
/// average 100.
/// </summary>
public static class ConjointUtilityRescaler
{
    /// <summary>
    /// Only the scaling method is translated; the model, the None flag, the utilities and the
    /// min/max overrides go to UtilityRescaler as given.
    /// </summary>
    public static double[] Rescale(ConjointUtilityScalingMethod method, IAttributeModel model, bool hasNone, double[] utilities,
        IDictionary<int, (double Min, double Max)>? userSpecifiedMinMax = null)
    {
        // Several conjoint names map onto one shared method, so they give identical results.
        switch (method)
        {
            case ConjointUtilityScalingMethod.Raw:
                return UtilityRescaler.Rescale(UtilityScalingMethod.Raw, model, hasNone, utilities, userSpecifiedMinMax);
            case ConjointUtilityScalingMethod.Zero:
            case ConjointUtilityScalingMethod.Zeroed:
            case ConjointUtilityScalingMethod.ZeroCentered:
            case ConjointUtilityScalingMethod.FixMeanToZero:
                return UtilityRescaler.Rescale(UtilityScalingMethod.ZeroCentered, model, hasNone, utilities, userSpecifiedMinMax);
            case ConjointUtilityScalingMethod.ZeroCenteredDiffs:
            case ConjointUtilityScalingMethod.Rescaled:
                return UtilityRescaler.Rescale(UtilityScalingMethod.ZeroCenteredDifferences, model, hasNone, utilities, userSpecifiedMinMax);
            // Any enum value not listed here throws rather than passing the utilities through
            // unscaled.
            default:
                throw new ArgumentOutOfRangeException(nameof(method), method, "This scaling cannot be applied to conjoint utilities.");
        }
    }

    /// <summary>
    /// Importances do not depend on a scaling method; only the min/max overrides affect them.
    /// </summary>
    public static double[] GetImportances(IAttributeModel model, double[] utilities,
        IDictionary<int, (double Min, double Max)>? userSpecifiedMinMax = null)
    {
        return UtilityRescaler.GetImportances(model, utilities, userSpecifiedMinMax);
    }
}
