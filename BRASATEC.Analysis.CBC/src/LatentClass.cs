/*
 * Fits latent class multinomial logit models to choice-based conjoint data and keeps the fitted
 * solutions for later queries. The static Estimate creates an instance and returns it through the
 * results parameter. It then runs one independent fit per pair of group count and replication
 * number in parallel. Each fit alternates two steps: a damped Newton line search on every group's
 * utilities, weighted by each respondent's posterior group probabilities, and a recomputation of
 * those posteriors and the class sizes. Finished fits go into a shared concurrent bag with their
 * fit statistics, and afterwards only the highest log-likelihood fit per group count keeps its
 * large arrays, which the query methods read.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.CBC;
using BRASATEC.Application;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.CBC
{
    public class LatentClass : ILatentClassResults
    {
        #region Constructors
        /// <summary>
        /// Source of respondents, tasks, attribute model, coding and none option; every worker
        /// thread reads it concurrently during estimation.
        /// </summary>
        private ILatentClassDataProvider _provider;
        /// <summary>
        /// Number of coded parameters per group, the length of every utility vector, gradient and
        /// Hessian row used while fitting.
        /// </summary>
        private int _varcount;
        /// <summary>
        /// Parameter count with expansion turned on, the length of the reported utility and
        /// standard error vectors.
        /// </summary>
        private int _expandedvarcount;
        private ConstraintAlgorithm _constraints;
        private ILatentClassSettings _settings;
        /// <summary>
        /// Sum of respondent weights, accumulated once in Estimate; the class-size update and the
        /// mixture log-likelihood both divide by it.
        /// </summary>
        private double _sumrespweights;
        /// <summary>
        /// Mean respondent weight; gradient and Hessian are divided by it unless it is exactly 1,
        /// so weights 2 and 4 (mean 3) scale both by 1/3.
        /// </summary>
        private double _avgrespweight;

        /// <summary>
        /// Parallel workers add one entry per finished fit, hence the concurrent collection; it is
        /// later trimmed and queried by group count.
        /// </summary>
        private ConcurrentBag<LatentClassSolutionInfo> _replications = new ConcurrentBag<LatentClassSolutionInfo>();

        /// <summary>
        /// Instances are created only through the static Estimate.
        /// </summary>
        private LatentClass() { }

        /// <summary>
        /// Hands the new instance to the caller through results before estimation starts, so the
        /// caller holds the queryable object whatever status the returned result carries.
        /// </summary>
        public static LatentClassResult Estimate(ILatentClassDataProvider provider, ILatentClassSettings settings, ILatentClassProgress progress, ref ILatentClassResults results)
        {
            var est = new LatentClass();
            est._provider = provider;
            est._settings = settings;
            results = est;
            return est.Estimate(progress);
        }
        #endregion

        #region Public Entries
        /// <summary>
        /// Runs the whole estimation: dataset summary, seed choice, null log-likelihood, the
        /// parallel fits, then trimming of the losing replications. Exceptions are turned into a
        /// Failure or Canceled status, and the finish time is recorded on every exit path.
        /// </summary>
        private LatentClassResult Estimate(ILatentClassProgress progress)
        {
            var result = new LatentClassResult();
            try
            {
                StartTime = DateTime.Now;
                progress?.ShowProgress();

                // The last argument is true whenever a none alternative is present, which adds its
                // parameter to the count.
                _varcount = _provider.AttributeModel.GetCodedParameterCount(_provider.VariableCoding, false, _provider.NoneOption != ChoiceTaskNoneOption.None);
                _expandedvarcount = _provider.AttributeModel.GetCodedParameterCount(_provider.VariableCoding, true, _provider.NoneOption != ChoiceTaskNoneOption.None);

                _constraints = ConstraintAlgorithm.CreateConstraintAlgorithm(_settings.Constraints, _provider.VariableCoding, _provider.AttributeModel, _varcount);

                progress?.AddMessage("Preparing to estimate, please wait...", 0);

                // Starting at the int extremes lets the first respondent's weight replace both
                // bounds.
                MininumRespondentWeight = 2147483647;
                MaximumRespondentWeight = -2147483648;
                TotalTasks = 0;
                for (int r = 0; r < _provider.RespondentCount; r++)
                {
                    var respondent = _provider.GetRespondent(r);
                    _sumrespweights += respondent.Weight;
                    foreach (var task in respondent.Tasks)
                    {
                        // A task counts only if some entry of Y is nonzero, so unanswered tasks
                        // stay out of TotalTasks and out of the sample sizes in the information
                        // criteria.
                        if (task.Y.Any(y => y != 0))
                            TotalTasks++;
                    }
                    MininumRespondentWeight = Math.Min(MininumRespondentWeight, respondent.Weight);
                    MaximumRespondentWeight = Math.Max(MaximumRespondentWeight, respondent.Weight);
                }
                _avgrespweight = _sumrespweights / _provider.RespondentCount;

                RandomSeedUsed = _settings.RandomSeed;
                // A seed of 0 means one is derived. The tick count modulo 10000, plus 1, gives a
                // value from 1 to 10000; ticks ending in 0437 give 438.
                if (RandomSeedUsed == 0)
                {
                    RandomSeedUsed = Convert.ToInt32(DateTime.Now.Ticks % (1000 * 10)) + 1;
                }

                // Baseline for the first iteration's gain and for the percent certainty and
                // chi-square statistics.
                NullLogLikelihood = ComputeNullLogLikelihood();

                // Every combination of a group size and a replication number from 1 to
                // ReplicationCount becomes one fit, so group sizes {2,3} with 5 replications give
                // 10 fits. Each combination array is read as [group count, replication].
                var solutions = CombinationEnumerator<int>.Create(_settings.SolutionGroupSizes, Enumerable.Range(1, _settings.ReplicationCount).ToArray()).GetCombinations();
                int completed = 0;
                // Fits run concurrently up to the configured degree of parallelism and share the
                // provider data and the constraint object.
                Parallel.ForEach(solutions, new ParallelOptions { MaxDegreeOfParallelism = _settings.MaxDegreeOfParallelism }, (sol, loopstate) =>
                {
                    // Once any worker has called Stop, fits that have not yet started return at
                    // once.
                    if (loopstate.ShouldExitCurrentIteration)
                        return;

                    var groupcount = sol[0];
                    var replication = sol[1];

                    var solutioninfo = new LatentClassSolutionInfo() { GroupCount = groupcount, Replication = replication };

                    #region Setup Starting Values
                    var random = new MTRandomGenerator();
                    // Each fit seeds its own generator from the shared seed plus group count and
                    // replication. Its starting values therefore depend on those numbers and not
                    // on thread scheduling.
                    random.Seed(RandomSeedUsed + groupcount + replication);

                    // Class sizes start equal, for example 0.25 each for four groups.
                    var membership = Enumerable.Repeat<double>((double)1 / groupcount, groupcount).ToArray();

                    solutioninfo.IsRandomSolution = new bool[groupcount];
                    // Every group starts flagged; the flag is cleared the first time a line-search
                    // step improves that group.
                    solutioninfo.IsRandomSolution.Initialize(true);

                    var utilities = CollectionExtensions.AllocateMatrix<double>(groupcount, _varcount); //Utilities for each group
                    var respprobabilities = new double[_provider.RespondentCount][]; //Membership probs for each respondent
                    for (int p = 0; p < _provider.RespondentCount; p++)
                        respprobabilities[p] = new double[groupcount];
                    for (int g = 0; g < groupcount; g++)
                    {
                        // With more than one group, utilities start as small random values shifted
                        // down by 0.1, while a single group starts from the allocated values; each
                        // start is then passed through the constraints.
                        if (groupcount > 1)
                        {
                            for (int v = 0; v < _varcount; v++)
                                utilities[g][v] = random.NextDouble(0.2) - 0.1;
                        }
                        utilities[g] = _constraints.Constrain(utilities[g]);
                    }

                    // Initial E-step: posteriors and class sizes computed from the starting
                    // utilities.
                    ComputeRespondentProbabilities(groupcount, utilities, ref respprobabilities, ref membership);

                    var temputilities = new double[_varcount];
                    // The first iteration's gain is measured against the null log-likelihood.
                    var prevloglikelihood = NullLogLikelihood;
                    #endregion

                    #region Iterate over Log-Likelihood
                    // Each iteration moves every group's utilities with the posteriors held fixed,
                    // optionally equalizes scale, then recomputes posteriors and class sizes. It
                    // ends at MaxIterations, when the gain no longer exceeds the convergence
                    // limit, or when the loop is stopped.
                    for (int iteration = 0; iteration < _settings.MaxIterations && !loopstate.ShouldExitCurrentIteration; iteration++)
                    {
                        for (int g = 0; g < groupcount; g++)
                        {
                            // Newton direction for this group: the inverted Hessian times the
                            // gradient, both weighted by this group's posteriors.
                            var gradient = NewtonRhapson(g, utilities[g], respprobabilities);
                            var stepsize = 1.0d;
                            var currentloglikelihood = ComputeLogLikelihood(g, utilities[g], respprobabilities);
                            // Backtracking search: the step starts at 1 and shrinks by 0.9 until a
                            // constrained trial beats the current group log-likelihood. Since
                            // 0.9^88 is below 0.0001, at most 88 trials run, and the group stays
                            // unchanged if none improves.
                            while (stepsize > 0.0001)
                            {
                                for (int u = 0; u < _varcount; u++)
                                    temputilities[u] = utilities[g][u] + stepsize * gradient[u];
                                // Constraints are applied to each trial point, so accepted
                                // utilities always satisfy them.
                                temputilities = _constraints.Constrain(temputilities);
                                var trialloglikelihood = ComputeLogLikelihood(g, temputilities, respprobabilities);
                                if (trialloglikelihood > currentloglikelihood)
                                {
                                    temputilities.CopyTo(utilities[g], 0);
                                    solutioninfo.IsRandomSolution[g] = false;
                                    break;
                                }
                                stepsize *= 0.9;
                            }
                        }

                        // Rescales each group so the standard deviation of its utilities equals
                        // the average across groups. With deviations 1 and 3, the average is 2 and
                        // the groups are multiplied by 2 and 2/3.
                        if (_settings.UseScaleConstraints)
                        {
                            var stddevs = new double[groupcount];
                            for (int g = 0; g < groupcount; g++)
                                stddevs[g] = Statistics.StandardDeviation(utilities[g]);
                            var avgstddev = stddevs.Average();
                            for (int g = 0; g < groupcount; g++)
                            {
                                var adjust = avgstddev / stddevs[g];
                                for (int v = 0; v < _varcount; v++)
                                    utilities[g][v] *= adjust;
                            }
                        }

                        // E-step after all groups have moved; the mixture log-likelihood then uses
                        // the new class sizes.
                        ComputeRespondentProbabilities(groupcount, utilities, ref respprobabilities, ref membership);
                        var loglikelihood = ComputeLogLikelihood(groupcount, utilities, membership);
                        var gainloglikelihood = loglikelihood - prevloglikelihood;

                        solutioninfo.Iterations.Add(new LatentClassSolutionInfo.IterationInfo()
                        {
                            Iteration = iteration + 1,
                            LogLikelihood = loglikelihood,
                            Gain = gainloglikelihood,
                            Membership = membership.Copy()
                        });
                        Trace.WriteLine($"Groups:{groupcount} Replication:{replication} Iteration:{iteration + 1} LL:{loglikelihood} Gain:{gainloglikelihood}");

                        // The negated test also stops on a NaN gain. On the stopping iteration
                        // prevloglikelihood is not updated, so the stored LogLikelihood is the one
                        // from the iteration before it.
                        if (!(gainloglikelihood > _settings.ConvergenceLimit))
                            break;

                        prevloglikelihood = loglikelihood;

                        // Stop prevents new runs from starting. Runs already in progress see
                        // ShouldExitCurrentIteration and skip storing their results.
                        if (progress != null && progress.CheckForCancel())
                        {
                            loopstate.Stop();
                            // This status is written from a worker thread, but the result is
                            // returned only after ForEach has finished, so Canceled is in place by
                            // then.
                            result.Status = LatentClassResultStatus.Canceled;
                        }
                    }
                    #endregion Iterate
                    // Fits interrupted by Stop add nothing to the bag.
                    if (!loopstate.ShouldExitCurrentIteration)
                    {
                        solutioninfo.Solutions = new double[groupcount][];
                        for (int g = 0; g < groupcount; g++)
                            solutioninfo.Solutions[g] = EffectsCodingHelpers.Expand(utilities[g], _provider.AttributeModel, _provider.NoneOption != ChoiceTaskNoneOption.None);

                        // Set by ComputeCovariances when any group's matrix fails its determinant
                        // test.
                        bool ill = false;
                        solutioninfo.Covariances = ComputeCovariances(groupcount, utilities, respprobabilities, ref ill);
                        solutioninfo.StandardErrors = ComputeStandardErrors(groupcount, solutioninfo.Covariances);
                        solutioninfo.Probabilities = respprobabilities;
                        solutioninfo.Membership = membership;
                        // Free parameters are the utilities of every group plus groupcount - 1
                        // class sizes, since the sizes sum to 1; 3 groups with 10 coded parameters
                        // give 32.
                        var npar = groupcount * _varcount + groupcount - 1;
                        solutioninfo.IllConditioned = ill;
                        solutioninfo.NullLogLikelihood = NullLogLikelihood;
                        solutioninfo.LogLikelihood = prevloglikelihood;
                        // Percent improvement over the null model: a null of -1000 and a fit of
                        // -600 give -100 * 400 / -1000 = 40.
                        solutioninfo.PctCert = -100.0 * (prevloglikelihood - NullLogLikelihood) / NullLogLikelihood;
                        solutioninfo.AIC = -2.0 * prevloglikelihood + 2.0 * npar;
                        solutioninfo.CAIC = -2.0 * prevloglikelihood + npar * (Math.Log(TotalTasks) + 1);
                        solutioninfo.BIC = -2.0 * prevloglikelihood + npar * Math.Log(TotalTasks);
                        // Sample-size-adjusted BIC, using ln((N + 2) / 24) where N is the number
                        // of answered tasks.
                        solutioninfo.ABIC = -2.0 * prevloglikelihood + npar * Math.Log((TotalTasks + 2) / 24.0);
                        solutioninfo.ChiSq = 2.0 * (prevloglikelihood - NullLogLikelihood);
                        solutioninfo.RelChiSq = solutioninfo.ChiSq / npar;
                        _replications.Add(solutioninfo);

                        Interlocked.Increment(ref completed);
                        // solutions.Count() is evaluated again for each progress message.
                        progress?.AddMessage($"Completed solutions {completed} of {solutions.Count()}", (double)completed / solutions.Count());
                    }
                    return;
                });

                //Retain only the best solution
                foreach(var sol in _replications.GroupBy(r => r.GroupCount))
                {
                    var maxloglikelihood = sol.Max(r => r.LogLikelihood);
                    var best = sol.First(r => r.LogLikelihood == maxloglikelihood);
                    foreach(var s in sol)
                    {
                        if (s == best) continue;
                        s.Solutions = null;
                        s.Covariances = null;
                        s.StandardErrors = null;
                        s.Probabilities = null;
                    }
                }
            }
            catch (AggregateException ae)
            {
                // Worker exceptions arrive wrapped by Parallel.ForEach; a message raised by
                // several workers is reported once, and the messages are joined by newlines.
                var errormessages = ae.InnerExceptions.Select(x => x.Message).Distinct().ToList();
                result.Status = LatentClassResultStatus.Failure;
                result.Error = string.Join("\n", errormessages.ToArray());
                Trace.WriteLine(result.Error);
            }
            catch (OutOfMemoryException oe)
            {
                Trace.WriteLine($"{oe.Message}\n{oe.StackTrace}"); 
                result.Status = LatentClassResultStatus.Failure;
                result.Error = oe.Message;
            }
            catch (OperationCanceledException)
            {
                result.Status = LatentClassResultStatus.Canceled;
            }
            catch (Exception e)
            {
                Trace.WriteLine($"{e.Message}\n{e.StackTrace}");
                result.Status = LatentClassResultStatus.Failure;
                result.Error = e.Message;
            }
            finally
            {
                // Runs on every exit path, including failure and cancellation.
                progress?.HideProgress();

                FinishTime = DateTime.Now;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// ComputeHessian already returns the inverted matrix, so this product is the Newton
        /// direction that the line search scales and adds.
        /// </summary>
        private double[] NewtonRhapson(int group, double[] utilities, double[][] respprobabilities)
        {
            var gradient = ComputeGradient(group, utilities, respprobabilities);
            return MatrixMath.Multiply(ComputeHessian(group, utilities, respprobabilities), gradient);
        }

        /// <summary>
        /// Gradient of this group's weighted logit log-likelihood: for each alternative, observed Y
        /// minus predicted share, times its coded row, times respondent weight and the posterior
        /// probability of this group.
        /// </summary>
        private double[] ComputeGradient(int group, double[] utilities, double[][] respprobabilities)
        {
            var gradient = new double[_varcount];
            for (int r = 0; r < _provider.RespondentCount; r++)
            {
                var respondent = _provider.GetRespondent(r);
                var respweight = respondent.Weight * respprobabilities[r][group];
                for (int t = 0; t < respondent.Tasks.Length; t++)
                {
                    // Predicted choice shares for the task's alternatives under these utilities.
                    var yhat = CBCLinearAlgebraHelpers.ComputeYHat(respondent.Tasks[t].X, utilities);
                    for (int y = 0; y < respondent.Tasks[t].Y.Length; y++)
                    {
                        var scale = (respondent.Tasks[t].Y[y] - yhat[y]) * respweight;
                        for (int v = 0; v < _varcount; v++)
                            gradient[v] += scale * respondent.Tasks[t].X[y, v];
                    }
                }
            }
            // Dividing by the mean weight keeps the gradient from scaling with the overall size of
            // the weights; the Hessian gets the same division, so the two stay consistent.
            if(_avgrespweight != 1)
            {
                for (int v = 0; v < _varcount; v++)
                    gradient[v] = gradient[v] / _avgrespweight;
            }
            return gradient;
        }

        /// <summary>
        /// Builds one group's information matrix, then returns its inverse rather than the matrix
        /// itself. Each task's rows are centered on their share-weighted mean, and their outer
        /// products are summed, weighted by share times respondent weight times posterior.
        /// </summary>
        private double[][] ComputeHessian(int group, double[] utilities, double[][] respprobabilities)
        {
            var hessian = CollectionExtensions.AllocateMatrix<double>(_varcount);
            for (int r = 0; r < _provider.RespondentCount; r++)
            {
                var respondent = _provider.GetRespondent(r);
                var respweight = respprobabilities[r][group] * respondent.Weight;
                for (int t = 0; t < respondent.Tasks.Length; t++)
                {
                    var yhat = CBCLinearAlgebraHelpers.ComputeYHat(respondent.Tasks[t].X, utilities);
                    var Xtilde = respondent.Tasks[t].X.Copy();
                    // Share-weighted mean row of X, subtracted from every row below.
                    var Xmean = MatrixMath.Multiply(yhat, Xtilde);

                    for (int y = 0; y < respondent.Tasks[t].Y.Length; y++)
                    {
                        for (int v = 0; v < _varcount; v++)
                        {
                            Xtilde[y, v] -= Xmean[v];
                        }
                    }

                    for (int y = 0; y < respondent.Tasks[t].Y.Length; y++)
                    {
                        var newweight = yhat[y] * respweight;
                        for (int v1 = 0; v1 < _varcount; v1++)
                        {
                            var scale = Xtilde[y, v1] * newweight;
                            for (int v2 = 0; v2 < _varcount; v2++)
                                hessian[v1][v2] += Xtilde[y, v2] * scale;
                        }
                    }
                }
            }
            if (_avgrespweight != 1)
            {
                for (int v1 = 0; v1 < _varcount; v1++)
                    for (int v2 = 0; v2 < _varcount; v2++)
                        hessian[v1][v2] /= _avgrespweight;
            }

            // If inversion throws, 0.01 is added to the diagonal until the determinant exceeds
            // 1e-10 or 1000 additions (10 in total) have been made. The final inversion is
            // attempted either way.
            try
            {
                return MatrixMath.Inverse(hessian);
            }
            catch
            {
                //Perform Ridge Regression
                for (int iter = 0; iter < 1000; iter++)
                {
                    Trace.WriteLine($"Performing ridge regression {iter + 1}");
                    for (int v = 0; v < _varcount; v++)
                        hessian[v][v] += 0.01; //ridge constant
                    if (MatrixMath.Determinant(hessian) > 0.0000000001)
                        break;
                }
                return MatrixMath.Inverse(hessian);
            }
        }

        /// <summary>
        /// Log-likelihood with every alternative equally likely: each answered task adds -ln(number
        /// of alternatives), about -1.386 for four alternatives. Respondent weights are not
        /// applied.
        /// </summary>
        private double ComputeNullLogLikelihood()
        {
            var loglikelihood = 0.0;
            for (int r = 0; r < _provider.RespondentCount; r++)
            {
                var respondent = _provider.GetRespondent(r);
                var respondentloglikelihood = 0.0;
                foreach (var task in respondent.Tasks)
                {
                    if (task.Y.Any(y => y != 0))
                        respondentloglikelihood -= Math.Log(task.Y.Length);
                }
                loglikelihood += respondentloglikelihood;
            }
            return loglikelihood;
        }

        /// <summary>
        /// Objective for one group's line search: the sum of weight × posterior × Y × ln(share).
        /// The final division multiplies by TotalTasks over the weighted count of all tasks,
        /// answered or not. This positive factor is the same for trial and current utilities, so it
        /// never changes which of them compares larger.
        /// </summary>
        private double ComputeLogLikelihood(int group, double[] utilities, double[][] probabilities)
        {
            var loglikelihood = 0.0;
            var weightedtotalobs = 0.0;
            for (int r = 0; r < _provider.RespondentCount; r++)
            {
                var respondent = _provider.GetRespondent(r);
                weightedtotalobs += respondent.Weight * respondent.Tasks.Count();
                var weight = respondent.Weight * probabilities[r][group];
                foreach (var task in respondent.Tasks)
                {
                    var yhat = CBCLinearAlgebraHelpers.ComputeYHat(task.X, utilities);
                    for (int i = 0; i < yhat.Length; i++)
                        loglikelihood += weight * task.Y[i] * Math.Log(yhat[i]);
                }
            }
            // With all weights 1 and every task answered, the divisor is 1 and the sum is returned
            // unchanged.
            loglikelihood /= weightedtotalobs / TotalTasks;
            return loglikelihood;
        }

        /// <summary>
        /// Mixture log-likelihood: for each respondent, the product of task likelihoods under each
        /// group is averaged with the class sizes, logged and weighted. The total is scaled by
        /// respondent count over weight sum, so weights shift influence between respondents without
        /// changing the overall scale.
        /// </summary>
        private double ComputeLogLikelihood(int groupcount, double[][] utilities, double[] membership)
        {
            var loglikelihood = 0.0;
            for (int r = 0; r < _provider.RespondentCount; r++)
            {
                var respondent = _provider.GetRespondent(r);
                var respondentprobabilities = new double[groupcount];
                respondentprobabilities.Initialize(1);
                foreach (var task in respondent.Tasks)
                {
                    for (int g = 0; g < groupcount; g++)
                    {
                        respondentprobabilities[g] *= ComputeTaskLikelihood(task.X, task.Y, utilities[g]);
                    }
                }

                var tot = 0.0;
                for (int g = 0; g < groupcount; g++)
                    tot += respondentprobabilities[g] * membership[g];
                loglikelihood += respondent.Weight * Math.Log(tot);
            }
            loglikelihood *= _provider.RespondentCount / _sumrespweights;
            return loglikelihood;
        }

        /// <summary>
        /// Logit probability of the observed choice. Shifting utilities by their maximum keeps
        /// every Exp at most 1 and leaves the shares unchanged. Utilities 2, 1, 0 become 0, -1, -2,
        /// with exps 1, 0.368 and 0.135 summing to 1.503, so choosing the first gives 0.665.
        /// </summary>
        private double ComputeTaskLikelihood(double[,] x, double[] y, double[] utilities)
        {
            var taskfits = x.GetLength(0);
            var yhat = MatrixMath.Multiply(x, utilities);
            var scale = yhat.Max();
            for (int t = 0; t < taskfits; t++)
                yhat[t] -= scale;
            var denom = 0.0;
            var likelihood = 1.0;
            for (int t = 0; t < taskfits; t++)
            {
                yhat[t] = Math.Exp(yhat[t]);
                likelihood *= Math.Pow(yhat[t], y[t]);
                denom += yhat[t];
            }
            // A task with no nonzero Y returns 1 and so drops out of the respondent's product.
            return y.Any(c => c != 0) ? likelihood / denom : 1.0;
        }

        /// <summary>
        /// E-step. A respondent's posterior for a group is its class size times the product, over
        /// all tasks, of that group's shares raised to Y, normalized over groups. Class sizes then
        /// become the weight-averaged posteriors, and both arrays are updated for the caller.
        /// </summary>
        private void ComputeRespondentProbabilities(int groupcount, double[][] utilities, ref double[][] probabilities, ref double[] membership)
        {
            // A single group needs no posteriors; its class size is fixed at 1.
            if (groupcount == 1)
            {
                membership[0] = 1;
                probabilities.Initialize(1);
                return;
            }

            var totalprobabilities = new double[groupcount];
            for (int r = 0; r < _provider.RespondentCount; r++)
            {
                var respondent = _provider.GetRespondent(r);
                probabilities[r].Initialize(1);
                for (int t = 0; t < respondent.Tasks.Length; t++)
                {
                    for (int g = 0; g < groupcount; g++)
                    {
                        var yhat = MatrixMath.Multiply(respondent.Tasks[t].X, utilities[g])
                        .Select(x => Math.Exp(x)).ToArray();
                        // yhat.Sum() is evaluated again for each element, which gives the same
                        // shares as one precomputed sum.
                        yhat = yhat.Select(x => x / yhat.Sum()).ToArray();

                        for (int y = 0; y < yhat.Length; y++)
                            probabilities[r][g] *= Math.Pow(yhat[y], respondent.Tasks[t].Y[y]);
                    }
                }

                var newprobabilities = new double[groupcount];
                for (int g = 0; g < groupcount; g++)
                    newprobabilities[g] = probabilities[r][g] * membership[g] + Double.Epsilon;
                probabilities[r] = newprobabilities.Select(x => x / newprobabilities.Sum()).ToArray();

                for (int i = 0; i < groupcount; i++)
                    totalprobabilities[i] += probabilities[r][i] * respondent.Weight;
            }

            // Each respondent's posteriors sum to 1, so these weighted averages over
            // _sumrespweights also sum to 1.
            for (int i = 0; i < groupcount; i++)
                membership[i] = totalprobabilities[i] / _sumrespweights;
        }

        /// <summary>
        /// For each group, temp is the inverse of what ComputeHessian returned, and the determinant
        /// test on temp sets the flag. Once set, the flag stays set for all later groups, which
        /// also get 0.00001 added to temp's diagonal before it is inverted into the stored
        /// covariance.
        /// </summary>
        private double[][][] ComputeCovariances(int groupcount, double[][] utilities, double[][] respprobabilities, ref bool illconditioned)
        {
            var covariances = new double[groupcount][][];

            using (new TraceTimer("ComputeCovariances"))
            {
                for (int g = 0; g < groupcount; g++)
                {
                    covariances[g] = ComputeHessian(g, utilities[g], respprobabilities);
                    var temp = MatrixMath.Inverse(covariances[g]);
                    illconditioned = illconditioned || MatrixMath.Determinant(temp) < 0.0000000001;
                    if (illconditioned)
                    {
                        Trace.WriteLine("Performing ridge regression");
                        for (int v = 0; v < _varcount; v++)
                            temp[v][v] += 0.00001; //ridge constant
                        covariances[g] = MatrixMath.Inverse(temp);
                    }
                }
            }
            return covariances;
        }

        /// <summary>
        /// One expanded standard-error vector per group.
        /// </summary>
        private double[][] ComputeStandardErrors(int groupcount, double[][][] covariances)
        {
            var stderrors = new double[groupcount][];

            for (int g = 0; g < groupcount; g++)
            {
                stderrors[g] = ComputeStandardErrors(covariances[g]);
            }
            return stderrors;
        }

        /// <summary>
        /// Maps the coded covariance matrix to standard errors in expanded order: v walks coded
        /// parameters and i walks expanded positions. Only effects coding is handled, and LogLinear
        /// or Piecewise attributes throw.
        /// </summary>
        private double[] ComputeStandardErrors(double[][] covariances)
        {
            if (_provider.VariableCoding != VariableCodingMethod.Effects)
                throw new NotImplementedException("Only effects coding is supported");

            int v = 0;
            int i = 0;
            double[] stderrors = new double[_expandedvarcount];
            for (int attr = 0; attr < _provider.AttributeModel.AttributeCount; attr++)
            {
                var method = _provider.AttributeModel.GetAttributeCodingMethod(attr);
                if (method == AttributeCodingMethod.Ignored)
                    continue;

                // Under effects coding the omitted last level equals minus the sum of the others.
                // Its variance is therefore the sum of the whole covariance block of the
                // attribute's L-1 coded parameters, which for L = 3 is c00 + c01 + c10 + c11.
                if (method == AttributeCodingMethod.Categorical)
                {
                    double varout = 0;
                    var pj = v;
                    for (int level = 0; level < _provider.AttributeModel.GetAttributeLevelCount(attr) - 1; level++)
                    {
                        stderrors[i] = Math.Sqrt(covariances[v][v]);
                        for (int level2 = 0; level2 < _provider.AttributeModel.GetAttributeLevelCount(attr) - 1; level2++)
                        {
                            varout = varout + covariances[v][pj + level2];
                        }
                        i++;
                        v++;
                    }
                    stderrors[i++] = Math.Sqrt(varout);
                }
                // Linear and polynomial attributes map one coded parameter to one expanded value.
                if (method == AttributeCodingMethod.Linear || method == AttributeCodingMethod.Polynomial)
                {
                    stderrors[i++] = Math.Sqrt(covariances[v][v]);
                    v++;
                }
                if (method == AttributeCodingMethod.LogLinear || method == AttributeCodingMethod.Piecewise)
                {
                    throw new NotImplementedException("LogLinear and Piecewise are not supported");
                }
            }
            
            // Interaction terms follow the main effects, one block per attribute pair that
            // interacts, in attr1-then-attr2 order; linear and polynomial attributes count as a
            // single level.
            for (int attr1 = 0; attr1 < _provider.AttributeModel.AttributeCount - 1; attr1++)
            {
                var levelcount1 = _provider.AttributeModel.GetAttributeLevelCount(attr1);
                if (_provider.AttributeModel.GetAttributeCodingMethod(attr1) == AttributeCodingMethod.Linear || _provider.AttributeModel.GetAttributeCodingMethod(attr1) == AttributeCodingMethod.Polynomial)
                    levelcount1 = 1;

                for (int attr2 = attr1 + 1; attr2 < _provider.AttributeModel.AttributeCount; attr2++)
                {
                    if (!_provider.AttributeModel.DoesInteractionExist(attr1, attr2))
                        continue;

                    var levelcount2 = _provider.AttributeModel.GetAttributeLevelCount(attr2);
                    if (_provider.AttributeModel.GetAttributeCodingMethod(attr2) == AttributeCodingMethod.Linear || _provider.AttributeModel.GetAttributeCodingMethod(attr2) == AttributeCodingMethod.Polynomial)
                        levelcount2 = 1;

                    // The first pass fills the cells that have their own coded parameter and
                    // advances v over them. The second pass restarts from the saved block start
                    // and fills the omitted-level cells from sums of covariances.
                    var pk = v;
                    var pj = i;
                    for (int level1 = 0; level1 < levelcount1; level1++)
                    {
                        for (int level2 = 0; level2 < levelcount2; level2++)
                        {
                            // A cell is omitted when it falls on the last level of a categorical
                            // attribute.
                            var ignorev1 = _provider.AttributeModel.GetAttributeCodingMethod(attr1) == AttributeCodingMethod.Categorical && level1 == levelcount1 - 1;
                            var ignorev2 = _provider.AttributeModel.GetAttributeCodingMethod(attr2) == AttributeCodingMethod.Categorical && level2 == levelcount2 - 1;

                            if (!ignorev1 && !ignorev2)
                            {
                                stderrors[i] = Math.Sqrt(covariances[v][v]);
                                v += 1;
                            }
                            i++;
                        }
                    }
                    v = pk;
                    i = pj;
                    for (int level1 = 0; level1 < levelcount1; level1++)
                    {
                        var ignorev1 = _provider.AttributeModel.GetAttributeCodingMethod(attr1) == AttributeCodingMethod.Categorical && level1 == levelcount1 - 1;

                        for (int level2 = 0; level2 < levelcount2; level2++)
                        {
                            var ignorev2 = _provider.AttributeModel.GetAttributeCodingMethod(attr2) == AttributeCodingMethod.Categorical && level2 == levelcount2 - 1;

                            if (ignorev1 || ignorev2)
                            {
                                if (ignorev1 && ignorev2)
                                {
                                    // The corner cell where both levels are omitted sums the whole
                                    // block of (L1-1)(L2-1) coded interaction parameters.
                                    stderrors[i] = SumError(pk, pk + (levelcount1 - 1) * (levelcount2 - 1) - 1, 1, covariances);
                                }
                                else if (ignorev2)
                                {
                                    // The omitted attr2 level of this attr1 row sums the
                                    // levelcount2-1 coded cells just before v.
                                    stderrors[i] = SumError(v - levelcount2 + 1, v - 1, 1, covariances); //Only one factors has a cube
                                }
                                else if (ignorev1)
                                {
                                    if (_provider.AttributeModel.GetAttributeCodingMethod(attr2) == AttributeCodingMethod.Categorical)
                                    {
                                        // When both attributes are categorical, cells of one attr2
                                        // level lie levelcount2-1 apart in the block, hence the
                                        // step; 3×3 levels give a 4-parameter block and a step of
                                        // 2.
                                        stderrors[i] = SumError(v - (levelcount1 - 1) * (levelcount2 - 1), v - 1, levelcount2 - 1, covariances);
                                        v = v + 1;
                                    }
                                    else
                                    {
                                        stderrors[i] = SumError(v - levelcount1 + 1, v - 1, 1, covariances); //Only one factors has a cube
                                    }
                                }
                            }
                            else
                            {
                                v = v + 1;
                            }
                            i++;
                        }
                    }

                    // Moves v just past this pair's coded block: (L1-1)(L2-1) parameters when both
                    // attributes are categorical, L-1 when only one is.
                    if (_provider.AttributeModel.GetAttributeCodingMethod(attr1) == AttributeCodingMethod.Categorical && _provider.AttributeModel.GetAttributeCodingMethod(attr2) == AttributeCodingMethod.Categorical)
                    {
                        //Both factors have their cubes
                        v = pk + (levelcount1 - 1) * (levelcount2 - 1);
                    }
                    else if (_provider.AttributeModel.GetAttributeCodingMethod(attr1) == AttributeCodingMethod.Categorical)
                    {
                        //Only 1st attribute has cube
                        v = pk + (levelcount1 - 1);
                    }
                    else if (_provider.AttributeModel.GetAttributeCodingMethod(attr2) == AttributeCodingMethod.Categorical)
                    {
                        //Only 2nd attribute has cube
                        v = pk + (levelcount2 - 1);
                    }
                }
            }
            // If present, the none alternative's parameter is the last coded entry and the last
            // expanded entry.
            if (_provider.NoneOption != ChoiceTaskNoneOption.None)
            {
                stderrors[i] = Math.Sqrt(covariances[v][v]);
                i++;
            }
            return stderrors;
        }

        /// <summary>
        /// Square root of the sum of covariances over every index pair from start to end in the
        /// given step, which is the variance of the sum of those parameters. Start 4, end 6 and
        /// step 1 sum 9 entries; the sum starts at Double.Epsilon.
        /// </summary>
        private double SumError(int start, int end, int step, double[][] covariances)
        {
            double error = Double.Epsilon;
            for (int v1 = start; v1 <= end; v1 = v1 + step)
            {
                for (int v2 = start; v2 <= end; v2 = v2 + step)
                {
                    error = error + covariances[v1][v2];
                }
            }
            return Math.Sqrt(error);
        }

        #region ILatentClassResults implementation
        public IAttributeModel AttributeModel
        {
            get { return _provider.AttributeModel; }
        }
        public ChoiceTaskNoneOption NoneOption
        {
            get { return _provider.NoneOption; }
        }
        public int[] SolutionGroupSizes
        {
            get { return _settings.SolutionGroupSizes; }
        }
        /// <summary>
        /// Returns references to the best replication's arrays for this group count and throws if
        /// no fit with that count was stored.
        /// </summary>
        public void GetSolution(int groupcount, ref double[][] utilities, ref double[][] stderrors, ref double[] membership)
        {
            if (_replications.Where(r => r.GroupCount == groupcount).Count() == 0)
                throw new ArgumentOutOfRangeException("Group Count");

            var best = GetBestReplication(groupcount);
            utilities = best.Solutions;
            stderrors = best.StandardErrors;
            membership = best.Membership;
        }

        public int RespondentCount { get { return _provider.RespondentCount; } }
        public string GetRespondentID(int idx)
        {
            if (idx < 0 || idx >= _provider.RespondentCount)
                throw new ArgumentOutOfRangeException("Respondent Index");
            var respondent = _provider.GetRespondent(idx);
            return respondent.ID;
        }
        public double GetRespondentWeight(int idx)
        {
            if (idx < 0 || idx >= _provider.RespondentCount)
                throw new ArgumentOutOfRangeException("Respondent Index");
            var respondent = _provider.GetRespondent(idx);
            return respondent.Weight;
        }
        /// <summary>
        /// The respondent's utilities are the posterior-weighted mix of the best replication's
        /// expanded group utilities. With posteriors 0.7 and 0.3 and group values 1 and -1, a
        /// parameter comes out as 0.4.
        /// </summary>
        public void GetRespondent(int idx, int groupcount, ref string id, ref double weight, ref double[] probabilities, ref double[] utilities)
        {
            if (idx < 0 || idx >= _provider.RespondentCount)
                throw new ArgumentOutOfRangeException("Respondent Index");
            if (_replications.Where(r => r.GroupCount == groupcount).Count() == 0)
                throw new ArgumentOutOfRangeException("Group Count");

            var respondent = _provider.GetRespondent(idx);
            id = respondent.ID;
            weight = respondent.Weight;

            var best = GetBestReplication(groupcount);
            probabilities = best.Probabilities[idx];
            utilities = new double[_expandedvarcount];
            for (int g = 0; g < groupcount; g++)
                for (int u = 0; u < best.Solutions[g].Count(); u++)
                    utilities[u] += best.Solutions[g][u] * probabilities[g];
        }
        /// <summary>
        /// Index of the group with the highest posterior, the first one on ties. There is no
        /// group-count check here: with no stored fit, Max on the empty sequence throws
        /// InvalidOperationException.
        /// </summary>
        public int GetRespondentMembership(int idx, int groupcount)
        {
            if (idx < 0 || idx >= _provider.RespondentCount)
                throw new ArgumentOutOfRangeException("Respondent Index");

            var probabilities = GetBestReplication(groupcount).Probabilities[idx];
            var max = probabilities.Max();
            return probabilities.IndexOf(p => p == max);
        }

        /// <summary>
        /// Uses the same largest-log-likelihood rule as the trimming in Estimate.
        /// </summary>
        public LatentClassSolutionInfo GetBestReplication(int groupcount)
        {
            var replications = GetAllReplications(groupcount);

            var maxloglikelihood = replications.Max(r => r.LogLikelihood);
            return replications.First(r => r.LogLikelihood == maxloglikelihood);
        }

        /// <summary>
        /// Lazy filter over the bag, evaluated again each time it is enumerated.
        /// </summary>
        public IEnumerable<LatentClassSolutionInfo> GetAllReplications(int groupcount)
        {
            return _replications.Where(r => r.GroupCount == groupcount);
        }
        #endregion

        #region Output Variables

        /// <summary>
        /// The configured seed, or the derived one when the setting is 0.
        /// </summary>
        public int RandomSeedUsed { get; private set; }
        public double MininumRespondentWeight { get; private set; }
        public double MaximumRespondentWeight { get; private set; }
        /// <summary>
        /// Count of answered tasks over all respondents, unweighted; CAIC, BIC and adjusted BIC use
        /// it as the sample size.
        /// </summary>
        public double TotalTasks { get; private set; }
        public double NullLogLikelihood { get; private set; }
        public DateTime StartTime { get; private set; }
        public DateTime FinishTime { get; private set; }
        #endregion
    }
}
