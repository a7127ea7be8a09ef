/*
 * Exposes a quota question's cell logic and cell comments, plus its skips, as id-keyed text nodes,
 * and writes edited texts back. Cell ids come from the cell object through QuotaQuestionNodeIds;
 * the index i only walks the list. Skip handling goes to QuestionStudyTextHelpers in both
 * directions.
 */
namespace BRASATEC.ZaldeVia.Classes;

public static class QuotaQuestionStudyTextHelpers
{
    public static IEnumerable<ProjectTextNode> GetStudyTexts(QuotaQuestion quotaQuestion, bool getSkips = true)
    {
        for (var i = 0; i < quotaQuestion.QuotaCells.Count; i++)
        {
            var quotaCell = quotaQuestion.QuotaCells[i];

            // A cell marked AlwaysQualify yields only its comment node; every other cell yields
            // its logic node followed by its comment.
            if (!quotaCell.AlwaysQualify)
            {
                var logicId = QuotaQuestionNodeIds.GetCellLogicId(quotaQuestion, quotaCell);
                yield return new ProjectTextNode(logicId, quotaCell.Logic, supportsBranding: false,
                    syntaxLanguage: SyntaxLanguage.CalvaVel);
            }

            var commentId = QuotaQuestionNodeIds.GetCellCommentId(quotaQuestion, quotaCell);
            yield return new ProjectTextNode(commentId, quotaCell.Comment, supportsBranding: false,
                syntaxLanguage: SyntaxLanguage.None);
        }

        if (getSkips)
        {
            foreach (var studyText in QuestionStudyTextHelpers.GetSkipStudyTexts(quotaQuestion))
            {
                yield return studyText;
            }
        }
    }

    /// <summary>
    /// Cells are matched first and each used entry is removed, so the skip handler receives only
    /// what is left. A logic entry is applied even to an AlwaysQualify cell.
    /// </summary>
    public static void SetStudyTexts(
        QuotaQuestion quotaQuestion,
        IDictionary<string, (int order, string studyText)> studyTexts)
    {
        for (var i = 0; i < quotaQuestion.QuotaCells.Count; i++)
        {
            var quotaCell = quotaQuestion.QuotaCells[i];

            var logicId = QuotaQuestionNodeIds.GetCellLogicId(quotaQuestion, quotaCell);
            if (studyTexts.ContainsKey(logicId))
            {
                quotaCell.Logic = studyTexts[logicId].studyText;
                studyTexts.Remove(logicId);
            }

            var commentId = QuotaQuestionNodeIds.GetCellCommentId(quotaQuestion, quotaCell);
            if (studyTexts.ContainsKey(commentId))
            {
                quotaCell.Comment = studyTexts[commentId].studyText;
                studyTexts.Remove(commentId);
            }
        }

        QuestionStudyTextHelpers.SetSkipStudyTexts(quotaQuestion, studyTexts);
    }
}
