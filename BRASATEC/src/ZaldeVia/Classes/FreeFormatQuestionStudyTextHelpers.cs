/*
 * Turns a free-format question's editable text into keyed ProjectTextNode entries and writes
 * edited entries back onto the same question. GetStudyTexts lazily yields nodes in a fixed order:
 * headers and footer, user HTML, HTML head, then nodes for each variable depending on its concrete
 * type, then optional skip and JavaScript nodes. SetStudyTexts looks up the same ids in a
 * dictionary, assigns each matched DisplayText to its property and removes the consumed key,
 * leaving only entries that no step here recognized. Both directions take their ids from
 * QuestionNodeIds or FreeFormatQuestionNodeIds, so a property round-trips only when the getter and
 * setter compute the same id for it.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// This class provides some reusable methods that return (and apply) the <see cref="ProjectTextNode"/> instances
	/// associated with the custom text  (if any) in the various properties that belong to implementors of <see cref="IFreeFormatQuestion"/>.
	/// </summary>
	public static class FreeFormatQuestionStudyTextHelpers
	{
		#region GetStudyTexts methods ----

		/// <summary>
		/// This method returns a collection of "node texts" associated with the "study text" in a specified <see cref="FreeFormatQuestion"/>.
		/// </summary>
		/// <param name="freeFormatQuestion">
		/// A <see cref="FreeFormatQuestion"/> that might possibly contain some form of study text information.
		/// </param>
		/// <param name="getSkips">
		/// Set to true (the default value), to retrieve any custom skip "skip text" information; false, to exclude
		/// any custom skip "skip text" information from the result collection.
		/// </param>
		/// <param name="getJavascript">
		/// Set to true (the default value), to retrieve any "javascript" information; false, to exclude
		/// any custom javascript information from the result collection.
		/// </param>
		/// <returns>
		/// A collection of <see cref="ProjectTextNode"/> instances.
		/// </returns>
		/// <remarks>
		/// This method is used to exchange custom text between BRASATEC Web objects and a clients in Lighthouse
		/// Studio using the <see cref="ProjectTextNodes"/>.
		/// </remarks>
		public static IEnumerable<ProjectTextNode> GetStudyTexts(FreeFormatQuestion freeFormatQuestion, bool getSkips = true, bool getJavascript = true)
		{
			// Headers and footer come from the shared question helpers and are read from
			// FormattedText objects; SetStudyTexts writes back into the Text of those same
			// objects.
			yield return QuestionStudyTextHelpers.GetHeader1(freeFormatQuestion, freeFormatQuestion.Header1Text);
			yield return QuestionStudyTextHelpers.GetHeader2(freeFormatQuestion, freeFormatQuestion.Header2Text);
			yield return QuestionStudyTextHelpers.GetFooter(freeFormatQuestion, freeFormatQuestion.FooterText);

			// The user HTML node is built directly here with the same flag and syntax as the
			// headers; the HTML head node on the next line is emitted whatever the two boolean
			// parameters are.
			yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetHtmlId(freeFormatQuestion), freeFormatQuestion.UserHTML, true, SyntaxLanguage.Html);
			yield return QuestionStudyTextHelpers.GetHtmlHead(freeFormatQuestion, freeFormatQuestion.HtmlHead);

			// Variables are visited by index from 0 to VariableCount - 1. The else-if chain checks
			// radio, checkbox, combo box, numeric and text in that order; the first matching type
			// wins, and a variable matching none yields nothing. For example, a radio plus a text
			// variable that is not Required gives 5 question-level nodes, 1 radio error node and 2
			// text nodes (error and maximum), so 8 nodes come before any skip or JavaScript nodes.
			for (int i = 0; i < freeFormatQuestion.VariableCount; i++)
			{
				var freeFormatVariable = freeFormatQuestion.GetVariable(i);
				if (freeFormatVariable is FreeFormatVariableRadio freeFormatVariableRadio)
				{
					yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetFreeFormatVariableErrorId(freeFormatQuestion, freeFormatVariableRadio), freeFormatVariableRadio.ErrorText, true, SyntaxLanguage.Html);
				}
				else if (freeFormatVariable is FreeFormatVariableCheckBox freeFormatVariableCheckBox)
				{
					yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetFreeFormatVariableErrorId(freeFormatQuestion, freeFormatVariableCheckBox), freeFormatVariableCheckBox.ErrorText, true, SyntaxLanguage.Html);
					// The minimum and maximum check nodes are yielded only when ForceChecks is
					// set, but SetStudyTexts applies those ids whenever they are present.
					if (freeFormatVariableCheckBox.ForceChecks)
					{
						// The check limits are passed as strings with the false flag, and
						// SetStudyTexts assigns DisplayText back without parsing, so these values
						// round-trip as text.
						yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetFreeFormatVariableMinimumChecksId(freeFormatQuestion, freeFormatVariableCheckBox), freeFormatVariableCheckBox.MinChecks, false, SyntaxLanguage.Html);
						yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetFreeFormatVariableMaximumChecksId(freeFormatQuestion, freeFormatVariableCheckBox), freeFormatVariableCheckBox.MaxChecks, false, SyntaxLanguage.Html);
					}
				}
				else if (freeFormatVariable is FreeFormatVariableComboBox freeFormatVariableComboBox)
				{
					yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetFreeFormatVariableErrorId(freeFormatQuestion, freeFormatVariableComboBox), freeFormatVariableComboBox.ErrorText, true, SyntaxLanguage.Html);
				}
				else if (freeFormatVariable is FreeFormatVariableNumeric freeFormatVariableNumeric)
				{
					yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetFreeFormatVariableErrorId(freeFormatQuestion, freeFormatVariableNumeric), freeFormatVariableNumeric.ErrorText, true, SyntaxLanguage.Html);
					// For numeric variables the minimum, maximum and "don't know" values are
					// always yielded, unlike the conditional limits of checkbox and text
					// variables.
					yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetFreeFormatVariableMinimumId(freeFormatQuestion, freeFormatVariableNumeric), freeFormatVariableNumeric.MinValue, false, SyntaxLanguage.Html);
					yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetFreeFormatVariableMaximumId(freeFormatQuestion, freeFormatVariableNumeric), freeFormatVariableNumeric.MaxValue, false, SyntaxLanguage.Html);
					yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetFreeFormatVariableDontKnowId(freeFormatQuestion, freeFormatVariableNumeric), freeFormatVariableNumeric.NAValue, false, SyntaxLanguage.Html);
				}
					else if (freeFormatVariable is FreeFormatVariableText freeFormatVariableText)
					{
						yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetFreeFormatVariableErrorId(freeFormatQuestion, freeFormatVariableText), freeFormatVariableText.ErrorText, true, SyntaxLanguage.Html);
						// The minimum-characters node appears only for Required text variables;
						// the maximum-characters node on the following line is yielded
						// unconditionally.
						if (freeFormatVariableText.Required)
							yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetFreeFormatVariableMinimumCharactersId(freeFormatQuestion, freeFormatVariableText), freeFormatVariableText.MinChars, false, SyntaxLanguage.Html);
						yield return new ProjectTextNode(FreeFormatQuestionNodeIds.GetFreeFormatVariableMaximumCharactersId(freeFormatQuestion, freeFormatVariableText), freeFormatVariableText.MaxChars, false, SyntaxLanguage.Html);
					}
			}
			// Skip nodes are flattened into this same sequence, so a caller sees a single stream
			// of nodes.
			if (getSkips)
			{
				foreach (var studyText in QuestionStudyTextHelpers.GetSkipStudyTexts(freeFormatQuestion))
					yield return studyText;
			}
			// Both conditions must hold: with CallJavaScript false no JavaScript node is produced,
			// even when getJavascript is true.
			if (freeFormatQuestion.CallJavaScript && getJavascript)
			{
				yield return QuestionStudyTextHelpers.GetJavaScript(freeFormatQuestion, freeFormatQuestion.JavaScript);
			}
		}


		#endregion

		#region SetStudyTexts methods ----

		/// <summary>
		/// This method sets the study text associated with a specific <see cref="FreeFormatQuestion"/> using a collection of <see cref="ProjectTextNode"/> instances.
		/// </summary>
		/// <param name="freeFormatQuestion">
		/// A <see cref="FreeFormatQuestion"/> instance that may contain study text.
		/// </param>
		/// <param name="studyTexts">
		/// A collection of node texts received from a client in Lighthouse Studio.
		/// </param>
		/// <remarks>
		/// This method removes the recognized node texts from <paramref name="studyTexts"/>.
		/// </remarks>
		public static void SetStudyTexts(FreeFormatQuestion freeFormatQuestion, IDictionary<string,(int VoidFlag, string DisplayText)> studyTexts)
		{
			// Each block here follows the same pattern: compute the id, assign DisplayText only if
			// the key exists, then remove it. VoidFlag is never read, and absent keys leave the
			// property unchanged. Because keys are removed, a second call with the same dictionary
			// applies nothing for ids already consumed.
			string header1Id = QuestionNodeIds.GetHeader1Id(freeFormatQuestion);
			if (studyTexts.ContainsKey(header1Id))
			{
				// The existing FormattedText object is updated in place rather than replaced.
				freeFormatQuestion.Header1Text.Text = studyTexts[header1Id].DisplayText;
				studyTexts.Remove(header1Id);
			}

			string header2Id = QuestionNodeIds.GetHeader2Id(freeFormatQuestion);
			if (studyTexts.ContainsKey(header2Id))
			{
				freeFormatQuestion.Header2Text.Text = studyTexts[header2Id].DisplayText;
				studyTexts.Remove(header2Id);
			}

			string footerId = QuestionNodeIds.GetFooterId(freeFormatQuestion);
			if (studyTexts.ContainsKey(footerId))
			{
				freeFormatQuestion.FooterText.Text = studyTexts[footerId].DisplayText;
				studyTexts.Remove(footerId);
			}

			string htmlId = FreeFormatQuestionNodeIds.GetHtmlId(freeFormatQuestion);
			if (studyTexts.ContainsKey(htmlId))
			{
				freeFormatQuestion.UserHTML = studyTexts[htmlId].DisplayText;
				studyTexts.Remove(htmlId);
			}

			// This loop mirrors the getter's type order and id calls, so the ids it checks match
			// the ones GetStudyTexts yielded for the same variable.
			for (int i = 0; i < freeFormatQuestion.VariableCount; i++)
			{
				var freeFormatVariable = freeFormatQuestion.GetVariable(i);
				if (freeFormatVariable is FreeFormatVariableRadio freeFormatVariableRadio)
				{
					string freeFormatVariableId = FreeFormatQuestionNodeIds.GetFreeFormatVariableErrorId(freeFormatQuestion, freeFormatVariableRadio);
					if (studyTexts.ContainsKey(freeFormatVariableId))
					{
						freeFormatVariableRadio.ErrorText = studyTexts[freeFormatVariableId].DisplayText;
						studyTexts.Remove(freeFormatVariableId);
					}
				}
				else if (freeFormatVariable is FreeFormatVariableCheckBox freeFormatVariableCheckBox)
				{
					string freeFormatVariableId = FreeFormatQuestionNodeIds.GetFreeFormatVariableErrorId(freeFormatQuestion, freeFormatVariableCheckBox);
					if (studyTexts.ContainsKey(freeFormatVariableId))
					{
						freeFormatVariableCheckBox.ErrorText = studyTexts[freeFormatVariableId].DisplayText;
						studyTexts.Remove(freeFormatVariableId);
					}
					// Unlike the getter, this step does not check ForceChecks; a present key is
					// applied either way.
					string minimumChecksId = FreeFormatQuestionNodeIds.GetFreeFormatVariableMinimumChecksId(freeFormatQuestion, freeFormatVariableCheckBox);
					if (studyTexts.ContainsKey(minimumChecksId))
					{
						freeFormatVariableCheckBox.MinChecks = studyTexts[minimumChecksId].DisplayText;
						studyTexts.Remove(minimumChecksId);
					}
					string maximumChecksId = FreeFormatQuestionNodeIds.GetFreeFormatVariableMaximumChecksId(freeFormatQuestion, freeFormatVariableCheckBox);
					if (studyTexts.ContainsKey(maximumChecksId))
					{
						freeFormatVariableCheckBox.MaxChecks = studyTexts[maximumChecksId].DisplayText;
						studyTexts.Remove(maximumChecksId);
					}
				}
				else if (freeFormatVariable is FreeFormatVariableComboBox freeFormatVariableComboBox)
				{
					string freeFormatVariableId = FreeFormatQuestionNodeIds.GetFreeFormatVariableErrorId(freeFormatQuestion, freeFormatVariableComboBox);
					if (studyTexts.ContainsKey(freeFormatVariableId))
					{
						freeFormatVariableComboBox.ErrorText = studyTexts[freeFormatVariableId].DisplayText;
						studyTexts.Remove(freeFormatVariableId);
					}
				}
				else if (freeFormatVariable is FreeFormatVariableNumeric freeFormatVariableNumeric)
				{
					string freeFormatVariableId = FreeFormatQuestionNodeIds.GetFreeFormatVariableErrorId(freeFormatQuestion, freeFormatVariableNumeric);
					if (studyTexts.ContainsKey(freeFormatVariableId))
					{
						freeFormatVariableNumeric.ErrorText = studyTexts[freeFormatVariableId].DisplayText;
						studyTexts.Remove(freeFormatVariableId);
					}
					// The numeric minimum, maximum and "don't know" values are stored as the raw
					// DisplayText strings.
					string minimumId = FreeFormatQuestionNodeIds.GetFreeFormatVariableMinimumId(freeFormatQuestion, freeFormatVariableNumeric);
					if (studyTexts.ContainsKey(minimumId))
					{
						freeFormatVariableNumeric.MinValue = studyTexts[minimumId].DisplayText;
						studyTexts.Remove(minimumId);
					}
					string maximumId = FreeFormatQuestionNodeIds.GetFreeFormatVariableMaximumId(freeFormatQuestion, freeFormatVariableNumeric);
					if (studyTexts.ContainsKey(maximumId))
					{
						freeFormatVariableNumeric.MaxValue = studyTexts[maximumId].DisplayText;
						studyTexts.Remove(maximumId);
					}
					string dontKnowId = FreeFormatQuestionNodeIds.GetFreeFormatVariableDontKnowId(freeFormatQuestion, freeFormatVariableNumeric);
					if (studyTexts.ContainsKey(dontKnowId))
					{
						freeFormatVariableNumeric.NAValue = studyTexts[dontKnowId].DisplayText;
						studyTexts.Remove(dontKnowId);
					}
				}
				else if (freeFormatVariable is FreeFormatVariableText freeFormatVariableText)
				{
					string freeFormatVariableId = FreeFormatQuestionNodeIds.GetFreeFormatVariableErrorId(freeFormatQuestion, freeFormatVariableText);
					if (studyTexts.ContainsKey(freeFormatVariableId))
					{
						freeFormatVariableText.ErrorText = studyTexts[freeFormatVariableId].DisplayText;
						studyTexts.Remove(freeFormatVariableId);
					}
					// Applied even when the variable is not Required, although the getter emitted
					// this id only for Required variables.
					string minimumCharsId = FreeFormatQuestionNodeIds.GetFreeFormatVariableMinimumCharactersId(freeFormatQuestion, freeFormatVariableText);
					if (studyTexts.ContainsKey(minimumCharsId))
					{
						freeFormatVariableText.MinChars = studyTexts[minimumCharsId].DisplayText;
						studyTexts.Remove(minimumCharsId);
					}
					string maximumCharsId = FreeFormatQuestionNodeIds.GetFreeFormatVariableMaximumCharactersId(freeFormatQuestion, freeFormatVariableText);
					if (studyTexts.ContainsKey(maximumCharsId))
					{
						freeFormatVariableText.MaxChars = studyTexts[maximumCharsId].DisplayText;
						studyTexts.Remove(maximumCharsId);
					}
				}
			}
			// The HTML head is applied after the variable loop; the order has no effect on the
			// result because each id is distinct.
			string htmlHeadId = QuestionNodeIds.GetHtmlHeadId(freeFormatQuestion);
			if (studyTexts.ContainsKey(htmlHeadId))
			{
				freeFormatQuestion.HtmlHead = studyTexts[htmlHeadId].DisplayText;
				studyTexts.Remove(htmlHeadId);
			}
			// No CallJavaScript check is made here, so a present JavaScript id is written even
			// when the getter would not have produced it.
			string javaScriptId = QuestionNodeIds.GetJavaScriptId(freeFormatQuestion);
			if (studyTexts.ContainsKey(javaScriptId))
			{
				freeFormatQuestion.JavaScript = studyTexts[javaScriptId].DisplayText;
				studyTexts.Remove(javaScriptId);
			}
			// Skip texts are handled last and receive whatever entries remain in the dictionary
			// after the question and variable ids above have been removed.
			QuestionStudyTextHelpers.SetSkipStudyTexts(freeFormatQuestion, studyTexts);
		}


		#endregion
	}
}
