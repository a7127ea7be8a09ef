/*
 * Represents one question of an ACBC exercise in the survey. The object itself stores only a name,
 * a question type, a page offset and print settings. Almost everything else is read at call time
 * from the exercise that the project's AcbcManager returns for the current Name. QuestionType
 * selects the branch in nearly every member: what is printed, which script variables are declared,
 * and which upload symbols (with their verifiers and export lambdas) are produced. Persistence
 * runs through Save and Load, which must agree on line order. Clipboard copies go through
 * GetElement and SetElement, and renames arrive as QuestionRenamedEvent messages. PrintToFile
 * shares a Hashtable with every other question in the same print run, so each exercise template is
 * written in full only once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The exercise is never stored on the question. Every lookup goes through
    /// ExerciseByQuestionName with the current Name, so changing Name changes which exercise later
    /// calls resolve to.
    /// </summary>
    public class AcbcQuestion : IQListQuestion, IQuestion, ICloneable<IQuestion>, ICloneable, IMessageEventListener,
        IClipboardXml, IPrintSurvey, IPersistProjectData, IStudyNode, ISupportSurveyPreviewMode, IDataOwner
    {
        /// <summary>
        /// QuestionPS is created here so that Load for version 1 files, SetElement, Clone,
        /// GetElement and the print methods can all use it straight away without a null check.
        /// </summary>
        public AcbcQuestion()
        {
            QuestionPS = new PrintSettings();
        }

        /// <summary>
        /// Holds the print selection for this question. Its Checked flag decides whether
        /// PrintToFile writes anything unless printing is forced, and its tree-view node is what
        /// the print dialog shows for this question.
        /// </summary>
        public PrintSettings QuestionPS { get; set; }

        //implements IClonable
        object ICloneable.Clone()
        {
            // The untyped interface member forwards to the typed Clone, so both paths give the
            // same kind of copy.
            return Clone();
        }

        /// <summary>
        /// Only Name, QuestionType and a cloned QuestionPS are carried over, so changing the copy's
        /// print selection does not affect the original.
        /// </summary>
        public IQuestion Clone()
        {
            // The clone gets its own copy of the print settings. QstOffset is not copied.
            return new AcbcQuestion()
            {
                Name = Name,
                QuestionType = QuestionType,
                QuestionPS = QuestionPS.Clone()
            };
        }


        //implements IMessageEventListener
        string IMessageEventListener.Id => GetType().Name;

        /// <summary>
        /// Every event type is accepted. Events other than a matching rename leave the question
        /// unchanged, and the dependencies dictionary is not read.
        /// </summary>
        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            {
                // A rename is applied only when this question's current name matches the old name
                // in the event.
                if (messageEvent is QuestionRenamedEvent oEvent && Name == oEvent.OldName)
                {
                    // After this assignment, later exercise lookups, symbol names and print
                    // headers all use the new name.
                    Name = oEvent.NewName;
                }
            }
            // A fresh response is returned for every event, whether or not the name changed.
            return new MessageEventResponse();
        }


        //implements IClipboardXml
        private const string ClipboardXmlCurrentVersion = "1";
        /// <summary>
        /// The same value is returned by the instance property ElementName below.
        /// </summary>
        public const string ClipboardXmlElementName = "question";

        /// <summary>
        /// Lets a caller check the root element name without holding the constant.
        /// </summary>
        public string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// Builds a question element with a version attribute of "1" and children in the order
        /// name, print settings, type. The type enum becomes its member name in text, which
        /// SetElement later turns back into the enum value with Enum.Parse.
        /// </summary>
        public System.Xml.Linq.XElement GetElement()
        {
            // XElement turns each non-string content value into text, so QuestionType is written
            // by its enum name rather than its number.
            var xml = new System.Xml.Linq.XElement(ClipboardXmlElementName
                , new System.Xml.Linq.XAttribute("version", ClipboardXmlCurrentVersion)
                , new System.Xml.Linq.XElement("name", Name)
                , QuestionPS.GetElement()
                 , new System.Xml.Linq.XElement("type", QuestionType)
            );
            // The element is newly built on every call, so callers can attach it to their own
            // document.
            return xml;
        }

        /// <summary>
        /// Children are looked up by name, so their order in the element does not matter when
        /// reading. Assignments run in sequence, so if the type cannot be parsed, Name and the
        /// print settings have already been replaced.
        /// </summary>
        public void SetElement(System.Xml.Linq.XElement xml)
        {
            // Clipboard XML is ignored silently when the element name or version does not match. A
            // missing version attribute throws.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // The name text goes through ToPCNewLine before it becomes the question's Name.
                Name = xml.Element("name").ToPCNewLine();
                // The printSettings child is handed whole to QuestionPS, which reads its own
                // contents.
                QuestionPS.SetElement(xml.Element("printSettings"));
                // The type is parsed case-insensitively; an unknown name throws.
                QuestionType = (QuestionType)Enum.Parse(typeof(QuestionType), xml.Element("type").Value, true);
            }
        }


        //implements interface IPrintSurvey
        protected const int CurrentFileVersion = 2;

        /// <summary>
        /// Exactly one node is yielded, whatever the print method. It is built from the print
        /// settings and renamed to the question's Name so the tree shows the question.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            // Its checked state comes from QuestionPS, so the tree starts out matching the current
            // print selection.
            var oRoot = QuestionPS.GetCheckTreeViewNode();
            oRoot.Name = Name;
            yield return oRoot;
        }

        /// <summary>
        /// enumMethod is not read; the same single node is consumed for every method.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            // This consumes the first node from the shared list, matching the single node yielded
            // by GetTreeViewNodes. The list must not be empty.
            var oRoot = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);
            // The return value comes entirely from QuestionPS.SetCheckTreeViewNode; the question
            // adds nothing to it.
            return QuestionPS.SetCheckTreeViewNode(oRoot);
        }

        /// <summary>
        /// dictSettings carries both print options, such as the header-label flag, and the keys
        /// that record which exercise templates have already been written. It is passed by ref and
        /// only has entries added, so its contents reach every later question in the same run. The
        /// local functions capture oProject and Name, so they must run after oProject is read.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce,
            ref Hashtable dictSettings)
        {
            // The dependencies dictionary must contain an "ILighthouseProject" entry; if it is
            // missing, the indexer throws.
            var oProject = (ILighthouseProject)dependencies["ILighthouseProject"];

            // Prints the BYO settings of this question's exercise. Each optional setting follows
            // the same pattern: it is skipped when its text is empty; otherwise a Label1 heading
            // (or a blank line when labels are off) comes first, then the text itself.
            void PrintStudyAcbcBYO(IPrintToFile oOutput, bool bLabels)
            {
                // The exercise is looked up by the question's current Name each time this function
                // runs.
                var byoTemplate = oProject.AcbcManager.ExerciseByQuestionName(Name);
                // Every template printer starts with the same three lines pointing to the ACBC
                // section. They are written even when the template body is skipped further down.
                oOutput.Label2("Additional Settings");
                oOutput.WriteLine("See ACBC Section");
                oOutput.ShortSeparator();
                // Example with labels on and only Header 1 set to "Build your product": the output
                // gets a Label1 of "Header 1", then that text, and every other block is skipped.
                if (byoTemplate.ByoSettings.Header1Text.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Header 1");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.Header1Text.Text);
                }

                if (byoTemplate.ByoSettings.Header2Text.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Header 2");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.Header2Text.Text);
                }

                if (byoTemplate.ByoSettings.TopPanel.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Top Panel");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.TopPanel.Text);
                }

                if (byoTemplate.ByoSettings.BottomPanel.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Bottom Panel");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.BottomPanel.Text);
                }

                if (byoTemplate.ByoSettings.LeftPanel.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Left Panel");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.LeftPanel.Text);
                }

                if (byoTemplate.ByoSettings.RightPanel.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Right Panel");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.RightPanel.Text);
                }

                // The column labels from here on are plain strings rather than text objects, so
                // they are compared directly to the empty string.
                if (byoTemplate.ByoSettings.AttColLabel != "")
                {
                    if (bLabels)
                        oOutput.Label1("Attribute Header Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.AttColLabel);
                }

                if (byoTemplate.ByoSettings.LevColLabel != "")
                {
                    if (bLabels)
                        oOutput.Label1("Level Header Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.LevColLabel);
                }

                // The level default text is printed only for the COMBO layout. With any other
                // layout it is left out even when it has text.
                if (byoTemplate.ByoSettings.Layout == InputType.COMBO &&
                    byoTemplate.ByoSettings.LevDefaultText != "")
                {
                    if (bLabels)
                        oOutput.Label1("Level Option Default Text");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.LevDefaultText);
                }

                if (byoTemplate.ByoSettings.PriceColLabel != "")
                {
                    if (bLabels)
                        oOutput.Label1("Price Header Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.PriceColLabel);
                }

                // The positive, negative and neutral price labels are printed separately, so any
                // subset may appear.
                if (byoTemplate.ByoSettings.PositivePrice != "")
                {
                    if (bLabels)
                        oOutput.Label1("Positive Price Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.PositivePrice);
                }

                if (byoTemplate.ByoSettings.NegativePrice != "")
                {
                    if (bLabels)
                        oOutput.Label1("Negative Price Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.NegativePrice);
                }

                if (byoTemplate.ByoSettings.NeutralPrice != "")
                {
                    if (bLabels)
                        oOutput.Label1("\"No Price Change\" Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.NeutralPrice);
                }

                if (byoTemplate.ByoSettings.TotalLabel != "")
                {
                    if (bLabels)
                        oOutput.Label1("Total Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.TotalLabel);
                }

                // The footer is always the last BYO block, after all the panel and label settings.
                if (byoTemplate.ByoSettings.FooterText.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Footer");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(byoTemplate.ByoSettings.FooterText.Text);
                }
            }

            // Prints the screener template. It is written in full only for the first screening
            // question of an exercise in this run; later ones print a cross-reference instead.
            void PrintStudyAcbcScreener(IPrintToFile oOutput, Hashtable dictSettings, bool bLabels)
            {
                var oTemplate = oProject.AcbcManager.ExerciseByQuestionName(Name);
                // The key combines the template kind with the exercise id. The first question
                // printed for an exercise writes out the full template, and later questions for
                // the same exercise only point back to it by name.
                var strKey = (int)PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_ACBCSCREENER + "_" +
                             oTemplate.ExerciseId;
                oOutput.Label2("Additional Settings");
                oOutput.WriteLine("See ACBC Section");
                oOutput.ShortSeparator();
                // Example: if "S1" is printed first for exercise 3, the key K_3 (K being the enum
                // value) is stored with "S1". When "S2" of the same exercise is printed later, it
                // writes only "[See S1 for template]".
                if (dictSettings.Contains(strKey))
                {
                    oOutput.WriteLine("");
                    // The stored value is the Name of the question that printed the template
                    // first.
                    oOutput.WriteLine("[See " + dictSettings[strKey] + " for template]");
                    return;
                }

                // The key is recorded before the template is printed, so every later question for
                // this exercise takes the shortcut branch above.
                dictSettings.Add(strKey, Name);
                // The screener body has only headers, the accept and reject labels, and a footer.
                if (oTemplate.ScreenerSettings.Header1Text.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Header 1");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.ScreenerSettings.Header1Text.Text);
                }

                if (oTemplate.ScreenerSettings.Header2Text.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Header 2");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.ScreenerSettings.Header2Text.Text);
                }

                // These are the same labels that LoadUploadSymbols strips of HTML and uses as the
                // category text for the screening verifier.
                if (oTemplate.ScreenerSettings.AcceptanceLabel != "")
                {
                    if (bLabels)
                        oOutput.Label1("Concept Acceptance Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.ScreenerSettings.AcceptanceLabel);
                }

                if (oTemplate.ScreenerSettings.RejectionLabel != "")
                {
                    if (bLabels)
                        oOutput.Label1("Concept Rejection Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.ScreenerSettings.RejectionLabel);
                }

                if (oTemplate.ScreenerSettings.FooterText.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Footer");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.ScreenerSettings.FooterText.Text);
                }
            }

            // Prints the must-have template once per exercise, using the same key and
            // cross-reference scheme as the screener but with its own key kind. Because the key
            // kinds differ, one exercise's must-have and screener templates are tracked
            // separately.
            void PrintStudyAcbcMustHave(IPrintToFile oOutput, Hashtable dictSettings, bool bLabels)
            {
                // This must stay before the key is built, because the key needs the exercise id.
                var oTemplate = oProject.AcbcManager.ExerciseByQuestionName(Name);
                var strKey = (int)PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_ACBCMUSTHAVE + "_" +
                             oTemplate.ExerciseId;
                oOutput.Label2("Additional Settings");
                oOutput.WriteLine("See ACBC Section");
                oOutput.ShortSeparator();
                // A repeat must-have question of the same exercise stops here, after the "See ACBC
                // Section" lines.
                if (dictSettings.Contains(strKey))
                {
                    oOutput.WriteLine("");
                    oOutput.WriteLine("[See " + Convert.ToString(dictSettings[strKey]) + " for template]");
                    return;
                }

                // The first must-have question of the exercise claims the key before anything else
                // is printed.
                dictSettings.Add(strKey, Name);
                if (oTemplate.MustHaveSettings.Header1Text.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Header 1");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.MustHaveSettings.Header1Text.Text);
                }

                if (oTemplate.MustHaveSettings.Header2Text.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Header 2");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.MustHaveSettings.Header2Text.Text);
                }

                // The side panel text is a plain string, unlike the headers and body, which are
                // text objects.
                if (oTemplate.MustHaveSettings.SidePanel != "")
                {
                    if (bLabels)
                        oOutput.Label1("Side Panel Text");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.MustHaveSettings.SidePanel);
                }

                if (oTemplate.MustHaveSettings.BodyText.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Body Text");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.MustHaveSettings.BodyText.Text);
                }

                if (oTemplate.MustHaveSettings.NoRulesExistLabel != "")
                {
                    if (bLabels)
                        oOutput.Label1("No Rules Exist Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.MustHaveSettings.NoRulesExistLabel);
                }

                if (oTemplate.MustHaveSettings.RulesExistLabel != "")
                {
                    if (bLabels)
                        oOutput.Label1("Rules Exist Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.MustHaveSettings.RulesExistLabel);
                }

                // The per-attribute labels below index this list by attribute position. The label
                // lists are expected to be no longer than the parent list.
                var parentList = oProject.ListManager.GetParentListByNameOrDefault(oTemplate
                    .AttributeListManager.AttributeListName);
                // The mode flag picks between one label per attribute and a single label for all
                // attributes. Only the settings for the chosen mode are printed, even if the other
                // mode's settings hold text.
                if (oTemplate.MustHaveSettings.LeastMostLabelPerAttributeMode)
                {
                    // The whole block is skipped only when every label is empty; once any label is
                    // set, all attributes are listed, including those with empty labels.
                    if (oTemplate.MustHaveSettings.AtLeastLabels.Any(v => v != ""))
                    {
                        if (bLabels)
                            oOutput.Label1("At Least Label");
                        else
                            oOutput.WriteLine("");
                        // The loop runs over the label list, not the parent list. Example: with
                        // three labels and attributes listed as Brand, Size and Colour, the lines
                        // read "Attribute 1 (Brand): ...", up to "Attribute 3 (Colour): ...".
                        for (var i = 0; i < oTemplate.MustHaveSettings.AtLeastLabels.Count; i++)
                        {
                            // The item at the same position in the attribute list gives the name
                            // shown in brackets. It uses the internal label when there is one,
                            // otherwise the display text.
                            var level = parentList[i];
                            oOutput.WriteLine(string.Format("Attribute {0} ({1}): {2}",
                                i + 1,
                                level.GetInternalLabelOrDisplayText(),
                                oTemplate.MustHaveSettings.AtLeastLabels[i]));
                        }
                    }

                    if (oTemplate.MustHaveSettings.AtMostLabels.Any(v => v != ""))
                    {
                        if (bLabels)
                            oOutput.Label1("At Most Label");
                        else
                            oOutput.WriteLine("");
                        for (var i = 0; i < oTemplate.MustHaveSettings.AtMostLabels.Count; i++)
                        {
                            var level = parentList[i];
                            oOutput.WriteLine(string.Format("Attribute {0} ({1}): {2}",
                                i + 1,
                                level.GetInternalLabelOrDisplayText(),
                                oTemplate.MustHaveSettings.AtMostLabels[i]));
                        }
                    }

                    // Label locations count as set when any entry differs from DEFAULT. Once one
                    // does, every attribute's location is listed, including DEFAULT ones, through
                    // their descriptions.
                    if (oTemplate.MustHaveSettings.LeastMostLabelLocations.Any(v => v != ElementAlignment.DEFAULT))
                    {
                        if (bLabels)
                            oOutput.Label1("At Least / At Most Label Location");
                        else
                            oOutput.WriteLine("");
                        for (var i = 0; i < oTemplate.MustHaveSettings.LeastMostLabelLocations.Count; i++)
                        {
                            var level = parentList[i];
                            oOutput.WriteLine(string.Format("Attribute {0} ({1}): {2}",
                                i + 1,
                                level.GetInternalLabelOrDisplayText(),
                                oTemplate.MustHaveSettings.LeastMostLabelLocations[i].ToDescription()));
                        }
                    }
                }
                else
                {
                    // In all-attributes mode, each setting is one value that applies to every
                    // attribute, so no attribute list is needed.
                    if (oTemplate.MustHaveSettings.AtLeastLabelsAllAtts != "")
                    {
                        if (bLabels)
                            oOutput.Label1("At Least Label");
                        else
                            oOutput.WriteLine("");
                        oOutput.WriteLine(oTemplate.MustHaveSettings.AtLeastLabelsAllAtts);
                    }

                    if (oTemplate.MustHaveSettings.AtMostLabelsAllAtts != "")
                    {
                        if (bLabels)
                            oOutput.Label1("At Most Label");
                        else
                            oOutput.WriteLine("");
                        oOutput.WriteLine(oTemplate.MustHaveSettings.AtMostLabelsAllAtts);
                    }

                    // A DEFAULT location is treated like an empty label and left out.
                    if (oTemplate.MustHaveSettings.LeastMostLabelLocationAllAtts != ElementAlignment.DEFAULT)
                    {
                        if (bLabels)
                            oOutput.Label1("At Least / At Most Label Location");
                        else
                            oOutput.WriteLine("");
                        oOutput.WriteLine(oTemplate.MustHaveSettings.LeastMostLabelLocationAllAtts
                            .ToDescription());
                    }
                }


                // The separator and "none of the above" blocks come after the at-least/at-most
                // section in both modes.
                if (oTemplate.MustHaveSettings.LabelSeparator != "")
                {
                    if (bLabels)
                        oOutput.Label1("Label Separator");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.MustHaveSettings.LabelSeparator);
                }

                if (oTemplate.MustHaveSettings.NoneOfTheAbove != "")
                {
                    if (bLabels)
                        oOutput.Label1("None of the Above Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.MustHaveSettings.NoneOfTheAbove);
                }

                if (oTemplate.MustHaveSettings.FooterText.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Footer");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.MustHaveSettings.FooterText.Text);
                }
            }

            // Prints the unacceptable template once per exercise. Its blocks match the must-have
            // ones except that there is no at-least or at-most section.
            void PrintStudyAcbcUnacceptable(IPrintToFile oOutput, Hashtable dictSettings, bool bLabels)
            {
                var oTemplate = oProject.AcbcManager.ExerciseByQuestionName(Name);
                var strKey = (int)PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_ACBCUNACCEPTABLE + "_" +
                             oTemplate.ExerciseId;
                oOutput.Label2("Additional Settings");
                oOutput.WriteLine("See ACBC Section");
                oOutput.ShortSeparator();
                // A repeat unacceptable question of the same exercise stops here with a
                // cross-reference.
                if (dictSettings.Contains(strKey))
                {
                    oOutput.WriteLine("");
                    oOutput.WriteLine("[See " + Convert.ToString(dictSettings[strKey]) + " for template]");
                    return;
                }

                // Recording the key before printing means that a second question of this exercise,
                // even one printed later in this same run, takes the shortcut above.
                dictSettings.Add(strKey, Name);
                if (oTemplate.UnacceptableSettings.Header1Text.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Header 1");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.UnacceptableSettings.Header1Text.Text);
                }

                if (oTemplate.UnacceptableSettings.Header2Text.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Header 2");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.UnacceptableSettings.Header2Text.Text);
                }

                if (oTemplate.UnacceptableSettings.SidePanel != "")
                {
                    if (bLabels)
                        oOutput.Label1("Side Panel Text");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.UnacceptableSettings.SidePanel);
                }

                if (oTemplate.UnacceptableSettings.BodyText.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Body Text");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.UnacceptableSettings.BodyText.Text);
                }

                if (oTemplate.UnacceptableSettings.NoRulesExistLabel != "")
                {
                    if (bLabels)
                        oOutput.Label1("No Rules Exist Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.UnacceptableSettings.NoRulesExistLabel);
                }

                if (oTemplate.UnacceptableSettings.RulesExistLabel != "")
                {
                    if (bLabels)
                        oOutput.Label1("Rules Exist Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.UnacceptableSettings.RulesExistLabel);
                }

                // The same separator, "none of the above" and footer sequence as the must-have
                // template closes this section.
                if (oTemplate.UnacceptableSettings.LabelSeparator != "")
                {
                    if (bLabels)
                        oOutput.Label1("Label Separator");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.UnacceptableSettings.LabelSeparator);
                }

                if (oTemplate.UnacceptableSettings.NoneOfTheAbove != "")
                {
                    if (bLabels)
                        oOutput.Label1("None of the Above Label");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.UnacceptableSettings.NoneOfTheAbove);
                }

                if (oTemplate.UnacceptableSettings.FooterText.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Footer");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.UnacceptableSettings.FooterText.Text);
                }
            }

            // Prints the choice-task template once per exercise. It is built from the tournament
            // settings and has only two headers and a footer.
            void PrintStudyAcbcChoiceTask(IPrintToFile oOutput, Hashtable dictSettings, bool bLabels)
            {
                var oTemplate = oProject.AcbcManager.ExerciseByQuestionName(Name);
                var strKey = (int)PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_ACBCCHOICETASK + "_" +
                             oTemplate.ExerciseId;
                oOutput.Label2("Additional Settings");
                oOutput.WriteLine("See ACBC Section");
                oOutput.ShortSeparator();
                // Later choice questions of the same exercise print only the cross-reference.
                if (dictSettings.Contains(strKey))
                {
                    oOutput.WriteLine("");
                    oOutput.WriteLine("[See " + Convert.ToString(dictSettings[strKey]) + " for template]");
                    return;
                }

                dictSettings.Add(strKey, Name);
                if (oTemplate.TournamentSettings.Header1Text.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Header 1");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.TournamentSettings.Header1Text.Text);
                }

                if (oTemplate.TournamentSettings.Header2Text.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Header 2");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.TournamentSettings.Header2Text.Text);
                }

                if (oTemplate.TournamentSettings.FooterText.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Footer");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.TournamentSettings.FooterText.Text);
                }
            }

            // Prints the calibration template once per exercise: headers, the two concept texts,
            // the input-dependent scale settings, then the footer.
            void PrintStudyAcbcCalibration(IPrintToFile oOutput, Hashtable dictSettings, bool bLabels)
            {
                var oTemplate = oProject.AcbcManager.ExerciseByQuestionName(Name);
                var strKey = (int)PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_ACBCCALIBRATION + "_" +
                             oTemplate.ExerciseId;
                oOutput.Label2("Additional Settings");
                oOutput.WriteLine("See ACBC Section");
                oOutput.ShortSeparator();
                if (dictSettings.Contains(strKey))
                {
                    oOutput.WriteLine("");
                    oOutput.WriteLine("[See " + Convert.ToString(dictSettings[strKey]) + " for template]");
                    return;
                }

                dictSettings.Add(strKey, Name);
                if (oTemplate.CalibrationSettings.Header1Text.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Header 1");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.CalibrationSettings.Header1Text.Text);
                }

                if (oTemplate.CalibrationSettings.Header2Text.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Header 2");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.CalibrationSettings.Header2Text.Text);
                }

                // The BYO and best concept texts are plain strings, compared directly to the empty
                // string.
                if (oTemplate.CalibrationSettings.ByoConceptText != "")
                {
                    if (bLabels)
                        oOutput.Label1("BYO Concept Text");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.CalibrationSettings.ByoConceptText);
                }

                if (oTemplate.CalibrationSettings.BestConceptText != "")
                {
                    if (bLabels)
                        oOutput.Label1("Best Concept Text");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.CalibrationSettings.BestConceptText);
                }

                // RADIO prints every scale text line under one heading, including empty entries,
                // and prints it even when the list is empty. COMBO prints only the default text,
                // and only when it is set. Any other scale type prints neither.
                switch (oTemplate.CalibrationSettings.ScaleType)
                {
                    case InputType.RADIO:
                        {
                            if (bLabels)
                                oOutput.Label1("Scale Text");
                            else
                                oOutput.WriteLine("");
                            // The count is read once before the loop, so the loop runs once per
                            // scale text entry from the start.
                            for (int i = 0, iMaxi = oTemplate.CalibrationSettings.ScaleText.Count; i < iMaxi; i++)
                            {
                                oOutput.WriteLine(oTemplate.CalibrationSettings.ScaleText[i]);
                            }

                            break;
                        }

                    case InputType.COMBO:
                        {
                            if (oTemplate.CalibrationSettings.ComboDefaultText != "")
                            {
                                if (bLabels)
                                    oOutput.Label1("Default Text (Dropdown Input Only)");
                                else
                                    oOutput.WriteLine("");
                                oOutput.WriteLine(oTemplate.CalibrationSettings.ComboDefaultText);
                            }

                            break;
                        }
                }

                if (oTemplate.CalibrationSettings.FooterText.Text != "")
                {
                    if (bLabels)
                        oOutput.Label1("Footer");
                    else
                        oOutput.WriteLine("");
                    oOutput.WriteLine(oTemplate.CalibrationSettings.FooterText.Text);
                }
            }

            // Nothing is written for an unchecked question unless bForce is true. When bForce is
            // true, the question is printed regardless of its own selection.
            if (QuestionPS.Checked || bForce)
            {
                // The header-label option is switched on by the presence of the key alone; the
                // stored value is ignored. Without it, a blank line takes the place of each label.
                var bLabels = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS
                    .PS_QUESTION_SETTINGS_HEADER_LABELS);
                // Every printed question starts with its name as a level-3 header and its type
                // description under a "Type" label, even for types that have no template printer.
                oFile.Header3("Question Name: " + Name);
                oFile.Label2("Type");
                oFile.WriteLine(QuestionType.ToDescription());
                // BYO has no deduplication key, so its settings are printed in full for every BYO
                // question. Types not listed here print only the name and type.
                switch (QuestionType)
                {
                    case QuestionType.AcbcByo:
                        {
                            PrintStudyAcbcBYO(oFile, bLabels);
                            break;
                        }

                    case QuestionType.AcbcCalibration:
                        {
                            PrintStudyAcbcCalibration(oFile, dictSettings, bLabels);
                            break;
                        }

                    case QuestionType.AcbcChoice:
                        {
                            PrintStudyAcbcChoiceTask(oFile, dictSettings, bLabels);
                            break;
                        }

                    case QuestionType.AcbcMustHave:
                        {
                            PrintStudyAcbcMustHave(oFile, dictSettings, bLabels);
                            break;
                        }

                    case QuestionType.AcbcScreening:
                        {
                            PrintStudyAcbcScreener(oFile, dictSettings, bLabels);
                            break;
                        }

                    case QuestionType.AcbcUnacceptable:
                        {
                            PrintStudyAcbcUnacceptable(oFile, dictSettings, bLabels);
                            break;
                        }
                }
            }
        }


        //implements IPersist (plus Data member)
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // Files older than version 2 need permission to convert. If conversion is declined,
            // the load is cancelled rather than reading the older layout.
            var iReadVersion = reader.ReadLineInt32();
            // Example: a version 1 file asks ShouldConvert; if it returns true the name is read,
            // otherwise ProjectConversionCanceledException is thrown. A version 0 file that is
            // allowed to convert still falls to the default branch and throws
            // InvalidFileVersionException. Version 3 or higher throws that exception without
            // asking.
            if (iReadVersion < 2 && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (iReadVersion)
            {
                // Version 1 has no print settings, so QuestionPS keeps the defaults set in the
                // constructor.
                case 1:
                    {
                        // The lambda is invoked immediately, so the read happens in place and in
                        // order, just like a plain statement.
                        new Action(() =>
                        {
                            Name = reader.ReadLine();
                        })();
                        break;
                    }

                case 2:
                    {
                        new Action(() =>
                        {
                            Name = reader.ReadLine();
                            // The print settings are read from the same reader straight after the
                            // name line and consume their own lines, so nothing may be read
                            // between the two.
                            QuestionPS.Load(reader, projectConversion, dependencies);
                        })();
                        break;
                    }

                default:
                    {
                        // The exception is given reader.Line, which lets it identify where in the
                        // file the unknown version was read.
                        throw new InvalidFileVersionException(reader.Line);
                    }
            }
        }

        /// <summary>
        /// Because CurrentFileVersion is 2, a file written here always loads through the version 2
        /// branch and never prompts for conversion. The dependencies dictionary is passed on
        /// unchanged to the print settings.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The write order must match what Load reads for version 2: the version, then the
            // name, then the print settings. QuestionType is not saved here.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Name);
            QuestionPS.Save(writer, dependencies);
        }

        //implements ISupportSurveyPreviewMode
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
        }

        /// <summary>
        /// Neither Save nor Load reads or writes this value, so it must be set through SetElement,
        /// Clone or the caller. Every switch in this class depends on it.
        /// </summary>
        public QuestionType QuestionType { get; set; }

        /// <summary>
        /// Always false. The XML methods above do not read it.
        /// </summary>
        public bool IsClipboardable => false;

        /// <summary>
        /// Auto-property with no validation. It is the key used for exercise lookups and the base
        /// of every symbol and export name built here.
        /// </summary>
        public string Name { get; set; }

        public SkipList Skips
        {
            // A new empty list is returned on every read and assignments are dropped, so this
            // question never has any child study nodes.
            get => new SkipList();
            set { }
        }

        //implements IStudyNode
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // Returns what the Skips getter produces, a new SkipList on each call, so a visitor
            // walking the study tree finds no children under this node.
            return Skips;
        }

        /// <summary>
        /// Dispatches to the visitor's Visit overload with this question. There are no children for
        /// the visitor to be passed on to.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        //implements IQuestion

        public int GetCiWVariableCount(ILighthouseProject a)
        {
            // Always 0; the project argument is not read.
            return 0;
        }

        /// <summary>
        /// Symbol names must stay in step with AddVariablesToSymbolTable and LoadUploadSymbols. The
        /// iterator is lazy, so the exercise is only looked up when the sequence is first
        /// enumerated.
        /// </summary>
        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            var exercise = lighthouseProject.AcbcManager.ExerciseByQuestionName(Name);
            switch (QuestionType)
            {
                // Example: Name "B" with three attributes yields B_1, B_2 and B_3. The count comes
                // from a new attribute manager, while LoadUploadSymbols loops over the parent
                // list, so the two counts are expected to agree.
                case QuestionType.AcbcByo:
                    var attributeManager = exercise.AttributeListManager.CreateAttributeManager();
                    for (var iAtt = 0; iAtt < attributeManager.Count; iAtt++)
                    {
                        yield return string.Format("{0}_{1}", Name, iAtt + 1);
                    }

                    break;
                case QuestionType.AcbcScreening:
                    // Screening symbols use 1-based concept suffixes, for example Q_1 up to Q_n.
                    for (var nConcept = 0; nConcept < exercise.DesignParams.NumConceptsPerScreeningTask; ++nConcept)
                    {
                        yield return string.Format("{0}_{1}", Name, (nConcept + 1));
                    }

                    break;
                // These four types contribute a single symbol named exactly after the question.
                case QuestionType.AcbcMustHave:
                case QuestionType.AcbcUnacceptable:
                case QuestionType.AcbcChoice:
                case QuestionType.AcbcCalibration:
                    {
                        yield return Name;
                        break;
                    }

                default:
                    {
                        // Because the iterator is lazy, an unsupported type only throws once the
                        // sequence is enumerated.
                        throw new NotSupportedException();
                    }
            }
        }

        /// <summary>
        /// Declares script variables for the question type. Types not listed in the switch add
        /// nothing and do not throw, unlike GetVariableSymbolNames. symbolTable is passed by ref
        /// and only has declarations added.
        /// </summary>
        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
        {
            var exercise = lighthouseProject.AcbcManager.ExerciseByQuestionName(Name);
            switch (QuestionType)
            {
                case QuestionType.AcbcByo:
                    {
                        var attributeManager = exercise.AttributeListManager.CreateAttributeManager();
                        for (var iAtt = 0; iAtt < attributeManager.Count; iAtt += 1)
                        {
                            // Each BYO attribute becomes one variable named Name_n, declared as
                            // ENUMERABLE with NUMERIC and LOOP as its extra types.
                            symbolTable.AddVariableDeclaration(string.Format("{0}_{1}", Name, iAtt + 1),
                                CalvaVelType.ENUMERABLE,
                                new[] { CalvaVelType.NUMERIC, CalvaVelType.LOOP });
                        }

                        break;
                    }

                case QuestionType.AcbcScreening:
                    {
                        // Each screening concept also declares a matching _shown variable.
                        for (var nConcept = 1;
                            nConcept <= exercise.DesignParams.NumConceptsPerScreeningTask;
                            ++nConcept)
                        {
                            symbolTable.AddVariableDeclaration(string.Format("{0}_{1}", Name, nConcept),
                                CalvaVelType.ENUMERABLE_U,
                                new[] { CalvaVelType.NUMERIC_U, CalvaVelType.NUMERIC });
                            symbolTable.AddVariableDeclaration($"{Name}_{nConcept}_shown",
                                CalvaVelType.ENUMERABLE_U,
                                new[] { CalvaVelType.TEXT, CalvaVelType.STATEMENT });
                        }

                        break;
                    }

                // Must-have, unacceptable and choice each declare Name and Name_shown with the
                // same pattern, differing only in the ENUMERABLE variant. Each _shown variable
                // gets TEXT and STATEMENT types.
                case QuestionType.AcbcMustHave:
                    symbolTable.AddVariableDeclaration(Name, CalvaVelType.ENUMERABLE_H,
                        new[] { CalvaVelType.NUMERIC });
                    symbolTable.AddVariableDeclaration(Name + "_shown", CalvaVelType.ENUMERABLE_H,
                        new[] { CalvaVelType.TEXT, CalvaVelType.STATEMENT });
                    break;
                case QuestionType.AcbcUnacceptable:
                    symbolTable.AddVariableDeclaration(Name, CalvaVelType.ENUMERABLE_P,
                        new[] { CalvaVelType.NUMERIC });
                    symbolTable.AddVariableDeclaration(Name + "_shown", CalvaVelType.ENUMERABLE_P,
                        new[] { CalvaVelType.TEXT, CalvaVelType.STATEMENT });
                    break;
                case QuestionType.AcbcChoice:
                    symbolTable.AddVariableDeclaration(Name, CalvaVelType.ENUMERABLE_M,
                        new[] { CalvaVelType.NUMERIC });
                    symbolTable.AddVariableDeclaration(Name + "_shown", CalvaVelType.ENUMERABLE_M,
                        new[] { CalvaVelType.TEXT, CalvaVelType.STATEMENT });
                    break;
                // Calibration is the one type whose _shown variable is declared as NUMERIC. This
                // matches its upload type of int, while the other types upload _shown as text.
                case QuestionType.AcbcCalibration:
                    symbolTable.AddVariableDeclaration(Name, CalvaVelType.ENUMERABLE_F,
                        new[] { CalvaVelType.NUMERIC });
                    symbolTable.AddVariableDeclaration(Name + "_shown", CalvaVelType.ENUMERABLE_F,
                        new[] { CalvaVelType.NUMERIC });
                    break;
            }
        }

        /// <summary>
        /// Appends upload symbols to oSymbolTable in a fixed order for each type, each with a name,
        /// upload type, optional verifier and export lambda. The lambdas read the symbol name and
        /// exercise from ToExportSymbolArgs by position, but still call GenerateVariableLabel on
        /// this instance, so labels use this question's Name at export time. progress is optional
        /// and only ever gets 0 with a message.
        /// </summary>
        public void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable,
            SymbolUsageContext enumType,
            IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
        {
            // Rounds number to the nearest multiple of roundTo; a negative roundTo returns number
            // unchanged. Both values are first scaled to whole numbers, so decimal steps are not
            // hit by floating-point remainders. Example: number 12.34, roundTo 0.5 gives 2 decimal
            // places, so 1234 and 50, remainder 34, which is at least half of 50, so the result is
            // 12.5.
            double RoundToNumber(double number, double roundTo)
            {
                // Any negative step skips all the work below, so the caller's value comes back
                // unchanged.
                if (roundTo < 0)
                    return number;

                int iDecimalToAdd;
                var iNumPlaces = 0;
                var iRoundPlaces = 0;
                // The sign is removed first, so all the digit counting and scaling below works on
                // a non-negative value.
                var bNegative = number < 0;
                if (bNegative)
                {
                    number *= -1;
                }

                double dbResult;

                // Counts digits after the decimal point in the invariant-style friendly string.
                // Without a point but with an exponent, it counts the characters after the "e"
                // instead.
                var strNum = number.ToFriendlyString();
                var iDecimalLocNum = strNum.IndexOf('.');
                var iEpos = strNum.IndexOf("e", StringComparison.OrdinalIgnoreCase);
                if (iDecimalLocNum != -1)
                {
                    // Example: "12.34" has the point at index 2 and length 5, giving 5 - 2 - 1 = 2
                    // places.
                    iNumPlaces = strNum.Length - iDecimalLocNum - 1;
                }
                else if (iEpos != -1)
                {
                    // Example of the exponent branch: a string "1E-05" has "E" at index 1 and
                    // length 5, so 3 is counted.
                    iNumPlaces = strNum.Length - iEpos - 1;
                }

                var strRound = roundTo.ToFriendlyString();
                var iDecimalLocRound = strRound.IndexOf('.');
                var iERPos = strRound.IndexOf("e", StringComparison.OrdinalIgnoreCase);
                if (iDecimalLocRound != -1)
                {
                    // An integer step such as 5 has no point and gives 0 here, so the scale then
                    // comes only from the number. Example: 80.456 with step 5 scales by 1000 to
                    // 80456 and 5000.
                    iRoundPlaces = strRound.Length - iDecimalLocRound - 1;
                }
                else if (iERPos != -1)
                {
                    iRoundPlaces = strRound.Length - iERPos - 1;
                }

                // Scales by the larger of the two decimal counts, so both operands become integers
                // on the same scale.
                if (iRoundPlaces > iNumPlaces)
                {
                    iDecimalToAdd = iRoundPlaces;
                }
                else
                {
                    iDecimalToAdd = iNumPlaces;
                }

                // When neither value has decimals, no scaling happens. Example: 87 with step 5
                // gives remainder 2, which is below 2.5, so the result is 85.
                if (iDecimalToAdd > 0)
                {
                    // The F0 round-trip after scaling drops binary noise such as 1233.9999999
                    // before the remainder is taken.
                    roundTo *= Math.Pow(10, iDecimalToAdd);
                    roundTo = NumericHelpers.ToDouble(
                        roundTo.ToString("F0", CultureInfo.InvariantCulture));
                    number *= Math.Pow(10, iDecimalToAdd);
                    number = NumericHelpers.ToDouble(
                        number.ToString("F0", CultureInfo.InvariantCulture));
                }

                // A zero roundTo reaches here: the remainder becomes NaN, so the comparison below
                // is false and the result becomes NaN.
                var dRemainder = number % roundTo;
                var dHalf = roundTo / 2.0;
                // Rounding up takes one step above the truncated quotient. Example: 1234 / 50 =
                // 24.68 truncates to 24, giving 25 * 50 = 1250.
                if (dRemainder >= dHalf)
                {
                    // The scaled quotient is floored and cast to int before the step is added
                    // back.
                    var iNumRoundsUp = (int)Math.Floor(number / roundTo);
                    dbResult = (iNumRoundsUp + 1) * roundTo;
                }
                else
                {
                    // Below half a step, the value is truncated down to the lower multiple.
                    dbResult = number - dRemainder;
                }

                // The division uses the same power of ten that was used for scaling. Example:
                // 80000 becomes 80 after dividing by 1000.
                if (iDecimalToAdd > 0)
                {
                    dbResult /= Math.Pow(10, iDecimalToAdd);
                    // Scales back and reformats to the same number of decimals, so the result
                    // carries no extra binary digits.
                    dbResult = NumericHelpers.ToDouble(
                        dbResult.ToString("F" + iDecimalToAdd, CultureInfo.InvariantCulture));
                }

                // Rounding is done on the absolute value and the sign is restored afterwards, so
                // negatives round symmetrically around zero.
                dbResult = bNegative ? -dbResult : dbResult;
                return dbResult;
            }

            // These upload fields are defined once per question; any loop suffix is rejected
            // before any symbol is added.
            if (strLoopSuffix != "")
            {
                // The check runs before any lookup, so a looped call adds no symbols and throws a
                // plain Exception naming the question.
                throw new Exception(Name + " is not allowed in a loop.");
            }

            var oTemplate = lighthouseProject.AcbcManager.ExerciseByQuestionName(Name);
            // BYO symbol names come from this helper, keyed by the exercise name and the attribute
            // position, not built from Name directly.
            var outLookup = new AcbcRespRecHelper { ExerciseName = oTemplate.Name };
            // The list may be null because of the OrDefault lookup. Only the BYO branch checks for
            // that.
            var parentList =
                lighthouseProject.ListManager.GetParentListByNameOrDefault(oTemplate.AttributeListManager
                    .AttributeListName);
            UploadSymbol oSymbol;
            switch (QuestionType)
            {
                case QuestionType.AcbcByo:
                    {
                        // When the attribute list cannot be resolved, no BYO symbols are produced.
                        // The loop bound comes from the parent list, but the code indexes
                        // Attributes with the same i, so the two collections are expected to line
                        // up.
                        if (parentList != null)
                        {
                            for (var i = 0; i < parentList.Count; i++)
                            {
                                // Attributes that are neither Normal nor SummedPrice fall through
                                // both branches, so no upload symbol is produced for them.
                                var attributeType = oTemplate.AttributeListManager.Attributes[i].AttributeType;
                                if (attributeType == AcbcAttributeType.Normal)
                                {
                                    // A normal attribute stores the chosen level index, ranging
                                    // from 1 to the number of levels in that attribute's own level
                                    // list.
                                    oSymbol = new UploadSymbol
                                    {
                                        SymbolUse = enumType,
                                        Name = outLookup.GetByoKey(i),
                                        UploadType = "int",
                                        IsGeneratable = true,
                                        Verifier = new RangeVerifier<int>
                                        {
                                            FieldType = QuestionType.ToDescription(),
                                            Min = 1,
                                            Max = lighthouseProject.ListManager.GetParentListByNameOrDefault(oTemplate.AttributeListManager.Attributes[i].LevelListName).Count
                                        },
                                        Owner = this
                                    };

                                    // The progress update always reports 0; only the message
                                    // identifies the symbol being loaded.
                                    if (progress != null)
                                        progress.Report(new ProgressUpdate(0,
                                            "Loading upload symbol " + oSymbol.Name));
                                    // The export lambda reads its inputs from ToExportSymbolArgs
                                    // by position, so the order name, exercise must stay in step
                                    // with the casts inside it.
                                    oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oTemplate, parentList };
                                    oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                                    {
                                        var symbolName = (string)oValues[0];
                                        var exercise = (AcbcExercise)oValues[1];
                                        var exportSymbols = new List<ExportSymbol>();

                                        var oExportSymbol = new ExportSymbol
                                        {
                                            Name = symbolName,
                                            ExportType = ExportFieldType.Numeric
                                        };
                                        if (oJob.FixedWidths)
                                        {
                                            // Normal BYO answers get a 3-character fixed width,
                                            // which is enough for a level number of up to three
                                            // digits.
                                            oExportSymbol.Width = 3;
                                        }

                                        // The label uses the BYO headers, not the settings of any
                                        // other template.
                                        oExportSymbol.VariableLabel =
                                            GenerateVariableLabel(exercise.ByoSettings, oJob);

                                        oExportSymbol.DataTags.Add(symbolName);

                                        exportSymbols.Add(oExportSymbol);
                                        return exportSymbols;
                                    };
                                    oSymbolTable.Add(oSymbol);
                                }
                                else if (attributeType == AcbcAttributeType.SummedPrice)
                                {
                                    // Unlike the Normal case, this symbol is not marked as
                                    // generatable, and it gets a verifier only when the pricing
                                    // values parse.
                                    oSymbol = new UploadSymbol
                                    {
                                        SymbolUse = enumType,
                                        Name = outLookup.GetByoKey(i),
                                        UploadType = "double",
                                        Owner = this
                                    };
                                    // The pricing comes from the attribute list manager rather
                                    // than from the attribute at position i, so every summed-price
                                    // attribute of the exercise gets the same bounds.
                                    var curExercise = oTemplate.AttributeListManager;
                                    double dbBase;
                                    double dbLow;
                                    double dbHigh;
                                    // The price bounds are base times the below and above
                                    // variation factors. Example: base 100 with variations 0.8 and
                                    // 1.2 gives 80 to 120. If any of the three fails to parse as a
                                    // double, the symbol keeps no verifier.
                                    if (NumericHelpers.IsDouble(curExercise.SummedPricing.BasePrice, out dbBase) &&
                                        NumericHelpers.IsDouble(
                                            curExercise.SummedPricing.PriceVariationBelow, out dbLow) &&
                                        NumericHelpers.IsDouble(
                                            curExercise.SummedPricing.PriceVariationAbove, out dbHigh))
                                    {
                                        // The base price multiplied by each variation factor gives
                                        // the raw bounds before rounding.
                                        var verifier = new RangeVerifier<double>
                                        {
                                            FieldType = "ACBC Summed Price",
                                            Min = dbBase * dbLow,
                                            Max = dbBase * dbHigh
                                        };
                                        // With decimals shown, the bounds are adjusted in three
                                        // steps: rounded to PriceRounding, trimmed to NumDecimals,
                                        // then shifted by AddToRounded. Each step is skipped if
                                        // its setting does not parse as an int.
                                        if (curExercise.SummedPricing.ShowDecimals)
                                        {
                                            int iRoundTo;
                                            if (int.TryParse(curExercise.SummedPricing.PriceRounding,
                                                out iRoundTo))
                                            {
                                                // Example: Min 80.456 with PriceRounding "5" scales
                                                // to 80456 and 5000; the remainder is 456, below
                                                // half of 5000, so the result is 80000, which
                                                // becomes 80.
                                                verifier.Min = RoundToNumber(verifier.Min, iRoundTo);
                                                verifier.Max = RoundToNumber(verifier.Max, iRoundTo);
                                            }

                                            int iNumDecimals;
                                            if (int.TryParse(curExercise.SummedPricing.NumDecimals,
                                                out iNumDecimals))
                                            {
                                                // Math.Round throws ArgumentOutOfRangeException when
                                                // the number of decimals is below 0 or above 15.
                                                verifier.Min = Math.Round(verifier.Min, iNumDecimals);
                                                verifier.Max = Math.Round(verifier.Max, iNumDecimals);
                                            }

                                            // Example: bounds 80 and 120 with AddToRounded "-1"
                                            // become 79 and 119.
                                            int iAddTo;
                                            if (int.TryParse(curExercise.SummedPricing.AddToRounded,
                                                out iAddTo))
                                            {
                                                // The AddToRounded offset shifts both bounds by the
                                                // same amount, so the width of the range is kept.
                                                verifier.Max += iAddTo;
                                                verifier.Min += iAddTo;
                                            }
                                        }
                                        else
                                        {
                                            // Without decimals, the bounds are rounded to whole
                                            // numbers using banker's rounding, the default for
                                            // Math.Round.
                                            verifier.Min = Math.Round(verifier.Min);
                                            // Example: a Max of 120.5 becomes 120, while 121.5
                                            // becomes 122, because midpoints go to the even
                                            // neighbour.
                                            verifier.Max = Math.Round(verifier.Max);
                                        }

                                        // The verifier is attached only when all three pricing
                                        // values parsed as doubles; otherwise the symbol is
                                        // uploaded without a range check.
                                        oSymbol.Verifier = verifier;
                                    }

                                    if (progress != null)
                                        progress.Report(new ProgressUpdate(0,
                                            "Loading upload symbol " + oSymbol.Name));
                                    // This symbol's export args hold only the name and the
                                    // exercise, and the lambda reads just those two.
                                    oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oTemplate };
                                    oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                                    {
                                        var symbolName = (string)oValues[0];
                                        var exercise = (AcbcExercise)oValues[1];
                                        var exportSymbols = new List<ExportSymbol>();
                                        var oExportSymbol = new ExportSymbol
                                        {
                                            Name = symbolName,
                                            ExportType = ExportFieldType.Numeric
                                        };
                                        // A decimal price is exported with 15 decimal places, so
                                        // its field is wider than the width used for whole prices.
                                        if (exercise.AttributeListManager.SummedPricing.ShowDecimals)
                                        {
                                            oExportSymbol.NumDecimalPlaces = 15;
                                            if (oJob.FixedWidths)
                                            {
                                                oExportSymbol.Width = 25;
                                            }
                                            else
                                            {
                                                oExportSymbol.Width = 16;
                                            }
                                        }
                                        else if (oJob.FixedWidths)
                                        {
                                            // Whole prices get width 9 only with fixed widths;
                                            // without them, the width is left as ExportSymbol sets
                                            // it.
                                            oExportSymbol.Width = 9;
                                        }

                                        // Summed-price symbols take their label from the BYO
                                        // headers, as Normal attributes do.
                                        oExportSymbol.VariableLabel =
                                            GenerateVariableLabel(exercise.ByoSettings, oJob);

                                        oExportSymbol.DataTags.Add(symbolName);

                                        exportSymbols.Add(oExportSymbol);
                                        return exportSymbols;
                                    };
                                    oSymbolTable.Add(oSymbol);
                                }
                            }
                        }

                        break;
                    }

                case QuestionType.AcbcCalibration:
                    {
                        // The calibration answer is a position on the scale, from 1 to the number
                        // of scale text entries.
                        oSymbol = new UploadSymbol
                        {
                            SymbolUse = enumType,
                            Name = Name,
                            UploadType = "int",
                            IsGeneratable = true,
                            Verifier = new RangeVerifier<long>
                            {
                                FieldType = QuestionType.ToDescription(),
                                Min = 1,
                                Max = oTemplate.CalibrationSettings.ScaleText.Count
                            },
                            Owner = this
                        };

                        if (progress != null)
                            progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));
                        oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oTemplate };
                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var symbolName = (string)oValues[0];
                            var exercise = (AcbcExercise)oValues[1];
                            var exportSymbols = new List<ExportSymbol>();

                            var oExportSymbol = new ExportSymbol
                            {
                                Name = symbolName,
                                ExportType = ExportFieldType.Numeric
                            };
                            if (oJob.FixedWidths)
                            {
                                // The calibration answer uses the same 3-character fixed width as
                                // a BYO level answer.
                                oExportSymbol.Width = 3;
                            }

                            oExportSymbol.VariableLabel =
                                GenerateVariableLabel(exercise.CalibrationSettings, oJob);

                            oExportSymbol.DataTags.Add(symbolName);

                            exportSymbols.Add(oExportSymbol);
                            return exportSymbols;
                        };
                        oSymbolTable.Add(oSymbol);

                        // The _shown companion is uploaded as int without a verifier and is not
                        // generatable. Its export lambda still emits a String field with width 3.
                        oSymbol = new UploadSymbol
                        {
                            SymbolUse = enumType,
                            Name = Name + "_shown",
                            UploadType = "int",
                            Owner = this
                        };

                        if (progress != null)
                            progress.Report(new ProgressUpdate(0,
                                "Loading upload symbol" + oSymbol.Name));
                        oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oTemplate };
                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var symbolName = (string)oValues[0];
                            var exercise = (AcbcExercise)oValues[1];
                            var exportSymbols = new List<ExportSymbol>();

                            var oExportSymbol = new ExportSymbol
                            {
                                Name = symbolName,
                                ExportType = ExportFieldType.String
                            };
                            if (oJob.FixedWidths)
                            {
                                oExportSymbol.Width = 3;
                            }

                            oExportSymbol.VariableLabel =
                                GenerateVariableLabel(exercise.CalibrationSettings, oJob);

                            oExportSymbol.DataTags.Add(symbolName);

                            exportSymbols.Add(oExportSymbol);
                            return exportSymbols;
                        };
                        oSymbolTable.Add(oSymbol);
                        break;
                    }

                case QuestionType.AcbcChoice:
                    {
                        // The choice answer is the winning concept, from 1 to the number of
                        // concepts per choice task.
                        oSymbol = new UploadSymbol
                        {
                            SymbolUse = enumType,
                            Name = Name,
                            UploadType = "int",
                            IsGeneratable = true,
                            Verifier = new RangeVerifier<long>
                            {
                                FieldType = QuestionType.ToDescription(),
                                Min = 1,
                                Max = oTemplate.DesignParams.NumConceptsPerChoiceTask
                            },
                            Owner = this
                        };

                        if (progress != null)
                            progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));
                        // Export args follow the same name-then-exercise order as the other types,
                        // which the lambda casts back by position.
                        oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oTemplate };
                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var symbolName = (string)oValues[0];
                            var exercise = (AcbcExercise)oValues[1];
                            var exportSymbols = new List<ExportSymbol>();
                            var oExportSymbol = new ExportSymbol { Name = symbolName, ExportType = ExportFieldType.Numeric };
                            if (oJob.FixedWidths)
                            {
                                oExportSymbol.Width = 3;
                            }

                            oExportSymbol.VariableLabel =
                                GenerateVariableLabel(exercise.TournamentSettings, oJob);

                            oExportSymbol.DataTags.Add(symbolName);

                            exportSymbols.Add(oExportSymbol);
                            return exportSymbols;
                        };
                        oSymbolTable.Add(oSymbol);

                        // The choice _shown symbol is uploaded as text, has no verifier and is not
                        // generatable.
                        oSymbol = new UploadSymbol
                        {
                            SymbolUse = enumType,
                            Name = Name + "_shown",
                            UploadType = "text",
                            Owner = this
                        };

                        if (progress != null)
                            progress.Report(new ProgressUpdate(0, "Loading upload symbol" + oSymbol.Name));
                        oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oTemplate };
                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var symbolName = (string)oValues[0];
                            var exercise = (AcbcExercise)oValues[1];
                            var exportSymbols = new List<ExportSymbol>();
                            var oExportSymbol = new ExportSymbol { Name = symbolName, ExportType = ExportFieldType.String };
                            if (oJob.FixedWidths)
                            {
                                // The width allows four characters for each concept shown in the
                                // task.
                                oExportSymbol.Width = exercise.DesignParams.NumConceptsPerChoiceTask * 4;
                            }

                            oExportSymbol.VariableLabel =
                                GenerateVariableLabel(exercise.TournamentSettings, oJob);

                            oExportSymbol.DataTags.Add(symbolName);
                            exportSymbols.Add(oExportSymbol);
                            return exportSymbols;
                        };
                        oSymbolTable.Add(oSymbol);
                        break;
                    }

                case QuestionType.AcbcMustHave:
                    {
                        // Must-have answers are only bounded below at 0; no upper limit is
                        // applied.
                        var oMust = new LowerBoundVerifier<long>
                        {
                            FieldType = QuestionType.ToDescription(),
                            Min = 0
                        };
                        // The answer is uploaded as an int with a lower bound of 0, but its export
                        // lambda emits a String field.
                        oSymbol = new UploadSymbol
                        {
                            SymbolUse = enumType,
                            Name = Name,
                            UploadType = "int",
                            Verifier = oMust,
                            IsGeneratable = true,
                            Owner = this
                        };

                        if (progress != null)
                            progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));
                        oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oTemplate };
                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var symbolName = (string)oValues[0];
                            var exercise = (AcbcExercise)oValues[1];
                            var exportSymbols = new List<ExportSymbol>();
                            var oExportSymbol = new ExportSymbol { Name = symbolName, ExportType = ExportFieldType.String };
                            if (oJob.FixedWidths)
                            {
                                oExportSymbol.Width = 3;
                            }

                            // The label is built from the must-have headers.
                            oExportSymbol.VariableLabel =
                                GenerateVariableLabel(exercise.MustHaveSettings, oJob);

                            oExportSymbol.DataTags.Add(symbolName);

                            exportSymbols.Add(oExportSymbol);
                            return exportSymbols;
                        };
                        oSymbolTable.Add(oSymbol);

                        // The _shown companion has no verifier; it is uploaded as text and
                        // exported as a string.
                        oSymbol = new UploadSymbol
                        {
                            SymbolUse = enumType,
                            Name = Name + "_shown",
                            UploadType = "text",
                            Owner = this
                        };

                        if (progress != null)
                            progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));
                        oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oTemplate };
                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var symbolName = (string)oValues[0];
                            var exercise = (AcbcExercise)oValues[1];
                            var exportSymbols = new List<ExportSymbol>();
                            var oExportSymbol = new ExportSymbol { Name = symbolName, ExportType = ExportFieldType.String };
                            if (oJob.FixedWidths)
                            {
                                // The shown field is given a width of 999 characters when fixed
                                // widths are used.
                                oExportSymbol.Width = 999;
                            }

                            oExportSymbol.VariableLabel =
                                GenerateVariableLabel(exercise.MustHaveSettings, oJob);

                            oExportSymbol.DataTags.Add(symbolName);
                            exportSymbols.Add(oExportSymbol);
                            return exportSymbols;
                        };
                        oSymbolTable.Add(oSymbol);
                        break;
                    }

                case QuestionType.AcbcUnacceptable:
                    {
                        // Same shape as must-have: an int answer bounded only below at 0, then a
                        // text _shown field.
                        var oMust = new LowerBoundVerifier<long>
                        {
                            FieldType = QuestionType.ToDescription(),
                            Min = 0
                        };
                        oSymbol = new UploadSymbol
                        {
                            SymbolUse = enumType,
                            Name = Name,
                            UploadType = "int",
                            Verifier = oMust,
                            IsGeneratable = true,
                            Owner = this
                        };

                        if (progress != null)
                            progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));
                        oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oTemplate };
                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var symbolName = (string)oValues[0];
                            var exercise = (AcbcExercise)oValues[1];
                            var exportSymbols = new List<ExportSymbol>();
                            var oExportSymbol = new ExportSymbol { Name = symbolName, ExportType = ExportFieldType.String };
                            if (oJob.FixedWidths)
                            {
                                oExportSymbol.Width = 3;
                            }

                            // The label comes from the unacceptable headers, so it can differ from
                            // the must-have label for the same exercise.
                            oExportSymbol.VariableLabel =
                                GenerateVariableLabel(exercise.UnacceptableSettings, oJob);

                            oExportSymbol.DataTags.Add(symbolName);

                            exportSymbols.Add(oExportSymbol);
                            return exportSymbols;
                        };
                        oSymbolTable.Add(oSymbol);

                        oSymbol = new UploadSymbol
                        {
                            SymbolUse = enumType,
                            Name = Name + "_shown",
                            UploadType = "text",
                            Owner = this
                        };

                        if (progress != null)
                            progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));
                        oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oTemplate };
                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var symbolName = (string)oValues[0];
                            var exercise = (AcbcExercise)oValues[1];
                            var exportSymbols = new List<ExportSymbol>();
                            var oExportSymbol = new ExportSymbol { Name = symbolName, ExportType = ExportFieldType.String };
                            if (oJob.FixedWidths)
                            {
                                // The same 999-character fixed width as the must-have _shown
                                // field.
                                oExportSymbol.Width = 999;
                            }

                            oExportSymbol.VariableLabel =
                                GenerateVariableLabel(exercise.UnacceptableSettings, oJob);

                            oExportSymbol.DataTags.Add(symbolName);
                            exportSymbols.Add(oExportSymbol);
                            return exportSymbols;
                        };
                        oSymbolTable.Add(oSymbol);
                        break;
                    }

                case QuestionType.AcbcScreening:
                    {
                        // The exercise is looked up again here, giving the same result as
                        // oTemplate above.
                        oTemplate = lighthouseProject.AcbcManager.ExerciseByQuestionName(Name);
                        // The number of concepts per screening task sets both how many answer
                        // symbols are created and the width of the _shown field.
                        var conceptsPerTask = oTemplate.DesignParams.NumConceptsPerScreeningTask;
                        // HTML is stripped from the labels to use as category text. If stripping
                        // leaves nothing, the raw label is used so the category keeps a name.
                        var sAccept = HtmlStringHelpers.StripHtml(oTemplate.ScreenerSettings.AcceptanceLabel);
                        // Example: an acceptance label of "<b>Yes</b>" becomes "Yes"; a label that
                        // is only markup, with no text, falls back to its raw form.
                        if (sAccept.Length == 0)
                        {
                            sAccept = oTemplate.ScreenerSettings.AcceptanceLabel;
                        }

                        var sReject = HtmlStringHelpers.StripHtml(oTemplate.ScreenerSettings.RejectionLabel);
                        if (sReject.Length == 0)
                        {
                            sReject = oTemplate.ScreenerSettings.RejectionLabel;
                        }

                        // Every concept shares one verifier in which the accept label maps to 1
                        // and the reject label maps to 0.
                        var oVerify = new CategoryVerifier(QuestionType.ToDescription(),
                            new KeyValuePair<string, int>(sAccept, 1),
                            new KeyValuePair<string, int>(sReject, 0));
                        // Concept suffixes start at 1, matching the names declared in
                        // AddVariablesToSymbolTable.
                        for (var iIndex = 1; iIndex <= conceptsPerTask; iIndex++)
                        {
                            // Example: with three concepts, Q_1, Q_2 and Q_3 are added in that
                            // order, each uploaded as bool through the shared category verifier,
                            // and then Q_shown follows.
                            oSymbol = new UploadSymbol
                            {
                                SymbolUse = enumType,
                                Name = Name + "_" + iIndex,
                                UploadType = "bool",
                                Verifier = oVerify,
                                IsGeneratable = true,
                                Owner = this
                            };

                            if (progress != null)
                                progress.Report(new ProgressUpdate(0,
                                    "Loading upload symbol " + oSymbol.Name));
                            oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oTemplate };
                            oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                            {
                                var symbolName = (string)oValues[0];
                                var exercise = (AcbcExercise)oValues[1];
                                var exportSymbols = new List<ExportSymbol>();
                                var oExportSymbol = new ExportSymbol
                                {
                                    Name = symbolName,
                                    ExportType = ExportFieldType.String
                                };
                                if (oJob.FixedWidths)
                                {
                                    // Each concept's answer is exported as a single-character
                                    // string field when fixed widths are on.
                                    oExportSymbol.Width = 1;
                                }

                                oExportSymbol.VariableLabel =
                                    GenerateVariableLabel(exercise.ScreenerSettings, oJob);

                                oExportSymbol.DataTags.Add(symbolName);

                                exportSymbols.Add(oExportSymbol);
                                return exportSymbols;
                            };
                            oSymbolTable.Add(oSymbol);
                        }

                        // One _shown symbol covers the whole screening task and is added after all
                        // the concept symbols.
                        oSymbol = new UploadSymbol
                        {
                            SymbolUse = enumType,
                            Name = Name + "_shown",
                            UploadType = "text",
                            Owner = this
                        };

                        if (progress != null)
                            progress.Report(new ProgressUpdate(0, "Loading upload symbol " + oSymbol.Name));
                        oSymbol.ToExportSymbolArgs = new object[] { oSymbol.Name, oTemplate };
                        oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
                        {
                            var symbolName = (string)oValues[0];
                            var exercise = (AcbcExercise)oValues[1];
                            var exportSymbols = new List<ExportSymbol>();
                            var oExportSymbol = new ExportSymbol { Name = symbolName, ExportType = ExportFieldType.String };
                            if (oJob.FixedWidths)
                            {
                                // The width allows four characters for each screening concept.
                                oExportSymbol.Width = exercise.DesignParams.NumConceptsPerScreeningTask * 4;
                            }

                            oExportSymbol.VariableLabel =
                                GenerateVariableLabel(exercise.ScreenerSettings, oJob);

                            oExportSymbol.DataTags.Add(symbolName);

                            exportSymbols.Add(oExportSymbol);
                            return exportSymbols;
                        };
                        oSymbolTable.Add(oSymbol);
                        break;
                    }
            }
        }

        /// <summary>
        /// Contributes no extra names; both lists are left as passed.
        /// </summary>
        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
        {
        }

        /// <summary>
        /// oNames is not read, so no extra names are renamed here.
        /// </summary>
        public void RenameAdditionalNames(Hashtable oNames)
        {
        }

        /// <summary>
        /// Adds nothing to oResults, so this question never reports verification errors.
        /// </summary>
        public void StudyVerify(ILighthouseProject a, int lQuestionIdx, int lPage, ErrorQueryResultList oResults)
        {
        }

        /// <summary>
        /// False here and null from GetQstObject go together. GetQstObjectForPageListSection still
        /// builds an item for page-list sections.
        /// </summary>
        public bool HasQstObject => false;

        public int QstOffset { get; set; }

        /// <summary>
        /// Always null, whatever project is given.
        /// </summary>
        public IQstItem GetQstObject(ILighthouseProject a)
        {
            return null;
        }

        /// <summary>
        /// The dictionary has three entries: the name as a string, the type converted by ToQstType,
        /// and the current QstOffset, which Clone does not copy.
        /// </summary>
        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager a)
        {
            // The item's key is a script expression that looks the question up by name at run
            // time.
            return new QstNamedItemDictionary("Quest",
                                            $"$authlib::GlobalQuestNameLookup{{\"{Name}\"}}")
                               {
                                   { "name", new QstString(Name) },
                                   {
                                       "type",
                                       new QstInteger(QuestionType.ToQstType(), -1)
                                   },
                                   { "offset", new QstOffset(QstOffset) }
                               };
        }

        /// <summary>
        /// Always null, whatever the symbol name is.
        /// </summary>
        public string GetListName(ILighthouseProject a, string symbol)
        {
            return null;
        }

        /// <summary>
        /// Returns null rather than an empty sequence, so callers that enumerate the result must
        /// check for null first.
        /// </summary>
        public IEnumerable<string> GetUsedLists()
        {
            return null;
        }

        /// <summary>
        /// Each ACBC question type maps to its own data category. The choice type maps to the
        /// category named AcbcChoiceTask.
        /// </summary>
        public DataCategory Category
        {
            get
            {
                switch (QuestionType)
                {
                    case QuestionType.AcbcByo:
                        return DataCategory.AcbcByo;
                    case QuestionType.AcbcCalibration:
                        return DataCategory.AcbcCalibration;
                    case QuestionType.AcbcChoice:
                        return DataCategory.AcbcChoiceTask;
                    case QuestionType.AcbcMustHave:
                        return DataCategory.AcbcMustHave;
                    case QuestionType.AcbcScreening:
                        return DataCategory.AcbcScreening;
                    case QuestionType.AcbcUnacceptable:
                        return DataCategory.AcbcUnacceptable;
                    default:
                        // Any type not handled above is reported under the system category.
                        return DataCategory.AcbcSystem;
                }
            }
        }

        /// <summary>
        /// Export symbols of this owner come from its upload symbols (LoadUploadSymbols), like a numeric question's.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            // Every call throws, whatever the arguments are.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only BYO questions with Normal attributes produce value labels. Every other case falls
        /// through to the empty list at the end.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            if (QuestionType == QuestionType.AcbcByo)
            {
                var exercise = lighthouseProject.AcbcManager.ExerciseByQuestionName(Name);
                // The export name is expected to be Name, an underscore, and a 1-based attribute
                // number. Example: with Name "Byo" and export name "Byo_3", the attribute index is
                // 2.
                var attributeIndex = int.Parse(exportName.Substring(Name.Length + 1)) - 1;
                // A suffix that is not a number makes int.Parse throw FormatException, and a
                // number past the last attribute makes the Attributes indexer fail.
                switch (exercise.AttributeListManager.Attributes[attributeIndex]
                        .AttributeType)
                {
                    // Example: a level list of Small, Medium and Large gives the values 1, 2 and 3
                    // with those labels.
                    case AcbcAttributeType.Normal:
                        // Value labels number the levels from 1, matching the range used by the
                        // BYO verifier.
                        return lighthouseProject.ListManager.GetParentListByNameOrDefault(exercise.AttributeListManager.Attributes[attributeIndex]
                            .LevelListName)
                            .Select((t, i) => new ExportSymbol.ValueLabel
                            {
                                Label = t.GetInternalLabelOrDisplayText(),
                                Value = i + 1
                            })
                            .ToList();
                }
            }

            // Non-BYO types, and BYO attributes that are not Normal, get an empty list.
            return new List<ExportSymbol.ValueLabel>();
        }

        /// <summary>
        /// Builds an export variable label from the question name and the headers chosen in the
        /// job. Example: Name "Q5" with Header1 "Pick one" and only the Header1 flag set gives "Q5
        /// - Pick one ", with a trailing space. With no flags set, the result is "Q5 - ".
        /// </summary>
        private string GenerateVariableLabel(IAcbcQuestionSettings oTemplate, ICreateExportSymbols oJob)
        {
            var sVariableText = Name + " - ";
            // Header1 and Header2 are separate bit flags, so either, both, or neither may be
            // appended.
            if ((oJob.SPSSVariableLabelSource &
                 ExportVariableLabelSources.Header1) ==
                ExportVariableLabelSources
                    .Header1)
            {
                // Each appended header is followed by one space, so a label with both headers ends
                // with a space.
                sVariableText += oTemplate.Header1Text.Text + " ";
            }

            if ((oJob.SPSSVariableLabelSource &
                 ExportVariableLabelSources.Header2) ==
                ExportVariableLabelSources
                    .Header2)
            {
                sVariableText += oTemplate.Header2Text.Text + " ";
            }

            if (oJob.StripHtmlFromLabels)
            {
                // HTML is stripped after the text is joined, so the fixed "Name - " prefix is
                // processed as well.
                sVariableText = HtmlStringHelpers.StripHtml(sVariableText);
            }

            // The returned label is not trimmed, so any trailing space from the last header
            // remains unless StripHtml removes it.
            return sVariableText;
        }
    }
}
