/*
 * Builds ids for a free-format question's HTML and for the settings of each of its variables, all
 * rooted at QuestionNodeIds.QuestionId. Variable ids add a segment with the variable's name in
 * single quotes and end in a fixed setting label. Two variables with the same name in one question
 * therefore share ids.
 */
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
	public static class FreeFormatQuestionNodeIds
	{
		/// <summary>
		/// Static readonly rather than const, and used only by
		/// GetFreeFormatVariableMinimumCharactersId.
		/// </summary>
		private static readonly string MinimumCharactersId = "Minimum Characters";

		private static readonly string MaximumCharactersId = "Maximum Characters";

		private const string HtmlId = "HTML";

		/// <summary>
		/// Uses the variable's name, not a position, so renaming a variable changes every id built
		/// from it.
		/// </summary>
		private static string FreeFormatVariableId(IFreeFormatVariable variable)
		{
			return "Variable '" + variable.Name + "'";
		}

		/// <summary>
		/// Has no variable segment; the HTML id sits directly under the question.
		/// </summary>
		public static string GetHtmlId(FreeFormatQuestion freeFormatQuestion)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(freeFormatQuestion), HtmlId);
		}

		/// <summary>
		/// Three segments: question, variable, and the fixed "Error Text" label.
		/// </summary>
		public static string GetFreeFormatVariableErrorId(FreeFormatQuestion freeFormatQuestion,
			IFreeFormatVariable freeFormatVariable)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(freeFormatQuestion),
				FreeFormatVariableId(freeFormatVariable), "Error Text");
		}

		public static string GetFreeFormatVariableMinimumChecksId(FreeFormatQuestion freeFormatQuestion,
			IFreeFormatVariable freeFormatVariable)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(freeFormatQuestion),
				FreeFormatVariableId(freeFormatVariable), "Minimum Checks");
		}

		public static string GetFreeFormatVariableMaximumChecksId(FreeFormatQuestion freeFormatQuestion,
			IFreeFormatVariable freeFormatVariable)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(freeFormatQuestion),
				FreeFormatVariableId(freeFormatVariable), "Maximum Checks");
		}

		public static string GetFreeFormatVariableMinimumId(FreeFormatQuestion freeFormatQuestion,
			IFreeFormatVariable freeFormatVariable)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(freeFormatQuestion),
				FreeFormatVariableId(freeFormatVariable), "Minimum");
		}

		public static string GetFreeFormatVariableMaximumId(FreeFormatQuestion freeFormatQuestion,
			IFreeFormatVariable freeFormatVariable)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(freeFormatQuestion),
				FreeFormatVariableId(freeFormatVariable), "Maximum");
		}

		/// <summary>
		/// The last segment has the same text as NumericQuestionNodeIds.DontKnowId; the question
		/// and variable segments keep the ids distinct.
		/// </summary>
		public static string GetFreeFormatVariableDontKnowId(FreeFormatQuestion freeFormatQuestion,
			IFreeFormatVariable freeFormatVariable)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(freeFormatQuestion),
				FreeFormatVariableId(freeFormatVariable), "Don't Know / Refuse");
		}

		public static string GetFreeFormatVariableMinimumCharactersId(FreeFormatQuestion freeFormatQuestion,
			IFreeFormatVariable freeFormatVariable)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(freeFormatQuestion),
				FreeFormatVariableId(freeFormatVariable), MinimumCharactersId);
		}

		public static string GetFreeFormatVariableMaximumCharactersId(FreeFormatQuestion freeFormatQuestion,
			IFreeFormatVariable freeFormatVariable)
		{
			return StudyNodeVisitor.JoinIds(QuestionNodeIds.QuestionId(freeFormatQuestion),
				FreeFormatVariableId(freeFormatVariable), MaximumCharactersId);
		}
	}
}
