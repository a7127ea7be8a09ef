/*
 * Models a survey question made only of text: two headers, a body and a footer as formatted text,
 * plus optional HTML head content, a custom JavaScript verification script, a width string, print
 * settings and a skip list. The same fields move through three formats. GetElement and SetElement
 * handle clipboard XML. Save and Load handle a line-based project file, where version 3 is written
 * and versions 1 to 3 are read. GetQstObject and GetQstObjectForPageListSection build qst item
 * dictionaries. The skip list is the main shared state: the Skips property stamps the current Name
 * onto it on every read, while most members use the field directly. Save and each Load branch
 * depend on reading and writing fields in exactly the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using System.Linq;
using LighthouseStudio.Core.Classes.Scripting;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;


namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A question that collects no answer, so it declares one Carry variable and no CiW variables.
    /// It still takes part in cloning, clipboard copy, printing, persistence, verification and
    /// preview like other questions.
    /// </summary>
    public class TextQuestion : IQuestion, ICloneable<IQuestion>, ICloneable, IMessageEventListener, IClipboardXml, IPrintSurvey, IPersistProjectData, IStudyNode, ISupportSurveyPreviewMode
    {
        /// <summary>
        /// Backing store for Skips. Members that read this field directly skip the
        /// SetSkipsFrom(Name) call that the Skips getter performs; StudyVerify makes that call
        /// itself.
        /// </summary>
        private SkipList _skipList;
        /// <summary>
        /// SetElement only reads an element whose version attribute equals this value, so XML from
        /// any other clipboard version is silently ignored.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "textQuestion";
        /// <summary>
        /// Save writes this number first. Load reads versions 1 and 2 only after
        /// reader.ShouldConvert() agrees, and rejects any version other than 1 to 3.
        /// </summary>
        private const int CurrentFileVersion = 3;

        /// <summary>
        /// Every text and settings object starts non-null and every string starts empty. Clone,
        /// Save, PrintToFile and GetQstObject dereference these members without null checks.
        /// </summary>
        public TextQuestion()
        {
            QstOffset = 0;
            CallJavaScript = false;
            // New questions run their custom verification after the built-in checks, but only once
            // CallJavaScript is switched on.
            JavaScriptCallOrder = JavaScriptVerificationCallOrder.AFTER;
            QuestionText = new FormattedText("");
            FooterText = new FormattedText("");
            Header1Text = new FormattedText("");
            Header2Text = new FormattedText("");
            QuestionPS = new PrintSettings();
            _skipList = new SkipList();
            HtmlHead = "";
            JavaScript = "";
            Name = "";
            QuestWidth = "";
        }

        public FormattedText QuestionText { get; set; }

        public bool CallJavaScript { get; set; }

        public FormattedText FooterText { get; set; }

        public FormattedText Header1Text { get; set; }

        public FormattedText Header2Text { get; set; }

        public string HtmlHead { get; set; }

        public string JavaScript { get; set; }

        public JavaScriptVerificationCallOrder JavaScriptCallOrder { get; set; }

        public PrintSettings QuestionPS { get; set; }
        
        /// <summary>
        /// Free-form width text. It is emitted as quest_width only when non-empty, and only file
        /// version 3 stores it.
        /// </summary>
        public string QuestWidth { get; set; }

        /// <summary>
        /// Explicit ICloneable implementation that forwards to the typed Clone, so both interfaces
        /// produce the same copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Deep-copies the formatted texts, skip list and print settings through their own Clone
        /// methods, while strings and value fields are assigned directly. QstOffset is not copied,
        /// so the clone keeps the constructor value 0. Skips is assigned through its setter, which
        /// replaces the clone's own empty list.
        /// </summary>
        public IQuestion Clone()
        {
            return new TextQuestion
            {
                QuestionText = QuestionText.Clone(),
                CallJavaScript = CallJavaScript,
                FooterText = FooterText.Clone(),
                Header1Text = Header1Text.Clone(),
                Header2Text = Header2Text.Clone(),
                HtmlHead = HtmlHead,
                JavaScript = JavaScript,
                JavaScriptCallOrder = JavaScriptCallOrder,
                Name = Name,
                Skips = _skipList.Clone(),
                QuestionPS = QuestionPS.Clone(),
                QuestWidth = QuestWidth
            };
        }
        
        #region IMessageEventListener Members

        /// <summary>
        /// Reports the runtime type name, so this class identifies itself as "TextQuestion".
        /// </summary>
        string IMessageEventListener.Id
        {
            get { return GetType().Name; }
        }

        /// <summary>
        /// Only the skip list reacts to messages. A failed response is passed back unchanged; a
        /// successful one is replaced by a new default response, so anything else the skip list
        /// returned is not propagated.
        /// </summary>
        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            MessageEventResponse r = _skipList.ProcessMessage(messageEvent, dependencies);

            if (!r.Success) return r;
                                                 
            return new MessageEventResponse();
        }
        #endregion

        #region IClipboardXml Members

        public string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        /// <summary>
        /// Each formatted text is wrapped in a named element (header1Text, bodyText and so on). The
        /// skip list and print settings add their own elements, which SetElement later looks up as
        /// "skips" and "printSettings". Booleans and the enum are written as their ToString text.
        /// </summary>
        public XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                                new XAttribute("version", ClipboardXmlCurrentVersion),
                                new XElement("name", Name),
                                new XElement("header1Text", Header1Text.GetElement()),
                                new XElement("header2Text", Header2Text.GetElement()),
                                new XElement("bodyText", QuestionText.GetElement()),
                                new XElement("footerText", FooterText.GetElement()),
                                _skipList.GetElement(),
                                QuestionPS.GetElement(),
                                new XElement("htmlHead", HtmlHead),
                                new XElement("callJavaScript", CallJavaScript),
                                new XElement("javaScriptCallOrder", JavaScriptCallOrder),
                                new XElement("javaScript", JavaScript),
                                new XElement("questionWidth", QuestWidth));
        }


        /// <summary>
        /// Children are found by name, so their order does not matter. The version attribute and
        /// every child that is read must be present, because the code calls .Value and Element(...)
        /// on them without null checks.
        /// </summary>
        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                Name = xml.Element("name").ToPCNewLine();

                // Each wrapper element written by GetElement is unwrapped to its "formattedText"
                // child before being handed to the text object.
                Header1Text.SetElement(xml.Element("header1Text").Element("formattedText"));
                Header2Text.SetElement(xml.Element("header2Text").Element("formattedText"));
                QuestionText.SetElement(xml.Element("bodyText").Element("formattedText"));
                FooterText.SetElement(xml.Element("footerText").Element("formattedText"));
                _skipList.SetElement(xml.Element("skips"));

                QuestionPS.SetElement(xml.Element("printSettings"));
                HtmlHead = xml.Element("htmlHead").ToPCNewLine();
                // The explicit XElement-to-bool conversion reads the "True"/"False" text that
                // GetElement writes.
                CallJavaScript = (bool)xml.Element("callJavaScript");
                // Parsing ignores case, so "after" and "AFTER" both map to the same call-order
                // value.
                JavaScriptCallOrder = (JavaScriptVerificationCallOrder)Enum.Parse(typeof(JavaScriptVerificationCallOrder), xml.Element("javaScriptCallOrder").Value, true);
                JavaScript = xml.Element("javaScript").ToPCNewLine();
                QuestWidth = xml.Element("questionWidth").ToPCNewLine();
            }
        }
        #endregion

        #region IPrintSurvey

        /// <summary>
        /// Contributes exactly one print-tree node, taken from the print settings and labelled with
        /// the question name.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod method)
        {
            CheckTreeViewNode node = QuestionPS.GetCheckTreeViewNode();
            node.Name = Name;

            yield return node;
        }

        /// <returns>Returns true if the underlying object has been changed otherwise false</returns>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod method)
        {
            // The caller passes one shared list for all items. Removing index 0 consumes this
            // question's node so the next item finds its own node at the front. The list must
            // therefore be non-empty, matching the single node GetTreeViewNodes yields.
            bool changed = false;

            CheckTreeViewNode node = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);

            if (QuestionPS.SetCheckTreeViewNode(node))
            {
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Nothing is printed unless the question is checked for printing or bForce is set. Output
        /// follows a fixed order: name and type, pre-skips, the four text blocks, post-skips, head
        /// tag and then JavaScript. Each optional section also depends on a key in dictSettings.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            if (!QuestionPS.Checked && !bForce)
                return;

            oFile.Header3("Question Name: " + Name);
            oFile.Label2("Type");
            oFile.WriteLine(QuestionType.ToDescription());
            oFile.ShortSeparator();

            // Pre-skips print before the text so the listing reads in the same order the logic
            // runs; post-skips print after the footer further down.
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
                _skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.PRE_SKIP, true);

            // When header labels are requested each non-empty block gets a label such as "Body";
            // otherwise a blank line separates the blocks. Empty blocks print nothing at all.
            bool bHeaderLabel = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);

            if (Header1Text.Text != "")
            {
                if (bHeaderLabel)
                    oFile.Label1("Header 1");
                else
                    oFile.WriteLine("");

                oFile.WriteLine(Header1Text.Text);
            }
            if (Header2Text.Text != "")
            {
                if (bHeaderLabel)
                    oFile.Label1("Header 2");
                else
                    oFile.WriteLine("");

                oFile.WriteLine(Header2Text.Text);
            }
            if (QuestionText.Text != "")
            {
                if (bHeaderLabel)
                    oFile.Label1("Body");
                else
                    oFile.WriteLine("");

                oFile.WriteLine(QuestionText.Text);
            }
            if (FooterText.Text != "")
            {
                if (bHeaderLabel)
                    oFile.Label1("Footer");
                else
                    oFile.WriteLine("");

                oFile.WriteLine(FooterText.Text);
            }

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
                _skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.POST_SKIP, true);
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG) && HtmlHead != "")
            {
                oFile.Label1("HTML <head> Tag");
                oFile.WriteLine(HtmlHead);
            }
            // All three conditions must hold, so a script that exists but is switched off is not
            // printed.
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION) && CallJavaScript && JavaScript != "")
            {
                oFile.Label1("JavaScript Verification");
                oFile.Label2("Call Order");
                // Only BEFORE and AFTER produce a call-order line; any other value prints just the
                // label.
                switch (JavaScriptCallOrder)
                {
                    case JavaScriptVerificationCallOrder.BEFORE:
                        oFile.WriteLine("Before other" + " verification");
                        break;
                    case JavaScriptVerificationCallOrder.AFTER:
                        oFile.WriteLine("After other" + " verification");
                        break;
                }
                oFile.WriteLine("");
                oFile.WriteLine(JavaScript);
            }
        }

        #endregion

        #region IPersistProjectData

        /// <summary>
        /// The first line is the version. For an older version the reader is asked whether to
        /// convert, and a refusal aborts with ProjectConversionCanceledException. Each branch reads
        /// fields in the same order Save writes them, and later versions only append fields at the
        /// end.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int version = reader.ReadLineInt32();
            if (version < CurrentFileVersion)
            {
                if (!reader.ShouldConvert())
                    throw new ProjectConversionCanceledException();
            }

            // Versions above 3 pass the conversion check but still land in default, as do 0 and
            // negative numbers.
            switch (version)
            {
                case 3:
                    {
                        CallJavaScript = reader.ReadLineBoolean();
                        // The enum is stored as its integer value, and the cast does not check
                        // that the number names a defined member.
                        JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                        QuestionText.Load(reader, projectConversion, dependencies);
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        _skipList.Load(reader, projectConversion, dependencies);
                        HtmlHead = reader.ReadTextBlock();
                        JavaScript = reader.ReadTextBlock();
                        Name = reader.ReadLine();
                        QuestionPS.Load(reader, projectConversion, dependencies);
                        QuestWidth = reader.ReadLine();

                        break;
                    }
                // Version 2 has no width line, so QuestWidth keeps its current value, which is ""
                // on a new instance.
                case 2:
                    {
                        CallJavaScript = reader.ReadLineBoolean();
                        JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                        QuestionText.Load(reader, projectConversion, dependencies);
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        _skipList.Load(reader, projectConversion, dependencies);
                        HtmlHead = reader.ReadTextBlock();
                        JavaScript = reader.ReadTextBlock();
                        Name = reader.ReadLine();
                        QuestionPS.Load(reader, projectConversion, dependencies);
                        break;
                    }
                // Version 1 also lacks print settings, so QuestionPS keeps its constructed
                // defaults.
                case 1:
                    {
                        
                        CallJavaScript = reader.ReadLineBoolean();
                        JavaScriptCallOrder = (JavaScriptVerificationCallOrder)reader.ReadLineInt32();
                        QuestionText.Load(reader, projectConversion, dependencies);
                        FooterText.Load(reader, projectConversion, dependencies);
                        Header1Text.Load(reader, projectConversion, dependencies);
                        Header2Text.Load(reader, projectConversion, dependencies);
                        _skipList.Load(reader, projectConversion, dependencies);
                        HtmlHead = reader.ReadTextBlock();
                        JavaScript = reader.ReadTextBlock();
                        Name = reader.ReadLine();
                        break;
                    }
                default:
                    {
                        // The exception carries the reader's Line value, which identifies where
                        // the bad version was read.
                        throw new InvalidFileVersionException(reader.Line);
                    }
            }
        }

        /// <summary>
        /// Writes version 3. Any change to this order, or any new field, must be mirrored in Load's
        /// case 3, plus a new version number if older files are still to be read.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(CallJavaScript);
            writer.WriteLine((int)JavaScriptCallOrder);
            QuestionText.Save(writer, dependencies);
            FooterText.Save(writer, dependencies);
            Header1Text.Save(writer, dependencies);
            Header2Text.Save(writer, dependencies);
            _skipList.Save(writer, dependencies);
            writer.WriteTextBlock(HtmlHead);
            writer.WriteTextBlock(JavaScript);
            writer.WriteLine(Name);
            QuestionPS.Save(writer, dependencies);
            writer.WriteLine(QuestWidth);
        }

        #endregion

        #region IStudyNode Members

        /// <summary>
        /// Skips are the only child nodes. They come from the field, so their SetSkipsFrom state is
        /// whatever it was last set to.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            foreach (Skip skip in _skipList)
                yield return skip;
        }

        /// <summary>
        /// Double dispatch: the visitor's overload for this question type handles it, and children
        /// are not visited here.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region ISupportSurveyPreviewMode Members

        /// <summary>
        /// Preview turns off custom verification and removes all skips on this instance. Going
        /// through Skips stamps the name before clearing.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            CallJavaScript = false;
            Skips.Clear();
        }

        #endregion

        #region IQuestion Members

        /// <summary>
        /// The type is fixed to Text, and assigning it throws NotSupportedException.
        /// </summary>
        public QuestionType QuestionType { get { return QuestionType.Text; } set { throw new NotSupportedException(); } }

        public bool IsClipboardable
        {
            get
            {
                return true;
            }
        }

        public string Name { get; set; }

        /// <summary>
        /// Each read calls SetSkipsFrom with the current Name, so callers see skips tied to the
        /// name as it stands after any rename. The setter swaps in a different list object.
        /// </summary>
        public SkipList Skips
        {
            get
            {
                _skipList.SetSkipsFrom(Name);
                return _skipList;
            }
            set { _skipList = value; }
        }

        /// <summary>
        /// A text question contributes no CiW variables.
        /// </summary>
        public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
        {
            return 0;
        }

        /// <summary>
        /// Returns null rather than an empty sequence, so callers must handle null.
        /// </summary>
        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            return null;
        }

        /// <summary>
        /// Registers the question name as a single variable of Carry type.
        /// </summary>
        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
        {
            symbolTable.AddVariableDeclaration(Name, CalvaVelType.Carry);
        }

        /// <summary>
        /// Intentionally empty: this question adds no upload symbols.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1801:ReviewUnusedParameters", MessageId = "5#")]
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
        /// Every script-bearing text is checked with a location prefix; for Name "Q1" a header
        /// error is reported under "Question 'Q1' - Header 1 - ". The JavaScript is checked only
        /// when enabled.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, int questionIdx, int pageIndex, ErrorQueryResultList errorQueryResults)
        {
            string questionPrefixString = "Question '" + Name + "' - ";

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, questionPrefixString + "Header 1 - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, questionPrefixString + "Header 2 - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(QuestionText.Text, questionPrefixString + "Body Text - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, questionPrefixString + "Footer - ", true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(HtmlHead, questionPrefixString + "HTML <head> Tag - ", true));
            if (CallJavaScript)
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(JavaScript, questionPrefixString + "JavaScript - ", true));
            // Verification uses the field rather than Skips, so the name is stamped onto the list
            // explicitly before the skips are verified.
            _skipList.SetSkipsFrom(Name);
            _skipList.StudyVerify(lighthouseProject, questionIdx, pageIndex, errorQueryResults, questionPrefixString);
        }
        #endregion

        #region IQstObject implementation
        public bool HasQstObject
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Used to track offsets within Question text.
        /// </summary>
        public int QstOffset { get; set; }

        /// <summary>
        /// Builds a "Filler" dictionary. The js_custom entry appears only when the script is
        /// enabled, and head_tag only when the head text is not blank after trimming. The four text
        /// entries are always added, even when empty.
        /// </summary>
        public BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions.IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            var qstItem = new BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstItemDictionary("Filler", true);

            if (CallJavaScript)
            {
                // The script and its call order are nested in their own dictionary. Both the
                // script and the head tag are converted by EmbeddedScriptToEmbeddedPerl using the
                // project's authoring symbol table and configuration.
                var jsDict = new BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstItemDictionary("Jscript",true)
                    {
                        {"call_order", new QstString(JavaScriptCallOrder.ToDescription())},
                        {"code", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(JavaScript, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration))}
                    };
                qstItem.Add("js_custom", jsDict);
            }

            if (HtmlHead.Trim() != "")
            {
                qstItem.Add("head_tag", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(HtmlHead, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            if (QuestWidth != "")
            {
                qstItem.Add("quest_width", new QstString(QuestWidth));
            }

            qstItem.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            qstItem.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            qstItem.Add("body", QuestionText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            qstItem.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            return qstItem;
        }

        /// <summary>
        /// Produces the page-list entry, keyed by a lookup expression built from the name; for Name
        /// "Q1" the key is $authlib::GlobalQuestNameLookup{"Q1"}. The entry carries the name, the
        /// qst type code and QstOffset. Names containing a double quote would end up inside that
        /// quoted key text unchanged.
        /// </summary>
        public BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions.IQstItem GetQstObjectForPageListSection(BRASATEC.Desktop.Data.Lighthouse.Scripting.ICalvaVelManager scriptManager)
        {
            var qstItem = new BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstNamedItemDictionary("Quest", "$authlib::GlobalQuestNameLookup{\"" + Name + "\"}")
            {
                { "name", new QstString(Name)},
                { "type", new QstInteger(QuestionType.ToQstType())},
                { "offset", new QstOffset(QstOffset)}
            };

            // Pre-skips and post-skips are split from the field. Each is added only when the
            // filtered list has entries, so a question without skips emits neither key.
            SkipList preSkips = _skipList.GetSkips(SkipType.PRE_SKIP);
            if (preSkips.Count > 0)
            {
                qstItem.Add("pre_skip", preSkips.GetQstObject(scriptManager));
            }

            SkipList postSkips = _skipList.GetSkips(SkipType.POST_SKIP);
            if (postSkips.Count > 0)
            {
                qstItem.Add("post_skip", postSkips.GetQstObject(scriptManager));
            }

            return qstItem;
        }
        #endregion
    }
}
