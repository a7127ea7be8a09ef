/*
 * Fits latent-class multinomial logit models to choice-based conjoint data. Estimate enumerates
 * one run per group count and replication, then runs them in parallel. Each run alternates a
 * Newton-Raphson step per group, which reads the respondent-by-group probabilities, with an update
 * of those probabilities and of the class shares, until the log-likelihood gain stops passing the
 * convergence limit. Runs share the respondent weight totals, task count and null log-likelihood
 * that Estimate computes first, so these must be set before any run starts. Finished runs go into
 * a concurrent bag, and afterwards only the best replication per group count keeps its utilities,
 * covariances, errors and probabilities.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions;
using BRASATEC.Analysis.Mathematics.Core.Statistics;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using CombinationEnumerator = BRASATEC.Shared.CombinationEnumerator.CombinationEnumerator<int>;

namespace BRASATEC.Analysis.Cbc.LatentClass.Core;

public class CbcLatentClass
{
    /// <summary>
    /// Concurrent because every parallel run adds its finished result here; Estimate later groups
    /// these by group count.
    /// </summary>
    private readonly ConcurrentBag<CbcLatentClassSolutionInfo> _replications = [];
    private readonly ICbcLatentClassDataProvider _provider;
    private readonly ICbcLatentClassSettings _settings;

    /// <summary>
    /// Count of estimated (compact) parameters; omitted part-worth levels are not included.
    /// </summary>
    private int _variableCount = 0;
    /// <summary>
    /// Count of parameters after expansion, which adds back the omitted levels; this sizes each
    /// standard-error vector.
    /// </summary>
    private int _expandedVariableCount = 0;
    private CbcConstraintAlgorithmBase? _constraints;
    /// <summary>
    /// The average weight divides the gradient and Hessian when it is not 1, and the sum turns
    /// weighted posteriors into class shares.
    /// </summary>
    private double _sumRespWeights;
    private double _avgRespWeight;
    private int _randomSeedUsed;
    private double _nullLogLikelihood;
    /// <summary>
    /// Unweighted count of tasks with at least one nonzero Y across all respondents; used as the
    /// sample size in CAIC, BIC and ABIC.
    /// </summary>
    private double _totalTasks;
    private DateTime _startTime;
    private DateTime _finishTime;

    public CbcLatentClass(ICbcLatentClassDataProvider provider, ICbcLatentClassSettings settings)
    {
        _provider = provider;
        _settings = settings;
    }

    /// <summary>
    /// Returns Success with results, Canceled when an OperationCanceledException escapes, or
    /// Failure with the error text; exceptions are caught rather than passed to the caller.
    /// </summary>
    public async Task<OperationResult<ICbcLatentClassResults>> Estimate(IProgress<ProgressUpdate>? progress, CancellationToken cancellationToken)
    {
        try
        {
            _startTime = DateTime.Now;

            // Both counts include the none parameter only when the data has a none option and
            // settings ask to estimate it; the same condition is used again for expansion and
            // standard errors.
            _variableCount = _provider.AttributeModel.GetCodedParameterCount(_provider.VariableCoding, false,
                _provider.NoneOption != CbcChoiceTaskNoneOption.NotPresent && _settings.EstimateNoneIfPresent);
            _expandedVariableCount = _provider.AttributeModel.GetCodedParameterCount(_provider.VariableCoding, true,
                _provider.NoneOption != CbcChoiceTaskNoneOption.NotPresent && _settings.EstimateNoneIfPresent);

            // The constraint algorithm works on compact vectors of _variableCount length, and
            // every utility vector goes through it before use.
            _constraints = CbcConstraintAlgorithmFactory.CreateConstraintAlgorithm(_settings.Constraints, _provider.VariableCoding, _provider.AttributeModel, _variableCount);

            progress?.Report(new ProgressUpdate(0, "Estimating, please wait...", null));

            _totalTasks = 0;
            // One pass validates weights and counts answered tasks; tasks whose Y values are all
            // zero are skipped in the count.
            for (int i = 0; i < _provider.RespondentCount; i++)
            {
                var respondent = _provider.GetRespondent(i);

                if (respondent.Weight < 0)
                    throw new Exception($"Respondent '{respondent.ID}' has a negative respondent weight ({respondent.Weight}).");

                _sumRespWeights += respondent.Weight;

                foreach (var t in respondent.Tasks)
                    if (t.Y.Any(y => y != 0))
                        _totalTasks++;
            }

            // A zero sum would divide by zero in the class shares and the mixture log-likelihood
            // scaling.
            if (_sumRespWeights == 0)
                throw new Exception("The sum of all respondent weights is zero. Please check the respondent weighting.");

            _avgRespWeight = _sumRespWeights / _provider.RespondentCount;

            _randomSeedUsed = _settings.RandomSeed;
            // Seed 0 means pick one from the clock: Ticks % 10000 + 1 gives a value from 1 to
            // 10000.
            if (_randomSeedUsed == 0)
                _randomSeedUsed = Convert.ToInt32(DateTime.Now.Ticks % 10000) + 1;

            _nullLogLikelihood = ComputeNullLogLikelihood();

            var solutions = new List<int[]>();
            // A one-group model has no random start, so it gets a single run labelled replication
            // 1, however many replications are set.
            if (_settings.SolutionGroupSizes.Contains(1))
                solutions.Add([1, 1]);

            // Every other group count is paired with each replication number; for sizes {1,2,3}
            // and 2 replications the list is [1,1],[2,1],[2,2],[3,1],[3,2].
            if (_settings.SolutionGroupSizes.Any(g => g != 1))
                solutions.AddRange(CombinationEnumerator.Create(
                [
                    _settings.SolutionGroupSizes.Except(new[] { 1 }).ToArray(),
                    Enumerable.Range(1, _settings.ReplicationCount).ToArray()
                ]).GetCombinations());

            var completed = 0;
            // Each run has its own generator, utilities and probability matrices; the bag and the
            // completed counter are the only state written from several runs.
            await ParallelChannelsAsync.ForEachAsync(solutions, _settings.MaxDegreeOfParallelism, cancellationToken, (sol, ct) =>
            {
                var groupCount = sol[0];
                var replication = sol[1];

                var result = new CbcLatentClassSolutionInfo
                {
                    GroupCount = groupCount,
                    Replication = replication
                };

                IUniformDistributionSampler generator = new XorShiftUniformGenerator();
                // Seeding with seed + groupCount + replication makes each run repeatable for a
                // given seed, though different pairs with the same sum (e.g. 2,3 and 3,2) share a
                // seed.
                generator.Seed(_randomSeedUsed + groupCount + replication);

                // Class shares start equal, e.g. 0.25 each for four groups.
                var membership = Enumerable.Repeat(1d / groupCount, groupCount).ToArray();

                result.IsRandomSolution = new bool[groupCount];
                result.IsRandomSolution.Initialize(true);
                
                var utilities = MatrixExtensions.AllocateMatrix<double>(groupCount, _variableCount);
                for (var group = 0; group < groupCount; group++)
                {
                    // With several groups each parameter starts at a random value from
                    // generator.NextDouble(0.2) shifted down by 0.1; with one group utilities stay
                    // at zero.
                    if (groupCount > 1)
                        for (var par = 0; par < _variableCount; par++)
                            utilities[group][par] = generator.NextDouble(0.2) - 0.1;

                    utilities[group] = _constraints.Constrain(utilities[group]);
                }

                var respondentProbailities = MatrixExtensions.AllocateMatrix<double>(_provider.RespondentCount, groupCount);

                // Initial E-step: fills respondent class probabilities and class shares from the
                // starting utilities before the first M-step.
                ComputeRespondentProbabilities(groupCount, utilities, ref respondentProbailities, ref membership);

                var newutilities = new double[_variableCount];
                // prevll starts at the null log-likelihood, so the first iteration's gain is
                // measured against the equal-probability model.
                var prevll = _nullLogLikelihood;

                for (var i = 0; i < _settings.MaxIterations; i++)
                {
                    if (ct.IsCancellationRequested)
                        break;

                    for (var group = 0; group < groupCount; group++)
                    {
                        // delta is the Newton direction for this group, computed with the current
                        // respondent probabilities held fixed.
                        var delta = NewtonRhapson(group, utilities[group], respondentProbailities);
                        var denominator = 1d;
                        var oldll = ComputeLogLikelihood(group, utilities[group], respondentProbailities);

                        // Step search: the full step is tried, then shrunk by 0.9 each time;
                        // 0.9^88 is below 0.0001, so at most 88 trials run. If none raises the
                        // group log-likelihood, the group keeps its old utilities.
                        while (denominator > 0.0001)
                        {
                            for (var par = 0; par < _variableCount; par++)
                                newutilities[par] = utilities[group][par] + denominator * delta[par];

                            // Constrain may return a different array, so newutilities is
                            // reassigned and only copied into utilities[group] on success.
                            newutilities = _constraints.Constrain(newutilities);

                            var newll = ComputeLogLikelihood(group, newutilities, respondentProbailities);

                            // A group whose step is never accepted in any iteration stays flagged
                            // as a random solution.
                            if (newll > oldll)
                            {
                                newutilities.CopyTo(utilities[group], 0);
                                result.IsRandomSolution[group] = false;
                                break;
                            }
                            denominator *= 0.9;
                        }
                    }

                    // Rescales each group so its utility SD equals the mean SD of all groups; e.g.
                    // SDs 1 and 3 give mean 2, factors 2 and 2/3.
                    if (groupCount > 1 && _settings.UseScaleConstraints)
                    {
                        var sd = new double[groupCount];
                        for (var group = 0; group < groupCount; group++)
                            sd[group] = StatisticalFunctions.StandardDeviation(utilities[group]);
                        var avgsd = sd.Average();
                        if (avgsd != 0)
                        {
                            for (var group = 0; group < groupCount; group++)
                            {
                                var scaleFactor = 1d;
                                // A group with zero SD keeps factor 1, which also avoids dividing
                                // by zero.
                                if (sd[group] != 0)
                                    scaleFactor = avgsd / sd[group];

                                for (var par = 0; par < _variableCount; par++)
                                    utilities[group][par] *= scaleFactor;
                            }
                        }
                    }

                    // E-step: recomputes posteriors and class shares from the updated utilities,
                    // and the log-likelihood below is measured with them.
                    ComputeRespondentProbabilities(groupCount, utilities, ref respondentProbailities, ref membership);

                    var ll = ComputeLogLikelihood(groupCount, utilities, membership);
                    var gain = ll - prevll;

                    result.Iterations.Add(new CbcLatentClassSolutionInfo.IterationInfo
                    {
                        Iteration = i + 1,
                        LogLikelihood = ll,
                        Gain = gain,
                        Membership = membership.Copy()
                    });

                    Trace.WriteLine($"Groups:{groupCount} Replication:{replication} Iteration:{i + 1} LL:{ll} Gain:{gain}");

                    // Written as !(gain > limit) so a NaN gain also stops the loop; prevll is only
                    // advanced when the loop continues.
                    if (!(gain > _settings.ConvergenceLimit))
                        break;

                    prevll = ll;
                }

                // A cancelled run adds nothing to the bag.
                if (ct.IsCancellationRequested)
                    return Task.CompletedTask;

                result.Solutions = new double[groupCount][];
                // Stored solutions are expanded to include omitted levels, unlike the compact
                // vectors used during fitting.
                for (var group = 0; group < groupCount; group++)
                    result.Solutions[group] = EffectsCodingHelpers.Expand(utilities[group], _provider.AttributeModel, _provider.NoneOption != CbcChoiceTaskNoneOption.NotPresent && _settings.EstimateNoneIfPresent);

                var illconditioned = false;
                // ComputeCovariances may add a small ridge and sets illconditioned when it does.
                result.Covariances = ComputeCovariances(groupCount, utilities, respondentProbailities, ref illconditioned);
                result.StandardErrors = ComputeStandardErrors(groupCount, result.Covariances);
                result.Probabilities = respondentProbailities;
                result.Membership = membership;

                // Free parameters: utilities for each group plus G-1 independent class shares;
                // e.g. 10 parameters and 3 groups gives 32.
                var numparams = groupCount * _variableCount + groupCount - 1;

                result.IllConditioned = illconditioned;
                result.NullLogLikelihood = _nullLogLikelihood;
                // prevll is the log-likelihood of the last iteration that passed the convergence
                // test, or the null value if the first iteration did not.
                result.LogLikelihood = prevll;
                // Percent certainty relative to the null model; with null -500 and LL -300 this is
                // -100 * 200 / -500 = 40.
                result.PctCert = -100d * (prevll - _nullLogLikelihood) / _nullLogLikelihood;
                result.AIC = -2d * prevll + 2d * numparams;
                // CAIC and BIC use the log of the answered-task count; CAIC adds one to that log.
                result.CAIC = -2d * prevll + numparams * (Math.Log(_totalTasks) + 1);
                result.BIC = -2d * prevll + numparams * Math.Log(_totalTasks);
                // ABIC uses ln((N + 2) / 24) with N the answered-task count.
                result.ABIC = -2d * prevll + numparams * Math.Log((_totalTasks + 2) / 24d);
                result.ChiSq = 2d * (prevll - _nullLogLikelihood);
                result.RelChiSq = result.ChiSq / numparams;

                _replications.Add(result);

                Interlocked.Increment(ref completed);
                progress?.Report(new ProgressUpdate((double)completed / solutions.Count, $"Completed solutions {completed} of {solutions.Count}", null));

                return Task.CompletedTask;
            }).ConfigureAwait(false);


            cancellationToken.ThrowIfCancellationRequested();

            // Only the replication with the highest log-likelihood for each group count keeps its
            // large arrays; the others keep iteration history and fit statistics.
            foreach (var replicationGroup in _replications.GroupBy(r => r.GroupCount))
            {
                var maxloglikelihood = replicationGroup.Max(r => r.LogLikelihood);
                // On ties, First picks whichever equal result the bag enumerates first.
                var bestSolution = replicationGroup.First(r => r.LogLikelihood == maxloglikelihood);
                foreach (var solution in replicationGroup)
                {
                    if (solution == bestSolution)
                        continue;

                    solution.Solutions = null;
                    solution.Covariances = null;
                    solution.StandardErrors = null;
                    solution.Probabilities = null;
                }
            }

            // Every replication, including the trimmed ones, is passed to the results.
            return new OperationResult<ICbcLatentClassResults>(OperationResultStatus.Success, null,
                new CbcLatentClassResults(_provider, _settings, _replications.ToArray(), _randomSeedUsed, _nullLogLikelihood, _startTime, _finishTime));
        }
        catch (OperationCanceledException)
        {
            return new OperationResult<ICbcLatentClassResults>(OperationResultStatus.Canceled, null, null);
        }
        catch (AggregateException ex)
        {
            // Parallel runs can fail with the same message, so repeated messages are removed
            // before joining.
            var errors = ex.InnerExceptions.Select(x => x.Message).Distinct().ToArray();
            Trace.WriteLine(string.Join("\n", errors));
            return new OperationResult<ICbcLatentClassResults>(OperationResultStatus.Failure, string.Join("\n", errors), null);
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex.Message + "\n" + ex.StackTrace);
            return new OperationResult<ICbcLatentClassResults>(OperationResultStatus.Failure, ex.Message, null);
        }
        finally
        {
            _finishTime = DateTime.Now;
        }
    }

    /// <summary>
    /// ComputeHessian already returns the inverse, so this is inverse times gradient; since that
    /// matrix is the positive information matrix, the step points uphill.
    /// </summary>
    private double[] NewtonRhapson(int group, double[] utilities, double[][] respprobabilities)
    {
        var gradient = ComputeGradient(group, utilities, respprobabilities);
        var inverseofhessian = ComputeHessian(group, utilities, respprobabilities);
        var tempvector = LinearAlgebra.Multiply(inverseofhessian, gradient);

        return tempvector;
    }

    /// <summary>
    /// Weighted logit score: sums (y - yhat) * x over alternatives, with each respondent weighted
    /// by their weight times their probability of belonging to this group.
    /// </summary>
    private double[] ComputeGradient(int group, double[] utilities, double[][] respprobabilities)
    {
        var gradient = new double[_variableCount];
        for (var resp = 0; resp < _provider.RespondentCount; resp++)
        {
            var respondent = _provider.GetRespondent(resp);
            // The class posterior turns each respondent's contribution into a weighted share for
            // this group.
            var respWeight = respprobabilities[resp][group] * respondent.Weight;

            for (var task = 0; task < respondent.Tasks.Length; task++)
            {
                var predicted = AnalysisFunctions.ComputeYHat(respondent.Tasks[task].X, utilities);

                for (var alt = 0; alt < respondent.Tasks[task].Y.Length; alt++)
                {
                    var res = (respondent.Tasks[task].Y[alt] - predicted[alt]) * respWeight;
                    for (var par = 0; par < _variableCount; par++)
                        gradient[par] += res * respondent.Tasks[task].X[alt][par];
                }
            }
        }

        // Dividing by the average weight keeps the scale the same as with unit weights;
        // ComputeHessian applies the same division, so the Newton step itself is not changed.
        if (_avgRespWeight != 1)
            for (var par = 0; par < _variableCount; par++)
                gradient[par] /= _avgRespWeight;

        return gradient;
    }

    /// <summary>
    /// Builds the logit information matrix for one group and returns its inverse. Each task adds p
    /// * w * (x - xbar)(x - xbar)', where xbar is the probability-weighted mean of the task's rows.
    /// </summary>
    private double[][] ComputeHessian(int group, double[] utilities, double[][] respprobabilities)
    {
        var hessian = MatrixExtensions.AllocateMatrix<double>(_variableCount);

        for (var resp = 0; resp < _provider.RespondentCount; resp++)
        {
            var respondent = _provider.GetRespondent(resp);
            var respWeight = respprobabilities[resp][group] * respondent.Weight;

            for (var task = 0; task < respondent.Tasks.Length; task++)
            {
                // Rows are centred in place, so a copy keeps the respondent's design matrix
                // unchanged.
                var respX = respondent.Tasks[task].X.Copy();
                var predicted = AnalysisFunctions.ComputeYHat(respX, utilities);
                var numAlts = respX.RowCount();

                // tempvec is xbar, the predicted probabilities times the design rows.
                var tempvec = LinearAlgebra.Multiply(predicted, respX);

                for (var alt = 0; alt < numAlts; alt++)
                    for (var par = 0; par < _variableCount; par++)
                        respX[alt][par] -= tempvec[par];

                for (var alt = 0; alt < numAlts; alt++)
                {
                    var a = predicted[alt] * respWeight;
                    for (var par = 0; par < _variableCount; par++)
                    {
                        var tempvar = a * respX[alt][par];
                        for (var par2 = 0; par2 < _variableCount; par2++)
                            hessian[par][par2] += respX[alt][par2] * tempvar;
                    }
                }
            }
        }

        if (_avgRespWeight != 1)
            for (var par = 0; par < _variableCount; par++)
                for (var par2 = 0; par2 < _variableCount; par2++)
                    hessian[par][par2] /= _avgRespWeight;

        // If inversion throws, 0.01 is added to the diagonal up to 1000 times until the
        // determinant exceeds 1e-10; the last inversion can still throw, which Estimate reports as
        // a failure.
        try
        {
            return LinearAlgebra.Inverse(hessian);
        }
        catch
        {
            for (var tries = 0; tries < 1000; tries++)
            {
                Trace.WriteLine($"Performing ridge regression {tries + 1}");
                for (var par = 0; par < _variableCount; par++)
                    hessian[par][par] += 0.01;

                if (LinearAlgebra.Determinant(hessian) > 0.0000000001)
                    break;
            }
            return LinearAlgebra.Inverse(hessian);
        }
    }

    /// <summary>
    /// Log-likelihood when all alternatives are equally likely: each answered task adds -ln(number
    /// of alternatives), e.g. 12 tasks of 3 give -12 ln 3 ≈ -13.18. Respondent weights are not
    /// applied.
    /// </summary>
    private double ComputeNullLogLikelihood()
    {
        var nullLogLikelihood = 0d;
        for (var resp = 0; resp < _provider.RespondentCount; resp++)
        {
            var respondent = _provider.GetRespondent(resp);
            var dblTmp = 0d;
            foreach (var t in respondent.Tasks)
                if (t.Y.Any(y => y != 0))
                    dblTmp -= Math.Log(t.Y.Length);

            nullLogLikelihood += dblTmp;
        }
        return nullLogLikelihood;
    }

    /// <summary>
    /// Log-likelihood of one group weighted by respondent posteriors; used only to compare trial
    /// steps within the step search.
    /// </summary>
    private double ComputeLogLikelihood(int group, double[] utilities, double[][] probabilities)
    {
        var sumRespWeights = 0d;
        var loglikelihood = 0d;

        for (var resp = 0; resp < _provider.RespondentCount; resp++)
        {
            var respondent = _provider.GetRespondent(resp);
            // Counts all tasks, answered or not, so the divisor below is 1 only when weights
            // average 1 and every task is answered.
            sumRespWeights += respondent.Weight * respondent.Tasks.Count();
            var respWeight = respondent.Weight * probabilities[resp][group];

            foreach (var t in respondent.Tasks)
            {
                var predicted = AnalysisFunctions.ComputeYHat(t.X, utilities);

                for (var alt = 0; alt < predicted.Length; alt++)
                    loglikelihood += respWeight * t.Y[alt] * Math.Log(predicted[alt]);
            }
        }
        // Dividing by (weighted task total / answered tasks) brings the value to the unweighted
        // scale; e.g. weights summing 200 over 10 tasks each with 1000 answered tasks divides by
        // 2.
        loglikelihood /= sumRespWeights / _totalTasks;

        return loglikelihood;
    }

    /// <summary>
    /// Mixture log-likelihood: for each respondent, multiplies task likelihoods per group, mixes
    /// them with the class shares and takes the log, weighted by respondent weight.
    /// </summary>
    private double ComputeLogLikelihood(int groupcount, double[][] utilities, double[] membership)
    {
        var sumloglikelihood = 0d;
        for (var resp = 0; resp < _provider.RespondentCount; resp++)
        {
            var respondent = _provider.GetRespondent(resp);

            var respProb = new double[groupcount];
            respProb.Initialize(1);

            foreach (var t in respondent.Tasks)
                for (var group = 0; group < groupcount; group++)
                    respProb[group] *= ComputeTaskLikelihood(t.X, t.Y, utilities[group]);

            var tmp = 0d;
            for (var group = 0; group < groupcount; group++)
                tmp += respProb[group] * membership[group];

            sumloglikelihood += respondent.Weight * Math.Log(tmp);
        }

        // Scales by N / sum of weights so weighting does not change the total; 100 respondents
        // with weights summing 200 gives factor 0.5.
        sumloglikelihood *= (double)_provider.RespondentCount / _sumRespWeights;

        return sumloglikelihood;
    }

    /// <summary>
    /// Logit probability of a task: product of exp(u)^y divided by the sum of exp(u), which for one
    /// chosen alternative with y = 1 is its choice probability.
    /// </summary>
    private double ComputeTaskLikelihood(double[][] x, double[] y, double[] utilities)
    {
        var numAlts = x.RowCount();
        var xb = LinearAlgebra.Multiply(x, utilities);
        // Subtracting the largest utility keeps Math.Exp from overflowing without changing the
        // ratio.
        var maxtemp = xb.Max();

        for (var alt = 0; alt < numAlts; alt++)
            xb[alt] -= maxtemp;

        var sumaltutils = 0d;
        var taskprobability = 1d;
        for (var alt = 0; alt < numAlts; alt++)
        {
            var exputil = Math.Exp(xb[alt]);
            taskprobability *= Math.Pow(exputil, y[alt]);
            sumaltutils += exputil;
        }
        // A task whose Y values are all zero has a likelihood of 1.
        return y.Any(v => v != 0) ? taskprobability / sumaltutils : 1d;
    }

    /// <summary>
    /// E-step: Bayes posterior of each respondent's group membership given current utilities and
    /// shares, then new shares as weighted means of those posteriors.
    /// </summary>
    private void ComputeRespondentProbabilities(int groupcount, double[][] utilities, ref double[][] probabilities, ref double[] membership)
    {
        // With one group every respondent belongs to it, so no likelihoods are computed.
        if (groupcount == 1)
        {
            membership[0] = 1;
            probabilities.Initialize(1);
            return;
        }

        var sumProbabilities = new double[groupcount];
        for (var resp = 0; resp < _provider.RespondentCount; resp++)
        {
            var respondent = _provider.GetRespondent(resp);
            probabilities[resp].Initialize(1);
            foreach (var task in respondent.Tasks)
            {
                for (var group = 0; group < groupcount; group++)
                {
                    // Unlike ComputeTaskLikelihood, exp is taken without subtracting the maximum.
                    var xb = LinearAlgebra.Multiply(task.X, utilities[group]);
                    var yhat = xb.Select(x => Math.Exp(x)).ToArray();
                    yhat = yhat.Select(x => x / yhat.Sum()).ToArray();

                    for (var alt = 0; alt < yhat.Length; alt++)
                        probabilities[resp][group] *= Math.Pow(yhat[alt], task.Y[alt]);
                }
            }

            var newprobabilities = new double[groupcount];
            for (var group = 0; group < groupcount; group++)
                newprobabilities[group] = probabilities[resp][group] * membership[group] + double.Epsilon;

            // Normalised so each respondent's posteriors sum to 1.
            probabilities[resp] = newprobabilities.Select(x => x / newprobabilities.Sum()).ToArray();
            for (var group = 0; group < groupcount; group++)
                sumProbabilities[group] += probabilities[resp][group] * respondent.Weight;
        }

        // Shares are weighted mean posteriors, so they also sum to 1.
        for (var group = 0; group < groupcount; group++)
            membership[group] = sumProbabilities[group] / _sumRespWeights;
    }

    /// <summary>
    /// Covariance of each group's compact parameters, taken as the inverse information matrix from
    /// ComputeHessian.
    /// </summary>
    private double[][][] ComputeCovariances(int groupcount, double[][] utilities, double[][] respprobabilities, ref bool illconditioned)
    {
        double[][][] covariances = new double[groupcount][][];
        using (new TraceTimer("ComputeCovariances", false))
        {
            for (var group = 0; group < groupcount; group++)
            {
                // This is already the inverse; tempcov inverts it back to the information matrix
                // for the conditioning check.
                covariances[group] = ComputeHessian(group, utilities[group], respprobabilities);
                var tempcov = LinearAlgebra.Inverse(covariances[group]);
                // The |= keeps the flag set, so once one group is flagged, every later group also
                // receives the ridge.
                illconditioned |= LinearAlgebra.Determinant(tempcov) < 0.0000000001;
                if (illconditioned)
                {
                    Trace.WriteLine("Performing ridge regression");
                    for (var par = 0; par < _variableCount; par++)
                        tempcov[par][par] += 0.00001;
                    covariances[group] = LinearAlgebra.Inverse(tempcov);
                }
            }
            return covariances;
        }
    }

    private double[][] ComputeStandardErrors(int groupcount, double[][][] covariances)
    {
        var stderr = new double[groupcount][];
        for (var group = 0; group < groupcount; group++)
            stderr[group] = ComputeStandardErrors(covariances[group]);
        return stderr;
    }

    /// <summary>
    /// Maps a compact covariance matrix to standard errors for the expanded parameters. i walks
    /// compact indices and j expanded indices; main effects come first, then interactions in the
    /// pair order (0,1), (0,2), ..., then the none parameter.
    /// </summary>
    private double[] ComputeStandardErrors(double[][] covariances)
    {
        int i = 0;
        int j = 0;
        var stderrors = new double[_expandedVariableCount];

        // The sum rules below rely on effects coding, where the omitted level equals minus the sum
        // of the others.
        if (_provider.VariableCoding != VariableCodingMethod.CategoricalEffects)
            throw new NotImplementedException("Only effects coding is supported");

        for (var par = 0; par < _provider.AttributeModel.Count; par++)
        {
            switch (_provider.AttributeModel.AttributeCodingMethods[par])
            {
                case AttributeCodingMethod.Excluded:
                    break;

                // For L levels, L-1 coded parameters get sqrt of their variance; the omitted level
                // gets sqrt of the sum of the whole (L-1) block. For 3 levels that is sqrt(v11 +
                // v22 + 2 v12).
                case AttributeCodingMethod.PartWorth:
                    var temperror = 0d;
                    var tempIndex = i;
                    for (var lev = 0; lev < _provider.AttributeModel[par].Count - 1; lev++)
                    {
                        stderrors[j] = Math.Sqrt(covariances[i][i]);
                        for (var lev2 = 0; lev2 < _provider.AttributeModel[par].Count - 1; lev2++)
                            temperror += covariances[i][tempIndex + lev2];
                        j++;
                        i++;
                    }
                    // temperror added every row of the block, so it holds the sum of all its
                    // entries.
                    stderrors[j++] = Math.Sqrt(temperror);
                    break;

                case AttributeCodingMethod.Linear:
                case AttributeCodingMethod.UserSpecified:
                    stderrors[j++] = Math.Sqrt(covariances[i][i]);
                    i++;
                    break;

                case AttributeCodingMethod.LogLinear:
                case AttributeCodingMethod.Piecewise:
                    throw new NotImplementedException("LogLinear and Piecewise are not supported");
            }
        }

        // Interaction pass; lastpar is the expanded level count of an attribute, or 1 for linear
        // and user-specified ones.
        for (var par = 0; par < _provider.AttributeModel.Count - 1; par++)
        {
            var lastpar = _provider.AttributeModel[par].Count;
            if (_provider.AttributeModel.AttributeCodingMethods[par] == AttributeCodingMethod.Linear || _provider.AttributeModel.AttributeCodingMethods[par] == AttributeCodingMethod.UserSpecified)
                lastpar = 1;

            for (var par2 = par + 1; par2 < _provider.AttributeModel.Count; par2++)
            {
                if (_provider.AttributeModel.HasInteraction(par, par2))
                {
                    var lastpar2 = _provider.AttributeModel[par2].Count;
                    if (_provider.AttributeModel.AttributeCodingMethods[par2] == AttributeCodingMethod.Linear || _provider.AttributeModel.AttributeCodingMethods[par2] == AttributeCodingMethod.UserSpecified)
                        lastpar2 = 1;

                    // The first loop fills cells that have a coded parameter; j steps through
                    // every expanded cell while i only advances for coded ones. The second loop
                    // restarts both to fill the omitted cells.
                    var origi = i;
                    var origj = j;
                    for (var lev = 0; lev < lastpar; lev++)
                    {
                        for (var lev2 = 0; lev2 < lastpar2; lev2++)
                        {
                            var lastk = true;
                            if (_provider.AttributeModel.AttributeCodingMethods[par] == AttributeCodingMethod.PartWorth && lev == lastpar - 1)
                                lastk = false;
                            if (_provider.AttributeModel.AttributeCodingMethods[par2] == AttributeCodingMethod.PartWorth && lev2 == lastpar2 - 1)
                                lastk = false;

                            if (lastk)
                            {
                                var tempvar = covariances[i][i];
                                stderrors[j] = Math.Sqrt(tempvar);
                                i++;
                            }
                            j++;
                        }
                    }

                    // Second pass: an omitted cell's error is the sqrt of the summed covariance of
                    // the coded cells whose sum it is minus.
                    i = origi;
                    j = origj;
                    for (var lev = 0; lev < lastpar; lev++)
                    {
                        var lastk = _provider.AttributeModel.AttributeCodingMethods[par] == AttributeCodingMethod.PartWorth && lev == lastpar - 1;
                        for (var lev2 = 0; lev2 < lastpar2; lev2++)
                        {
                            var lastk2 = _provider.AttributeModel.AttributeCodingMethods[par2] == AttributeCodingMethod.PartWorth && lev2 == lastpar2 - 1;
                            if (lastk || lastk2)
                            {
                                // For 3x3 part-worths the 4 coded cells are origi..origi+3 in row
                                // order. Row-end cells sum that row's 2, e.g. origi and origi+1;
                                // the corner sums all 4.
                                if (lastk && lastk2)
                                    stderrors[j] = SumError(origi, origi + (lastpar - 1) * (lastpar2 - 1) - 1, 1, covariances);
                                else if (lastk2)
                                    stderrors[j] = SumError(i - lastpar2 + 1, i - 1, 1, covariances);
                                else if (lastk)
                                {
                                    // Last row with a part-worth column attribute: sums one column
                                    // with step lastpar2-1; in the 3x3 case, origi and origi+2,
                                    // then origi+1 and origi+3.
                                    if (_provider.AttributeModel.AttributeCodingMethods[par2] == AttributeCodingMethod.PartWorth)
                                    {
                                        stderrors[j] = SumError(i - (lastpar - 1) * (lastpar2 - 1), i - 1, lastpar2 - 1, covariances);
                                        i++;
                                    }
                                    else
                                        stderrors[j] = SumError(i - lastpar + 1, i - 1, 1, covariances);
                                }
                            }
                            else
                                i++;
                            j++;
                        }
                    }

                    // Moves i just past this interaction's coded parameters: (L1-1)(L2-1) for two
                    // part-worths, or L-1 when only one is.
                    if (_provider.AttributeModel.AttributeCodingMethods[par] == AttributeCodingMethod.PartWorth && _provider.AttributeModel.AttributeCodingMethods[par2] == AttributeCodingMethod.PartWorth)
                        i = origi + (lastpar - 1) * (lastpar2 - 1);
                    else if (_provider.AttributeModel.AttributeCodingMethods[par] == AttributeCodingMethod.PartWorth)
                        i = origi + (lastpar - 1);
                    else if (_provider.AttributeModel.AttributeCodingMethods[par2] == AttributeCodingMethod.PartWorth)
                        i = origi + (lastpar2 - 1);
                }
            }
        }

        // The none parameter, if estimated, is the last compact and last expanded entry.
        if (_provider.NoneOption != CbcChoiceTaskNoneOption.NotPresent && _settings.EstimateNoneIfPresent)
            stderrors[j] = Math.Sqrt(covariances[i][i]);

        return stderrors;
    }

    /// <summary>
    /// Sqrt of the sum of covariance entries over the indices start..end by step in both
    /// dimensions, i.e. the error of their sum. If end &lt; start the result is
    /// sqrt(double.Epsilon).
    /// </summary>
    private double SumError(int start, int end, int step, double[][] covariances)
    {
        double sumerror = double.Epsilon;
        for (var i = start; i <= end; i += step)
            for (var j = start; j <= end; j += step)
                sumerror += covariances[i][j];

        return Math.Sqrt(sumerror);
    }
}
