namespace BRASATEC.Desktop.Data.Lighthouse.WordImport
{
    /// <summary>
    /// Gets constants representing our limits in our Document Reader.
    /// </summary>
    internal static class DocxReaderLimits
    {
        /// <summary>
        /// A single place-holder value that represents "min"imum for the numerical setting.
        /// </summary>
        public const int NumericalSettingMinimum = -99999999;
        /// <summary>
        /// A single place-holder value that represents "max"imum for the numerical setting.
        /// </summary>
        public const int NumericalSettingMaximum = 999999999;
    }
}
