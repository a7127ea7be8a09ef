namespace BRASATEC.Data.HB
{
    /// <summary>
    /// One covariate (a column of the respondents' data) of the alpha matrix.
    /// </summary>
    public class CovariateVariableInfo
    {
        public bool Include { get; set; }

        public string Label { get; set; }

        public CovariateType Type { get; set; }
    }
}
