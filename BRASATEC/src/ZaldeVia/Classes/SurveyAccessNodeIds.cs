/*
 * Builds ids for survey access rows under a fixed "Survey Access" root: respondent identifier
 * labels and merged field and link variable comments, each with a one-based row segment.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public static class SurveyAccessNodeIds
	{
		private const string SurveyAccessId = "Survey Access";

		private const string LabelId = "Label";

		private const string CommentId = "Comment";

		/// <summary>
		/// Index 0 gives "Respondent Identifier 1"; the other two row helpers shift their index the
		/// same way.
		/// </summary>
		private static string RespondentIdentifierId(int rowPos)
		{
			return string.Format("Respondent Identifier {0}", rowPos + 1);
		}

		private static string MergedFieldId(int rowPos)
		{
			return string.Format("Merged Field {0}", rowPos + 1);
		}

		private static string LinkVariableId(int rowPos)
		{
			return string.Format("Link Variable {0}", rowPos + 1);
		}

		public static string GetRespondentIdentifierLabelId(int index)
		{
			return StudyNodeVisitor.JoinIds(SurveyAccessId, RespondentIdentifierId(index), LabelId);
		}

		public static string GetMergedFieldCommentId(int index)
		{
			return StudyNodeVisitor.JoinIds(SurveyAccessId, MergedFieldId(index), CommentId);
		}

		public static string GetLinkVariableCommentId(int index)
		{
			return StudyNodeVisitor.JoinIds(SurveyAccessId, LinkVariableId(index), CommentId);
		}
	}
}
