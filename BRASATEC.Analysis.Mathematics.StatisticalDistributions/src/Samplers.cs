namespace BRASATEC.Analysis.Mathematics.StatisticalDistributions
{
    // The older namespace names the samplers of
    // BRASATEC.Analysis.Mathematics.Core.StatisticalDistributions. Each type here is that type
    // under the older name; the work is done there.

    /// <inheritdoc cref="Core.StatisticalDistributions.IUniformDistributionSampler"/>
    public interface IUniformDistributionSampler : Core.StatisticalDistributions.IUniformDistributionSampler
    {
    }

    /// <inheritdoc cref="Core.StatisticalDistributions.MTUniformGenerator"/>
    public class MTUniformGenerator : Core.StatisticalDistributions.MTUniformGenerator, IUniformDistributionSampler
    {
        public MTUniformGenerator()
        {
        }

        public MTUniformGenerator(int seed)
            : base(seed)
        {
        }
    }

    /// <inheritdoc cref="Core.StatisticalDistributions.XorShiftUniformGenerator"/>
    public class XorShiftUniformGenerator : Core.StatisticalDistributions.XorShiftUniformGenerator, IUniformDistributionSampler
    {
        public XorShiftUniformGenerator()
        {
        }

        public XorShiftUniformGenerator(int seed)
            : base(seed)
        {
        }
    }

    /// <inheritdoc cref="Core.StatisticalDistributions.ZigguratGaussianSampler"/>
    public class ZigguratGaussianSampler : Core.StatisticalDistributions.ZigguratGaussianSampler
    {
        public ZigguratGaussianSampler(Core.StatisticalDistributions.IUniformDistributionSampler rng)
            : base(rng)
        {
        }
    }
}
