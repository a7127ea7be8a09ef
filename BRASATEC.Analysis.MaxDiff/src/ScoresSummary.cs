/*
 * Collects score arrays and reports per-item means and 95% confidence bounds at the mean plus or
 * minus 1.96 standard errors. Create sets ItemCount and AddScores appends a copy of each sequence.
 * Averages and Confidences are recomputed on every read, and too few arrays yield
 * ArithmeticErrorValue placeholders.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using BRASATEC;

namespace BRASATEC.Analysis.MaxDiff
{
	public class ScoresSummary
	{
		/// <summary>
		/// Placeholder returned when there is too little data; it is the most negative finite
		/// double.
		/// </summary>
		public const double ArithmeticErrorValue = -(double.MaxValue);

		public int ItemCount { get; private set; }
		List<double[]> lstScores = new List<double[]>();

		private ScoresSummary() { }

		public static ScoresSummary Create(int itemcount)
		{
			return new ScoresSummary() { ItemCount = itemcount };
		}

		public void AddScores(IEnumerable<double> scores)
		{
			// Each array needs at least ItemCount entries or the getters throw; entries past
			// ItemCount are ignored.
			lstScores.Add(scores.ToArray());
		}

		public double[] Averages
		{
			get
			{
				// With no arrays, every average is the placeholder, which avoids dividing by zero.
				if (lstScores.Count == 0) return Enumerable.Repeat(ArithmeticErrorValue, ItemCount).ToArray();

				double[] dRes = new double[ItemCount];
				foreach (double[] arr in lstScores)
					for (int i = 0; i < ItemCount; i++)
						dRes[i] += arr[i];
				return dRes.Select(x => x / lstScores.Count).ToArray();
			}
		}

		public double[,] Confidences
		{
			get
			{
				double[,] dConfidences = new double[ItemCount, 2];

				// With one array or none, the sample standard deviation (n-1 denominator) is
				// undefined, so both bounds get the placeholder.
				if (lstScores.Count <= 1)
				{
					dConfidences.Initialize(ArithmeticErrorValue);
					return dConfidences;
				}

				double[] dAvg = this.Averages;
				// Example: item values 1 and 3 give mean 2 and squared deviations summing to 2.
				// The SD is sqrt(2/1) = 1.414 and the SE is 1.414/sqrt(2) = 1. The margin is 1.96,
				// so the bounds are 0.04 and 3.96.
				double[] dSigma = new double[ItemCount];
				foreach (double[] arr in lstScores)
					for (int i = 0; i < ItemCount; i++)
						dSigma[i] += Math.Pow((arr[i] - dAvg[i]), 2);
				for (int i = 0; i < ItemCount; i++)
					dSigma[i] = Math.Sqrt(dSigma[i] / (lstScores.Count - 1.0));

				for (int i = 0; i < ItemCount; i++)
					dSigma[i] /= Math.Sqrt(lstScores.Count);

				for (int i = 0; i < ItemCount; i++)
					dSigma[i] *= 1.96;

				for (int i = 0; i < ItemCount; i++)
				{
					dConfidences[i, 0] = dAvg[i] - dSigma[i];
					dConfidences[i, 1] = dAvg[i] + dSigma[i];
				}
				return dConfidences;
			}
		}
	}
}
