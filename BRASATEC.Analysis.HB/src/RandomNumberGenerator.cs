using BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions;

namespace BRASATEC.Analysis.HB
{
    /// <summary>
    /// The uniform generator of the estimators, under its older name.
    /// </summary>
    public interface IRandomNumberGenerator : IUniformDistributionSampler
    {
    }

    /// <summary>
    /// Mersenne Twister generator; the work is done by <see cref="MTUniformGenerator"/>.
    /// </summary>
    public class MTRandomGenerator : MTUniformGenerator, IRandomNumberGenerator
    {
        public MTRandomGenerator()
        {
        }

        public MTRandomGenerator(int seed)
            : base(seed)
        {
        }
    }
}
