using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.Analysis.Mathematics.Statistics;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Provides information about shares, whether it be preference shares, reach shares, or frequency shares.
    /// </summary>
    public class MaxDiffSimulationShareInfo
    {
        /// <summary>
        /// Each entry keeps its own shares array by reference. Every array must have at least
        /// OptionCount elements, or the calculations will go out of range.
        /// </summary>
        private readonly List<(double weight, double[] shares)> _individuals;

        /// <summary>
        /// The values are computed lazily and cached. NaN marks a sum or sample size not yet
        /// computed, and a null array marks results not yet computed. Calling Add after any of
        /// these has been read leaves the cache stale.
        /// </summary>
        private double[] _calculatedShares;
        private double[] _calculatedStandardErrors;
        private double _sumWeights = double.NaN;
        private double _effectiveSampleSize = double.NaN;

        /// <summary>
        /// Creates a new <see cref="MaxDiffSimulationShareInfo"/>
        /// </summary>
        /// <param name="optionCount"></param>
        /// <param name="computeStandardErrors"></param>
        public MaxDiffSimulationShareInfo(int optionCount, bool computeStandardErrors = true)
        {
            OptionCount = optionCount;
            ComputeStandardErrors = computeStandardErrors;
            _individuals = new List<(double weight, double[] shares)>();
        }

        /// <summary>
        /// The number of options associated with the <see cref="MaxDiffSimulationShareInfo"/>
        /// </summary>
        public int OptionCount { get; }

        /// <summary>
        /// Whether or not we're computing standard errors (if not, they'll be filled with <see cref="double.Epsilon"/> on retrieval of <see cref="StandardErrors"/>)
        /// </summary>
        public bool ComputeStandardErrors { get; }

        /// <summary>
        /// Adds the specified shares.
        /// </summary>
        /// <param name="shares">The shares to add (not normalized)</param>
        /// <param name="weight">The weight with which to apply the shares</param>
        public void Add(double[] shares, double weight=1.0)
        {
            _individuals.Add((weight, shares));
        }

        /// <summary>
        /// Gets the number of individuals.
        /// </summary>
        public int Count => _individuals.Count;
        
        /// <summary>
        /// The individual contributions to the shares with their weights.
        /// </summary>
        public IList<(double weight, double[] shares)> Individuals => _individuals;

        /// <summary>
        /// Whether or not we're using respondent weights for preference shares
        /// </summary>
        public bool UsingRespondentWeights => _individuals.Any(x => x.weight != 1.0);
        
        /// <summary>
        /// The pre-calculated sum of the weights, if any.
        /// </summary>
        public double SumWeights
        {
            get
            {
                // The weights are summed in ascending order to reduce floating-point rounding. An
                // empty list gives 0.
                if (double.IsNaN(_sumWeights))
                    _sumWeights = _individuals.Select(x => x.weight).OrderBy(x => x).Sum();
                    
                return _sumWeights;
            }
        }        
        
        /// <summary>
        /// The pre-calculated effective sample size of the weights.
        /// </summary>
        public double EffectiveSampleSize
        {
            get
            {
                if (double.IsNaN(_effectiveSampleSize))
                {
                    // With no individuals the effective sample size is 0, and the extension method
                    // is never called on an empty sequence.
                    if (!_individuals.Any())
                        _effectiveSampleSize = 0D;
                    else
                        _effectiveSampleSize = _individuals.Select(x => x.weight).EffectiveSampleSize();
                }
                    
                return _effectiveSampleSize;
            }
        }

        /// <summary>
        /// The calculated shares.
        /// </summary>
        public double[] Shares
        {
            get
            {
                if (_calculatedShares == null)
                {
                    _calculatedShares = new double[OptionCount];

                    // If the total weight is 0 or less, every share is left at 0, which avoids
                    // dividing by zero. For example, shares 0.2 and 0.6 with weights 1 and 3 give
                    // (0.2+1.8)/4 = 0.5.
                    if (SumWeights > 0)
                        for (var i = 0; i < OptionCount; i++)
                            _calculatedShares[i] = _individuals.Select(x => x.shares[i] * x.weight).OrderBy(x => x).Sum() / SumWeights;
                }

                return _calculatedShares;
            }
        }

        /// <summary>
        /// The calculated standard errors, if requested to be computed.
        /// </summary>
        public double[] StandardErrors
        {
            get
            {
                if (_calculatedStandardErrors == null)
                {
                    // This placeholder is not cached, so each read builds a new array. Epsilon is
                    // used rather than 0, which keeps the values positive.
                    if (!ComputeStandardErrors || _individuals.Count <= 1)
                    {
                        return Enumerable.Repeat(double.Epsilon, OptionCount).ToArray();
                    }

                    var sums = new double[OptionCount];
                    var sumsqrs = new double[OptionCount];

                    for (var i = 0; i < OptionCount; i++)
                    {
                        sums[i] = _individuals.Select(x => x.shares[i] * x.weight).OrderBy(x => x).Sum();
                        sumsqrs[i] = _individuals.Select(x => x.shares[i] * x.shares[i] * x.weight).OrderBy(x => x).Sum();
                    }

                    // Dividing by SumWeights minus the average weight is a weighted form of the
                    // n-1 correction. With unit weights it becomes n-1.
                    var averageWeight = _individuals.Select(x => x.weight).OrderBy(x => x).Average();
                    var variance = new double[OptionCount];

                    for (var i = 0; i < OptionCount; i++)
                    {
                        var squared = sums[i] * sums[i] / SumWeights;
                        variance[i] = (sumsqrs[i] - squared) / (SumWeights - averageWeight);
                        
                        // The array now holds the standard deviation, not the variance. A zero or
                        // negative result, caused by rounding, is replaced by Epsilon.
                        if (variance[i] > 0)
                            variance[i] = Math.Sqrt(variance[i]);
                        else
                            variance[i] = double.Epsilon;
                    }

                    // standard error (of the mean) = sample stdev / Sqrt(n)
                    _calculatedStandardErrors = variance.Select(s => s / Math.Sqrt(EffectiveSampleSize)).ToArray();
                    // Math.Abs turns negative values positive but leaves NaN as NaN.
                    _calculatedStandardErrors = _calculatedStandardErrors.Select(x => Math.Abs(x)).ToArray(); // just in case we ended up NaN or negative
                }

                return _calculatedStandardErrors;
            }
        }
    }
}
