namespace BRASATEC.Analysis.Utilities.Abstractions
{
    /// <summary>
    /// The order of members sets their numeric values, with Aggregate as 0, so inserting a member
    /// shifts every value after it.
    /// </summary>
    public enum UtilityType
    {
        /// <summary>
        /// A single utility vector or matrix.
        /// </summary>
        Aggregate,

        /// <summary>
        /// Each array element contains an aggregate utility vector or matrix.
        /// </summary>
        Segments,

        /// <summary>
        /// The index corresponds to the respondent, and it can return a 
        /// utility vector or matrix for each respondent.
        /// </summary>
        Individual,

        /// <summary>
        /// For each respondent we have a posterior distribution of the parameters.
        /// For example if we have 5000 utility vectors for each respondent.
        /// The index corresponds to the respondent, and the
        /// utility provider is a bundle of utility vectors or matrixes.
        /// </summary>
        Draws
    }
}
