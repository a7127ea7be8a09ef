/*
 * Ordering values with converters to and from a two-entry purchase intent option list, with low to
 * high at index 0 and high to low at index 1.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class ESequenceOrder
    {
        public enum Enum
        {
            UNDEFINED = -1,
            NONE = 0,
            LOW_TO_HIGH = 1,
            HIGH_TO_LOW = 2
        }

        public static string[] GetPurchaseIntentDisplayOptions()
        {
            return new string[] {"Low to High Purchase Intent", "High to Low Purchase Intent"};
        }

        public static int EnumToPurchaseIntentDisplayOption(Enum enumOrder)
        {
            // NONE and UNDEFINED map to 0, so they come back as LOW_TO_HIGH.
            switch (enumOrder)
            {
                case Enum.LOW_TO_HIGH:
                    return 0;
                case Enum.HIGH_TO_LOW:
                    return 1;
                default:
                    return 0;
            }
        }

        public static Enum PurchaseIntentDisplayOptionToEnum(int lValue)
        {
            // Out-of-range indexes also give LOW_TO_HIGH, never NONE or UNDEFINED.
            switch (lValue)
            {
                case 0:
                    return Enum.LOW_TO_HIGH;
                case 1:
                    return Enum.HIGH_TO_LOW;
                default:
                    return Enum.LOW_TO_HIGH;
            }
        }
    }
}
