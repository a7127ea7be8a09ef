namespace BRASATEC.Analysis.KeyDriver.Core
{
	/// <summary>
	/// Class for calculating the results over a sample subset of the respondent data
	/// </summary>
	internal class SampleResult
	{
		/// <summary>
		/// Holds the outputs of one analysis run over one sample; nothing here computes them.
		/// </summary>
		public CorrelationsCalculatorResult CorrelationsCalculatorResult {get;set;}

		public double[][] EigenVectors { get; set; }

		public double[] EigenValues { get; set; }

		public double[] Beta { get; set; }

		public double RSquared { get; set; }

		public double[] RawWeights { get; set; }

		public double[] NormalizedWeights { get; set; }

		/// <summary>
		/// Arrays appear to be indexed per independent variable.
		/// </summary>
		public double[] VarianceInflationFactors { get; set; }
	}
}
