/*
 * Converts the missing-levels enum between its member, an upper-case string and a zero-based index
 * into a three-entry list of display labels. GetOptions lists the labels in the order INFERIOR,
 * UNAVAILABLE, MISSING. That order matches both the Description attributes and the indices used by
 * EnumToOption and OptionToEnum, so all three must change together.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EMissingLevels
    {
        public enum Enum
        {
            UNDEFINED,							// "UNDEFINED"

            [Description("Inferior to Included Levels")]
            INFERIOR,							// "INFERIOR"	

            [Description("Unavailable (Zero Probability of Choice)")]
            UNAVAILABLE,						// "UNAVAILABLE"	

            [Description("Missing at Random (Imputed from Population Information)")]
            MISSING,                            // "MISSING"	

        }
     
        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.INFERIOR:
                    return "INFERIOR";
                case Enum.UNAVAILABLE:
                    return "UNAVAILABLE";
                case Enum.MISSING:
                    return "MISSING";
            }
            return "";
        }       

        public static Enum StringToEnum(string strValue)
        {
            // Comparison happens after ToUpper, so "missing" gives MISSING; null throws.
            switch (strValue.ToUpper())
            {
                case "INFERIOR":
                    return Enum.INFERIOR;
                case "UNAVAILABLE":
                    return Enum.UNAVAILABLE;
                case "MISSING":
                    return Enum.MISSING;
            }
            return Enum.UNDEFINED;
        }

        public static string[] GetOptions()
        {
            return new string[]
            {
                "Inferior to Included Levels",
                "Unavailable (Zero Probability of Choice)",
                "Missing at Random (Imputed from Population Information)"
            };
        }



        public static int EnumToOption(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.INFERIOR:
                    return 0;
                case Enum.UNAVAILABLE:
                    return 1;
                case Enum.MISSING:
                    return 2;
            }
            // UNDEFINED also gets index 0, so UNDEFINED and INFERIOR share the first label.
            return 0;
        }

        public static Enum OptionToEnum(int lValue)
        {
            switch (lValue)
            {
                case 0:
                    return Enum.INFERIOR;
                case 1:
                    return Enum.UNAVAILABLE;
                case 2:
                    return Enum.MISSING;
            }
            // Any index outside 0 to 2, such as -1 or 3, gives INFERIOR, so OptionToEnum never
            // returns UNDEFINED, and UNDEFINED round-trips through an index as INFERIOR.
            return Enum.INFERIOR;
        }
    }
}
