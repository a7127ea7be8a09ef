/*
 * Maps the fit criterion enum to upper-case strings and back. LINEAR_THETA and QUADRATIC_THETA
 * round-trip, and UNDEFINED becomes "". StringToEnum upper-cases its input, so "linear_theta"
 * matches, unknown text gives UNDEFINED and null throws.
 */
using System;


namespace BRASATEC.ZaldeVia.Modules
{
    public static class EMonoRegFitCriterion
    {
        public enum Enum
        {
            UNDEFINED,							// "UNDEFINED"
            LINEAR_THETA,						// "LINEAR_THETA"
            QUADRATIC_THETA,					// "QUADRATIC_THETA"
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.LINEAR_THETA:
                    return "LINEAR_THETA";
                case Enum.QUADRATIC_THETA:
                    return "QUADRATIC_THETA";
            }
            return "";
        }

        public static Enum StringToEnum(String strValue)
        {
            switch (strValue.ToUpper())
            {
                case "LINEAR_THETA":
                    return Enum.LINEAR_THETA;
                case "QUADRATIC_THETA":
                    return Enum.QUADRATIC_THETA;
            }
            return Enum.UNDEFINED;
        }

    }
}
