/*
 * Models a quota step in a survey question list. It holds quota cells, the question that
 * disqualified respondents skip to, how cells are randomized and counted, and a skip list, and it
 * keeps these in step with the rest of the study. State is saved and loaded in two ways: Save and
 * Load use a versioned line-based text stream, with older versions converted on load and noted for
 * the user, and GetElement and SetElement handle clipboard XML. Rename and delete events update
 * stored question and cell names and are then passed on to the skip list. Verification, printing,
 * export symbols and the generated Qst item structure all read the same properties, so they must
 * stay consistent with what Load and SetElement accept.
 */
using BRASATEC.Desktop.Application.Abstractions;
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
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.Abstractions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Most state is held in plain auto-properties. Only the skip list sits behind a backing field,
    /// so that reading Skips can pass the current Name to it first. The same instance answers
    /// editing events, copying, printing, file persistence, verification and export, so a new
    /// property usually has to be added to Clone, GetElement, SetElement, Save and the version 3
    /// Load branch together.
    /// </summary>
    public class QuotaQuestion : IQuestion, ICloneable<IQuestion>, ICloneable, IMessageEventListener, IClipboardXml, IPrintSurvey, IPersistProjectData, IStudyNode, ISupportSurveyPreviewMode, IDataOwner
    {
        /// <summary>
        /// Added as a conversion note when a version 1 or 2 file holds at least one quota cell
        /// while its stored quota-control flag was false. The flag itself is read and then
        /// discarded.
        /// </summary>
        private const string DroppedUseQuotaControl = "Previously, the study had quota control disabled, yet quota cells existed.  QUOTA CONTROL IS NOW ENABLED.  If you do not wish to use quota control, please delete the quota question in the question list.";

        /// <summary>
        /// Conversion-note template for version 1 and 2 files whose close-when-full flag was set
        /// and that have cells. The {0} placeholder receives the text of the closing message read
        /// from the same stream.
        /// </summary>
        private const string DroppedCloseWhenQuotaFull = "The quota control feature 'Close the survey after all of the quota cells are closed' is no longer supported.  We recommend you use the AreAllQuotasClosed() function in a skip on the first question of the study to skip to a terminate question.  The terminate question should display a message to respondents informing them the survey is closed.  Previously, the following message was used:\n{0}";

        /// <summary>
        /// Save writes this as the first line, and Load compares against it. Any lower version
        /// needs the reader's consent to convert, and only versions 1 through 3 can be read.
        /// </summary>
        private const int CurrentFileVersion = 3;

        /// <summary>
        /// Backing store for Skips. Internal code uses this field directly, which bypasses the
        /// getter's SetSkipsFrom call. Code that needs the skip origin to be current calls
        /// SetSkipsFrom itself, as StudyVerify does.
        /// </summary>
        private SkipList _skipList;

        #region Constructors

        /// <summary>
        /// A fresh quota starts with no cells, no randomization, counting of completes and both
        /// in-progress limits switched off. The strings start empty rather than null, so
        /// comparisons, printing and saving can use them directly.
        /// </summary>
        public QuotaQuestion()
        {
            UseTimeLimit = false;
            UseCompletionRate = false;
            QuotaCellCountMethod = QuotaCellCountMethod.Completes;
            RandomizeCells = RandomizationType.None;
            CompletionRate = 50;
            TimeLimit = 30;
            QuotaCells = new QuotaCellList();
            QuotasPS = new PrintSettings();
            DisqualifiedQuestion = "";
            BeginRandomCell = "";
            EndRandomCell = "";
            Name = "";

            _skipList = new SkipList();
        }

        /// <summary>
        /// Copies every setting. Cells, skips and print settings are copied through their own Clone
        /// methods, so the copy can be edited without touching the source. QstOffset is not carried
        /// over, so the copy keeps the default of zero.
        /// </summary>
        public IQuestion Clone() => new QuotaQuestion
        {
            Name = Name,
            UseTimeLimit = UseTimeLimit,
            UseCompletionRate = UseCompletionRate,
            QuotaCellCountMethod = QuotaCellCountMethod,
            RandomizeCells = RandomizeCells,
            CompletionRate = CompletionRate,
            TimeLimit = TimeLimit,
            QuotaCells = QuotaCells.Clone(),
            DisqualifiedQuestion = DisqualifiedQuestion,
            BeginRandomCell = BeginRandomCell,
            EndRandomCell = EndRandomCell,
            Skips = _skipList.Clone(),
            QuotasPS = QuotasPS.Clone()
        };

        object ICloneable.Clone() => Clone();

        #endregion

        #region Properties

        /// <summary>
        /// Together with EndRandomCell, names the first and last cells of the randomized span. Both
        /// are used only when RandomizeCells is Range, where GetQstObject turns them into 1-based
        /// cell positions.
        /// </summary>
        public string BeginRandomCell { get; set; }

        /// <summary>
        /// Emitted only when UseCompletionRate is set and the count method is InProcess; TimeLimit
        /// follows the same rule with UseTimeLimit.
        /// </summary>
        public int CompletionRate { get; set; }

        /// <summary>
        /// Name of the question that disqualified respondents go to. Rename and delete events keep
        /// it current, StudyVerify checks it, and PrintToFile prints it as an error when it is
        /// empty.
        /// </summary>
        public string DisqualifiedQuestion { get; set; }

        public string EndRandomCell { get; set; }

        /// <summary>
        /// Decides whether GetQstObject adds an in_progress section. Only InProcess adds one,
        /// holding whichever of the time and rate limits are switched on.
        /// </summary>
        public QuotaCellCountMethod QuotaCellCountMethod { get; set; }

        public QuotaCellList QuotaCells { get; set; }

        public PrintSettings QuotasPS { get; set; }

        public RandomizationType RandomizeCells { get; set; }

        public int TimeLimit { get; set; }

        public bool UseCompletionRate { get; set; }

        public bool UseTimeLimit { get; set; }

        #endregion

        #region Message Event Listener interface

        /// <summary>
        /// The listener identity is the runtime type name, so every quota question reports the same
        /// Id.
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        /// <summary>
        /// Applies question renames, question deletions and quota cell renames to this question's
        /// own fields. It then passes the event on to the skip list, whose skips can reference the
        /// same names.
        /// </summary>
        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // Renames are matched ignoring case, so renaming q5 to Q6 also updates a stored target
            // of Q5.
            void HandleRenameQuestion(string strOldQuestionName, string strNewQuestionName)
            {
                if (string.Compare(strOldQuestionName, DisqualifiedQuestion, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    DisqualifiedQuestion = strNewQuestionName;
                }
            }

            // Walks every cell rather than stopping at the first match, so if two cells share a
            // name when case is ignored, both are renamed.
            void HandleRenameQuotaCell(string strOldCellName, string strNewCellName)
            {
                for (int i = 0; i < QuotaCells.Count; ++i)
                {
                    if (string.Compare(strOldCellName, QuotaCells[i].Name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        QuotaCells[i].Name = strNewCellName;
                    }
                }
            }

            switch (messageEvent)
            {
                case QuestionRenamedEvent questionRenamedEvent: HandleRenameQuestion(questionRenamedEvent.OldName, questionRenamedEvent.NewName); break;
                // The first item of each deleted entry is compared with an exact, case-sensitive
                // string match. A hit clears the disqualified target, which PrintToFile then shows
                // as undefined.
                case QuestionsDeletedEvent questionsDeletedEvent:
                    foreach (var deletedQuestion in questionsDeletedEvent.Questions)
                    {
                        if (deletedQuestion.Item1 == DisqualifiedQuestion)
                        {
                            DisqualifiedQuestion = string.Empty;
                        }
                    }
                    break;
                case QuotaCellRenamedEvent quotaCellRenamedEvent: HandleRenameQuotaCell(quotaCellRenamedEvent.OldName, quotaCellRenamedEvent.NewName); break;
            }

            // Runs for every event, including the kinds this method does not handle itself.
            var skipListResult = _skipList.ProcessMessage(messageEvent, dependencies);

            // A failed skip-list result is returned as it is, so the sender sees it. A successful
            // one is replaced by a fresh default response.
            return skipListResult.Success ? new MessageEventResponse() : skipListResult;
        }

        #endregion

        #region IClipboardXml Members

        /// <summary>
        /// Root element name and format version for clipboard XML. This version is independent of
        /// the CurrentFileVersion used by the text stream.
        /// </summary>
        public const string ClipboardXmlElementName = "quotaQuestion";
        private const string ClipboardXmlCurrentVersion = "1";
        public string ElementName { get { return QuotaQuestion.ClipboardXmlElementName; } }
        /// <summary>
        /// SetElement looks each child up by name, so the order of children here does not matter to
        /// it. The skip list and print settings contribute their own elements, which SetElement
        /// reads back from skips and printSettings.
        /// </summary>
        public XElement GetElement()
        {
            return new XElement(QuotaQuestion.ClipboardXmlElementName,
                new XAttribute(XName.Get("version"), ClipboardXmlCurrentVersion),
                new XElement("name", this.Name),
                ((IClipboardXml)_skipList).GetElement(),
                this.QuotasPS.GetElement(),

                new XElement("useTimeLimit", this.UseTimeLimit),
                new XElement("useCompletionRate", this.UseCompletionRate),
                new XElement("quotaCellCountMethod", this.QuotaCellCountMethod.ToString()),
                new XElement("randomizeCells", this.RandomizeCells.ToString()),
                new XElement("beginRandomCell", this.BeginRandomCell),
                new XElement("endRandomCell", this.EndRandomCell),
                new XElement("completionRate", this.CompletionRate),
                new XElement("timeLimit", this.TimeLimit),
                new XElement("disqualifiedQuestion", this.DisqualifiedQuestion),
                QuotaCells.GetElement()
            );
        }

        /// <summary>
        /// Restores only when both the root name and the version match. Any other element is
        /// ignored and leaves this question unchanged, without an error.
        /// </summary>
        public void SetElement(XElement xml)
        {
            if (xml.Name == QuotaQuestion.ClipboardXmlElementName &&
                xml.Attribute(XName.Get("version")).Value == ClipboardXmlCurrentVersion)
            {
                this.Name = xml.Element("name").ToPCNewLine();
                _skipList.SetElement(xml.Element("skips"));
                this.QuotasPS.SetElement(xml.Element("printSettings"));

                // The explicit XElement casts parse the element text. Because bool and int are
                // non-nullable, a missing element makes these casts throw.
                this.UseTimeLimit = (Boolean)xml.Element("useTimeLimit");
                this.UseCompletionRate = (Boolean)xml.Element("useCompletionRate");
                // Enums are stored by name and parsed ignoring case, so completes and Completes
                // both load. An unknown name makes Enum.Parse throw.
                this.QuotaCellCountMethod = (QuotaCellCountMethod)(Enum.Parse(typeof(QuotaCellCountMethod), xml.Element("quotaCellCountMethod").Value, true));
                this.RandomizeCells = (RandomizationType)(Enum.Parse(typeof(RandomizationType), xml.Element("randomizeCells").Value, true));
                this.BeginRandomCell = xml.Element("beginRandomCell").ToPCNewLine();
                this.EndRandomCell = xml.Element("endRandomCell").ToPCNewLine();
                this.CompletionRate = (Int32)xml.Element("completionRate");
                this.TimeLimit = (Int32)xml.Element("timeLimit");
                this.DisqualifiedQuestion = xml.Element("disqualifiedQuestion").ToPCNewLine();
                QuotaCells.SetElement(xml.Element("quotaCells"));
            }
        }

        #endregion

        #region IPrintSurvey Members

        /// <summary>
        /// Offers exactly one node, built from the print settings and labelled with the question
        /// name, so SetTreeViewNodes must consume exactly one.
        /// </summary>
        public System.Collections.Generic.IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            var oNode = QuotasPS.GetCheckTreeViewNode();
            oNode.Name = Name;

            yield return oNode;
        }

        /// <summary>
        /// The list is shared with other items and consumed front to back. This method takes and
        /// removes its single node, so the next item finds its own node at index 0. The list must
        /// therefore hold at least one node, and the result is true only when the print settings
        /// accept that node.
        /// </summary>
        public bool SetTreeViewNodes(System.Collections.Generic.IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool bResult = false;
            var oNode = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);

            if (QuotasPS.SetCheckTreeViewNode(oNode) == true)
            {
                bResult = true;
            }
            return bResult;
        }

        /// <summary>
        /// Nothing is printed unless the print settings are checked or bForce is set. Output runs
        /// in this order: header and type, pre-skips, every cell, the disqualification target, then
        /// post-skips.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            if (QuotasPS.Checked == false && bForce == false)
            {
                return;
            }

            oFile.Header3("Question Name: " + Name);

            oFile.Label2("Type");
            oFile.WriteLine(ZaldeVia.Modules.QuestionType.Quota.ToDescription());
            oFile.ShortSeparator();

            // Skip logic is printed only when the settings table contains the skip-logic key; the
            // value stored under that key is not consulted.
            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
            {
                _skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.PRE_SKIP, true);
            }

            for (int i = 0; i < QuotaCells.Count; i++)
            {
                QuotaCells[i].PrintToFile(oFile, dictSettings, bForce);
            }
            oFile.WriteLine();

            oFile.Label2("Disqualified respondents skip to question");
            // An empty target is printed as the error text Undefined instead of a question name.
            if (DisqualifiedQuestion != "")
            {
                oFile.WriteLine(DisqualifiedQuestion);
            }
            else
            {
                oFile.ErrorText("Undefined");
                oFile.WriteLine();
            }

            if (dictSettings.Contains(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC))
            {
                _skipList.PrintToFile(oFile, dictSettings, bForce, SkipType.POST_SKIP, true);
            }
        }

        #endregion

        #region IPersistProjectData members

        /// <summary>
        /// Reads one quota in the layout chosen by the version number on its first line. The
        /// project must be in dependencies under the name of the ILighthouseProject interface,
        /// because every branch registers cell names with its NameManager.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var project = (ILighthouseProject)dependencies[nameof(ILighthouseProject)];

            // Example: a stored version of 2 with ShouldConvert false throws
            // ProjectConversionCanceledException before anything else is read. With ShouldConvert
            // true, the version 2 branch runs, and the next Save writes version 3.
            int lVersion = reader.ReadLineInt32();
            if (lVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            // Versions above 3 or below 1 reach the default branch and throw
            // InvalidFileVersionException with the reader's current line.
            switch (lVersion)
            {
                case 3:
                    {
                        // Fields are read in exactly the order Save writes them; reading one out
                        // of order shifts every later line.
                        Action action = () =>
                        {
                            string strErrorMessage = string.Empty;

                            Name = reader.ReadLine();
                            UseTimeLimit = reader.ReadLineBoolean();
                            UseCompletionRate = reader.ReadLineBoolean();
                            QuotaCellCountMethod = (QuotaCellCountMethod)reader.ReadLineInt32();
                            RandomizeCells = (RandomizationType)reader.ReadLineInt32();
                            CompletionRate = reader.ReadLineInt32();
                            TimeLimit = reader.ReadLineInt32();
                            QuotaCells.Load(reader, projectConversion, dependencies);
                            DisqualifiedQuestion = reader.ReadLine();
                            BeginRandomCell = reader.ReadLine();
                            EndRandomCell = reader.ReadLine();
                            _skipList.Load(reader, projectConversion, dependencies);
                            QuotasPS.Load(reader, projectConversion, dependencies);

                            // Cell names are registered only after the whole record is read, so
                            // the stream is already positioned at the next item. A name the
                            // NameManager rejects stops the load, and its reason is included in
                            // the exception message.
                            for (int i = 0; i < QuotaCells.Count; i++)
                            {
                                if (!project.NameManager.TryAdd(QuotaCells[i].Name, NameType.QuotaCell, out strErrorMessage, false))
                                {
                                    throw new Exception("The quota cell name '" + QuotaCells[i].Name + "' is invalid for the following reason: \n\n" + strErrorMessage);
                                }
                            }
                        };
                        action();
                    }
                    break;

                // Version 2 has no stored Name or skip list, so both keep whatever they held
                // before Load. It also carries a close-when-full flag, a quota-control flag, a
                // closing message and a style sheet line, which are read only to keep the stream
                // aligned or to produce conversion notes.
                case 2:
                    {
                        Action action = () =>
                        {
                            string strErrorMessage = string.Empty;

                            bool bCloseWhenQuotaFull = reader.ReadLineBoolean();
                            this.UseTimeLimit = reader.ReadLineBoolean();
                            this.UseCompletionRate = reader.ReadLineBoolean();
                            // Read but not kept: no property holds this flag, and it only decides
                            // whether DroppedUseQuotaControl is noted.
                            bool bUseQuotaControl = reader.ReadLineBoolean();
                            QuotaCellCountMethod = (QuotaCellCountMethod)reader.ReadLineInt32();
                            RandomizeCells = (RandomizationType)reader.ReadLineInt32();
                            CompletionRate = reader.ReadLineInt32();
                            TimeLimit = reader.ReadLineInt32();
                            QuotaCells.Load(reader, projectConversion, dependencies);
                            if (QuotaCells.Count > 0 && !bUseQuotaControl)
                            {
                                projectConversion.AddConversionNote(DroppedUseQuotaControl);
                            }

                            // The closing message must be loaded even when no note is needed,
                            // because that moves the reader past it. Its text fills the note only
                            // when cells exist and the close-when-full flag was set.
                            FormattedText oClosingMessage = new FormattedText("");
                            oClosingMessage.Load(reader, projectConversion, dependencies);
                            if ((QuotaCells.Count > 0) & bCloseWhenQuotaFull)
                            {
                                projectConversion.AddConversionNote(string.Format(DroppedCloseWhenQuotaFull.Replace("\r\n", "<br/>"), oClosingMessage.Text));
                            }

                            DisqualifiedQuestion = reader.ReadLine();
                            BeginRandomCell = reader.ReadLine();
                            EndRandomCell = reader.ReadLine();
                            // The style sheet line is read and dropped; no property stores it.
                            string strQuotaStyleSheet = reader.ReadLine();
                            QuotasPS.Load(reader, projectConversion, dependencies);

                            for (int i = 0; i < QuotaCells.Count; ++i)
                            {
                                if (!project.NameManager.TryAdd(QuotaCells[i].Name, NameType.QuotaCell, out strErrorMessage, false))
                                {
                                    throw new Exception("The quota cell name '" + QuotaCells[i].Name + "' is invalid for the following reason: \n\n" + strErrorMessage);
                                }
                            }
                        };
                        action();
                    }
                    break;

                // Version 1 matches version 2 except that it ends after the style sheet line and
                // has no print settings. So QuotasPS, like Name and the skip list, keeps whatever
                // it held before Load.
                case 1:
                    {
                        Action action = () =>
                        {
                            string strErrorMessage = string.Empty;

                            bool bCloseWhenQuotaFull = reader.ReadLineBoolean();
                            this.UseTimeLimit = reader.ReadLineBoolean();
                            this.UseCompletionRate = reader.ReadLineBoolean();
                            bool bUseQuotaControl = reader.ReadLineBoolean();
                            QuotaCellCountMethod = (QuotaCellCountMethod)reader.ReadLineInt32();
                            RandomizeCells = (RandomizationType)reader.ReadLineInt32();
                            CompletionRate = reader.ReadLineInt32();
                            TimeLimit = reader.ReadLineInt32();
                            QuotaCells.Load(reader, projectConversion, dependencies);
                            if (QuotaCells.Count > 0 && !bUseQuotaControl)
                            {
                                projectConversion.AddConversionNote(DroppedUseQuotaControl);
                            }

                            FormattedText oClosingMessage = new FormattedText("");
                            oClosingMessage.Load(reader, projectConversion, dependencies);
                            if ((QuotaCells.Count > 0) & bCloseWhenQuotaFull)
                            {
                                projectConversion.AddConversionNote(string.Format(DroppedCloseWhenQuotaFull.Replace("\r\n", "<br/>"), oClosingMessage.Text));
                            }

                            DisqualifiedQuestion = reader.ReadLine();
                            BeginRandomCell = reader.ReadLine();
                            EndRandomCell = reader.ReadLine();
                            string strQuotaStyleSheet = reader.ReadLine();

                            for (int i = 0; i < QuotaCells.Count; ++i)
                            {
                                if (!project.NameManager.TryAdd(QuotaCells[i].Name, NameType.QuotaCell, out strErrorMessage, false))
                                {
                                    throw new Exception("The quota cell name '" + QuotaCells[i].Name + "' is invalid for the following reason: \n\n" + strErrorMessage);
                                }
                            }
                        };
                        action();
                    }
                    break;

                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Writes the version 3 layout; the version 3 branch of Load must mirror this order line
        /// for line. Enums are written as their integer values, so renumbering RandomizationType or
        /// QuotaCellCountMethod changes what stored files mean.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Name);
            writer.WriteLine(UseTimeLimit);
            writer.WriteLine(UseCompletionRate);
            writer.WriteLine((int)QuotaCellCountMethod);
            writer.WriteLine((int)RandomizeCells);
            writer.WriteLine(CompletionRate);
            writer.WriteLine(TimeLimit);
            QuotaCells.Save(writer, dependencies);
            writer.WriteLine(DisqualifiedQuestion);
            writer.WriteLine(BeginRandomCell);
            writer.WriteLine(EndRandomCell);
            _skipList.Save(writer, dependencies);
            QuotasPS.Save(writer, dependencies);
        }

        #endregion

        #region IStudyNode


        /// <summary>
        /// Cells come before skips. The skip list is enumerated through the field, so its skips are
        /// yielded without the SetSkipsFrom call that the Skips getter makes.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            foreach (var item in QuotaCells)
            {
                yield return item;
            }

            foreach (var item in _skipList)
            {
                yield return item;
            }
        }

        /// <summary>
        /// The visitor's overload for the concrete QuotaQuestion type decides what happens.
        /// Children are not visited here; GetStudyNodeChildren exposes them.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        #region ISupportSurveyPreviewMode

        /// <summary>
        /// Switches off cell randomization and removes every skip from this instance in place, so a
        /// preview runs the cells in a fixed order and takes no skips.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            this.RandomizeCells = RandomizationType.None;
            this.Skips.Clear();
        }

        #endregion

        #region IQuestion

        /// <summary>
        /// Gets the question type.
        /// </summary>
        /// <value>The question type.</value>
        public QuestionType QuestionType
        {
            // Always Quota; assigning a type throws NotSupportedException.
            get { return QuestionType.Quota; }
            set { throw new NotSupportedException(); }
        }
        /// <summary>
        /// Gets a value indicating whether this question can be copied.
        /// </summary>
        /// <value><c>true</c> if this instance is copyable; otherwise, <c>false</c>.</value>
        public bool IsClipboardable
        {
            get { return true; }
        }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public String Name { get; set; }
        /// <summary>
        /// Gets or sets the skips.
        /// </summary>
        /// <value>The skips.</value>
        public SkipList Skips
        {
            // Each read first passes the current Name to SetSkipsFrom, so skip origins follow a
            // renamed question. The setter stores the given list without doing this, and the next
            // read applies it.
            get
            {
                _skipList.SetSkipsFrom(Name);
                return _skipList;
            }

            set
            {
                _skipList = value;
            }
        }

        /// <summary>
        /// A quota contributes none of these variables, whatever the project holds.
        /// </summary>
        public int GetCiWVariableCount(ILighthouseProject oProject)
        {
            return 0;
        }

        /// <summary>
        /// Yields a single symbol, the question name itself, matching the single declaration made
        /// in AddVariablesToSymbolTable.
        /// </summary>
        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            yield return Name;
        }
        /// <summary>
        /// Adds the question's variable to the symbol table.
        /// </summary>
        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
        {
            // The quota is declared as one numeric variable under its own name.
            symbolTable.AddVariableDeclaration(Name, CalvaVelType.Number, CalvaVelType.QuestionName);
        }

        /// <summary>
        /// Adds one integer upload symbol owned by this question. Its two callbacks are lambdas
        /// that read Name when they are invoked rather than when they are added, so a rename
        /// between loading and export is reflected.
        /// </summary>
        public void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
        {
            UploadSymbol oSymbol = new UploadSymbol();
            oSymbol.SymbolUse = enumType;
            oSymbol.Name = Name;
            oSymbol.UploadType = "int";
            oSymbol.Owner = this;

            if (progress != null)
            {
                progress.Report(new ProgressUpdate(0, "Loading upload symbol " + Name));
            }

            // Setup event methods
            oSymbol.ToExportSymbols = (oJob, oRecodeMap, oValues) =>
            {
                ExportSymbol oExportSymbol = new ExportSymbol();
                oExportSymbol.Name = this.Name;
                oExportSymbol.ExportType = ExportFieldType.Numeric;
                if (oJob.FixedWidths)
                {
                    // Nine characters, the length of 999999999, so any non-negative value up to
                    // that fits a fixed-width column.
                    oExportSymbol.Width = 999999999.ToString().Length;
                }
                oExportSymbol.VariableLabel = this.Name;
                oExportSymbol.DataTags.Add(this.Name);

                return new List<ExportSymbol>(new ExportSymbol[] { oExportSymbol });
            };

            // The job, recode map and values are ignored, and the labels are rebuilt from the
            // current cells on each call.
            oSymbol.ToValueLabels = (oJob, oRecodeMap, oValues) => GetValueLabels(lighthouseProject, Name);

            oSymbolTable.Add(oSymbol);
        }
        /// <summary>
        /// Gets any additional names that may be taken in managed space.
        /// </summary>
        /// <returns></returns>
        public void GetAdditionalNames(System.Collections.Generic.List<string> oManagedNames, System.Collections.Generic.List<int> oNameTypes)
        {
            // Both lists are appended in lockstep, one name and one QuotaCell type per cell, so
            // index i of each list refers to the same cell.
            for (int i = 0; i < this.QuotaCells.Count; i++)
            {
                oManagedNames.Add(this.QuotaCells[i].Name);
                oNameTypes.Add((int)NameType.QuotaCell);
            }
        }
        /// <summary>
        /// Renames any additional names that may be taken in managed space.
        /// </summary>
        /// <param name="oNames"></param>
        public void RenameAdditionalNames(Hashtable oNames)
        {
            // Cells whose name is a key in the table take the mapped value, and cells not listed
            // keep their names. The lookup uses the Hashtable's key equality, so a string key must
            // match the cell name exactly.
            for (int i = 0; i < this.QuotaCells.Count; i++)
            {
                if (oNames.Contains(this.QuotaCells[i].Name))
                {
                    String strName = Convert.ToString(oNames[this.QuotaCells[i].Name]);
                    this.QuotaCells[i].Name = strName;
                }
            }
        }
        /// <summary>
        /// Checks the study.
        /// </summary>
        /// <param name="lighthouseProject"></param>
        /// <param name="lQuestionIdx">Index of the question.</param>
        /// <param name="lPage">The page.</param>
        /// <param name="oResults">The results.</param>
        public void StudyVerify(ILighthouseProject lighthouseProject, int lQuestionIdx, int lPage, ErrorQueryResultList oResults)
        {
            void VerifyHasCells(ICollection<ErrorQueryResult> results, string name)
            {
                // An empty cell list is reported as an error carrying the quota prefix.
                if (QuotaCells.Count == 0)
                {
                    results.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"{name}No quota cells are defined.  Please add quota cells or delete the quota."));
                }
            }

            // Reuses Skip's own verification by building a temporary unconditional post-skip from
            // this quota to DisqualifiedQuestion. Example: for a quota named Q1, its messages
            // start with "Quota 'Q1' - Respondents that do not qualify skip to - ".
            void VerifyQuotaSettings(string name)
            {
                // The += changes only this local copy; the prefix that is later passed to the skip
                // list stays "Quota 'Q1' - ".
                name += "Respondents that do not qualify skip to - ";
                Skip oSkip = new Skip();
                oSkip.SkipType = SkipType.POST_SKIP;
                oSkip.SkipFrom = Name;
                oSkip.SkipToType = SkipToType.NAMED_QUESTION;
                oSkip.SkipTo = DisqualifiedQuestion;
                oSkip.AlwaysSkip = true;
                oSkip.StudyVerify(lighthouseProject, lQuestionIdx, lPage, oResults, name);
                // Targeting the quota itself is reported here as a separate error, with the names
                // compared ignoring case.
                if (string.Compare(Name, DisqualifiedQuestion, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ErrorQueryResult oError = new ErrorQueryResult(ErrorQueryResultType.Error, name + $"\"{"Respondents that do not qualify skip to"}\" is not allowed to skip to the originating quota.");
                    oResults.Add(oError);
                }
            }

            string strStudyVerifyPrefix = "Quota '" + Name + "' - ";

            // In the CATScenario project mode nothing is verified, and oResults is left untouched.
            if (lighthouseProject.StudyMode != ProjectMode.CATScenario)
            {
                VerifyHasCells(oResults, strStudyVerifyPrefix);
                QuotaCells.StudyVerify(lighthouseProject, oResults, strStudyVerifyPrefix);
                VerifyQuotaSettings(strStudyVerifyPrefix);

                // SetSkipsFrom runs first because the field bypasses the Skips getter, which would
                // otherwise apply the current name.
                _skipList.SetSkipsFrom(Name);
                _skipList.StudyVerify(lighthouseProject, lQuestionIdx, lPage, oResults, strStudyVerifyPrefix);

                // A quota inside a loop is reported using this message template, with {0} and {1}
                // filled in by VerifyQuestionNotInLoop.
                if (QuestionExtensions.VerifyQuestionNotInLoop(this, lighthouseProject, "The {0} question '{1}' is involved in a loop.  {0} questions may not be included in a loop.", out var result) == false)
                {
                    oResults.Add(result);
                }
            }
        }

        #endregion

        #region IQstCompatible members

        /// <summary>
        /// Gets if the object has a qst object.
        /// </summary>
        public Boolean HasQstObject
        {
            get { return true; }
        }
        /// <summary>
        /// Gets or sets the qst offset.
        /// </summary>
        public Int32 QstOffset
        {
            get;
            set;
        }
        /// <summary>
        /// Gets the qst object.
        /// </summary>
        /// <param name="lighthouseProject">The project.</param>
        /// <returns></returns>
        public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            // Builds the item for the quota's settings: cells, disqualification target, cell check
            // method and, for InProcess counting, the in-progress limits.
            var oRoot = new QstItemDictionary("QuotaControl", true);

            oRoot.Add("quota_cells", QuotaCells.GetQstObject(lighthouseProject.CalvaVelManager));

            oRoot.Add("disqual_question", new QstString(this.DisqualifiedQuestion));

            QstInteger oRandomizeCells = null;
            // Each randomization type maps to a fixed integer, from 1 for None up to 5 for Range.
            // The second QstInteger argument is -1 everywhere in this method.
            switch (RandomizeCells)
            {
                case RandomizationType.None:
                    oRandomizeCells = new QstInteger(1, -1);
                    break;
                case RandomizationType.LeastFillPercentages:
                    oRandomizeCells = new QstInteger(2, -1);
                    break;
                case RandomizationType.LeastFillCounts:
                    oRandomizeCells = new QstInteger(3, -1);
                    break;
                case RandomizationType.All:
                    oRandomizeCells = new QstInteger(4, -1);
                    break;
                case RandomizationType.Range:
                    oRandomizeCells = new QstInteger(5, -1);
                    // Range also emits the span as 1-based positions. If BeginRandomCell names the
                    // third cell (index 2) and EndRandomCell names the fifth (index 4), the list
                    // holds 3 and 5.
                    var oRandomRange = new BRASATEC.Desktop.Data.Lighthouse.QstItem.Core.QstItemList() { new QstInteger(QuotaCells.IndexOf(x => x.Name == BeginRandomCell) + 1, -1), new QstInteger(QuotaCells.IndexOf(x => x.Name == EndRandomCell) + 1, -1) };
                    oRoot.Add("random_range", oRandomRange);
                    break;
            }
            oRoot.Add("cell_check_method", oRandomizeCells);

            // Only InProcess counting gets an in_progress section. It is added even when both
            // limits are off, in which case it is an empty dictionary.
            if (QuotaCellCountMethod == QuotaCellCountMethod.InProcess)
            {
                var oInProgress = new QstItemDictionary("InProgress", true);

                if (UseTimeLimit)
                {
                    oInProgress.Add("time", new QstInteger(this.TimeLimit, -1));
                }

                if (UseCompletionRate)
                {
                    oInProgress.Add("rate", new QstInteger(this.CompletionRate, -1));
                }

                oRoot.Add("in_progress", oInProgress);
            }

            return oRoot;
        }
        /// <summary>
        /// Gets the qst object for page list section.
        /// </summary>
        /// <param name="scriptManager">The script manager.</param>
        /// <returns></returns>
        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
        {
            // The alternate spec embeds Name inside a lookup expression string, next to the plain
            // name, type and offset entries.
            var oAltSpec = "$authlib::GlobalQuestNameLookup{\"" + Name + "\"}";
            var oRoot = new QstNamedItemDictionary("Quest", oAltSpec);
            oRoot.Add("name", new QstString(this.Name));
            oRoot.Add("type", new QstInteger(ZaldeVia.Modules.QuestionType.Quota.ToQstType(), -1));
            oRoot.Add("offset", new QstOffset(this.QstOffset));

            // Pre-skips and post-skips go into separate sections, and each section is added only
            // when skips of that kind exist.
            SkipList oSkip = _skipList.GetSkips(SkipType.PRE_SKIP);
            if (oSkip.Count > 0)
            {
                oRoot.Add("pre_skip", oSkip.GetQstObject(scriptManager));
            }

            oSkip = _skipList.GetSkips(SkipType.POST_SKIP);
            if (oSkip.Count > 0)
            {
                oRoot.Add("post_skip", oSkip.GetQstObject(scriptManager));
            }
            return oRoot;
        }

        public DataCategory Category => DataCategory.Quota;

        /// <summary>
        /// Produces one label per cell, pairing its value and name, followed by three fixed
        /// negative codes. With two cells valued 1 and 2, the list has five entries: 1, 2, -1, -2,
        /// -3.
        /// </summary>
        public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
        {
            var response = new List<ExportSymbol.ValueLabel>();
            

            for (int i = 0; i < QuotaCells.Count; ++i)
            {
                QuotaCell oCell = QuotaCells[i];
                response.Add(new ExportSymbol.ValueLabel() { Value = oCell.Value, Label = oCell.Name });
            }
            response.Add(new ExportSymbol.ValueLabel() { Value = -1, Label = "(Disqualified)" });
            response.Add(new ExportSymbol.ValueLabel() { Value = -2, Label = "(Over Quota)" });
            response.Add(new ExportSymbol.ValueLabel() { Value = -3, Label = "(Over Quota - Qualified Restart)" });
            return response;
        }

        /// <summary>
        /// Unlike the upload symbol, this symbol takes its name from strExportName, while its label
        /// stays the question name. It gets no data tags, and the width is the same nine characters
        /// used for fixed-width jobs.
        /// </summary>
        public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            ExportSymbol oExportSymbol = new ExportSymbol();
            oExportSymbol.Name = strExportName;
            oExportSymbol.ExportType = ExportFieldType.Numeric;
            if (oProfile.FixedWidths)
            {
                oExportSymbol.Width = 999999999.ToString().Length;
            }
            oExportSymbol.VariableLabel = this.Name;
            return oExportSymbol;
        }

        #endregion
    }
}
