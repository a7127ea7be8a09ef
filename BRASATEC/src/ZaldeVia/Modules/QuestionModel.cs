/*
 * Defines enums that classify questions and their input styles, skip targets and timing,
 * randomization, quota counting, report export formats, respondent status and semantic
 * differential start positions. Most members carry a System.ComponentModel.Description attribute
 * whose text serves as the display label; reading it takes reflection on the enum field, and
 * members without one have only their identifier. Explicit numbers matter whenever values are cast
 * from integers: a number no member uses still casts without error but is not a named member.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Values are explicit and skip 12 (AcaUnacceptable is 11, CbcRandom is 13), so
    /// (QuestionType)12 is a valid cast but Enum.IsDefined returns false for it. Undefined is 0,
    /// which is also the default value of a field of this type, and its description text is empty.
    /// </summary>
    public enum QuestionType
    {
        [System.ComponentModel.Description("")]
        Undefined = 0,

        [System.ComponentModel.Description("CVA Task")]
        Cva = 1,

        [System.ComponentModel.Description("Select")]
        Select = 2,

        [System.ComponentModel.Description("Numeric")]
        Numeric = 3,

        [System.ComponentModel.Description("Open-end")]
        OpenEnd = 4,

        [System.ComponentModel.Description("Login")]
        Login = 5,

        [System.ComponentModel.Description("Text")]
        Text = 6,

        [System.ComponentModel.Description("ACA Rating")]
        AcaRating = 7,

        [System.ComponentModel.Description("ACA Importance")]
        AcaImportance = 8,

        [System.ComponentModel.Description("ACA Pairs")]
        AcaPair = 9,

        [System.ComponentModel.Description("ACA Calibration")]
        AcaCalibration = 10,

        [System.ComponentModel.Description("ACA Unacceptable")]
        AcaUnacceptable = 11,

        [System.ComponentModel.Description("CBC Random Task")]
        CbcRandom = 13,

        [System.ComponentModel.Description("CBC Fixed Task")]
        CbcFixed = 14,

        [System.ComponentModel.Description("Free Format")]
        FreeFormat = 15,

        [System.ComponentModel.Description("Grid")]
        Grid = 16,

        [System.ComponentModel.Description("Ranking")]
        Ranking = 17,

        [System.ComponentModel.Description("Constant Sum")]
        ConstantSum = 18,

        [System.ComponentModel.Description("Page Break")]
        PageBreak = 19,

        [System.ComponentModel.Description("Terminate")]
        Termination = 20,

        [System.ComponentModel.Description("MaxDiff Set")]
        MaxDiff = 21,

        [System.ComponentModel.Description("Quota")]
        Quota = 22,

        [System.ComponentModel.Description("ACBC Build-Your-Own")]
        AcbcByo = 23,

        [System.ComponentModel.Description("ACBC Screening Task")]
        AcbcScreening = 24,

        [System.ComponentModel.Description("ACBC Must Have")]
        AcbcMustHave = 25,

        [System.ComponentModel.Description("ACBC Unacceptable")]
        AcbcUnacceptable = 26,

        [System.ComponentModel.Description("ACBC Choice Task Tournament")]
        AcbcChoice = 27,

        [System.ComponentModel.Description("ACBC Calibration Concept")]
        AcbcCalibration = 28,

        [System.ComponentModel.Description("Semantic Differential")]
        SemanticDifferential = 29,

        [System.ComponentModel.Description("Library")]
        Library = 30,

        [System.ComponentModel.Description("Custom")]
        Custom = 31
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no member and has no description; the
    /// same holds for SelectQuestionInputType and QuotaCellCountMethod.
    /// </summary>
    public enum RankingQuestionInputType
    {
        [System.ComponentModel.Description("Numeric Input Boxes")]
        NUMERIC = 1,
        [System.ComponentModel.Description("Drop Downs")]
        COMBO = 2,
        [System.ComponentModel.Description("Drag and Drop to Container")]
        DRAG_AND_DROP_CONTAINER = 3,
        [System.ComponentModel.Description("Drag and Drop Sort Vertically")]
        DRAG_AND_DROP_VERTICAL = 4,
        [System.ComponentModel.Description("Drag and Drop Sort Horizontally")]
        DRAG_AND_DROP_HORIZONTAL = 5
    }

    public enum SelectQuestionInputType
    {
        [System.ComponentModel.Description("Radio")]
        RADIO = 1,
        [System.ComponentModel.Description("CheckBox")]
        CHECK = 2,
        [System.ComponentModel.Description("Dropdown")]
        COMBO = 3,
    }    

    /// <summary>
    /// Numbering starts at 0, so a default SkipToType is NAMED_QUESTION, and a default SkipType
    /// below is PRE_SKIP.
    /// </summary>
    public enum SkipToType
    {
        [System.ComponentModel.Description("Named Question")]
        NAMED_QUESTION = 0,
        [System.ComponentModel.Description("Next Question")]
        NEXT_QUESTION = 1,
        [System.ComponentModel.Description("End of Block")]
        END_OF_BLOCK = 2,
        [System.ComponentModel.Description("Next Loop Iteration")]
        NEXT_LOOP_ITERATION = 3,
        [System.ComponentModel.Description("End of Loop")]
        END_OF_LOOP = 4
    }

    public enum SkipType
    {
        [System.ComponentModel.Description("Pre-Skip")]
        PRE_SKIP = 0,
        [System.ComponentModel.Description("Post-Skip")]
        POST_SKIP = 1
    }

    /// <summary>
    /// Marked obsolete without the error flag, so existing uses still build but are flagged when
    /// referenced.
    /// </summary>
    [System.Obsolete("This enum is a 'catch all' where the consumers only use a part of the options. Better to break down for specific use cases.")]
    public enum RandomizationType
    {
        None = 0,
        All = 1,
        Range = 2,
        LeastFillCounts = 3,
        LeastFillPercentages = 4,
    }

    public enum QuotaCellCountMethod
    {
        Completes = 1,
        InProcess = 2
    }

    /// <summary>
    /// No explicit values, so EXCEL_XLS is 0 through HBU at 4; reordering the members changes the
    /// number stored for each one.
    /// </summary>
    public enum ReportExportOption
    {
        EXCEL_XLS,
        EXCEL_XLSX,
        CSV,
        UTL,
        HBU
    }

    /// <summary>
    /// Values are 2, 4 and 5, and the default 0 matches no member. The enum has no Flags attribute,
    /// and 5 is 4 plus 1, so a bitwise test such as (status &amp; TERM_INCOMPLETE) != 0 is also
    /// true for TERM_COMPLETE; only an equality comparison separates the two.
    /// </summary>
    public enum RespondentTerminationStatus
    {
        [System.ComponentModel.Description("Incomplete")]
        NOT_TERM_INCOMPLETE = 0x02,

        [System.ComponentModel.Description("Disqualified")]
        TERM_INCOMPLETE = 0x04,

        [System.ComponentModel.Description("Qualified / Complete")]
        TERM_COMPLETE = 0x05
    }

    /// <summary>
    /// Default is 0 with an empty description, so it shows no label; the positions Left, Center and
    /// Right run 1 to 3, followed by Invisible and Custom.
    /// </summary>
    public enum SemanticDifferentialStartPosition
    {
        [System.ComponentModel.Description("")]
        Default = 0,

        [System.ComponentModel.Description("Left")]
        Left = 1,

        [System.ComponentModel.Description("Center")]
        Center = 2,

        [System.ComponentModel.Description("Right")]
        Right = 3,

        [System.ComponentModel.Description("Invisible")]
        Invisible = 4,

        [System.ComponentModel.Description("Custom")]
        Custom = 5
    }
}
