/*
 * Three export file layouts valued 0 to 2; SingleCsvFile is the default.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public enum CbcExportFileType
    {
        SingleCsvFile = 0,
        DualCsvFiles = 1,
        LegacyChoiceFile = 2
    }
}
