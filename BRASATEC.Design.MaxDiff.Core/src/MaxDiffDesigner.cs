/*
 * Builds MaxDiff designs by running many randomized design attempts in parallel and keeping the
 * best one. Each attempt fills sets greedily so that item appearances (one-way counts) and item
 * pairings (two-way counts) stay even, and the winner has the lowest one-way and then the lowest
 * two-way standard deviation. Create validates the input, maps item numbers to zero-based indexes
 * and stores every setting in instance fields that the parallel workers and helpers read. It then
 * runs CreateDesign and maps the indexes back to item numbers. Sets of two with no prohibitions
 * use a separate interval-based pairing builder. After the search, set order and item positions
 * are rebalanced, and timeouts, cancellation and designer errors come back as failed validation
 * results rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using BRASATEC.Analysis.Mathematics;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions.Interfaces;
using BRASATEC.Design.MaxDiff.Validation.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.Validation;

namespace BRASATEC.Design.MaxDiff.Core
{
    /// <summary>
    /// Keeps one design run's settings in instance fields, so an instance serves one Create call at
    /// a time; concurrent calls on the same instance would overwrite each other's state.
    /// </summary>
    public class MaxDiffDesigner : IMaxDiffDesigner
    {
        /// <summary>
        /// Stamped on preview designs, which are built by simple cycling rather than by the
        /// versioned search algorithm.
        /// </summary>
        public const int NotApplicableDesignerVersion = 0;

        /// <summary>
        /// The current algorithm version that the MaxDiff Designer is using
        /// </summary>
        private const int CurrentDesignerVersion = 5;

        /// <summary>
        /// The maximum number of permitted duplicate iterations
        /// </summary>
        private const int MaxDuplicateAttempts = 100000;

        /// <summary>
        /// Used in conjunction with MaxDuplicateAttempts to determine when to update a task to keep noise during designing.
        /// </summary>
        private const int DuplicateKeepNoiseIterationFrequency = 1001;

        /// <summary>
        /// The maximum number of permitted prohibition iterations
        /// </summary>
        private const int MaxProhibitionAttempts = 1000;

        /// <summary>
        /// The maximum number of permitted indeterminate iterations
        /// </summary>
        private const int MaxIndeterminateAttempts = 1000;

        /// <summary>
        /// Used in conjunction with MaxIndeterminateAttempts to determine when to update a version to keep noise during designing.
        /// </summary>
        private const int MaxIndeterminateAttemptsToResetVersion = 500;

        /// <summary>
        /// May be null; every log call uses the null-conditional operator.
        /// </summary>
        private readonly ILogger<IMaxDiffDesigner> _logger;
        /// <summary>
        /// May be null, in which case Start is skipped and HasTimedOut never reports a timeout.
        /// </summary>
        private readonly IMaxDiffDesignerTimeOut _maxDiffDesignerTimeOut;

        /// <summary>
        /// Copied from the Create argument so worker threads and helper methods can check
        /// cancellation without passing the token along.
        /// </summary>
        private CancellationToken _cancellationToken;

        /// <summary>
        /// Latched by HasTimedOut once the timeout service reports expiry, and reset at the start
        /// of each Create so an earlier run's timeout does not carry over.
        /// </summary>
        private bool _hasTimedOut;
        private int _itemCount;
        private int _setCount;
        private int _itemsPerSet;
        private MaxDiffItemOrder _itemOrder;
        private int _versionCount;
        private int _iterationCount;
        /// <summary>
        /// Base seed from which each iteration derives its own Random, so a non-zero seed
        /// reproduces the same design.
        /// </summary>
        private int _randomSeed;
        /// <summary>
        /// Passed unchanged to ParallelOptions; a positive value also caps the thread count shown
        /// in the first progress message.
        /// </summary>
        private int _maxDegreeOfParallelism;
        /// <summary>
        /// When false, every version must form a connected item network or it is rebuilt.
        /// </summary>
        private bool _permitIndeterminate;
        private bool _allowEarlyBreakout;
        /// <summary>
        /// Seconds, measured from the start of CreateDesign, before early breakout may stop the
        /// loop; read only when breakout is allowed.
        /// </summary>
        private double _earlyBreakoutMinimumTime;

        private bool _prohibitionsExist;
        /// <summary>
        /// Prohibited-pair lookup indexed [item][otherItem] with zero-based indexes, consulted
        /// whenever an item would join a set or replace another.
        /// </summary>
        private bool[][] _prohibitions;
        /// <summary>
        /// Amount added to an item's one-way count for each appearance in a set, and subtracted by
        /// the same amount when a placement is undone.
        /// </summary>
        private double[] _oneWayWeights;
        /// <summary>
        /// Amount added to the [itemI][itemJ] two-way count when the two items share a set.
        /// </summary>
        private double[][] _twoWayWeights;
        /// <summary>
        /// Target one-way deviation for a single version; RelabelMostToLeast keeps relabelling
        /// while a version is above it.
        /// </summary>
        private double _theoreticalOneWayBest;
        /// <summary>
        /// Targets for all versions combined, used only to derive the early-breakout thresholds.
        /// </summary>
        private double _theoreticalAggregateOneWayBest;
        private double _theoreticalAggregateTwoWayBest;

        public MaxDiffDesigner(
            ILogger<IMaxDiffDesigner> logger,
            IMaxDiffDesignerTimeOut maxDiffDesignerTimeOut)
        {
            _logger = logger;
            _maxDiffDesignerTimeOut = maxDiffDesignerTimeOut;
        }

        public ValidationResult<MaxDiffDesignerResult> Create(MaxDiffExerciseInfo exerciseInfo, MaxDiffGenerationSettings generationSettings, IProgress<ProgressUpdate> progress = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var timer = Stopwatch.StartNew();

                _hasTimedOut = false;

                // IterationCount and VersionCount are passed so their minimums are checked; the
                // preview path passes null to skip those checks.
                if (!ValidateSettings(exerciseInfo.IncludedItems, exerciseInfo.SetCount, exerciseInfo.ItemsPerSet, generationSettings.IterationCount, generationSettings.VersionCount, generationSettings.MaxDesignTime, out var result))
                {
                    return result;
                }

                _itemCount = exerciseInfo.IncludedItems.Count;
                _itemsPerSet = exerciseInfo.ItemsPerSet;
                _setCount = exerciseInfo.SetCount;
                var itemToIndex = new Dictionary<int, int>();
                var indexToItem = new Dictionary<int, int>();
                // With natural order the item list is sorted first, so index order equals
                // ascending item order and sorting indexes inside a set later yields ascending
                // item numbers. The sorted list is assigned back onto exerciseInfo. Example: [10,
                // 4, 7] becomes [4, 7, 10], so index 0 stands for 4.
                if (exerciseInfo.ItemOrder == MaxDiffItemOrder.Natural)
                {
                    exerciseInfo.IncludedItems = exerciseInfo.IncludedItems.OrderBy(i => i).ToList();
                }
                // Index i stands for IncludedItems[i], and every internal array uses these
                // indexes; repeated items were already rejected, so both maps are one-to-one.
                for (var i = 0; i < _itemCount; i++)
                {
                    itemToIndex[exerciseInfo.IncludedItems[i]] = i;
                    indexToItem[i] = exerciseInfo.IncludedItems[i];
                }

                // Runs before InitializeProhibitions below, so the prohibition items are expressed
                // as indexes by then; an item outside IncludedItems fails the whole call.
                if (!MapAndValidateProhibitions(exerciseInfo, itemToIndex, out var prohibitionResult))
                {
                    return prohibitionResult;
                }

                var settingsString =
                    $"ItemCount: {_itemCount}, ItemsPerSet: {exerciseInfo.ItemsPerSet}, SetCount: {exerciseInfo.SetCount}, ProhibitionCount: {exerciseInfo.Prohibitions?.Count() ?? 0}, ItemOrder: {exerciseInfo.ItemOrder}, " +
                    $"IterationCount: {generationSettings.IterationCount}, VersionCount: {generationSettings.VersionCount}, PermitIndeterminateDesigns: {generationSettings.PermitIndeterminate}, RandomSeed: {generationSettings.RandomSeed}, " +
                    $"Weights: {(generationSettings.Weights == null ? "none" : "yes")}, MaxDesignTime: {(generationSettings.MaxDesignTime.HasValue ? generationSettings.MaxDesignTime.Value.ToString() : "none")}";

                _logger?.LogInformation("Creating design with parameters: " + settingsString);

                _cancellationToken = cancellationToken;
                _itemOrder = exerciseInfo.ItemOrder;
                _versionCount = generationSettings.VersionCount;
                _iterationCount = generationSettings.IterationCount;
                // Zero requests a clock-derived seed: ticks modulo 10000, plus one, gives a value
                // from 1 to 10000, so the result is never zero.
                _randomSeed = generationSettings.RandomSeed == 0 ? Convert.ToInt32(DateTime.Now.Ticks % 10000) + 1 : generationSettings.RandomSeed;
                _maxDegreeOfParallelism = generationSettings.MaxDegreeOfParallelism;
                _permitIndeterminate = generationSettings.PermitIndeterminate;
                _allowEarlyBreakout = generationSettings.AllowEarlyBreakout;
                // EarlyBreakoutMinimumTime must have a value when AllowEarlyBreakout is set; a
                // null makes .Value throw, and the general catch reports that as an unknown error.
                if (_allowEarlyBreakout)
                {
                    _earlyBreakoutMinimumTime = generationSettings.EarlyBreakoutMinimumTime.Value;
                }
                // Starts the timeout clock before the parallel search; a null service means there
                // is no time limit.
                _maxDiffDesignerTimeOut?.Start(generationSettings.MaxDesignTime);

                (_prohibitionsExist, _prohibitions) = ProhibitionsHelper.InitializeProhibitions(_itemCount, exerciseInfo.Prohibitions);
                (_oneWayWeights, _twoWayWeights) = WeightsHelper.InitializeWeights(_itemCount, generationSettings.Weights);
                // Ideal spread for setCount * itemsPerSet appearances over itemCount items; for
                // example, 5 sets of 4 give 20 appearances over the items. The aggregate line
                // below multiplies the appearances by the version count.
                _theoreticalOneWayBest = Round(MaxDiffTestDesignHelper.CalculateIdealStandardDeviation(_setCount * _itemsPerSet, _itemCount));
                _theoreticalAggregateOneWayBest = Round(MaxDiffTestDesignHelper.CalculateIdealStandardDeviation(_setCount * _itemsPerSet * _versionCount, _itemCount));

                // Ordered pairs per version: a set of k items yields k*(k-1), so 5 sets of 4 give
                // 5*4*3 = 60. The pair slots drop both directions of every prohibited pair, so 10
                // items with 2 prohibitions give 90 - 4 = 86.
                var twoWayComparisonCount = _setCount * _itemsPerSet * (_itemsPerSet - 1);
                var prohibitionCount = exerciseInfo.Prohibitions?.Count ?? 0;
                var twoWayPairCount = _itemCount * (_itemCount - 1) - prohibitionCount * 2;

                _theoreticalAggregateTwoWayBest = Round(MaxDiffTestDesignHelper.CalculateIdealStandardDeviation(twoWayComparisonCount * _versionCount, twoWayPairCount));

                // CreateDesign returns indexes; MapIndexesToItems rewrites them in place to the
                // caller's item numbers.
                var design = CreateDesign(progress);
                MapIndexesToItems(design, indexToItem);
                design.DesignerVersion = CurrentDesignerVersion;
                _logger?.LogInformation($"Completed design creation in {timer.Elapsed} with parameters: {settingsString}");

                return new ValidationResult<MaxDiffDesignerResult>
                {
                    IsValid = true,
                    Value = new MaxDiffDesignerResult
                    {
                        Success = true,
                        Design = design
                    }
                };
            }
            catch (MaxDiffDesignerException exception)
            {
                _logger?.LogWarning(exception, "MaxDiff Designer known error occurred");
                return ExceptionToValidationResult(exception);
            }
            catch (AggregateException exceptions)
            {
                // Parallel.For wraps worker exceptions. A designer exception anywhere in the
                // flattened list takes precedence over cancellation, and cancellation takes
                // precedence over the unknown-error fallback.
                var designerException = exceptions.Flatten().InnerExceptions.FirstOrDefault(e => e is MaxDiffDesignerException) as MaxDiffDesignerException;
                if (designerException != null)
                {
                    _logger?.LogWarning(designerException, "MaxDiff Designer known error occurred.");
                    return ExceptionToValidationResult(designerException);
                }
                if (exceptions.Flatten().InnerExceptions.FirstOrDefault(e => e is OperationCanceledException) != null)
                {
                    return CreateFailedValidationResult(ValidationError.Cancelled, "Design cancelled.");
                }
                return CreateFailedValidationResult(ValidationError.OtherEngineRuntime, "An unknown error has occurred.  Please contact Fabrikam Support.");
            }
            catch (OperationCanceledException)
            {
                return CreateFailedValidationResult(ValidationError.Cancelled, "Design cancelled.");
            }
            catch // unknown, unexpected exception
            {
                return CreateFailedValidationResult(ValidationError.OtherEngineRuntime, "An unknown error has occurred.  Please contact Fabrikam Support.");
            }
        }

        /// <summary>
        /// Builds a quick single-version design with no optimization and no index mapping. Sets are
        /// filled by walking the items in the given order and wrapping around, e.g. items [a, b, c]
        /// with 2 sets of 2 give {a, b} and {c, a}. Because itemsPerSet never exceeds the item
        /// count, the items within a set are distinct. Only designer exceptions are converted into
        /// results, and the cancellation token is not consulted.
        /// </summary>
        public ValidationResult<MaxDiffDesignerResult> CreatePreviewDesign(IList<int> items, int setCount, int itemsPerSet, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                var timer = Stopwatch.StartNew();

                if (!ValidateSettings(items, setCount, itemsPerSet, null, null, null, out var result))
                {
                    return result;
                }

                var versionCount = 1;
                var settingsString = $"ItemCount: {items.Count}, ItemsPerSet: {itemsPerSet}, SetCount: {setCount}, VersionCount: {versionCount}";

                _logger?.LogInformation("Creating preview design with parameters: " + settingsString);

                var itemIndex = 0;
                var tasks = new MaxDiffTask[setCount];
                for (var setIndex = 0; setIndex < setCount; setIndex++)
                {
                    var itemsArray = new int[itemsPerSet];
                    for (var itemArrayIndex = 0; itemArrayIndex < itemsPerSet; itemArrayIndex++)
                    {
                        itemsArray[itemArrayIndex] = items[itemIndex++];
                        // Wrapping lets sets keep cycling through the list when setCount *
                        // itemsPerSet exceeds the item count.
                        if (itemIndex == items.Count)
                        {
                            itemIndex = 0;
                        }
                    }
                    tasks[setIndex] = new MaxDiffTask
                    {
                        Items = itemsArray
                    };
                }

                var design = new MaxDiffDesign
                {
                    DesignerVersion = NotApplicableDesignerVersion,
                    Versions = new[]
                    {
                        new MaxDiffDesignVersion
                        {
                            Tasks = tasks
                        }
                    }
                };
                _logger?.LogInformation($"Completed preview design creation in {timer.Elapsed} with parameters: {settingsString}");

                return new ValidationResult<MaxDiffDesignerResult>
                {
                    IsValid = true,
                    Value = new MaxDiffDesignerResult
                    {
                        Success = true,
                        Design = design
                    }
                };
            }
            catch (MaxDiffDesignerException exception)
            {
                _logger?.LogWarning(exception, "MaxDiff Designer known error occurred");
                return ExceptionToValidationResult(exception);
            }
        }

        /// <summary>
        /// Runs _iterationCount independent design attempts in parallel and keeps the best. Each
        /// attempt returns its versions plus its aggregate one-way and two-way counts, which are
        /// scored here. The winner is then balanced across set order and, depending on the item
        /// order, sorted or arranged within sets. The result still holds indexes, not item numbers.
        /// </summary>
        private MaxDiffDesign CreateDesign(IProgress<ProgressUpdate> progress)
        {
            // Early breakout accepts designs within 1% of the ideal aggregate one-way spread and
            // 2% of the ideal two-way spread; an ideal of 0.5 gives thresholds of 0.505 and 0.51.
            var oneWayEarlyBreakoutThreshold = _theoreticalAggregateOneWayBest * 1.01;
            var twoWayEarlyBreakoutThreshold = _theoreticalAggregateTwoWayBest * 1.02;
            // The deadline is fixed when the search starts, and breakout is refused before it
            // passes.
            var earlyBreakoutMinimumTime = DateTime.UtcNow.AddSeconds(_earlyBreakoutMinimumTime);

            var completedIterations = 0;
            // Stays -1 only if no iteration reaches the comparison.
            var bestIteration = -1;

            var comparisonLockObj = new object();
            var reportLockObj = new object();

            int[][][] bestDesign = null;
            var bestOneWayStandardDeviation = double.MaxValue;
            var bestTwoWayStandardDeviation = double.MaxValue;

            Func<int, ParallelLoopState, (int[][][], double[], double[][])> computeHandler = ComputeNonPairwiseVersions;
            // Sets of two with no prohibitions use the interval-based pairing builder; every other
            // case uses greedy set filling.
            if (_itemsPerSet == 2 && !_prohibitionsExist)
            {
                computeHandler = CreatePairwiseDesign;
            }

            // processorCount only feeds the first progress message; the loop itself is limited by
            // _maxDegreeOfParallelism as given.
            var processorCount = Environment.ProcessorCount;
            if (_maxDegreeOfParallelism > 0)
            {
                processorCount = Math.Min(_maxDegreeOfParallelism, processorCount);
            }
            progress?.Report(new ProgressUpdate(0d, $"Currently running {processorCount} iteration{(processorCount > 1 ? "s" : "")}, please wait...", null));
            // Each iteration seeds its own Random from its iteration number, so its random choices
            // do not depend on which thread runs it. The token makes Parallel.For stop scheduling
            // new iterations and throw OperationCanceledException on cancellation.
            Parallel.For(0, _iterationCount, new ParallelOptions { MaxDegreeOfParallelism = _maxDegreeOfParallelism, CancellationToken = _cancellationToken }, (iteration, loopState) =>
            {
                try
                {
                    var (version, oneWayCounts, twoWayCounts) = computeHandler(iteration, loopState);

                    // Both scores are rounded to five decimals, so equal designs compare as ties
                    // and fall through to the two-way tiebreak.
                    var oneWayStandardDeviation = Round(MaxDiffTestDesignHelper.CalculateOneWayMeanAndStandardDeviation(oneWayCounts).Item2);
                    var twoWayStandardDeviation = Round(MaxDiffTestDesignHelper.CalculateTwoWayMeanAndStandardDeviation(twoWayCounts, _prohibitions).Item2);

                    // Checked after the scoring so a cancellation raised mid-build surfaces as
                    // OperationCanceledException, which is reported as a
                    // cancelled design.
                    _cancellationToken.ThrowIfCancellationRequested();

                    // An iteration that timed out may have left versions unbuilt, so it is dropped
                    // before it can replace the best design.
                    if (HasTimedOut(iteration, loopState, MaxDiffTimeOutCheck.AfterDesignSolutionFound))
                    {
                        return;
                    }

                    // The choice is lexicographic: a lower one-way deviation wins, and on equal
                    // one-way deviation the lower two-way deviation wins. The lock keeps the best
                    // values and bestIteration consistent across threads. Example: (0.40, 0.90)
                    // beats (0.40, 0.95) but loses to (0.39, 2.0).
                    lock (comparisonLockObj)
                    {
                        var compareResourceStandardDeviation = oneWayStandardDeviation.CompareTo(bestOneWayStandardDeviation);
                        var compareConditionalResourceStandardDeviation = twoWayStandardDeviation.CompareTo(bestTwoWayStandardDeviation);
                        if (compareResourceStandardDeviation < 0 ||
                            compareResourceStandardDeviation == 0 && compareConditionalResourceStandardDeviation < 0)
                        {
                            bestDesign = version;
                            bestOneWayStandardDeviation = oneWayStandardDeviation;
                            bestTwoWayStandardDeviation = twoWayStandardDeviation;
                            bestIteration = iteration;
                        }
                    }

                    lock (reportLockObj)
                    {
                        // Counts only the iterations that reached scoring, so timed-out iterations
                        // are excluded from CompletedIterations and from the progress fraction.
                        completedIterations++;
                        progress?.Report(new ProgressUpdate((double)completedIterations / _iterationCount,
                            $"Completed {completedIterations} iteration{(completedIterations > 1 ? "s" : "")} of {_iterationCount}...",
                            null));
                    }

                    // Stop lets running iterations finish but starts no new ones; their results
                    // still go through the comparison above.
                    if (_allowEarlyBreakout && DateTime.UtcNow > earlyBreakoutMinimumTime && bestOneWayStandardDeviation <= oneWayEarlyBreakoutThreshold && bestTwoWayStandardDeviation <= twoWayEarlyBreakoutThreshold)
                    {
                        // Estimate that we've reached a good design given what we hoped the Standard Deviations to be
                        loopState.Stop();
                    }
                }
                catch
                {
                    // Stops further iterations and rethrows, so Parallel.For surfaces the
                    // exception inside an AggregateException, which Create unpacks.
                    loopState.Stop();
                    throw;
                }
            });
            // Reorders sets within each version before positions are arranged; it checks for a
            // timeout itself and does nothing once the run has timed out.
            BalanceHorizontally(bestDesign);

            _cancellationToken.ThrowIfCancellationRequested();

            switch (_itemOrder)
            {
                // Create mapped indexes from a sorted item list, so sorting indexes here puts each
                // set in ascending item order.
                case MaxDiffItemOrder.Natural:
                    //order all items ascending
                    for (var versionIndex = 0; versionIndex < _versionCount; versionIndex++)
                    {
                        for (var setIndex = 0; setIndex < _setCount; setIndex++)
                        {
                            bestDesign[versionIndex][setIndex] = bestDesign[versionIndex][setIndex].OrderBy(item => item).ToArray();
                        }
                    }
                    break;
                // Runs five passes of random set order and random position permutations, each
                // guided by BalanceVertically. The passes rearrange bestDesign in place, so each
                // pass starts from the layout the previous one left. A deep copy is saved whenever
                // the positional deviation improves. Seeding from _randomSeed makes the same seed
                // give the same arrangement.
                case MaxDiffItemOrder.Random:
                    //randomize - run randomize 5 times and see which gets the smallest SD.
                    var rand = new Random(_randomSeed);
                    int[][][] randomzedBestDesign = bestDesign;
                    var randomizedBestDesignStdDev = double.MaxValue;
                    for (var randomDesign = 0; randomDesign < 5; randomDesign++)
                    {
                        // runningCounts[item][position] counts how often each item has appeared at
                        // each position so far in this pass, across all versions.
                        var runningCounts = MatrixExtensions.AllocateMatrix<int>(_itemCount, _itemsPerSet);

                        foreach (var task in bestDesign)
                        {
                            // setKey visits this version's sets in a random order, and each set is
                            // balanced against the counts left by the sets visited before it.
                            int[] setKey = Enumerable.Range(0, _setCount).OrderBy(_ => rand.Next()).ToArray();

                            for (var set = 0; set < _setCount; set++)
                            {
                                var order = Enumerable.Range(0, _itemsPerSet).OrderBy(_ => rand.Next()).ToArray();
                                // BalanceVertically rewrites this set's positions using the counts
                                // so far, and the counts are updated only afterwards, so each set
                                // sees only the history before it.
                                BalanceVertically(task, runningCounts, setKey[set], order);

                                for (var item = 0; item < _itemsPerSet; item++)
                                {
                                    runningCounts[task[setKey[set]][item]][item]++;
                                }
                            }
                        }
                        // Scores the positional balance of the whole pass over all versions.
                        var stdDev = Round(MaxDiffTestDesignHelper.CalculatePositionalFrequenciesStandardDeviation(runningCounts, _versionCount, _setCount));

                        if (stdDev < randomizedBestDesignStdDev)
                        {
                            // A deep copy is needed because later passes keep rearranging
                            // bestDesign in place.
                            randomzedBestDesign = bestDesign.Select(v => v.Select(t => t.ToArray()).ToArray()).ToArray();
                            randomizedBestDesignStdDev = stdDev;
                        }
                    }
                    bestDesign = randomzedBestDesign;
                    break;
                default:
                    // Any other item order fails here, and Create's general catch reports it as an
                    // unknown error.
                    throw new InvalidOperationException($"Unsupported item order: {_itemOrder}");
            }

            _cancellationToken.ThrowIfCancellationRequested();

            return new MaxDiffDesign
            {
                Versions = bestDesign.Select(version => new MaxDiffDesignVersion
                {
                    Tasks = version.Select(items => new MaxDiffTask
                    {
                        Items = items
                    }).ToArray()
                }).ToArray(),
                ChosenIteration = bestIteration,
                CompletedIterations = completedIterations
            };
        }

        /// <summary>
        /// Builds one iteration's versions one set at a time. The first item of each set is the
        /// least-used item overall, and each next item is the one least paired with the items
        /// already chosen. Each finished set is checked for duplicates against the earlier sets of
        /// the version. Each finished version is relabelled to even out item use, checked for
        /// connectivity and then added to the aggregate counts. Two-way working counts persist
        /// across all versions of the iteration, while one-way working counts restart for each
        /// version.
        /// </summary>
        private (int[][][] version, double[] individualOneWayCounts, double[][] individualTwoWayCounts) ComputeNonPairwiseVersions(int iteration, ParallelLoopState loopState)
        {
            var bestVersion = new int[_versionCount][][];
            var duplicateCount = 0;
            var indeterminateCount = 0;

            var individualTwoWayCounts = MatrixExtensions.AllocateMatrix<double>(_itemCount);

            var aggregateOneWayCounts = new double[_itemCount];
            var aggregateTwoWayCounts = MatrixExtensions.AllocateMatrix<double>(_itemCount);

            // The seed depends only on the base seed and the iteration, e.g. seed 7 at iteration 2
            // gives 7 + 262 = 269.
            var random = new Random((_randomSeed + iteration * 131));

            for (var version = 0; version < _versionCount; version++)
            {
                _cancellationToken.ThrowIfCancellationRequested();

                if (HasTimedOut(iteration, loopState, MaxDiffTimeOutCheck.VersionStarted))
                    break;

                var task = MatrixExtensions.AllocateMatrix<int>(_setCount, _itemsPerSet);

                IList<int> selectedItems = new List<int>(_itemsPerSet);
                ISet<int> selected = new HashSet<int>();

                var individualOneWayCounts = new double[_itemCount];

                for (var set = 0; set < _setCount; set++)
                {
                    _cancellationToken.ThrowIfCancellationRequested();

                    if (HasTimedOut(iteration, loopState, MaxDiffTimeOutCheck.StartOfSetBuilding))
                        break;

                    // After a duplicate rejection only the set's first item remains selected;
                    // keeping it means the retry refills the other positions around the same first
                    // item instead of starting over.
                    if (selectedItems.Count != 1)
                    {
                        selectedItems.Clear();
                        selected.Clear();
                    }
                    var prohibitionAttempts = 0;
                    while (selectedItems.Count < _itemsPerSet)
                    {
                        _cancellationToken.ThrowIfCancellationRequested();

                        // The first item of a set is chosen on one-way use only; later items are
                        // chosen on their pairing with what is already selected.
                        var item = selectedItems.Count < 1 ?
                            SelectFirstItem(individualOneWayCounts, aggregateOneWayCounts, random) :
                            SelectNextItem(selectedItems, selected, individualOneWayCounts, individualTwoWayCounts, random);

                        // -1 means every unselected item is prohibited with something already
                        // chosen. The set then restarts from scratch, and after
                        // MaxProhibitionAttempts restarts for one set the design fails.
                        if (item == -1)
                        {
                            if (prohibitionAttempts >= MaxProhibitionAttempts)
                            {
                                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionType.MaxResetsForProhibitionsReached);
                            }
                            prohibitionAttempts++;
                            selected.Clear();
                            selectedItems.Clear();
                        }
                        else
                        {
                            // Counts are updated as each item is placed, so SelectNextItem sees
                            // the pairs of the partial set.
                            individualOneWayCounts[item] += _oneWayWeights[item];
                            selected.Add(item);
                            selectedItems.Add(item);
                            UpdateTwoWay(individualTwoWayCounts, selectedItems);
                        }
                    }

                    _cancellationToken.ThrowIfCancellationRequested();

                    // On a duplicate the set index is decremented, so the loop rebuilds the same
                    // set.
                    if (!PassesDuplicateCheck(ref duplicateCount, set, selectedItems, selected, task, individualTwoWayCounts, individualOneWayCounts))
                    {
                        set--;
                        continue;
                    }

                    for (var i = 0; i < selectedItems.Count; i++)
                    {
                        task[set][i] = selectedItems[i];
                    }
                }

                // Runs after all sets exist and moves appearances from the most-used to the
                // least-used items within this version.
                RelabelMostToLeast(iteration,
                    loopState,
                    task,
                    individualOneWayCounts,
                    individualTwoWayCounts,
                    aggregateOneWayCounts,
                    random);

                // A rejected version is rebuilt at the same index; PassesIndeterminateCheck has
                // already either removed its counts or left them in place.
                if (!PassesIndeterminateCheck(ref indeterminateCount, iteration, loopState, individualTwoWayCounts, task, individualOneWayCounts))
                {
                    version--;
                    continue; // Throw away this version and try again
                }

                // Only accepted versions reach the aggregate counts, which steer SelectFirstItem
                // in later versions.
                AddOneWayAndJointToTotal(iteration, loopState, task, aggregateOneWayCounts, aggregateTwoWayCounts);

                bestVersion[version] = task.Select(t => t.ToArray()).ToArray();
            }
            return (bestVersion, aggregateOneWayCounts, aggregateTwoWayCounts);
        }

        /// <summary>
        /// Treats the new set as a duplicate when some earlier set of the same version has all of
        /// its items in the current selection; since sets are the same size, this means the same
        /// items in any order. duplicateCount counts consecutive duplicates and resets to zero
        /// after any accepted set. More than MaxDuplicateAttempts in a row fails the design.
        /// </summary>
        private bool PassesDuplicateCheck(ref int duplicateCount, int set, IList<int> selectedItems, ISet<int> selected, int[][] task,
            double[][] individualTwoWayCounts, double[] individualOneWayCounts)
        {
            var duplicate = false;
            for (var setIter = 0; setIter < set && !duplicate; setIter++)
            {
                duplicate = Enumerable.Range(0, selectedItems.Count)
                    .Select(j => selected.Contains(task[setIter][j])).All(b => b);
            }

            if (duplicate)
            {
                duplicateCount++;
                if (duplicateCount > MaxDuplicateAttempts)
                {
                    throw new MaxDiffDesignerException(MaxDiffDesignerExceptionType.MaxDuplicatesAllowedReached);
                }
                // On most duplicates, the rejected set's counts are removed and only its first
                // item is kept, with its one-way weight added back. Every
                // DuplicateKeepNoiseIterationFrequency-th duplicate (1001, 2002, ...) skips this
                // step and leaves the counts and the full selection in place. The caller then
                // clears the selection, and the leftover counts push the next attempt toward
                // different items.
                if (duplicateCount % DuplicateKeepNoiseIterationFrequency != 0)
                {
                    SubtractTwoWay(selectedItems, individualTwoWayCounts);
                    SubtractOneWay(selectedItems, individualOneWayCounts);
                    var firstItem = selectedItems[0];
                    individualOneWayCounts[firstItem] += _oneWayWeights[firstItem];
                    selected.Clear();
                    selected.Add(firstItem);
                    selectedItems.Clear();
                    selectedItems.Add(firstItem);
                }
                return false;
            }
            else
            {
                duplicateCount = 0;
                return true;
            }
        }

        /// <summary>
        /// Picks the item with the lowest combined count from accepted versions and the current
        /// version, choosing randomly among ties. Example: combined counts [2, 1, 1] give
        /// candidates {1, 2}, each chosen with equal chance.
        /// </summary>
        private int SelectFirstItem(double[] individualOneWayCounts, double[] aggregateOneWayCounts, Random random)
        {
            var bestCandidateList = new List<int>();
            var minDeltaProportion = double.MaxValue;

            for (var i = 0; i < _itemCount; i++)
            {
                var expectedOneWayMean = Round(aggregateOneWayCounts[i] + individualOneWayCounts[i]);
                if (expectedOneWayMean < minDeltaProportion)
                {
                    minDeltaProportion = expectedOneWayMean;
                    bestCandidateList.Clear();
                    bestCandidateList.Add(i);
                }
                else if (expectedOneWayMean == minDeltaProportion)
                {
                    bestCandidateList.Add(i);
                }
            }

            int firstItem;
            if (bestCandidateList.Count == 1)
            {
                firstItem = bestCandidateList[0];
            }
            else
            {
                firstItem = bestCandidateList[random.Next(0, bestCandidateList.Count)];
            }

            return firstItem;
        }

        /// <summary>
        /// Ranks each allowed, unselected candidate by three keys in order: its two-way count with
        /// the most recently added item, its one-way count in this version, then the sum of its
        /// two-way counts with every selected item. The lowest wins, and remaining ties are broken
        /// randomly. Returns -1 when every candidate is selected or prohibited. Example: if A and B
        /// both have 0 co-occurrences with the last item but A's one-way count is 2 and B's is 3, A
        /// wins whatever their sums.
        /// </summary>
        private int SelectNextItem(IList<int> selectedItems, ISet<int> selected, double[] individualOneWayCounts, double[][] individualTwoWayCounts, Random random)
        {
            var bestOneWayAggregateToComparePriority = double.MaxValue;
            var bestPriorTwoWayAggregateToComparePriority = double.MaxValue;
            var bestTwoWayAggregateToComparePriority = double.MaxValue;
            var bestCandidateList = new List<int>();

            for (var candidate = 0; candidate < _itemCount; candidate++)
            {
                if (selected.Contains(candidate))
                {
                    // already included
                    continue;
                }

                if (ProhibitionViolationExists(selectedItems, candidate))
                {
                    continue;
                }

                var twoWayAggregateToComparePriority = Round(individualTwoWayCounts[selectedItems.Last()][candidate]);

                if (twoWayAggregateToComparePriority < bestPriorTwoWayAggregateToComparePriority)
                {
                    bestPriorTwoWayAggregateToComparePriority = twoWayAggregateToComparePriority;
                    bestCandidateList.Clear();
                    bestCandidateList.Add(candidate);
                    bestOneWayAggregateToComparePriority = individualOneWayCounts[candidate];
                    // The leader's one-way count and pair sum are stored so the lower tiers
                    // compare against the current leader, not against values left by a displaced
                    // one.
                    bestTwoWayAggregateToComparePriority = ComputeTwoWayCountSum(individualTwoWayCounts, selectedItems, candidate);
                }
                else if (twoWayAggregateToComparePriority == bestPriorTwoWayAggregateToComparePriority)
                {
                    var oneWayAggregateToComparePriority = Round(individualOneWayCounts[candidate]);

                    if (oneWayAggregateToComparePriority < bestOneWayAggregateToComparePriority)
                    {
                        bestCandidateList.Clear();
                        bestCandidateList.Add(candidate);
                        bestOneWayAggregateToComparePriority = oneWayAggregateToComparePriority;
                        bestTwoWayAggregateToComparePriority = ComputeTwoWayCountSum(individualTwoWayCounts, selectedItems, candidate);
                    }
                    else if (oneWayAggregateToComparePriority == bestOneWayAggregateToComparePriority)
                    {
                        var aggregateTwoWayCountSum = ComputeTwoWayCountSum(individualTwoWayCounts, selectedItems, candidate);

                        if (aggregateTwoWayCountSum < bestTwoWayAggregateToComparePriority)
                        {
                            bestCandidateList.Clear();
                            bestCandidateList.Add(candidate);
                            bestTwoWayAggregateToComparePriority = aggregateTwoWayCountSum;
                        }
                        else if (aggregateTwoWayCountSum == bestTwoWayAggregateToComparePriority)
                        {
                            bestCandidateList.Add(candidate);
                        }
                    }
                }
            }

            int nextItem;
            switch (bestCandidateList.Count)
            {
                case 0: nextItem = -1; break;
                case 1: nextItem = bestCandidateList[0]; break;
                default: nextItem = bestCandidateList[random.Next(0, bestCandidateList.Count)]; break;
            }
            return nextItem;
        }

        /// <summary>
        /// The total co-occurrence of item with the whole partial set, which serves as the last
        /// tiebreak in SelectNextItem.
        /// </summary>
        private double ComputeTwoWayCountSum(double[][] individualTwoWayCounts, IList<int> selected, int item)
        {
            var sum = 0d;
            foreach (var otherItem in selected)
            {
                sum += individualTwoWayCounts[otherItem][item];
            }
            return sum;
        }

        /// <summary>
        /// Pairwise counterpart of ComputeNonPairwiseVersions. Each version is laid out by
        /// TwoWayComparisons, with no duplicate check and no relabelling. One-way and two-way
        /// working counts accumulate across all versions of the iteration and steer the item order
        /// of the next version.
        /// </summary>
        private (int[][][] version, double[] individualOneWayCounts, double[][] individualTwoWayCounts) CreatePairwiseDesign(int iteration, ParallelLoopState loopState)
        {
            var bestVersions = new int[_versionCount][][];
            var indeterminateCount = 0;

            var individualOneWayCountsCounts = new double[_itemCount];
            var individualTwoWayCountsCounts = MatrixExtensions.AllocateMatrix<double>(_itemCount);

            var aggregateOneWayCounts = new double[_itemCount];
            var aggregateTwoWayCounts = MatrixExtensions.AllocateMatrix<double>(_itemCount);

            var random = new Random((_randomSeed + iteration * 131));

            for (var version = 0; version < _versionCount; version++)
            {
                _cancellationToken.ThrowIfCancellationRequested();

                if (HasTimedOut(iteration, loopState, MaxDiffTimeOutCheck.Pairwise_VersionStarted))
                    break;

                var task = MatrixExtensions.AllocateMatrix<int>(_setCount, _itemsPerSet);

                IList<int> selectedItems = new List<int>(_itemsPerSet);
                ISet<int> selected = new HashSet<int>();

                TwoWayComparisons(task, selectedItems, selected, individualOneWayCountsCounts, individualTwoWayCountsCounts, aggregateTwoWayCounts, random);

                if (!PassesIndeterminateCheck(ref indeterminateCount, iteration, loopState, individualTwoWayCountsCounts, task, individualOneWayCountsCounts))
                {
                    version--;
                    continue; // Throw away this version and try again
                }

                AddOneWayAndJointToTotal(iteration, loopState, task, aggregateOneWayCounts, aggregateTwoWayCounts);

                bestVersions[version] = task.Select(t => t.ToArray()).ToArray();
            }
            return (bestVersions, aggregateOneWayCounts, aggregateTwoWayCounts);
        }

        /// <summary>
        /// Fills one version with pairs. Items are first arranged in a circular order, then paired
        /// with their neighbour and afterwards with items a fixed interval further round the
        /// circle. Intervals and start positions are taken in a halving order, so early pairs
        /// spread over the circle. When the intervals run out with sets still missing, an odd item
        /// count gets one more pass without the first interval's restriction; otherwise the request
        /// fails.
        /// </summary>
        private void TwoWayComparisons(int[][] version, IList<int> selectedItems, ISet<int> selected, double[] individualOneWayCounts, double[][] individualTwoWayCounts, double[][] aggregateTwoWayCounts, Random random)
        {
            if (_setCount >= _itemCount)
            {
                // Generates an orthogonal frequency table design (or close enough), if possible. Sorts items by lowest expected frequency 
                // and places the lowest expected frequency items together, so that the next row selects items with lowest expected 2-way co-occurrence.

                _cancellationToken.ThrowIfCancellationRequested();

                selectedItems = Enumerable.Repeat(0, _itemCount).ToList();
                var minimumDeltaProportionCap = -1d;
                var minimumDeltaProportion = double.MaxValue;
                // Builds the circular order tier by tier. Each pass finds the items whose rounded
                // one-way count is the next lowest above the previous tier and places them at the
                // next free positions. When a tier holds several items, they are placed in random
                // order and then reordered by aggregate pair counts. On the first version all
                // counts are zero, so one tier holds every item and the order is a plain shuffle.
                for (var m = 0; m < _itemCount;)
                {
                    IList<int> minimumItemsIndexes = new List<int>();
                    for (var i = 0; i < _itemCount; i++)
                    {
                        var mp = Round(individualOneWayCounts[i]);
                        if (mp < minimumDeltaProportion && mp > minimumDeltaProportionCap)
                        {
                            minimumDeltaProportion = mp;
                            minimumItemsIndexes.Clear();
                            minimumItemsIndexes.Add(i);
                        }
                        else if (mp == minimumDeltaProportion)
                        {
                            minimumItemsIndexes.Add(i);
                        }
                    }

                    if (minimumItemsIndexes.Count == 1)
                    {
                        // One minimum index for the row; set it in selectedItems.
                        selectedItems[m] = minimumItemsIndexes[0];
                    }
                    else
                    {
                        // Puts the tier's items into positions m to m + count - 1 in a random
                        // order.
                        var shuffledTempCountIndex = Enumerable.Range(0, minimumItemsIndexes.Count).OrderBy(_ => random.Next()).ToArray();
                        for (var j = 0; j < minimumItemsIndexes.Count; j++)
                        {
                            selectedItems[shuffledTempCountIndex[j] + m] = minimumItemsIndexes[j];
                        }
                        // Passes the tier's size and start position; SetKeyForImprovedTwoWay also
                        // pulls in the item just before the tier, so the join between tiers is
                        // considered.
                        SetKeyForImprovedTwoWay(selectedItems, aggregateTwoWayCounts, minimumItemsIndexes.Count, m);
                    }

                    m += minimumItemsIndexes.Count;
                    minimumDeltaProportionCap = minimumDeltaProportion;
                    minimumDeltaProportion = double.MaxValue;
                }
            }
            else
            {
                //random setup
                selectedItems = Enumerable.Repeat(0, _itemCount).ToList();
                // This is a random permutation: item index itemIndex goes to position
                // shuffledItemIndexes[itemIndex], so each position holds exactly one item.
                var shuffledItemIndexes = Enumerable.Range(0, _itemCount).OrderBy(_ => random.Next()).ToArray();

                for (var itemIndex = 0; itemIndex < _itemCount; itemIndex++)
                {
                    selectedItems[shuffledItemIndexes[itemIndex]] = itemIndex;
                }
            }

            // initial setup - pair each item with the next one in a linear chain
            var set = 0;
            // Produces at most itemCount sets: position p pairs with p + 1, and the last position
            // wraps to the first, closing the circle. Example with the order [2, 0, 1]: {2, 0},
            // {0, 1}, {1, 2}.
            for (var item = 0; item < _itemCount && set < _setCount; set++, item++)
            {
                _cancellationToken.ThrowIfCancellationRequested();

                var nextItem = item + 1;
                if (nextItem == _itemCount)
                {
                    nextItem = 0;
                }

                individualOneWayCounts[selectedItems[item]] += _oneWayWeights[selectedItems[item]];
                individualOneWayCounts[selectedItems[nextItem]] += _oneWayWeights[selectedItems[nextItem]];
                version[set][0] = selectedItems[item];
                version[set][1] = selectedItems[nextItem];
                UpdateTwoWay(individualTwoWayCounts, new List<int> { selectedItems[item], selectedItems[nextItem] });
            }

            // Holds (itemCount - 1) / 2 intervals in the order GetOrthogonalIntervalOrder yields;
            // for 7 items that is [4, 2, 3].
            var intervalOrder = new int[(_itemCount - 1) / 2];
            GetOrthogonalIntervalOrder(intervalOrder);

            // The order in which start positions are visited within an interval; for 4 items it is
            // [0, 2, 1, 3].
            var pcOrder = new int[_itemCount];
            GetOrthogonalOrder(pcOrder);

            var skipFirst = true;
            // True when the set count is an even multiple of the item count, e.g. 10 sets over 5
            // items; the first interval is then skipped in every pass.
            var extraTaskNeeded = (_setCount % _itemCount == 0) && IsNumberEven(_setCount);
            while (set < _setCount)
            {
                _cancellationToken.ThrowIfCancellationRequested();

                var totalIntervalCount = (_itemCount - 1) >> 1; //divides by 2


                int i;
                for (i = 0; i < totalIntervalCount && set < _setCount; i++)
                {
                    if (i == 0 && (extraTaskNeeded))
                    {
                        continue; // skip this one -- used the 0 interval
                    }

                    var interval = intervalOrder[i];
                    selected.Clear();

                    for (var pos = 0; pos < _itemCount && set < _setCount; pos++)
                    {
                        var item1 = selectedItems[pcOrder[pos]];
                        var item2pos = pcOrder[pos] + interval;

                        if (item2pos >= _itemCount)
                        {
                            item2pos -= _itemCount;
                        }

                        var item2 = selectedItems[item2pos];

                        // During the first interval, while skipFirst holds, pairs that touch an
                        // item already used in this interval are skipped, so that interval
                        // contributes only non-overlapping pairs.
                        if (i == 0 && (selected.Contains(item1) || selected.Contains(item2)) && (skipFirst))
                        {
                            continue; //already used
                        }

                        selected.Add(item1);
                        selected.Add(item2);

                        individualOneWayCounts[item1] += _oneWayWeights[item1];
                        individualOneWayCounts[item2] += _oneWayWeights[item2];

                        version[set][0] = item1;
                        version[set][1] = item2;
                        UpdateTwoWay(individualTwoWayCounts, new List<int> { item1, item2 });

                        set++;
                    }
                }

                // All intervals have been used and sets are still missing. With an odd item count
                // and skipFirst still set, the next pass repeats the intervals with the first one
                // unrestricted. An even count, or a second shortfall, fails with
                // RequestedPairsGreaterThanPossibilities.
                if (i == totalIntervalCount && set < _setCount)
                {
                    // didn't have enough intervals to start with
                    if (IsNumberEven(_itemCount) | skipFirst == false)
                    {
                        throw new MaxDiffDesignerException(MaxDiffDesignerExceptionType.RequestedPairsGreaterThanPossibilities);
                    }

                    skipFirst = false;
                }
            }
        }

        /// <summary>
        /// Derives the pairing intervals from the halving order of itemCount - 1 positions. Entries
        /// at indexes 1 to itemCount - 3 whose value is below (itemCount + 1) / 2 become intervals
        /// by adding one. Example for 7 items: the order [0, 3, 1, 4, 2, 5] keeps 3, 1 and 2,
        /// giving [4, 2, 3]. Three items have no such entries, so interval 2 is added directly. Any
        /// other count mismatch fails the design.
        /// </summary>
        private void GetOrthogonalIntervalOrder(int[] intervalOrder)
        {
            var pcOrder = new int[_itemCount - 1];
            GetOrthogonalOrder(pcOrder);
            var index = 0;

            for (var i = 1; i < _itemCount - 2; i++)
            {
                if (pcOrder[i] < (_itemCount + 1) >> 1) //divides by 2
                {
                    intervalOrder[index++] = pcOrder[i] + 1;
                }
            }

            if (_itemCount == 3)
                intervalOrder[index++] = 2;

            if (index != (_itemCount - 1) >> 1)
            {
                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionType.Other);
            }
        }

        /// <summary>
        /// Fills order with a permutation of 0 to Length - 1 that visits positions by repeated
        /// halving: 0, then the midpoint, then the quarter points, and so on, skipping values
        /// already used. logTwoT is one more than floor(log2(Length)), which gives enough rounds
        /// for the finest subdivision. Example for Length 4: logTwoT is 3 and the result is [0, 2,
        /// 1, 3]. Fails if any position is left unfilled.
        /// </summary>
        private void GetOrthogonalOrder(int[] order)
        {
            var used = new bool[order.Length];
            var t = order.Length;
            var logTwoT = 1;
            while ((t >> 1) > 0)
            {
                t = t >> 1;
                logTwoT++;
            }

            var index = 0;
            order[index++] = 0;
            used[0] = true;

            var powTwo = 2;
            for (var p = 0; p < logTwoT; p++)
            {
                for (var i = 1; i < powTwo; i += 2)
                {
                    // i * Length >> (p + 1) is floor(i * Length / 2^(p+1)), the odd multiples of
                    // the current fraction; Length 4 with p = 1 gives 1 and 3.
                    var value = i * order.Length >> (p + 1);
                    if (!used[value])
                    {
                        order[index++] = value;
                        used[value] = true;
                    }
                }
                powTwo = powTwo << 1;
            }

            if (index != order.Length)
            {
                throw new MaxDiffDesignerException(MaxDiffDesignerExceptionType.Other);
            }
        }

        /// <summary>
        /// Reorders a tier of the circular order in place so that neighbours have low aggregate
        /// co-occurrence. For each position it looks further ahead for an item with a lower count
        /// against the current item and swaps that item into the next slot. For a tier after the
        /// first, the window is widened one slot back to include the previous tier's last item,
        /// which stays in place as the anchor. Example: a tier starting at 4 with size 3 becomes
        /// start 3 and size 4.
        /// </summary>
        private void SetKeyForImprovedTwoWay(IList<int> selectedItems, double[][] aggregateTwoWayCounts, int tempCount, int count)
        {
            if (count != 0)
            {
                count--;
                tempCount++;
            }

            for (var i = 0; i < (tempCount - 1); i++)
            {
                var itemI = selectedItems[i + count];
                var itemJ = selectedItems[i + count + 1];
                var minDeltaProportion = Round(aggregateTwoWayCounts[itemI][itemJ]);

                for (var j = (i + 2); j < tempCount; j++)
                {
                    itemI = selectedItems[i + count];
                    itemJ = selectedItems[j + count];
                    var mp = Round(aggregateTwoWayCounts[itemI][itemJ]);

                    if (mp < minDeltaProportion)
                    {
                        minDeltaProportion = mp;
                        if ((i + count + 1) != (j + count))
                        {
                            var itemT = selectedItems[i + count + 1];
                            selectedItems[i + count + 1] = selectedItems[j + count];
                            selectedItems[j + count] = itemT;
                        }
                    }
                }
            }
        }

        private bool IsNumberEven(int i)
        {
            return (i & 1) == 0;
        }

        /// <summary>
        /// Local search on one finished version, repeated while its one-way deviation is above
        /// _theoreticalOneWayBest. It tries every set where a most-used item can be replaced by a
        /// least-used item that is absent and not prohibited there, measures each trial and undoes
        /// it, then applies the single best replacement. A trial counts as better by version
        /// one-way deviation, then by aggregate one-way deviation including earlier versions, then
        /// by two-way deviation. The loop ends when no trial improves or the run times out.
        /// </summary>
        private void RelabelMostToLeast(
            int iteration,
            ParallelLoopState loopState,
            int[][] version,
            double[] individualOneWayCounts,
            double[][] individualTwoWayCounts,
            double[] aggregateOneWayCounts,
            Random random)
        {
            _cancellationToken.ThrowIfCancellationRequested();

            if (HasTimedOut(iteration, loopState, MaxDiffTimeOutCheck.BeforeAttemptInitialDistribution))
                return;

            var oldDeltaPropStdDev = Math.Round(MaxDiffTestDesignHelper.CalculateOneWayMeanAndStandardDeviation(individualOneWayCounts).Item2, 5);
            var keepTrying = true;

            while (oldDeltaPropStdDev > _theoreticalOneWayBest && keepTrying)
            {
                _cancellationToken.ThrowIfCancellationRequested();

                if (HasTimedOut(iteration, loopState, MaxDiffTimeOutCheck.BeforeAttemptRedistribution))
                    return;

                var bestCurrentDeltaPropStdDev = oldDeltaPropStdDev;
                // Baseline scores for the tiebreaks, taken before any trial in this round and
                // tightened as better trials are found.
                var originalAggregateSQrtE = Math.Round(MaxDiffTestDesignHelper.CalculateOneWayMeanAndStandardDeviation(aggregateOneWayCounts.Select((v, i) => v + individualOneWayCounts[i]).ToArray()).Item2, 5);
                var originalConditionals = Math.Round(MaxDiffTestDesignHelper.CalculateTwoWayMeanAndStandardDeviation(individualTwoWayCounts, _prohibitions).Item2, 5);

                var bestLeastUsedItem = -1;
                var bestMostUsedItem = -1;
                int[] bestTask = null;
                var bestIndex = -1;
                var leastItems = new List<int>();
                var mostItems = new List<int>();
                GetMinMaxUsedOneWayItems(individualOneWayCounts, leastItems, mostItems, random);
                // Cleared first, so the loop ends unless this round finds an improving
                // replacement.
                keepTrying = false;

                // we shuffle them, so in a tie we have different results:
                foreach (var leastUsedItem in leastItems)
                {
                    foreach (var mostUsedItem in mostItems)
                    {
                        for (var set = 0; set < _setCount; set++)
                        {
                            _cancellationToken.ThrowIfCancellationRequested();

                            if (HasTimedOut(iteration, loopState, MaxDiffTimeOutCheck.RedistributeItemsInTasks_StartOfSet))
                                return;
                            var task = version[set];

                            // If a prohibition violation would exist, we can't substitute a more positive item into this task:
                            if (ProhibitionViolationExists(task, leastUsedItem))
                            {
                                continue;
                            }

                            var mostUsedItemPosition = -1;
                            var conflict = false;

                            // conflict means the least-used item is already in the set, where it
                            // would appear twice; the loop also records where the most-used item
                            // sits.
                            for (var p = 0; p < _itemsPerSet && !conflict; p++)
                            {
                                conflict |= task[p] == leastUsedItem;
                                if (task[p] == mostUsedItem)
                                {
                                    mostUsedItemPosition = p;
                                }
                            }

                            if (!conflict && mostUsedItemPosition != -1)
                            {
                                // Trial relabel: the counts are updated as if the swap were kept,
                                // scored, then reverted by the call with the two items swapped
                                // further down.
                                RelabelTask(individualOneWayCounts, individualTwoWayCounts, task, mostUsedItemPosition, leastUsedItem, mostUsedItem);

                                // Any SD improvement? 
                                // First, try one-way:
                                var newDeltaPropStdDev = Math.Round(MaxDiffTestDesignHelper.CalculateOneWayMeanAndStandardDeviation(individualOneWayCounts).Item2, 5);
                                var newAgrgTotalStdDev = Math.Round(MaxDiffTestDesignHelper.CalculateOneWayMeanAndStandardDeviation(aggregateOneWayCounts.Select((v, i) => v + individualOneWayCounts[i]).ToArray()).Item2, 5);
                                var newOneWayConditionals = Math.Round(MaxDiffTestDesignHelper.CalculateTwoWayMeanAndStandardDeviation(individualTwoWayCounts, _prohibitions).Item2, 5);

                                if (newDeltaPropStdDev < bestCurrentDeltaPropStdDev ||
                                    newDeltaPropStdDev == bestCurrentDeltaPropStdDev && newAgrgTotalStdDev < originalAggregateSQrtE ||
                                    newDeltaPropStdDev == bestCurrentDeltaPropStdDev && newAgrgTotalStdDev == originalAggregateSQrtE && newOneWayConditionals < originalConditionals)
                                {
                                    bestLeastUsedItem = leastUsedItem;
                                    bestMostUsedItem = mostUsedItem;
                                    bestTask = task;
                                    bestIndex = mostUsedItemPosition;
                                    bestCurrentDeltaPropStdDev = newDeltaPropStdDev;
                                    originalAggregateSQrtE = newAgrgTotalStdDev;
                                    originalConditionals = newOneWayConditionals;
                                }

                                RelabelTask(individualOneWayCounts, individualTwoWayCounts, task, mostUsedItemPosition, mostUsedItem, leastUsedItem);
                            }
                        }
                    }
                }

                // Applies only the best trial of this round, then repeats with the new spread.
                if (bestLeastUsedItem != -1 && bestMostUsedItem != -1)
                {
                    RelabelTask(individualOneWayCounts, individualTwoWayCounts, bestTask, bestIndex, bestLeastUsedItem, bestMostUsedItem);
                    oldDeltaPropStdDev = bestCurrentDeltaPropStdDev;
                    keepTrying = true;
                }
            }
        }

        /// <summary>
        /// Collects every item tied for the lowest and every item tied for the highest rounded
        /// one-way count in this version. Example: counts [3, 1, 3, 1] give least [1, 3] and most
        /// [0, 2].
        /// </summary>
        private void GetMinMaxUsedOneWayItems(double[] individualOneWayCounts, List<int> leastItems, List<int> mostItems, Random random)
        {
            var leastUsedDeltaPropostion = double.MaxValue;
            var mostUsedDeltaProportion = double.MinValue;
            leastItems.Clear();
            mostItems.Clear();
            for (var i = 0; i < _itemCount; i++)
            {
                var currentOneWayDeltaP = Round(individualOneWayCounts[i]);
                if (currentOneWayDeltaP < leastUsedDeltaPropostion)
                {
                    leastUsedDeltaPropostion = individualOneWayCounts[i];
                    leastItems.Clear();
                    leastItems.Add(i);
                }
                else if (currentOneWayDeltaP == leastUsedDeltaPropostion)
                {
                    leastItems.Add(i);
                }
                if (currentOneWayDeltaP > mostUsedDeltaProportion)
                {
                    mostUsedDeltaProportion = individualOneWayCounts[i];
                    mostItems.Clear();
                    mostItems.Add(i);
                }
                else if (currentOneWayDeltaP == mostUsedDeltaProportion)
                {
                    mostItems.Add(i);
                }
            }

            leastItems = leastItems.OrderBy(_ => random.Next()).ToList();
            mostItems = mostItems.OrderBy(_ => random.Next()).ToList();
        }

        /// <summary>
        /// Replaces the item at index with relabelToItem and updates both count tables. The set's
        /// pair contributions are removed, the one-way weight moves from relabelFromItem to
        /// relabelToItem, and the pairs are added back for the new membership. RelabelMostToLeast
        /// undoes a trial by calling it again with the two items swapped.
        /// </summary>
        private void RelabelTask(double[] individualOneWayCounts, double[][] individualTwoWayCounts,
            int[] task, int index, int relabelToItem, int relabelFromItem)
        {
            SubtractTwoWay(task, individualTwoWayCounts);
            individualOneWayCounts[relabelFromItem] -= _oneWayWeights[relabelFromItem];
            individualOneWayCounts[relabelToItem] += _oneWayWeights[relabelToItem];
            task[index] = relabelToItem;
            AddTwoWay(task, individualTwoWayCounts);
        }

        /// <summary>
        /// Used both while building a set and when testing a relabel; it checks item against every
        /// member passed in.
        /// </summary>
        private bool ProhibitionViolationExists(IList<int> selectedItems, int item)
        {
            foreach (var otherItem in selectedItems)
            {
                if (_prohibitions[item][otherItem])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds an accepted version to the aggregate counts: every ordered pair within a set,
        /// including each item with itself, plus each item's one-way weight. Example: the set {0,
        /// 1} adds weights to [0][0], [0][1], [1][0] and [1][1]. Returns without adding once the
        /// run has timed out.
        /// </summary>
        private void AddOneWayAndJointToTotal(int iteration, ParallelLoopState loopState,
            int[][] version,
            double[] aggregateOneWayCounts,
            double[][] aggregateTwoWayCounts
            )
        {
            if (HasTimedOut(iteration, loopState, MaxDiffTimeOutCheck.AfterTaskStarted))
                return;

            for (var set = 0; set < _setCount; set++)
            {
                for (var i = 0; i < _itemsPerSet; i++)
                {
                    var itemI = version[set][i];
                    for (var j = 0; j < _itemsPerSet; j++)
                    {
                        var itemJ = version[set][j];
                        aggregateTwoWayCounts[itemI][itemJ] += _twoWayWeights[itemI][itemJ];
                    }

                    aggregateOneWayCounts[itemI] += _oneWayWeights[itemI];
                }
            }
        }

        /// <summary>
        /// Applies the same pair rule as AddOneWayAndJointToTotal to one set, using a version's
        /// working counts.
        /// </summary>
        private void AddTwoWay(int[] selectedItems, double[][] individualTwoWayCounts)
        {
            for (var i = 0; i < selectedItems.Length; i++)
            {
                var itemI = selectedItems[i];

                for (var j = 0; j < selectedItems.Length; j++)
                {
                    var itemJ = selectedItems[j];
                    individualTwoWayCounts[itemI][itemJ] += _twoWayWeights[itemI][itemJ];
                }
            }
        }

        /// <summary>
        /// Removes a whole rejected version from the working counts, set by set.
        /// </summary>
        private void SubtractDesign(int[][] version, double[] individualOneWayCounts, double[][] individualTwoWayCounts)
        {
            for (var k = 0; k < _setCount; k++)
            {
                SubtractTwoWay(version[k], individualTwoWayCounts);
                SubtractOneWay(version[k], individualOneWayCounts);
            }
        }

        private void SubtractOneWay(IList<int> selectedItems, double[] oneWayCountsCounts)
        {
            foreach (var item in selectedItems)
            {
                oneWayCountsCounts[item] -= _oneWayWeights[item];
            }
        }

        /// <summary>
        /// Removes a set's pair weights, skipping cells that are not positive so that zero cells
        /// stay at zero.
        /// </summary>
        private void SubtractTwoWay(IList<int> selectedItems, double[][] individualTwoWayCounts)
        {
            foreach (var itemI in selectedItems)
            {
                foreach (var itemJ in selectedItems)
                {
                    if (individualTwoWayCounts[itemI][itemJ] > 0)
                    {
                        individualTwoWayCounts[itemI][itemJ] -= _twoWayWeights[itemI][itemJ];
                    }
                }
            }
        }

        /// <summary>
        /// Called after each item is appended. It pairs the newest item with every selected item in
        /// both directions, so over a whole set each pair of distinct items is counted once per
        /// direction.
        /// </summary>
        private void UpdateTwoWay(double[][] twoWayCountsCounts, IList<int> selectedItems)
        {
            var currentItem = selectedItems.Last();
            foreach (var otherItem in selectedItems)
            {
                twoWayCountsCounts[currentItem][otherItem] += _twoWayWeights[currentItem][otherItem];
                twoWayCountsCounts[otherItem][currentItem] += _twoWayWeights[otherItem][currentItem];
            }
        }

        /// <summary>
        /// Active only when indeterminate designs are not permitted, and rejects a version whose
        /// sets do not connect every item. Consecutive rejections 1 to 499 also remove the
        /// version's counts, while later ones leave the counts in place as noise. More than
        /// MaxIndeterminateAttempts consecutive rejections fail the design, and the counter resets
        /// after any connected version.
        /// </summary>
        private bool PassesIndeterminateCheck(ref int indeterminateCount, int iteration, ParallelLoopState loopState, double[][] individualTwoWayCounts, int[][] version, double[] individualOneWayCounts)
        {
            if (!_permitIndeterminate)
            {
                if (!CheckConnectivity(version, iteration, loopState))
                {
                    indeterminateCount++;
                    if (indeterminateCount > MaxIndeterminateAttempts)
                    {
                        throw new MaxDiffDesignerException(MaxDiffDesignerExceptionType.MaxResetsForConnectivityReached);
                    }
                    if (indeterminateCount < MaxIndeterminateAttemptsToResetVersion)
                    {
                        SubtractDesign(version, individualOneWayCounts, individualTwoWayCounts);
                    }
                    return false;
                }
                indeterminateCount = 0;
            }
            return true;
        }

        /// <summary>
        /// Breadth-first search over items, where two items are linked when they share a set.
        /// connected doubles as the queue, starting from the first item of the first set, and every
        /// set containing a reached item adds its other items. Returns true only when all itemCount
        /// items are reached. Example: with 4 items and sets {0, 1} and {2, 3}, only 0 and 1 are
        /// reached, so the version is rejected. A timeout during the scan returns false.
        /// </summary>
        private bool CheckConnectivity(int[][] version, int iteration, ParallelLoopState loopState)
        {
            _cancellationToken.ThrowIfCancellationRequested();

            // Check to see if network is connected
            var connected = new int[_itemCount];
            var visited = new bool[_itemCount];
            var numConnected = 0;
            // Any start item would do, because sharing a set links items in both directions.
            connected[numConnected++] = version[0][0];
            visited[version[0][0]] = true;

            for (var i = 0; i < numConnected; i++)
            {
                for (var j = 0; j < _setCount; j++)
                {
                    for (var l = 0; l < _itemsPerSet; l++)
                    {
                        _cancellationToken.ThrowIfCancellationRequested();
                        if (HasTimedOut(iteration, loopState, MaxDiffTimeOutCheck.AttemptingCheckConnectivity))
                            return false;

                        if (connected[i] == version[j][l])
                        {
                            for (var k = 0; k < _itemsPerSet; k++)
                            {
                                var item = version[j][k];

                                if (!visited[item])
                                {
                                    visited[item] = true;
                                    connected[numConnected++] = item;
                                }

                                if (numConnected == _itemCount)
                                {
                                    break;
                                }
                            }
                        }

                        if (numConnected == _itemCount)
                        {
                            break;
                        }
                    }

                    if (numConnected == _itemCount)
                    {
                        break;
                    }
                }

                if (numConnected == _itemCount)
                {
                    break;
                }
            }

            return numConnected == _itemCount;
        }

        /// <summary>
        /// Rearranges the items of one set, version[iKey], across positions using running
        /// item-by-position counts. Items are taken in the random order key2, then stably reordered
        /// so that items whose position counts are most uneven (largest max minus min) choose
        /// first. Each item takes the free position where its own count is lowest, and the last
        /// item takes the remaining slot. Example: an item with counts [3, 1, 2] has a spread of 2
        /// and goes to position 1 if it is free.
        /// </summary>
        private void BalanceVertically(int[][] version, int[][] positionFrequencies, int iKey, int[] key2)
        {
            _cancellationToken.ThrowIfCancellationRequested();

            if (HasTimedOut(null, null, MaxDiffTimeOutCheck.BalanceVertically_StartBalancing))
                return;

            var key1 = new int[_itemsPerSet];

            for (var item = 0; item < _itemsPerSet; item++)
            {
                key1[item] = version[iKey][key2[item]];
            }

            var itemFr2 = new int[_itemsPerSet];

            for (var item = 0; item < _itemsPerSet; item++)
            {
                var ki = key1[item];
                int minFr = positionFrequencies[ki][0], maxFr = positionFrequencies[ki][0];
                for (var j = 1; j < _itemsPerSet; j++)
                {
                    minFr = Math.Min(minFr, positionFrequencies[ki][j]);
                    maxFr = Math.Max(maxFr, positionFrequencies[ki][j]);
                }

                itemFr2[item] = maxFr - minFr;
            }

            for (var i = 0; i < _itemsPerSet - 1; i++)
            {
                var maxFr = itemFr2[i];
                var maxFrItem = i;

                for (var j = i + 1; j < _itemsPerSet; j++)
                {
                    if (itemFr2[j] > maxFr)
                    {
                        maxFr = itemFr2[j];
                        maxFrItem = j;
                    }
                }

                // Moves the most uneven item to slot i by shifting the others right, keeping the
                // rest in their previous order.
                if (maxFrItem > i)
                {
                    var temp = key1[maxFrItem];

                    for (var m = maxFrItem; m > i; m--)
                    {
                        itemFr2[m] = itemFr2[m - 1];
                        key1[m] = key1[m - 1];
                    }

                    itemFr2[i] = maxFr;
                    key1[i] = temp;
                }
            }

            _cancellationToken.ThrowIfCancellationRequested();

            var constantKey2 = new bool[_itemsPerSet];

            for (var i = 0; i < _itemsPerSet - 1; i++)
            {
                var item = key1[i];
                int k, minFr;
                // If slot i is already taken, the search starts with no candidate; otherwise slot
                // i is the default, and only a strictly lower free count moves the item.
                if (constantKey2[i])
                {
                    k = 0;
                    minFr = int.MaxValue;
                }
                else
                {
                    k = i;
                    minFr = positionFrequencies[item][i];
                }

                for (var j = 0; j < _itemsPerSet; j++)
                {
                    if (positionFrequencies[item][j] < minFr && (constantKey2[j] == false))
                    {
                        minFr = positionFrequencies[item][j];
                        k = j;
                    }
                }
                // The chosen slot is marked as taken, so later items cannot claim it.
                version[iKey][k] = item;
                constantKey2[k] = true;
            }

            // place the remaining item in the free position
            for (var i = 0; i < _itemsPerSet; i++)
            {
                if (!constantKey2[i])
                {
                    version[iKey][i] = key1[_itemsPerSet - 1];
                    return;
                }
            }
        }

        /// <summary>
        /// For each version, tries swapping the order of every pair of sets and keeps a swap when
        /// CalculateHorizontalBalanceScore drops; a swap that does not help is undone. After a kept
        /// swap the scan restarts from the first set. A version is finished when no single swap
        /// lowers the score, or the run has timed out.
        /// </summary>
        private void BalanceHorizontally(int[][][] design)
        {
            _cancellationToken.ThrowIfCancellationRequested();

            if (HasTimedOut(null, null, MaxDiffTimeOutCheck.BalanceHorizontally_BeforeSwap))
                return;

            foreach (var set in design)
            {
                var stdDev = MaxDiffTestDesignHelper.CalculateHorizontalBalanceScore(set, _itemCount);
                for (var task = 0; task < set.Length; task++)
                {
                    for (var test = task + 1; test < set.Length; test++)
                    {
                        _cancellationToken.ThrowIfCancellationRequested();

                        if (HasTimedOut(null, null, MaxDiffTimeOutCheck.BalanceHorizontally_AfterSwap))
                            return;

                        SwapTasks(set, task, test);

                        var thisStdDev = MaxDiffTestDesignHelper.CalculateHorizontalBalanceScore(set, _itemCount);
                        if (thisStdDev < stdDev)
                        {
                            stdDev = thisStdDev;
                            // Setting task to -1, plus the loop increment, restarts the scan from
                            // set 0 after an accepted swap.
                            task = -1;
                            break;
                        }

                        SwapTasks(set, test, task);
                    }
                }
            }
        }

        private void SwapTasks(int[][] version, int taskIndex1, int taskIndex2)
        {
            var t = version[taskIndex1];
            version[taskIndex1] = version[taskIndex2];
            version[taskIndex2] = t;
        }

        /// <summary>
        /// Rewrites each task's index array in place with the caller's item numbers; with sorted
        /// items [4, 7, 10], index 2 becomes 10.
        /// </summary>
        private static void MapIndexesToItems(MaxDiffDesign design, IDictionary<int, int> indexToItem)
        {
            foreach (var version in design.Versions)
            {
                foreach (var task in version.Tasks)
                {
                    var items = task.Items;
                    for (var s = 0; s < items.Length; s++)
                    {
                        var index = items[s];
                        items[s] = indexToItem[index];
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites both items of each prohibition to zero-based indexes. The first unknown item
        /// stops the scan and reports the prohibition's position and whether it was the first (1)
        /// or second (2) item. A null prohibition list counts as success.
        /// </summary>
        private bool MapAndValidateProhibitions(MaxDiffExerciseInfo exerciseInfo, IDictionary<int, int> itemToIndex, out ValidationResult<MaxDiffDesignerResult> result)
        {
            if (exerciseInfo.Prohibitions != null)
            {
                for (var i = 0; i < exerciseInfo.Prohibitions.Count; i++)
                {
                    var prohibition = exerciseInfo.Prohibitions[i];
                    if (itemToIndex.TryGetValue(prohibition.FirstItem, out var firstIndex))
                    {
                        prohibition.FirstItem = firstIndex;
                    }
                    else
                    {
                        result = CreateFailedValidationResult(ValidationError.ProhibitionItemNotInItems, ValidationMessages.ProhibitionItemNotIncludedInItems(i, 1));
                        return false;
                    }

                    if (itemToIndex.TryGetValue(prohibition.SecondItem, out var secondIndex))
                    {
                        prohibition.SecondItem = secondIndex;
                    }
                    else
                    {
                        result = CreateFailedValidationResult(ValidationError.ProhibitionItemNotInItems, ValidationMessages.ProhibitionItemNotIncludedInItems(i, 2));
                        return false;
                    }
                }
            }
            result = null;
            return true;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is returned. The order is: null items,
        /// a repeated item, fewer than 3 items, fewer than 1 set, fewer than 2 items per set, more
        /// items per set than items, the iteration and version counts when given, the distinct-set
        /// limit, and the design time when given. The set count may not exceed the number of
        /// distinct sets; for example, 5 items in sets of 3 allow C(5, 3) = 10.
        /// </summary>
        private bool ValidateSettings(IList<int> items, int setCount, int itemsPerSet, int? iterationCount, int? versionCount, double? maxDesignTime, out ValidationResult<MaxDiffDesignerResult> result)
        {
            if (items == null)
            {
                result = CreateFailedValidationResult(ValidationError.ItemsMissing, "Items cannot be null.");
                return false;
            }

            var uniqueItems = new HashSet<int>();
            foreach (var item in items)
            {
                if (uniqueItems.Contains(item))
                {
                    result = CreateFailedValidationResult(ValidationError.ItemsNotUnique, ValidationMessages.ItemsNotUnique(item));
                    return false;
                }
                uniqueItems.Add(item);
            }

            if (items.Count < 3)
            {
                result = CreateFailedValidationResult(ValidationError.ItemCountTooLow, "Item count must be at least 3.");
                return false;
            }

            if (setCount < 1)
            {
                result = CreateFailedValidationResult(ValidationError.SetCountTooLow, "Set count must be at least 1.");
                return false;
            }

            if (itemsPerSet < 2)
            {
                result = CreateFailedValidationResult(ValidationError.ItemsPerSetTooLow, "Items per set must be at least 2.");
                return false;
            }

            if (items.Count < itemsPerSet)
            {
                result = CreateFailedValidationResult(ValidationError.ItemsPerSetGreaterThanItemCount, "Items per set cannot be greater than the item count.");
                return false;
            }

            if (iterationCount != null && iterationCount.Value < 1)
            {
                result = CreateFailedValidationResult(ValidationError.IterationCountTooLow, "Iteration count must be at least 1.");
                return false;
            }

            if (versionCount != null && versionCount.Value < 1)
            {
                result = CreateFailedValidationResult(ValidationError.VersionCountTooLow, "Version count must be at least 1.");
                return false;
            }

            var maximumNumberOfUniqueSets = BinomialCoefficient.Compute(items.Count, itemsPerSet);
            if (setCount > maximumNumberOfUniqueSets)
            {
                result = CreateFailedValidationResult(ValidationError.SetCountGreaterThanUniqueSets, ValidationMessages.SetCountGreaterThanUniqueSetsMessage(maximumNumberOfUniqueSets));
                return false;
            }

            if (maxDesignTime != null && maxDesignTime.Value < 0)
            {
                result = CreateFailedValidationResult(ValidationError.DesignTimeTooLow, "Maximum design time must be non-negative.");
                return false;
            }

            result = null;
            return true;
        }

        #region Helper methods

        /// <summary>
        /// Known designer errors get specific codes and messages, and any other error type falls
        /// back to the unknown-error result.
        /// </summary>
        private ValidationResult<MaxDiffDesignerResult> ExceptionToValidationResult(MaxDiffDesignerException ex)
        {
            switch (ex.ErrorType)
            {
                case MaxDiffDesignerExceptionType.MaxResetsForProhibitionsReached:
                    return CreateFailedValidationResult(ValidationError.MaxResetsForProhibitionsReached, "The design could not find enough designs that satisfy the prohibitions.");
                case MaxDiffDesignerExceptionType.MaxResetsForConnectivityReached:
                    return CreateFailedValidationResult(ValidationError.MaxResetsForConnectivityReached, "The design could not find enough designs that had connectivity.");
                case MaxDiffDesignerExceptionType.MaxDuplicatesAllowedReached:
                    return CreateFailedValidationResult(ValidationError.MaxDuplicatesAllowedReached, "Maximum duplicate sets allowed reached.");
                case MaxDiffDesignerExceptionType.RequestedPairsGreaterThanPossibilities:
                    return CreateFailedValidationResult(ValidationError.RequestedPairsGreaterThanPossibilities, "Requested number of pairs greater than possible number.");
                default:
                    return CreateFailedValidationResult(ValidationError.OtherEngineRuntime, "An unknown error has occurred.  Please contact Fabrikam Support.");
            }
        }

        /// <summary>
        /// Failures are returned as a result with Success false and the error details, never thrown
        /// as an exception.
        /// </summary>
        private ValidationResult<MaxDiffDesignerResult> CreateFailedValidationResult(ValidationError errorType, string errorMessage)
        {
            return new ValidationResult<MaxDiffDesignerResult>
            {
                Value = new MaxDiffDesignerResult
                {
                    Success = false,
                    ErrorType = errorType,
                    ErrorMessage = errorMessage
                }
            };
        }

        /// <summary>
        /// Five decimals make values that differ only by floating-point noise compare as equal, and
        /// the tie-breaking throughout relies on that.
        /// </summary>
        private double Round(double value)
        {
            return Math.Round(value, 5);
        }

        /// <summary>
        /// Determines if the design has timed out.  Returns true if it has, and marks the Designer as being 'timed out' so that all subsequent calls will return true.
        /// </summary>
        /// <param name="iteration">The design iteration</param>
        /// <param name="loopState">The ParallelLoopState to call .Stop() on time out.  If not a parallel section, send null.</param>
        /// <param name="timeOutCheck">Which type of timeout check this is, allowing more simple accounting.</param>
        private bool HasTimedOut(int? iteration, ParallelLoopState loopState, MaxDiffTimeOutCheck timeOutCheck)
        {
            // Iteration 0 never times out on essential steps, so at least one iteration always
            // builds complete versions and there is a design to return. Calls from outside the
            // parallel loop pass null and get no exemption.
            if (iteration == 0 && IsEssentialStep(timeOutCheck))
                return false;

            // Once latched, every later check reports a timeout without asking the service again.
            if (_hasTimedOut)
                return true;

            if (_maxDiffDesignerTimeOut?.HasTimedOut(iteration, timeOutCheck) == true)
            {
                _hasTimedOut = true;
                // Stop prevents new iterations from starting; running ones see the latch at their
                // next check.
                loopState?.Stop();
            }

            return _hasTimedOut;
        }

        /// <summary>
        /// Essential steps are the check kinds ordered at or before Pairwise_VersionStarted in the
        /// enum, plus the connectivity check, so reordering MaxDiffTimeOutCheck changes which steps
        /// are exempt.
        /// </summary>
        private bool IsEssentialStep(MaxDiffTimeOutCheck timeOutCheck)
        {
            if (timeOutCheck <= MaxDiffTimeOutCheck.Pairwise_VersionStarted ||
                timeOutCheck == MaxDiffTimeOutCheck.AttemptingCheckConnectivity)
                return true;

            return false;
        }

        #endregion
    }
}
