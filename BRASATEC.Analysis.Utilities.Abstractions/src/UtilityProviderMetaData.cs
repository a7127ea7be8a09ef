namespace BRASATEC.Analysis.Utilities.Abstractions
{
    /// <summary>
    /// Describes a set of utilities
    /// </summary>
    public class UtilityProviderMetaData
    {
        public UtilityType UtilityType { get; set; }
        /// <summary>
        /// Count of utilities; a plain settable value with no validation.
        /// </summary>
        public int UtilityCount { get; set; }
        public int RespondentCount { get; set; }
    }
}
