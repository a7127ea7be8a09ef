/*
 * Reads every respondent of a provider once, skipping those whose dependent variable is missing,
 * and feeds the rest into weighted accumulators: one per unordered pair of independent variables
 * and one per independent variable paired with the dependent variable. From these it builds a
 * symmetric correlation matrix with ones on the diagonal, a vector of dependent-variable
 * correlations and the sample sizes behind them. The IDs of skipped respondents are published to
 * the shared static list once the loop ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.KeyDriver
{
    internal static class CorrelationsCalculator
    {
        /// <summary>
        /// This list is static and its contents are replaced as a whole at the end of every call, so all
        /// callers share it. That includes segments and bootstrap samples running in parallel, so after
        /// a call it holds the respondents of whichever call finished last.
        /// </summary>
        private static readonly List<string> _respondentsNotIncluded = new List<string>();
        /// <summary>
        /// Returns a copy taken under the lock, so a caller can enumerate it while another call
        /// replaces the contents.
        /// </summary>
        public static IList<string> RespondentsNotIncluded
        {
            get
            {
                lock (_respondentsNotIncluded)
                {
                    return new List<string>(_respondentsNotIncluded);
                }
            }
        }

        public static async Task<CorrelationsCalculatorResult> GetCorrelations(IKeyDriverAnalysisDataProvider provider, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            var startTime = DateTime.Now;

            var variableCount = provider.IndependentVariableLabels.Count;
            // Keyed only by (lower, higher) index pairs, so four variables give six helpers. With
            // zero or one variable no helper is created and the matrix is just its diagonal.
            var xxHelpers = new Dictionary<(int, int), CorrelationDataHelper>();
            for (var xv1 = 0; xv1 < variableCount - 1; xv1++)
            {
                for (var xv2 = xv1 + 1; xv2 < variableCount; xv2++)
                {
                    xxHelpers[(xv1, xv2)] = new CorrelationDataHelper();
                }
            }

            // AddPoint receives the dependent variable as x and the independent variable as y, so
            // each helper's SampleSize counts respondents where both are present.
            var xyHelpers = new CorrelationDataHelper[variableCount];
            for (var v = 0; v < variableCount; v++)
            {
                xyHelpers[v] = new CorrelationDataHelper();
            }

            var dvSampleSize = 0;
            var dvWeightedSampleSize = 0D;

            var rawRespondentCount = (double)provider.RespondentCount;
            var respondentsNotIncluded = new List<string>();
            for (var respondentIdx = 0; respondentIdx < provider.RespondentCount; respondentIdx++)
            {
                var respondent = await provider.GetRespondent(respondentIdx);

                var elapsedTime = DateTime.Now - startTime;
                // Progress rises only with included respondents: with 1,000 respondents and 250
                // included so far it reports 0.25, so excluded ones hold it back. The loop body
                // never runs when RespondentCount is zero, so this division never sees a zero
                // count.
                var percentComplete = dvSampleSize / rawRespondentCount;

                TimeSpan remainingTime;
                if (elapsedTime.TotalSeconds > 10 && respondentIdx > 0)
                {
                    remainingTime = elapsedTime.ToRemainingTime(percentComplete);
                    progress?.Report(new ProgressUpdate(percentComplete, $"Processing respondent {respondent.ID}, {remainingTime.ToFriendlyTimeString()} remaining..."));
                }
                else
                {
                    progress?.Report(new ProgressUpdate(percentComplete, $"Processing respondent {respondent.ID}..."));
                }

                cancellationToken.ThrowIfCancellationRequested();

                // If the dependent variable is missing, the respondent is not included in any of the calcs
                if (respondent.DependentVariable == double.Epsilon)
                {
                    respondentsNotIncluded.Add(respondent.ID);
                    continue;
                }

                // The helper skips a pair when either value is double.Epsilon, so each correlation
                // may rest on a different subset of respondents.
                for (var v1 = 0; v1 < variableCount - 1; v1++)
                {
                    for (var v2 = v1 + 1; v2 < variableCount; v2++)
                    {
                        xxHelpers[(v1, v2)].AddPoint(respondent.IndependentVariables[v1], respondent.IndependentVariables[v2], respondent.Weight);
                    }
                }

                for (var v = 0; v < variableCount; v++)
                {
                    xyHelpers[v].AddPoint(respondent.DependentVariable, respondent.IndependentVariables[v], respondent.Weight);
                }

                Interlocked.Increment(ref dvSampleSize);
                dvWeightedSampleSize += respondent.Weight;
            }

            // Published only after the loop, so a cancelled call leaves the previous list in
            // place.
            lock (_respondentsNotIncluded)
            {
                _respondentsNotIncluded.Clear();
                _respondentsNotIncluded.AddRange(respondentsNotIncluded);
            }

            var xx = MatrixExtensions.AllocateMatrix<double>(variableCount);
            // Only the upper triangle is accumulated and each value is mirrored below. A helper
            // with no points or a constant variable yields 0.
            xx.InitializeIdentity(1d);
            for (var v1 = 0; v1 < variableCount - 1; v1++)
            {
                for (var v2 = v1 + 1; v2 < variableCount; v2++)
                {
                    xx[v1][v2] = xxHelpers[(v1, v2)].Correlation;
                    xx[v2][v1] = xx[v1][v2];
                }
            }

            var xy = new double[variableCount];
            var ivSampleSizes = new int[variableCount];
            var ivWeightedSampleSizes = new double[variableCount];
            for (var v = 0; v < variableCount; v++)
            {
                xy[v] = (xyHelpers[v].Correlation);
                ivSampleSizes[v] = xyHelpers[v].SampleSize;
                ivWeightedSampleSizes[v] = xyHelpers[v].WeightedSampleSize;
            }

            return new CorrelationsCalculatorResult
            {
                XXCorrelations = xx,
                XYCorrelations = xy,
                DVSampleSize = dvSampleSize,
                IVSampleSizes = ivSampleSizes,
                DVWeightedSampleSize = dvWeightedSampleSize,
                IVWeightedSampleSizes = ivWeightedSampleSizes
            };
        }
    }
}
