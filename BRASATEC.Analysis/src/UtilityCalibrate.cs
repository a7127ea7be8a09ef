using System;
using System.Linq;

namespace BRASATEC.Analysis
{
    /// <summary>
    /// Fits concept utility sums to stated purchase likelihoods.
    /// </summary>
    public static class UtilityCalibrate
    {
        /// <summary>
        /// Likelihoods are kept this far inside 0 and 1 so their logits stay finite.
        /// </summary>
        private const double Bound = 0.001;

        /// <summary>
        /// Least-squares fit of the logits of the likelihoods (proportions) on the utility sums:
        /// logit(p) = intercept + slope * utility. fit is the correlation of the two.
        /// </summary>
        public static void Calibrate(double[] adUtilitySums, double[] adLikelihoods, ref double dIntercept, ref double dSlope, ref double dFit)
        {
            var y = adLikelihoods.Select(p => Math.Min(Math.Max(p, Bound), 1 - Bound)).Select(p => Math.Log(p / (1 - p))).ToArray();
            double mx = adUtilitySums.Average(), my = y.Average();
            double sxx = 0, sxy = 0, syy = 0;
            for (int i = 0; i < y.Length; i++)
            {
                sxx += (adUtilitySums[i] - mx) * (adUtilitySums[i] - mx);
                sxy += (adUtilitySums[i] - mx) * (y[i] - my);
                syy += (y[i] - my) * (y[i] - my);
            }
            dSlope = sxx > 0 ? sxy / sxx : 0;
            dIntercept = my - dSlope * mx;
            dFit = sxx > 0 && syy > 0 ? sxy / Math.Sqrt(sxx * syy) : 0;
        }

        /// <summary>
        /// Calibrates one respondent's utilities to the likelihoods of the concepts (sums of their
        /// utilities): each utility is multiplied by the slope of Calibrate and takes an equal share
        /// of its intercept over the attributes, so the utilities of a whole product sum to
        /// intercept + slope * (their former sum). constant is the fit of Calibrate.
        /// </summary>
        public static void CalibrateUtilities(double[] adConceptUtilitySums, double[] adLikelihoods, int nAttributes, ref double[] adUtilities, ref double dConstant)
        {
            double dIntercept = 0, dSlope = 0;
            Calibrate(adConceptUtilitySums, adLikelihoods, ref dIntercept, ref dSlope, ref dConstant);
            for (int i = 0; i < adUtilities.Length; i++)
                adUtilities[i] = adUtilities[i] * dSlope + dIntercept / nAttributes;
        }
    }
}
