using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.BoxPlots;
using BRASATEC.Analysis.Conjoint.Abstractions;
using BRASATEC.Analysis.Histograms;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Analysis.Simulation.Conjoint.Core
{
    public partial class ScenarioAnalysis
    {
        /// <summary>
        /// For one bootstrap sample and one segment, this draws competitive sets and appends a WTP
        /// tuple to resultsCache for each cell in wtpCells that yields one. Drawing ends when every
        /// cell holds competitiveSets accepted values, when faults reach faultLimit, or at
        /// maximumDraws.
        /// </summary>
        private async Task GenerateWtpSampleForSegmentAsync(int sample, ScenarioOptionValue[][] scenarioOptionValues, List<int> wtpTestAttributes,
            string segmentLabel,
            List<(int sample, string segmentLabel, int wtpTestAttribute, double referenceLevel, double enhancedLevel, double wtpValue, bool isExtrapolated)> resultsCache, double[] referenceLevels,
            int[] leastPreferredLevelInfo, Func<int, int> abs, (int attribute, double level)[] wtpCells,
            int maximumDraws, int competitiveSets, int faultLimit, bool topUpRejectedDraws, DateTime startTime)
        {
            Trace.WriteLine($"Beginning sample {sample + 1}, segment {segmentLabel}...");
            _cancellationToken.ThrowIfCancellationRequested();

            // An empty segment adds nothing to resultsCache, not even the NaN padding at the end.
            if (!this._segmentMembership.ContainsAnyMembers(segmentLabel))
            {
                // this segment isn't a member of our universe -- likely no respondents or a file with no response variables
                return;
            }

            IBootstrapSampleProvider utilitySampleProvider = this.wtpSettings.UseBootstrapSamples
                ? (IBootstrapSampleProvider)new BootstrapSampleProvider(_utilityProvider)
                : new PassthroughSampleProvider(_utilityProvider);


            // The seed is the WTP seed plus this sample's seed, so a rerun with the same settings
            // draws the same sample for this segment.
            utilitySampleProvider.GenerateSample(
                this.wtpSettings.RandomSeed + this.bootstrapSampleRandomSeeds[sample],
                this._segmentMembership.GetSegmentMembers(segmentLabel));

            var simulator = new Simulator(_exercise, utilitySampleProvider, _simulatorConfiguration);

            var simulationMethod = SimulationMethodFactory.Create(
                _scenario.Settings.SimulationMethod,
                _exercise,
                _attributeModel,
                _scenario.IncludeNoneOption,
                this._scenario.Settings);

            // Cells are keyed by (attribute, level) with a double level, so tested levels must
            // equal the wtpCells values exactly. A level absent from wtpCells is never tested,
            // because NeedsMoreDraws returns false for it.
            var acceptedPerCell = wtpCells.ToDictionary(x => x, _ => 0);
            var faults = 0;
            var anyRandomComponents = false;

            bool NeedsMoreDraws(int attribute, double level) =>
                acceptedPerCell.TryGetValue((attribute, level), out var accepted) && accepted < competitiveSets;


            // Drawing stops only once at least competitiveSets draws are made. Example:
            // competitiveSets 100 and faultLimit 20 with 20 faults by draw 60 still runs until
            // draw 100 before the fault limit ends the loop. maximumDraws caps the loop in every
            // case.
            for (var drawsCompleted = 0; drawsCompleted < maximumDraws; drawsCompleted++)
            {
                // stop when everything is full or too many draws were discarded
                if (drawsCompleted >= competitiveSets && (faults >= faultLimit || wtpCells.All(x => acceptedPerCell[x] >= competitiveSets)))
                {
                    Trace.WriteLine($"Stopping after {drawsCompleted} draws with {faults} discarded.");
                    break;
                }


                // A fresh generator per draw, seeded from the sample seed and abs(drawsCompleted),
                // makes draw n the same on every run, whatever happened in earlier draws.
                var rng = new Random(this.wtpSettings.RandomSeed
                                     + this.bootstrapSampleRandomSeeds[sample]
                                     + abs(drawsCompleted));

                Trace.WriteLine($"Beginning sample {sample + 1}, segment {segmentLabel}, set {drawsCompleted + 1}...");
                _cancellationToken.ThrowIfCancellationRequested();

                // This counts every draw, including ones discarded or that fill no cell.
                Interlocked.Increment(ref this.actualSamplingDraws);

                // generate a competitive set
                var invalidSet = false;
                var (wtpCompetitiveSet, hasRandomComponents) = GenerateWtpCompetitiveSet(
                    scenarioOptionValues,
                    wtpTestAttributes,
                    leastPreferredLevelInfo,
                    rng);

                foreach (var wtpTestAttribute in wtpTestAttributes)
                {
                    Trace.WriteLine($"Testing attribute {wtpTestAttribute + 1}");
                    _cancellationToken.ThrowIfCancellationRequested();

                    // find the levels of the attribute we need to test; because we could be
                    // using a subset of the scenario set, each attribute may need a different
                    // subset of its levels, so we need to check on a level-by-level basis
                    if (!wtpCells.Any(x => x.attribute == wtpTestAttribute)) continue;

                    // the reference competitive set has the WTP attribute at its reference (pivot)
                    // level; the target price attribute is found by matching the WTP product's reference
                    // price value against each active price-attribute level; generated using the
                    // rolling wtpCompetitiveSet array so each test level draws on the same set
                    var referenceCompetitiveSet = wtpCompetitiveSet.Copy();
                    // Row 0 is always the WTP product, and only its tested attribute changes here.
                    referenceCompetitiveSet[0][wtpTestAttribute] = referenceLevels[wtpTestAttribute];
                    // The alternative-specific rules run after the level is set so dependent
                    // attributes follow it, and the prohibition check then sees the adjusted set.
                    _alternativeSpecificModifier(ref referenceCompetitiveSet);
                    if (this._designConstraintsManager.AnyProhibited(referenceCompetitiveSet).Any())
                    {
                        // With prohibitions excluded, this attribute is skipped for the draw:
                        // nothing is cached and no fault is counted. Otherwise the set is
                        // simulated anyway and the run is flagged as including prohibited
                        // combinations.
                        if (this._designConstraintsManager.ExcludeProhibitionsFromSearch)
                            continue;
                        
                        this.includesProhibitedCombinations = true;
                    }

                    Trace.WriteLine(
                        "The reference competitive set (wtp product is first row):");

                    foreach (var row in referenceCompetitiveSet)
                    {
                        Trace.WriteLine(string.Join(",", row));
                    }

                    var priceAttribute = -1;

                    // A price attribute is the target when its value in row 0 is the same before
                    // and after the reference level and the alternative-specific rules are
                    // applied. If there is none, this throws. If there is exactly one, it is used.
                    // If there are several, the first WtpAltSpecTargetPrices record whose level
                    // value equals row 0's value for its attribute decides, and if no record
                    // matches, this throws.
                    var matches = _priceAttributes.Count(x => wtpCompetitiveSet[0][x] == referenceCompetitiveSet[0][x]);
                    if (matches == 0)
                    {
                        throw new Exception("The WTP product with its reference level does not have any active price attributes.");
                    }
                    else if (matches == 1)
                    {
                        priceAttribute =
                            _priceAttributes.First(x => wtpCompetitiveSet[0][x] == referenceCompetitiveSet[0][x]);
                    }
                    else
                    {
                        var found = false;
                        if (this.wtpSettings.WtpAltSpecTargetPrices != null)
                        {
                            for (int i = 0; i < this.wtpSettings.WtpAltSpecTargetPrices.Length && !found; i++)
                            {
                                var record = this.wtpSettings.WtpAltSpecTargetPrices[i];
                                // record.Level is a level index into the attribute model, and its
                                // Value is compared with the set's value.
                                var value = _attributeModel[record.Attribute][record.Level].Value;
                                if (referenceCompetitiveSet[0][record.Attribute] == value)
                                {
                                    found = true;
                                    priceAttribute = record.TargetPriceAttribute;
                                }
                            }
                        }

                        if (!found)
                        {
                            throw new Exception("The WTP product with its reference level matches multiple potential price attributes. Please check the scenario and any alternative-specific rules.");
                        }
                    }

                    Trace.WriteLine(
                        $"The reference target price attribute is {priceAttribute + 1}");

                    // This is read after the rules ran, so it is the price the reference product
                    // actually carries.
                    var referencePriceValue = referenceCompetitiveSet[0][priceAttribute];

                    // sort the competitive set options here, rather than in scenarioOptionValues,
                    // because we need to preserve that order for the simulation counts
                    var sortedPriceValues = scenarioOptionValues[0][priceAttribute].Values?.OrderBy(x => x).ToArray()
                                            ?? new[] {scenarioOptionValues[0][priceAttribute].Value.Value};

                    Trace.WriteLine(
                        $"The reference price value is {referencePriceValue}");
                    var referenceOutput = await simulator.SimulateAsync(
                        referenceCompetitiveSet,
                        _scenario.IncludeNoneOption,
                        _exponent,
                        simulationMethod,
                        _segmentationProvider,
                        _weightingProvider,
                        false,
                        _nettedShareInfo,
                        cancellationToken: _cancellationToken).ConfigureAwait(false);

                    if (referenceOutput.ResultStatus == BRASATEC.Shared.OperationResult.OperationResultStatus.Error)
                    {
                        throw new Exception(referenceOutput.ErrorMessage);
                    }

                    _cancellationToken.ThrowIfCancellationRequested();

                    // This is the share of row 0, the WTP product, in this segment; the simulator
                    // output must hold an entry under segmentLabel.
                    var referenceShare = referenceOutput.SharesBySegment[segmentLabel].Shares[0];

                    Trace.WriteLine($"The reference share is {referenceShare}");

                    // Only the first reference output's SummaryInfo is kept, and later ones are
                    // ignored.
                    lock (this.summaryInfoLock)
                    {
                        // the summary info format is "global" and not affected by the tested attribute
                        if (this.summaryInfo == null)
                        {
                            this.summaryInfo = referenceOutput.SummaryInfo;
                        }
                    }

                    // we need to do something for each level we're testing
                    foreach (var wtpTestedLevel in scenarioOptionValues[0][wtpTestAttribute].Values
                        .Except(new[] {referenceLevels[wtpTestAttribute]}))
                    {
                        Trace.WriteLine(
                            $"Testing enhanced value {wtpTestedLevel}");
                        _cancellationToken.ThrowIfCancellationRequested();

                        // Except also drops duplicate values, so each level is tried once per
                        // draw. Cells already holding competitiveSets values are skipped and cost
                        // no further simulations.
                        if (!NeedsMoreDraws(wtpTestAttribute, wtpTestedLevel)) continue;
                        var datasetWithEnhancedValue = wtpCompetitiveSet.Copy();
                        datasetWithEnhancedValue[0][wtpTestAttribute] = wtpTestedLevel;
                        _alternativeSpecificModifier(ref datasetWithEnhancedValue);
                        if (_designConstraintsManager.AnyProhibited(datasetWithEnhancedValue).Any())
                        {
                            if (this._designConstraintsManager.ExcludeProhibitionsFromSearch)
                                continue;
                            
                            this.includesProhibitedCombinations = true;
                        }

                        Trace.WriteLine(
                            "The enhanced competitive set (wtp product is first row):");
                        foreach (var row in datasetWithEnhancedValue)
                        {
                            Trace.WriteLine(string.Join(",", row));
                        }

                        // find the equalization price of the reference product to get the enhanced price level
                        var (referenceEnhancedValue, isExtrapolated) = await 
                            this.FindWtpEqualizationPriceAsync(
                                datasetWithEnhancedValue, referenceShare,
                                segmentLabel, simulator, simulationMethod)
                            .ConfigureAwait(false);

                        Trace.WriteLine($"The enhanced price value is {referenceEnhancedValue}, isExtrapolated = {isExtrapolated}");
                        // The equalization price is the price at which the enhanced product
                        // regains the reference share. WTP is how far it exceeds the reference
                        // price. Example: a reference price of 10 and an equalization price of
                        // 13.5 give a WTP of 3.5.
                        if (!isExtrapolated)
                        {
                            // if the equalization price is not extrapolated, then calculate and cache the WTP
                            // as long as result is not extrapolated we will allow it to be cached
                            double wtpValue = referenceEnhancedValue - referencePriceValue;

                            resultsCache.Add((sample, segmentLabel, wtpTestAttribute, referenceLevels[wtpTestAttribute], wtpTestedLevel,
                                wtpValue, isExtrapolated));
                            // A cell's count rises only when a value is cached, so skipped or
                            // discarded tests leave the cell short and drawing goes on.
                            acceptedPerCell[(wtpTestAttribute, wtpTestedLevel)]++;

                            Trace.WriteLine(
                                $"The wtp value is {wtpValue} based on an enhanced price value of {referenceEnhancedValue} and a reference price value of {referencePriceValue}");

                            continue;
                        }

                        // Discarding counts the whole draw as one fault, however many levels
                        // extrapolate. Values already cached from this draw stay, and the
                        // remaining levels are still tested.
                        if (this.wtpSettings.ExtrapolationStrategy == WtpExtrapolationStrategy.DiscardSimulation)
                        {
                            // if the equalization price is extrapolated and we're discarding the simulation,
                            // then mark as such and immeduately continue
                            invalidSet = true;

                            Trace.WriteLine("The equalization price is extrapolated, so the draw is being rejected");
                            
                            continue;
                        }

                        // Kept values carry isExtrapolated = true so they can be told apart later.
                        if (this.wtpSettings.ExtrapolationStrategy == WtpExtrapolationStrategy.AllowExtrapolation)
                        {
                            // if the equalization price is extrapolated and we're keeping the simulation, 
                            // then add the WTP value to the results such as it is
                            double wtpValue = referenceEnhancedValue - referencePriceValue;

                            resultsCache.Add((sample, segmentLabel, wtpTestAttribute, referenceLevels[wtpTestAttribute], wtpTestedLevel,
                                wtpValue, isExtrapolated));
                            acceptedPerCell[(wtpTestAttribute, wtpTestedLevel)]++;

                            Trace.WriteLine(
                                $"The wtp value is {wtpValue} based on an extrapolated enhanced price value of {referenceEnhancedValue} and a reference price value of {referencePriceValue}");

                            continue;
                        }

                        // if the equalization price is extrapolated and we're stepping back for a better value,
                        //  then use that until we find something - or don't; some things just don't have a value

                        // build a list of price values to try
                        var testPriceValues = new List<double>();

                        // if we can use the zero level (and we probably can), try that first
                        if (!_exercise.IsConditionalPriceAttribute(priceAttribute))
                            testPriceValues.Add(_attributeModel[priceAttribute].GetLevelValues(false).Min());

                        // then add any other price values lower than the
                        // current equalization price value
                        testPriceValues.AddRange(sortedPriceValues
                            .Where(x => x < referencePriceValue));

                        // Any other strategy steps back. The candidates are the price attribute's
                        // lowest level value (unless the attribute is conditional) plus the
                        // scenario prices below the reference price. If no candidate differs from
                        // the reference price, the extrapolated value is recorded as is.
                        if (testPriceValues.Except(new[] {referencePriceValue}).Any())
                        {
                            // double.Epsilon marks that no candidate was simulated. If every
                            // candidate is skipped as prohibited, nothing is cached for this cell
                            // in this draw and no fault is counted.
                            var lastPrice = double.Epsilon;
                            var lastExtrapolatedPrice = double.Epsilon;
                            var finalExtrapolationResult = false;

                            Trace.WriteLine(
                                "Trying to find unextrapolated wtp by stepping backwards, using new price values " +
                                string.Join(",", testPriceValues.Distinct().OrderByDescending(x => x)));

                            // Candidates are tried highest first, so the accepted price is the
                            // closest one below the reference price.
                            foreach (var testPriceValue in testPriceValues.Distinct()
                                .OrderByDescending(x => x))
                            {
                                Trace.WriteLine(
                                    $"Trying new reference price value of {testPriceValue}");
                                _cancellationToken.ThrowIfCancellationRequested();

                                var referenceCompetitiveSetWithEnhancedPriceValue =
                                    wtpCompetitiveSet.Copy();
                                referenceCompetitiveSetWithEnhancedPriceValue[0][wtpTestAttribute] =
                                    referenceLevels[wtpTestAttribute];
                                // The reference product keeps its reference level but takes the
                                // lower price, and its share becomes the new target.
                                referenceCompetitiveSetWithEnhancedPriceValue[0][priceAttribute] = testPriceValue;
                                _alternativeSpecificModifier(ref referenceCompetitiveSetWithEnhancedPriceValue);
                                if (this._designConstraintsManager.AnyProhibited(referenceCompetitiveSetWithEnhancedPriceValue).Any())
                                {
                                    if (this._designConstraintsManager.ExcludeProhibitionsFromSearch)
                                        continue;
                                    
                                    this.includesProhibitedCombinations = true;
                                }

                                Trace.WriteLine(
                                    "The new reference competitive set (wtp product is first row):");
                                foreach (var row in
                                    referenceCompetitiveSetWithEnhancedPriceValue)
                                {
                                    Trace.WriteLine(string.Join(",", row));
                                }

                                var referenceOutput2 =
                                    await simulator.SimulateAsync(
                                        referenceCompetitiveSetWithEnhancedPriceValue,
                                        _scenario.IncludeNoneOption,
                                        _exponent,
                                        simulationMethod,
                                        _segmentationProvider,
                                        _weightingProvider,
                                        false,
                                        _nettedShareInfo,
                                        cancellationToken: _cancellationToken).ConfigureAwait(false);

                                if (referenceOutput2.ResultStatus == BRASATEC.Shared.OperationResult.OperationResultStatus.Error)
                                {
                                    throw new Exception(referenceOutput2.ErrorMessage);
                                }

                                _cancellationToken.ThrowIfCancellationRequested();

                                var referenceShare2 = referenceOutput2.SharesBySegment[segmentLabel].Shares[0];

                                var datasetWithEnhancedValueWithCurrentEnhancedPriceValue =
                                    wtpCompetitiveSet.Copy();
                                datasetWithEnhancedValueWithCurrentEnhancedPriceValue[0][wtpTestAttribute] =
                                    wtpTestedLevel;
                                datasetWithEnhancedValueWithCurrentEnhancedPriceValue[0][priceAttribute] =
                                    testPriceValue;
                                _alternativeSpecificModifier(ref datasetWithEnhancedValueWithCurrentEnhancedPriceValue);
                                if (this._designConstraintsManager.AnyProhibited(datasetWithEnhancedValueWithCurrentEnhancedPriceValue).Any())
                                {
                                    if (this._designConstraintsManager.ExcludeProhibitionsFromSearch)
                                        continue;
                                    
                                    this.includesProhibitedCombinations = true;
                                }

                                Trace.WriteLine(
                                    "The new enhanced competitive set (wtp product is first row):");
                                foreach (var row in datasetWithEnhancedValueWithCurrentEnhancedPriceValue)
                                {
                                    Trace.WriteLine(string.Join(",", row));
                                }

                                (referenceEnhancedValue, finalExtrapolationResult) = await 
                                    this.FindWtpEqualizationPriceAsync(
                                        datasetWithEnhancedValueWithCurrentEnhancedPriceValue,
                                        referenceShare2, segmentLabel, simulator, simulationMethod)
                                    .ConfigureAwait(false);

                                // These are kept even when extrapolated. If no candidate succeeds,
                                // the result for the last candidate simulated (the lowest price)
                                // is cached with isExtrapolated = true.
                                lastExtrapolatedPrice = referenceEnhancedValue;
                                lastPrice = testPriceValue;

                                if (!finalExtrapolationResult)
                                {
                                    Trace.WriteLine(
                                        "The new enhanced price value is not extrapolated!");
                                    break; // break at the final good value
                                }
                            }

                            if (lastExtrapolatedPrice != double.Epsilon)
                            {
                                // Example: a stepped-back price of 8 and an equalization price of
                                // 11 give a WTP of 3.
                                double wtpValue = lastExtrapolatedPrice - lastPrice;

                                resultsCache.Add((sample, segmentLabel, wtpTestAttribute, referenceLevels[wtpTestAttribute],
                                    wtpTestedLevel, wtpValue, finalExtrapolationResult));
                                acceptedPerCell[(wtpTestAttribute, wtpTestedLevel)]++;

                                Trace.WriteLine(
                                    $"The wtp value is {wtpValue} based on an enhanced price value of {lastExtrapolatedPrice} and a reference price value of {lastPrice}; isExtrapolated = {finalExtrapolationResult}");
                            }
                        }
                        else
                        {
                            // we get here if it was an extrapolated WTP with only one possible price value -- just record that
                            double wtpValue = referenceEnhancedValue - referencePriceValue;

                            resultsCache.Add((sample, segmentLabel, wtpTestAttribute, referenceLevels[wtpTestAttribute], wtpTestedLevel,
                                wtpValue, isExtrapolated));
                            acceptedPerCell[(wtpTestAttribute, wtpTestedLevel)]++;

                            Trace.WriteLine(
                                $"The wtp value is {wtpValue} based on an enhanced price value of {referenceEnhancedValue} and a reference price value of {referencePriceValue}");
                        }
                    }
                }

                // At most one fault is counted per draw.
                if (invalidSet)
                {
                    faults += 1;
                }

                anyRandomComponents |= hasRandomComponents;

                // A draw without random components ends the loop. If that is the first draw, each
                // cell holds at most one value and the NaN padding below is skipped, because
                // anyRandomComponents stays false.
                if (!hasRandomComponents)
                {
                    // if there are no random components in the utilities, then
                    // we're sampling from a distribution with a single point value,
                    // so we don't need to bother with additional sampling
                    Trace.WriteLine("There are no random components, so we're breaking out of the set loop");
                    break;
                }

                // report progress
                if (this.wtpSettings.UseBootstrapSamples == false && _progress != null)
                {
                    if (this.segmentLabels.Count > 1)
                    {
                        Interlocked.Increment(ref this.completed);
                        var nonEmptySegmentCount = this.segmentLabels.Count(l => this._segmentMembership.ContainsAnyMembers(l));
                        var totalSets = competitiveSets * nonEmptySegmentCount;
                        // Example: with 3 non-empty segments, completed 7 gives set 2 of
                        // competitiveSets, and the fraction is completed over competitiveSets × 3.
                        var setsDone = Math.Max(1, (this.completed) / nonEmptySegmentCount);
                        var elapsed = DateTime.Now - startTime;
                        var progressValue = (double) this.completed / totalSets;
                        if (elapsed.TotalSeconds > 10)
                        {
                            // The estimate assumes the average rate so far holds: 50 draws in 20 s
                            // is 2.5 per second, so 250 left take 100 s. No estimate is shown
                            // before 10 seconds have elapsed.
                            var progressRate = this.completed / elapsed.TotalSeconds;
                            var remaining = (totalSets - this.completed) / progressRate;
                            _progress.Report(new ProgressUpdate(progressValue,
                                $"Completed set {setsDone}/{competitiveSets}, {elapsed.ToFriendlyTimeString()} elapsed, {TimeSpan.FromSeconds(remaining).ToFriendlyTimeString()} remaining"));
                        }
                        else
                        {
                            _progress.Report(new ProgressUpdate(progressValue,
                                $"Completed set {setsDone}/{competitiveSets}"));
                        }
                    }
                    else
                    {
                        Interlocked.Increment(ref this.completed);
                        var elapsed = DateTime.Now - startTime;
                        var progressValue = (double) this.completed / competitiveSets;
                        if (elapsed.TotalSeconds > 10)
                        {
                            var progressRate = this.completed / elapsed.TotalSeconds;
                            var remaining = (competitiveSets - this.completed) / progressRate;
                            _progress.Report(new ProgressUpdate(progressValue,
                                $"Completed set {this.completed}/{competitiveSets}, {elapsed.ToFriendlyTimeString()} elapsed, {TimeSpan.FromSeconds(remaining).ToFriendlyTimeString()} remaining"));
                        }
                        else
                        {
                            _progress.Report(new ProgressUpdate(progressValue,
                                $"Completed set {this.completed}/{competitiveSets}"));
                        }
                    }
                }
            } // end foreach competitive set

            // If we're going to be topping up our simulation count in each
            // segment, then we need to pre-populate the cache with NaN values.
            // We use NaN (rather than 0) here so users can differentiate "no result" from a
            // "sampled 0 value". If we're not going to be topping up, then
            // we don't need to bother with this -- one way or another, the
            // number of results will match.
            if (topUpRejectedDraws && anyRandomComponents)
            {
                // Each cell with at least one accepted value is padded with NaN up to
                // competitiveSets; e.g. 93 accepted of 100 wanted adds 7 rows. Cells with none
                // stay empty. Padding rows carry isExtrapolated = false.
                foreach (var (attribute, level) in wtpCells)
                {
                    var samples = acceptedPerCell[(attribute, level)];
                    if (samples <= 0) continue; // we didn't find anything
                    for (var i = samples; i < competitiveSets; i++)
                    {
                        resultsCache.Add((sample, segmentLabel, attribute, referenceLevels[attribute], level,
                            double.NaN, false));
                    }
                }
            }
        }
    }
}
