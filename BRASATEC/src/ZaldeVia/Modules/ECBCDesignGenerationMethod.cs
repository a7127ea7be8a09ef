/*
 * Maps the two design generation modes to and from their upper-case member names, so a mode can be
 * stored as text and read back.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Defines CBC design generation methods: normal and preview.
    /// </summary>
    public static class ECBCDesignGenerationMethod
    {
        public enum Enum
        {
            DESIGN_GEN_NORMAL,
            DESIGN_GEN_PREVIEW
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.DESIGN_GEN_NORMAL: return "DESIGN_GEN_NORMAL";
                case Enum.DESIGN_GEN_PREVIEW: return "DESIGN_GEN_PREVIEW";
                default: return "";
            }
        }

        public static Enum StringToEnum(string strValue)
        {
            // Input is upper-cased first, so "design_gen_preview" also matches; any unrecognised
            // text falls back to DESIGN_GEN_NORMAL, and a null string throws when ToUpper is
            // called.
            switch (strValue.ToUpper())
            {
                case "DESIGN_GEN_NORMAL": return Enum.DESIGN_GEN_NORMAL;
                case "DESIGN_GEN_PREVIEW": return Enum.DESIGN_GEN_PREVIEW;
                default: return Enum.DESIGN_GEN_NORMAL;
            }
        }
    }
}
