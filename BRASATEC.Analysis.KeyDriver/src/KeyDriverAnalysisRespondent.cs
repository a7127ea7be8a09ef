namespace BRASATEC.Analysis.KeyDriver
{
    /// <summary>
    /// One survey row: the dependent value, the independent values in label order, and the weight
    /// used in all weighted sums.
    /// </summary>
    public class KeyDriverAnalysisRespondent
    {
        public string ID { get; set; }

        /// <summary>
        /// A missing value is represented by double.Epsilon.
        /// </summary>
        public double DependentVariable { get; set; }

        /// <summary>
        /// A missing value is represented by double.Epsilon.
        /// </summary>
        public double[] IndependentVariables { get; set; }

        /// <summary>
        /// The weight multiplies every sum. A total weight of zero makes the correlations 0.
        /// </summary>
        public double Weight { get; set; }
    }
}
