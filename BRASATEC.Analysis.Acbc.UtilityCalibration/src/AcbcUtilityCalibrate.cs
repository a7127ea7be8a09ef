using System;
using System.Linq;
using System.Collections.Generic;

namespace BRASATEC.Analysis.Acbc.UtilityCalibration
{
    /// <summary>
    /// Maps a respondent's preference scores onto their own concept ratings and returns the score
    /// matching the none cut-off, plus the Pearson correlation, which stays 0 whenever no
    /// regression is fitted.
    /// </summary>
    public static class AcbcUtilityCalibrate
    {
        //correlation is computed between UtilityCalibration and Response Calibration
        public static (double noneThreshold, double correlation) Calibrate(IList<double> conceptUtilities, IList<double> conceptResponses, double noneThreshold)
        {
            if (conceptUtilities.Count != conceptResponses.Count) throw new Exception("The number of calibration utilities does not equal the number of calibration responses.");

            var conceptCount = conceptUtilities.Count;

            // With no concepts the result is (int.MinValue, 0), so callers get a very low
            // threshold rather than an exception.
            double nt = int.MinValue;
            var corr = 0.0;

            if (conceptCount > 0)
            {
                bool varcheck = false;
                int i;
                // The loop stops at the first rating that differs from the first one, so a varied
                // list needs only one extra comparison.
                for (i = 0; i < conceptCount && !varcheck; i++)
                    varcheck |= !(conceptResponses[i] == conceptResponses[0]);

                if (varcheck)
                {
                    return FitLinearRegressionModel(conceptUtilities, conceptResponses, noneThreshold);
                }
                else // Only one unique value for concepts as it appears doesn't really matter what the threshold is.
                {
                    var minUtility = conceptUtilities.Min();
                    var maxUtility = conceptUtilities.Max();

                    // All ratings are equal here, so the threshold sits just past every score:
                    // above all of them when that rating is below the cut-off, below all of them
                    // otherwise.
                    if (conceptResponses[0] < noneThreshold) nt = maxUtility + 1;
                    else nt = minUtility - 1;
                }

            }

            return (nt, corr);
        }

        // linear regression: Y = mx + c
        // Consider utilities as X and responses as Y. 
        // We find the best values for m and c for this linear 
        // model so that the linear answers are closest to the respones
        //.
        // We can then compute the noneThreshold as the x value on
        // the linear regression line which has the value of noneThreshold.
        // This is the utility value that should perfectly equal noneThreshold.
        //
        // correlation is the Pearson formula. We compute this using the
        // original utilities and responses.

        private static (double noneThreshold, double correlation) FitLinearRegressionModel(IList<double> conceptUtilities, IList<double> conceptResponses, double noneThreshold)
        {

          //sum of each variable
          int card = conceptUtilities.Count;
          var  sumx = 0.0;
          var  sumy =0.0;

          var  sumx2 = 0.0;
          var  sumy2 = 0.0;
          var  sumxy = 0.0;

          double slope,intercept,ny;

          for(int i=0; i<card;i++){
                var y = conceptResponses[i];
                sumx += conceptUtilities[i];
                sumy +=  y;

                sumx2 += (conceptUtilities[i]*conceptUtilities[i]);
                sumy2 += (y*y);
                sumxy += (conceptUtilities[i]*y);
            }

            // These turn the raw sums into centred sums, so sumx2 and sumy2 become n times the
            // variances and sumxy becomes n times the covariance.
            sumxy = sumxy - (sumx*sumy)/card;
            sumx2 = sumx2 - ((sumx*sumx)/card);
            sumy2 = sumy2 - ((sumy*sumy)/card);

            sumx = sumx/card;
            sumy = sumy/card;

            slope = 0.0;
            // When every score is the same, sumx2 is 0, so the slope stays 0 and is then raised to
            // the 0.05 floor below.
            if (sumx2 > 0) slope = sumxy/sumx2;

            ny = 0.0;
             
            if (slope >= 0)
            {
                    // The floor keeps a flat or almost flat fit from dividing by zero. For
                    // example, a mean score of 2, a mean rating of 3 and a cut-off of 3.5 give 2 +
                    // 0.5 / 0.05 = 12.
                    slope = Math.Max(slope, 0.05);
                    var intercepttemp = sumy - slope * sumx;
                    noneThreshold = (noneThreshold - intercepttemp) / slope;

                    if (sumx2 * sumy2 > 0)
                        ny = sumxy / Math.Sqrt(sumx2 * sumy2);
            }
            else
            {
                // When ratings fall as scores rise, the line is not used. The threshold becomes 1
                // below the mean score of the concepts rated above the cut-off.
                var responseSum = 0.0;
                var minUtil = double.MaxValue;
                var maxUtil = double.MinValue;
                var positiveCount = 0;
                for (var i = 0; i < card; i++)
                {
                    if (conceptResponses[i] > noneThreshold)
                    {
                        responseSum += conceptUtilities[i];
                        positiveCount++;
                    }
                    minUtil = Math.Min(minUtil, conceptUtilities[i]);
                    maxUtil = Math.Max(maxUtil, conceptUtilities[i]);
                }

                if (positiveCount == card)
                {
                    noneThreshold = minUtil - 1;
                }
                else if (positiveCount > 0)
                    noneThreshold = (responseSum / positiveCount) - 1;
                else
                    noneThreshold = maxUtil + 1;
            }

            return (noneThreshold, ny);
        }
    }
}
