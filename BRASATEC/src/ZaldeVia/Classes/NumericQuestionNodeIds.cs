/*
 * Builds ids for a numeric question's minimum, maximum, don't-know and input box width settings by
 * joining the question's id with a public constant label.
 */
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
	public static class NumericQuestionNodeIds
	{
		/// <summary>
		/// These labels are public; the grid and free-format classes end their matching ids in the
		/// same texts.
		/// </summary>
		public const string MinimumId = "Minimum";

		public const string MaximumId = "Maximum";

		public const string DontKnowId = "Don't Know / Refuse";

		public const string InputBoxWidthId = "Input Box Width";

		public static string GetMinimumId(NumericQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), MinimumId);
		}

		public static string GetMaximumId(NumericQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), MaximumId);
		}

		public static string GetDontKnowId(NumericQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), DontKnowId);
		}

		public static string GetInputBoxWidthId(NumericQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), InputBoxWidthId);
		}
	}
}
