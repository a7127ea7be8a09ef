namespace BRASATEC.Analysis.KeyDriver
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a Key Driver analysis result, per processed Segment.
    /// </summary>
    public class KeyDriverAnalysisSegmentResult
    {
        /// <summary>
        /// Gets or sets Rsquared.
        /// </summary>
        public double RSquared { get; set; }

        /// <summary>
        /// Gets or sets the number of DV observations.
        /// </summary>
        public int DVSampleSize { get; set; }

        /// <summary>
        /// Gets or sets the number of observations of each IV.
        /// </summary>
        public int[] IVSampleSizes { get; set; }

        /// <summary>
        /// Gets or sets the number of weighted DV observations.
        /// </summary>
        public double DVWeightedSampleSize { get; set; }

        /// <summary>
        /// Gets or sets the number of weighted observations of each IV.
        /// </summary>
        public double[] IVWeightedSampleSizes { get; set; }

        /// <summary>
        /// Gets or sets raw KRI weights for each independent variable.
        /// </summary>
        public double[] RawWeights { get; set; }

        /// <summary>
        /// Gets or sets normalized KRI weights for each idnependent variable, normalized to 0 - 1 scale.
        /// </summary>
        public double[] NormalizedWeights { get; set; }

        /// <summary>
        /// Gets or sets the standard error for each independent variables' raw importance.
        /// </summary>
        public double[] RawStandardErrors { get; set; }

        /// <summary>
        /// Gets or sets the standard error for each independent variables' normalized importance.
        /// </summary>
        public double[] NormalizedStandardErrors { get; set; }

        /// <summary>
        /// Gets or sets the XY correlation coefficient for each independent variable.
        /// </summary>
        public double[] XYCorrelations { get; set; }

        /// <summary>
        /// Gets or sets the XX correlation matrix.
        /// </summary>
        public double[][] XXCorrelations { get; set; }

        /// <summary>
        /// Gets or sets the eigen values from factor analysis.
        /// </summary>
        public double[] EigenValues { get; set; }

        /// <summary>
        /// Gets or sets eigen vectors from factor analysis.
        /// </summary>
        public double[][] EigenVectors { get; set; }

        /// <summary>
        /// Gets or sets the beta coefficient for each independent variable.
        /// </summary>
        public double[] Betas { get; set; }

        /// <summary>
        /// Gets or sets the variance inflation factors for each independent variable.
        /// </summary>
        public double[] VarianceInflationFactors { get; set; }

        /// <summary>
        /// Gets or sets the percentage of samples taken during bootstrapping process that are utilized (where a sample might be lost because of a degenerate random draw). If sampling was not used, this value will be set to 100%.
        /// </summary>
        public double SuccessfulBootstrappedSamplePercentage { get; set; }

        /// <summary>
        /// Gets or sets analysis warnings.
        /// </summary>
        public IEnumerable<string> Warnings { get; set; }
    }

    /// <summary>
    /// A Key Driver Analysis Result.
    /// </summary>
    public class KeyDriverAnalysisResult
    {
        /// <summary>
        /// Gets or sets the Key Driver Analysis results per segment.
        /// </summary>
        public IDictionary<string, KeyDriverAnalysisSegmentResult> SegmentResults { get; set; }

        /// <summary>
        /// Gets or sets the analysis start time.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the analysis end time.
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Gets or sets the random seed used for bootstrap sampling.
        /// </summary>
        public int RandomSeedUsed { get; set; }
    }
}
