/*
 * Each enum is nested in a static class, so names read as EPath.Enum.STUDY and members never clash
 * between sets.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class EPath
    {
        public enum Enum
        {
            NONE,
            STUDY,
            CUR_DIR
        };
    }

    public static class ECBCDesignExport
    {
        public enum Enum
        {
            AUTHORING,
            EXPORT,
            ANALYSIS
        };
    }

    public static class EOverwrite
    {
        public enum Enum
        {
            NO,
            YES,
            YES_WITH_PROMPT
        };
    }

    public static class EExportVariableLabelSource
    {
        public enum Enum
        {
            /// <summary>
            /// Powers of two, so sources combine with bitwise OR, e.g. HEADER1 | QUESTION = 5;
            /// without a Flags attribute, ToString of 5 prints "5".
            /// </summary>
            NONE = 0x0,
            HEADER1 = 0x1,
            HEADER2 = 0x2,
            QUESTION = 0x4,
            ADDITIONAL = 0x8,
        };
    }

    public static class EPairAlign
    {
        public enum Enum
        {
            /// <summary>
            /// UNDEFINED is -1, so LEFT_LEFT is 0 and a default value is LEFT_LEFT, not UNDEFINED.
            /// </summary>
            UNDEFINED = -1,
            LEFT_LEFT,
            CENTER_CENTER,
            RIGHT_RIGHT,
            LEFT_RIGHT
        };
    }
}
