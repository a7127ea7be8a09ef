/*
 * Produces the editable text entries for a select question and applies edited entries back to it.
 * GetStudyTexts yields the six common texts, then entries that depend on SelectType and
 * CheckVerType, then skip texts and JavaScript. SetStudyTexts matches ids built by the same
 * QuestionNodeIds and SelectQuestionNodeIds helpers. It removes each applied key from the caller's
 * dictionary and hands the remainder to the shared skip setter, so each id helper must return the
 * same string in both directions.
 */
using BRASATEC.ZaldeVia.Modules;
using SelectQuestion = BRASATEC.ZaldeVia.Classes.SelectQuestion;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Select-question entries: the common texts, then min/max checks for range-checked checkboxes, the
/// combo default, skips and JavaScript.
/// </summary>
public static class SelectQuestionStudyTextHelpers
{
    /// <summary>
    /// Evaluated lazily as an iterator; fields are read when the sequence is enumerated. The two
    /// flags let callers leave out skip and script entries.
    /// </summary>
    public static IEnumerable<ProjectTextNode> GetStudyTexts(
        SelectQuestion selectQuestion,
        bool getSkips = true,
        bool getJavascript = true)
    {
        // The common entries are always first and in this fixed order, whatever the input type.
        yield return QuestionStudyTextHelpers.GetHeader1(selectQuestion, selectQuestion.Header1Text);
        yield return QuestionStudyTextHelpers.GetHeader2(selectQuestion, selectQuestion.Header2Text);
        yield return QuestionStudyTextHelpers.GetQuestionText(selectQuestion, selectQuestion.QuestionText);
        yield return QuestionStudyTextHelpers.GetFooter(selectQuestion, selectQuestion.FooterText);
        yield return QuestionStudyTextHelpers.GetError(selectQuestion, selectQuestion.ErrorString);
        yield return QuestionStudyTextHelpers.GetHtmlHead(selectQuestion, selectQuestion.HtmlHead);

        // Min and max checks are offered only when the input type is checkbox and range
        // verification is chosen.
        if (selectQuestion.SelectType == SelectQuestionInputType.CHECK &&
            selectQuestion.CheckVerType == CheckVerificationType.RANGE)
        {
            {
                var id = SelectQuestionNodeIds.GetMinimumChecksId(selectQuestion);
                yield return new ProjectTextNode(id, selectQuestion.MinChecks, supportsBranding: false);
            }

            {
                var id = SelectQuestionNodeIds.GetMaximumChecksId(selectQuestion);
                yield return new ProjectTextNode(id, selectQuestion.MaxChecks, supportsBranding: false);
            }
        }

        // A dropdown default exists only for combo input.
        if (selectQuestion.SelectType == SelectQuestionInputType.COMBO)
        {
            // Combo input yields the six common entries plus this default, seven before skips.
            yield return QuestionStudyTextHelpers.GetDropdownDefault(selectQuestion, selectQuestion.ComboDefaultText);
        }

        if (getSkips)
        {
            foreach (var studyText in QuestionStudyTextHelpers.GetSkipStudyTexts(selectQuestion))
            {
                yield return studyText;
            }
        }

        // The script entry needs both the question's CallJavaScript switch and the caller's
        // getJavascript argument.
        if (selectQuestion.CallJavaScript && getJavascript)
        {
            yield return QuestionStudyTextHelpers.GetJavaScript(selectQuestion, selectQuestion.JavaScript);
        }
    }

    /// <summary>
    /// Min/max checks and the combo default are applied whenever present, regardless of input type.
    /// Every applied entry is removed before the skip setter sees the dictionary.
    /// </summary>
    public static void SetStudyTexts(
        SelectQuestion selectQuestion,
        IDictionary<string, (int order, string studyText)> studyTexts)
    {
        // Mutates the caller's dictionary by removing each matched key; only the studyText part of
        // each tuple is used, and the order value is ignored.
        var header1Id = QuestionNodeIds.GetHeader1Id(selectQuestion);
        if (studyTexts.ContainsKey(header1Id))
        {
            selectQuestion.Header1Text.Text = studyTexts[header1Id].studyText;
            studyTexts.Remove(header1Id);
        }

        var header2Id = QuestionNodeIds.GetHeader2Id(selectQuestion);
        if (studyTexts.ContainsKey(header2Id))
        {
            selectQuestion.Header2Text.Text = studyTexts[header2Id].studyText;
            studyTexts.Remove(header2Id);
        }

        var questionTextId = QuestionNodeIds.GetQuestionTextId(selectQuestion);
        if (studyTexts.ContainsKey(questionTextId))
        {
            selectQuestion.QuestionText.Text = studyTexts[questionTextId].studyText;
            studyTexts.Remove(questionTextId);
        }

        var footerId = QuestionNodeIds.GetFooterId(selectQuestion);
        if (studyTexts.ContainsKey(footerId))
        {
            selectQuestion.FooterText.Text = studyTexts[footerId].studyText;
            studyTexts.Remove(footerId);
        }

        var errorId = QuestionNodeIds.GetErrorId(selectQuestion);
        if (studyTexts.ContainsKey(errorId))
        {
            selectQuestion.ErrorString = studyTexts[errorId].studyText;
            studyTexts.Remove(errorId);
        }

        var htmlHeadId = QuestionNodeIds.GetHtmlHeadId(selectQuestion);
        if (studyTexts.ContainsKey(htmlHeadId))
        {
            selectQuestion.HtmlHead = studyTexts[htmlHeadId].studyText;
            studyTexts.Remove(htmlHeadId);
        }

        // JavaScript is written back whenever its id is present, regardless of CallJavaScript.
        // Each block handles its own key, so the order of blocks does not change the result.
        var javaScriptId = QuestionNodeIds.GetJavaScriptId(selectQuestion);
        if (studyTexts.ContainsKey(javaScriptId))
        {
            selectQuestion.JavaScript = studyTexts[javaScriptId].studyText;
            studyTexts.Remove(javaScriptId);
        }

        var minimumChecksId = SelectQuestionNodeIds.GetMinimumChecksId(selectQuestion);
        if (studyTexts.ContainsKey(minimumChecksId))
        {
            selectQuestion.MinChecks = studyTexts[minimumChecksId].studyText;
            studyTexts.Remove(minimumChecksId);
        }

        var maximumChecksId = SelectQuestionNodeIds.GetMaximumChecksId(selectQuestion);
        if (studyTexts.ContainsKey(maximumChecksId))
        {
            selectQuestion.MaxChecks = studyTexts[maximumChecksId].studyText;
            studyTexts.Remove(maximumChecksId);
        }

        var dropdownDefaultId = QuestionNodeIds.GetDropdownDefaultId(selectQuestion);
        if (studyTexts.ContainsKey(dropdownDefaultId))
        {
            selectQuestion.ComboDefaultText = studyTexts[dropdownDefaultId].studyText;
            studyTexts.Remove(dropdownDefaultId);
        }

        // Only keys not matched above reach the skip setter, since every applied id was removed
        // first.
        QuestionStudyTextHelpers.SetSkipStudyTexts(selectQuestion, studyTexts);
    }
}
