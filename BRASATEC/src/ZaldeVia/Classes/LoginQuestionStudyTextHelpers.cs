using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes {
    /// <summary>
    /// Contains methods for getting and setting editable study texts for login questions.
    /// </summary>
    public static class LoginQuestionStudyTextHelpers {
        /// <summary>
        /// Gets a collection containing all the texts in the given login question that should be editable.
        /// </summary>
        /// <param name="loginQuestion">The login question from which to get texts.</param>
        /// <param name="getSkips">Whether to get skip texts or not.</param>
        /// <returns>A collection containing all the texts in the given login question that should be editable.</returns>
        public static IEnumerable<ProjectTextNode> GetStudyTexts(LoginQuestion loginQuestion, bool getSkips = true, bool getJavascript = true) {
            // This question's texts.
            yield return QuestionStudyTextHelpers.GetHeader1(loginQuestion, loginQuestion.Header1Text);
            // Login questions offer no question text, error or limits, only headers, footer, HTML
            // head, skips and JavaScript.
            yield return QuestionStudyTextHelpers.GetHeader2(loginQuestion, loginQuestion.Header2Text);
            yield return QuestionStudyTextHelpers.GetFooter(loginQuestion, loginQuestion.FooterText);
            yield return QuestionStudyTextHelpers.GetHtmlHead(loginQuestion, loginQuestion.HtmlHead);

            // Skip and JavaScript texts.
            if (getSkips) {
                foreach (ProjectTextNode skipStudyText in QuestionStudyTextHelpers.GetSkipStudyTexts(loginQuestion)) {
                    yield return skipStudyText;
                }
            }
            if (loginQuestion.CallJavaScript && getJavascript) {
                yield return QuestionStudyTextHelpers.GetJavaScript(loginQuestion, loginQuestion.JavaScript);
            }
        }

        /// <summary>
        /// Takes in a login question and edited text values and sets the values in the login question.
        /// </summary>
        /// <param name="loginQuestion">The login question to be edited.</param>
        /// <param name="studyTexts">A dictionary containing the updated texts.</param>
        public static void SetStudyTexts(LoginQuestion loginQuestion, IDictionary<string, (int seperator, string text)> studyTexts) {
            // Sets this question's texts.
            string header1Id = QuestionNodeIds.GetHeader1Id(loginQuestion);
            // Same read-and-remove pattern as the other helpers: absent ids keep their value and
            // consumed entries are removed from the caller's dictionary.
            if (studyTexts.ContainsKey(header1Id)) {
                loginQuestion.Header1Text.Text = studyTexts[header1Id].text;
                studyTexts.Remove(header1Id);
            }
            string header2Id = QuestionNodeIds.GetHeader2Id(loginQuestion);
            if (studyTexts.ContainsKey(header2Id)) {
                loginQuestion.Header2Text.Text = studyTexts[header2Id].text;
                studyTexts.Remove(header2Id);
            }
            string footerId = QuestionNodeIds.GetFooterId(loginQuestion);
            if (studyTexts.ContainsKey(footerId)) {
                loginQuestion.FooterText.Text = studyTexts[footerId].text;
                studyTexts.Remove(footerId);
            }
            string htmlHeadId = QuestionNodeIds.GetHtmlHeadId(loginQuestion);
            if (studyTexts.ContainsKey(htmlHeadId)) {
                loginQuestion.HtmlHead = studyTexts[htmlHeadId].text;
                studyTexts.Remove(htmlHeadId);
            }
            // Written back whenever the id is present, even if CallJavaScript is false.
            string javaScriptId = QuestionNodeIds.GetJavaScriptId(loginQuestion);
            if (studyTexts.ContainsKey(javaScriptId)) {
                loginQuestion.JavaScript = studyTexts[javaScriptId].text;
                studyTexts.Remove(javaScriptId);
            }

            // Sets the question's skip control texts.
            QuestionStudyTextHelpers.SetSkipStudyTexts(loginQuestion, studyTexts);
        }
    }
}
