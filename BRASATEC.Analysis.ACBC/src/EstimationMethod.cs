namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// The estimation a respondent is coded for; linear and log-linear values are scaled
    /// differently for monotone regression.
    /// </summary>
    public enum EstimationMethod
    {
        HB,
        Logit,
        MonotoneRegression
    }
}
