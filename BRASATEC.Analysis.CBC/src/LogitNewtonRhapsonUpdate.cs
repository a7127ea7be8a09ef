/*
 * Computes a Newton step for the weighted multinomial logit. It builds the probability-weighted
 * information matrix over all respondents and tasks, inverts it, and multiplies the inverse by the
 * gradient. Nothing is kept between iterations: Initialize only stores the data provider and the
 * average respondent weight used to rescale the matrix.
 */
using System;
using System.Linq;

namespace BRASATEC.Analysis.CBC
{
    public class LogitNewtonRhapsonUpdate : ILogitGradientUpdate
    {
        private ILogitDataProvider _provider;
        private double _avgrespweight = 1.0;

        public void Initialize(ILogitDataProvider provider, double avgrespweight, double[] initialutilities)
        {
            _provider = provider;
            _avgrespweight = avgrespweight;
        }

        public double[] ComputeDirection(double[] utilities, double[] gradient)
        {
            return MatrixMath.Multiply(ComputeHessian(utilities), gradient);
        }

        /// <summary>
        /// Empty because ComputeDirection rebuilds the matrix from the provider on every call.
        /// </summary>
        public void Update(double[] utilities, double[] gradient)
        {
            //Not used.
        }

        private double[][] ComputeHessian(double[] adUtilities)
        {
            double[][] Hessian = CollectionExtensions.AllocateMatrix<double>(_provider.NumVariables);
            for (int adx = 0; adx < _provider.NumRespondents; adx++)
            {
                BuildRespondent respondent = _provider.GetRespondent(adx);
                for (int tdx = 0; tdx < respondent.Tasks.Length; tdx++)
                {
                    // Build initial data
                    var design = respondent.Tasks[tdx].X.Copy();
                    double[] respchoice = (double[])respondent.Tasks[tdx].Y.Clone();

                    // Compute probabilities
                    var yhat = MatrixMath.Multiply(design, adUtilities).Select(x => Math.Exp(x)).ToArray();
                    // Softmax over the alternatives' utilities X·u.
                    yhat = yhat.Select(x => x / yhat.Sum()).ToArray();

                    // Build first term
                    var Term1 = MatrixMath.Multiply(yhat, design);
                    for (int cdx = 0; cdx < respchoice.Length; cdx++)
                    {
                        for (int pdx = 0; pdx < _provider.NumVariables; pdx++)
                        {
                            design[cdx, pdx] -= Term1[pdx];
                        }
                    }

                    // Adds weight · Σ yhat_j d_j d_jᵀ over the centred rows d_j. With two
                    // alternatives, one variable, rows 1 and 0 and yhat = (0.25, 0.75), the mean
                    // is 0.25 and the centred rows are 0.75 and −0.25. The sum is then 0.25·0.5625
                    // + 0.75·0.0625 = 0.1875, which equals 0.25·0.75.
                    for (int jdx = 0; jdx < respchoice.Length; jdx++)
                    {
                        var yfactor = yhat[jdx] * respondent.Weight;
                        for (int xdx = 0; xdx < _provider.NumVariables; xdx++)
                        {
                            var xfactor = yfactor * design[jdx, xdx];
                            for (int ydx = 0; ydx < _provider.NumVariables; ydx++)
                            {
                                Hessian[xdx][ydx] += design[jdx, ydx] * xfactor;
                            }
                        }
                    }
                }
            }

            // Dividing by the average weight puts the matrix on the scale of unit weights; at
            // exactly 1.0 the loop is skipped.
            if (_avgrespweight != 1.0)
            {
                for (int pdx = 0; pdx < _provider.NumVariables; pdx++)
                {
                    for (int kdx = 0; kdx < _provider.NumVariables; kdx++)
                    {
                        Hessian[pdx][kdx] /= _avgrespweight;
                    }
                }
            }

            return MatrixMath.Inverse(Hessian);
        }
    }
}
