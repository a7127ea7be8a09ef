/*
 * Builds ids for a SemanticDiff question's left value, right value and handle graphic, each made
 * by joining QuestionNodeIds.QuestionId with a private fixed label.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public static class SemanticDiffQuestionNodeIds
	{
		private const string LeftValueId = "Left Value";

		private const string RightValueId = "Right Value";

		private const string HandleGraphicId = "Handle Graphic";

		public static string GetLeftValueId(SemanticDiffQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), LeftValueId);
		}

		public static string GetRightValueId(SemanticDiffQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), RightValueId);
		}

		public static string GetHandleGraphicId(SemanticDiffQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), HandleGraphicId);
		}
	}
}
