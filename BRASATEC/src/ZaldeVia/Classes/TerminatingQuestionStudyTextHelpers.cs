/*
 * Converts a termination question's texts to id-keyed nodes and back. GetStudyTexts lazily yields
 * the two headers, body, footer and HTML head through QuestionStudyTextHelpers, then the redirect
 * URL only when a redirect method is set, then the skip texts when getSkips is true. SetStudyTexts
 * looks up the same ids, writes each match into the question and removes it from the shared
 * dictionary. It then passes whatever is left to QuestionStudyTextHelpers.SetSkipStudyTexts.
 */
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class TerminatingQuestionStudyTextHelpers
    {
        /// <summary>
        /// getSkips defaults to true; SpellCheckerStudyTextVisitor passes false to leave the skip
        /// texts out.
        /// </summary>
        public static IEnumerable<ProjectTextNode> GetStudyTexts(
            TerminationQuestion terminatingQuestion,
            bool getSkips = true)
        {
            yield return QuestionStudyTextHelpers.GetHeader1(
                terminatingQuestion,
                terminatingQuestion.Header1Text);
            yield return QuestionStudyTextHelpers.GetHeader2(
                terminatingQuestion,
                terminatingQuestion.Header2Text);
            yield return QuestionStudyTextHelpers.GetBody(
                terminatingQuestion,
                terminatingQuestion.QuestionText);
            yield return QuestionStudyTextHelpers.GetFooter(
                terminatingQuestion,
                terminatingQuestion.FooterText);
            yield return QuestionStudyTextHelpers.GetHtmlHead(
                terminatingQuestion,
                terminatingQuestion.HtmlHead);

            // The URL node exists only when a redirect is configured. Example: with DoNotRedirect
            // and getSkips false, exactly five nodes come out.
            if (terminatingQuestion.RedirectMethod != Desktop.Data.Lighthouse.Core.TerminationRedirectMethod.DoNotRedirect)
            {
                yield return new ProjectTextNode(
                    TerminatingQuestionNodeIds.GetUrlId(
                        terminatingQuestion),
                    terminatingQuestion.RedirectUrl,
                    false,
                    SyntaxLanguage.Html);
            }

            if (getSkips)
            {
                foreach (var textNode in
                    QuestionStudyTextHelpers.GetSkipStudyTexts(
                        terminatingQuestion))
                {
                    yield return textNode;
                }
            }
        }

        public static void SetStudyTexts(
            TerminationQuestion terminatingQuestion,
            IDictionary<string, (int, string)> studyTexts)
        {
            var header1Id = QuestionNodeIds.GetHeader1Id(
                terminatingQuestion);
            if (studyTexts.ContainsKey(header1Id))
            {
                var value = studyTexts[header1Id].Item2;
                // Header, body and footer values go into the Text of the existing text objects, so
                // those must be non-null; HtmlHead and RedirectUrl are assigned directly.
                terminatingQuestion.Header1Text.Text = value;
                studyTexts.Remove(header1Id);
            }
            
            var header2Id = QuestionNodeIds.GetHeader2Id(
                terminatingQuestion);
            if (studyTexts.ContainsKey(header2Id))
            {
                var value = studyTexts[header2Id].Item2;
                terminatingQuestion.Header2Text.Text = value;
                studyTexts.Remove(header2Id);
            }
            
            var bodyId = QuestionNodeIds.GetBodyId(
                terminatingQuestion);
            if (studyTexts.ContainsKey(bodyId))
            {
                var value = studyTexts[bodyId].Item2;
                terminatingQuestion.QuestionText.Text = value;
                studyTexts.Remove(bodyId);
            }
            
            var footerId = QuestionNodeIds.GetFooterId(
                terminatingQuestion);
            if (studyTexts.ContainsKey(footerId))
            {
                var value = studyTexts[footerId].Item2;
                terminatingQuestion.FooterText.Text = value;
                studyTexts.Remove(footerId);
            }
            
            var redirectUrlId =
                TerminatingQuestionNodeIds.GetUrlId(terminatingQuestion);
            // The URL is written if present, whatever RedirectMethod is; this method never changes
            // the method.
            if (studyTexts.ContainsKey(redirectUrlId))
            {
                var value = studyTexts[redirectUrlId].Item2;
                terminatingQuestion.RedirectUrl = value;
                studyTexts.Remove(redirectUrlId);
            }
            
            var htmlHeadId = QuestionNodeIds.GetHtmlHeadId(
                terminatingQuestion);
            if (studyTexts.ContainsKey(htmlHeadId))
            {
                var value = studyTexts[htmlHeadId].Item2;
                terminatingQuestion.HtmlHead = value;
                studyTexts.Remove(htmlHeadId);
            }
            
            // Skips run last, against the entries that remain after the question's own ids have
            // been removed.
            QuestionStudyTextHelpers.SetSkipStudyTexts(
                terminatingQuestion,
                studyTexts);
        }
    }
}
