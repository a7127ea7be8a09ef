/*
 * Responder for HTTP respondents in which the control-level hooks for radio buttons, checkboxes,
 * combo boxes, typed values and sliders do nothing, so no on-page controls are touched. Stop
 * questions throw DataGeneratorResponderStopException carrying the question name. CVA questions
 * are answered the same way as radio conjoint questions.
 */
using System.Xml.Linq;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class DataGeneratorRestResponder : DataGeneratorResponder
    {
        public DataGeneratorRestResponder(
            ILighthouseProject lighthouseProject,
            IPerlToolsApiProvider perlToolsApiProvider,
            int portNumber)
            : base(lighthouseProject, perlToolsApiProvider, portNumber)
        {
        }

        /// <summary>
        /// Intentionally empty, like the other control hooks below.
        /// </summary>
        protected override void ClickRadioCheckBox(string strName, string strValue)
        {
        }

        protected override void ClickRadioCheckBoxGrid(string strName)
        {
        }

        protected override void ClickCbcTask(string strName, string strValue)
        {
        }

        protected override void ChooseComboBox(string strName, string strValue)
        {
        }

        protected override void TypeValueAttribute(string strName, string strValue)
        {
        }

        protected override void SetValueAttribute(string strName, string strValue)
        {
        }

        protected override void MoveSlider(string strName, string strValue, XElement oSemDiffQuest)
        {
        }

        protected override void HandleStopQuestion(string strQuestionName)
        {
            // Throwing unwinds out of the answering code at this question, carrying its name.
            throw new DataGeneratorResponderStopException(strQuestionName);
        }

        protected override void AnswerCVAQuestion(XElement oCVAQuest)
        {
            // CVA questions reuse the radio conjoint answering path.
            AnswerRadioConjointQuestion(oCVAQuest);
        }
    }
}
