namespace BRASATEC.Analysis.Mathematics.Core
{
    /// <summary>
    /// Internal class containing machine constants referring to this library.
    /// </summary>
    internal static class MachineConstants
    {
        /// <summary>
        /// Maximum value for the natural log argument.
        /// </summary>
        public const double MAXLOG = 7.09782712893384E2;

        /// <summary>
        /// Minimum value for the natural log argument.
        /// </summary>
        public const double MINLOG = -7.451332191019412E2;

        /// <summary>
        /// Maximum of the gamma function.
        /// </summary>
        public const double MAXGAM = 1.716243769563027E2;

        /// <summary>
        /// Square root of (2 * pi).
        /// </summary>
        public const double SQTPI = 2.5066282746310007;

        /// <summary>
        /// Square root of one half.
        /// </summary>
        public const double SQRTH = 7.0710678118654757273731092936941422522068023681640625E-1;

        /// <summary>
        /// Logarithm of pi.
        /// </summary>
        public const double LOGPI = 1.14472988584940017414342735135924778501689434051513;
    }
}
