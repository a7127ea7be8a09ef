/*
 * Holds the fixed English text used for section headings, option labels and notes in a printed
 * study, plus an internal enum of keys for those sections. Every value is a static constant, so
 * callers read it directly and there is no setup or call order to follow. The strings and the enum
 * are not linked in code: no enum member resolves to a string here, several keys have no matching
 * string, and some strings, such as the loops heading, have no key. Several constants share the
 * same text ("Settings", "Design Settings", "HTML <head> Tag"), so the printed text alone does not
 * tell which section a heading belongs to.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// These are const fields, so their values are copied into any assembly that uses them when
    /// that assembly is built; a changed string only reaches other assemblies once they are
    /// rebuilt.
    /// </summary>
    public static class PrintStudyNames
    {
        public const string STR_PS_SETTINGS = "Settings";
        public const string STR_PS_SETTINGS_HTML = "Include HTML Tags";

        public const string STR_PS_STUDY_NOTES = "Study Notes";

        public const string STR_PS_QUESTIONS = "Questions";
        public const string STR_PS_QUESTIONNAIRE = "Questionnaire";
        public const string STR_PS_DATA_FIELD_USAGE = "Data Field Usage";
        /// <summary>
        /// Same text as STR_PS_SETTINGS and STR_PS_LIST_SETTINGS, but a separate constant, so
        /// editing one of them leaves the other two headings unchanged.
        /// </summary>
        public const string STR_PS_QUESTION_SETTINGS = "Settings";
        public const string STR_PS_QUESTION_SETTINGS_DETAILS = "Question Details";
        public const string STR_PS_QUESTION_SETTINGS_HEADER_LABELS = "Header Labels";
        public const string STR_PS_QUESTION_SETTINGS_LIST_LOGIC = "Constructed List Logic";
        public const string STR_PS_QUESTION_SETTINGS_SHOW_NAMES = "Show Question Names";
        public const string STR_PS_QUESTION_SETTINGS_SHOW_VARIABLES = "Show Variable Names";
        public const string STR_PS_QUESTION_SETTINGS_ERROR_TEXT = "Error Text";
        /// <summary>
        /// Same text as STR_PS_GLOBAL_INFO_HEAD_TAG; the question-level and study-level heading can
        /// only be told apart by which constant was used, not by comparing text.
        /// </summary>
        public const string STR_PS_QUESTION_SETTINGS_HEAD_TAG = "HTML <head> Tag";
        public const string STR_PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION = "Custom JavaScript Verification";

        public const string STR_PS_QUESTION_LIST = "Question List";
        public const string STR_PS_QUESTION_RANDOMIZATION = "Randomization";

        public const string STR_PS_LOOPS_SECTION = "Loops";
        public const string STR_PS_SKIP_SECTION = "Skip Section";
        public const string STR_PS_LIST_SECTION = "List Section";
        public const string STR_PS_LIST_SETTINGS = "Settings";
        public const string STR_PS_LIST_SETTINGS_DETAILS = "List Details";
        public const string STR_PS_LIST_SETTINGS_GROUP_WITH_PARENTS = "Group Constructed Lists with Parents";
        public const string STR_PS_LIST_LISTS = "Lists";

        /// <summary>
        /// The printed text is "Study Settings" even though the constant and its sub-items are
        /// named for global info; output shows the value, not the name.
        /// </summary>
        public const string STR_PS_GLOBAL_INFO = "Study Settings";        
        public const string STR_PS_GLOBAL_INFO_ERROR_MSGS = "Error Messages";
        public const string STR_PS_GLOBAL_INFO_BUTTON_FONT = "Next Button and Font";
        public const string STR_PS_GLOBAL_INFO_HEADER = "Page Header";
        public const string STR_PS_GLOBAL_INFO_FOOTER = "Page Footer";
        public const string STR_PS_GLOBAL_INFO_HEAD_TAG = "HTML <head> Tag";
        public const string STR_PS_ACA_SECTION = "ACA Section";
        /// <summary>
        /// The four design-settings constants for the different section types all hold "Design
        /// Settings", so code comparing heading text cannot tell which section it came from.
        /// </summary>
        public const string STR_PS_ACA_DESIGN_SETTINGS = "Design Settings";

        public const string STR_PS_CBC_SECTION = "CBC Section";
        public const string STR_PS_CBC_DESIGN_SETTINGS = "Design Settings";
        public const string STR_PS_CBC_NONE_OPTION = "None Option";

        public const string STR_PS_CONDITIONAL_RELATIONSHIPS = "Conditional Relationships";

        public const string STR_PS_CVA_SECTION = "CVA Section";
        public const string STR_PS_CVA_DESIGN_SETTINGS = "Design Settings";

        public const string STR_PS_MAXDIFF_SECTION = "MaxDiff Section";
        public const string STR_PS_MAXDIFF_DESIGN_SETTINGS = "Design Settings";
        public const string STR_PS_MAXDIFF_ITEMS = "Items";

        public const string STR_PS_ACBC_SECTION = "ACBC Section";
        public const string STR_PS_ACBC_PRICING = "Pricing";
        public const string STR_PS_ACBC_DESIGN_SETTINGS = "Design Settings";
        public const string STR_PS_ACBC_CONDITIONAL_DISPLAY = "Conditional Display";
        public const string STR_PS_ACBC_ALT_SPEC = "Alternative Specific Designs";

        /// <summary>
        /// Holds the word "Undefined", unlike QuestionType.Undefined in the question model, whose
        /// description text is empty.
        /// </summary>
        public const string STR_PS_UNDEFINED = "Undefined";

        public const string STR_PS_ATTRIBUTES_AND_LEVELS = "Attributes and Levels";
        public const string STR_PS_ATTRIBUTE_LIST = "Attribute List";
        public const string STR_PS_PROHIBITIONS = "Prohibitions";
        public const string STR_PS_SKIP_LOGIC = "Skip Logic";
        public const string STR_PS_DISPLAY_TEXT = "Display Text";
        public const string STR_PS_INTERNAL_LABELS = "Internal Labels";

        /// <summary>
        /// Unlike the headings around them, these two values are full explanatory sentences
        /// describing the notation used when prohibitions are listed.
        /// </summary>
        public const string STR_PS_PROHIBITION_FORMAT_INFO = "Prohibitions are shown using (Attribute, Level) notation.";
        public const string STR_PS_PROHIBITION_BETWEEN_CONCEPT_FORMAT_INFO = "Between-concept prohibitions show a '/' between concepts.";
        /// <summary>
        /// The printed text differs from the constant names here: PASSWORDS_SECTION prints a
        /// respondent-identifier heading and PASS_IN_FIELDS_SECTION prints "Link Variables".
        /// </summary>
        public const string STR_PS_PASSWORDS_SECTION = "Respondent Identifierss";
        public const string STR_PS_MERGED_FIELDS_SECTION = "Merged Fields";
        public const string STR_PS_PASS_IN_FIELDS_SECTION = "Link Variables";
        /// <summary>
        /// No member has an explicit value, so each takes its position counting from 0: PS_SETTINGS
        /// is 0, PS_SETTINGS_HTML is 1, and so on to ListManagerKey. Inserting or reordering
        /// members shifts the number of every member after that point. Being internal, the enum is
        /// visible only within its own assembly.
        /// </summary>
        internal enum ENUM_PRINT_STUDY_KEYS
        {
            PS_SETTINGS,
            PS_SETTINGS_HTML,            
            PS_STUDY_NOTES,
            PS_QUESTIONS,
            PS_QUESTION_SETTINGS,            
            PS_QUESTION_SETTINGS_DETAILS,
            PS_QUESTION_SETTINGS_HEADER_LABELS,
            PS_QUESTION_SETTINGS_LIST_LOGIC,
            PS_QUESTION_SETTINGS_SKIP_LOGIC,
            PS_QUESTION_SETTINGS_SHOW_NAMES,
            PS_QUESTION_SETTINGS_SHOW_VARIABLES,
            PS_QUESTION_SETTINGS_ERROR_TEXT,
            PS_QUESTION_SETTINGS_HEAD_TAG,
            PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION,
            PS_QUESTION_LIST,
            PS_QUESTION_RANDOMIZATION,

            /// <summary>
            /// The keys from here through PS_QUESTION_ACBCCALIBRATION, and others such as PS_QUOTAS
            /// and PS_LIST_QUESTION_VIEW, have no string constant in this class.
            /// </summary>
            PS_QUESTION_ACARAT,
            PS_QUESTION_ACAIMP,
            PS_QUESTION_ACAPAR,
            PS_QUESTION_ACACAL,
            PS_QUESTION_CBCTASK,
            PS_QUESTION_CVATASK,
            PS_QUESTION_MAXDIFF,
            PS_QUESTION_ACBCBYO,
            PS_QUESTION_ACBCSCREENER,
            PS_QUESTION_ACBCMUSTHAVE,
            PS_QUESTION_ACBCUNACCEPTABLE,
            PS_QUESTION_ACBCCHOICETASK,
            PS_QUESTION_ACBCCALIBRATION,
            PS_SKIP_SECTION,            
            PS_LIST_SECTION,
            PS_LIST_SETTINGS,
            PS_LIST_SETTINGS_DETAILS,
            PS_LIST_SETTINGS_GROUP_WITH_PARENTS,
            PS_LIST_LISTS,
            PS_LIST_QUESTION_VIEW,
            PS_LIST_REMOVE_LOGIC,
            PS_LIST_RANDOMIZED,
            PS_LIST_NO_HEADER,            
            PS_QUOTAS,
            PS_GLOBAL_INFO,            
            PS_GLOBAL_INFO_ERROR_MSGS,
            PS_GLOBAL_INFO_BUTTON_FONT,
            PS_GLOBAL_INFO_HEADER,
            PS_GLOBAL_INFO_FOOTER,
            PS_GLOBAL_INFO_HEAD_TAG,
            PS_GLOBAL_INFO_TRANSITIONAL_TEXT,
            PS_PROHIBITIONS_HEADER_SIZE,
            PS_COND_REL_HEADER_SIZE,
            PS_ACA_SECTION,
            PS_ACA_DESIGN_SETTINGS,
            PS_ACA_ATTRIBUTES_AND_LEVELS,
            PS_ACA_PROHIBITIONS,
            PS_CBC_SECTION,
            PS_CBC_DESIGN_SETTINGS,
            PS_CBC_ATTRIBUTES_AND_LEVELS,
            PS_CBC_NONE_OPTION,
            PS_CBC_PROHIBITIONS,
            PS_CBC_CONDITIONAL_TEXT,
            PS_ATTRIBUTES_AND_LEVELS_LABELS,
            PS_ATTRIBUTE_MANAGER,
            PS_ALTERNATIVE_SPECIFIC_MANAGER,
            PS_MAXDIFF_SECTION,
            PS_MAXDIFF_DESIGN_SETTINGS,
            PS_MAXDIFF_ITEMS,
            PS_MAXDIFF_PROHIBITIONS,
            PS_ACBC_SECTION,
            PS_ACBC_PRICING,
            PS_ACBC_DESIGN_SETTINGS,
            PS_ACBC_CONDITIONAL_DISPLAY,
            PS_PASSWORDS_SECTION,
            /// <summary>
            /// Named differently from the PS_ keys, but it is still just the next value in
            /// sequence, one above PS_PASSWORDS_SECTION.
            /// </summary>
            ListManagerKey
        };

        /// <summary>
        /// Four more label constants, declared after the enum, holding the texts "List Name",
        /// "Type", "Parent List" and "Logic"; like the other constants, they are inlined into the
        /// code that uses them.
        /// </summary>
        public const string HIERARCHIES_VIEW_LIST_NAME = "List Name";
        public const string HIERARCHIES_VIEW_TYPE = "Type";
        public const string HIERARCHIES_VIEW_PARENT_LIST = "Parent List";
        public const string HIERARCHIES_VIEW_LOGIC = "Logic";
    }
}
