namespace BRASATEC.Desktop.Data.Lighthouse.WordImport
{
    /// <summary>
    /// Gets constants defined by the DocxReader.
    /// </summary>
    internal static class DocxReaderDefaults
    {
        /// <summary>
        /// The minimum value used by NumericMinimum and NumericMaximum.
        /// </summary>
        public const int NumericMinimum = 0;
        /// <summary>
        /// The maximum value used by NumericMinimum and NumericMaximum.
        /// </summary>
        public const int NumericMaximum = 100;

        /// <summary>
        /// The minimum value used by OpenEndMinimum and OpenEndMaximum.
        /// </summary>
        public const int OpenEndMinimum = 1;
        /// <summary>
        /// The maximum value used by OpenEndMinimum and OpenEndMaximum.
        /// </summary>
        public const int OpenEndMaximum = 3000;

        /// <summary>
        /// The defined sum of all values returned from ConstantSum.
        /// </summary>
        public const int ConstantSumTotal = 100;
    }
}
