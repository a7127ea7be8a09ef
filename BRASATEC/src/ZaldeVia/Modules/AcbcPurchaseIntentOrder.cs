/*
 * Purchase-intent ordering. None is zero, so it is the default of an unset field.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum AcbcPurchaseIntentOrder
    {
        None = 0,
        LOW_TO_HIGH = 1,
        HIGH_TO_LOW = 2
    }
}
