/*
 * Maps the HB graph option enum to upper-case strings and back. POP_AVG and POP_EXP_MOVING_AVG
 * round-trip, and UNDEFINED becomes "". StringToEnum upper-cases its input, so "pop_avg" gives
 * POP_AVG, unknown text gives UNDEFINED and null throws.
 */
using System;


namespace BRASATEC.ZaldeVia.Modules
{
    public static class EHbGraphOption
    {
        public enum Enum
        {
            UNDEFINED,							// "UNDEFINED"
            POP_AVG,							// "POP_AVG"	
            POP_EXP_MOVING_AVG,					// "POP_EXP_MOVING_AVG"
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.POP_AVG:
                    return "POP_AVG";
                case Enum.POP_EXP_MOVING_AVG:
                    return "POP_EXP_MOVING_AVG";
            }
            return "";
        }

        public static Enum StringToEnum(String strValue)
        {
            switch (strValue.ToUpper())
            {
                case "POP_AVG":
                    return Enum.POP_AVG;
                case "POP_EXP_MOVING_AVG":
                    return Enum.POP_EXP_MOVING_AVG;
            }
            return Enum.UNDEFINED;
        }

    }
}
