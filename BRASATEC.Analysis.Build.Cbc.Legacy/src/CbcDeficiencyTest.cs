/*
 * Tests whether a build file's coded design can identify every parameter. For each task of each
 * respondent it turns rows into logit probabilities, exponentiating 0.1 times the sum of each
 * row's first numVariables columns, and adds the probability-weighted covariance of the rows
 * around their weighted mean into one shared information matrix, whose determinant decides the
 * result.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Mathematics.Core.Statistics;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Build.Cbc.Legacy
{
	public static class CbcDeficiencyTest
	{
		/// <summary>
		/// Returns true when the design information matrix of the build file is near singular,
		/// meaning the variables cannot all be estimated.
		/// </summary>
		public static bool Run(string fileName, int numVariables)
		{
			// Square, numVariables by numVariables, summed over all respondents and tasks.
			double[][] information = MatrixExtensions.AllocateMatrix<double>(numVariables);

			using (var reader = new CbcBuildFileReader(fileName))
			{
				for (int i = 0; i < reader.RespondentCount; i++)
				{
					double weight = 1.0;
					double[] demographics = null;
					var x = new List<double[][]>();
					var y = new List<double[]>();
					reader.GetRespondent(i, ref weight, ref demographics, ref x, ref y);

					foreach (var task in x)
					{
						int concepts = task.Length;
						var probabilities = new double[concepts];
						double total = 0.0;
						for (int j = 0; j < concepts; j++)
						{
							for (int v = 0; v < numVariables; v++)
							{
								// Rows shorter than numVariables throw IndexOutOfRangeException
								// here.
								probabilities[j] += task[j][v] * 0.1;
							}
							probabilities[j] = Math.Exp(probabilities[j]);
							total += probabilities[j];
						}

						// The task's probability-weighted mean row.
						var mean = new double[numVariables];
						for (int j = 0; j < concepts; j++)
						{
							// Normalizing makes the probabilities sum to 1: exponentials 1 and 3
							// become 0.25 and 0.75.
							probabilities[j] /= total;
							for (int v = 0; v < numVariables; v++)
							{
								mean[v] += task[j][v] * probabilities[j];
							}
						}

						for (int j = 0; j < concepts; j++)
						{
							for (int k = 0; k < numVariables; k++)
							{
								for (int m = 0; m < numVariables; m++)
								{
									// A concept at the task mean in every column adds nothing.
									information[k][m] += (task[j][k] - mean[k]) * (task[j][m] - mean[m]) * probabilities[j];
								}
							}
						}
					}
				}
			}

			// A determinant below 1e-10 counts as deficient.
			return LinearAlgebra.Determinant(information) < 0.0000000001;
		}
	}
}
