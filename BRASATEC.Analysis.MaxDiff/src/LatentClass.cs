/*
 * Fits a latent-class logit model to best/worst choice data by running many random starts in
 * parallel, one for each group count and replication number that the combination enumerator
 * yields. The static Estimate creates an instance and hands it back as the results interface
 * before the private Estimate runs. That method gathers weight and choice statistics and computes
 * the null log-likelihood. For each start it then alternates Newton steps on each group's
 * utilities with recomputed class probabilities and membership shares, until the log-likelihood
 * gain drops below the convergence limit. Finished starts go into a concurrent bag with fit
 * statistics, and the remaining members read results back from that bag by group count.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis;
using BRASATEC.Application;
using BRASATEC.Data;
using BRASATEC.Shared.CombinationEnumerator;

namespace BRASATEC.Analysis.MaxDiff;

/// <summary>
/// The private constructor means instances come only from the static Estimate, so the object that
/// ran the estimation is the one that serves its results through the interface members.
/// </summary>
public class LatentClass : ILatentClassResults
{
    private INewMaxDiffDataProvider _provider;
    /// <summary>
    /// Number of estimated utilities: ItemCount - 1, plus one when an anchor method is set. Each
    /// UtilityHelper holds one slot beyond this, and that slot is never stepped or reported.
    /// </summary>
    private int _varcount;
    private ILatentClassSettings _settings;
    /// <summary>
    /// Parallel loop bodies each add one finished start here, which is why a concurrent collection
    /// is used; every result accessor filters it by GroupCount.
    /// </summary>
    private ConcurrentBag<LatentClassSolutionInfo> _replications = new ConcurrentBag<LatentClassSolutionInfo>();
    /// <summary>
    /// Sum of all respondent weights, filled in Estimate before any likelihood work.
    /// ComputeLogLikelihood and ComputeRespondentProbabilities divide by it.
    /// </summary>
    private double _sumrespweights = 0;
    /// <summary>
    /// Mean respondent weight; ComputeCovariances divides its information matrices by it whenever
    /// it is not exactly 1.
    /// </summary>
    private double _avgrespweight = 0;

    private LatentClass() { }

    /// <summary>
    /// The results out-parameter is assigned before estimation starts, so the caller holds the
    /// instance even when the returned status is Failure or Canceled.
    /// </summary>
    public static LatentClassResult Estimate(INewMaxDiffDataProvider provider, ILatentClassSettings settings, ILatentClassProgress progress, ref ILatentClassResults results)
    {
        var lc = new LatentClass { _provider = provider, _settings = settings };
        results = lc;
        return lc.Estimate(progress);
    }

    private LatentClassResult Estimate(ILatentClassProgress progress)
    {
        var result = new LatentClassResult();
        try
        {
            StartTime = DateTime.Now;
            progress?.ShowProgress();

            // Example: 10 items with no anchor gives 9 estimated utilities; with an anchor method
            // it gives 10.
            _varcount = _provider.ItemCount - 1;
            if (_provider.AnchorMethod != AnchorMethod.None)
                ++_varcount;

            progress?.AddMessage("Preparing to estimate, please wait...", 0.0);

            // calculate useful statistics about the respondent weights
            MininumRespondentWeight = Int32.MaxValue;
            // Starting at the opposite extremes lets the first respondent's weight replace both
            // bounds.
            MaximumRespondentWeight = Int32.MinValue;
            // TotalTasks counts recorded choices, not tasks. A task with both a best and a worst
            // choice adds 2, and a negative index means no choice was recorded.
            TotalTasks = 0;
            for (int r = 0; r < _provider.RespondentCount; ++r)
            {
                var respondent = _provider.GetRespondent(r);
                _sumrespweights += respondent.Weight;
                foreach (var t in respondent.Tasks)
                {
                    if (t.Best >= 0) ++TotalTasks;
                    if (t.Worst >= 0) ++TotalTasks;
                }
                MininumRespondentWeight = Math.Min(MininumRespondentWeight, respondent.Weight);
                MaximumRespondentWeight = Math.Max(MaximumRespondentWeight, respondent.Weight);
            }
            // With zero respondents this is 0/0 in double arithmetic and yields NaN.
            _avgrespweight = _sumrespweights / _provider.RespondentCount;

            RandomSeedUsed = _settings.RandomSeed;
            // A seed of 0 means a seed is taken from the clock: ticks modulo 10000 plus 1, which
            // gives a value from 1 to 10000. It is stored so the run can be repeated.
            if (RandomSeedUsed == 0)
                RandomSeedUsed = Convert.ToInt32((DateTime.Now.Ticks % 10000) + 1);

            NullLogLikelihood = ComputeNullLogLikelihood();

            // A group whose utility range exceeds this after a Newton step is shrunk
            // proportionally. For example, a range from -4 to 8 (width 12) is multiplied by 10/12.
            double scalingcutoff = 10;

            // Each element is read as a pair, with the group count first and the replication
            // number second; the progress message uses the count of these elements as the total.
            var solutions = CombinationEnumerator<int>.Create(_settings.SolutionGroupSizes, Enumerable.Range(1, _settings.ReplicationCount).ToArray()).GetCombinations();
            int completed = 0;
            Parallel.ForEach(solutions, new ParallelOptions { MaxDegreeOfParallelism = _settings.MaxDegreeOfParallelism }, (sol, loopstate) =>
            {
                // Starts that begin after another start has called Stop for cancellation do
                // nothing.
                if (loopstate.ShouldExitCurrentIteration)
                    return;
                int groupcount = sol[0];
                int replication = sol[1];

                var info = new LatentClassSolutionInfo { GroupCount = groupcount, Replication = replication };

                var rand = new MTRandomGenerator();
                // Each start's seed is RandomSeedUsed plus groupcount plus replication, so a start
                // is reproducible. Note that the pairs (2,3) and (3,2) get the same seed.
                rand.Seed(RandomSeedUsed + groupcount + replication);

                // Membership begins as equal shares; with 4 groups each share is 0.25.
                double[] respondentmembership = Enumerable.Repeat(1.0 / groupcount, groupcount).ToArray();
                // Each group's flag stays set until an accepted iteration changes that group's
                // saved utilities.
                info.IsRandomSolution = new Boolean[groupcount];
                info.IsRandomSolution.Initialize(true);

                var utilities = new UtilityHelper[groupcount];
                for (int g = 0; g < groupcount; ++g)
                {
                    // The first _varcount slots get small random starting values, while the extra
                    // last slot stays at zero.
                    utilities[g] = new UtilityHelper(_varcount + 1);
                    for (int u = 0; u < _varcount; ++u)
                        utilities[g][u] = rand.NextDouble(0.2) - 0.1;
                    Constrain(utilities[g]);
                }

                var respondentprobabilities = CollectionExtensions.AllocateMatrix<double>(_provider.RespondentCount, groupcount);
                // The initial E-step runs before any Newton step because NewtonGradient weights
                // each respondent by these class probabilities.
                ComputeRespondentProbabilities(groupcount, utilities, ref respondentprobabilities, ref respondentmembership);

                // make a backup of utilities at stage 0 in case 1st iteration doesn't improve log-likelihood
                var utilitiesstage0 = new double[groupcount][];
                for (int g = 0; g < groupcount; ++g)
                    utilitiesstage0[g] = utilities[g].GetCopy();

                // The first iteration's gain is measured against the equal-probability model.
                var ll = NullLogLikelihood;
                for (int iteration = 0; iteration < _settings.MaxIterations && !loopstate.ShouldExitCurrentIteration; ++iteration)
                {
                    for (int g = 0; g < groupcount; ++g)
                    {
                        // The step covers only the first _varcount utilities, so the last slot is
                        // left unchanged.
                        var d = NewtonGradient(g, utilities[g], respondentprobabilities);
                        for (int u = 0; u < _varcount; ++u)
                            utilities[g][u] += d[u];
                        Constrain(utilities[g]);
                        double maxutilityvalue = utilities[g].Max();
                        double minutilityvalue = utilities[g].Min();
                        if ((maxutilityvalue - minutilityvalue) > scalingcutoff)
                        {
                            info.ScaleWasConstrained |= true;
                            double factor = scalingcutoff / (maxutilityvalue - minutilityvalue);
                            for (int u = 0; u < _varcount; ++u)
                                utilities[g][u] *= factor;
                        }
                    }

                    // Each group is rescaled so that its standard deviation equals the average
                    // across groups. For example, SDs of 1 and 3 average to 2, giving factors 2
                    // and 2/3. The standard deviation is taken over every slot, including the last
                    // one.
                    if (_settings.UseScaleConstraints)
                    {
                        var scaledata = new double[groupcount];
                        for (int g = 0; g < groupcount; ++g)
                            scaledata[g] = utilities[g].StandardDeviation();
                        double avg = scaledata.Average();
                        for (int g = 0; g < groupcount; ++g)
                        {
                            double factor = avg / scaledata[g];
                            for (int u = 0; u < _varcount; ++u)
                                utilities[g][u] *= factor;
                        }
                    }

                    // The E-step runs with the updated utilities, and the new log-likelihood is
                    // then scored with the membership shares it produced.
                    ComputeRespondentProbabilities(groupcount, utilities, ref respondentprobabilities, ref respondentmembership);
                    var ll2 = ComputeLogLikelihood(groupcount, utilities, respondentmembership);
                    double gain = ll2 - ll;
                    info.Iterations.Add(new LatentClassSolutionInfo.IterationInfo { Iteration = iteration + 1, LogLikelihood = ll2, Gain = gain, Membership = respondentmembership.Copy() });

                    Trace.WriteLine(String.Format("Groups:{0} Replication:{1} Iteration:{2} LL:{3} Gain:{4}", groupcount, replication, iteration + 1, ll2, gain));
                    // Written as a negated comparison so that a NaN gain also ends the iteration.
                    // Because this exit happens before ll and utilitiesstage0 are updated, the
                    // non-improving utilities are not kept.
                    if (!(gain > _settings.ConvergenceLimit))
                        break;
                    ll = ll2;

                    for (int g = 0; g < groupcount; ++g)
                    {
                        var savedutil = utilities[g].GetCopy();
                        // Only groups whose utilities CompareTo reports as different from the
                        // saved copy are updated and lose their random-start flag.
                        if (!savedutil.CompareTo(utilitiesstage0[g]))
                        {
                            utilitiesstage0[g] = savedutil;
                            info.IsRandomSolution[g] = false;
                        }
                    }

                    if (progress != null && progress.CheckForCancel())
                    {
                        // Stop prevents new starts from being taken up. Starts already running see
                        // ShouldExitCurrentIteration and skip storing their results.
                        loopstate.Stop();
                        result.Status = LatentClassResultStatus.Canceled;
                    }
                }

                // Starts interrupted by Stop are not stored, so a canceled run keeps only the
                // starts that finished before the cancellation.
                if (!loopstate.ShouldExitCurrentIteration)
                {
                    // Take(_varcount) drops the extra last slot from the reported utilities.
                    info.Solutions = utilitiesstage0.Select(v => v.Take(_varcount).ToArray()).ToArray();
                    Boolean illconditioned = false;
                    info.Covariances = ComputeCovariances(groupcount, utilitiesstage0, ref illconditioned);
                    info.StandardErrors = ComputeStandardErrors(groupcount, info.Covariances);
                    info.Probabilities = respondentprobabilities;
                    info.Membership = respondentmembership;
                    // Membership shares sum to one, so only groupcount - 1 of them are free. For
                    // example, 3 groups with 9 utilities gives 27 + 2 = 29 parameters.
                    int parameterCount = (groupcount * _varcount) + (groupcount - 1);
                    info.IllConditioned = illconditioned;
                    info.NullLogLikelihood = NullLogLikelihood;
                    info.LogLikelihood = ll;
                    // Percentage improvement over the null model. For example, a null value of
                    // -1000 and an ll of -700 gives 30.
                    info.PctCert = -100 * (ll - NullLogLikelihood) / NullLogLikelihood;
                    info.AIC = -2 * ll + 2 * parameterCount;
                    // The information criteria use the number of recorded choices as their sample
                    // size. TotalTasks is a double, so (TotalTasks + 2) / 24 is not truncated.
                    info.CAIC = -2 * ll + parameterCount * (Math.Log(TotalTasks) + 1);
                    info.BIC = -2 * ll + parameterCount * Math.Log(TotalTasks);
                    info.ABIC = -2 * ll + parameterCount * Math.Log((TotalTasks + 2) / 24);
                    info.ChiSq = 2 * (ll - NullLogLikelihood);
                    info.RelChiSq = info.ChiSq / parameterCount;

                    _replications.Add(info);

                    // Interlocked is used because starts finish concurrently and all of them share
                    // this counter.
                    Interlocked.Increment(ref completed);
                    progress?.AddMessage(String.Format("Completed solutions {0} of {1}", completed, solutions.Count()), (double)completed / solutions.Count());
                }
            });

            // we have completed the solutions set - let's remove all solution vectors except the likelihood for all but the best from each set
            // that way we retain a complete record of what happened, but can quickly store these in the session object
            // we want to stored the grouped collections and make it so we only ever store one set of coefficient arrays for a given model size
            foreach (var g in _replications.GroupBy(r => r.GroupCount))
            {
                // The best start is picked by the same highest-log-likelihood, first-match rule
                // that GetBestReplication uses. Membership and Iterations are kept for every
                // start.
                var ll = g.Max(r => r.LogLikelihood);
                var best = g.First(r => r.LogLikelihood == ll);
                foreach (var r in g)
                {
                    if (r == best)
                        continue;
                    r.Solutions = null;
                    r.Covariances = null;
                    r.StandardErrors = null;
                    r.Probabilities = null;
                }
            }
        }
        catch (AggregateException ex)
        {
            // Parallel.ForEach wraps exceptions thrown inside starts, such as the one from
            // Constrain. Identical messages from several starts are collapsed into one line.
            var distincterrors = new List<String>(ex.InnerExceptions.Select(x => x.Message).Distinct());
            result.Status = LatentClassResultStatus.Failure;
            result.Error = String.Join("\n", distincterrors.ToArray());
            Trace.WriteLine(result.Error);
        }
        catch (OutOfMemoryException ex)
        {
            Trace.WriteLine(ex.Message + "\n" + ex.StackTrace);
            result.Status = LatentClassResultStatus.Failure;
            result.Error = ex.Message;
        }
        catch (OperationCanceledException)
        {
            result.Status = LatentClassResultStatus.Canceled;
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex.Message + "\n" + ex.StackTrace);
            result.Status = LatentClassResultStatus.Failure;
            result.Error = ex.Message;
        }
        finally
        {
            // The progress display is hidden and FinishTime is recorded on every exit path,
            // including failure and cancellation.
            progress?.HideProgress();
            FinishTime = DateTime.Now;
        }
        return result;
    }

    #region first/second derivative math

    /// <summary>
    /// Accumulates, for one group, the first and second derivatives of the log-likelihood for each
    /// item across all best and worst choices. Each respondent is weighted by its class probability
    /// for that group times its weight. It then returns a diagonal Newton step per item.
    /// </summary>
    private double[] NewtonGradient(int group, UtilityHelper utilities, double[][] respprobabilities)
    {
        var firstDerivatives = new double[_varcount + 1];
        var secondDerivatives = new double[_varcount + 1];

        // find utility sums for each row
        for (int r = 0; r < _provider.RespondentCount; ++r)
        {
            var respondent = _provider.GetRespondent(r);
            double respprobweight = respprobabilities[r][group] * respondent.Weight;

            foreach (var task in respondent.Tasks)
            {
                // These are the sums of exp(u) and exp(-u) over the task's items; the best and
                // worst formulas below use them.
                double expSum = 0;
                double invexpSum = 0;
                foreach (var item in task.Items)
                {
                    expSum += utilities.GetExponential(item);
                    invexpSum += utilities.GetInverseExponential(item);
                }


                if (task.Best >= 0)
                {
                    // first derivative of upper portion is zero if it is a constant; 
                    // if variable, i.e. item is not the number 1 item, then use the quotient
                    // rule to do the differentiation with respect to beta
                    foreach (var item in task.Items)
                    {
                        var exp = utilities.GetExponential(item);
                        // beta is the sum of exponentials of the task's other items. For example,
                        // with exponentials 1, 2 and 3 and the item's exponential being 2, beta is
                        // 4, and BestFirstDerivative gives 4/6.
                        var beta = expSum - utilities.GetExponential(item);
                        if (item == task.Best)
                        {
                            firstDerivatives[item] += BestFirstDerivative(exp, beta) * respprobweight;
                            secondDerivatives[item] += BestSecondDerivative(exp, beta) * respprobweight;
                        }
                        else
                        {
                            firstDerivatives[item] += NotBestFirstDerivative(exp, beta) * respprobweight;
                            secondDerivatives[item] += NotBestSecondDerivative(exp, beta) * respprobweight;

                        }
                    }
                }

                if (task.Worst >= 0)
                {
                    // first derivative of upper portion is zero if it is a constant; 
                    // if variable, i.e. item is not the number 1 item, then use the quotient
                    // rule to do the differentiation with respect to beta
                    foreach (var item in task.Items)
                    {
                        // find invexpSum that does not include the invexp of the item we're testing
                        var exp = utilities.GetExponential(item);
                        // In this case beta is the sum of the other items' inverse exponentials,
                        // which makes the item's worst probability 1/(1 + beta*exp).
                        var beta = invexpSum - utilities.GetInverseExponential(item);
                        if (item == task.Worst)
                        {
                            firstDerivatives[item] += WorstFirstDerivative(exp, beta) * respprobweight;
                            secondDerivatives[item] += WorstSecondDerivative(exp, beta) * respprobweight;
                        }
                        else
                        {
                            firstDerivatives[item] += NotWorstFirstDerivative(exp, beta) * respprobweight;
                            secondDerivatives[item] += NotWorstSecondDerivative(exp, beta) * respprobweight;
                        }
                    }
                }
            }
        }

        var nvector = new double[_varcount + 1];
        // The step for each item is taken relative to the derivative ratio at slot _varcount,
        // which is itself never updated.
        var a = firstDerivatives[_varcount] / secondDerivatives[_varcount];
        for (int u = 0; u < _varcount; ++u)
        {
            // An item with a zero second derivative, for example one that appears in no task, gets
            // a step of minus its current value, which moves it to zero. Otherwise, a first
            // derivative of 2 and a second derivative of -4 with a = 0 gives a step of 0.5.
            if (secondDerivatives[u] != 0)
                nvector[u] = (firstDerivatives[u] / secondDerivatives[u] - a) * -1.0;
            else
                nvector[u] = utilities[u] * -1.0;
        }
        return nvector;
    }

    /// <summary>
    /// This is the derivative of log(exp/(exp+beta)) with respect to the chosen item's utility,
    /// which equals 1 minus its choice probability p.
    /// </summary>
    private double BestFirstDerivative(double exp, double beta)
    {
        return beta / (exp + beta);
    }

    /// <summary>
    /// This equals -p(1-p). The best and not-best cases share this second derivative.
    /// </summary>
    private double BestSecondDerivative(double exp, double beta)
    {
        return (-beta * exp) / Math.Pow((exp + beta), 2);
    }

    /// <summary>
    /// For an item that was not chosen as best, the derivative is minus its own probability of
    /// being best.
    /// </summary>
    private double NotBestFirstDerivative(double exp, double beta)
    {
        return (-exp / (exp + beta));
    }

    private double NotBestSecondDerivative(double exp, double beta)
    {
        return (-beta * exp) / Math.Pow((exp + beta), 2);
    }

    /// <summary>
    /// This is the derivative of log(1/(1+beta*exp)) with respect to the worst item's utility.
    /// </summary>
    private double WorstFirstDerivative(double exp, double beta)
    {
        return (-beta * exp / (beta * exp + 1));
    }

    private double WorstSecondDerivative(double exp, double beta)
    {
        return (-beta * exp) / Math.Pow((beta * exp + 1), 2);
    }

    /// <summary>
    /// For an item that was not chosen as worst, the derivative equals that item's own probability
    /// of being worst, 1/(1+beta*exp).
    /// </summary>
    private double NotWorstFirstDerivative(double exp, double beta)
    {
        return (1.0 / (beta * exp + 1));
    }

    private double NotWorstSecondDerivative(double exp, double beta)
    {
        return (-beta * exp) / Math.Pow((beta * exp + 1), 2);
    }

    #endregion

    /// <summary>
    /// Under equal utilities, each choice from J items has probability 1/J, so every recorded best
    /// or worst adds -ln J. A 4-item task with both choices adds about -2.77. Respondent weights
    /// are not applied here.
    /// </summary>
    private double ComputeNullLogLikelihood()
    {
        double sum = 0;
        // now compute probabilities for each row
        for (int r = 0; r < _provider.RespondentCount; ++r)
        {
            var respondent = _provider.GetRespondent(r);
            double tempLL = 0;
            foreach (var task in respondent.Tasks)
            {
                // nonchosen uses lower portion, chosen uses upper portion.
                // if best was made, use upper portion of equation: e(for that chosen item)/e sum of utilities for all items in that task (this is the "entire" summation at the end)
                if (task.Best >= 0)
                {
                    tempLL -= Math.Log(task.Items.Count());
                }
                // if worst was made, use lower portion of equation: 1/e(for that unchosen item)
                if (task.Worst >= 0)
                {
                    tempLL -= Math.Log(task.Items.Count());
                }
            }
            Trace.WriteLine(String.Format("Null LL {0}:{1}", r, tempLL));
            sum += tempLL;
        }
        return sum;
    }

    /// <summary>
    /// For each respondent, this multiplies the choice probabilities of all tasks within each
    /// group, mixes the results with the membership shares, and adds the weighted log. The total is
    /// then scaled by N divided by the weight sum. For example, weights 2 and 0.5 give a factor of
    /// 2/2.5 = 0.8.
    /// </summary>
    private double ComputeLogLikelihood(int groupcount, UtilityHelper[] utilities, Double[] membership)
    {
        double sum = 0;
        // now compute probabilities for each row
        for (int r = 0; r < _provider.RespondentCount; ++r)
        {
            var respondent = _provider.GetRespondent(r);
            var tempprob = new double[groupcount];
            tempprob.Initialize(1.0);

            foreach (var task in respondent.Tasks)
            {
                for (int g = 0; g < groupcount; ++g)
                {
                    // nonchosen uses lower portion, chosen uses upper portion.
                    // if best was made, use upper portion of equation: e(for that chosen item)/e sum of utilities for all items in that task (this is the "entire" summation at the end)
                    if (task.Best >= 0)
                    {
                        double sum2 = 0;
                        foreach (var item in task.Items)
                            sum2 += utilities[g].GetExponential(item);
                        tempprob[g] *= utilities[g].GetExponential(task.Best) / sum2;
                    }

                    // if worst was made, use lower portion of equation: 1/e(for that unchosen item)
                    if (task.Worst >= 0)
                    {
                        double sum2 = 0;
                        foreach (var item in task.Items)
                            sum2 += utilities[g].GetInverseExponential(item);
                        tempprob[g] *= utilities[g].GetInverseExponential(task.Worst) / sum2;
                    }
                }
            }

            double respsum = 0;
            for (int g = 0; g < groupcount; ++g)
                respsum += tempprob[g] * membership[g];
            sum += respondent.Weight * Math.Log(respsum);
        }

        sum *= _provider.RespondentCount / _sumrespweights;

        return sum;
    }

    /// <summary>
    /// E-step: replaces each respondent's row with posterior class probabilities and sets
    /// membership to their weighted average. The row arrays are replaced rather than filled in
    /// place.
    /// </summary>
    private void ComputeRespondentProbabilities(int groupcount, UtilityHelper[] utilities, ref double[][] probabilities, ref Double[] membership)
    {
        var tempmembership = new Double[groupcount];

        // now compute probabilities for each row
        for (int r = 0; r < _provider.RespondentCount; ++r)
        {
            var respondent = _provider.GetRespondent(r);
            // The row is reset to 1 so that the products below start fresh on every call.
            probabilities[r].Initialize(1.0);

            foreach (var task in respondent.Tasks)
            {
                int itemcount = task.Items.Count();

                for (int g = 0; g < groupcount; ++g)
                {
                    // nonchosen uses lower portion, chosen uses upper portion.
                    // if best was made, use upper portion of equation: e(for that chosen item)/e sum of utilities for all items in that task (this is the "entire" summation at the end)
                    int bestidx = task.Items.IndexOf(x => x == task.Best);
                    if (bestidx >= 0)
                    {
                        var yhatbest = task.Items.Select(i => utilities[g].GetExponential(i)).ToArray();
                        yhatbest = yhatbest.Select(x => x / yhatbest.Sum()).ToArray();
                        probabilities[r][g] *= yhatbest[bestidx];
                    }

                    // if worst was made, use lower portion of equation: 1/e(for that unchosen item)
                    int worstidx = task.Items.IndexOf(x => x == task.Worst);
                    if (worstidx >= 0)
                    {
                        var yhatworst = task.Items.Select(i => utilities[g].GetInverseExponential(i)).ToArray();
                        yhatworst = yhatworst.Select(x => x / yhatworst.Sum()).ToArray();
                        probabilities[r][g] *= yhatworst[worstidx];
                    }
                }
            }

            var newprobabilities = new double[groupcount];
            for (int g = 0; g < groupcount; ++g)
                newprobabilities[g] = probabilities[r][g] * membership[g] + Double.Epsilon;
            probabilities[r] = newprobabilities.Select(x => x / newprobabilities.Sum()).ToArray();

            for (int g = 0; g < groupcount; ++g)
                tempmembership[g] += probabilities[r][g] * respondent.Weight;
        }

        // Example: two respondents of weight 1 with group-1 probabilities 0.8 and 0.4 give a
        // group-1 share of 1.2/2 = 0.6.
        for (int g = 0; g < groupcount; ++g)
            membership[g] = tempmembership[g] / _sumrespweights;
    }

    /// <summary>
    /// Each constraint is a pair [idx1, idx2]. An idx2 of Int32.MaxValue requires idx1 to be
    /// non-negative, Int32.MinValue requires it to be non-positive, and any other value requires
    /// idx1 to be at least idx2. A fix can break another pair, so passes repeat until one pass
    /// makes no change.
    /// </summary>
    private void Constrain(UtilityHelper utilities)
    {
        if (_settings.Constraints == null || _settings.Constraints.Count() == 0)
            return;

        double eps = 0.0001;
        int convergencecount = 0;
        for (convergencecount = 0; convergencecount < 10000; ++convergencecount)
        {
            bool convergencefailed = false;
            for (int i = 0; i < _settings.Constraints.Length; ++i)
            {
                int idx1 = _settings.Constraints[i][0];
                int idx2 = _settings.Constraints[i][1];
                if (idx2 == Int32.MaxValue)
                {
                    if (utilities[idx1] < 0)
                    {
                        utilities[idx1] = eps;
                        convergencefailed = true;
                    }
                }
                else if (idx2 == Int32.MinValue)
                {
                    if (utilities[idx1] > 0)
                    {
                        utilities[idx1] = -1 * eps;
                        convergencefailed = true;
                    }
                }
                else
                {
                    if (utilities[idx1] < utilities[idx2])
                    {
                        convergencefailed = true;

                        // make the equal
                        var avg = (utilities[idx1] + utilities[idx2]) / 2.0;
                        utilities[idx1] = avg + eps;
                        utilities[idx2] = avg - eps;
                    }
                }
            }

            if (!convergencefailed)
                break;
        }
        // The counter reaches 10000 only when every pass found a violation.
        if (convergencecount == 10000)
            throw new Exception("The constraints could not be satisfied.  Please try fewer constraints.");
    }

    /// <summary>
    /// Builds each group's information matrix from centred design rows weighted by choice
    /// probabilities and respondent weight, then inverts it to get the covariance. Each respondent
    /// contributes with full weight to every group, not scaled by its class probability. Only the
    /// first _varcount columns enter the matrix.
    /// </summary>
    private double[][][] ComputeCovariances(int groupcount, double[][] utilities, ref Boolean illconditioned)
    {
        var covariances = new double[groupcount][][];
        for (int g = 0; g < groupcount; ++g)
            covariances[g] = CollectionExtensions.AllocateMatrix<double>(_varcount);

        // exponentiate the utilities so we don't have to do it in the loops
        var exponentiatedutilities = utilities.Copy();
        var invexponentiatedutilities = utilities.Copy();
        for (int g = 0; g < groupcount; ++g)
        {
            for (int u = 0; u < utilities.ColumnCount(); ++u)
            {
                exponentiatedutilities[g][u] = Math.Exp(exponentiatedutilities[g][u]);
                invexponentiatedutilities[g][u] = 1.0 / Math.Exp(invexponentiatedutilities[g][u]);
            }
        }

        using (var timer = new TraceTimer("ComputeCovariances"))
        {
            for (int r = 0; r < _provider.RespondentCount; ++r)
            {
                var respondent = _provider.GetRespondent(r);

                foreach (var task in respondent.Tasks)
                {
                    int J = task.Items.Length;

                    if (task.Best >= 0)
                    {
                        for (int g = 0; g < groupcount; ++g)
                        {
                            var yhat = task.Items.Select(i => exponentiatedutilities[g][i]).ToArray();
                            yhat = yhat.Select(x => x / yhat.Sum()).ToArray();

                            // create X matrix for this task
                            var X = CollectionExtensions.AllocateMatrix<double>(J, _varcount + 1);
                            for (int j = 0; j < J; ++j)
                                X[j][task.Items[j]] = 1;

                            // subtract the X multiplied by yhat vector
                            var Y = MatrixMath.Multiply(yhat, X);
                            for (int j = 0; j < J; ++j)
                                for (int k = 0; k < _varcount + 1; ++k)
                                    X[j][k] -= Y[k];

                            // Xt.U.X
                            for (int j = 0; j < task.Items.Length; ++j)
                            {
                                var uyhat = yhat[j] * respondent.Weight;
                                for (int k = 0; k < _varcount; ++k)
                                    for (int l = 0; l < _varcount; ++l)
                                        covariances[g][k][l] += X[j][k] * uyhat * X[j][l];
                            }
                        }
                    }

                    if (task.Worst >= 0)
                    {
                        for (int g = 0; g < groupcount; ++g)
                        {
                            var yhat = task.Items.Select(i => invexponentiatedutilities[g][i]).ToArray();
                            yhat = yhat.Select(x => x / yhat.Sum()).ToArray();

                            // create X matrix for this task
                            var X = CollectionExtensions.AllocateMatrix<double>(J, _varcount + 1);
                            for (int j = 0; j < J; ++j)
                                X[j][task.Items[j]] = 1;

                            // subtract the X multiplied by yhat vector
                            var Y = MatrixMath.Multiply(yhat, X);
                            for (int j = 0; j < J; ++j)
                                for (int k = 0; k < _varcount + 1; ++k)
                                    X[j][k] -= Y[k];

                            // Xt.U.X
                            for (int j = 0; j < task.Items.Length; ++j)
                            {
                                var uyhat = yhat[j] * respondent.Weight;
                                for (int k = 0; k < _varcount; ++k)
                                    for (int l = 0; l < _varcount; ++l)
                                        covariances[g][k][l] += X[j][k] * uyhat * X[j][l];
                            }
                        }
                    }
                }
            }


            for (int g = 0; g < groupcount; ++g)
            {
                if (_avgrespweight != 1.0)
                    for (int x = 0; x < _varcount; ++x)
                        for (int y = 0; y < _varcount; ++y)
                            covariances[g][x][y] /= _avgrespweight;
                // The flag accumulates across groups, so once one group's determinant falls below
                // 1e-10, every later group also receives the diagonal ridge.
                illconditioned = illconditioned | (MatrixMath.Determinant(covariances[g]) < (1.0E-10));

                if (illconditioned)
                {
                    Trace.WriteLine("Performing ridge regression");
                    for (int i = 0; i < _varcount; ++i)
                        covariances[g][i][i] += 0.00001;
                }
                covariances[g] = MatrixMath.Inverse(covariances[g]);
            }
        }
        return covariances;
    }

    /// <summary>
    /// Each standard error is the square root of a diagonal entry of the inverted matrix.
    /// </summary>
    private double[][] ComputeStandardErrors(int groupcount, double[][][] covariances)
    {
        var stderrors = CollectionExtensions.AllocateMatrix<double>(groupcount, _varcount);
        for (int g = 0; g < groupcount; ++g)
            for (int u = 0; u < _varcount; ++u)
                stderrors[g][u] = Math.Sqrt(covariances[g][u][u]);
        return stderrors;
    }

    #region interface to get results cached in session

    /// <summary>
    /// Holds one group's utilities together with cached exp(u) and exp(-u), which the setter keeps
    /// in step, so the likelihood loops avoid repeated Math.Exp calls. All utilities start at 0, so
    /// both caches start at 1.
    /// </summary>
    internal class UtilityHelper : IEnumerable<double>
    {
        private double[] _utilities;
        private double[] _exponentials;
        private readonly double[] _inverseexponentials;
        private readonly int _utilitycount;

        public UtilityHelper(int utilitycount)
        {
            _utilitycount = utilitycount;
            _utilities = new double[_utilitycount];
            _exponentials = _utilities.Select(x => Math.Exp(x)).ToArray();
            _inverseexponentials = _exponentials.Select(x => 1.0 / x).ToArray();
        }

        public double this[int idx]
        {
            get
            {
                if (idx < 0 || idx >= _utilitycount)
                    throw new ArgumentOutOfRangeException("Index");
                return _utilities[idx];
            }
            set
            {
                if (idx < 0 || idx >= _utilitycount)
                    throw new ArgumentOutOfRangeException("Index");
                // The caches are recomputed only when the value actually changes.
                if (value != _utilities[idx])
                {
                    _utilities[idx] = value;
                    _exponentials[idx] = Math.Exp(value);
                    _inverseexponentials[idx] = 1.0 / _exponentials[idx];
                }
            }
        }

        public double GetExponential(int idx)
        {
            if (idx < 0 || idx >= _utilitycount)
                throw new ArgumentOutOfRangeException("Index");
            return _exponentials[idx];
        }

        public double GetInverseExponential(int idx)
        {
            if (idx < 0 || idx >= _utilitycount)
                throw new ArgumentOutOfRangeException("Index");
            return _inverseexponentials[idx];
        }

        public double[] GetCopy()
        {
            return _utilities.Copy();
        }

        /// <summary>
        /// Writes go through the indexer so that the caches stay in step; an array longer than the
        /// utility count throws.
        /// </summary>
        public void Set(double[] array)
        {
            for (int i = 0; i < array.Length; ++i)
                this[i] = array[i];
        }

        public IEnumerator<double> GetEnumerator()
        {
            // Enumeration covers every slot, including the last, which is why Max, Min and
            // StandardDeviation in Estimate include it.
            return ((IEnumerable<Double>)_utilities).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _utilities.GetEnumerator();
        }
    }

    public IEnumerable<String> ItemLabels => _provider.ItemLabels;

    public int ItemCount => _provider.ItemCount;

    public int ItemsPerSet => _provider.ItemsPerSet;

    public AnchorMethod AnchorMethod => _provider.AnchorMethod;

    public Int32[] SolutionGroupSizes => _settings.SolutionGroupSizes;

    /// <summary>
    /// Throws when no stored start has this group count. Otherwise it returns the arrays of the
    /// start with the highest log-likelihood.
    /// </summary>
    public void GetSolution(int groupcount, ref double[][] utilities, ref double[][] stderrors, ref double[] membership)
    {
        if (_replications.Where(r => r.GroupCount == groupcount).Count() == 0)
            throw new ArgumentOutOfRangeException("Group Count");
        var sol = GetBestReplication(groupcount);
        utilities = sol.Solutions;
        stderrors = sol.StandardErrors;
        membership = sol.Membership;
    }

    public Int32 RandomSeedUsed { get; private set; }

    public int RespondentCount => _provider.RespondentCount;

    public String GetRespondentID(int idx)
    {
        if (idx < 0 || idx >= _provider.RespondentCount)
            throw new ArgumentOutOfRangeException("Respondent Index");
        var rr = _provider.GetRespondent(idx);
        return rr.ID;
    }

    public Double MininumRespondentWeight { get; private set; }
    public Double MaximumRespondentWeight { get; private set; }

    public Double GetRespondentWeight(int idx)
    {
        if (idx < 0 || idx >= _provider.RespondentCount)
            throw new ArgumentOutOfRangeException("Respondent Index");
        var rr = _provider.GetRespondent(idx);
        return rr.Weight;
    }

    /// <summary>
    /// The returned utilities are the groups' utilities averaged by this respondent's class
    /// probabilities; for example, probabilities 0.7 and 0.3 with utilities 1 and -1 give 0.4. Any
    /// slot beyond the solution's length stays 0.
    /// </summary>
    public void GetRespondent(int idx, int groupcount, ref string id, ref double weight, ref double[] probabilities, ref double[] utilities, Boolean includereferenceitem = false)
    {
        if (idx < 0 || idx >= _provider.RespondentCount)
            throw new ArgumentOutOfRangeException("Respondent Index");
        if (_replications.Where(r => r.GroupCount == groupcount).Count() == 0)
            throw new ArgumentOutOfRangeException("Group Count");
        var rr = _provider.GetRespondent(idx);
        id = rr.ID;
        weight = rr.Weight;
        var sol = GetBestReplication(groupcount);
        probabilities = sol.Probabilities[idx];
        utilities = new double[includereferenceitem ? _provider.ItemCount : _varcount];
        for (int i = 0; i < groupcount; ++i)
            for (int u = 0; u < sol.Solutions[i].Count(); ++u)
                utilities[u] += sol.Solutions[i][u] * probabilities[i];
    }

    /// <summary>
    /// Returns the group with the highest probability, with ties going to the first match. An
    /// unknown group count fails inside GetBestReplication because Max is called on an empty
    /// sequence.
    /// </summary>
    public int GetRespondentMembership(int idx, int groupcount)
    {
        if (idx < 0 || idx >= _provider.RespondentCount)
            throw new ArgumentOutOfRangeException("Respondent Index");
        var ret = GetBestReplication(groupcount).Probabilities[idx];
        var maxprob = ret.Max();
        return ret.IndexOf(p => p == maxprob);
    }

    public Double NullLogLikelihood { get; private set; }

    public DateTime StartTime { get; private set; }

    public DateTime FinishTime { get; private set; }

    /// <summary>
    /// This is the count of recorded best and worst choices, not of tasks, and it serves as the
    /// sample size for the information criteria.
    /// </summary>
    public Double TotalTasks { get; private set; }

#endregion
    /// <summary>
    /// Ties on log-likelihood resolve to the first match. After Estimate prunes the bag, only this
    /// start keeps its solution arrays.
    /// </summary>
    public LatentClassSolutionInfo GetBestReplication(Int32 groupcount)
    {
        var results = GetAllReplications(groupcount);
        var ll = results.Max(r => r.LogLikelihood);
        return results.First(r => r.LogLikelihood == ll);
    }

    /// <summary>
    /// The filter is lazy over the bag, so each enumeration reads the bag at that moment.
    /// </summary>
    public IEnumerable<LatentClassSolutionInfo> GetAllReplications(Int32 groupcount)
    {
        return _replications.Where(r => r.GroupCount == groupcount);
    }
}
