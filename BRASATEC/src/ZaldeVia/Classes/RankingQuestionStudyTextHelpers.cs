/*
 * Turns a ranking question into a flat, ordered sequence of editable text entries, and writes
 * edited entries back onto the question. GetStudyTexts always emits the common question texts
 * first, then the entries its RankType calls for, then skip texts and JavaScript. SetStudyTexts
 * looks up each id and consumes matching keys from the caller's dictionary. Before handing the
 * rest to the shared skip setter, it uses the same RankingQuestionNodeIds and QuestionNodeIds
 * helpers that built the ids. Both methods depend on those id helpers giving the same id for the
 * same question, or an edited entry will not find its field.
 */
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Which ranking entries are offered depends on RankType; the setter applies any of them that are
/// present, whatever the type.
/// </summary>
public static class RankingQuestionStudyTextHelpers
{
    /// <summary>
    /// The body is an iterator, so nothing runs until the caller enumerates, and question fields
    /// are read at that moment rather than at the call. Passing false for getSkips or getJavascript
    /// drops those tail entries only.
    /// </summary>
    public static IEnumerable<ProjectTextNode> GetStudyTexts(
        RankingQuestion rankingQuestion,
        bool getSkips = true,
        bool getJavascript = true)
    {
        // These six entries are yielded for every rank type, in this order, each built by the
        // shared helper from the matching field.
        yield return QuestionStudyTextHelpers.GetHeader1(rankingQuestion, rankingQuestion.Header1Text);
        yield return QuestionStudyTextHelpers.GetHeader2(rankingQuestion, rankingQuestion.Header2Text);
        yield return QuestionStudyTextHelpers.GetQuestionText(rankingQuestion, rankingQuestion.QuestionText);
        yield return QuestionStudyTextHelpers.GetFooter(rankingQuestion, rankingQuestion.FooterText);
        yield return QuestionStudyTextHelpers.GetError(rankingQuestion, rankingQuestion.ErrorString);
        yield return QuestionStudyTextHelpers.GetHtmlHead(rankingQuestion, rankingQuestion.HtmlHead);

        // The partial-items count only matters for the three drag-and-drop types and only when not
        // all items must be ranked.
        if (rankingQuestion.RankType == RankingQuestionInputType.DRAG_AND_DROP_CONTAINER
            || rankingQuestion.RankType == RankingQuestionInputType.DRAG_AND_DROP_HORIZONTAL
            || rankingQuestion.RankType == RankingQuestionInputType.DRAG_AND_DROP_VERTICAL)
        {
            // The drag-and-drop layouts use their own DragAndDropRankAllItems flag, separate from
            // the RankAllItems flag checked for numeric and combo input below.
            if (!rankingQuestion.DragAndDropRankAllItems)
            {
                var id = RankingQuestionNodeIds.GetRankPartialItemsId(rankingQuestion);
                // The count is handed over as the stored text, with branding turned off like the
                // other count entries.
                yield return new ProjectTextNode(id, rankingQuestion.DragAndDropRankPartialItemsCount,
                    supportsBranding: false);
            }
        }

        // The three side labels are offered only for the container layout.
        if (rankingQuestion.RankType == RankingQuestionInputType.DRAG_AND_DROP_CONTAINER)
        {
            {
                var id = RankingQuestionNodeIds.GetLeftSideLabelId(rankingQuestion);
                // Each side label entry takes the Text of its label object; the three ids come
                // from separate helpers so each label is addressed on its own.
                yield return new ProjectTextNode(id, rankingQuestion.DragAndDropLeftSideLabel.Text);
            }

            {
                var id = RankingQuestionNodeIds.GetRightSideTopLabelId(rankingQuestion);
                yield return new ProjectTextNode(id, rankingQuestion.DragAndDropRightSideTopLabel.Text);
            }

            {
                var id = RankingQuestionNodeIds.GetRightSideBottomLabelId(rankingQuestion);
                yield return new ProjectTextNode(id, rankingQuestion.DragAndDropRightSideBottomLabel.Text);
            }
        }

        // Minimum and maximum item counts apply to numeric and combo input when not ranking all
        // items. They are passed as text, without branding.
        if (rankingQuestion.RankType == RankingQuestionInputType.NUMERIC
            || rankingQuestion.RankType == RankingQuestionInputType.COMBO)
        {
            // Example: RankType COMBO with RankAllItems false yields the six common entries, the
            // minimum and maximum, then the dropdown default, nine in all before skips. With
            // RankAllItems true, COMBO yields seven.
            if (!rankingQuestion.RankAllItems)
            {
                var minItemsId = RankingQuestionNodeIds.GetRankMinimumItemsId(rankingQuestion);
                yield return new ProjectTextNode(minItemsId, rankingQuestion.MinRankNumItems,
                    supportsBranding: false);

                var maxItemsId = RankingQuestionNodeIds.GetRankMaximumItemsId(rankingQuestion);
                yield return new ProjectTextNode(maxItemsId, rankingQuestion.MaxRankNumItems,
                    supportsBranding: false);
            }
        }

        // Only combo input has a dropdown default.
        if (rankingQuestion.RankType == RankingQuestionInputType.COMBO)
        {
            yield return QuestionStudyTextHelpers.GetDropdownDefault(rankingQuestion,
                rankingQuestion.ComboDefaultText);
        }

        // Skip entries come after every type-specific entry, so callers that rely on order see
        // them near the end.
        if (getSkips)
        {
            foreach (var studyText in QuestionStudyTextHelpers.GetSkipStudyTexts(rankingQuestion))
            {
                yield return studyText;
            }
        }

        // Both the question's CallJavaScript switch and the caller's getJavascript argument must
        // be true for the script entry to appear.
        if (rankingQuestion.CallJavaScript && getJavascript)
        {
            yield return QuestionStudyTextHelpers.GetJavaScript(rankingQuestion, rankingQuestion.JavaScript);
        }
    }

    /// <summary>
    /// Every known id is checked in turn and removed once applied, so leftover keys are passed on
    /// to the skip setter last. Count fields receive the edited text as given.
    /// </summary>
    public static void SetStudyTexts(RankingQuestion rankingQuestion,
        IDictionary<string, (int order, string studyText)> studyTexts)
    {
        // The caller's dictionary is changed in place: each matched key is removed. The order part
        // of each tuple is not read here; only studyText is applied.
        var header1Id = QuestionNodeIds.GetHeader1Id(rankingQuestion);
        if (studyTexts.ContainsKey(header1Id))
        {
            rankingQuestion.Header1Text.Text = studyTexts[header1Id].studyText;
            studyTexts.Remove(header1Id);
        }

        var header2Id = QuestionNodeIds.GetHeader2Id(rankingQuestion);
        if (studyTexts.ContainsKey(header2Id))
        {
            rankingQuestion.Header2Text.Text = studyTexts[header2Id].studyText;
            studyTexts.Remove(header2Id);
        }

        var questionTextId = QuestionNodeIds.GetQuestionTextId(rankingQuestion);
        if (studyTexts.ContainsKey(questionTextId))
        {
            rankingQuestion.QuestionText.Text = studyTexts[questionTextId].studyText;
            studyTexts.Remove(questionTextId);
        }

        var footerId = QuestionNodeIds.GetFooterId(rankingQuestion);
        if (studyTexts.ContainsKey(footerId))
        {
            rankingQuestion.FooterText.Text = studyTexts[footerId].studyText;
            studyTexts.Remove(footerId);
        }

        // The label entries write to the Text of the existing label objects, unlike the count and
        // default fields below, which are replaced as plain values.
        var leftSideLabelId = RankingQuestionNodeIds.GetLeftSideLabelId(rankingQuestion);
        if (studyTexts.ContainsKey(leftSideLabelId))
        {
            rankingQuestion.DragAndDropLeftSideLabel.Text = studyTexts[leftSideLabelId].studyText;
            studyTexts.Remove(leftSideLabelId);
        }

        var rightSideTopLabelId = RankingQuestionNodeIds.GetRightSideTopLabelId(rankingQuestion);
        if (studyTexts.ContainsKey(rightSideTopLabelId))
        {
            rankingQuestion.DragAndDropRightSideTopLabel.Text = studyTexts[rightSideTopLabelId].studyText;
            studyTexts.Remove(rightSideTopLabelId);
        }

        var rightSideBottomLabelId = RankingQuestionNodeIds.GetRightSideBottomLabelId(rankingQuestion);
        if (studyTexts.ContainsKey(rightSideBottomLabelId))
        {
            rankingQuestion.DragAndDropRightSideBottomLabel.Text = studyTexts[rightSideBottomLabelId].studyText;
            studyTexts.Remove(rightSideBottomLabelId);
        }

        // The minimum and maximum are checked separately, so an edit that carries only one of them
        // leaves the other field as it was.
        var minItemsId = RankingQuestionNodeIds.GetRankMinimumItemsId(rankingQuestion);
        if (studyTexts.ContainsKey(minItemsId))
        {
            rankingQuestion.MinRankNumItems = studyTexts[minItemsId].studyText;
            studyTexts.Remove(minItemsId);
        }

        var maxItemsId = RankingQuestionNodeIds.GetRankMaximumItemsId(rankingQuestion);
        if (studyTexts.ContainsKey(maxItemsId))
        {
            rankingQuestion.MaxRankNumItems = studyTexts[maxItemsId].studyText;
            studyTexts.Remove(maxItemsId);
        }

        var partialItemsId = RankingQuestionNodeIds.GetRankPartialItemsId(rankingQuestion);
        if (studyTexts.ContainsKey(partialItemsId))
        {
            rankingQuestion.DragAndDropRankPartialItemsCount = studyTexts[partialItemsId].studyText;
            studyTexts.Remove(partialItemsId);
        }

        var dropdownDefaultId = QuestionNodeIds.GetDropdownDefaultId(rankingQuestion);
        if (studyTexts.ContainsKey(dropdownDefaultId))
        {
            rankingQuestion.ComboDefaultText = studyTexts[dropdownDefaultId].studyText;
            studyTexts.Remove(dropdownDefaultId);
        }

        var errorId = QuestionNodeIds.GetErrorId(rankingQuestion);
        if (studyTexts.ContainsKey(errorId))
        {
            rankingQuestion.ErrorString = studyTexts[errorId].studyText;
            studyTexts.Remove(errorId);
        }

        var htmlHeadId = QuestionNodeIds.GetHtmlHeadId(rankingQuestion);
        if (studyTexts.ContainsKey(htmlHeadId))
        {
            rankingQuestion.HtmlHead = studyTexts[htmlHeadId].studyText;
            studyTexts.Remove(htmlHeadId);
        }

        // The script is written back whenever its id is present, even if CallJavaScript is false,
        // though the getter offers it only when that switch is on.
        var javaScriptId = QuestionNodeIds.GetJavaScriptId(rankingQuestion);
        if (studyTexts.ContainsKey(javaScriptId))
        {
            rankingQuestion.JavaScript = studyTexts[javaScriptId].studyText;
            studyTexts.Remove(javaScriptId);
        }

        // By this point every id this method knows has been removed, so the skip setter receives
        // only the remaining keys, including any that match none of the ids above.
        QuestionStudyTextHelpers.SetSkipStudyTexts(rankingQuestion, studyTexts);
    }
}
