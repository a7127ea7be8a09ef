namespace BRASATEC.Analysis.Simulation.MaxDiff.Abstractions
{
    /// <summary>
    /// Represents a <see cref="MaxDiffIndividualShareInfo"/> for the simulation results.
    /// </summary>
    public class MaxDiffIndividualShareInfo
    {
        /// <summary>
        /// The id of the respondent (not guaranteed to be unique)
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// An array of whether or not the respondent is in each specific scenario segment.
        /// </summary>
        public bool[] SegmentMembership { get; set; }

        /// <summary>
        /// The array of preference shares for the individual.
        /// </summary>
        public double[] Shares { get; set; }
    }
}
