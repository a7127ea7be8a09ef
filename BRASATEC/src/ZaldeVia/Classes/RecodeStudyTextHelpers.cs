/*
 * Carries a recode map's single comment out as one text node and back in, using the same comment
 * id from RecodeNodeIds both ways. SetStudyTexts removes the entry it applies; if no entry
 * matches, the comment is left unchanged.
 */
namespace BRASATEC.ZaldeVia.Classes;

public static class RecodeStudyTextHelpers
{
    public static IEnumerable<ProjectTextNode> GetStudyTexts(RecodeMap recodeMap)
    {
        var recodeMapComment = RecodeNodeIds.GetRecodeMapCommentId(recodeMap);
        yield return new ProjectTextNode(recodeMapComment, recodeMap.Comment, supportsBranding: false,
            syntaxLanguage: SyntaxLanguage.None);
    }

    public static void SetStudyTexts(RecodeMap recodeMap,
        IDictionary<string, (int order, string studyText)> studyTexts)
    {
        var recodeMapComment = RecodeNodeIds.GetRecodeMapCommentId(recodeMap);
        if (studyTexts.ContainsKey(recodeMapComment))
        {
            recodeMap.Comment = studyTexts[recodeMapComment].studyText;
            studyTexts.Remove(recodeMapComment);
        }
    }
}
