/*
 * Models a survey question that ends a respondent's session. It can mark the respondent complete
 * or disqualified, with an optional disposition code, and can redirect them to a URL immediately,
 * after a button click or after a delay. The same fields travel through parallel paths: Clone
 * copies them, GetElement and SetElement carry them as versioned clipboard XML, and Save and Load
 * write and read them as a versioned line-based text stream. PrintToFile renders them for a
 * printed study, StudyVerify checks them against the project, and GetQstObject turns them into a
 * keyed item for the survey runtime. The constructor creates the text and print-settings objects,
 * and SetElement and Load fill those existing objects in place rather than replacing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Core;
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
using ScriptMethods = LighthouseStudio.Core.Classes.Scripting.ScriptMethods;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Terminates respondents with options to check for quotas before termination
    /// </summary>
    public class TerminationQuestion : IQuestion, ICloneable<IQuestion>, ICloneable, IMessageEventListener, IClipboardXml, IPrintSurvey, IPersistProjectData, IStudyNode, ISupportSurveyPreviewMode
    {
        #region *** Constructor + Clipboard XML Interop ***

        /// <summary>
        /// Version tag written on clipboard XML. SetElement accepts this value and "1", and leaves
        /// the question unchanged for any other version.
        /// </summary>
        const string ClipboardXmlCurrentVersion = "2";

        /// <summary>
        /// The XML element name.
        /// </summary>
        public const string ClipboardXmlElementName = "terminateLinkQuestion";

        /// <summary>
        /// Default Constructor
        /// </summary>
        public TerminationQuestion()
        {
            // The formatted-text and print-settings members are created here because Clone,
            // SetElement, Load, PrintToFile and GetQstObject call members on them without checking
            // for null.
            Name = string.Empty;
            Header1Text = new FormattedText("");
            Header2Text = new FormattedText("");
            QuestionText = new FormattedText("");
            FooterText = new FormattedText("");
            HtmlHead = string.Empty;

            QuestionPS = new PrintSettings();

            // Initialize Width
            QuestWidth = "";

            // By default the respondent is terminated as complete, with -1 as the disposition
            // code. PrintToFile and GetQstObject only emit a code of zero or more, so -1 means no
            // code is sent.
            Terminate = true;
            TerminationStatus = RespondentTerminationStatus.TERM_COMPLETE;
            DispositionCode = -1;

            // Redirect starts off, so the button text, the 5-second delay and the URL prefix only
            // take effect once a redirect method is chosen. The delay of 5 already lies inside the
            // 1 to 60 range StudyVerify enforces for AfterDelay.
            RedirectMethod = TerminationRedirectMethod.DoNotRedirect;
            RedirectButtonText = "Click to be redirected";
            RedirectDelay = 5;
            RedirectUrl = "https://";
        }

        #endregion

        #region *** Properties ***

        public FormattedText Header1Text { get; set; }

        public FormattedText Header2Text { get; set; }

        public FormattedText QuestionText { get; set; }

        public FormattedText FooterText { get; set; }

        /// <summary>
        /// Text for the page head. StudyVerify checks it as script, and GetQstObject converts it
        /// and exports it only when it is not blank after trimming.
        /// </summary>
        public string HtmlHead { get; set; }

        public PrintSettings QuestionPS { get; set; }

        /// <summary>
        /// When false, PrintToFile prints NO and GetQstObject omits term_status and disp_code, so
        /// TerminationStatus and DispositionCode are kept but have no effect.
        /// </summary>
        public bool Terminate { get; set; }

        public RespondentTerminationStatus TerminationStatus { get; set; }

        /// <summary>
        /// A negative value means no disposition code. Only values of zero or more are printed and
        /// exported, and only while Terminate is true.
        /// </summary>
        public int DispositionCode { get; set; }

        public TerminationRedirectMethod RedirectMethod { get; set; }

        public string RedirectButtonText { get; set; }

        /// <summary>
        /// Seconds before redirecting when RedirectMethod is AfterDelay. StudyVerify checks it
        /// against 1 to 60 only for that method.
        /// </summary>
        public int RedirectDelay { get; set; }

        /// <summary>
        /// May contain embedded script. StudyVerify checks it and GetQstObject converts it, both
        /// only when the redirect method is something other than DoNotRedirect.
        /// </summary>
        public string RedirectUrl { get; set; }

        /// <summary>
        /// Free text. An empty string means GetQstObject adds no quest_width entry.
        /// </summary>
        public string QuestWidth { get; set; }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return Clone();
        }
        /// <summary>
        /// Builds a new question and copies each field onto it. The four text objects and the print
        /// settings are copied through their own Clone methods rather than assigned, while strings
        /// and value types are assigned directly. QstOffset is not copied, so the clone starts with
        /// an offset of 0.
        /// </summary>
        public IQuestion Clone()
        {
            var question = new TerminationQuestion()
            {
                Name = Name,

                Header1Text = Header1Text.Clone(),
                Header2Text = Header2Text.Clone(),

                QuestionText = QuestionText.Clone(),
                FooterText = FooterText.Clone(),

                HtmlHead = HtmlHead,

                QuestionPS = QuestionPS.Clone(),

                QuestWidth = QuestWidth,
                Terminate = Terminate,
                TerminationStatus = TerminationStatus,
                DispositionCode = DispositionCode,
                RedirectMethod = RedirectMethod,
                RedirectButtonText = RedirectButtonText,
                RedirectDelay = RedirectDelay,
                RedirectUrl = RedirectUrl,
            };

            return question;
        }
        #endregion

        #region IMessageEventListener Members

        /// <summary>
        /// Uses the runtime type name, so every instance of this class reports the same id.
        /// </summary>
        string IMessageEventListener.Id
        {
            get
            {
                return GetType().Name;
            }
        }

        /// <summary>
        /// Accepts any message and answers with a new default response without touching the
        /// question's state.
        /// </summary>
        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            MessageEventResponse response = new MessageEventResponse();
            return response;
        }
        #endregion

        #region IClipboardXml Members

        public string ElementName
        {
            get
            {
                return ClipboardXmlElementName;
            }
        }

        /// <summary>
        /// Serializes the question as one element tagged with the current version. The child names
        /// here must match the ones SetElement reads for version 2. The print settings contribute
        /// their own element, which SetElement reads back from the printSettings child. Both enums
        /// are written by name: TerminationStatus as the element value, RedirectMethod through
        /// ToString.
        /// </summary>
        public XElement GetElement()
        {
            XElement element = null;

            element = new XElement(ClipboardXmlElementName,
                            new XAttribute("version", ClipboardXmlCurrentVersion),
                            new XElement("name", Name),
                            new XElement("header1Text", Header1Text.GetElement()),
                            new XElement("header2Text", Header2Text.GetElement()),
                            new XElement("bodyText", QuestionText.GetElement()),
                            new XElement("footerText", FooterText.GetElement()),
                            new XElement("htmlHead", HtmlHead),
                            QuestionPS.GetElement(),
                            new XElement("terminate", Terminate),
                            new XElement("terminationStatus", TerminationStatus),
                            new XElement("dispositionCode", DispositionCode),
                            new XElement("redirectMethod", RedirectMethod.ToString()),
                            new XElement("redirectButtonText", RedirectButtonText),
                            new XElement("redirectDelay", RedirectDelay),
                            new XElement("redirectUrl", RedirectUrl),
                    new XElement("questionWidth", QuestWidth));


            return element;
        }

        /// <summary>
        /// Restores fields in place from clipboard XML. An element with another name, or a version
        /// other than 2 or 1, leaves the question unchanged. A missing version attribute throws,
        /// and so do the casts and nested Element lookups when the element they read is missing.
        /// </summary>
        public void SetElement(XElement xml)
        {
            // New Format
            if (xml.Name == ClipboardXmlElementName)
            {
                if (xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
                {
                    Name = xml.Element("name").ToPCNewLine();
                    Header1Text.SetElement(xml.Element("header1Text").Element("formattedText"));
                    Header2Text.SetElement(xml.Element("header2Text").Element("formattedText"));
                    QuestionText.SetElement(xml.Element("bodyText").Element("formattedText"));
                    FooterText.SetElement(xml.Element("footerText").Element("formattedText"));

                    HtmlHead = xml.Element("htmlHead").ToPCNewLine();

                    QuestionPS.SetElement(xml.Element("printSettings"));

                    Terminate = (bool)xml.Element("terminate");
                    // The status name is matched ignoring case, so "term_complete" parses like
                    // TERM_COMPLETE. An unrecognized name throws.
                    TerminationStatus = (RespondentTerminationStatus)Enum.Parse(typeof(RespondentTerminationStatus), xml.Element("terminationStatus").Value, true);
                    DispositionCode = (int)xml.Element("dispositionCode");

                    // Reads back the name that GetElement wrote with RedirectMethod.ToString().
                    RedirectMethod = EnumerationExtensions.FromString<TerminationRedirectMethod>(xml.Element("redirectMethod").ToPCNewLine());
                    RedirectButtonText = xml.Element("redirectButtonText").ToPCNewLine();
                    RedirectDelay = (int)xml.Element("redirectDelay");
                    RedirectUrl = xml.Element("redirectUrl").ToPCNewLine();

                    QuestWidth = xml.Element("questionWidth").ToPCNewLine();
                }
                else if (xml.Attribute("version").Value == "1")
                {
                    // Version 1 has no redirect button text or delay, so those keep their current
                    // values. Its URL comes from linkUrl instead of redirectUrl.
                    Name = xml.Element("name").ToPCNewLine();
                    Header1Text.SetElement(xml.Element("header1Text").Element("formattedText"));
                    Header2Text.SetElement(xml.Element("header2Text").Element("formattedText"));
                    QuestionText.SetElement(xml.Element("bodyText").Element("formattedText"));
                    FooterText.SetElement(xml.Element("footerText").Element("formattedText"));

                    QuestionPS.SetElement(xml.Element("printSettings"));

                    HtmlHead = xml.Element("htmlHead").ToPCNewLine();

                    QuestWidth = xml.Element("questionWidth").ToPCNewLine();

                    Terminate = (bool)xml.Element("terminate");
                    // Version 1 stores only a link flag: true maps to Immediately and false to
                    // DoNotRedirect.
                    bool link = (bool)xml.Element("link");
                    RedirectMethod = link ? TerminationRedirectMethod.Immediately : TerminationRedirectMethod.DoNotRedirect;
                    TerminationStatus = (RespondentTerminationStatus)Enum.Parse(typeof(RespondentTerminationStatus), xml.Element("terminationStatus").Value, true);
                    DispositionCode = (int)xml.Element("dispositionCode");

                    RedirectUrl = xml.Element("linkUrl").ToPCNewLine();
                }
            }
        }
        #endregion

        #region IPrintSurveyScript Members
        /// <summary>
        /// Yields exactly one node, built by the print settings and labelled with the question
        /// name. SetTreeViewNodes matches this by consuming one node per question.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            CheckTreeViewNode treeNode = QuestionPS.GetCheckTreeViewNode();
            treeNode.Name = Name;

            yield return treeNode;
        }

        /// <summary>
        /// Takes the first node off the shared list, so callers can pass one list through several
        /// questions in the order GetTreeViewNodes produced them. The list must not be empty. The
        /// return value reports whether the print settings changed.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumPSMethod)
        {
            bool bChanged = false;

            // Chop it off
            CheckTreeViewNode treeNode1 = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);

            // Handle Me
            if (QuestionPS.SetCheckTreeViewNode(treeNode1))
                bChanged = true;

            return bChanged;
        }
        #endregion

        #region IPrintSurvey Members

        /// <summary>
        /// Writes a readable description. The name and type come first. The termination and
        /// redirect settings follow when the details key is present, then each non-empty text
        /// section, then the head tag when its key is present. An unchecked question prints nothing
        /// unless bForce is true.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile,
                       IDictionary<string, object> dependencies,
                       bool bForce, ref System.Collections.Hashtable dictSettings)
        {
            // Do I need to print this question ?
            if (!QuestionPS.Checked && !bForce) 
            {
                return;
            }

            // Output Question Name
            oFile.Header3("Question Name: " + Name);
            oFile.Label2("Type");
            oFile.WriteLine(QuestionType.Termination.ToDescription());

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS))
            {
                // Terminate
                oFile.Label2("Terminate Respondent");
                if (Terminate)
                {
                    oFile.WriteLine("YES");

                    oFile.Label2("Termination Status");
                    // Only these two statuses have a printed label. Any other status leaves the
                    // "Termination Status" label with no line after it.
                    if (TerminationStatus == RespondentTerminationStatus.TERM_COMPLETE)
                    {
                        oFile.WriteLine("Qualified / Complete (5)");
                    }
                    else if (TerminationStatus == RespondentTerminationStatus.TERM_INCOMPLETE)
                    {
                        oFile.WriteLine("Disqualified (4)");
                    }

                    // A disposition code is listed only under an active termination and only when
                    // it is zero or more.
                    if (DispositionCode >= 0)
                    {
                        oFile.Label2("Disposition Code");
                        oFile.WriteLine(DispositionCode.ToString());
                    }
                }
                else
                    oFile.WriteLine("NO");

                // DoNotRedirect prints nothing. The delay case puts the seconds into the label, so
                // a delay of 5 gives "Redirect After Delay (5 seconds)".
                switch (RedirectMethod)
                {
                    case TerminationRedirectMethod.DoNotRedirect:
                        break;
                    case TerminationRedirectMethod.Immediately:
                        oFile.Label2("Redirect Immediately");
                        oFile.WriteLine(RedirectUrl);
                        break;
                    case TerminationRedirectMethod.AfterClick:
                        oFile.Label2("Redirect After Button Click");
                        oFile.WriteLine(RedirectUrl);
                        break;
                    case TerminationRedirectMethod.AfterDelay:
                        oFile.Label2(string.Format("Redirect After Delay ({0} seconds)", RedirectDelay));
                        oFile.WriteLine(RedirectUrl);
                        break;
                }
            }

            oFile.ShortSeparator();

            // With header labels, each non-empty section gets a Label1 title. Without them, a
            // blank line separates the sections instead.
            bool bUseHeaders = dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);

            // Output header.text.
            if (Header1Text.Text != "")
            {
                if (bUseHeaders)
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
                if (bUseHeaders)
                {
                    oFile.Label1("Header 2");
                }
                else
                {
                    oFile.WriteLine("");
                }
                oFile.WriteLine(Header2Text.Text);
            }

            // Output question.text
            if (QuestionText.Text != "")
            {
                if (bUseHeaders)
                {
                    oFile.Label1("Question");
                }
                else
                {
                    oFile.WriteLine("");
                }
                oFile.WriteLine(QuestionText.Text);
            }

            // Output footer.text.
            if (FooterText.Text != "")
            {
                if (bUseHeaders)
                {
                    oFile.Label1("Footer");
                }
                else
                {
                    oFile.WriteLine("");
                }
                oFile.WriteLine(FooterText.Text);
            }

            // Output htmlHead
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG))
            {
                if (HtmlHead != "")
                {
                    oFile.Label1("HTML <head> Tag");
                    oFile.WriteLine(HtmlHead);
                }
            }
        }
        #endregion

        #region *** Loading & Saving ***
        /// <summary>
        /// Version written by Save. Load reads versions 1 to 4 and throws for anything else.
        /// </summary>
        private const int CurrentFileVersion = 4;
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line is the format version. An older format needs the reader's consent to
            // convert, and declining throws ProjectConversionCanceledException before any field is
            // read.
            int iVersion = reader.ReadLineInt32();

            if (iVersion < CurrentFileVersion && !reader.ShouldConvert())
                throw new ProjectConversionCanceledException();

            switch (iVersion)
            {
                case 4:
                    LoadV4(reader, projectConversion, dependencies);
                    break;
                // Versions 1 to 3 share a field order that differs from version 4: flags and
                // status come first, and the texts follow in question, footer, header 1, header 2
                // order. Version 3 ends with print settings and width, and version 2 with print
                // settings only. Fields a version lacks keep whatever values they held, which are
                // the constructor defaults on a new instance.
                case 3:
                    //terminate
                    Terminate = reader.ReadLineBoolean();

                    //link
                    bool link = reader.ReadLineBoolean();
                    RedirectMethod = link ? TerminationRedirectMethod.Immediately : TerminationRedirectMethod.DoNotRedirect;

                    //termination status
                    TerminationStatus = (RespondentTerminationStatus)reader.ReadLineInt32();

                    //disposition code
                    DispositionCode = reader.ReadLineInt32();

                    //question text
                    QuestionText.Load(reader, projectConversion, dependencies);

                    // Load Footer
                    FooterText.Load(reader, projectConversion, dependencies);

                    //header 1 & 2
                    Header1Text.Load(reader, projectConversion, dependencies);
                    Header2Text.Load(reader, projectConversion, dependencies);

                    //htmlhead
                    HtmlHead = reader.ReadTextBlock();

                    //link URL
                    RedirectUrl = reader.ReadLine();

                    // Name last since it was suffixed with _term_cond
                    Name = reader.ReadLine();

                    // Base question print settings
                    QuestionPS.Load(reader, projectConversion, dependencies);

                    // Load width
                    QuestWidth = reader.ReadLine();

                    break;
                // Same as version 3 but without the width line, so QuestWidth keeps its current
                // value.
                case 2:
                    //terminate
                    Terminate = reader.ReadLineBoolean();

                    //link
                    link = reader.ReadLineBoolean();
                    RedirectMethod = link ? TerminationRedirectMethod.Immediately : TerminationRedirectMethod.DoNotRedirect;

                    //termination status
                    TerminationStatus = (RespondentTerminationStatus)reader.ReadLineInt32();

                    //disposition code
                    DispositionCode = reader.ReadLineInt32();

                    //question text

                    QuestionText.Load(reader, projectConversion, dependencies);

                    // Load Footer
                    FooterText.Load(reader, projectConversion, dependencies);

                    //header 1 & 2
                    Header1Text.Load(reader, projectConversion, dependencies);
                    Header2Text.Load(reader, projectConversion, dependencies);

                    //htmlhead
                    HtmlHead = reader.ReadTextBlock();

                    //link URL
                    RedirectUrl = reader.ReadLine();

                    // Name last since it was suffixed with _term_cond
                    Name = reader.ReadLine();

                    // Base question print settings
                    QuestionPS.Load(reader, projectConversion, dependencies);
                    break;
                // Version 1 stops after the name, so print settings and width are left as they
                // were.
                case 1:
                    //terminate
                    Terminate = reader.ReadLineBoolean();

                    //link
                    link = reader.ReadLineBoolean();
                    RedirectMethod = link ? TerminationRedirectMethod.Immediately : TerminationRedirectMethod.DoNotRedirect;

                    //termination status
                    TerminationStatus = (RespondentTerminationStatus)reader.ReadLineInt32();

                    //disposition code
                    DispositionCode = reader.ReadLineInt32();

                    //question text

                    QuestionText.Load(reader, projectConversion, dependencies);

                    // Load Footer
                    FooterText.Load(reader, projectConversion, dependencies);

                    //header 1 & 2
                    Header1Text.Load(reader, projectConversion, dependencies);
                    Header2Text.Load(reader, projectConversion, dependencies);

                    //htmlhead
                    HtmlHead = reader.ReadTextBlock();

                    //link URL
                    RedirectUrl = reader.ReadLine();

                    // Name last since it was suffixed with _term_cond
                    Name = reader.ReadLine();

                    break;
                default:
                    // Any version outside 1 to 4, including 0 or a negative number, ends here.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Reads the version 4 fields in exactly the order Save writes them. Adding or moving a
        /// field needs a matching change in Save and a new version number, so that existing files
        /// still reach their own branch.
        /// </summary>
        private void LoadV4(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Name = reader.ReadLine();
            Header1Text.Load(reader, projectConversion, dependencies);
            Header2Text.Load(reader, projectConversion, dependencies);
            QuestionText.Load(reader, projectConversion, dependencies);
            FooterText.Load(reader, projectConversion, dependencies);
            HtmlHead = reader.ReadTextBlock();
            QuestionPS.Load(reader, projectConversion, dependencies);

            Terminate = reader.ReadLineBoolean();
            TerminationStatus = (RespondentTerminationStatus)reader.ReadLineInt32();
            DispositionCode = reader.ReadLineInt32();

            // The redirect method is stored by name, unlike the status, which is stored as an
            // integer.
            RedirectMethod = EnumerationExtensions.FromString<TerminationRedirectMethod>(reader.ReadLine());
            RedirectButtonText = reader.ReadLine();
            RedirectDelay = reader.ReadLineInt32();
            RedirectUrl = reader.ReadLine();

            QuestWidth = reader.ReadLine();
        }

        /// <summary>
        /// Writes the version line first, then the fields in LoadV4's order. HtmlHead goes out as a
        /// text block and is read back by ReadTextBlock rather than ReadLine.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);

            //name
            writer.WriteLine(Name);

            Header1Text.Save(writer, dependencies);
            Header2Text.Save(writer, dependencies);
            QuestionText.Save(writer, dependencies);
            FooterText.Save(writer, dependencies);

            //htmlhead
            writer.WriteTextBlock(HtmlHead);

            QuestionPS.Save(writer, dependencies);

            writer.WriteLine(Terminate);
            writer.WriteLine((int)TerminationStatus);
            writer.WriteLine(DispositionCode);

            writer.WriteLine(RedirectMethod.ToString());
            writer.WriteLine(RedirectButtonText);
            writer.WriteLine(RedirectDelay);
            writer.WriteLine(RedirectUrl);

            writer.WriteLine(QuestWidth);
        }
        #endregion

        #region IStudyNode Members

        /// <summary>
        /// Has no child nodes, so a traversal stops at this question.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
        #endregion

        #region ISupportSurveyPreviewMode Members

        /// <summary>
        /// The question has nothing to prepare before preview.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
        }
        #endregion

        #region IQuestion Members

        /// <summary>
        /// The type is fixed; assigning it throws NotSupportedException.
        /// </summary>
        public QuestionType QuestionType
        {
            get
            {
                return QuestionType.Termination;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool IsClipboardable
        {
            get
            {
                return true;
            }
        }

        public string Name { get; set; }

        /// <summary>
        /// Each read returns a new empty list and assignments are discarded, so no skip can be
        /// attached to this question.
        /// </summary>
        public SkipList Skips
        {
            get
            {
                return new SkipList();
            }
            set
            {
            }
        }

        /// <summary>
        /// The question contributes no variables: the count is zero, and the symbol-table,
        /// upload-symbol and name methods below do nothing.
        /// </summary>
        public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
        {
            return 0;
        }

        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            // Returns null rather than an empty sequence, so callers receive no list at all.
            return null;
        }

        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject,
                                              ref SymbolTableBuilder symbolTable)
        {
        }
        
        public void LoadUploadSymbols(ILighthouseProject lighthouseProject,
                                       IList<UploadSymbol> oSymbolTable,
                                       SymbolUsageContext enumType,
                                       IProgress<ProgressUpdate> progress,
                                       string strLoopSuffix = "")
        {
        }

        public void GetAdditionalNames(List<string> oManagedNames,
                                                   List<int> oNameTypes)
        {
        }

        public void RenameAdditionalNames(System.Collections.Hashtable oNames)
        {
        }

        /// <summary>
        /// Appends errors and warnings to errorQueryResults instead of throwing. In every mode it
        /// checks the script in the four texts and the head tag, and in the redirect URL when a
        /// redirect is set. Outside preview mode it also rejects placement on page 1 and warns
        /// about page or block randomization and loops.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject,
                                    int iLanguage,
                                    int pageIndex,
                                    ErrorQueryResultList errorQueryResults)
        {
            // Prefix for every message from this method; a name of "T1" gives "Question 'T1' - ".
            string QuestionPrefix = "Question '" + Name + "' - ";

            // General Validation
            if (lighthouseProject.StudyMode != ProjectMode.Preview && pageIndex == 1)
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
                                                            QuestionPrefix + string.Format("{0} questions are not allowed on the first page.", QuestionType.Termination.ToDescription())));
            }

            // Verify section - header1
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, QuestionPrefix + "Header 1 - ", true));

            // Verify section - header2
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, QuestionPrefix + "Header 2 - ", true));

            // Verify section - body.text
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(QuestionText.Text, QuestionPrefix + "Body Text - ", true));

            // Verify section - footer.text
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, QuestionPrefix + "Footer - ", true));

            if (RedirectMethod != TerminationRedirectMethod.DoNotRedirect)
            {
                // Verify Link Delay
                if (RedirectMethod == TerminationRedirectMethod.AfterDelay && !RedirectDelay.IsBetween(1, 60))
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, QuestionPrefix + "The redirect delay must be between 1 and 60 seconds."));
                }

                // Verify Link
                errorQueryResults.AddRange(lighthouseProject.VerifyScript(RedirectUrl, QuestionPrefix + "Redirect URL - ", true));
            }

            // Verify section - htmlHead
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(HtmlHead, QuestionPrefix + "HTML <head> Tag URL - ", true));

            //Verify all respondents go through this question
            if (lighthouseProject.StudyMode != ProjectMode.Preview)
            {
                //Not Involved in Page Randomization
                if (lighthouseProject.QuestionManager.IsQuestionInvolvedInPageRandomization(Name))
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning,
                        "Randomize Pages - " + string.Format("The {0} question '{1}' is involved in a page randomization sequence.", QuestionType.Termination.ToDescription(), Name)));
                }

                //NOT Involved Block Randomization
                int iQuestionIndex = lighthouseProject.QuestionManager.IndexOf(q => q.Name == Name);
                if (lighthouseProject.QuestionManager.FindBlockSetForQuestion(iQuestionIndex) != -1)
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning,
                        "Randomize Blocks - " + string.Format("The {0} question '{1}' is involved in a block randomization sequence.", QuestionType.Termination.ToDescription(), Name)));
                }

                // Question cannot be inside outer loop
                ErrorQueryResult oErrorResult;
                // The format string takes the type description as {0} and the name as {1}. The
                // error is added only when the helper returns false.
                if (!this.VerifyQuestionNotInLoop(lighthouseProject, "The {0} question '{1}' is involved in a loop.  {0} questions may not be included in a loop.", out oErrorResult))
                    errorQueryResults.Add(oErrorResult);
            }
        }
        #endregion

        #region IQstConvertible Members
        public bool HasQstObject
        {
            get { return true; }
        }

        public int QstOffset { get; set; }

        /// <summary>
        /// Builds the runtime item, typed "Filler", from the current settings. The head tag and the
        /// redirect URL go through the ScriptMethods conversion with the project's authoring symbol
        /// table and configuration, while the button text and width are added as plain strings.
        /// term_status needs Terminate, and disp_code also needs a code of zero or more.
        /// </summary>
        public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            var qstItem = new QstItemDictionary("Filler");

            // Head text made only of whitespace counts as empty and adds no head_tag.
            if (HtmlHead.Trim() != "")
            {
                qstItem.Add("head_tag", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(HtmlHead, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            }

            if (Terminate)
            {
                qstItem.Add("term_status", new QstInteger((int)TerminationStatus));
            }

            if (Terminate && DispositionCode >= 0)
            {
                qstItem.Add("disp_code", new QstInteger(DispositionCode));
            }

            // Each of the four methods writes redirect_method and only the keys it uses. For
            // example, AfterDelay with a delay of 5 adds "afterdelay", redirect_delay 5 and a
            // converted redirect_to, while DoNotRedirect adds no URL.
            switch (RedirectMethod)
            {
                case TerminationRedirectMethod.DoNotRedirect:
                    qstItem.Add("redirect_method", new QstString("donotredirect"));
                    break;
                case TerminationRedirectMethod.Immediately:
                    qstItem.Add("redirect_method", new QstString("immediately"));
                    qstItem.Add("redirect_to", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(RedirectUrl, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    break;
                case TerminationRedirectMethod.AfterClick:
                    qstItem.Add("redirect_method", new QstString("afterclick"));
                    qstItem.Add("redirect_button_text", new QstString(RedirectButtonText));
                    qstItem.Add("redirect_to", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(RedirectUrl, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    break;
                case TerminationRedirectMethod.AfterDelay:
                    qstItem.Add("redirect_method", new QstString("afterdelay"));
                    qstItem.Add("redirect_delay", new QstInteger(RedirectDelay));
                    qstItem.Add("redirect_to", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(RedirectUrl, lighthouseProject.CalvaVelManager.AuthoringSymbolTable, lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                    break;
            }

            if (QuestWidth != "") qstItem.Add("quest_width", new QstString(QuestWidth));

            // Add Header
            qstItem.Add("header1", Header1Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            // The four text sections are added without condition, even when empty, each formatted
            // by its own FormattedText using the project's CalvaVelManager.
            qstItem.Add("header2", Header2Text.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            qstItem.Add("body", QuestionText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));
            qstItem.Add("footer", FooterText.GetQstObjectTextFormat(lighthouseProject.CalvaVelManager));

            return qstItem;
        }
        /// <summary>
        /// Builds the page-list entry as a named dictionary whose lookup expression embeds Name in
        /// quotes: a name of "T1" gives $authlib::GlobalQuestNameLookup{"T1"}. It also holds the
        /// name, the numeric type code and the stored QstOffset.
        /// </summary>
        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
        {
            var qstItemNamedDictionary = new QstNamedItemDictionary("Quest", "$authlib::GlobalQuestNameLookup{\"" + Name + "\"}")
            {
                { "name", new QstString(Name) },
                { "type", new QstInteger(QuestionType.Termination.ToQstType()) },

                { "offset", new QstOffset(QstOffset) },
            };

            return qstItemNamedDictionary;
        }
        #endregion
    }
}
