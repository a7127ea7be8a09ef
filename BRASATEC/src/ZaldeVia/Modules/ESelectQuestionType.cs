/*
 * Selection question kinds with display labels: RADIO gives Radio, CHECK gives CheckBox and COMBO
 * gives Dropdown.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class ESelectQuestionType
    {
        public enum Enum
        {
            UNDEFINED = 0,
            RADIO = 1,
            CHECK = 2,
            COMBO = 3
        }

        public static string EnumToString(Enum enumValue)
        {
            string strValue;

            // UNDEFINED and any unmatched integer cast to Enum yield an empty string.
            switch (enumValue)
            {
                case Enum.RADIO:
                    strValue = "Radio";
                    break;
                case Enum.CHECK:
                    strValue = "CheckBox";
                    break;
                case Enum.COMBO:
                    strValue = "Dropdown";
                    break;
                default:
                    strValue = "";
                    break;
            }

            return strValue;
        }
    }
}
