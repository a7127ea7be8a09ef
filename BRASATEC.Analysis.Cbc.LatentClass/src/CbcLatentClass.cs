/*
 * Fits a latent class multinomial logit model to choice-based conjoint data by
 * expectation–maximization. Estimate checks respondent weights, counts answered tasks, and then
 * runs one EM fit for each requested group count and replication, in parallel. Each fit alternates
 * two steps: constrained Newton line-search steps on every group's utilities, and recomputation of
 * each respondent's posterior group probabilities and the group shares. The helpers read
 * respondents from the shared provider and rely on the counts, weight totals and constraint
 * algorithm that Estimate sets first. Finished fits get expanded utilities, covariances, standard
 * errors and fit statistics, and for each group count only the fit with the best log-likelihood
 * keeps its detailed arrays.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Analysis.Mathematics.StatisticalDistributions;
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.ParallelAsync;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.CombinationEnumerator;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Data.Cbc.Abstractions;

namespace BRASATEC.Analysis.Cbc.LatentClass
{
    /// <summary>
    /// Holds the state of one estimation run. The constructor only stores its inputs, and Estimate
    /// fills the remaining fields. _sumRespWeights is added to and _replications is appended to
    /// without being cleared, so an instance serves a single Estimate call.
    /// </summary>
    public class CbcLatentClass
    {
        /// <summary>
        /// Parallel fits add their finished CbcLatentClassSolutionInfo here at the same time, which
        /// is why a concurrent collection is used.
        /// </summary>
        private readonly ConcurrentBag<CbcLatentClassSolutionInfo> _replications = new ConcurrentBag<CbcLatentClassSolutionInfo>();

        private readonly ICbcLatentClassDataProvider _provider;
        private readonly ICbcLatentClassSettings _settings;
        /// <summary>
        /// Number of coded utility parameters that the Newton steps work on. It is computed with
        /// the expanded flag set to false.
        /// </summary>
        private int _variableCount;
        /// <summary>
        /// Length of each standard-error vector, computed with the expanded flag set to true, so it
        /// also has room for the levels that the coded parameters leave out.
        /// </summary>
        private int _expandedVariableCount;
        private CbcConstraintAlgorithmBase _constraints;
        /// <summary>
        /// Total weight of all respondents. It must be positive, and ComputeLogLikelihood and
        /// ComputeRespondentProbabilities divide by it.
        /// </summary>
        private double _sumRespWeights;
        /// <summary>
        /// Mean weight over all respondents, including those with zero weight. The gradient and
        /// Hessian are divided by it so that a uniform weight does not change their scale.
        /// </summary>
        private double _avgRespWeight;
        private int _randomSeedUsed;
        private double _nullLogLikelihood;
        /// <summary>
        /// Count of tasks that have at least one nonzero choice value. It is used to rescale the
        /// per-group log-likelihood and as the sample size in CAIC, BIC and ABIC.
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
        /// Returns Success with the results, Cancelled when the token fires, or Error with the
        /// message text. Every failure is caught here and turned into a result, so no exception
        /// reaches the caller.
        /// </summary>
        public async Task<OperationResult<ICbcLatentClassResults>> Estimate(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            try
            {
                _startTime = DateTime.Now;
                
                // The none parameter is coded only when the task shows a none option and the
                // settings ask for it to be estimated. The same condition is checked again when
                // solutions are expanded and when the last standard error is set.
                _variableCount = _provider.AttributeModel.GetCodedParameterCount(_provider.VariableCoding, false, _provider.NoneOption != CbcChoiceTaskNoneOption.AbsentInTask && _settings.EstimateNoneIfPresent);
                _expandedVariableCount = _provider.AttributeModel.GetCodedParameterCount(_provider.VariableCoding, true, _provider.NoneOption != CbcChoiceTaskNoneOption.AbsentInTask && _settings.EstimateNoneIfPresent);
                // The constraint algorithm is built once and shared by all parallel fits. It is
                // applied to the starting utilities and to every trial step.
                _constraints = CbcConstraintAlgorithmFactory.CreateConstraintAlgorithm(_provider.VariableCoding, _provider.AttributeModel, _variableCount, _settings.Constraints);

                progress?.Report(new ProgressUpdate(0, "Estimating, please wait...", null));

                _totalTasks = 0;
                for (int i = 0; i < _provider.RespondentCount; i++)
                {
                    CbcBuildRespondent respondent = _provider.GetRespondent(i);
                    // Negative weights are rejected outright. A zero weight is accepted but adds
                    // nothing to the sums.
                    if (respondent.Weight < 0)
                    {
                        throw new Exception($"Respondent '{respondent.ID}' has a negative respondent weight ({respondent.Weight}).");
                    }
                    _sumRespWeights += respondent.Weight;

                    foreach (CbcBuildRespondent.Task task in respondent.Tasks)
                    {
                        // Only tasks with at least one nonzero choice value count as answered.
                        // ComputeNullLogLikelihood applies the same test.
                        if (task.Y.Any(y=>y!=0))
                        {
                            _totalTasks++;
                        }
                    }
                }

                // This check guards the divisions by _sumRespWeights used later for memberships
                // and the mixture log-likelihood.
                if (_sumRespWeights == 0)
                {
                    throw new Exception($"The sum of all respondent weights is zero. Please check the respondent weighting.");
                }
                _avgRespWeight = _sumRespWeights / _provider.RespondentCount;

                _randomSeedUsed = _settings.RandomSeed;
                if (_randomSeedUsed == 0)
                {
                    // When no seed is given, one is taken from the clock. It lies between 1 and
                    // 10000, and it is stored so the run can be reported and repeated.
                    _randomSeedUsed = Convert.ToInt32((DateTime.Now.Ticks % 10000) + 1);
                }
                _nullLogLikelihood = ComputeNullLogLikelihood();

                //build a list of all the solution combinations, include only g==1 for replication 1
                var solutions = new List<int[]>();
                // A one-group model has no random start, so it is fitted once as group count 1,
                // replication 1, however many replications are requested.
                if (_settings.SolutionGroupSizes.Contains(1))
                {
                    solutions.Add(new[] { 1, 1 });
                }
                if (_settings.SolutionGroupSizes.Any(g => g != 1))
                {
                    // The other group sizes are paired with replication numbers 1 to
                    // ReplicationCount by the combination enumerator. Each pair is given as
                    // {groupCount, replication}, which the loop body reads as sol[0] and sol[1].
                    solutions.AddRange(CombinationEnumerator<int>.Create(new[] { _settings.SolutionGroupSizes.Except(new[] { 1 }).ToArray(), Enumerable.Range(1, _settings.ReplicationCount).ToArray() }).GetCombinations());
                }

                // This counter is shared by the parallel bodies and is advanced with
                // Interlocked.Increment, so the progress fraction stays consistent.
                int completed = 0;

                // Each body works on its own utilities, probabilities and membership arrays. The
                // only things the fits share are the read-only fields and _replications.
                await solutions.ForEachAsync(_settings.MaxDegreeOfParallelism, cancellationToken, (sol, cd) =>
                {
                    var groupcount = sol[0];
                    var replication = sol[1];
                    var result = new CbcLatentClassSolutionInfo { GroupCount = groupcount, Replication = replication };

                    IUniformDistributionSampler rgen = new XorShiftUniformGenerator();
                    // Each fit gets a seed built from the run seed plus its group count and
                    // replication, so repeating the run with the same seed repeats its random
                    // starts.
                    rgen.Seed(_randomSeedUsed + groupcount + replication);
                    
                    //start all group probabilities equal
                    double[] membership = Enumerable.Repeat(1.0 / groupcount, groupcount).ToArray();

                    // A group's flag is cleared the first time its line search accepts a step. A
                    // group that never improves keeps its random start and stays marked true.
                    result.IsRandomSolution = new bool[groupcount];
                    result.IsRandomSolution.Initialize(true);

                    //start all group utilities at small random values
                    double[][] utilities = MatrixExtensions.AllocateMatrix<double>(groupcount, _variableCount);
                    for (int group = 0; group < groupcount; group++)
                    {
                        // With a single group the utilities start at zero. Only multi-group fits
                        // get random starting values, offset by -.1 so they sit around zero.
                        if (groupcount > 1)
                        {
                            for (int i = 0; i < _variableCount; i++)
                            {
                                utilities[group][i] = rgen.NextDouble(.2) - .1;
                            }
                        }
                        utilities[group] = _constraints.Constrain(utilities[group]);
                    }

                    double[][] respprobabilities = MatrixExtensions.AllocateMatrix<double>(_provider.RespondentCount, groupcount);
                    // This E-step on the starting utilities gives the first Newton step posterior
                    // weights that are not just the equal 1/groupcount shares.
                    ComputeRespondentProbabilities(groupcount, utilities, ref respprobabilities, ref membership);

                    var testutilities = new double[_variableCount];

                    // The first iteration's gain is measured against the null log-likelihood,
                    // where every alternative is equally likely.
                    double lastloglikelihood = _nullLogLikelihood;
                    //now start EM algorithm
                    for (int iteration = 0; iteration < _settings.MaxIterations && cd.IsCancellationRequested == false; iteration++)
                    {
                        //newton-rhapson step
                        for (int group = 0; group < groupcount; group++)
                        {
                            // This is the M-step for one group. Its Newton direction is weighted
                            // by each respondent's posterior probability for that group.
                            var direction = NewtonRhapson(group, utilities[group], respprobabilities);
                            double step = 1;
                            double llhood = ComputeLogLikelihood(group, utilities[group], respprobabilities);
                            // This is a backtracking search. The full Newton step is tried first,
                            // and each rejected trial shrinks it by 10%. After about 88 shrinks
                            // the step falls below 1e-4 and the group keeps its current utilities
                            // for this iteration.
                            while (step > 1e-4)
                            {
                                for (int i = 0; i < _variableCount; i++)
                                {
                                    testutilities[i] = utilities[group][i] + step * direction[i];
                                }
                                // Every trial point is passed through the constraints before it is
                                // scored, so the accepted utilities always satisfy them.
                                var testedUtilities = _constraints.Constrain(testutilities);
                                double testllhood = ComputeLogLikelihood(group, testedUtilities, respprobabilities);
                                if (testllhood > llhood)
                                {
                                    // Values are copied into the group's existing row rather than
                                    // replacing it, because testutilities is reused as scratch for
                                    // the next trial.
                                    Array.Copy(testedUtilities, utilities[group], testedUtilities.Length);
                                    result.IsRandomSolution[group] = false;
                                    break;
                                }
                                step = step * .9;
                            }
                        }

                        if (groupcount > 1)
                        {
                            //are there scale constraints?
                            if (_settings.UseScaleConstraints)
                            {
                                // Scale constraints stretch every group's utilities to the
                                // membership-weighted average standard deviation. For example,
                                // with deviations 2 and 1 and shares .5 and .5, the average is
                                // 1.5, so group 0 is scaled by .75 and group 1 by 1.5, and both
                                // end at 1.5.
                                var devs = new double[groupcount];
                                for (int group = 0; group < groupcount; group++)
                                {
                                    devs[group] = utilities[group].StandardDeviation();
                                }

                                double avgweightedstd = 0;
                                for (int group = 0; group < groupcount; group++)
                                {
                                    avgweightedstd += devs[group] * membership[group];
                                }
                                if (avgweightedstd != 0)
                                {
                                    for (int group = 0; group < groupcount; group++)
                                    {
                                        double scale = 1;
                                        // A group whose utilities are all equal has a deviation of
                                        // 0 and is left at scale 1, which avoids dividing by zero.
                                        if (devs[group] != 0)
                                        {
                                            scale = avgweightedstd / devs[group];
                                        }
                                        for (int i = 0; i < _variableCount; i++)
                                        {
                                            utilities[group][i] *= scale;
                                        }
                                    }
                                }
                            }
                        }

                        // E-step: the posterior probabilities and the group shares are updated
                        // from the new utilities before the mixture log-likelihood is measured.
                        ComputeRespondentProbabilities(groupcount, utilities, ref respprobabilities, ref membership);

                        // This calls the mixture overload, which weights the task likelihoods by
                        // the group shares. It is a different method from the per-group overload
                        // used in the line search.
                        var llhood = ComputeLogLikelihood(groupcount, utilities, membership);
                        var gain = llhood - lastloglikelihood;
                        result.Iterations.Add(new CbcLatentClassSolutionInfo.IterationInfo
                        {
                            Iteration = iteration + 1,
                            LogLikelihood = llhood,
                            Gain = gain,
                            Membership = membership.Copy()
                        });
                        Trace.WriteLine($"Groups:{groupcount} Replication:{replication} Iteration:{iteration + 1} LL:{llhood} Gain:{gain}");
                        // The loop stops once the gain is no larger than ConvergenceLimit, and
                        // also when the gain is NaN, since the comparison is then false.
                        if (!(gain > _settings.ConvergenceLimit))
                        {
                            break;
                        }

                        // lastloglikelihood is only updated when the loop continues. When the loop
                        // stops on a small gain, the fit statistics below use the previous
                        // iteration's value.
                        lastloglikelihood = llhood;

                        if (cd.IsCancellationRequested)
                        {
                            break;
                        }
                    }

                    // A fit interrupted by cancellation adds nothing to _replications and does not
                    // advance the progress count.
                    if (cd.IsCancellationRequested == false)
                    {
                        result.Solutions = new double[groupcount][];
                        for (int group = 0; group < groupcount; group++)
                        {
                            // Solutions are stored in expanded form, while the covariances and
                            // standard errors below are computed from the coded utilities.
                            result.Solutions[group] = EffectsCodingHelpers.Expand(utilities[group], _provider.AttributeModel, _provider.NoneOption != CbcChoiceTaskNoneOption.AbsentInTask && _settings.EstimateNoneIfPresent);
                        }
                        bool illconditioned = false;
                        result.Covariances = ComputeCovariances(groupcount, utilities, respprobabilities, ref illconditioned);
                        result.StandardErrors = ComputeStandardErrors(groupcount, result.Covariances);
                        result.Probabilities = respprobabilities;
                        result.Membership = membership;

                        // The parameter count is every group's utilities plus the group shares,
                        // minus one because the shares sum to 1. For example, 3 groups with 10
                        // coded variables give 3*10 + 3 - 1 = 32.
                        var networkparameters = groupcount * _variableCount + groupcount - 1;
                        result.IllConditioned = illconditioned;
                        result.NullLogLikelihood = _nullLogLikelihood;
                        result.LogLikelihood = lastloglikelihood;

                        // Percent certainty is the share of the null log-likelihood that the model
                        // recovers. For example, a null of -1000 and a fit of -600 give
                        // -100*400/-1000 = 40.
                        result.PctCert = -100 * (lastloglikelihood - _nullLogLikelihood) / _nullLogLikelihood;
                        result.AIC = -2 * lastloglikelihood + 2 * networkparameters;
                        result.CAIC = -2 * lastloglikelihood + networkparameters * (Math.Log(_totalTasks) + 1);
                        result.BIC = -2 * lastloglikelihood + networkparameters * Math.Log(_totalTasks);
                        // ABIC uses the sample-size adjusted form with (N+2)/24 inside the log.
                        // For example, 238 answered tasks give log(10), about 2.303 per parameter.
                        result.ABIC = -2 * lastloglikelihood + networkparameters * Math.Log((_totalTasks + 2) / 24);
                        result.ChiSq = 2 * (lastloglikelihood - _nullLogLikelihood);
                        result.RelChiSq = result.ChiSq / networkparameters;
                        _replications.Add(result);

                        Interlocked.Increment(ref completed);
                        progress?.Report(new ProgressUpdate((double)completed / solutions.Count(), $"Completed solutions {completed} of {solutions.Count()}", null));
                    }

                    return Task.CompletedTask;
                }).ConfigureAwait(false);

                // Cancellation during the parallel loop is turned into OperationCanceledException
                // here, and the catch below returns a Cancelled result.
                cancellationToken.ThrowIfCancellationRequested();

                //purge the extra information from the replications that aren't the best
                foreach (var g in _replications.GroupBy(r => r.GroupCount))
                {
                    // For each group count, the replication with the highest log-likelihood keeps
                    // its arrays. On a tie, the first match in the bag's enumeration order wins.
                    var maxloglikelihood = g.Max(r => r.LogLikelihood);
                    var gBest = g.First(r => r.LogLikelihood == maxloglikelihood);

                    // The replications that lose keep their fit statistics and iteration history,
                    // so they can still be compared, but they drop the large arrays.
                    foreach (var r in g)
                    {
                        if (r != gBest)
                        {
                            r.Solutions = null;
                            r.Covariances = null;
                            r.StandardErrors = null;
                            r.Probabilities = null;
                        }
                    }
                }

                return new OperationResult<ICbcLatentClassResults>(OperationResultStatus.Success, null, new CbcLatentClassResults(_provider, _settings, _replications.ToArray(), _randomSeedUsed, _nullLogLikelihood, _startTime, _finishTime));
            }
            catch (OperationCanceledException)
            { 
                return new OperationResult<ICbcLatentClassResults>(OperationResultStatus.Cancelled, null, null);
            }
            catch(AggregateException ex)
            {
                // Parallel bodies can fail with the same message several times, so duplicate
                // messages are removed before they are joined.
                var msgs = ex.InnerExceptions.Select(x => x.Message).Distinct().ToArray();
                Trace.WriteLine(string.Join("\n", msgs));
                return new OperationResult<ICbcLatentClassResults>(OperationResultStatus.Error, string.Join("\n", msgs), null);
            }
            catch(Exception ex)
            {
                Trace.WriteLine($"{ex.Message}\n{ex.StackTrace}");
                return new OperationResult<ICbcLatentClassResults>(OperationResultStatus.Error, ex.Message, null);
            }
            finally
            {
                _finishTime = DateTime.Now;
            }
        }

        /// <summary>
        /// The Newton direction is the inverse of the information matrix, which ComputeHessian
        /// already returns inverted, times the gradient. Because that matrix is positive rather
        /// than negative definite, the product is an ascent direction for the log-likelihood.
        /// </summary>
        private double[] NewtonRhapson(int group, double[] utilities, double[][] respprobabilities)
        {
            var gradient = ComputeGradient(group, utilities, respprobabilities);
            var hessian = ComputeHessian(group, utilities, respprobabilities);
            var direction = LinearAlgebra.Multiply(hessian, gradient);

            return direction;
        }

        /// <summary>
        /// The gradient of the group's weighted logit log-likelihood is the sum of (observed minus
        /// predicted choice) times the alternative's coded row. Each respondent is weighted by
        /// their weight times their posterior probability for this group.
        /// </summary>
        private double[] ComputeGradient(int group, double[] utilities, double[][] respprobabilities)
        {
            var sum = new double[_variableCount];
            for (int r = 0; r < _provider.RespondentCount; r++)
            {
                var respondent = _provider.GetRespondent(r);

                var wtprob = respprobabilities[r][group] * respondent.Weight;
                
                for (int t = 0; t < respondent.Tasks.Length; t++)
                {
                    var factor = AnalysisFunctions.ComputeYHat(respondent.Tasks[t].X, utilities);
                    for (int c = 0; c < respondent.Tasks[t].Y.Length; c++)
                    {
                        // Tasks with all-zero choice values still contribute here, through the
                        // negative predicted shares.
                        var tf = (respondent.Tasks[t].Y[c] - factor[c]) * wtprob;
                        for (int i = 0; i < _variableCount; i++)
                        {
                            sum[i] += tf * respondent.Tasks[t].X[c][i];
                        }
                    }
                }
            }
            // Dividing by the mean weight keeps uniform weights neutral. With every weight equal
            // to 2, the mean is 2 and the result equals the unweighted gradient.
            if (_avgRespWeight != 1.0)
            {
                for (int i = 0; i < _variableCount; i++)
                {
                    sum[i] /= _avgRespWeight;
                }
            }
            return sum;
        }

        /// <summary>
        /// Builds the logit information matrix for one group and returns its inverse. Each task
        /// adds the sum over alternatives of yhat times weight times posterior times the outer
        /// product of the centered rows.
        /// </summary>
        private double[][] ComputeHessian(int group, double[] utilities, double[][] respprobabilities)
        {
            var hessian = MatrixExtensions.AllocateMatrix<double>(_variableCount);
            for (int r = 0; r < _provider.RespondentCount; r++)
            {
                var respondent = _provider.GetRespondent(r);

                var wtprob = respprobabilities[r][group] * respondent.Weight;
                
                foreach (CbcBuildRespondent.Task task in respondent.Tasks)
                {
                    // X is copied because its rows are centered in place below, and the
                    // respondent's task data must stay unchanged.
                    double[][] x1 = task.X.Copy();
                    double[] yhat = AnalysisFunctions.ComputeYHat(x1, utilities);
                    int m = x1.RowCount();
                    // mutilop is the choice-probability-weighted mean of the alternatives' rows.
                    // Subtracting it from each row gives the centered design used in the outer
                    // products.
                    double[] mutilop = LinearAlgebra.Multiply(yhat, x1);
                    for (int i = 0; i < m; i++)
                    {
                        for (int j = 0; j < _variableCount; j++)
                        {
                            x1[i][j] -= mutilop[j];
                        }
                    }
                    for (int i = 0; i < m; i++)
                    {
                        double t1 = yhat[i] * wtprob;
                        for (int j = 0; j < _variableCount; j++)
                        {
                            double t2 = t1 * x1[i][j];
                            for (int k = 0; k < _variableCount; k++)
                            {
                                hessian[j][k] += x1[i][k] * t2;
                            }
                        }
                    }
                }
            }

            // Divided by the mean weight for the same reason as the gradient, so the step length
            // does not depend on the overall weight scale.
            if (_avgRespWeight != 1.0)
            { 
                for (int i = 0; i < _variableCount; i++)
                {
                    for (int j = 0; j < _variableCount; j++)
                    {
                        hessian[i][j] /= _avgRespWeight;
                    }
                }
            }

            try
            {
                return hessian.Inverse();
            }
            catch
            {
                // If inversion fails, 0.01 is added to the diagonal, up to 1000 times (a total of
                // 10), until the determinant exceeds 1e-10. Then inversion is tried again.
                for (int i = 0; i < 1000; i++)
                {
                    Trace.WriteLine($"Performing ridge regression {i + 1}");
                    //do a bit of ridge regression if needed
                    for (int j = 0; j < _variableCount; j++)
                    {
                        hessian[j][j] += 0.01;
                    }
                    var det = hessian.Determinant();
                    if (det > 1e-10)
                    {
                        break;
                    }
                }
                return hessian.Inverse();
            }
        }

        /// <summary>
        /// The null log-likelihood treats all alternatives as equally likely and ignores weights.
        /// Each answered task adds -log(alternative count), so a three-alternative task adds about
        /// -1.0986.
        /// </summary>
        private double ComputeNullLogLikelihood()
        {
            double llhood = 0;
            for (int r = 0; r < _provider.RespondentCount; r++)     //for now single threaded to remove lock() overhead
            {
                var respondent = _provider.GetRespondent(r);
                double respllhood = 0;
                foreach (var task in respondent.Tasks)
                {
                    if (task.Y.Any(y => y != 0))
                    {
                        respllhood -= Math.Log(task.Y.Length);
                    }
                }

                llhood += respllhood;
            }

            return llhood;
        } 

        /// <summary>
        /// This is the weighted log-likelihood of one group, the quantity the line search tries to
        /// raise. Every respondent's log terms are weighted by their weight times their posterior
        /// probability for the group.
        /// </summary>
        private double ComputeLogLikelihood(int group, double[] utilities, double[][] probabilities)
        {
            double llhood = 0;
            double sumtasks = 0;

            for (int r = 0; r < _provider.RespondentCount; r++)     //for now single threaded to remove lock() overhead
            {
                var respondent = _provider.GetRespondent(r);

                // sumtasks counts every task, answered or not, times its weight. It is the base of
                // the rescaling at the end.
                sumtasks += respondent.Weight * respondent.Tasks.Count();
                var wtprob = respondent.Weight * probabilities[r][group];
                foreach (var task in respondent.Tasks)
                {
                    var yhat = AnalysisFunctions.ComputeYHat(task.X, utilities);
                    for (int t = 0; t < yhat.Length; t++)
                    {
                        llhood += wtprob * task.Y[t] * Math.Log(yhat[t]);
                    }
                }
            }

            // Divides by the weighted task count per answered task. With every weight equal to 1
            // and every task answered, the divisor is 1, and with every weight equal to 2 it is 2.
            llhood /= sumtasks / _totalTasks;

            return llhood;
        }
        /// <summary>
        /// Mixture log-likelihood: each respondent's likelihood is the share-weighted sum of their
        /// product of task likelihoods across groups. Its log is weighted by the respondent's
        /// weight.
        /// </summary>
        private double ComputeLogLikelihood(int groupcount, double[][] utilities, double[] membership)
        {
            double llhood = 0;

            for (int r = 0; r < _provider.RespondentCount; r++)
            {
                var respondent = _provider.GetRespondent(r);

                var respprobs = new double[groupcount];
                respprobs.Initialize(1);

                //get respondent probability for each group
                foreach (var task in respondent.Tasks)
                {
                    for (int group = 0; group < groupcount; group++)
                    {
                        respprobs[group] *= ComputeTaskLikelihood(task.X, task.Y, utilities[group]);
                    }
                }
                double respprob = 0;
                for (int group = 0; group < groupcount; group++)
                {
                    respprob += respprobs[group] * membership[group];
                }

                llhood += respondent.Weight * Math.Log(respprob);
            }

            // Rescaling by RespondentCount over total weight makes the weights average 1, so the
            // result stays comparable with the unweighted null log-likelihood.
            llhood *= (double)_provider.RespondentCount / _sumRespWeights;

            return llhood;
        }

        /// <summary>
        /// Gives the likelihood of one task's observed choices under a logit model. Choice values
        /// act as exponents, so counts or allocations other than 0/1 also work, and a task whose
        /// values are all zero gives 1.
        /// </summary>
        private double ComputeTaskLikelihood(double[][] x, double[] y, double[] utilities)
        {
            int m = x.RowCount();
            var yhat = x.Multiply(utilities);
            // Subtracting the largest utility leaves the shares unchanged but keeps Math.Exp from
            // overflowing. For example, utilities 2, 1, 0 with the first alternative chosen become
            // 0, -1, -2, which gives 1/1.503 ≈ .665.
            double maxutility = yhat.Max();
            for (int i = 0; i < m; i++)
            {
                yhat[i] -= maxutility;
            }

            double sum = 0;
            double p = 1;
            double ysum = 0;
            for (int alt = 0; alt < m; alt++)
            {
                double expyhat = Math.Exp(yhat[alt]);
                p *= Math.Pow(expyhat, y[alt]);
                sum += expyhat;
                ysum += y[alt];
            }
            return p / Math.Pow(sum, ysum);
        }

        /// <summary>
        /// E-step: computes each respondent's posterior probability of belonging to each group,
        /// then sets each group's share to the weighted mean of those posteriors. Both arrays are
        /// changed in place for the caller.
        /// </summary>
        private void ComputeRespondentProbabilities(int groupcount, double[][] utilities, ref double[][] probabilities, ref double[] membership)
        {
            // One group needs no Bayes step: the share is 1 and the probability matrix is
            // initialized with 1, so the per-group log-likelihood equals the plain weighted logit.
            if (groupcount == 1)       //special case to avoid slop on LL
            {
                membership[0] = 1;
                probabilities.Initialize(1);
                return;
            }

            var sum = new double[groupcount];
            for (int r = 0; r < _provider.RespondentCount; r++)     //for now single threaded to remove lock() overhead
            {
                var respondent = _provider.GetRespondent(r);
                // The respondent's existing row is reused as an accumulator and then replaced at
                // the end of this pass.
                double[] tmp = probabilities[r];

                tmp.Initialize(1);

                var yhats = new double[groupcount][];
                foreach (var task in respondent.Tasks)
                {
                    for (int i = 0; i < groupcount; i++)
                    {
                        // These are each group's logit choice shares for the task's alternatives,
                        // found by exponentiating the utilities and dividing by their sum.
                        yhats[i] = task.X.Multiply(utilities[i]).Select(x => Math.Exp(x)).ToArray();
                        yhats[i] = yhats[i].Select(x => x / yhats[i].Sum()).ToArray();
                    }

                    for (int i = 0; i < groupcount; i++)
                    {
                        var yhat = yhats[i];

                        for (int j = 0; j < yhat.Length; j++)
                        {
                            tmp[i] *= Math.Pow(yhat[j], task.Y[j]);
                        }
                    }
                }

                var newprobs = new double[groupcount];
                for (int i = 0; i < groupcount; i++)
                {
                    // Adding double.Epsilon keeps the sum positive. If every product underflows to
                    // zero, each entry becomes Epsilon and normalizing gives an equal 1/groupcount
                    // split instead of dividing zero by zero.
                    newprobs[i] = tmp[i] * membership[i] + double.Epsilon;
                }
                probabilities[r] = newprobs.Select(x => x / newprobs.Sum()).ToArray();

                for (int i = 0; i < groupcount; i++)
                {
                    sum[i] += probabilities[r][i] * respondent.Weight;
                }
            }

            //set memberships
            for (int group = 0; group < groupcount; group++)
            {
                // Dividing by the total weight makes the shares sum to 1, because each
                // respondent's posteriors sum to 1.
                membership[group] = sum[group] / _sumRespWeights;
            }
        }

        /// <summary>
        /// ComputeHessian already returns the inverse information matrix, which is the covariance.
        /// It is inverted back here only to test its determinant. A failed test adds 1e-5 to the
        /// information diagonal and inverts again.
        /// </summary>
        private double[][][] ComputeCovariances(int groupcount, double[][] utilities, double[][] respprobabilities, ref bool illconditioned)
        {
            var covariances = new double[groupcount][][];
            using (new TraceTimer("ComputeCovariances", false))
            {
                for (int group = 0; group < groupcount; group++)
                {
                    covariances[group] = ComputeHessian(group, utilities[group], respprobabilities);

                    double[][] inverted = covariances[group].Inverse();
                    // The flag is combined with OR and never reset, so once one group is flagged,
                    // every later group also gets the diagonal addition.
                    illconditioned = illconditioned | inverted.Determinant() < 1e-10;
                    if (illconditioned)
                    {
                        Trace.WriteLine("Performing ridge regression");
                        for (int i = 0; i < _variableCount; i++)
                        {
                            inverted[i][i] += 1e-5;
                        }
                        covariances[group] = inverted.Inverse();
                    }

                }
                return covariances;
            }
        }

        private double[][] ComputeStandardErrors(int groupcount, double[][][] covariances)
        {
            var stderrs = new double[groupcount][];
            for (int group = 0; group < groupcount; group++)
            {
                stderrs[group] = ComputeStandardErrors(covariances[group]);
            }
            return stderrs;

        }
        /// <summary>
        /// Maps coded covariances to one standard error for each expanded parameter. Index i walks
        /// the coded parameters and ei walks the expanded ones: main effects first, then
        /// interactions in attribute-pair order, then the none parameter.
        /// </summary>
        private double[] ComputeStandardErrors(double[][] covariances)
        {
            // Only contrast coding is accepted. Any other coding fails before any index is
            // advanced.
            if (_provider.VariableCoding != VariableCodingMethod.CodingContrast)
            {
                throw new NotImplementedException("Only effects coding is supported");
            }

            int i = 0;
            int ei = 0;
            double[] err = new double[_expandedVariableCount];

            //main effects first
            for (int a = 0; a < _provider.AttributeModel.Count; a++)
            {
                switch (_provider.AttributeModel.AttributeCodingMethods[a])
                {
                    case AttributeCodingMethod.None:
                        break;
                    case AttributeCodingMethod.Part_Worths:
                        // A part-worth attribute with L levels has L-1 coded parameters. The
                        // omitted level equals minus their sum, so its variance is the sum of the
                        // whole (L-1)×(L-1) block. For example, with 3 levels it is
                        // sqrt(v11+v12+v21+v22).
                        var negpartsum = 0.0;
                        var tmpi0 = i;
                        int j = 0;
                        while (j < _provider.AttributeModel[a].Count - 1)
                        {
                            err[ei] = Math.Sqrt(covariances[i][i]);
                            for (int k = 0; k < _provider.AttributeModel[a].Count - 1; k++)
                            {
                                negpartsum += covariances[i][tmpi0 + k];
                            }
                            j++; ei++; i++;
                        }
                        err[ei++] = Math.Sqrt(negpartsum);
                        break;
                    case AttributeCodingMethod.VectorCoding:
                    case AttributeCodingMethod.ValueCoding:
                        err[ei++] = Math.Sqrt(covariances[i][i]);
                        i++;
                        break;
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.Piecewise:
                        throw new NotImplementedException("LogLinear and Piecewise are not supported");
                }
            }

            //now do interactions
            for (int r = 0; r < _provider.AttributeModel.Count - 1; r++)
            {
                int rcount = _provider.AttributeModel[r].Count;
                // Vector- or value-coded attributes take part in an interaction with a single
                // column, so their level count is treated as 1.
                if (_provider.AttributeModel.AttributeCodingMethods[r] == AttributeCodingMethod.VectorCoding || _provider.AttributeModel.AttributeCodingMethods[r] == AttributeCodingMethod.ValueCoding)
                {
                    rcount = 1;
                }

                for (int c = r + 1; c < _provider.AttributeModel.Count; c++)
                {
                    if (_provider.AttributeModel.HasInteraction(r, c))
                    {
                        int ccount = _provider.AttributeModel[c].Count;
                        if (_provider.AttributeModel.AttributeCodingMethods[c] ==
                            AttributeCodingMethod.VectorCoding || _provider.AttributeModel.AttributeCodingMethods[c] == AttributeCodingMethod.ValueCoding)
                        {
                            ccount = 1;
                        }

                        //fill in the diagonals
                        int tmpi0 = i;
                        int teri0 = ei;
                        // The first pass sets errors for the cells that have their own coded
                        // parameter, meaning cells that are not the last level of a part-worth
                        // attribute. ei advances for every cell, so the cells it skips are filled
                        // by the second pass.
                        for (int s1 = 0; s1 < rcount; s1++)
                        {
                            for (int s2 = 0; s2 < ccount; s2++)
                            {
                                bool hasnorm = true;
                                if (_provider.AttributeModel.AttributeCodingMethods[r] == AttributeCodingMethod.Part_Worths && s1 == rcount - 1)
                                {
                                    hasnorm = false;
                                }
                                if (_provider.AttributeModel.AttributeCodingMethods[c] == AttributeCodingMethod.Part_Worths && s2 == ccount - 1)
                                {
                                    hasnorm = false;
                                }

                                if (hasnorm)
                                {
                                    double tmpvariance = covariances[i][i];
                                    err[ei] = Math.Sqrt(tmpvariance);
                                    i++;
                                }
                                ei++;
                            }
                        }

                        //fill in the sums
                        i = tmpi0;
                        ei = teri0;
                        for (int s1 = 0; s1 < rcount; s1++)
                        {
                            bool r1norm = _provider.AttributeModel.AttributeCodingMethods[r] == AttributeCodingMethod.Part_Worths && s1 == rcount - 1;
                            for (int s2 = 0; s2 < ccount; s2++)
                            {
                                bool c2norm = _provider.AttributeModel.AttributeCodingMethods[c] == AttributeCodingMethod.Part_Worths && s2 == ccount - 1;
                                if (r1norm || c2norm)
                                {
                                    if (r1norm && c2norm)
                                    {
                                        // A cell that is the last level on both sides equals the
                                        // sum of all (rcount-1)*(ccount-1) coded cells, so the
                                        // whole block is summed.
                                        err[ei] = SumError(tmpi0, tmpi0 + (rcount - 1) * (ccount - 1) - 1, 1, covariances);
                                    }
                                    else if (c2norm)
                                    {
                                        err[ei] = SumError(i - (ccount - 1), i - 1, 1, covariances);
                                    }
                                    else if (r1norm)
                                    {
                                        if (_provider.AttributeModel.AttributeCodingMethods[c] == AttributeCodingMethod.Part_Worths)
                                        {
                                            // A column of the last row is the sum of the same
                                            // column across the coded rows, found by stepping
                                            // ccount-1 through the block. For example, with 3×3
                                            // levels and coded cells 0..3, column 0 sums cells 0
                                            // and 2 and column 1 sums cells 1 and 3.
                                            err[ei] = SumError(i - (rcount - 1) * (ccount - 1), i - 1, ccount - 1, covariances);
                                            i++;
                                        }
                                        else
                                        {
                                            err[ei] = SumError(i - rcount + 1, i - 1, 1, covariances);
                                        }
                                    }
                                }
                                else
                                {
                                    i++;
                                }
                                ei++;
                            }
                        }

                        // After the second pass, i is moved to just past this interaction's coded
                        // block: (rcount-1)*(ccount-1) cells for two part-worth attributes, or one
                        // side's count less one when only one side is part-worth.
                        if (_provider.AttributeModel.AttributeCodingMethods[r] == AttributeCodingMethod.Part_Worths && _provider.AttributeModel.AttributeCodingMethods[c] == AttributeCodingMethod.Part_Worths)
                        {
                            i = tmpi0 + (rcount - 1) * (ccount - 1);
                        }
                        else if (_provider.AttributeModel.AttributeCodingMethods[r] == AttributeCodingMethod.Part_Worths)
                        {
                            i = tmpi0 + (rcount - 1);
                        }
                        else if (_provider.AttributeModel.AttributeCodingMethods[c] == AttributeCodingMethod.Part_Worths)
                        {
                            i = tmpi0 + (ccount - 1);
                        }

                    }
                }
            }

            //none value if present
            if (_provider.NoneOption != CbcChoiceTaskNoneOption.AbsentInTask && _settings.EstimateNoneIfPresent)
            {
                // The none parameter is the last coded and the last expanded entry, so its error
                // is read at the indices the walk ends on.
                err[ei] = Math.Sqrt(covariances[i][i]);
            }

            return err;
        }

        /// <summary>
        /// Returns the standard error of the sum of the coded parameters from start to end, taken
        /// every step entries, as the square root of the sum of their covariance sub-block. The
        /// total starts at the smallest positive double, so an all-zero block gives a tiny positive
        /// result rather than exactly zero.
        /// </summary>
        private double SumError(int start, int end, int step, double[][] covariances)
        {
            var err = double.Epsilon;
            for (int i = start; i <= end; i = i + step)
            {
                for (int j = start; j <= end; j = j + step)
                {
                    err = err + covariances[i][j];
                }
            }
            return Math.Sqrt(err);
        }
    }
}
