/*
 * Before and after ordering values, with a helper that turns them into display labels.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class EJavaScriptCallOrder
    {
        public enum Enum
        {
            UNDEFINED = 0,
            BEFORE = 1,
            AFTER = 2
        }

        public static string EnumToString(Enum enumValue)
        {
            string strValue;

            // BEFORE and AFTER give Before and After; UNDEFINED and unnamed values give an empty
            // string.
            switch (enumValue)
            {
                case Enum.BEFORE:
                    strValue = "Before";
                    break;
                case Enum.AFTER:
                    strValue = "After";
                    break;
                default:
                    strValue = "";
                    break;
            }

            return strValue;
        }
    }
}
