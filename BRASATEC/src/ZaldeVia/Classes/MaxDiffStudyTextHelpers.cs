/*
 * Exposes a MaxDiff exercise's editable texts as ProjectTextNode entries and writes edited values
 * back. GetStudyTexts lazily yields headers, footer and the best, worst and items-header labels.
 * It yields the indirect-scaling texts only when UseIndirectScaling is set, and ends with the
 * error text. The three response option labels live in IndirectResponses as pairs keyed by the
 * response option enum's integer value, and both helpers locate them by that key. SetStudyTexts
 * copies each matching dictionary entry into the exercise and removes it, without checking
 * UseIndirectScaling.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes {
    /// <summary>
    /// Contains methods for getting and setting editable study texts for max diff exercises.
    /// </summary>
    public static class MaxDiffStudyTextHelpers {
        /// <summary>
        /// Gets a collection containing all the texts in the given MaxDiff exercise that should be editable.
        /// </summary>
        /// <param name="maxDiffExercise">The MaxDiff exercise from which to get texts.</param>
        /// <returns>A collection containing all the texts in the given MaxDiff exercise that should be editable.</returns>
        public static IEnumerable<ProjectTextNode> GetStudyTexts(MaxDiffExercise maxDiffExercise) {
            // This MaxDiff exercise's texts.
            yield return ExerciseStudyTextHelpers.GetHeader1(maxDiffExercise, maxDiffExercise.Header1Text);
            // Header, footer and error go through ExerciseStudyTextHelpers and their ids through
            // ExerciseNodeIds, whereas the labels below use MaxDiffNodeIds; the setter uses the
            // same sources.
            yield return ExerciseStudyTextHelpers.GetHeader2(maxDiffExercise, maxDiffExercise.Header2Text);
            yield return ExerciseStudyTextHelpers.GetFooter(maxDiffExercise, maxDiffExercise.FooterText);
            yield return new ProjectTextNode(MaxDiffNodeIds.GetBestLabelId(maxDiffExercise), maxDiffExercise.BestText.Text, true, SyntaxLanguage.Html);
            yield return new ProjectTextNode(MaxDiffNodeIds.GetWorstLabelId(maxDiffExercise), maxDiffExercise.WorstText.Text, true, SyntaxLanguage.Html);
            yield return new ProjectTextNode(MaxDiffNodeIds.GetItemsHeaderLabelId(maxDiffExercise), maxDiffExercise.ItemsHeaderText.Text, true, SyntaxLanguage.Html);

            // Indirect scaling texts.
            if (maxDiffExercise.UseIndirectScaling) {
                // "Indirect question" text.
                yield return new ProjectTextNode(MaxDiffNodeIds.GetDualResponseTextId(maxDiffExercise), maxDiffExercise.IndirectQuestionText.Text, true, SyntaxLanguage.Html);

                // Response options's texts.
                yield return GetMaxDiffResponseOptionStudyText(maxDiffExercise, MaxDiffNodeIds.MaxDiffResponseOption.NoneResponseOption);
                // The three options are emitted in the order none, some, all. Each one is looked
                // up separately by its own key.
                yield return GetMaxDiffResponseOptionStudyText(maxDiffExercise, MaxDiffNodeIds.MaxDiffResponseOption.SomeResponseOption);
                yield return GetMaxDiffResponseOptionStudyText(maxDiffExercise, MaxDiffNodeIds.MaxDiffResponseOption.AllResponseOption);
            }

            // Error text.
            yield return ExerciseStudyTextHelpers.GetError(maxDiffExercise, maxDiffExercise.ErrorText);
        }

        /// <summary>
        /// Looks up one response option's label by comparing each pair's Key with the enum value
        /// cast to int. A pair with that key must exist, because FindIndex returns -1 when none
        /// matches and -1 is not a valid index into IndirectResponses.
        /// </summary>
        private static ProjectTextNode GetMaxDiffResponseOptionStudyText(MaxDiffExercise maxDiffExercise, MaxDiffNodeIds.MaxDiffResponseOption responseOption) {
            string responseOptionId = MaxDiffNodeIds.GetMaxDiffResponseOptionId(maxDiffExercise, responseOption);
            int index = maxDiffExercise.IndirectResponses.FindIndex(pair => pair.Key == (int)responseOption);
            string responseOptionValue = maxDiffExercise.IndirectResponses[index].Value;
            return new ProjectTextNode(responseOptionId, responseOptionValue, true, SyntaxLanguage.Html);
        }

        /// <summary>
        /// Takes in a MaxDiff exercise and edited text values and sets the values in the MaxDiff exercise.
        /// </summary>
        /// <param name="maxDiffExercise">The MaxDiff exercise to be edited.</param>
        /// <param name="studyTexts">A dictionary containing the updated texts.</param>
        public static void SetStudyTexts(MaxDiffExercise maxDiffExercise, IDictionary<string, (int seperator, string text)> studyTexts) {
            // Sets this MaxDiff exercise's texts.
            string header1Id = ExerciseNodeIds.GetHeader1Id(maxDiffExercise);
            if (studyTexts.ContainsKey(header1Id)) {
                maxDiffExercise.Header1Text.Text = studyTexts[header1Id].text;
                studyTexts.Remove(header1Id);
            }
            string header2Id = ExerciseNodeIds.GetHeader2Id(maxDiffExercise);
            if (studyTexts.ContainsKey(header2Id)) {
                maxDiffExercise.Header2Text.Text = studyTexts[header2Id].text;
                studyTexts.Remove(header2Id);
            }
            string footerId = ExerciseNodeIds.GetFooterId(maxDiffExercise);
            if (studyTexts.ContainsKey(footerId)) {
                maxDiffExercise.FooterText.Text = studyTexts[footerId].text;
                studyTexts.Remove(footerId);
            }
            string bestLabelId = MaxDiffNodeIds.GetBestLabelId(maxDiffExercise);
            if (studyTexts.ContainsKey(bestLabelId)) {
                maxDiffExercise.BestText.Text = studyTexts[bestLabelId].text;
                studyTexts.Remove(bestLabelId);
            }
            string worstLabelId = MaxDiffNodeIds.GetWorstLabelId(maxDiffExercise);
            if (studyTexts.ContainsKey(worstLabelId)) {
                maxDiffExercise.WorstText.Text = studyTexts[worstLabelId].text;
                studyTexts.Remove(worstLabelId);
            }
            string itemsHeaderLabelId = MaxDiffNodeIds.GetItemsHeaderLabelId(maxDiffExercise);
            if (studyTexts.ContainsKey(itemsHeaderLabelId)) {
                maxDiffExercise.ItemsHeaderText.Text = studyTexts[itemsHeaderLabelId].text;
                studyTexts.Remove(itemsHeaderLabelId);
            }

            // Indirect scaling texts.
            string dualResponseTextId = MaxDiffNodeIds.GetDualResponseTextId(maxDiffExercise);
            // The indirect question and response options are applied whenever their ids are
            // present, even if UseIndirectScaling is off.
            if (studyTexts.ContainsKey(dualResponseTextId)) {
                maxDiffExercise.IndirectQuestionText.Text = studyTexts[dualResponseTextId].text;
                studyTexts.Remove(dualResponseTextId);
            }
            SetMaxDiffResponseOptionStudyText(maxDiffExercise, MaxDiffNodeIds.MaxDiffResponseOption.NoneResponseOption, studyTexts);
            SetMaxDiffResponseOptionStudyText(maxDiffExercise, MaxDiffNodeIds.MaxDiffResponseOption.SomeResponseOption, studyTexts);
            SetMaxDiffResponseOptionStudyText(maxDiffExercise, MaxDiffNodeIds.MaxDiffResponseOption.AllResponseOption, studyTexts);

            // Error text.
            string errorId = ExerciseNodeIds.GetErrorId(maxDiffExercise);
            // ErrorText is assigned as a whole value, unlike the header and label texts above,
            // which take the edit on their Text property.
            if (studyTexts.ContainsKey(errorId)) {
                maxDiffExercise.ErrorText = studyTexts[errorId].text;
                studyTexts.Remove(errorId);
            }
        }

        /// <summary>
        /// FindIndex runs even when no edit exists for this option. The index is only used, and
        /// must then be valid, when the dictionary holds this option's id.
        /// </summary>
        private static void SetMaxDiffResponseOptionStudyText(MaxDiffExercise maxDiffExercise, MaxDiffNodeIds.MaxDiffResponseOption responseOption, IDictionary<string, (int seperator, string text)> studyTexts) {
            string responseOptionId = MaxDiffNodeIds.GetMaxDiffResponseOptionId(maxDiffExercise, responseOption);
            int responseOptionKey = (int)responseOption;
            int index = maxDiffExercise.IndirectResponses.FindIndex(pair => pair.Key == responseOptionKey);
            if (studyTexts.ContainsKey(responseOptionId)) {
                // The pair is rebuilt with the same key and the new text and stored at the same
                // index, because a KeyValuePair's Value cannot be assigned in place. This keeps
                // IndirectResponses' order and other entries unchanged.
                maxDiffExercise.IndirectResponses[index] = new KeyValuePair<int, string>(responseOptionKey, studyTexts[responseOptionId].text);
                studyTexts.Remove(responseOptionId);
            }
        }
    }
}
