namespace BRASATEC.OpenXml.Utilities
{
    /// <summary>
    /// Contains the default values for numeric and open-end questions.  These are the
    /// values that will be used if a user does not provide the minimum/maximum.
    /// </summary>
    public static class LighthouseStudioDefaults
    {
        /// <summary>
        /// Used when the document gives no limit for these questions. For example, a numeric
        /// question without limits takes 0 to 100.
        /// </summary>
        public const int NumericMinimum = 0;
        public const int NumericMaximum = 100;
        public const int OpenEndMinimum = 1;
        public const int OpenEndMaximum = 3000;
        public const int ConstantSumTotal = 100;
    }
}
