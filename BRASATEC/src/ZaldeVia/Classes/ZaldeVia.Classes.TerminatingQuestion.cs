/*
 * Models a survey question that shows header, body and footer text and then either ends the
 * respondent's session with a status and an optional disposition code, sends them to a link, or
 * both. The same set of properties moves through five paths: clipboard XML
 * (GetElement/SetElement), a versioned line-based study file (Save/Load), .NET binary
 * serialization, print-out and tree-view print selection, and the runtime QstObject built by
 * GetQstObject. The constructor must create the FormattedText and PrintSettings instances because
 * SetElement and the study-file readers fill existing objects in place rather than replacing them.
 * Save and ReadStudyFileCurrentVersion must keep the same field order.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Extensions;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary><para>[Class] BRASATEC.ZaldeVia.Classes.TerminatingQuestion</para></summary>
    [Serializable()]
    public class TerminatingQuestion : DataClipboardModel<TerminatingQuestion>, IPrintStudy, IQuestion, IClipboardXml, IStudyNode
    {
        /// <summary>
        /// Save writes this as the first line of each record. Load matches it against the literal
        /// case 3, so raising it needs a new case and reader there as well.
        /// </summary>
        private const int CurrentVersion = 3;

        /// <summary>
        /// SetElement does nothing unless the incoming version attribute equals this exact string.
        /// </summary>
        private const string m_strClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "terminateLinkQuestion";
        public override string ElementName => ClipboardXmlElementName;


        /// <summary>
        /// The defaults give a question that terminates as complete with no disposition code; a
        /// DispositionCode of -1 makes printing and GetQstObject leave the code out.
        /// </summary>
        public TerminatingQuestion()
        {
            Link = false;
            Terminate = true;
            TerminationStatus = ETerminationStatus.Enum.TERM_COMPLETE;
            DispositionCode = -1;
            QuestionText = new FormattedText();
            FooterText = new FormattedText();
            Header1Text = new FormattedText();
            Header2Text = new FormattedText();
            QuestionPS = new PrintSettings();
            HtmlHead = "";
            LinkUrl = "http://";
            Name = "";
            QuestWidth = "";
        }
        public int CiWSize => 0;
        public bool IsClipboardable => true;

        #region Properties

        /// <summary>
        /// The explicit interface member forwards to the public Name, so both views share one
        /// value.
        /// </summary>
        string IQuestion.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        public EQuestionType.Enum QuestionType => EQuestionType.Enum.TERMINATING;

        /// <summary>
        /// Each get returns a fresh empty SkipArray and the setter discards its value, so this
        /// question type never keeps skips.
        /// </summary>
        public SkipArray Skips
        {
            get
            {
                return new SkipArray();
            }
            set
            {
            }
        }

        /// <summary>
        /// No save path in this class stores it (study file, XML, serialization or Clone), so it
        /// must be assigned before GetQstObjectForPageListSection runs.
        /// </summary>
        public int QstOffset { get; set; }

        public FormattedText QuestionText { get; set; }

        /// <summary>
        /// Only values of 0 or more are printed or emitted; any negative value means no code.
        /// </summary>
        public int DispositionCode { get; set; }

        public FormattedText FooterText { get; set; }

        public FormattedText Header1Text { get; set; }

        public FormattedText Header2Text { get; set; }

        public string HtmlHead { get; set; }

        public bool Link { get; set; }

        public string LinkUrl { get; set; }

        public string Name { get; set; }

        public PrintSettings QuestionPS { get; set; }

        /// <summary>
        /// An empty string means no quest_width item is emitted.
        /// </summary>
        public string QuestWidth { get; set; }

        public bool Terminate { get; set; }

        public ETerminationStatus.Enum TerminationStatus { get; set; }

        #endregion
        #region IClipboardXml Members


        /// <summary>
        /// Each FormattedText is wrapped in its own named element, and SetElement reads the inner
        /// formattedText child from it. QuestionPS adds its own element, which SetElement looks for
        /// as printSettings. Booleans come out as "true"/"false", and the enum comes out as its
        /// member name, e.g. TERM_COMPLETE, which Enum.Parse reads back.
        /// </summary>
        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                        new XAttribute("version", m_strClipboardXmlCurrentVersion),
                        new XElement("name", this.Name),
                        new XElement("header1Text", this.Header1Text.GetElement()),
                        new XElement("header2Text", this.Header2Text.GetElement()),
                        new XElement("bodyText", this.QuestionText.GetElement()),
                        new XElement("footerText", this.FooterText.GetElement()),
                        this.QuestionPS.GetElement(), 
                        new XElement("htmlHead", this.HtmlHead),
                        new XElement("questionWidth", this.QuestWidth),
                        new XElement("terminate", this.Terminate),
                        new XElement("link", this.Link),
                        new XElement("terminationStatus", this.TerminationStatus),
                        new XElement("dispositionCode", this.DispositionCode),
                        new XElement("linkUrl", this.LinkUrl));
        }
        public override void SetElement(XElement xml)
        {
            // XML with another element name or version is ignored and leaves every property
            // unchanged. The version attribute must be present, because .Value is read straight
            // from it.
            if ((xml.Name == ClipboardXmlElementName  &&
                (xml.Attribute("version").Value == m_strClipboardXmlCurrentVersion)))
            {
                this.Name = Helpers.XElementHelper.Text(xml.Element("name"));

                // Every child element named here is required; a missing one makes the chained
                // Element call fail on null.
                this.Header1Text.SetElement(xml.Element("header1Text").Element("formattedText"));
                this.Header2Text.SetElement(xml.Element("header2Text").Element("formattedText"));
                this.QuestionText.SetElement(xml.Element("bodyText").Element("formattedText"));
                this.FooterText.SetElement(xml.Element("footerText").Element("formattedText"));
                this.QuestionPS.SetElement(xml.Element("printSettings"));

                this.HtmlHead = Helpers.XElementHelper.Text(xml.Element("htmlHead"));

                this.QuestWidth = Helpers.XElementHelper.Text(xml.Element("questionWidth"));
                // The explicit XElement-to-bool conversion uses XML boolean parsing, so "true",
                // "false", "1" and "0" are all accepted.
                this.Terminate = (bool)xml.Element("terminate");
                this.Link = (bool)xml.Element("link");
                // Enum.Parse takes the member name that GetElement writes, and it also accepts a
                // numeric string.
                this.TerminationStatus = (ETerminationStatus.Enum)Enum.Parse(typeof(ETerminationStatus.Enum), xml.Element("terminationStatus").Value);
                this.DispositionCode = (int)xml.Element("dispositionCode");
                this.LinkUrl = Helpers.XElementHelper.Text(xml.Element("linkUrl"));
            }
        }
        #endregion

        #region IPrintStudy Members

        /// <summary>
        /// Adds exactly one node, named after the question. SetTreeViewNodes later takes that same
        /// single node back from the front of the list.
        /// </summary>
        public void GetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
        {
            CheckTreeViewNode nodeThis = this.QuestionPS.GetCheckTreeViewNode();
            nodeThis.Name = this.Name;

            colTreeViewNodes.Add(nodeThis);
        }
        /// <summary>
        /// Nothing is written unless the print settings are checked or bForce is set.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
        {
            //// if not checked, do not print
            if (!this.QuestionPS.Checked && !bForce) { return; }

            //// question type title
            oFile.Header3("Question Name: " + this.Name);
            oFile.Label2("Type");
            oFile.WriteLine(EQuestionType.EnumToString(EQuestionType.Enum.TERMINATING));

            //// attributes
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
            {
                oFile.Label2("Terminate Respondent");
                if (this.Terminate)
                {
                    oFile.WriteLine("YES");
                    oFile.Label2("Termination Status");
                    // Only the two statuses tested here print a value; for any other status the
                    // label is written with nothing after it.
                    if (this.TerminationStatus == ETerminationStatus.Enum.TERM_COMPLETE)
                    {
                        oFile.WriteLine("Qualified / Complete (5)");
                    }
                    else if (this.TerminationStatus == ETerminationStatus.Enum.TERM_INCOMPLETE)
                    {
                        oFile.WriteLine("Disqualified (4)");
                    }
                    // With the default -1 the Disposition Code line is left out entirely.
                    if (this.DispositionCode >= 0)
                    {
                        oFile.Label2("Disposition Code");
                        oFile.WriteLine(this.DispositionCode.ToString());
                    }
                }
                else
                {
                    oFile.WriteLine("NO");
                }
                if (this.Link)
                {
                    oFile.Label2("Link");
                    oFile.WriteLine(this.LinkUrl);
                }
            }

            // The text blocks below are printed whether or not the details section was requested;
            // each is written only when its text is non-empty.
            oFile.ShortSeparator();

            //// labels?
            bool bPrintLabels = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);

            //// header 1
            if (this.Header1Text.Text != "")
            {
                // Without labels, a blank line stands in for the label so the text blocks stay
                // apart.
                if (bPrintLabels) { oFile.Label1("Header 1"); } else { oFile.WriteLine(""); }
                oFile.WriteLine(this.Header1Text.Text);
            }
            //// header 2
            if (this.Header2Text.Text != "")
            {
                if (bPrintLabels) { oFile.Label1("Header 2"); } else { oFile.WriteLine(""); }
                oFile.WriteLine(this.Header2Text.Text);
            }
            //// body
            if (this.QuestionText.Text != "")
            {
                if (bPrintLabels) { oFile.Label1("Question"); } else { oFile.WriteLine(""); }
                oFile.WriteLine(this.QuestionText.Text);
            }
            //// footer
            if (this.FooterText.Text != "")
            {
                if (bPrintLabels) { oFile.Label1("Footer"); } else { oFile.WriteLine(""); }
                oFile.WriteLine(this.FooterText.Text);
            }

            //// HTML <head> Tag options
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG))
            {
                // The head tag is printed only when the HEAD_TAG setting is present and the text
                // is non-empty.
                if (this.HtmlHead != "")
                {
                    oFile.Label1("HTML <head> Tag");
                    oFile.WriteLine(this.HtmlHead);
                }
            }

        }
        /// <summary>
        /// Takes the node at index 0 and removes it, so the next item in the study finds its own
        /// node at the front of the list. Returns true only when applying the node changed the
        /// print settings.
        /// </summary>
        public bool SetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
        {
            //// whether treeview was changed or not
            bool bChanged = false;

            //// print this question object
            CheckTreeViewNode nodeKeep = (CheckTreeViewNode)colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);
            if (this.QuestionPS.SetCheckTreeViewNode(nodeKeep))
            {
                bChanged = true;
            }

            return bChanged;
        }

        #endregion
        #region IQuestion members

        /// <summary>
        /// This and the other empty IQuestion members below do nothing for this question type; it
        /// contributes no variables, lists or names.
        /// </summary>
        public void AddVariableSymbolNames(ListManager oListMgr, ref List<string> lstNames)
        { }

        public void AddVariablesToSymbolTable(SymbolTableBuilder oTableBuilder)
        { }

        IQuestion IQuestion.Clone()
        {
            return Clone();
        }

        public bool DoesMessageInvalidate(EEventMessage.Enum enumMsg, Object[] varArgs)
        {
            return false;
        }
        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
        { }

        /// <summary>
        /// Returns null, not an empty list, so callers receive null for this question type.
        /// </summary>
        public List<string> GetUsedLists()
        {
            List<string> oLists = null;

            return oLists;
        }

        public void HandleActionMessage(EEventMessage.Enum enumMsg, Object[] varArgs)
        { }

        void IQuestion.PreparePreviewStudy(Study oOrigStudy, Study oPreviewStudy)
        {
            this.PreparePreviewStudy(oOrigStudy, oPreviewStudy);
        }

        public void RenameAdditionalNames(Hashtable oNames)
        { }
        #endregion
        #region IQuestion QstObject Members

        public virtual bool HasQstObject => true;

        /// <summary>
        /// Builds a "Filler" object. head_tag, term_status, disp_code, link_to and quest_width are
        /// added only under their conditions, while the four text blocks are always added. HtmlHead
        /// and LinkUrl go through ESTEP with the symbol tables; QuestWidth is passed as stored.
        /// </summary>
        public IQstItem GetQstObject(Study oStudy, SymbolTables oSymbolTables)
        {
            QstItemFactory oFactory = new QstItemFactory();

            QstItemFactory oObjFactory = new QstItemFactory();

            QstObject obj = new QstObject();
            obj.QstType = "Filler";

            // head tag
            if (HtmlHead.Trim() != "")
            {
                obj.AddItem("head_tag", oFactory.GetNewString(ScriptMethods.ESTEP(HtmlHead, oSymbolTables)));
            }

            // terminate
            if (Terminate)
            {
                // The status is emitted as its numeric enum value. disp_code is nested inside this
                // block, so with Terminate false and DispositionCode 7 neither item appears.
                obj.AddItem("term_status", oObjFactory.GetNewLong((int)TerminationStatus));

                // disposition code
                if (DispositionCode >= 0)
                {
                    obj.AddItem("disp_code", oObjFactory.GetNewLong(DispositionCode));
                }
            }
            // link
            if (Link)
            {
                obj.AddItem("link_to", oObjFactory.GetNewString(ScriptMethods.ESTEP(LinkUrl, oSymbolTables)));
            }
            // width
            if (QuestWidth != "")
            {
                obj.AddItem("quest_width", oFactory.GetNewString(QuestWidth));
            }
            // header1
            obj.AddItem("header1", Header1Text.GetQstObjectTextFormat(oSymbolTables));

            // header2
            obj.AddItem("header2", Header2Text.GetQstObjectTextFormat(oSymbolTables));

            // body
            obj.AddItem("body", QuestionText.GetQstObjectTextFormat(oSymbolTables));

            // footer
            obj.AddItem("footer", FooterText.GetQstObjectTextFormat(oSymbolTables));

            return obj;
        }

        public IQstItem GetQstObjectForPageListSection(SymbolTables oSymbolTables)
        {
            QstItemFactory oFactory = new QstItemFactory();

            QstNamedObject oObj = new QstNamedObject();
            // The question name is inserted between the quotes exactly as stored.
            oObj.Name = "$authlib::GlobalQuestNameLookup{\"" + this.Name + "\"}";
            oObj.QstType = "Quest";
            oObj.AddItem("name", oFactory.GetNewString(this.Name));
            oObj.AddItem("type", oFactory.GetNewLong(EQuestionType.EnumToQstNum(EQuestionType.Enum.TERMINATING)));
            // Uses QstOffset, which this class never sets itself.
            oObj.AddItem("offset", oFactory.GetNewOffset(this.QstOffset));

            return oObj;
        }

        public void LoadUploadSymbols(IList<UploadSymbol> oSymbolTable, IReportProgress oCallback, ESymbolUse.Enum enumType, string strLoopSuffix = "")
        { }
        #endregion
        #region Load/Save Members

        /// <summary>
        /// The first line selects the reader. Version 3 reads directly, versions 1 and 2 are older
        /// layouts that need the user to agree to conversion, and any other value throws with the
        /// current stream line in the message.
        /// </summary>
        public override void Load(StudyFile studyFile)
        {
            int studyFileVersion = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> reader;
            bool checkForUpdate = true;
            switch (studyFileVersion)
            {
                case 3:
                    reader = ReadStudyFileCurrentVersion;
                    checkForUpdate = false;
                    break;
                case 2:
                    reader = ReadStudyFileVersion2;
                    break;
                case 1:
                    reader = ReadStudyFileVersion1;
                    break;
                default:
                    throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            // A refused conversion throws before any field is read, so the object keeps its
            // constructor defaults.
            if (checkForUpdate && !studyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            reader(studyFile);
        }

        /// <summary>
        /// Fields are written one per line in a fixed order that ReadStudyFileCurrentVersion
        /// mirrors exactly. HtmlHead goes out as a text block, and the status goes out as its
        /// integer value.
        /// </summary>
        public override void Save(StudyFile studyFile)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(Terminate);
            studyFile.Stream.WriteLine(Link);
            studyFile.Stream.WriteLine((int)TerminationStatus);
            studyFile.Stream.WriteLine(DispositionCode);
            QuestionText.Save(studyFile);
            FooterText.Save(studyFile);
            Header1Text.Save(studyFile);
            Header2Text.Save(studyFile);
            studyFile.Stream.WriteTextBlock(HtmlHead);
            studyFile.Stream.WriteLine(LinkUrl);
            studyFile.Stream.WriteLine(Name);
            QuestionPS.Save(studyFile);
            studyFile.Stream.WriteLine(QuestWidth);
        }

        /// <summary>
        /// Reads in exactly the order Save writes; moving any line here or in Save misaligns every
        /// later field.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            Terminate = oStudyFile.Stream.ReadLineBoolean();
            Link = oStudyFile.Stream.ReadLineBoolean();
            TerminationStatus = (ETerminationStatus.Enum)oStudyFile.Stream.ReadLineInt32();
            DispositionCode = oStudyFile.Stream.ReadLineInt32();
            QuestionText.Load(oStudyFile);
            FooterText.Load(oStudyFile);
            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);
            HtmlHead = oStudyFile.Stream.ReadTextBlock();
            LinkUrl = oStudyFile.Stream.ReadLine();
            Name = oStudyFile.Stream.ReadLine();
            QuestionPS.Load(oStudyFile);
            QuestWidth = oStudyFile.Stream.ReadLine();
        }

        /// <summary>
        /// The version 1 layout ends after Name. QuestionPS and QuestWidth keep their constructor
        /// defaults, a new PrintSettings and an empty string.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            Terminate = oStudyFile.Stream.ReadLineBoolean();
            Link = oStudyFile.Stream.ReadLineBoolean();
            TerminationStatus = (ETerminationStatus.Enum)oStudyFile.Stream.ReadLineInt32();
            DispositionCode = oStudyFile.Stream.ReadLineInt32();
            QuestionText.Load(oStudyFile);
            FooterText.Load(oStudyFile);
            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);
            HtmlHead = oStudyFile.Stream.ReadTextBlock();
            LinkUrl = oStudyFile.Stream.ReadLine();
            Name = oStudyFile.Stream.ReadLine();
        }

        /// <summary>
        /// Version 2 adds QuestionPS after Name but has no QuestWidth, so that stays an empty
        /// string.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile)
        {
            Terminate = oStudyFile.Stream.ReadLineBoolean();
            Link = oStudyFile.Stream.ReadLineBoolean();
            TerminationStatus = (ETerminationStatus.Enum)oStudyFile.Stream.ReadLineInt32();
            DispositionCode = oStudyFile.Stream.ReadLineInt32();
            QuestionText.Load(oStudyFile);
            FooterText.Load(oStudyFile);
            Header1Text.Load(oStudyFile);
            Header2Text.Load(oStudyFile);
            HtmlHead = oStudyFile.Stream.ReadTextBlock();
            LinkUrl = oStudyFile.Stream.ReadLine();
            Name = oStudyFile.Stream.ReadLine();
            QuestionPS.Load(oStudyFile);
        }

        /// <summary>
        /// Adds errors to oResults instead of throwing. Level 2 is used for a terminating question
        /// on page 1, and level 1 for the randomization and loop checks. All page, randomization
        /// and loop checks are skipped in preview mode. For a question named Q5 the prefix is
        /// "Question 'Q5' - ".
        /// </summary>
        public void StudyVerify(Study oStudy, SymbolTables oSymbolTables, int lQuestionIdx, int lPage, VerifyResultCollection oResults)
        {
            VerifyResult oResult;
            String strPrefix = "Question '" + this.Name + "' - ";

            if (oStudy.StudyMode != EStudyMode.Enum.PREVIEW)
            {
                if (lPage == 1)
                {
                    oResult = new VerifyResult
                    {
                        ErrorLevel = 2,
                        ErrorMessage = strPrefix + String.Format("{0} questions are not allowed on the first page.",
                            EQuestionType.EnumToString(EQuestionType.Enum.TERMINATING))
                    };
                    oResults.Add(oResult);
                }
            }
            // Each text block is checked with its own prefix so messages say which part holds the
            // problem.
            this.Header1Text.StudyVerify(oStudy, oSymbolTables, oResults, strPrefix + "Header 1 - ");
            this.Header2Text.StudyVerify(oStudy, oSymbolTables, oResults, strPrefix + "Header 2 - ");
            this.QuestionText.StudyVerify(oStudy, oSymbolTables, oResults, strPrefix + "Body Text - ");
            this.FooterText.StudyVerify(oStudy, oSymbolTables, oResults, strPrefix + "Footer - ");
            if (this.Link)
            {
                // The link URL is checked only when the link is on; the head tag below is always
                // checked, even when empty.
                ScriptMethods.VerifyScriptInText(this.LinkUrl, oSymbolTables, oResults, strPrefix + "Link URL - ");
            }
            ScriptMethods.VerifyScriptInText(this.HtmlHead, oSymbolTables, oResults, strPrefix + "HTML <head> Tag - ");

            if (oStudy.StudyMode != EStudyMode.Enum.PREVIEW)
            {
                // The randomization messages use their own "Randomize Pages" or "Randomize Blocks"
                // prefix instead of strPrefix.
                if (oStudy.QuestionManager.IsQuestionInvolvedInPageRandomization(this.Name))
                {
                    oResult = new VerifyResult
                    {
                        ErrorLevel = 1,
                        ErrorMessage = "Randomize Pages - " + String.Format("The {0} question '{1}' is involved in a page randomization sequence.",
                            EQuestionType.EnumToString(EQuestionType.Enum.TERMINATING),
                            this.Name)
                    };
                    oResults.Add(oResult);
                }

                if (oStudy.QuestionManager.FindBlockSetForQuestionName(this.Name) != -1)
                {
                    oResult = new VerifyResult
                    {
                        ErrorLevel = 1,
                        ErrorMessage = "Randomize Blocks - " + String.Format("The {0} question '{1}' is involved in a block randomization sequence.",
                            EQuestionType.EnumToString(EQuestionType.Enum.TERMINATING),
                            this.Name)
                    };
                    oResults.Add(oResult);
                }

                // The helper supplies oResult, and it is added only when the helper returns false.
                if (!StudyHelpers.VerifyQuestionNotInLoop(oStudy, this, "The {0} question '{1}' is involved in a loop.  {0} questions may not be included in a loop.", out oResult))
                {
                    oResults.Add(oResult);
                }
            }
        }

        #endregion
        #region IStudyNode Members

        /// <summary>
        /// A terminating question is a leaf with no child nodes.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        /// <summary>
        /// Visitors see only this node, since there are no children to pass on.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
        #region Cloning Methods

        /// <summary>
        /// FormattedText and PrintSettings are copied through their own Clone, so the copy shares
        /// no mutable text or print objects with the original. QstOffset is not copied and stays 0
        /// in the clone.
        /// </summary>
        public override TerminatingQuestion Clone()
        {
            TerminatingQuestion oTerminatingQuestion = new TerminatingQuestion();

            oTerminatingQuestion.QuestionText = this.QuestionText.Clone();

            oTerminatingQuestion.DispositionCode = this.DispositionCode;

            oTerminatingQuestion.FooterText = this.FooterText.Clone();

            oTerminatingQuestion.Header1Text = this.Header1Text.Clone();

            oTerminatingQuestion.Header2Text = this.Header2Text.Clone();

            oTerminatingQuestion.HtmlHead = this.HtmlHead;

            oTerminatingQuestion.Link = this.Link;

            oTerminatingQuestion.LinkUrl = this.LinkUrl;

            oTerminatingQuestion.Name = this.Name;

            oTerminatingQuestion.Terminate = this.Terminate;

            oTerminatingQuestion.TerminationStatus = this.TerminationStatus;

            oTerminatingQuestion.QuestionPS = this.QuestionPS.Clone();

            oTerminatingQuestion.QuestWidth = this.QuestWidth;

            return oTerminatingQuestion;
        }
        /// <summary>
        /// There is nothing to prepare; PrepareTestStudy and the IQuestion member both route here.
        /// </summary>
        public void PreparePreviewStudy(Study oOrigStudy, Study oPreviewStudy)
        {
            //// nothing to do            
        }

        public void PrepareTestStudy(Study oOrigStudy, Study oTestStudy)
        {
            this.PreparePreviewStudy(oOrigStudy, oTestStudy);
        }

        #endregion
        #region ISerializable Members

        /// <summary>
        /// The keys must match those read by the deserialization constructor. TerminationStatus is
        /// stored as an int, and QstOffset is not stored.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("QuestionText", this.QuestionText);
            info.AddValue("DispositionCode", this.DispositionCode);
            info.AddValue("FooterText", this.FooterText);
            info.AddValue("Header1Text", this.Header1Text);
            info.AddValue("Header2Text", this.Header2Text);
            info.AddValue("HtmlHead", this.HtmlHead);
            info.AddValue("Link", this.Link);
            info.AddValue("LinkUrl", this.LinkUrl);
            info.AddValue("Name", this.Name);
            info.AddValue("Terminate", this.Terminate);
            info.AddValue("TerminationStatus", (int)this.TerminationStatus);
            info.AddValue("QuestionPS", this.QuestionPS);
            info.AddValue("QuestWidth", this.QuestWidth);
        }
        /// <summary>
        /// This constructor does not run the default one, so every property needs a value here. A
        /// key missing from info makes GetValue or GetInt32 throw a SerializationException.
        /// </summary>
        public TerminatingQuestion(SerializationInfo info, StreamingContext context)
        {
            QuestionText = (FormattedText)info.GetValue("QuestionText", typeof(FormattedText));
            DispositionCode = info.GetInt32("DispositionCode");
            FooterText = (FormattedText)info.GetValue("FooterText", typeof(FormattedText));
            Header1Text = (FormattedText)info.GetValue("Header1Text", typeof(FormattedText));
            Header2Text = (FormattedText)info.GetValue("Header2Text", typeof(FormattedText));
            HtmlHead = info.GetString("HtmlHead");
            Link = info.GetBoolean("Link");
            LinkUrl = info.GetString("LinkUrl");
            Name = info.GetString("Name");
            Terminate = info.GetBoolean("Terminate");
            TerminationStatus = (ETerminationStatus.Enum)info.GetInt32("TerminationStatus");
            QuestionPS = (PrintSettings)info.GetValue("QuestionPS", typeof(PrintSettings));
            QuestWidth = info.GetString("QuestWidth");
        }

        #endregion
    }
}
