/*
 * Tests whether a choice design read from a build file is too weak to estimate all coded
 * variables. It builds the multinomial-logit information matrix with every coefficient set to 0.1,
 * summed over every task of every respondent, and reports deficiency when that matrix's
 * determinant is near zero. Each task's concept rows are centered on their probability-weighted
 * mean before their weighted outer products are added.
 */
using System;
using System.Collections.Generic;
using BRASATEC;

namespace BRASATEC.Analysis.CBC
{
	public class DeficiencyTest
	{
		public static bool Run(string strFile, int iNumVariables)
		{
			// Accumulates the information matrix across all respondents and tasks, with rows and
			// columns indexed by coded variable.
			double[][] ad = CollectionExtensions.AllocateMatrix<double>(iNumVariables);

            using (CBCBuildFileReader ord = CBCBuildFileReader.Open(strFile))
            {
                double[] adTmp = new double[iNumVariables];
                adTmp.Initialize(0.0);
                for (int i = 0; i < ord.NumRespondents; i++)
                {
                    double dWeight = 1.0;
                    List<double[,]> X = new List<double[,]>();
                    List<double[]> Y = new List<double[]>();
                    ord.GetRespondent(i, ref dWeight, ref X, ref Y);

                    for (int task = 0; task < X.Count; task++)
                    {
                        int iConcepts = X[task].RowCount();
                        double[] dXB = new double[iConcepts];
                        double dTmp = 0.0;
                        for (int j = 0; j < iConcepts; j++)
                        {
                            for (int v = 0; v < iNumVariables; v++)
                            {
                                // Utility of concept j with every coefficient fixed at 0.1; e.g. a
                                // row coded (1, -1, 1) gives 0.1.
                                dXB[j] += X[task][j, v] * 0.1;
                            }
                            dXB[j] = Math.Exp(dXB[j]);
                            dTmp += dXB[j];
                        }
                        adTmp.Initialize(0.0);
                        for (int j = 0; j < iConcepts; j++)
                        {
                            // Turns exponentiated utilities into logit choice probabilities; two
                            // concepts with utilities 0.1 and 0 give about 0.525 and 0.475.
                            dXB[j] /= dTmp;
                            for (int v = 0; v < iNumVariables; v++)
                            {
                                adTmp[v] += X[task][j, v] * dXB[j];
                            }
                        }
                        for (int j = 0; j < iConcepts; j++)
                        {
                            for (int v = 0; v < iNumVariables; v++)
                            {
                                // Centers each concept on the probability-weighted mean held in
                                // adTmp, changing the task matrices from the reader in place.
                                X[task][j, v] -= adTmp[v];
                            }
                        }
                        for (int j = 0; j < iConcepts; j++)
                        {
                            for (int k = 0; k < iNumVariables; k++)
                            {
                                for (int m = 0; m < iNumVariables; m++)
                                {
                                    // Adds p_j times the outer product of the centered row, so the
                                    // sum over concepts is this task's logit information.
                                    ad[k][m] += X[task][j, k] * X[task][j, m] * dXB[j];
                                }
                            }
                        }
                    }
                }
            }
			
			// True means deficient: a determinant below 1e-10 marks the information matrix as
			// singular or nearly so, as when one coded column copies another.
			return (MatrixMath.Determinant(ad) < 0.0000000001);
		}
	}
}
