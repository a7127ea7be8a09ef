/*
 * Exposes survey access texts as text nodes and writes edited texts back. These are respondent
 * identifier display labels and the comments on merged fields and link variables. Ids are built
 * from the item index alone, with no part taken from the manager, so both directions rely on each
 * collection keeping its order and length between reading and setting. The collections are walked
 * in turn: identifiers first, then merged fields, then link variables.
 */
namespace BRASATEC.ZaldeVia.Classes;

[Obsolete("Get rid of these")]
public static class SurveyAccessStudyTextHelpers
{
    public static IEnumerable<ProjectTextNode> GetStudyTexts(SurveyAccessManager surveyAccessManager)
    {
        // Example: with 2 identifiers, 1 merged field and no link variables, this yields 3 nodes,
        // the two labels and then the one comment.
        for (var i = 0; i < surveyAccessManager.RespondentIdentifiers.Count; i++)
        {
            var respondentIdentifierId = SurveyAccessNodeIds.GetRespondentIdentifierLabelId(i);
            var respondentIdentifierLabel = surveyAccessManager.RespondentIdentifiers[i].DisplayLabel;
            // Identifier labels pass no branding or syntax arguments, while both comment kinds set
            // supportsBranding to false and no syntax language.
            yield return new ProjectTextNode(respondentIdentifierId, respondentIdentifierLabel);
        }

        for (var i = 0; i < surveyAccessManager.MergedFields.Count; i++)
        {
            var mergedFieldId = SurveyAccessNodeIds.GetMergedFieldCommentId(i);
            var mergedFieldComment = surveyAccessManager.MergedFields[i].Comment;
            yield return new ProjectTextNode(mergedFieldId, mergedFieldComment, supportsBranding: false,
                syntaxLanguage: SyntaxLanguage.None);
        }

        for (var i = 0; i < surveyAccessManager.LinkVariables.Count; i++)
        {
            var linkVariableId = SurveyAccessNodeIds.GetLinkVariableCommentId(i);
            var linkVariableComment = surveyAccessManager.LinkVariables[i].Comment;
            yield return new ProjectTextNode(linkVariableId, linkVariableComment, supportsBranding: false,
                syntaxLanguage: SyntaxLanguage.None);
        }
    }

    /// <summary>
    /// Each applied entry is removed; entries for indexes past a collection's Count stay in the
    /// dictionary for the caller.
    /// </summary>
    public static void SetStudyTexts(
        SurveyAccessManager surveyAccessManager,
        IDictionary<string, (int order, string studyText)> studyTexts)
    {
        for (var i = 0; i < surveyAccessManager.RespondentIdentifiers.Count; i++)
        {
            var respondentIdentifierId = SurveyAccessNodeIds.GetRespondentIdentifierLabelId(i);
            if (studyTexts.ContainsKey(respondentIdentifierId))
            {
                surveyAccessManager.RespondentIdentifiers[i].DisplayLabel =
                    studyTexts[respondentIdentifierId].studyText;
                studyTexts.Remove(respondentIdentifierId);
            }
        }

        for (var i = 0; i < surveyAccessManager.MergedFields.Count; i++)
        {
            var mergedFieldId = SurveyAccessNodeIds.GetMergedFieldCommentId(i);
            if (studyTexts.ContainsKey(mergedFieldId))
            {
                surveyAccessManager.MergedFields[i].Comment = studyTexts[mergedFieldId].studyText;
                studyTexts.Remove(mergedFieldId);
            }
        }

        for (var i = 0; i < surveyAccessManager.LinkVariables.Count; i++)
        {
            var linkVariable = surveyAccessManager.LinkVariables[i];

            var linkVariableId = SurveyAccessNodeIds.GetLinkVariableCommentId(i);
            if (studyTexts.ContainsKey(linkVariableId))
            {
                linkVariable.Comment = studyTexts[linkVariableId].studyText;
                studyTexts.Remove(linkVariableId);
            }
        }
    }
}
