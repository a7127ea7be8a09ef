/*
 * Builds a termination question's URL id by joining its QuestionNodeIds id with the segment "URL".
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public static class TerminatingQuestionNodeIds
    {
        private const string UrlId = "URL";
        public static string GetUrlId(TerminationQuestion terminatingQuestion)
        {
            return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(terminatingQuestion), UrlId);
        }
    }
}
