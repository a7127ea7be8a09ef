/*
 * A page-break item in a survey question list: it holds only a name, prints as a "Page Break"
 * separator and otherwise answers the question interface with empty, false, null or zero results.
 * Name travels through three paths: clipboard XML (GetElement/SetElement), a versioned line-based
 * project stream (Save/Load) and a script item for page-list sections built from Name and
 * QstOffset. Load reads what Save wrote, and can also read two older stream layouts after the
 * reader agrees to convert.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    public class PageBreak : IQuestion
    {
        /// <summary>
        /// SetElement accepts only XML whose version attribute equals this value.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";

        public const string ClipboardXmlElementName = "question";

        /// <summary>
        /// Save always writes this version; Load reads versions 1 to 3.
        /// </summary>
        protected const int CurrentFileVersion = 3;

        public PageBreak()
        {
            Name = string.Empty;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public IQuestion Clone()
        {
            var question = new PageBreak();
            // Name is the only state copied, so the clone's QstOffset starts at its default of
            // zero.
            question.Name = Name;
            return question;
        }

        string IMessageEventListener.Id => GetType().Name;

        MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // A page break reacts to no message and returns an empty response.
            return new MessageEventResponse();
        }

        public string ElementName => ClipboardXmlElementName;

        public XElement GetElement()
        {
            // The type element is written out but never read back by SetElement.
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("name", Name),
                new XElement("type", QuestionType));
        }

        public void SetElement(XElement xml)
        {
            // XML with another element name or version is ignored and leaves Name as it was.
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                Name = xml.Element("name").ToPCNewLine();
            }
        }

        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            return Enumerable.Empty<CheckTreeViewNode>();
        }

        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            return false;
        }

        public virtual void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable dictSettings)
        {
            oFile.SeparatorWithText("Page Break");
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string,object> dependencies)
        {
            int version = reader.ReadLineInt32();
            // Versions below 3 are converted only if the reader agrees, and refusing throws before
            // the name is read; a version above 3 passes this check and reaches the default case.
            if (version < CurrentFileVersion && !reader.ShouldConvert()) throw new ProjectConversionCanceledException();

            switch (version)
            {
                case CurrentFileVersion:
                    {
                        Name = reader.ReadLine();
                        break;
                    }
                // Version 2 streams hold print settings after the name, which are loaded into a
                // local object and dropped so the reader moves past them.
                case 2:
                    {
                        Name = reader.ReadLine();
                        PrintSettings printSettings = new PrintSettings();
                        printSettings.Load(reader, projectConversion, dependencies);
                        break;
                    }
                case 1:
                    {
                        Name = reader.ReadLine();
                        break;
                    }
                default:
                    {
                        // Any version other than 1, 2 or 3, such as 0 or 4, throws with the
                        // reader's current line.
                        throw new InvalidFileVersionException(reader.Line);
                    }
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Writes the version line and then the name line, which Load reads back through the
            // version 3 case.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Name);
        }

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // Skips builds a new empty list on every read, so a page break has no child nodes.
            return Skips;
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
        }

        /// <summary>
        /// The type is fixed, so assigning it throws NotSupportedException.
        /// </summary>
        public QuestionType QuestionType { get => QuestionType.PageBreak; set => throw new NotSupportedException(); }

        public virtual bool IsClipboardable => true;

        public string Name { get; set; }

        /// <summary>
        /// The setter discards any value, so skips can never be attached.
        /// </summary>
        public SkipList Skips { get => new SkipList(); set { } }

        public int GetCiWVariableCount(ILighthouseProject lighthouseProject)
        {
            return 0;
        }

        public IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject)
        {
            // Returns null rather than an empty sequence.
            return null;
        }

        public void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable)
        {
        }

        public void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
        {
        }

        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
        {
        }

        public void RenameAdditionalNames(Hashtable oNames)
        {
        }

        public void StudyVerify(ILighthouseProject lighthouseProject, int lQuestionIdx, int lPage, ErrorQueryResultList oResults)
        {
        }

        public bool HasQstObject => false;

        public int QstOffset { get; set; }

        public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            return null;
        }

        public IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager)
        {
            // The item's key embeds Name in a quoted lookup, so a page break named P1 gives
            // $authlib::GlobalQuestNameLookup{"P1"}; the offset entry takes the current QstOffset.
            return new QstNamedItemDictionary("Quest", "$authlib::GlobalQuestNameLookup{\"" + Name + "\"}")
            {
                { "name", new QstString(Name) },
                { "type", new QstInteger(QuestionType.ToQstType(), -1) },
                { "offset", new QstOffset(QstOffset) }
            };
        }

    }
}
