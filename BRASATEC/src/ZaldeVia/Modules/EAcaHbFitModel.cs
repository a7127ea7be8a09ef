/*
 * Maps the fit-model enum to and from upper-case strings. EnumToString gives "" for UNDEFINED, and
 * StringToEnum compares after ToUpper, so "pairs" gives PAIRS and unknown text gives UNDEFINED; a
 * null string throws.
 */
using System;


namespace BRASATEC.ZaldeVia.Modules
{
    public static class EAcaHbFitModel
    {
        public enum Enum
        {
            UNDEFINED,							// "UNDEFINED"
            PAIRS,								// "PAIRS"	
            PAIRS_AND_PRIORS,					// "PAIRS_AND_PRIORS"
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.PAIRS:
                    return "PAIRS";
                case Enum.PAIRS_AND_PRIORS:
                    return "PAIRS_AND_PRIORS";
            }
            // UNDEFINED reaches this line, so it round-trips as "" and then back to UNDEFINED.
            return "";
        }

        public static Enum StringToEnum(String strValue)
        {
            switch (strValue.ToUpper())
            {
                case "PAIRS":
                    return Enum.PAIRS;
                case "PAIRS_AND_PRIORS":
                    return Enum.PAIRS_AND_PRIORS;
            }
            return Enum.UNDEFINED;
        }

    }
}
