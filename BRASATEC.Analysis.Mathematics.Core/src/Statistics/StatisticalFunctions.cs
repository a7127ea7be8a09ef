/*
 * Computes descriptive statistics (sample standard deviation, Kish effective sample size) and the
 * distribution functions behind p-values and critical values. The chi-squared p-value and the
 * normal cdf both go through RegularizedGammaQ, and the Student's t cdf goes through
 * RegularizedBeta and its continued fraction. LogGamma supplies the normalizing factors to both.
 * The two quantiles, which ConfidenceIntervalFunctions calls for critical values, invert a cdf:
 * the normal one by a rational approximation refined against NormalCdf, the t one by bisection on
 * StudentTCdf. Every member is static and keeps no state beyond read-only tables and tolerances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Mathematics.Core.Statistics
{
    /// <summary>
    /// Descriptive statistics and the distribution functions the analyses test against.
    /// </summary>
    public static class StatisticalFunctions
    {
        #region Descriptive statistics

        /// <summary>
        /// Sample standard deviation (divisor n - 1). Fewer than two values give 0.
        /// </summary>
        public static double StandardDeviation(this IEnumerable<double> values)
        {
            // An array is used as is and any other sequence is copied once, so a lazy sequence is
            // enumerated only once for the mean and the sum.
            var samples = values as double[] ?? values.ToArray();
            // Zero or one value would make the n - 1 divisor zero or leave no spread, so both
            // return 0.
            if (samples.Length < 2)
            {
                return 0.0;
            }

            double mean = samples.Average();
            double sumOfSquares = 0.0;
            foreach (var value in samples)
            {
                sumOfSquares += (value - mean) * (value - mean);
            }
            // For example, {1, 2, 3} has mean 2 and squared deviations summing to 2, so the result
            // is sqrt(2 / 2) = 1.
            return Math.Sqrt(sumOfSquares / (samples.Length - 1));
        }

        /// <summary>
        /// Kish's effective sample size of a set of weights, (Σw)² / Σw². Equal weights give the
        /// number of weights; no weights give 0.
        /// </summary>
        public static double EffectiveSampleSize(this IEnumerable<double> weights)
        {
            // For example, weights {1, 1, 2} give a sum of 4 and squares of 6, so 16 / 6 ≈ 2.67,
            // below the count of 3 because the weights are uneven.
            double sum = 0.0;
            double sumOfSquares = 0.0;
            foreach (var weight in weights)
            {
                sum += weight;
                sumOfSquares += weight * weight;
            }
            // A zero sum of squares means no weights or all-zero weights; that case returns 0
            // instead of dividing by zero.
            return sumOfSquares == 0.0 ? 0.0 : sum * sum / sumOfSquares;
        }

        #endregion

        #region Distributions

        /// <summary>
        /// Upper tail probability of the chi-squared distribution, P(X ≥ x) with df degrees of
        /// freedom: the p-value of a chi-squared statistic.
        /// </summary>
        public static double ChiSquaredC(double x, double df)
        {
            if (df <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(df), df, "The degrees of freedom must be positive.");
            }
            // The distribution has no mass below zero, so a statistic of zero or less has p-value
            // 1.
            if (x <= 0.0)
            {
                return 1.0;
            }
            // Chi-squared with df degrees of freedom is a gamma with shape df/2 and scale 2; for
            // example, x = 3.84 with df = 1 gives about 0.05.
            return RegularizedGammaQ(df / 2.0, x / 2.0);
        }

        /// <summary>
        /// Cumulative distribution function of the standard normal distribution.
        /// </summary>
        private static double NormalCdf(double z)
        {
            // Q(0.5, z²/2) is the probability of both tails beyond |z|; half of it is the lower
            // tail for negative z, and its complement is the cdf otherwise, so z = 0 gives 0.5.
            return z < 0.0
                ? 0.5 * RegularizedGammaQ(0.5, z * z / 2.0)
                : 1.0 - 0.5 * RegularizedGammaQ(0.5, z * z / 2.0);
        }

        /// <summary>
        /// Quantile (inverse cdf) of the standard normal distribution, for 0 &lt; p &lt; 1.
        /// </summary>
        internal static double NormalQuantile(double p)
        {
            // The quantile is infinite at both ends, and Math.Log below would receive zero.
            if (p <= 0.0 || p >= 1.0)
            {
                throw new ArgumentOutOfRangeException(nameof(p), p, "The probability must lie between 0 and 1.");
            }

            // Acklam's rational approximation, then one Halley step on the exact cdf.
            const double pLow = 0.02425;
            double q, r, x;
            // Below pLow the tail formula in q = sqrt(-2 ln p) applies; above 1 - pLow the same
            // formula runs on 1 - p with the sign flipped, by symmetry.
            if (p < pLow)
            {
                q = Math.Sqrt(-2 * Math.Log(p));
                x = (((((C[0] * q + C[1]) * q + C[2]) * q + C[3]) * q + C[4]) * q + C[5]) /
                    ((((D[0] * q + D[1]) * q + D[2]) * q + D[3]) * q + 1);
            }
            else if (p <= 1 - pLow)
            {
                // For example, p = 0.975 falls in this central region and gives about 1.96.
                q = p - 0.5;
                r = q * q;
                x = (((((A[0] * r + A[1]) * r + A[2]) * r + A[3]) * r + A[4]) * r + A[5]) * q /
                    (((((B[0] * r + B[1]) * r + B[2]) * r + B[3]) * r + B[4]) * r + 1);
            }
            else
            {
                q = Math.Sqrt(-2 * Math.Log(1 - p));
                x = -(((((C[0] * q + C[1]) * q + C[2]) * q + C[3]) * q + C[4]) * q + C[5]) /
                     ((((D[0] * q + D[1]) * q + D[2]) * q + D[3]) * q + 1);
            }

            double e = NormalCdf(x) - p;
            // Dividing the cdf error by the density exp(-x²/2)/sqrt(2π) turns it into a step in x.
            double u = e * Math.Sqrt(2 * Math.PI) * Math.Exp(x * x / 2);
            // The term x·u/2 comes from the cdf's second derivative, -x times the density, and
            // turns the plain step into a Halley step.
            return x - u / (1 + x * u / 2);
        }

        /// <summary>
        /// Cumulative distribution function of Student's t distribution with df degrees of freedom.
        /// </summary>
        private static double StudentTCdf(double t, double df)
        {
            if (df <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(df), df, "The degrees of freedom must be positive.");
            }

            // The regularized beta at df/(df + t²) with shapes df/2 and 1/2 covers both tails
            // beyond |t|, so half of it is P(T > |t|).
            double tail = 0.5 * RegularizedBeta(df / (df + t * t), df / 2.0, 0.5);
            return t < 0 ? tail : 1.0 - tail;
        }

        /// <summary>
        /// Quantile (inverse cdf) of Student's t distribution with df degrees of freedom, for
        /// 0 &lt; p &lt; 1.
        /// </summary>
        internal static double StudentTQuantile(double p, double df)
        {
            if (p <= 0.0 || p >= 1.0)
            {
                throw new ArgumentOutOfRangeException(nameof(p), p, "The probability must lie between 0 and 1.");
            }
            // The distribution is symmetric, so its median is exactly zero and needs no search.
            if (p == 0.5)
            {
                return 0.0;
            }

            // Bisection on the cdf, which is increasing: widen the bracket until it holds p.
            double lower = -1.0, upper = 1.0;
            // Doubling keeps StudentTCdf(lower) ≤ p ≤ StudentTCdf(upper); for p above 0.5 this
            // loop never runs.
            while (StudentTCdf(lower, df) > p)
            {
                lower *= 2.0;
            }
            while (StudentTCdf(upper, df) < p)
            {
                upper *= 2.0;
            }
            // For example, p = 0.975 with df = 10 grows upper through 1, 2 and 4, then halves [-1,
            // 4] until it settles near 2.228.
            for (int i = 0; i < 200 && upper - lower > 1e-12 * Math.Max(1.0, Math.Abs(upper)); i++)
            {
                double middle = 0.5 * (lower + upper);
                if (StudentTCdf(middle, df) < p)
                {
                    lower = middle;
                }
                else
                {
                    upper = middle;
                }
            }
            return 0.5 * (lower + upper);
        }

        #endregion

        #region Special functions

        /// <summary>
        /// Natural logarithm of the gamma function (Lanczos approximation), for x &gt; 0.
        /// </summary>
        private static double LogGamma(double x)
        {
            double y = x;
            double tmp = x + 5.5;
            tmp -= (x + 0.5) * Math.Log(tmp);
            double series = 1.000000000190015;
            // Each coefficient is divided by x + 1 up to x + 6 in turn, and x must be positive for
            // the final logarithm.
            foreach (var coefficient in Lanczos)
            {
                series += coefficient / ++y;
            }
            return -tmp + Math.Log(2.5066282746310005 * series / x);
        }

        /// <summary>
        /// Regularized upper incomplete gamma function Q(a, x) = Γ(a, x) / Γ(a).
        /// </summary>
        private static double RegularizedGammaQ(double a, double x)
        {
            // Below a + 1 the series for P converges quickly and Q is 1 - P; above it the
            // continued fraction yields Q directly, avoiding 1 minus a value near 1.
            if (x < a + 1.0)
            {
                // Series for P(a, x).
                double term = 1.0 / a, sum = term, ap = a;
                for (int n = 0; n < 1000; n++)
                {
                    ap += 1.0;
                    term *= x / ap;
                    sum += term;
                    if (Math.Abs(term) < Math.Abs(sum) * Epsilon)
                    {
                        break;
                    }
                }
                // The factor e^(-x)·x^a / Γ(a) is built in logs to avoid overflow; at x = 0 it
                // becomes 0, so Q is 1.
                return 1.0 - sum * Math.Exp(-x + a * Math.Log(x) - LogGamma(a));
            }

            // Continued fraction for Q(a, x) (modified Lentz).
            double b = x + 1.0 - a, c = 1.0 / Tiny, d = 1.0 / b, h = d;
            for (int i = 1; i < 1000; i++)
            {
                double an = -i * (i - a);
                b += 2.0;
                d = an * d + b;
                // Tiny replaces a vanishing denominator so the reciprocal that follows cannot
                // divide by zero.
                if (Math.Abs(d) < Tiny) d = Tiny;
                c = b + an / c;
                if (Math.Abs(c) < Tiny) c = Tiny;
                d = 1.0 / d;
                double delta = d * c;
                h *= delta;
                if (Math.Abs(delta - 1.0) < Epsilon)
                {
                    break;
                }
            }
            // If 1000 iterations pass without convergence, h is used as reached.
            return Math.Exp(-x + a * Math.Log(x) - LogGamma(a)) * h;
        }

        /// <summary>
        /// Regularized incomplete beta function I_x(a, b).
        /// </summary>
        private static double RegularizedBeta(double x, double a, double b)
        {
            // Outside (0, 1) the integral is empty or complete, and the logarithms in front would
            // be undefined.
            if (x <= 0.0) return 0.0;
            if (x >= 1.0) return 1.0;

            // front is x^a·(1 - x)^b / B(a, b), formed in logs through LogGamma.
            double front = Math.Exp(LogGamma(a + b) - LogGamma(a) - LogGamma(b) + a * Math.Log(x) + b * Math.Log(1.0 - x));
            // The fraction converges fast below (a + 1)/(a + b + 2); above it, I_x(a, b) = 1 -
            // I_{1-x}(b, a) swaps the arguments back into that region.
            if (x < (a + 1.0) / (a + b + 2.0))
            {
                return front * BetaContinuedFraction(x, a, b) / a;
            }
            return 1.0 - front * BetaContinuedFraction(1.0 - x, b, a) / b;
        }

        /// <summary>
        /// Modified Lentz evaluation of the incomplete beta fraction; each pass of m applies an
        /// even and an odd coefficient.
        /// </summary>
        private static double BetaContinuedFraction(double x, double a, double b)
        {
            double qab = a + b, qap = a + 1.0, qam = a - 1.0;
            double c = 1.0, d = 1.0 - qab * x / qap;
            if (Math.Abs(d) < Tiny) d = Tiny;
            d = 1.0 / d;
            double h = d;
            for (int m = 1; m < 1000; m++)
            {
                int m2 = 2 * m;
                // Even coefficient m(b - m)x / ((a + 2m - 1)(a + 2m)).
                double aa = m * (b - m) * x / ((qam + m2) * (a + m2));
                d = 1.0 + aa * d;
                if (Math.Abs(d) < Tiny) d = Tiny;
                c = 1.0 + aa / c;
                if (Math.Abs(c) < Tiny) c = Tiny;
                d = 1.0 / d;
                h *= d * c;
                // Odd coefficient -(a + m)(a + b + m)x / ((a + 2m)(a + 2m + 1)).
                aa = -(a + m) * (qab + m) * x / ((a + m2) * (qap + m2));
                d = 1.0 + aa * d;
                if (Math.Abs(d) < Tiny) d = Tiny;
                c = 1.0 + aa / c;
                if (Math.Abs(c) < Tiny) c = Tiny;
                d = 1.0 / d;
                double delta = d * c;
                h *= delta;
                if (Math.Abs(delta - 1.0) < Epsilon)
                {
                    break;
                }
            }
            return h;
        }

        /// <summary>
        /// Relative tolerance at which the gamma series and both continued fractions stop.
        /// </summary>
        private const double Epsilon = 1e-15;
        /// <summary>
        /// Floor below which a Lentz denominator is replaced.
        /// </summary>
        private const double Tiny = 1e-300;

        /// <summary>
        /// Series coefficients for LogGamma, one term each.
        /// </summary>
        private static readonly double[] Lanczos =
        {
            76.18009172947146, -86.50532032941677, 24.01409824083091,
            -1.231739572450155, 0.1208650973866179e-2, -0.5395239384953e-5
        };

        /// <summary>
        /// A and B form the numerator and denominator of the central approximation in
        /// NormalQuantile, evaluated by Horner's rule with a leading denominator term of 1.
        /// </summary>
        private static readonly double[] A = { -3.969683028665376e+01, 2.209460984245205e+02, -2.759285104469687e+02, 1.383577518672690e+02, -3.066479806614716e+01, 2.506628277459239e+00 };
        private static readonly double[] B = { -5.447609879822406e+01, 1.615858368580409e+02, -1.556989798598866e+02, 6.680131188771972e+01, -1.328068155288572e+01 };
        /// <summary>
        /// C and D serve both tail regions, the upper one through 1 - p and a sign change.
        /// </summary>
        private static readonly double[] C = { -7.784894002430293e-03, -3.223964580411365e-01, -2.400758277161838e+00, -2.549732539343734e+00, 4.374664141464968e+00, 2.938163982698783e+00 };
        private static readonly double[] D = { 7.784695709041462e-03, 3.224671290700398e-01, 2.445134137142996e+00, 3.754408661907416e+00 };

        #endregion
    }
}
