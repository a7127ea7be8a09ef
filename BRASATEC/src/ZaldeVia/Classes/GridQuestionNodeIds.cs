/*
 * Builds ids for a grid question's header, footer and corner label, and for per-row or per-column
 * settings, each rooted at QuestionNodeIds.QuestionId. Per-variable ids insert a segment from
 * GridVariableId, which reads the question's VariableDir. The same position therefore names a row
 * or a column depending on how the grid is set up. The trailing labels are fixed text joined by
 * StudyNodeVisitor.JoinIds.
 */
namespace BRASATEC.ZaldeVia.Classes
{
	public static class GridQuestionNodeIds
	{
		private const string GridHeaderId = "Grid Header";

		private const string GridFooterId = "Grid Footer";

		private const string CornerLabelId = "Corner Label";

		private const string InputLabelId = "Input Label";

		/// <summary>
		/// Chooses the word from the direction and shifts the position by one: Columns with
		/// position 2 gives "Column 3", and Rows with 0 gives "Row 1". Any other direction keeps
		/// the default word, so position 2 gives "Variable 3".
		/// </summary>
		private static string GridVariableId(GridQuestionVariableDirection direction, int variablePosition)
		{
			string variableStringId = "Variable";
			switch (direction)
			{
				case GridQuestionVariableDirection.Rows:
					variableStringId = "Row";
					break;
				case GridQuestionVariableDirection.Columns:
					variableStringId = "Column";
					break;
			}

			return string.Format("{0} {1}", variableStringId, variablePosition + 1);
		}

		/// <summary>
		/// Header, footer and corner label ids have no variable segment and depend only on the
		/// question.
		/// </summary>
		public static string GetGridHeaderId(GridQuestion gridQuestion)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion), GridHeaderId);
		}

		public static string GetGridFooterId(GridQuestion gridQuestion)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion), GridFooterId);
		}

		public static string GetCornerLabelId(GridQuestion gridQuestion)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion), CornerLabelId);
		}

		/// <summary>
		/// Reads VariableDir at call time, so ids built before and after a change of direction
		/// differ for the same position.
		/// </summary>
		public static string GetInputLabelId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), InputLabelId);
		}

		/// <summary>
		/// This error id is per row or column; QuestionNodeIds.GetErrorId gives the question-level
		/// one.
		/// </summary>
		public static string GetErrorId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Error Text");
		}

		public static string GetMinimumChecksId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Minimum Checks");
		}

		public static string GetMaximumChecksId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Maximum Checks");
		}

		/// <summary>
		/// Same trailing text as QuestionNodeIds.DropdownDefaultId, made distinct by the row or
		/// column segment.
		/// </summary>
		public static string GetDropdownDefaultId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Dropdown Default Text");
		}

		public static string GetMinimumId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Minimum");
		}

		public static string GetMaximumId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Maximum");
		}

		public static string GetDontKnowId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Don't Know / Refuse");
		}

		public static string GetInputBoxWidthId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Input Box Width");
		}

		/// <summary>
		/// The total, above-total and below-total ids share the row or column segment and differ
		/// only in the last label.
		/// </summary>
		public static string GetTotalId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Total");
		}

		public static string GetAmountAboveTotalId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Amount Above Total");
		}

		public static string GetAmountBelowTotalId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Amount Below Total");
		}

		/// <summary>
		/// The last segment matches the text of RankingQuestionNodeIds.RankMinimumItemsId. The
		/// ranking class joins it directly under the question, while here it follows the row or
		/// column segment.
		/// </summary>
		public static string GetMinimumItemsId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Rank Minimum Items");
		}

		public static string GetMaximumItemsId(GridQuestion gridQuestion, int variablePosition)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(gridQuestion),
				GridVariableId(gridQuestion.VariableDir, variablePosition), "Rank Maximum Items");
		}
	}
}
