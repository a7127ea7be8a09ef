/*
 * Draws one posterior sample with the No-U-Turn sampler and tunes the leapfrog step size by dual
 * averaging while it does so. Next stores the momentum covariance factor. DualAveraging then picks
 * a starting step with FindReasonableStepScale and runs _maxIterations NUTS transitions. After
 * each transition it feeds the average acceptance into the step-size update. Nuts grows a
 * trajectory by repeated doubling through recursive BuildTree calls, and each leaf is one Leapfrog
 * step that evaluates the target. The fields _stepScale and _logU are written by DualAveraging and
 * Nuts and read inside BuildTree, so these methods depend on that call order.
 */
using System;
using BRASATEC.Analysis.Mathematics.Core.Statistics;
using BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Mathematics.Core.Hamiltonian
{
    /// <summary>
    /// Dual Averaging No-U-Turn-Sampler (NUTS) for Bayesian inference.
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
    public class DualAveragingNoUTurnSampler
    {
        /// <summary>
        /// maxIterations is the number of NUTS transitions run per Next call, and
        /// targetAcceptanceRate is the mean acceptance that dual averaging steers towards.
        /// </summary>
        public DualAveragingNoUTurnSampler(
            int varCount,
            IUniformDistributionSampler uniforms,
            INormalDistributionSampler normals,
            IComputeLogProbabilityAndGradient computeTarget,
            double targetAcceptanceRate = .8,
            int maxTreeDepth = 10, int maxIterations = 50)
        {
            _variableCount = varCount;
            _uniforms = uniforms;
            _normals = normals;
            _computeTarget = computeTarget;
            _targetAcceptanceRate = targetAcceptanceRate;
            _maxTreeDepth = maxTreeDepth;
            _maxIterations = maxIterations;
        }

        /// <summary>
        /// covariances is multiplied with standard normal draws to give each momentum vector and
        /// stays in use for the whole call. The result is the state after the last transition,
        /// paired with the averaged step scale.
        /// </summary>
        public (double[], double) Next(double[] theta, double[][] covariances)
        {
            _covariances = covariances;
            return DualAveraging(theta);
        }

        private (double[], double) DualAveraging(double[] theta)
        {
            (var logProb, var gradient) = _computeTarget.ComputeLogProbabilityAndGradient(theta);
            // The step search runs again on every call, so adaptation starts fresh each time
            // rather than carrying over from the previous Next.
            _stepScale = FindReasonableStepScale(theta, gradient, logProb);

            double gamma = 0.05;
            double t = 10.0;
            double kappa = 0.75;
            // mu is the log step the adaptation shrinks towards; for a starting step of 0.5 it is
            // log 5, about 1.609.
            double mu = Math.Log(10 * _stepScale);

            var nutsStepScale = 1.0;
            double nutsHbar = 0.0;

            var nutsTheta = theta.Copy();
            double alpha;
            // NUTS
            for (int i = 1; i <= _maxIterations; i++)
            {
                (nutsTheta, alpha) = Nuts(nutsTheta);

                double w = 1.0 / (i + t);
                // Hbar is a running mean of (target - alpha) whose early terms are damped by the
                // offset t. For i = 1, w = 1/11, so alpha = 0.6 against a target of 0.8 gives Hbar
                // of about 0.0182.
                nutsHbar = (1.0 - w) * nutsHbar + w * (_targetAcceptanceRate - alpha);
                // Continuing the example, the exponent drops by 1/0.05 * 0.0182, about 0.364,
                // which makes the step about 0.695 times exp(mu). A low acceptance therefore
                // shrinks the step.
                _stepScale = Math.Exp(mu - (Math.Sqrt(i) / gamma) * nutsHbar);
                w = Math.Pow(i, -kappa);
                // The averaged step is kept in log space with weight i^-0.75. At i = 1 the weight
                // is 1, so it equals _stepScale. Only _stepScale, not this average, drives the
                // next Nuts call.
                nutsStepScale = Math.Exp((1.0 - w) * Math.Log(nutsStepScale) + w * Math.Log(_stepScale));
            }
            return (nutsTheta, nutsStepScale);
        }

        /// <summary>
        /// Needs _covariances to be set first. Starting from 1, it doubles the step while one
        /// leapfrog step keeps the joint probability ratio above 0.5, or halves it while the ratio
        /// is below 0.5. The same momentum draw is reused for every trial.
        /// </summary>
        public double FindReasonableStepScale(double[] theta, double[] gradient, double logProbability)
        {
            double stepScale = 1.0;
            var momenta = new double[_variableCount];
            _normals.DrawNormalVector(_covariances, ref momenta);
            double kineticEnergy = LinearAlgebra.Dot(momenta, momenta);
            (_, var momentum, _, var logProbThetaPrime) = Leapfrog(theta, momenta, gradient, stepScale);
            double probRatio = Math.Exp(logProbThetaPrime - logProbability - 0.5 * (LinearAlgebra.Dot(momentum, momentum) - kineticEnergy));


            // a = 1 grows the step and a = -1 shrinks it. For a ratio of 0.2, a = -1 and 0.2^-1 =
            // 5 > 2, so the step halves.
            double a = probRatio > 0.5 ? 1.0 : -1.0;
            while (Math.Pow(probRatio, a) > Math.Pow(2, -a))
            {
                stepScale *= Math.Pow(2, a);
                (_, momentum, _, logProbThetaPrime) = Leapfrog(theta, momenta, gradient, stepScale);
                probRatio = Math.Exp(logProbThetaPrime - logProbability - 0.5 * (LinearAlgebra.Dot(momentum, momentum) - kineticEnergy));
            }
            return stepScale;
        }

        // No-U-Turn-Sampler
        private (double[], double) Nuts(double[] theta)
        {
            (var logProb, var gradient) = _computeTarget.ComputeLogProbabilityAndGradient(theta);

            var momenta = new double[_variableCount];
            _normals.DrawNormalVector(_covariances, ref momenta);
            double jointLogProbWithMomenta = logProb - 0.5 * LinearAlgebra.Dot(momenta, momenta);
            // The slice level is the log joint probability plus the log of a uniform draw. Leaves
            // count as valid only while above it, and it is held in a field so BuildTree can read
            // it.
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
            // n counts valid points seen so far, starting with the initial one.
            int n = 1;

            double[] thetaCandidate;
            int nPrime;
            bool stopPrime;
            bool stop = false;
            double alpha = 0d;
            int nAlpha = 0;
            // Depth d adds 2^d leapfrog steps, and depths up to and including _maxTreeDepth are
            // allowed.
            while (!stop && treeDepth <= _maxTreeDepth)
            {
                // A fair coin picks the direction, and only that edge of the trajectory moves.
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
                // The new subtree's candidate replaces the sample with probability nPrime/n. With
                // n = 1 and nPrime = 2 the ratio is 2, so it is always taken.
                if (!stopPrime && _uniforms.NextDouble() < (double)nPrime / n) thetaPrime = thetaCandidate;
                n += nPrime;
                stop = stopPrime || ShouldStop(thetaLeft, thetaRight, momentaLeft, momentaRight);
                treeDepth++;
            }
            // alpha and nAlpha come from the last subtree built only, so this is that subtree's
            // mean acceptance.
            return (thetaPrime, alpha / nAlpha);
        }

        /// <summary>
        /// Reports a U-turn when the span from the left edge to the right edge has a negative dot
        /// product with either edge's momentum.
        /// </summary>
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

        /// <summary>
        /// Returns the left edge, the right edge (position, momentum, gradient), a candidate, the
        /// count of in-slice points, a stop flag, the summed acceptance and the leaf count. Depth d
        /// takes 2^d steps in the given direction.
        /// </summary>
        private (double[], double[], double[], double[], double[], double[], double[], int, bool, double, int) BuildTree(
            double[] theta, double[] momenta, double[] gradient, int direction, int recursionDepth, double initialJoint)
        {
            double[] thetaLeft, momentaLeft, gradLeft;
            double[] thetaRight, momentaRight, gradRight;

            if (recursionDepth == 0)
            {
                double logP;
                (thetaLeft, momentaLeft, gradLeft, logP) = Leapfrog(theta, momenta, gradient, ((double)direction) * _stepScale);
                // Both edges share the same arrays. This is harmless because the callers replace
                // references and never write into them.
                thetaRight = thetaLeft;
                momentaRight = momentaLeft;
                gradRight = gradLeft;

                var momentaInnerProduct = LinearAlgebra.Dot(momentaLeft, momentaLeft);
                double jointLogProb = logP - 0.5 * momentaInnerProduct;
                int n = (_logU < jointLogProb ? 1 : 0);
                // A leaf whose joint log probability falls 100 or more below the slice is treated
                // as a divergence, and doubling stops.
                bool stop = _logU - 100d >= jointLogProb;
                double alpha = Math.Exp(logP - 0.5 * momentaInnerProduct - initialJoint);
                // A NaN acceptance, for example from an overflowing target, counts as 0.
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

                if (!stopPrime)
                {
                    double[] thetaDoublePrime;
                    int nDoublePrime;
                    bool stopDoublePrime;
                    double alphaDoublePrime;
                    int nAlphaDoublePrime;
                    // The second half continues from the outer edge on the chosen side.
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
                    // The candidate comes from the second half with probability n''/(n'+n''), and
                    // 0 is used when both halves are empty.
                    double threshold = nPrime + nDoublePrime > 0 ? (double)nDoublePrime / (nPrime + nDoublePrime) : 0d;
                    if (_uniforms.NextDouble() < threshold) thetaPrime = thetaDoublePrime;
                    nPrime += nDoublePrime;
                    // The U-turn test is applied across the whole merged subtree, not just its
                    // halves.
                    stopPrime |= stopDoublePrime || ShouldStop(thetaLeft, thetaRight, momentaLeft, momentaRight);
                    alpha += alphaDoublePrime;
                    nPrimeAlpha += nAlphaDoublePrime;
                }
                return (thetaLeft, momentaLeft, gradLeft, thetaRight, momentaRight, gradRight, thetaPrime,
                    nPrime, stopPrime, alpha, nPrimeAlpha);
            }
        }

        /// <summary>
        /// Takes a half momentum step with the old gradient, a full position step, and then a half
        /// step with the new gradient. A negative stepScale integrates backwards, and each call
        /// evaluates the target once.
        /// </summary>
        private (double[], double[], double[], double) Leapfrog(double[] theta, double[] momenta, double[] gradient, double stepScale)
        {
            var momentaPrime = momenta.Copy();
            var thetaPrime = theta.Copy();
            for (int i = 0; i < _variableCount; i++)
            {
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

        /// <summary>
        /// The current step size read by BuildTree, overwritten on each adaptation iteration.
        /// </summary>
        private double _stepScale;
        private readonly double _targetAcceptanceRate;
        private readonly int _maxTreeDepth;
        private readonly int _maxIterations;
        private double _logU;
    }
}
