/*
 * Models the login question of a study: it holds header, footer, respondent-id label format, HTML
 * head, JavaScript and layout settings, plus a list of skips. The same state moves out through
 * clipboard XML (GetElement/SetElement), the versioned line-based project file (Save/Load),
 * printed documentation (PrintToFile), study verification (StudyVerify) and two Qst item trees
 * built for output. One skip list field is shared by the Skips property, message handling,
 * printing, verification and both Qst builders, and every read through Skips first stamps the list
 * with the fixed name Login. Save and the version 4 loader must read and write fields in the same
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

#pragma warning disable 618

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Every instance reports the same Name and QuestionType, and both setters throw
    /// NotSupportedException, so nothing can rename or retype a login question.
    /// </summary>
    public class LoginQuestion : IQuestion
    {
        /// <summary>
        /// Used as the question Name, as the print tree node name, as the source name stamped on
        /// the skips and as the "name" entry of the page-list Qst item.
        /// </summary>
        public const string DefaultName = "Login";

        /// <summary>
        /// Added as a conversion note only when a version 1 or 2 file is loaded.
        /// </summary>
        private const string PasswordChangedToLogin = "The Password question has been changed to the Login question.";

        public ElementAlignment BodyAlignment { get; set; }
        public bool CallJavaScript { get; set; }
        public FormattedText FooterText { get; set; }
        public FormattedText Header1Text { get; set; }
        public FormattedText Header2Text { get; set; }
        public string HtmlHead { get; set; }
        public string JavaScript { get; set; }
        public JavaScriptVerificationCallOrder JavaScriptCallOrder { get; set; }
        public FormattedText RespondentIdLabelsFormat { get; set; }
        public PrintSettings QuestionPS { get; set; }
        public string QuestWidth { get; set; }

        /// <summary>
        /// Backing store for Skips; the getter, Clone, printing and both Qst builders all work on
        /// this one instance.
        /// </summary>
        private SkipList _skipList;

        /// <summary>
        /// Gives every reference member a non-null value, so Clone, GetElement, PrintToFile and
        /// GetQstObject can dereference them without checks; JavaScript starts switched off with
        /// call order AFTER.
        /// </summary>
        public LoginQuestion()
        {
            JavaScriptCallOrder = JavaScriptVerificationCallOrder.AFTER;
            CallJavaScript = false;
            BodyAlignment = ElementAlignment.DEFAULT;
            HtmlHead = "";
            JavaScript = "";
            QuestWidth = "";
            Header1Text = new FormattedText("");
            Header2Text = new FormattedText("");
            FooterText = new FormattedText("");
            RespondentIdLabelsFormat = new FormattedText("");
            _skipList = new SkipList();
            QuestionPS = new PrintSettings();
        }

        /// <summary>
        /// Delegates to the typed Clone so both clone entry points return the same kind of copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Formatted texts, the skip list and print settings are cloned rather than shared, so
        /// editing the copy's text or skips leaves this question unchanged; string and enum members
        /// are copied by value.
        /// </summary>
        public IQuestion Clone()
        {
            return new LoginQuestion
            {
                BodyAlignment = BodyAlignment,
                CallJavaScript = CallJavaScript,
                HtmlHead = HtmlHead,
                JavaScriptCallOrder = JavaScriptCallOrder,
                JavaScript = JavaScript,
                Header1Text = (FormattedText) Header1Text.Clone(),
                Header2Text = (FormattedText) Header2Text.Clone(),
                FooterText = (FormattedText) FooterText.Clone(),
                RespondentIdLabelsFormat = (FormattedText) RespondentIdLabelsFormat.Clone(),
                Skips = _skipList.Clone(),
                QuestionPS = QuestionPS.Clone(),
                QuestWidth = QuestWidth
            };
        }

        #region IMessageEventListener
        
        string IMessageEventListener.Id => GetType().Name;


        /// <summary>
        /// The skip list handles the message; a failed response is passed back unchanged, while a
        /// successful one is replaced by a fresh default response, so anything carried in the skip
        /// list's success response goes no further.
        /// </summary>
        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent,
            IDictionary<string, object> dependencies)
        {
            var response = _skipList.ProcessMessage(messageEvent, dependencies);
            
            if (!response.Success)
            {
                return response;
            }
            
            return new MessageEventResponse();
        }

        #endregion

        #region IClipboardXml

        /// <summary>
        /// Root element name; SetElement accepts XML only when the root has this name.
        /// </summary>
        public const string ClipboardXmlElementName = "loginQuestion";

        public string ElementName => ClipboardXmlElementName;


        /// <summary>
        /// Child elements are written by name, and SetElement looks each one up by name, so their
        /// order here does not matter for round-tripping; enum values are written as their names
        /// and bool as XML boolean text.
        /// </summary>
        public XElement GetElement()
        {
            return new XElement(
                ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("header1Text", Header1Text.GetElement()),
                new XElement("header2Text", Header2Text.GetElement()),
                new XElement("footerText", FooterText.GetElement()),
                _skipList.GetElement(),
                QuestionPS.GetElement(),
                new XElement("htmlHead", HtmlHead),
                new XElement("callJavaScript", CallJavaScript),
                new XElement("javaScriptCallOrder", JavaScriptCallOrder),
                new XElement("javaScript", JavaScript),
                new XElement("questionWidth", QuestWidth),
                new XElement("bodyAlign", BodyAlignment),
                new XElement("passwordLabelsFormat", RespondentIdLabelsFormat.GetElement())
            );
        }

        /// <summary>
        /// Written into the version attribute; SetElement accepts only XML whose version equals
        /// this value, so raising it makes older clipboard XML load as a no-op.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";

        /// <summary>
        /// XML with another root name or version is ignored silently and leaves every field as it
        /// was. When the root matches, each child written by GetElement must be present, because
        /// the chained Element lookups throw on a missing one.
        /// </summary>
        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                Header1Text.SetElement(xml.Element("header1Text").Element("formattedText"));
                Header2Text.SetElement(xml.Element("header2Text").Element("formattedText"));
                FooterText.SetElement(xml.Element("footerText").Element("formattedText"));
                _skipList.SetElement(xml.Element("skips"));
                QuestionPS.SetElement(xml.Element("printSettings"));
                HtmlHead = Desktop.Data.Lighthouse.Application.Abstractions.XElementExtensions.ToPCNewLine(xml.Element("htmlHead"));
                CallJavaScript = (bool) xml.Element("callJavaScript");
                // Enum names are parsed case-insensitively, so "after" and "AFTER" both give the
                // same value.
                JavaScriptCallOrder =
                    (JavaScriptVerificationCallOrder) Enum.Parse(typeof(JavaScriptVerificationCallOrder),
                        xml.Element("javaScriptCallOrder").Value, true);
                JavaScript = Desktop.Data.Lighthouse.Application.Abstractions.XElementExtensions.ToPCNewLine(xml.Element("javaScript"));
                QuestWidth = Desktop.Data.Lighthouse.Application.Abstractions.XElementExtensions.ToPCNewLine(xml.Element("questionWidth"));
                BodyAlignment = (ElementAlignment) Enum.Parse(typeof(ElementAlignment),
                    xml.Element("bodyAlign").Value, true);
                RespondentIdLabelsFormat.SetElement(xml.Element("passwordLabelsFormat").Element("formattedText"));
            }
        }

        #endregion IClipboardXml
        #region IPrintSurvey

        /// <summary>
        /// Yields exactly one node, built from the print settings and renamed to Login, so the
        /// print-selection tree shows this question under its fixed name.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod method)
        {
            var node = QuestionPS.GetCheckTreeViewNode();
            node.Name = DefaultName;

            yield return node;
        }

        /// <summary>
        /// Takes the node at index 0 and removes it from the caller's list, so the next node moves
        /// to the front for whatever reads the list next. The list must hold at least one node, or
        /// the index throws. Returns true only when applying the node changed the print settings.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            var settingsChanged = false;
            
            var node = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);
            if (QuestionPS.SetCheckTreeViewNode(node))
            {
                settingsChanged = true;
            }
            
            return settingsChanged;
        }

        #endregion IPrintSurvey

        #region IPrintToFile

        /// <summary>
        /// Prints nothing unless the question is checked for printing or bForce is set. Output
        /// order is name and type, pre-skips, header 1, header 2, footer, then post-skips.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile,
            IDictionary<string, object> dependencies,
            bool bForce,
            ref Hashtable dictSettings)
        {
            if (!QuestionPS.Checked && !bForce)
            {
                return;
            }
            
            oFile.Header3("Question Name: Login");
            oFile.Label2("Type");
            oFile.WriteLine(QuestionType.ToDescription());
            oFile.ShortSeparator();
            
            // Pre-skips print only when the skip-logic setting key is present in dictSettings.
            object skipLogicKey = PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC;
            if (dictSettings.Contains(skipLogicKey))
            {
                _skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.PRE_SKIP, true);
            }

            object headerLabelsKey = PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS;
            var printHeaderLabels = dictSettings.Contains(headerLabelsKey);
            
            // Empty texts are left out entirely. For a non-empty text, the header-labels setting
            // decides whether a caption such as "Header 1" or a blank line comes before the text.
            // For example, with the setting absent and only Header2Text set, the output is one
            // blank line followed by that text.
            if (Header1Text.Text != "")
            {
                if (printHeaderLabels)
                {
                    oFile.Label1("Header 1");
                }
                else
                {
                    oFile.WriteLine("");
                }

                oFile.WriteLine(Header1Text.Text);
            }

            if (Header2Text.Text != "")
            {
                if (printHeaderLabels)
                {
                    oFile.Label1("Header 2");
                }
                else
                {
                    oFile.WriteLine("");
                }

                oFile.WriteLine(Header2Text.Text);
            }

            if (FooterText.Text != "")
            {
              
                if (printHeaderLabels)
                {
                    oFile.Label1("Footer");
                }
                else
                {
                    oFile.WriteLine("");
                }

                oFile.WriteLine(FooterText.Text);
            }
            
            // Post-skips go after the footer and depend on the same skip-logic key as the
            // pre-skips.
            object postSkipLogicKey = PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC;
            if (dictSettings.Contains(postSkipLogicKey))
            {
                _skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.POST_SKIP, true);
            }
        }

        #endregion IPrintToFile

        #region IProjectSi

        /// <summary>
        /// Version written by Save and the newest layout Load understands; the switch below has a
        /// branch for versions 1 to 4.
        /// </summary>
        private const int FileVersion = 4;

        /// <summary>
        /// The first line of the block is the format version. The version is checked and dispatched
        /// to a local loader that reads the rest of the block in that version's field order.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var version = reader.ReadLineInt32();

            // Older files go through a conversion prompt. If the reader declines, loading stops
            // with ProjectConversionCanceledException before any field is read. A version above 4
            // skips this check and reaches the default branch instead.
            if (version < FileVersion)
            {
                //Conversion needed.
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }
            
            // For example, version 3 passes the prompt and then runs Load03. Version 5, or 0 or
            // below, throws InvalidFileVersionException with the reader's current line.
            switch (version)
            {
                case 4:
                    Load04(reader, projectConversion, dependencies);
                    break;
                case 3:
                    Load03(reader, projectConversion, dependencies);
                    break;
                case 2:
                    Load02(reader, projectConversion, dependencies);
                    break;
                case 1:
                    Load01(reader, projectConversion, dependencies);
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
            
            // Version 1 has no print settings block, so QuestionPS keeps whatever it already held.
            // BodyAlignment, RespondentIdLabelsFormat, QuestWidth and the script fields are also
            // left untouched.
            void Load01(
                TextStreamReader reader1,
                IProjectConversion projectConversion1,
                IDictionary<string, object> iDictionary1)
            {
                Header1Text.Load(reader1, projectConversion1, iDictionary1);
                Header2Text.Load(reader1, projectConversion1, iDictionary1);
                // The two legacy response-required texts are read into throwaway objects only so
                // the reader moves past them. Skipping either read would shift every later field
                // by one block.
                var shortResponseRequired = new FormattedText("");
                shortResponseRequired.Load(reader1, projectConversion1, iDictionary1);
                var longResponseRequired = new FormattedText("");
                longResponseRequired.Load(reader1, projectConversion1, iDictionary1);
                FooterText.Load(reader1, projectConversion1, iDictionary1);
                _skipList.Load(reader1, projectConversion1, iDictionary1);
                projectConversion1.AddConversionNote(PasswordChangedToLogin);
            }

            // Same layout as version 1, with a print settings block added at the end.
            void Load02(
                TextStreamReader reader1,
                IProjectConversion projectConversion1,
                IDictionary<string, object> iDictionary1)
            {
                Header1Text.Load(reader1, projectConversion1, iDictionary1);
                Header2Text.Load(reader1, projectConversion1, iDictionary1);
                var shortResponseRequired = new FormattedText("");
                shortResponseRequired.Load(reader1, projectConversion1, iDictionary1);
                var longResponseRequired1 = new FormattedText("");
                longResponseRequired1.Load(reader1, projectConversion1, iDictionary1);
                FooterText.Load(reader1, projectConversion1, iDictionary1);
                _skipList.Load(reader1, projectConversion1, iDictionary1);
                QuestionPS.Load(reader1, projectConversion1, iDictionary1);
                projectConversion1.AddConversionNote(PasswordChangedToLogin);
            }
            
            // Version 3 adds the HTML head and JavaScript fields and drops the legacy texts.
            // BodyAlignment, RespondentIdLabelsFormat and QuestWidth are not stored and keep their
            // current values.
            void Load03(
                TextStreamReader reader1,
                IProjectConversion projectConversion1,
                IDictionary<string, object> iDictionary1)
            {
                Header1Text.Load(reader1, projectConversion1, iDictionary1);
                Header2Text.Load(reader1, projectConversion1, iDictionary1);
                // Reads and discards one integer line so the following footer block starts at the
                // right place.
                reader1.ReadLineInt32();
                FooterText.Load(reader1, projectConversion1, iDictionary1);
                HtmlHead = reader1.ReadTextBlock();
                CallJavaScript = reader1.ReadLineBoolean();
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder) reader1.ReadLineInt32();
                JavaScript = reader1.ReadTextBlock();
                _skipList.Load(reader1, projectConversion1, iDictionary1);
                QuestionPS.Load(reader1, projectConversion1, iDictionary1);
            }
            
            // Must mirror Save field for field. Changing the order in either one without the
            // other, and without raising FileVersion and keeping this branch for existing files,
            // misreads every field that follows.
            void Load04(
                TextStreamReader reader1,
                IProjectConversion projectConversion1,
                IDictionary<string, object> iDictionary1)
            {
                Header1Text.Load(reader1, projectConversion1, iDictionary1);
                Header2Text.Load(reader1, projectConversion1, iDictionary1);
                BodyAlignment = (ElementAlignment) reader1.ReadLineInt32();
                RespondentIdLabelsFormat.Load(reader1, projectConversion1, iDictionary1);
                FooterText.Load(reader1, projectConversion1, iDictionary1);
                QuestWidth = reader1.ReadLine();
                HtmlHead = reader1.ReadTextBlock();
                CallJavaScript = reader1.ReadLineBoolean();
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder) reader1.ReadLineInt32();
                JavaScript = reader1.ReadTextBlock();
                _skipList.Load(reader1, projectConversion1, iDictionary1);
                QuestionPS.Load(reader1, projectConversion1, iDictionary1);
            }
        }

        /// <summary>
        /// Writes the version first and then the fields in exactly the order Load04 reads them;
        /// enums are stored as their integer values.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(FileVersion.ToString());
            Header1Text.Save(writer, dependencies);
            Header2Text.Save(writer, dependencies);
            writer.WriteLine((int) BodyAlignment);
            RespondentIdLabelsFormat.Save(writer, dependencies);
            FooterText.Save(writer, dependencies);
            writer.WriteLine(QuestWidth);
            writer.WriteTextBlock(HtmlHead);
            writer.WriteLine(CallJavaScript);
            writer.WriteLine((int) JavaScriptCallOrder);
            writer.WriteTextBlock(JavaScript);
            _skipList.Save(writer, dependencies);
            QuestionPS.Save(writer, dependencies);
        }

        #endregion

        #region IStudyNode members
        /// <summary>
        /// Goes through the Skips getter on each read, so the skip list is stamped with the Login
        /// source name before its items are yielded as child nodes.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            for (var i = 0; i < Skips.Count; i++)
            {
                yield return Skips[i];
            }
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
        #endregion IStudyNode members

        #region ISupportSurveyPreviewMode
        /// <summary>
        /// Clears the shared skip list in place, so preview runs with no skips at all. Clones made
        /// earlier are not affected, because they hold their own copy.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            Skips.Clear();
        }
        #endregion ISupportSurveyPreviewMode

        #region IQuestion members

        /// <summary>
        /// The type is always Login; the setter throws.
        /// </summary>
        public QuestionType QuestionType
        {
            get => QuestionType.Login;
            set => throw new NotSupportedException();
        }

        public bool IsClipboardable => false;

        public string Name
        {
            get => DefaultName;
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Every get stamps the list with the Login source name before returning it. The setter
        /// replaces the shared instance, so later Clone, printing and Qst output use the new list.
        /// </summary>
        public SkipList Skips
        {
            get
            {
                _skipList.SetSkipsFrom(DefaultName);
                return _skipList;
            }
            set => _skipList = value;
        }

        /// <summary>
        /// A login question contributes no variables, so this returns 0 and the symbol-table and
        /// naming methods below do nothing.
        /// </summary>
        public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
        {
            return 0;
        }

        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            return null;
        }

        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
        {
        }

        public void LoadUploadSymbols(ILighthouseProject lighthouseProject,
            IList<UploadSymbol> oSymbolTable,
            SymbolUsageContext enumType,
            IProgress<ProgressUpdate> progress,
            string strLoopSuffix = "")
        {
        }

        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
        {
        }

        public void RenameAdditionalNames(Hashtable oNames)
        {
        }

        /// <summary>
        /// Each script-bearing text is checked, and every error message starts with a prefix naming
        /// the login question and the part it came from, such as "Login Question - Footer - ".
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject,
            int questionIdx,
            int page,
            ErrorQueryResultList errorQueryResults)
        {
            var prefix = "Login Question - ";
            
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, $"{prefix}Header 1 - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, $"{prefix}Header 2 - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, $"{prefix}Footer - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(HtmlHead, $"{prefix}HTML <head> Tag - ", true));
            // The JavaScript is verified only while CallJavaScript is on, so a disabled script
            // with errors raises nothing.
            if (CallJavaScript)
            {
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(JavaScript, $"{prefix}JavaScript - ", true));
            }

            // The skips are stamped with the source name before they are verified, so their error
            // context matches this question.
            _skipList.SetSkipsFrom(DefaultName);
            _skipList.StudyVerify(lighthouseProject, questionIdx, page, errorQueryResults, prefix);

            // The loop check is skipped in Preview mode. Otherwise a login question inside a
            // loop adds one error.
            if (lighthouseProject.StudyMode != ProjectMode.Preview &&
                !this.VerifyQuestionNotInLoop(
                    lighthouseProject,
                    "The {0} question '{1}' is involved in a loop.  {0} questions may not be included in a loop.",
                    out var errorQueryResult))
            {
                errorQueryResults.Add(errorQueryResult);
            }
        }

        #endregion
        
        #region IQuestWriter
        public int QstOffset { get; set; }

        public bool HasQstObject => true;

        /// <summary>
        /// Builds the "Start" dictionary. Header 1, header 2, the respondent-id labels (under the
        /// key "passwords") and the footer are always added. JavaScript, head tag, body alignment
        /// and width are added only when set away from their defaults.
        /// </summary>
        public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            var qst = new QstItemDictionary("Start", true);


            if (CallJavaScript)
            {
                // Holds the call order text and the script, which is converted through the
                // project's authoring symbol table and configuration, under the key "js_custom".
                var qsJavaScript = new QstItemDictionary("Jscript", true);
                qsJavaScript.Add("call_order",
                    new QstString(JavaScriptCallOrder.ToDescription())
                );
                qsJavaScript.Add("code", new QstString(
                        ScriptMethods.EmbeddedScriptToEmbeddedPerl(JavaScript,
                            lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                            lighthouseProject.CalvaVelManager.AuthoringConfiguration
                        )
                    )
                );

                qst.Add("js_custom", qsJavaScript);
            }

            // The head is tested after trimming, so a whitespace-only head is left out. QuestWidth
            // below is compared untrimmed, so a width of " " would still be written.
            if (HtmlHead.Trim() != "")
            {
                qst.Add("head_tag", new QstString(
                        ScriptMethods.EmbeddedScriptToEmbeddedPerl(HtmlHead,
                            lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                            lighthouseProject.CalvaVelManager.AuthoringConfiguration
                        )
                    )
                );
            }

            if (BodyAlignment != ElementAlignment.DEFAULT)
            {
                // The alignment's description is lower-cased before it is written.
                qst.Add("body_align", new QstString(BodyAlignment.ToDescription().ToLower()));
            }

            if (QuestWidth != "")
            {
                qst.Add("quest_width", new QstString(QuestWidth));
            }

            qst.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            qst.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            qst.Add("passwords", RespondentIdLabelsFormat.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            qst.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            return qst;
        }

        #endregion IQuestWriter

        #region ISPQuestWriter

        /// <summary>
        /// Describes the question for the page list: name, Qst type code and offset, plus pre-skip
        /// and post-skip entries that are added only when that kind of skip exists.
        /// </summary>
        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
        {
            var jsonArray = new QstNamedItemDictionary(
                "Quest",
                "$authlib::GlobalQuestNameLookup{\"Login\"}")
            {
                { "name", new QstString(DefaultName) },
                { "type", new QstInteger(QuestionType.Login.ToQstType(), -1) },
                { "offset", new QstOffset(QstOffset) },
            };

            
            // Reads the field directly rather than through Skips, so the skips are not stamped
            // with the source name here; with no skips at all, neither skip key appears.
            var skipList = _skipList.GetSkips(SkipType.PRE_SKIP);
            if (skipList.Count > 0)
            {
                jsonArray.Add("pre_skip", skipList.GetQstObject(scriptManager));
            }
            
            skipList = _skipList.GetSkips(SkipType.POST_SKIP);
            if (skipList.Count > 0)
            {
                jsonArray.Add("post_skip", skipList.GetQstObject(scriptManager));
            }
            
            return jsonArray;
        }

        #endregion
    }
}
