namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Holds one respondent's scores: Utilities and Ranks are arrays set by the caller, and RLH and
    /// RSQ are fit measures; nothing here checks that the two arrays have the same length.
    /// </summary>
    public class MaxDiffOnTheFlyResult
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string ID { get; set; }
        /// <summary>
        /// Gets or sets the utilities.
        /// </summary>
        /// <value>
        /// The utilities.
        /// </value>
        public double[] Utilities { get; set; }
        /// <summary>
        /// Gets or sets the ranks.
        /// </summary>
        /// <value>
        /// The ranks.
        /// </value>
        public int[] Ranks { get; set; }
        /// <summary>
        /// Gets or sets the rlh.
        /// </summary>
        /// <value>
        /// The rlh.
        /// </value>
        public double RLH { get; set; }
        /// <summary>
        /// Gets or sets the rsq.
        /// </summary>
        /// <value>
        /// The rsq.
        /// </value>
        public double RSQ { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxDiffOnTheFlyResult"/> class.
        /// </summary>
        public MaxDiffOnTheFlyResult()
        {
        }
    }
}
