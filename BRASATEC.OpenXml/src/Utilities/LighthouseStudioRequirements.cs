namespace BRASATEC.OpenXml.Utilities
{
    /// <summary>
    /// Contains the requirements set by Lighthouse Studio.  These requirements may
    /// change depending on the version of studio, and are based on the Lighthouse
    /// Studio 8.5 behavior.
    /// </summary>
    public static class LighthouseStudioRequirements
    {
        /// <summary>
        /// Gets the minimum number allowed for minimum, maximum, and limit. Minimum
        /// numbers greater than maximums plus some other arrangements may not be
        /// allowed.
        /// </summary>
        public const int NumericalSettingMinimum = -99999999;

        /// <summary>
        /// Gets the maximum number allowed for minimum, maximum, and limit. Minimum
        /// numbers greater than maximums plus some other arrangements may not be
        /// allowed.
        /// </summary>
        public const int NumericalSettingMaximum = 999999999;
    }
}
