/*
 * Builds ids for a ranking question's side labels and rank-item limits by joining
 * QuestionNodeIds.QuestionId with one fixed label each.
 */
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
	public static class RankingQuestionNodeIds
	{
		private const string LeftSideLabelId = "Left Side Label";

		private const string RightSideTopLabelId = "Right Side Top Label";

		private const string RightSideBottomLabelId = "Right Side Bottom Label";

		/// <summary>
		/// Only the minimum and maximum item labels are public; the side labels and the
		/// partial-items label stay private to this class.
		/// </summary>
		public const string RankMinimumItemsId = "Rank Minimum Items";

		public const string RankMaximumItemsId = "Rank Maximum Items";

		private const string RankPartialItemsId = "Rank Partial Items";

		/// <summary>
		/// Each method takes only the question, so each of these ids exists once per ranking
		/// question, with no item or position segment.
		/// </summary>
		public static string GetLeftSideLabelId(RankingQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), LeftSideLabelId);
		}

		public static string GetRightSideTopLabelId(RankingQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), RightSideTopLabelId);
		}

		public static string GetRightSideBottomLabelId(RankingQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), RightSideBottomLabelId);
		}

		public static string GetRankMinimumItemsId(RankingQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), RankMinimumItemsId);
		}

		public static string GetRankMaximumItemsId(RankingQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), RankMaximumItemsId);
		}

		public static string GetRankPartialItemsId(RankingQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(question), RankPartialItemsId);
		}
	}
}
