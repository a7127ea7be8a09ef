namespace BRASATEC.Analysis.Utilities.Abstractions
{
    /// <summary>
    /// Describes a set of utility draws
    /// </summary>
    public class UtilityDrawsProviderMetaData : UtilityProviderMetaData
    {
        /// <summary>
        /// Number of sampled draws in the set; no range is enforced here.
        /// </summary>
        public int DrawCount { get; set; }
    }
}
