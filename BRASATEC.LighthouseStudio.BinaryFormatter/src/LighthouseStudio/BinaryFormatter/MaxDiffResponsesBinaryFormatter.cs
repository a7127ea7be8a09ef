namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    ///     Name of the type of Choice Model Response.
    /// </summary>
    public enum MaxDiffResponsesBinaryFormatter
    {
        /// <summary>
        ///     Responses will be based upon selections from individual tasks (Best-Worst)
        /// </summary>
        Undefined,

        /// <summary>
        ///     Both best and worst choices should be allowed.
        /// </summary>
        BestAndWorst,

        /// <summary>
        ///     Best choices only.
        /// </summary>
        BestOnly,

        /// <summary>
        ///     Worst choices only.
        /// </summary>
        WorstOnly
    }
}
