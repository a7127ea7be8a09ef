/*
 * Kinds of choice task; AcbcTask sets Standard, though the enum's zero value is BYO.
 */
namespace BRASATEC.Data.Acbc.Abstractions
{
    public enum AcbcTaskType
    {
        BYO,
        Screener,
        Standard
    }
}
