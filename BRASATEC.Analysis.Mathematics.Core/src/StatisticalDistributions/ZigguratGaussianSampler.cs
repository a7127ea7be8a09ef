using BRASATEC.Analysis.Mathematics.Core;
using BRASATEC.Extensions.Core;
using System;

namespace BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions
{
    /// <summary>
    /// Ziggurat algorithm for sampling from a normal distribution.
    /// </summary>
    /// <remarks>
    /// <para>
    /// References:
    /// </para>
    /// <list type="bullet">
    /// <item>
    /// <description>
    /// <see href="http://en.wikipedia.org/wiki/Ziggurat_algorithm">
    /// Wikipedia - Ziggurat algorithm</see>.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// <see href="http://www.jstatsoft.org/v05/i08/">
    /// "The ziggurat method for generating random variables"</see>,
    /// Journal of Statistical Software, vol. 5, no. 8,
    /// pp. 1-7, October 2000, doi:10.18637/jss.v005.i08.
    /// </description>
    /// </item>
    /// </list>
    /// </remarks>
    public class ZigguratGaussianSampler : INormalDistributionSampler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZigguratGaussianSampler"/> class.
        /// </summary>
        /// <param name="rng">
        /// An instance of <see cref="IUniformDistributionSampler"/>
        /// used for drawing uniformly distributed random values.
        /// </param>
        public ZigguratGaussianSampler(IUniformDistributionSampler rng)
        {
            _rng = rng;

            // _x needs one extra slot for the zero-width top edge at index BlockCount.
            _x = new double[BlockCount + 1];
            _y = new double[BlockCount];

            // Set the co-ordinates of the rectangle boundaries by partitioning the area under the pdf.
            _x[0] = R;
            // Heights use the unnormalised density exp(-x²/2), which is 1 at x = 0. Every table
            // entry and every later comparison stays on that scale.
            _y[0] = GaussianPdfDenorm(R);

            // Block 0 is the base strip plus the tail. Its rectangle part also ends at R, so _x[1]
            // repeats _x[0].
            _x[1] = R;
            // Each layer has area A: height increment times width _x[i] equals A. The next width
            // is where the density reaches the new height.
            _y[1] = _y[0] + A / _x[1];
            for (int i = 2; i < BlockCount; i++)
            {
                _x[i] = GaussianPdfDenormInv(_y[i - 1]);
                _y[i] = _y[i - 1] + A / _x[i];
            }
            // A zero top edge makes the top layer's fast-path fraction zero.
            _x[BlockCount] = 0;

            // This is the width block 0 would have if its whole area A were a rectangle of height
            // _y[0]. It exceeds R because A includes the tail.
            _a_Div_Y0 = A / _y[0];

            // Now store normalised co-ordinates for fast region testing.
            _xComp = new UInt32[BlockCount];
            // This is the fraction of block 0 that is the rectangle R by _y[0], scaled to the uint
            // range. A raw draw below it lands in the rectangle rather than the tail.
            _xComp[0] = (UInt32)((R * _y[0] / A) * MaxUIntD);
            for (int i = 1; i < BlockCount - 1; i++)
            {
                // This is the fraction of layer i lying wholly under the curve, scaled so a raw
                // draw can be compared with it directly.
                _xComp[i] = (UInt32)((_x[(i + 1)] / _x[i]) * MaxUIntD);
            }
            // The top layer has no such part, so it always takes the slow test.
            _xComp[BlockCount - 1] = 0U;
        }

        /// <summary>
        /// Draws a normally distributed value from a N(0, 1) distribution.
        /// </summary>
        /// <returns>
        /// A normally distributed value from a N(0, 1) distribution.
        /// </returns>
        public double DrawNormal()
        {
            UInt32 raw;
            double draw;
            int region;
            double sign;
            do
            {
                byte randomByte = _rng.NextByte();
                // The low 7 bits pick one of 128 layers. Bit 7 (0x80, equal to BlockCount) picks
                // the sign.
                region = randomByte & 0x7F;
                sign = (randomByte & BlockCount) == 0 ? -1.0 : 1.0;
                // raw * UIntToU lies in [0, 1] inclusive because UIntToU is 1 / uint.MaxValue.
                raw = _rng.NextUInt32();

                // Test if in central region, the majority of the time.
                if (region > 0)
                {
                    // Below _xComp[region] the point lies inside the next layer's edge, so it is
                    // under the curve without evaluating the density.
                    if (raw < _xComp[region])
                    {
                        // This is very prevalent - a simple multiply is usually all it takes.
                        return raw * UIntToU * _x[region] * sign;
                    }

                    // Otherwise, do a more expensive test for whether it's in the Ziggurat block,
                    // if not then sample it again.
                    draw = raw * UIntToU * _x[region];
                }
                else
                {
                    // The base block has no speedup area available.
                    if (raw < _xComp[0])
                    {
                        // Here raw / uint.MaxValue < R * _y[0] / A, so the returned magnitude
                        // stays below R.
                        return raw * UIntToU * _a_Div_Y0 * sign;    // Slowish due to divide - but executes rarely.
                    }

                    // This block is used for finding the draw on the far right, or far left, tail.
                    return SampleTail() * sign;
                }
            } while (_y[region - 1] + ((_y[region] - _y[region - 1]) * _rng.NextDouble()) >= GaussianPdfDenorm(draw));
            // This is reached only when a uniform height within the layer fell below the density
            // at draw. The loop condition is evaluated only with region > 0, so _y[region - 1] is
            // always in range. A rejection redraws both the byte and the word.
            return draw * sign;
        }

        /// <summary>
        /// Draws a normally distributed value from a N(mu, sigma^2) distribution.
        /// </summary>
        /// <param name="mu">The mean of the distribution.</param>
        /// <param name="sigma">The standard deviation of the distribution.</param>
        /// <returns>
        /// A normally distributed value from a N(mu, sigma^2) distribution.
        /// </returns>
        public double DrawNormal(double mu, double sigma)
        {
            return mu + (DrawNormal() * sigma);
        }

        /// <summary>
        /// Method to draw a normally distributed value from the N(R, 1) distribution
        /// such that the value lies beyond R.
        /// </summary>
        /// <returns>
        /// A normally distributed value from the N(R, 1) distribution
        /// such that the value lies beyond R.
        /// </returns>
        private double SampleTail()
        {
            double x, y;
            do
            {
                // NonZero keeps both logarithms finite. x is exponential with rate R, and
                // accepting when 2y >= x² leaves R + x distributed as the normal tail beyond R.
                x = -Math.Log(_rng.NextDoubleNonZero()) / R;
                y = -Math.Log(_rng.NextDoubleNonZero());
            } while ((y + y) < (x * x)); // Clever pdf comparison trick!
            return R + x;
        }

        /// <summary>
        /// Compute the denormalized PDF for the Gaussian (normal) distribution.
        /// </summary>
        /// <param name="x">Position x.</param>
        /// <returns>The denormalized PDF for the Gaussian (normal) distribution at point x.</returns>
        private double GaussianPdfDenorm(double x)
        {
            return Math.Exp(-(double)(x * x / 2.0));
        }

        /// <summary>
        /// Compute the denormalized PDF inverse for the Gaussian (normal) distribution.
        /// </summary>
        /// <param name="y">Height y.</param>
        /// <returns>The denormalized PDF inverse for the Gaussian (normal) distribution at height y.</returns>
        private double GaussianPdfDenormInv(double y)
        {
            // This is the inverse of exp(-x²/2), defined for y in (0, 1]. y = 1 gives 0.
            return Math.Sqrt(-2 * Math.Log(y));
        }

        /// <summary>
        /// Draws a vector of realisations from a multivariate normal distribution with
        /// null mean vector, by multiplying a vector of standard normal draws with the given matrix.
        /// </summary>
        /// <param name="aadCovariances">Covariance matrix factor.</param>
        /// <param name="adVector">Vector of realisations from the multivariate normal distribution.</param>
        public void DrawNormalVector(double[,] aadCovariances, ref double[] adVector)
        {
            // adVector's length sets n, and the matrix must be at least n by n. The result is M·z
            // for n standard normals z, so its covariance is M·Mᵀ.
            int n = adVector.Length;

            // All n normals are drawn before the product, so every component mixes the same z.
            // _temp is reallocated on each call.
            _temp = new double[n];
            for (int i = 0; i < n; i++)
            {
                _temp[i] = DrawNormal();
            }

            adVector.InitializeZero();
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    adVector[i] += aadCovariances[i, j] * _temp[j];
                }
            }
        }

        /// <summary>
        /// Draws a vector of realisations from a multivariate normal distribution with
        /// null mean vector, by multiplying a vector of standard normal draws with the given matrix.
        /// </summary>
        /// <param name="aadCovariances">Covariance matrix decomposition.</param>
        /// <param name="adVector">Vector of realisations from the multivariate normal distribution.</param>
        public void DrawNormalVector(double[][] aadCovariances, ref double[] adVector)
        {
            // This is the same product as the rectangular overload, with row i read as
            // aadCovariances[i].
            int n = adVector.Length;

            _temp = new double[n];
            for (int i = 0; i < n; i++)
            {
                _temp[i] = DrawNormal();
            }

            adVector.InitializeZero();
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    adVector[i] += aadCovariances[i][j] * _temp[j];
                }
            }
        }

        /// <summary>
        /// Draws a vector of realisations from a multivariate normal distribution with
        /// fixed mean vector and covariance matrix.
        /// </summary>
        /// <param name="adMeans">Mean vector.</param>
        /// <param name="aadCovariances">Covariance matrix factor.</param>
        /// <param name="adVector">Vector of realisations from the multivariate normal distribution.</param>
        public void DrawNormalVector(double[] adMeans, double[,] aadCovariances, ref double[] adVector)
        {
            int n = adVector.Length;

            _temp = new double[n];
            for (int i = 0; i < n; i++)
            {
                _temp[i] = DrawNormal();
            }

            // Array.CopyTo throws if adMeans is longer than adVector. The product is then added
            // onto the means.
            adMeans.CopyTo(adVector, 0);
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    adVector[i] += aadCovariances[i, j] * _temp[j];
                }
            }
        }

        /// <summary>
        /// Draws a vector of realisations from a multivariate normal distribution with
        /// fixed mean vector and covariance matrix.
        /// </summary>
        /// <param name="adMeans">Mean vector.</param>
        /// <param name="aadCovariances">Covariance matrix decomposition.</param>
        /// <param name="adVector">Vector of realisations from the multivariate normal distribution.</param>
        public void DrawNormalVector(double[] adMeans, double[][] aadCovariances, ref double[] adVector)
        {
            int n = adVector.Length;

            _temp = new double[n];
            for (int i = 0; i < n; i++)
            {
                _temp[i] = DrawNormal();
            }

            adMeans.CopyTo(adVector, 0);
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    adVector[i] += aadCovariances[i][j] * _temp[j];
                }
            }
        }

        // Commonly used constants for the Ziggurat sampler:
        private const int BlockCount = 128;     // No. of Ziggurat blocks to use.
        private const double R = 3.442619855899;    // The start of the right tail.
        private const double A = 0.00991256303526217;   // Area per block, with right/left tails.
        private const double UIntToU = 1.0 / uint.MaxValue;     // Conversion from unsigned int to uniform: [0, 1].
        private const double MaxUIntD = uint.MaxValue;     // Maximum unsigned int as a double.

        /// <summary>
        /// Instance of an <see cref="IUniformDistributionSampler"/> to draw uniformly distributed values.
        /// </summary>
        private readonly IUniformDistributionSampler _rng;

        /// <summary>
        /// Precomputed table of <code>block_count</code> points on the x-axis on the xy plane,
        /// where <code>x</code> delimits Ziggurat layers.
        /// </summary>
        private readonly double[] _x;

        /// <summary>
        /// Precomputed table of <code>block_count</code> points on the y-axis on the xy plane,
        /// where <code>y</code> delimits Ziggurat layers.
        /// </summary>
        private readonly double[] _y;

        /// <summary>
        /// Another representation of the points <code>x[i+1] / x[i]</code> in fixed-point representation.
        /// </summary>
        private readonly UInt32[] _xComp;

        /// <summary>
        /// Numerical precomputation to avoid redundant computations.
        /// </summary>
        private readonly double _a_Div_Y0;

        /// <summary>
        /// Stores the current vector of standard normal draws.
        /// </summary>
        private double[] _temp;
    }
}
