using System.Collections.Generic;
using BRASATEC.Data.Cbc.Abstractions;
using static BRASATEC.ZaldeVia.Classes.ExerciseNodeIds;
using static BRASATEC.ZaldeVia.Classes.ExerciseStudyTextHelpers;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Provides methods for extracting and applying study texts from and to CBC exercises.
	/// </summary>
	/// <remarks>
	/// Study text extraction steps:
	///     Get various exercise texts as ProjectTextNodes
	///     The returned ProjectTextNodes pairs ids with values to get used by ProjectEditor
	///         Ids are unique strings that encode a path to the question property in the form "[type number].[index]...[propertyPath]"
	///             See the ...NodeIds classes for id construction methodology
	///         Values are the string of text to edit (val both ref and orig)
	///     Do not return skips - those are handled in use of CvEditController itself
	///     MergedRowLabel may be defined in either the exercise or in an attribute in cbc studies.
	///         The id will always be the same - ExerciseNodeIds.GetMergedRowLabelId(cbcExercise, index), but the 
	///             value may be defined in the deserialized exercise or in the attribute, depending on if merging
	///             occurs in attributes or exercise. This means there will be an id mismatch in GetStudyTexts and
	///             SetStudyTexts methods. Only the one in use, which will have a value with a proper id, will be returned
	///             as a study text.
	///         
	/// Study text application (might better be called template injection) steps:
	///     Accept the cbcExercise to have study text applied and a dictionary of string ids mapped to a tuple of 
	///         string value and string syntax language. The ids are the same used to construct project text nodes 
	///         in GetStudyTexts. The string syntax language is to be passed into SyntaxEditor->Document->CurrentLanguage
	///     Spin through all ids, check for existence of text values in cbc exercise
	///     Apply/inject new study texts into CbcExercise
	/// </remarks>
	public static class CbcStudyTextHelpers
	{
		//
		// Study text extraction
		//

		/// <summary>
		/// Gets all texts from CBC exercise as collection of project text nodes, each with a unique ID and corresponding text value.
		/// </summary>
		/// <param name="cbcExercise">The CBC exercise from which to extract texts.</param>
		/// <returns>A collection of project text nodes containing the exercise texts.</returns>
		/// <remarks>
		/// IDs are structured as "[object type number].[object index].[property path]". Merged row labels may be found in exercise or attribute. 
		/// </remarks>
		public static IEnumerable<ProjectTextNode> GetStudyTexts(CbcExercise cbcExercise)
		{
			// The method is an iterator, so nothing is read from the exercise until the caller
			// enumerates, and a null template or manager surfaces only at that point. Nodes come
			// out in this fixed sequence, which the editor receives as its display order.
			yield return GetHeader1(cbcExercise, cbcExercise.CBCTaskTemplate.Header1);
			yield return GetHeader2(cbcExercise, cbcExercise.CBCTaskTemplate.Header2);
			yield return GetFooter(cbcExercise, cbcExercise.CBCTaskTemplate.Footer);
			// Attribute texts are yielded before relationship texts because the relationship
			// helper is also handed the level counts taken from the same attribute manager.
			foreach (var attributeStudyText in GetAttributeManagerStudyTexts(cbcExercise, cbcExercise.AttManager))
				yield return attributeStudyText;
			foreach (var relationshipStudyText in GetConditionalRelationshipStudyTexts(cbcExercise, cbcExercise.AttManager.CondRelManager, cbcExercise.AttManager.GetLevelCounts()))
				yield return relationshipStudyText;
			// Only the active none option contributes nodes, so an exercise with none option off
			// yields none of these ids. SetStudyTexts still checks every none option id, which
			// keeps both methods consistent whichever option is selected.
			switch (cbcExercise.NoneOptionSettings.NoneOption)
			{
				case CbcChoiceTaskNoneOption.Present:
					yield return new ProjectTextNode(CbcNodeIds.GetTraditionalNoneOptionTextId(cbcExercise), cbcExercise.NoneOptionSettings.NoneOptTradText, true, SyntaxLanguage.Html);
					break;
				case CbcChoiceTaskNoneOption.DualResponse:
					// The dual none option yields four texts together, and each is written back to
					// its own property in SetStudyTexts under the same id.
					yield return new ProjectTextNode(CbcNodeIds.GetDualNoneOptionTextId(cbcExercise), cbcExercise.NoneOptionSettings.NoneOptDualText.Text, true, SyntaxLanguage.Html);
					yield return new ProjectTextNode(CbcNodeIds.GetDualNoneYesTextId(cbcExercise), cbcExercise.NoneOptionSettings.NoneOptDualYesText, true, SyntaxLanguage.Html);
					yield return new ProjectTextNode(CbcNodeIds.GetDualNoneNoTextId(cbcExercise), cbcExercise.NoneOptionSettings.NoneOptDualNoText, true, SyntaxLanguage.Html);
					yield return new ProjectTextNode(CbcNodeIds.GetDualResponseErrorTextId(cbcExercise), cbcExercise.NoneOptionSettings.NoneOptDualErrorString, true, SyntaxLanguage.Html);
					break;
			}
			// A response type not matched by any case yields no button or total texts at all.
			switch (cbcExercise.ResponseType)
			{
				case CbcChoiceTaskResponseType.PerTask:
					yield return new ProjectTextNode(CbcNodeIds.GetButtonTextId(cbcExercise), cbcExercise.CBCTaskTemplate.DiscreteLabel.Text, true, SyntaxLanguage.Html);
					// Graphic path, height and width are offered only while the selected graphic
					// is in use. Otherwise their ids never reach the editor, and SetStudyTexts
					// leaves the stored values as they were.
					if (cbcExercise.CBCTaskTemplate.DiscreteUseGraphicWhenSelected)
					{
						yield return new ProjectTextNode(CbcNodeIds.GetButtonGraphicId(cbcExercise), cbcExercise.CBCTaskTemplate.DiscreteSelectedGraphic, false, SyntaxLanguage.Html);
						// Height and width are plain values rather than markup, which is why they
						// use SyntaxLanguage.None and pass false as the third argument.
						yield return new ProjectTextNode(CbcNodeIds.GetDiscreteButtonGraphicHeightId(cbcExercise), cbcExercise.CBCTaskTemplate.DiscreteGraphicHeight, false, SyntaxLanguage.None);
						yield return new ProjectTextNode(CbcNodeIds.GetDiscreteButtonGraphicWidthId(cbcExercise), cbcExercise.CBCTaskTemplate.DiscreteGraphicWidth, false, SyntaxLanguage.None);
					}
					break;
				case CbcChoiceTaskResponseType.BestWorst:
					yield return new ProjectTextNode(CbcNodeIds.GetBestButtonTextId(cbcExercise), cbcExercise.CBCTaskTemplate.BestLabel.Text, true, SyntaxLanguage.Html);
					yield return new ProjectTextNode(CbcNodeIds.GetWorstButtonTextId(cbcExercise), cbcExercise.CBCTaskTemplate.WorstLabel.Text, true, SyntaxLanguage.Html);
					if (cbcExercise.CBCTaskTemplate.BestWorstUseGraphicsWhenSelected)
					{
						yield return new ProjectTextNode(CbcNodeIds.GetBestButtonGraphicId(cbcExercise), cbcExercise.CBCTaskTemplate.BestButtonSelectedGraphic, false, SyntaxLanguage.Html);
						yield return new ProjectTextNode(CbcNodeIds.GetWorstButtonGraphicId(cbcExercise), cbcExercise.CBCTaskTemplate.WorstButtonSelectedGraphic, false, SyntaxLanguage.Html);
						yield return new ProjectTextNode(CbcNodeIds.GetBestWorstButtonGraphicHeightId(cbcExercise), cbcExercise.CBCTaskTemplate.BestWorstGraphicHeight, false, SyntaxLanguage.None);
						yield return new ProjectTextNode(CbcNodeIds.GetBestWorstButtonGraphicWidthId(cbcExercise), cbcExercise.CBCTaskTemplate.BestWorstGraphicWidth, false, SyntaxLanguage.None);
					}
					break;
				case CbcChoiceTaskResponseType.PerConcept:
					// The total and the two error texts pass false as the third argument, unlike
					// the input labels below, so the editor treats them differently from the
					// labels even though all use Html syntax.
					yield return new ProjectTextNode(CbcNodeIds.GetTotalId(cbcExercise), cbcExercise.ConstantSumSettings.Total, false, SyntaxLanguage.Html);
					yield return new ProjectTextNode(CbcNodeIds.GetAmountBelowTotalId(cbcExercise), cbcExercise.ConstantSumSettings.ErrorUnder, false, SyntaxLanguage.Html);
					yield return new ProjectTextNode(CbcNodeIds.GetAmountAboveTotalId(cbcExercise), cbcExercise.ConstantSumSettings.ErrorOver, false, SyntaxLanguage.Html);
					yield return new ProjectTextNode(CbcNodeIds.GetLeftLabelId(cbcExercise), cbcExercise.ConstantSumSettings.LeftInputLabel, true, SyntaxLanguage.Html);
					yield return new ProjectTextNode(CbcNodeIds.GetRightLabelId(cbcExercise), cbcExercise.ConstantSumSettings.RightInputLabel, true, SyntaxLanguage.Html);
					// Total labels are offered only when the total is included, matching the way
					// the graphic texts depend on their own flags.
					if (cbcExercise.ConstantSumSettings.IncludeTotal)
					{
						yield return new ProjectTextNode(CbcNodeIds.GetLeftTotalLabelId(cbcExercise), cbcExercise.ConstantSumSettings.LeftTotalLabel, true, SyntaxLanguage.Html);
						yield return new ProjectTextNode(CbcNodeIds.GetRightTotalLabelId(cbcExercise), cbcExercise.ConstantSumSettings.RightTotalLabel, true, SyntaxLanguage.Html);
					}
					break;
			}
			// Concept labels are indexed by position, so the id for label i stays valid only while
			// the list keeps the same order and length between get and set.
			if (cbcExercise.CBCTaskTemplate.ShowConceptLabelsChecked)
				for (int i = 0; i < cbcExercise.CBCTaskTemplate.ConceptLabels.Count; i++)
					yield return new ProjectTextNode(CbcNodeIds.GetConceptLabelId(cbcExercise, i), cbcExercise.CBCTaskTemplate.ConceptLabels[i], true, SyntaxLanguage.None);
			// Top corner is yielded before bottom corner here, while SetStudyTexts applies them in
			// the reverse order. This does not matter because each id maps to exactly one
			// property.
			yield return new ProjectTextNode(CbcNodeIds.GetTopCornerLabelId(cbcExercise), cbcExercise.CBCTaskTemplate.TopCornerLabel.Text, true, SyntaxLanguage.Html);
			yield return new ProjectTextNode(CbcNodeIds.GetBottomCornerLabelId(cbcExercise), cbcExercise.CBCTaskTemplate.BottomCornerLabel.Text, true, SyntaxLanguage.Html);
			// A merged row label lives either in the exercise or in an attribute, never both, and
			// both places share one id. Only the one that currently holds the label produces a
			// node.
			foreach (var mergedRowStudyText in GetMergedRowManagerStudyTexts(cbcExercise, cbcExercise.MergedRowManager))
				yield return mergedRowStudyText;
			yield return GetError(cbcExercise, cbcExercise.CBCTaskTemplate.ErrorString);
		}

		//
		// Study text injection
		//

		/// <summary> Sets study texts in CBC exercise from dictionary of texts keyed by their unique IDs.</summary>
		/// <param name="cbcExercise">The CBC exercise to which to apply the study texts.</param>
		/// <param name="studyTexts">The dictionary of study texts/IDs. Updated dictionary should show identity of keys between this and GetStudyTexts dictionary.</param>
		/// <remarks>
		/// Iteration should remove texts from the dictionary as they are set into the exercise. If the loading direction in CvEditController
		/// is modified to throw exceptions when a key is not found, keep that in mind for each of these get statements. Otherwise keep in mind 
		/// that any unset values will remain in the dictionary and possibly throw key not found exceptions later. Mind that merged
		/// row label could exist either in exercise or in attribute, but never both.
		/// </remarks>
		public static void SetStudyTexts(CbcExercise cbcExercise, IDictionary<string, (int order, string text)> studyTexts)
		{
			// Root texts
			var header1Id = GetHeader1Id(cbcExercise);
			// Every setter follows the same pattern: apply only when the key is present, then
			// remove it. Keys that are absent leave the property untouched, and whatever keys
			// remain afterward show what was not applied.
			if (studyTexts.ContainsKey(header1Id))
			{
				cbcExercise.CBCTaskTemplate.Header1.Text = studyTexts[header1Id].text;
				studyTexts.Remove(header1Id);
			}
			var header2Id = GetHeader2Id(cbcExercise);
			if (studyTexts.ContainsKey(header2Id))
			{
				cbcExercise.CBCTaskTemplate.Header2.Text = studyTexts[header2Id].text;
				studyTexts.Remove(header2Id);
			}
			var footerId = GetFooterId(cbcExercise);
			if (studyTexts.ContainsKey(footerId))
			{
				cbcExercise.CBCTaskTemplate.Footer.Text = studyTexts[footerId].text;
				studyTexts.Remove(footerId);
			}
			// Attribute
			SetAttributeManagerStudyTexts(cbcExercise, cbcExercise.AttManager, studyTexts);
			// Relationship texts
			SetConditionalRelationshipStudyTexts(cbcExercise, cbcExercise.AttManager.CondRelManager, cbcExercise.AttManager.GetLevelCounts(), studyTexts);
			// Noneoption
			var noneOptionTradTextId = CbcNodeIds.GetTraditionalNoneOptionTextId(cbcExercise);
			// All none option ids are tried whatever the current option is, so texts are set on
			// whichever option an id names, even when that option is not active.
			if (studyTexts.ContainsKey(noneOptionTradTextId))
			{
				cbcExercise.NoneOptionSettings.NoneOptTradText = studyTexts[noneOptionTradTextId].text;
				studyTexts.Remove(noneOptionTradTextId);
			}
			var dualNoneTextId = CbcNodeIds.GetDualNoneOptionTextId(cbcExercise);
			if (studyTexts.ContainsKey(dualNoneTextId))
			{
				cbcExercise.NoneOptionSettings.NoneOptDualText.Text = studyTexts[dualNoneTextId].text;
				studyTexts.Remove(dualNoneTextId);
			}
			var dualNoneYesTextId = CbcNodeIds.GetDualNoneYesTextId(cbcExercise);
			if (studyTexts.ContainsKey(dualNoneYesTextId))
			{
				cbcExercise.NoneOptionSettings.NoneOptDualYesText = studyTexts[dualNoneYesTextId].text;
				studyTexts.Remove(dualNoneYesTextId);
			}
			var dualNoneNoTextId = CbcNodeIds.GetDualNoneNoTextId(cbcExercise);
			if (studyTexts.ContainsKey(dualNoneNoTextId))
			{
				cbcExercise.NoneOptionSettings.NoneOptDualNoText = studyTexts[dualNoneNoTextId].text;
				studyTexts.Remove(dualNoneNoTextId);
			}
			var dualErrorTextId = CbcNodeIds.GetDualResponseErrorTextId(cbcExercise);
			if (studyTexts.ContainsKey(dualErrorTextId))
			{
				cbcExercise.NoneOptionSettings.NoneOptDualErrorString = studyTexts[dualErrorTextId].text;
				studyTexts.Remove(dualErrorTextId);
			}
			// Discrete/BestWorst/ConstantSum
			var buttonTextId = CbcNodeIds.GetButtonTextId(cbcExercise);
			if (studyTexts.ContainsKey(buttonTextId))
			{
				cbcExercise.CBCTaskTemplate.DiscreteLabel.Text = studyTexts[buttonTextId].text;
				studyTexts.Remove(buttonTextId);
			}
			var discreteGraphicId = CbcNodeIds.GetButtonGraphicId(cbcExercise);
			if (studyTexts.ContainsKey(discreteGraphicId))
			{
				cbcExercise.CBCTaskTemplate.DiscreteSelectedGraphic = studyTexts[discreteGraphicId].text;
				studyTexts.Remove(discreteGraphicId);
			}
			var discreteGraphicWidthId = CbcNodeIds.GetDiscreteButtonGraphicWidthId(cbcExercise);
			if (studyTexts.ContainsKey(discreteGraphicWidthId))
			{
				cbcExercise.CBCTaskTemplate.DiscreteGraphicWidth = studyTexts[discreteGraphicWidthId].text;
				studyTexts.Remove(discreteGraphicWidthId);
			}
			var discreteGraphicHeightId = CbcNodeIds.GetDiscreteButtonGraphicHeightId(cbcExercise);
			if (studyTexts.ContainsKey(discreteGraphicHeightId))
			{
				cbcExercise.CBCTaskTemplate.DiscreteGraphicHeight = studyTexts[discreteGraphicHeightId].text;
				studyTexts.Remove(discreteGraphicHeightId);
			}
			var bestButtonTextId = CbcNodeIds.GetBestButtonTextId(cbcExercise);
			if (studyTexts.ContainsKey(bestButtonTextId))
			{
				cbcExercise.CBCTaskTemplate.BestLabel.Text = studyTexts[bestButtonTextId].text;
				studyTexts.Remove(bestButtonTextId);
			}
			var worstButtonTextId = CbcNodeIds.GetWorstButtonTextId(cbcExercise);
			if (studyTexts.ContainsKey(worstButtonTextId))
			{
				cbcExercise.CBCTaskTemplate.WorstLabel.Text = studyTexts[worstButtonTextId].text;
				studyTexts.Remove(worstButtonTextId);
			}
			var bestGraphicId = CbcNodeIds.GetBestButtonGraphicId(cbcExercise);
			if (studyTexts.ContainsKey(bestGraphicId))
			{
				cbcExercise.CBCTaskTemplate.BestButtonSelectedGraphic = studyTexts[bestGraphicId].text;
				studyTexts.Remove(bestGraphicId);
			}
			var worstGraphicId = CbcNodeIds.GetWorstButtonGraphicId(cbcExercise);
			if (studyTexts.ContainsKey(worstGraphicId))
			{
				cbcExercise.CBCTaskTemplate.WorstButtonSelectedGraphic = studyTexts[worstGraphicId].text;
				studyTexts.Remove(worstGraphicId);
			}
			var bestWorstButtonGraphicWidthId = CbcNodeIds.GetBestWorstButtonGraphicWidthId(cbcExercise);
			if (studyTexts.ContainsKey(bestWorstButtonGraphicWidthId))
			{
				cbcExercise.CBCTaskTemplate.BestWorstGraphicWidth = studyTexts[bestWorstButtonGraphicWidthId].text;
				studyTexts.Remove(bestWorstButtonGraphicWidthId);
			}
			var bestWorstButtonGraphicHeightId = CbcNodeIds.GetBestWorstButtonGraphicHeightId(cbcExercise);
			if (studyTexts.ContainsKey(bestWorstButtonGraphicHeightId))
			{
				cbcExercise.CBCTaskTemplate.BestWorstGraphicHeight = studyTexts[bestWorstButtonGraphicHeightId].text;
				studyTexts.Remove(bestWorstButtonGraphicHeightId);
			}
			var totalId = CbcNodeIds.GetTotalId(cbcExercise);
			if (studyTexts.ContainsKey(totalId))
			{
				cbcExercise.ConstantSumSettings.Total = studyTexts[totalId].text;
				studyTexts.Remove(totalId);
			}
			var amtBelowTotalId = CbcNodeIds.GetAmountBelowTotalId(cbcExercise);
			if (studyTexts.ContainsKey(amtBelowTotalId))
			{
				cbcExercise.ConstantSumSettings.ErrorUnder = studyTexts[amtBelowTotalId].text;
				studyTexts.Remove(amtBelowTotalId);
			}
			var amtAboveTotalId = CbcNodeIds.GetAmountAboveTotalId(cbcExercise);
			if (studyTexts.ContainsKey(amtAboveTotalId))
			{
				cbcExercise.ConstantSumSettings.ErrorOver = studyTexts[amtAboveTotalId].text;
				studyTexts.Remove(amtAboveTotalId);
			}
			var leftLabelId = CbcNodeIds.GetLeftLabelId(cbcExercise);
			if (studyTexts.ContainsKey(leftLabelId))
			{
				cbcExercise.ConstantSumSettings.LeftInputLabel = studyTexts[leftLabelId].text;
				studyTexts.Remove(leftLabelId);
			}
			var rightLabelId = CbcNodeIds.GetRightLabelId(cbcExercise);
			if (studyTexts.ContainsKey(rightLabelId))
			{
				cbcExercise.ConstantSumSettings.RightInputLabel = studyTexts[rightLabelId].text;
				studyTexts.Remove(rightLabelId);
			}
			var leftTotalLabelId = CbcNodeIds.GetLeftTotalLabelId(cbcExercise);
			if (studyTexts.ContainsKey(leftTotalLabelId))
			{
				cbcExercise.ConstantSumSettings.LeftTotalLabel = studyTexts[leftTotalLabelId].text;
				studyTexts.Remove(leftTotalLabelId);
			}
			var rightTotalLabelId = CbcNodeIds.GetRightTotalLabelId(cbcExercise);
			if (studyTexts.ContainsKey(rightTotalLabelId))
			{
				cbcExercise.ConstantSumSettings.RightTotalLabel = studyTexts[rightTotalLabelId].text;
				studyTexts.Remove(rightTotalLabelId);
			}
			// This loop runs over every concept label even when showing labels is off, so a label
			// id supplied by the caller is applied regardless of that flag.
			for (int i = 0; i < cbcExercise.CBCTaskTemplate.ConceptLabels.Count; i++)
			{
				var conceptLabelId = CbcNodeIds.GetConceptLabelId(cbcExercise, i);
				if (studyTexts.ContainsKey(conceptLabelId))
				{
					cbcExercise.CBCTaskTemplate.ConceptLabels[i] = studyTexts[conceptLabelId].text;
					studyTexts.Remove(conceptLabelId);
				}
			}
			var bottomCornerId = CbcNodeIds.GetBottomCornerLabelId(cbcExercise);
			if (studyTexts.ContainsKey(bottomCornerId))
			{
				cbcExercise.CBCTaskTemplate.BottomCornerLabel.Text = studyTexts[bottomCornerId].text;
				studyTexts.Remove(bottomCornerId);
			}
			var topCornerId = CbcNodeIds.GetTopCornerLabelId(cbcExercise);
			if (studyTexts.ContainsKey(topCornerId))
			{
				cbcExercise.CBCTaskTemplate.TopCornerLabel.Text = studyTexts[topCornerId].text;
				studyTexts.Remove(topCornerId);
			}
			// Only merged rows held in the exercise are set here. Any label belonging to an
			// attribute must already have been consumed by SetAttributeManagerStudyTexts above, or
			// it stays in the dictionary.
			for (int i = 0; i < cbcExercise.MergedRowManager.Count; i++)
			{
				var mergedRowLabelTextId = GetMergedRowLabelId(cbcExercise, i);
				if (studyTexts.ContainsKey(mergedRowLabelTextId))
				{
					cbcExercise.MergedRowManager[i].MergedRowLabel = studyTexts[mergedRowLabelTextId].text;
					studyTexts.Remove(mergedRowLabelTextId);
				}
			}
			// Root
			var errorTextId = GetErrorId(cbcExercise);
			if (studyTexts.ContainsKey(errorTextId))
			{
				cbcExercise.CBCTaskTemplate.ErrorString = studyTexts[errorTextId].text;
				studyTexts.Remove(errorTextId);
			}
		}
	}
}
