/*
 * Answers a survey through a browser respondent by turning the base responder's answer actions
 * into element clicks, input value changes and small jQuery functions injected into the live page.
 * ProcessEvents and HandleVariableEvents run between answering steps. They wait on the
 * respondent's Pause handle, then either use up a page or variable step or sleep for Delay. If
 * NextUrl or the raw page changed meanwhile, they give back the used step and throw a reload or
 * restart exception. Most control helpers turn dots and commas into hyphens before using a name as
 * an element id. UpdateStatus is hooked to ResponderAction so each before-event pushes a status
 * line.
 */
using static BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms.DataGeneratorBrowserForm;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Responder whose Respondent is always treated as a DataGeneratorBrowserRespondent; every page
    /// action goes through that cast in BrowserRespondent.
    /// </summary>
    public class DataGeneratorBrowserResponder : DataGeneratorResponder
    {


        public DataGeneratorBrowserResponder(ILighthouseProject lighthouseProject, IPerlToolsApiProvider perlToolsApiProvider, int portNumber)
            : base(lighthouseProject, perlToolsApiProvider, portNumber)
        {
            // Every responder event from the base class reaches UpdateStatus, which writes status
            // text only for the before-events.
            ResponderAction += UpdateStatus;
        }

        public override void ProcessEvents()
        {
            // Both values are read before the wait and the sleep, so any navigation or page change
            // that happens during the pause or delay is caught by the checks below.
            string strPreviousUrl = Respondent.NextUrl;
            string strPreviousWebPage = BrowserRespondent.RawWebPage;
            //Block answering process if we are paused (stopped)...
            BrowserRespondent.Pause.WaitOne();

            bool boolSleep = true;
            bool boolPaged = false;
            bool boolVariable = false;

            // Page steps win over variable steps, so a pending variable step is not used up while
            // page steps remain.
            if (BrowserRespondent.PageSteps > 0)
            {
                BrowserRespondent.PageSteps--;
                if (BrowserRespondent.PageSteps == 0)
                {
                    // Once the last step is used, Pause is reset so the next call blocks at
                    // WaitOne. For example, PageSteps 1 becomes 0 here, this call runs without
                    // sleeping, and the following call stops.
                    BrowserRespondent.Pause.Reset();
                }
                boolSleep = false;
                boolPaged = true;
            }
            else if (BrowserRespondent.VariableSteps > 0)
            {
                BrowserRespondent.VariableSteps--;
                if (BrowserRespondent.VariableSteps == 0)
                {
                    BrowserRespondent.Pause.Reset();
                }
                boolSleep = false;
                boolVariable = true;
            }

            //Sleep if not stepping
            if (boolSleep)
            {
                // The delay is counted in units of 150 ms: Delay 2 waits 300 ms and Delay 0 does
                // not wait. Stepping calls skip this so each step responds at once.
                Thread.Sleep(150 * BrowserRespondent.Delay);
            }


            try
            {
                // The URL check comes first, so a navigation is reported as a reload even when the
                // page content also differs.
                if (strPreviousUrl != Respondent.NextUrl)
                {
                    throw new DataGeneratorRespondentReloadPageException();
                }

                if (!ComparePages(strPreviousWebPage, BrowserRespondent.RawWebPage))
                {
                    throw new DataGeneratorRestartAnsweringPageException();
                }
            }
            catch (DataGeneratorRespondentReloadPageException)
            {
                // The step this call used is given back and Pause is set. The restarted answering
                // can then run through the same step again instead of losing it or blocking.
                if (boolPaged)
                {
                    BrowserRespondent.PageSteps++;
                    BrowserRespondent.Pause.Set();
                }
                else if (boolVariable)
                {
                    BrowserRespondent.VariableSteps++;
                    BrowserRespondent.Pause.Set();
                }

                //rethrow exception
                throw;
            }
            catch (DataGeneratorRestartAnsweringPageException)
            {
                // Same restore as the reload case, so a restart also leaves the step count as it
                // was before this call.
                if (boolPaged)
                {
                    BrowserRespondent.PageSteps++;
                    BrowserRespondent.Pause.Set();
                }
                else if (boolVariable)
                {
                    BrowserRespondent.VariableSteps++;
                    BrowserRespondent.Pause.Set();
                }

                //rethrow exception
                throw;
            }
        }

        /// <summary>
        /// Variable-level version of ProcessEvents. It never uses up a page step, so during page
        /// stepping with VariableSteps at 0 it only sleeps by Delay before the page checks.
        /// </summary>
        public override void HandleVariableEvents()
        {
            string strPreviousUrl = Respondent.NextUrl;
            string strPreviousWebPage = BrowserRespondent.RawWebPage;
            //Block answering process if we are paused (stopped)...
            BrowserRespondent.Pause.WaitOne();

            bool boolSleep = true;
            bool boolVariable = false;

            // A variable step used here is not given back one for one on restart; see the comment
            // in the catch blocks.
            if (BrowserRespondent.VariableSteps > 0)
            {
                BrowserRespondent.VariableSteps--;
                if (BrowserRespondent.VariableSteps == 0)
                {
                    BrowserRespondent.Pause.Reset();
                }
                boolSleep = false;
                boolVariable = true;
            }

            //Sleep if not stepping
            if (boolSleep)
            {
                Thread.Sleep(150 * BrowserRespondent.Delay);
            }


            try
            {
                if (strPreviousUrl != Respondent.NextUrl)
                {
                    throw new DataGeneratorRespondentReloadPageException();
                }

                if (!ComparePages(strPreviousWebPage, BrowserRespondent.RawWebPage))
                {
                    throw new DataGeneratorRestartAnsweringPageException();
                }
            }
            catch (DataGeneratorRespondentReloadPageException)
            {
                // The counter gets 2 here, not 1. That returns the step this call used plus one
                // more. Without variable stepping, a page step is added instead, but only while
                // page stepping. In all cases Pause is set, so answering runs on after the restart.
                if (boolVariable)
                {
                    BrowserRespondent.VariableSteps += 2;
                }
                else if (BrowserRespondent.PageSteps > 0)
                {
                    BrowserRespondent.PageSteps++;
                }
                BrowserRespondent.Pause.Set();
                //rethrow exception
                throw;
            }
            catch (DataGeneratorRestartAnsweringPageException)
            {
                if (boolVariable)
                {
                    BrowserRespondent.VariableSteps += 2;
                }
                else if (BrowserRespondent.PageSteps > 0)
                {
                    BrowserRespondent.PageSteps++;
                }
                BrowserRespondent.Pause.Set();
                //rethrow exception
                throw;
            }
        }

        /// <summary>
        /// The element id is the raw name, an underscore and the value with dots and commas turned
        /// into hyphens. Name "Q1" with value "2.5" gives "Q1_2-5". When the current page has a div
        /// with id "Q1_2-5_graphical", that styled control is clicked instead.
        /// </summary>
        protected override void ClickRadioCheckBox(string strName, string strValue)
        {
            string elementName = strName + "_" + strValue.Replace('.', '-').Replace(',', '-');
            // The lookup runs against CurrentPage, the respondent's parsed page document, not the
            // live browser DOM.
            if (Respondent.CurrentPage.SelectSingleNode("//div[@id=\"" + elementName + "_graphical\"]") != null)
            {
                elementName += "_graphical";
            }

            BrowserRespondent.ClickElement(elementName);
        }

        /// <summary>
        /// Grid variant: the name already holds the full element id, so the whole string is
        /// normalised and the same "_graphical" check applies.
        /// </summary>
        protected override void ClickRadioCheckBoxGrid(string strName)
        {
            strName = strName.Replace('.', '-').Replace(',', '-');
            if (Respondent.CurrentPage.SelectSingleNode("//div[@id=\"" + strName + "_graphical\"]") != null)
            {
                strName += "_graphical";
            }

            BrowserRespondent.ClickElement(strName);
        }

        /// <summary>
        /// Neither name nor value is normalised here. Name "T" with value "2" clicks the element
        /// "T_2" after the hidden input named "T" was clicked.
        /// </summary>
        protected override void ClickCbcTask(string strName, string strValue)
        {
            //First we will click the hidden input.
            //This will "prepare" the task to be answered, for instance it will
            //run the rendering process for pictures and such
            JavascriptClickButton(strName);

            //Then we will click on the element with the chosen task
            string strElementName = strName + "_" + strValue;
            BrowserRespondent.ClickElement(strElementName);
        }

        /// <summary>
        /// A combo box is answered like a text input: the value is set and keyup handlers are
        /// fired.
        /// </summary>
        protected override void ChooseComboBox(string strName, string strValue)
        {
            SetValueAttribute(strName, strValue);
        }

        /// <summary>
        /// Sets the input value only. Unlike SetValueAttribute, it fires no keyup, so page scripts
        /// that listen for typing do not run.
        /// </summary>
        protected override void TypeValueAttribute(string strName, string strValue)
        {
            strName = strName.Replace('.', '-').Replace(',', '-');
            BrowserRespondent.SetInputValue(strName, strValue);
        }

        protected override void SetValueAttribute(string strName, string strValue)
        {
            strName = strName.Replace('.', '-').Replace(',', '-');
            BrowserRespondent.SetInputValue(strName, strValue);
            // Firing keyup after the value is set lets page handlers bound to typing react to the
            // new value.
            JavascriptKeyup(strName);
        }

        /// <summary>
        /// Builds a page function named after the slider id, injects it, then calls it. The
        /// function maps the chosen value to a handle position using the slider's option list and
        /// anchor points, then sets both the control and its input.
        /// </summary>
        protected override void MoveSlider(string strName, string strValue, XElement oSemDiffQuest)
        {
            strName = strName.Replace('.', '-').Replace(',', '-');
            XElement xeOptions = oSemDiffQuest.Element("options");
            XElement xeAnchorPointsProperty = oSemDiffQuest.Element("name");
            XElement xeHandlePosition = oSemDiffQuest.Element("handleposition");
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("function {0}_autoanswer() ", strName);
            sb.Append("{\n");
            sb.AppendFormat("var SliderContainer = jQuery(\"#{0}\");\n", strName);
            sb.Append("var SliderControl = jQuery(SliderContainer).find(\".slider_control\");\n");
            sb.Append("var SliderInput = jQuery(SliderContainer).find(\"input\");\n");
            // The options text goes into the brackets as it is, so it must already be a JavaScript
            // list; "1,2,3" becomes [1,2,3].
            sb.AppendFormat("var ItemValuesArray = [{0}];\n", xeOptions.Value);
            // On a scale marked flip_scale the option order is reversed so that positions match
            // the flipped display.
            sb.Append("if (SliderControl.hasClass(\"flip_scale\"))\n");
            sb.Append("{\n");
            sb.Append("ItemValuesArray.reverse();\n");
            sb.Append("}\n");
            sb.AppendFormat("var AnchorPoints = BRASATEC_FindAnchorSliderPoints(\"{0}\", ItemValuesArray);\n", xeAnchorPointsProperty.Value);
            // strValue is inserted without quotes, so the script reads it as a number literal,
            // while handleposition goes in as a quoted string.
            sb.AppendFormat("var intPosValue = BRASATEC_FindSliderPosition({0}, AnchorPoints, 0, SliderContainer);\n", strValue);
            sb.AppendFormat("BRASATEC_SetSliderValue(SliderControl, SliderInput, {0}, intPosValue, \"{1}\");\n", strValue, xeHandlePosition.Value);
            sb.Append("}");

            // The function has to be injected before ExecJs can call it by name. Injecting again
            // for the same slider redefines <name>_autoanswer.
            BrowserRespondent.InjectJs(sb.ToString());
            BrowserRespondent.ExecJs(strName + "_autoanswer");
        }

        /// <summary>
        /// Reaching the configured StopQuestion ends the run by throwing the stop exception. Any
        /// other question name passed here asks the respondent to pause instead.
        /// </summary>
        protected override void HandleStopQuestion(string strQuestionName)
        {
            if (strQuestionName == StopQuestion)
            {
                throw new DataGeneratorResponderStopException(StopQuestion);
            }
            else
            {
                BrowserRespondent.TriggerPause();
            }
        }


        /// <summary>
        /// The other-specify field id is name_index_other, normalised. Name "Q5" with index "3"
        /// gives "Q5_3_other". The base answer runs only when the live page has that element;
        /// otherwise the call does nothing.
        /// </summary>
        protected override void AnswerOtherSpecify(XElement oQuest, string strIndex)
        {
            string strQuestionSuffix = oQuest.Element("name").Value + @"_" + strIndex + @"_other";
            strQuestionSuffix = strQuestionSuffix.Replace('.', '-').Replace(',', '-');
            if (BrowserRespondent.FindElement(strQuestionSuffix) != null)
            {
                //Answer Other Specify question
                base.AnswerOtherSpecify(oQuest, strIndex);
            }
        }

        private DataGeneratorBrowserRespondent BrowserRespondent
        {
            get
            {
                // Direct cast: a Respondent of another type throws InvalidCastException, and a
                // null Respondent gives null.
                return (DataGeneratorBrowserRespondent)Respondent;
            }
        }

        /// <summary>
        /// The label comes from e.Name if set, else the question's name element, else an empty
        /// string, and LoopSuffix is appended. Question "Q7" with suffix "_2" shows "Respondent #4
        /// answering Q7_2" for respondent 4.
        /// </summary>
        private void UpdateStatus(DataGeneratorResponderEventArgs e)
        {
            // Without a respondent there is nowhere to show status, and BrowserRespondent would be
            // null.
            if (Respondent == null)
                return;

            //<name xml:space="preserve">RNUM</name>
            XElement xeName = null;
            if (e.Question != null)
            {
                xeName = e.Question.Element("name");
            }
            string strName = e.Name ?? (xeName == null ? "" : xeName.Value);
            if (!string.IsNullOrWhiteSpace(e.LoopSuffix))
            {
                strName += e.LoopSuffix;
            }
            switch (e.Order)
            {
                case DataGeneratorResponderOrder.BeforeAll:
                    // Respondent number 0 clears the status line instead of showing "Respondent
                    // #0".
                    BrowserRespondent.StatusUpdate(e.Respondent.RespondentNumber == 0
                        ? @""
                        : string.Format(@"Respondent #{0}", e.Respondent.RespondentNumber));
                    break;
                case DataGeneratorResponderOrder.BeforeQuestion:
                    BrowserRespondent.StatusUpdate(
                        string.Format(@"Respondent #{0} answering {1}", e.Respondent.RespondentNumber, strName));
                    break;
                case DataGeneratorResponderOrder.BeforeVariable:
                    BrowserRespondent.StatusUpdate(
                        string.Format(@"Respondent #{0} answering {1}", e.Respondent.RespondentNumber, strName));
                    break;
                // After-events leave the status text unchanged, so the last before-event label
                // stays visible.
                case DataGeneratorResponderOrder.AfterVariable:
                    break;
                case DataGeneratorResponderOrder.AfterQuestion:
                    break;
                case DataGeneratorResponderOrder.AfterAll:
                    break;
                default:
                    break;
            }
            return;
        }

        /// <summary>
        /// The injected function clicks the first match it finds. It tries the name attribute first
        /// and returns 2, then falls back to the id selector and returns 1.
        /// </summary>
        private void JavascriptClickButton(string strName)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("function {0}_autoanswer() ", strName);
            sb.Append("{\n");
            sb.AppendFormat("var element = jQuery(\"[name=\\\"{0}\\\"]\");\n", strName);
            sb.Append("if (element.length > 0)\n");
            sb.Append("{\n");
            sb.Append("element.click();\n");
            sb.Append("return 2;\n");
            sb.Append("}\n");

            sb.AppendFormat("element = jQuery(\"#{0}\");\n", strName);
            sb.Append("if (element != null)\n");
            sb.Append("{\n");
            sb.Append("element.click();\n");
            sb.Append("return 1;\n");
            sb.Append("}\n");
            sb.Append("else\n");
            sb.Append("{\n");
            sb.Append("return 0;\n");
            sb.Append("}\n");
            sb.Append("}\n");

            BrowserRespondent.InjectJs(sb.ToString());
            string strResult = (string)BrowserRespondent.ExecJs(strName + "_autoanswer");
        }

        /// <summary>
        /// Same name-then-id lookup as JavascriptClickButton, but it assigns the value with jQuery
        /// val instead of clicking.
        /// </summary>
        private void JavascriptSetValue(string strName, string strValue)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("function {0}_autoanswer() ", strName);
            sb.Append("{\n");
            sb.AppendFormat("var element = jQuery(\"[name=\\\"{0}\\\"]\");\n", strName);
            sb.Append("if (element != null)\n");
            sb.Append("{\n");
            sb.AppendFormat("element.val(\"{0}\");\n", strValue);
            sb.Append("return 2;\n");
            sb.Append("}\n");

            sb.AppendFormat("element = jQuery(\"#{0}\");\n", strName);
            sb.Append("if (element != null)\n");
            sb.Append("{\n");
            sb.AppendFormat("element.val(\"{0}\");\n", strValue);
            sb.Append("return 1;\n");
            sb.Append("}\n");
            sb.Append("else\n");
            sb.Append("{\n");
            sb.Append("return 0;\n");
            sb.Append("}\n");
            sb.Append("}\n");

            BrowserRespondent.InjectJs(sb.ToString());
            string strResult = (string)BrowserRespondent.ExecJs(strName + "_autoanswer");
        }

        /// <summary>
        /// Looks the element up by id only. triggerHandler runs the jQuery keyup handlers bound to
        /// it without the browser default action. The _trigger_keyup suffix keeps this function
        /// from replacing an _autoanswer function injected for the same id.
        /// </summary>
        private void JavascriptKeyup(string strName)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("function {0}_trigger_keyup() ", strName);
            sb.Append("{\n");
            sb.AppendFormat("var element = jQuery(\"#{0}\");\n", strName);
            sb.Append("if (element != null)\n");
            sb.Append("{\n");
            sb.Append("element.triggerHandler(\"keyup\");\n");
            sb.Append("return 1;\n");
            sb.Append("}\n");
            sb.Append("else\n");
            sb.Append("{\n");
            sb.Append("return 0;\n");
            sb.Append("}\n");
            sb.Append("}\n");

            BrowserRespondent.InjectJs(sb.ToString());
            string strResult = (string)BrowserRespondent.ExecJs(strName + "_trigger_keyup");
        }


    }
}
