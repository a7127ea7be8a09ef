using System;

using BRASATEC.Analysis.Mathematics.Core.Statistics;
using BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Mathematics.Core.Hamiltonian
{
    /// <summary>
    /// No-U-Turn-Sampler (NUTS) for Bayesian inference.
    /// </summary>
    /// <remarks>
    /// <para>
    /// References:
    /// </para>
    /// <list type="bullet">
    /// <item>
    /// <description>
    /// <see href="http://arxiv.org/abs/1111.4246">
    /// "The no-u-turn sampler: Adaptively setting path lengths in Hamiltonian Monte Carlo"</see>,
    /// Journal of Machine Learning Research, accepted,
    /// August, 2011.
    /// </description>
    /// </item>
    /// </list>
    /// </remarks>
    public class NoUTurnSampler
    {
        /// <summary>
        /// Initializes a <see cref="NoUTurnSampler"/> instance.
        /// </summary>
        /// <param name="varCount">The number of variables for each configuration.</param>
        /// <param name="uniforms">The uniform sampler to draw uniformly distributed values.</param>
        /// <param name="normals">The normal sampler to draw normally distributed values.</param>
        /// <param name="computeTarget">The target density function.</param>
        /// <param name="maxTreeDepth">The maximum tree depth for the NUTS algorithm.</param>
        public NoUTurnSampler(int varCount,
            IUniformDistributionSampler uniforms, INormalDistributionSampler normals,
            IComputeLogProbabilityAndGradient computeTarget, int maxTreeDepth = 10)
        {
            _variableCount = varCount;
            _uniforms = uniforms;
            _normals = normals;
            _computeTarget = computeTarget;
            _maxTreeDepth = maxTreeDepth;
        }

        /// <summary>
        /// Computes the next realisation from the posterior distributions.
        /// </summary>
        /// <param name="theta">
        /// Initial solution to the NUTS algorithm.
        /// The new realisation is derived by calling the leapfrog algorithm repeatedly starting from this solution.
        /// </param>
        /// <param name="covariances">
        /// Approximation of the covariance matrix.
        /// </param>
        /// <param name="stepScale">
        /// Step size of the leapfrog algorithm.
        /// </param>
        /// <returns>
        /// A tuple of the new realisation and the average acceptance probability of the last built subtree.
        /// </returns>
        public (double[], double) Next(double[] theta, double[][] covariances, double stepScale)
        {
            // Both fields are read throughout the recursion, so they must be set before Nuts runs.
            // The step is used as given, with no adaptation.
            _covariances = covariances;
            _stepScale = stepScale;
            return Nuts(theta);
        }

        // No-U-Turn-Sampler
        private (double[], double) Nuts(double[] theta)
        {
            (var logProb, var gradient) = _computeTarget.ComputeLogProbabilityAndGradient(theta);

            var momenta = new double[_variableCount];
            _normals.DrawNormalVector(_covariances, ref momenta);
            double jointLogProbWithMomenta = logProb - 0.5 * LinearAlgebra.Dot(momenta, momenta);
            // This is the slice level: log of a uniform in [0, exp(joint)). A zero draw gives
            // negative infinity, so every leaf then counts as inside.
            _logU = jointLogProbWithMomenta + Math.Log(_uniforms.NextDouble());

            // Initial values for left and right nodes
            var thetaLeft = theta.Copy();
            var thetaRight = theta.Copy();
            var momentaLeft = momenta.Copy();
            var momentaRight = momenta.Copy();
            var gradLeft = gradient.Copy();
            var gradRight = gradient.Copy();

            int treeDepth = 0;
            var thetaPrime = theta.Copy();
            // The initial point counts as the first slice point.
            int n = 1;

            double[] thetaCandidate;
            int nPrime;
            bool stopPrime;
            bool stop = false;
            double alpha = 0d;
            int nAlpha = 0;
            // Depth runs 0 through _maxTreeDepth inclusive. At depth 10 the trajectory holds up to
            // 2047 leapfrog steps.
            while (!stop && treeDepth <= _maxTreeDepth)
            {
                // A coin flip picks the side to extend. The other edge keeps its arrays.
                if (_uniforms.NextDouble() < 0.5)
                {
                    (thetaLeft, momentaLeft, gradLeft, _, _, _, thetaCandidate, nPrime, stopPrime, alpha, nAlpha) =
                        BuildTree(thetaLeft, momentaLeft, gradLeft, -1, treeDepth, jointLogProbWithMomenta);
                }
                else
                {
                    (_, _, _, thetaRight, momentaRight, gradRight, thetaCandidate, nPrime, stopPrime, alpha, nAlpha) =
                        BuildTree(thetaRight, momentaRight, gradRight, 1, treeDepth, jointLogProbWithMomenta);
                }
                // The candidate is taken with probability nPrime / n, where n excludes the new
                // subtree. Nothing is taken from a stopped subtree.
                if (!stopPrime && _uniforms.NextDouble() < (double)nPrime / n) thetaPrime = thetaCandidate;
                n += nPrime;
                stop = stopPrime || ShouldStop(thetaLeft, thetaRight, momentaLeft, momentaRight);
                treeDepth++;
            }
            // This averages acceptance over the last subtree only. A negative _maxTreeDepth leaves
            // nAlpha at 0 and returns NaN.
            return (thetaPrime, alpha / nAlpha);
        }

        private bool ShouldStop(double[] thetaLeft, double[] thetaRight, double[] momentaLeft, double[] momentaRight)
        {
            var thetaMin = thetaRight.Copy();
            for (int i = 0; i < _variableCount; i++)
            {
                thetaMin[i] -= thetaLeft[i];
            }
            //  Stop if the generalized U-Turn criterion is satisifed < 0
            return LinearAlgebra.Dot(thetaMin, momentaLeft) < 0 || LinearAlgebra.Dot(thetaMin, momentaRight) < 0;
        }

        private (double[], double[], double[], double[], double[], double[], double[], int, bool, double, int) BuildTree(
            double[] theta, double[] momenta, double[] gradient, int direction, int recursionDepth, double initialJoint)
        {
            double[] thetaLeft, momentaLeft, gradLeft;
            double[] thetaRight, momentaRight, gradRight;

            if (recursionDepth == 0)
            {
                double logP;
                (thetaLeft, momentaLeft, gradLeft, logP) = Leapfrog(theta, momenta, gradient, ((double)direction) * _stepScale);
                thetaRight = thetaLeft;
                momentaRight = momentaLeft;
                gradRight = gradLeft;

                var momentaInnerProduct = LinearAlgebra.Dot(momentaLeft, momentaLeft);
                double jointLogProb = logP - 0.5 * momentaInnerProduct;
                int n = (_logU < jointLogProb ? 1 : 0);
                // A joint log density more than 100 below the slice level marks a divergence and
                // stops the tree.
                bool stop = _logU - 100d >= jointLogProb;
                double alpha = Math.Exp(logP - 0.5 * momentaInnerProduct - initialJoint);
                // A NaN acceptance counts as 0. Otherwise it is clamped to at most 1.
                if (double.IsNaN(alpha)) alpha = 0d;
                else alpha = Math.Min(1, alpha);
                return (thetaLeft, momentaLeft, gradLeft, thetaRight, momentaRight, gradRight, thetaLeft, n, stop, alpha, 1);
            }
            else
            {
                double[] thetaPrime;
                int nPrime;
                bool stopPrime;
                double alpha;
                int nPrimeAlpha;
                (thetaLeft, momentaLeft, gradLeft, thetaRight, momentaRight, gradRight, thetaPrime,
                    nPrime, stopPrime, alpha, nPrimeAlpha) = BuildTree(
                        theta, momenta, gradient, direction, recursionDepth - 1, initialJoint);

                // A stopped first half is returned without building the second.
                if (!stopPrime)
                {
                    double[] thetaDoublePrime;
                    int nDoublePrime;
                    bool stopDoublePrime;
                    double alphaDoublePrime;
                    int nAlphaDoublePrime;
                    if (direction == -1)
                    {
                        (thetaLeft, momentaLeft, gradLeft,
                            _, _, _, thetaDoublePrime, nDoublePrime, stopDoublePrime,
                            alphaDoublePrime, nAlphaDoublePrime) = BuildTree(
                                thetaLeft, momentaLeft, gradLeft, direction, recursionDepth - 1, initialJoint);
                    }
                    else
                    {
                        (_, _, _, thetaRight, momentaRight, gradRight, thetaDoublePrime, nDoublePrime, stopDoublePrime,
                            alphaDoublePrime, nAlphaDoublePrime) = BuildTree(
                                thetaRight, momentaRight, gradRight, direction, recursionDepth - 1, initialJoint);
                    }
                    // The threshold is zero when neither half has slice points, which avoids
                    // dividing by zero.
                    double threshold = nPrime + nDoublePrime > 0 ? (double)nDoublePrime / (nPrime + nDoublePrime) : 0d;
                    if (_uniforms.NextDouble() < threshold) thetaPrime = thetaDoublePrime;
                    nPrime += nDoublePrime;
                    // The U-turn test uses the outer edges of the whole subtree built so far.
                    stopPrime |= stopDoublePrime || ShouldStop(thetaLeft, thetaRight, momentaLeft, momentaRight);
                    alpha += alphaDoublePrime;
                    nPrimeAlpha += nAlphaDoublePrime;
                }
                return (thetaLeft, momentaLeft, gradLeft, thetaRight, momentaRight, gradRight, thetaPrime,
                    nPrime, stopPrime, alpha, nPrimeAlpha);
            }
        }

        private (double[], double[], double[], double) Leapfrog(double[] theta, double[] momenta, double[] gradient, double stepScale)
        {
            var momentaPrime = momenta.Copy();
            var thetaPrime = theta.Copy();
            for (int i = 0; i < _variableCount; i++)
            {
                // This half-step, full-step, half-step order is the leapfrog scheme. The gradient
                // at theta must belong to theta, which is why each call returns the new gradient.
                momentaPrime[i] += 0.5 * stepScale * gradient[i];
                thetaPrime[i] += stepScale * momentaPrime[i];
            }
            (var logProb, var gradientPrime) = _computeTarget.ComputeLogProbabilityAndGradient(thetaPrime);
            for (int i = 0; i < _variableCount; i++)
            {
                momentaPrime[i] += 0.5 * stepScale * gradientPrime[i];
            }
            return (thetaPrime, momentaPrime, gradientPrime, logProb);
        }

        /// <summary>
        /// The target density function.
        /// </summary>
        private readonly IComputeLogProbabilityAndGradient _computeTarget;

        /// <summary>
        /// The number of variables for each configuration.
        /// </summary>
        private readonly int _variableCount;

        /// <summary>
        /// The uniform sampler to draw uniformly distributed values.
        /// </summary>
        private readonly IUniformDistributionSampler _uniforms;

        /// <summary>
        /// The normal sampler to draw normally distributed values.
        /// </summary>
        private readonly INormalDistributionSampler _normals;

        /// <summary>
        /// Covariance matrix decomposition used to draw the momenta.
        /// </summary>
        private double[][] _covariances;

        private double _stepScale;
        private readonly int _maxTreeDepth;
        private double _logU;
    }
}
