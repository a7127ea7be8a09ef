/*
 * Holds one sample's analysis outputs (correlation results, eigen decomposition, beta
 * coefficients, R-squared, raw and normalized weights, variance inflation factors and warnings) as
 * settable properties with no logic of their own.
 */
namespace BRASATEC.Analysis.KeyDriver
{
    using System.Collections.Generic;

    internal class SampleResult
    {
        public CorrelationsCalculatorResult CorrelationsCalculatorResult { get; set; }

        public double[][] EigenVectors { get; set; }

        public double[] EigenValues { get; set; }

        public double[] Beta { get; set; }

        public double RSquared { get; set; }

        public double[] RawWeights { get; set; }

        public double[] NormalizedWeights { get; set; }

        public double[] VarianceInflationFactors { get; set; }

        public IEnumerable<string> Warnings { get; set; }
    }
}
