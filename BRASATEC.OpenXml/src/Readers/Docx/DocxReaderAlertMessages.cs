/*
 * Builds the text for reader alerts: a few fixed strings plus many static methods that interpolate
 * a question name, and sometimes a tag key, skip text, name or number, into one sentence. Quoted
 * values sit inside single quotes. Several messages end with a hint after two spaces that names
 * the tags the author may have meant. Range messages take their bounds from
 * LighthouseStudioRequirements, and QuestionsWithEmptyLists joins any number of names into one
 * English sentence. Nothing is stored, and each call returns a new string that can serve as the
 * message of a DocxReaderAlert.
 */
using System.Collections.Generic;
using System.Text;
using BRASATEC.OpenXml.Utilities;

namespace BRASATEC.OpenXml.Readers.Docx
{
    /// <summary>
    /// Contains the possible messages the docx reader may return as alerts.
    /// </summary>
    public static class DocxReaderAlertMessages
    {
        /// <summary>
        /// These fixed messages take no arguments because they describe the document as a whole or
        /// the order of the start and end survey tags.
        /// </summary>
        public const string EmptyDocument = "No content found in document.";
        public const string StartSurveyAfterStart = "Start survey tag found after survey has started.";
        public const string StartSurveyAfterEnd = "Start survey tag found after survey has ended.";
        public const string EndSurveyBeforeStart = "End survey tag found before survey started.";
        public const string EndSurveyAfterEnd = "End survey tag found after survey has ended.";
        public const string MissingEndSurvey = "Start survey tag found, but end survey tag is missing.";
        /// <summary>
        /// There is no name argument here, because the question being reported has no name to
        /// quote.
        /// </summary>
        public const string MissingQuestionName = "Question found with no question name.";

        /// <summary>
        /// Quotes both the question name and the unrecognized key, e.g. ("Q1", "FOO") gives
        /// "Question 'Q1' has an unrecognized tag 'FOO'."
        /// </summary>
        public static string BadToken(string questionName, string key)
        {
            return $"Question '{questionName}' has an unrecognized tag '{key}'.";
        }

        /// <summary>
        /// Only the tag key is quoted because no question encloses it, e.g. "RANDOMIZE" gives
        /// "Found tag 'RANDOMIZE' outside of a question."
        /// </summary>
        public static string TokenOutOfQuestion(string key)
        {
            return $"Found tag '{key}' outside of a question.";
        }

        /// <summary>
        /// The whole text is interpolated without shortening, so a long stray paragraph makes a
        /// long message, and a null text shows as empty quotes.
        /// </summary>
        public static string NonTokenOutOfQuestion(string text)
        {
            return $"Found text '{text}' outside of a question.";
        }

        public static string InvalidQuestionName(string questionName)
        {
            return $"Question '{questionName}' has an invalid question name.";
        }

        /// <summary>
        /// Takes the name before and after renaming, e.g. ("Q1", "Q1_2") gives "Question with
        /// repeated name 'Q1' was renamed to 'Q1_2'."; the caller supplies the new name, and
        /// nothing is computed here.
        /// </summary>
        public static string RepeatQuestionName(string originalName, string newName)
        {
            return $"Question with repeated name '{originalName}' was renamed to '{newName}'.";
        }

        /// <summary>
        /// Has the same shape as RepeatQuestionName but for lists; one message covers both invalid
        /// and repeated names, so the text does not say which case applied.
        /// </summary>
        public static string InvalidOrRepeatListName(string originalName, string newName)
        {
            return $"List with name '{originalName}' was renamed to '{newName}'.";
        }

        /// <summary>
        /// MissingQuestionType, MultipleQuestionType and InvalidQuestionType differ only in
        /// wording, and each quotes just the question name.
        /// </summary>
        public static string MissingQuestionType(string questionName)
        {
            return $"Question '{questionName}' has no question type.";
        }

        public static string MultipleQuestionType(string questionName)
        {
            return $"Question '{questionName}' has multiple question types.";
        }

        public static string InvalidQuestionType(string questionName)
        {
            return $"Question '{questionName}' has an invalid question type.";
        }

        /// <summary>
        /// Generic list refusal; the semantic differential and grid variants below add a hint,
        /// after two spaces, that names the list tags those kinds accept.
        /// </summary>
        public static string DoesNotSupportList(string questionName)
        {
            return $"Question '{questionName}' does not support the list tag.";
        }

        public static string SemanticDiffDoesNotSupportList(string questionName)
        {
            return $"Question '{questionName}' does not support the list tag.  (Did you mean 'LEFT SIDE LIST', 'RIGHT SIDE LIST', or 'SCALE LIST'?)";
        }

        public static string GridDoesNotSupportList(string questionName)
        {
            return $"Question '{questionName}' does not support the list tag.  (Did you mean 'ROW LIST' or 'COLUMN LIST'?)";
        }

        /// <summary>
        /// Each of these five list refusals names one kind of list the question lacks; the wording
        /// is fixed and only the name varies.
        /// </summary>
        public static string DoesNotSupportLeftList(string questionName)
        {
            return $"Question '{questionName}' does not support left-side lists.";
        }

        public static string DoesNotSupportRightList(string questionName)
        {
            return $"Question '{questionName}' does not support right-side lists.";
        }

        public static string DoesNotSupportScaleList(string questionName)
        {
            return $"Question '{questionName}' does not support scale lists.";
        }

        public static string DoesNotSupportRowList(string questionName)
        {
            return $"Question '{questionName}' does not support row lists.";
        }

        public static string DoesNotSupportColumnList(string questionName)
        {
            return $"Question '{questionName}' does not support column lists.";
        }

        /// <summary>
        /// First of three messages for list items found without an explicit list tag: this one is
        /// for kinds with no list, and the two below suggest tags to add.
        /// </summary>
        public static string DefaultedListItemInListlessQuestion(string questionName)
        {
            return $"Question '{questionName}' does not support list items.";
        }

        public static string DefaultedListItemInSemanticDiff(string questionName)
        {
            return $"Question '{questionName}' does not support implicit list items.  Add 'LEFT LIST', 'RIGHT LIST', or 'SCALE LIST' tag.";
        }

        public static string DefaultedListItemInGrid(string questionName)
        {
            return $"Question '{questionName}' does not support implicit list items.  Add 'ROW LIST' or 'COLUMN LIST' tag.";
        }

        /// <summary>
        /// Suggests header and footer tags in place of question text; the hint follows the sentence
        /// after two spaces, like the other hints here.
        /// </summary>
        public static string DoesNotSupportQuestionText(string questionName)
        {
            return $"Question '{questionName}' does not support question text.  (Did you mean 'HEADER 1', 'HEADER 2', or 'FOOTER'?)";
        }

        /// <summary>
        /// These code-tag pairing messages cover a start without an end and an end before any
        /// start; neither says where in the question it occurred.
        /// </summary>
        public static string StartCodeWithoutEnd(string questionName)
        {
            return $"Question '{questionName}' has a code tag without an end code tag.";
        }

        public static string EndCodeBeforeStart(string questionName)
        {
            return $"Question '{questionName}' has an end code tag without a code tag.";
        }

        public static string DoesNotSupportSkip(string questionName)
        {
            return $"Question '{questionName}' does not support skips.";
        }

        /// <summary>
        /// Quotes the rejected skip text as given, e.g. ("Q3", "GOTO") gives "Question 'Q3' has an
        /// invalid skip 'GOTO'."; InvalidPreSkip below differs only by the word pre-skip.
        /// </summary>
        public static string InvalidSkip(string questionName, string skip)
        {
            return $"Question '{questionName}' has an invalid skip '{skip}'.";
        }

        public static string InvalidPreSkip(string questionName, string skip)
        {
            return $"Question '{questionName}' has an invalid pre-skip '{skip}'.";
        }

        /// <summary>
        /// Required and not required have separate messages; the checkbox variant below rejects
        /// both at once and points to MINIMUM and MAXIMUM.
        /// </summary>
        public static string DoesNotSupportRequire(string questionName)
        {
            return $"Question '{questionName}' does not support required.";
        }

        public static string DoesNotSupportNotRequire(string questionName)
        {
            return $"Question '{questionName}' does not support not required.";
        }

        public static string CheckboxDoesNotSupportRequire(string questionName)
        {
            return $"Question '{questionName}' does not support required or not required.  Use 'MINIMUM' and 'MAXIMUM' instead.";
        }

        /// <summary>
        /// Plain randomize refusal; the semantic differential variant reports a reinterpretation
        /// instead, and the grid variant suggests the row or column form.
        /// </summary>
        public static string DoesNotSupportRandomize(string questionName)
        {
            return $"Question '{questionName}' does not support randomize.";
        }

        public static string DoesNotSupportRandomizeRows(string questionName)
        {
            return $"Question '{questionName}' does not support randomize rows.";
        }

        public static string DoesNotSupportRandomizeColumns(string questionName)
        {
            return $"Question '{questionName}' does not support randomize columns.";
        }

        public static string DoesNotSupportRandomizeItems(string questionName)
        {
            return $"Question '{questionName}' does not support randomize items.";
        }

        /// <summary>
        /// Unlike its neighbours, this message does not reject the tag: it states that the
        /// ambiguous randomize was read as randomize rows.
        /// </summary>
        public static string SemanticDiffDoesNotSupportRandomize(string questionName)
        {
            return $"Question '{questionName}' ambiguous randomization was interpretted as randomize rows.";
        }

        public static string GridDoesNotSupportRandomize(string questionName)
        {
            return $"Question '{questionName}' does not support randomize.  (Did you mean 'RANDOMIZE ROWS' or 'RANDOMIZE COLUMNS'?)";
        }
        
        /// <summary>
        /// One refusal per input style, fixed apart from the question name, covering radio,
        /// checkbox, dropdown, numeric, the three drag-and-drop styles, slider and open end.
        /// </summary>
        public static string DoesNotSupportRadio(string questionName)
        {
            return $"Question '{questionName}' does not support radio input.";
        }

        public static string DoesNotSupportCheckbox(string questionName)
        {
            return $"Question '{questionName}' does not support checkbox input.";
        }

        public static string DoesNotSupportDropdown(string questionName)
        {
            return $"Question '{questionName}' does not support dropdown input.";
        }

        public static string DoesNotSupportNumeric(string questionName)
        {
            return $"Question '{questionName}' does not support numeric input.";
        }

        public static string DoesNotSupportDragToContainer(string questionName)
        {
            return $"Question '{questionName}' does not support drag-to-container input.";
        }

        public static string DoesNotSupportSortVertically(string questionName)
        {
            return $"Question '{questionName}' does not support sort vertically input.";
        }

        public static string DoesNotSupportSortHorizontally(string questionName)
        {
            return $"Question '{questionName}' does not support sort horizontally input.";
        }

        public static string DoesNotSupportSlider(string questionName)
        {
            return $"Question '{questionName}' does not support slider input.";
        }

        public static string DoesNotSupportOpenEnd(string questionName)
        {
            return $"Question '{questionName}' does not support open end.";
        }

        /// <summary>
        /// Refusals for numeric settings name only the question, not the rejected value.
        /// </summary>
        public static string DoesNotSupportMinimum(string questionName)
        {
            return $"Question '{questionName}' does not support minimum.";
        }

        public static string DoesNotSupportMaximum(string questionName)
        {
            return $"Question '{questionName}' does not support maximum.";
        }

        public static string DoesNotSupportDontKnow(string questionName)
        {
            return $"Question '{questionName}' does not support don't know.";
        }

        public static string DoesNotSupportTotal(string questionName)
        {
            return $"Question '{questionName}' does not support total.";
        }

        public static string DoesNotSupportPartial(string questionName)
        {
            return $"Question '{questionName}' does not support partial.";
        }

        public static string DoesNotSupportLeft(string questionName)
        {
            return $"Question '{questionName}' does not support left value.";
        }

        public static string DoesNotSupportRight(string questionName)
        {
            return $"Question '{questionName}' does not support right value.";
        }

        /// <summary>
        /// The "must be a number" messages and the "whole number" ones below differ only in the
        /// kind of number demanded, and none quotes the rejected value.
        /// </summary>
        public static string MinimumNotNumber(string questionName)
        {
            return $"Question '{questionName}' minimum must be a number.";
        }

        public static string MaximumNotNumber(string questionName)
        {
            return $"Question '{questionName}' maximum must be a number.";
        }

        public static string DontKnowNotNumber(string questionName)
        {
            return $"Question '{questionName}' don't know must be a number.";
        }

        public static string TotalNotNumber(string questionName)
        {
            return $"Question '{questionName}' total must be a number.";
        }

        public static string MinimumNotInteger(string questionName)
        {
            return $"Question '{questionName}' minimum must be a whole number.";
        }

        public static string MaximumNotInteger(string questionName)
        {
            return $"Question '{questionName}' maximum must be a whole number.";
        }

        public static string PartialNotInteger(string questionName)
        {
            return $"Question '{questionName}' partial must be a whole number.";
        }

        public static string LeftNotInteger(string questionName)
        {
            return $"Question '{questionName}' left value must be a whole number.";
        }

        public static string RightNotInteger(string questionName)
        {
            return $"Question '{questionName}' right value must be a whole number.";
        }

        /// <summary>
        /// The incompatibility messages say only that a conflict exists, without naming the setting
        /// it conflicts with.
        /// </summary>
        public static string MinimumIncompatible(string questionName)
        {
            return $"Question '{questionName}' has a minimum incompatible with other settings.";
        }

        public static string MaximumIncompatible(string questionName)
        {
            return $"Question '{questionName}' has a maximum incompatible with other settings.";
        }

        public static string PartialIncompatible(string questionName)
        {
            return $"Question '{questionName}' has a partial incompatible with other settings.  (Did you mean 'MINIMUM' or 'MAXIMUM'?)";
        }

        public static string DontKnowIncompatible(string questionName)
        {
            return $"Question '{questionName}' has a don't know incompatible with other settings.";
        }

        public static string DecimalsIncompatible(string questionName)
        {
            return $"Question '{questionName}' has decimals incompatible with other settings.";
        }

        public static string MultipleLinesIncompatible(string questionName)
        {
            return $"Question '{questionName}' has single or multiple lines incompatible with other settings.";
        }

        /// <summary>
        /// Builds on MinimumIncompatible and appends a two-space PARTIAL hint, so a change to the
        /// base wording carries over, e.g. "Q1" gives "Question 'Q1' has a minimum incompatible
        /// with other settings.  (Did you mean 'PARTIAL'?)"
        /// </summary>
        public static string MinimumIncompatibleRanking(string questionName)
        {
            return MinimumIncompatible(questionName) + "  (Did you mean 'PARTIAL'?)";
        }

        /// <summary>
        /// Follows the same pattern as MinimumIncompatibleRanking, built on MaximumIncompatible.
        /// </summary>
        public static string MaximumIncompatibleRanking(string questionName)
        {
            return MaximumIncompatible(questionName) + "  (Did you mean 'PARTIAL'?)";
        }

        /// <summary>
        /// These not-found messages cover minimum, maximum, left and right, and each quotes only
        /// the question name.
        /// </summary>
        public static string MinimumMissing(string questionName)
        {
            return $"Question '{questionName}' minimum not found.";
        }

        public static string MaximumMissing(string questionName)
        {
            return $"Question '{questionName}' maximum not found.";
        }

        public static string LeftMissing(string questionName)
        {
            return $"Question '{questionName}' left value not found.";
        }

        public static string RightMissing(string questionName)
        {
            return $"Question '{questionName}' right value not found.";
        }

        /// <summary>
        /// Minimum and maximum messages rule out only negatives, so zero fits their wording; the
        /// total and partial messages below rule out zero as well.
        /// </summary>
        public static string MinimumNegative(string questionName)
        {
            return $"Question '{questionName}' minimum cannot be negative.";
        }

        public static string MaximumNegative(string questionName)
        {
            return $"Question '{questionName}' maximum cannot be negative.";
        }

        public static string TotalNotPositive(string questionName)
        {
            return $"Question '{questionName}' total cannot be zero or negative.";
        }

        public static string PartialNotPositive(string questionName)
        {
            return $"Question '{questionName}' partial cannot be zero or negative.";
        }

        /// <summary>
        /// The item count is not part of the message; only the question name is quoted.
        /// </summary>
        public static string MinimumTooGreat(string questionName)
        {
            return $"Question '{questionName}' minimum cannot be greater than the number of items.";
        }

        public static string MaximumTooGreat(string questionName)
        {
            return $"Question '{questionName}' maximum cannot be greater than the number of items.";
        }

        public static string PartialTooGreat(string questionName)
        {
            return $"Question '{questionName}' partial cannot be greater than the number of items.";
        }

        /// <summary>
        /// The double is formatted with the current culture's default ToString, so 2.6 may print as
        /// '2,6' in some cultures, e.g. ("Q1", 2.6, 3) gives "Question 'Q1' minimum was rounded
        /// from '2.6' to '3'."; the caller does the rounding.
        /// </summary>
        public static string MinimumRounded(string questionName, double original, int rounded)
        {
            return $"Question '{questionName}' minimum was rounded from '{original}' to '{rounded}'.";
        }

        public static string MaximumRounded(string questionName, double original, int rounded)
        {
            return $"Question '{questionName}' maximum was rounded from '{original}' to '{rounded}'.";
        }

        public static string DontKnowRounded(string questionName, double original, int rounded)
        {
            return $"Question '{questionName}' don't know was rounded from '{original}' to '{rounded}'.";
        }

        /// <summary>
        /// Like the other rounded messages, the caller supplies both numbers, and nothing is
        /// rounded in this method.
        /// </summary>
        public static string TotalRounded(string questionName, double original, int rounded)
        {
            return $"Question '{questionName}' total was rounded from '{original}' to '{rounded}'.";
        }

        /// <summary>
        /// States that the don't-know value falls between the minimum and the maximum, without
        /// quoting any of the three numbers.
        /// </summary>
        public static string DontKnowBetweenMinimumAndMaximum(string questionName)
        {
            return $"Question '{questionName}' don't know was between the minimum and the maximum.";
        }

        /// <summary>
        /// The order and equality messages (minimum above maximum, left equal to right) leave the
        /// values themselves out.
        /// </summary>
        public static string MinimumGreaterThanMaximum(string questionName)
        {
            return $"Question '{questionName}' minimum cannot be greater than the maximum.";
        }

        public static string LeftEqualToRight(string questionName)
        {
            return $"Question '{questionName}' left value cannot be equal to right value.";
        }

        /// <summary>
        /// Bounds are constants, so they are fixed into the text at compile time, e.g. "Q1" gives
        /// "Question 'Q1' minimum cannot be under -99999999."; the over messages print 999999999.
        /// </summary>
        public static string MinimumVeryLow(string questionName)
        {
            return $"Question '{questionName}' minimum cannot be under {LighthouseStudioRequirements.NumericalSettingMinimum}.";
        }

        public static string MinimumVeryHigh(string questionName)
        {
            return $"Question '{questionName}' minimum cannot be over {LighthouseStudioRequirements.NumericalSettingMaximum}.";
        }

        public static string MaximumVeryLow(string questionName)
        {
            return $"Question '{questionName}' maximum cannot be under {LighthouseStudioRequirements.NumericalSettingMinimum}.";
        }

        public static string MaximumVeryHigh(string questionName)
        {
            return $"Question '{questionName}' maximum cannot be over {LighthouseStudioRequirements.NumericalSettingMaximum}.";
        }

        /// <summary>
        /// Each setting (minimum, maximum, don't know, total, partial, left, right) has a VeryLow
        /// and VeryHigh pair that uses the same two bounds, whatever the setting.
        /// </summary>
        public static string DontKnowVeryLow(string questionName)
        {
            return $"Question '{questionName}' don't know cannot be under {LighthouseStudioRequirements.NumericalSettingMinimum}.";
        }

        public static string DontKnowVeryHigh(string questionName)
        {
            return $"Question '{questionName}' don't know cannot be over {LighthouseStudioRequirements.NumericalSettingMaximum}.";
        }

        public static string TotalVeryLow(string questionName)
        {
            return $"Question '{questionName}' total cannot be under {LighthouseStudioRequirements.NumericalSettingMinimum}.";
        }

        public static string TotalVeryHigh(string questionName)
        {
            return $"Question '{questionName}' total cannot be over {LighthouseStudioRequirements.NumericalSettingMaximum}.";
        }

        public static string PartialVeryLow(string questionName)
        {
            return $"Question '{questionName}' partial cannot be under {LighthouseStudioRequirements.NumericalSettingMinimum}.";
        }

        public static string PartialVeryHigh(string questionName)
        {
            return $"Question '{questionName}' partial cannot be over {LighthouseStudioRequirements.NumericalSettingMaximum}.";
        }

        public static string LeftVeryLow(string questionName)
        {
            return $"Question '{questionName}' left value cannot be under {LighthouseStudioRequirements.NumericalSettingMinimum}.";
        }

        public static string LeftVeryHigh(string questionName)
        {
            return $"Question '{questionName}' left value cannot be over {LighthouseStudioRequirements.NumericalSettingMaximum}.";
        }

        public static string RightVeryLow(string questionName)
        {
            return $"Question '{questionName}' right value cannot be under {LighthouseStudioRequirements.NumericalSettingMinimum}.";
        }

        public static string RightVeryHigh(string questionName)
        {
            return $"Question '{questionName}' right value cannot be over {LighthouseStudioRequirements.NumericalSettingMaximum}.";
        }

        /// <summary>
        /// Decimals, single line and multiple lines refusals quote only the question name.
        /// </summary>
        public static string DoesNotSupportDecimals(string questionName)
        {
            return $"Question '{questionName}' does not support decimals.";
        }

        public static string DoesNotSupportSingleLine(string questionName)
        {
            return $"Question '{questionName}' does not support single line.";
        }

        public static string DoesNotSupportMultipleLines(string questionName)
        {
            return $"Question '{questionName}' does not support multiple lines.";
        }

        /// <summary>
        /// Reports only that the left and right list lengths differ, without either count.
        /// </summary>
        public static string LeftAndRightListsLength(string questionName)
        {
            return $"Question '{questionName}' has a different number of items in the left and right lists.";
        }

        /// <summary>
        /// Names the two accepted ways to scale: a scale list, or both a left and a right value.
        /// </summary>
        public static string MissingScaling(string questionName)
        {
            return $"Question '{questionName}' requires either a scale list or left and right values.";
        }

        public static string DoesNotSupportDirection(string questionName)
        {
            return $"Question '{questionName}' does not support direction.";
        }

        /// <summary>
        /// Lists ROWS and COLUMNS, the two values GridDirection defines besides Undefined.
        /// </summary>
        public static string InvalidDirection(string questionName)
        {
            return $"Question '{questionName}' direction must be 'ROWS' or 'COLUMNS'.";
        }

        /// <summary>
        /// The qualified, disqualified and link refusals quote only the question name.
        /// </summary>
        public static string DoesNotSupportQualified(string questionName)
        {
            return $"Question '{questionName}' does not support qualified.";
        }

        public static string DoesNotSupportDisqualified(string questionName)
        {
            return $"Question '{questionName}' does not support disqualified.";
        }

        public static string DoesNotSupportLink(string questionName)
        {
            return $"Question '{questionName}' does not support link.";
        }

        /// <summary>
        /// The message says the question text has already been cleared; this method only builds the
        /// text and clears nothing.
        /// </summary>
        public static string LinkAndQuestionText(string questionName)
        {
            return $"Question '{questionName}' cannot link and have question text.  Question text has been cleared.";
        }

        /// <summary>
        /// The overwritten input-type messages list the choices allowed per kind: three for select,
        /// two for open end, five for ranking, two for semantic differential and four for grid.
        /// </summary>
        public static string OverwrittenInputTypeSelect(string questionName)
        {
            return $"Question '{questionName}' can only be set to one of radio, checkbox, or dropdown.";
        }

        public static string OverwrittenInputTypeOpenEnd(string questionName)
        {
            return $"Question '{questionName}' can only be set to one of multiple lines or single line.";
        }

        public static string OverwrittenInputTypeRanking(string questionName)
        {
            return $"Question '{questionName}' can only be set to one of drag to container, sort vertically, sort horizontally, numeric, or dropdown.";
        }

        public static string OverwrittenInputTypeSemanticDiff(string questionName)
        {
            return $"Question '{questionName}' can only be set to one of slider or radio.";
        }

        public static string OverwrittenInputTypeGrid(string questionName)
        {
            return $"Question '{questionName}' can only be set to one of radio, checkbox, numeric, or open-end.";
        }

        /// <summary>
        /// Allows one of columns or items, matching the two non-None values of
        /// SemanticDifferentialColumnRandomization.
        /// </summary>
        public static string OverwrittenRandomizationSemanticDiff(string questionName)
        {
            return $"Question '{questionName}' can only be set to one of randomize columns or randomize items.";
        }

        /// <summary>
        /// Direction, required and qualified each form an exclusive pair, and these messages report
        /// that both sides of a pair were given.
        /// </summary>
        public static string OverwrittenDirection(string questionName)
        {
            return $"Question '{questionName}' cannot be row-oriented and column-oriented.";
        }

        public static string OverwrittenRequired(string questionName)
        {
            return $"Question '{questionName}' can not require response and not require response.";
        }

        public static string OverwrittenQualified(string questionName)
        {
            return $"Question '{questionName}' can not qualify and disqualify respondents.";
        }

        /// <summary>
        /// The conflicting-value messages cover the numeric settings and link, and none says which
        /// value was kept.
        /// </summary>
        public static string OverwrittenMinimum(string questionName)
        {
            return $"Question '{questionName}' has conflicting minimum values.";
        }

        public static string OverwrittenMaximum(string questionName)
        {
            return $"Question '{questionName}' has conflicting maximum values.";
        }

        public static string OverwrittenDontKnow(string questionName)
        {
            return $"Question '{questionName}' has conflicting don't know values.";
        }

        public static string OverwrittenPartial(string questionName)
        {
            return $"Question '{questionName}' has conflicting partial values.";
        }

        public static string OverwrittenTotal(string questionName)
        {
            return $"Question '{questionName}' has conflicting total values.";
        }

        public static string OverwrittenLeft(string questionName)
        {
            return $"Question '{questionName}' has conflicting left values.";
        }

        public static string OverwrittenRight(string questionName)
        {
            return $"Question '{questionName}' has conflicting right values.";
        }

        public static string OverwrittenLink(string questionName)
        {
            return $"Question '{questionName}' has conflicting link values.";
        }

        /// <summary>
        /// Joins the names into one sentence; at least one name is required, because with none the
        /// default branch reads index -1 and throws IndexOutOfRangeException.
        /// </summary>
        public static string QuestionsWithEmptyLists(params string[] questionNames)
        {
            // One and two names need their own wording: singular "has" for one name, and "and"
            // with no comma for two.
            switch (questionNames.Length)
            {
                case 1:
                    return $"Question '{questionNames[0]}' has an empty list.";
                case 2:
                    return $"Questions '{questionNames[0]}' and '{questionNames[1]}' have an empty list.";
                // Three or more names get a serial comma, e.g. A, B, C gives "Questions 'A', 'B',
                // and 'C' have an empty list."
                default:
                    var builder = new StringBuilder();
                    builder.Append("Questions ");

                    // Appends every name except the last with a trailing comma and space; the last
                    // name is added below after "and ".
                    for (var i = 0; i < questionNames.Length - 1; i++)
                    {
                        builder.Append("'" + questionNames[i] + "', ");
                    }

                    builder.Append("and '" + questionNames[questionNames.Length - 1] + "' have an empty list.");

                    return builder.ToString();
            }
        }
    }
}
