/*
 * Builds logic and comment ids for quota cells, each nested under the quota question's id and a
 * segment quoting the cell's name. Cells are therefore told apart by name, not by position.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public static class QuotaQuestionNodeIds
	{
		private static string QuotaCellId(QuotaCell quotaCell)
		{
			return "Quota Cell '" + quotaCell.Name + "'";
		}

		public static string GetCellLogicId(QuotaQuestion quotaQuestion, QuotaCell quotaCell)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(quotaQuestion), QuotaCellId(quotaCell),
				"Logic");
		}

		public static string GetCellCommentId(QuotaQuestion quotaQuestion, QuotaCell quotaCell)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(quotaQuestion), QuotaCellId(quotaCell),
				"Comment");
		}
	}
}
