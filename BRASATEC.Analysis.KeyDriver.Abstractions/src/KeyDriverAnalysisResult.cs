/*
 * Holds the output of a key driver analysis: a dictionary of per-segment results keyed by string,
 * plus the run's start and end times and the random seed used. Each segment result carries
 * R-squared, weighted and unweighted sample sizes for the dependent and independent variables, raw
 * and normalized weights with their standard errors, correlation matrices, eigenvalues and
 * eigenvectors, betas, variance inflation factors, and the percentage of bootstrapped samples that
 * succeeded.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Mathematics.Abstractions;

namespace BRASATEC.Analysis.KeyDriver.Abstractions
{
    public class KeyDriverAnalysisSegmentResult
    {
        public double RSquared { get; set; }

        public int DVSampleSize { get; set; }
        public int[] IVSampleSizes { get; set; }

        public double DVWeightedSampleSize { get; set; }
        public double[] IVWeightedSampleSizes { get; set; }

        public double[] RawWeights { get; set; }
        public double[] NormalizedWeights { get; set; }

        public double[] RawStandardErrors { get; set; }
        public double[] NormalizedStandardErrors { get; set; }

        public double[] XYCorrelations { get; set; }
        public double[][] XXCorrelations { get; set; }

        public double[] EigenValues { get; set; }
        public double[][] EigenVectors { get; set; }

        public double[] Betas { get; set; }
        public double[] VarianceInflationFactors { get; set; }

        public double SuccessfulBootstrappedSamplePercentage { get; set; }
    }

    public class KeyDriverAnalysisResult
    {
        public IDictionary<string, KeyDriverAnalysisSegmentResult> SegmentResults { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public int RandomSeedUsed { get; set; }
    }
}
