/*
 * Turns raw item scores, optionally with a zero reference item appended, into zero-centred scores,
 * zero-centred scores spread over a 100-point range, or probability-scaled shares summing to 100.
 * Each method copies the input to a list first, so the appended item counts toward the average.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace BRASATEC.Analysis.MaxDiff
{
	public static class ScoreRescaler
	{
		public static IEnumerable<double> ToZeroCenteredScores(IEnumerable<double> scores, bool bAddReferenceItem = true)
		{
			var lstScores = scores.ToList();
			if (bAddReferenceItem) lstScores.Add(0.0);
			// The mean includes the reference item: scores 2 and 4 plus 0 average 2, giving 0, 2
			// and -2.
			return lstScores.Select(s => s - lstScores.Average());
		}

		public static IEnumerable<double> ToZeroCenteredIntervalScores(IEnumerable<double> scores, bool bAddReferenceItem = true)
		{
			var lstScores = scores.ToList();
			if (bAddReferenceItem) lstScores.Add(0.0);

			double m = lstScores.Min();
			double M = lstScores.Max();
			double dAvg = lstScores.Average();
			double dConstant = 0.0;

			// When all scores are equal, the constant stays zero and every result is 0.
			if (m != M) dConstant = 100.0 / (M - m);

			return lstScores.Select(s => (s - dAvg) * dConstant);
		}

		public static IEnumerable<double> ToProbabilityScaledScores(IEnumerable<double> scores, int itemsperset, bool bAddReferenceItem = true)
		{
			var lstScores = scores.ToList();
			if (bAddReferenceItem) lstScores.Add(0.0);

			// ToList runs these lambdas before lstScores is reassigned, so Average here is the
			// mean of the original list.
			lstScores = lstScores.Select(s => Math.Exp(s - lstScores.Average()))
							   .Select(s => s / (s + itemsperset - 1))
							   .ToList();

			double dSum = lstScores.Sum();
			// A zero sum returns the unnormalised values instead of dividing by zero.
			if (dSum == 0) return lstScores;
			return lstScores.Select(s => (s / dSum) * 100.0);
		}
	}
}
