/*
 * Fits latent class logit models to MaxDiff best/worst choices, once for each requested segment
 * count and replication, and keeps the best-fitting replication for each segment count.
 * EstimateAsync first scans every respondent for weights and choice counts. It then runs each
 * (segment count, replication) job in parallel. A job alternates a diagonal Newton step on each
 * segment's utilities with a step that recomputes each respondent's posterior segment
 * probabilities and the segment shares, until the log-likelihood gain drops to the convergence
 * limit. Results collect in a shared bag. For each segment count, only the top replication then
 * gets covariances and standard errors. The public accessors read that top replication, so they
 * need a completed EstimateAsync.
 */
using BRASATEC.Shared.CombinationEnumerator;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Analysis.Build.MaxDiff.Uncoded;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Analysis.MaxDiff.Core;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Analysis.Mathematics.StatisticalDistributions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BRASATEC.Analysis.MaxDiff.LatentClass
{
    /// <summary>
    /// Estimation results are stored on the instance itself, and a successful EstimateAsync hands
    /// back this same object as the result's Model.
    /// </summary>
    public class MaxDiffLatentClass : IMaxDiffLatentClassResults
    {
        /// <summary>
        /// The provider is read by index many times per iteration, so GetRespondent must give the
        /// same respondent data on every call.
        /// </summary>
        private readonly IMaxDiffUncodedDataProvider _dataProvider;
        /// <summary>
        /// Number of coded utilities. Every utility vector used during estimation has one more
        /// trailing slot, the anchor or threshold slot, which later steps treat as the zero
        /// reference.
        /// </summary>
        private int _variableCount;
        /// <summary>
        /// Parallel jobs add their finished replications here, so a concurrent collection is used.
        /// It is emptied at the start of every estimation.
        /// </summary>
        private readonly ConcurrentBag<MaxDiffLatentClassSolutionInfo> _replications = new ConcurrentBag<MaxDiffLatentClassSolutionInfo>();
        private readonly IMaxDiffLatentClassSettings _settings;
        private readonly IMaxDiffMissingItemInfo _missingItemInfo;
        private double _missingUnavailableUtility;
        private MaxDiffItemMissingReason[] _missingReasons;
        /// <summary>
        /// The sum of weights normalizes the log-likelihood and the segment shares. The average
        /// weight rescales the information matrix, so weights act as if they averaged 1.
        /// </summary>
        private double _sumRespWeights;
        private double _avgRespWeight;
        private MaxDiffUtilityIndexHelper _indexHelper;

        public MaxDiffLatentClass(IMaxDiffUncodedDataProvider provider, IMaxDiffMissingItemInfo missingItemInfo, IMaxDiffLatentClassSettings settings)
        {
            _dataProvider = provider;
            _settings = settings;
            // A null missing-item source is replaced with a default instance, so later calls never
            // need a null check.
            _missingItemInfo = missingItemInfo ?? new DefaultMaxDiffMissingItemInfo();
        }


        #region Estimate
        public async Task<MaxDiffLatentClassEstimationResult> EstimateAsync(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            var result = new MaxDiffLatentClassEstimationResult();
            try
            {
                StartTime = DateTime.Now;
                _missingUnavailableUtility = await _missingItemInfo.GetUnavailableUtilityAsync().ConfigureAwait(false);
                var tmp = await _missingItemInfo.GetUniqueReasonsAsync().ConfigureAwait(false);
                _missingReasons = tmp.ToArray();

                // fullUtilityCount is the length of every working utility vector: the coded
                // parameters plus the trailing reference slot.
                _indexHelper = new MaxDiffUtilityIndexHelper(_dataProvider.ItemCount, _dataProvider.AnchorMethod, _missingReasons);
                _variableCount = _indexHelper.CodedParameterCount;
                var fullUtilityCount = _variableCount + 1; // includes anchor

                progress?.Report(new ProgressUpdate(0, "Estimating, please wait..."));

                // Starting at the int extremes lets the first respondent set both bounds. With no
                // respondents they stay at those extremes, and the average weight below becomes
                // 0/0, which is NaN.
                MininumRespondentWeight = int.MaxValue;
                MaximumRespondentWeight = int.MinValue;
                // Best and worst picks are counted separately, so a task with both counts as 2.
                // This count is the sample size used by CAIC, BIC and ABIC.
                TotalTasks = 0;
                _sumRespWeights = 0;
                // Emptying the bag keeps replications from an earlier run out of this run's
                // results.
                while (_replications.TryTake(out _))
                {
                }
                for (var i = 0; i < _dataProvider.RespondentCount; i++)
                {
                    var respondent = _dataProvider.GetRespondent(i);
                    _sumRespWeights += respondent.Weight;
                    foreach (var t in respondent.Tasks)
                    {
                        if (t.Best >= 0)
                            TotalTasks++;
                        if (t.Worst >= 0)
                            TotalTasks++;
                    }
                    MininumRespondentWeight = Math.Min(MininumRespondentWeight, respondent.Weight);
                    MaximumRespondentWeight = Math.Max(MaximumRespondentWeight, respondent.Weight);
                }

                _avgRespWeight = _sumRespWeights / _dataProvider.RespondentCount;

                RandomSeedUsed = _settings.RandomSeed;
                // A seed of 0 asks for a clock-based seed. Ticks % 10000 + 1 always falls in
                // 1..10000, so the seed used is never 0 and the value is reported through
                // RandomSeedUsed.
                if (RandomSeedUsed == 0)
                    RandomSeedUsed = Convert.ToInt32((DateTime.Now.Ticks % 10000) + 1);

                NullLogLikelihood = ComputeNullLogLikelihood();

                // This is the largest allowed spread between a segment's highest and lowest
                // utility. For example, a spread of 20 is scaled by 10/20 = 0.5 after each Newton
                // step.
                var scalingCutOff = 10.0;

                var solutions = new List<int[]>();

                // A one-segment fit has no random start (see the start below), so a single job [1,
                // 1] is enough and no replications are made for it.
                if (_settings.SolutionGroupSizes.Contains(1))
                    solutions.Add(new[] { 1, 1 });

                // The other group sizes are paired with replication numbers 1..ReplicationCount,
                // and each combination is consumed below as item[0] = segment count and item[1] =
                // replication. For example, sizes {1,2,3} with 2 replications give the jobs [1,1],
                // [2,1], [2,2], [3,1] and [3,2].
                if (_settings.SolutionGroupSizes.Any(g => g != 1))
                {
                    solutions.AddRange(CombinationEnumerator<int>.Create(new[] {
                        _settings.SolutionGroupSizes.Except(new[] { 1 }).ToArray(), Enumerable.Range(1, _settings.ReplicationCount).ToArray() }).GetCombinations());
                }

                // Jobs finish on different threads, so the counter is bumped with Interlocked
                // before it is used in the progress report.
                var completed = 0;
                await solutions.ForEachAsync(_settings.MaxDegreeOfParallelism, cancellationToken, (item, cl) =>
                {
                    var isFirst = true;
                    var groupCount = item[0];
                    var replication = item[1];
                    var r = new MaxDiffLatentClassSolutionInfo { GroupCount = groupCount, Replication = replication };

                    // Each job owns its sampler and seeds it from the run seed plus its segment
                    // count and replication. Its starting values therefore stay the same however
                    // the jobs are scheduled across threads.
                    IUniformDistributionSampler sampler = new XorShiftUniformGenerator();

                    sampler.Seed(RandomSeedUsed + groupCount + replication);
                    // Segment shares start equal, for example 1/3 each with three segments.
                    var membership = Enumerable.Repeat(1.0 / groupCount, groupCount).ToArray();
                    // Each segment's flag is cleared further down once its trimmed utilities
                    // change during iteration, so a flag still set at the end marks a segment that
                    // stayed at its random start.
                    r.IsRandomSolution = new bool[groupCount];
                    r.IsRandomSolution.Initialize(true);
                    var utility_persegment = new UtilityHelper[groupCount];
                    for (var g = 0; g < groupCount; g++)
                    {
                        utility_persegment[g] = new UtilityHelper(fullUtilityCount);
                        // Only multi-segment fits get small random start values, which lets the
                        // segments begin apart. A single segment keeps UtilityHelper's initial
                        // values.
                        if (groupCount > 1)
                        {
                            for (var i = 0; i < fullUtilityCount; i++)
                                utility_persegment[g][i] = sampler.NextDouble(0.20) - 0.10;
                        }

                        // The start values must already meet the user constraints, because the
                        // Newton step treats them as its current point.
                        Constrain(utility_persegment[g]);
                    }

                    var respProbabilities = MatrixExtensions.AllocateMatrix<double>(_dataProvider.RespondentCount, groupCount);
                    // This first expectation step turns the start utilities into respondent
                    // posteriors, which the first Newton step uses as weights.
                    ComputeRespondentProbabilities(groupCount, utility_persegment, ref respProbabilities, ref membership);

                    var lastBestUtilities = new double[groupCount][];
                    for (var g = 0; g < groupCount; g++)
                        lastBestUtilities[g] = TrimOffInferiorThreshold(utility_persegment[g].GetCopy());

                    // The first gain is measured against the equal-probability null model.
                    var lastLogLikelihood = NullLogLikelihood;
                    for (var iter = 0; iter < _settings.MaxIterations; iter++)
                    {
                        if (cl.IsCancellationRequested)
                            break;

                        for (var g = 0; g < groupCount; g++)
                        {
                            // This is the maximization step for one segment at a time, using the
                            // posteriors from the previous expectation step.
                            var gradient = NewtonGradient(g, utility_persegment[g], respProbabilities);

                            for (var i = 0; i < fullUtilityCount; i++)
                                utility_persegment[g][i] += gradient[i];

                            // Subtracting the last element fixes the reference slot at zero. For
                            // example, [0.4, -0.2, 0.3] becomes [0.1, -0.5, 0].
                            var thres = utility_persegment[g].Last();
                            for (var i = 0; i < fullUtilityCount; i++)
                                utility_persegment[g][i] -= thres;

                            // Constraints are reapplied after re-referencing. They can move
                            // values, including the reference slot if a constraint names it.
                            Constrain(utility_persegment[g]);

                            var max = utility_persegment[g].Max();
                            var min = utility_persegment[g].Min();
                            if (max - min > scalingCutOff)
                            {
                                r.ScaleWasConstrained |= isFirst;  // detemines which group was constrained, just first group in this case
                                var ratio = scalingCutOff / (max - min);
                                for (var i = 0; i < fullUtilityCount; i++)
                                    utility_persegment[g][i] *= ratio;
                            }
                        }

                        // The standard deviation of each segment's utilities is pulled to their
                        // share-weighted mean. For example, deviations 1 and 3 with shares 0.5/0.5
                        // give a mean of 2, so the scale factors are 2 and 2/3. A segment with
                        // zero spread is left unscaled, and if the weighted mean is zero nothing
                        // changes.
                        if (groupCount > 1 && _settings.UseScaleConstraints)
                        {
                            // Evenly weights the levels of preference variability. Helps separate the groups.
                            var var = new double[groupCount];
                            for (var g = 0; g < groupCount; g++)
                                var[g] = utility_persegment[g].StandardDeviation();
                            var ratios = 0.0;
                            for (var g = 0; g < groupCount; g++)
                                ratios += var[g] * membership[g];
                            if (ratios != 0.0)
                            {
                                for (var g = 0; g < groupCount; g++)
                                {
                                    var thisRatio = 1.0;
                                    if (var[g] != 0.0)
                                        thisRatio = ratios / var[g];
                                    for (var i = 0; i < fullUtilityCount; i++)
                                        utility_persegment[g][i] *= thisRatio;
                                }
                            }
                        }

                        // The expectation step refreshes the posteriors and the shares in place
                        // from the updated utilities, ready for the next pass and for the
                        // log-likelihood below.
                        ComputeRespondentProbabilities(groupCount, utility_persegment, ref respProbabilities, ref membership);

                        // The log-likelihood uses the shares just refreshed. Each iteration's
                        // shares are cloned into the history, because the membership array keeps
                        // changing.
                        var ll = ComputeLogLikelihood(groupCount, utility_persegment, membership);
                        var gain = ll - lastLogLikelihood;
                        r.Iterations.Add(new MaxDiffLatentClassSolutionInfo.IterationInfo
                        {
                            Iteration = iter + 1,
                            LogLikelihood = ll,
                            Gain = gain,
                            Membership = (double[])membership.Clone()
                        });

                        Trace.WriteLine($"Groups:{groupCount} Replication:{replication} Iteration:{iter + 1} LL:{ll} Gain:{gain}");

                        // The negated comparison stops on a gain that is small, negative or NaN
                        // alike.
                        if (!(gain > _settings.ConvergenceLimit))
                            break;  // estimation finished

                        lastLogLikelihood = ll;

                        // Snapshots are taken only after a gain passes the test. The solution and
                        // log-likelihood therefore come from the last iteration that passed, not
                        // from the iteration that stopped the loop.
                        for (var g = 0; g < groupCount; g++)
                        {
                            var thisUtil = TrimOffInferiorThreshold(utility_persegment[g].GetCopy());
                            if (!thisUtil.CompareTo(lastBestUtilities[g]))
                            {
                                lastBestUtilities[g] = thisUtil;
                                r.IsRandomSolution[g] = false;
                            }
                        }

                        if (cl.IsCancellationRequested)
                            break;
                    }

                    // A cancelled job stores nothing and adds no progress, so the bag only ever
                    // holds finished jobs.
                    if (!cl.IsCancellationRequested)
                    {
                        r.Solutions = ZeroReference(lastBestUtilities);
                        r.Probabilities = respProbabilities;
                        r.Membership = membership;

                        // Free parameters are the coded utilities of each segment plus one fewer
                        // share than there are segments. For example, 3 segments with 10 coded
                        // utilities give 30 + 2 = 32.
                        var parms = groupCount * _variableCount + (groupCount - 1);
                        r.NullLogLikelihood = NullLogLikelihood;
                        r.LogLikelihood = lastLogLikelihood;
                        // This is the percentage of the distance from the null log-likelihood to
                        // zero that the fit covers. For example, a null of -1000 and a fit of -600
                        // give 40.
                        r.PctCert = -100.0 * (lastLogLikelihood - NullLogLikelihood) / NullLogLikelihood;
                        r.AIC = -2 * lastLogLikelihood + 2 * parms;
                        r.CAIC = -2 * lastLogLikelihood + parms * (Math.Log(TotalTasks) + 1.0);
                        r.BIC = -2 * lastLogLikelihood + parms * Math.Log(TotalTasks);
                        // ABIC is BIC with the sample size adjusted to (N+2)/24.
                        r.ABIC = -2 * lastLogLikelihood + parms * Math.Log((TotalTasks + 2.0) / 24.0);
                        r.ChiSq = 2 * (lastLogLikelihood - NullLogLikelihood);
                        r.RelChiSq = r.ChiSq / parms;

                        _replications.Add(r);

                        Interlocked.Increment(ref completed);

                        progress?.Report(new ProgressUpdate((double)completed / solutions.Count(), $"Completed solutions {completed} of {solutions.Count()}"));
                    }

                    return Task.CompletedTask;
                }).ConfigureAwait(false);

                // Jobs that see cancellation just return. This throw turns the cancellation into
                // OperationCanceledException, which the handler below reports as Canceled.
                cancellationToken.ThrowIfCancellationRequested();

                // For each segment count, only the replication with the highest log-likelihood
                // (the first one found on a tie) gets covariances and standard errors. The others
                // keep their fit statistics and iteration history, but their arrays are set to
                // null. GetBestReplication applies the same highest-log-likelihood rule.
                foreach (var group in _replications.GroupBy(r => r.GroupCount))
                {
                    var maxLogLikelihood = group.Max(r => r.LogLikelihood);
                    var anchor = group.First(r => r.LogLikelihood == maxLogLikelihood);
                    foreach (var r in group)
                    {
                        if (ReferenceEquals(r, anchor))
                        {
                            var tmpIllCond = false;
                            r.Covariances = ComputeCovariances(r.GroupCount, r.Solutions, ref tmpIllCond);
                            r.StandardErrors = this.ComputeStandardErrors(r.GroupCount, r.Covariances);
                            r.IllConditioned = tmpIllCond;
                        }
                        else
                        {
                            r.Solutions = null;
                            r.Covariances = null;
                            r.Probabilities = null;
                            r.Membership = null;
                        }
                    }
                }

                // Model is set only when the whole run succeeds.
                result.Model = this;
            }
            catch (AggregateException ae)
            {
                // Duplicate messages from parallel workers are removed before they are joined into
                // one message.
                var errorList = ae.InnerExceptions.Select(x => x.Message).Distinct().ToList();
                result.Status = OperationResultStatus.Failure;
                result.Message = string.Join("\n", errorList.ToArray());
                Trace.WriteLine(result.Message);
            }
            catch (OutOfMemoryException e)
            {
                Trace.WriteLine(e.Message + "\n" + e.StackTrace);
                result.Status = OperationResultStatus.Failure;
                result.Message = e.Message;
            }
            catch (OperationCanceledException)
            {
                result.Status = OperationResultStatus.Canceled;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + "\n" + ex.StackTrace);
                result.Status = OperationResultStatus.Failure;
                result.Message = ex.Message;
            }
            finally
            {
                // FinishTime is set on every exit path, whether the run succeeds, fails or is
                // cancelled.
                FinishTime = DateTime.Now;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Gives a per-item diagonal Newton step for one segment. Each respondent counts with its
        /// posterior probability for that segment times its weight. For each best and worst pick,
        /// the first and second derivatives of the choice log-probability for every item in the
        /// task are added up. The step for each item is then minus the first sum over the second
        /// sum.
        /// </summary>
        private double[] NewtonGradient(int group, UtilityHelper utilities, double[][] respProbabilities)
        {
            var numerator = new double[_variableCount + 1];
            var denominator = new double[_variableCount + 1];

            for (var respIndex = 0; respIndex < _dataProvider.RespondentCount; respIndex++)
            {
                var respondent = _dataProvider.GetRespondent(respIndex);
                var weight = respProbabilities[respIndex][group] * respondent.Weight;

                foreach (var task in respondent.Tasks)
                {
                    // The exponential of an item's utility goes into best-choice probabilities,
                    // and its inverse goes into worst-choice probabilities. The task's items index
                    // the utility vector directly.
                    var expSum = 0.0;  //sum of exponentials of utility
                    var invExpSum = 0.0;  // sum of inverse exponentials of utility
                    foreach (var i in task.Items)
                    {
                        expSum += utilities.GetExponential(i);
                        invExpSum += utilities.GetInverseExponential(i);
                    }

                    if (task.Best >= 0)
                    {
                        foreach (var i in task.Items)
                        {
                            var exp = utilities.GetExponential(i);
                            // mus is the sum over the other items in the task, which is the form
                            // the derivative helpers take.
                            var mus = expSum - utilities.GetExponential(i);
                            if (i == task.Best) 
                            {
                                numerator[i] += BestFirstDerivative(exp, mus) * weight;
                                denominator[i] += BestSecondDerivative(exp, mus) * weight;
                            }
                            else
                            {
                                numerator[i] += NotBestFirstDerivative(exp, mus) * weight;
                                denominator[i] += NotBestSecondDerivative(exp, mus) * weight;
                            }
                        }
                    }

                    if (task.Worst >= 0)
                    {
                        foreach (var i in task.Items)
                        {
                            var exp = utilities.GetExponential(i);
                            // For a worst pick, the other items' inverse exponentials are summed,
                            // but exp is still the item's own exponential, which is what the
                            // worst-choice helpers expect.
                            var mus = invExpSum - utilities.GetInverseExponential(i);
                            if (i == task.Worst) 
                            {
                                numerator[i] += WorstFirstDerivative(exp, mus) * weight;
                                denominator[i] += WorstSecondDerivative(exp, mus) * weight;
                            }
                            else
                            {
                                numerator[i] += NotWorstFirstDerivative(exp, mus) * weight;
                                denominator[i] += NotWorstSecondDerivative(exp, mus) * weight;
                            }
                        }
                    }
                }
            }

            var gradient = new double[_variableCount + 1];
            for (var i = 0; i < gradient.Length; i++)
            {
                // An item that never appears has no curvature. Its step of minus its utility moves
                // it to zero. For example, an unseen utility of 0.3 gets a step of -0.3.
                if (denominator[i] != 0.0)
                    gradient[i] = numerator[i] / denominator[i] * -1.0;
                else
                    gradient[i] = utilities[i] * -1.0;
            }

            return gradient;
        }
         
        #region Derivatives
        /// <summary>
        /// With P = exp/(exp+beta), this is 1-P for the chosen best item. For example, exp 1 and
        /// beta 3 give 0.75.
        /// </summary>
        private double BestFirstDerivative(double exp, double beta)
        {
            return beta / (exp + beta);
        }
        private double BestSecondDerivative(double exp, double beta)
        {
            // The curvature is -P(1-P). For exp 1 and beta 3 this is -3/16 = -0.1875, and the same
            // curvature applies to both the chosen and the unchosen best items.
            return -1.0 * beta * exp / Math.Pow(exp + beta, 2.0);
        }
        private double NotBestFirstDerivative(double exp, double beta)
        {
            // This is -P for an item that was shown but not picked as best.
            return -1.0 * exp / (exp + beta);
        }
        private double NotBestSecondDerivative(double exp, double beta)
        {
            return -1.0 * beta * exp / Math.Pow(exp + beta, 2.0);
        }
        private double WorstFirstDerivative(double exp, double beta)
        {
            // With beta as the other items' inverse-exponential sum, the worst-choice probability
            // of this item is 1/(beta*exp+1). This returns minus one minus that probability.
            return -1.0 * beta * exp / (beta * exp + 1.0);
        }
        private double WorstSecondDerivative(double exp, double beta)
        {
            return -1.0 * beta * exp / Math.Pow(beta * exp + 1.0, 2.0);
        }
        private double NotWorstFirstDerivative(double exp, double beta)
        {
            // This is the worst-choice probability of an item not picked as worst, that is, the
            // derivative of the picked item's log-probability with respect to this item.
            return 1.0 / (beta * exp + 1.0);
        }
        private double NotWorstSecondDerivative(double exp, double beta)
        {
            return -1.0 * beta * exp / Math.Pow(beta * exp + 1.0, 2.0);
        }
        #endregion

        /// <summary>
        /// Under the null model every choice is equally likely among the task's items, and weights
        /// are not applied. For example, a task with 4 items and both picks adds -2·ln 4 ≈ -2.773.
        /// </summary>
        private double ComputeNullLogLikelihood()
        {
            var ll = 0.0;
            for (var r = 0; r < _dataProvider.RespondentCount; r++)
            {
                var respondent = _dataProvider.GetRespondent(r);
                var respLL = 0.0;
                foreach (var t in respondent.Tasks)
                {
                    if (t.Best >= 0)
                        respLL -= Math.Log(t.Items.Count());
                    if (t.Worst >= 0)
                        respLL -= Math.Log(t.Items.Count());
                }
                ll += respLL;
            }
            return ll;
        }

        /// <summary>
        /// For each segment, a respondent's probability of all their choices is the product of the
        /// per-task best and worst logit probabilities. These are mixed by the segment shares,
        /// logged and weighted. The total is then multiplied by N divided by the sum of weights, so
        /// weights effectively average 1 and the result can be compared with the unweighted null.
        /// For example, weights summing to 2N give a factor of 0.5.
        /// </summary>
        private double ComputeLogLikelihood(int groupCount, UtilityHelper[] utilities, double[] membership)
        {
            var ll = 0.0;
            for (var respIndex = 0; respIndex < _dataProvider.RespondentCount; respIndex++)
            {
                var respondent = _dataProvider.GetRespondent(respIndex);
                var prob = new double[groupCount];
                prob.Initialize(1.0);
                foreach (var task in respondent.Tasks)
                {
                    for (var g = 0; g < groupCount; g++)
                    {
                        if (task.Best >= 0)
                        {
                            var denom = 0.0;
                            foreach (var i in task.Items)
                                denom += utilities[g].GetExponential(i);
                            prob[g] *= utilities[g].GetExponential(task.Best) / denom;
                        }
                        if (task.Worst >= 0)
                        {
                            var denom = 0.0;
                            foreach (var i in task.Items)
                                denom += utilities[g].GetInverseExponential(i);
                            prob[g] *= utilities[g].GetInverseExponential(task.Worst) / denom;
                        }
                    }
                }

                var respLL = 0.0;
                for (var g = 0; g < groupCount; g++)
                    respLL += prob[g] * membership[g];
                ll += respondent.Weight * Math.Log(respLL);
            }
            ll *= (double)_dataProvider.RespondentCount / _sumRespWeights;
            return ll;
        }

        /// <summary>
        /// This is the expectation step. For each respondent and segment, the likelihood of their
        /// choices is multiplied by the current share, and the results are normalized into
        /// posteriors. The shares are overwritten only after all respondents have been processed,
        /// so every respondent uses the same prior shares.
        /// </summary>
        private void ComputeRespondentProbabilities(int groupCount, UtilityHelper[] utilities, ref double[][] probabilities, ref double[] membership)
        {
            var groupProb = new double[groupCount];
            for (var respIndex = 0; respIndex < _dataProvider.RespondentCount; respIndex++)
            {
                var respondent = _dataProvider.GetRespondent(respIndex);
                probabilities[respIndex].Initialize(1.0);
                foreach (var task in respondent.Tasks)
                {
                    for (var g = 0; g < groupCount; g++)
                    {
                        // IndexOf gives a negative index when the pick is absent (Best or Worst is
                        // -1), so that pick is skipped.
                        var idx = task.Items.IndexOf(i => i == task.Best);
                        if (idx >= 0)
                        {
                            var yHatBest = task.Items.Select(i => utilities[g].GetExponential(i)).ToArray();
                            yHatBest = yHatBest.Select(x => x / yHatBest.Sum()).ToArray();
                            probabilities[respIndex][g] *= yHatBest[idx];
                        }
                        idx = task.Items.IndexOf(i => i == task.Worst);
                        if (idx >= 0)
                        {
                            var yHatWorst = task.Items.Select(i => utilities[g].GetInverseExponential(i)).ToArray();
                            yHatWorst = yHatWorst.Select(x => x / yHatWorst.Sum()).ToArray();
                            probabilities[respIndex][g] *= yHatWorst[idx];
                        }
                    }
                }
                var newProbabilities = new double[groupCount];
                for (var g = 0; g < groupCount; g++)
                    newProbabilities[g] = probabilities[respIndex][g] * membership[g] + double.Epsilon;
                probabilities[respIndex] = newProbabilities.Select(x => x / newProbabilities.Sum()).ToArray();
                for (var g = 0; g < groupCount; g++)
                    groupProb[g] += probabilities[respIndex][g] * respondent.Weight;
            }
            // Each new share is the weighted mean of the respondents' posteriors for that segment,
            // so the shares sum to 1.
            for (var g = 0; g < groupCount; g++)
                membership[g] = groupProb[g] / _sumRespWeights;
        }

        /// <summary>
        /// Constraints are [i, j] pairs. A j of int.MaxValue forces item i to be non-negative, and
        /// a j of int.MinValue forces it to be non-positive. Any other j requires utility i to be
        /// at least utility j. Whole passes repeat until one pass changes nothing. After 10000
        /// passes that all made changes, the method throws.
        /// </summary>
        private void Constrain(UtilityHelper utilities)
        {
            if (_settings.Constraints == null || !_settings.Constraints.Any())
                return;

            var val = 0.0001;
            var loop = 0;
            for (; loop < 10000; loop++)
            {
                var cons = false;
                for (var pair = 0; pair < _settings.Constraints.Length; pair++)
                {
                    var i = _settings.Constraints[pair][0];
                    var j = _settings.Constraints[pair][1];
                    if (j == int.MaxValue)  // this item is liked
                    {
                        if (utilities[i] < 0.0)
                        {
                            // A violated sign constraint snaps the value just over the line to
                            // ±0.0001, so zero itself counts as satisfied.
                            utilities[i] = val;
                            cons = true;
                        }
                    }
                    else if (j == int.MinValue)  // this item is disliked
                    {
                        if (utilities[i] > 0.0)
                        {
                            utilities[i] = -1.0 * val;
                            cons = true;
                        }
                    }
                    else  // linear constraint - use paired averaging to reach constraint
                        if (utilities[i] < utilities[j])
                    {
                        cons = true;
                        // For example, u_i = 0.2 and u_j = 0.6 average to 0.4 and become 0.4001
                        // and 0.3999. Moving one pair can break another pair, which is why passes
                        // repeat.
                        var avg = (utilities[i] + utilities[j]) / 2.0;
                        utilities[i] = avg + val;
                        utilities[j] = avg - val;
                    }
                }
                if (!cons)
                    break;
            }
            if (loop == 10000)
                throw new Exception("The constraints could not be satisfied.  Please try fewer constraints.");
        }

        /// <summary>
        /// Builds each segment's information matrix over the coded utilities from all best and
        /// worst picks, divides it by the average weight, and inverts it into a covariance matrix.
        /// If the determinant is at or below 1e-10, or inversion throws, the matrix is flagged and
        /// 1e-5 is added to the diagonal, up to 1000 times (0.01 in total), until the determinant
        /// clears the bound.
        /// </summary>
        private double[][][] ComputeCovariances(int groupCount, double[][] utilities, ref bool isIllConditioned)
        {
            var covariances = new double[groupCount][][];
            for (var g = 0; g < groupCount; g++)
            {
                covariances[g] = MatrixExtensions.AllocateMatrix<double>(_variableCount);

                var workingUtilities = new double[_variableCount];
                // Utilities are taken relative to the last element and cut to the coded count,
                // matching the design columns built below.
                var lastUtil = utilities[g].Last();
                for (var i = 0; i < _variableCount; i++)
                    workingUtilities[i] = utilities[g][i] - lastUtil;

                using (var timer = new TraceTimer("ComputeCovariances"))
                {
                    for (var i = 0; i < _dataProvider.RespondentCount; i++)
                    {
                        var respondent = _dataProvider.GetRespondent(i);

                        foreach (var task in respondent.Tasks)
                        {
                            if (task.Best >= 0)
                                AddPartialCovariances(task, 1, respondent.Weight);

                            if (task.Worst >= 0)
                                AddPartialCovariances(task, -1, respondent.Weight);
                        }
                    }

                    if (_avgRespWeight != 1.0)
                    {
                        for (var i = 0; i < _variableCount; i++)
                            for (var j = 0; j < _variableCount; j++)
                                covariances[g][i][j] /= _avgRespWeight;
                    }

                    //Inverse will fill loop with NaN values if matrix is singular.  Determinant near zero is sufficient condition for singularity, but not necessary
                    //(yet could cause problems?).  Add fudge to resolve singularity if needed.
                    try
                    {
                        if (covariances[g].Determinant() <= 1e-10)
                            throw new Exception();
                        covariances[g] = covariances[g].Inverse();
                    }
                    catch
                    {
                        isIllConditioned = true;
                        for (var fudge = 0; fudge < 1000; fudge++)
                        {
                            Trace.WriteLine($"Performing ridge regression {fudge + 1}");

                            // Add to diagonals
                            for (var i = 0; i < _variableCount; i++)
                                covariances[g][i][i] += 0.00001;

                            if (covariances[g].Determinant() > 1e-10)
                                break;
                        }
                        covariances[g] = covariances[g].Inverse();
                    }

                }

                // This local function captures g, covariances and workingUtilities from the
                // current segment loop. It adds one choice's contribution: the yHat-weighted sum
                // of outer products of design rows, centred on their yHat-weighted mean. Anchor
                // items, at or beyond _variableCount, keep all-zero rows.
                void AddPartialCovariances(MaxDiffUncodedBuildRespondent.Task task, double designCode, double respWeight)
                {
                    var n = task.Items.Length;
                    var design = MatrixExtensions.AllocateMatrix<double>(n, _variableCount);
                    for (var i = 0; i < n; i++)
                    {
                        if (task.Items[i] < _variableCount)  // don't include anchor
                            design[i][task.Items[i]] = designCode;
                    }
                    var yHat = AnalysisFunctions.ComputeYHat(design, workingUtilities);
                    var rowMeans = yHat.Multiply(design);
                    for (var i = 0; i < n; i++)
                    {
                        var rw = design[i];
                        for (var m = 0; m < _variableCount; m++)
                            rw[m] -= rowMeans[m];
                    }
                    for (var i = 0; i < n; i++)
                    {
                        var ywtrw = yHat[i] * respWeight;
                        for (var m = 0; m < _variableCount; m++)
                            for (var n1 = 0; n1 < _variableCount; n1++)
                                covariances[g][m][n1] += design[i][m] * ywtrw * design[i][n1];
                    }
                }
            }

            return covariances;
        }

        /// <summary>
        /// Standard errors are the square roots of the covariance diagonal. Each row gets a
        /// trailing double.Epsilon for the reference slot, so its length matches a full utility
        /// vector. The width comes from the first segment's matrix.
        /// </summary>
        private double[][] ComputeStandardErrors(int groupCount, double[][][] covariances)
        {
            var parms = covariances[0].RowCount();
            var standardErrors = MatrixExtensions.AllocateMatrix<double>(groupCount, parms + 1);

            for (var g = 0; g < groupCount; g++)
            {
                for (var i = 0; i < parms; i++)
                    standardErrors[g][i] = Math.Sqrt(covariances[g][i][i]);
                standardErrors[g][parms] = double.Epsilon;
            }


            return standardErrors;
        }

        /// <summary>
        /// The trailing element is dropped only when the index helper codes an inferior threshold
        /// parameter. Otherwise the array is returned unchanged.
        /// </summary>
        private double[] TrimOffInferiorThreshold(double[] utilities)
        {
            if (!_indexHelper.HasCodedInferiorThresholdParameter)
                return utilities;
            else
                return utilities.Truncate(utilities.Length - 1);
        }

        /// <summary>
        /// Each segment's row is copied and shifted so its last element becomes zero. For example,
        /// [1.2, 0.5, 0.2] becomes [1.0, 0.3, 0].
        /// </summary>
        private double[][] ZeroReference(double[][] bestUtilities)
        {
            var segments = bestUtilities.RowCount();
            var utilities = bestUtilities.ColumnCount();
            var adjustedUtilities = bestUtilities.Copy();
            for (var g = 0; g < segments; g++)
            {
                var thres = adjustedUtilities[g].Last();
                for (var i = 0; i < utilities; i++)
                    adjustedUtilities[g][i] -= thres;
            }
            return adjustedUtilities;
        }

        /// <summary>
        /// Replaces included anchored threshold with unavailable value.  If missing reason set does not contain unavailable types, method returns unchanged utilities.
        /// </summary>
        private double[] ReplaceUnavailableValues(string id, double[] utilities)
        {
            // This blocks on the async lookup, because the callers are synchronous.
            var missing = _missingItemInfo.GetMissingItemsAsync(id).GetAwaiter().GetResult();

            if (!missing.Any(kv => kv.Value == MaxDiffItemMissingReason.MissingUnavailable))  // no need to substitute
                return utilities;

            var thres = utilities.Last();
            // Values are re-referenced to the last element before substitution, so the configured
            // value sits on the same scale as the other reported utilities.
            var response = utilities.Select(u => u - thres).ToArray();
            foreach (var index in missing.Keys)
            {
                if (missing[index] == MaxDiffItemMissingReason.MissingUnavailable)
                    response[index] = _missingUnavailableUtility;
            }

            return response;
        }

        public IEnumerable<string> ItemLabels => _dataProvider.ItemLabels;
        public int ItemCount => _dataProvider.ItemCount;
        public int ItemsPerSet => _dataProvider.ItemsPerSet;
        public MaxDiffAnchorMethod AnchorMethod => _dataProvider.AnchorMethod;
        public int[] SolutionGroupSizes => _settings.SolutionGroupSizes;

        /// <summary>
        /// Throws when no replication exists for the segment count. The arrays returned are the
        /// ones stored on the best replication, not copies.
        /// </summary>
        public void GetSolution(int groupcount, ref double[][] utilities, ref double[][] stderrors, ref double[] membership)
        {
            if (!_replications.Where(r => r.GroupCount == groupcount).Any())
                throw new ArgumentOutOfRangeException("Group Count");

            var r = GetBestReplication(groupcount);

            utilities = r.Solutions;
            stderrors = r.StandardErrors;
            membership = r.Membership;
        }

        public int RespondentCount => _dataProvider.RespondentCount;

        public string GetRespondentID(int idx)
        {
            if (idx < 0 || idx >= _dataProvider.RespondentCount)
                throw new ArgumentOutOfRangeException("Respondent Index");

            return _dataProvider.GetRespondent(idx).ID;
        }

        public double GetRespondentWeight(int idx)
        {
            if (idx < 0 || idx >= _dataProvider.RespondentCount)
                throw new ArgumentOutOfRangeException("Respondent Index");

            return _dataProvider.GetRespondent(idx).Weight;
        }

        public void GetRespondent(int idx, int groupcount, ref string id, ref double weight, ref double[] probabilities, ref double[] utilities)
        {
            if (idx < 0 || idx >= _dataProvider.RespondentCount)
                throw new ArgumentOutOfRangeException("Respondent Index");

            if (!_replications.Where(r => r.GroupCount == groupcount).Any())
                throw new ArgumentOutOfRangeException("Group Count");

            var respondent = _dataProvider.GetRespondent(idx);

            id = respondent.ID;
            weight = respondent.Weight;

            // A respondent's utilities are the segment solutions averaged with the respondent's
            // posteriors. For example, posteriors 0.7/0.3 with item utilities 1.0 and -1.0 give
            // 0.4. The probabilities array handed back is the stored row.
            var r = GetBestReplication(groupcount);
            probabilities = r.Probabilities[idx];

            var parms = r.Solutions.ColumnCount();
            utilities = new double[parms];
            for (var g = 0; g < groupcount; g++)
                for (var i = 0; i < parms; i++)
                    utilities[i] += r.Solutions[g][i] * probabilities[g];

            // If missing-unavailable is one of the run's missing reasons, re-referencing and
            // substitution are left to ReplaceUnavailableValues.
            if (_missingReasons.Contains(MaxDiffItemMissingReason.MissingUnavailable))
            {
                utilities = ReplaceUnavailableValues(id, utilities);
            }
            else
            {
                // always a 0 reference since anchor is involved
                var thres = utilities.Last();
                for (var i = 0; i < utilities.Length; i++)
                    utilities[i] -= thres;
            }
        }

        /// <summary>
        /// Returns the index of the respondent's most probable segment, the first one on a tie. The
        /// segment count is not checked here, so one with no replications fails in
        /// GetBestReplication, when Max runs on an empty sequence.
        /// </summary>
        public int GetRespondentMembership(int idx, int groupcount)
        {
            if (idx < 0 || idx >= _dataProvider.RespondentCount)
                throw new ArgumentOutOfRangeException("Respondent Index");

            var r = GetBestReplication(groupcount);
            var probabilities = r.Probabilities[idx];

            var maxProb = probabilities.Max();
            return probabilities.IndexOf(p => p == maxProb);
        }

        /// <summary>
        /// Picks the replication with the highest log-likelihood for the segment count, the first
        /// found on a tie. This is the only replication for that count that still holds solutions,
        /// probabilities and covariances.
        /// </summary>
        public MaxDiffLatentClassSolutionInfo GetBestReplication(int groupcount)
        {
            var replications = GetAllReplications(groupcount);
            var maxloglikelihood = replications.Max(r => r.LogLikelihood);
            return replications.First(r => r.LogLikelihood == maxloglikelihood);
        }

        public IEnumerable<MaxDiffLatentClassSolutionInfo> GetAllReplications(int groupcount)
        {
            // This is a deferred query over the bag. It includes replications whose arrays were
            // set to null, so callers should use only their fit statistics and history.
            return _replications.Where(r => r.GroupCount == groupcount);
        }

        /// <summary>
        /// Either the configured seed or, when that is 0, the clock-derived seed. It is shared by
        /// all jobs in the run.
        /// </summary>
        public int RandomSeedUsed { get; private set; }

        public double MininumRespondentWeight { get; private set; }

        public double MaximumRespondentWeight { get; private set; }

        /// <summary>
        /// Counts best and worst picks across all respondents. It is stored as a double and used as
        /// N in the information criteria.
        /// </summary>
        public double TotalTasks { get; private set; }

        public double NullLogLikelihood { get; private set; }

        public DateTime StartTime { get; private set; }

        public DateTime FinishTime { get; private set; }
    }
}
