namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    ///     Specifies how to format omitted levels.
    /// </summary>
    /// <seealso cref="BRASATEC.Data.Acbc.Abstractions.AcbcOmittedLevelOption" />
    public enum AcbcOmittedLevelOptionBinaryFormatter
    {
        /// <summary>
        ///     No levels should be omitted.
        /// </summary>
        NoLevelsOmitted,

        /// <summary>
        ///     Worst levels should be omitted.
        /// </summary>
        WorstLevelsOmitted,

        /// <summary>
        ///     Not available levels should be omitted.
        /// </summary>
        NotAvailableOmitted,

        /// <summary>
        ///     Some levels should be omitted.
        /// </summary>
        LevelsOmitted
    }

    /// <summary>
    ///     Specifies how an attribute is coded.
    /// </summary>
    public enum AcbcAttributeCodingMethodBinaryFormatter
    {
        /// <summary>
        ///     Undefined coding.
        /// </summary>
        Undefined,

        /// <summary>
        ///     The coding of an attribute (excludes the price attribute)
        /// </summary>
        Excluded,

        /// <summary>
        ///     Will be linearized.
        /// </summary>
        Linear,

        /// <summary>
        ///     Will be log-linearized.
        /// </summary>
        LogLinear,

        /// <summary>
        ///     Part-worths.
        /// </summary>
        PartWorth,

        /// <summary>
        ///     Lower envelope (ordinal).
        /// </summary>
        Piecewise,

        /// <summary>
        ///     User specified.
        /// </summary>
        UserSpecified
    }
}
