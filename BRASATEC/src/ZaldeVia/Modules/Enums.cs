namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// The code strings and the numeric values in this class are persisted, so they must not
    /// change.
    /// </summary>
    public static class ECbcResponseType
    {
        //Exposed Enum values    
        public enum Enum : int
        {
            UNDEFINED = 0,
            DISCRETE_CHOICE = 1,
            CONSTANT_SUM = 2,
            BEST_WORST = 3
        };

        //These mappings of values must remain constant inside of library
        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case (Enum.DISCRETE_CHOICE):
                    return "DISCRETE_CHOICE";
                case (Enum.CONSTANT_SUM):
                    return "CONSTANT_SUM";
                case (Enum.BEST_WORST):
                    return "BEST_WORST";
            }

            // UNDEFINED, and any value outside the enum, maps to an empty string. StringToEnum
            // turns that empty string back into UNDEFINED, so the round trip holds.
            return "";
        }

        //These mappings of values must remain constant inside of library
        public static Enum StringToEnum(string strValue)
        {
            // Matching ignores case. A null input throws NullReferenceException from ToUpper.
            switch (strValue.ToUpper())
            {
                case ("DISCRETE_CHOICE"):
                    return ECbcResponseType.Enum.DISCRETE_CHOICE;
                case ("CONSTANT_SUM"):
                    return ECbcResponseType.Enum.CONSTANT_SUM;
                case ("BEST_WORST"):
                    return ECbcResponseType.Enum.BEST_WORST;
            }

            // Any unrecognised text, including an empty string, returns UNDEFINED rather than
            // throwing.
            return ECbcResponseType.Enum.UNDEFINED;
        }
    }

    /// <summary>
    /// The PAIRWISE and SINGLE codes are persisted as text, so their names and values must stay
    /// stable.
    /// </summary>
    public static class ECvaWebTaskType
    {
        //Exposed Enum values    
        public enum Enum : int
        {
            UNDEFINED = 0,
            PAIRWISE = 1,
            SINGLE = 2
        };

        //These mappings of values must remain constant inside of library
        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case (Enum.PAIRWISE):
                    return "PAIRWISE";
                case (Enum.SINGLE):
                    return "SINGLE";
            }

            // UNDEFINED, and any value outside the enum, maps to an empty string. StringToEnum
            // turns that empty string back into UNDEFINED.
            return "";
        }

        //These mappings of values must remain constant inside of library
        public static Enum StringToEnum(string strValue)
        {
            // Matching ignores case, so "single" gives SINGLE. A null input throws
            // NullReferenceException.
            switch (strValue.ToUpper())
            {
                case ("PAIRWISE"):
                    return ECvaWebTaskType.Enum.PAIRWISE;
                case ("SINGLE"):
                    return ECvaWebTaskType.Enum.SINGLE;
            }

            return ECvaWebTaskType.Enum.UNDEFINED;
        }
    }
}
