/*
 * Converts a text question's texts to id-keyed nodes and back. GetStudyTexts lazily yields the two
 * headers, body, footer and HTML head, then the skip texts if getSkips is set, then the JavaScript
 * node. SetStudyTexts looks up the same ids, writes each match into the question and removes the
 * entry. It finally hands the remaining dictionary to QuestionStudyTextHelpers.SetSkipStudyTexts.
 */
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class TextQuestionStudyTextHelpers
    {
        /// <summary>
        /// Both flags default to true; SpellCheckerStudyTextVisitor passes false for each to leave
        /// skip and script texts out.
        /// </summary>
        public static IEnumerable<ProjectTextNode> GetStudyTexts(
            TextQuestion textQuestion,
            bool getSkips = true,
            bool getJavascript = true)
        {
            yield return QuestionStudyTextHelpers.GetHeader1(
                textQuestion,
                textQuestion.Header1Text);
            yield return QuestionStudyTextHelpers.GetHeader2(
                textQuestion,
                textQuestion.Header2Text);
            yield return QuestionStudyTextHelpers.GetBody(
                textQuestion,
                textQuestion.QuestionText);
            yield return QuestionStudyTextHelpers.GetFooter(
                textQuestion,
                textQuestion.FooterText);
            yield return QuestionStudyTextHelpers.GetHtmlHead(
                textQuestion,
                textQuestion.HtmlHead);

            if (getSkips)
            {
                foreach (var textNode in
                    QuestionStudyTextHelpers.GetSkipStudyTexts(textQuestion))
                {
                    yield return textNode;
                }
            }

            // The script node needs both conditions. Example: CallJavaScript true with
            // getJavascript false gives no script node, and so does CallJavaScript false with
            // getJavascript true.
            if (textQuestion.CallJavaScript && getJavascript)
            {
                yield return
                    QuestionStudyTextHelpers.GetJavaScript(
                        textQuestion,
                        textQuestion.JavaScript);
            }
        }

        public static void SetStudyTexts(
            TextQuestion textQuestion,
            IDictionary<string, (int, string)> studyTexts)
        {
            var header1Id = QuestionNodeIds.GetHeader1Id(textQuestion);
            if (studyTexts.ContainsKey(header1Id))
            {
                var value = studyTexts[header1Id].Item2;
                // Writes into the existing header object's Text, so Header1Text must be non-null;
                // the same holds for the header, body and footer blocks below.
                textQuestion.Header1Text.Text = value;
                studyTexts.Remove(header1Id);
            }
            
            var header2Id = QuestionNodeIds.GetHeader2Id(textQuestion);
            if (studyTexts.ContainsKey(header2Id))
            {
                var value = studyTexts[header2Id].Item2;
                textQuestion.Header2Text.Text = value;
                studyTexts.Remove(header2Id);
            }
            
            var bodyId = QuestionNodeIds.GetBodyId(textQuestion);
            if (studyTexts.ContainsKey(bodyId))
            {
                var value = studyTexts[bodyId].Item2;
                textQuestion.QuestionText.Text = value;
                studyTexts.Remove(bodyId);
            }
            
            var footerId = QuestionNodeIds.GetFooterId(textQuestion);
            if (studyTexts.ContainsKey(footerId))
            {
                var value = studyTexts[footerId].Item2;
                textQuestion.FooterText.Text = value;
                studyTexts.Remove(footerId);
            }
            
            var htmlHeadId = QuestionNodeIds.GetHtmlHeadId(textQuestion);
            if (studyTexts.ContainsKey(htmlHeadId))
            {
                var value = studyTexts[htmlHeadId].Item2;
                textQuestion.HtmlHead = value;
                studyTexts.Remove(htmlHeadId);
            }
            
            var javaScriptId = QuestionNodeIds.GetJavaScriptId(textQuestion);
            // The script is restored if present without checking CallJavaScript, and that flag is
            // not changed here.
            if (studyTexts.ContainsKey(javaScriptId))
            {
                var value = studyTexts[javaScriptId].Item2;
                textQuestion.JavaScript = value;
                studyTexts.Remove(javaScriptId);
            }
            
            // Skips run last, against the entries that remain after the question's own ids have
            // been removed.
            QuestionStudyTextHelpers.SetSkipStudyTexts(
                textQuestion,
                studyTexts);
        }
    }
}
