using System;
using BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions;
using BRASATEC.Analysis.Mathematics.Core.Statistics;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.LegacyHb
{
    /// <summary>
    /// The population covariance matrix of the betas (Lambda) in the hierarchical model, drawn each
    /// iteration from its inverse Wishart posterior given the respondents' current betas and the
    /// population means (alpha).
    /// </summary>
    public class CovarianceMatrix
    {
        /// <summary>
        /// Prior degrees of freedom added to the number of variables.
        /// </summary>
        public const int AdditionalPriorDegreesOfFreedom = 5;

        private int _variableCount;
        private int _covariateCount;
        private int _respondentCount;
        private ZigguratGaussianSampler _normals;
        private ICurrentBetas _currentBetas;
        private int _priorDegreesOfFreedom;
        private double[][] _priorScale;
        private double[] _z;
        private double[] _betas;

        public double[][] Covariances { get; private set; }

        public double[][] InverseCovariances { get; private set; }

        /// <summary>
        /// Starts Lambda at the prior covariance. The inverse Wishart prior has
        /// variableCount + 5 degrees of freedom and a scale of the prior times those degrees.
        /// </summary>
        public void Initialize(int variableCount, int covariateCount, int respondentCount, ZigguratGaussianSampler normals, ICurrentBetas currentBetas, double[][] priorCovariances)
        {
            _variableCount = variableCount;
            _covariateCount = covariateCount;
            _respondentCount = respondentCount;
            _normals = normals;
            _currentBetas = currentBetas;
            _priorDegreesOfFreedom = variableCount + AdditionalPriorDegreesOfFreedom;
            _priorScale = MatrixExtensions.AllocateMatrix<double>(variableCount);
            for (int i = 0; i < variableCount; i++)
            {
                for (int j = 0; j < variableCount; j++)
                {
                    _priorScale[i][j] = priorCovariances[i][j] * _priorDegreesOfFreedom;
                }
            }
            _z = new double[covariateCount];
            _betas = new double[variableCount];

            Covariances = MatrixExtensions.AllocateMatrix<double>(variableCount);
            for (int i = 0; i < variableCount; i++)
            {
                priorCovariances[i].CopyTo(Covariances[i], 0);
            }
            InverseCovariances = Covariances.Inverse();
        }

        /// <summary>
        /// Draws Lambda from IW(df0 + N, S0 + Σ (β − z·α)(β − z·α)'), where alpha holds one row of
        /// means per covariate. The Wishart draw of the inverse is the sum of df outer products of
        /// normal vectors with covariance S⁻¹.
        /// </summary>
        public void DrawCovariances(double[][] alpha)
        {
            var scale = MatrixExtensions.AllocateMatrix<double>(_variableCount);
            for (int i = 0; i < _variableCount; i++)
            {
                _priorScale[i].CopyTo(scale[i], 0);
            }

            var residual = new double[_variableCount];
            for (int r = 0; r < _respondentCount; r++)
            {
                _currentBetas.Get(r, ref _z, ref _betas);
                for (int v = 0; v < _variableCount; v++)
                {
                    double mean = 0.0;
                    for (int c = 0; c < _covariateCount; c++)
                    {
                        mean += _z[c] * alpha[c][v];
                    }
                    residual[v] = _betas[v] - mean;
                }
                for (int i = 0; i < _variableCount; i++)
                {
                    for (int j = 0; j < _variableCount; j++)
                    {
                        scale[i][j] += residual[i] * residual[j];
                    }
                }
            }

            int degreesOfFreedom = _priorDegreesOfFreedom + _respondentCount;
            var factor = scale.Inverse().Cholesky();
            var wishart = MatrixExtensions.AllocateMatrix<double>(_variableCount);
            var draw = new double[_variableCount];
            for (int k = 0; k < degreesOfFreedom; k++)
            {
                _normals.DrawNormalVector(factor, ref draw);
                for (int i = 0; i < _variableCount; i++)
                {
                    for (int j = 0; j < _variableCount; j++)
                    {
                        wishart[i][j] += draw[i] * draw[j];
                    }
                }
            }

            InverseCovariances = wishart;
            Covariances = wishart.Inverse();
        }
    }
}
