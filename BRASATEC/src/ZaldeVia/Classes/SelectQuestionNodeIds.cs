/*
 * Builds the minimum and maximum checks ids of a select question by joining the question's id with
 * a public constant label.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public static class SelectQuestionNodeIds
	{
		public const string MinimumChecksId = "Minimum Checks";

		public const string MaximumChecksId = "Maximum Checks";

		public static string GetMinimumChecksId(SelectQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), MinimumChecksId);
		}

		public static string GetMaximumChecksId(SelectQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), MaximumChecksId);
		}
	}
}
