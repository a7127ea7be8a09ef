/*
 * Yes/no setting with UNDEFINED, a shared default, yes and no. It has labels, converters for a
 * three-entry option list, and a separate two-entry list that maps straight to bool.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class EYesNo
    {
        public enum Enum
        {
            UNDEFINED = 0,
            DEFAULT = 1,
            YES = 2,
            NO = 3
        }

        public static string EnumToString(Enum enumValue)
        {
            // DEFAULT, UNDEFINED and unmatched values all give an empty string, while YES and NO
            // give upper-case YES and NO.
            switch (enumValue)
            {
                case Enum.DEFAULT:
                    return "";
                case Enum.YES:
                    return "YES";
                case Enum.NO:
                    return "NO";
                default:
                    return "";
            }
        }

        #region Conversions

        public static string[] GetOptions()
        {
            return new string[] {"Shared Default", "Yes", "No"};
        }

        public static int EnumToOption(Enum enumValue)
        {
            // UNDEFINED maps to 0 and so reads back as DEFAULT.
            switch (enumValue)
            {
                case Enum.DEFAULT:
                    return 0;
                case Enum.YES:
                    return 1;
                case Enum.NO:
                    return 2;
                default:
                    return 0;
            }
        }

        public static Enum OptionToEnum(int lValue)
        {
            switch (lValue)
            {
                case 0:
                    return Enum.DEFAULT;
                case 1:
                    return Enum.YES;
                case 2:
                    return Enum.NO;
                default:
                    return Enum.DEFAULT;
            }
        }

        #endregion Conversions

        #region Yes/No Options

        public static string[] GetYesNoOptions()
        {
            return new string[] {"Yes", "No"};
        }

        /// <summary>
        /// Yes is index 0, so true gives 0 and false gives 1, the reverse of the usual bool-to-int
        /// order.
        /// </summary>
        public static int BooleanToYesNoOption(bool bValue)
        {
            return bValue ? 0 : 1;
        }

        public static bool YesNoOptionToBoolean(int lValue)
        {
            // Any index other than 0, for example 2 or -1, reads as false.
            switch (lValue)
            {
                case 0:
                    return true;
                case 1:
                    return false;
                default:
                    return false;
            }
        }

        #endregion Yes/No Options
    }
}
