using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Analysis.Simulation.MaxDiff.Core.Reach;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Weighting;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Turf
{
    /// <summary>
    /// Runs TURF for every segment label from the segmentation provider, one TurfRun per segment,
    /// sharing one reach method across all runs. Per-call state lives in fields, so one instance is
    /// meant for a single Simulate call: _segmentRuns is never cleared and a second call would
    /// throw on the duplicate label.
    /// </summary>
    public class MaxDiffTurfSimulator
    {
        /// <summary>
        /// This value represents the label for the "All Respondents" run.
        /// </summary>
        public const String AllRespondentsDefaultRunLabel = "All Respondents";

        /// <summary>
        /// The maximum number of portfolios that will be considered by brute-force for TURF. If more than this number will
        /// have to be considered, we run a series of greedy steps or "bites" to get close to the top (each with their own separate count)
        /// and then do swaps with Fedorov's algorithm to narrow in on the top portfolio.
        /// </summary>
        private const int MaxPossiblePortfolios = 5000000; // 5 million

        private readonly IMaxDiffExerciseInfo _exerciseInfo;
        private readonly IMaxDiffUtilityProvider _utilityProvider;
        private readonly ISegmentationProvider _segmentationProvider;
        private readonly IRespondentWeightingProvider _weightingProvider;
        private readonly IMaxDiffSimulatorConfiguration _simulatorConfiguration;
        
        private readonly List<string> _segmentLabels;
        private readonly Dictionary<String, TurfRun> _segmentRuns;

        private IReachMethod _reachMethod;       
        private Int32 _portfolioSize;
        private List<Int32> _includedItems;
        private List<Int32> _forcedItems;
        private List<MaxDiffTurfProhibition> _prohibitions;
        private Boolean _hasProhibitionsAndNoForcedItems;

        public MaxDiffTurfSimulator(IMaxDiffExerciseInfo exerciseInfo, IMaxDiffUtilityProvider utilityProvider,
            ISegmentationProvider segmentationProvider, IRespondentWeightingProvider weightingProvider,
            IMaxDiffSimulatorConfiguration simulatorConfiguration)
        {
            _exerciseInfo           = exerciseInfo         ?? throw new ArgumentNullException(nameof(exerciseInfo));
            _utilityProvider        = utilityProvider      ?? throw new ArgumentNullException(nameof(utilityProvider));
            _segmentationProvider   = segmentationProvider ?? throw new ArgumentNullException(nameof(segmentationProvider));
            _weightingProvider      = weightingProvider    ?? throw new ArgumentNullException(nameof(weightingProvider));
            _simulatorConfiguration = simulatorConfiguration ?? throw new ArgumentNullException(nameof(simulatorConfiguration));

            // Segment labels are read once, blocking on the async call, and their order must match
            // the flag arrays from GetRespSegmentsAsync, which Initialize maps by index.
            _segmentLabels = _segmentationProvider.GetSegmentLabelsAsync().GetAwaiter().GetResult().ToList();

            _segmentRuns = new Dictionary<String, TurfRun>();
        }

        public async Task<MaxDiffSimulationResult> Simulate(IMaxDiffSimulationScenario scenario, IProgress<ProgressUpdate> progress,
            CancellationToken cancellationToken)
        {
            try
            {
                // Checked first so a bad count is reported as a Failure result before any
                // respondent data is loaded.
                if (scenario.TurfSettings.PortfolioCount <= 0)
                {
                    throw new Exception("Number of TURF portfolios to show in the results must be greater than zero.");
                }

                // TURF needs utilities per respondent; aggregate MNL gives everyone the same
                // values, so the run is refused rather than warned about.
                if (_utilityProvider.UtilityType == UtilityType.Aggregate)
                {
                    throw new Exception("TURF simulation cannot be run with aggregate utilities. Please use a utility run with individual respondent utilities.");
                }

                var simulationResult = new MaxDiffSimulationResult(OperationResultStatus.Success, null, _segmentLabels);

                if (_utilityProvider.UtilityType == UtilityType.Segments)
                {
                    simulationResult.AddWarning("Warning: The utility provider is providing Latent Class utilities. The TURF results will be based on these segment-level utilities and may not reflect the preferences of individual respondents within each segment.");
                }

                // Choose the reach method
                switch (scenario.SimulationMethod)
                {
                    case MaxDiffSimulationMethod.TurfWeightedByProbability:
                        // A null post-thresholding value gives plain probability weighting;
                        // TurfWeightedByProbabilityPostThreshold below passes the configured value into the same
                        // class.
                        _reachMethod = new WeightedByProbabilityReachMethod(_exerciseInfo.ItemsPerTask, _utilityProvider.ContainsAnchor, null);
                        break;
                    case MaxDiffSimulationMethod.TurfFirstChoice:
                        _reachMethod = new FirstChoiceReachMethod();
                        break;
                    case MaxDiffSimulationMethod.TurfThreshold:
                        _reachMethod = new ThresholdReachMethod(_exerciseInfo.ItemsPerTask,
                            scenario.TurfSettings.ThresholdValue, _utilityProvider.ContainsAnchor);
                        break;
                    case MaxDiffSimulationMethod.TurfWeightedByProbabilityPostThreshold:
                        _reachMethod = new WeightedByProbabilityReachMethod(_exerciseInfo.ItemsPerTask, _utilityProvider.ContainsAnchor,
                            scenario.TurfSettings.PostThresholdingValue);
                        break;
                    default:
                        throw new NotSupportedException();
                }

                _portfolioSize = scenario.TurfSettings.PortfolioSize;
                _includedItems = new List<Int32>();
                if (scenario.IncludedItems?.Any() == true)
                {
                    _includedItems.AddRange(scenario.IncludedItems);
                }

                _forcedItems = new List<Int32>();
                if (scenario.TurfSettings.RequiredItems?.Any() == true)
                {
                    _forcedItems.AddRange(scenario.TurfSettings.RequiredItems);
                }

                _prohibitions = new List<MaxDiffTurfProhibition>();
                if (scenario.TurfSettings.Prohibitions?.Any() == true)
                {
                    _prohibitions.AddRange(scenario.TurfSettings.Prohibitions);
                }

                // Remember whether prohibitions alone (without forced items) may explain an empty portfolio set
                _hasProhibitionsAndNoForcedItems =
                    scenario.TurfSettings.Prohibitions?.Count > 0 && _forcedItems.Count == 0;


                // Only a warning: design prohibitions among included items do not stop the run,
                // unlike TURF prohibitions, which filter portfolios.
                if (_exerciseInfo.IncludesProhibitedCombinations(scenario.IncludedItems))
                {
                    simulationResult.AddWarning("Warning: One or more of the included items have a design prohibition with another included item.");
                }

                String message = _segmentLabels.Count == 1
                    ? "Preparing respondents, please wait..."
                    : $"Preparing respondents for {_segmentLabels.Count} segments, please wait...";
                progress?.Report(double.NaN, message);
                // The short delays after progress reports yield so the progress handler can run
                // and the user can cancel.
                await Task.Delay(1).ConfigureAwait(false);

                // Create a run for each segment, then initialize to set up the data.
                foreach (var segmentLabel in _segmentLabels)
                {
                    // Every run shares the same included, forced and prohibition lists at this
                    // point; RunTurf later tracks its own forced items per bite.
                    var segmentRun = new TurfRun(segmentLabel, _exerciseInfo.ItemCount, _includedItems, _forcedItems,
                        scenario.TurfSettings.PortfolioCount, scenario.TurfSettings.Prohibitions);
                    _segmentRuns.Add(segmentLabel, segmentRun);
                }

                await Initialize(progress, cancellationToken).ConfigureAwait(false);

                progress?.Report(double.NaN, "Running TURF, please wait...");
                await Task.Delay(1).ConfigureAwait(false);

                DateTime startTime = DateTime.Now;
                int completedSegments = 0;
                int totalSegmentRuns = _segmentRuns.Count;
                // Segments run in parallel; each RunTurf keeps its own forced items during greedy
                // bites, so runs with more than one bite do not affect one another.
                await ParallelChannelsAsync.ForEachAsync(_segmentRuns, _simulatorConfiguration.MaxDegreeOfParallelism, cancellationToken,
                    async (segmentRun, token) =>
                {
                    // Only a lone segment gets per-portfolio progress; with several, progress
                    // counts finished segments instead.
                    await RunTurf(segmentRun.Value, (totalSegmentRuns == 1) ? progress: null, token);
                    // A run left with no respondents adds no result.
                    if (segmentRun.Value.Respondents.Any())
                    {
                        simulationResult.AddTurfRunResult(segmentRun.Value);
                    }

                    if (progress != null
                        && totalSegmentRuns > 1)
                    {
                        // Runs are completing in parallel, so use Interlocked.Increment to be thread-safe
                        Interlocked.Increment(ref completedSegments);

                        TimeSpan elapsed = DateTime.Now - startTime;
                        if (elapsed.TotalSeconds > 10)
                        {
                            // Adding 1 to completedSegments in the numerator so that we don't get a really large
                            // estimate on the first one due to JIT compilation time
                            double averageSegmentsPerSecond = (double)(completedSegments + 1) / elapsed.TotalSeconds;
                            // Example: 3 of 10 segments done after 20 s gives 4/20 = 0.2 segments
                            // per second, so 7 / 0.2 = 35 s remain.
                            double estimatedTimeRemaining = (totalSegmentRuns - completedSegments) / averageSegmentsPerSecond;

                            progress.Report(completedSegments, 0, totalSegmentRuns,
                                $"Segment {completedSegments}/{totalSegmentRuns}, {TimeSpan.FromSeconds(estimatedTimeRemaining).ToFriendlyTimeString()} remaining...");
                        }
                        else
                        {
                            progress.Report(completedSegments, 0, totalSegmentRuns,
                                $"Segment {completedSegments}/{totalSegmentRuns}...");
                        }
                        await Task.Delay(1).ConfigureAwait(false);
                    }
                }).ConfigureAwait(false);
                // Catches a cancellation that the loop did not turn into an exception, so a
                // canceled run is never returned as Success.
                cancellationToken.ThrowIfCancellationRequested();

                return simulationResult;
            }
            catch (OperationCanceledException)
            {
                // A canceled or failed result carries no segment labels, unlike the success
                // result.
                return new MaxDiffSimulationResult(OperationResultStatus.Canceled, null, null);
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.Message + "\n" + exception.StackTrace);
                return new MaxDiffSimulationResult(OperationResultStatus.Failure, exception.Message, null);
            }
        }

        private async Task Initialize(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            List<string> respondentIds = (await _utilityProvider.GetRespondentIdsAsync(cancellationToken)
                .ConfigureAwait(false)).ToList();

            int respondentCount = respondentIds.Count;
            for (int i = 0; i < respondentCount; i++)
            {
                var respondentId = respondentIds[i];
                var utilityRecord = await _utilityProvider.GetUtilitiesAsync(respondentId, cancellationToken)
                    .ConfigureAwait(false);

                // Get weights... a missing weight counts as 1.
                if (!(_weightingProvider is UtilityRunRespondentWeighting))
                {
                    var weight = await _weightingProvider.GetWeightAsync(respondentId, cancellationToken)
                        .ConfigureAwait(false);

                    if (weight != null)
                    {
                        utilityRecord.Weight = weight.Value;
                    }
                    else
                    {
                        utilityRecord.Weight = 1;
                    }
                }

                var segmentFlags = await _segmentationProvider.GetRespSegmentsAsync(respondentId, cancellationToken)
                    .ConfigureAwait(false);
                for (Int32 segmentIdx = 0; segmentIdx < segmentFlags.Length; segmentIdx++)
                {
                    if (segmentFlags[segmentIdx])
                    {
                        // A respondent flagged in several segments is added to each of those runs
                        // as the same record object.
                        _segmentRuns[_segmentLabels[segmentIdx]].AddRespondent(utilityRecord);
                    }
                }

                // Every respondent is registered with the reach method once, whatever segments it
                // belongs to, so GetReach can later look them up by ID.
                _reachMethod.AddRespondent(respondentId, utilityRecord.Utilities);

                progress?.Report(double.NaN, $"Preparing respondent {i + 1}/{respondentCount}...");
                cancellationToken.ThrowIfCancellationRequested();
                await Task.Delay(1).ConfigureAwait(false);
            }

            // Remove any segments that don't have any respondents.
            foreach (string segmentLabel in _segmentLabels)
            {
                // RespondentCount is assumed to reflect weighting, since the zero-count case is
                // treated as a segment weighted out.
                if (_segmentRuns[segmentLabel].RespondentCount == 0)
                {
                    // Currently, if an entire segment is weighted out of the data, treat it as
                    // equivalent to not having been included in the segmentation provider at all.
                    // No errors or warnings, just don't include in the run.
                    _segmentRuns.Remove(segmentLabel);
                }
            }

            // Every segment being empty is reported as weights summing to zero.
            if (_segmentRuns.Count == 0)
            {
                throw new Exception(Messages.WeightsSumToZeroMessage);
            }
        }

        private async Task RunTurf(TurfRun run, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            // This counts the items still to choose beyond the forced ones, not portfolios.
            // Example: size 10 with 2 forced leaves 8.
            var forcedItems = _forcedItems;
            var portfoliosRemaining = _portfolioSize - forcedItems.Count;
            Stack<int> biteSizes = new Stack<int>();
            if (portfoliosRemaining == 0) // special case: only need exhaustive TURF of size 0, no greedy bites
            {
                // A single zero-size bite still scores the one portfolio made of the forced items
                // alone.
                biteSizes.Push(0);
            }
            else
            {
                // Example: 8 items remaining with a maximum bite of 3 pushes 3, 3, 2. Because the
                // stack pops last-in first, the smaller remainder bite runs first.
                var maxBiteSize = GetLargestAllowedBiteSize();

                while (portfoliosRemaining > 0)
                {
                    if (portfoliosRemaining > maxBiteSize)
                    {
                        biteSizes.Push(maxBiteSize);
                        portfoliosRemaining -= maxBiteSize;
                    }
                    else
                    {
                        biteSizes.Push(portfoliosRemaining);
                        portfoliosRemaining -= portfoliosRemaining;
                    }
                }
            }

            // These are estimates from binomial counts that ignore prohibitions. Each stage is
            // replaced with the exact count when its bite starts.
            var progressCombinationsStages =
                GetBiteCombinationCounts().ToArray();
            long completedProgressCombinations = 0;
            int biteStage = 0;

            // Swaps are only needed when the problem was split into greedy bites; a single bite is
            // already exhaustive.
            bool doSwaps = (biteSizes.Count > 1);
            // The user's forced items are kept here, because forcedItems grows with each bite and
            // swaps must only keep the original ones fixed.
            int[] originalForcedItems = forcedItems.ToArray();

            bool firstBite = true;
            int currentPortfolioSize = forcedItems.Count;

            var startTime = DateTime.Now;
            while (biteSizes.Count > 0)
            {
                if (firstBite)
                {
                    firstBite = false;
                }
                else
                {
                    // Use the top portfolio from the last bite as a forced item
                    // Note: re-assignment to forcedItems is necessary for GetProgressCombinations
                    forcedItems = run.AddTopPortfolioToForcedItems().ToList();
                }

                currentPortfolioSize += biteSizes.Pop();
                progressCombinationsStages[biteStage] = GetProgressCombinations(currentPortfolioSize);
                biteStage += 1;

                var portfolioIterator = run.GetPortfolioIterator(currentPortfolioSize);
                var completedPortfoliosThisRun = await ScoreThesePortfolios(portfolioIterator);

                if (doSwaps)
                {
                    var row = $"Exhaustive TURF of {currentPortfolioSize} item{((currentPortfolioSize == 1) ? "" : "s")}";
                    run.StepwiseReport.Add(new MaxDiffTurfStepwiseReportRow(row, completedPortfoliosThisRun));
                }
            }

            if (run.Portfolios.Count == 0)
            {
                // Generally this means that the user forced a set of constraints through
                // the TURF settings that resulted in an empty portfolio set.  We'll throw
                // an exception with a message explaining the likely reason.
                NoPortfoliosError();
            }

            if (doSwaps)
            {
                // Swaps on the top portfolios
                var numSwaps = 0;
                var portfolioIter = new FedorovTurfPortfolioIterator(run.Portfolios, _exerciseInfo.ItemCount,
                    _includedItems, originalForcedItems, _prohibitions);
                // Swaps are repeated with a fresh iterator over the updated top portfolios until
                // the iterator finds nothing left to swap.
                while (portfolioIter.NumPortfoliosToSwap > 0)
                {
                    int completedPortfoliosThisRun = await ScoreThesePortfolios(portfolioIter, true);

                    numSwaps += completedPortfoliosThisRun;
                    portfolioIter = new FedorovTurfPortfolioIterator(run.Portfolios, _exerciseInfo.ItemCount,
                        _includedItems, originalForcedItems, _prohibitions);
                }

                var row = "Fedorov Swaps for Top Portfolios";
                run.StepwiseReport.Add(new MaxDiffTurfStepwiseReportRow(row, numSwaps));
            }

            async Task<int> ScoreThesePortfolios(IEnumerable<Int32[]> portfolioIterator, bool doingSwaps = false)
            {
                // The total is recomputed on each call because stage entries change from estimates
                // to exact counts as bites start.
                long totalPortfolios = progressCombinationsStages.Sum();
                int progressModulo = GetProgressModulo(totalPortfolios);
                Trace.WriteLine($"Total Portfolios: {totalPortfolios}; progressModulo: {progressModulo}; progress poll count: {totalPortfolios / progressModulo}");
                int completedPortfoliosThisRun = 0;
                foreach (var portfolio in portfolioIterator)
                {
                    double totalReach = 0;
                    double totalFrequency = 0;
                    double totalWeights = 0;
                    Dictionary<string, (float Reach, float? Frequency)> respondentReach = new Dictionary<string, (float Reach, float? Frequency)>();
                    foreach (UtilityRecord record in run.Respondents)
                    {
                        var reachInfo = _reachMethod.GetReach(record.ID, portfolio);
                        var respondentReachValue = reachInfo.Reach;
                        var respondentFrequencyValue = reachInfo.Frequency;

                        if (_reachMethod.SupportsFrequency)
                        {
                            // Frequency is only read when the method supports it, since it is
                            // nullable otherwise.
                            totalFrequency += respondentFrequencyValue.Value * record.Weight;
                        }
                        
                        totalReach += respondentReachValue * record.Weight;
                        totalWeights += record.Weight;

                        respondentReach[record.ID] = ((float) respondentReachValue,
                            _reachMethod.SupportsFrequency ? (float) respondentFrequencyValue.Value : 0);
                        cancellationToken.ThrowIfCancellationRequested();
                    }

                    // Division by totalWeights assumes the run's weights do not sum to zero;
                    // segments emptied by weighting were removed in Initialize.
                    run.SavePortfolio(portfolio, totalReach, totalReach / totalWeights, _reachMethod.SupportsFrequency ? totalFrequency : 0, _reachMethod.SupportsFrequency ? totalFrequency / totalWeights : 0, respondentReach);
                    Interlocked.Increment(ref completedPortfoliosThisRun);
                    Interlocked.Increment(ref completedProgressCombinations);
                    if (progress != null)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        if (doingSwaps)
                        {
                            progress.Report(1, $"Swapping portfolios ({completedPortfoliosThisRun}), please wait...");
                            // doing the delay is a compromise: we want to keep the UI progress updater happy so
                            // that the user can cancel the process, but delaying too often causes the process to distribute work
                            // to the other threads before this one is ready again -- causing the process to appear to be using
                            // only ~3 CPU cores.
                            if (completedProgressCombinations % 10 == 0) // reduce frequency of updates/delays
                            {
                                await Task.Delay(1).ConfigureAwait(false);
                            }
                        }
                        else
                        {
                            string stageLabel = doSwaps
                                ? $" (stage {biteStage} {completedPortfoliosThisRun}/{progressCombinationsStages[biteStage - 1]})"
                                : string.Empty;

                            var elapsed = DateTime.Now - startTime;
                            if (elapsed.TotalSeconds > 10)
                            {
                                // Adding 1 to completedPortfolios in the numerator so that we don't get a really large
                                // estimate on the first one due to JIT compilation time
                                double averagePortfoliosPerSecond = (completedProgressCombinations + 1) / elapsed.TotalSeconds;
                                double estimatedTimeRemaining =
                                    (totalPortfolios - completedProgressCombinations) / averagePortfoliosPerSecond;
                            
                                progress.Report(completedProgressCombinations, 0, totalPortfolios, $"Running TURF"
                                                                                                        + $"{stageLabel}, {TimeSpan.FromSeconds(estimatedTimeRemaining).ToFriendlyTimeString()} remaining...");
                            }
                            else
                            {
                                progress.Report(completedProgressCombinations, 0, totalPortfolios,
                                    $"Running TURF" + $"{stageLabel}, please wait...");
                            }
                            // doing the delay is a compromise: we want to keep the UI progress updater happy so
                            // that the user can cancel the process, but delaying too often causes the process to distribute work
                            // to the other threads before this one is ready again -- causing the process to appear to be using
                            // only ~3 CPU cores.
                            if (completedProgressCombinations % progressModulo == 0) // reduce frequency of updates/delays
                            {
                                await Task.Delay(1).ConfigureAwait(false);
                            }
                        }
                    }
                }

                return completedPortfoliosThisRun;
            }
            
            void NoPortfoliosError()
            {
                if (_hasProhibitionsAndNoForcedItems)
                {
                    throw new Exception(Messages.TooManyProhibitionsError);
                }

                throw new Exception(Messages.UnknownReasonNoPortfoliosError);
            }

            // This function gets the largest bite size not greater than the total portfolio size
            // that falls below a reasonable threshold for the total iterations through Exhaustive TURF
            int GetLargestAllowedBiteSize()
            {
                // The theoretical combination count calculator can refer to values higher than an integer, which makes
                // it easy for us to figure out the difference between picking "50" and "51", for example.
                if (GetProgressCombinations(_portfolioSize) <= MaxPossiblePortfolios)
                {
                    return _portfolioSize - forcedItems.Count;
                }

                // If we got here, we need to find the largest portfolio size that won't result in a number of combinations
                // that exceeds the maximum number of possible combinations.
                //
                // We'll start from the size of the forced items, since trying executing exhaustive TURF with a portfolio
                // size equal to the number of forced items doesn't make much sense; we know the portfolio size will
                // yield 1 combination if we execute greedy prior to starting our exhaustive run.  (i.e. forcedItems = 40,
                // portfolioSize = 40: calculated combination count = 1).
                int result = forcedItems.Count;

                // Since we start out at the forced items, start our loop at the next portfolio size
                for (int i = result + 1; i <= _portfolioSize; i++)
                {
                    if (GetProgressCombinations(i) <= MaxPossiblePortfolios)
                    {
                        result = i;
                    }
                    else
                    {
                        // Counts grow with size in this range, so the first size over the limit
                        // ends the search.
                        break;
                    }
                }

                // Subtract the number of forced items to get the bite size
                return result - forcedItems.Count;
            }

            long GetProgressCombinations(int portfolioSize)
            {
                // Note that this results in an early "no portfolios" error prior to greedy analysis, if the exhaustive analysis
                // that would take place would result in no portfolios.
                long progressCombinations = CombinationCountCalculator.CalculateCombinationCount(
                    _includedItems.Count, portfolioSize, forcedItems, _prohibitions);

                // A count of zero means the constraints allow no portfolio, so the run fails
                // before any scoring is done.
                if (progressCombinations <= 0)
                {
                    NoPortfoliosError();
                }

                return progressCombinations;
            }

            IEnumerable<long> GetBiteCombinationCounts()
            {
                int itemsRemaining = _includedItems.Count - forcedItems.Count;
                foreach (int biteSize in biteSizes)
                {
                    // Uses the plain binomial count of the remaining items with no prohibitions.
                    // Example: 20 items, 2 forced, bite 3 gives C(18,3) = 816.
                    yield return BinomialCoefficient.Compute(itemsRemaining, biteSize);
                    itemsRemaining -= biteSize;
                }
            }
        }

        /// <summary>
        /// Larger totals get a larger interval between progress delays. Example: 2,000,000
        /// portfolios gives 75.
        /// </summary>
        internal static int GetProgressModulo(long totalPortfolios)
        {
            // by default, we poll/sleep after 10 combinations processed 
            // but for large portfolio counts we reduce the frequency of polling/sleeping during CPU intensive work
            // this meaningfully eases oversubscription of the threadpool
            // otherwise, disk and compute intensive work may happen in alternation, leading to ~3 CPU cores being used
            // across the entire process instead of all of them
            if (totalPortfolios > 100000000)
                return 1000;
            else if (totalPortfolios > 50000000)
                return 500;
            else if (totalPortfolios > 10000000)
                return 150;
            else if (totalPortfolios > 5000000)
                return 100;
            else if (totalPortfolios > 1000000)
                return 75;
            else if (totalPortfolios > 10000)
                return 40;
            else
                return 10;
        }
    }
}
