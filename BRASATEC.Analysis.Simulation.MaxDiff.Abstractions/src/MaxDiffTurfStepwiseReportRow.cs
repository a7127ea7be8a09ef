namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Represents a row of stepwise analysis.
    /// </summary>
    public class MaxDiffTurfStepwiseReportRow
    {
        /// <summary>
        /// Creates a new <see cref="MaxDiffTurfStepwiseReportRow"/>
        /// </summary>
        /// <param name="description">The step description</param>
        /// <param name="numPortfoliosSearched">The number of portfolios that were searched as part of this step</param>
        public MaxDiffTurfStepwiseReportRow(string description, int numPortfoliosSearched)
        {
            // The row only stores what it is given. Neither value is validated.
            Description = description;
            NumPortfoliosSearched = numPortfoliosSearched;
        }

        /// <summary>
        /// The description of the result row
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// The number of portfolios searched in the result row
        /// </summary>
        public int NumPortfoliosSearched { get; }
    }
}
