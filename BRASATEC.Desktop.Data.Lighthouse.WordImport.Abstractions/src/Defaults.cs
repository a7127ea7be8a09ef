/*
 * Named numeric constants for reader defaults and setting limits; as consts they are compiled into
 * calling code, so callers must be rebuilt after a change.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions
{
    public static class DocxReaderDefaults
    {
        public const int NumericMinimum = 0;
        public const int NumericMaximum = 100;
        public const int OpenEndMinimum = 1;
        public const int OpenEndMaximum = 3000;
        public const int ConstantSumTotal = 100;
    }

    public static class DocxReaderLimits
    {
        public const int NumericalSettingMinimum = -99999999;
        public const int NumericalSettingMaximum = 999999999;
    }
}
