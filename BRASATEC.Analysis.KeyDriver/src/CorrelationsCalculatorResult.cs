/*
 * Holds what one correlation pass produced: the independent-variable correlation matrix, the
 * dependent-variable correlations, and the unweighted and weighted counts behind each.
 */
namespace BRASATEC.Analysis.KeyDriver
{
    internal class CorrelationsCalculatorResult
    {
        public double[][] XXCorrelations { get; set; }

        public double[] XYCorrelations { get; set; }

        public int DVSampleSize { get; set; }

        public int[] IVSampleSizes { get; set; }

        public double DVWeightedSampleSize { get; set; }

        public double[] IVWeightedSampleSizes { get; set; }
    }
}
