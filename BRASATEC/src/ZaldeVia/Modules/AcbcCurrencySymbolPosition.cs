/*
 * Currency symbol placement numbered from 1, so the zero default names no member.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum AcbcCurrencySymbolPosition
    {
        Before = 1,
        After = 2
    }
}
