using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes {
    /// <summary>
    /// Contains methods for getting and setting editable study texts for numeric questions.
    /// </summary>
    public static class NumericQuestionStudyTextHelpers {
        /// <summary>
        /// Gets a collection containing all the texts in the given numeric question that should be editable.
        /// </summary>
        /// <param name="numericQuestion">The numeric question from which to get texts.</param>
        /// <param name="getSkips">Whether to get skip texts or not.</param>
        /// <returns>A collection containing all the texts in the given numeric question that should be editable.</returns>
        public static IEnumerable<ProjectTextNode> GetStudyTexts(NumericQuestion numericQuestion, bool getSkips = true, bool getJavascript = true) {
            // General info.
            yield return QuestionStudyTextHelpers.GetHeader1(numericQuestion, numericQuestion.Header1Text);
            // Numeric question texts are yielded in a fixed order that sets the editor layout; the
            // error text sits between the "don't know" value and the box width.
            yield return QuestionStudyTextHelpers.GetHeader2(numericQuestion, numericQuestion.Header2Text);
            yield return QuestionStudyTextHelpers.GetQuestionText(numericQuestion, numericQuestion.QuestionText);
            yield return QuestionStudyTextHelpers.GetFooter(numericQuestion, numericQuestion.FooterText);
            // Minimum, maximum, "don't know" and box width are yielded with the flag false, unlike
            // the HTML texts around them.
            yield return new ProjectTextNode(NumericQuestionNodeIds.GetMinimumId(numericQuestion), numericQuestion.MinValue, false, SyntaxLanguage.Html);
            yield return new ProjectTextNode(NumericQuestionNodeIds.GetMaximumId(numericQuestion), numericQuestion.MaxValue, false, SyntaxLanguage.Html);
            yield return new ProjectTextNode(NumericQuestionNodeIds.GetDontKnowId(numericQuestion), numericQuestion.NAValue, false, SyntaxLanguage.Html);
            yield return QuestionStudyTextHelpers.GetError(numericQuestion, numericQuestion.ErrorString);
            yield return new ProjectTextNode(NumericQuestionNodeIds.GetInputBoxWidthId(numericQuestion), numericQuestion.InputBoxWidth, false, SyntaxLanguage.Html);

            // HTML/JavaScript info.
            yield return QuestionStudyTextHelpers.GetHtmlHead(numericQuestion, numericQuestion.HtmlHead);

            // Skip and JavaScript texts.
            if (getSkips) {
                foreach (ProjectTextNode skipStudyText in QuestionStudyTextHelpers.GetSkipStudyTexts(numericQuestion)) {
                    yield return skipStudyText;
                }
            }
            // JavaScript is offered only when the question calls it and the caller asked for it,
            // but SetStudyTexts writes it back whenever its id is present.
            if (numericQuestion.CallJavaScript && getJavascript) {
                yield return QuestionStudyTextHelpers.GetJavaScript(numericQuestion, numericQuestion.JavaScript);
            }
        }

        /// <summary>
        /// Takes in a numeric question and edited text values and sets the values in the numeric question.
        /// </summary>
        /// <param name="numericQuestion">The numeric question to be edited.</param>
        /// <param name="studyTexts">A dictionary containing the updated texts.</param>
        public static void SetStudyTexts(NumericQuestion numericQuestion, IDictionary<string, (int seperator, string text)> studyTexts) {
            // Sets the question's info.
            string header1Id = QuestionNodeIds.GetHeader1Id(numericQuestion);
            // Absent ids leave values unchanged, and consumed entries are removed so that
            // SetSkipStudyTexts sees only the rest.
            if (studyTexts.ContainsKey(header1Id)) {
                numericQuestion.Header1Text.Text = studyTexts[header1Id].text;
                studyTexts.Remove(header1Id);
            }
            string header2Id = QuestionNodeIds.GetHeader2Id(numericQuestion);
            if (studyTexts.ContainsKey(header2Id)) {
                numericQuestion.Header2Text.Text = studyTexts[header2Id].text;
                studyTexts.Remove(header2Id);
            }
            string questionTextId = QuestionNodeIds.GetQuestionTextId(numericQuestion);
            if (studyTexts.ContainsKey(questionTextId)) {
                numericQuestion.QuestionText.Text = studyTexts[questionTextId].text;
                studyTexts.Remove(questionTextId);
            }
            string footerId = QuestionNodeIds.GetFooterId(numericQuestion);
            if (studyTexts.ContainsKey(footerId)) {
                numericQuestion.FooterText.Text = studyTexts[footerId].text;
                studyTexts.Remove(footerId);
            }
            string minValueId = NumericQuestionNodeIds.GetMinimumId(numericQuestion);
            if (studyTexts.ContainsKey(minValueId)) {
                numericQuestion.MinValue = studyTexts[minValueId].text;
                studyTexts.Remove(minValueId);
            }
            string maxValueId = NumericQuestionNodeIds.GetMaximumId(numericQuestion);
            if (studyTexts.ContainsKey(maxValueId)) {
                numericQuestion.MaxValue = studyTexts[maxValueId].text;
                studyTexts.Remove(maxValueId);
            }
            string naValueId = NumericQuestionNodeIds.GetDontKnowId(numericQuestion);
            if (studyTexts.ContainsKey(naValueId)) {
                numericQuestion.NAValue = studyTexts[naValueId].text;
                studyTexts.Remove(naValueId);
            }
            string errorId = QuestionNodeIds.GetErrorId(numericQuestion);
            if (studyTexts.ContainsKey(errorId)) {
                numericQuestion.ErrorString = studyTexts[errorId].text;
                studyTexts.Remove(errorId);
            }
            string inputBoxWidthId = NumericQuestionNodeIds.GetInputBoxWidthId(numericQuestion);
            if (studyTexts.ContainsKey(inputBoxWidthId)) {
                numericQuestion.InputBoxWidth = studyTexts[inputBoxWidthId].text;
                studyTexts.Remove(inputBoxWidthId);
            }

            // Sets the question's HTML head collateral and javascript.
            string htmlHeadId = QuestionNodeIds.GetHtmlHeadId(numericQuestion);
            if (studyTexts.ContainsKey(htmlHeadId)) {
                numericQuestion.HtmlHead = studyTexts[htmlHeadId].text;
                studyTexts.Remove(htmlHeadId);
            }

            // Written back regardless of CallJavaScript if the id is present.
            string javaScriptId = QuestionNodeIds.GetJavaScriptId(numericQuestion);
            if (studyTexts.ContainsKey(javaScriptId)) {
                numericQuestion.JavaScript = studyTexts[javaScriptId].text;
                studyTexts.Remove(javaScriptId);
            }

            // Sets the question's skip control texts.
            QuestionStudyTextHelpers.SetSkipStudyTexts(numericQuestion, studyTexts);
        }
    }
}
