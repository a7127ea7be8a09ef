using System;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Double;
using BRASATEC.Analysis.Mathematics;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.KeyDriver
{
    public class KeyDriverAnalysis
    {
        private readonly IKeyDriverAnalysisDataProvider _dataProvider;
        private readonly IKeyDriverAnalysisSettings _settings;

        private readonly int _variableCount;

        public KeyDriverAnalysis(IKeyDriverAnalysisDataProvider dataProvider, IKeyDriverAnalysisSettings settings)
        {
            _dataProvider = dataProvider;
            _settings = settings;
            _variableCount = _dataProvider.IndependentVariableLabels.Count;
        }

        public async Task<OperationResult<KeyDriverAnalysisResult>> DoAnalysisAsync(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            KeyDriverAnalysisResult kdaResult;
            SegmentMembership segmentMembership;

            try
            {
                kdaResult = new KeyDriverAnalysisResult { StartTime = DateTime.Now };
                segmentMembership = new SegmentMembership(_dataProvider);
                await segmentMembership.ComputeMembership(cancellationToken).ConfigureAwait(false);

                // If needed, compute bootstrapped samples using Random Number Generator to generate indices
                // into the incoming data provider. We do this so each segment uses the same seed for the
                // random sample to compute comparable results from segment to segment

                int[] bootstrapSampleRandomSeeds = null;
                if (_settings.UseBootstrapSampling)
                {
                    var randomSeed = _settings.BootstrapRandomSeed;
                    // A seed of 0 means no seed was set. A seed from the clock's ticks is used
                    // instead, in the range 0 to 9999, and is stored in RandomSeedUsed so the run
                    // can be repeated.
                    if (randomSeed == 0)
                    {
                        randomSeed = Convert.ToInt32(DateTime.Now.Ticks % 10000);
                    }

                    var randomNumberGenerator = new Random(randomSeed);

                    var seedSet = new HashSet<int>();
                    // Seeds must be distinct, so the loop repeats until enough unique values
                    // exist. A negative BootstrapSampleCount leaves the set empty.
                    while (seedSet.Count < _settings.BootstrapSampleCount)
                    {
                        seedSet.Add(randomNumberGenerator.Next());
                    }

                    bootstrapSampleRandomSeeds = seedSet.ToArray();

                    // We also need to remember the random seed as it applies to the overall analysis
                    kdaResult.RandomSeedUsed = randomSeed;
                }

                var completedSamples = 0;
                // There is one unit of work per segment, or one per resample for each segment when
                // bootstrapping.
                double totalSamples = segmentMembership.SegmentCount * (_settings.UseBootstrapSampling ? _settings.BootstrapSampleCount : 1);
                // If we are calculating multiple segments, they will be processed in parallel...
                var segmentParallelism = (segmentMembership.SegmentCount > 1 ? _settings.MaxDegreeOfParallelism : 1);

                // If we are calculating multiple segments, bootstrap resamples within a segment must be processed serially to avoid competing for the progress bar
                var bootstrapParallelism = (segmentMembership.SegmentCount > 1 ? 1 : _settings.MaxDegreeOfParallelism);

                var sampleProgress = _settings.UseBootstrapSampling ? null : progress;
                var bootstrapProgress = _settings.UseBootstrapSampling ? progress : null;

                var segmentResults = new ConcurrentDictionary<string, KeyDriverAnalysisSegmentResult>();

                await segmentMembership.SegmentLabels.ForEachAsync(segmentParallelism, cancellationToken, async (segment, ct) =>
                {
                    var segmentMembers = segmentMembership.GetSegmentMembers(segment);

                    var provider = new SampleProvider(_dataProvider);
                    // Seed 0 is passed for the full segment sample.
                    provider.GenerateSample(0, segmentMembers);

                    // Per-respondent progress is only reported when there is a single segment and
                    // no bootstrapping; otherwise reports would come from several places at once.
                    var sampleResult = await ComputeSample(provider, segmentMembership.SegmentCount > 1 ? null : sampleProgress, ct);

                    var segmentResult = new KeyDriverAnalysisSegmentResult
                    {
                        RSquared = sampleResult.RSquared,
                        DVSampleSize = sampleResult.CorrelationsCalculatorResult.DVSampleSize,
                        IVSampleSizes = sampleResult.CorrelationsCalculatorResult.IVSampleSizes,
                        DVWeightedSampleSize = sampleResult.CorrelationsCalculatorResult.DVWeightedSampleSize,
                        IVWeightedSampleSizes = sampleResult.CorrelationsCalculatorResult.IVWeightedSampleSizes,
                        RawWeights = sampleResult.RawWeights,
                        NormalizedWeights = sampleResult.NormalizedWeights,
                        XYCorrelations = sampleResult.CorrelationsCalculatorResult.XYCorrelations,
                        XXCorrelations = sampleResult.CorrelationsCalculatorResult.XXCorrelations,
                        EigenValues = sampleResult.EigenValues,
                        EigenVectors = sampleResult.EigenVectors,
                        Betas = sampleResult.Beta,
                        VarianceInflationFactors = sampleResult.VarianceInflationFactors
                    };

                    var warnings = new HashSet<string>(sampleResult.Warnings);

                    if (_settings.UseBootstrapSampling)
                    {
                        var rawWeights = new ConcurrentBag<double[]>();
                        var normalizedWeights = new ConcurrentBag<double[]>();

                        var sampleWarnings = new ConcurrentBag<IEnumerable<string>>();

                        await ParallelChannelsAsync.ForAsync(0, _settings.BootstrapSampleCount, bootstrapParallelism, ct, async (sample, ct2) =>
                        {
                            try
                            {
                                var bootstrapProvider = new BootstrapSampleProvider(_dataProvider);
                                // The per-sample seeds are added to the overall seed, so each
                                // segment draws the same series of seeds. This integer addition
                                // can overflow and wrap around.
                                bootstrapProvider.GenerateSample(kdaResult.RandomSeedUsed + bootstrapSampleRandomSeeds[sample], segmentMembers);

                                var elapsedTime = DateTime.Now - kdaResult.StartTime;
                                // completedSamples is shared across segments and read without
                                // synchronisation, so this percentage is approximate.
                                var percentComplete = completedSamples / totalSamples;

                                TimeSpan remainingTime;
                                if (elapsedTime.TotalSeconds > 10 && completedSamples > 0)
                                {
                                    remainingTime = elapsedTime.ToRemainingTime(percentComplete);

                                    bootstrapProgress?.Report(new ProgressUpdate(percentComplete, $"Running bootstrap sample {completedSamples + 1}, {remainingTime.ToFriendlyTimeString()} remaining..."));
                                }
                                else
                                {
                                    bootstrapProgress?.Report(new ProgressUpdate(percentComplete, $"Running bootstrap sample {completedSamples + 1}..."));
                                }

                                var sampleResult2 = await ComputeSample(bootstrapProvider, null, ct2);

                                rawWeights.Add(sampleResult2.RawWeights);
                                normalizedWeights.Add(sampleResult2.NormalizedWeights);

                                sampleWarnings.Add(sampleResult2.Warnings);
                            }
                            catch (CannotInvertMatrixException)
                            {
                                // We ignore this, since we are only running other bootstrap samples, which may have problems the
                                // full sample does not have. Also, the fact that some of them are working lends credibility to the fact
                                // that the original sample is fine. So don't overly concern ourselves...
                            }
                            catch (IllConditionedMatrixException)
                            {
                                // We ignore this for the same reasons we ignore the similar exception above...
                            }

                            // The counter is raised even for a resample that failed, so progress
                            // still reaches the total.
                            Interlocked.Increment(ref completedSamples);
                        }).ConfigureAwait(false);

                        var indepVarCount = _variableCount;
                        var rawStdErr = new double[indepVarCount];
                        var normalizedStdErr = new double[indepVarCount];
                        for (var i = 0; i < indepVarCount; i++)
                        {
                            var currVarIdx = i;

                            // Only resamples that succeeded add weights to the bag, so the
                            // standard errors are computed over the successful resamples only.
                            var orderedRawWeights = rawWeights.Select(x => x[currVarIdx]).OrderBy(x => x);
                            rawStdErr[i] = StatisticalFunctions.StandardDeviation(orderedRawWeights);

                            var orderedNormalizedWeights = normalizedWeights.Select(x => x[currVarIdx]).OrderBy(x => x);
                            normalizedStdErr[i] = StatisticalFunctions.StandardDeviation(orderedNormalizedWeights);
                        }

                        segmentResult.RawStandardErrors = rawStdErr;
                        segmentResult.NormalizedStandardErrors = normalizedStdErr;

                        // This is the share of resamples that gave weights. A value below 1 means
                        // some resamples hit a singular or ill-conditioned matrix.
                        segmentResult.SuccessfulBootstrappedSamplePercentage = (double)rawWeights.Count / _settings.BootstrapSampleCount;

                        foreach (var sWarn in sampleWarnings)
                        {
                            if (sWarn != null && sWarn.Any())
                            {
                                foreach (var warning in sWarn)
                                {
                                    warnings.Add(warning);
                                }
                            }
                        }
                    }
                    else
                    {
                        Interlocked.Increment(ref completedSamples);

                        // If we are running multiple segments, we will use the overall progress indicator to show progress of completing segments.
                        if(segmentMembership.SegmentCount > 1)
                        {
                            // With several segments and no bootstrapping, progress is reported per
                            // finished segment rather than per respondent.
                            sampleProgress?.Report(new ProgressUpdate(completedSamples, 0, segmentMembership.SegmentCount, $"Completed {completedSamples} of {segmentMembership.SegmentCount} segments..."));
                        }
                    }

                    // Add any misc warnings we found during the sample processing. The Warnings property is a HashSet
                    // so if any are duplicates they will be automatically ignored...
                    segmentResult.Warnings = warnings;

                    segmentResults[segment] = segmentResult;
                }).ConfigureAwait(false);

                kdaResult.SegmentResults = segmentResults;
                kdaResult.EndTime = DateTime.Now;

                return new OperationResult<KeyDriverAnalysisResult>(OperationResultStatus.Success, null, kdaResult);
            }
            catch (OperationCanceledException)
            {
                return new OperationResult<KeyDriverAnalysisResult>(OperationResultStatus.Canceled, null, null);
            }
            catch (CannotInvertMatrixException)
            {
                const string message = "There was a problem during the analysis. This is often caused by having independent variables with no variation. Please check the variables or contact us for support.";
                return new OperationResult<KeyDriverAnalysisResult>(OperationResultStatus.Failure, message, null);
            }
            catch (IllConditionedMatrixException)
            {
                const string message = "There was a problem during the analysis. This is often caused by having independent variables with little to no variation, or not enough data rows. Please check the variables or contact us for support.";
                return new OperationResult<KeyDriverAnalysisResult>(OperationResultStatus.Failure, message, null);
            }
            catch (Exception ex)
            {
                return new OperationResult<KeyDriverAnalysisResult>(OperationResultStatus.Failure, ex.Message, null);
            }
        }

        private static async Task<SampleResult> ComputeSample(IKeyDriverAnalysisDataProvider sampleProvider, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            var cro = await CorrelationsCalculator.GetCorrelations(sampleProvider, progress, cancellationToken);

            // Inverting first means a singular correlation matrix throws before any further work
            // is done. The diagonal of this inverse is the set of variance inflation factors.
            var invertedMatrix = LinearAlgebra.Inverse(cro.XXCorrelations);

            // Computing the eigenvalues and eigenvectors are expensive operations, we can compute them together
            // in the same call for efficiency using the extended form of EVD below.
            // Note: Math.Net returns a matrix in column form.
            var evd = DenseMatrix.OfRowArrays(cro.XXCorrelations).Evd();
            var eigenVectors = evd.EigenVectors.ToRowArrays();
            var eigenValues = evd.EigenValues.Real().AsArray();

            // From Wikipedia: A matrix is ill-conditioned if the condition number is very large, compared to 1.
            // A system of linear equations involving an ill-conditioned matrix is an ill-conditioned problem.
            // From SAS Technical Document: "Large values for r(i,i) and condition number usually indicate a collinearity problem."
            //                              "If any of the eigenvalues are 0 (or negative) or if the ratio of the maximum to minimum eigenvalue is large, then the system is ill-conditioned."
            var warnings = new List<string>();
            if (invertedMatrix.DiagonalOf().Any(x => x > 20))
            {
                warnings.Add("The variance inflation factors (diagonal of the inverse correlation matrix) are large and may indicate a problem. Please examine the independent variables for correlation.");
            }

            if (eigenValues.Any(x => x <= 0))
            {
                warnings.Add("There are eigenvalues less than or equal to zero. Please examine the independent variables for correlation.");
            }

            // This ratio is the condition number. When the smallest eigenvalue is 0 or negative,
            // it is infinite or negative, and a negative ratio never sets off this warning.
            if (eigenValues.Max() / eigenValues.Min() >= 100)
            {
                warnings.Add("The condition number (ratio of max eigenvalue to min eigenvalue) is very large and may indicate a problem. Please examine the independent variables for correlation.");
            }

            var diagonalMatrix = BRASATEC.Extensions.Core.MatrixExtensions.AllocateMatrix<double>(eigenValues.Length);
            for (var i = 0; i < eigenValues.Length; i++)
            {
                // A negative eigenvalue gives NaN here, and the NaN spreads to the betas and
                // weights.
                diagonalMatrix[i][i] = Math.Sqrt(eigenValues[i]);
            }

            var transposedEigenVectors = LinearAlgebra.Transpose(eigenVectors);
            // temp is the symmetric square root of the correlation matrix: V times sqrt(L) times V
            // transposed.
            var temp = LinearAlgebra.Multiply(LinearAlgebra.Multiply(eigenVectors, diagonalMatrix), transposedEigenVectors);

            // Calculating reflection matrix (appears to match Excel, not R, which seems to be an error (on R's part). Refer back to TR 00016 to refresh.
            var reflectionMatrix = temp.Select(vec => vec.Select(x => x * x).ToArray()).ToArray();

            // Calculating standard beta weights
            var multipliedMatrix = LinearAlgebra.Multiply(LinearAlgebra.Inverse(temp), cro.XYCorrelations);
            var beta = multipliedMatrix;

            // Calculating raw weights
            var squaredMultipliedMatrix = multipliedMatrix.Select(x => x * x).ToArray();
            // The sum of the squared betas is reported as R-squared.
            var sum = squaredMultipliedMatrix.Sum();
            // Each raw weight is the share of R-squared assigned to one variable, so the raw
            // weights add up to R-squared.
            var rawWeights = LinearAlgebra.Multiply(reflectionMatrix, squaredMultipliedMatrix);
            var normalizedWeights = rawWeights.Normalize();

            var sampleResult = new SampleResult
            {
                CorrelationsCalculatorResult = cro,
                EigenVectors = eigenVectors,
                EigenValues = eigenValues,
                Beta = beta,
                RSquared = sum,
                RawWeights = rawWeights,
                NormalizedWeights = normalizedWeights,
                VarianceInflationFactors = invertedMatrix.DiagonalOf(),
                Warnings = warnings
            };

            return sampleResult;
        }
    }
}
