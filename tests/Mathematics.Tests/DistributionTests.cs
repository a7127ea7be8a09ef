/*
 * Checks the uniform random generators through their shared sampler interface. It covers
 * reproducing a seeded sequence, restarting it with Seed, and keeping bounded draws in range.
 */
using BRASATEC.Analysis.Mathematics.StatisticalDistributions;
using Xunit;

namespace Mathematics.Tests
{
    public class DistributionTests
    {
        [Fact]
        public void MersenneTwisterGivesTheReferenceSequence()
        {
            // The first words of MT19937 seeded with 5489.
            IUniformDistributionSampler generator = new MTUniformGenerator(5489);
            Assert.Equal(3499211612u, generator.NextUInt32());
            Assert.Equal(581869302u, generator.NextUInt32());

            // Reseeding restarts the sequence, so the first word repeats.
            generator.Seed(5489);
            Assert.Equal(3499211612u, generator.NextUInt32());
        }

        [Fact]
        public void XorShiftBoundedWordsStayBelowTheMaximum()
        {
            IUniformDistributionSampler generator = new XorShiftUniformGenerator(7);
            for (int i = 0; i < 100; i++)
            {
                // Each of a hundred draws from seed 7 with bound 10 must fall between 0 and 9.
                Assert.InRange(generator.NextUInt32(10), 0u, 9u);
            }
            // A bound of zero returns zero instead of throwing.
            Assert.Equal(0u, generator.NextUInt32(0));
        }
    }
}
