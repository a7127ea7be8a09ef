using System;

namespace BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions
{
    /// <summary>
    /// Pseudo-random number generator using the Xorshift algorithm.
    /// </summary>
    /// <remarks>
    /// <para>
    /// References:
    /// </para>
    /// <list type="bullet">
    /// <item>
    /// <description>
    /// <see href="http://en.wikipedia.org/wiki/Xorshift">
    /// Wikipedia - Xorshift</see>.
    /// </description>
    /// </item>
    /// <item>
    /// <description>
    /// <see href="http://www.jstatsoft.org/v08/i14/">
    /// "Xorshift RNGs"</see>,
    /// Journal of Statistical Software, vol. 8, no. 14,
    /// pp. 1-6, July 2003, doi:10.18637/jss.v008.i14.
    /// </description>
    /// </item>
    /// </list>
    /// </remarks>
    public class XorShiftUniformGenerator : IUniformDistributionSampler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XorShiftUniformGenerator"/> class.
        /// </summary>
        public XorShiftUniformGenerator()
        {
            // The static seeding generator is built through the int constructor, so this draw
            // cannot recurse. Default instances created one after another take successive values
            // from that one shared stream.
            Reinitialise(_seedRng.NextInt());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XorShiftUniformGenerator"/> class.
        /// </summary>
        /// <remarks>
        /// If a seed is provided with this constructor,
        /// the resulting instance will generate a predetermined random sequence.
        /// </remarks>
        /// <param name="seed">A number used to calculate a starting value for the pseudo-random number sequence.</param>
        public XorShiftUniformGenerator(int seed)
        {
            Reinitialise(seed);
        }

        /// <summary>
        /// Reinitialises the PRNG with the provided seed value.
        /// </summary>
        /// <param name="seed">The seed value.</param>
        private void Reinitialise(int seed)
        {
            // Only _x depends on the seed. The int seed is widened to long against the uint
            // constant, and the cast keeps the low 32 bits of the product. _y, _z and _w are fixed
            // nonzero constants, so the state is never all zero, even for seed 0.
            _x = (uint)(seed * 3575866506);
            _y = Y;
            _z = Z;
            _w = W;
        }

        /// <summary>
        /// Implementation of the Xorshift algorithm.
        /// </summary>
        /// <param name="upperBound">The upper bound.</param>
        /// <returns>A pseudo-random number drawn from a uniform distribution.</returns>
        private int Next(int upperBound)
        {
            // Zero is allowed and always yields 0. Otherwise the result lies in [0, upperBound).
            if (upperBound < 0)
            {
                throw new ArgumentOutOfRangeException("upperBound", upperBound, "upperBound must be >=0");
            }

            uint t;
            t = _x ^ (_x << 11);
            _x = _y;
            _y = _z;
            _z = _w;
            // REAL_UNIT_UINT is 2^-32, so the new word maps to [0, 1) before scaling. For example,
            // word 0xFFFFFFFF with upperBound 10 gives 9.99... and truncates to 9.
            return (int)(REAL_UNIT_UINT * (_w = (_w ^ (_w >> 19)) ^ t ^ (t >> 8)) * upperBound);
        }

        /// <summary>
        /// Implementation of the Xorshift algorithm.
        /// </summary>
        /// <returns>A pseudo-random number drawn from a uniform distribution.</returns>
        private double NextDouble()
        {
            uint t;
            t = _x ^ (_x << 11);
            _x = _y;
            _y = _z;
            _z = _w;
            return REAL_UNIT_UINT * (_w = (_w ^ (_w >> 19)) ^ t ^ (t >> 8));
        }

        /// <summary>
        /// Implementation of the Xorshift algorithm.
        /// </summary>
        /// <param name="max">
        /// The exclusive upper bound of the result; zero always yields 0.
        /// Defaults to <see cref="uint.MaxValue"/>, which returns the whole word.</param>
        /// <returns>A pseudo-random number drawn from a uniform distribution.</returns>
        public uint NextUInt32(uint max = uint.MaxValue)
        {
            uint t;
            t = _x ^ (_x << 11);
            _x = _y;
            _y = _z;
            _z = _w;
            // The new word maps to [0, 1) and is scaled by max, so the result lies in [0, max).
            // The state advances exactly as in the other draws. A max of zero yields 0.
            uint word = _w = (_w ^ (_w >> 19)) ^ t ^ (t >> 8);
            return max == uint.MaxValue ? word : (uint)(REAL_UNIT_UINT * word * max);
        }

        /// <summary>
        /// Implementation of the Xorshift algorithm.
        /// </summary>
        /// <returns>A pseudo-random number drawn from a uniform distribution.</returns>
        private int NextInt()
        {
            uint t;
            t = _x ^ (_x << 11);
            _x = _y;
            _y = _z;
            _z = _w;
            unchecked
            {
                // The mask clears the sign bit, so the result runs from 0 to int.MaxValue.
                return (int)(Int32.MaxValue & (_w = (_w ^ (_w >> 19)) ^ t ^ (t >> 8)));
            }
        }

        /// <summary>
        /// Implementation of the Xorshift algorithm.
        /// </summary>
        /// <param name="max">The maximum value.</param>
        /// <returns>A pseudo-random number drawn from a uniform distribution.</returns>
        public double NextDoubleNonZero(double max = 1)
        {
            uint t;
            uint raw;
            t = _x ^ (_x << 11);
            _x = _y;
            _y = _z;
            _z = _w;
            raw = (_w = (_w ^ (_w >> 19)) ^ t ^ (t >> 8));
            // Clearing bit 0 and adding 1 makes the word odd, so the result lies in [2^-32, 1 -
            // 2^-32]. Raw 0 gives 2^-32 and raw 0xFFFFFFFF gives (2^32 - 1) / 2^32. Callers can
            // take its logarithm without hitting zero.
            double scale = REAL_UNIT_UINT * ((raw & 0xfffffffe) + 1);
            if (max == 1) return scale;
            else return scale * max;
        }

        /// <summary>
        /// Generates a pseudo-random byte.
        /// </summary>
        /// <returns>A pseudo-random byte.</returns>
        public byte NextByte()
        {
            // A refill returns the low byte and sets the marker to 4. The next three calls move
            // the marker 4 to 2 to 1 to 0 and return bytes 1, 2 and 3, so one state step serves
            // four bytes.
            if (_byteBufferState == 0)
            {
                uint t;
                uint raw;
                t = _x ^ (_x << 11);
                _x = _y;
                _y = _z;
                _z = _w;
                raw = _w = (_w ^ (_w >> 19)) ^ t ^ (t >> 8);
                _byteBuffer = raw;
                _byteBufferState = 4;
                return (byte)_byteBuffer;
            }
            else
            {
                _byteBufferState >>= 1;
                return (byte)(_byteBuffer = _byteBuffer >> 8);
            }
        }

        /// <summary>
        /// Sets the seed of the PRNG.
        /// </summary>
        /// <param name="seed">
        /// A number used to calculate a starting value for the pseudo-random number sequence.
        /// </param>
        public void Seed(int seed)
        {
            Reinitialise(seed);
        }

        /// <summary>
        /// Implements a method to return a random integer between zero and a specified value
        /// using the default Xorshift algorithm.
        /// </summary>
        /// <param name="iMax">The upper bound.</param>
        /// <returns>A random integer between zero and iMax.</returns>
        public int NextInt32(int iMax = Int32.MaxValue)
        {
            return Next(iMax);
        }

        /// <summary>
        /// Implements a method to return a random double between zero and a specified value
        /// using the default Xorshift algorithm.
        /// </summary>
        /// <param name="dMax">The upper bound.</param>
        /// <returns>A random double between zero and dMax.</returns>
        public double NextDouble(double dMax = 1)
        {
            // The result lies in [0, dMax).
            return NextDouble() * dMax;
        }

        /// <summary>
        /// A PRNG used to seed the default <see cref="XorShiftUniformGenerator"/>.
        /// </summary>
        private static readonly XorShiftUniformGenerator _seedRng =
            new XorShiftUniformGenerator(System.Environment.TickCount);

        /// <summary>
        /// Constant value for the real unit computation.
        /// </summary>
        private const double REAL_UNIT_UINT = 1.0 / ((double)UInt32.MaxValue + 1.0);

        /// <summary>
        /// Constant value for the Xorshift algorithm.
        /// </summary>
        private const uint Y = 842502087;

        /// <summary>
        /// Constant value for the Xorshift algorithm.
        /// </summary>
        private const uint Z = 3579807591;

        /// <summary>
        /// Constant value for the Xorshift algorithm.
        /// </summary>
        private const uint W = 273326509;

        /// <summary>
        /// State of the Xorshift algorithm.
        /// </summary>
        private uint _x, _y, _z, _w;

        /// <summary>
        /// Buffer for extracted bits to apply to byte-sized draw requests - stored in a
        /// 32-bit value, but just using the lower byte to cover the single-byte case cleanly.
        /// </summary>
        private uint _byteBuffer;

        /// <summary>
        /// Marker bit that is shifted right on each buffered draw;
        /// zero means that the buffer has to be refilled.
        /// </summary>
        private byte _byteBufferState;
    }
}
