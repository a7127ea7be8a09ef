/*
 * Runs conjoint share simulations, turning a table of product options (one row per option, one raw
 * level value per attribute) into predicted shares. The constructor merges the exercise's
 * attribute info with the utility provider's model and picks a conditional-price handler. Each
 * SimulateAsync call then applies that handler to the options, checks for extrapolated values,
 * codes the options into design rows and multiplies them by utilities. The ISimulationMethod is
 * always driven in the same order: Initialize once, AdjustShares per utility vector, then
 * FinalProcessing on the share buckets. The respondent-level path runs respondents in parallel,
 * weights and sorts their shares into segment buckets under one shared lock, and reports progress.
 * Failures and cancellation are not rethrown but returned as a SimulatorOutput carrying an Error
 * or Cancelled status.
 */
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Analysis.Segmentation;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Analysis.Utilities.Abstractions;
using BRASATEC.Analysis.Weighting;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Core;
using BRASATEC.Extensions.Comparers;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.Simulation.Conjoint.Core
{
    /// <summary>
    /// Holds the merged attribute model and the conditional-price handler fixed at construction;
    /// nothing else carries over between SimulateAsync calls.
    /// </summary>
    internal class Simulator
    {
        #region Private Members

        /// <summary>
        /// Converts raw option rows into coded design rows through a ConceptCoder built from the
        /// fixed coding-method table below.
        /// </summary>
        internal static class OptionCoder
        {
            // maps attribute coding methods to variable coding methods 
            // note that we specifically default to backwards compatible coding options for the user's given AttributeCodingMethod.
            private static readonly Dictionary<AttributeCodingMethod, Data.VariableCoding.Abstractions.VariableCodingMethod> _codingMethodMapping;

            static OptionCoder()
            {
                // One entry per listed AttributeCodingMethod; Excluded maps straight to the
                // variable coding Excluded, and the rest are translated to their variable-coding
                // counterparts.
                _codingMethodMapping = new Dictionary<AttributeCodingMethod, Data.VariableCoding.Abstractions.VariableCodingMethod>()
                {
                    [AttributeCodingMethod.UserSpecified] = Data.VariableCoding.Abstractions.VariableCodingMethod.ContinuousLinear,
                    [AttributeCodingMethod.Linear] = Data.VariableCoding.Abstractions.VariableCodingMethod.CategoricalLinear,
                    [AttributeCodingMethod.LogLinear] = Data.VariableCoding.Abstractions.VariableCodingMethod.ContinuousLogLinear,
                    [AttributeCodingMethod.Piecewise] = Data.VariableCoding.Abstractions.VariableCodingMethod.ContinuousPiecewise,
                    [AttributeCodingMethod.PartWorth] = Data.VariableCoding.Abstractions.VariableCodingMethod.CategoricalDummyFull,
                    [AttributeCodingMethod.Excluded] = Data.VariableCoding.Abstractions.VariableCodingMethod.Excluded,
                };
            }

            /// <summary>
            /// Output keeps input order, one coded row per option, plus a trailing None row only
            /// when both flags are true; for 3 options with both flags set the result has 4 rows,
            /// otherwise 3. hasnoneparameter is also passed to CodeValues, so each row's layout can
            /// depend on it.
            /// </summary>
            public static double[][] Code(double[][] options, IAttributeModel model, bool hasnoneparameter, bool includenoneoption)
            {
                // double.Epsilon is the same cell value that HasExtrapolation skips, so option
                // cells holding it are never reported as extrapolated.
                ConceptCoder coder = new ConceptCoder(model, _codingMethodMapping, double.Epsilon);
                List<double[]> _options = new List<double[]>();

                foreach (double[] record in options)
                {
                    _options.Add(coder.CodeValues(record, hasnoneparameter).AsArray());
                }

                if (hasnoneparameter && includenoneoption)
                {
                    _options.Add(coder.CodeNone().AsArray());
                }

                return _options.ToArray();
            }
        }

        /// <summary>
        /// Exercise definition: attribute info plus the read-only and editable conditional price
        /// tables read by the constructor.
        /// </summary>
        private readonly IConjointExerciseSimulationInfo _conjointExercise;
        /// <summary>
        /// Supplies respondent ids, per-respondent utility records, the utility model and whether a
        /// None parameter exists.
        /// </summary>
        private readonly IConjointUtilityProvider _utilityProvider;
        private readonly ISimulatorConfiguration _simulatorConfiguration;

        /// <summary>
        /// Merged model from the exercise attribute info and the provider's model; used both for
        /// the extrapolation check and for option coding.
        /// </summary>
        private IAttributeModel _attributeModel;

        /// <summary>
        /// Returns true at the first extrapolated value found; later options and attributes are not
        /// examined after that. Attributes in an interaction where either side is Excluded
        /// are left out of the interaction list, so they may be extrapolated.
        /// </summary>
        private bool HasExtrapolation(IAttributeModel model, double[][] options)
        {
            // Indices of attributes in at least one interaction whose two sides are both not
            // Excluded; an index can appear more than once, which is harmless since it is only
            // used with Contains.
            List<int> permanence = new List<int>();

            for (int i = 0; i < model.Interactions.Count; i++)
            {
                int att1 = model.Interactions[i].Attribute1;
                int att2 = model.Interactions[i].Attribute2;

                if (model.AttributeCodingMethods[att1] == AttributeCodingMethod.Excluded || model.AttributeCodingMethods[att2] == AttributeCodingMethod.Excluded)
                {
                    continue;
                }

                permanence.AddRange(new[] { att1, att2 });
            }

            // Walks options row by row and attributes in model order; a cell equal to
            // double.Epsilon is never tested against the attribute's level values.
            for (int r = 0; r < options.Length; r++)
            {
                for (int i = 0; i < model.Count; i++)
                {
                    // one of the values in the option is extrapolated
                    if (options[r][i] != double.Epsilon && ValueCodeMapping.IsExtrapolatedValue(options[r][i], model[i].GetLevelValues(false)))
                    {
                        // the value is extrapolated, but this is not permitted for attributes with interaction terms
                        if (permanence.Contains(i))
                        {
                            // Thrown from inside SimulateAsync's try block, so the caller gets an
                            // Error result carrying this message rather than an exception.
                            throw new Exception("Extrapolation for attributes with interactions is not permitted.");
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        #region Conditional Price Pricing

        /// <summary>
        /// Signature shared by the two handlers the constructor can choose: a plain copy of the
        /// options, or HandleConditionalPrice.
        /// </summary>
        private delegate double[][] ConditionalPriceHandler(double[][] options);
        private readonly ConditionalPriceCoder _condPriceCoder;
        private readonly ConditionalPriceHandler _adjustForConditionalPrice;

        /// <summary>
        /// For each conditional price attribute and each option, gathers that option's values of
        /// the participating attributes in GetParticipatingAttributes order and overwrites the
        /// option's price cell with GetPriceValue. Example: price attribute 3 with participants [0,
        /// 1] and option [2, 1, 0, 10] gives atvals [2, 1], and output[o][3] becomes
        /// GetPriceValue(3, [2, 1]).
        /// </summary>
        private double[][] HandleConditionalPrice(double[][] options)
        {
            double[][] output = options.Copy<double>();

            foreach (int cond_att in _condPriceCoder.PriceAttributes)
            {
                int[] participating = _condPriceCoder.GetParticipatingAttributes(cond_att);

                for (int o = 0; o < options.Length; o++)
                {
                    List<double> atvals = new List<double>();

                    foreach (int i in participating)
                    {
                        // Reads from the input options, not from output, so a price attribute that
                        // also takes part in another price attribute's rule contributes its
                        // unadjusted value.
                        atvals.Add(options[o][i]);
                    }

                    output[o][cond_att] = _condPriceCoder.GetPriceValue(cond_att, atvals);
                }
            }

            return output;
        }

        #endregion

        #endregion

        #region Constructors

        public Simulator(IConjointExerciseSimulationInfo conjointExercise, IConjointUtilityProvider utilityProvider, ISimulatorConfiguration simulatorConfiguration)
        {
            _conjointExercise = conjointExercise;
            _utilityProvider = utilityProvider;
            _simulatorConfiguration = simulatorConfiguration;

            _attributeModel = AttributeTableExtensions.MergeModels(_conjointExercise.AttributeInfo, _utilityProvider.Model);

            // Conditional price handling
            if (_conjointExercise.ReadOnlyConditionalPriceInfo == null || !_conjointExercise.ReadOnlyConditionalPriceInfo.Any())
            {
                if (_conjointExercise.ConditionalPriceInfo == null || !_conjointExercise.ConditionalPriceInfo.Any())
                {
                    _adjustForConditionalPrice = (opts) => { return opts.Copy<double>(); };
                    return;
                }
            }

            _condPriceCoder = new ConditionalPriceCoder(_conjointExercise.AttributeInfo, _conjointExercise.ReadOnlyConditionalPriceInfo, _conjointExercise.ConditionalPriceInfo);
            _adjustForConditionalPrice = HandleConditionalPrice;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Builds a fresh Simulator for each call and runs the respondent-level simulation with it.
        /// </summary>
        internal static async Task<SimulatorOutput> SimulateAsync(
            IConjointExerciseSimulationInfo conjointExercise,
            IConjointUtilityProvider utilityProvider,
            double[][] options,
            bool includenone,
            double exponent,
            ISimulationMethod method,
            ISegmentationProvider segments,
            IRespondentWeightingProvider weighting,
            bool individualresults,
            INettedShareInfo netshareinfo,
            ISimulatorConfiguration simulatorConfiguration,
            IProgress<ProgressUpdate> progress,
            CancellationToken cancellationToken
        )
        {

            Simulator simulator = new Simulator(conjointExercise, utilityProvider, simulatorConfiguration);
            SimulatorOutput output = await simulator.SimulateAsync(
                options,
                includenone,
                exponent,
                method,
                segments,
                weighting,
                individualresults,
                netshareinfo,
                progress,
                cancellationToken
            ).ConfigureAwait(false);

            return output;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Respondent-level simulation: every respondent's utilities are applied to the same coded
        /// options, adjusted by the method, weighted and added to each segment bucket the
        /// respondent belongs to.
        /// </summary>
        public async Task<SimulatorOutput> SimulateAsync(
            double[][] options,
            bool includenone,
            double exponent,
            ISimulationMethod method,
            ISegmentationProvider segments,
            IRespondentWeightingProvider weighting,
            bool individualresults,
            INettedShareInfo netshareinfo,
            IProgress<ProgressUpdate> progress,
            CancellationToken cancellationToken
        )
        {
            try
            {
                // Null segmentation, weighting and netting arguments are replaced by their Default
                // providers, so the rest of the method never checks for null.
                if (segments == null)
                {
                    segments = new DefaultSegmentProvider();
                }

                if (weighting == null)
                {
                    weighting = new DefaultRespondentWeightingProvider();
                }

                if (netshareinfo == null)
                {
                    netshareinfo = new DefaultNettedShareInfo();
                }

                SimulatorOutput output = new SimulatorOutput();

                // The adjusted options, not the caller's raw ones, are used for the extrapolation
                // check, for coding and for method.Initialize.
                double[][] opts = _adjustForConditionalPrice(options);

                // tell the user if we have extrapolation in the options
                if (HasExtrapolation(_attributeModel, opts))
                {
                    // Extrapolation stops the run only for methods that do not allow it; for the
                    // others it becomes a warning on the output.
                    if (!method.AllowsExtrapolation())
                    {
                        throw new Exception(string.Format("{0} does not allow extrapolation.", method.Type.ToDescription()));
                    }

                    output.AddWarning("Warning: This simulation contains an extrapolated value.  The simulator used straight-line projection to estimate the level utility.");
                }

                // code the options
                double[][] codedOptions = OptionCoder.Code(opts, _attributeModel, _utilityProvider.ContainsNoneParameter, includenone);

                #region number and name the buckets

                // Bucket i belongs to label i; memberof values from the segment provider are
                // indexed in the same order.
                List<string> lstBuckets = (await segments.GetSegmentLabelsAsync(cancellationToken).ConfigureAwait(false)).ToList();

                SimulationShareInfo[] buckets = new SimulationShareInfo[lstBuckets.Count];

                for (int i = 0; i < lstBuckets.Count; i++)
                {
                    // Each bucket is sized by the coded row count, which includes the None row
                    // when one was added.
                    buckets[i] = SimulationShareInfo.Create(codedOptions.Length, netshareinfo, true);
                }

                #endregion

                int respCount;
                IEnumerable<string> respIds;

                // get respondent Ids
                respIds = await _utilityProvider.GetRespondentIdsAsync(cancellationToken).ConfigureAwait(false);
                // Respondent r of the parallel loop is respIds.ElementAt(r), so indices 0 to
                // respCount-1 visit each listed respondent once.
                respIds = respIds.AsArray();

                respCount = respIds.Count();

                // initialize method
                method.Initialize(opts, codedOptions, respCount, exponent, individualresults);

                // setup for progress reporting
                DateTime dtStart = DateTime.Now;

                // Ids whose weight provider returned null; written by parallel workers, so every
                // Add is under lockobj.
                List<string> lstIDsWithoutWeights = new List<string>();

                object lockobj = new object();
                int completed = 0;

                // Processes respondents concurrently, up to the configured maximum degree of
                // parallelism, passing the cancellation token to every provider call.
                await ParallelChannelsAsync.ForAsync(0, respCount, _simulatorConfiguration.MaxDegreeOfParallelism, cancellationToken, async (r, ct) =>
                {
                    UtilityRecord respUtilities = await _utilityProvider.GetUtilitiesAsync(respIds.ElementAt(r), ct).ConfigureAwait(false);

                    // One raw utility total per coded row, the dot product of that row with the
                    // respondent's utilities; row [1, 0, 1] with utilities [0.5, 0.2, -0.1] gives
                    // 0.4. AdjustShares then turns these totals into shares.
                    double[] shares = LinearAlgebra.Multiply(codedOptions, respUtilities.Utilities);
                    double weight = 1.0;

                    // With utility-run weighting the weight comes from the utility record itself
                    // and the weighting provider is never asked.
                    if (weighting is UtilityRunRespondentWeighting)
                    {
                        weight = respUtilities.Weight;
                    }
                    else
                    {
                        double? w = await weighting.GetWeightAsync(respUtilities.ID, ct).ConfigureAwait(false);

                        if (w != null)
                        {
                            weight = w.Value;
                        }
                        else
                        {
                            // A missing weight leaves weight at 1.0 and records the id for the
                            // warning written after the loop.
                            lock (lockobj)
                            {
                                lstIDsWithoutWeights.Add(respUtilities.ID);
                            }
                        }
                    }

                    // Zero weights pass; only negative ones end the run, with an Error result
                    // naming the respondent.
                    if (weight < 0)
                    {
                        throw new Exception(string.Format("Respondent '{0}' has a weight less than zero ({1}).  Negative weights are not allowed.", respUtilities.ID, weight));
                    }

                    // Shares are adjusted in place through ref, with the respondent's id and
                    // weight available to the method.
                    method.AdjustShares(respUtilities.ID, weight, ref shares, ct);

                    // get the bucket info for this respondent
                    bool[] memberof = await segments.GetRespSegmentsAsync(respUtilities.ID, ct).ConfigureAwait(false);

                    // Individual results and bucket totals are shared by all workers, so both are
                    // updated under the same lock.
                    lock (lockobj)
                    {
                        if (individualresults)
                        {
                            // write out individual respondent stats
                            output.AddIndividual(r, respUtilities.ID, memberof, shares);
                        }

                        // run through the buckets, add the average share to those respondents that
                        // are members of that bucket
                        for (int b = 0; b < memberof.Length; b++)
                        {
                            // A respondent can belong to several buckets or none; memberof[b]
                            // pairs with buckets[b].
                            if (memberof[b])
                            {
                                buckets[b].Add(shares, weight);
                            }
                        }
                    }

                    // update progress
                    if (progress != null)
                    {
                        Interlocked.Increment(ref completed);

                        TimeSpan elapsed = DateTime.Now - dtStart;

                        // After 10 seconds a time-remaining estimate is added; with 49 done after
                        // 20 seconds, rate is 50/20 = 2.5 per second, and for 200 respondents
                        // remaining is 151/2.5 = 60.4 seconds.
                        if (elapsed.TotalSeconds > 10)
                        {
                            double iterpersecond = (completed + 1.0) / elapsed.TotalSeconds;
                            double remainingsec = (respCount - completed) / iterpersecond;
                            progress.Report(new ProgressUpdate((completed / (double)respCount), string.Format("Respondent {0}/{1}, {2} remaining", completed, respCount, TimeSpan.FromSeconds(remainingsec).ToFriendlyTimeString()), null));
                        }
                        else
                        {
                            progress.Report(new ProgressUpdate((completed / (double)respCount), string.Format("Respondent {0}/{1}", completed, respCount), null));
                        }

                        // Short pause after each progress report; it uses CancellationToken.None,
                        // so it cannot itself throw on cancellation.
                        await Task.Delay(1, CancellationToken.None).ConfigureAwait(false);
                    }
                }).ConfigureAwait(false);

                // One missing weight is reported by id; two or more are reported only as a count.
                if (lstIDsWithoutWeights.Count() == 1)
                {
                    output.AddWarning(string.Format("Warning: Respondent '{0}' does not have a specified respondent weight, and a default of 1.0 has been used.", lstIDsWithoutWeights.First()));
                }
                else if (lstIDsWithoutWeights.Count() > 1)
                {
                    output.AddWarning(string.Format("Warning: {0} respondents do not have a specified respondent weight, and a default of 1.0 has been used for those respondents.", lstIDsWithoutWeights.Count));
                }

                // calculate any final information that may be needed
                Dictionary<string, object> info = new Dictionary<string, object>();
                // The method may change buckets and add info entries through ref; the AddShares
                // loop below pairs the resulting buckets with lstBuckets by index.
                method.FinalProcessing(ref buckets, ref info);

                // Set after FinalProcessing, so these two keys overwrite any same-named entries
                // the method added.
                info["None Option"] = includenone ? "Included" : "Not included";

                if (method.AllowsExponent())
                {
                    info["Exponent"] = exponent;
                }
                else
                {
                    info["Exponent"] = "Not applicable";
                }

                output.SummaryInfo = info;

                for (int i = 0; i < lstBuckets.Count; i++)
                {
                    output.AddShares(lstBuckets[i], buckets[i]);
                }

                return output;
            }
            catch (OperationCanceledException)
            {
                // Cancellation from the loop or any awaited provider call returns a Cancelled
                // result with no message.
                return new SimulatorOutput(OperationResultStatus.Cancelled, null);
            }
            catch (Exception ex)
            {
                // Any other failure, including the extrapolation and negative-weight checks, is
                // traced and returned as an Error result carrying the message.
                Trace.WriteLine(ex.Message + "\n" + ex.StackTrace);
                return new SimulatorOutput(OperationResultStatus.Error, ex.Message);
            }
        }

        /// <summary>
        /// Fetches one utility record by passing a null respondent id and simulates it with the
        /// provider's None-parameter flag.
        /// </summary>
        public async Task<SimulatorOutput> SimulateAsync(double[][] options, bool includeNone, double exponent, ISimulationMethod method, INettedShareInfo netshareinfo)
        {
            UtilityRecord utilityrecord = await _utilityProvider.GetUtilitiesAsync(null, CancellationToken.None).ConfigureAwait(false);

            return await this.SimulateAsync(options, utilityrecord.Utilities, _utilityProvider.ContainsNoneParameter, includeNone, exponent, method, netshareinfo)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Single utility vector path: no segments, no weighting and no individual results; the
        /// method is initialised for one respondent with individual results off, and adjusts shares
        /// with an empty id and weight 1.0.
        /// </summary>
        public async Task<SimulatorOutput> SimulateAsync(double[][] options, double[] utilities,
                    bool hasNoneUtility, bool includeNone, double exponent, ISimulationMethod method, INettedShareInfo netshareinfo)
        {
            try
            {
                if (netshareinfo == null)
                {
                    netshareinfo = new DefaultNettedShareInfo();
                }

                SimulatorOutput output = new SimulatorOutput();

                double[][] opts = _adjustForConditionalPrice(options);

                // tell the user if we have extrapolation in the options
                if (HasExtrapolation(_attributeModel, opts))
                {
                    if (!method.AllowsExtrapolation())
                    {
                        throw new Exception(string.Format("{0} does not allow extrapolation.", method.Type.ToDescription()));
                    }

                    output.AddWarning("Warning: This simulation contains an extrapolated value.  The simulator used straight-line projection to estimate the level utility.");
                }

                // option coding
                double[][] codedOptions = OptionCoder.Code(opts, _attributeModel, hasNoneUtility, includeNone);

                // initialize method
                method.Initialize(opts, codedOptions, 1, exponent, false);

                // Same raw totals as in the respondent loop, one per coded row, including the None
                // row when added.
                double[] shares = LinearAlgebra.Multiply(codedOptions, utilities);

                method.AdjustShares(string.Empty, 1.0, ref shares, CancellationToken.None);

                // The single aggregate bucket is built straight from the adjusted shares rather
                // than by adding weighted respondents.
                SimulationShareInfo[] buckets = new[]
                {
                    SimulationShareInfo.CreateAggregate(shares, netshareinfo),
                };

                Dictionary<string, object> info = new Dictionary<string, object>();
                method.FinalProcessing(ref buckets, ref info);

                info["None Option"] = includeNone ? "Included" : "Not included";

                if (method.AllowsExponent())
                {
                    info["Exponent"] = exponent;
                }
                else
                {
                    info["Exponent"] = "Not applicable";
                }

                output.SummaryInfo = info;

                // The only bucket is stored under a fixed internal label, since this path has no
                // segment labels.
                output.AddShares("Total@INTERNAL", buckets[0]);

                return output;
            }
            catch (OperationCanceledException)
            {
                // Same result mapping as the respondent-level path: Cancelled with no message,
                // anything else Error with the exception message after tracing.
                return new SimulatorOutput(OperationResultStatus.Cancelled, null);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + "\n" + ex.StackTrace);
                return new SimulatorOutput(OperationResultStatus.Error, ex.Message);
            }
        }

        #endregion
    }
}
