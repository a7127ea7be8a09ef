namespace BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions
{
    /// <summary>
    /// Defines methods which can be used for sampling from a
    /// uniform distribution.
    /// </summary>
    public interface IUniformDistributionSampler
    {
        /// <summary>
        /// Sets the seed of the pseudo-random number generation.
        /// </summary>
        /// <param name="seed">
        /// The seed of the PRNG. The seed is the number which determines
        /// the reproducible sequence of realisations.
        /// </param>
        void Seed(int seed);

        /// <summary>
        /// Draws a uniformly distributed byte.
        /// </summary>
        /// <returns>
        /// A uniformly distributed byte.
        /// </returns>
        byte NextByte();

        /// <summary>
        /// Draws a uniformly distributed integer.
        /// </summary>
        /// <param name="max">
        /// The maximum value that can be returned.
        /// </param>
        /// <returns>
        /// A uniformly distributed integer.
        /// </returns>
        int NextInt32(int max = int.MaxValue);

        /// <summary>
        /// Draws a uniformly distributed unsigned integer.
        /// </summary>
        /// <param name="max">
        /// The maximum value that can be returned.
        /// </param>
        /// <returns>
        /// A uniformly distributed unsigned integer.
        /// </returns>
        uint NextUInt32(uint max = uint.MaxValue);

        /// <summary>
        /// Draws a uniformly distributed value between 0 and the specified value.
        /// </summary>
        /// <param name="max">
        /// The maximum value that can be returned.
        /// </param>
        /// <returns>
        /// A uniformly distributed value between 0 and the specified value.
        /// </returns>
        double NextDouble(double max = 1);

        /// <summary>
        /// Draws a uniformly distributed value between 0 and the specified value.
        /// In contrast to <see cref="NextDouble"/>, this function will never
        /// return exactly 0.
        /// </summary>
        /// <param name="max">
        /// The maximum value that can be returned.
        /// </param>
        /// <returns>
        /// A uniformly distributed value between 0 and the specified value.
        /// </returns>
        double NextDoubleNonZero(double max = 1);
    }
}
