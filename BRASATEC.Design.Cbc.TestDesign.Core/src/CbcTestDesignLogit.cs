/*
 * Builds a single-class aggregate logit result for checking a CBC design, without iterating toward
 * a fit. Estimate sets every utility to zero except an optional none utility chosen to give the
 * configured none share. It then derives the covariance matrix and standard errors at that point.
 * ComputeHessian accumulates the weighted information matrix over every respondent task and
 * returns its inverse, and ComputeCovariances inverts that again to test conditioning.
 * ComputeStandardErrors maps the coded covariances onto the expanded levels, including levels
 * effects coding omits. The variable counts and average weight are instance fields set by
 * Estimate, so the private methods rely on Estimate having filled them first.
 */
using System;
using System.Diagnostics;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Cbc.LatentClass.Core;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Diagnostics.Core;
using BRASATEC.Shared.OperationResult;
using static BRASATEC.Analysis.Conjoint.Core.EffectsCodingHelpers;
using static BRASATEC.Extensions.Core.MatrixExtensions;

namespace BRASATEC.Design.Cbc.TestDesign.Core
{
    /// <summary>
    /// Implements a basic aggregate logit estimation appropriate for CBC Design
    /// </summary>
    internal class CbcTestDesignLogit
    {
        /// <summary>
        /// The provider
        /// </summary>
        private readonly ICbcLatentClassDataProvider _provider;

        /// <summary>
        /// The settings
        /// </summary>
        private readonly CbcTestDesignLCSettings _settings;

        /// <summary>
        /// The final variable count
        /// </summary>
        private int _variableCount;

        /// <summary>
        /// The expanded variable count
        /// </summary>
        private int _expandedVariableCount;

        /// <summary>
        /// Average Respondent Weight
        /// </summary>
        private double _avgRespWeight;

        /// <summary>
        /// Create a new instance of <see cref="CbcTestDesignLogit"/>
        /// </summary>
        /// <param name="provider"></param>
        /// <param name="settings"></param>
        public CbcTestDesignLogit(
            ICbcLatentClassDataProvider provider,
            CbcTestDesignLCSettings settings)
        {
            _provider = provider;
            _settings = settings;
        }

        /// <summary>
        /// Estimate the model
        /// </summary>
        public OperationResult<ICbcLatentClassResults> Estimate()
        {
            try
            {
                // sTime and the DateTime.Now taken when the results are built bracket the whole
                // computation, covariances included.
                var sTime = DateTime.Now;

                // The coded count sizes the utility vector and every covariance matrix, while the
                // expanded count, requested with true, sizes the error vector in
                // ComputeStandardErrors; both include a none parameter whenever any none option is
                // present.
                _variableCount = _provider.AttributeModel.GetCodedParameterCount(
                    _provider.VariableCoding,
                    false,
                    _provider.NoneOption != CbcChoiceTaskNoneOption.NotPresent);

                _expandedVariableCount = _provider.AttributeModel.GetCodedParameterCount(
                    _provider.VariableCoding,
                    true,
                    _provider.NoneOption != CbcChoiceTaskNoneOption.NotPresent);

                // taskCount takes the Y length of the first task found and keeps it, so later
                // tasks are not checked; it stays zero if no respondent has tasks.
                var taskCount = 0;
                var weightSum = 0d;
                for (var j = 0; j < _provider.RespondentCount; j++)
                {
                    var resp = _provider.GetRespondent(j);
                    weightSum += resp.Weight;

                    foreach (var task in resp.Tasks)
                    {
                        if (taskCount == 0)
                            taskCount = task.Y.Length;
                    }
                }
                // The average weight later rescales the information matrix; with no respondents
                // this is 0d/0, which is NaN in double arithmetic.
                _avgRespWeight = weightSum / _provider.RespondentCount;

                // allocate space for utilities
                var illconditioned = false;
                // Every utility stays at zero except the last slot, which this method sets only
                // for a Present or DualResponse none option.
                var utilities = new double[_variableCount];

                if (_provider.NoneOption == CbcChoiceTaskNoneOption.Present)
                {
                    // Solving e^u / (e^u + n - 1) = p for u, with the other n - 1 alternatives at
                    // utility zero, gives this value, where n is taskCount and p the none
                    // percentage. Example: p = 0.15 and n = 4 give ln(0.45 / 0.85), about -0.636.
                    // p must lie strictly between 0 and 1 for a finite result.
                    utilities[utilities.Length - 1] =
                            Math.Log((_settings.NonePercentage * (taskCount - 1)) / (1 - _settings.NonePercentage));
                } else if (_provider.NoneOption == CbcChoiceTaskNoneOption.DualResponse)
                {
                    // Here the none competes against all n alternatives, so e^u / (e^u + n) = p
                    // gives ln(p n / (1 - p)); p = 0.15 and n = 3 also give about -0.636.
                    utilities[utilities.Length - 1] =
                            Math.Log((_settings.NonePercentage * taskCount) / (1 - _settings.NonePercentage));
                }

                // create a solution info
                var solutionsInfo = new CbcLatentClassSolutionInfo
                {
                    GroupCount = 1,
                    Replication = 1,
                    IsRandomSolution = new[] { true },

                    Solutions = new[]
                    {
                        Expand(utilities, _provider.AttributeModel, _provider.NoneOption != CbcChoiceTaskNoneOption.NotPresent)
                    },
                    Covariances = new[]
                    {
                        ComputeCovariances(utilities, out illconditioned)
                    },

                    // we don't need these for CBC design
                    NullLogLikelihood = double.Epsilon,
                    LogLikelihood = double.Epsilon,
                    PctCert = double.Epsilon,
                    AIC = double.Epsilon,
                    CAIC = double.Epsilon,
                    BIC = double.Epsilon,
                    ABIC = double.Epsilon,
                    ChiSq = double.Epsilon,
                    RelChiSq = double.Epsilon,
                }; ;

                // This runs after the initializer because it reads Covariances[0], and by then the
                // out argument has already set illconditioned for the next statement to store.
                solutionsInfo.StandardErrors = new[] { ComputeStandardErrors(solutionsInfo.Covariances[0]) };
                solutionsInfo.IllConditioned = illconditioned;

                return new OperationResult<ICbcLatentClassResults>(
                    OperationResultStatus.Success,
                    null,
                    new CbcLatentClassResults(
                        _provider,
                        _settings,
                        new[] { solutionsInfo },
                        1,
                        double.Epsilon,
                        sTime,
                        DateTime.Now));
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as a Canceled status with no results rather than as a
                // failure.
                return new OperationResult<ICbcLatentClassResults>(
                    OperationResultStatus.Canceled,
                    null,
                    null);
            }
            catch (Exception e)
            {
                // Any other exception, such as the NotImplementedException from
                // ComputeStandardErrors or whatever the final inverse in ComputeHessian throws, is
                // traced and returned as a Failure carrying its message.
                Trace.WriteLine(e.Message + "\n" + e.StackTrace);

                return new OperationResult<ICbcLatentClassResults>(
                    OperationResultStatus.Failure,
                    e.Message,
                    null);
            }
        }

        /// <summary>
        /// Compute the hessian
        /// </summary>
        /// <param name="utilities">The utilities</param>
        /// <returns></returns>
        private double[][] ComputeHessian(double[] utilities)
        {
            // For each task this adds, over its concepts, weight * p_k * (x_k - xbar)(x_k -
            // xbar)^T, where xbar is the probability-weighted mean row; the method returns the
            // inverse of this sum, not the sum itself.
            var mfisher = AllocateMatrix<double>(_variableCount);
            for (var j = 0; j < _provider.RespondentCount; j++)
            {
                var resp = _provider.GetRespondent(j);
                var weight = resp.Weight;

                for (var i = 0; i < resp.Tasks.Length; i++)
                {
                    // X is copied because the centering below writes into the rows, and the
                    // respondent's stored design must stay unchanged for later tasks and calls.
                    var mX = resp.Tasks[i].X.Copy();
                    var yhat = AnalysisFunctions.ComputeYHat(mX, utilities);
                    var nconcepts = mX.RowCount();
                    // means is the row yhat times X, subtracted from every concept row so each
                    // column is centred on its expected value under the predicted probabilities.
                    var means = LinearAlgebra.Multiply(yhat, mX);
                    for (var k = 0; k < nconcepts; k++)
                    {
                        for (var l = 0; l < _variableCount; l++)
                        {
                            mX[k][l] -= means[l];
                        }
                    }

                    // Example: two concepts at probability 0.5 and one variable coded +1 and -1
                    // centre to +1 and -1, adding 0.5 + 0.5 = 1 times the weight to that diagonal
                    // cell.
                    for (var k = 0; k < nconcepts; k++)
                    {
                        var r1 = yhat[k] * weight;
                        for (var l = 0; l < _variableCount; l++)
                        {
                            var r2 = r1 * mX[k][l];
                            for (var m = 0; m < _variableCount; m++)
                            {
                                mfisher[l][m] += mX[k][m] * r2;
                            }
                        }
                    }
                }
            }

            // Dividing by the average weight keeps the scale of unit weights, so respondents
            // weighted 2 each give the same matrix as respondents weighted 1; an average of
            // exactly 1 skips the pass.
            if (_avgRespWeight != 1d)
            {
                for (var i = 0; i < _variableCount; i++)
                    for (var j = 0; j < _variableCount; j++)
                        mfisher[i][j] /= _avgRespWeight;
            }

            // If the direct inverse throws, 0.01 is added to the diagonal per pass until the
            // determinant exceeds 1e-10, for at most 1000 passes, so the diagonal grows by at most
            // 10.
            try
            {
                return LinearAlgebra.Inverse(mfisher);
            } catch
            {
                // if not inverible try small ridge regression
                for (var iter = 0; iter < 1000; iter++)
                {
                    Trace.WriteLine($"Performing ridge regression {iter + 1}");
                    for (var i = 0; i < _variableCount; i++)
                    {
                        mfisher[i][i] += 0.01;
                    }
                    if (LinearAlgebra.Determinant(mfisher) > 1e-10)
                        break;
                }

                // This inverse runs whether or not the loop reached the threshold, and anything it
                // throws reaches the handler in Estimate.
                return LinearAlgebra.Inverse(mfisher);
            }
        }

        /// <summary>
        /// Compute the covariances
        /// </summary>
        /// <param name="utilities"></param>
        /// <param name="illconditioned"></param>
        /// <returns></returns>
        private double[][] ComputeCovariances(double[] utilities, out bool illconditioned)
        {
            using (new TraceTimer(nameof(ComputeCovariances), false))
            {
                // hessian holds the inverse of the information matrix, which is the covariance
                // matrix returned when no correction is needed.
                var hessian = ComputeHessian(utilities);
                // Inverting again recovers the information matrix, including any ridge from
                // ComputeHessian, and its determinant decides the ill-conditioned flag.
                var choleskyDecomposition = LinearAlgebra.Inverse(hessian);

                // detect choleshky indefinite matrix
                illconditioned = LinearAlgebra.Determinant(choleskyDecomposition) < 1e-10;

                // if indefinite attempt ridge regression
                if (illconditioned)
                {
                    Trace.WriteLine("Performing ridge regression");
                    for (var i = 0; i < _variableCount; i++)
                    {
                        // A 1e-5 ridge on the information diagonal and one more inverse give the
                        // covariance that replaces hessian; this happens once, and the flag stays
                        // true either way.
                        choleskyDecomposition[i][i] += 0.00001;
                    }

                    hessian = LinearAlgebra.Inverse(choleskyDecomposition);
                }

                return hessian;
            }
        }

        /// <summary>
        /// Compute the standard errors from the covariances
        /// </summary>
        /// <param name="covariances"></param>
        /// <returns></returns>
        private double[] ComputeStandardErrors(double[][] covariances)
        {
            // Effects coding is required because an omitted level's estimate is minus the sum of
            // its coded siblings, whose variance is the sum of their covariance block, and that is
            // what the rest of this method computes.
            if (_provider.VariableCoding != VariableCodingMethod.CategoricalEffects)
                throw new NotImplementedException("Only effects coding is supported");

            // See Copy of Research design for logit C2 r5.docx for information about
            // this based upon matlab code
            double SumError(int start, int end, int step, double[][] co)
            {
                // SumError takes the square root of the covariance block summed over start..end in
                // steps of step; starting at double.Epsilon keeps the result positive when the
                // block sums to exactly zero.
                double sum = double.Epsilon;
                for (var i = start; i <= end; i += step)
                {
                    for (var j = start; j <= end; j += step)
                    {
                        sum += co[i][j];
                    }
                }

                return Math.Sqrt(sum);
            }

            // cov_inc walks coded parameters, the covariance rows, and err_ctr walks expanded
            // slots in err, which hold one extra slot per part-worth attribute and per omitted
            // interaction cell.
            var cov_inc = 0;
            int err_ctr = 0;
            var err = new double[_expandedVariableCount];

            for (var i = 0; i < _provider.AttributeModel.Count; i++)
            {
                var codingMethod = _provider.AttributeModel.AttributeCodingMethods[i];

                // Note how this matches the logic of ExpandEffects and ExpandProductsOfEffects
                switch (codingMethod)
                {
                    case AttributeCodingMethod.Excluded:
                        break;
                    case AttributeCodingMethod.PartWorth:
                        {
                            // A part-worth attribute with L levels gives one error for each of its
                            // L - 1 coded rows, then the root of the whole block for the omitted
                            // last level. Example: three levels starting at row 0 give √c00, √c11
                            // and √(c00 + c01 + c10 + c11), and cov_inc advances by 2.
                            var sum = 0d;
                            var cov_inc_before = cov_inc;
                            for (var k = 0; k < _provider.AttributeModel[i].Count - 1; k++)
                            {
                                err[err_ctr] = Math.Sqrt(covariances[cov_inc][cov_inc]);
                                for (var l = 0; l < _provider.AttributeModel[i].Count - 1; l++)
                                {
                                    sum += covariances[cov_inc][cov_inc_before + l];
                                }
                                err_ctr++;
                                cov_inc++;
                            }
                            err[err_ctr++] = Math.Sqrt(sum);
                            break;
                        }
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                        // Linear and user-specified attributes have one coded parameter and one
                        // error slot.
                        err[err_ctr++] = Math.Sqrt(covariances[cov_inc][cov_inc]);
                        cov_inc++;
                        break;
                    case AttributeCodingMethod.LogLinear:
                    case AttributeCodingMethod.Piecewise:
                        // This exception reaches Estimate and becomes a Failure result.
                        throw new NotImplementedException(@"LogLinear and Piecewise are not supported");
                }
            }

            // At the top level, a lot of this is replicated from ExpandEffects and ExpandProductsOfEffects
            for (var i = 0; i < _provider.AttributeModel.Count - 1; i++)
            {
                // Interaction blocks follow all main effects, in the same i < j pair order, and a
                // linear or user-specified side counts as a single level.
                var ntotal1 = _provider.AttributeModel[i].Count;
                if (_provider.AttributeModel.AttributeCodingMethods[i] == AttributeCodingMethod.Linear ||
                    _provider.AttributeModel.AttributeCodingMethods[i] == AttributeCodingMethod.UserSpecified)
                {
                    ntotal1 = 1;
                }

                for (var j = i + 1; j < _provider.AttributeModel.Count; j++)
                {
                    if (_provider.AttributeModel.HasInteraction(i, j))
                    {
                        var ntotal2 = _provider.AttributeModel[j].Count;
                        if (_provider.AttributeModel.AttributeCodingMethods[j] == AttributeCodingMethod.Linear ||
                            _provider.AttributeModel.AttributeCodingMethods[j] == AttributeCodingMethod.UserSpecified)
                        {
                            ntotal2 = 1;
                        }

                        // The first pass fills errors for coded cells in order and leaves the
                        // slots of cells on a part-worth side's last level for the second pass.
                        // err_ctr advances for every cell, so each pair uses ntotal1 × ntotal2
                        // slots.
                        var ostart = cov_inc;
                        var one_err_ctr_before = err_ctr;

                        for (var k = 0; k < ntotal1; k++)
                        {
                            for (var l = 0; l < ntotal2; l++)
                            {
                                if ((_provider.AttributeModel.AttributeCodingMethods[i] == AttributeCodingMethod.PartWorth && k == ntotal1 - 1) ||
                                    (_provider.AttributeModel.AttributeCodingMethods[j] == AttributeCodingMethod.PartWorth && l == ntotal2 - 1))
                                {
                                    // do nothing
                                }
                                else
                                {
                                    var cov = covariances[cov_inc][cov_inc];
                                    err[err_ctr] = Math.Sqrt(cov);
                                    cov_inc++;
                                }
                                err_ctr++;
                            }
                        }

                        // The second pass rewinds to the pair's first coded row and walks the same
                        // cells to fill the omitted ones; for a 3 × 3 part-worth pair the four
                        // coded rows sit at ostart to ostart + 3.
                        cov_inc = ostart;
                        var err_ctr_local = one_err_ctr_before;

                        for (var k = 0; k < ntotal1; k++)
                        {
                            var last1 = _provider.AttributeModel.AttributeCodingMethods[i] == AttributeCodingMethod.PartWorth &&
                                        k == ntotal1 - 1;
                            for (var l = 0; l < ntotal2; l++)
                            {
                                var last2 = _provider.AttributeModel.AttributeCodingMethods[j] == AttributeCodingMethod.PartWorth &&
                                            l == ntotal2 - 1;
                                if (last1 || last2)
                                {
                                    if (last1 && last2)
                                    {
                                        // The corner cell takes the whole coded block, ostart to
                                        // ostart + 3 in the 3 × 3 example.
                                        err[err_ctr_local] = SumError(ostart, ostart + ((ntotal1 - 1) * (ntotal2 - 1)) - 1, 1, covariances);
                                    } else if (last2)
                                    {
                                        // cov_inc has just passed this row's ntotal2 - 1 coded
                                        // cells, so the range covers exactly those; for row 0 in
                                        // the 3 × 3 example that is ostart to ostart + 1.
                                        err[err_ctr_local] = SumError(cov_inc - ntotal2 + 1, cov_inc - 1, 1, covariances);
                                    } else if (last1)
                                    {
                                        if (_provider.AttributeModel.AttributeCodingMethods[j] == AttributeCodingMethod.PartWorth)
                                        {
                                            // Step ntotal2 - 1 picks one column of the coded
                                            // block. With 3 × 3, cov_inc is ostart + 4 here, so
                                            // column 0 is ostart and ostart + 2, and the increment
                                            // shifts the next call to column 1, ostart + 1 and
                                            // ostart + 3.
                                            err[err_ctr_local] = SumError(cov_inc - ((ntotal1 - 1) * (ntotal2 - 1)),
                                                cov_inc - 1, ntotal2 - 1, covariances);
                                            cov_inc++;
                                        } else
                                        {
                                            // j has a single coded column here, so the ntotal1 - 1
                                            // rows just passed are exactly this column's coded
                                            // cells.
                                            err[err_ctr_local] = SumError(cov_inc - ntotal1 + 1, cov_inc - 1, 1, covariances);
                                        }
                                    }
                                }
                                else
                                {
                                    cov_inc++;
                                }
                                err_ctr_local++;
                            }
                        }

                        // When both sides are part-worth, the increments in the last-row branch
                        // push cov_inc past the block, so it is reset to the block's end; in the
                        // other branches this matches where the second pass already stopped.
                        if (_provider.AttributeModel.AttributeCodingMethods[i] == AttributeCodingMethod.PartWorth && _provider.AttributeModel.AttributeCodingMethods[j] == AttributeCodingMethod.PartWorth)
                        {
                            cov_inc = ostart + (ntotal1 - 1) * (ntotal2 - 1);
                        } else if (_provider.AttributeModel.AttributeCodingMethods[i] == AttributeCodingMethod.PartWorth)
                        {
                            cov_inc = ostart + (ntotal1 - 1);
                        } else if (_provider.AttributeModel.AttributeCodingMethods[j] == AttributeCodingMethod.PartWorth)
                        {
                            cov_inc = ostart + (ntotal2 - 1);
                        }
                    }
                }
            }

            // The none parameter is the last coded row, and its error fills the slot after all
            // attribute and interaction errors.
            if (_provider.NoneOption != CbcChoiceTaskNoneOption.NotPresent)
            {
                var cov = covariances[cov_inc][cov_inc];
                err[err_ctr] = Math.Sqrt(cov);
            }

            return err;
        }
    }
}
