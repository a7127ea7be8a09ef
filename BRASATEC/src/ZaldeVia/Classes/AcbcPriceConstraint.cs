/*
 * None is 1, not zero, so default(AcbcPriceConstraint) is not None.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public enum AcbcPriceConstraint
    {
        None = 1,
        Positive,
        Negative
    }
}
