/*
 * Estimates each included item's contribution to reach as Shapley values, per respondent segment.
 * Simulate validates the scenario, picks an IReachMethod and calls Initialize, which loads every
 * respondent's utilities, weight and segment memberships and registers the utilities with that
 * reach method. Each non-empty segment is then processed in parallel, either by exact coalition
 * enumeration or, above the scenario's FullShapleyLimit, by averaging marginal gains along COA
 * design rows. Both value a portfolio as equivalent-weight reach. The reach method, included
 * items, segment lists and weighting flag are per-run fields, so runs on one instance must not
 * overlap.
 */
#nullable enable
namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Shapley
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BRASATEC.Analysis.Mathematics;
    using BRASATEC.Analysis.Mathematics.Statistics;
    using BRASATEC.Analysis.Segmentation;
    using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
    using BRASATEC.Analysis.Simulation.MaxDiff.Core.Reach;
    using BRASATEC.Analysis.Utilities.Abstractions;
    using BRASATEC.Analysis.Weighting;
    using BRASATEC.Extensions.Core;
    using BRASATEC.Extensions.ParallelAsync;
    using BRASATEC.Shared.Progress.Abstractions;
    using BRASATEC.Shared.SpecializedCollections;

    public class MaxDiffShapleySimulator
    {
        public const string AllRespondentsDefaultRunLabel = "All Respondents";
        private const int MinIncludedItems = 2;
        private const int MaxIncludedItems = 200;
        private readonly IMaxDiffExerciseInfo _exerciseInfo;
        private readonly IMaxDiffUtilityProvider _utilityProvider;
        private readonly ISegmentationProvider _segmentationProvider;
        private readonly IRespondentWeightingProvider _weightingProvider;
        private readonly IMaxDiffSimulatorConfiguration _simulatorConfiguration;
        /// <summary>
        /// Set by Simulate from the scenario's method before Initialize, which needs it to register
        /// respondents.
        /// </summary>
        private IReachMethod? _reachMethod;
        /// <summary>
        /// Positions in the respondent utility arrays. Shapley output arrays are indexed by
        /// position in this list, not by item number.
        /// </summary>
        private List<int>? _includedItems;
        private readonly List<string> _segmentLabels;
        /// <summary>
        /// Respondent records per segment label. One record object can sit in several segments.
        /// </summary>
        private readonly Dictionary<string, List<UtilityRecord>> _segmentRuns;
        /// <summary>
        /// Becomes true once any respondent weight differs from 1, which enables the weight
        /// statistics in results.
        /// </summary>
        private bool _usingWeighting;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxDiffShapleySimulator"/> class.
        /// </summary>
        public MaxDiffShapleySimulator(IMaxDiffExerciseInfo exerciseInfo, IMaxDiffUtilityProvider utilityProvider, ISegmentationProvider segmentationProvider, IRespondentWeightingProvider weightingProvider, IMaxDiffSimulatorConfiguration simulatorConfiguration)
        {
            _exerciseInfo = exerciseInfo ?? throw new ArgumentNullException(nameof(exerciseInfo));
            _utilityProvider = utilityProvider ?? throw new ArgumentNullException(nameof(utilityProvider));
            _segmentationProvider = segmentationProvider ?? throw new ArgumentNullException(nameof(segmentationProvider));
            _weightingProvider = weightingProvider ?? throw new ArgumentNullException(nameof(weightingProvider));
            _simulatorConfiguration = simulatorConfiguration ?? throw new ArgumentNullException(nameof(simulatorConfiguration));

            // Labels are fetched once by blocking on the async call. Their order must match the
            // membership flags returned by GetRespSegmentsAsync.
            _segmentLabels = _segmentationProvider.GetSegmentLabelsAsync().GetAwaiter().GetResult().ToList();
            _segmentRuns = new Dictionary<string, List<UtilityRecord>>();
        }

        /// <summary>
        /// Run the <see cref="IMaxDiffSimulationScenario"/>.
        /// </summary>
        /// <param name="scenario">The <see cref="IMaxDiffSimulationScenario"/> to run.</param>
        /// <returns>A <see cref="MaxDiffSimulationResult"/> containing the results of running the simulator.</returns>
        public async Task<MaxDiffSimulationResult> Simulate(IMaxDiffSimulationScenario scenario, IProgress<ProgressUpdate>? progress, CancellationToken cancellationToken)
        {
            try
            {
                // Validate scenario
                if (scenario is null) throw new Exception("The Simulator run must have a scenario.");
                // A null or empty item list is rejected before any reach method is built.
                if (scenario.IncludedItems == null || scenario.IncludedItems.Count < 1) throw new Exception("Number of items included in the Simulator run must be greater than zero.");

                // Generate results
                var result = new MaxDiffSimulationResult(BRASATEC.Shared.OperationResult.OperationResultStatus.Success, segmentLabels: _segmentLabels);

                // An unlisted method throws NotSupportedException, which the general catch turns
                // into a Failure result.
                _reachMethod = scenario.SimulationMethod switch
                {
                    MaxDiffSimulationMethod.ShapleyWeightedByProbability => new WeightedByProbabilityReachMethod(_exerciseInfo.ItemsPerTask, _utilityProvider.ContainsAnchor),
                    MaxDiffSimulationMethod.ShapleyFirstChoice => new FirstChoiceReachMethod(),
                    MaxDiffSimulationMethod.ShapleyThreshold => new ThresholdReachMethod(_exerciseInfo.ItemsPerTask, scenario.ShapleySettings.ThresholdValue, _utilityProvider.ContainsAnchor),
                    MaxDiffSimulationMethod.ShapleyWeightedByProbabilityPostThreshold => new WeightedByProbabilityReachMethod(_exerciseInfo.ItemsPerTask, _utilityProvider.ContainsAnchor, scenario.ShapleySettings.PostThresholdingValue),
                    _ => throw new NotSupportedException()
                };

                _includedItems = new List<int>();
                if (scenario.IncludedItems?.Any() == true)
                {
                    _includedItems.AddRange(scenario.IncludedItems);
                }

                // Limits are 2 to 200 items. The prohibited-combination check runs only when the
                // count is in range, and it only adds a warning.
                if (_includedItems.Count < MinIncludedItems)
                {
                    throw new Exception($"The number of items included in must be greater than or equal to {MinIncludedItems}.");
                }
                else if (_includedItems.Count > MaxIncludedItems)
                {
                    throw new Exception($"The number of items included in must be less than or equal to {MaxIncludedItems}.");
                }
                else if (_exerciseInfo.IncludesProhibitedCombinations(scenario.IncludedItems!))
                {
                    result.AddWarning("Warning: One or more of the included items have a design prohibition with another included item.");
                }

                string progressMessage = _segmentLabels.Count == 1 ? "Preparing respondents, please wait..." : $"Preparing respondents for {_segmentLabels.Count} segments, please wait...";
                progress?.Report(double.NaN, progressMessage);
                // Each Task.Delay(1) after a progress report yields briefly before the next
                // stretch of work.
                await Task.Delay(1).ConfigureAwait(false);

                // Every label gets a fresh list before Initialize, which indexes _segmentRuns by
                // label and would otherwise miss keys.
                foreach (var segmentLabel in _segmentLabels)
                {
                    _segmentRuns[segmentLabel] = new List<UtilityRecord>();
                }

                await Initialize(progress, cancellationToken).ConfigureAwait(false);

                progress?.Report(double.NaN, "Running Shapley Attribution, please wait...");
                await Task.Delay(1).ConfigureAwait(false);

                // Timing starts here, so segment time estimates exclude respondent preparation.
                var startTime = DateTime.Now;
                int completedSegments = 0;
                int totalSegmentRuns = _segmentRuns.Count;
                object lockObj = new object();

                // Segments run concurrently up to MaxDegreeOfParallelism. Each reads the shared
                // reach method and item list but builds its own cache and output.
                await _segmentRuns.ForEachAsync(_simulatorConfiguration.MaxDegreeOfParallelism, cancellationToken, async (segmentRun, token) =>
                {
                    double[]? output;

                    // Exact enumeration values n·2^(n-1) coalitions, so above the limit the COA
                    // estimate is used; with a limit of 10, 12 items go to COA. Detailed progress
                    // is passed down only when there is a single segment; otherwise progress is
                    // reported per segment.
                    if (_includedItems!.Count > scenario.ShapleySettings.FullShapleyLimit)
                    {
                        output = await ComputeByCOA(segmentRun.Value, totalSegmentRuns == 1 ? progress : null, token).ConfigureAwait(false);
                    }
                    else
                    {
                        output = await ComputeByFullShapley(segmentRun.Value, totalSegmentRuns == 1 ? progress : null, token).ConfigureAwait(false);
                    }

                    // A segment with no output or no respondents adds no result.
                    if (output != null && output.Length != 0 && segmentRun.Value.Count > 0)
                    {
                        // Reach keeps the raw Shapley values, while Contributions holds their
                        // normalized form.
                        var shapSimulationResult = new MaxDiffShapleyResult
                        {
                            RespondentCount = segmentRun.Value.Count,
                            Contributions = output.Normalize(),
                            Reach = output
                        };

                        if (_usingWeighting)
                        {
                            // SumWeights and EffectiveSampleSize are filled only when Initialize
                            // detected weighting; otherwise they keep their defaults.
                            shapSimulationResult.SumWeights = segmentRun.Value.Sum(r => r.Weight);
                            shapSimulationResult.EffectiveSampleSize = segmentRun.Value.Select(r => r.Weight).EffectiveSampleSize();
                        }

                        // The result object is shared by all concurrent segments, so additions are
                        // serialized.
                        lock (lockObj)
                        {
                            result.AddShapleyResult(segmentRun.Key, shapSimulationResult);
                        }
                    }

                    // Update progress
                    if (progress != null && totalSegmentRuns > 1)
                    {
                        Interlocked.Increment(ref completedSegments);
                        var elapsed = DateTime.Now - startTime;
                        if (elapsed.TotalSeconds > 10)
                        {
                            // The rate counts one extra segment: after 20 s with 4 of 10 done,
                            // rate is 5 / 20 = 0.25 per second, and the 6 remaining give about 24
                            // s.
                            var rate = (completedSegments + 1) / elapsed.TotalSeconds;
                            var remaining = (totalSegmentRuns - completedSegments) / rate;
                            progress.Report(completedSegments, 0d, totalSegmentRuns, $"Segment {completedSegments}/{totalSegmentRuns}, {TimeSpan.FromSeconds(remaining).ToFriendlyTimeString()} remaining...");
                        }
                        else
                        {
                            progress.Report(completedSegments, 0d, totalSegmentRuns, $"Segment {completedSegments}/{totalSegmentRuns}...");
                        }

                        await Task.Delay(1).ConfigureAwait(false);
                    }
                }).ConfigureAwait(false);

                // Makes a cancelled run end with the Canceled result rather than returning partial
                // results as Success.
                cancellationToken.ThrowIfCancellationRequested();

                return result;
            }
            catch (OperationCanceledException)
            {
                // Cancellation from any stage, including Initialize, returns Canceled with no
                // segment results.
                return new MaxDiffSimulationResult(BRASATEC.Shared.OperationResult.OperationResultStatus.Canceled);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message + "\n" + e.StackTrace);
                // Every other exception, including the validation errors above, becomes a Failure
                // result carrying its message; nothing is rethrown.
                return new MaxDiffSimulationResult(BRASATEC.Shared.OperationResult.OperationResultStatus.Failure, e.Message);
            }
        }

        private async Task Initialize(IProgress<ProgressUpdate>? progress, CancellationToken cancellationToken)
        {
            var respondentIds = (await _utilityProvider.GetRespondentIdsAsync(cancellationToken).ConfigureAwait(false)).ToList();
            int respondentCount = respondentIds.Count;

            for (int respCount = 0; respCount < respondentCount; respCount++)
            {
                string respondentId = respondentIds[respCount];
                var utilityRecord = await _utilityProvider.GetUtilitiesAsync(respondentId, cancellationToken).ConfigureAwait(false);

                // With UtilityRunRespondentWeighting, the weight already in the utility record is
                // kept. Any other provider overrides it, defaulting to 1 when it has no weight for
                // the respondent.
                if (_weightingProvider is not UtilityRunRespondentWeighting)
                {
                    var weightResult = await _weightingProvider.GetWeightAsync(respondentId, cancellationToken).ConfigureAwait(false);
                    if (weightResult.HasValue)
                        utilityRecord.Weight = weightResult.Value;
                    else
                        utilityRecord.Weight = 1.0d;
                }

                _usingWeighting = _usingWeighting || utilityRecord.Weight != 1.0d;

                var segments = await _segmentationProvider.GetRespSegmentsAsync(respondentId, cancellationToken).ConfigureAwait(false);
                // Membership flags line up with _segmentLabels by index, so a respondent flagged
                // in segments 0 and 2 is added to both lists.
                for (int segmentIndex = 0; segmentIndex < segments.Length; segmentIndex++)
                {
                    if (segments[segmentIndex])
                    {
                        _segmentRuns[_segmentLabels[segmentIndex]].Add(utilityRecord);
                    }
                }

                // Registered regardless of segment membership; GetReach later finds the
                // preprocessed data by respondent id.
                _reachMethod!.AddRespondent(respondentId, utilityRecord.Utilities);

                progress?.Report(double.NaN, $"Preparing respondent {respCount + 1}/{respondentCount}...");
                // Cancellation is checked once per respondent.
                cancellationToken.ThrowIfCancellationRequested();

                await Task.Delay(1).ConfigureAwait(false);
            }

            // Remove any segments that have no respondents.
            foreach (var segmentLabel in _segmentLabels)
            {
                // Dropping empty segments keeps them out of the parallel run and the results. If
                // none remain, the run fails.
                if (_segmentRuns[segmentLabel].Count == 0)
                {
                    _segmentRuns.Remove(segmentLabel);
                }
            }

            if (_segmentRuns.Count == 0)
            {
                throw new Exception(Messages.WeightsSumToZeroMessage);
            }
        }

        /// <summary>
        /// Calculates Shapley values based on different choice portfolios created using a <see cref="CoaDesigner" /> design.
        /// </summary>
        /// <param name="records">The list of respondent utilities to construct the utility function.</param>
        /// <param name="progress">The progress.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        private async Task<double[]?> ComputeByCOA(IList<UtilityRecord> records, IProgress<ProgressUpdate>? progress, CancellationToken cancellationToken)
        {
            var startTime = DateTime.Now;

            int numberIncludedItems = _includedItems!.Count;
            double[] shapley = new double[numberIncludedItems];
            if (numberIncludedItems == 0) return shapley;

            // Each design row is read as an ordering of item positions 0..n-1. Items join the
            // portfolio in that order and each is credited with the value gain it brings, so
            // averaging over rows estimates its Shapley value.
            var coa = CoaDesigner.CreateCoaDesign(numberIncludedItems, false);

            progress?.Report(double.NaN, "Creating coa design, please wait...");
            await Task.Delay(1).ConfigureAwait(false);

            int rows = coa.GetLength(0);
            int columns = coa.GetLength(1);
            // The design must have one column per included item, since each column supplies the
            // next position in the row's ordering.
            if (columns != numberIncludedItems)
            {
                throw new InvalidOperationException($"COA columns ({columns}) != number of items ({numberIncludedItems}).");
            }

            // Keys are prefixes in row order, so the same set reached in another order is cached
            // separately.
            var portfolioValueCache = new MultiKeyDictionary<int, double>();
            var portfolio = new List<int>(numberIncludedItems);

            int completedRows = 0;
            for (int row = 0; row < rows; row++)
            {
                cancellationToken.ThrowIfCancellationRequested();

                if (progress != null)
                {
                    Interlocked.Increment(ref completedRows);
                    var elapsed = DateTime.Now - startTime;
                    if (elapsed.TotalSeconds > 10)
                    {
                        var rate = (completedRows + 1) / elapsed.TotalSeconds;
                        var remaining = (rows - completedRows) / rate;
                        progress.Report(completedRows, 0d, rows, $"Computing {completedRows}/{rows}, {TimeSpan.FromSeconds(remaining).ToFriendlyTimeString()} remaining...");
                    }
                    else
                    {
                        progress.Report(completedRows, 0d, rows, $"Computing {completedRows}/{rows}...");
                    }

                    await Task.Delay(1).ConfigureAwait(false);
                }

                // Each row starts from an empty portfolio worth 0.
                portfolio.Clear();
                double currentValue = 0.0;

                for (int c = 0; c < numberIncludedItems; c++)
                {
                    int item = coa[row, c];

                    // Calculate reach for each portfolio (i.e. combination of choice options)
                    int mappedItem = _includedItems[item];
                    portfolio.Add(mappedItem);
                    // The snapshot matters because portfolio keeps growing; storing the list
                    // itself would let later additions alter the stored key.
                    var portfolioKey = portfolio.ToArray();        // new portfolio instance each time to ensure that it is a unique cache index
                    if (!portfolioValueCache.TryGetValue(portfolioKey, out double portfolioValue))
                    {
                        portfolioValue = ComputeEcommerceUtilityFunction(records, portfolio);
                        portfolioValueCache.Add(portfolioKey, portfolioValue);
                    }

                    // Example: row [2, 0, 1] with values 0.5, 0.7 and 0.8 for the growing
                    // portfolio credits 0.5 to position 2, 0.2 to position 0 and 0.1 to position
                    // 1. The credits in a row always sum to the full portfolio's value.
                    double valueDiff = portfolioValue - currentValue;
                    shapley[item] += valueDiff;
                    currentValue = portfolioValue;
                }
            }

            // Here, we compute the average
            for (int i = 0; i < numberIncludedItems; i++)
            {
                // Dividing by the row count turns summed gains into the average marginal
                // contribution.
                shapley[i] /= rows;
            }

            return shapley;
        }

        private async Task<double[]> ComputeByFullShapley(IList<UtilityRecord> records, IProgress<ProgressUpdate>? progress, CancellationToken cancellationToken)
        {
            var startTime = DateTime.Now;

            int n = _includedItems!.Count;
            double[] shapley = new double[n];
            if (n == 0) return shapley;

            progress?.Report(double.NaN, "Computing exact Shapley values, please wait...");
            await Task.Delay(1).ConfigureAwait(false);

            // The cache is made once per call, so values computed for one segment's respondents
            // are never reused for another segment. It is shared across players, so each distinct
            // set is valued once.
            var coalitionValueCache = new MultiKeyDictionary<int, double>();

            int totalCoalitions = (1 << n) - 1; // 2^n - 1
            int processedCoalitions = 0;

            // For each player i
            for (int player = 0; player < n; player++)
            {
                cancellationToken.ThrowIfCancellationRequested();

                double shapleyValue = 0.0;

                // Iterate over all coalitions S that do not contain i (via bitmask enumeration)
                for (int subsetMask = 0, maxSubsetIndex = (1 << n); subsetMask < maxSubsetIndex; subsetMask++)
                {
                    if ((subsetMask & (1 << player)) != 0)
                    {
                        continue; // skip if i is in S
                    }

                    processedCoalitions++;

                    // Build S as list of unmapped original item indices
                    var coalition = new List<int>();
                    // Bit b of the mask selects the item at position b of _includedItems.
                    for (int bit = 0; bit < n; bit++)
                    {
                        if ((subsetMask & (1 << bit)) != 0)
                        {
                            coalition.Add(_includedItems[bit]); // unmapped item index
                        }
                    }

                    // Compute v(S)
                    double valS = ComputeCooperativeGameValue(records, coalition, coalitionValueCache);

                    // Compute v(S ∪ {i})
                    var sPlusI = new List<int>(coalition) { _includedItems[player] };
                    // valSPlusI ends up holding the gain v(S ∪ {i}) − v(S), not v(S ∪ {i}) itself.
                    double valSPlusI = ComputeCooperativeGameValue(records, sPlusI, coalitionValueCache) - valS;

                    int sizeS = coalition.Count;

                    // Shapley weight: |S|! * (n - |S| - 1)! / n!
                    double weight = Factorial(sizeS) * Factorial(n - sizeS - 1) / Factorial(n);

                    shapleyValue += weight * valSPlusI;

                    // Report progress every 100 coalitions to reduce UI updates
                    if (progress != null && processedCoalitions % 100 == 0)
                    {
                        var elapsed = DateTime.Now - startTime;
                        if (elapsed.TotalSeconds > 10)
                        {
                            var rate = processedCoalitions / elapsed.TotalSeconds;
                            var remaining = (totalCoalitions - processedCoalitions) / rate;
                            progress.Report(processedCoalitions, 0d, totalCoalitions, $"Computing exact Shapley {processedCoalitions}/{totalCoalitions}, {TimeSpan.FromSeconds(remaining).ToFriendlyTimeString()} remaining...");
                        }
                        else
                        {
                            progress.Report(processedCoalitions, 0d, totalCoalitions, $"Computing exact Shapley {processedCoalitions}/{totalCoalitions}...");
                        }

                        await Task.Delay(1).ConfigureAwait(false);
                    }
                }

                // Each player's sum is complete after all 2^(n-1) coalitions that exclude it.
                shapley[player] = shapleyValue;
            }

            return shapley;
        }

        /// <summary>
        /// Computes the E-commerce utility function.
        /// </summary>
        /// <param name="records">The list of TURF respondent utilities.</param>
        /// <param name="portfolio">An array of indexes for the portfolio.</param>
        /// <returns>The coalitions value.</returns>
        private double ComputeEcommerceUtilityFunction(IList<UtilityRecord> records, IList<int> portfolio)
        {
            double sumWeight = 0;
            double weightedReach = 0;

            foreach (var record in records)
            {
                // Frequency from the reach method is discarded; only reach feeds the value.
                var (reach, _) = _reachMethod!.GetReach(record.ID, portfolio);
                sumWeight += record.Weight;
                weightedReach += record.Weight * reach;
            }

            // Weighted mean reach scaled by respondent count: weights 1, 1, 2 with reaches 1, 0,
            // 0.5 give 2 / 4 × 3 = 1.5. With all weights 1, this equals the plain sum of reaches.
            return weightedReach / sumWeight * records.Count; // Equivalent weight TURF
        }

        /// <summary>
        /// Computes the factorial of <paramref name="n"/>.
        /// </summary>
        internal static double Factorial(int n)
        {
            // Uses double because 13! already exceeds the int range. Any n of 1 or below returns
            // 1, so 0! = 1 holds for the weight formula.
            if (n <= 1) return 1;
            double result = 1;
            for (int i = 2; i <= n; i++)
            {
                result *= i;
            }
            return result;
        }

        /// <summary>
        /// Computes the equivalent weighted TURF = ce(S)
        /// </summary>
        private double ComputeCooperativeGameValue(IList<UtilityRecord> records, IList<int> portfolio, MultiKeyDictionary<int, double> cache)
        {
            // The empty coalition is worth 0 and is neither cached nor sent to the reach method.
            if (portfolio.Count == 0) return 0.0;

            // Sorting makes the key depend only on the set, so S built while scoring different
            // players hits the same entry.
            var key = portfolio.OrderBy(x => x).ToArray();
            if (!cache.TryGetValue(key, out var ce))
            {
                ce = ComputeUtilityFunction(records, portfolio);
                cache.Add(key, ce);
            }

            return ce;
        }

        /// <summary>
        /// Computes the E-commerce utility function.
        /// </summary>
        /// <param name="records">The list of TURF respondent utilities.</param>
        /// <param name="portfolio">An array of indexes for the portfolio.</param>
        /// <returns>The coalitions value.</returns>
        private double ComputeUtilityFunction(IList<UtilityRecord> records, IList<int> portfolio)
        {
            if (portfolio.Count == 0) return 0.0;

            // Uses the same weighted-reach valuation as ComputeEcommerceUtilityFunction, reached
            // here only through the coalition cache.
            double sumWeight = 0;
            double weightedReach = 0;

            foreach (var record in records)
            {
                var (reach, _) = _reachMethod!.GetReach(record.ID, portfolio);
                sumWeight += record.Weight;
                weightedReach += record.Weight * reach;
            }

            return weightedReach / sumWeight * records.Count; // Equivalent weight TURF
        }
    }
}
