/*
 * Runs the key-driver analysis segment by segment. Segment membership is computed first, and then
 * each segment's respondents go through ComputeSample. ComputeSample turns correlations into
 * relative importance weights using the symmetric square root of the independent-variable
 * correlation matrix. When bootstrapping is enabled, each segment is also resampled many times
 * with seeds derived from one master seed, and the spread of weights across successful resamples
 * becomes the standard errors. Parallelism is spent either across segments or across bootstrap
 * samples, chosen by segment count. DoAnalysisAsync reports success, cancellation and errors as an
 * OperationResult instead of throwing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MathNet.Numerics.LinearAlgebra;
using BRASATEC.Analysis.KeyDriver.Abstractions;
using BRASATEC.Analysis.Mathematics.Abstractions;
using BRASATEC.Analysis.Mathematics.Core.Statistics;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.KeyDriver.Core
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
            // The variable count is fixed at construction and sizes the standard-error arrays. It
            // must match the length of the weight arrays that ComputeSample returns.
            _variableCount = _dataProvider.IndependentVariableLabels.Count;
        }

        public async Task<OperationResult<KeyDriverAnalysisResult>> DoAnalysisAsync(
            IProgress<ProgressUpdate> progress, 
            CancellationToken cancellationToken)
        {
            try
            {
                var _result = new KeyDriverAnalysisResult();
                _result.StartTime = DateTime.Now;

                // Membership must be complete before any segment is processed, because both the
                // segment loop and the member lists come from it.
                var membership = new SegmentMembership(_dataProvider);
                await membership.ComputeMembership(cancellationToken).ConfigureAwait(false);
                int[] bootstrapSampleRandomSeeds = null;

                if (_settings.UseBootstrapSampling)
                {
                    int randomSeed = _settings.BootstrapRandomSeed;
                    // A configured seed of 0 means the seed is taken from the clock. Ticks modulo
                    // 10000 gives a value in 0..9999, and that value is stored in RandomSeedUsed
                    // so the run can be repeated.
                    if (randomSeed == 0)
                        randomSeed = Convert.ToInt32(DateTime.Now.Ticks % 10000);

                    var rnd = new Random(randomSeed);
                    // The HashSet keeps drawing until there are BootstrapSampleCount distinct
                    // seeds, so no two bootstrap samples share a seed.
                    var newSeeds = new HashSet<int>();
                    while (newSeeds.Count < _settings.BootstrapSampleCount)
                        newSeeds.Add(rnd.Next());

                    bootstrapSampleRandomSeeds = newSeeds.ToArray();
                    _result.RandomSeedUsed = randomSeed;
                }

                int completedSamples = 0;
                // Bootstrap progress counts samples across all segments. For example, 3 segments ×
                // 200 samples gives 600.
                double totalSamples = membership.SegmentCount * (_settings.UseBootstrapSampling 
                    ? _settings.BootstrapSampleCount 
                    : 1);

                // Parallelism goes to whichever level has the work. With several segments,
                // segments run in parallel and each segment's bootstrap samples run one at a time.
                // With one segment, the bootstrap samples run in parallel.
                var maxParallelism = membership.SegmentCount > 1
                    ? _settings.MaxDegreeOfParallelism
                    : 1;

                var bootstrapParallelism = membership.SegmentCount > 1
                    ? 1
                    : _settings.MaxDegreeOfParallelism;

                // Progress goes to the bootstrap loop when bootstrapping is on, and otherwise to
                // the main sample. The two never report at the same time.
                var sampleProgress = _settings.UseBootstrapSampling
                    ? null
                    : progress;

                var bootstrapProgress = _settings.UseBootstrapSampling
                    ? progress
                    : null;

                var segmentResults = new ConcurrentDictionary<string, KeyDriverAnalysisSegmentResult>();

                // Run main sample for each segment
                await membership.SegmentLabels.ForEachAsync(maxParallelism, cancellationToken, async (segment, cancellationToken2) => {
                    var segmentMembers = membership.GetSegmentMembers(segment);
                    var segmentSampleProvider = new SampleProvider(_dataProvider);
                    segmentSampleProvider.GenerateSample(0, segmentMembers);
                    // Per-respondent progress from the correlation pass is reported only for a
                    // single segment that is not bootstrapped. Otherwise, parallel segments would
                    // report conflicting percentages.
                    var sampleResult = await ComputeSample(
                        segmentSampleProvider,
                        membership.SegmentCount > 1
                            ? null
                            : sampleProgress,
                        cancellationToken2);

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

                    if(_settings.UseBootstrapSampling)
                    {
                        ConcurrentBag<double[]> rawWeights = new ConcurrentBag<double[]>();
                        ConcurrentBag<double[]> normalizedWeights = new ConcurrentBag<double[]>();

                        // Run all the bootstrap samples
                        await ParallelChannelsAsync.ForAsync(0, _settings.BootstrapSampleCount, bootstrapParallelism, cancellationToken2, async (sample, cancellationToken3) =>
                        {
                            try
                            {
                                var sampleProvider = new BootstrapSampleProvider(_dataProvider);
                                // Each sample's seed is the master seed plus its own drawn seed,
                                // so a fixed master seed reproduces the same set of resamples. For
                                // example, 42 + 1000 gives 1042.
                                sampleProvider.GenerateSample(_result.RandomSeedUsed + bootstrapSampleRandomSeeds[sample], segmentMembers);

                                TimeSpan bootstrapElapsedTime = DateTime.Now - _result.StartTime;
                                // completedSamples is shared by all running samples, so this
                                // percentage reflects progress across every segment at the moment
                                // it is read.
                                var bootstrapProgressPercent = completedSamples / totalSamples;
                                if (bootstrapElapsedTime.TotalSeconds > 10.0 && completedSamples > 0)
                                {
                                    TimeSpan remainingTime = bootstrapElapsedTime.ToRemainingTime(bootstrapProgressPercent);
                                    bootstrapProgress?.Report(new ProgressUpdate(bootstrapProgressPercent, $"Running bootstrap sample {completedSamples + 1}, {remainingTime.ToFriendlyTimeString()} remaining..."));
                                }
                                else
                                    bootstrapProgress?.Report(new ProgressUpdate(bootstrapProgressPercent, $"Running bootstrap sample {completedSamples + 1}..."));

                                // Bootstrap samples report no per-respondent progress. Only the
                                // sample-level messages above are shown.
                                var bootstrapSampleResult = await ComputeSample(sampleProvider, null, cancellationToken3);
                                rawWeights.Add(bootstrapSampleResult.RawWeights);
                                normalizedWeights.Add(bootstrapSampleResult.NormalizedWeights);
                            }
                            catch(CannotInvertMatrixException)
                            {
                                // Degenerate bootstrap samples are skipped
                            }
                            catch(IllConditionedMatrixException)
                            {
                                // Degenerate bootstrap samples are skipped
                            }

                            Interlocked.Increment(ref completedSamples);
                        }).ConfigureAwait(false);

                        // Compute raw and normalized standard errors
                        double[] rawStandardErrors = new double[_variableCount];
                        double[] normalizedStandardErrors = new double[_variableCount];
                        for (int varIdx = 0; varIdx < _variableCount; varIdx++)
                        {
                            // The spread of one variable's weight across all successful resamples
                            // is stored as that variable's standard error.
                            IEnumerable<double> raw = rawWeights.Select(x => x[varIdx]).OrderBy(x => x);
                            var rawStandardDeviation = raw.StandardDeviation();
                            rawStandardErrors[varIdx] = rawStandardDeviation;

                            IEnumerable<double> normalized = normalizedWeights.Select(x => x[varIdx]).OrderBy(x => x);
                            var normalizedStandardDeviation = normalized.StandardDeviation();
                            normalizedStandardErrors[varIdx] = normalizedStandardDeviation;
                        }

                        segmentResult.RawStandardErrors = rawStandardErrors;
                        segmentResult.NormalizedStandardErrors = normalizedStandardErrors;

                        // This is the share of resamples that survived. For example, 190 successes
                        // out of 200 gives 0.95.
                        segmentResult.SuccessfulBootstrappedSamplePercentage = rawWeights.Count / (double)_settings.BootstrapSampleCount;
                    }
                    else
                    {
                        // Without bootstrapping, each segment counts as one completed unit.
                        // Progress is reported per segment only when there are several segments.
                        Interlocked.Increment(ref completedSamples);
                        if (membership.SegmentCount > 1)
                            sampleProgress?.Report(new ProgressUpdate(completedSamples, 0, membership.SegmentCount, $"Completed {completedSamples} of {membership.SegmentCount} segments..."));
                    }

                    // Writing into a ConcurrentDictionary keyed by segment label lets parallel
                    // segments store their results without extra locking.
                    segmentResults[segment] = segmentResult;
                }).ConfigureAwait(false);

                _result.SegmentResults = segmentResults;

                _result.EndTime = DateTime.Now;

                return new OperationResult<KeyDriverAnalysisResult>(OperationResultStatus.Success, null, _result);
            }
            catch (OperationCanceledException)
            {
                // Cancellation at any stage produces a Canceled status with no partial result.
                return new OperationResult<KeyDriverAnalysisResult>(OperationResultStatus.Canceled, null, null);
            }
            catch (CannotInvertMatrixException)
            {
                // Matrix failures that reach this level are turned into an Error status with a
                // user-facing message instead of an exception.
                var message = @"There was a problem during the analysis. This is often caused by having independent variables with no variation. Please check the variables or contact us for support.";
                return new OperationResult<KeyDriverAnalysisResult>(OperationResultStatus.Error, message, null);
            }
            catch (IllConditionedMatrixException)
            {
                var message = @"There was a problem during the analysis. This is often caused by having independent variables with little to no variation, or not enough data rows. Please check the variables or contact us for support.";
                return new OperationResult<KeyDriverAnalysisResult>(OperationResultStatus.Error, message, null);
            }
            catch (Exception ex)
            {
                // Any other failure is reported with its own message and no result.
                return new OperationResult<KeyDriverAnalysisResult>(OperationResultStatus.Error, ex.Message, null);
            }
        }

        /// <summary>
        /// Runs the full computation for one sample. It gets correlations, then VIFs, then an eigen
        /// decomposition with conditioning checks, then factor loadings, and finally the weights.
        /// It throws IllConditionedMatrixException, or whatever the matrix inversion throws,
        /// instead of returning a partial result.
        /// </summary>
        private static async Task<SampleResult> ComputeSample(
            IKeyDriverAnalysisDataProvider sampleProvider, 
            IProgress<ProgressUpdate> progress, 
            CancellationToken cancellationToken)
        {
            var xxxyCorrelations = await CorrelationsCalculator.GetCorrelations(sampleProvider, progress, cancellationToken);

            #region VIF
            // The diagonal of the inverse correlation matrix gives the variance inflation factors.
            // The inversion also fails early on a singular matrix.
            var vifs = LinearAlgebra.Inverse(xxxyCorrelations.XXCorrelations);
            #endregion

            #region Eigen
            // Symmetricity.Unknown leaves it to MathNet to detect that the mirrored correlation
            // matrix is symmetric.
            var evd = Matrix<double>.Build.DenseOfRows(xxxyCorrelations.XXCorrelations).Evd(MathNet.Numerics.LinearAlgebra.Symmetricity.Unknown);
            var eigenVectors = evd.EigenVectors.ToRowArrays();
            // Only the real parts of the eigenvalues are kept. A symmetric matrix has real
            // eigenvalues, and the checks below require them all to be positive.
            var eigenValues = evd.EigenValues.Real().AsArray();

            // If eigenvalue reports as 0 or is -, the matrix is singular, ill-conditioned, or non-contributing
            if (eigenValues.Any(x => x <= 0.0))
                throw new IllConditionedMatrixException();

            // If the ratio of the largest to the smallest eigenvalue reaches 100, the matrix is ill-conditioned
            if ((eigenValues.Max() / eigenValues.Min()) >= 100.0)
                throw new IllConditionedMatrixException();

            // Create a diagonal matrix of eigenvalues
            var diagEigenvalues = MatrixExtensions.AllocateMatrix<double>(eigenValues.Length);
            // Placing the square root of each eigenvalue on the diagonal makes V·√Λ·Vᵀ the
            // symmetric square root of the correlation matrix, so multiplying the loadings by
            // themselves gives that matrix back. For example, eigenvalues of 4 and 0.25 put 2 and
            // 0.5 on the diagonal.
            for (int r = 0; r < eigenValues.Length; r++)
            {
                diagEigenvalues[r][r] = Math.Sqrt(eigenValues[r]); // note square root on diag for factor loadings instead of PCA
            }

            // Transpose Eigenvectors
            var transposeEigenVectors = LinearAlgebra.Transpose(eigenVectors);

            // Factor Loadings (Eigenvectors * sqrt(Eigenvalues) * Transposed Eigenvectors)
            var factorLoadings = LinearAlgebra.Multiply(LinearAlgebra.Multiply(eigenVectors, diagEigenvalues), transposeEigenVectors);

            // Square Loadings
            var factorLoadings2 = factorLoadings.Select(vec => vec.Select(x => x * x).ToArray()).ToArray();
            #endregion

            #region Beta & RSquared
            // Solving against the loadings gives the dependent variable's coefficients on
            // orthogonal components. Their squares sum to R². For example, coefficients 0.6 and
            // 0.3 give 0.36 + 0.09 = 0.45.
            var invXYCorrelations = LinearAlgebra.Multiply(LinearAlgebra.Inverse(factorLoadings), xxxyCorrelations.XYCorrelations);
            var beta = invXYCorrelations.Select(x => x * x).ToArray();
            var rsquared = beta.Sum();

            // Weights without sum-to-one
            var rawWeights = LinearAlgebra.Multiply(factorLoadings2, beta);

            // Weights with sum-to-one
            var normalizedWeights = AnalysisFunctions.Normalize(rawWeights);
            #endregion

            // Beta holds the unsquared component coefficients, while RSquared and the raw weights
            // use their squares.
            return new SampleResult
            {
                CorrelationsCalculatorResult = xxxyCorrelations,
                EigenVectors = eigenVectors,
                EigenValues = eigenValues,
                Beta = invXYCorrelations,
                RSquared = rsquared,
                RawWeights = rawWeights,
                NormalizedWeights = normalizedWeights,
                VarianceInflationFactors = vifs.DiagonalOf()
            };
        }
    }
}
