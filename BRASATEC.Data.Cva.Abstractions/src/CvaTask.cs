namespace BRASATEC.Data.Cva.Abstractions
{
    public class CvaTask
    {
        /// <summary>
        /// double.Epsilon is the smallest positive double, so any real response, including zero,
        /// differs from this marker.
        /// </summary>
        public const double MissingResponse = double.Epsilon;
        public double Response { get; set; } = MissingResponse;

        /// <summary>
        /// For PairwiseComparisonTasks, Concept index
        /// is [ProductConceptIndex(0,1),AttributeIndex] => scalar value
        /// For RatingTasks, Concept index is [Concept] => scalar value
        /// </summary>
        public double[][] Concepts { get; set; }
    }
}
