/*
 * Fits latent class logit models to best-worst choice data and then serves the fitted results
 * through read methods. EstimateAsync first scans every respondent to sum weights and count
 * answered choices, and computes the equal-probability log-likelihood. It then runs each (group
 * count, replication) pair in parallel, and each run alternates per-group Newton steps on the
 * utilities with a re-estimate of respondent posteriors and group shares until the log-likelihood
 * stops rising. Each finished run goes into a shared concurrent bag, and for each group count only
 * the replication with the highest likelihood keeps its arrays and gets covariances and standard
 * errors. EstimateAsync must complete before the accessors are used, since it fills the index
 * helper, the missing reasons and the bag.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Build.MaxDiff.Uncoded;
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Analysis.MaxDiff.Core;
using BRASATEC.Analysis.MaxDiff.LatentClass.Abstractions;
using BRASATEC.Analysis.Mathematics.Core.Statistics;
using BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Shared.CombinationEnumerator;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using Statistics = BRASATEC.Analysis.Mathematics.Core.Statistics;

namespace BRASATEC.Analysis.MaxDiff.LatentClass.Core
{
    /// <summary>
    /// Holds the data provider, the settings and the per-run state of one estimation, and exposes
    /// the winning replications through IMaxDiffLatentClassResults once EstimateAsync has run.
    /// </summary>
    public class MaxDiffLatentClass : IMaxDiffLatentClassResults
    {
        private readonly IMaxDiffUncodedDataProvider _dataProvider;
        /// <summary>
        /// Coded parameter count taken from the index helper; every utility vector has one extra
        /// trailing slot that acts as the reference and is later subtracted off.
        /// </summary>
        private int _variableCount;
        private readonly IMaxDiffLatentClassSettings _settings;
        private readonly IMaxDiffMissingItemInfo _missingItemInfo;
        /// <summary>
        /// Written concurrently by the parallel solution workers, so it is a ConcurrentBag; it is
        /// drained at the start of each EstimateAsync so runs do not mix.
        /// </summary>
        private readonly ConcurrentBag<MaxDiffLatentClassSolutionInfo> _replications = new ConcurrentBag<MaxDiffLatentClassSolutionInfo>();
        /// <summary>
        /// Utility written over items marked Unavailable for a respondent in
        /// ReplaceUnavailableValues.
        /// </summary>
        private double _missingUnavailableUtility;
        private MaxDiffItemMissingReason[] _missingReasons;
        /// <summary>
        /// Total respondent weight; it divides group shares so they sum to one, and it rescales the
        /// weighted log-likelihood.
        /// </summary>
        private double _sumRespWeights;
        /// <summary>
        /// Mean respondent weight; the information matrices are divided by it so uniform weights
        /// other than one do not inflate them.
        /// </summary>
        private double _avgRespWeight;
        private MaxDiffUtilityIndexHelper _indexHelper;

        public MaxDiffLatentClass(IMaxDiffUncodedDataProvider provider, IMaxDiffMissingItemInfo missingItemInfo,
            IMaxDiffLatentClassSettings settings)
        {
            _dataProvider = provider;
            _settings = settings;
            // A null missing-item source is replaced by a default instance, so later calls need no
            // null checks.
            _missingItemInfo = missingItemInfo ?? new DefaultMaxDiffMissingItemInfo();
        }

        public async Task<MaxDiffLatentClassEstimationResult> EstimateAsync(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            MaxDiffLatentClassEstimationResult result = new MaxDiffLatentClassEstimationResult();

            try
            {
                StartTime = DateTime.Now;

                // Missing-item reasons are loaded before the index helper is built, because the
                // helper takes them and sets the coded parameter layout from them.
                _missingUnavailableUtility = await _missingItemInfo.GetUnavailableUtilityAsync();
                _missingReasons = (await _missingItemInfo.GetUniqueReasonsAsync()).ToArray();
                _indexHelper = new MaxDiffUtilityIndexHelper(_dataProvider.ItemCount, _dataProvider.AnchorMethod, _missingReasons);
                _variableCount = _indexHelper.CodedParameterCount;

                // One slot more than the coded parameters; the last entry is the reference that
                // the shifts below subtract from every entry.
                int fullUtilityCount = _variableCount + 1;

                progress?.Report(new ProgressUpdate(0, "Estimating, please wait...", null));

                // Sentinel values, so that the first respondent's weight replaces both through
                // Math.Min and Math.Max.
                MininumRespondentWeight = int.MaxValue;
                MaximumRespondentWeight = int.MinValue;
                TotalTasks = 0;
                _sumRespWeights = 0;
                // Empties the bag left by any earlier call, so GetBestReplication only sees this
                // run.
                while (_replications.TryTake(out _))
                {
                }
                for (int respondentIdx = 0; respondentIdx < _dataProvider.RespondentCount; respondentIdx++)
                {
                    MaxDiffUncodedBuildRespondent respondent = _dataProvider.GetRespondent(respondentIdx);

                    _sumRespWeights += respondent.Weight;

                    foreach (MaxDiffUncodedBuildRespondent.Task task in respondent.Tasks)
                    {
                        // A negative Best or Worst means that choice was not answered; each
                        // answered choice is one observation, so a task with both answered adds 2
                        // to TotalTasks, which then serves as the sample size in CAIC, BIC and
                        // ABIC.
                        if (task.Best >= 0)
                            TotalTasks += 1;
                        if (task.Worst >= 0)
                            TotalTasks += 1;
                    }

                    MininumRespondentWeight = Math.Min(MininumRespondentWeight, respondent.Weight);
                    MaximumRespondentWeight = Math.Max(MaximumRespondentWeight, respondent.Weight);
                }
                // With no respondents this is 0.0/0.0, which yields NaN in double arithmetic.
                _avgRespWeight = _sumRespWeights / _dataProvider.RespondentCount;

                RandomSeedUsed = _settings.RandomSeed;
                // A seed of 0 asks for a clock-based seed; ticks modulo 10000 plus 1 lies between
                // 1 and 10000, so the reported seed is never 0 and the run can be repeated with
                // it.
                if (RandomSeedUsed == 0)
                {
                    RandomSeedUsed = Convert.ToInt32(DateTime.Now.Ticks % 10000) + 1;
                }

                // The baseline gives every answered choice probability 1/items; for example, a
                // 4-item task with both best and worst answered adds -2·ln 4 ≈ -2.77.
                NullLogLikelihood = ComputeNullLogLikelihood();

                // Largest spread allowed between a group's highest and lowest utility after each
                // update.
                double scalingCutOff = 10.0;

                var solutions = new List<int[]>();

                // A one-group solution is run once with replication 1, because a single group
                // starts from all-zero utilities and replications would not differ.
                if (_settings.SolutionGroupSizes.Contains(1))
                {
                    var nog = 1;
                    var rep = 1;
                    solutions.Add(new[] { nog, rep });
                }

                if (_settings.SolutionGroupSizes.Any(g => g != 1))
                {
                    // The other group sizes are combined with replication numbers
                    // 1..ReplicationCount; each combination is read below as [group count,
                    // replication].
                    solutions.AddRange(CombinationEnumerator<int>.Create(
                        _settings.SolutionGroupSizes.Except(new[] { 1 }).ToArray(),
                        Enumerable.Range(1, _settings.ReplicationCount).ToArray()).GetCombinations());
                }

                // Shared progress counter, incremented with Interlocked because several workers
                // finish concurrently.
                int completed = 0;
                
                // Each pair runs through the delegate with the MaxDegreeOfParallelism setting; the
                // body is synchronous and returns a completed task.
                await solutions.ForEachAsync(_settings.MaxDegreeOfParallelism, cancellationToken, delegate(int[] sol, CancellationToken cl)
                {
                    var isFirstConstrain = true;
                    var groupCount = sol[0];
                    var rep = sol[1];

                    var solutionInfo = new MaxDiffLatentClassSolutionInfo {GroupCount = groupCount, Replication = rep};

                    var uniformGenerator = new XorShiftUniformGenerator();

                    // The seed is derived from the base seed plus group count and replication, so
                    // a given pair restarts the same way for the same base seed.
                    uniformGenerator.Seed(RandomSeedUsed + groupCount + rep);

                    // Group shares start uniform, e.g. 1/3 each for three groups, and the first
                    // posterior pass then replaces them.
                    var membership = Enumerable.Repeat(1.0 / groupCount, groupCount).ToArray();
                    solutionInfo.IsRandomSolution = new bool[groupCount];
                    // Every group is flagged random until its trimmed utilities change during the
                    // iterations.
                    solutionInfo.IsRandomSolution.Initialize(true);

                    var utilities = new UtilityHelper[groupCount];
                    for (int g = 0; g < groupCount; g++)
                    {
                        utilities[g] = new UtilityHelper(fullUtilityCount);
                        // With more than one group, each parameter starts at a small random offset
                        // around zero from the seeded generator; a single group keeps the zeros of
                        // a new UtilityHelper.
                        if (groupCount > 1)
                        {
                            for (int idx = 0; idx < fullUtilityCount; idx++)
                            {
                                utilities[g][idx] = uniformGenerator.NextDouble(0.2) - 0.1;
                            }
                        }

                        // The start values are constrained before the first posterior pass, so
                        // that pass already sees ordered utilities.
                        Constrain(utilities[g]);
                    }

                    // One row per respondent and one column per group, holding posterior group
                    // probabilities.
                    var respProbabilities = _dataProvider.RespondentCount.AllocateMatrix<double>(groupCount);
                    // The first posterior pass uses the start utilities and also overwrites the
                    // uniform shares with the weighted mean of the posteriors.
                    ComputeRespondentProbabilities(groupCount, utilities, ref respProbabilities, ref membership);

                    var bestUtilities = new double[groupCount][];
                    for (int g = 0; g < groupCount; g++)
                    {
                        // Snapshots of each group's utilities, minus any coded inferior-threshold
                        // slot; these become the reported solution.
                        bestUtilities[g] = TrimOffInferiorThreshold(utilities[g].GetCopy());
                    }

                    // Starting from the null log-likelihood means the first iteration's gain is
                    // measured against the equal-probability model.
                    var oldLogLikelihood = NullLogLikelihood;
                    for (int iter = 0; iter < _settings.MaxIterations && !cl.IsCancellationRequested; iter++)
                    {
                        #region update utilities

                        for (int g = 0; g < groupCount; g++)
                        {
                            // Newton step for group g, with each respondent's contribution
                            // weighted by their posterior for g.
                            double[] newton = NewtonGradient(g, utilities[g], respProbabilities);

                            for (int idx = 0; idx < fullUtilityCount; idx++)
                            {
                                utilities[g][idx] += newton[idx];
                            }

                            // scale utilites to put in at an arbitrary level x, by subtracting off the value of final threshold in utilities, 
                            // the setting last threshold to 0, then performing the alotted scaling... 
                            // if utils[last] = x, utils[k] - utils[last] = x - utils[last] = x -x = 0
                            var adjustto = utilities[g].Last();
                            for (int idx = 0; idx < fullUtilityCount; idx++)
                            {
                                utilities[g][idx] -= adjustto;
                            }

                            // Constraints are applied again because the step and the shift can
                            // break the required ordering.
                            Constrain(utilities[g]);

                            var maxutil = utilities[g].Max();
                            var minutil = utilities[g].Min();
                            // Example: max 8 and min -4 give a spread of 12 > 10, so every entry
                            // is multiplied by 10/12 ≈ 0.833, giving a range of 6.67 to -3.33.
                            if ((maxutil - minutil) > scalingCutOff)
                            {
                                solutionInfo.ScaleWasConstrained |= isFirstConstrain;
                                var scalefactor = scalingCutOff / (maxutil - minutil);
                                for (int idx = 0; idx < fullUtilityCount; idx++)
                                {
                                    utilities[g][idx] *= scalefactor;
                                }
                            }
                        }

                        // Equalises the spread across groups: with standard deviations 1 and 3 the
                        // average is 2, so the groups are scaled by 2 and 2/3 and both end at 2; a
                        // group with zero deviation keeps factor 1.
                        if (groupCount > 1 && _settings.UseScaleConstraints)
                        {
                            double[] grpStdev = new double[groupCount];
                            for (int g = 0; g < groupCount; g++)
                            {
                                grpStdev[g] = utilities[g].StandardDeviation();
                            }

                            var avgstdev = grpStdev.Average();
                            if (avgstdev != 0)
                            {
                                for (int g = 0; g < groupCount; g++)
                                {
                                    var scalefactor = 1.0;
                                    if (grpStdev[g] != 0)
                                    {
                                        scalefactor = avgstdev / grpStdev[g];
                                    }

                                    for (int idx = 0; idx < fullUtilityCount; idx++)
                                    {
                                        utilities[g][idx] *= scalefactor;
                                    }
                                }
                            }
                        }

                        // Posteriors and shares are refreshed only after every group has moved,
                        // and the likelihood below is evaluated with these new shares.
                        ComputeRespondentProbabilities(groupCount, utilities, ref respProbabilities, ref membership);
                        #endregion

                        #region check convergence
                        var newLogLikelihood = ComputeLogLikelihood(groupCount, utilities, membership);
                        var gain = (newLogLikelihood - oldLogLikelihood);
                        solutionInfo.Iterations.Add(new MaxDiffLatentClassSolutionInfo.IterationInfo()
                        {
                            Iteration = iter + 1,
                            LogLikelihood = newLogLikelihood,
                            Gain = gain,
                            Membership = membership.Copy()
                        });

                        Trace.WriteLine($"Groups:{groupCount} Replication:{rep} Iteration:{iter + 1} LL:{newLogLikelihood} Gain:{gain}");

                        // The negated test also stops on a NaN gain, and on zero or negative
                        // gains; the break comes before the snapshots are refreshed, so the stored
                        // utilities and oldLogLikelihood stay those of the last improving
                        // iteration.
                        if (!(gain > _settings.ConvergenceLimit))
                        {
                            // no improvement in log likelihood
                            // solution has converged
                            break;
                        }

                        oldLogLikelihood = newLogLikelihood;

                        for (int g = 0; g < groupCount; g++)
                        {
                            var bestutil = TrimOffInferiorThreshold(utilities[g].GetCopy());
                            // When CompareTo reports false against the stored snapshot, the new
                            // snapshot replaces it and the group loses its random flag.
                            if (!bestutil.CompareTo(bestUtilities[g]))
                            {
                                bestUtilities[g] = bestutil;
                                solutionInfo.IsRandomSolution[g] = false;
                            }
                        }
                        #endregion

                        if (cl.IsCancellationRequested)
                            break;
                    }


                    // A cancelled worker adds nothing to the bag; the ThrowIfCancellationRequested
                    // after the loop turns cancellation into the Cancelled status.
                    if (!cl.IsCancellationRequested)
                    {
                        // Each group's row is shifted so its last entry is zero.
                        solutionInfo.Solutions = ZeroReference(bestUtilities);
                        solutionInfo.Probabilities = respProbabilities;
                        solutionInfo.Membership = membership;

                        // Each group has _variableCount utilities, plus groupCount-1 free shares
                        // because the shares sum to one; e.g. 10 variables and 3 groups give 32.
                        var paramCount = groupCount * _variableCount + groupCount - 1;
                        solutionInfo.NullLogLikelihood = NullLogLikelihood;
                        solutionInfo.LogLikelihood = oldLogLikelihood;
                        // Example: a null LL of -1000 and a final LL of -600 give -100·400/-1000 =
                        // 40.
                        solutionInfo.PctCert = (-100.0 * (oldLogLikelihood - NullLogLikelihood)) / NullLogLikelihood;  // (L - Lo) / -Lo 
                        solutionInfo.AIC = (-2.0 * oldLogLikelihood) + (2.0 * paramCount);
                        // CAIC, BIC and ABIC use TotalTasks, the count of answered choices, as n;
                        // ABIC uses (n+2)/24 inside the log.
                        solutionInfo.CAIC = (-2.0 * oldLogLikelihood) + (paramCount * (Math.Log(TotalTasks) + 1.0));
                        solutionInfo.BIC = (-2.0 * oldLogLikelihood) + (paramCount * Math.Log(TotalTasks));
                        solutionInfo.ABIC = (-2.0 * oldLogLikelihood) + (paramCount * Math.Log((TotalTasks + 2) / 24.0));
                        // Twice the log-likelihood gain over the null model; RelChiSq divides it
                        // by the parameter count.
                        solutionInfo.ChiSq = 2 * (oldLogLikelihood - NullLogLikelihood);
                        solutionInfo.RelChiSq = solutionInfo.ChiSq / paramCount;

                        _replications.Add(solutionInfo);

                        Interlocked.Increment(ref completed);

                        progress?.Report(new ProgressUpdate(completed / (double) solutions.Count, $"Completed solutions {completed} of {solutions.Count()}", null));
                    }

                    return Task.CompletedTask;
                }).ConfigureAwait(false);

                // Turns a cancelled run into OperationCanceledException, which the catch below
                // maps to the Cancelled status.
                cancellationToken.ThrowIfCancellationRequested();

                foreach (var groupedReplications in _replications.GroupBy(r => r.GroupCount))
                {
                    // The winner is the first replication with the top log-likelihood in the bag's
                    // enumeration order; ConcurrentBag defines no order, so ties may resolve
                    // either way.
                    var maxLogLikelihood = groupedReplications.Max(r => r.LogLikelihood);

                    var replicationInfoWithHighestLogLikelihood = groupedReplications.First(r => r.LogLikelihood == maxLogLikelihood);

                    foreach (MaxDiffLatentClassSolutionInfo info in groupedReplications)
                    {
                        if (info == replicationInfoWithHighestLogLikelihood)
                        {
                            var isIll = false;
                            // Covariances and standard errors, which need a pass over every task,
                            // are computed only for the winning replication.
                            info.Covariances = ComputeCovariances(info.GroupCount, info.Solutions, ref isIll);
                            info.StandardErrors = ComputeStandardErrors(info.GroupCount, info.Covariances);
                            info.IllConditioned = isIll;
                        }
                        else
                        {
                            // Losing replications drop their large arrays but keep their fit
                            // statistics and iteration history, which GetAllReplications still
                            // returns.
                            info.Solutions = null;
                            info.Covariances = null;
                            info.Probabilities = null;
                            info.Membership = null;
                        }
                    }
                }


                // Model is set only on success; every catch path leaves it unset and records a
                // status instead.
                result.Model = this;
            }
            catch (AggregateException ex)
            {
                // Duplicate messages from parallel failures are collapsed and joined with
                // newlines.
                var messages = ex.InnerExceptions.Select(x => x.Message).Distinct().ToList();

                result.Status = OperationResultStatus.Error;
                result.Message = string.Join("\n", messages.ToArray());
                Trace.WriteLine(result.Message);
            }
            catch (OutOfMemoryException ex)
            {
                Trace.WriteLine(ex.Message + "\n" + ex.StackTrace);            
                result.Status = OperationResultStatus.Error;
                result.Message = ex.Message;
            }
            catch (OperationCanceledException)
            {
                result.Status = OperationResultStatus.Cancelled;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message + "\n" + ex.StackTrace);
                result.Status = OperationResultStatus.Error;
                result.Message = ex.Message;
            }
            finally
            {
                // FinishTime is set on success, error and cancellation alike.
                FinishTime = DateTime.Now;
            }

            return result;
        }

        /// <summary>
        /// Computes a per-parameter Newton step for one group, without cross terms: it sums first
        /// and second derivatives of the posterior-weighted choice log-likelihood over every
        /// answered best and worst choice, and for each parameter returns -first/second.
        /// </summary>
        private double[] NewtonGradient(int group, UtilityHelper utilities, double[][] respProbabilities)
        {
            // first and second derivatives of the log-likelihood
            var num = new double[_variableCount + 1];
            var denom = new double[_variableCount + 1];

            for (int respIdx = 0; respIdx < _dataProvider.RespondentCount; respIdx++)
            {
                var respondent = _dataProvider.GetRespondent(respIdx);
                // The respondent's weight scaled by their posterior for this group, so respondents
                // unlikely to be in the group barely move its utilities.
                var postWeight = respProbabilities[respIdx][group] * respondent.Weight;

                foreach (var task in respondent.Tasks)
                {
                    // Per-task sums over all shown items, used below to get each item's "others"
                    // total by subtracting that item's own term.
                    double sumBestExp = 0;
                    double sumWorstExp = 0;

                    foreach (var item in task.Items)
                    {
                        sumBestExp += utilities.GetExponential(item);
                        sumWorstExp += utilities.GetInverseExponential(item);
                    }

                    if (task.Best >= 0)
                    {
                        foreach (var item in task.Items)
                        {
                            double itemExp = utilities.GetExponential(item);
                            // Sum of the exponentials of the other items; with the item's own
                            // exponential it gives the best-choice probability e/(e+othExp).
                            double othExp = sumBestExp - utilities.GetExponential(item);

                            if (item == task.Best)
                            {
                                num[item] += BestFirstDerivative(itemExp, othExp) * postWeight;
                                denom[item] += BestSecondDerivative(itemExp, othExp) * postWeight;
                            }
                            else
                            {
                                num[item] += NotBestFirstDerivative(itemExp, othExp) * postWeight;
                                denom[item] += NotBestSecondDerivative(itemExp, othExp) * postWeight;
                            }
                        }
                    }

                    if (task.Worst >= 0)
                    {
                        foreach (var item in task.Items)
                        {
                            double itemExp = utilities.GetExponential(item);
                            // For the worst choice, itemExp stays the item's GetExponential value,
                            // while othExp sums the other items' GetInverseExponential values; the
                            // worst helpers combine the two as beta·exp + 1.
                            double othExp = sumWorstExp - utilities.GetInverseExponential(item);

                            if (item == task.Worst)
                            {
                                num[item] += WorstFirstDerivative(itemExp, othExp) * postWeight;
                                denom[item] += WorstSecondDerivative(itemExp, othExp) * postWeight;
                            }
                            else
                            {
                                num[item] += NotWorstFirstDerivative(itemExp, othExp) * postWeight;
                                denom[item] += NotWorstSecondDerivative(itemExp, othExp) * postWeight;
                            }
                        }
                    }
                }
            }

            var solutions = new double[_variableCount + 1];
            for (int idx = 0; idx < solutions.Length; idx++)
            {
                // A zero second derivative means the parameter appeared in no answered task for
                // this group, e.g. the reference slot; the fallback step is -utility, so adding it
                // sets that parameter to 0.
                if (denom[idx] != 0)
                {
                    solutions[idx] = (num[idx] / denom[idx]) * -1; // note:  * -1 is to switch back the sign
                }
                else
                {
                    solutions[idx] = utilities[idx] * -1;
                }
            }

            return solutions;
        }

        /// <summary>
        /// With exp the chosen item's exponential and beta the others' sum, these are the first and
        /// second derivatives of ln(exp/(exp+beta)) with respect to the chosen item's utility.
        /// </summary>
        private double BestFirstDerivative(double exp, double beta) =>
            beta / (exp + beta);

        private double BestSecondDerivative(double exp, double beta) =>
            (-beta * exp) / Math.Pow(exp + beta, 2.0);

        /// <summary>
        /// For a shown item that was not chosen best, these are the derivatives of the chosen
        /// item's log-probability with respect to that item's utility.
        /// </summary>
        private double NotBestFirstDerivative(double exp, double beta) =>
            (-1 * exp) / (exp + beta);

        private double NotBestSecondDerivative(double exp, double beta) =>
            (-1 * beta * exp) / Math.Pow(exp + beta, 2.0);

        /// <summary>
        /// Worst-choice counterparts: the first derivative is negative for the chosen worst item
        /// and positive for the others, and all second derivatives are negative.
        /// </summary>
        private double WorstFirstDerivative(double exp, double beta) =>
            (-1 * beta * exp) / ((beta * exp) + 1);

        private double WorstSecondDerivative(double exp, double beta) =>
            (-1 * beta * exp) / Math.Pow((beta * exp) + 1, 2.0);

        private double NotWorstFirstDerivative(double exp, double beta) =>
            1.0 / ((beta * exp) + 1);

        private double NotWorstSecondDerivative(double exp, double beta) =>
            (-1 * beta * exp) / Math.Pow((beta * exp) + 1, 2.0);


        /// <summary>
        /// Unweighted sum over respondents, whereas ComputeLogLikelihood weights each respondent
        /// and then rescales the total to respondent count, so the two stay comparable.
        /// </summary>
        private double ComputeNullLogLikelihood()
        {
            double logLlik = 0.0;
            for (int respIdx = 0; respIdx < _dataProvider.RespondentCount; respIdx++)
            {
                var respondent = _dataProvider.GetRespondent(respIdx);
                var respIdxLogLlik = 0.0;

                foreach (var task in respondent.Tasks)
                {
                    if (task.Best >= 0)
                    {
                        // Every shown item counts, so a 5-item task contributes -ln 5 for each
                        // answered side.
                        respIdxLogLlik -= Math.Log(task.Items.Count());
                    }

                    if (task.Worst >= 0)
                    {
                        respIdxLogLlik -= Math.Log(task.Items.Count());
                    }
                }

                logLlik += respIdxLogLlik;
            }

            return logLlik;
        }

        /// <summary>
        /// Mixture log-likelihood: for each respondent it multiplies the best and worst
        /// probabilities over all tasks under each group, mixes the groups by their shares, takes
        /// the log and weights it, then rescales by RespondentCount/_sumRespWeights; e.g. 100
        /// respondents with total weight 200 give a factor of 0.5.
        /// </summary>
        private double ComputeLogLikelihood(int groupCount, UtilityHelper[] utilities, double[] membership)
        {
            var respProbabilities = new double[groupCount];

            double logLlik = 0.0;
            
            for (int respIdx = 0; respIdx < _dataProvider.RespondentCount; respIdx++)
            {
                var respondent = _dataProvider.GetRespondent(respIdx);

                // The buffer is reused across respondents, so it is reset to 1 before each
                // respondent's product.
                respProbabilities.Initialize(1);

                foreach (var task in respondent.Tasks)
                {
                    for (int g = 0; g < groupCount; g++)
                    {
                        if (task.Best >= 0)
                        {
                            double sumExp = 0;

                            foreach (var it in task.Items)
                            {
                                sumExp += utilities[g].GetExponential(it);
                            }

                            respProbabilities[g] *= utilities[g].GetExponential(task.Best) / sumExp;
                        }

                        if (task.Worst >= 0)
                        {
                            double sumExp = 0;

                            foreach (var item in task.Items)
                            {
                                sumExp += utilities[g].GetInverseExponential(item);
                            }

                            respProbabilities[g] *= utilities[g].GetInverseExponential(task.Worst) / sumExp;
                        }
                    }
                }

                double respIdxLogLlik = 0.0;
                for (int g = 0; g < groupCount; g++)
                {
                    respIdxLogLlik += respProbabilities[g] * membership[g];
                }

                logLlik += (respondent.Weight * Math.Log(respIdxLogLlik));
            }

            logLlik *= _dataProvider.RespondentCount / _sumRespWeights;

            return logLlik;
        }

        /// <summary>
        /// Posterior pass: builds each respondent's per-group task-probability product, multiplies
        /// it by the current share, normalises it into posteriors that replace the row, and sets
        /// each share to the weighted mean of the posteriors, so the shares sum to one.
        /// </summary>
        private void ComputeRespondentProbabilities(int groupCount, UtilityHelper[] utilities,
            ref double[][] probabilities, ref double[] membership)
        {
            var newGroupSizes = new double[groupCount];

            for (int respIdx = 0; respIdx < _dataProvider.RespondentCount; respIdx++)
            {
                var respondent = _dataProvider.GetRespondent(respIdx);

                probabilities[respIdx].Initialize(1);

                foreach (var task in respondent.Tasks)
                {
                    for (int g = 0; g < groupCount; g++)
                    {
                        if (task.Best >= 0)
                        {
                            // The position of the chosen item among the shown items; when it is
                            // not among them, this choice leaves the product unchanged.
                            var yHatBest = task.Items.IndexOf(item => item == task.Best);
                            if (yHatBest>=0)
                            {
                                var expUtil = task.Items.Select(i => utilities[g].GetExponential(i)).ToArray();
                                var expUtilSum = expUtil.Sum();
                                var yHats = expUtil.Select(x => x / expUtilSum).ToArray();
                                probabilities[respIdx][g] *= yHats[yHatBest];
                            }
                        }

                        if (task.Worst >= 0)
                        {
                            var yHatWorst = task.Items.IndexOf(item => item == task.Worst);
                            if (yHatWorst >= 0)
                            {
                                var expUtil = task.Items.Select(i => utilities[g].GetInverseExponential(i)).ToArray();
                                var expUtilSum = expUtil.Sum();
                                var yHats = expUtil.Select(x => x / expUtilSum).ToArray();
                                probabilities[respIdx][g] *= yHats[yHatWorst];
                            }
                        }
                    }
                }

                var newProbabilities = new double[groupCount];
                for (int g = 0; g < groupCount; g++)
                {
                    // double.Epsilon keeps the sum above zero: if every product underflows to 0,
                    // each group gets Epsilon and the normalisation yields 1/groupCount each.
                    newProbabilities[g] = ((probabilities[respIdx][g]) * (membership[g])) + double.Epsilon;
                }

                // The row is replaced with a new array rather than written in place, and it sums
                // to one.
                probabilities[respIdx] = newProbabilities.Select(x => x / newProbabilities.Sum()).ToArray();

                for (int g = 0; g < groupCount; g++)
                {
                    newGroupSizes[g] += probabilities[respIdx][g] * respondent.Weight;
                }
            }

            for (int g = 0; g < groupCount; g++)
            {
                membership[g] = newGroupSizes[g] / _sumRespWeights;
            }
        }

        /// <summary>
        /// Enforces the ordering constraints: each pair [g, f] with f = int.MaxValue forces utility
        /// g to be non-negative, int.MinValue forces it to be non-positive, and any other f
        /// requires utility g ≥ utility f; passes repeat until one pass changes nothing.
        /// </summary>
        private void Constrain(UtilityHelper utilities)
        {
            if (_settings.Constraints == null || _settings.Constraints.Any() == false)
            {
                return;
            }

            var gap = 0.0001;
            int rounds = 0;
            while (true)
            {
                rounds++;
                var restart = false;

                for (int idx = 0; idx < _settings.Constraints.Length; idx++)
                {
                    var g = _settings.Constraints[idx][0];
                    var f = _settings.Constraints[idx][1];

                    if (f == int.MaxValue)
                    {
                        if (utilities[g] < 0)
                        {
                            // Negative values are moved just above zero, not to zero, so the rule
                            // holds with a margin.
                            utilities[g] = gap;
                            restart = true;
                        }
                    }
                    else if (f == int.MinValue)
                    {
                        if (utilities[g] > 0)
                        {
                            utilities[g] = -1 * gap;
                            restart = true;
                        }
                    }
                    else if (utilities[g] < utilities[f])
                    {
                        restart = true;

                        // f is better, g is worse
                        var avg = (utilities[g] + utilities[f]) / 2;
                        // Example: g = 1 and f = 3 average to 2, giving g = 2.0001 and f = 1.9999,
                        // so g then exceeds f by twice the gap.
                        utilities[g] = avg + gap;
                        utilities[f] = avg - gap;
                    }
                }

                if (!restart)
                {
                    break;
                }

                // Fixing one pair can break another, so after 10000 passes that still changed
                // something the estimation is aborted with an exception, which EstimateAsync
                // reports as an error.
                if (rounds == 10000)
                {
                    throw new Exception("The constraints could not be satisfied.  Please try fewer constraints.");
                }
            }

            return;
        }

        /// <summary>
        /// For each group, builds an information matrix from dummy-coded task rows (+1 for best
        /// choices, -1 for worst), centres each row, sums weighted outer products over all answered
        /// choices, divides by the mean weight and inverts; near-singular matrices get a ridge on
        /// the diagonal first.
        /// </summary>
        private double[][][] ComputeCovariances(int groupCount, double[][] utilities, ref bool isIllConditioned)
        {
            var covariances = new double[groupCount][][];

            for (int g = 0; g < groupCount; g++)
            {
                covariances[g] = _variableCount.AllocateMatrix<double>();

                var workingUtilities = new double[_variableCount];

                // Local function that captures this group's covariance matrix and working
                // utilities; it is called once per answered choice.
                void AddPartialCovariances(MaxDiffUncodedBuildRespondent.Task task, double designCode, double respWeight)
                {
                    var numItems = task.Items.Length;
                    var dummyCodedXrow = numItems.AllocateMatrix<double>(_variableCount);

                    for (int itemIdx = 0; itemIdx < numItems; itemIdx++)
                    {
                        // Items whose index is at or past _variableCount get no column and stay as
                        // all-zero rows.
                        if (task.Items[itemIdx] < _variableCount)
                        {
                            dummyCodedXrow[itemIdx][task.Items[itemIdx]] = designCode;
                        }
                    }

                    // One value per shown item; below, each value weights that item's row, and
                    // together they produce the centring vector.
                    var taskYHat = Statistics.AnalysisFunctions.ComputeYHat(dummyCodedXrow, workingUtilities);

                    // Vector of length _variableCount that is subtracted from every item row, so
                    // the outer products below are taken about it.
                    var payne = Statistics.LinearAlgebra.Multiply(taskYHat, dummyCodedXrow);

                    for (int itemIdx = 0; itemIdx < numItems; itemIdx++)
                    {
                        var xrow = dummyCodedXrow[itemIdx];
                        for (int idx = 0; idx < _variableCount; idx++)
                        {
                            xrow[idx] -= payne[idx];
                        }
                    }

                    for (int itemIdx = 0; itemIdx < numItems; itemIdx++)
                    {
                        // Each item's outer product xᵀx is weighted by its value from taskYHat and
                        // by the respondent weight.
                        var weight = taskYHat[itemIdx] * respWeight;

                        for (int idx = 0; idx < _variableCount; idx++)
                        {
                            for (int idx1 = 0; idx1 < _variableCount; idx1++)
                            {
                                covariances[g][idx][idx1] += (dummyCodedXrow[itemIdx][idx] *
                                    weight *
                                    dummyCodedXrow[itemIdx][idx1]);
                            }
                        }
                    }
                }

                // Working utilities are taken relative to the last entry, covering only the first
                // _variableCount slots.
                var lastUtil = utilities[g].Last();
                for (int idx = 0; idx < _variableCount; idx++)
                {
                    workingUtilities[idx] = utilities[g][idx] - lastUtil;
                }

                using (var timer = new TraceTimer("ComputeCovariances", false))
                {
                    for (int respIdx = 0; respIdx < _dataProvider.RespondentCount; respIdx++)
                    {
                        var respondent = _dataProvider.GetRespondent(respIdx);

                        foreach(var task in respondent.Tasks)
                        {
                            if (task.Best >= 0)
                            {
                                AddPartialCovariances(task, 1, respondent.Weight);
                            }

                            if (task.Worst >= 0)
                            {
                                AddPartialCovariances(task, -1, respondent.Weight);
                            }
                        }
                    }

                    // Example: if every weight is 2, the summed matrix is twice the unweighted
                    // one, and dividing by the mean of 2 undoes that.
                    if (_avgRespWeight != 1.0)
                    {
                        for (int idx = 0; idx < _variableCount; idx++)
                        {
                            for (int idx1 = 0; idx1 < _variableCount; idx1++)
                            {
                                covariances[g][idx][idx1] /= _avgRespWeight;
                            }
                        }
                    }

                    try
                    {
                        // A determinant at or below 1e-10 is thrown on purpose, so near-singular
                        // matrices and failed inversions share one recovery path.
                        if (covariances[g].Determinant() <= 0.0000000001)
                        {
                            throw new Exception();
                        }

                        covariances[g] = covariances[g].Inverse();
                    }
                    catch
                    {
                        isIllConditioned = true;

                        // Adds 1e-5 to every diagonal entry, up to 1000 times (0.01 in total),
                        // stopping once the determinant clears 1e-10; inversion then runs whether
                        // or not it did.
                        for (int iter = 0; iter < 1000; iter++)
                        {
                            Trace.WriteLine($"Performing ridge regression {iter + 1}");
                            for (int idx = 0; idx < _variableCount; idx++)
                            {
                                covariances[g][idx][idx] = covariances[g][idx][idx] + 0.00001;
                            }

                            if (covariances[g].Determinant() > 0.0000000001)
                            {
                                break;
                            }
                        }

                        // If this inversion throws, the exception leaves ComputeCovariances and
                        // EstimateAsync reports it as an error.
                        covariances[g] = covariances[g].Inverse();
                    }
                }
            }

            return covariances;
        }

        /// <summary>
        /// Standard errors are square roots of the covariance diagonals, with one extra trailing
        /// column for the reference slot set to double.Epsilon; a negative diagonal gives NaN.
        /// </summary>
        private double[][] ComputeStandardErrors(int groupCount, double[][][] covariances)
        {
            var varCount = covariances[0].RowCount();

            var standErrs = groupCount.AllocateMatrix<double>(varCount + 1);

            for (int g = 0; g < groupCount; g++)
            {
                for (int idx = 0; idx < varCount; idx++)
                {
                    standErrs[g][idx] = Math.Sqrt(covariances[g][idx][idx]);
                }

                standErrs[g][varCount] = double.Epsilon;
            }

            return standErrs;
        }

        /// <summary>
        /// Drops the last element only when the index helper reports a coded inferior-threshold
        /// parameter; otherwise it returns the same array.
        /// </summary>
        private double[] TrimOffInferiorThreshold(double[] utilities)
        {
            if (!_indexHelper.HasCodedInferiorThresholdParameter)
            {
                return utilities;
            }
            else
            {
                return utilities.Truncate(utilities.Length - 1);
            }
        }

        /// <summary>
        /// Works on a copy and subtracts each row's last entry from the whole row; e.g. [1.2, 0.4,
        /// 0.5] becomes [0.7, -0.1, 0].
        /// </summary>
        private double[][] ZeroReference(double[][] bestUtilities)
        {
            var rowCount = bestUtilities.RowCount();
            var columnCount = bestUtilities.ColumnCount();
            var result = bestUtilities.Copy();

            for (int i = 0; i < rowCount; i++)
            {
                var scale = result[i].Last();
                for (int idx = 0; idx < columnCount; idx++)
                {
                    result[i][idx] -= scale;
                }
            }
            return result;
        }

        /// <summary>
        /// Blocks synchronously on the missing-item lookup; only when the respondent has an
        /// Unavailable item are the utilities shifted so the last entry is zero, and those items
        /// are then overwritten with the configured utility.
        /// </summary>
        private double[] ReplaceUnavailableValues(string id, double[] utilities)
        {
            var missingResults = _missingItemInfo.GetMissingItemsAsync(id).GetAwaiter().GetResult();

            if (missingResults.Any(kv => kv.Value == MaxDiffItemMissingReason.Unavailable))
            {

                double scale = utilities.Last();
                var result = utilities.Select(u => u - scale).ToArray();

                foreach (int idx in missingResults.Keys)
                {
                    if (missingResults[idx] == MaxDiffItemMissingReason.Unavailable)
                    {
                        result[idx] = _missingUnavailableUtility;
                    }
                }

                return result;
            }

            // When nothing is Unavailable, the input comes back unshifted.
            return utilities;
        }

        public IEnumerable<string> ItemLabels => _dataProvider.ItemLabels;

        public int ItemCount => _dataProvider.ItemCount;
        
        public int ItemsPerSet => _dataProvider.ItemsPerSet;

        public MaxDiffAnchorMethod AnchorMethod => _dataProvider.AnchorMethod;

        public int[] SolutionGroupSizes => _settings.SolutionGroupSizes;

        /// <summary>
        /// Returns the winning replication's own arrays, not copies, so changes made by a caller
        /// affect later reads.
        /// </summary>
        public void GetSolution(int groupcount, ref double[][] utilities, ref double[][] stderrors, ref double[] membership)
        {
            if (!_replications.Where(r => r.GroupCount == groupcount).Any())
                throw new ArgumentOutOfRangeException("Group Count");

            var replication = GetBestReplication(groupcount);

            utilities = replication.Solutions;
            stderrors = replication.StandardErrors;
            membership = replication.Membership;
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

        /// <summary>
        /// Individual utilities are the posterior-weighted average of the group solutions; e.g.
        /// posteriors 0.75 and 0.25 with item utilities 2 and -2 give 1.0; they are then
        /// re-referenced.
        /// </summary>
        public void GetRespondent(int idx, int groupcount, ref string id, ref double weight, ref double[] probabilities, ref double[] utilities)
        {
            if (idx < 0 || idx >= _dataProvider.RespondentCount)
                throw new ArgumentOutOfRangeException("Respondent Index");

            if (!_replications.Where(r => r.GroupCount == groupcount).Any())
                throw new ArgumentOutOfRangeException("Group Count");

            var respondent = _dataProvider.GetRespondent(idx);

            id = respondent.ID;
            weight = respondent.Weight;

            var bestReplication = GetBestReplication(groupcount);

            // This is the stored posterior row itself, so a caller that changes it alters the
            // model's results.
            probabilities = bestReplication.Probabilities[idx];

            var numCols = bestReplication.Solutions.ColumnCount();

            utilities = new double[numCols];

            for (int g = 0; g < groupcount; g++)
            {
                for (int resp = 0; resp < numCols; resp++)
                {
                    utilities[resp] += (bestReplication.Solutions[g][resp] * probabilities[g]);
                }
            }

            // If there were datapoints grayed out sometimes, the utilities for those and only those items 
            // will be set to a missingUtility value
            // ... otherwise,
            // shift utilites by subtracting off the value of final threshold in utilities, 
            // setting last threshold to 0
            // if utils[last] = x, utils[k] - utils[last] = x - utils[last] = x -x = 0

            if (_missingReasons.Contains(MaxDiffItemMissingReason.Unavailable))
            {
                // This path also shifts the utilities so the last entry is zero, but only for
                // respondents with an Unavailable item.
                utilities = ReplaceUnavailableValues(id, utilities);
            }
            else
            {
                var scale = utilities.Last();
                for (int i = 0; i < utilities.Length; i++)
                {
                    utilities[i] = utilities[i] - scale;
                }
            }
        }

        /// <summary>
        /// Index of the group with the highest posterior, with ties going to the first; there is no
        /// group-count check, so an unknown count surfaces as the InvalidOperationException that
        /// LINQ's Max throws on an empty sequence.
        /// </summary>
        public int GetRespondentMembership(int idx, int groupcount)
        {
            if (idx < 0 || idx >= _dataProvider.RespondentCount)
                throw new ArgumentOutOfRangeException("Respondent Index");

            var replication = GetBestReplication(groupcount);

            var pArray = replication.Probabilities[idx];

            var maxP = pArray.Max();

            return pArray.IndexOf(p => p == maxP);
        }

        /// <summary>
        /// Picks the first replication with the highest log-likelihood for the group count; only
        /// that one still holds solutions and probabilities after EstimateAsync.
        /// </summary>
        public MaxDiffLatentClassSolutionInfo GetBestReplication(int groupcount)
        {
            var bestReplications = GetAllReplications(groupcount);
            var maxloglikelihood = bestReplications.Max(r => r.LogLikelihood);
            return bestReplications.First(r => r.LogLikelihood == maxloglikelihood);
        }

        /// <summary>
        /// Includes losing replications, whose fit statistics and iterations remain but whose
        /// arrays are null.
        /// </summary>
        public IEnumerable<MaxDiffLatentClassSolutionInfo> GetAllReplications(int groupcount) =>
            _replications.Where(r => r.GroupCount == groupcount);

        /// <summary>
        /// The seed actually used, including a clock-derived one when the setting was 0, so the run
        /// can be reproduced.
        /// </summary>
        public int RandomSeedUsed { get; private set; }

        public double MininumRespondentWeight { get; private set; }

        public double MaximumRespondentWeight { get; private set; }

        /// <summary>
        /// Count of answered best and worst choices, not of tasks; a task with both answered counts
        /// twice.
        /// </summary>
        public double TotalTasks { get; private set; }

        public double NullLogLikelihood { get; private set; }
        public DateTime StartTime { get; private set; }
        public DateTime FinishTime { get; private set; }

    }
}
