using System.Collections.Generic;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Provides methods for extracting and applying study texts from and to CVA exercises.
	/// </summary>
	/// <remarks>
	/// Study text extraction steps:
	///     Get various exercise texts as ProjectTextNodes
	///     The returned ProjectTextNodes pairs ids with values to get used by ProjectEditor
	///         Ids are unique strings that encode a path to the question property in the form "[type number].[index]...[propertyPath]"
	///             See the ...NodeIds classes for id construction methodology
	///         Values are the string of text to edit (val both ref and orig)
	///     Do not return skips - those are handled in use of CvEditController itself
	///     
	/// Study text application (might better be called template injection) steps:
	///     Accept the cvaExercise to have study text applied and a dictionary of string ids mapped to a tuple of 
	///         string value and string syntax language. The ids are the same used to construct project text nodes 
	///         in GetStudyTexts. The string syntax language is to be passed into SyntaxEditor->Document->CurrentLanguage
	///     Spin through all ids, check for existence of text values in cva exercise
	///     Apply/inject new study texts into CvaExercise
	/// </remarks>
	public static class CvaStudyTextHelpers
	{
		//
		// Study text extraction
		//

		/// <summary> Gets all texts from CVA exercise as collection of project text nodes, each with a unique ID and corresponding text value.</summary>
		/// <param name="cvaExercise">The CVA exercise from which to extract texts.</param>
		/// <returns>A collection of project text nodes containing the exercise texts.</returns>
		/// <remarks> IDs are structured as "[object type number].[object index].[property path]".</remarks>
		public static IEnumerable<ProjectTextNode> GetStudyTexts(CvaExercise cvaExercise)
		{
			yield return ExerciseStudyTextHelpers.GetHeader1(cvaExercise, cvaExercise.TaskTemplate.Header1);
			yield return ExerciseStudyTextHelpers.GetHeader2(cvaExercise, cvaExercise.TaskTemplate.Header2);
			// The "or" text appears only for pairwise tasks. SetStudyTexts, however, applies an
			// "or" text id whenever one is supplied.
			if (cvaExercise.DesignParams.TaskType == CvaTaskType.PairwiseComparison) yield return ExerciseStudyTextHelpers.GetOrText(cvaExercise, cvaExercise.TaskTemplate.OrText);			
			yield return ExerciseStudyTextHelpers.GetFooter(cvaExercise, cvaExercise.TaskTemplate.Footer);
			foreach (var attributeStudyText in ExerciseStudyTextHelpers.GetAttributeManagerStudyTexts(cvaExercise, cvaExercise.AttManager))
				yield return attributeStudyText;
			foreach (var relationshipStudyText in ExerciseStudyTextHelpers.GetConditionalRelationshipStudyTexts(cvaExercise, cvaExercise.AttManager.CondRelManager, cvaExercise.AttManager.GetLevelCounts()))
				yield return relationshipStudyText;
			// Pairwise tasks yield pairwise anchors. Single tasks yield either a numeric input
			// label or radio anchors, and any other input type yields nothing for the task
			// template.
			switch (cvaExercise.DesignParams.TaskType)
			{
				case CvaTaskType.PairwiseComparison:
					foreach (var anchorText in GetAnchorTexts(cvaExercise, CvaTaskType.PairwiseComparison, cvaExercise.TaskTemplate.PairwiseAnchors))
						yield return anchorText;
					break;
				case CvaTaskType.SingleConcept:
					switch (cvaExercise.TaskTemplate.SingleInputType)
					{
						case InputType.NUMERIC:
							yield return new ProjectTextNode(CvaNodeIds.GetInputLabelId(cvaExercise), cvaExercise.TaskTemplate.SingleInputLabel, true, SyntaxLanguage.Html);
							break;
						case InputType.RADIO:
							foreach (var anchorText in GetAnchorTexts(cvaExercise, CvaTaskType.SingleConcept, cvaExercise.TaskTemplate.SingleAnchors))
								yield return anchorText;
							break;
					}
					break;
			}
			yield return ExerciseStudyTextHelpers.GetError(cvaExercise, cvaExercise.TaskTemplate.ErrorString);
		}

		//
		// Study text injection
		//

		/// <summary>Sets study texts in CVA exercise from dictionary of texts keyed by their unique IDs.</summary>
		/// <param name="cvaExercise">The CVA exercise to which to apply the study texts.</param>
		/// <param name="studyTexts">The dictionary of study texts/IDs. Updated dictionary should show identity of keys between this and GetStudyTexts dictionary.</param>
		/// <remarks>
		/// Iteration should remove texts from the dictionary as they are set into the exercise. If the loading direction in CvEditController
		/// is modified to throw exceptions when a key is not found, keep that in mind for each of these get statements. Otherwise keep in mind 
		/// that any unset values will remain in the dictionary and possibly throw key not found exceptions later.
		/// </remarks>
		public static void SetStudyTexts(CvaExercise cvaExercise, IDictionary<string, (int order, string text)> studyTexts)
		{
			// Root texts
			var header1Id = ExerciseNodeIds.GetHeader1Id(cvaExercise);
			if (studyTexts.ContainsKey(header1Id))
			{
				cvaExercise.TaskTemplate.Header1.Text = studyTexts[header1Id].text;
				studyTexts.Remove(header1Id);
			}
			var header2Id = ExerciseNodeIds.GetHeader2Id(cvaExercise);
			if (studyTexts.ContainsKey(header2Id))
			{
				cvaExercise.TaskTemplate.Header2.Text = studyTexts[header2Id].text;
				studyTexts.Remove(header2Id);
			}
			var orTextId = ExerciseNodeIds.GetOrTextId(cvaExercise);
			if (studyTexts.ContainsKey(orTextId))
			{
				cvaExercise.TaskTemplate.OrText.Text = studyTexts[orTextId].text;
				studyTexts.Remove(orTextId);
			}
			var footerId = ExerciseNodeIds.GetFooterId(cvaExercise);
			if (studyTexts.ContainsKey(footerId))
			{
				cvaExercise.TaskTemplate.Footer.Text = studyTexts[footerId].text;
				studyTexts.Remove(footerId);
			}
			// Attribute
			ExerciseStudyTextHelpers.SetAttributeManagerStudyTexts(cvaExercise, cvaExercise.AttManager, studyTexts);
			// Relationship texts
			ExerciseStudyTextHelpers.SetConditionalRelationshipStudyTexts(cvaExercise, cvaExercise.AttManager.CondRelManager, cvaExercise.AttManager.GetLevelCounts(), studyTexts);
			// Task template
			for (int i = 0; i < cvaExercise.TaskTemplate.PairwiseAnchors.Count; i++)
			{
				// The task type is part of the anchor id, so pairwise and single anchors with the
				// same index never collide.
				var anchorTextId = CvaNodeIds.GetAnchorId(cvaExercise, CvaTaskType.PairwiseComparison, i);
				if (studyTexts.ContainsKey(anchorTextId))
				{
					cvaExercise.TaskTemplate.PairwiseAnchors[i].Text = studyTexts[anchorTextId].text;
					studyTexts.Remove(anchorTextId);
				}
			}
			var inputLabelId = CvaNodeIds.GetInputLabelId(cvaExercise);
			if (studyTexts.ContainsKey(inputLabelId))
			{
				cvaExercise.TaskTemplate.SingleInputLabel = studyTexts[inputLabelId].text;
				studyTexts.Remove(inputLabelId);
			}
			for (int i = 0; i < cvaExercise.TaskTemplate.SingleAnchors.Count; i++)
			{
				var anchorTextId = CvaNodeIds.GetAnchorId(cvaExercise, CvaTaskType.SingleConcept, i);
				if (studyTexts.ContainsKey(anchorTextId))
				{
					cvaExercise.TaskTemplate.SingleAnchors[i].Text = studyTexts[anchorTextId].text;
					studyTexts.Remove(anchorTextId);
				}
			}
			// Root
			var errorTextId = ExerciseNodeIds.GetErrorId(cvaExercise);
			if (studyTexts.ContainsKey(errorTextId))
			{
				cvaExercise.TaskTemplate.ErrorString = studyTexts[errorTextId].text;
				studyTexts.Remove(errorTextId);
			}
		}

		//
		// Internal
		//

		internal static IEnumerable<ProjectTextNode> GetAnchorTexts(CvaExercise cvaExercise, CvaTaskType taskType, AnchorList anchors)
		{
			// Ids use the list index, so anchor 2 of a single task maps to SingleAnchors[2] when
			// the texts are set.
			for (int i = 0; i < anchors.Count; i++)
			{
				var anchorId = CvaNodeIds.GetAnchorId(cvaExercise, taskType, i);
				var anchor = anchors[i].Text;
				yield return new ProjectTextNode(anchorId, anchor, true, SyntaxLanguage.Html);
			}
		}
	}
}
