/*
 * Three mapping kinds for exported symbols, with display labels. Any value outside the three named
 * members gives an empty label.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class EExportSymbolTransform
    {
        public enum Enum
        {
            ONE_TO_ONE = 0,
            ONE_TO_MANY = 1,
            MANY_TO_ONE = 2
        }

        public static string EnumToString(Enum enumValue)
        {
            string strValue;

            // An integer cast to Enum that matches no member, such as 3, falls through to the
            // empty default.
            switch (enumValue)
            {
                case Enum.ONE_TO_ONE:
                    strValue = "One-to-One";
                    break;
                case Enum.MANY_TO_ONE:
                    strValue = "Many-to-One";
                    break;
                case Enum.ONE_TO_MANY:
                    strValue = "One-to-Many";
                    break;
                default:
                    strValue = "";
                    break;
            }

            return strValue;
        }
    }
}
