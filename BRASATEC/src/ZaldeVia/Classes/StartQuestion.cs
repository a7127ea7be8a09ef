/*
 * Models the fixed "Start" question of a study: header, footer and password-label text, an HTML
 * head fragment, optional custom JavaScript, body alignment, question width, skip logic and print
 * settings. The same state moves through four formats: a line-based study file (Save writes
 * version 4, and Load sends each older version to its own reader), clipboard XML at version "1",
 * .NET binary serialization, and Qst objects for output. The name is the constant "Start", and
 * every Name setter discards its value. Each read of Skips stamps that name into the skip array.
 * Versions 1 and 2 held username and password labels, and these are moved into the study file's
 * conversion cache instead of onto this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Binary serialization uses the constructor taking SerializationInfo together with
    /// GetObjectData, and both must use the same key names.
    /// </summary>
    [Serializable]
    public class StartQuestion : DataClipboardModel<StartQuestion>, IPrintStudy, IQuestion, IClipboardXml, IStudyNode
    {
        /// <summary>
        /// Save writes this value as the first line, and Load's case 4 must match it. To change the
        /// layout, raise both, keep a reader for the old layout and add a case for it.
        /// </summary>
        private const int CurrentVersion = 4;

        /// <summary>
        /// The question's only name. Both Name properties, PrintToFile, the tree node, skip
        /// stamping and the Qst output all use it.
        /// </summary>
        const string m_strName = "Start";
        /// <summary>
        /// Backing store for Skips. Some members use this field directly and so skip the name
        /// stamping that the property getter does.
        /// </summary>
        SkipArray m_oSkips;

        /// <summary>
        /// Creates every reference member so that GetElement, Save, PrintToFile, GetQstObject and
        /// Clone can dereference them without null checks. JavaScript starts off with call order
        /// AFTER, alignment DEFAULT and strings empty. QstOffset stays 0.
        /// </summary>
        public StartQuestion()
            : base()
        {
            JavaScriptCallOrder = EJavaScriptCallOrder.Enum.AFTER;
            CallJavaScript = false;
            BodyAlignment = EAlign.Enum.DEFAULT;
            HtmlHead = "";
            JavaScript = "";
            QuestWidth = "";
            Header1Text = new FormattedText();
            Header2Text = new FormattedText();
            FooterText = new FormattedText();
            PwdLabelsFormat = new FormattedText();
            m_oSkips = new SkipArray();
            QuestionPS = new PrintSettings();
        }

        /// <summary>
        /// Reads the keys GetObjectData writes. GetValue throws if a key is missing. Assigning Name
        /// has no effect because its setter is a no-op. Assigning Skips replaces the default skip
        /// array with the stored one.
        /// </summary>
        public StartQuestion(SerializationInfo info, StreamingContext context)
        {
            BodyAlignment = (EAlign.Enum) info.GetInt32("BodyAlignment");
            CallJavaScript = info.GetBoolean("CallJavaScript");
            FooterText = (FormattedText) info.GetValue("FooterText", typeof(FormattedText));
            Header1Text = (FormattedText) info.GetValue("Header1Text", typeof(FormattedText));
            Header2Text = (FormattedText) info.GetValue("Header2Text", typeof(FormattedText));
            HtmlHead = info.GetString("HtmlHead");
            JavaScript = info.GetString("JavaScript");
            JavaScriptCallOrder = (EJavaScriptCallOrder.Enum) info.GetInt32("JavaScriptCallOrder");
            Name = info.GetString("Name");
            PwdLabelsFormat = (FormattedText) info.GetValue("PwdLabelsFormat", typeof(FormattedText));
            QuestWidth = info.GetString("QuestWidth");
            QuestionPS = (PrintSettings) info.GetValue("QuestionPS", typeof(PrintSettings));
            Skips = (SkipArray) info.GetValue("Skips", typeof(SkipArray));
        }

        /// <summary>
        /// Read only by GetQstObjectForPageListSection as the "offset" item, and it must be set by
        /// the caller before that. Save, the XML methods, serialization and Clone do not carry it.
        /// </summary>
        public int QstOffset { get; set; }

        #region IQuestion Interface

        /// <summary>
        /// Renaming through IQuestion is ignored, so the question always reports "Start".
        /// </summary>
        string IQuestion.Name
        {
            get { return m_strName; }
            set { }
        }

        public EQuestionType.Enum QuestionType
        {
            get { return EQuestionType.Enum.START; }
        }

        /// <summary>
        /// Forwards to the public property so that interface callers also get the name stamped into
        /// the skips.
        /// </summary>
        SkipArray IQuestion.Skips
        {
            get { return this.Skips; }
            set { this.Skips = value; }
        }
        #endregion

        public EAlign.Enum BodyAlignment { get; set; }

        public bool CallJavaScript { get; set; }

        public FormattedText FooterText { get; set; }

        public FormattedText Header1Text { get; set; }

        public FormattedText Header2Text { get; set; }

        public string HtmlHead { get; set; }

        public string JavaScript { get; set; }

        public EJavaScriptCallOrder.Enum JavaScriptCallOrder { get; set; }

        /// <summary>
        /// The setter discards the value, so the name stays "Start" after deserialization, XML load
        /// or any rename attempt.
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set { } // No-op
        }

        public FormattedText PwdLabelsFormat { get; set; }

        /// <summary>
        /// Every get calls SetSkipsFrom with "Start" before returning, so reads have a side effect
        /// on the array. A value set here is not stamped until the next get.
        /// </summary>
        public SkipArray Skips
        {
            get
            {
                // Make sure that the current object's name is stored in the skips
                m_oSkips.SetSkipsFrom(m_strName);
                return m_oSkips;
            }
            set { m_oSkips = value; }
        }

        public PrintSettings QuestionPS { get; set; }

        /// <summary>
        /// SetElement compares the root name against this value, and GetElement writes it.
        /// </summary>
        public const string ClipboardXmlElementName = "startQuestion";
        /// <summary>
        /// SetElement accepts only this exact version string.
        /// </summary>
        private const string m_strClipboardXmlCurrentVersion = "1";

        /// <summary>
        /// Fixed at 0 for this question type.
        /// </summary>
        public int CiWSize
        {
            get
            {
                return 0;
            }
        }

        public override string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        /// <summary>
        /// Reports false even though GetElement and SetElement are implemented.
        /// </summary>
        public bool IsClipboardable
        {
            get { return false; }
        }

        public string QuestWidth { get; set; }

        #region IClipboardXml

        /// <summary>
        /// Each FormattedText is wrapped in its own named element, and SetElement reads the inner
        /// "formattedText" child back out. Skips and print settings write their own elements, which
        /// SetElement looks up as "skips" and "printSettings". Enums are written by name and the
        /// bool as "true" or "false".
        /// </summary>
        public override XElement GetElement()
        {
            return new XElement
            (
                ClipboardXmlElementName,
                new XAttribute("version", m_strClipboardXmlCurrentVersion),
                new XElement("header1Text", Header1Text.GetElement()),
                new XElement("header2Text", Header2Text.GetElement()),
                new XElement("footerText", FooterText.GetElement()),
                m_oSkips.GetElement(),
                QuestionPS.GetElement(),
                new XElement("htmlHead", HtmlHead),
                new XElement("callJavaScript", CallJavaScript),
                new XElement("javaScriptCallOrder", JavaScriptCallOrder),
                new XElement("javaScript", JavaScript),
                new XElement("questionWidth", QuestWidth),
                new XElement("bodyAlign", BodyAlignment),
                new XElement("passwordLabelsFormat", PwdLabelsFormat.GetElement())
            );
        }

        public override void SetElement(XElement xml)
        {
            // Input with any other root name or version is silently ignored and leaves the object
            // unchanged. A missing version attribute or child element makes the chained call fail
            // with a null reference.
            if (xml.Name == ClipboardXmlElementName
                && xml.Attribute("version").Value == "1")
            {
                // Populate starting with the root element
                Header1Text.SetElement(xml.Element("header1Text").Element("formattedText"));
                Header2Text.SetElement(xml.Element("header2Text").Element("formattedText"));
                FooterText.SetElement(xml.Element("footerText").Element("formattedText"));
                m_oSkips.SetElement(xml.Element("skips"));
                QuestionPS.SetElement(xml.Element("printSettings"));
                HtmlHead = XElementHelper.Text(xml.Element("htmlHead"));
                // The explicit XElement-to-bool conversion parses the "true" or "false" text that
                // GetElement wrote.
                CallJavaScript = (bool) xml.Element("callJavaScript");
                // Enum.Parse turns the enum name written by GetElement back into the value.
                // Unknown text throws.
                JavaScriptCallOrder = (EJavaScriptCallOrder.Enum) Enum.Parse(typeof(EJavaScriptCallOrder.Enum), xml.Element("javaScriptCallOrder").Value);
                JavaScript = XElementHelper.Text(xml.Element("javaScript"));
                QuestWidth = XElementHelper.Text(xml.Element("questionWidth"));
                BodyAlignment = (EAlign.Enum) Enum.Parse(typeof(EAlign.Enum), xml.Element("bodyAlign").Value);
                PwdLabelsFormat.SetElement(xml.Element("passwordLabelsFormat").Element("formattedText"));
            }
        }

        #endregion

        // Tree View Nodes 
        public void GetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
        {
            // Contributes exactly one node, built by the print settings and renamed "Start".
            // SetTreeViewNodes must later take exactly one node in the same order.
            CheckTreeViewNode oNode = QuestionPS.GetCheckTreeViewNode();
            oNode.Name = m_strName;
            colTreeViewNodes.Add(oNode);
        }

        /// <summary>
        /// Prints the StartQuestion to the print file
        /// </summary>
        /// <param name="oFile">The IPrintToFile object to write to</param>
        /// <param name="dictSettings">The dictionary of settings for study printing</param>
        /// <param name="bForce">Whether to print if discreet print instructions are turned off</param>
        public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
        {
            // Cancel if not supposed to print
            if (!QuestionPS.Checked && !bForce)
                return;

            // Reached only when the print settings are checked or bForce is set. The settings
            // dictionary is tested only for the presence of keys, and their values are ignored.
            oFile.Header3("Question Name: " + m_strName);
            oFile.Label2("Type");
            oFile.WriteLine(EQuestionType.EnumToString(EQuestionType.Enum.START));
            oFile.ShortSeparator();

            // Print logic skip pre-conditions
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
                m_oSkips.PrintToFile(oFile, dictSettings, bForce, ESkipType.Enum.PRE_SKIP, true);

            // Print HTML
            bool bHasLabels = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);
            // Each of the three text blocks is printed only when its text is non-empty. It is
            // preceded by a label when header labels are requested, or by a blank line otherwise.
            // The password labels, HTML head and JavaScript are never printed.
            if (Header1Text.Text != "")
            {
                if (bHasLabels)
                    oFile.Label1("Header 1");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(Header1Text.Text);
            }
            if (Header2Text.Text != "")
            {
                if (bHasLabels)
                    oFile.Label1("Header 2");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(Header2Text.Text);
            }
            if (FooterText.Text != "")
            {
                if (bHasLabels)
                    oFile.Label1("Footer");
                else
                    oFile.WriteLine("");
                oFile.WriteLine(FooterText.Text);
            }

            // Print logic skip post-conditions
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
                m_oSkips.PrintToFile(oFile, dictSettings, bForce, ESkipType.Enum.POST_SKIP, true);
        }

        /// Goes through the tree view nodes list and assigns it to the correct object(s)
        public bool SetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
        {
            // True only when the print settings report a change from the node.
            bool bo = false;
            // Takes the first node and removes it so the next study node reads the one after it.
            // An empty list throws.
            CheckTreeViewNode oNode = (CheckTreeViewNode)colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);
            if (QuestionPS.SetCheckTreeViewNode(oNode))
                bo = true;
            return bo;
        }

        /// <summary>
        /// The Start question defines no variables, so nothing is added.
        /// </summary>
        public void AddVariableSymbolNames(ListManager oListMgr, ref List<string> lstNames)
        {
        }

        public void AddVariablesToSymbolTable(SymbolTableBuilder oTableBuilder)
        {
        }

        IQuestion IQuestion.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// No event message invalidates this question.
        /// </summary>
        public bool DoesMessageInvalidate(EEventMessage.Enum enumMsg, object[] varArgs)
        {
            return false;
        }

        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
        {
            // No-op
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers must check for null.
        /// </summary>
        public List<string> GetUsedLists()
        {
            return null;
        }


        public void HandleActionMessage(EEventMessage.Enum enumMsg, object[] varArgs)
        {
            // Only the JavaScript conversion check is handled here, and it expects a StudyFile as
            // the first argument.
            switch (enumMsg)
            {
                case EEventMessage.Enum.CONVERT_CUSTOM_JAVASCRIPT_VERIFY:
                    HandleConvertCustomJavaScriptVerify((StudyFile)varArgs[0]);
                    break;
            }
            // Every message, handled or not, is also passed to the skips.
            m_oSkips.HandleActionMessage(enumMsg, varArgs);
        }

        void IQuestion.PreparePreviewStudy(Study oOrigStudy, Study oPreviewStudy)
        {
            // Forwards to the public method, which clears the skips.
            this.PreparePreviewStudy(oOrigStudy, oPreviewStudy);
        }

        public void RenameAdditionalNames(Hashtable oNames)
        {
            // No-op
        }

        public bool HasQstObject { get { return true; } }
        /// <summary>
        /// Builds the "Start" Qst object. Optional items are added only when set: js_custom only
        /// when JavaScript is enabled; head_tag only when HtmlHead is not blank after trimming;
        /// body_align only when the alignment is not DEFAULT; quest_width whenever the width is
        /// non-empty, without trimming. The four text items are always added.
        /// </summary>
        public IQstItem GetQstObject(Study oStudy, SymbolTables oSymbolTables)
        {
            QstItemFactory itemFactory = new QstItemFactory();
            QstObject qstObject = new QstObject();
            qstObject.QstType = m_strName;

            // Call Javascript
            if (CallJavaScript)
            {
                // A nested "Jscript" object carries the lower-cased call order and the code after
                // ESTEP processes it against the symbol tables.
                QstObject jsQstObject = new QstObject();
                jsQstObject.QstType = "Jscript";
                jsQstObject.AddItem("call_order", itemFactory.GetNewString(EJavaScriptCallOrder.EnumToString(JavaScriptCallOrder).ToLower()));
                jsQstObject.AddItem("code", itemFactory.GetNewString(ScriptMethods.ESTEP(JavaScript, oSymbolTables)));
                qstObject.AddItem("js_custom", jsQstObject);
            }
            // HTML Head Tag
            if (HtmlHead.Trim() != "")
                qstObject.AddItem("head_tag", itemFactory.GetNewString(ScriptMethods.ESTEP(HtmlHead, oSymbolTables)));

            // Alignment
            if (BodyAlignment != EAlign.Enum.DEFAULT) // Only print if not the default value
                qstObject.AddItem("body_align", itemFactory.GetNewString(EAlign.EnumToString(BodyAlignment).ToLower()));

            // Question Width
            if (QuestWidth != "")
                qstObject.AddItem("quest_width", itemFactory.GetNewString(QuestWidth));

            // Headers and Footer
            qstObject.AddItem("header1", Header1Text.GetQstObjectTextFormat(oSymbolTables));
            qstObject.AddItem("header2", Header2Text.GetQstObjectTextFormat(oSymbolTables));
            qstObject.AddItem("passwords", PwdLabelsFormat.GetQstObjectTextFormat(oSymbolTables));
            qstObject.AddItem("footer", FooterText.GetQstObjectTextFormat(oSymbolTables));

            return qstObject;
        }

        public IQstItem GetQstObjectForPageListSection(SymbolTables oSymbolTables)
        {
            QstItemFactory itemFactory = new QstItemFactory();

            // The object's name is a lookup expression with "Start" embedded, and it appears
            // beside the plain "name" item.
            QstNamedObject qstQuestion = new QstNamedObject { Name = "$authlib::GlobalQuestNameLookup{\"" + m_strName + "\"}", QstType = "Quest" };
            qstQuestion.AddItem("name", itemFactory.GetNewString(m_strName));
            qstQuestion.AddItem("type", itemFactory.GetNewLong(EQuestionType.EnumToQstNum(EQuestionType.Enum.START)));
            qstQuestion.AddItem("offset", itemFactory.GetNewOffset(QstOffset));
            // Pre-skips and post-skips are filtered separately, and each item is added only when
            // its filtered array has entries.
            SkipArray oSkips = m_oSkips.GetSkips(ESkipType.Enum.PRE_SKIP);
            if (oSkips.Count > 0)
                qstQuestion.AddItem("pre_skip", oSkips.GetQstObject(oSymbolTables));
            oSkips = m_oSkips.GetSkips(ESkipType.Enum.POST_SKIP);
            if (oSkips.Count > 0)
                qstQuestion.AddItem("post_skip", oSkips.GetQstObject(oSymbolTables));
            return qstQuestion;
        }

        /// <summary>
        /// The Start question adds no upload symbols.
        /// </summary>
        public void LoadUploadSymbols(IList<UploadSymbol> oSymbolTable, IReportProgress oCallback, ESymbolUse.Enum enumType, string strLoopSuffix = "")
        {
            // No-op
        }

        #region Loading

        public override void Load(StudyFile studyFile)
        {
            // The version line is consumed before dispatching, so each reader starts at the first
            // field. For example, a file starting with "2" is read by ReadStudyFileVersion2 after
            // the user agrees to convert.
            var version = studyFile.Stream.ReadLineInt32();
            // ReadStudyFile*(studyFile) is the Load equivalent to the Save method that writes the current version
            Action<StudyFile> readStudyFile;
            bool convertStudy = true;
            switch (version)
            {
            case 4:
                readStudyFile = ReadStudyFileCurrentVersion;
                convertStudy = false;
                break;
            case 3:
                readStudyFile = ReadStudyFileVersion3;
                break;
            case 2:
                readStudyFile = ReadStudyFileVersion2;
                break;
            case 1:
                readStudyFile = ReadStudyFileVersion1;
                break;
            default:
                // Any version outside 1 to 4 stops the load.
                throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            // Versions 1 to 3 need ShouldConvert to agree before any field is read. Otherwise the
            // load is cancelled and this object is left unchanged.
            if (convertStudy && !studyFile.ShouldConvert()) // Test if old study type for conversion popup
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readStudyFile(studyFile);
        }

        public override void Save(StudyFile studyFile)
        {
            // The field order below is the file format, and ReadStudyFileCurrentVersion must read
            // the same order. Enums are written as integers. HtmlHead and JavaScript are written
            // as text blocks because they may span lines, while QuestWidth is a single line.
            studyFile.Stream.WriteLine(CurrentVersion.ToString());
            Header1Text.Save(studyFile);
            Header2Text.Save(studyFile);
            studyFile.Stream.WriteLine((int)BodyAlignment);
            PwdLabelsFormat.Save(studyFile);
            FooterText.Save(studyFile);
            studyFile.Stream.WriteLine(QuestWidth);
            studyFile.Stream.WriteTextBlock(HtmlHead);
            studyFile.Stream.WriteLine(CallJavaScript);
            studyFile.Stream.WriteLine((int)JavaScriptCallOrder);
            studyFile.Stream.WriteTextBlock(JavaScript);
            m_oSkips.Save(studyFile);
            QuestionPS.Save(studyFile);
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            // Mirrors Save field for field, so a mismatch shifts every later read.
            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);
            BodyAlignment = (EAlign.Enum)oStudyFile.Stream.ReadLineInt32();
            PwdLabelsFormat.Load(oStudyFile);
            FooterText.Load(oStudyFile);
            QuestWidth = oStudyFile.Stream.ReadLine();
            HtmlHead = oStudyFile.Stream.ReadTextBlock();
            CallJavaScript = oStudyFile.Stream.ReadLineBoolean();
            JavaScriptCallOrder = (EJavaScriptCallOrder.Enum)oStudyFile.Stream.ReadLineInt32();
            JavaScript = oStudyFile.Stream.ReadTextBlock();

            m_oSkips.Load(oStudyFile);
            QuestionPS.Load(oStudyFile);
        }

        private void ReadStudyFileVersion3(StudyFile oStudyFile)
        {
            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);
            // The integer at this position is read and discarded, so BodyAlignment keeps its
            // current value. This version has no password-label format or question width, so those
            // keep their current values too.
            oStudyFile.Stream.ReadLineInt32();
            FooterText.Load(oStudyFile);
            HtmlHead = oStudyFile.Stream.ReadTextBlock();
            CallJavaScript = oStudyFile.Stream.ReadLineBoolean();
            JavaScriptCallOrder = (EJavaScriptCallOrder.Enum)oStudyFile.Stream.ReadLineInt32();
            JavaScript = oStudyFile.Stream.ReadTextBlock();

            m_oSkips.Load(oStudyFile);
            QuestionPS.Load(oStudyFile);

        }

        private void ReadStudyFileVersion2(StudyFile oStudyFile)
        {
            // Add this signal to the cache so extra conversion notes can be added later
            oStudyFile.AddConversionCacheItem(StudyConversionStrings.CCKeyConvertPasswordQtoStartQ, null);

            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);

            // The username and password labels go into the conversion cache under their keys
            // rather than onto this object. PwdLabelsFormat is not filled from them here.
            FormattedText userNameLabelText = new FormattedText();
            userNameLabelText.Load(oStudyFile);
            oStudyFile.AddConversionCacheItem(StudyConversionStrings.CCKeyUserNameFormattedText, userNameLabelText);

            FormattedText passwordLabelText = new FormattedText();
            passwordLabelText.Load(oStudyFile);
            oStudyFile.AddConversionCacheItem(StudyConversionStrings.CCKeyPasswordFormattedText, passwordLabelText);

            FooterText.Load(oStudyFile);
            m_oSkips.Load(oStudyFile);
            QuestionPS.Load(oStudyFile);

            // Add a note at the end of the conversion process
            oStudyFile.AddConversionNote(StudyConversionStrings.PasswordChangedToStart);
        }

        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            // Add this signal to the cache so extra conversion notes can be added later
            oStudyFile.AddConversionCacheItem(StudyConversionStrings.CCKeyConvertPasswordQtoStartQ, null);

            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);

            // The first text read here is the username label even though the variable is named for
            // the password. The variable is then reused for the password label.
            FormattedText passwordLabelText = new FormattedText();
            passwordLabelText.Load(oStudyFile);
            oStudyFile.AddConversionCacheItem(StudyConversionStrings.CCKeyUserNameFormattedText, passwordLabelText);

            passwordLabelText = new FormattedText();
            passwordLabelText.Load(oStudyFile);
            oStudyFile.AddConversionCacheItem(StudyConversionStrings.CCKeyPasswordFormattedText, passwordLabelText);

            FooterText.Load(oStudyFile);
            // This version stores no print settings, so QuestionPS keeps the settings it was
            // constructed with.
            m_oSkips.Load(oStudyFile);

            // Add a note at the end of the conversion process
            oStudyFile.AddConversionNote(StudyConversionStrings.PasswordChangedToStart);
        }

        #endregion

        public void StudyVerify(Study oStudy, SymbolTables oSymbolTables, int lQuestionIdx,
            int lPage, VerifyResultCollection oResults)
        {
            // Check the header and footer text for bad expressions
            Header1Text.StudyVerify(oStudy, oSymbolTables, oResults, "Start Question - Header 1 - ");
            Header2Text.StudyVerify(oStudy, oSymbolTables, oResults, "Start Question - Header 2 - ");
            FooterText.StudyVerify(oStudy, oSymbolTables, oResults, "Start Question - Footer - ");

            // Check the HTML <head> for bad expressions
            ScriptMethods.VerifyScriptInText(HtmlHead, oSymbolTables, oResults, "Start Question - HTML <head> Tag - ");

            // Check the javascript for bad expressions
            if (CallJavaScript)
                ScriptMethods.VerifyScriptInText(JavaScript, oSymbolTables, oResults, "Start Question - JavaScript - ");

            // Check the skip logic (runs the internal verify for conditions and cascades)
            // Make sure that the object's name is correct just in case of a copy-and-paste in the IDE
            m_oSkips.SetSkipsFrom(m_strName);
            // Skip errors carry the same "Start Question - " prefix as the text checks.
            m_oSkips.StudyVerify(oStudy, oSymbolTables, lQuestionIdx, lPage, oResults, "Start Question - ");

            // Verify this question isn't in a loop
            VerifyResult oResult;
            // Preview studies skip the loop check. The helper fills {0} and {1} in the message.
            if (oStudy.StudyMode != EStudyMode.Enum.PREVIEW)
            {
                if (!StudyHelpers.VerifyQuestionNotInLoop(oStudy, this, "The {0} question '{1}' is involved in a loop.  {0} questions may not be included in a loop.", out oResult))
                    oResults.Add(oResult);
            }
        }

        #region ISerializable

        /// <summary>
        /// Populates a SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data.</param>
        /// <param name="context">The destination (see StreamingContext) for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Keys must match the serialization constructor. Enums are stored as integers. Skips
            // is read through its property, so the name is stamped first. Name is written even
            // though the constructor's assignment has no effect.
            info.AddValue("BodyAlignment", (int) this.BodyAlignment);
            info.AddValue("CallJavaScript", this.CallJavaScript);
            info.AddValue("FooterText", this.FooterText);
            info.AddValue("Header1Text", this.Header1Text);
            info.AddValue("Header2Text", this.Header2Text);
            info.AddValue("HtmlHead", this.HtmlHead);
            info.AddValue("JavaScript", this.JavaScript);
            info.AddValue("JavaScriptCallOrder", (int) this.JavaScriptCallOrder);
            info.AddValue("Name", this.Name);
            info.AddValue("PwdLabelsFormat", this.PwdLabelsFormat);
            info.AddValue("QuestWidth", this.QuestWidth);
            info.AddValue("QuestionPS", this.QuestionPS);
            info.AddValue("Skips", this.Skips);
        }

        #endregion

        /// <summary>
        /// Returns a copy of this question as a new object.
        /// </summary>
        /// <returns>A copy of this question as a new object.</returns>
        public override StartQuestion Clone()
        {
            // Starts from a default instance, then copies each value. Reference members are copied
            // through their own Clone, while strings and enums are assigned directly. QstOffset is
            // not copied and stays 0.
            StartQuestion startQuestion = new StartQuestion();

            startQuestion.BodyAlignment = this.BodyAlignment;
            startQuestion.CallJavaScript = this.CallJavaScript;
            startQuestion.HtmlHead = this.HtmlHead;
            startQuestion.JavaScriptCallOrder = this.JavaScriptCallOrder;
            startQuestion.JavaScript = this.JavaScript;
            startQuestion.Header1Text = this.Header1Text.Clone();
            startQuestion.Header2Text = this.Header2Text.Clone();
            startQuestion.FooterText = this.FooterText.Clone();
            startQuestion.PwdLabelsFormat = this.PwdLabelsFormat.Clone();
            // Cloned from the field, so the name is stamped on the copy's first read of Skips
            // rather than here.
            startQuestion.Skips = this.m_oSkips.Clone();
            startQuestion.QuestionPS = this.QuestionPS.Clone();
            startQuestion.QuestWidth = this.QuestWidth;

            return startQuestion;
        }

        public void PreparePreviewStudy(Study oOrigStudy, Study oPreviewStudy)
        {
            // Removes every skip on this instance, read through the property. Neither study
            // argument is consulted.
            this.Skips.RemoveAll();
        }

        public void PrepareTestStudy(Study oOrigStudy, Study oTestStudy)
        {
            // Test studies get the same preparation as preview studies.
            this.PreparePreviewStudy(oOrigStudy, oTestStudy);
        }

        #region Study Node

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // Yields the skips lazily in index order. Each Skips read restamps the name, and a
            // change to the array during enumeration changes what is yielded.
            for (var i = 0; i < this.Skips.Count; i++)
                yield return Skips[i];
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // Calls back into the visitor with this instance, so the visitor chooses its handling
            // by the concrete type.
            visitor.Visit(this);
        }

        #endregion

        #region Convert Handler

        private void HandleConvertCustomJavaScriptVerify(StudyFile oStudyFile)
        {
            // Adds the warning naming "Start" whenever JavaScript text exists, even if
            // CallJavaScript is off.
            if (JavaScript != "")
                oStudyFile.AddConversionNote(string.Format(StudyConversionStrings.WarnJavascriptVerify, m_strName));
        }
        #endregion
    }
}
