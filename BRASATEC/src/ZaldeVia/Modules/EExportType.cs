/*
 * Data types for export, with a helper that returns each named type's own member name as text.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class EExportType
    {
        public enum Enum
        {
            UNDEFINED = 0,
            NUMERIC = 1,
            STRING = 2,
            DATE_TIME = 3,
            LIST_ITEM = 4
        }

        public static string EnumToString(Enum enumValue)
        {
            string strValue;

            // Each named type returns its member name exactly, so DATE_TIME gives DATE_TIME.
            // UNDEFINED and unnamed values give an empty string, not the text UNDEFINED.
            switch (enumValue)
            {
                case Enum.NUMERIC:
                    strValue = "NUMERIC";
                    break;
                case Enum.STRING:
                    strValue = "STRING";
                    break;
                case Enum.DATE_TIME:
                    strValue = "DATE_TIME";
                    break;
                case Enum.LIST_ITEM:
                    strValue = "LIST_ITEM";
                    break;
                default:
                    strValue = "";
                    break;
            }

            return strValue;
        }
    }
}
