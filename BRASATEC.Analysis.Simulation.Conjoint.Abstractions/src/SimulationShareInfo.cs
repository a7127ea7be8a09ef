using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Mathematics.Statistics;

namespace BRASATEC.Analysis.Simulation.Conjoint.Abstractions
{
    /// <summary>
    /// The shares of one segment: the weighted mean of the respondents' shares per option, their
    /// standard errors, and the summed shares of each netted group.
    /// </summary>
    public class SimulationShareInfo
    {
        private readonly List<(double weight, double[] shares)> _individuals = new List<(double weight, double[] shares)>();

        private SimulationShareInfo(int optionCount, INettedShareInfo nettedShareInfo, bool computeStandardErrors)
        {
            OptionCount = optionCount;
            NettedShareInfo = nettedShareInfo ?? new DefaultNettedShareInfo();
            ComputeStandardErrors = computeStandardErrors;
        }

        public static SimulationShareInfo Create(int optionCount, INettedShareInfo nettedShareInfo, bool computeStandardErrors)
        {
            return new SimulationShareInfo(optionCount, nettedShareInfo, computeStandardErrors);
        }

        /// <summary>
        /// One set of shares taken as the whole result (weight 1, no standard errors).
        /// </summary>
        public static SimulationShareInfo CreateAggregate(double[] shares, INettedShareInfo nettedShareInfo)
        {
            var info = new SimulationShareInfo(shares.Length, nettedShareInfo, false);
            info.Add(shares, 1.0);
            return info;
        }

        public int OptionCount { get; }

        public bool ComputeStandardErrors { get; }

        public INettedShareInfo NettedShareInfo { get; }

        public int Count => _individuals.Count;

        public IList<(double weight, double[] shares)> Individuals => _individuals;

        public void Add(double[] shares, double weight = 1.0)
        {
            _individuals.Add((weight, shares));
        }

        public double SumWeights => _individuals.Select(x => x.weight).Sum();

        public double EffectiveSampleSize => _individuals.Any() ? _individuals.Select(x => x.weight).EffectiveSampleSize() : 0D;

        /// <summary>
        /// Weighted mean share per option; all 0 while the total weight is not positive.
        /// </summary>
        public double[] Shares
        {
            get
            {
                var shares = new double[OptionCount];
                var sumWeights = SumWeights;

                if (sumWeights > 0)
                {
                    for (var i = 0; i < OptionCount; i++)
                    {
                        shares[i] = _individuals.Sum(x => x.shares[i] * x.weight) / sumWeights;
                    }
                }

                return shares;
            }
        }

        /// <summary>
        /// Standard error of each mean share (weighted sample deviation over the square root of
        /// the effective sample size); Epsilon when not computed or with fewer than two
        /// respondents.
        /// </summary>
        public double[] StandardErrors
        {
            get
            {
                if (!ComputeStandardErrors || _individuals.Count <= 1)
                {
                    return Enumerable.Repeat(double.Epsilon, OptionCount).ToArray();
                }

                var sumWeights = SumWeights;
                var averageWeight = _individuals.Average(x => x.weight);
                var effectiveSampleSize = EffectiveSampleSize;
                var errors = new double[OptionCount];

                for (var i = 0; i < OptionCount; i++)
                {
                    var sum = _individuals.Sum(x => x.shares[i] * x.weight);
                    var sumsqr = _individuals.Sum(x => x.shares[i] * x.shares[i] * x.weight);
                    var variance = (sumsqr - sum * sum / sumWeights) / (sumWeights - averageWeight);

                    errors[i] = variance > 0 ? Math.Abs(Math.Sqrt(variance) / Math.Sqrt(effectiveSampleSize)) : double.Epsilon;
                }

                return errors;
            }
        }

        /// <summary>
        /// The summed mean shares of the options of each netted group.
        /// </summary>
        public IDictionary<string, double> NettedShares
        {
            get
            {
                var shares = Shares;
                return NettedShareInfo.NettedOptions.ToDictionary(x => x.Key, x => x.Value.Sum(o => shares[o]));
            }
        }
    }
}
