/*
 * Shared builders that the per-type helpers use to turn a question's texts into id-keyed text
 * nodes and to write skip texts back. Each single-text method pairs an id from QuestionNodeIds
 * with the text it is given. The caller chooses which property to pass, and the id decides where
 * the text goes back. The skip methods walk question.Skips by index and give each skip a logic id
 * and a comment id built from its position.
 */
namespace BRASATEC.ZaldeVia.Classes;

public static class QuestionStudyTextHelpers
{
    /// <summary>
    /// Reads header1.Text, so a null header1 throws; the question argument only feeds the id.
    /// </summary>
    public static ProjectTextNode GetHeader1(IQuestion question, FormattedText header1)
    {
        var id = QuestionNodeIds.GetHeader1Id(question);
        return new ProjectTextNode(id, header1.Text);
    }

    public static ProjectTextNode GetHeader2(IQuestion question, FormattedText header2)
    {
        var id = QuestionNodeIds.GetHeader2Id(question);
        return new ProjectTextNode(id, header2.Text);
    }

    public static ProjectTextNode GetQuestionText(IQuestion question, FormattedText questionText)
    {
        var id = QuestionNodeIds.GetQuestionTextId(question);
        return new ProjectTextNode(id, questionText.Text);
    }

    public static ProjectTextNode GetBody(IQuestion question, FormattedText body)
    {
        var id = QuestionNodeIds.GetBodyId(question);
        return new ProjectTextNode(id, body.Text);
    }

    public static ProjectTextNode GetFooter(IQuestion question, FormattedText footer)
    {
        var id = QuestionNodeIds.GetFooterId(question);
        return new ProjectTextNode(id, footer.Text);
    }

    public static ProjectTextNode GetError(IQuestion question, string error)
    {
        var id = QuestionNodeIds.GetErrorId(question);
        return new ProjectTextNode(id, error);
    }

    public static ProjectTextNode GetHtmlHead(IQuestion question, string htmlHead)
    {
        var id = QuestionNodeIds.GetHtmlHeadId(question);
        return new ProjectTextNode(id, htmlHead);
    }

    public static ProjectTextNode GetJavaScript(IQuestion question, string javaScript)
    {
        var id = QuestionNodeIds.GetJavaScriptId(question);
        // Only the JavaScript node is tagged with a syntax language here; the other single-text
        // builders pass no such argument.
        return new ProjectTextNode(id, javaScript, syntaxLanguage: SyntaxLanguage.JavaScript);
    }

    public static ProjectTextNode GetDropdownDefault(IQuestion question, string dropdownDefault)
    {
        var id = QuestionNodeIds.GetDropdownDefaultId(question);
        return new ProjectTextNode(id, dropdownDefault);
    }

    /// <summary>
    /// Logic comes before comment for each skip, and a skip with AlwaysSkip set yields no logic
    /// node. Example: with two skips where the first has AlwaysSkip set, this yields comment 0,
    /// logic 1 and comment 1, three nodes.
    /// </summary>
    public static IEnumerable<ProjectTextNode> GetSkipStudyTexts(IQuestion question)
    {
        for (var i = 0; i < question.Skips.Count; i++)
        {
            var skip = question.Skips[i];

            if (!skip.AlwaysSkip)
            {
                var logicId = QuestionNodeIds.GetSkipLogicId(question, i);
                var logic = skip.Logic;
                yield return new ProjectTextNode(logicId, logic, supportsBranding: false,
                    syntaxLanguage: SyntaxLanguage.CalvaVel);
            }

            var commentId = QuestionNodeIds.GetSkipCommentId(question, i);
            var comment = skip.Comment;
            yield return new ProjectTextNode(commentId, comment, supportsBranding: false,
                syntaxLanguage: SyntaxLanguage.None);
        }
    }

    /// <summary>
    /// Unlike the getter, this applies a logic entry even when the skip has AlwaysSkip set. Ids
    /// depend on each skip's index, so reordering skips between reading and setting moves texts
    /// onto different skips.
    /// </summary>
    public static void SetSkipStudyTexts(IQuestion question,
        IDictionary<string, (int order, string studyText)> studyTexts)
    {
        for (var i = 0; i < question.Skips.Count; i++)
        {
            var skip = question.Skips[i];

            var logicId = QuestionNodeIds.GetSkipLogicId(question, i);
            if (studyTexts.ContainsKey(logicId))
            {
                skip.Logic = studyTexts[logicId].studyText;
                studyTexts.Remove(logicId);
            }

            var commentId = QuestionNodeIds.GetSkipCommentId(question, i);
            if (studyTexts.ContainsKey(commentId))
            {
                skip.Comment = studyTexts[commentId].studyText;
                studyTexts.Remove(commentId);
            }
        }
    }
}
