using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Designed to bring all of the chunks of strings in BRASATECConstants together and prevent duplication.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [System.Obsolete("Refactor along with BRASATECConstants")]
    public static class GlobalStrings
    {
        /// <summary>
        /// Members declared const are copied into every assembly that compiles against them, so
        /// changing one of these values takes effect only after those callers are rebuilt. Here {0}
        /// takes the feature name.
        /// </summary>
        public const string STR_FEATURE_NOT_LICENSED = @"This feature ({0}) is not available because a license does not exist.  Please contact your company's license administrator, or contact Harbor Analytics to purchase a license.";
        /// <summary>
        /// {0} is the current record count and {1} the demo limit. {2} completes the last sentence
        /// with a past participle. For example, the arguments 50, 50 and "accumulated" end it with
        /// "No data records will be accumulated."
        /// </summary>
        public const string STR_EXCEEDED_DEMO_DAT_SIZE = @"The number of current respondent data records ({0}) is greater than or equal to the number a demo study permits ({1}).  No data records will be {2}.";
        /// <summary>
        /// The same slots as the previous template, plus one more. {2} is the number of records
        /// that will still fit and {3} is the trailing participle. For example, 40, 50, 10,
        /// "accumulated" reads "Only 10 data records will be accumulated."
        /// </summary>
        public const string STR_EXCEEDED_DIFF_DEMO_DAT_SIZE = @"The number of current respondent data records ({0}) plus the number to be accumulated is greater than or equal to the number a demo study permits ({1}).  Only {2} data records will be {3}.";
        public const string STR_DAT_ACCUM_WILL_EXCEED_DEMO_DAT_SIZE = @"The number of respondent data records to be accumulated is greater than a demo study permits ({0}).  No new data records will be accumulated.";
        /// <summary>
        /// This mirrors the demo template above, with the academic lab limit as {1} in place of the
        /// demo limit.
        /// </summary>
        public const string STR_EXCEEDED_LAB_DAT_SIZE = @"The number of current respondent data records ({0}) is greater than or equal to the number an academic lab license permits ({1}).  No data records will be {2}.";
        public const string STR_EXCEEDED_DIFF_LAB_DAT_SIZE = @"The number of current respondent data records ({0}) plus the number to be accumulated is greater than or equal to the number an academic lab license permits ({1}).  Only {2} data records will be {3}.";
        public const string STR_DAT_ACCUM_WILL_EXCEED_LAB_DAT_SIZE = @"The number of existing respondent data records plus the number to be accumulated is greater than an academic lab license permits ({0}).  No new data records will be accumulated.";
        /// <summary>
        /// In a verbatim string, doubled quotes become single quotes in the text. This lets the
        /// HTML attribute values be written inline. The markup is a complete div with inline styles
        /// and a link, and it has no format placeholders.
        /// </summary>
        public const string STR_PAGE_FOOTER_DEMO_HTML = @"<div style=""background-color:#ffffff; text-align:center; font-family:arial; font-size: 12px; color: #000000; padding:5px; margin-top:30px"">This questionnaire was created with a demo version of Harbor Analytics's Lighthouse Studio program.  This demo version may not be used for commercial purposes. &nbsp;&nbsp;<a href = ""http://www.harboranalytics.example"" style=""color:#0000ff;"">www.harboranalytics.example</a></div>";
        public const string STR_ADD_QUESTIONS_NOT_ALLOWED = @"Additional questions cannot be added because of the license size.  Please contact your company's license administrator, or contact Harbor Analytics to upgrade the license size.";
        public const string STR_ADD_QUESTIONS_NOT_ALLOWED_DEMO = @"Additional questions cannot be added to this demo study because of the study size.  Please contact your company's license administrator, or contact Harbor Analytics to purchase Lighthouse Studio.";
        public const string STR_PASTE_QUESTIONS_NOT_ALLOWED = @"The question(s) cannot be pasted because of the license size.  Please contact your company's license administrator, or contact Harbor Analytics to upgrade the license size.";
        public const string STR_PASTE_QUESTIONS_NOT_ALLOWED_DEMO = @"The question(s) cannot be pasted into this demo study because of the study size.  Please contact your company's license administrator, or contact Harbor Analytics to purchase Lighthouse Studio.";
        /// <summary>
        /// This template has no placeholders. The doubled quotes produce quoted example labels in
        /// the displayed warning.
        /// </summary>
        public const string STR_CBC_CONCEPT_LABELS_NOTE = @"Warning: Concept labels must be generic labels for concepts (such as ""Option 1"" ""Alternative B"", etc.) that would NOT convey specific meaning that could impact preferences for concepts.  No utility is estimated for concept labels (no Alternative Specific Constants), so it would be a big mistake to put brand names or other labels here that convey preference meaning to respondents.  The concept labels are only for helping the respondent navigate the choice tasks.";
        public const string STR_CBC_CONST_SUM_DUAL_NONE_NOTE = @"The ""Dual-Response None Option"" is not compatible with the ""Constant Sum / Allocation"" response type.";
        /// <summary>
        /// {0} takes the line number in the study file where reading failed.
        /// STR_UNEXPECTED_STUDY_FILE_VALUE below takes the same argument.
        /// </summary>
        public const string STR_INVALID_STUDY_DATA = @"Invalid study data on line {0}.";
        public const string STR_UNEXPECTED_STUDY_FILE_VALUE = @"Unexpected value found in study file on line {0}.";
        public const string STR_ERROR_TEXT_HELP = @"The ""Error Text"" setting is an optional string that can be unique for each General Interviewing Question, Grid Row/Column, and Free Format Variable.  This text will be substituted for the [%ErrText()%] function in the error messages when an error occurs for this specific question.";
        public const string STR_UPLOADFTP_LOAD_CANCELED = @"The FTP settings file load has been canceled.";
        /// <summary>
        /// {0} is the line number in the FTP settings file at which the version check failed.
        /// </summary>
        public const string STR_UPLOADFTP_INVALID_FILE_VERSION = @"Invalid FTP settings file version on line {0}.";
        /// <summary>
        /// {0} appears three times and {1} once. The same argument fills every {0}, so a single
        /// kind name, such as segment or weight column, is repeated throughout the sentence.
        /// </summary>
        public const string STR_SEGMENT_CIRCULAR_REFERENCE = @"The {0} '{1}' values cannot be computed due to a circular reference in the logic. You might get this error if this {0} references itself or if it references another segment or weight column that in turn references the values from this {0}.";
        public const string STR_COND_REL_UPDATED_INDICES = @"This study has one or more exercises with Conditional Display settings.  Some design types (alternative-specific or partial profile) have the potential to show a ""missing"" level.  Previously there was no way to specify what should be shown for a ""missing"" level.  The conditional text specified for level 1 was also used for missing levels.  Specifying what text should be shown for the missing level is now possible.  We have included a ""0"" in the Conditional Display table to indicate the ""missing"" level.  We strongly recommend that you review all Conditional Display tables in this study.";
        public const string STR_LOAD_SYMBOL_TABLE_VARIABLES_FAILED = @"Load symbol tables failed.";
        public const string STR_MXD_INDIRECT_NUM_PER_SET = @"Warning: it is not recommended to use the Anchored Scaling (Dual-Response Indirect Method) with MaxDiff questionnaires that display more than 4 items per set.  Displaying more than 4 items per set leads to an increase in responses of ""Only some of these are important"" which provides weak information for anchoring the scores to the threshold.";
        /// <summary>
        /// This is a regular, non-verbatim string with no braces. It can therefore be shown as it
        /// is or passed through string.Format without escaping.
        /// </summary>
        public const string MaxDiffDirectAnchoringNoLogicWarning = "Warning: No threshold logic has been specified.  An anchor cannot be established unless MaxDiff items are above or below a defined threshold of utility for respondents.  For example, if answering a 4 or 5 on a 5-point scale from a question named Q5 means that Item8 exceeds the anchor threshold, then the logic Q5>3 should be supplied in the grid for Item8.";
        /// <summary>
        /// This text has no placeholders. The quoted SetListLength(x) is literal guidance text, and
        /// x is not filled in by formatting.
        /// </summary>
        public const string STR_MAXDIFF_LIST_MISSING_SETLISTLENGTH = @"To generate the MaxDiff design before the survey, add ""SetListLength(x)"" on a new line at the end of the constructed list logic, where ""x"" is the number of items in the constructed list.";
        /// <summary>
        /// The labels from here down to STR_PG_FORMAT take no format arguments. They are grouped by
        /// blank lines into related settings, and a unit in parentheses, such as pixels or %, is
        /// part of the displayed label.
        /// </summary>
        public const string STR_PG_SCREENERS = @"Screening Tasks";
        public const string STR_PG_NUM_SCREENERS = @"Number of Screening Tasks";
        public const string STR_PG_NUM_CONCEPTS_PER_SCREENING_TASK = @"Number of Concepts per Screening Task";
        public const string STR_PG_ACBC_MIN_ATTS_TO_VARY = @"Minimum Attributes to Vary from BYO Selections";
        public const string STR_PG_ACBC_MAX_ATTS_TO_VARY = @"Maximum Attributes to Vary from BYO Selections";
        public const string STR_PG_ACBC_DESIGN_METHOD = @"BYO-Product Modification Strategy";
        public const string STR_PG_MUST_HAVES = @"Must Haves";
        public const string STR_PG_NUM_MUST_HAVES = @"Number of Must Haves";
        public const string STR_PG_UNACCEPTABLES = @"Unacceptables";
        public const string STR_PG_NUM_UNACCEPTABLES = @"Number of Unacceptables";
        public const string STR_PG_CHOICE_TASK_TOURNAMENT = @"Choice Task Tournament";
        public const string STR_PG_NUM_CONCEPTS_PER_CHOICE_TASK = @"Number of Concepts per Choice Task";
        public const string STR_PG_MAX_PRODS_BROUGHT_INTO_TOURNAMENT = @"Maximum Number of Product Concepts Brought into Choice Tournament";
        public const string STR_PG_CALIBS = @"Calibration Concepts";
        public const string STR_PG_NUM_CALIBS = @"Number of Calibration Concepts";
        public const string STR_PG_AVOID_DOMINATED = @"Avoid Dominated Concepts";

        public const string STR_PG_ALTERNATING_COLORS = @"Alternating Colors";
        public const string STR_PG_ALTERNATING_COLOR_1 = @"Alternating Color 1";
        public const string STR_PG_ALTERNATING_COLOR_2 = @"Alternating Color 2";
        public const string STR_PG_SHOW_ALT_COLORS = @"Show Alternating Colors";
        public const string STR_PG_ATTRIBUTE_LABELS = @"Attribute Labels";
        public const string STR_PG_SHOW_ATTRIBUTE_LABELS = @"Show Attribute Labels";
        public const string STR_PG_QUESTION_FORMAT = @"Question Format";
        public const string STR_PG_QUESTION_WIDTH = @"Question Width (pixels)";
        public const string STR_PG_TASK_ALIGN = @"Task Alignment";
        public const string STR_PG_CELL_PADDING = @"Cell Padding (pixels)";
        public const string STR_PG_LEVEL_BORDER = @"Level Border (pixels)";
        public const string STR_PG_CONCEPT_BORDER = @"Concept Border (pixels)";
        public const string STR_PG_HEADER_ROW_BACKGROUND_COLOR = @"Header Row Background Color";
        public const string STR_PG_PROHIB_ERROR_COLOR = @"Prohibition Error Color";

        public const string STR_PG_ATTRIBUTE_DISPLAY = @"Attribute Labels Display";
        public const string STR_PG_ATT_COL_HEADER_LABEL = @"Attribute Header Label";
        public const string STR_PG_ATT_COL_HEADER_LABEL_JUSTIFY = @"Attribute Header Justify";
        public const string STR_PG_ATT_COL_WIDTH = @"Attribute Labels Column Width (%)";
        public const string STR_PG_LEVEL_DISPLAY = @"Level Display";
        public const string STR_PG_LEV_COL_HEADER_LABEL = @"Level Header Label";
        public const string STR_PG_LEV_COL_HEADER_LABEL_JUSTIFY = @"Level Header Justify";
        public const string STR_PG_LEV_OPTION_DEFAULT_TEXT = @"Option Default Text";
        public const string STR_PG_PRICE_DISPLAY = @"Price Display";
        public const string STR_PG_SHOW_PRICE = @"Show Price";
        public const string STR_PG_PRICE_COL_HEADER_LABEL = @"Price Header Label";
        public const string STR_PG_PRICE_COL_HEADER_LABEL_JUSTIFY = @"Price Header Justify";
        public const string STR_PG_POSITIVE_PRICE = @"Positive Price Label";
        public const string STR_PG_NEGATIVE_PRICE = @"Negative Price Label";
        /// <summary>
        /// The tripled quote at the start of the verbatim string yields one opening quote followed
        /// by the text. The label therefore reads with No Price Change in quotes.
        /// </summary>
        public const string STR_PG_NEUTRAL_PRICE = @"""No Price Change"" Label";
        public const string STR_PG_TOTAL_LABEL = @"Total Label";
        public const string STR_PG_PRICE_BOX_WIDTH = @"Price Box Width (pixels)";
        public const string STR_PG_TOTAL_ROW_BACKGROUND_COLOR = @"Total Row Background Color";
        public const string STR_PG_PRICE_ADJUSTMENT_WARNING_COLOR = @"Price Adjustment Warning Color";

        public const string STR_PG_TASK_WIDTH = @"Task Width (pixels)";
        public const string STR_PG_CONCEPT_ACCEPT_LABEL = @"Concept Acceptance Label";
        public const string STR_PG_CONCEPT_REJECT_LABEL = @"Concept Rejection Label";
        public const string STR_PG_SIDE_PANEL_HEADER = @"Side Panel (for displaying optional graphic)";
        public const string STR_PG_SIDE_PANEL = @"Side Panel Text";
        public const string STR_PG_SIDE_PANEL_POSITION = @"Side Panel Position";
        public const string STR_PG_QUESTION_BODY = @"Question Body";
        public const string STR_PG_BODY_ALIGNMENT = @"Body Alignment";
        public const string STR_PG_NO_RULES_EXIST_LABEL = @"No Rules Exist Label";
        public const string STR_PG_RULES_EXIST_LABEL = @"Rules Exist Label";
        public const string STR_PG_BODY_TEXT = @"Body Text";

        public const string STR_PG_ATT_LEV_SETTINGS = @"Attribute Level Settings";
        public const string STR_PG_AT_LEAST_LABEL = @"At Least Label";
        public const string STR_PG_AT_MOST_LABEL = @"At Most Label";
        public const string STR_PG_LABEL_SEPARATOR = @"Label Separator";
        public const string STR_PG_NONE_OF_THE_ABOVE = @"None of the Above Label";
        public const string STR_PG_ATT_LEV_DISPLAY = @"Attribute Level Display";
        public const string STR_PG_COMMON_LEVEL_BG_COLOR = @"Common Level Background Color";
        public const string STR_PG_COMMON_LEVEL_TEXT_COLOR = @"Common Level Text Color";

        public const string STR_PG_CONCEPT_TEXT = @"Concept Text";
        public const string STR_PG_BEST_CONCEPT_TEXT = @"Best Concept Text";
        public const string STR_PG_BYO_CONCEPT_TEXT = @"BYO Concept Text";

        public const string STR_PG_SCALE_SETTINGS = @"Scale Settings";
        public const string STR_PG_INPUT_TYPE = @"Input Type";
        public const string STR_PG_DISPLAY_DIRECTION = @"Display Direction";
        /// <summary>
        /// The parenthetical note is part of the label, so it is displayed to the user.
        /// </summary>
        public const string STR_PG_COMBO_DEFAULT_TEXT = @"Default Text (Dropdown Input Only)";
        public const string STR_PG_PURCHASE_INTENT_SCALE = @"Scale (Higher Number Indicates Higher Purchase Intent)";
        public const string STR_PG_SCALE_POINTS = @"Number of Scale Points";

        public const string STR_PG_BYO_LAYOUT = @"BYO Layout";
        public const string STR_PG_TOP_PANEL = @"Top Panel";
        public const string STR_PG_TOP_PANEL_TEXT = @"Top Panel Text";
        public const string STR_PG_TOP_PANEL_H_POSITION = @"Top Panel Horizontal Position";
        public const string STR_PG_BOTTOM_PANEL = @"Bottom Panel";
        public const string STR_PG_BOTTOM_PANEL_TEXT = @"Bottom Panel Text";
        public const string STR_PG_BOTTOM_PANEL_H_POSITION = @"Bottom Panel Horizontal Position";
        public const string STR_PG_LEFT_PANEL = @"Left Panel";
        public const string STR_PG_LEFT_PANEL_TEXT = @"Left Panel Text";
        public const string STR_PG_LEFT_PANEL_H_POSITION = @"Left Panel Horizontal Position";
        public const string STR_PG_LEFT_PANEL_V_POSITION = @"Left Panel Vertical Position";
        public const string STR_PG_LEFT_PANEL_WIDTH = @"Left Panel Width (pixels)";
        public const string STR_PG_RIGHT_PANEL = @"Right Panel";
        public const string STR_PG_RIGHT_PANEL_TEXT = @"Right Panel Text";
        public const string STR_PG_RIGHT_PANEL_H_POSITION = @"Right Panel Horizontal Position";
        public const string STR_PG_RIGHT_PANEL_V_POSITION = @"Right Panel Vertical Position";
        public const string STR_PG_RIGHT_PANEL_WIDTH = @"Right Panel Width (pixels)";

        public const string STR_PG_FORMAT = @"Format";

        /// <summary>
        /// Unlike the const members, static readonly values are read from this assembly at run
        /// time. These are regular strings, so each \n becomes a real line break, giving a blank
        /// line between paragraphs. {0} takes the feature name.
        /// </summary>
        public static readonly string STR_FEATURE_NOT_ALLOWED_IN_DEMO =
            "This feature ({0}) is not available in demo studies.\n\nWhen you purchase a license this feature will be available.";

        /// <summary>
        /// {0} takes the feature name, and \n\n separates the two paragraphs.
        /// </summary>
        public static readonly string STR_FEATURE_NOT_ALLOWED_LICENSE_EXCEEDED =
            "This feature ({0}) is not available because the current license has been exceeded.\n\nWhen you purchase a license, upgrade your license, or reduce your current study so that it does not exceed your license, this feature will be available.";

        /// <summary>
        /// This string has no placeholders, so it is shown as it is.
        /// </summary>
        public static readonly string STR_DEMO_DESIGN_REPEATS_CVA_TASKS =
            "This demo version uses random tasks and only one version.\n\nHowever, the CBC Design Report corresponds to the design the professional version produces.";

        public static readonly string STR_DEMO_DESIGN_REPEATS_CBC_TASKS =
            "This demo version uses the random task generation method and only one version.\n\nHowever, the CBC Design Report corresponds to the design the professional version produces.";

        /// <summary>
        /// This string has no placeholders. Its doubled hyphens and parenthetical text are literal
        /// characters.
        /// </summary>
        public static readonly string STR_DEMO_DESIGN_REPEATS_MAXDIFF_TASKS =
            "This demo of MaxDiff produces the same version repeated, with items appearing in sequential order (i.e., shows the same sequence to all respondents -- prohibitions are ignored).  The professional version of the software draws from an actual experimental design, and the design varies from respondent to respondent.\n\nHowever, the CBC Design Report corresponds to the design the professional version produces.";

        /// <summary>
        /// This is a verbatim string with no escapes or placeholders. Its double space after the
        /// colon is part of the text.
        /// </summary>
        public static readonly string STR_ACA_IMP_GROUP_CAPI_WARNING =
            @"Warning:  When using group means and collecting data using Offline Surveys, it is important to have an adequate number of respondents on each device for the Importance Seeding algorithm to work properly.";

        public static readonly string STR_ACA_IMP_GROUP_OR_EQUAL_HB_WARNING =
            @"Warning:  When using group means or equal importances, calculating ACA utilities using Ordinary Least Squares is not appropriate.  You must use ACA/HB to estimate utilities after data collection.  Some Harbor Script functions rely on stated importance information and should not be used with group means or equal importances.";

        /// <summary>
        /// This is a regular string, so \n\n inserts a paragraph break. The two spaces before it
        /// remain as trailing spaces on the first paragraph.
        /// </summary>
        public static readonly string STR_ACA_IMP_SPECIFY_Q_HB_WARNING =
            "Warning:  When setting importances based on prior questions, please consider whether calculating ACA utilities using Ordinary Least Squares is appropriate (call Harbor Analytics if you need assistance).  In cases where it is not appropriate, ACA/HB will likely be the best approach to estimate utilities after data collection.  \n\nIf OLS estimation is not appropriate given the prior questions you are using to supply attribute importances, then the Harbor Script functions that rely on stated importance information may also lead to improper results.";

        /// <summary>
        /// The integer 9 is converted to text during concatenation, so the stored template reads
        /// "cannot be more than 9 characters long". Only {0}, the field name, is left for the
        /// caller to fill.
        /// </summary>
        public static readonly string STR_NUMBER_TOO_LONG =
            "The value for {0} cannot be more than " + 9 + " characters long.";

        /// <summary>
        /// {0} is the file path, which is shown on its own line between blank lines, and {1} is the
        /// error text. Both are inserted by the caller's formatting.
        /// </summary>
        public static readonly string STR_SHELL_EXEC_FAILED =
            "The file \n\n{0}\n\ncould not be automatically opened.  (Error: {1}.)  Please ensure you have a program installed that can open this file type.  If you need further assistance, please contact Harbor Analytics.";
    }

    /// <summary>
    /// Skeleton class to encourage us to pool together all of the varied methods we use to test values that are nominally numeric.
    /// Fixed input format to match previous code without guidance on providing any decimal or exponent symbol.
    /// </summary>
    internal static class NumericHelpers
    {
        /// <summary>
        /// The denominator is converted to double, so the division is not integer division. The
        /// scaled result is truncated toward zero when cast to int. For example, 3 and 8 give 0.375
        /// × 100 = 37.5, which becomes 37, and -3 and 8 give -37.
        /// </summary>
        [System.Obsolete]
        public static int ToPercentage(this int numerator, int denominator, double scale = 100)
        {
            return (int)(numerator / (double)denominator * scale);
        }

        public static bool IsDouble(this string text, bool allowExponent = false)
        {
            // This discards the parsed value and keeps only whether the text parses under the same
            // rules as the overload below.
            return IsDouble(text, out _, allowExponent);
        }

        public static bool IsDouble(this string text, out double value, bool allowExponent = false)
        {
            // These styles accept only an optional sign, a decimal point, and surrounding
            // whitespace. There are no thousands separators, currency symbols or parentheses, so
            // "1,000" fails while " -3.5 " parses to -3.5.
            var style = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint;
            if (allowExponent)
            {
                // With this flag, "1e3" parses to 1000. Without it, the same text returns false.
                style |= System.Globalization.NumberStyles.AllowExponent;
            }

            // https://stackoverflow.com/questions/2783097/double-tryparse-accepting-garbage
            if (text.IndexOf(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.PositiveSign) == 0)
            {
                // Text beginning with the invariant positive sign is rejected before parsing, so
                // "+2" returns false with value 0. The check only applies at index 0, so the text
                // must not be null, because calling IndexOf on null throws NullReferenceException.
                value = 0;
                return false;
            }
            // TryParse sets value to 0 whenever it returns false, so callers can read value on
            // either outcome.
            return double.TryParse(text, style, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out value);
        }

        public static double ToDouble(this string text, bool allowExponent = false)
        {
            // These are the same styles as IsDouble, so the accepted format matches except for the
            // leading-sign check.
            var style = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint;
            if (allowExponent)
            {
                style |= System.Globalization.NumberStyles.AllowExponent;
            }
            // double.Parse throws FormatException on text that does not match the styles. Unlike
            // IsDouble, no leading-sign check is made, so "+2" parses here to 2.
            return double.Parse(text, style, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static double StringToDouble(this string text, bool allowNonNumeric = false)
        {
            return ToDouble(text, allowNonNumeric);
        }
    }

    /// <summary>
    /// Functions relating to the Survey Sample Request marketing and upsell system.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public static class SurveySampleRequest
    {
        /// <summary>
        /// The source identifiers below each name one place in the interface where the request can
        /// start. One of them is passed to BuildUrl.
        /// </summary>
        public const string MainToolbarSource = "lhs-main-toolbar";
        public const string FieldMenuSource = "lhs-field-menu";
        public const string SurveyWindowSource = "lhs-survey-window";
        public const string UploadWindowSource = "lhs-upload-window";
        public const string PublishingManagerSource = "lhs-publishing-manager";

        /// <summary>
        /// Returns a URL suitable for reaching the Survey Sampling request web page.
        /// </summary>
        /// <param name="source">Identifier for the funnel from which the user is coming from in the interface.</param>
        /// <returns>URL</returns>
        public static string BuildUrl(string source)
        {
            // The address is fixed, and source is appended as the last query value without URL
            // escaping. A value therefore needs to be URL-safe already, as the identifiers above
            // are.
            return $@"https://harboranalytics.example/survey-sample/sample-request?utm_campaign=24117330-Sample%20Requests&utm_source=lighthouse&utm_medium=product&utm_content={source}";
        }
    }
}

namespace Interop.Analysis.Aca.Hb.Engine.CoAcaHbEngine
{
    /// <summary>
    /// Stand-in for the ACA HB engine's coclass interface of its interop assembly (not available here): nothing
    /// implements it, so the engine can only come from the installed COM component, created by its CLSID.
    /// </summary>
    public interface ACAHBEngine
    {
        /// <summary>
        /// Estimates utilities from the build file, reporting through the evaluator.
        /// </summary>
        bool Estimate(string bstrBuildFile, BRASATEC.Analysis.LegacyHb.IUtilityGraph pEvaluator);
    }

    /// <summary>
    /// With ComImport and an IUnknown-based layout, each method maps to a vtable slot in
    /// declaration order, so reordering or inserting members breaks calls into the native object.
    /// TypeIdentifier makes the type match an equivalent embedded interop type by its GUID.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("CBC01103-5205-11D1-A694-444553540000")]
    [TypeIdentifier]
    public interface IACAHBUtilities
    {
        /// <summary>
        /// Without PreserveSig, a failing HRESULT from any of these calls is thrown as an
        /// exception, and each declared return value comes from the native output parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();

        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetNumRespondents();

        /// <summary>
        /// All three arguments are in/out, so the caller must pass initialized values. The native
        /// side may overwrite each of them. The array is marshaled as a SAFEARRAY of 8-byte reals
        /// and may be replaced by a new array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool GetNextRespondent(
            [In] [Out] ref int plRespNum,
            [In] [Out] ref double pdRSq,
            [In] [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] ref double[] psadUtils
        );
    }

    /// <summary>
    /// Its GUID differs from the other interfaces' GUIDs. TypeIdentifier lets it match an
    /// equivalent interop type declared elsewhere.
    /// </summary>
    [Guid("CBC00C03-5205-11D1-A694-444553540000")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IUtilityGraph2 : BRASATEC.Analysis.LegacyHb.IUtilityGraph
    {
        /// <summary>
        /// The window handle value is passed as a 32-bit int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetParentWindow([In] int hWnd);
    }
}

namespace Interop.Analysis.Acbc.Hb.Engine.CoAcbcHbEngine
{
    /// <summary>
    /// Stand-in for the ACBC HB engine's coclass interface of its interop assembly (not available here): nothing
    /// implements it, so the engine can only come from the installed COM component, created by its CLSID.
    /// </summary>
    public interface ACBCHBEngine
    {
        /// <summary>
        /// Estimates utilities from the build file, reporting through the evaluator.
        /// </summary>
        bool Estimate(string bstrBuildFile, BRASATEC.Analysis.LegacyHb.IUtilityGraph pEvaluator);
    }

    /// <summary>
    /// This declares the ACBC result reader, which is addressed by respondent index rather than by
    /// the in/out walk used by the ACA reader. As with the other imported interfaces, the order of
    /// members fixes their vtable slots.
    /// </summary>
    [Guid("CBC01B03-5205-11D1-A694-444553540000")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IACBCHBUtilities
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();

        /// <summary>
        /// This returns the count of respondents that the index-based calls below can address.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetNumRespondents();

        /// <summary>
        /// The BSTR returned by the native side is marshaled to a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetRespondentID([In] int lIdx);

        /// <summary>
        /// pdRLH and the utility array are filled for the respondent at lIdx. Both are in/out, so
        /// they must be initialized before the call. The array is exchanged as a SAFEARRAY of
        /// doubles and may be replaced.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetUtilities([In] int lIdx, [In] [Out] ref double pdRLH, [In] [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] ref double[] psadUtilities);
    }
}

namespace Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine
{
    /// <summary>
    /// Stand-in for the CBC HB engine's coclass interface of its interop assembly (not available here): nothing
    /// implements it, so the engine can only come from the installed COM component, created by its CLSID.
    /// </summary>
    public interface CBCHBEngine
    {
        /// <summary>
        /// Estimates utilities from the build file, reporting through the evaluator; the older analyzer passed
        /// null for the third argument.
        /// </summary>
        bool Estimate(string bstrBuildFile, BRASATEC.Analysis.LegacyHb.IUtilityGraph pEvaluator, object pReserved);
    }

    /// <summary>
    /// This declares the CBC result reader, with the same member layout as the ACBC reader. Only
    /// its GUID differs, and that GUID is what binds it to its own native component.
    /// </summary>
    [Guid("CBC00803-5205-11D1-A694-444553540000")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface ICBCHBUtilities
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Reset();

        [MethodImpl(MethodImplOptions.InternalCall)]
        int GetNumRespondents();

        /// <summary>
        /// Like the ACBC reader, this marshals the respondent identifier from a BSTR for the given
        /// index.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetRespondentID([In] int lIdx);

        /// <summary>
        /// The arguments follow the same in/out and SAFEARRAY rules as the ACBC GetUtilities. pdRLH
        /// and the utility array must be initialized before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetUtilities([In] int lIdx, [In] [Out] ref double pdRLH, [In] [Out] [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] ref double[] psadUtilities);
    }
}
