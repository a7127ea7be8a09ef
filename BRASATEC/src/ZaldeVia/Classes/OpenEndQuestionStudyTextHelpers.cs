/*
 * Converts an open-end question to and from a flat set of text nodes keyed by id. GetStudyTexts
 * lazily yields the question's fixed texts, then optional skip texts, then optional JavaScript,
 * and hands node creation to QuestionStudyTextHelpers. SetStudyTexts works the other way. It looks
 * up the same ids, built by QuestionNodeIds, in a caller-supplied dictionary, writes each matching
 * text back onto the question and removes that entry. It then passes the rest to the shared skip
 * handler.
 */
namespace BRASATEC.ZaldeVia.Classes;

public static class OpenEndQuestionStudyTextHelpers
{
    /// <summary>
    /// As an iterator this reads nothing from the question until the sequence is enumerated, so the
    /// texts reflect the question at enumeration time, not at call time. The six fixed nodes always
    /// come first, in this order.
    /// </summary>
    public static IEnumerable<ProjectTextNode> GetStudyTexts(
        OpenEndQuestion openEndQuestion,
        bool getSkips = true,
        bool getJavascript = true)
    {
        yield return QuestionStudyTextHelpers.GetHeader1(openEndQuestion, openEndQuestion.Header1Text);
        yield return QuestionStudyTextHelpers.GetHeader2(openEndQuestion, openEndQuestion.Header2Text);
        yield return QuestionStudyTextHelpers.GetQuestionText(openEndQuestion, openEndQuestion.QuestionText);
        yield return QuestionStudyTextHelpers.GetFooter(openEndQuestion, openEndQuestion.FooterText);
        yield return QuestionStudyTextHelpers.GetError(openEndQuestion, openEndQuestion.ErrorString);
        yield return QuestionStudyTextHelpers.GetHtmlHead(openEndQuestion, openEndQuestion.HtmlHead);

        if (getSkips)
        {
            foreach (var studyText in QuestionStudyTextHelpers.GetSkipStudyTexts(openEndQuestion))
            {
                yield return studyText;
            }
        }

        // Both the question's flag and the caller's flag must be true; if either is false, no
        // JavaScript node is emitted.
        if (openEndQuestion.CallJavaScript && getJavascript)
        {
            yield return QuestionStudyTextHelpers.GetJavaScript(openEndQuestion, openEndQuestion.JavaScript);
        }
    }

    /// <summary>
    /// Header, question and footer texts are written into the existing FormattedText objects
    /// through Text. Error, HTML head and JavaScript replace string properties outright. A
    /// JavaScript entry is applied whenever its id is present, regardless of CallJavaScript.
    /// </summary>
    public static void SetStudyTexts(
        OpenEndQuestion openEndQuestion,
        IDictionary<string, (int order, string studyText)> studyTexts)
    {
        var header1Id = QuestionNodeIds.GetHeader1Id(openEndQuestion);
        if (studyTexts.ContainsKey(header1Id))
        {
            openEndQuestion.Header1Text.Text = studyTexts[header1Id].studyText;
            studyTexts.Remove(header1Id);
        }

        var header2Id = QuestionNodeIds.GetHeader2Id(openEndQuestion);
        if (studyTexts.ContainsKey(header2Id))
        {
            openEndQuestion.Header2Text.Text = studyTexts[header2Id].studyText;
            studyTexts.Remove(header2Id);
        }

        var questionTextId = QuestionNodeIds.GetQuestionTextId(openEndQuestion);
        if (studyTexts.ContainsKey(questionTextId))
        {
            openEndQuestion.QuestionText.Text = studyTexts[questionTextId].studyText;
            studyTexts.Remove(questionTextId);
        }

        var footerId = QuestionNodeIds.GetFooterId(openEndQuestion);
        if (studyTexts.ContainsKey(footerId))
        {
            openEndQuestion.FooterText.Text = studyTexts[footerId].studyText;
            studyTexts.Remove(footerId);
        }

        var errorId = QuestionNodeIds.GetErrorId(openEndQuestion);
        if (studyTexts.ContainsKey(errorId))
        {
            openEndQuestion.ErrorString = studyTexts[errorId].studyText;
            studyTexts.Remove(errorId);
        }

        var htmlHeadId = QuestionNodeIds.GetHtmlHeadId(openEndQuestion);
        if (studyTexts.ContainsKey(htmlHeadId))
        {
            openEndQuestion.HtmlHead = studyTexts[htmlHeadId].studyText;
            studyTexts.Remove(htmlHeadId);
        }

        var javaScriptId = QuestionNodeIds.GetJavaScriptId(openEndQuestion);
        if (studyTexts.ContainsKey(javaScriptId))
        {
            openEndQuestion.JavaScript = studyTexts[javaScriptId].studyText;
            studyTexts.Remove(javaScriptId);
        }

        // Runs after the fixed fields, so only entries they did not remove reach the skip handler;
        // whatever it leaves stays in the dictionary for the caller.
        QuestionStudyTextHelpers.SetSkipStudyTexts(openEndQuestion, studyTexts);
    }
}
