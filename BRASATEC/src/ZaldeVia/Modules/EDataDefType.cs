/*
 * Maps data-definition kinds to display text such as "Pass-In" and back; text that does not match
 * parses to UNDEFINED, and UNDEFINED has no text case.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class EDataDefType
    {
        public static String EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.PASS_IN: return "Pass-In"; 
                case Enum.PASSWORD: return "Password"; 
                case Enum.MERGED: return "Merged"; 
            }
            return "";
        }

        public static Enum StringToEnum(String strValue)
        {
            // Upper-casing lets the display text round-trip: "Pass-In" becomes "PASS-IN", which
            // matches the first case.
            switch(strValue.ToUpper())
            {
                case "PASS-IN": return Enum.PASS_IN; 
                case "PASSWORD": return Enum.PASSWORD; 
                case "MERGED": return Enum.MERGED; 
            }
            return Enum.UNDEFINED;
        }

        public enum Enum
        {
            UNDEFINED = 0,
            PASS_IN,
            PASSWORD,
            MERGED,            
        }
    }
}
