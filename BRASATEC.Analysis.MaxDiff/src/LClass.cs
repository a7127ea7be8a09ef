/*
 * Fits latent-class segment models to MaxDiff choice data for every group count from MinGroups to
 * MaxGroups, with several random restarts (replications) per count, and writes the results to a
 * report grid. Each outer iteration runs one Newton line search per segment on that segment's
 * logit utilities. It then recomputes each respondent's posterior segment probabilities and the
 * mixture log-likelihood. The static Estimate creates the instance, hands it back as
 * ILClassResults and runs the fit, so the same object later answers result queries. Initialize
 * must run first, and ComputeProbabilities must run for a group count before Evaluate. The
 * ProbabilityManager and SolutionManager hold the latest and best posteriors and solutions that
 * the report tabs and the interface members read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data;

namespace BRASATEC.Analysis.MaxDiff
{
    /// <summary>
    /// Implements ILClassResults so that, after estimation, the same instance serves the saved best
    /// solutions and posteriors. The private constructor means the static Estimate is the only way
    /// to get an instance. Its fields are filled during that one run and are read by the interface
    /// members afterwards.
    /// </summary>
    [Obsolete]
    public class LClass : ILClassResults
    {
        /// <summary>
        /// Seeded once per run. One stream supplies the starting utilities for every replication of
        /// every group count in loop order, so changing the order of the loops changes every start.
        /// </summary>
        private readonly MTRandomGenerator _rand = new MTRandomGenerator();
        /// <summary>
        /// Keeps a copy of the best replication's utilities, standard errors and segment sizes for
        /// each group count.
        /// </summary>
        private readonly SolutionManager _solutionmgr = new SolutionManager();
        /// <summary>
        /// Keeps the latest posteriors per respondent and group count, plus the snapshot from the
        /// best replication.
        /// </summary>
        private readonly ProbabilityManager _probabilitymgr = new ProbabilityManager();

        /// <summary>
        /// Used as the floor on predicted choice shares before Math.Log, and as the determinant
        /// threshold below which the information matrix counts as ill-conditioned.
        /// </summary>
        private const double ARBITRARY10 = 0.0000000001;
        /// <summary>
        /// The ridge increment added to each diagonal entry of the information matrix on every
        /// retry after it is flagged ill-conditioned.
        /// </summary>
        private const double ARBITRARY5 = 0.00001;

        /// <summary>
        /// Set at the start of Estimate. The ILClassResults members read these fields, so those
        /// members work only after Estimate has been called.
        /// </summary>
        private IMaxDiffDataProvider _dataProvider;
        private ILClassSettings _settings;

        /// <summary>
        /// Filled by Initialize as the smallest and largest respondent weight. The pair decides
        /// whether the run is reported as weighted.
        /// </summary>
        private double _minRespWeight;
        private double _maxRespWeight;

        /// <summary>
        /// Total respondent weight. It divides the segment-size update and rescales the mixture
        /// log-likelihood, which is why Initialize rejects zero.
        /// </summary>
        private double _sumRespWeights;
        /// <summary>
        /// Unweighted count of tasks over all respondents, held as a double. It is the sample size
        /// in the CAIC, BIC and ABIC logs, and it is the target scale in Evaluate.
        /// </summary>
        private double _totalTasks;
        /// <summary>
        /// Baseline log-likelihood under uniform choice. The first iteration's gain, percent
        /// certainty and chi-square are all measured against it.
        /// </summary>
        private double _nullLogLikelihood;

        /// <summary>
        /// Square matrix with VariableCount rows. Evaluate accumulates the information matrix here
        /// and then replaces the reference with its inverse, so after a gradient pass it holds the
        /// inverse.
        /// </summary>
        private double[][] _covariances;
        /// <summary>
        /// Reallocated and zeroed for each group count. It is saved with every best solution even
        /// when standard errors are not requested, in which case it stays all zeros.
        /// </summary>
        private double[][] _standardErrors;

        /// <summary>
        /// Scratch buffers for one method each. Because these are struct fields, assigning to their
        /// members changes the field in place rather than a copy. Their arrays are reallocated on
        /// every call and carry nothing between calls.
        /// </summary>
        private ComputeProbabilitiesHelpers _computeProbabilitiesHelpers;
        private EvaluateHelpers _evaluateHelpers;
        private ComputeLogLikelihoodHelpers _computeLogLikelihoodHelpers;

        private LClass()
        {
        }

        /// <summary>
        /// Assigns the new instance to results before the fit starts, so the caller holds it even
        /// if estimation is canceled or throws. Group counts that were never reached then have no
        /// stored solution.
        /// </summary>
        public static LClassResult Estimate(IMaxDiffDataProvider provider, ILClassSettings settings, ILClassProgress progress, IReportGrid reportgrid, ref ILClassResults results)
        {
            var estimator = new LClass();
            results = estimator;
            return estimator.Estimate(provider, settings, progress, reportgrid);
        }

        /// <summary>
        /// Returns Success, or Canceled when an OperationCanceledException reaches the catch. Any
        /// other exception propagates after the finally block has closed the report and hidden the
        /// progress display.
        /// </summary>
        private LClassResult Estimate(IMaxDiffDataProvider provider, ILClassSettings settings, ILClassProgress progress, IReportGrid reportgrid)
        {
            var lclassreturn = LClassResult.Success;
            try
            {
                _dataProvider = provider;
                _settings = settings;

                var iseed = _settings.RandomSeed;
                if (iseed == 0)
                {
                    // A seed of 0 means "pick one" here, and the value comes from the clock in the
                    // range 1 to 10000. The Summary tab still reports the configured 0, not this
                    // derived seed.
                    iseed = Convert.ToInt32(DateTime.Now.Ticks % 10000) + 1;
                }
                // Seeding happens before any random draw, so a fixed nonzero seed with the same
                // data and settings reproduces every starting point.
                _rand.Seed(iseed);

                // The progress denominator counts every possible iteration across all group counts
                // and replications. For example, 100 iterations, 3 replications and groups 2 to 4
                // give 900.
                var numiterations = _settings.MaxIterations * _settings.NumReplications * (_settings.MaxGroups - _settings.MinGroups + 1);
                // Counts completed iterations plus the iterations skipped by early convergence. It
                // is the numerator of the progress fraction.
                var numiterationssofar = 0;
                var bCanceled = false;

                // Captured once and shown in the Summary tab heading.
                var initialtime = DateTime.Now;

                // Must come before the loops, because the null log-likelihood, totals, weight
                // range and the _covariances matrix are all set here.
                Initialize();

                // Weights exactly equal to 1 count as unweighted. Any other weight turns on the
                // weighted-run notes in the report.
                var bWeighted = (_minRespWeight != 1) || (_maxRespWeight != 1);

                progress.ShowProgress();
                // Paired with FinishedWriting in the finally block, so the report is closed on
                // success, cancel and error.
                reportgrid.BeginWriting(false, "");

                // Declared outside the loops so that the last iteration's values remain available
                // to the replication bookkeeping that follows the iteration loop.
                double[][] aadcurrentsolutions = null;
                var dEvalLike = 0.0;
                var dLikePrev = 0.0;
                var dNullLogLike = _nullLogLikelihood;
                var dlike = 0.0;
                var dgain = 0.0;
                // Receives the Newton direction from each gradient pass of Evaluate. Every segment
                // reuses this one buffer in turn.
                var adcurcovgrad = new double[_dataProvider.VariableCount];
                var replicationinfo = new List<ReplicationInfo>();
                // Keyed by group count. Each value describes the best replication seen so far for
                // that count.
                var bestreplicationinfo = new Dictionary<int, BestReplicationInfo>();
                var iterationinfo = new List<IterationInfo>();
                var strProgress = string.Empty;

                // One report tab per group count. For example, MinGroups 2 and MaxGroups 4 produce
                // tabs for 2, 3 and 4 groups, each written after all of that count's replications
                // finish.
                for (var numgroups = _settings.MinGroups; (numgroups <= _settings.MaxGroups) && !bCanceled; numgroups++)
                {
                    reportgrid.AddTab(string.Format("{0} Groups", numgroups));
                    // Allocated fresh for every group count. This matters because GetSolution
                    // below makes adcurprob refer to the stored best array, and without a new
                    // array the next count would write into it.
                    var adcurprob = new double[numgroups];

                    // Also reallocated for every group count, for the same reason: after
                    // GetSolution this variable refers to the stored best utilities, and later
                    // replications must not overwrite them.
                    aadcurrentsolutions = CollectionExtensions.AllocateMatrix<double>(numgroups, _dataProvider.VariableCount);
                    _standardErrors = CollectionExtensions.AllocateMatrix<double>(numgroups, _dataProvider.VariableCount);
                    _standardErrors.Initialize(0);

                    // The parameter count is the utilities per segment plus numgroups - 1 free
                    // segment sizes, because the sizes sum to 1. For example, 3 groups and 10
                    // variables give 32.
                    var nparameters = numgroups * _dataProvider.VariableCount + numgroups - 1;

                    for (var replication = 0; (replication < _settings.NumReplications) && !bCanceled; replication++)
                    {
                        // Holds only the current replication's iteration history. A best
                        // replication keeps its own copy of the entries, so clearing here does not
                        // erase it.
                        iterationinfo.Clear();

                        // Reset for each replication. Once Evaluate sets it, later gradient passes
                        // in this replication apply the ridge from their first attempt.
                        var bIllConditioned = false;
                        // Each replication restarts from equal segment sizes and fresh random
                        // utilities in [-0.1, 0.1). Only the random draws differ between
                        // replications.
                        adcurprob.Initialize(1.0 / numgroups);

                        for (var group = 0; group < numgroups; group++)
                        {
                            for (var ivar = 0; ivar < _dataProvider.VariableCount; ivar++)
                            {
                                aadcurrentsolutions[group][ivar] = _rand.NextDouble(0.2) - 0.1;
                            }
                        }

                        // Seeds the stored posteriors that Evaluate reads. It must run before the
                        // first Evaluate call for this group count.
                        ComputeProbabilities(numgroups, aadcurrentsolutions, ref adcurprob);
                        var iteration = 0;

                        // Resets the comparison baseline, so every replication's first gain is
                        // measured against the null model.
                        dNullLogLike = _nullLogLikelihood;
                        iteration = 0;
                        // Each pass updates every segment's utilities with the posteriors held
                        // fixed, then refreshes the posteriors and segment sizes once at the end.
                        while ((iteration < _settings.MaxIterations) && !bCanceled)
                        {
                            dgain = 0.0;
                            for (var group = 0; group < numgroups; group++)
                            {
                                // Each segment is refined on a copy. The stored solution only
                                // changes when a line-search step raises the log-likelihood.
                                var adnewutilities = (double[]) aadcurrentsolutions[group].Clone();
                                // The same array is passed for both arguments, so the constrained
                                // values land in adnewutilities before the gradient pass.
                                Constrain(adnewutilities, ref adnewutilities);
                                // Gradient pass. It returns this segment's weighted log-likelihood
                                // at the current utilities, fills adcurcovgrad with the Newton
                                // direction and may set bIllConditioned.
                                dEvalLike = Evaluate(numgroups, group, true, adnewutilities, ref adcurcovgrad, ref bIllConditioned);
                                if (bIllConditioned)
                                {
                                    // Leaves the segment loop early, so later segments keep their
                                    // values from the previous iteration. Combined with the check
                                    // after rescaling, this ends the replication's iterations.
                                    break;
                                }

                                // The starting log-likelihood that the first line-search step must
                                // beat.
                                dLikePrev = dEvalLike;

                                // Counts accepted steps. At most 5 are taken, so one segment can
                                // move at most 2.0 times the Newton direction in one iteration.
                                var param = 0;
                                // Takes up to 5 steps of 0.4 times the Newton direction. It stops
                                // at the first step that fails to improve, or that gives a
                                // positive value, which is not a valid log-likelihood.
                                while (param < 5)
                                {
                                    for (var ivar = 0; ivar < _dataProvider.VariableCount; ivar++)
                                    {
                                        // The direction stays fixed during the line search,
                                        // because line-search Evaluate calls leave adcurcovgrad
                                        // unchanged. For example, a component of 0.5 moves the
                                        // utility by 0.2 per accepted step, or 0.6 after three.
                                        adnewutilities[ivar] += adcurcovgrad[ivar]*0.4;
                                    }

                                    // Constraints are enforced after every step, so an accepted
                                    // point may lie off the straight Newton path.
                                    Constrain(adnewutilities, ref adnewutilities);
                                    // Line-search pass. It returns only the log-likelihood, and
                                    // bIllConditioned is not changed on this path.
                                    dEvalLike = Evaluate(numgroups, group, false, adnewutilities, ref adcurcovgrad, ref bIllConditioned);
                                    if (dEvalLike > 0) break;
                                    dgain = dEvalLike - dLikePrev;
                                    // Written as !(dgain > 0.0) so that a NaN gain also stops the
                                    // search, as a zero or negative gain does. The rejected trial
                                    // values are not copied into the stored solution.
                                    if (!(dgain > 0.0)) break;

                                    dLikePrev = dEvalLike;
                                    for (var ivar = 0; ivar < _dataProvider.VariableCount; ivar++)
                                    {
                                        // Only accepted points are written back. A rejected step
                                        // lives on in adnewutilities only until the next segment
                                        // clones a fresh copy.
                                        aadcurrentsolutions[group][ivar] = adnewutilities[ivar];
                                    }
                                    param++;
                                }

                                if (_settings.ReportStandardErrors)
                                {
                                    for (var ivar = 0; ivar < _dataProvider.VariableCount; ivar++)
                                    {
                                        // This reads _covariances after the line search. That
                                        // array holds the inverse matrix from the gradient pass at
                                        // the start of this segment's update, because line-search
                                        // Evaluate calls do not touch it.
                                        _standardErrors[group][ivar] = Math.Sqrt(_covariances[ivar][ivar]);
                                    }
                                }
                            }

                            // Rescales every segment's utilities so the spread of each, taken with
                            // an appended 0, equals the mean spread across segments. A segment
                            // with zero spread would divide by zero here.
                            if (_settings.UseScaleConstraints)
                            {
                                // avg_scale holds one spread per segment, computed from the
                                // utilities with a 0 appended.
                                var avg_scale = new double[numgroups];
                                for (var group = 0; group < numgroups; group++)
                                {
                                    var utilitiesWithZero = new List<double>(aadcurrentsolutions[group]) { 0 };
                                    avg_scale[group] = utilitiesWithZero.StandardDeviation();
                                }

                                var overall_avg = avg_scale.Average();
                                for (var group = 0; group < numgroups; group++)
                                {
                                    // For example, spreads of 1 and 3 average to 2, giving factors
                                    // 2 and 0.667, so both segments end with spread 2.
                                    var factor = overall_avg / avg_scale[group];

                                    for (var i = 0; i < _dataProvider.VariableCount; i++)
                                    {
                                        aadcurrentsolutions[group][i] *= factor;
                                    }
                                }
                            }

                            // Ends this replication after the rescaling, skipping the posterior
                            // refresh and the gain test for the current iteration.
                            if (bIllConditioned)
                            {
                                break;
                            }

                            // Checked once per outer iteration. Throwing skips all remaining
                            // replications, group counts and the Summary tab, and the catch below
                            // turns it into a Canceled result.
                            if (progress.CheckForCancel())
                            {
                                reportgrid.Write("*Canceled by user", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Header);
                                reportgrid.LineFeed();
                                throw new OperationCanceledException();
                            }

                            // With one group the mixture reduces to the single segment's fit, so
                            // the last accepted line-search value is used instead of a full pass.
                            if (numgroups > 1)
                            {
                                // Order matters: the posteriors and segment sizes are refreshed
                                // first, and the mixture log-likelihood is then computed with the
                                // new sizes.
                                ComputeProbabilities(numgroups, aadcurrentsolutions, ref adcurprob);
                                dlike = ComputeLogLikelihood(numgroups, aadcurrentsolutions, adcurprob);
                            }
                            else
                            {
                                dlike = dLikePrev;
                            }

                            // Gain is measured against the previous outer iteration. On the first
                            // iteration it is measured against the null log-likelihood.
                            dgain = dlike - dNullLogLike;
                            if (_settings.NumReplications == 1)
                            {
                                strProgress = string.Format("{0} Groups, Iteration {1}, Log-likelihood = {2:F5}, Gain = {3:F5}", numgroups, iteration + 1, dlike, dgain);
                            }
                            else
                            {
                                strProgress = string.Format("{0} Groups ({1}/{2}): Iteration {3}, Log-likelihood = {4:F5}, Gain = {5:F5}", numgroups, replication + 1, _settings.NumReplications, iteration + 1, dlike, dgain);
                            }
                            // The fraction uses the full iteration budget. For example, 45 of 900
                            // possible iterations reports 0.05.
                            progress.AddMessage(strProgress, numiterationssofar / (double) numiterations);

                            var curIterationInfo = new IterationInfo
                            {
                                Iteration = iteration,
                                LogLikelihood = dlike,
                                Gain = dgain,
                                Membership = (double[]) adcurprob.Clone()
                            };
                            iterationinfo.Add(curIterationInfo);

                            // Convergence is tested before the counter increments, so the recorded
                            // iteration count includes the converging iteration.
                            if (dgain < _settings.ConvergenceLimit) break;

                            numiterationssofar++;
                            // Makes the next iteration's gain the change from this iteration's
                            // log-likelihood.
                            dNullLogLike = dlike;
                            iteration++;
                        }

                        // Replication 0 always sets the best entry, which guarantees the
                        // dictionary key exists for the comparison in later replications.
                        if ((replication == 0) || (dlike > bestreplicationinfo[numgroups].LogLikelihood))
                        {
                            var biRepInfo = new BestReplicationInfo {Replication = replication, LogLikelihood = dlike, IllConditioned = bIllConditioned};
                            biRepInfo.Iterations.Clear();
                            // Copies the references into the best entry's own list, so clearing
                            // iterationinfo in the next replication does not empty it.
                            biRepInfo.Iterations.AddRange(iterationinfo);
                            bestreplicationinfo[numgroups] = biRepInfo;
                            // The probabilities saved as "best" are those from the last
                            // ComputeProbabilities call, and they match the solution saved
                            // alongside them.
                            _solutionmgr.SetSolution(numgroups, aadcurrentsolutions, _standardErrors, adcurprob);
                            // Snapshots every respondent's latest posteriors for this group count.
                            // The Segment Membership tab, the tabulations and GetRespondent read
                            // only this snapshot.
                            _probabilitymgr.SaveBestProbabilities(numgroups);
                        }

                        // One record per replication for the all-replications table. Replication
                        // is stored 1-based here, while BestReplicationInfo stores it 0-based. For
                        // example, dlike -500 with 32 parameters gives AIC 1000 + 64 = 1064.
                        var replicationInfo = new ReplicationInfo
                        {
                            NumGroups = numgroups,
                            Replication = replication + 1,
                            LogLikelihood = dlike,
                            PctCert = -100.0 * (dlike - _nullLogLikelihood) / _nullLogLikelihood,
                            AIC = (-2.0 * dlike) + 2 * nparameters,
                            CAIC = (-2.0 * dlike) + (nparameters * (Math.Log(_totalTasks) + 1.0)),
                            BIC = (-2.0 * dlike) + (nparameters * Math.Log(_totalTasks)),
                            ABIC = (-2.0 * dlike) + (nparameters * Math.Log((_totalTasks + 2.0) / 24.0)),
                            ChiSq = 2.0 * (dlike - _nullLogLikelihood)
                        };
                        // Chi-square per estimated parameter. For example, a chi-square of 64 with
                        // 32 parameters gives 2.
                        replicationInfo.RelChiSq = replicationInfo.ChiSq / nparameters;
                        replicationinfo.Add(replicationInfo);

                        if (!bCanceled)
                        {
                            // Adds the iterations that were skipped by early convergence, so the
                            // progress fraction ends each replication on the full budget.
                            numiterationssofar += (_settings.MaxIterations - iteration);
                        }
                    }

                    strProgress = "Solution for One Group";
                    if (numgroups > 1)
                    {
                        strProgress = string.Format("Solution for {0} Groups", numgroups);
                    }
                    if (_settings.NumReplications > 1)
                    {
                        // BestReplicationInfo stores the replication 0-based, hence the + 1.
                        strProgress = strProgress + string.Format(" (Best Replication: {0})", bestreplicationinfo[numgroups].Replication + 1);
                    }
                    reportgrid.Write(strProgress, ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Header | ReportGridCellStyles.BorderBottom);
                    reportgrid.LineFeed();

                    // The report shows the best replication, not the last one. aadcurrentsolutions
                    // now refers to the stored arrays.
                    _solutionmgr.GetSolution(numgroups, ref aadcurrentsolutions, ref _standardErrors, ref adcurprob);
                    reportgrid.Write("Segment Sizes", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.SegmentLabel);
                    for (var group = 0; group < numgroups; group++)
                    {
                        // Sizes are shown as percentages with one decimal. For example, 0.4567 is
                        // written as 45.7%.
                        var strText = string.Format("{0:F1}%", 100.0*adcurprob[group]);
                        reportgrid.Write(strText, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                    }
                    reportgrid.LineFeed(2);

                    // The anchor method selects which pair of rescaled tables is shown. Each
                    // segment's utilities are rescaled on their own.
                    if (_dataProvider.AnchorMethod == AnchorMethod.None)
                    {
                        var aadResults = new double[numgroups][];
                        for (var i = 0; i < numgroups; i++)
                        {
                            aadResults[i] = ScoreRescaler.ToZeroCenteredIntervalScores(aadcurrentsolutions[i], true).ToArray();
                        }
                        DisplayResultsInGrid(reportgrid, "Zero-Centered Interval Scores", aadResults);

                        for (var i = 0; i < numgroups; i++)
                        {
                            // ItemsPerSet is passed to the rescaler alongside the segment's raw
                            // utilities.
                            aadResults[i] = ScoreRescaler.ToProbabilityScaledScores(aadcurrentsolutions[i], _dataProvider.ItemsPerSet, true).ToArray();
                        }

                        DisplayResultsInGrid(reportgrid, "Rescaled Scores (0 to 100 scaling)", aadResults);
                    }
                    else
                    {
                        var aadResults = new double[numgroups][];
                        for (var i = 0; i < numgroups; i++)
                        {
                            aadResults[i] = AnchoredScoreRescaler.ToAnchoredIntervalScores(aadcurrentsolutions[i], true).ToArray();
                        }

                        DisplayResultsInGrid(reportgrid, "Zero-Anchored Interval Scores", aadResults);

                        for (var i = 0; i < numgroups; i++)
                        {
                            aadResults[i] = AnchoredScoreRescaler.ToProbabilityScaledScores(aadcurrentsolutions[i], _dataProvider.ItemsPerSet, true).ToArray();
                        }

                        DisplayResultsInGrid(reportgrid, "Probability Scaled Scores", aadResults);
                    }

                    // The raw utilities of the best replication, as estimated.
                    DisplayResultsInGrid(reportgrid, "Raw Scores", aadcurrentsolutions);

                    if (_settings.ReportStandardErrors)
                    {
                        // These are the square roots of the inverse-matrix diagonals taken during
                        // that replication's last iteration.
                        DisplayResultsInGrid(reportgrid, "Standard Errors (Raw Scores)", _standardErrors);
                    }

                    // A history table: row 0 is the null model, then one row per recorded
                    // iteration of the best replication, with each segment size as a percentage.
                    reportgrid.Write("Data Summary", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Header);
                    reportgrid.LineFeed();
                    reportgrid.Write("Iteration", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                    reportgrid.Write("Log-likelihood", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write("Gain", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                    for (var i = 0; i < numgroups; i++)
                    {
                        reportgrid.Write(string.Format("Segment {0} Size", i + 1), ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    }
                    reportgrid.LineFeed();
                    reportgrid.Write(0, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(_nullLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.LineFeed();

                    var strText2 = "";

                    // Rows are numbered from 1 here, although IterationInfo.Iteration is 0-based.
                    for (var iter = 0; iter < bestreplicationinfo[numgroups].Iterations.Count; iter++)
                    {
                        reportgrid.Write(iter + 1, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.Write(bestreplicationinfo[numgroups].Iterations[iter].LogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.Write(bestreplicationinfo[numgroups].Iterations[iter].Gain, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        for (var j = 0; j < numgroups; j++)
                        {
                            strText2 = string.Format("{0:F1}", 100.0 * bestreplicationinfo[numgroups].Iterations[iter].Membership[j]);
                            reportgrid.Write(strText2, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        }
                        reportgrid.LineFeed();
                    }

                    // At most one warning is written, and the ill-conditioned warning takes
                    // precedence.
                    if (bestreplicationinfo[numgroups].IllConditioned)
                    {
                        reportgrid.Write("**Warning: The data are ill-conditioned.  A ridge adjustment was made.", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Header);
                        reportgrid.LineFeed();
                    }
                    else if (iterationinfo.Count == _settings.MaxIterations)
                    {
                        reportgrid.Write("**Warning: The data did not converge.", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Header);
                        reportgrid.LineFeed();
                    }
                    reportgrid.LineFeed();

                    // These fit statistics use dlike from the best replication, the same
                    // best-replication value used by the summary tab.
                    dlike = bestreplicationinfo[numgroups].LogLikelihood;
                    // The same formulas as the ReplicationInfo record, applied to the best
                    // replication. nparameters counts utilities plus free segment sizes for this
                    // group count.
                    var dchisq = 2.0*(dlike - _nullLogLikelihood);
                    var drelchisq = 2.0*(dlike - _nullLogLikelihood)/nparameters;
                    var daic = (-2.0*dlike) + 2*nparameters;
                    var dcaic = (-2.0*dlike) + (nparameters*(Math.Log(_totalTasks) + 1.0));
                    var dbic = (-2.0*dlike) + (nparameters*Math.Log(_totalTasks));
                    var dabic = (-2.0*dlike) + (nparameters*Math.Log((_totalTasks + 2.0)/24.0));
                    var dpctcert = -100.0*(dlike - _nullLogLikelihood)/_nullLogLikelihood;

                    reportgrid.Write("Percent Certainty", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(dpctcert, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.LineFeed();

                    reportgrid.Write("Akaike Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(daic, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.LineFeed();

                    reportgrid.Write("Consistent Akaike Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(dcaic, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.LineFeed();

                    reportgrid.Write("Bayesian Information Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(dbic, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.LineFeed();

                    reportgrid.Write("Adjusted Bayesian Info Criterion", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(dabic, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.LineFeed();

                    reportgrid.Write("Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(dchisq, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.LineFeed();

                    reportgrid.Write("Relative Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(drelchisq, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.LineFeed(2);

                    // Skipped for one group, where every posterior is 1.
                    if (numgroups > 1)
                    {
                        reportgrid.Write(string.Format("The average maximum membership probability is {0:F5}.", _probabilitymgr.GetAvgMaxProbability(numgroups)), ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Header);
                        reportgrid.LineFeed();
                    }

                    // Shown when weights differ from 1 or when any constraint rows are configured.
                    if (bWeighted || ((_settings.Constraints != null) && (_settings.Constraints.Length > 0)))
                    {
                        reportgrid.Write("Due to weights or constraints, significance tests and standard errors may not be accurate.", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Header);
                        reportgrid.LineFeed();
                    }
                }

                // The Summary, tabulation and Segment Membership tabs are written only after every
                // group count has finished.
                if (!bCanceled)
                {
                    reportgrid.AddTab("Summary");
                    var strTmp = string.Format("Latent Class Estimation ({0} {1})", initialtime.ToShortDateString(), initialtime.ToShortTimeString());
                    reportgrid.Write(strTmp, ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Header | ReportGridCellStyles.BorderBottom);
                    reportgrid.LineFeed(2);

                    reportgrid.Write("Minimum number of groups", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(_settings.MinGroups, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                    reportgrid.LineFeed();

                    reportgrid.Write("Maximum number of groups", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(_settings.MaxGroups, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                    reportgrid.LineFeed();

                    reportgrid.Write("Number of replications", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(_settings.NumReplications, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                    reportgrid.LineFeed();

                    reportgrid.Write("Maximum number of iterations", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(_settings.MaxIterations, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                    reportgrid.LineFeed();

                    reportgrid.Write("Convergence limit for log-likelihood", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(_settings.ConvergenceLimit, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                    reportgrid.LineFeed();

                    if ((_settings.Constraints != null) && (_settings.Constraints.Length > 0))
                    {
                        reportgrid.Write("Using constraints", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.LineFeed();
                    }

                    if (bWeighted)
                    {
                        reportgrid.Write("Respondents are weighted", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.LineFeed();
                        reportgrid.Write("Minimum respondent weight", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.Write(_minRespWeight, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.LineFeed();

                        reportgrid.Write("Maximum respondent weight", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.Write(_maxRespWeight, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.LineFeed();
                    }

                    if (_settings.ReportStandardErrors)
                    {
                        reportgrid.Write("Standard errors reported", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.LineFeed();
                    }

                    if (_settings.TabulateSolutions)
                    {
                        reportgrid.Write("All pairs of solutions will be tabulated", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.LineFeed();
                    }

                    reportgrid.Write("Random number seed", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(_settings.RandomSeed, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                    reportgrid.LineFeed(2);

                    reportgrid.Write("Null log-likelihood", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                    reportgrid.Write(_nullLogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                    reportgrid.LineFeed(2);

                    // The replication tables appear only when there is more than one replication
                    // to compare.
                    if (_settings.NumReplications > 1)
                    {
                        reportgrid.Write("Summary of best replications", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Header | ReportGridCellStyles.BorderBottom);
                        reportgrid.LineFeed();

                        reportgrid.Write("Groups", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.Write("Replication", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.Write("Log-likelihood", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.Write("Pct Cert", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.Write("AIC", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.Write("CAIC", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.Write("BIC", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.Write("ABIC", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.Write("Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.Write("Relative Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                        reportgrid.LineFeed();

                        for (var groups = _settings.MinGroups; groups <= _settings.MaxGroups; groups++)
                        {
                            dlike = bestreplicationinfo[groups].LogLikelihood;
                            // Recomputed per row, because the nparameters in the group loop is
                            // scoped to that loop.
                            var nparameters = groups*_dataProvider.VariableCount + groups - 1;

                            var dchisq1 = 2.0*(dlike - _nullLogLikelihood);
                            var drelchisq1 = 2.0*(dlike - _nullLogLikelihood)/nparameters;
                            var daic1 = (-2.0*dlike) + 2*nparameters;
                            var dcaic1 = (-2.0*dlike) + (nparameters*(Math.Log(_totalTasks) + 1.0));
                            var dbic1 = (-2.0*dlike) + (nparameters*Math.Log(_totalTasks));
                            var dabic1 = (-2.0*dlike) + (nparameters*Math.Log((_totalTasks + 2.0)/24.0));
                            var dpctcert1 = -100.0*(dlike - _nullLogLikelihood)/_nullLogLikelihood;

                            reportgrid.Write(groups, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                            reportgrid.Write(bestreplicationinfo[groups].Replication + 1, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                            reportgrid.Write(dlike, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                            reportgrid.Write(dpctcert1, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                            reportgrid.Write(daic1, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                            reportgrid.Write(dcaic1, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                            reportgrid.Write(dbic1, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                            reportgrid.Write(dabic1, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                            reportgrid.Write(dchisq1, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                            reportgrid.Write(drelchisq1, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.SegmentLabel);
                            reportgrid.LineFeed();
                        }
                        reportgrid.LineFeed();

                        reportgrid.Write("Summary of all replications", ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Header | ReportGridCellStyles.BorderBottom);
                        reportgrid.LineFeed();

                        reportgrid.Write("Groups", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.Write("Replication", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.Write("Log-likelihood", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.Write("Pct Cert", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.Write("AIC", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.Write("CAIC", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.Write("BIC", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.Write("ABIC", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.Write("Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.Write("Relative Chi-Square", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.LineFeed();

                        // Rows come out in run order: by group count, then by replication.
                        for (var i = 0; i < replicationinfo.Count; i++)
                        {
                            reportgrid.Write(replicationinfo[i].NumGroups, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                            reportgrid.Write(replicationinfo[i].Replication, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                            reportgrid.Write(replicationinfo[i].LogLikelihood, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                            reportgrid.Write(replicationinfo[i].PctCert, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                            reportgrid.Write(replicationinfo[i].AIC, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                            reportgrid.Write(replicationinfo[i].CAIC, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                            reportgrid.Write(replicationinfo[i].BIC, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                            reportgrid.Write(replicationinfo[i].ABIC, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                            reportgrid.Write(replicationinfo[i].ChiSq, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                            reportgrid.Write(replicationinfo[i].RelChiSq, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                            reportgrid.LineFeed();
                        }
                        reportgrid.LineFeed();
                    }

                    // Both calls read the best-posterior snapshot for every group count from
                    // MinGroups to MaxGroups, so each count must have completed at least one
                    // replication.
                    TabulateGroupsInGrid(reportgrid, _settings.MinGroups, _settings.MaxGroups);
                    AddGroupMembershipTab(reportgrid, _settings.MinGroups, _settings.MaxGroups);
                }
            }
            catch (OperationCanceledException)
            {
                lclassreturn = LClassResult.Canceled;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so the finally block still runs before the exception leaves.
                throw;
            }
            finally
            {
                reportgrid.FinishedWriting();

                // Runs on every exit path, after the report has been closed.
                progress.HideProgress();
            }

            return lclassreturn;
        }
        /// <summary>
        /// Gathers weight range, weight sum, task count and the null log-likelihood in one pass
        /// over the respondents. It throws if there are no tasks or the total weight is zero,
        /// because later steps divide by both.
        /// </summary>
        private void Initialize()
        {
            // Allocated once here. Evaluate zeroes it and later swaps in the inverse.
            _covariances = CollectionExtensions.AllocateMatrix<double>(_dataProvider.VariableCount);

            // The minimum starts at int.MaxValue and the maximum at int.MinValue, so the first
            // respondent's weight replaces both.
            _minRespWeight = int.MaxValue;
            _maxRespWeight = int.MinValue;
            _sumRespWeights = 0;
            // The task count is unweighted, while _sumRespWeights is weighted.
            _totalTasks = 0;
            _nullLogLikelihood = 0;
            BuildRespondent dr = null;
            for (var iResp = 0; iResp < _dataProvider.RespondentCount; iResp++)
            {
                dr = _dataProvider.GetRespondent(iResp);
                _maxRespWeight = Math.Max(dr.Weight, _maxRespWeight);
                _minRespWeight = Math.Min(dr.Weight, _minRespWeight);
                _sumRespWeights += dr.Weight;
                // Each element of Tasks counts as one task, whatever the respondent's weight.
                _totalTasks += dr.Tasks.Length;
                for (var iTask = 0; iTask < dr.Tasks.Length; iTask++)
                {
                    // The null model picks uniformly among a task's rows, so each task adds
                    // -ln(rows). For example, a task with 4 rows adds -1.386.
                    _nullLogLikelihood -= Math.Log(dr.Tasks[iTask].X.RowCount());
                }
            }
            if (_totalTasks==0)
            {
                throw new Exception("There are no tasks.");
            }
            if (_sumRespWeights==0)
            {
                throw new Exception("Respondent weights sum to zero.");
            }
        }
        /// <summary>
        /// This is the E-step. For every respondent it computes the posterior probability of each
        /// segment, given the current segment utilities and the prior segment sizes in
        /// adGroupMembership. It stores those probabilities per respondent and then overwrites
        /// adGroupMembership with the weighted mean posterior.
        /// </summary>
        private void ComputeProbabilities(int iNumGroups, double[][] aadCurrentSolutions, ref double[] adGroupMembership)
        {
            // Scratch arrays for one call. The caller's segment sizes in adGroupMembership are
            // read as priors for every respondent and only overwritten at the end.
            _computeProbabilitiesHelpers._pVec = new double[iNumGroups];
            _computeProbabilitiesHelpers._newGroupMembership = new double[iNumGroups];
            _computeProbabilitiesHelpers._respProbabilities = new double[iNumGroups];
            _computeProbabilitiesHelpers._newGroupMembership.Initialize(0);

            var dDenom = 0.0;
            BuildRespondent dr = null;
            for (var iResp = 0; iResp < _dataProvider.RespondentCount; iResp++)
            {
                dr = _dataProvider.GetRespondent(iResp);
                // Each respondent starts with a likelihood of 1 per segment. The task likelihoods
                // are multiplied in, with Y as the exponent, so rows with Y of 0 contribute a
                // factor of 1.
                _computeProbabilitiesHelpers._respProbabilities.Initialize(1);

                for (var iTask = 0; iTask < dr.Tasks.Length; iTask++)
                {
                    // Each row of X is one alternative in the task, and Y holds the matching
                    // observed value.
                    var numTalcs = dr.Tasks[iTask].X.RowCount();
                    _computeProbabilitiesHelpers._yHat = new double[numTalcs];
                    for (var iSet = 0; iSet < iNumGroups; iSet++)
                    {
                        _computeProbabilitiesHelpers._yHat.Initialize(0);

                        for (var iTalc = 0; iTalc < numTalcs; iTalc++)
                        {
                            for (var ivar = 0; ivar < _dataProvider.VariableCount; ivar++)
                            {
                                // The alternative's utility is the dot product of its design row
                                // with this segment's coefficients.
                                _computeProbabilitiesHelpers._yHat[iTalc] += dr.Tasks[iTask].X[iTalc][ivar] * aadCurrentSolutions[iSet][ivar];
                            }
                            _computeProbabilitiesHelpers._yHat[iTalc] = BoundedExp(_computeProbabilitiesHelpers._yHat[iTalc]);
                        }

                        // The softmax denominator. BoundedExp keeps every term at least about
                        // 4.5e-5, so the sum cannot be zero.
                        dDenom = _computeProbabilitiesHelpers._yHat.Sum();
                        for (var iTalc = 0; iTalc < numTalcs; iTalc++)
                        {
                            // For example, an alternative with share 0.5 and Y of 1 multiplies the
                            // segment likelihood by 0.5, and the same share with Y of 2 multiplies
                            // it by 0.25.
                            _computeProbabilitiesHelpers._respProbabilities[iSet] *= Math.Pow(_computeProbabilitiesHelpers._yHat[iTalc] / dDenom, dr.Tasks[iTask].Y[iTalc]);
                        }
                    }
                }

                for (var iSet = 0; iSet < iNumGroups; iSet++)
                {
                    // double.Epsilon keeps the sum positive even when every product underflows to
                    // zero. In that case the posterior comes out as a uniform split instead of NaN
                    // from 0/0.
                    _computeProbabilitiesHelpers._pVec[iSet] = _computeProbabilitiesHelpers._respProbabilities[iSet] * adGroupMembership[iSet] + double.Epsilon;
                }

                // Normalizes to a posterior. For example, likelihoods 0.002 and 0.001 with priors
                // 0.5 and 0.5 give 0.001 and 0.0005, which become 0.667 and 0.333.
                dDenom = _computeProbabilitiesHelpers._pVec.Sum();
                for (var iSet = 0; iSet < iNumGroups; iSet++)
                {
                    _computeProbabilitiesHelpers._pVec[iSet] /= dDenom;
                }

                // SetProbabilities stores a clone, so reusing _pVec for the next respondent does
                // not change the stored value.
                _probabilitymgr.SetProbabilities(iResp, iNumGroups, _computeProbabilitiesHelpers._pVec);

                for (var iSet = 0; iSet < iNumGroups; iSet++)
                {
                    // Accumulates weighted posteriors. The division by total weight below turns
                    // them into new segment sizes.
                    _computeProbabilitiesHelpers._newGroupMembership[iSet] += _computeProbabilitiesHelpers._pVec[iSet] * dr.Weight;
                }
            }

            for (var iSet = 0; iSet < iNumGroups; iSet++)
            {
                // Dividing by total weight makes the new segment sizes sum to 1. For example, two
                // respondents with weights 1 and 3 and posteriors (0.2, 0.8) and (0.6, 0.4) give
                // sizes (0.5, 0.5).
                adGroupMembership[iSet] = _computeProbabilitiesHelpers._newGroupMembership[iSet] / _sumRespWeights;
            }
        }

        /// <summary>
        /// Runs one Newton-style step for a single segment. It returns that segment's weighted
        /// log-likelihood, where each respondent counts by weight times that respondent's current
        /// probability of being in iGroup. When bUpdateGradient is set, it also builds the gradient
        /// and the information matrix, inverts the matrix, and stores inverse times gradient in
        /// adGradCov. The inverted matrix stays in _covariances and is read later for standard
        /// errors.
        /// </summary>
        private double Evaluate(int iNumGroups, int iGroup, bool bUpdateGradient, double[] adSolution, ref double[] adGradCov, ref bool bIllConditioned)
        {
            // These scratch arrays are reallocated on every call. The gradient array is zero on
            // allocation even on line-search passes.
            _evaluateHelpers._gradient = new double[_dataProvider.VariableCount];
            _evaluateHelpers._xBar = new double[_dataProvider.VariableCount];
            _evaluateHelpers._respProbabilities = new double[iNumGroups];

            // The accumulators are reset only on gradient passes. Line-search passes (false) only
            // need the log-likelihood and leave the previous step direction in adGradCov.
            if (bUpdateGradient)
            {
                // After an earlier inversion _covariances refers to the inverse array, and this
                // call zeroes that array in place before the new accumulation.
                _covariances.Initialize(0);
                adGradCov.Initialize(0);
                _evaluateHelpers._gradient.Initialize(0);
            }

            var dloglike = 0.0;
            // Weight summed once per task, used to rescale the results to a per-task basis.
            var dTalcs = 0.0;

            BuildRespondent dr = null;
            for (var iResp = 0; iResp < _dataProvider.RespondentCount; iResp++)
            {
                dr = _dataProvider.GetRespondent(iResp);
                // Membership probabilities come from the last ComputeProbabilities call for this
                // group count. That call must have run for iNumGroups before this method, or the
                // lookup has no entry.
                _evaluateHelpers._respProbabilities = _probabilitymgr.GetProbabilities(iResp, iNumGroups);
                // The posterior share of this respondent assigned to the segment being updated. It
                // scales every contribution the respondent makes.
                var dInnerProbability = _evaluateHelpers._respProbabilities[iGroup];

                for (var iTask = 0; iTask < dr.Tasks.Length; iTask++)
                {
                    // dTalcs sums respondent weight once per task. With all weights equal to 1 it
                    // equals _totalTasks, and the rescaling below has no effect.
                    dTalcs += dr.Weight;
                    var numTalcs = dr.Tasks[iTask].X.RowCount();

                    _evaluateHelpers._yHat = new double[numTalcs];
                    _evaluateHelpers._yHat.Initialize(0);
                    // Softmax denominator for this task under the trial utilities in adSolution.
                    var dyHatSum = 0.0;
                    for (var iTalc = 0; iTalc < numTalcs; iTalc++)
                    {
                        for (var ivar = 0; ivar < _dataProvider.VariableCount; ivar++)
                        {
                            _evaluateHelpers._yHat[iTalc] += dr.Tasks[iTask].X[iTalc][ivar] * adSolution[ivar];
                        }
                        _evaluateHelpers._yHat[iTalc] = BoundedExp(_evaluateHelpers._yHat[iTalc]);
                        dyHatSum += _evaluateHelpers._yHat[iTalc];
                    }
                    for (var iTalc = 0; iTalc < numTalcs; iTalc++)
                    {
                        // After this loop _yHat holds predicted choice shares that sum to 1 within
                        // the task.
                        _evaluateHelpers._yHat[iTalc] /= dyHatSum;
                    }

                    // The combined factor applied to this respondent's log-likelihood, gradient
                    // and information terms.
                    var dWeightTimesProbability = dInnerProbability * dr.Weight;
                    for (var iTalc = 0; iTalc < numTalcs; iTalc++)
                    {
                        // The predicted share is floored at 1e-10 so Math.Log never sees zero.
                        // This matters when BoundedExp saturates and one alternative takes nearly
                        // all of the mass.
                        dloglike += dWeightTimesProbability * dr.Tasks[iTask].Y[iTalc] * Math.Log(Math.Max(_evaluateHelpers._yHat[iTalc], ARBITRARY10));
                    }

                    if (bUpdateGradient)
                    {
                        // _xBar is the probability-weighted mean design row for this task. The
                        // gradient and the information matrix are built from deviations from this
                        // mean.
                        _evaluateHelpers._xBar.Initialize(0);
                        for (var iTalc = 0; iTalc < numTalcs; iTalc++)
                        {
                            // Uses the floored share, so _xBar is the share-weighted average of
                            // the task's design rows.
                            var dval = Math.Max(_evaluateHelpers._yHat[iTalc], ARBITRARY10);
                            for (var ivar = 0; ivar < _dataProvider.VariableCount; ivar++)
                            {
                                _evaluateHelpers._xBar[ivar] += dr.Tasks[iTask].X[iTalc][ivar] * dval;
                            }
                        }

                        for (var iTalc = 0; iTalc < numTalcs; iTalc++)
                        {
                            for (var ivar = 0; ivar < _dataProvider.VariableCount; ivar++)
                            {
                                // The gradient term is the deviation from _xBar times Y, weighted
                                // by respondent weight and posterior.
                                _evaluateHelpers._gradient[ivar] += dWeightTimesProbability * (dr.Tasks[iTask].X[iTalc][ivar] - _evaluateHelpers._xBar[ivar]) * dr.Tasks[iTask].Y[iTalc];
                            }
                        }

                        for (var iTalc = 0; iTalc < numTalcs; iTalc++)
                        {
                            // Each alternative adds its share times the outer product of its
                            // deviation from _xBar.
                            var dval = _evaluateHelpers._yHat[iTalc]*dWeightTimesProbability;
                            for (var ivar = 0; ivar < _dataProvider.VariableCount; ivar++)
                            {
                                var dval2 = dr.Tasks[iTask].X[iTalc][ivar] - _evaluateHelpers._xBar[ivar];
                                // Only the upper triangle is accumulated here. The lower triangle
                                // is mirrored from it after the respondent loop.
                                for (var ivar2 = ivar; ivar2 < _dataProvider.VariableCount; ivar2++)
                                {
                                    _covariances[ivar][ivar2] += dval * dval2 * (dr.Tasks[iTask].X[iTalc][ivar2] - _evaluateHelpers._xBar[ivar2]);
                                }
                            }
                        }
                    }
                }
            }

            // Rescales to a per-task basis. For example, 200 tasks with total task weight 400 give
            // 0.5, and the log-likelihood, gradient and matrix are all doubled. This keeps
            // weighted and unweighted runs on the same scale.
            var dRelLogLike = dTalcs / _totalTasks;
            // For example, with 200 tasks and dTalcs 400, dRelLogLike is 0.5 and the
            // log-likelihood doubles.
            dloglike /= dRelLogLike;

            if (bUpdateGradient)
            {
                for (var i = 0; i < _dataProvider.VariableCount; i++)
                {
                    for (var j = i; j < _dataProvider.VariableCount; j++)
                    {
                        if (i != j)
                        {
                            // Completes the symmetric matrix from the upper triangle built in the
                            // respondent loop.
                            _covariances[j][i] = _covariances[i][j];
                        }
                    }
                }

                for (var i = 0; i < _dataProvider.VariableCount; i++)
                {
                    // Gradient and matrix get the same rescaling as the log-likelihood. The
                    // direction computed from them below does not depend on the scale factor.
                    _evaluateHelpers._gradient[i] /= dRelLogLike;
                    for (var j = 0; j < _dataProvider.VariableCount; j++)
                    {
                        _covariances[i][j] /= dRelLogLike;
                    }
                }

                // If the determinant falls below 1e-10, the run is flagged ill-conditioned, and
                // each later pass adds 1e-5 to the diagonal (a ridge) until the matrix can be
                // inverted. The flag is a ref argument, so the ridge is applied immediately on
                // later calls once it is set.
                for (var i = 0; i < 10000; i++)
                {
                    if (bIllConditioned)
                    {
                        for (var j = 0; j < _dataProvider.VariableCount; j++)
                        {
                            _covariances[j][j] += ARBITRARY5;
                        }
                    }

                    if (MatrixMath.Determinant(_covariances) < ARBITRARY10)
                    {
                        bIllConditioned = true;
                    }
                    else
                    {
                        // Inverse returns a matrix that replaces the _covariances reference. Later
                        // reads, including the standard errors, use this inverse.
                        _covariances = MatrixMath.Inverse(_covariances);
                        break;
                    }
                }

                // adGradCov is the Newton direction, the inverse matrix times the gradient. The
                // caller steps 0.4 of it at a time.
                for (var i = 0; i < _dataProvider.VariableCount; i++)
                {
                    // Overwrites the old direction entry before the product is summed into it.
                    adGradCov[i] = 0;
                    for (var j = 0; j < _dataProvider.VariableCount; j++)
                    {
                        adGradCov[i] += _covariances[i][j] * _evaluateHelpers._gradient[j];
                    }
                }
            }

            return dloglike;
        }
        /// <summary>
        /// Computes the mixture log-likelihood. For each respondent it takes the log of the
        /// membership-weighted sum of per-segment likelihoods, weighted by the respondent's weight.
        /// </summary>
        private double ComputeLogLikelihood(int numgroups, double[][] aadCurrentSolutions, double[] adGroupMembership)
        {
            // Per-segment likelihood buffer. It is reset to 1 for each respondent, and the task
            // products are multiplied into it.
            _computeLogLikelihoodHelpers._like = new double[numgroups];
            var dloglike = 0.0;
            var dDenom = 0.0;

            BuildRespondent dr = null;
            for (var iResp = 0; iResp < _dataProvider.RespondentCount; iResp++)
            {
                dr = _dataProvider.GetRespondent(iResp);
                _computeLogLikelihoodHelpers._like.Initialize(1);
                
                for (var iTask = 0; iTask < dr.Tasks.Length; iTask++)
                {
                    var numTalcs = dr.Tasks[iTask].X.RowCount();

                    _computeLogLikelihoodHelpers._yHat = new double[numTalcs];
                    for (var iSet = 0; iSet < numgroups; iSet++)
                    {
                        // The product over tasks is the same as in ComputeProbabilities, but
                        // without the epsilon floor. A respondent whose every segment likelihood
                        // underflows gives Math.Log(0), which is negative infinity.
                        _computeLogLikelihoodHelpers._yHat.Initialize(0);
                        
                        // The denominator is rebuilt for each task and segment, since the
                        // utilities differ per segment.
                        dDenom = 0;
                        for (var iTalc = 0; iTalc < numTalcs; iTalc++)
                        {
                            for (var ivar = 0; ivar < _dataProvider.VariableCount; ivar++)
                            {
                                _computeLogLikelihoodHelpers._yHat[iTalc] += dr.Tasks[iTask].X[iTalc][ivar] * aadCurrentSolutions[iSet][ivar];
                            }
                            _computeLogLikelihoodHelpers._yHat[iTalc] = BoundedExp(_computeLogLikelihoodHelpers._yHat[iTalc]);
                            dDenom += _computeLogLikelihoodHelpers._yHat[iTalc];
                        }

                        for (var iTalc = 0; iTalc < numTalcs; iTalc++)
                        {
                            // The same Y-exponent product as in ComputeProbabilities, taken across
                            // all tasks for this segment.
                            _computeLogLikelihoodHelpers._like[iSet] *= Math.Pow(_computeLogLikelihoodHelpers._yHat[iTalc] / dDenom, dr.Tasks[iTask].Y[iTalc]);
                        }
                    }
                }

                dDenom = 0;
                for (var iSet = 0; iSet < numgroups; iSet++)
                {
                    // The mixture likelihood is the sum of per-segment likelihoods weighted by
                    // segment size. For example, 0.002 and 0.001 with sizes 0.6 and 0.4 give
                    // 0.0016.
                    dDenom += _computeLogLikelihoodHelpers._like[iSet] * adGroupMembership[iSet];
                }

                // The log is weighted by respondent weight before summing.
                dloglike += dr.Weight * Math.Log(dDenom);
            }

            // Rescales the weighted total to the respondent count, so the result stays comparable
            // with the unweighted null log-likelihood.
            dloglike *= _dataProvider.RespondentCount / _sumRespWeights;
            return dloglike;
        }

        /// <summary>
        /// Writes one line per item, with one column per segment in the row order of aadResults,
        /// which places segments side by side.
        /// </summary>
        private void DisplayResultsInGrid(IReportGrid reportgrid, string strTitle, double[][] aadResults)
        {
            reportgrid.Write(strTitle, ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Header);
            reportgrid.LineFeed();

            // ToList makes a new list, so adding Anchor does not alter the provider's labels.
            var tmpLabel = _dataProvider.ItemLabels.ToList();
            if (_dataProvider.AnchorMethod != AnchorMethod.None)
            {
                tmpLabel.Add("Anchor");
            }

            // The row count of aadResults is the number of segments, and its column count is the
            // number of items.
            var numRows = aadResults.RowCount();
            for (var col = 0; col < aadResults.ColumnCount(); col++)
            {
                // Assumes the label list has at least as many entries as aadResults has columns.
                reportgrid.Write(tmpLabel[col], ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);

                for (var row = 0; row < numRows; row++)
                {
                    reportgrid.Write(aadResults[row][col], ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                }

                reportgrid.LineFeed();
            }

            // For anchored data the scores have one fewer column than labels, so the Anchor row is
            // written as zeros.
            if (aadResults.ColumnCount() == tmpLabel.Count - 1)
            {
                reportgrid.Write(tmpLabel.Last(), ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                for (var row = 0; row < numRows; row++)
                {
                    reportgrid.Write(0d, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                }
                reportgrid.LineFeed();
            }
            reportgrid.LineFeed();
        }

        /// <summary>
        /// Cross-tabulates the modal segment assignments for pairs of group counts. Adjacent counts
        /// are always shown, and every pair is shown when TabulateSolutions is set. Index j of the
        /// matrix holds row totals and index i holds column totals.
        /// </summary>
        private void TabulateGroupsInGrid(IReportGrid reportgrid, int iMinGroups, int iMaxGroups)
        {
            double[][] aadgt = null;

            for (var i = iMinGroups; i < iMaxGroups; i++)
            {
                for (var j = i + 1; j <= iMaxGroups; j++)
                {
                    if (_settings.TabulateSolutions || (j == (i + 1)))
                    {
                        // One extra row and one extra column hold the totals, so an i by j table
                        // is allocated as (i+1) by (j+1).
                        aadgt = CollectionExtensions.AllocateMatrix<double>(i + 1, j + 1);
                        aadgt.Initialize(0);
                        var dPctCrossed = 0.0;
                        for (var iresp = 0; iresp < _dataProvider.RespondentCount; iresp++)
                        {
                            var dWeight = _dataProvider.GetRespondent(iresp).Weight;
                            // Modal segments are taken from the best-replication posteriors for
                            // every group count, and indexed by count minus iMinGroups.
                            var grpmem = GetGroupMembership(iresp, iMinGroups, iMaxGroups);
                            var ictrow = grpmem[i - iMinGroups];
                            var idx = grpmem[j - iMinGroups];
                            // For example, a respondent of weight 2 in segment 1 of the 2-group
                            // solution and segment 2 of the 3-group solution adds 2 to cells
                            // [1][2], [1][3] and [2][2].
                            aadgt[ictrow][idx] += dWeight;
                            aadgt[ictrow][j] += dWeight;
                            aadgt[i][idx] += dWeight;
                            // Grand total of weight, written in the bottom-right total cell.
                            dPctCrossed += dWeight;
                        }
                        var strTitle = string.Format("Tabulation of {0} group vs. {1} group solutions", i, j);
                        reportgrid.Write(strTitle, ReportGridAlignment.Left, ReportGridFontStyle.Bold, ReportGridCellStyles.Header | ReportGridCellStyles.BorderBottom);
                        reportgrid.LineFeed();
                        // An empty corner cell above the row labels.
                        reportgrid.Write();
                        for (var ictcol = 1; ictcol <= j; ictcol++)
                        {
                            reportgrid.Write(ictcol, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.BorderBottom | ReportGridCellStyles.Normal);
                        }
                        reportgrid.Write("Total", ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.BorderBottom | ReportGridCellStyles.Normal);
                        reportgrid.LineFeed();

                        for (var ictrow = 0; ictrow < i; ictrow++)
                        {
                            reportgrid.Write(ictrow + 1, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.BorderRight | ReportGridCellStyles.Normal);
                            for (var ictcol = 0; ictcol < j; ictcol++)
                            {
                                // Weighted counts are rounded to whole numbers for display by
                                // Convert.ToInt32.
                                reportgrid.Write(Convert.ToInt32(aadgt[ictrow][ictcol]), ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                            }
                            reportgrid.Write(Convert.ToInt32(aadgt[ictrow][j]), ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                            reportgrid.LineFeed();
                        }

                        reportgrid.Write("Total", ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.BorderRight | ReportGridCellStyles.Normal);
                        for (var ictcol = 0; ictcol < j; ictcol++)
                        {
                            reportgrid.Write(Convert.ToInt32(aadgt[i][ictcol]), ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        }
                        reportgrid.Write(Convert.ToInt32(dPctCrossed), ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                        reportgrid.LineFeed(2);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one row per respondent with the modal segment (1-based) for each group count,
        /// followed by every segment probability.
        /// </summary>
        private void AddGroupMembershipTab(IReportGrid reportgrid, int iMinGroups, int iMaxGroups)
        {
            // Header row: one modal-segment column per group count, then one probability column
            // per segment for each count in turn.
            reportgrid.AddTab("Segment Membership");
            reportgrid.Write("Respondent", ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
            for (var i = iMinGroups; i <= iMaxGroups; i++)
            {
                reportgrid.Write(string.Format("{0} Group Membership", i), ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
            }

            var k = 0;
            for (var i = iMinGroups; i <= iMaxGroups; i++)
            {
                for (var j = 1; j <= i; j++)
                {
                    reportgrid.Write(string.Format("Prob_Membership Group {0}/{1}", j, i), ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                    k++;
                }
            }
            reportgrid.LineFeed();

            double[] respgroupprobs = null;
            BuildRespondent dr = null;
            for (var iresp = 0; iresp < _dataProvider.RespondentCount; iresp++)
            {
                dr = _dataProvider.GetRespondent(iresp);
                var adgrpmem = GetGroupMembership(iresp, iMinGroups, iMaxGroups);
                // Each respondent row starts with the ID, then the 1-based modal segments, then
                // the best posteriors in the same order as the headers.
                reportgrid.Write(dr.ID, ReportGridAlignment.Left, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                for (var i = iMinGroups; i <= iMaxGroups; i++)
                {
                    reportgrid.Write(adgrpmem[i - iMinGroups] + 1, ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                }
                for (var i = iMinGroups; i <= iMaxGroups; i++)
                {
                    // Reads the best-replication snapshot, not the latest posteriors from the
                    // final replication.
                    respgroupprobs = _probabilitymgr.GetBestProbabilities(iresp, i);
                    for (var j = 0; j < i; j++)
                    {
                       reportgrid.Write(respgroupprobs[j], ReportGridAlignment.Right, ReportGridFontStyle.Plain, ReportGridCellStyles.Normal);
                    }
                }
                reportgrid.LineFeed();
            }
        }
        /// <summary>
        /// Clamps the exponent to [-10, 10] so exp stays between about 4.5e-5 and 22026. This
        /// prevents overflow and zero denominators in the choice shares.
        /// </summary>
        private double BoundedExp(double dVal)
        {
            // For example, an input of 25 is clamped to 10 and returns about 22026.
            return Math.Exp(Math.Min(Math.Max(dVal, -10.0), 10.0));
        }
        /// <summary>
        /// Returns, for each group count, the zero-based segment with the highest best-replication
        /// probability. Ties go to the lowest index.
        /// </summary>
        private int[] GetGroupMembership(int idx, int iMinGroups, int iMaxGroups)
        {
            // One entry per group count. For example, MinGroups 2 and MaxGroups 4 give length 3,
            // with index 0 for the 2-group solution.
            var grpmem = new int[iMaxGroups - iMinGroups + 1];
            double[] adpvec = null;
            for (var j = iMinGroups; j <= iMaxGroups; j++)
            {
                adpvec = _probabilitymgr.GetBestProbabilities(idx, j);
                var iMaxgrp = 0;
                var dmax = adpvec[0];
                // Only the first j entries are compared, the segments of the j-group solution.
                for (var k = 0; k < j; k++)
                {
                    if (adpvec[k] > dmax)
                    {
                        iMaxgrp = k;
                        dmax = adpvec[k];
                    }
                }
                grpmem[j - iMinGroups] = iMaxgrp;
            }
            return grpmem;
        }
        /// <summary>
        /// Enforces the configured constraints on a copy of the utilities by repeated sweeps of up
        /// to 10000 passes. A constraint row is [idx1, idx2]: idx2 == int.MaxValue means item idx1
        /// must be non-negative, idx2 == int.MinValue means it must be non-positive, and any other
        /// idx2 means item idx1 must be at least item idx2. With no constraints the copy is
        /// returned unchanged.
        /// </summary>
        private void Constrain(double[] adUtilities, ref double[] adConstrainedUtilities)
        {
            // The copy is taken before any adjustment, so the adjustments below act on
            // adUtilities. Callers pass the same array for both arguments, so they see the
            // adjusted values.
            adUtilities.CopyTo(adConstrainedUtilities, 0);
            if ((_settings.Constraints == null) || (_settings.Constraints.Length == 0))
            {
                return;
            }

            // A violated constraint is pushed just past its bound by this margin, so the same pair
            // is not re-tested exactly at equality on the next pass.
            var dDelta = 0.0001;
            var i = 0;
            // Each pass checks every constraint in order. A clean pass breaks out before i reaches
            // 10000.
            for (i = 0; i < 10000; i++)
            {
                var noviolations = true;
                for (var j = 0; j < _settings.Constraints.Length; j++)
                {
                    var idx1 = _settings.Constraints[j][0];
                    var idx2 = _settings.Constraints[j][1];
                    if (idx2 == int.MaxValue)
                    {
                        if (adUtilities[idx1] < 0)
                        {
                            // A negative value is replaced by the small positive margin rather
                            // than by 0. For example, -0.2 becomes 0.0001.
                            adUtilities[idx1] = dDelta;
                            noviolations = false;
                        }
                    }
                    else if (idx2 == int.MinValue)
                    {
                        if (adUtilities[idx1] > 0)
                        {
                            // Mirrors the case above: a positive value becomes -0.0001.
                            adUtilities[idx1] = -1.0 * dDelta;
                            noviolations = false;
                        }
                    }
                    else if (adUtilities[idx1] < adUtilities[idx2])
                    {
                        noviolations = false;
                        // A reversed pair is replaced by its midpoint plus and minus dDelta. For
                        // example, 0.3 and 0.5 become 0.4001 and 0.3999. Fixing one pair can break
                        // another, which is why the sweep repeats.
                        var dAvg = (adUtilities[idx1] + adUtilities[idx2]) / 2.0;
                        adUtilities[idx1] = dAvg + dDelta;
                        adUtilities[idx2] = dAvg - dDelta;
                    }
                }
                if (noviolations)
                {
                    break;
                }
            }

            // The loop only reaches 10000 when no pass was clean, for example when the constraints
            // form a cycle that can never be met.
            if (i == 10000)
            {
                throw new Exception("The constraints could not be satisfied.  Please try fewer constraints.");
            }
        }

        /// <summary>
        /// The explicit interface members read _dataProvider, _settings and the two managers filled
        /// by Estimate.
        /// </summary>
        int ILClassResults.VariableCount
        {
            get { return _dataProvider.VariableCount; }
        }

        int ILClassResults.MinGroups
        {
            get { return _settings.MinGroups; }
        }

        int ILClassResults.MaxGroups
        {
            get { return _settings.MaxGroups; }
        }

        /// <summary>
        /// Hands out the stored best arrays themselves rather than copies, so a caller that changes
        /// them changes what later calls return.
        /// </summary>
        void ILClassResults.GetSolution(int numgroups, ref double[][] aadUtilities, ref double[][] aadStdErrors, ref double[] adMembership)
        {
            _solutionmgr.GetSolution(numgroups, ref aadUtilities, ref aadStdErrors, ref adMembership);
        }

        int ILClassResults.RespondentCount
        {
            get
            {
                return _dataProvider.RespondentCount;
            }
        }

        /// <summary>
        /// The respondent's utilities are the segment utilities averaged by that respondent's
        /// posterior probabilities.
        /// </summary>
        void ILClassResults.GetRespondent(int idx, int numgroups, ref string strID, ref double dWeight, ref double[] adProbabilities, ref double[] adUtilities)
        {
            var dr = _dataProvider.GetRespondent(idx);
            // The respondent's weight and best posteriors for this group count are returned along
            // with the ID.
            strID = dr.ID.Copy();
            dWeight = dr.Weight;
            adProbabilities = _probabilitymgr.GetBestProbabilities(idx, numgroups);

            double[][] aadUtilities = null;
            double[][] aadStdErrors = null;
            double[] adMembership = null;
            // Fetches the stored best utilities. Only aadUtilities is used below.
            _solutionmgr.GetSolution(numgroups, ref aadUtilities, ref aadStdErrors, ref adMembership);

            adUtilities = new double[_dataProvider.VariableCount];
            for (var ivar = 0; ivar < _dataProvider.VariableCount; ivar++)
            {
                for (var j = 0; j < numgroups; j++)
                {
                    // For example, posteriors 0.75 and 0.25 with segment utilities 2 and 6 give
                    // 0.75*2 + 0.25*6 = 3.
                    adUtilities[ivar] += aadUtilities[j][ivar] * adProbabilities[j];
                }
            }
        }

        /// <summary>
        /// Scratch buffers for ComputeLogLikelihood.
        /// </summary>
        private struct ComputeLogLikelihoodHelpers
        {
            public double[] _yHat;
            public double[] _like;
        }

        /// <summary>
        /// Scratch buffers for ComputeProbabilities. _pVec is reused for every respondent, which
        /// works because SetProbabilities clones it.
        /// </summary>
        private struct ComputeProbabilitiesHelpers
        {
            public double[] _yHat;
            public double[] _pVec;
            public double[] _newGroupMembership;
            public double[] _respProbabilities;
        }

        /// <summary>
        /// Scratch buffers for Evaluate.
        /// </summary>
        private struct EvaluateHelpers
        {
            public double[] _gradient;
            public double[] _xBar;
            public double[] _yHat;
            public double[] _respProbabilities;
        }

        /// <summary>
        /// Holds the latest posteriors keyed by respondent and group count, plus a snapshot taken
        /// when a replication becomes the best.
        /// </summary>
        private sealed class ProbabilityManager
        {
            /// <summary>
            /// Keyed by (respondent index, group count). It is overwritten by every
            /// ComputeProbabilities call, so it always holds the most recent posteriors.
            /// </summary>
            private readonly MultikeyDictionary<int, double[]> _probabilities = new MultikeyDictionary<int, double[]>(2);
            private readonly MultikeyDictionary<int, double[]> _bestProbabilities = new MultikeyDictionary<int, double[]>(2);

            public void SetProbabilities(int idx, int groups, double[] cadProbabilities)
            {
                // Stores a clone, so the caller may reuse its array.
                _probabilities[idx, groups] = (double[])cadProbabilities.Clone();
            }

            public void SaveBestProbabilities(int groups)
            {
                // Selects the respondent indices stored for this group count. ToList takes the
                // keys before the best dictionary is written.
                var idxs = _probabilities.Keys.ToList().Where(k => k[1] == groups).Select(k => k[0]);
                foreach (var i in idxs)
                {
                    _bestProbabilities[i, groups] = (double[]) _probabilities[i, groups].Clone();
                }
            }

            public double[] GetProbabilities(int idx, int groups)
            {
                // Returns the stored array itself.
                return _probabilities[idx, groups];
            }

            public double[] GetBestProbabilities(int idx, int groups)
            {
                return _bestProbabilities[idx, groups];
            }

            /// <summary>
            /// For example, best posteriors (0.9, 0.1) and (0.6, 0.4) give maxima 0.9 and 0.6 and
            /// an average of 0.75.
            /// </summary>
            public double GetAvgMaxProbability(int groups)
            {
                var dSum = 0.0;
                var cRow = 0.0;

                var idxs = _bestProbabilities.Keys.ToList().Where(k => k[1] == groups).Select(k => k[0]);
                foreach (var i in idxs)
                {
                    dSum += _bestProbabilities[i, groups].Max();
                    cRow += 1.0;
                }
                // If no respondents are stored for this group count, the result is 0/0, which is
                // NaN.
                return dSum / cRow;
            }
        }

        private sealed class SolutionManager
        {
            /// <summary>
            /// Keyed by group count. Each holds only the best replication's values.
            /// </summary>
            private readonly Dictionary<int, double[][]> _utilities = new Dictionary<int, double[][]>();
            private readonly Dictionary<int, double[][]> _stdErrors = new Dictionary<int, double[][]>();
            private readonly Dictionary<int, double[]> _membership = new Dictionary<int, double[]>();

            /// <summary>
            /// The arrays are copied so later replications, which reuse the same arrays, do not
            /// overwrite the saved best solution.
            /// </summary>
            public void SetSolution(int groups, double[][] aadUtilities, double[][] aadStdErrors, double[] adMembership)
            {
                _utilities[groups] = aadUtilities.Copy();
                _stdErrors[groups] = aadStdErrors.Copy();
                _membership[groups] = (double[]) adMembership.Clone();
            }

            /// <summary>
            /// Returns references to the stored arrays. Dictionary indexing throws
            /// KeyNotFoundException when no solution was saved for the group count.
            /// </summary>
            public void GetSolution(int groups, ref double[][] aadUtilities, ref double[][] aadStdErrors, ref double[] adMembership)
            {
                aadUtilities = _utilities[groups];
                aadStdErrors = _stdErrors[groups];
                adMembership = _membership[groups];
            }
        }

        /// <summary>
        /// One outer iteration's record. Iteration is 0-based and Membership is a private copy of
        /// the segment sizes.
        /// </summary>
        private class IterationInfo
        {
            public int Iteration;
            public double LogLikelihood;
            public double Gain;
            public double[] Membership;
        }

        /// <summary>
        /// Replication is 0-based. Iterations is filled with the IterationInfo objects of the
        /// replication that won.
        /// </summary>
        private class BestReplicationInfo
        {
            public int Replication;
            public double LogLikelihood;
            public bool IllConditioned;
            public readonly List<IterationInfo> Iterations = new List<IterationInfo>();
        }

        /// <summary>
        /// A flat row of the all-replications table. Replication is already 1-based when stored.
        /// </summary>
        private class ReplicationInfo
        {
            public int NumGroups;
            public int Replication;
            public double LogLikelihood;
            public double PctCert;
            public double AIC;
            public double CAIC;
            public double BIC;
            public double ABIC;
            public double ChiSq;
            public double RelChiSq;
        }
    }
}
