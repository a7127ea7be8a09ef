namespace BRASATEC.Analysis.Mathematics.Core.Statistics
{
    /// <summary>
    /// The distribution a confidence interval takes its critical value from.
    /// </summary>
    public enum CriticalValueTable
    {
        /// <summary>The standard normal distribution (z).</summary>
        Normal,

        /// <summary>Student's t distribution with n - 1 degrees of freedom.</summary>
        StudentT
    }
}
