using System;

namespace BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions
{
    /// <summary>
    /// Pseudo-random number generator using the Mersenne Twister algorithm (MT19937).
    /// </summary>
    /// <remarks>
    /// <para>
    /// References:
    /// </para>
    /// <list type="bullet">
    /// <item>
    /// <description>
    /// M. Matsumoto and T. Nishimura, "Mersenne Twister: a 623-dimensionally equidistributed
    /// uniform pseudo-random number generator", ACM Transactions on Modeling and Computer
    /// Simulation, vol. 8, no. 1, pp. 3-30, January 1998, doi:10.1145/272991.272995.
    /// </description>
    /// </item>
    /// </list>
    /// </remarks>
    public class MTUniformGenerator : IUniformDistributionSampler
    {
        /// <summary>
        /// Initializes a new instance seeded from the shared seeding generator.
        /// </summary>
        public MTUniformGenerator()
        {
            int seed;
            lock (_seedRng)
            {
                seed = _seedRng.NextInt32();
            }
            Seed(seed);
        }

        /// <summary>
        /// Initializes a new instance that generates the predetermined sequence of the seed.
        /// </summary>
        public MTUniformGenerator(int seed)
        {
            Seed(seed);
        }

        /// <summary>
        /// Restarts the sequence from the seed.
        /// </summary>
        public void Seed(int seed)
        {
            _mt[0] = (uint)seed;
            for (_mti = 1; _mti < N; _mti++)
            {
                _mt[_mti] = 1812433253U * (_mt[_mti - 1] ^ (_mt[_mti - 1] >> 30)) + (uint)_mti;
            }
            _byteBufferState = 0;
        }

        public byte NextByte()
        {
            if (_byteBufferState == 0)
            {
                _byteBuffer = NextWord();
                _byteBufferState = 4;
            }

            _byteBufferState--;
            var value = (byte)_byteBuffer;
            _byteBuffer >>= 8;
            return value;
        }

        /// <summary>
        /// A random integer in [0, max).
        /// </summary>
        public int NextInt32(int max = int.MaxValue)
        {
            if (max < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(max), max, "max must be >=0");
            }
            return (int)(REAL_UNIT_UINT * NextWord() * max);
        }

        /// <summary>
        /// A random 32-bit word when max is <see cref="uint.MaxValue"/>, otherwise a random integer
        /// in [0, max).
        /// </summary>
        public uint NextUInt32(uint max = uint.MaxValue)
        {
            uint word = NextWord();
            return max == uint.MaxValue ? word : (uint)(REAL_UNIT_UINT * word * max);
        }

        /// <summary>
        /// A random double in [0, max).
        /// </summary>
        public double NextDouble(double max = 1)
        {
            return REAL_UNIT_UINT * NextWord() * max;
        }

        /// <summary>
        /// A random double in (0, max), never zero, so its logarithm can be taken.
        /// </summary>
        public double NextDoubleNonZero(double max = 1)
        {
            return REAL_UNIT_UINT * (NextWord() + 0.5) * max;
        }

        private uint NextWord()
        {
            uint y;
            if (_mti >= N)
            {
                int kk;
                for (kk = 0; kk < N - M; kk++)
                {
                    y = (_mt[kk] & UPPER_MASK) | (_mt[kk + 1] & LOWER_MASK);
                    _mt[kk] = _mt[kk + M] ^ (y >> 1) ^ ((y & 1U) * MATRIX_A);
                }
                for (; kk < N - 1; kk++)
                {
                    y = (_mt[kk] & UPPER_MASK) | (_mt[kk + 1] & LOWER_MASK);
                    _mt[kk] = _mt[kk + (M - N)] ^ (y >> 1) ^ ((y & 1U) * MATRIX_A);
                }
                y = (_mt[N - 1] & UPPER_MASK) | (_mt[0] & LOWER_MASK);
                _mt[N - 1] = _mt[M - 1] ^ (y >> 1) ^ ((y & 1U) * MATRIX_A);
                _mti = 0;
            }

            y = _mt[_mti++];
            y ^= y >> 11;
            y ^= (y << 7) & 0x9d2c5680U;
            y ^= (y << 15) & 0xefc60000U;
            y ^= y >> 18;
            return y;
        }

        /// <summary>
        /// A PRNG used to seed default instances.
        /// </summary>
        private static readonly XorShiftUniformGenerator _seedRng = new XorShiftUniformGenerator(Environment.TickCount);

        private const double REAL_UNIT_UINT = 1.0 / ((double)UInt32.MaxValue + 1.0);
        private const int N = 624;
        private const int M = 397;
        private const uint MATRIX_A = 0x9908b0dfU;
        private const uint UPPER_MASK = 0x80000000U;
        private const uint LOWER_MASK = 0x7fffffffU;

        private readonly uint[] _mt = new uint[N];
        private int _mti = N + 1;
        private uint _byteBuffer;
        private byte _byteBufferState;
    }
}
