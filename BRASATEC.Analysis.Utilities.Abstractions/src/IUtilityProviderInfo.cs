namespace BRASATEC.Analysis.Utilities.Abstractions
{
    /// <summary>
    /// Describes a provider kind without loading any data, so a format can be chosen before a file
    /// is read.
    /// </summary>
    public interface IUtilityProviderInfo
    {
        /// <summary>
        /// Get the utility provider name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Get the utility type.
        /// </summary>
        UtilityType UtilityType { get; }

        /// <summary>
        /// Indicates if the utility provider returns a fit statistic with the utilities.
        /// </summary>
        bool SupportsFitStatistic { get; }
    }
}
