using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Provides methods for extracting and applying study texts from and to constant sum questions.
	/// </summary>
	/// <remarks>
	/// Study text extraction steps:
	///     Get various question texts as ProjectTextNodes
	///     The returned ProjectTextNodes pairs ids with values to get used by ProjectEditor
	///         Ids are unique strings that encode a path to the question property in the form "[type number].[index]...[propertyPath]"
	///             See QuestionNodeIds class for id construction methodology
	///         Values are the string of text to edit (val both ref and orig)
	///     Skip texts are added through QuestionStudyTextHelpers.GetSkipStudyTexts when requested
	///     
	/// Study text application (might better be called template injection) steps:
	///     Accept the constant sum question to have study text applied and a dictionary of string ids mapped to a tuple of 
	///         string value and string syntax language. The ids are the same used to construct project text nodes 
	///         in GetStudyTexts. The string syntax language is to be passed into SyntaxEditor->Document->CurrentLanguage
	///     Spin through all ids, check for existence of text values in constant sum
	///     Apply/inject new study texts into constant sum
	///     Skip texts are applied through QuestionStudyTextHelpers.SetSkipStudyTexts.
	/// </remarks>
	public static class ConstantSumQuestionStudyTextHelpers
	{
		//
		// Study text extraction
		//

		/// <summary>
		/// Gets all texts from constant sum question as collection of project text nodes, each with a unique ID and corresponding text value.
		/// </summary>
		/// <param name="constantSumQuestion">The constant sum question from which to extract texts.</param>
		/// <returns>A collection of project text nodes containing the question texts.</returns>
		/// <remarks>
		/// IDs are structured as "[object type number].[object index].[property path]". Total properties are only added at root level.
		/// </remarks>
		public static IEnumerable<ProjectTextNode> GetStudyTexts(ConstantSumQuestion constantSumQuestion, bool getSkips = true, bool getJavascript = true)
		{
			// Header, question and footer are yielded first, and the total label follows only when
			// the total is included.
			yield return QuestionStudyTextHelpers.GetHeader1(constantSumQuestion, constantSumQuestion.Header1Text);
			yield return QuestionStudyTextHelpers.GetHeader2(constantSumQuestion, constantSumQuestion.Header2Text);
			yield return QuestionStudyTextHelpers.GetQuestionText(constantSumQuestion, constantSumQuestion.QuestionText);
			yield return QuestionStudyTextHelpers.GetFooter(constantSumQuestion, constantSumQuestion.FooterText);
			// The total and the below and above error texts pass false as the third argument,
			// unlike the total label, which passes true.
			yield return new ProjectTextNode(ConstantSumQuestionNodeIds.GetTotalId(constantSumQuestion),
				constantSumQuestion.Total, false, SyntaxLanguage.Html);
			yield return QuestionStudyTextHelpers.GetError(constantSumQuestion, constantSumQuestion.ErrorString);
			yield return new ProjectTextNode(ConstantSumQuestionNodeIds.GetAmountBelowTotalId(constantSumQuestion),
				constantSumQuestion.ErrorUnder, false, SyntaxLanguage.Html);
			yield return new ProjectTextNode(ConstantSumQuestionNodeIds.GetAmountAboveTotalId(constantSumQuestion),
				constantSumQuestion.ErrorOver, false, SyntaxLanguage.Html);
			yield return QuestionStudyTextHelpers.GetHtmlHead(constantSumQuestion, constantSumQuestion.HtmlHead);
			if (constantSumQuestion.IncludeTotal)
			{
				yield return new ProjectTextNode(ConstantSumQuestionNodeIds.GetTotalLabelId(constantSumQuestion),
					constantSumQuestion.TotalLabel, true, SyntaxLanguage.Html);
			}
			// Callers that handle skips themselves pass getSkips as false so skip nodes are not
			// produced twice.
			if (getSkips) foreach (var skipStudyText in QuestionStudyTextHelpers.GetSkipStudyTexts(constantSumQuestion))
					yield return skipStudyText;
			// JavaScript is offered only when it is both enabled on the question and requested by
			// the caller. SetStudyTexts applies a JavaScript id whenever one is supplied.
			if (constantSumQuestion.CallJavaScript &&
				getJavascript)
				yield return QuestionStudyTextHelpers.GetJavaScript(constantSumQuestion, constantSumQuestion.JavaScript);
		}

		//
		// Study text injection
		//

		/// <summary>
		/// Sets study texts in constant sum question from dictionary of texts keyed by their unique IDs.
		/// </summary>
		/// <param name="constantSumQuestion">The constant sum question to which to apply the study texts.</param>
		/// <param name="studyTexts">The dictionary of study texts/IDs.</param>
		/// <remarks>
		/// Iteration removes texts from the dictionary as they are set into the question. Texts remaining in the dictionary after execution are ignored.
		/// Remaining keys are passed on to QuestionStudyTextHelpers.SetSkipStudyTexts for skip texts.
		/// </remarks>
		public static void SetStudyTexts(ConstantSumQuestion constantSumQuestion, IDictionary<string, (int order, string text)> studyTexts)
		{
			// Handle regular retained text keys
			var header1Id = QuestionNodeIds.GetHeader1Id(constantSumQuestion);
			if (studyTexts.ContainsKey(header1Id))
			{
				constantSumQuestion.Header1Text.Text = studyTexts[header1Id].text;
				studyTexts.Remove(header1Id);
			}
			var header2Id = QuestionNodeIds.GetHeader2Id(constantSumQuestion);
			if (studyTexts.ContainsKey(header2Id))
			{
				constantSumQuestion.Header2Text.Text = studyTexts[header2Id].text;
				studyTexts.Remove(header2Id);
			}
			var qtext80Id = QuestionNodeIds.GetQuestionTextId(constantSumQuestion);
			if (studyTexts.ContainsKey(qtext80Id))
			{
				constantSumQuestion.QuestionText.Text = studyTexts[qtext80Id].text;
				studyTexts.Remove(qtext80Id);
			}
			var footerId = QuestionNodeIds.GetFooterId(constantSumQuestion);
			if (studyTexts.ContainsKey(footerId))
			{
				constantSumQuestion.FooterText.Text = studyTexts[footerId].text;
				studyTexts.Remove(footerId);
			}
			var totalId = ConstantSumQuestionNodeIds.GetTotalId(constantSumQuestion);
			if (studyTexts.ContainsKey(totalId))
			{
				constantSumQuestion.Total = studyTexts[totalId].text;
				studyTexts.Remove(totalId);
			}
			// The total label is applied whenever its id is supplied, whether or not the total is
			// currently included.
			var totalLabelId = ConstantSumQuestionNodeIds.GetTotalLabelId(constantSumQuestion);
			if (studyTexts.ContainsKey(totalLabelId))
			{
				constantSumQuestion.TotalLabel = studyTexts[totalLabelId].text;
				studyTexts.Remove(totalLabelId);
			}
			var amtBelowTotalId = ConstantSumQuestionNodeIds.GetAmountBelowTotalId(constantSumQuestion);
			if (studyTexts.ContainsKey(amtBelowTotalId))
			{
				constantSumQuestion.ErrorUnder = studyTexts[amtBelowTotalId].text;
				studyTexts.Remove(amtBelowTotalId);
			}
			var amtAboveTotalId = ConstantSumQuestionNodeIds.GetAmountAboveTotalId(constantSumQuestion);
			if (studyTexts.ContainsKey(amtAboveTotalId))
			{
				constantSumQuestion.ErrorOver = studyTexts[amtAboveTotalId].text;
				studyTexts.Remove(amtAboveTotalId);
			}
			var errorId = QuestionNodeIds.GetErrorId(constantSumQuestion);
			if (studyTexts.ContainsKey(errorId))
			{
				constantSumQuestion.ErrorString = studyTexts[errorId].text;
				studyTexts.Remove(errorId);
			}
			var htmlHeadId = QuestionNodeIds.GetHtmlHeadId(constantSumQuestion);
			if (studyTexts.ContainsKey(htmlHeadId))
			{
				constantSumQuestion.HtmlHead = studyTexts[htmlHeadId].text;
				studyTexts.Remove(htmlHeadId);
			}
			var javaScriptTextId = QuestionNodeIds.GetJavaScriptId(constantSumQuestion);
			if (studyTexts.ContainsKey(javaScriptTextId))
			{
				constantSumQuestion.JavaScript = studyTexts[javaScriptTextId].text;
				studyTexts.Remove(javaScriptTextId);
			}
			// Handle skip text keys
			QuestionStudyTextHelpers.SetSkipStudyTexts(constantSumQuestion, studyTexts);
		}
	}
}
