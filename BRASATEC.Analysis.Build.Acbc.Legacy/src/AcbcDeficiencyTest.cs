/*
 * Decides whether a design file's coded tasks leave too little information to estimate every
 * variable. For each respondent and task, it computes logit choice probabilities with every
 * coefficient set to 0.1. It then centers each concept row on the probability-weighted mean row
 * and adds the probability-weighted outer products of those centered rows into one shared
 * variableCount-square matrix. The check returns true when that matrix's determinant falls below
 * 1e-10.
 */
using System;
using System.Threading;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Analysis.Mathematics.Statistics;

namespace BRASATEC.Analysis.Build.Acbc.Legacy
{
    public class AcbcDeficiencyTest
    {
        public static bool Run(string fileName, int variableCount, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            progress?.Report(new ProgressUpdate(double.NaN, "Running design deficiency check, please wait..."));
            // Adds up over every respondent and task in the file and is never reset.
            var XtX = MatrixExtensions.AllocateMatrix<double>(variableCount);
            using (var file = AcbcBuildFileReader.Open(fileName))
            {
                var optX = new double[variableCount];
                MatrixExtensions.Initialize(optX, 0d);
                for (int respNum = 0; respNum < file.NumRespondents; respNum++)
                {
                    progress?.Report(new ProgressUpdate(respNum, 0, file.NumRespondents, $"Collecting design info for respondent {respNum + 1} of {file.NumRespondents}, please wait..."));
                    AcbcBuildRespondent r = null;
                    file.GetRespondent(respNum, ref r);
                    for (int taskNum = 0; taskNum < r.Tasks.Length; taskNum++)
                    {
                        int conceptCount = r.Tasks[taskNum].X.RowCount();
                        var p = new double[conceptCount];
                        double sum = 0;
                        // Utility is 0.1 times the row's sum. For example, two concepts summing to
                        // 0 and 10 give exp values 1 and e, so after dividing by the sum p is
                        // about 0.269 and 0.731.
                        for (int conceptNum = 0; conceptNum < conceptCount; conceptNum++)
                        {
                            for (int varNum = 0; varNum < variableCount; varNum++)
                                p[conceptNum] += r.Tasks[taskNum].X[conceptNum][varNum] * 0.1;
                            p[conceptNum] = Math.Exp(p[conceptNum]);
                            sum += p[conceptNum];
                        }
                        // Cleared for each task because it holds only that task's
                        // probability-weighted mean row.
                        MatrixExtensions.Initialize(optX, 0d);
                        for (int conceptNum = 0; conceptNum < conceptCount; conceptNum++)
                        {
                            p[conceptNum] /= sum;
                            for (int varNum = 0; varNum < variableCount; varNum++)
                            {
                                optX[varNum] += r.Tasks[taskNum].X[conceptNum][varNum] * p[conceptNum];
                            }
                        }
                        // Overwrites the task's X on the respondent object from the reader, so X
                        // afterwards holds deviations rather than the coded values.
                        for (int conceptNum = 0; conceptNum < conceptCount; conceptNum++)
                        {
                            for (int varNum = 0; varNum < variableCount; varNum++)
                            {
                                r.Tasks[taskNum].X[conceptNum][varNum] -= optX[varNum];
                            }
                        }
                        for (int conceptNum = 0; conceptNum < conceptCount; conceptNum++)
                        {
                            for (int varNum1 = 0; varNum1 < variableCount; varNum1++)
                            {
                                for (int varNum2 = 0; varNum2 < variableCount; varNum2++)
                                {
                                    XtX[varNum1][varNum2] += r.Tasks[taskNum].X[conceptNum][varNum1] * r.Tasks[taskNum].X[conceptNum][varNum2] * p[conceptNum];
                                }
                            }
                        }
                    }
                    // Checked once per respondent, after all of its tasks are added.
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
            // The threshold is absolute and is not scaled by variableCount or the number of tasks.
            return LinearAlgebra.Determinant(XtX) < 1e-10;
        }
    }
}
