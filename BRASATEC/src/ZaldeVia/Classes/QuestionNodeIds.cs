/*
 * Builds ids for the parts shared by every question, each starting with QuestionId, which quotes
 * the question's name. Skip ids add a one-based skip segment between the question and its logic or
 * comment label. The question-specific classes in this namespace also root their ids at
 * QuestionId.
 */
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
	public static class QuestionNodeIds
	{
		/// <summary>
		/// Public labels; the Get methods below build their full ids from these same texts.
		/// </summary>
		public const string Header1Id = "Header 1 Text";

		public const string Header2Id = "Header 2 Text";

		public const string QuestionTextId = "Question Text";

		public const string BodyId = "Body Text";

		public const string FooterId = "Footer Text";

		public const string HtmlHeadId = "HTML Head";

		public const string ErrorId = "Error Text";

		public const string JavaScriptId = "Custom JavaScript Verification";

		public const string DropdownDefaultId = "Dropdown Default Text";

		/// <summary>
		/// A null name gives Question '' because string concatenation treats null as empty.
		/// </summary>
		public static string QuestionId(IQuestion question)
		{
			return "Question '" + question.Name + "'";
		}

		/// <summary>
		/// Converts zero-based to one-based: skip position 0 gives "Skip 1".
		/// </summary>
		public static string SkipId(int skipPosition)
		{
			return string.Format("Skip {0}", skipPosition + 1);
		}

		public static string GetHeader1Id(IQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionId(question), Header1Id);
		}

		public static string GetHeader2Id(IQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionId(question), Header2Id);
		}

		public static string GetQuestionTextId(IQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionId(question), "Question Text");
		}

		public static string GetBodyId(IQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionId(question), "Body Text");
		}

		public static string GetFooterId(IQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionId(question), "Footer Text");
		}

		public static string GetErrorId(IQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionId(question), "Error Text");
		}

		public static string GetHtmlHeadId(IQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionId(question), "HTML Head");
		}

		public static string GetJavaScriptId(IQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionId(question), "Custom JavaScript Verification");
		}

		/// <summary>
		/// SkipId treats skipNumber as a zero-based position, so passing 1 yields a "Skip 2"
		/// segment.
		/// </summary>
		public static string GetSkipLogicId(IQuestion question, int skipNumber)
		{
			return StudyNodeVisitor.JoinIds(QuestionId(question), SkipId(skipNumber), "Logic");
		}

		public static string GetSkipCommentId(IQuestion question, int skipNumber)
		{
			return StudyNodeVisitor.JoinIds(QuestionId(question), SkipId(skipNumber), "Comment");
		}

		public static string GetDropdownDefaultId(IQuestion question)
		{
			return StudyNodeVisitor.JoinIds(QuestionId(question), DropdownDefaultId);
		}
	}
}
