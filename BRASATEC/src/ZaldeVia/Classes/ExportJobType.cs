/*
 * Eight export job kinds valued 0 to 7 in declaration order.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public enum ExportJobType
    {
        Aca = 0,
        Acbc,
        Cbc,
        Loop,
        MaxDiffCho,
        MaxDiffCsv,
        OpenEnd,
        RawData
    }
}
