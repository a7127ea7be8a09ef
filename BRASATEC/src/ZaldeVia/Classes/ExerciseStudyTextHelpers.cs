using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// This class provides some re-usable methods that return (and apply) the <see cref="ProjectTextNode"/> instances
	/// associated with the text (if any) in the various properties that belong to implementors of <see cref="IExercise"/>.
	/// </summary>
	public static class ExerciseStudyTextHelpers
	{
		#region GetStudyTexts methods ----

		/// <summary>
		/// Each overload pair differs only in whether the question type feeds the node id; reading
		/// and writing must use the same overload for the ids to match.
		/// </summary>
		public static ProjectTextNode GetHeader1(IExercise exercise, FormattedText header1)
			=> new ProjectTextNode(ExerciseNodeIds.GetHeader1Id(exercise), header1.Text, true, SyntaxLanguage.Html);
		public static ProjectTextNode GetHeader1(IExercise exercise, QuestionType questionType, FormattedText header1)
			=> new ProjectTextNode(ExerciseNodeIds.GetHeader1Id(exercise, questionType), header1.Text, true, SyntaxLanguage.Html);
		public static ProjectTextNode GetHeader2(IExercise exercise, FormattedText header2)
			=> new ProjectTextNode(ExerciseNodeIds.GetHeader2Id(exercise), header2.Text, true, SyntaxLanguage.Html);
		public static ProjectTextNode GetHeader2(IExercise exercise, QuestionType questionType, FormattedText header2)
			=> new ProjectTextNode(ExerciseNodeIds.GetHeader2Id(exercise, questionType), header2.Text, true, SyntaxLanguage.Html);
		public static ProjectTextNode GetFooter(IExercise exercise, FormattedText footer)
			=> new ProjectTextNode(ExerciseNodeIds.GetFooterId(exercise), footer.Text, true, SyntaxLanguage.Html);
		public static ProjectTextNode GetFooter(IExercise exercise, QuestionType questionType, FormattedText footer)
			=> new ProjectTextNode(ExerciseNodeIds.GetFooterId(exercise, questionType), footer.Text, true, SyntaxLanguage.Html);
		public static ProjectTextNode GetError(IExercise exercise, string error)
			=> new ProjectTextNode(ExerciseNodeIds.GetErrorId(exercise), error, true, SyntaxLanguage.Html);
		public static ProjectTextNode GetError(IExercise exercise, QuestionType questionType, string error)
			=> new ProjectTextNode(ExerciseNodeIds.GetErrorId(exercise, questionType), error, true, SyntaxLanguage.Html);
		public static ProjectTextNode GetMergedRowLabel(IExercise exercise, int mergedRowPosition, string mergedRowLabel)
			=> new ProjectTextNode(ExerciseNodeIds.GetMergedRowLabelId(exercise, mergedRowPosition), mergedRowLabel, true, SyntaxLanguage.Html);
		public static ProjectTextNode GetOrText(IExercise exercise, FormattedText orText)
			=> new ProjectTextNode(ExerciseNodeIds.GetOrTextId(exercise), orText.Text, true, SyntaxLanguage.Html);

		/// <summary>
		/// This helper method returns a collection of "node texts" associated with any text in
		/// the specified <paramref name="attributeManager"/>.
		/// </summary>
		/// <param name="exercise">
		/// The <see cref="IExercise"/> instance (typically a <see cref="MaxDiffExercise"/> instance) that owns
		/// the <paramref name="attributeManager"/>.
		/// </param>
		/// <param name="attributeManager">
		/// An <see cref="AttributeManager"/> instance (typically <see cref="MaxDiffExercise.AttributeManager">MaxDiffExercise.AttributeManager</see>).
		/// </param>
		/// <returns>
		/// A collection of <see cref="ProjectTextNode"/> instances.
		/// </returns>
		public static IEnumerable<ProjectTextNode> GetAttributeManagerStudyTexts(IExercise exercise, AttributeManager attributeManager)
		{
			// Attribute and level positions are zero-based and go straight into the node ids, so
			// reordering attributes or levels between reading and writing sends texts to the wrong
			// item.
			for (int attributeIndex = 0; attributeIndex < attributeManager.Count; attributeIndex++)
			{
				var attribute = attributeManager[attributeIndex];
				yield return new ProjectTextNode(ExerciseNodeIds.GetAttributeDisplayTextId(exercise, attributeIndex), attribute.DisplayText, true, SyntaxLanguage.Html);
				// Friendly labels are flagged with false and no syntax language, unlike the HTML
				// display texts.
				yield return new ProjectTextNode(ExerciseNodeIds.GetAttributeFriendlyLabelId(exercise, attributeIndex), attribute.FriendlyLabel, false, SyntaxLanguage.None);
				for (int levelIndex = 0; levelIndex < attribute.Count; levelIndex++)
				{
					var level = attribute[levelIndex];
					yield return new ProjectTextNode(ExerciseNodeIds.GetLevelDisplayTextId(exercise, attributeIndex, levelIndex), level.DisplayText, true, SyntaxLanguage.Html);
					yield return new ProjectTextNode(ExerciseNodeIds.GetLevelFriendlyLabelId(exercise, attributeIndex, levelIndex), level.FriendlyLabel, false, SyntaxLanguage.None);
				}
			}
		}
		/// <summary>
		/// This helper method returns a collection of "node texts" associated with any text in
		/// the specified <paramref name="relationshipManager"/>.
		/// </summary>
		/// <param name="exercise">
		/// The <see cref="IExercise"/> instance (typically a <see cref="MaxDiffExercise"/> instance) that owns
		/// the <paramref name="relationshipManager"/>.
		/// </param>
		/// <param name="relationshipManager">
		/// <see cref="ConditionalRelationshipManager"/> instance (typically <see cref="MaxDiffExercise.ConditionalRelationshipManager">MaxDiffExercise.ConditionalRelationshipManager</see>).
		/// </param>
		/// <param name="levelCounts">
		/// A collection of level counts for each of the exercise's attributes.
		/// </param>
		/// <returns>
		/// A collection of <see cref="ProjectTextNode"/> instances.
		/// </returns>
		public static IEnumerable<ProjectTextNode> GetConditionalRelationshipStudyTexts(IExercise exercise, ConditionalRelationshipManager relationshipManager, IList<int> levelCounts)
		{
			for (int relationshipPosition = 0; relationshipPosition < relationshipManager.Count; relationshipPosition++)
			{
				var relationship = relationshipManager[relationshipPosition];
				// We do not return a value for the "standard" ACBC label here - we assume that any value is being provided in the "BYO" label for an ACBC exercise
				var acbcRelationship = relationship as ConditionalDisplayAcbc;
				if (acbcRelationship == null)
					yield return GetConditionalRelationshipLabelStudyText(exercise, relationship, relationshipPosition);
				// These are passed by ref into GetNextText, which fills them on each step; they
				// start as null for every relationship.
				IntegerTuple attributeAndLevelPositions = null;
				string displayText = null;
				// The iterator needs the per-attribute level counts to enumerate the combinations;
				// the writer must pass the same counts or the combinations and ids differ.
				relationship.InitializeTextIterator(levelCounts);
				while (relationship.GetNextText(ref attributeAndLevelPositions, ref displayText))
				{
					// Combinations with no text produce no node, so a client can only edit texts
					// that already exist.
					if (!string.IsNullOrEmpty(displayText))
					{
						var attributeAndLevelPositions2 = new List<AttributeAndLevelPosition>();
						for (int attributeIndex = 0; attributeIndex < attributeAndLevelPositions.Count; attributeIndex++)
						{
							// GetAttributeIndex maps the relationship's own attribute slot to the
							// exercise attribute index used in the id.
							int conditionalAttributeIndex = relationship.GetAttributeIndex(attributeIndex);
							// The tuple holds one-based level positions while ids use zero-based
							// indexes; a tuple value of 3 becomes level index 2.
							int conditionalLevelIndex = attributeAndLevelPositions[attributeIndex] - 1;
							attributeAndLevelPositions2.Add(new AttributeAndLevelPosition(conditionalAttributeIndex, conditionalLevelIndex));
						}
						var nodeId = ExerciseNodeIds.GetConditionalRelationshipDisplayId(exercise, relationshipPosition, attributeAndLevelPositions2);
						yield return new ProjectTextNode(nodeId, displayText, true, SyntaxLanguage.Html);
					}
				}
				if (acbcRelationship != null)
				{
					// We are interested in the "BYO default text" here...
					if (acbcRelationship.DisplayInByo)
					{
						// The BYO default text comes before the standard label for ACBC
						// relationships, and only when DisplayInByo is set.
						var nodeId = AcbcNodeIds.GetInByoDefaultDisplayTextId(exercise, relationshipPosition);
						yield return new ProjectTextNode(nodeId, acbcRelationship.ByoDefaultText, true, SyntaxLanguage.Html);
					}
					// NOTE: In this case we add the node text retrieved for the "standard" ACBC label AFTER any "BYO default label" (if any)
					if (acbcRelationship.DisplayAfterByo)
						yield return GetConditionalRelationshipLabelStudyText(exercise, relationship, relationshipPosition);
				}
				// Reset so the next relationship's iteration does not start from the previous
				// one's last combination.
				attributeAndLevelPositions = null;
				displayText = null;
			}
		}
		private static ProjectTextNode GetConditionalRelationshipLabelStudyText(IExercise exercise, ICondRel relationship, int relationshipPosition)
		{
			var nodeId = ExerciseNodeIds.GetConditionalRelationshipLabelId(exercise, relationshipPosition);
			return new ProjectTextNode(nodeId, relationship.AttributeLabel, true, SyntaxLanguage.Html);
		}
		/// <summary>
		/// This helper method returns a collection of "node text" associated with any text in
		/// the specified <paramref name="mergedRowManager"/>.
		/// </summary>
		/// <param name="exercise">
		/// The <see cref="IExercise"/> instance (typically an <see cref="AdaptiveCbcExercise"/> instance) that owns
		/// the <paramref name="mergedRowManager"/>.
		/// </param>
		/// <param name="mergedRowManager">
		/// An <see cref="MergedRowGroupList"/> instance (typically <see cref="AdaptiveCbcExercise.MergedRowManager">AdaptiveCbcExercise.MergedRowManager</see>).
		/// </param>
		/// <returns>
		/// A collection of <see cref="ProjectTextNode"/> instances.
		/// </returns>
		public static IEnumerable<ProjectTextNode> GetMergedRowManagerStudyTexts(IExercise exercise, MergedRowGroupList mergedRowManager)
		{
			// Positions are zero-based list order, matching the ids used by GetMergedRowLabel.
			for (int i = 0; i < mergedRowManager.Count; i++)
				yield return GetMergedRowLabel(exercise, i, mergedRowManager[i].MergedRowLabel);
		}

		#endregion

		#region SetStudyTexts methods ----

		/// <summary>
		/// This helper method sets the text (if any) that is associated with a collection of "node texts" in
		/// the specified <paramref name="attributeManager"/>.
		/// </summary>
		/// <param name="exercise">
		/// The <see cref="IExercise"/> instance (typically a <see cref="MaxDiffExercise"/> instance) that owns
		/// the <paramref name="attributeManager"/>.
		/// </param>
		/// <param name="attributeManager">
		/// An <see cref="AttributeManager"/> instance (typically <see cref="MaxDiffExercise.AttributeManager">MaxDiffExercise.AttributeManager</see>).
		/// </param>
		/// <param name="studyTexts">
		/// A collection of <see cref="ProjectTextNode"/> instances.
		/// </param>
		/// <remarks>
		/// This method removes the studyTexts from the collection that match the associated <paramref name="exercise"/>
		/// and <paramref name="attributeManager"/>.
		/// </remarks>
		public static void SetAttributeManagerStudyTexts(IExercise exercise, AttributeManager attributeManager, IDictionary<string, (int, string)> studyTexts)
		{
			// This must walk attributes and levels in the same zero-based order as
			// GetAttributeManagerStudyTexts so that each id lands on the same item.
			for (int attributeIndex = 0; attributeIndex < attributeManager.Count; attributeIndex++)
			{
				var attribute = attributeManager[attributeIndex];
				string attributeDisplayTextId = ExerciseNodeIds.GetAttributeDisplayTextId(exercise, attributeIndex);
				if (studyTexts.ContainsKey(attributeDisplayTextId))
				{
					// Only the string of the tuple is used; the integer is ignored.
					attribute.DisplayText = studyTexts[attributeDisplayTextId].Item2;
					studyTexts.Remove(attributeDisplayTextId);
				}
				string attributeFriendlyLabelId = ExerciseNodeIds.GetAttributeFriendlyLabelId(exercise, attributeIndex);
				if (studyTexts.ContainsKey(attributeFriendlyLabelId))
				{
					attribute.FriendlyLabel = studyTexts[attributeFriendlyLabelId].Item2;
					studyTexts.Remove(attributeFriendlyLabelId);
				}
				for (int levelIndex = 0; levelIndex < attribute.Count; levelIndex++)
				{
					var level = attribute[levelIndex];
					string levelDisplayTextId = ExerciseNodeIds.GetLevelDisplayTextId(exercise, attributeIndex, levelIndex);
					if (studyTexts.ContainsKey(levelDisplayTextId))
					{
						level.DisplayText = studyTexts[levelDisplayTextId].Item2;
						studyTexts.Remove(levelDisplayTextId);
					}
					string levelFriendlyLabelId = ExerciseNodeIds.GetLevelFriendlyLabelId(exercise, attributeIndex, levelIndex);
					if (studyTexts.ContainsKey(levelFriendlyLabelId))
					{
						level.FriendlyLabel = studyTexts[levelFriendlyLabelId].Item2;
						studyTexts.Remove(levelFriendlyLabelId);
					}
				}
			}
		}
		/// <summary>
		/// This helper method sets the text (if any) that is associated with a collection of "node texts" in
		/// the specified <paramref name="relationshipManager"/>.
		/// </summary>
		/// <param name="exercise">
		/// The <see cref="IExercise"/> instance (typically a <see cref="MaxDiffExercise"/> instance) that owns
		/// the <paramref name="relationshipManager"/>.
		/// </param>
		/// <param name="relationshipManager">
		/// An <see cref="ConditionalRelationshipManager"/> instance (typically <see cref="MaxDiffExercise.ConditionalRelationshipManager">MaxDiffExercise.ConditionalRelationshipManager</see>).
		/// </param>
		/// <param name="levelCounts">
		/// A collection of level counts for <paramref name="exercise"/>'s attributes.
		/// </param>
		/// <param name="studyTexts">
		/// A collection of <see cref="ProjectTextNode"/> instances.
		/// </param>
		/// <remarks>
		/// This method removes the studyTexts from the collection that match the associated <paramref name="exercise"/>
		/// and <paramref name="relationshipManager"/>.
		/// </remarks>
		public static void SetConditionalRelationshipStudyTexts(IExercise exercise, ConditionalRelationshipManager relationshipManager, IList<int> levelCounts, IDictionary<string, (int, string)> studyTexts)
		{
			for (int relationshipPosition = 0; relationshipPosition < relationshipManager.Count; relationshipPosition++)
			{
				var relationship = relationshipManager[relationshipPosition];
				// Unlike the reader, this also applies a label for ACBC relationships, so
				// whichever of the two ACBC label nodes a client returns is written to
				// AttributeLabel.
				string conditionalRelationshipLabelId = ExerciseNodeIds.GetConditionalRelationshipLabelId(exercise, relationshipPosition);
				if (studyTexts.ContainsKey(conditionalRelationshipLabelId))
				{
					relationship.AttributeLabel = studyTexts[conditionalRelationshipLabelId].Item2;
					studyTexts.Remove(conditionalRelationshipLabelId);
				}
				IntegerTuple attributeAndLevelPositions = null;
				string displayText = null;
				relationship.InitializeTextIterator(levelCounts);
				// Every combination is checked, including those with empty text that the reader
				// skipped; ids for those are simply absent from the dictionary.
				while (relationship.GetNextText(ref attributeAndLevelPositions, ref displayText))
				{
					var attributeAndLevelPositions2 = new List<AttributeAndLevelPosition>();
					for (int attributeIndex = 0; attributeIndex < attributeAndLevelPositions.Count; attributeIndex++)
					{
						int conditionalAttributeIndex = relationship.GetAttributeIndex(attributeIndex);
						// Same one-based to zero-based conversion as the reader, so the rebuilt id
						// equals the one sent out.
						int conditionalLevelIndex = attributeAndLevelPositions[attributeIndex] - 1;
						attributeAndLevelPositions2.Add(new AttributeAndLevelPosition(conditionalAttributeIndex, conditionalLevelIndex));
					}
					string id = ExerciseNodeIds.GetConditionalRelationshipDisplayId(exercise, relationshipPosition, attributeAndLevelPositions2);
					if (studyTexts.ContainsKey(id))
					{
						// SetConditionalText takes the original one-based tuple, not the converted
						// list used only to build the id.
						relationship.SetConditionalText(attributeAndLevelPositions, studyTexts[id].Item2);
						studyTexts.Remove(id);
					}
				}
				// Deal with the "BYO default text" if any...
				if (relationship is ConditionalDisplayAcbc acbcRelationship)
				{
					// Applied whatever DisplayInByo is set to, as long as the id is present.
					string byoDefaultTextId = AcbcNodeIds.GetInByoDefaultDisplayTextId(exercise, relationshipPosition);
					if (studyTexts.ContainsKey(byoDefaultTextId))
					{
						acbcRelationship.ByoDefaultText = studyTexts[byoDefaultTextId].Item2;
						studyTexts.Remove(byoDefaultTextId);
					}
				}
			}
		}

		#endregion

	}
}
