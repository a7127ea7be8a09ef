/*
 * Input kinds, with converters between the enum and a two-entry option list of radio buttons and
 * dropdown.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class EInputType
    {
        public enum Enum
        {
            UNDEFINED = 0,
            NUMERIC = 1,
            RADIO = 2,
            COMBO = 3
        }

        #region UI Index Conversion

        public static string[] GetOptions()
        {
            return new string[]
            {
                "Radio Buttons",
                "Dropdown"
            };
        }

        public static int EnumToOption(Enum enumType)
        {
            // Only RADIO and COMBO have options; NUMERIC and UNDEFINED map to 0, so they read back
            // as RADIO.
            switch (enumType)
            {
                case Enum.RADIO:
                    return 0;
                case Enum.COMBO:
                    return 1;
                default:
                    return 0;
            }
        }

        public static Enum OptionToEnum(int lValue)
        {
            // Any index other than 1, negative ones included, gives RADIO.
            switch (lValue)
            {
                case 0:
                    return Enum.RADIO;
                case 1:
                    return Enum.COMBO;
                default:
                    return Enum.RADIO;
            }
        }

        #endregion UI Index Conversion
    }
}
