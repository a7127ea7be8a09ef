namespace BRASATEC.Data.HB
{
    /// <summary>
    /// How the HB upper-level model builds its alpha (mean) matrix: all zeroes, a custom prior, or
    /// a regression on the respondents' covariates.
    /// </summary>
    public enum AlphaMatrixType
    {
        Default = 0,
        CustomPrior = 1,
        CovariateStructure = 2
    }
}
