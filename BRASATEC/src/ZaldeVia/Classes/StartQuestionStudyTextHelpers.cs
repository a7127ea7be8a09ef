/*
 * Reads and writes the study texts of a StartQuestion. GetStudyTexts lazily yields the header 1,
 * header 2, footer and HTML head texts, the JavaScript text only when CallJavaScript is set, and
 * then the skip texts from QuestionStudyTextHelpers. SetStudyTexts goes the other way: it takes
 * each text whose node id matches one of those parts from a dictionary and passes whatever is left
 * on to the skip-text setter.
 */
using System.Collections.Generic;

using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Extension methods for this question type.
    /// </summary>
    public static class StartQuestionStudyTextHelpers
    {
        /// <summary>
        /// Gets all study texts (main and auxiliary) from this question.
        /// </summary>
        public static IEnumerable<StudyText> GetStudyTexts(StartQuestion startQuestion)
        {
            // Nothing runs until the sequence is enumerated, and callers receive texts in this
            // order.
            yield return QuestionStudyTextHelpers.GetHeader1(startQuestion, startQuestion.Header1Text);
            yield return QuestionStudyTextHelpers.GetHeader2(startQuestion, startQuestion.Header2Text);
            yield return QuestionStudyTextHelpers.GetFooter(startQuestion, startQuestion.FooterText);
            yield return QuestionStudyTextHelpers.GetHtmlHead(startQuestion, startQuestion.HtmlHead);
            if (startQuestion.CallJavaScript)
            {
                yield return QuestionStudyTextHelpers.GetJavaScript(startQuestion, startQuestion.JavaScript);
            }
            foreach (StudyText studyText in QuestionStudyTextHelpers.GetSkipStudyTexts(startQuestion))
            {
                yield return studyText;
            }
        }
        /// <summary>
        /// Sets variable study texts and studytexts in general for this question.
        /// </summary>
        public static void SetStudyTexts(StartQuestion startQuestion, IDictionary<string, (int Count, string StudyText)> studyTexts)
        {
            string strId;

            // Each matched entry is removed from the caller's dictionary once applied, so
            // SetSkipStudyTexts only sees unclaimed ids and the caller's dictionary shrinks; only
            // the StudyText part of each tuple is read.
            strId = QuestionNodeIds.GetHeader1Id(startQuestion);
            if (studyTexts.ContainsKey(strId))
            {
                startQuestion.Header1Text.Text = studyTexts[strId].StudyText;
                studyTexts.Remove(strId);
            }
            strId = QuestionNodeIds.GetHeader2Id(startQuestion);
            if (studyTexts.ContainsKey(strId))
            {
                startQuestion.Header2Text.Text = studyTexts[strId].StudyText;
                studyTexts.Remove(strId);
            }
            strId = QuestionNodeIds.GetFooterId(startQuestion);
            if (studyTexts.ContainsKey(strId))
            {
                startQuestion.FooterText.Text = studyTexts[strId].StudyText;
                studyTexts.Remove(strId);
            }
            strId = QuestionNodeIds.GetHtmlHeadId(startQuestion);
            if (studyTexts.ContainsKey(strId))
            {
                // HtmlHead and JavaScript are plain strings assigned directly, while the headers
                // and footer are objects whose Text is set.
                startQuestion.HtmlHead = studyTexts[strId].StudyText;
                studyTexts.Remove(strId);
            }
            strId = QuestionNodeIds.GetJavaScriptId(startQuestion);
            // Unlike GetStudyTexts, the JavaScript text is applied whenever its id is present,
            // whatever CallJavaScript holds.
            if (studyTexts.ContainsKey(strId))
            {
                startQuestion.JavaScript = studyTexts[strId].StudyText;
                studyTexts.Remove(strId);
            }
            QuestionStudyTextHelpers.SetSkipStudyTexts(startQuestion, studyTexts);
        }
    }
}
