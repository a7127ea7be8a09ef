/*
 * Estimates one utility vector per respondent by monotone regression. Within each task, every pair
 * of rows with different response values Y is judged: it is bad when the utility difference points
 * the opposite way to Y, and the code lowers the weighted share of bad pairs by gradient steps.
 * Estimate calls Initialize, then runs several random-start replications per respondent and
 * averages their best vectors, weighted by tau = (good − bad) / (good + bad) pairs. The average is
 * expanded to reported levels, has empty attributes zeroed, is optionally extrapolated, rescaled
 * and given an unavailable-level utility, then stored. The helper methods read per-respondent
 * fields such as _currentRespondent and _totalIncludedVariables, so they only work inside
 * Estimate's respondent loop.
 */
using BRASATEC.Analysis.Acbc.MonotoneRegression.Abstractions;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions;
using BRASATEC.Analysis.Utilities.RespondentUtilities.Abstractions;
using BRASATEC.Analysis.Utilities.RespondentUtilities.Core;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace BRASATEC.Analysis.Acbc.MonotoneRegression.Core
{
    public class AcbcMonotoneRegression : IAcbcMonotoneRegressionUtilities
    {
        #region Constructors

        /// <summary>
        /// Only stores the build file path and settings. Nothing is opened or read until Estimate
        /// calls Initialize.
        /// </summary>
        public AcbcMonotoneRegression(string buildFile, IAcbcMonotoneRegressionSettings settings)
        {
            _buildFile = buildFile;
            _settings = settings;
        }

        #endregion

        #region IAcbcMonotoneRegressionUtilities Interface Members

        /// <summary>
        /// Runs the whole estimation and returns a results object whose Utilities is this instance,
        /// so GetUtilities can read the stored vectors. Cancellation gives a Canceled result and an
        /// OperationResultException gives its own status. Any other exception, including an
        /// unsupported coding, gives Failure with its message. The provider is closed on every
        /// path.
        /// </summary>
        public OperationResult<AcbcMonotoneRegressionResults> Estimate(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            try
            {
                Initialize();

                StringBuilder sbOutput = new StringBuilder();
                StringBuilder sbDetail = new StringBuilder();

                sbOutput.AppendLine("ACBC Monotone Regression Estimation ({0} {1})", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString());
                sbOutput.AppendLine("=====================================================");

                // adUtils is the working vector for the descent and adTestUtils holds the best
                // accepted point of the current replication. Both are reused across replications
                // and respondents.
                var adUtils = new double[_numVariables];
                var adTestUtils = new double[_numVariables];
                var adGradient = new double[_numVariables];
                var taus = new List<double>();
                // DeltaX is the shared scratch row-difference buffer for ComputeGradient. It must
                // exist before the first gradient call, which is why it is allocated here rather
                // than per pair.
                _computeGradientHelpers.DeltaX = new double[_numVariables];

                // Extrapolation runs later only if at least one attribute has its worst levels
                // omitted. The loop stops at the first such attribute.
                bool bExtrapolate = false;
                for (int i = 0; i < _numAttributes && !bExtrapolate; i++)
                    if (_omissions[i] == AcbcOmittedLevelOption.WorstLevelsOmitted)
                        bExtrapolate = true;

                // Per-attribute scratch arrays for ExtrapolateInferiorValues, one slot per
                // attribute, allocated once and reused for every respondent.
                _extrapolateHelpers.UnaccExtrap = new double[_numAttributes];
                _extrapolateHelpers.Min = new double[_numAttributes];
                _extrapolateHelpers.Max = new double[_numAttributes];
                _extrapolateHelpers.MinLevelValues = new double[_numAttributes];
                _extrapolateHelpers.MaxLevelValues = new double[_numAttributes];

                // Caches each attribute's smallest and largest level value so extrapolation can
                // place the ends of linear and log-linear attributes on the transformed scale.
                for (int i = 0; i < _numAttributes; i++)
                {
                    _extrapolateHelpers.MinLevelValues[i] = _attributeModel[i].GetLevelValues(false).Min();
                    _extrapolateHelpers.MaxLevelValues[i] = _attributeModel[i].GetLevelValues(false).Max();
                }

                if (progress != null)
                    progress.Report(new ProgressUpdate(0, "Estimating, please wait..."));

                // Each pass reads one respondent into _currentRespondent. Every helper called
                // below reads that field, so nothing may run between GetRespondent and the end of
                // the pass for another respondent.
                for (int respidx = 0; respidx < RespondentCount; respidx++)
                {
                    _provider.GetRespondent(respidx, ref _currentRespondent);

                    // The fraction is reported before the respondent is computed. For example,
                    // respondent index 2 of 10 reports 0.3.
                    if (progress != null)
                        progress.Report(new ProgressUpdate((respidx + 1.0) / RespondentCount, string.Format("Computing respondent '{0}' ({1} of {2})", _currentRespondent.ID, respidx + 1, RespondentCount)));

                    // Only OperationCanceledException escapes the inner catch below, so
                    // cancellation reaches the outer handler and ends the whole run.
                    cancellationToken.ThrowIfCancellationRequested();

                    // Make sure number of attribute levels corresponds to included levels 
                    _totalIncludedVariables = 0;
                    // Counts the respondent's included part-worth levels into
                    // _totalIncludedVariables. Linear and log-linear attributes add nothing.
                    // ComputeTheta uses this count as the minimum number of informative pairs.
                    for (int variableIndex = 0, thresholdIndex = 0, levelIndex = 0; variableIndex < _numAttributes; variableIndex++)
                    {
                        BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[variableIndex];

                        switch (codingMethod)
                        {
                            case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:
                                
                                // Do nothing...
                                break;
                            case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:
                                // IncludedLevels is indexed per level across all non-excluded
                                // attributes, so levelIndex advances by the full level count
                                // whether or not the levels are included.
                                for (int i = 0; i < _numLevels[variableIndex]; i++)
                                    if (_currentRespondent.IncludedLevels[levelIndex + i])
                                        _totalIncludedVariables++;
                                thresholdIndex += _numLevels[variableIndex];
                                levelIndex += _numLevels[variableIndex];
                                break;
                            case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:
                            case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:

                                thresholdIndex++;
                                levelIndex += _numLevels[variableIndex];
                                break;
                            default:
                                // Any coding other than the four handled ones stops the whole
                                // estimation through the outer generic catch.
                                throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
                        }
                    }

                    if (_settings.ReportRespondentInfo)
                    {
                        sbDetail.AppendLine("Computing for respondent {0}", _currentRespondent.ID);
                        sbDetail.AppendLine("Replication  Iteration  Theta");
                    }

                    // Running sum of replication vectors, each weighted by its tau. It is divided
                    // by the tau sum once all replications finish.
                    double[] adRespondentUtils = new double[_numVariables];

                    // dTauSum is the total weight, and dTauSumSq gives the reported fit as a
                    // tau-weighted mean tau.
                    double dTauSum = 0;
                    double dTauSumSq = 0;
                    // An OperationResultException thrown during any replication abandons the whole
                    // respondent, not just that replication.
                    try
                    {
                        for (int iReplication = 0; iReplication < _settings.ReplicationCount; iReplication++)
                        {
                            // Get a random start ...

                            GetRandomStart(ref adUtils);
                            // Each start is centered, scaled to unit length and constrained before
                            // its first theta, so descent starts from the same kind of point that
                            // every accepted step produces.
                            Center_NoMissing(ref adUtils);
                            Normalize_NoMissing(ref adUtils);
                            adUtils = _constraints.Constrain(_currentRespondent.Constraints, adUtils);

                            // The starting point counts as the best so far, so a replication with
                            // no improving step still has a defined result.
                            adUtils.CopyTo(adTestUtils, 0);
                            double dTheta = ComputeTheta(adUtils);

                            double dLastTheta = dTheta;
                            bool bConverged = false;

                            // Compute estimates ...

                            for (int iter = 0; iter < _settings.MaxIterations; iter++)
                            {
                                // The gradient is computed once per iteration, at the current
                                // adUtils and its theta. The inner loop then keeps stepping by
                                // that same gradient.
                                ComputeGradient(dTheta, adUtils, ref adGradient);

                                // Steps along the fixed gradient while theta keeps falling. The
                                // first step that does not lower theta ends the line search, and
                                // adTestUtils keeps the last improving point.
                                for (int step = 0; step < _settings.MaxSteps; step++)
                                {
                                    for (int i = 0; i < _numVariables; i++)
                                        adUtils[i] -= adGradient[i];

                                    // Each step is re-centered, re-normalized and re-constrained
                                    // before scoring, so theta is always measured on vectors of
                                    // the same scale.
                                    Center_NoMissing(ref adUtils);
                                    Normalize_NoMissing(ref adUtils);
                                    adUtils = _constraints.Constrain(_currentRespondent.Constraints, adUtils);

                                    dTheta = ComputeTheta(adUtils);

                                    if (dTheta < dLastTheta)
                                    {
                                        dLastTheta = dTheta;
                                        adUtils.CopyTo(adTestUtils, 0);
                                        // A theta below 1e-10 means essentially no weight falls on
                                        // bad pairs, so further steps cannot help.
                                        if (dTheta < 0.0000000001)
                                            break;
                                    }
                                    else
                                    {
                                        // Equal theta after the first iteration means the step
                                        // left the score unchanged, which is treated as
                                        // convergence. In the first iteration a non-improving step
                                        // only ends that iteration.
                                        if (iter > 0 && dTheta == dLastTheta)
                                            bConverged = true;

                                        break;
                                    }
                                }

                                if (_settings.ReportRespondentInfo)
                                    sbDetail.AppendLine("   {0,5}       {1,3}   {2,10:F5}", iReplication + 1, iter + 1, dLastTheta);

                                // The descent ends on near-zero theta, convergence or
                                // MaxIterations, whichever comes first.
                                if (dLastTheta < 0.0000000001 || bConverged)
                                    break;
                            }

                            double dCountGood = 0;
                            double dCountBad = 0;
                            // Tau is measured on the best vector, adTestUtils, not on the last
                            // vector tried.
                            ComputeTheta(adTestUtils, out dCountGood, out dCountBad);

                            // Example: 18 good and 2 bad pairs give tau = (18 − 2) / 20 = 0.8.
                            // Pairs whose utility difference is exactly zero count as good.
                            double dTau = (dCountGood - dCountBad) / (dCountGood + dCountBad);

                            // A replication with positive tau is weighted by its tau. Others get
                            // the token weight 0.0001, so dTauSum stays above zero.
                            if (dTau > 0)
                            {
                                for (int i = 0; i < _numVariables; i++)
                                    adRespondentUtils[i] += adTestUtils[i] * dTau;
                                dTauSum += dTau;
                                dTauSumSq += dTau * dTau;
                            }
                            else
                            {
                                for (int i = 0; i < _numVariables; i++)
                                    adRespondentUtils[i] += adTestUtils[i] * 0.0001;
                                dTauSum += 0.0001;
                                dTauSumSq += 0.00000001;
                            }

                            if (_settings.ReportRespondentInfo)
                                sbDetail.AppendLine("Final Tau = {0}", dTau);

                        }
                    }
                    catch (OperationResultException)
                    {
                        // Reached when ComputeTheta finds fewer informative pairs than included
                        // part-worth levels. The respondent gets a zero vector and fit 0, adds no
                        // tau, and is not counted as computed.
                        sbOutput.AppendLine("**Warning:  There are not enough tasks to compute utilities for respondent {0}.", _currentRespondent.ID);
                        _utilities.Set(respidx, 0, new double[_numExpandedVariables]);
                        // The ID is still recorded, so GetUtilities works for skipped respondents
                        // too.
                        _respids[respidx] = _provider.GetRespondentID(respidx);
                        continue;
                    }

                    // The fit is the tau-weighted mean of the replication taus. Example: taus 0.8
                    // and 0.6 give (0.64 + 0.36) / 1.4 ≈ 0.714.
                    double dFit = dTauSumSq / dTauSum;
                    taus.Add(dFit);
                    // Dividing by dTauSum turns the weighted sum into a weighted average of the
                    // replication vectors.
                    for (int i = 0; i < _numVariables; i++)
                        adRespondentUtils[i] /= dTauSum;

                    // The order matters. Expansion produces one slot per reported level, and
                    // zeroing empty attributes must happen before extrapolation and range scaling
                    // read those slots.
                    double[] ex = Expand(adRespondentUtils);
                    double[] nomis = ZeroMissingAttributes(ex);

                    double[] adFinalUtils;
                    // With extrapolation, the ranges used for scaling include the extrapolated
                    // levels. Without it, only the respondent's included levels set the ranges.
                    if (bExtrapolate)
                    {
                        ExtrapolateInferiorValues(ref nomis);
                        adFinalUtils = NormalizeZCD(nomis);
                    }
                    else
                        adFinalUtils = NormalizeZCD_NoMissing(nomis);

                    // Unavailable levels are filled after scaling, so UnavailableUtility is stored
                    // exactly as configured.
                    double[] adUnavailUtils = StuffUnavailableValues(adFinalUtils);

                    _utilities.Set(respidx, dFit, adUnavailUtils);
                    _respids[respidx] = _provider.GetRespondentID(respidx);

                    _numComputedRespondents++;
                }

                // The summary is written only when at least one respondent was computed. taus
                // holds exactly one entry per computed respondent, so the indices below stay in
                // range.
                if (_numComputedRespondents > 0)
                {
                    // An in-place exchange sort puts taus in ascending order before the median is
                    // taken.
                    for (int i = 0; i < _numComputedRespondents - 1; i++)
                        for (int j = i + 1; j < _numComputedRespondents; j++)
                            if (taus[j] < taus[i])
                            {
                                double dTempTau = taus[j];
                                taus[j] = taus[i];
                                taus[i] = dTempTau;
                            }

                    double dMedTau = 0;
                    // Odd count takes the middle value. For an even count, four sorted taus 0.2,
                    // 0.4, 0.6, 0.9 give (0.4 + 0.6) / 2 = 0.5.
                    if (_numComputedRespondents % 2 == 1)
                        dMedTau = taus[_numComputedRespondents / 2];
                    else
                        dMedTau = (taus[_numComputedRespondents / 2] + taus[(_numComputedRespondents / 2) - 1]) / 2;

                    double dAvgTau = 0;
                    for (int i = 0; i < _numComputedRespondents; i++)
                        dAvgTau += taus[i];
                    dAvgTau /= _numComputedRespondents;

                    sbOutput.AppendLine();
                    sbOutput.AppendLine("The average Tau was {0}.", dAvgTau);
                    sbOutput.AppendLine("The median Tau was {0}.", dMedTau);

                    sbOutput.Append(sbDetail.ToString());
                }

                // Returning this as Utilities means the stored vectors and IDs stay on this
                // instance, read later through GetUtilities.
                AcbcMonotoneRegressionResults results = new AcbcMonotoneRegressionResults()
                {
                    Utilities = this,
                    Results = sbOutput.ToString()
                };

                return new OperationResult<AcbcMonotoneRegressionResults>(OperationResultStatus.Success, null, results);
            }
            catch (OperationCanceledException)
            {
                return new OperationResult<AcbcMonotoneRegressionResults>(OperationResultStatus.Canceled, null, null);
            }
            catch (OperationResultException ex)
            {
                return new OperationResult<AcbcMonotoneRegressionResults>(ex.Result, ex.Message, null);
            }
            catch (Exception ex)
            {
                return new OperationResult<AcbcMonotoneRegressionResults>(OperationResultStatus.Failure, ex.Message, null);
            }
            finally
            {
                // The reader is closed and cleared whether estimation succeeds, is canceled or
                // fails.
                if (_provider != null)
                {
                    _provider.Close();
                    _provider = null;
                }
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Opens the build file and derives every size the other methods rely on. _numVariables is
        /// the length of the estimated vector and _numExpandedVariables the length of each stored
        /// utility vector. It also seeds the random generator and creates the constraint algorithm
        /// and results store.
        /// </summary>
        private void Initialize()
        {
            _provider = AcbcBuildFileReader.Open(_buildFile);

            _attributeModel = new AttributeModel();
            // ReadProjectData fills the attribute model, one omission option per attribute, the
            // screener flag and the summed-attribute index. _summedAttribute keeps −1 unless this
            // call changes it.
            _provider.ReadProjectData(ref _attributeModel, ref _omissions, ref _screenerParameter, ref _summedAttribute);

            _numAttributes = _attributeModel.Count;
            _numLevels = new int[_attributeModel.Count];
            for (int i = 0; i < _attributeModel.Count; i++)
                _numLevels[i] = _attributeModel[i].Count;

            RespondentCount = _provider.NumRespondents;

            _numVariables = 0;
            _numExpandedVariables = 0;

            // A part-worth attribute adds one variable per level. A linear or log-linear attribute
            // adds one coefficient, expanded to one slot per level only if it is the summed
            // attribute. Excluded attributes match no case and add nothing.
            for (int i = 0; i < _numAttributes; i++)
                switch (_attributeModel.AttributeCodingMethods[i])
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:
                        _numVariables += _numLevels[i];
                        _numExpandedVariables += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:
                        _numVariables++;
                        // Example: a 5-level linear attribute adds 1 variable, and 5 expanded
                        // slots if it is the summed attribute, otherwise 1.
                        _numExpandedVariables += (i == _summedAttribute) ? _numLevels[i] : 1;
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.UserSpecified:
                        throw new Exception("This feature is not available.");
                }

            // The screener parameter takes one extra slot at the end of both vectors. Expand
            // copies it from the last estimated position.
            if (_screenerParameter)
            {
                _numVariables++;
                _numExpandedVariables++;
            }

            // A seed of 0 is replaced by a time-based value from 1 to 10000, so runs with seed 0
            // are not repeatable. Any other seed repeats the same random starts.
            int nSeed = _settings.RandomSeed;
            // If seed is 0, seed based on date/time
            if (nSeed == 0) nSeed = Convert.ToInt32(DateTime.Now.Ticks % 10000) + 1;
            _rand.Seed(nSeed);

            _constraints = DummyFullConstraintAlgorithm.CreateConstraintAlgorithm(_attributeModel);

            _utilities = RespondentUtilitiesFactory.Create(RespondentCount, _numExpandedVariables);
        }

        /// <summary>
        /// Builds a random start in variable space. Included part-worth levels, each linear or
        /// log-linear coefficient and the screener each get a small draw bounded by 0.1. Part-worth
        /// levels not included keep the value Initialize gives them.
        /// </summary>
        private void GetRandomStart(ref double[] adUtilities)
        {
            adUtilities.Initialize(0);

            double dMax = 0.1;

            // thresholdIndex walks the variable vector and levelIndex walks IncludedLevels. They
            // advance differently for linear attributes, which take one variable but several
            // levels.
            int thresholdIndex = 0;
            int levelIndex = 0;
            for (int variableIndex = 0; variableIndex < _numAttributes; variableIndex++)
            {
                BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[variableIndex];

                switch (codingMethod)
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:

                        // Do nothing...

                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:

                        for (int i = 0; i < _numLevels[variableIndex]; i++)
                            if (_currentRespondent.IncludedLevels[levelIndex + i])
                                adUtilities[thresholdIndex + i] = _rand.NextDouble(dMax);

                        thresholdIndex += _numLevels[variableIndex];
                        levelIndex += _numLevels[variableIndex];

                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:

                        adUtilities[thresholdIndex++] = _rand.NextDouble(dMax);
                        levelIndex += _numLevels[variableIndex];
                        break;
                    default:
                        throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
                }
            }

            if (_screenerParameter)
                adUtilities[thresholdIndex++] = _rand.NextDouble(dMax);
        }

        /// <summary>
        /// Convenience overload for callers that only need theta.
        /// </summary>
        private double ComputeTheta(double[] adUtilities)
        {
            double dCountGood = 0;
            double dCountBad = 0;
            return ComputeTheta(adUtilities, out dCountGood, out dCountBad);
        }

        /// <summary>
        /// Returns theta, the share of bad-pair weight: the sum of weights over bad pairs divided
        /// by the sum over all informative pairs. The weight is the squared utility difference with
        /// UseQuadraticFit and the absolute difference otherwise. Example, absolute mode with
        /// differences 2, −1 (bad) and 0.5: theta = 1 / 3.5 ≈ 0.286.
        /// </summary>
        private double ComputeTheta(double[] adUtilities, out double dCountGood, out double dCountBad)
        {
            dCountGood = 0;
            dCountBad = 0;

            double dSum1 = 0;
            // Starting the denominator at double.Epsilon avoids 0/0 when every utility difference
            // is zero. Theta is then 0.
            double dSum2 = double.Epsilon;

            // Only rows within the same task are compared, and each unordered pair is visited once
            // (i < j).
            foreach (AcbcBuildRespondent.Task task in _currentRespondent.Tasks)
                for (int i = 0, count = task.X.RowCount(); i < count - 1; i++)
                    for (int j = i + 1; j < count; j++)
                    {
                        // Pairs with equal response values carry no ordering information and are
                        // skipped, so they count neither as good nor as bad.
                        double dDY = task.Y[i] - task.Y[j];
                        if (dDY == 0)
                            continue;

                        double dUtilDiff = 0;
                        for (int k = 0; k < _numVariables; k++)
                            dUtilDiff += adUtilities[k] * (task.X[i][k] - task.X[j][k]);

                        // Bad means the utility difference and the response difference have
                        // opposite signs. A zero utility difference is not bad.
                        bool bBad = (dDY * dUtilDiff < 0) ? true : false;

                        if (bBad)
                            dCountBad++;
                        else
                            dCountGood++;

                        if (_settings.UseQuadraticFit)
                        {
                            dSum2 += dUtilDiff * dUtilDiff;

                            if (bBad)
                                dSum1 += dUtilDiff * dUtilDiff;
                        }
                        else
                        {
                            dSum2 += Math.Abs(dUtilDiff);

                            if (bBad)
                                dSum1 += Math.Abs(dUtilDiff);
                        }
                    }

            // This check runs after the full count, so every call, including the first at a
            // replication's start, throws when the respondent has fewer informative pairs than
            // included part-worth levels. Estimate's inner catch relies on this.
            if ((dCountGood + dCountBad) < _totalIncludedVariables)
                throw new OperationResultException("There are not enough data to estimate utilities.", OperationResultStatus.Canceled);

            return dSum1 / dSum2;
        }

        /// <summary>
        /// Fills adGradient with the direction that raises theta, so Estimate subtracts it. For
        /// each pair, −theta·d·ΔX is added, plus d·ΔX when the pair is bad. d is the utility
        /// difference in quadratic mode and its sign otherwise. This is the numerator of the
        /// derivative of a ratio, scaled by the normalizer below.
        /// </summary>
        private void ComputeGradient(double dTheta, double[] adUtilities, ref double[] adGradient)
        {
            // Both buffers are reset because the loop only adds into them.
            adGradient.Initialize(0);
            _computeGradientHelpers.DeltaX.Initialize(0);

            // The tiny start keeps the final division finite when no pair is informative.
            double dNumPairs = 1e-10;

            foreach (AcbcBuildRespondent.Task task in _currentRespondent.Tasks)
                for (int i = 0, count = task.X.RowCount(); i < count - 1; i++)
                    for (int j = i + 1; j < count; j++)
                    {
                        double dDY = task.Y[i] - task.Y[j];
                        if (dDY == 0)
                            continue;

                        // The row difference is kept in DeltaX so it can be reused in the two
                        // update loops below without recomputing it.
                        double dUtilDiff = 0;
                        for (int var = 0; var < _numVariables; var++)
                        {
                            _computeGradientHelpers.DeltaX[var] = task.X[i][var] - task.X[j][var];
                            dUtilDiff += adUtilities[var] * _computeGradientHelpers.DeltaX[var];
                        }

                        if (_settings.UseQuadraticFit)
                        {
                            // In quadratic mode the normalizer is the sum of squared differences,
                            // the same quantity as theta's denominator.
                            dNumPairs += dUtilDiff * dUtilDiff;
                        }
                        else
                        {
                            // In absolute mode the difference is replaced by its sign, which is
                            // the derivative of |d|, and the normalizer counts the pairs. A zero
                            // difference adds nothing to the gradient.
                            if (dUtilDiff < 0)
                                dUtilDiff = -1;
                            else if (dUtilDiff > 0)
                                dUtilDiff = 1;
                            dNumPairs += 1;
                        }

                        for (int k = 0; k < _numVariables; k++)
                            adGradient[k] -= dTheta * dUtilDiff * _computeGradientHelpers.DeltaX[k];

                        // The sign test gives the same result as ComputeTheta's test because
                        // replacing d by its sign keeps its sign.
                        if (dDY * dUtilDiff < 0)       // Bad pair
                            for (int k = 0; k < _numVariables; k++)
                                adGradient[k] += dUtilDiff * _computeGradientHelpers.DeltaX[k];
                    }

            // GradientScaleFactor sets the step size. A larger factor shrinks every gradient step
            // taken in Estimate.
            dNumPairs *= _settings.GradientScaleFactor;
            for (int i = 0; i < _numVariables; i++)
                adGradient[i] /= dNumPairs;
        }

        /// <summary>
        /// Makes each part-worth attribute's included levels average zero. Levels not included and
        /// single linear or log-linear coefficients are left as they are, as is the screener.
        /// Example: included levels 0.3, 0.1, 0.2 become 0.1, −0.1, 0.
        /// </summary>
        private void Center_NoMissing(ref double[] adUtilities)
        {
            int respIndex = 0;
            int respLevelIndex = 0;

            for (int i = 0; i < _numAttributes; i++)
            {
                BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[i];

                switch (codingMethod)
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:
                        
                        // Do nothing...

                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:

                        int nIncludedLevels = 0;
                        double dOneIncludedLevelSum = 0;
                        for (int j = 0; j < _numLevels[i]; j++)
                            if (_currentRespondent.IncludedLevels[respLevelIndex + j])
                            {
                                dOneIncludedLevelSum += adUtilities[respIndex + j];
                                nIncludedLevels++;
                            }

                        // An attribute with no included levels is skipped without dividing by
                        // zero, because the subtraction loop below then touches nothing.
                        if (nIncludedLevels > 0)
                            dOneIncludedLevelSum /= nIncludedLevels;

                        for (int j = 0; j < _numLevels[i]; j++)
                            if (_currentRespondent.IncludedLevels[respLevelIndex + j])
                                adUtilities[respIndex + j] -= dOneIncludedLevelSum;

                        respIndex += _numLevels[i];
                        respLevelIndex += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:

                        respIndex++;
                        respLevelIndex += _numLevels[i];
                        break;
                    default:
                        throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
                }
            }
        }

        /// <summary>
        /// Divides the whole variable vector by its Euclidean length, measured over included
        /// part-worth levels and non-summed linear or log-linear coefficients. Example: included
        /// 0.3 and −0.3 plus one linear 0.4 give sqrt(0.34) ≈ 0.583. Every entry, including the
        /// summed coefficient and the screener, is divided by it.
        /// </summary>
        private void Normalize_NoMissing(ref double[] adUtilities)
        {
            // The 1e-10 seed keeps the divisor above zero when all counted entries are zero.
            double dMaxDiff = 1e-10;

            int respIndex = 0;
            int attIndex = 0;

            for (int i = 0; i < _numAttributes; i++)
            {
                BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[i];

                switch (codingMethod)
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:

                        // Do nothing...

                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:

                        for (int j = 0; j < _numLevels[i]; j++)
                        {
                            if (_currentRespondent.IncludedLevels[attIndex])
                                dMaxDiff += adUtilities[respIndex] * adUtilities[respIndex];
                            respIndex++;
                            attIndex++;
                        }
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:
                        // The summed attribute's coefficient is left out of the length but still
                        // divided below.
                        if (i != _summedAttribute)
                            dMaxDiff += adUtilities[respIndex] * adUtilities[respIndex];
                        respIndex++;
                        attIndex += _numLevels[i];
                        break;
                    default:
                        throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
                }
            }

            dMaxDiff = Math.Sqrt(dMaxDiff);
            for (int i = 0; i < _numVariables; i++)
                adUtilities[i] /= dMaxDiff;
        }

        /// <summary>
        /// Maps the estimated variable vector to one value per reported slot. Part-worths are
        /// copied. The summed linear or log-linear attribute becomes its coefficient times each
        /// level's transformed position on a 0–8 scale. A non-summed linear coefficient is rescaled
        /// to the same 0–8 span, and the screener is copied last.
        /// </summary>
        private double[] Expand(double[] adBetas)
        {
            double[] adExp = new double[_numExpandedVariables];

            int k = 0;
            int l = 0;

            for (int i = 0; i < _numAttributes; i++)
            {
                BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[i];

                switch (codingMethod)
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:

                        // Do nothing...

                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:

                        for (int j = 0; j < _numLevels[i]; j++)
                            adExp[l++] = adBetas[k++];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:

                        if (i == _summedAttribute)
                        {
                            for (int j = 0; j < _numLevels[i]; j++)
                            {
                                // Example: levels 10, 30, 50 give transformed positions 0, 4 and
                                // 8, so the middle level's slot is 4 × the coefficient.
                                double dx = TransformLinear(i, _attributeModel[i][j].Value);
                                adExp[l++] = dx * adBetas[k];
                            }
                            k++;
                        }
                        else
                        {
                            double dMin = _attributeModel[i].GetLevelValues(false).Min();
                            double dMax = _attributeModel[i].GetLevelValues(false).Max();
                            // Multiplying by 8 / range puts the coefficient on the 0–8 transformed
                            // scale. Example: levels 10 to 50 give 0.2 × the coefficient.
                            double dRangeMult = 8.0 / (dMax - dMin);
                            adExp[l++] = adBetas[k++] * dRangeMult;
                        }
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:

                        if (i == _summedAttribute)
                        {
                            for (int j = 0; j < _numLevels[i]; j++)
                            {
                                double dx = TransformLogLinear(i, _attributeModel[i][j].Value);
                                adExp[l++] = dx * adBetas[k];
                            }
                            k++;
                        }
                        else
                            adExp[l++] = adBetas[k++];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.UserSpecified:
                        throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
                }
            }

            if (_screenerParameter == true)
                adExp[l++] = adBetas[_numVariables - 1];

            return adExp;
        }

        /// <summary>
        /// Returns a copy in which every part-worth or summed attribute with none of its levels
        /// included has all its slots set to 0. A single linear or log-linear slot is never
        /// changed. The input array is not modified.
        /// </summary>
        private double[] ZeroMissingAttributes(double[] adUtilities)
        {
            double[] adNew = (double[])adUtilities.Clone();

            int respIndex = 0;
            int respLevelIndex = 0;

            for (int i = 0; i < _numAttributes; i++)
            {
                BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[i];

                switch (codingMethod)
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:

                        // Do nothing...

                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:

                        // The scan stops at the first included level, since one is enough to keep
                        // the attribute.
                        bool bAllMissing = true;
                        for (int j = 0; j < _numLevels[i] && bAllMissing; j++)
                            if (_currentRespondent.IncludedLevels[respLevelIndex + j])
                                bAllMissing = false;

                        if (bAllMissing)
                            for (int j = 0; j < _numLevels[i]; j++)
                                adNew[respIndex + j] = 0;

                        respIndex += _numLevels[i];
                        respLevelIndex += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:

                        if (i == _summedAttribute)
                        {
                            bool bAllAttMissing = true;
                            for (int j = 0; j < _numLevels[i] && bAllAttMissing; j++)
                                if (_currentRespondent.IncludedLevels[respLevelIndex + j])
                                    bAllAttMissing = false;

                            if (bAllAttMissing)
                                for (int j = 0; j < _numLevels[i]; j++)
                                {
                                    adNew[respIndex + j] = 0;
                                }

                            respIndex += _numLevels[i];
                            respLevelIndex += _numLevels[i];
                        }
                        else
                        {
                            // A non-summed coefficient takes one expanded slot but spans all its
                            // levels in IncludedLevels, so the two indices advance by different
                            // amounts.
                            respIndex++;
                            respLevelIndex += _numLevels[i];
                        }
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.UserSpecified:
                        throw new Exception("This feature is not available.");
                }
            }

            return adNew;
        }

        /// <summary>
        /// Fills omitted worst levels with a value below each attribute's observed minimum, then
        /// re-centers. Pass one finds each attribute's min and max over included levels, or the 0–8
        /// transformed ends times |coefficient| for a non-summed linear or log-linear attribute.
        /// Pass two writes the extrapolated value into levels not included, and pass three
        /// re-centers.
        /// </summary>
        private void ExtrapolateInferiorValues(ref double[] adUtilities)
        {
            // Returns when no attribute uses the worst-levels-omitted option, leaving the vector
            // unchanged.
            if ((_omissions.Where(o => o == AcbcOmittedLevelOption.WorstLevelsOmitted).Count() == 0))
                return;

            // Reset for each respondent, so an attribute with no included levels, or an excluded
            // one, keeps min = max = 0.
            _extrapolateHelpers.UnaccExtrap.Initialize(0);
            _extrapolateHelpers.Min.Initialize(0);
            _extrapolateHelpers.Max.Initialize(0);

            // j walks the expanded utility slots and k walks IncludedLevels, the same pairing as
            // in the earlier helpers.
            int j = 0;
            int k = 0;

            for (int i = 0; i < _numAttributes; i++)
            {
                BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[i];

                switch (codingMethod)
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:

                        // Do nothing...

                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:

                        // The first included level sets both min and max, so a negative-only or
                        // positive-only attribute is not biased by the zero reset.
                        bool bFirstMM = false;
                        for (int l = 0; l < _numLevels[i]; l++)
                        {
                            double dVal = adUtilities[j + l];

                            if (_currentRespondent.IncludedLevels[k + l])
                            {
                                if (bFirstMM == false)
                                {
                                    _extrapolateHelpers.Min[i] = _extrapolateHelpers.Max[i] = dVal;
                                    bFirstMM = true;
                                }
                                else
                                {
                                    _extrapolateHelpers.Min[i] = Math.Min(_extrapolateHelpers.Min[i], dVal);
                                    _extrapolateHelpers.Max[i] = Math.Max(_extrapolateHelpers.Max[i], dVal);
                                }
                            }
                        }
                        j += _numLevels[i];
                        k += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:

                        if (i == _summedAttribute)
                        {
                            bool bFirstMin = false;
                            for (int l = 0; l < _numLevels[i]; l++)
                            {
                                double dVal = adUtilities[j + l];

                                if (_currentRespondent.IncludedLevels[k + l])
                                {
                                    if (bFirstMin == false)
                                    {
                                        _extrapolateHelpers.Min[i] = _extrapolateHelpers.Max[i] = dVal;
                                        bFirstMin = true;
                                    }
                                    else
                                    {
                                        _extrapolateHelpers.Min[i] = Math.Min(_extrapolateHelpers.Min[i], dVal);
                                        _extrapolateHelpers.Max[i] = Math.Max(_extrapolateHelpers.Max[i], dVal);
                                    }
                                }
                            }
                            j += _numLevels[i];
                        }
                        else
                        {
                            // The transformed ends are 0 and 8, so this gives min 0 and max 8 ×
                            // |slot value|.
                            _extrapolateHelpers.Min[i] = TransformLinear(i, _extrapolateHelpers.MinLevelValues[i]) * Math.Abs(adUtilities[j]);
                            _extrapolateHelpers.Max[i] = TransformLinear(i, _extrapolateHelpers.MaxLevelValues[i]) * Math.Abs(adUtilities[j]);
                            j++;
                        }

                        k += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:

                        if (i == _summedAttribute)
                        {
                            bool bFirstMin = false;
                            for (int l = 0; l < _numLevels[i]; l++)
                            {
                                double dVal = adUtilities[j + l];

                                if (_currentRespondent.IncludedLevels[k + l])
                                {
                                    if (bFirstMin == false)
                                    {
                                        _extrapolateHelpers.Min[i] = _extrapolateHelpers.Max[i] = dVal;
                                        bFirstMin = true;
                                    }
                                    else
                                    {
                                        _extrapolateHelpers.Min[i] = Math.Min(_extrapolateHelpers.Min[i], dVal);
                                        _extrapolateHelpers.Max[i] = Math.Max(_extrapolateHelpers.Max[i], dVal);
                                    }
                                }
                            }
                            j += _numLevels[i];
                        }
                        else
                        {
                            _extrapolateHelpers.Min[i] = TransformLogLinear(i, _extrapolateHelpers.MinLevelValues[i]) * Math.Abs(adUtilities[j]);
                            _extrapolateHelpers.Max[i] = TransformLogLinear(i, _extrapolateHelpers.MaxLevelValues[i]) * Math.Abs(adUtilities[j]);
                            j++;
                        }
                        k += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.UserSpecified:
                        throw new Exception("This feature is not available.");
                }
            }

            double dSumR = 0;
            int dCountR = 0;
            // dSumR becomes the mean attribute range. Example: ranges 2 and 4 give 3.
            for (int i = 0; i < _numAttributes; i++)
            {
                // Attributes whose min and max are both zero are left out of the average range.
                if (_extrapolateHelpers.Max[i] != 0 || _extrapolateHelpers.Min[i] != 0)
                {
                    dSumR += (_extrapolateHelpers.Max[i] - _extrapolateHelpers.Min[i]);
                    dCountR++;
                }
            }

            if (dCountR > 0)
                dSumR /= dCountR;

            // Each attribute's extrapolated value lies below its own minimum by the mean range
            // times InferiorExtrapPct. Example: Min −1, mean range 3 and percent 0.2 give −1.6.
            // Values are computed for all attributes but written only where the option is set.
            for (int i = 0; i < _numAttributes; i++)
                _extrapolateHelpers.UnaccExtrap[i] = _extrapolateHelpers.Min[i] - (dSumR * (_settings.InferiorExtrapPct));

            j = 0;
            k = 0;

            for (int i = 0; i < _numAttributes; i++)
            {
                BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[i];

                switch (codingMethod)
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:

                        // Do nothing...

                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:

                        bool bAllAttMissing = true;
                        for (int l = 0; l < _numLevels[i] && bAllAttMissing; l++)
                            if (_currentRespondent.IncludedLevels[k + l])
                                bAllAttMissing = false;

                        // Only attributes using the worst-levels-omitted option that still have an
                        // included level are filled. Fully missing attributes keep the zeros set
                        // earlier.
                        if (bAllAttMissing == false && _omissions[i] == AcbcOmittedLevelOption.WorstLevelsOmitted)
                        {
                            for (int l = 0; l < _numLevels[i]; l++)
                                if (_currentRespondent.IncludedLevels[k + l] == false)
                                    adUtilities[j + l] = _extrapolateHelpers.UnaccExtrap[i];
                        }

                        j += _numLevels[i];
                        k += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:

                        if (i == _summedAttribute)
                        {
                            bAllAttMissing = true;
                            for (int l = 0; l < _numLevels[i] && bAllAttMissing; l++)
                                if (_currentRespondent.IncludedLevels[k + l])
                                    bAllAttMissing = false;

                            if (bAllAttMissing == false && _omissions[i] == AcbcOmittedLevelOption.WorstLevelsOmitted)
                            {
                                for (int l = 0; l < _numLevels[i]; l++)
                                    if (_currentRespondent.IncludedLevels[k + l] == false)
                                        adUtilities[j + l] = _extrapolateHelpers.UnaccExtrap[i];
                            }

                            j += _numLevels[i];
                        }
                        else
                        {
                            j++;
                        }

                        k += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.UserSpecified:
                        throw new Exception("This feature is not available.");
                }
            }

            // Pass three: the extrapolated entries shift each attribute's mean, so every
            // part-worth and summed attribute is re-centered over all its levels. Non-summed
            // coefficients are skipped.
            j = 0;
            for (int i = 0; i < _numAttributes; i++)
            {
                BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[i];

                switch (codingMethod)
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:

                        // Do nothing...

                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:

                        double dCurSum = 0;
                        for (int l = 0; l < _numLevels[i]; l++)
                            dCurSum += adUtilities[j + l];
                        // The mean here is over all levels, included or not, unlike
                        // Center_NoMissing.
                        dCurSum /= _numLevels[i];

                        for (int l = 0; l < _numLevels[i]; l++)
                            adUtilities[j + l] -= dCurSum;
                        j += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:

                        if (i == _summedAttribute)
                        {
                            dCurSum = 0;
                            for (int l = 0; l < _numLevels[i]; l++)
                                dCurSum += adUtilities[j + l];
                            dCurSum /= _numLevels[i];
                            for (int l = 0; l < _numLevels[i]; l++)
                                adUtilities[j + l] -= dCurSum;
                            j += _numLevels[i];
                        }
                        else
                        {
                            j++;
                        }
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.UserSpecified:
                        throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
                }
            }
        }

        /// <summary>
        /// Returns a rescaled copy in which the attribute ranges, measured over all levels
        /// including extrapolated ones, average 2. A non-summed linear or log-linear attribute
        /// contributes 8 × |slot value|. The screener slot is scaled by the same factor.
        /// </summary>
        private double[] NormalizeZCD(double[] adUtilities)
        {
            double[] adNew = (double[])adUtilities.Clone();

            double dSum = 0;
            int nCount = 0;
            int j = 0;
            int k = 0;

            for (int i = 0; i < _numAttributes; i++)
            {
                BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[i];

                switch (codingMethod)
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:

                        // Do nothing...

                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:

                        // The range is taken over every level, so extrapolated values widen it.
                        double dMin = adNew[j];
                        double dMax = adNew[j];
                        for (int l = 0; l < _numLevels[i]; l++)
                        {
                            dMin = Math.Min(dMin, adNew[j + l]);
                            dMax = Math.Max(dMax, adNew[j + l]);
                        }
                        dSum += (dMax - dMin);
                        nCount++;
                        j += _numLevels[i];
                        k += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:

                        if (i == _summedAttribute)
                        {
                            double dLevelMin = adNew[j];
                            double dLevelMax = adNew[j];
                            for (int l = 0; l < _numLevels[i]; l++)
                            {
                                dLevelMin = Math.Min(dLevelMin, adNew[j + l]);
                                dLevelMax = Math.Max(dLevelMax, adNew[j + l]);
                            }
                            dSum += (dLevelMax - dLevelMin);
                            nCount++;
                            j += _numLevels[i];
                        }
                        else
                        {
                            double dLevelMin = TransformLinear(i, _attributeModel[i].GetLevelValues(false).Min()) * Math.Abs(adNew[j]);
                            double dLevelMax = TransformLinear(i, _attributeModel[i].GetLevelValues(false).Max()) * Math.Abs(adNew[j]);
                            dSum += (dLevelMax - dLevelMin);
                            nCount++;
                            j++;
                        }

                        k += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:

                        if (i == _summedAttribute)
                        {
                            double dLevelMin = adNew[j];
                            double dLevelMax = adNew[j];
                            for (int l = 0; l < _numLevels[i]; l++)
                            {
                                dLevelMin = Math.Min(dLevelMin, adNew[j + l]);
                                dLevelMax = Math.Max(dLevelMax, adNew[j + l]);
                            }
                            dSum += (dLevelMax - dLevelMin);
                            nCount++;
                            j += _numLevels[i];
                        }
                        else
                        {
                            double dLevelMin = TransformLogLinear(i, _attributeModel[i].GetLevelValues(false).Min()) * Math.Abs(adNew[j]);
                            double dLevelMax = TransformLogLinear(i, _attributeModel[i].GetLevelValues(false).Max()) * Math.Abs(adNew[j]);
                            dSum += (dLevelMax - dLevelMin);
                            nCount++;
                            j++;
                        }

                        k += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.UserSpecified:
                        throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
                }
            }

            // The factor is 2 × count / total range. Example: ranges 1, 1 and 2 give 6 / 4 = 1.5,
            // producing 1.5, 1.5 and 3, which average 2. A zero total range leaves the values
            // unchanged.
            if (dSum != 0)
                for (int i = 0; i < _numExpandedVariables; i++)
                    adNew[i] *= 2.0 * nCount / dSum;

            return adNew;
        }

        /// <summary>
        /// Same rescaling to an average range of 2, but part-worth and summed attribute ranges use
        /// only the respondent's included levels. It is used when no extrapolation took place.
        /// </summary>
        private double[] NormalizeZCD_NoMissing(double[] adUtilities)
        {
            double[] adNew = (double[])adUtilities.Clone();

            double dSum = 0.0;
            int nCount = 0;
            int j = 0;
            int k = 0;
            int l = 0;

            for (int i = 0; i < _numAttributes; i++)
            {
                BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[i];

                switch (codingMethod)
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:

                        // Do nothing...

                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:

                        // Levels not included are skipped, so only observed levels count toward
                        // the range.
                        double dMin = adNew[j];
                        double dMax = adNew[j];
                        for (int m = 0; m < _numLevels[i]; m++)
                            if (_currentRespondent.IncludedLevels[l + m])
                            {
                                dMin = Math.Min(dMin, adNew[j + m]);
                                dMax = Math.Max(dMax, adNew[j + m]);
                            }
                        dSum += (dMax - dMin);
                        nCount++;
                        j += _numLevels[i];
                        k += _numLevels[i];
                        l += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:

                        if (i == _summedAttribute)
                        {
                            double dLevelMin = adNew[j];
                            double dLevelMax = adNew[j];
                            for (int m = 0; m < _numLevels[i]; m++)
                                if (_currentRespondent.IncludedLevels[l + m])
                                {
                                    dLevelMin = Math.Min(dLevelMin, adNew[j + m]);
                                    dLevelMax = Math.Max(dLevelMax, adNew[j + m]);
                                }
                            dSum += (dLevelMax - dLevelMin);
                            j += _numLevels[i];
                        }
                        else
                        {
                            double dLevelMin = TransformLinear(i, _attributeModel[i].GetLevelValues(false).Min()) * Math.Abs(adNew[j]);
                            double dLevelMax = TransformLinear(i, _attributeModel[i].GetLevelValues(false).Max()) * Math.Abs(adNew[j]);
                            dSum += (dLevelMax - dLevelMin);
                            j++;
                        }
                        // Every linear or log-linear attribute counts once toward nCount, whether
                        // or not it is summed.
                        nCount++;
                        k += _numLevels[i];
                        l += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:

                        if (i == _summedAttribute)
                        {
                            double dLevelMin = adNew[j];
                            double dLevelMax = adNew[j];
                            for (int m = 0; m < _numLevels[i]; m++)
                                if (_currentRespondent.IncludedLevels[l + m])
                                {
                                    dLevelMin = Math.Min(dLevelMin, adNew[j + m]);
                                    dLevelMax = Math.Max(dLevelMax, adNew[j + m]);
                                }
                            dSum += (dLevelMax - dLevelMin);
                            j += _numLevels[i];
                        }
                        else
                        {
                            double dLevelMin = TransformLogLinear(i, _attributeModel[i].GetLevelValues(false).Min()) * Math.Abs(adNew[j]);
                            double dLevelMax = TransformLogLinear(i, _attributeModel[i].GetLevelValues(false).Max()) * Math.Abs(adNew[j]);
                            dSum += (dLevelMax - dLevelMin);
                            j++;
                        }
                        nCount++;
                        k += _numLevels[i];
                        l += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.UserSpecified:
                        throw new Exception("Monotone Regression does not allow Piecewise or User Specified codings.");
                }
            }

            if (dSum != 0)
                for (int i = 0; i < _numExpandedVariables; i++)
                    adNew[i] *= 2.0 * nCount / dSum;

            return adNew;
        }

        /// <summary>
        /// Returns a copy in which levels not included for attributes using the not-available
        /// option are set to UnavailableUtility. It runs after scaling, so the configured value is
        /// stored as is. With no such attribute, the copy is returned unchanged.
        /// </summary>
        private double[] StuffUnavailableValues(double[] adUtilities)
        {
            double[] adNew = (double[])adUtilities.Clone();

            if (_omissions.Count(o => o == AcbcOmittedLevelOption.NotAvailableOmitted) == 0)
                return adNew;

            int j = 0;
            int k = 0;

            for (int i = 0; i < _numAttributes; i++)
            {
                BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod codingMethod = _attributeModel.AttributeCodingMethods[i];

                switch (codingMethod)
                {
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded:

                        // Do nothing...

                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth:

                        bool bAllAttMissing = true;
                        for (int l = 0; l < _numLevels[i] && bAllAttMissing; l++)
                            if (_currentRespondent.IncludedLevels[k + l])
                                bAllAttMissing = false;
                        // For part-worths, an attribute with no included levels is left at its
                        // zeros rather than filled.
                        if (bAllAttMissing == false && _omissions[i] == AcbcOmittedLevelOption.NotAvailableOmitted)
                        {
                            for (int l = 0; l < _numLevels[i]; l++)
                                if (_currentRespondent.IncludedLevels[k + l] == false)
                                    adNew[j + l] = _settings.UnavailableUtility;
                        }

                        j += _numLevels[i];
                        k += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Linear:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.LogLinear:
                        // The summed attribute's levels are filled without the all-missing check
                        // applied to part-worths, so an attribute with every level excluded gets
                        // every slot set.
                        if (i == _summedAttribute)
                        {
                            for (int l = 0; l < _numLevels[i]; l++)
                                if (_omissions[i] == AcbcOmittedLevelOption.NotAvailableOmitted && _currentRespondent.IncludedLevels[k + l] == false)
                                    adNew[j + l] = _settings.UnavailableUtility;
                            j += _numLevels[i];
                        }
                        else
                        {
                            j++;
                        }
                        k += _numLevels[i];
                        break;
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise:
                    case BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.UserSpecified:
                        throw new Exception("This feature is not available.");
                }
            }

            return adNew;
        }

        /// <summary>
        /// Maps a level value onto a 0–8 scale between the attribute's smallest and largest level
        /// values. Example: levels 100, 200, 300 give 200 → 4.
        /// </summary>
        private double TransformLinear(int att, double value)
        {
            double dMin = _attributeModel[att].GetLevelValues(false).Min();
            double dMax = _attributeModel[att].GetLevelValues(false).Max();
            return 8.0 * (value - dMin) / (dMax - dMin);
        }

        /// <summary>
        /// Maps a level value onto a 0–8 scale by natural logarithms between the smallest and
        /// largest level values. Example: levels 1, 10, 100 give 10 → 4.
        /// </summary>
        private double TransformLogLinear(int att, double value)
        {
            double dMin = _attributeModel[att].GetLevelValues(false).Min();
            double dMax = _attributeModel[att].GetLevelValues(false).Max();
            // Values below the smallest level, non-positive values and negative ends throw, ending
            // the estimation as a Failure.
            if (value < dMin)
                throw new Exception("A value specified for a Math.Log-linear attribute is out of range.");
            if (value <= 0 || dMin < 0 || dMax < 0)
                throw new Exception("A value specified for a Math.Log-linear attribute is less than or equal to zero, which cannot be evaluated.");
            double logMin = Math.Log(dMin);
            double logMax = Math.Log(dMax);
            double logVal = Math.Log(value);
            return 8.0 * (logVal - logMin) / (logMax - logMin);
        }
        #endregion

        /// <summary>
        /// Set by Initialize from the build file, so it is 0 until Estimate has run.
        /// </summary>
        public int RespondentCount { get; private set; }

        /// <summary>
        /// Reads the stored ID, fit and utility vector of respondent idx. It relies on Estimate
        /// having recorded an ID for every index, and otherwise the dictionary lookup throws.
        /// Skipped respondents return fit 0 and a zero vector.
        /// </summary>
        public void GetUtilities(int idx, out string id, out double fit, out double[] utilities)
        {
            id = _respids[idx];
            // Defaults are set before the store fills them by reference.
            fit = -1;
            utilities = new double[_numExpandedVariables];
            _utilities.Get(idx, ref fit, ref utilities);
        }

        /// <summary>
        /// Holds the row-difference buffer reused by every ComputeGradient call, so pairs do not
        /// allocate.
        /// </summary>
        private class ComputeGradientHelpers
        {
            public double[] DeltaX { get; set; }
        }
        /// <summary>
        /// Per-attribute buffers for ExtrapolateInferiorValues. The level-value ends are filled
        /// once in Estimate, and the other arrays are reset per respondent.
        /// </summary>
        private class ExtrapolateHelpers
        {
            public double[] UnaccExtrap { get; set; }
            public double[] Min { get; set; }
            public double[] Max { get; set; }
            public double[] MinLevelValues { get; set; }
            public double[] MaxLevelValues { get; set; }
        }
        #region Member Variables
        private IUniformDistributionSampler _rand = new MTUniformGenerator();
        /// <summary>
        /// Maps each respondent index to its ID, written for computed and skipped respondents
        /// alike.
        /// </summary>
        private Dictionary<int, string> _respids = new Dictionary<int, string>();
        /// <summary>
        /// Index of the attribute whose linear or log-linear coefficient is expanded to one slot
        /// per level. −1 matches no attribute.
        /// </summary>
        private int _summedAttribute = -1;

        private string _buildFile;
        private IAcbcMonotoneRegressionSettings _settings;

        private readonly ComputeGradientHelpers _computeGradientHelpers = new ComputeGradientHelpers();
        private readonly ExtrapolateHelpers _extrapolateHelpers = new ExtrapolateHelpers();

        private DummyFullConstraintAlgorithm _constraints;
        private AcbcBuildFileReader _provider;
        private IRespondentUtilities _utilities;
        private AcbcBuildRespondent _currentRespondent;
        /// <summary>
        /// Counts respondents whose utilities were estimated. The median and average tau are taken
        /// over exactly this many entries.
        /// </summary>
        private int _numComputedRespondents = 0;
        private IAttributeModel _attributeModel;
        /// <summary>
        /// One omission option per attribute, indexed like the attribute model.
        /// </summary>
        private List<AcbcOmittedLevelOption> _omissions;
        private int _numAttributes;
        private int[] _numLevels;
        /// <summary>
        /// Length of the estimated vector: one slot per part-worth level, one per linear or
        /// log-linear attribute, plus the screener.
        /// </summary>
        private int _numVariables;
        /// <summary>
        /// Length of each stored vector. It differs from _numVariables only by the extra level
        /// slots of the summed attribute.
        /// </summary>
        private int _numExpandedVariables;
        /// <summary>
        /// Recomputed per respondent as the number of included part-worth levels. ComputeTheta
        /// requires at least this many informative pairs.
        /// </summary>
        private int _totalIncludedVariables;
        /// <summary>
        /// When set, the last estimated slot is the screener parameter, estimated with the others
        /// and copied to the last expanded slot.
        /// </summary>
        private bool _screenerParameter;
        #endregion
    }
}
