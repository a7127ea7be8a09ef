/*
 * Defines numeric codes for analysis types, data categories with their display labels, line-feed
 * formats and verify-log severity; every member is given an explicit value, so the integer behind
 * each name is fixed.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// UNDEFINED takes 0, so an unset AnalysisType field or default(AnalysisType) reads as
    /// UNDEFINED rather than as a real analysis.
    /// </summary>
    public enum AnalysisType
    {
        UNDEFINED = 0, MAXDIFF = 1, ACA = 2, CVA = 3, ACBC = 4, CBC = 5
    }

    /// <summary>
    /// The enum sits inside a static class so callers write EDataCategory.Enum, the same pattern as
    /// Modules.EDataType.Enum and the other Modules types used in the interfaces.
    /// </summary>
    public static class EDataCategory
    {
        /// <summary>
        /// Values run without gaps from 0 to 43, so inserting or renumbering a member changes which
        /// name any stored integer maps to. Each Description attribute holds the display label,
        /// read through reflection or TypeDescriptor; for example OPEN_END (4) yields "Open-end".
        /// </summary>
        public enum Enum
        {
            /// <summary>
            /// CVA takes 0, so default(EDataCategory.Enum) is CVA, a real category rather than an
            /// undefined marker; an unset value cannot be told apart from CVA by its value alone.
            /// </summary>
            [System.ComponentModel.Description("CVA")] CVA = 0,
            [System.ComponentModel.Description("CVA System")] CVA_SYSTEM = 1,
            [System.ComponentModel.Description("Select")] SELECT = 2,
            [System.ComponentModel.Description("Numeric")] NUMERIC = 3,
            [System.ComponentModel.Description("Open-end")] OPEN_END = 4,
            [System.ComponentModel.Description("ACA Rating")] ACA_RATING = 5,
            [System.ComponentModel.Description("ACA Importance")] ACA_IMPORTANCE = 6,
            [System.ComponentModel.Description("ACA Pair")] ACA_PAIR = 7,
            [System.ComponentModel.Description("ACA Calibration")] ACA_CALIBRATION = 8,
            [System.ComponentModel.Description("ACA Unacceptable")] ACA_UNACCEPTABLE = 9,
            [System.ComponentModel.Description("ACA System")] ACA_SYSTEM = 10,
            [System.ComponentModel.Description("System")] SYSTEM = 11,
            [System.ComponentModel.Description("CBC Random Task")] CBC_RANDOM_TASK = 12,
            [System.ComponentModel.Description("CBC Fixed Task")] CBC_FIXED_TASK = 13,
            [System.ComponentModel.Description("CBC System")] CBC_SYSTEM = 14,
            [System.ComponentModel.Description("Free Format")] FREE_FORMAT = 15,
            [System.ComponentModel.Description("Free Format Check Box")] FREE_FORMAT_CHECK_BOX = 16,
            [System.ComponentModel.Description("Free Format Combo Box")] FREE_FORMAT_COMBO_BOX = 17,
            [System.ComponentModel.Description("Free Format Hidden")] FREE_FORMAT_HIDDEN = 18,
            [System.ComponentModel.Description("Free Format Numeric")] FREE_FORMAT_NUMERIC = 19,
            [System.ComponentModel.Description("Free Format Radio")] FREE_FORMAT_RADIO = 20,
            [System.ComponentModel.Description("Free Format Text")] FREE_FORMAT_TEXT = 21,
            [System.ComponentModel.Description("Free Format Text Area")] FREE_FORMAT_TEXTAREA = 22,
            [System.ComponentModel.Description("Grid")] GRID = 23,
            [System.ComponentModel.Description("Ranking")] RANKING = 24,
            [System.ComponentModel.Description("Constant Sum")] CONSTANT_SUM = 25,
            [System.ComponentModel.Description("MaxDiff")] MAXDIFF = 26,
            [System.ComponentModel.Description("MaxDiff System")] MAXDIFF_SYSTEM = 27,
            [System.ComponentModel.Description("Quota")] QUOTA = 28,
            [System.ComponentModel.Description("ACBC BYO")] ACBC_BYO = 29,
            [System.ComponentModel.Description("ACBC Screening")]  ACBC_SCREENING = 30,
            [System.ComponentModel.Description("ACBC Must Have")] ACBC_MUST_HAVE = 31,
            [System.ComponentModel.Description("ACBC Unacceptable")] ACBC_UNACCEPTABLE = 32,
            [System.ComponentModel.Description("ACBC Choice Task")] ACBC_CHOICE_TASK = 33,
            [System.ComponentModel.Description("ACBC Calibration")] ACBC_CALIBRATION = 34,
            [System.ComponentModel.Description("ACBC System")] ACBC_SYSTEM = 35,
            [System.ComponentModel.Description("Pass-In Field")] PASS_IN_FIELD = 36,
            [System.ComponentModel.Description("Password Field")] PASSWORD_FIELD = 37,
            [System.ComponentModel.Description("Merged Field")] MERGED_FIELD = 38,
            [System.ComponentModel.Description("Merged Variable")] MERGED_VARIABLE = 39,
            [System.ComponentModel.Description("Constructed List")] CONSTRUCTED_LIST = 40,
            [System.ComponentModel.Description("Semantic Differential")] SEMANTIC_DIFFERENTIAL = 41,
            [System.ComponentModel.Description("Segment Variable")] SEGMENT_VARIABLE = 42,
            /// <summary>
            /// ANALYSIS is the highest value, so appending a new category as 44 leaves every
            /// existing code unchanged.
            /// </summary>
            [System.ComponentModel.Description("Analysis")] ANALYSIS = 43
        }
    }
    /// <summary>
    /// INVALID is 0, so a default or uninitialised value of this enum reads as INVALID.
    /// </summary>
    public static class ELineFeedFormat
    {
        public enum Enum { INVALID = 0, PC = 1, UNIX = 2, MAC = 3 };

    }

    /// <summary>
    /// Members rise in value from NORMAL to ERROR, and NORMAL is the zero default.
    /// </summary>
    public static class EVerifyLogMode
    {
        public enum Enum { NORMAL = 0, WARNING = 1, ERROR = 2 }
    }

}
