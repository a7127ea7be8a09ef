/*
 * Makes one streaming pass over a provider's respondents and feeds each included respondent into
 * weighted correlation accumulators. There is one accumulator for every independent-variable pair
 * and one for each independent variable against the dependent variable. After the pass, it
 * assembles a symmetric correlation matrix among the independent variables, a vector of
 * correlations with the dependent variable, and the plain and weighted sample sizes. Respondents
 * whose dependent value is double.Epsilon are skipped, and their IDs are published through a
 * shared static list that is replaced under a lock at the end of each run.
 */
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Analysis.KeyDriver.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.KeyDriver.Core
{
    internal class CorrelationsCalculatorResult
    {
        public double[][] XXCorrelations { get; set; }
        public double[] XYCorrelations { get; set; }
        public int DVSampleSize { get; set; }
        public int[] IVSampleSizes { get; set; }
        public double DVWeightedSampleSize { get; set; }
        public double[] IVWeightedSampleSizes { get; set; }
    }

    internal static class CorrelationsCalculator
    {
        /// <summary>
        /// Static and replaced as a whole at the end of every call, so the list reflects the run
        /// that finished last.
        /// </summary>
        private static readonly List<string> _respondentsNotIncluded = new List<string>();
        /// <summary>
        /// Returns a copy taken under the lock, so callers never see a list that is halfway through
        /// being replaced.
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

        public async static Task<CorrelationsCalculatorResult> GetCorrelations(
            IKeyDriverAnalysisDataProvider provider, 
            IProgress<ProgressUpdate> progress, 
            CancellationToken cancellationToken)
        {
            DateTime startTime = DateTime.Now;

            var variableCount = provider.IndependentVariableLabels.Count;
            // Only pairs with i < j get an accumulator, so 4 variables need 6 helpers instead of
            // 16. The matrix is mirrored later.
            var xxHelpers = new Dictionary<(int, int), CorrelationDataHelper>();

            for (int i = 0; i < (variableCount - 1); i++)
            {
                for (int j = i + 1; j < variableCount; j++)
                {
                    xxHelpers[(i, j)] = new CorrelationDataHelper();
                }
            }

            var xyHelpers = new CorrelationDataHelper[variableCount];
            for (int i = 0; i < variableCount; i++)
            {
                xyHelpers[i] = new CorrelationDataHelper();
            }

            int dvSampleSize = 0;
            double dvWeightedSampleSize = 0;
            var rawRespondentCount = (double)provider.RespondentCount;
            var respondentsNotIncluded = new List<string>();

            for (int respIdx = 0; respIdx < provider.RespondentCount; respIdx++)
            {
                var r = await provider.GetRespondent(respIdx);

                TimeSpan elapsedTime = DateTime.Now - startTime;
                // Progress is based on included respondents rather than the loop position, so
                // excluded respondents do not advance the percentage.
                var progressPercent = dvSampleSize / rawRespondentCount;
                // A remaining-time estimate is added only after 10 seconds, once there is enough
                // elapsed time to extrapolate from.
                if (elapsedTime.TotalSeconds > 10.0 && respIdx > 0)
                {
                    TimeSpan remainingTime = elapsedTime.ToRemainingTime(progressPercent);
                    progress?.Report(new ProgressUpdate(progressPercent, $"Processing respondent {r.ID}, {remainingTime.ToFriendlyTimeString()} remaining..."));
                }
                else
                    progress?.Report(new ProgressUpdate(progressPercent, $"Processing respondent {r.ID}..."));

                cancellationToken.ThrowIfCancellationRequested();

                // A dependent value equal to double.Epsilon drops the whole respondent from every
                // accumulator and from the dependent-variable counts.
                if (r.DependentVariable == double.Epsilon)
                {
                    respondentsNotIncluded.Add(r.ID);
                    continue;
                }

                for (int i = 0; i < (variableCount - 1); i++)
                {
                    for (int j = i + 1; j < variableCount; j++)
                    {
                        // Each pair helper can still skip this respondent on its own when either
                        // independent value is double.Epsilon.
                        xxHelpers[(i, j)].AddPoint(r.IndependentVariables[i], r.IndependentVariables[j], r.Weight);
                    }
                }

                for (int i = 0; i < variableCount; i++)
                {
                    // The dependent variable is passed as x and the independent variable as y.
                    // Correlation is symmetric, so the order does not change the result.
                    xyHelpers[i].AddPoint(r.DependentVariable, r.IndependentVariables[i], r.Weight);
                }

                Interlocked.Increment(ref dvSampleSize);
                dvWeightedSampleSize += r.Weight;
            }

            // The static list is rewritten only after the loop. A cancellation thrown earlier
            // leaves the previous run's list in place.
            lock (_respondentsNotIncluded)
            {
                _respondentsNotIncluded.Clear();
                _respondentsNotIncluded.AddRange(respondentsNotIncluded);
            }

            var results = new CorrelationsCalculatorResult();
            results.XXCorrelations = MatrixExtensions.AllocateMatrix<double>(variableCount);
            // The loop below fills only off-diagonal cells, so the diagonal keeps whatever this
            // initialisation writes.
            results.XXCorrelations.InitializeIdentity<double>(1.0);

            for (int i = 0; i < (variableCount - 1); i++)
            {
                for (int j = i + 1; j < variableCount; j++)
                {
                    results.XXCorrelations[i][j] = xxHelpers[(i, j)].Correlation;
                    // The value is mirrored into the lower triangle so that the matrix is
                    // symmetric for the inversion and eigen decomposition that follow.
                    results.XXCorrelations[j][i] = results.XXCorrelations[i][j];
                }
            }

            results.XYCorrelations = new double[variableCount];
            results.IVSampleSizes = new int[variableCount];
            results.IVWeightedSampleSizes = new double[variableCount];

            for (int i = 0; i < variableCount; i++)
            {
                results.XYCorrelations[i] = xyHelpers[i].Correlation;
                // This count can be lower than DVSampleSize when some respondents had
                // double.Epsilon for this independent variable.
                results.IVSampleSizes[i] = xyHelpers[i].SampleSize;
                results.IVWeightedSampleSizes[i] = xyHelpers[i].WeightedSampleSize;
            }

            results.DVSampleSize = dvSampleSize;
            results.DVWeightedSampleSize = dvWeightedSampleSize;

            return results;
        }
    }
}
