/*
 * Turns a semantic differential question into id-keyed text nodes and back. GetStudyTexts yields
 * the shared header, footer, error and HTML head texts. It then yields scale point values and a
 * slider handle graphic when the matching flags are on, and finally skips and JavaScript under
 * their own flags. SetStudyTexts looks up each of those ids in the dictionary, writes matches onto
 * the question, removes them and passes the rest to the shared skip handler. Unlike the open-end
 * helper, it neither produces nor reads a question text node.
 */
namespace BRASATEC.ZaldeVia.Classes;

public static class SemanticDiffQuestionStudyTextHelpers
{
    public static IEnumerable<ProjectTextNode> GetStudyTexts(
        SemanticDiffQuestion semanticDiffQuestion,
        bool getSkips = true,
        bool getJavascript = true)
    {
        // The question's properties are read only as the caller enumerates, and the five fixed
        // nodes always lead the sequence.
        yield return QuestionStudyTextHelpers.GetHeader1(semanticDiffQuestion, semanticDiffQuestion.Header1Text);
        yield return QuestionStudyTextHelpers.GetHeader2(semanticDiffQuestion, semanticDiffQuestion.Header2Text);
        yield return QuestionStudyTextHelpers.GetFooter(semanticDiffQuestion, semanticDiffQuestion.FooterText);
        yield return QuestionStudyTextHelpers.GetError(semanticDiffQuestion, semanticDiffQuestion.ErrorString);
        yield return QuestionStudyTextHelpers.GetHtmlHead(semanticDiffQuestion, semanticDiffQuestion.HtmlHead);

        // Both scale point values are yielded together, and only when custom values are in use.
        // Each inner block scopes its own id variable so the name can repeat.
        if (semanticDiffQuestion.CustomScalePointValues)
        {
            {
                var id = SemanticDiffQuestionNodeIds.GetLeftValueId(semanticDiffQuestion);
                yield return new ProjectTextNode(id, semanticDiffQuestion.LeftSideScalePointValue,
                    supportsBranding: false);
            }

            {
                var id = SemanticDiffQuestionNodeIds.GetRightValueId(semanticDiffQuestion);
                yield return new ProjectTextNode(id, semanticDiffQuestion.RightSideScalePointValue,
                    supportsBranding: false);
            }
        }

        // The handle graphic node appears only for slider questions.
        if (semanticDiffQuestion.Slider)
        {
            {
                var id = SemanticDiffQuestionNodeIds.GetHandleGraphicId(semanticDiffQuestion);
                yield return new ProjectTextNode(id, semanticDiffQuestion.SliderHandleGraphic,
                    supportsBranding: false);
            }
        }

        if (getSkips)
        {
            foreach (var studyText in QuestionStudyTextHelpers.GetSkipStudyTexts(semanticDiffQuestion))
            {
                yield return studyText;
            }
        }

        // Needs both CallJavaScript and getJavascript; the caller's flag alone cannot make the
        // node appear.
        if (semanticDiffQuestion.CallJavaScript && getJavascript)
        {
            yield return QuestionStudyTextHelpers.GetJavaScript(semanticDiffQuestion, semanticDiffQuestion.JavaScript);
        }
    }

    /// <summary>
    /// Writes happen in a different order than GetStudyTexts yields them, which has no effect
    /// because each id is looked up on its own. Scale values, handle graphic and JavaScript are
    /// applied whenever their ids are present, without checking CustomScalePointValues, Slider or
    /// CallJavaScript.
    /// </summary>
    public static void SetStudyTexts(
        SemanticDiffQuestion semanticDiffQuestion,
        IDictionary<string, (int order, string studyText)> studyTexts)
    {
        var header1Id = QuestionNodeIds.GetHeader1Id(semanticDiffQuestion);
        if (studyTexts.ContainsKey(header1Id))
        {
            // Header and footer texts go into the existing FormattedText objects rather than
            // replacing them.
            semanticDiffQuestion.Header1Text.Text = studyTexts[header1Id].studyText;
            studyTexts.Remove(header1Id);
        }

        var header2Id = QuestionNodeIds.GetHeader2Id(semanticDiffQuestion);
        if (studyTexts.ContainsKey(header2Id))
        {
            semanticDiffQuestion.Header2Text.Text = studyTexts[header2Id].studyText;
            studyTexts.Remove(header2Id);
        }

        var footerId = QuestionNodeIds.GetFooterId(semanticDiffQuestion);
        if (studyTexts.ContainsKey(footerId))
        {
            semanticDiffQuestion.FooterText.Text = studyTexts[footerId].studyText;
            studyTexts.Remove(footerId);
        }

        var leftValueId = SemanticDiffQuestionNodeIds.GetLeftValueId(semanticDiffQuestion);
        if (studyTexts.ContainsKey(leftValueId))
        {
            semanticDiffQuestion.LeftSideScalePointValue = studyTexts[leftValueId].studyText;
            studyTexts.Remove(leftValueId);
        }

        var rightValueId = SemanticDiffQuestionNodeIds.GetRightValueId(semanticDiffQuestion);
        if (studyTexts.ContainsKey(rightValueId))
        {
            semanticDiffQuestion.RightSideScalePointValue = studyTexts[rightValueId].studyText;
            studyTexts.Remove(rightValueId);
        }

        var handleGraphicId = SemanticDiffQuestionNodeIds.GetHandleGraphicId(semanticDiffQuestion);
        if (studyTexts.ContainsKey(handleGraphicId))
        {
            semanticDiffQuestion.SliderHandleGraphic = studyTexts[handleGraphicId].studyText;
            studyTexts.Remove(handleGraphicId);
        }

        var errorId = QuestionNodeIds.GetErrorId(semanticDiffQuestion);
        if (studyTexts.ContainsKey(errorId))
        {
            // Error, HTML head and JavaScript are plain strings and are replaced outright.
            semanticDiffQuestion.ErrorString = studyTexts[errorId].studyText;
            studyTexts.Remove(errorId);
        }

        var htmlHeadId = QuestionNodeIds.GetHtmlHeadId(semanticDiffQuestion);
        if (studyTexts.ContainsKey(htmlHeadId))
        {
            semanticDiffQuestion.HtmlHead = studyTexts[htmlHeadId].studyText;
            studyTexts.Remove(htmlHeadId);
        }

        var javaScriptId = QuestionNodeIds.GetJavaScriptId(semanticDiffQuestion);
        if (studyTexts.ContainsKey(javaScriptId))
        {
            semanticDiffQuestion.JavaScript = studyTexts[javaScriptId].studyText;
            studyTexts.Remove(javaScriptId);
        }

        // Called last so it sees only entries the fields above did not remove; anything it leaves
        // stays with the caller.
        QuestionStudyTextHelpers.SetSkipStudyTexts(semanticDiffQuestion, studyTexts);
    }
}
