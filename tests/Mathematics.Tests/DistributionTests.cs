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

            generator.Seed(5489);
            Assert.Equal(3499211612u, generator.NextUInt32());
        }
    }
}
