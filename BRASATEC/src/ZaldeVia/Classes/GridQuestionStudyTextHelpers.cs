/*
 * Turns a grid question's editable texts into ProjectTextNode entries and writes edited values
 * back into the same question. GetStudyTexts is a lazy iterator that yields the page-level texts
 * first. It then yields a per-variable group chosen by each variable's concrete type and settings,
 * followed by the totals label, skip texts and JavaScript. SetStudyTexts walks the same structure
 * against a dictionary keyed by node id, copying each matching text into the model and removing
 * that key, so the skip helper only receives the remainder. Per-variable ids are built from each
 * variable's index in Variables, so reading and writing must see the same order.
 */
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes {
    /// <summary>
    /// Contains methods for getting and setting editable study texts for grid questions.
    /// </summary>
    public static class GridQuestionStudyTextHelpers {
        /// <summary>
        /// Gets a collection containing all the texts in the given grid question that should be editable.
        /// </summary>
        /// <param name="gridQuestion">The grid question from which to get texts.</param>
        /// <param name="getSkips">Whether to get skip texts or not.</param>
        /// <returns>A collection containing all the texts in the given grid question that should be editable.</returns>
        public static IEnumerable<ProjectTextNode> GetStudyTexts(GridQuestion gridQuestion, bool getSkips = true, bool getJavascript = true) {
            // General info.
            yield return QuestionStudyTextHelpers.GetHeader1(gridQuestion, gridQuestion.Header1Text);
            yield return QuestionStudyTextHelpers.GetHeader2(gridQuestion, gridQuestion.Header2Text);
            yield return QuestionStudyTextHelpers.GetFooter(gridQuestion, gridQuestion.FooterText);
            // The grid header, grid footer and corner label ids come from GridQuestionNodeIds
            // rather than the shared question helpers, and SetGeneralGridStudyTexts reads them
            // back with the same id functions, so any change to these ids has to be made on both
            // sides.
            yield return new ProjectTextNode(GridQuestionNodeIds.GetGridHeaderId(gridQuestion), gridQuestion.GridHeaderText.Text, true, SyntaxLanguage.Html);
            yield return new ProjectTextNode(GridQuestionNodeIds.GetGridFooterId(gridQuestion), gridQuestion.GridFooterText.Text, true, SyntaxLanguage.Html);
            yield return new ProjectTextNode(GridQuestionNodeIds.GetCornerLabelId(gridQuestion), gridQuestion.DiagLabelText.Text, true, SyntaxLanguage.Html);

            // HTML/JavaScript info.
            yield return QuestionStudyTextHelpers.GetHtmlHead(gridQuestion, gridQuestion.HtmlHead);

            // Grid variables.
            for (int variablePosition = 0; variablePosition < gridQuestion.Variables.Count; variablePosition++) {
                // Every per-variable id below is computed from variablePosition, and SetStudyTexts
                // recomputes it from the same index, so the position rather than the variable
                // object links a node to its variable.
                IGridVariable variable = gridQuestion.Variables[variablePosition];
                // Pattern matching on the concrete type picks which settings are exposed; a
                // variable matching none of the four cases still contributes the label and error
                // nodes that follow the switch.
                switch (variable) {
                    case GridVariableSelect selectVariable: // Select Grid
                        // Check limits are offered only for a checkbox variable with range
                        // verification. Example: CHECK with RANGE yields minimum, maximum, label
                        // and error, four nodes; COMBO yields dropdown default, label and error,
                        // three; CHECK with any other verification type yields just label and
                        // error.
                        if (selectVariable.SelectType == SelectQuestionInputType.CHECK
                            && selectVariable.CheckVerType == CheckVerificationType.RANGE) { // CHECK, range verification type
                            yield return new ProjectTextNode(GridQuestionNodeIds.GetMinimumChecksId(gridQuestion, variablePosition), selectVariable.MinChecks, false, SyntaxLanguage.Html);
                            yield return new ProjectTextNode(GridQuestionNodeIds.GetMaximumChecksId(gridQuestion, variablePosition), selectVariable.MaxChecks, false, SyntaxLanguage.Html);
                        } else if (selectVariable.SelectType == SelectQuestionInputType.COMBO) { // COMBOBOX
                            yield return new ProjectTextNode(GridQuestionNodeIds.GetDropdownDefaultId(gridQuestion, variablePosition), selectVariable.ComboDefaultText, true, SyntaxLanguage.Html);
                        }
                        break;

                    case GridVariableNumeric numericVariable: // Numeric Grid
                        yield return new ProjectTextNode(GridQuestionNodeIds.GetMinimumId(gridQuestion, variablePosition), numericVariable.MinValue, false, SyntaxLanguage.Html);
                        yield return new ProjectTextNode(GridQuestionNodeIds.GetMaximumId(gridQuestion, variablePosition), numericVariable.MaxValue, false, SyntaxLanguage.Html);
                        yield return new ProjectTextNode(GridQuestionNodeIds.GetDontKnowId(gridQuestion, variablePosition), numericVariable.NAValue, false, SyntaxLanguage.Html);
                        // GetInputBoxWidthId is also used by the constant-sum case; because a
                        // variable matches only one case, a given position yields that id at most
                        // once.
                        yield return new ProjectTextNode(GridQuestionNodeIds.GetInputBoxWidthId(gridQuestion, variablePosition), numericVariable.InputBoxWidth, false, SyntaxLanguage.Html);
                        break;

                    // Constant-sum variables expose the required total, the texts for amounts
                    // below and above it, and the input width, all without conditions.
                    case GridVariableConstantSum constantSumVariable: // Constant Sum Grid
                        yield return new ProjectTextNode(GridQuestionNodeIds.GetTotalId(gridQuestion, variablePosition), constantSumVariable.Total, false, SyntaxLanguage.Html);
                        yield return new ProjectTextNode(GridQuestionNodeIds.GetAmountBelowTotalId(gridQuestion, variablePosition), constantSumVariable.ErrorUnder, false, SyntaxLanguage.Html);
                        yield return new ProjectTextNode(GridQuestionNodeIds.GetAmountAboveTotalId(gridQuestion, variablePosition), constantSumVariable.ErrorOver, false, SyntaxLanguage.Html);
                        yield return new ProjectTextNode(GridQuestionNodeIds.GetInputBoxWidthId(gridQuestion, variablePosition), constantSumVariable.InputBoxWidth, false, SyntaxLanguage.Html);
                        break;

                    case GridVariableRanking rankingVariable: // Ranking Grid
                        // Item limits are offered only when RankAllItems is off. Example:
                        // RankAllItems false with a COMBO rank type gives minimum, maximum,
                        // dropdown default, label and error, five nodes; RankAllItems true with
                        // another rank type gives only label and error.
                        if (!rankingVariable.RankAllItems) {
                            yield return new ProjectTextNode(GridQuestionNodeIds.GetMinimumItemsId(gridQuestion, variablePosition), rankingVariable.MinRankNumItems, false, SyntaxLanguage.Html);
                            yield return new ProjectTextNode(GridQuestionNodeIds.GetMaximumItemsId(gridQuestion, variablePosition), rankingVariable.MaxRankNumItems, false, SyntaxLanguage.Html);
                        }
                        if (rankingVariable.RankType == RankingQuestionInputType.COMBO) {
                            // This reuses GetDropdownDefaultId from the select case, and
                            // SetRankingGridVariableStudyTexts reads the text back under that same
                            // id.
                            yield return new ProjectTextNode(GridQuestionNodeIds.GetDropdownDefaultId(gridQuestion, variablePosition), rankingVariable.ComboDefaultText, false, SyntaxLanguage.Html);
                        }
                        break;
                }

                // Input label and error.
                yield return new ProjectTextNode(GridQuestionNodeIds.GetInputLabelId(gridQuestion, variablePosition), variable.InputLabel, true, SyntaxLanguage.Html);
                // Label and error are emitted for every variable after any type-specific nodes,
                // and SetStudyTexts applies them outside its switch in the same way.
                yield return new ProjectTextNode(GridQuestionNodeIds.GetErrorId(gridQuestion, variablePosition), variable.ErrorString, true, SyntaxLanguage.Html);
            }

            // Totals
            if (gridQuestion.IncludeTotals) {
                // The totals label id comes from ConstantSumQuestionNodeIds, not
                // GridQuestionNodeIds; SetGeneralGridStudyTexts uses the same call to find it
                // again.
                yield return new ProjectTextNode(ConstantSumQuestionNodeIds.GetTotalLabelId(gridQuestion), gridQuestion.TotalsLabel, true, SyntaxLanguage.Html);
            }

            // Skip and JavaScript texts.
            if (getSkips) {
                // Skip texts are streamed through from the shared helper, so a caller can drop
                // them with getSkips and still get the rest of the sequence.
                foreach (ProjectTextNode skipStudyText in QuestionStudyTextHelpers.GetSkipStudyTexts(gridQuestion)) {
                    yield return skipStudyText;
                }
            }

            // JavaScript is yielded only when the question calls JavaScript and the caller asked
            // for it; the setter accepts the JavaScript id whenever it is present.
            if (gridQuestion.CallJavaScript && getJavascript) {
                yield return QuestionStudyTextHelpers.GetJavaScript(gridQuestion, gridQuestion.JavaScript);
            }
        }

        /// <summary>
        /// Takes in a grid question and edited text values and sets the values in the grid question.
        /// </summary>
        /// <param name="gridQuestion">The grid question to be edited.</param>
        /// <param name="studyTexts">A dictionary containing the updated texts.</param>
        public static void SetStudyTexts(GridQuestion gridQuestion, IDictionary<string, (int seperator, string text)> studyTexts) {
            // Sets the general grid data.
            SetGeneralGridStudyTexts(gridQuestion, studyTexts);

            // Sets the question's grid variables.
            for (int variablePosition = 0; variablePosition < gridQuestion.Variables.Count; variablePosition++) {
                IGridVariable variable = gridQuestion.Variables[variablePosition];
                // Each type-specific setter gets the same position GetStudyTexts used, so it
                // rebuilds matching ids. The setters do not repeat the getter's conditions, so any
                // matching id in the dictionary is applied, for example a minimum-checks entry for
                // a select variable that is not using range verification.
                switch (variable) {
                    case GridVariableSelect selectVariable:
                        SetSelectGridVariableStudyTexts(gridQuestion, selectVariable, variablePosition, studyTexts);
                        break;

                    case GridVariableNumeric numericVariable:
                        SetNumericGridVariableStudyTexts(gridQuestion, numericVariable, variablePosition, studyTexts);
                        break;

                    case GridVariableConstantSum constantSumVariable:
                        SetConstantSumGridVariableStudyTexts(gridQuestion, constantSumVariable, variablePosition, studyTexts);
                        break;

                    case GridVariableRanking rankingVariable:
                        SetRankingGridVariableStudyTexts(gridQuestion, rankingVariable, variablePosition, studyTexts);
                        break;
                }

                // Set input label and error.
                string inputLabelId = GridQuestionNodeIds.GetInputLabelId(gridQuestion, variablePosition);
                // Only the text element of the tuple is read. An id missing from the dictionary
                // leaves the property unchanged, and a used entry is removed so that only
                // unconsumed keys reach SetSkipStudyTexts at the end.
                if (studyTexts.ContainsKey(inputLabelId)) {
                    variable.InputLabel = studyTexts[inputLabelId].text;
                    studyTexts.Remove(inputLabelId);
                }
                string errorId = GridQuestionNodeIds.GetErrorId(gridQuestion, variablePosition);
                if (studyTexts.ContainsKey(errorId)) {
                    variable.ErrorString = studyTexts[errorId].text;
                    studyTexts.Remove(errorId);
                }
            }

            // Sets the question's HTML head collateral and javascript.
            string htmlHeadId = QuestionNodeIds.GetHtmlHeadId(gridQuestion);
            // HTML head and JavaScript ids come from QuestionNodeIds, the same functions used for
            // these texts in other question kinds.
            if (studyTexts.ContainsKey(htmlHeadId)) {
                gridQuestion.HtmlHead = studyTexts[htmlHeadId].text;
                studyTexts.Remove(htmlHeadId);
            }

            string javaScriptId = QuestionNodeIds.GetJavaScriptId(gridQuestion);
            if (studyTexts.ContainsKey(javaScriptId)) {
                gridQuestion.JavaScript = studyTexts[javaScriptId].text;
                studyTexts.Remove(javaScriptId);
            }

            // Sets the question's skip control texts.
            QuestionStudyTextHelpers.SetSkipStudyTexts(gridQuestion, studyTexts);
        }

        // Helper methods.

        private static void SetGeneralGridStudyTexts(GridQuestion gridQuestion, IDictionary<string, (int seperator, string text)> studyTexts) {
            // Header and footer ids come from QuestionNodeIds, while the grid-specific ones come
            // from GridQuestionNodeIds, matching the calls in GetStudyTexts.
            string header1Id = QuestionNodeIds.GetHeader1Id(gridQuestion);
            if (studyTexts.ContainsKey(header1Id)) {
                // The header, footer and grid texts receive the edit through their Text property,
                // while TotalsLabel further down is assigned directly.
                gridQuestion.Header1Text.Text = studyTexts[header1Id].text;
                studyTexts.Remove(header1Id);
            }
            string header2Id = QuestionNodeIds.GetHeader2Id(gridQuestion);
            if (studyTexts.ContainsKey(header2Id)) {
                gridQuestion.Header2Text.Text = studyTexts[header2Id].text;
                studyTexts.Remove(header2Id);
            }
            string footerId = QuestionNodeIds.GetFooterId(gridQuestion);
            if (studyTexts.ContainsKey(footerId)) {
                gridQuestion.FooterText.Text = studyTexts[footerId].text;
                studyTexts.Remove(footerId);
            }
            string gridHeaderId = GridQuestionNodeIds.GetGridHeaderId(gridQuestion);
            if (studyTexts.ContainsKey(gridHeaderId)) {
                gridQuestion.GridHeaderText.Text = studyTexts[gridHeaderId].text;
                studyTexts.Remove(gridHeaderId);
            }
            string gridFooterId = GridQuestionNodeIds.GetGridFooterId(gridQuestion);
            if (studyTexts.ContainsKey(gridFooterId)) {
                gridQuestion.GridFooterText.Text = studyTexts[gridFooterId].text;
                studyTexts.Remove(gridFooterId);
            }
            string cornerLabelId = GridQuestionNodeIds.GetCornerLabelId(gridQuestion);
            if (studyTexts.ContainsKey(cornerLabelId)) {
                gridQuestion.DiagLabelText.Text = studyTexts[cornerLabelId].text;
                studyTexts.Remove(cornerLabelId);
            }
            // The totals label is written whenever its id is present, independent of
            // IncludeTotals, which only controls whether GetStudyTexts offers it.
            string totalLabelId = ConstantSumQuestionNodeIds.GetTotalLabelId(gridQuestion);
            if (studyTexts.ContainsKey(totalLabelId)) {
                gridQuestion.TotalsLabel = studyTexts[totalLabelId].text;
                studyTexts.Remove(totalLabelId);
            }
        }

        /// <summary>
        /// Applies the select variable's check limits and dropdown default. All three ids are tried
        /// regardless of SelectType or CheckVerType.
        /// </summary>
        private static void SetSelectGridVariableStudyTexts(GridQuestion gridQuestion, GridVariableSelect selectVariable, int variablePosition, 
            IDictionary<string, (int seperator, string text)> studyTexts) {
            string minimumChecksId = GridQuestionNodeIds.GetMinimumChecksId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(minimumChecksId)) {
                selectVariable.MinChecks = studyTexts[minimumChecksId].text;
                studyTexts.Remove(minimumChecksId);
            }
            string maximumChecksId = GridQuestionNodeIds.GetMaximumChecksId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(maximumChecksId)) {
                selectVariable.MaxChecks = studyTexts[maximumChecksId].text;
                studyTexts.Remove(maximumChecksId);
            }
            // The ranking setter uses this same id function, but only one setter runs for a given
            // position because the caller's switch picks a single case.
            string comboDefaultTextId = GridQuestionNodeIds.GetDropdownDefaultId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(comboDefaultTextId)) {
                selectVariable.ComboDefaultText = studyTexts[comboDefaultTextId].text;
                studyTexts.Remove(comboDefaultTextId);
            }
        }

        /// <summary>
        /// Copies back the four numeric settings that GetStudyTexts always emits for numeric
        /// variables, each only if its id is present.
        /// </summary>
        private static void SetNumericGridVariableStudyTexts(GridQuestion gridQuestion, GridVariableNumeric numericVariable, int variablePosition, 
            IDictionary<string, (int seperator, string text)> studyTexts) {
            string minimumId = GridQuestionNodeIds.GetMinimumId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(minimumId)) {
                numericVariable.MinValue = studyTexts[minimumId].text;
                studyTexts.Remove(minimumId);
            }
            string maximumId = GridQuestionNodeIds.GetMaximumId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(maximumId)) {
                numericVariable.MaxValue = studyTexts[maximumId].text;
                studyTexts.Remove(maximumId);
            }
            string dontKnowId = GridQuestionNodeIds.GetDontKnowId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(dontKnowId)) {
                numericVariable.NAValue = studyTexts[dontKnowId].text;
                studyTexts.Remove(dontKnowId);
            }
            // The constant-sum setter builds its input width id with this same function; the
            // caller's switch ensures only one of them handles a given position.
            string inputBoxWidthId = GridQuestionNodeIds.GetInputBoxWidthId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(inputBoxWidthId)) {
                numericVariable.InputBoxWidth = studyTexts[inputBoxWidthId].text;
                studyTexts.Remove(inputBoxWidthId);
            }
        }

        /// <summary>
        /// Mirrors the constant-sum branch of GetStudyTexts: total, below-total and above-total
        /// texts, and input width, each applied and removed only if present.
        /// </summary>
        private static void SetConstantSumGridVariableStudyTexts(GridQuestion gridQuestion, GridVariableConstantSum constantSumVariable, int variablePosition, 
            IDictionary<string, (int seperator, string text)> studyTexts) {
            string totalId = GridQuestionNodeIds.GetTotalId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(totalId)) {
                constantSumVariable.Total = studyTexts[totalId].text;
                studyTexts.Remove(totalId);
            }
            string errorUnderId = GridQuestionNodeIds.GetAmountBelowTotalId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(errorUnderId)) {
                constantSumVariable.ErrorUnder = studyTexts[errorUnderId].text;
                studyTexts.Remove(errorUnderId);
            }
            string errorOverId = GridQuestionNodeIds.GetAmountAboveTotalId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(errorOverId)) {
                constantSumVariable.ErrorOver = studyTexts[errorOverId].text;
                studyTexts.Remove(errorOverId);
            }
            string inputBoxWidthId = GridQuestionNodeIds.GetInputBoxWidthId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(inputBoxWidthId)) {
                constantSumVariable.InputBoxWidth = studyTexts[inputBoxWidthId].text;
                studyTexts.Remove(inputBoxWidthId);
            }
        }

        /// <summary>
        /// Unlike GetStudyTexts, this does not check RankAllItems or RankType, so the item limits
        /// and dropdown default are written whenever their ids appear.
        /// </summary>
        private static void SetRankingGridVariableStudyTexts(GridQuestion gridQuestion, GridVariableRanking rankingVariable, int variablePosition, 
            IDictionary<string, (int seperator, string text)> studyTexts) {
            string minItemsId = GridQuestionNodeIds.GetMinimumItemsId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(minItemsId)) {
                rankingVariable.MinRankNumItems = studyTexts[minItemsId].text;
                studyTexts.Remove(minItemsId);
            }
            string maxItemsId = GridQuestionNodeIds.GetMaximumItemsId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(maxItemsId)) {
                rankingVariable.MaxRankNumItems = studyTexts[maxItemsId].text;
                studyTexts.Remove(maxItemsId);
            }
            string comboDefaultTextId = GridQuestionNodeIds.GetDropdownDefaultId(gridQuestion, variablePosition);
            if (studyTexts.ContainsKey(comboDefaultTextId)) {
                rankingVariable.ComboDefaultText = studyTexts[comboDefaultTextId].text;
                studyTexts.Remove(comboDefaultTextId);
            }
        }
    }
}
