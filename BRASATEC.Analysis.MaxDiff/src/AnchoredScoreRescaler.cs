/*
 * Rescales item scores, optionally after appending a zero anchor item, either onto a 100-point
 * range or into probability-scaled values. The first overload forwards to the second and drops the
 * scale factor it reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC;

namespace BRASATEC.Analysis.MaxDiff
{
	public static class AnchoredScoreRescaler
	{
		public static IEnumerable<double> ToAnchoredIntervalScores(IEnumerable<double> scores, bool bAddAnchor = true)
		{
			double fvalue = 0.0;
			return ToAnchoredIntervalScores(scores, ref fvalue, bAddAnchor);
		}

		public static IEnumerable<double> ToAnchoredIntervalScores(IEnumerable<double> scores, ref double scalefactor, bool bAddAnchor = true)
		{
			var lstScores = scores.ToList();
			if (bAddAnchor) lstScores.Add(0.0);

			// Scores are only multiplied, never shifted, so the anchor stays at zero. Example:
			// scores 1 and -1 plus anchor 0 span 2, giving a factor of 50 and results 50, -50 and
			// 0.
			var dScale = 100.0 / (lstScores.Max() - lstScores.Min());
			scalefactor = dScale;
			return lstScores.Select(s => s * dScale);
		}

		public static IEnumerable<double> ToProbabilityScaledScores(IEnumerable<double> scores, int itemsperset, bool bAddAnchor = true)
		{
			var lstScores = scores.ToList();
			if (bAddAnchor) lstScores.Add(0.0);
			// Each score s becomes exp(s)/(exp(s)+itemsperset-1)*100*itemsperset; with 4 items per
			// set a score of 0 gives 0.25*400 = 100.
			return lstScores.Select(s => Math.Exp(s))
					 .Select(s => s / (s + itemsperset - 1))
					 .Select(s => s * 100 * itemsperset);
		}
	}
}
