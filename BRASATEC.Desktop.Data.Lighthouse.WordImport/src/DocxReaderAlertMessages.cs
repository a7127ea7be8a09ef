/*
 * Builds the English alert texts the Word import reports: fixed strings for document-level
 * problems, and static methods that put a question name, tag key, skip text or number into a
 * sentence. Every method only returns a string; none of them inspects the document, checks a value
 * or raises an alert. Inputs are inserted as given, with no escaping, and a null argument
 * concatenates as an empty string. Some methods build on others, so changing a base sentence also
 * changes its variants.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.WordImport
{
    internal static class DocxReaderAlertMessages
    {
        /// <summary>
        /// These two limits appear only inside the VeryLow and VeryHigh message texts below.
        /// Nothing in this class compares any value with them; they only set the number printed in
        /// those messages.
        /// </summary>
        private const int _veryLow = -99999999;
        private const int _veryHigh = 999999999;

        /// <summary>
        /// A fixed text, since it concerns the whole document and names no question or tag.
        /// </summary>
        public const string EmptyDocument = "No content found in document.";

        /// <summary>
        /// The start and end survey texts cover a start or end tag placed wrongly relative to the
        /// survey's own start and end. They carry no position or name, so the message alone does
        /// not say where in the document the tag sits.
        /// </summary>
        public const string StartSurveyAfterStart = "Start survey tag found after survey has started.";
        public const string StartSurveyAfterEnd = "Start survey tag found after survey has ended.";

        public const string EndSurveyBeforeStart = "End survey tag found before survey started.";
        public const string EndSurveyAfterEnd = "End survey tag found after survey has ended.";

        /// <summary>
        /// Covers a start tag with no matching end tag; EndSurveyBeforeStart covers the reverse
        /// order.
        /// </summary>
        public const string MissingEndSurvey = "Start survey tag found, but end survey tag is missing.";

        /// <summary>
        /// Fixed text because there is no name to quote; the methods below all take the question
        /// name as their first argument.
        /// </summary>
        public const string MissingQuestionName = "Question found with no question name.";

        /// <summary>
        /// Quotes both the question name and the tag key, e.g. BadToken("Q1", "COLOUR") returns
        /// "Question 'Q1' has an unrecognized tag 'COLOUR'."
        /// </summary>
        public static string BadToken(string questionName, string key)
        {
            return "Question '" + questionName + "' has an unrecognized tag '" + key + "'.";
        }
        /// <summary>
        /// These two take no question name because the tag or text was found outside any question;
        /// the text argument is quoted in full, however long it is.
        /// </summary>
        public static string TokenOutOfQuestion(string key)
        {
            return "Found tag '" + key + "' outside of a question.";
        }
        public static string NonTokenOutOfQuestion(string text)
        {
            return "Found text '" + text + "' outside of a question.";
        }
        public static string InvalidQuestionName(string questionName)
        {
            return "Question '" + questionName + "' has an invalid question name.";
        }
        /// <summary>
        /// Takes the name as written and the replacement name, e.g. ("Q1", "Q1_2") gives "Question
        /// with repeated name 'Q1' was renamed to 'Q1_2'."; the method only words the message and
        /// renames nothing.
        /// </summary>
        public static string RepeatQuestionName(string originalName, string newName)
        {
            return "Question with repeated name '" + originalName + "' was renamed to '" + newName + "'.";
        }
        /// <summary>
        /// Uses one wording for both invalid and repeated list names, so the text does not say
        /// which of the two caused the rename.
        /// </summary>
        public static string InvalidOrRepeatListName(string originalName, string newName)
        {
            return "List with name '" + originalName + "' was renamed to '" + newName + "'.";
        }
        /// <summary>
        /// Three type messages cover no type found, more than one type found, and one type found
        /// that is not valid.
        /// </summary>
        public static string MissingQuestionType(string questionName)
        {
            return "Question '" + questionName + "' has no question type.";
        }
        public static string MultipleQuestionType(string questionName)
        {
            return "Question '" + questionName + "' has multiple question types.";
        }
        public static string InvalidQuestionType(string questionName)
        {
            return "Question '" + questionName + "' has an invalid question type.";
        }
        /// <summary>
        /// This is the generic wording; the SemanticDiff and grid variants below add a hint naming
        /// the list tags those question types accept instead.
        /// </summary>
        public static string DoesNotSupportList(string questionName)
        {
            return "Question '" + questionName + "' does not support the list tag.";
        }
        public static string SemanticDiffDoesNotSupportList(string questionName)
        {
            return "Question '" + questionName + "' does not support the list tag.  (Did you mean 'LEFT SIDE LIST', 'RIGHT SIDE LIST', or 'SCALE LIST'?)";
        }
        public static string GridDoesNotSupportList(string questionName)
        {
            return "Question '" + questionName + "' does not support the list tag.  (Did you mean 'ROW LIST' or 'COLUMN LIST'?)";
        }
        /// <summary>
        /// One refusal per list kind, phrased for a question given a left, right, scale, row or
        /// column list it cannot take.
        /// </summary>
        public static string DoesNotSupportLeftList(string questionName)
        {
            return "Question '" + questionName + "' does not support left-side lists.";
        }
        public static string DoesNotSupportRightList(string questionName)
        {
            return "Question '" + questionName + "' does not support right-side lists.";
        }
        public static string DoesNotSupportScaleList(string questionName)
        {
            return "Question '" + questionName + "' does not support scale lists.";
        }
        public static string DoesNotSupportRowList(string questionName)
        {
            return "Question '" + questionName + "' does not support row lists.";
        }
        public static string DoesNotSupportColumnList(string questionName)
        {
            return "Question '" + questionName + "' does not support column lists.";
        }
        /// <summary>
        /// Three wordings cover list items that appear without a list tag: a plain refusal for
        /// questions with no list, and, for SemanticDiff and grid questions, a hint to add an
        /// explicit list tag.
        /// </summary>
        public static string DefaultedListItemInListlessQuestion(string questionName)
        {
            return "Question '" + questionName + "' does not support list items.";
        }
        public static string DefaultedListItemInSemanticDiff(string questionName)
        {
            return "Question '" + questionName + "' does not support implicit list items.  Add 'LEFT LIST', 'RIGHT LIST', or 'SCALE LIST' tag.";
        }
        public static string DefaultedListItemInGrid(string questionName)
        {
            return "Question '" + questionName + "' does not support implicit list items.  Add 'ROW LIST' or 'COLUMN LIST' tag.";
        }
        /// <summary>
        /// Points the user to the header and footer tags as the likely intended alternatives.
        /// </summary>
        public static string DoesNotSupportQuestionText(string questionName)
        {
            return "Question '" + questionName + "' does not support question text.  (Did you mean 'HEADER 1', 'HEADER 2', or 'FOOTER'?)";
        }
        /// <summary>
        /// A pair of texts for unmatched code tags: a code tag that is never closed, and an end
        /// code tag with no code tag before it.
        /// </summary>
        public static string StartCodeWithoutEnd(string questionName)
        {
            return "Question '" + questionName + "' has a code tag without an end code tag.";
        }
        public static string EndCodeBeforeStart(string questionName)
        {
            return "Question '" + questionName + "' has an end code tag without a code tag.";
        }
        /// <summary>
        /// InvalidSkip and InvalidPreSkip quote the offending skip text after the question name,
        /// while DoesNotSupportSkip takes only the name.
        /// </summary>
        public static string DoesNotSupportSkip(string questionName)
        {
            return "Question '" + questionName + "' does not support skips.";
        }
        public static string InvalidSkip(string questionName, string skip)
        {
            return "Question '" + questionName + "' has an invalid skip '" + skip + "'.";
        }
        public static string InvalidPreSkip(string questionName, string skip)
        {
            return "Question '" + questionName + "' has an invalid pre-skip '" + skip + "'.";
        }
        /// <summary>
        /// Required and not required each get a refusal; the checkbox variant refuses both and
        /// points to MINIMUM and MAXIMUM instead.
        /// </summary>
        public static string DoesNotSupportRequire(string questionName)
        {
            return "Question '" + questionName + "' does not support required.";
        }
        public static string DoesNotSupportNotRequire(string questionName)
        {
            return "Question '" + questionName + "' does not support not required.";
        }
        public static string CheckboxDoesNotSupportRequire(string questionName)
        {
            return "Question '" + questionName + "' does not support required or not required.  Use 'MINIMUM' and 'MAXIMUM' instead.";
        }
        /// <summary>
        /// Randomize refusals, one per scope: whole question, rows, columns and items.
        /// </summary>
        public static string DoesNotSupportRandomize(string questionName)
        {
            return "Question '" + questionName + "' does not support randomize.";
        }
        public static string DoesNotSupportRandomizeRows(string questionName)
        {
            return "Question '" + questionName + "' does not support randomize rows.";
        }
        public static string DoesNotSupportRandomizeColumns(string questionName)
        {
            return "Question '" + questionName + "' does not support randomize columns.";
        }
        public static string DoesNotSupportRandomizeItems(string questionName)
        {
            return "Question '" + questionName + "' does not support randomize items.";
        }
        /// <summary>
        /// Unlike the other randomize texts, this one reports a reinterpretation rather than a
        /// refusal: the ambiguous randomize was taken as randomize rows.
        /// </summary>
        public static string SemanticDiffDoesNotSupportRandomize(string questionName)
        {
            return "Question '" + questionName + "' ambiguous randomization was interpretted as randomize rows.";
        }
        /// <summary>
        /// The grid variant adds a hint naming the row and column forms of randomize.
        /// </summary>
        public static string GridDoesNotSupportRandomize(string questionName)
        {
            return "Question '" + questionName + "' does not support randomize.  (Did you mean 'RANDOMIZE ROWS' or 'RANDOMIZE COLUMNS'?)";
        }
        /// <summary>
        /// One refusal per input type, each naming the input kind in lower-case words rather than
        /// in the tag's own spelling.
        /// </summary>
        public static string DoesNotSupportRadio(string questionName)
        {
            return "Question '" + questionName + "' does not support radio input.";
        }
        public static string DoesNotSupportCheckbox(string questionName)
        {
            return "Question '" + questionName + "' does not support checkbox input.";
        }
        public static string DoesNotSupportDropdown(string questionName)
        {
            return "Question '" + questionName + "' does not support dropdown input.";
        }
        public static string DoesNotSupportNumeric(string questionName)
        {
            return "Question '" + questionName + "' does not support numeric input.";
        }
        public static string DoesNotSupportDragToContainer(string questionName)
        {
            return "Question '" + questionName + "' does not support drag-to-container input.";
        }
        public static string DoesNotSupportSortVertically(string questionName)
        {
            return "Question '" + questionName + "' does not support sort vertically input.";
        }
        public static string DoesNotSupportSortHorizontally(string questionName)
        {
            return "Question '" + questionName + "' does not support sort horizontally input.";
        }
        public static string DoesNotSupportSlider(string questionName)
        {
            return "Question '" + questionName + "' does not support slider input.";
        }
        public static string DoesNotSupportOpenEnd(string questionName)
        {
            return "Question '" + questionName + "' does not support open end.";
        }
        /// <summary>
        /// Refusals for the numeric settings and for the left and right values, one per setting.
        /// </summary>
        public static string DoesNotSupportMinimum(string questionName)
        {
            return "Question '" + questionName + "' does not support minimum.";
        }
        public static string DoesNotSupportMaximum(string questionName)
        {
            return "Question '" + questionName + "' does not support maximum.";
        }
        public static string DoesNotSupportDontKnow(string questionName)
        {
            return "Question '" + questionName + "' does not support don't know.";
        }
        public static string DoesNotSupportTotal(string questionName)
        {
            return "Question '" + questionName + "' does not support total.";
        }
        public static string DoesNotSupportPartial(string questionName)
        {
            return "Question '" + questionName + "' does not support partial.";
        }
        public static string DoesNotSupportLeft(string questionName)
        {
            return "Question '" + questionName + "' does not support left value.";
        }
        public static string DoesNotSupportRight(string questionName)
        {
            return "Question '" + questionName + "' does not support right value.";
        }
        /// <summary>
        /// Parse failures: the NotNumber texts cover minimum, maximum, don't know and total values
        /// that are not numbers at all.
        /// </summary>
        public static string MinimumNotNumber(string questionName)
        {
            return "Question '" + questionName + "' minimum must be a number.";
        }
        public static string MaximumNotNumber(string questionName)
        {
            return "Question '" + questionName + "' maximum must be a number.";
        }
        public static string DontKnowNotNumber(string questionName)
        {
            return "Question '" + questionName + "' don't know must be a number.";
        }
        public static string TotalNotNumber(string questionName)
        {
            return "Question '" + questionName + "' total must be a number.";
        }
        /// <summary>
        /// The NotInteger texts cover minimum, maximum, partial, left and right values that must be
        /// whole numbers. The Rounded messages further down, by contrast, report a value that was
        /// changed rather than refused.
        /// </summary>
        public static string MinimumNotInteger(string questionName)
        {
            return "Question '" + questionName + "' minimum must be a whole number.";
        }
        public static string MaximumNotInteger(string questionName)
        {
            return "Question '" + questionName + "' maximum must be a whole number.";
        }
        public static string PartialNotInteger(string questionName)
        {
            return "Question '" + questionName + "' partial must be a whole number.";
        }
        public static string LeftNotInteger(string questionName)
        {
            return "Question '" + questionName + "' left value must be a whole number.";
        }
        public static string RightNotInteger(string questionName)
        {
            return "Question '" + questionName + "' right value must be a whole number.";
        }
        /// <summary>
        /// Generic conflict texts that do not say which other setting clashes; each message names
        /// only the setting at issue.
        /// </summary>
        public static string MinimumIncompatible(string questionName)
        {
            return "Question '" + questionName + "' has a minimum incompatible with other settings.";
        }
        public static string MaximumIncompatible(string questionName)
        {
            return "Question '" + questionName + "' has a maximum incompatible with other settings.";
        }
        public static string PartialIncompatible(string questionName)
        {
            return "Question '" + questionName + "' has a partial incompatible with other settings.  (Did you mean 'MINIMUM' or 'MAXIMUM'?)";
        }
        public static string DontKnowIncompatible(string questionName)
        {
            return "Question '" + questionName + "' has a don't know incompatible with other settings.";
        }
        public static string DecimalsIncompatible(string questionName)
        {
            return "Question '" + questionName + "' has decimals incompatible with other settings.";
        }
        public static string MultipleLinesIncompatible(string questionName)
        {
            return "Question '" + questionName + "' has single or multiple lines incompatible with other settings.";
        }
        /// <summary>
        /// Builds on MinimumIncompatible and MaximumIncompatible by appending a hint, so editing
        /// those base sentences also changes these. For example, MinimumIncompatibleRanking("Q1")
        /// gives "Question 'Q1' has a minimum incompatible with other settings.  (Did you mean
        /// 'PARTIAL'?)", with two spaces before the hint as in the other hint messages.
        /// </summary>
        public static string MinimumIncompatibleRanking(string questionName)
        {
            return MinimumIncompatible(questionName) + "  (Did you mean 'PARTIAL'?)";
        }
        public static string MaximumIncompatibleRanking(string questionName)
        {
            return MaximumIncompatible(questionName) + "  (Did you mean 'PARTIAL'?)";
        }
        /// <summary>
        /// Missing-value texts for settings that were looked for but not found.
        /// </summary>
        public static string MinimumMissing(string questionName)
        {
            return "Question '" + questionName + "' minimum not found.";
        }
        public static string MaximumMissing(string questionName)
        {
            return "Question '" + questionName + "' maximum not found.";
        }
        public static string LeftMissing(string questionName)
        {
            return "Question '" + questionName + "' left value not found.";
        }
        public static string RightMissing(string questionName)
        {
            return "Question '" + questionName + "' right value not found.";
        }
        /// <summary>
        /// The wording allows zero for minimum and maximum but not for total and partial.
        /// </summary>
        public static string MinimumNegative(string questionName)
        {
            return "Question '" + questionName + "' minimum cannot be negative.";
        }
        public static string MaximumNegative(string questionName)
        {
            return "Question '" + questionName + "' maximum cannot be negative.";
        }
        public static string TotalNotPositive(string questionName)
        {
            return "Question '" + questionName + "' total cannot be zero or negative.";
        }
        public static string PartialNotPositive(string questionName)
        {
            return "Question '" + questionName + "' partial cannot be zero or negative.";
        }
        /// <summary>
        /// Each of these compares a count with the number of list items, but the message states
        /// neither number.
        /// </summary>
        public static string MinimumTooGreat(string questionName)
        {
            return "Question '" + questionName + "' minimum cannot be greater than the number of items.";
        }
        public static string MaximumTooGreat(string questionName)
        {
            return "Question '" + questionName + "' maximum cannot be greater than the number of items.";
        }
        public static string PartialTooGreat(string questionName)
        {
            return "Question '" + questionName + "' partial cannot be greater than the number of items.";
        }
        /// <summary>
        /// The Rounded messages take the original value as a double and the rounded one as an int,
        /// and string.Format formats both with the current culture. For example,
        /// MinimumRounded("Q1", 2.6, 3) gives "Question 'Q1' minimum was rounded from '2.6' to
        /// '3'.", while under a culture that uses a comma separator the first number prints as
        /// '2,6'.
        /// </summary>
        public static string MinimumRounded(string questionName, double original, int rounded)
        {
            return string.Format("Question '{0}' minimum was rounded from '{1}' to '{2}'.",
                questionName, original, rounded);
        }
        public static string MaximumRounded(string questionName, double original, int rounded)
        {
            return string.Format("Question '{0}' maximum was rounded from '{1}' to '{2}'.",
                questionName, original, rounded);
        }
        public static string DontKnowRounded(string questionName, double original, int rounded)
        {
            return string.Format("Question '{0}' don't know was rounded from '{1}' to '{2}'.",
                questionName, original, rounded);
        }
        public static string TotalRounded(string questionName, double original, int rounded)
        {
            return string.Format("Question '{0}' total was rounded from '{1}' to '{2}'.",
                questionName, original, rounded);
        }
        /// <summary>
        /// Reports that don't know fell between minimum and maximum without giving any of the three
        /// values.
        /// </summary>
        public static string DontKnowBetweenMinimumAndMaximum(string questionName)
        {
            return "Question '" + questionName + "' don't know was between the minimum and the maximum.";
        }
        public static string MinimumGreaterThanMaximum(string questionName)
        {
            return "Question '" + questionName + "' minimum cannot be greater than the maximum.";
        }
        /// <summary>
        /// Rejects only equal left and right values; the wording says nothing about their order.
        /// </summary>
        public static string LeftEqualToRight(string questionName)
        {
            return "Question '" + questionName + "' left value cannot be equal to right value.";
        }
        /// <summary>
        /// The VeryLow and VeryHigh texts print _veryLow or _veryHigh through string.Format, so the
        /// bound appears in the current culture's number format.
        /// </summary>
        public static string MinimumVeryLow(string questionName)
        {
            return string.Format("Question '{0}' minimum cannot be under {1}.", questionName, _veryLow);
        }
        public static string MinimumVeryHigh(string questionName)
        {
            return string.Format("Question '{0}' minimum cannot be over {1}.", questionName, _veryHigh);
        }
        public static string MaximumVeryLow(string questionName)
        {
            return string.Format("Question '{0}' maximum cannot be under {1}.", questionName, _veryLow);
        }
        public static string MaximumVeryHigh(string questionName)
        {
            return string.Format("Question '{0}' maximum cannot be over {1}.", questionName, _veryHigh);
        }
        public static string DontKnowVeryLow(string questionName)
        {
            return string.Format("Question '{0}' don't know cannot be under {1}.", questionName, _veryLow);
        }
        public static string DontKnowVeryHigh(string questionName)
        {
            return string.Format("Question '{0}' don't know cannot be over {1}.", questionName, _veryHigh);
        }
        public static string TotalVeryLow(string questionName)
        {
            return string.Format("Question '{0}' total cannot be under {1}.", questionName, _veryLow);
        }
        public static string TotalVeryHigh(string questionName)
        {
            return string.Format("Question '{0}' total cannot be over {1}.", questionName, _veryHigh);
        }
        public static string PartialVeryLow(string questionName)
        {
            return string.Format("Question '{0}' partial cannot be under {1}.", questionName, _veryLow);
        }
        public static string PartialVeryHigh(string questionName)
        {
            return string.Format("Question '{0}' partial cannot be over {1}.", questionName, _veryHigh);
        }
        public static string LeftVeryLow(string questionName)
        {
            return string.Format("Question '{0}' left value cannot be under {1}.", questionName, _veryLow);
        }
        public static string LeftVeryHigh(string questionName)
        {
            return string.Format("Question '{0}' left value cannot be over {1}.", questionName, _veryHigh);
        }
        public static string RightVeryLow(string questionName)
        {
            return string.Format("Question '{0}' right value cannot be under {1}.", questionName, _veryLow);
        }
        public static string RightVeryHigh(string questionName)
        {
            return string.Format("Question '{0}' right value cannot be over {1}.", questionName, _veryHigh);
        }
        /// <summary>
        /// Refusals for decimals and for single or multiple lines.
        /// </summary>
        public static string DoesNotSupportDecimals(string questionName)
        {
            return "Question '" + questionName + "' does not support decimals.";
        }
        public static string DoesNotSupportSingleLine(string questionName)
        {
            return "Question '" + questionName + "' does not support single line.";
        }
        public static string DoesNotSupportMultipleLines(string questionName)
        {
            return "Question '" + questionName + "' does not support multiple lines.";
        }
        /// <summary>
        /// Left and right lists are expected to match in length; the text gives neither count.
        /// </summary>
        public static string LeftAndRightListsLength(string questionName)
        {
            return "Question '" + questionName + "' has a different number of items in the left and right lists.";
        }
        /// <summary>
        /// States that either a scale list or a left and right value pair is needed.
        /// </summary>
        public static string MissingScaling(string questionName)
        {
            return "Question '" + questionName + "' requires either a scale list or left and right values.";
        }
        public static string DoesNotSupportDirection(string questionName)
        {
            return "Question '" + questionName + "' does not support direction.";
        }
        /// <summary>
        /// Quotes the only two accepted words, 'ROWS' and 'COLUMNS'.
        /// </summary>
        public static string InvalidDirection(string questionName)
        {
            return "Question '" + questionName + "' direction must be 'ROWS' or 'COLUMNS'.";
        }
        /// <summary>
        /// Refusals for qualified, disqualified and link.
        /// </summary>
        public static string DoesNotSupportQualified(string questionName)
        {
            return "Question '" + questionName + "' does not support qualified.";
        }
        public static string DoesNotSupportDisqualified(string questionName)
        {
            return "Question '" + questionName + "' does not support disqualified.";
        }
        public static string DoesNotSupportLink(string questionName)
        {
            return "Question '" + questionName + "' does not support link.";
        }
        /// <summary>
        /// Reports an action taken, not just a problem: the text says the question text has been
        /// cleared.
        /// </summary>
        public static string LinkAndQuestionText(string questionName)
        {
            return "Question '" + questionName + "' cannot link and have question text.  Question text has been cleared.";
        }
        /// <summary>
        /// Each OverwrittenInputType text lists the input choices one question type allows, for
        /// when more than one was given. The grid list matches the four input types that
        /// GridQuestion.ToImportModel maps besides Undefined.
        /// </summary>
        public static string OverwrittenInputTypeSelect(string questionName)
        {
            return "Question '" + questionName + "' can only be set to one of radio, checkbox, or dropdown.";
        }
        public static string OverwrittenInputTypeOpenEnd(string questionName)
        {
            return "Question '" + questionName + "' can only be set to one of multiple lines or single line.";
        }
        public static string OverwrittenInputTypeRanking(string questionName)
        {
            return "Question '" + questionName + "' can only be set to one of drag to container, sort vertically, sort horizontally, numeric, or dropdown.";
        }
        public static string OverwrittenInputTypeSemanticDiff(string questionName)
        {
            return "Question '" + questionName + "' can only be set to one of slider or radio.";
        }
        public static string OverwrittenInputTypeGrid(string questionName)
        {
            return "Question '" + questionName + "' can only be set to one of radio, checkbox, numeric, or open-end.";
        }
        /// <summary>
        /// These report two contradicting settings on one question, such as two randomization
        /// scopes, rows and columns, require and not require, or qualify and disqualify.
        /// </summary>
        public static string OverwrittenRandomizationSemanticDiff(string questionName)
        {
            return "Question '" + questionName + "' can only be set to one of randomize columns or randomize items.";
        }
        public static string OverwrittenDirection(string questionName)
        {
            return "Question '" + questionName + "' cannot be row-oriented and column-oriented.";
        }
        public static string OverwrittenRequired(string questionName)
        {
            return "Question '" + questionName + "' can not require response and not require response.";
        }
        public static string OverwrittenQualified(string questionName)
        {
            return "Question '" + questionName + "' can not qualify and disqualify respondents.";
        }
        /// <summary>
        /// Conflicting-value texts for a setting given more than once; neither value is shown.
        /// </summary>
        public static string OverwrittenMinimum(string questionName)
        {
            return "Question '" + questionName + "' has conflicting minimum values.";
        }
        public static string OverwrittenMaximum(string questionName)
        {
            return "Question '" + questionName + "' has conflicting maximum values.";
        }
        public static string OverwrittenDontKnow(string questionName)
        {
            return "Question '" + questionName + "' has conflicting don't know values.";
        }
        public static string OverwrittenPartial(string questionName)
        {
            return "Question '" + questionName + "' has conflicting partial values.";
        }
        public static string OverwrittenTotal(string questionName)
        {
            return "Question '" + questionName + "' has conflicting total values.";
        }
        public static string OverwrittenLeft(string questionName)
        {
            return "Question '" + questionName + "' has conflicting left values.";
        }
        public static string OverwrittenRight(string questionName)
        {
            return "Question '" + questionName + "' has conflicting right values.";
        }
        public static string OverwrittenLink(string questionName)
        {
            return "Question '" + questionName + "' has conflicting link values.";
        }

        /// <summary>
        /// Joins any number of names into one sentence. One name uses the singular "Question ...
        /// has", two names are joined by 'and', and three or more get commas, e.g. A, B, C gives
        /// "Questions 'A', 'B', and 'C' have an empty list."
        /// </summary>
        public static string QuestionsWithEmptyLists(params string[] questionNames)
        {
            var nLists = questionNames.Length;
            switch (nLists)
            {
                case 1:
                    return "Question '" + questionNames[0] + "' has an empty list.";
                case 2:
                    return "Questions '" + questionNames[0] + "' and '" + questionNames[1] + "' have an empty list.";
                default:
                    // The loop appends every name but the last with a trailing comma, and the last
                    // name follows 'and'. An empty array also lands here: the loop does nothing
                    // and index -1 throws IndexOutOfRangeException, so at least one name is
                    // needed.
                    var builder = new System.Text.StringBuilder();
                    builder.Append("Questions ");
                    for (int i = 0, l = questionNames.Length - 1; i < l; i++)
                    {
                        builder.Append("'" + questionNames[i] + "', ");
                    }
                    builder.Append("and '" + questionNames[questionNames.Length - 1] + "' have an empty list.");
                    return builder.ToString();
            }
        }
    }
}
