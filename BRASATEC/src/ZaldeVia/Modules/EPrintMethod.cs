using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Defines types of console printing. Print to the console (text-based) or in
    /// a graphical environment.
    /// </summary>
    public static class EPrintMethod
    {
        /// <summary>
        /// UNDEFINED is first, so an unset value prints neither way.
        /// </summary>
        public enum Enum
        {
            UNDEFINED,
            TEXT,
            GRAPHICAL
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.TEXT: return "TEXT";
                case Enum.GRAPHICAL: return "GRAPHICAL";
                default: return "";
            }
        }

        /// <summary>
        /// Matching ignores case; unknown text yields UNDEFINED and a null string throws.
        /// </summary>
        public static Enum StringToEnum(string strValue)
        {
            switch (strValue.ToUpper())
            {
                case "TEXT": return Enum.TEXT;
                case "GRAPHICAL": return Enum.GRAPHICAL;
                default: return Enum.UNDEFINED;
            }
        }
    }
}
