namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    ///     What choice tasks should appear in the CBC survey.
    /// </summary>
    /// <seealso cref="BRASATEC.Analysis.Build.Cbc.Abstractions.CbcBestWorstBuildOptions" />
    public enum CbcBestWorstBuildOptionsBinaryFormatter
    {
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

    /// <summary>
    ///     Specifies the comparator operatior of the CBC constraint.
    /// </summary>
    /// <seealso cref="BRASATEC.Analysis.Cbc.Constraints.CbcConstraintComparator" />
    public enum CbcConstraintComparatorBinaryFormatter
    {
        /// <summary>
        ///     Less than(&lt;).
        /// </summary>
        LessThan,

        /// <summary>
        ///     Greater than(&gt;).
        /// </summary>
        GreaterThan
    }
}
