/*
 * Runs a MaxDiff simulation for one scenario and returns the result instead of throwing. It checks
 * the scenario, loads segment labels and respondent ids, and picks a first-choice or
 * share-of-preference method. It then processes respondents in parallel: each one gets its
 * utilities for the included items, a weight and its segment flags. Under one shared lock, each
 * respondent's shares are recorded individually and added, weighted, to the bucket of every
 * segment it belongs to. Once all respondents finish, it adds warnings about missing weights and
 * one share set per segment label.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Weighting;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Simulator
{
    public class MaxDiffSimulator
    {
        private readonly IMaxDiffExerciseInfo _exerciseInfo;
        private readonly IMaxDiffUtilityProvider _utilityProvider;
        private readonly ISegmentationProvider _segmentationProvider;
        private readonly IRespondentWeightingProvider _weightingProvider;
        private readonly IMaxDiffSimulatorConfiguration _simulatorConfiguration;
            
        public MaxDiffSimulator(IMaxDiffExerciseInfo exerciseInfo, IMaxDiffUtilityProvider utilityProvider, ISegmentationProvider segmentationProvider, IRespondentWeightingProvider weightingProvider, IMaxDiffSimulatorConfiguration simulatorConfiguration)
        {
            _exerciseInfo = exerciseInfo ?? throw new ArgumentNullException(nameof(exerciseInfo));
            _utilityProvider = utilityProvider ?? throw new ArgumentNullException(nameof(utilityProvider));
            _segmentationProvider = segmentationProvider ?? throw new ArgumentNullException(nameof(segmentationProvider));
            _weightingProvider = weightingProvider ?? throw new ArgumentNullException(nameof(weightingProvider));
            _simulatorConfiguration = simulatorConfiguration ?? throw new ArgumentNullException(nameof(simulatorConfiguration));
        }

        /// <summary>
        /// Any exception, including the scenario checks and an unsupported method, becomes a
        /// Failure result carrying its message, and cancellation becomes a Canceled result, so
        /// callers inspect the returned status rather than catching.
        /// </summary>
        public async Task<MaxDiffSimulationResult> Simulate(IMaxDiffSimulationScenario scenario, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            try
            {
                if (scenario == null)
                    throw new Exception("The Simulator run must have a scenario.");

                if (scenario.IncludedItems == null || scenario.IncludedItems.Count < 1)
                    throw new Exception("Number of items included in the Simulator run must be greater than zero.");

                var segmentLabels = await _segmentationProvider.GetSegmentLabelsAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

                var simulationResult = new MaxDiffSimulationResult(segmentLabels: segmentLabels);

                ISimulationMethod simulationMethod;
                // An unknown method value throws NotSupportedException, which the outer catch
                // turns into a Failure result.
                switch (scenario.SimulationMethod)
                {
                    case MaxDiffSimulationMethod.FirstChoice: simulationMethod = new FirstChoiceSimulationMethod(); break;
                    case MaxDiffSimulationMethod.ShareOfPreference: simulationMethod = new ShareOfPreferenceSimulationMethod(); break;
                    default: throw new NotSupportedException();
                }


                // Bucket s pairs with segmentLabels[s] and with element s of the flag array from
                // GetRespSegmentsAsync, and each bucket is sized to the number of included items.
                var segmentBuckets = new MaxDiffSimulationShareInfo[segmentLabels.Count];
                for (var s = 0; s < segmentLabels.Count; s++)
                    segmentBuckets[s] = new MaxDiffSimulationShareInfo(scenario.IncludedItems.Count);

                // Get resondent ids
                var respondentIds = (await _utilityProvider.GetRespondentIdsAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false)).AsArray();
                var respCount = respondentIds.Length;

                // Prohibited pairs among the included items only add a warning, and the run still
                // goes ahead.
                if (_exerciseInfo.IncludesProhibitedCombinations(scenario.IncludedItems))
                    simulationResult.AddWarning("Warning: One or more of the included items have a prohibition with another included item.");

                var dtStart = DateTime.Now;

                var respondentsWithoutWeights = new List<string>();

                // Guards the state the parallel bodies share: respondentsWithoutWeights,
                // simulationResult and segmentBuckets.
                var lockObj = new object();

                int completed = 0;

                // Calls the body once per respondent index, passing the configured
                // MaxDegreeOfParallelism, and gives each call the token c for its own awaits.
                await ParallelChannelsAsync.ForAsync(0, respCount, _simulatorConfiguration.MaxDegreeOfParallelism, cancellationToken, async (r, c) =>
                {
                    var respondentId = respondentIds[r];

                    var (respWeight, utilities) = await _utilityProvider.GetUtilitiesForItems(respondentId, scenario.IncludedItems, false, c).ConfigureAwait(continueOnCapturedContext: false);

                    // Starts from the weight returned with the utilities, which is kept as is when
                    // the weighting provider is UtilityRunRespondentWeighting. Otherwise a
                    // provider weight replaces it, and a missing one leaves it unchanged while the
                    // respondent id is recorded for the warning below.
                    double weight = respWeight;

                    if (!(_weightingProvider is UtilityRunRespondentWeighting))
                    {
                        var w = await _weightingProvider.GetWeightAsync(respondentId, c).ConfigureAwait(continueOnCapturedContext: false);

                        if (w.HasValue)
                            weight = w.Value;
                        else
                            lock (lockObj)
                                respondentsWithoutWeights.Add(respondentId);
                    }

                    // A negative weight aborts the whole run as a Failure result, while a weight
                    // of zero is accepted.
                    if (weight < 0)
                        throw new Exception($"Respondent '{respondentId}' has a weight less than zero ({weight}). Negative weights are not allowed.");

                    var segsForRespondent = await _segmentationProvider.GetRespSegmentsAsync(respondentId, c).ConfigureAwait(continueOnCapturedContext: false);

                    // GetShares runs inside the lock along with the updates, so the single
                    // simulationMethod instance is used by one respondent at a time. A respondent
                    // is added to every segment whose flag is true, which may be several segments
                    // or none.
                    lock (lockObj)
                    {
                        var shares = simulationMethod.GetShares(utilities);

                        simulationResult.AddIndividual(respondentId, segsForRespondent, shares);

                        for (var s = 0; s < segsForRespondent.Length; s++)
                            if (segsForRespondent[s])
                                segmentBuckets[s].Add(shares, weight);
                    }

                    if (progress != null)
                    {
                        Interlocked.Increment(ref completed);

                        // Only include a time estimate once the simulation has run longer than 10 seconds
                        TimeSpan ts = DateTime.Now - dtStart;
                        // For example, after 20 seconds with completed at 99 and respCount at
                        // 1000, ssps = 100 / 20 = 5 and tr = 901 / 5 = 180.2 seconds.
                        if (ts.TotalSeconds > 10)
                        {
                            // estimate of simulation speed expressed as simulations per second
                            var ssps = (completed + 1) / ts.TotalSeconds;
                            // estimate of time remaining expressed as seconds remaining
                            var tr = (respCount - completed) / ssps;

                            progress.Report(new ProgressUpdate(completed / (double)respCount, $"Respondent {completed}/{respCount}, {TimeSpan.FromSeconds(tr).ToFriendlyTimeString()} remaining"));
                        }
                        else
                            progress.Report(new ProgressUpdate(completed / (double)respCount, $"Respondent {completed}/{respCount}"));

                        await Task.Delay(1).ConfigureAwait(continueOnCapturedContext: false); // 1 millisecond
                    }
                }).ConfigureAwait(continueOnCapturedContext: false);
                
                // One respondent without a weight is named in the warning, and two or more are
                // reported only as a count.
                if (respondentsWithoutWeights.Count == 1)
                    simulationResult.AddWarning($"Warning: Respondent '{respondentsWithoutWeights.First()}' does not have a specified respondent weight, and a default of 1.0 has been used.");
                else if (respondentsWithoutWeights.Count > 1)
                    simulationResult.AddWarning($"Warning: {respondentsWithoutWeights.Count} respondents do not have a specified respondent weight, and a default of 1.0 has been used for those respondents.");


                // Segment shares are added in label order, and only after every respondent has
                // finished, so each bucket holds its full weighted totals.
                for (var s = 0; s < segmentLabels.Count; s++)
                    simulationResult.AddShares(segmentLabels[s], segmentBuckets[s]);

                return simulationResult;
            }
            catch (OperationCanceledException)
            {
                // Don't throw message if operation has canceled by the user.
                return new MaxDiffSimulationResult(BRASATEC.Shared.OperationResult.OperationResultStatus.Canceled);
            }
            catch (Exception ex)
            {
                // The trace gets the stack trace as well, while the returned result carries only
                // the message.
                Trace.WriteLine(ex.Message + "\n" + ex.StackTrace);

                return new MaxDiffSimulationResult(BRASATEC.Shared.OperationResult.OperationResultStatus.Failure, ex.Message);
            }
        }
    }
}
