/*
 * Holds the text of error and warning messages about a study: page and skip layout, loops,
 * randomizations, lists, conjoint and MaxDiff exercise settings, quotas, licenses and survey
 * settings. Each member is a public const string, so there is no state and no call order, and each
 * value is compiled into every assembly that reads it, so changing one means rebuilding those
 * callers. Many texts are composite format strings whose numbered placeholders string.Format
 * fills, and a few are fragments that end in a space. None contains a literal brace, so any of
 * them can go through string.Format, and a text without placeholders comes out unchanged.
 */
namespace BRASATEC.ZaldeVia.Modules;

public static class StudyVerifyStrings
{
  /// <summary>
  /// Takes two counts: {0} is the number of parent list items of the level list and {1} is the
  /// number of levels tied to level prices. As with every placeholder text here, string.Format
  /// throws FormatException if it gets fewer arguments than the highest index plus one.
  /// </summary>
  public const string STR_INTERNAL_ERROR_1 = "Internal Error #1!  The number of parent list items ({0}) of the list of levels does not match the number of levels associated with the level prices ({1}).  Please email support@vendor.example for assistance.";
  /// <summary>
  /// The page-layout texts from here through the login-page text have no placeholders, so they read
  /// the same whether they are shown directly or passed through string.Format.
  /// </summary>
  public const string STR_NO_LEADING_PAGE_BREAKS = "Page breaks are not allowed before the first question.";
  public const string STR_NO_CONSECUTIVE_PAGE_BREAKS = "Consecutive page breaks are not allowed.";
  public const string STR_START_ON_FIRST_PAGE = "Login questions must be on the first page.";
  public const string STR_QUESTIONS_ON_LOGIN_PAGE = "Other question and exercise types are not allowed on the same page as the login page.";
  /// <summary>
  /// {0} is the loop and {1} is the anchor question, so
  /// string.Format(STR_LOOPANCHORS_NOT_FULLY_SPECIFIED, 2, 1) gives "Loop 2 Anchor Question 1 is
  /// not fully specified." The missing-anchor text that follows takes the same two arguments in the
  /// same order.
  /// </summary>
  public const string STR_LOOPANCHORS_NOT_FULLY_SPECIFIED = "Loop {0} Anchor Question {1} is not fully specified.";
  public const string STR_LOOPANCHORS_MISSING = "Loop {0} has an Anchor Question {1} that doesn't exist in Question Manager.";
  /// <summary>
  /// Uses the same argument order as the loop anchor text above, with {0} naming the randomization
  /// instead of the loop.
  /// </summary>
  public const string STR_RANDOMIZATION_NOT_FULLY_SPECIFIED = "Randomization {0} Anchor Question {1} is not fully specified.";
  /// <summary>
  /// {0} takes only the former name of the anchor, and the text carries no other context, so it
  /// reads as a follow-on sentence.
  /// </summary>
  public const string STR_RANDOMIZATION_MISSING_ANCHOR = "At one time the missing anchor was a question named '{0}'.";
  /// <summary>
  /// {0} and {1} are the two anchor question names; the text puts its own single quotes around
  /// them, so callers pass bare names. The next text is the mirror case and takes the same pair.
  /// </summary>
  public const string STR_RANDOMIZATION_DIFFERENT_PAGES = "The anchor questions '{0}' and '{1}' are on different pages. This randomization requires anchor questions on the same page.";
  public const string STR_RANDOMIZATION_SAME_PAGE = "The anchor questions '{0}' and '{1}' are on the same page. This randomization requires anchor questions on different pages.";
  /// <summary>
  /// Takes four arguments: {0} and {1} are the first and last anchors of one randomization, and {2}
  /// and {3} are those of the randomization it overlaps. The page variant below uses the same four
  /// arguments in the same order.
  /// </summary>
  public const string STR_OVERLAPPING_RANDOMIZATION = "The randomization '{0}' to '{1}' overlaps with the randomization '{2}' to {3}'.  Randomization sequences may not overlap.";
  public const string STR_OVERLAPPING_RANDOMIZATION_PAGES = "The randomization '{0}' to '{1}' overlaps pages with the randomization '{2}' to {3}'.  Randomization sequences may not overlap.";
  /// <summary>
  /// {0} and {1} are the randomization's anchors and {2} is the Randomized Blocks Set. The loop
  /// text on the next line keeps the same order, with the loop's anchors in {0} and {1}.
  /// </summary>
  public const string STR_PARTIAL_OVERLAP_RANDOM_PAGES_AND_BLOCKS = "The randomization '{0}' to '{1}' is partially in a random block of Randomized Blocks Set {2}.  The entire randomization must be contained in a single block.";
  public const string STR_PARTIAL_OVERLAP_LOOPS_AND_RANDOM_BLOCKS = "The loop '{0}' to '{1}' is partially in a random block of Randomized Blocks Set {2}.  The entire loop must be contained in a single block.";
  /// <summary>
  /// Needs only the two anchors, {0} and {1}, of the randomization that reaches the first page.
  /// </summary>
  public const string STR_NO_RANDOM_FIRST_PAGE = "The randomization '{0}' to '{1}' involves the first page.  Randomization may not involve the first page in the questionnaire.";
  /// <summary>
  /// The list texts from here through the ranking limits have no placeholders, except those whose
  /// names end in _1, which take the list name in {0} just before the word "list".
  /// </summary>
  public const string STR_LIST_NOT_SPECIFIED = "A list must be specified.";
  public const string STR_PARENT_LIST_DOES_NOT_EXIST = "The parent list does not exist.";
  public const string STR_EMPTY_CONSTRUCTED_LIST = "The constructed list instructions cannot be empty.";
  public const string STR_MAX_CHECKS_LTEQ_LIST_ITEMS = "The maximum checks must be less than or equal to the number of items in the list (or parent list).";
  /// <summary>
  /// For example, string.Format(STR_MAX_CHECKS_LTEQ_LIST_ITEMS_1, "Colors") ends in "the number of
  /// items in the Colors list (or parent list)."
  /// </summary>
  public const string STR_MAX_CHECKS_LTEQ_LIST_ITEMS_1 = "The maximum checks must be less than or equal to the number of items in the {0} list (or parent list).";
  public const string STR_NUM_COLS_LTEQ_LIST_ITEMS = "The number of columns must be less than or equal to the number of items in the list (or parent list).";
  public const string STR_MIN_NUM_RANKED_LTEQ_LIST_ITEMS = "The minimum number of items ranked must be less than or equal to the number of items in the list (or parent list).";
  public const string STR_MAX_NUM_RANKED_LTEQ_LIST_ITEMS = "The maximum number of items ranked must be less than or equal to the number of items in the list (or parent list).";
  public const string STR_NUM_RANKED_LTEQ_LIST_ITEMS = "The number of items ranked must be less than or equal to the number of items in the list (or parent list).";
  public const string STR_MIN_NUM_RANKED_LTEQ_LIST_ITEMS_1 = "The minimum number of items ranked must be less than or equal to the number of items in the {0} list (or parent list).";
  public const string STR_MAX_NUM_RANKED_LTEQ_LIST_ITEMS_1 = "The maximum number of items ranked must be less than or equal to the number of items in the {0} list (or parent list).";
  /// <summary>
  /// This text and the three comparison words after it end in a space and are not sentences on
  /// their own. Joined in order, STR_NUM_COMBO_ITEMS + STR_LTEQ + STR_MAX_NUM_ITEMS_RANKED reads
  /// "The number of dropdown items must be less than or equal to the maximum number of items to be
  /// ranked."
  /// </summary>
  public const string STR_NUM_COMBO_ITEMS = "The number of dropdown items must be ";
  public const string STR_LTEQ = "less than or equal to ";
  public const string STR_GTEQ = "greater than or equal to ";
  public const string STR_EQ = "equal to ";
  /// <summary>
  /// This is the only ending that has a placeholder: {0} is the list name. The piece must go
  /// through string.Format, either alone or after joining, or the characters "{0}" appear
  /// literally.
  /// </summary>
  public const string STR_NUM_ITEMS_IN_LIST = "the number of items in the {0} list (or parent list).";
  /// <summary>
  /// Ends with a period and has no placeholder, so it closes a joined sentence as it is.
  /// </summary>
  public const string STR_MAX_NUM_ITEMS_RANKED = "the maximum number of items to be ranked.";
  /// <summary>
  /// Uses {2} three times and lists {1} after {0}, so arguments are matched by index, not by where
  /// they appear: {0} is the number of settings, {1} is the list's item count and {2} is the
  /// dimension word. Format(..., 3, 4, "row") gives "settings for 3 rows, but the row list (or
  /// parent list) contains 4 items. Every row must..."; the "s" after {2} is part of the text, so
  /// the word is passed in the singular.
  /// </summary>
  public const string STR_GRID_VARIABLE_COUNT_MISMATCH = "The grid has question settings for {0} {2}s, but the {2} list (or parent list) contains {1} items.  Every {2} must have its own question settings.  Open the question and correct its settings, or delete the question and recreate it.";
  /// <summary>
  /// {0} is the list name; the \" escapes put literal double quotes around the menu path in the
  /// shown text.
  /// </summary>
  public const string STR_LIST_DOES_NOT_CONTAIN_ITEMS = "The predefined list '{0}' does not contain any list members.  Click \"Compose | Lists\" on the menu to add list members or delete the list.";
  /// <summary>
  /// {0} is the list name and {1} is a whole reason sentence. Nothing in the text follows {1}
  /// except spaces and the next sentence, so {1} supplies its own closing punctuation.
  /// </summary>
  public const string STR_LIST_NAME_INVALID = "The list name '{0}' is not valid.  {1}  Click \"Compose | Lists\" on the menu to rename the list.";
  public const string STR_SET_DOES_NOT_CONTAIN_BLOCKS = "The randomized block set does not contain any blocks. Please delete the set or add blocks.";
  /// <summary>
  /// {0} is the number of data fields and {1} is the license size; 1200 fields against a license of
  /// 1000 reads "(1200) is greater than the license size (1000)".
  /// </summary>
  public const string STR_EXCEEDED_CIW_LICENSE_SIZE = "The number of data fields ({0}) is greater than the license size ({1}).  The questionnaire will not run in any mode.  Make sure that all of the licenses that you have purchased are listed on your Ridgeline Research Account 'Show License Information' dialog.  You may also reduce the number of data fields or contact Ridgeline Research to upgrade the license size.";
  public const string STR_EXCEEDED_ZALDEVIA_DATA_FIELDS = "You have exceeded the maximum number of data fields allowed for Lighthouse Studio.  Please email support@vendor.example for more information.";
  /// <summary>
  /// {0} is the lower bound on attributes per concept; the text states the rule itself, so it fits
  /// a shown count below {0}.
  /// </summary>
  public const string STR_CBC_PP_ATTS_PER_CONCEPT_GT = "The number of attributes shown in each concept must be greater than or equal to {0}.";
  /// <summary>
  /// The two label texts and the alignment text after them have no placeholders. All three describe
  /// one alignment setting that must agree across two dialogs, and the texts name the check boxes
  /// the user has to change.
  /// </summary>
  public const string STR_CBC_ATT_LABELS_WITH_NO_ASD_ALIGN = "The CBC question template indicates attribute labels should be shown, yet the CBC Settings indicate common attributes will not be aligned on the same row.  This is not possible to display.  To prevent attribute labels from being shown, edit a CBC question, select the \"Format\" tab, and uncheck \"Include Attribute Labels in Tasks\".  Alternatively, common attributes may be aligned on the same row by editing the CBC Settings, opening the \"Alternative Specific\" window, and checking \"Align Common Attributes on the Same Row.\"";
  public const string STR_CBC_ATT_LABELS_WITH_NO_NULL_LEVEL_ALIGN = "The CBC question template indicates attribute labels should be shown, yet the Null Level Prohibition Settings indicate common attributes will not be aligned on the same row.  This is not possible to display.  To prevent attribute labels from being shown, edit a CBC question, select the \"Format\" tab, and uncheck \"Include Attribute Labels in Tasks\".  Alternatively, common attributes may be aligned on the same row.  To do this, edit the Prohibitions, select the \"Null Levels\" tab, and check \"Align Common Attributes on the Same Row.\"";
  public const string STR_CBC_ATTRIBUTE_ALIGN_NEQ = "\"Align Common Attributes on the Same Row\" differs between the Alternative Specific dialog and the Prohibitions dialog (Null Levels tab).  The setting must be the same on both dialogs.";
  /// <summary>
  /// Has no placeholder; string.Format treats the bracketed script token as plain text because it
  /// contains no braces.
  /// </summary>
  public const string STR_CBC_NONE_SCRIPT_MISSING = "The CBC settings specify that the none option will be in one of the header or footer fields of the CBC Choice Task.  Please include the Ridgeline Script '[%CBCNone( )%]' in one of the header or footer fields, or change the none position setting to be the last concept in the task.";
  public const string STR_CBC_BEST_WORST_WITH_TRADITIONAL_NONE = "It is not advised to choose best-worst response type with a traditional none option.";
  /// <summary>
  /// The concept-sorting text and the unset-attribute text after it have no placeholders.
  /// </summary>
  public const string STR_CONCEPT_SORTING_NEQ_LEVELS = "The number of levels in the attribute used to sort the concept order is not equal to the number of concepts shown in the tasks (not including the 'None').  This will NOT result in each level always being shown in the same concept position across tasks, which is usually the desired effect if choosing this option.";
  public const string STR_CONCEPT_SORTING_UNSET_ATTRIBUTE = "The attribute used to sort the concept order is not set.";
  /// <summary>
  /// {0} is the level count of attribute 1 and {1} is the number of concepts per task. The text's
  /// rule needs {0} &gt;= {1}, so 3 levels with 4 concepts per task is a case it describes.
  /// </summary>
  public const string STR_ENFORCE_NO_OVERLAP_NOT_POSSIBLE = "Your study settings indicate that the levels of attribute #1 should only be shown once per task.  In order for this setting to have effect, the number of levels in attribute 1 ({0}) must be greater than or equal to the number of concepts per task ({1}).  Please fix this error by adding more levels, reducing the number of concepts per task, or by unchecking the \"Show Levels of First Attribute no More than Once per Task\" check box on the \"Design\" tab of the \"CBC Settings\" dialog.";
  /// <summary>
  /// {0} is the chosen number of questionnaire versions; the rest of the text is fixed advice.
  /// </summary>
  public const string STR_CBC_LOW_VERSION_COUNT = "The number of questionnaire versions you have selected ({0}) is potentially too low.  If using standard computer interviewing, you may want to generate many more versions.  If you plan to use paper-and-pencil interviewing, you should carefully consider the tradeoff between the benefits of more questionnaire versions and the extra work of managing many versions in the field.  Depending on your study design, few versions may actually be needed to estimate main effects efficiently.  In any case, we recommend you test the design to ensure at a minimum that you can estimate main effect part worths efficiently.  To test the ability of the design to estimate interaction effects, you may want to use the advanced test procedure to generate \"dummy\" data, run logit, and examine the standard errors of the interaction effects.  (Please look in the help documentation for more guidance on testing designs and paper-and-pencil design strategies.)";
  public const string STR_CBC_ADM_LICENSE_REQUIRED = "This design requires the Advanced Design Module.  Please email support@vendor.example for more information.";
  public const string STR_CBC_ADM_LICENSE_REQUIRED_PROHIBITIONS = "Advanced Prohibitions require the Advanced Design Module.    Please email support@vendor.example for more information.";
  /// <summary>
  /// {0} is the concept-count threshold and is worded "more than {0}". The levels text two lines
  /// down words its threshold "{0} levels or more", so the two use different comparisons.
  /// </summary>
  public const string STR_CBC_MANY_CONCEPTS = "Your study settings indicate that you have more than {0} concepts in your choice tasks.  Evaluating a large number of concepts can be problematic in some situations.";
  public const string STR_CBC_ALTERNATIVE_SPECIFIC_WITH_PROHIBITIONS = "Using prohibitions with an alternative-specific design might fail or result in a poor quality design.  Please run the appropriate design test and review your survey prior to data collection.";
  public const string STR_MANY_LEVELS = "Your study settings indicate that you have {0} levels or more in one or more of your attributes.  Evaluating a large number of levels within an attribute can be problematic in some situations.";
  /// <summary>
  /// In the attribute texts {0} is the attribute, and the level texts add the level as {1};
  /// Format(STR_BLANK_LEVEL, 2, 3) ends in "blank for attribute 2 level 3."
  /// </summary>
  public const string STR_BLANK_ATTRIBUTE = "The display text and internal label are blank for attribute {0}.";
  public const string STR_NOT_UNIQUE_ATTRIBUTE = "The display text for attribute {0} is not unique.";
  public const string STR_NOT_UNIQUE_ATTRIBUTE_INTERNAL_LABEL = "The text for attribute {0} is not unique.";
  public const string STR_BLANK_LEVEL = "The display text and internal label are blank for attribute {0} level {1}.";
  public const string STR_NOT_UNIQUE_LEVEL = "The display text for attribute {0} level {1} is not unique.";
  public const string STR_NOT_UNIQUE_LEVEL_INTERNAL_LABEL = "The text for attribute {0} level {1} is not unique.";
  /// <summary>
  /// These two hints have no placeholders and are the same sentence apart from "attributes" and
  /// "levels".
  /// </summary>
  public const string STR_LONG_OR_COMPLICATED_ATTRIBUTE_DISPLAY_TEXT = "The display text for some attributes is long or contains special characters. Consider editing the text to add an additional \"Internal Label\" for easier reference during analysis and simulations.";
  public const string STR_LONG_OR_COMPLICATED_LEVEL_DISPLAY_TEXT = "The display text for some levels is long or contains special characters. Consider editing the text to add an additional \"Internal Label\" for easier reference during analysis and simulations.";
  /// <summary>
  /// {0} is the minimum attribute count. The minimum-levels text that follows takes the minimum in
  /// {0} and the attribute with too few levels in {1}.
  /// </summary>
  public const string STR_MIN_ATTS = "The exercise needs a minimum of {0} attributes.";
  public const string STR_MIN_LEVS = "Attributes need a minimum of {0} levels.  Attribute {1} has too few levels.";
  /// <summary>
  /// {0} is the exercise's attribute count and {1} is the licensed count.
  /// </summary>
  public const string STR_ATTRIBUTE_LICENSE_EXCEEDED = "The number of attributes ({0}) in the exercise exceeds the licensed number of attributes ({1}).  Please reduce the number of attributes or contact Ridgeline Research to upgrade the system size.";
  /// <summary>
  /// The order is {0} attribute, {1} its level count, {2} licensed levels. The ACBC level-license
  /// texts further down put the count first and the attribute second, so one argument list cannot
  /// serve both.
  /// </summary>
  public const string STR_LEVEL_LICENSE_EXCEEDED = "The number of levels in attribute {0} ({1}) exceeds the licensed number of levels ({2}).  Please reduce the number of levels or contact Ridgeline Research to upgrade the system size.";
  /// <summary>
  /// {0} and {1} are question types; swapping them reverses the order rule the text states.
  /// </summary>
  public const string STR_QUESTIONS_BEFORE_QUESTIONS = "All {0} questions must come before all {1} questions in the questionnaire.";
  public const string STR_QUESTIONS_NOT_ALLOWED_ON_SAME_PAGE = "{0} questions and {1} questions may not be on the same page.";
  /// <summary>
  /// The two fixed-design texts have no placeholders.
  /// </summary>
  public const string STR_CBC_FIXED_DESIGN_MISSING = "The fixed choice task design has not been completely specified.  Please specify the fixed design by editing the question, clicking the 'Design' tab, and clicking the \"Fixed Task Designs\" button.";
  public const string STR_CBC_FIXED_DESIGN_ATTRIBUTE_MIXES_SHOWN = "The fixed choice task design has an attribute that is marked as both shown and not shown across concepts.  With partial profile designs, an attribute that is shown in one concept must be shown in all concepts within that fixed task.";
  public const string STR_ACA_CAL_HORIZ_LAYOUT_REQUIRES_CONSECUTIVE = "With the ACA Calibration question layout set to horizontal, all ACA Calibration questions must be consecutive and on the same page.  Please reposition the ACA Calibration questions or change the layout to vertical.";
  /// <summary>
  /// {0} is the question type, {1} is the question that comes later and {2} is the one it should
  /// follow. Format(..., "X", "Q3", "Q5") reads "Currently question 'Q3' comes after question
  /// 'Q5'."
  /// </summary>
  public const string STR_QUESTIONS_REQUIRE_NUMERIC_ORDER = "{0} questions must be in the correct numeric order.  Currently question '{1}' comes after question '{2}'.";
  /// <summary>
  /// {0} is the Randomized Blocks Set.
  /// </summary>
  public const string STR_EXERCISE_BLOCK_RANDOMIZATION_NOT_ALLOWED = "The exercise is partially in a random block of Randomized Blocks Set {0}.  The entire exercise must be contained in a single block.";
  /// <summary>
  /// Both warnings take the question type in {0} and the question name in {1}.
  /// </summary>
  public const string STR_PAGE_RANDOMIZATION_WARNING = "The {0} question '{1}' is involved in a page randomization sequence.";
  public const string STR_BLOCK_RANDOMIZATION_WARNING = "The {0} question '{1}' is involved in a block randomization sequence.";
  /// <summary>
  /// {0} appears twice, so one argument fills both the type at the start and the rule sentence.
  /// Format(..., "Terminate", "Q9") gives "The Terminate question 'Q9' is involved in a loop.
  /// Terminate questions may not be included in a loop."
  /// </summary>
  public const string STR_LOOP_QUESTION_ERROR = "The {0} question '{1}' is involved in a loop.  {0} questions may not be included in a loop.";
  /// <summary>
  /// {0} (the set) and {1} (the loop) each appear twice, so two arguments fill all four places.
  /// </summary>
  public const string STR_RANDOMBLOCKS_IN_LOOP_ERROR = "Some blocks from Randomized Blocks Set '{0}' are not contained in Loop '{1}' or Loop '{1}' is overlapping some blocks from Randomized Blocks Set '{0}'.  All blocks from Randomized Block Sets must be completely contained in Loops or Loops must be completely contained in a block.";
  /// <summary>
  /// {0} and {1} are the randomization's anchors and {2} is the loop.
  /// </summary>
  public const string STR_RANDOMPAGES_IN_LOOP_ERROR = "The randomization '{0}' to '{1}' is partially in Loop '{2}'. Randomizations must be entirely in a Loop.";
  /// <summary>
  /// The argument order is reversed from the two warnings above. Here, and in the
  /// question-randomization text below, {0} is the question name and {1} is the question type.
  /// </summary>
  public const string STR_PAGE_RANDOMIZATION_NOT_ALLOWED = "The question '{0}' is involved in a page randomization sequence.  {1} questions may not be randomized in a page randomization.";
  public const string STR_QUESTION_RANDOMIZATION_NOT_ALLOWED = "The question '{0}' is involved in a question randomization sequence.  {1} questions may not be randomized in a question randomization.";
  /// <summary>
  /// Has no placeholder, and neither has the terminating-question text after it.
  /// </summary>
  public const string STR_ACA_EMPTY_ATT_IMPORTANCE_SCRIPT = "One or more of the attribute importances have been left blank.  Please specify an importance for each attribute by opening the ACA Settings dialog and clicking on the \"Specify Questions...\" button on the \"Priors\" tab.";
  public const string STR_NO_TERMINATING = "The questionnaire does not contain a Terminate question marked as terminating.";
  /// <summary>
  /// {0} is the question type.
  /// </summary>
  public const string STR_QUESTION_REQUIRES_OWN_PAGE = "A {0} question may not have any other questions on the same page.";
  /// <summary>
  /// The three logic texts have no placeholders; in order they cover empty, multi-line and
  /// non-boolean logic.
  /// </summary>
  public const string STR_EMPTY_LOGIC = "The logic is empty.";
  public const string STR_MULTI_LINE_LOGIC = "The logic must be a single line.";
  public const string STR_BOOLEAN_LOGIC = "The logic must evaluate to true or false.";
  /// <summary>
  /// {0} is the question name, which the escaped \" marks wrap in literal double quotes.
  /// </summary>
  public const string STR_QUESTION_INVALID = "The \"{0}\" question is invalid.";
  public const string STR_SKIP_TO_UNSUPPORTED = "{0} questions may not be skipped to directly.";
  /// <summary>
  /// As in the missing-anchor text, {0} takes only a former question name.
  /// </summary>
  public const string STR_SKIP_TO_PREVIOUS = "At one time a question named '{0}' was being used.";
  /// <summary>
  /// The skip texts from here through the randomized-block skip rules have no placeholders.
  /// </summary>
  public const string STR_POST_SKIPS_NO_NEXT = "A post-skip may not skip to \"Next Question\"";
  public const string STR_PRE_SKIPS_NO_FIRST_PAGE = "Pre-skips are not allowed on the first page.";
  public const string STR_PRE_SKIPS_NO_ABOVE_ON_SAME_PAGE = "A pre-skip is not allowed to skip to itself or a question above it on the same page.";
  public const string STR_INVALID_ACA_SKIP = "Skipping into an ACA exercise is not allowed.  The ACA exercise may only be skipped out of or skipped as a whole.";
  public const string STR_INVALID_ACBC_SKIP = "Skipping into an ACBC exercise is not allowed.  The ACBC exercise may only be skipped out of or skipped as a whole.";
  public const string STR_NO_SKIP_TO_FIRST_PAGE = "Skipping to a question on the first page is not allowed.";
  public const string STR_INVALID_QUESTION_RANDOMIZATION_SKIP = "Skipping to a question within a question randomization is not allowed.  Skipping to the first question of a question randomization is allowed, and the first randomized question will be shown.";
  public const string STR_INVALID_PAGE_RANDOMIZATION_SKIP = "Skipping to a question within a page randomization is not allowed.  Skipping to the first question on the first page of a page randomization is allowed, and the first randomized page will be shown.";
  public const string STR_INVALID_WITHIN_PAGE_RANDOMIZATION_SKIP = "Skipping to a question that is involved in the same page randomization as the question being skipped from is not allowed.";
  public const string STR_INVALID_WITHIN_BLOCK_RANDOMIZATION_SKIP = "Skipping to a question that is not in the same randomized block as the question being skipped from is not allowed. Change the Skip To question to a question contained in the same block or outside the set range.";
  public const string STR_INVALID_OUTSIDE_BLOCK_RANDOMIZATION_SKIP = "Skipping to a question that is involved in a randomized block requires the \"Skip To\" question be the first question of the first block of the Randomized Block Set.";
  /// <summary>
  /// {0} is the question whose whole page is passed over when the skip runs.
  /// </summary>
  public const string STR_PRE_SKIPS_CAUSE_PAGE_NOT_SHOWN = "This pre-skips to a question on a different page.  The entire page containing question '{0}' will not be shown if this skip is executed.";
  public const string STR_SKIP_TO_END_OF_BLOCK_REQUIRES_BLOCK = "Skipping to \"End of Block\" requires that the question is part of a randomized block.";
  /// <summary>
  /// {0} is the skip target label, shown inside literal double quotes. The end-of-block text above
  /// has its label fixed in the text instead.
  /// </summary>
  public const string STR_SKIP_TO_LOOP_REQUIRES_LOOP = "Skipping to \"{0}\" requires that the question is part of a loop.";
  /// <summary>
  /// {0} is the count of respondent identifiers and {1} is the demo limit.
  /// </summary>
  public const string STR_EXCEEDED_DEMO_PWD_SIZE = "The number of respondent identifiers ({0}) is greater than a demo study permits ({1}).";
  public const string STR_CORRUPT_PWD_FILES = "The respondent identifier files are corrupt.";
  /// <summary>
  /// Ends with no punctuation and no space, so whatever follows it supplies its own spacing. It is
  /// the only quota text that is not a full sentence.
  /// </summary>
  public const string STR_QUOTA_NOT_QUALIFIED = "Respondents that do not qualify skip to";
  /// <summary>
  /// {0} is the skip target, shown in double quotes.
  /// </summary>
  public const string STR_QUOTA_NOT_QUALIFIED_SKIP_TO_SELF = "\"{0}\" is not allowed to skip to the originating quota.";
  /// <summary>
  /// The three quota cell texts have no placeholders; they cover no cells, a zero limit and a
  /// missing limit.
  /// </summary>
  public const string STR_QUOTA_NO_CELLS = "No quota cells are defined.  Please add quota cells or delete the quota.";
  public const string STR_QUOTA_CELL_LIMIT_ZERO = "The quota cell limit is zero.";
  public const string STR_QUOTA_CELL_LIMUNDEFINED = "The quota cell limit has not been specified.";
  public const string STR_MAXDIFF_CLIST = "This exercise uses a constructed list, an advanced feature that can lead to erroneous results if not used properly.  Please read the documentation and ensure you fully understand the analysis implications.";
  /// <summary>
  /// {0} is the question type; the ACA Priors variant below takes the same argument.
  /// </summary>
  public const string STR_QUESTION_NOT_ALLOWED_ON_FIRST_PAGE = "{0} questions are not allowed on the first page.";
  public const string STR_ACA_RANDOMIZED_QUESTION_NOT_ALLOWED_ON_FIRST_PAGE = "{0} questions are not allowed on the first page when involved in an ACA Priors randomization.";
  /// <summary>
  /// The exceeded and reached texts differ only in the verb; both take the item count in {0} and
  /// the licensed count in {1}. The constructed-list variant counts parent list items in {0}.
  /// </summary>
  public const string STR_MAXDIFF_LICENSE_EXCEEDED = "The number of items in the exercise ({0}) exceeds the licensed number of MaxDiff items ({1}).  Please reduce the number of items or contact Ridgeline Research to upgrade the MaxDiff size.";
  public const string STR_MAXDIFF_LICENSE_REACHED = "The number of items in the exercise ({0}) has reached the licensed number of MaxDiff items ({1}).  Please reduce the number of items or contact Ridgeline Research to upgrade the MaxDiff size.";
  public const string STR_MAXDIFF_LICENSE_EXCEEDED_WITH_CONSTRUCTED_LIST = "The number of parent list items in the exercise ({0}) exceeds the licensed number of MaxDiff items ({1}).  Please reduce the number of items or contact Ridgeline Research to upgrade the MaxDiff size.";
  public const string STR_MAXDIFF_DEMO_DESIGN = "The design file was generated with a demo version of MaxDiff and should be regenerated.";
  /// <summary>
  /// {0} is the group of attributes in the prohibitions, passed as one preformatted argument, and
  /// {1} is the attribute whose levels are all prohibited.
  /// </summary>
  public const string STR_ALT_SPEC_IN_PROHIBITION = "A collection of prohibitions involving attributes {0} prohibits all levels of attribute {1}.  Please remove these prohibitions and specify Alternative Specific rules instead.";
  /// <summary>
  /// {0} is the number of attributes that have a null level, which is the upper bound for the
  /// setting.
  /// </summary>
  public const string STR_INVALID_MAX_NULL_LEVELS = "The value for \"Maximum Null Levels Per Concept\" on the \"Null Levels\" tab in the \"Prohibitions\" dialog must be less than or equal to {0} (the number of attributes with a null level).";
  /// <summary>
  /// {0} is the cap on identifiers plus merged fields; with a cap of 10, 6 identifiers and 5 merged
  /// fields exceed it.
  /// </summary>
  public const string STR_TOO_MANY_PWD_FIELDS = "There are too many respondent identifier and merged fields.  The number of identifiers plus the number of merged fields may not be greater than {0}.";
  public const string STR_MERGED_FIELD_REQUIRES_PWD_FIELD = "At least one identifier field must exist if merged fields exist.";
  /// <summary>
  /// {0} is the attribute whose levels are all prohibited.
  /// </summary>
  public const string STR_CVA_PROHIBIT_ALL_LEVELS_NOT_ALLOWED = "It is not valid to prohibit all levels of an attribute in a CVA exercise.  All levels of attribute {0} are involved in a prohibition.  Please modify or delete this prohibition.";
  public const string STR_PROHIBIT_TOO_MANY_CONCEPTS = "A between-concept prohibition exists with more concepts than exist in this exercise.  Please modify or delete this prohibition.";
  /// <summary>
  /// The list-of-levels and attribute-list texts from here through the constructed-list end rules
  /// have no placeholders.
  /// </summary>
  public const string STR_LEV_LIST_NOT_SPECIFIED = "A List of Levels must be specified for all attributes (except the Summed Pricing Attribute if applicable).";
  public const string STR_ATT_LIST_NO_EXCLUSIVES = "An Attribute List based on a predefined list may not have any list members marked \"Exclusive\".  This requires using a constructed list for the Attribute List.";
  public const string STR_LEV_LIST_NO_EXCLUSIVES = "A List of Levels based on a predefined list may not have any list members marked \"Exclusive\".  This requires using a constructed list for the List of Levels.";
  public const string STR_CONSTRUCTED_ATT_LIST_PUT_NO_LEVS_AT_END = "With an Attribute List based on a constructed list, attributes without a list of levels defined are only allowed at the end of the attribute list.";
  public const string STR_CONSTRUCTED_LEV_LIST_PUT_EXCLUSIVE_AT_END = "With a List of Levels based on a constructed list, list members marked \"Exclusive\" are only allowed at the end of the parent list.  (These members will not be included in analysis.)";
  /// <summary>
  /// {0} appears twice, so one minimum value fills both sentences.
  /// </summary>
  public const string STR_MIN_ATTS_LIST_LEVS = "The minimum number of attributes is {0}.  A List of Levels must be specified for at least {0} attributes (less the Summed Pricing Attribute if applicable).";
  /// <summary>
  /// The attribute-license texts take the count in {0} and the license in {1}; the constructed-list
  /// variant counts parent list items.
  /// </summary>
  public const string STR_ACBC_ATT_LICENSE_EXCEEDED = "The number of attributes in the exercise ({0}) exceeds the licensed number of ACBC attributes ({1}).  Please reduce the number of attributes or contact Ridgeline Research to upgrade the ACBC size.";
  public const string STR_ACBC_ATT_LICENSE_EXCEEDED_WITH_CONSTRUCTED_LIST = "The number of parent list items ({0}) of the attribute list in the exercise exceeds the licensed number of ACBC attributes ({1}).  Please reduce the number of attributes or contact Ridgeline Research to upgrade the ACBC size.";
  /// <summary>
  /// The order is {0} level count, {1} attribute, {2} licensed levels, unlike the general
  /// level-license text above.
  /// </summary>
  public const string STR_ACBC_LEV_LICENSE_EXCEEDED = "The number of levels ({0}) of attribute {1} in the exercise exceeds the licensed number of ACBC levels ({2}).  Please reduce the number of levels or contact Ridgeline Research to upgrade the ACBC size.";
  public const string STR_ACBC_LEV_LICENSE_EXCEEDED_WITH_CONSTRUCTED_LIST = "The number of parent list items ({0}) of the list of levels of attribute {1} in the exercise exceeds the licensed number of ACBC levels ({2}).  Please reduce the number of levels or contact Ridgeline Research to upgrade the ACBC size.";
  /// <summary>
  /// {0} appears twice as the level limit.
  /// </summary>
  public const string STR_ANALYSIS_MAX_LEVS = "Ridgeline Research's current analysis tools (including HB and Latent Class) will only analyze {0} or fewer levels. This exercise has more than {0} levels.  It will require different analysis tools.";
  /// <summary>
  /// {0} is the minimum member count for a level list.
  /// </summary>
  public const string STR_MIN_LIST_LEVS = "The minimum number of list members allowed for a level list (or parent list) is {0}.";
  /// <summary>
  /// {0} is the approximate level count above which the text warns.
  /// </summary>
  public const string STR_ACBC_MANY_LEVS = "Carrying more than about {0} levels of an attribute forward to a respondent's ACBC questionnaire may lead to problems achieving stable utility estimation. Each level may not have enough exposures per respondent to ensure reasonable individual-level estimation. You might consider reducing the number of levels for the attribute, using constructed lists (so that only a subset of relevant levels are brought into each respondent's ACBC questionnaire), and/or increasing the number of product concepts each respondent evaluates.";
  /// <summary>
  /// In these three ordering texts, {0} is the type that must not come first or last and {1} is the
  /// type it is measured against.
  /// </summary>
  public const string STR_Q1_NOT_BEFORE_Q2 = "{0} questions may not appear before (or on the same page as) {1} questions.";
  public const string STR_Q1_NOT_BEFORE_FIRST_Q2 = "{0} questions may not appear before (or on the same page as) the first {1} question.";
  public const string STR_Q1_NOT_AFTER_LAST_Q2 = "{0} questions may not appear after (or on the same page as) the last {1} question.";
  /// <summary>
  /// {0} is the number entered and {1} is the maximum; by the text's own rule, 6 BYO attributes
  /// give a maximum of 6 / 2 + 1 = 4.
  /// </summary>
  public const string STR_ACBC_MAX_ALLOWED_ATTS_DEFINED = "The number entered ({0}) is greater than the maximum number allowed.  The maximum number allowed is {1}, which is half the number of attributes that appear in the BYO plus one.";
  /// <summary>
  /// The two-attribute warning and the maximum-to-vary warning have no placeholders.
  /// </summary>
  public const string STR_ACBC_TWO_BYO_ATTS_POOR_DESIGN = "Including only 2 attributes in BYO questions and generating near-neighbor designs varying min=1 and max=1 attributes from the BYO selections will result in poor design efficiency.  Please modify your design settings, such as to vary min=0 and max=2 attributes from BYO selections.";
  public const string STR_ACBC_WARN_REDUCE_MAX_ATTS_TO_VARY = "Setting the \"Maximum Attributes to Vary\" such that more than half of the attributes in the BYO question are changed from their BYO levels when generating concepts can lead to problems in good design generation. We recommend you reduce your \"Maximum Attributes to Vary\" value.";
  /// <summary>
  /// {0} appears twice as the level name and {1} is the minimum number of attributes to vary.
  /// </summary>
  public const string STR_ACBC_ALT_SPEC_LTE_MIN_ATTS_TO_VARY = "We recommend you decrease the Minimum Attributes to Vary from BYO Selections.  Currently, if the respondent chooses a \"{0}\" in the BYO question then no other \"{0}\" concept can be shown since you are asking ACBC to generate near-neighbor concepts by varying at minimum {1} attributes from the BYO-selected concept.";
  /// <summary>
  /// This text and the one-per-page text take the question type in {0}.
  /// </summary>
  public const string STR_QUESTIONS_IN_NUMERICAL_ORDER = "{0} questions must be in numerical order.";
  public const string STR_QUESTIONS_ON_DIFFERENT_PAGES = "Only one {0} question is allowed per page.";
  /// <summary>
  /// {0} is the chosen first Unacceptable question and {1} is how many there are; with 3
  /// Unacceptables, 0 or 4 falls outside the stated range of 1 to 3.
  /// </summary>
  public const string STR_PRICE_BEGIN_UNACCEPTABLE = "The first Unacceptable question allowed to include Price ({0}) must be between one and the number of Unacceptable questions ({1}).  This setting is found in the Unacceptables section of the Pricing tab in Exercise Settings.";
  /// <summary>
  /// Has no placeholders; it covers zero Unacceptable questions, where the range above would be
  /// empty.
  /// </summary>
  public const string STR_PRICE_BEGIN_UNACCEPTABLE_NONE = "Using Price in Unacceptables is not permitted when no Unacceptable questions exist.";
  /// <summary>
  /// {0} is the threshold for % Above plus % Below; with 20, a setting of 5% above and 10% below
  /// sums to 15, which is under it.
  /// </summary>
  public const string STR_PRICE_LOW_VARIATION = "You have chosen a relatively low amount of random variation to apply to summed price (% Above + % Below < {0}).  Your estimates for price may have low precision, depending on the size of the \"base price\" relative to your \"level-based prices.\"  Please refer to the Help Documentation for Summed Pricing for more information.  You may also refer to the article entitled: \"Three Ways to Treat Overall Price in Conjoint Analysis\" (available in the Technical Papers Library at www.vendor.example) for guidance regarding an appropriate degree of random price variation for your study.";
  /// <summary>
  /// {0} is the attribute that has no levels.
  /// </summary>
  public const string STR_COND_REL_ATT_NEEDS_LEVS = "Attribute {0} may not participate in a conditional relationship unless levels are specified for the attribute.";
  /// <summary>
  /// The two side-list texts have no placeholders.
  /// </summary>
  public const string STR_SEMANTIC_DIFF_LIST_LENGTHS_MUST_MATCH = "The number of items in the left-side list (or parent list) and right-side list (or parent list) must be equal.";
  public const string STR_SEMANTIC_DIFF_TWO_CONSTRUCTED_LISTS = "Either the left-side list or the right-side list may be a constructed list, but not both.";
  /// <summary>
  /// {0} is the top of the range, whose bottom is fixed at 1; the custom variant below takes both
  /// bounds as {0} and {1}.
  /// </summary>
  public const string STR_SEMANTIC_DIFF_CUSTOM_HANDLE_START_POSITION_LIST = "The value must be between 1 and {0} (the range of Scale Anchor Text List Values).";
  public const string STR_SEMANTIC_DIFF_CUSTOM_HANDLE_START_POSITION_CUSTOM = "The value must be between {0} and {1} (the range of Custom Saved Values).";
  /// <summary>
  /// Both settings texts take the lower bound in {0} and the upper bound in {1}.
  /// </summary>
  public const string STR_RESP_NUM_START_OUT_OF_RANGE = "Survey Settings - The value for \"Respondent Number Start\" must be between {0} and {1}.";
  public const string STR_MAX_DATABASE_FIELDS_OUT_OF_RANGE = "Survey Settings - The value for \"Max Fields per Database Table\" must be between {0} and {1}.";
}
