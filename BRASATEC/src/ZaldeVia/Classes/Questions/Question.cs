/*
 * Base question model that the other question types build on: most members return null or false,
 * or do nothing, so subclasses override only what they need. A question carries a name, a type and
 * print settings. Clipboard XML stores all three, while the study file stores the name and, from
 * format version 2 on, the print settings. The print tree methods hand out and take back one check
 * node per non-page-break question, in the same order. GetQstObjectForPageListSection emits the
 * Perl record that lists the question by name, type and offset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.LocalServer.ApiProvider.Perltools;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;

using Action_Profile = System.Action<BRASATEC.ZaldeVia.StudyFile, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion>;

namespace BRASATEC.ZaldeVia.Classes.Questions
{
    #region Question Class
    //This is the base question object from which all questions are inherited. It defines
    //all the functions and members available to Question Objects and provides default
    //implementations which should be useful for a large number of question types. Since
    //question types may vary widely, however, default behavior is usually avoided except
    //where most question types will find it useful.
    public class Question : DataClipboardModel<Question>, IListQuestion, IPrintStudy, IQuestion, IClipboardXml, IPersistProjectData, IStudyNode, IDataOwner
    {
        #region Properties
        public virtual BRASATEC.ZaldeVia.Modules.DataCategory Category
        {
            // The base question reports the System category; subclasses can override it.
            get { return BRASATEC.ZaldeVia.Modules.DataCategory.System; }
        }

        public virtual List<ExportSymbol.SValueLabel> GetValueLabels(string strExportName)
        {
            return null;
        }

        //Length of caption... for programmatic strings.
        public int CiWSize
        {
            get { return 0; }
        }

        //Question Object Save/Load, Clipboard, and other infrastructure components... See definitions for explanation.
        public virtual bool IsClipboardable { get { return true; } }
        string IQuestion.Name
        {
            get => Name;
            set => Name = value;
        }

        EQuestionType.Enum IQuestion.QuestionType => QuestionType;

        /// <summary>
        /// Each read builds a new SkipArray and the setter discards its value, so nothing assigned
        /// here is kept between reads.
        /// </summary>
        public SkipArray Skips
        {
            get
            {
                return new SkipArray();
            }
            set {}
        }

        public int QstOffset { get; set; } // Used to track the index of the question in the question list

        public string Name { get; set; }
        #endregion
        public PrintSettings QuestionPS { get; set; }		//The internal printsettings object which contains all of the PrintSetting properties.

        public EQuestionType.Enum QuestionType { get; set; }

        #region Constructor
        public Question()
        {
            Name = "";										//Default name
            QuestionType = EQuestionType.Enum.UNDEFINED;	//Default question type property
            QuestionPS = new PrintSettings();				//Default print settings
        }
        #endregion

        #region Clip and Save/Load Functions
        public const string ClipboardXmlElementName = "question";

        /// <summary>
        /// Study file format: version 1 holds only the name, and version 2 adds the print settings.
        /// This is independent of the clipboard XML version below.
        /// </summary>
        protected const int CurrentVersion = 2;
        protected const string ClipboardXmlCurrentVersion = "1";
        public override string ElementName => ClipboardXmlElementName;

        public override XElement GetElement()
        {
            // Layout: a question element with a version attribute, then the name, the print
            // settings element and the type written as its enum name, which SetElement parses
            // back.
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("name", Name),
                QuestionPS.GetElement(),
                new XElement("type", QuestionType));
        }

        public override void SetElement(XElement xml)
        {
            // A different root name or version leaves the question unchanged without error.
            if ((xml.Name == ClipboardXmlElementName) &&
                (xml.Attribute("version").Value == ClipboardXmlCurrentVersion))
            {
                Name = XElementHelper.Text(xml.Element("name"));
                QuestionPS.SetElement(xml.Element("printSettings"));
                // Enum.Parse accepts the enum name GetElement wrote; an unknown name throws.
                QuestionType = (EQuestionType.Enum)Enum.Parse(typeof(EQuestionType.Enum), xml.Element("type").Value);
            }
        }

        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            // Version 1 is read through ReadStudyFileVersion1 only if the study file agrees to
            // conversion; otherwise loading is cancelled by exception. Version 2 is read directly,
            // and any other value throws with the stream line.
            int fileVersion = studyFile.Stream.ReadLineInt32();
            Action_Profile readStudyFileProfile;
            bool isOldVersion = true;

            if (fileVersion == 1)
            {
                readStudyFileProfile = ReadStudyFileVersion1;
            }
            else if (fileVersion == CurrentVersion)
            {
                readStudyFileProfile = ReadStudyFileCurrentVersion;
                isOldVersion = false;
            }
            else
            {
                throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            if (isOldVersion && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readStudyFileProfile(studyFile, projectConversion);
        }
        #endregion

        #region IQuestion Methods
        public virtual string GetListName(string strSymbol)
        {
            return null;
        }

        /// <summary>
        /// Adds one check node named after the question, taken from the print settings, unless the
        /// question is a page break.
        /// </summary>
        public void GetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
        {
            if(QuestionType != EQuestionType.Enum.PAGE_BREAK)
            {
                CheckTreeViewNode oNode = QuestionPS.GetCheckTreeViewNode();
                oNode.Name = Name;
                colTreeViewNodes.Add(oNode);
            }
        }

        public virtual void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
        {
            // Prints only when checked in the print settings or when forced; the base output is a
            // Page Break separator.
            if(!QuestionPS.Checked && !bForce)
            {
                return;
            }

            oFile.SeparatorWithText("Page Break");
        }

        /// <summary>
        /// Treats colTreeViewNodes as a queue filled by GetTreeViewNodes: each non-page-break
        /// question removes and reads the front node, so both methods must walk the questions in
        /// the same order. Returns whether the print settings changed.
        /// </summary>
        public bool SetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
        {
            bool bModified = false;
            if(QuestionType != EQuestionType.Enum.PAGE_BREAK)
            {
                CheckTreeViewNode oNode = (CheckTreeViewNode)colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);
                bModified = QuestionPS.SetCheckTreeViewNode(oNode);
            }
            return bModified;
        }

        public virtual void AddVariableSymbolNames(IListManager oListMgr, ref List<string> lstNames)
        {
        }

        public virtual void AddVariablesToSymbolTable(SymbolTableBuilder oTableBuilder)
        {
        }

        IQuestion IQuestion.Clone()
        {
            // Routes the interface call to the typed Clone below.
            return Clone();
        }

        public bool DoesMessageInvalidate(EEventMessage.Enum enumMsg, object[] varArgs)
        {
            return false;
        }

        public void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes)
        {
        }

        public List<string> GetUsedLists()
        {
            return null;
        }

        public void HandleActionMessage(EEventMessage.Enum enumMsg, object[] varArgs)
        {
        }

        public virtual void PreparePreviewStudy(ILighthouseProject oOrigStudy, ILighthouseProject oPreviewStudy, CancellationToken cancellationToken)
        {
        }

        public virtual void PrepareTestStudy(ILighthouseProject oOrigStudy, ILighthouseProject oTestStudy)
        {
            // This calls the standard PreparePreviewStudy, but the parameter to track cancellations is used only for preview.
            // The test method does not need to track cancellations since it's not process heavy. 
            PreparePreviewStudy(oOrigStudy, oTestStudy, CancellationToken.None);
        }

        public void RenameAdditionalNames(Hashtable oNames)
        {
        }
        #endregion

        #region StudyVerify
        public void StudyVerify(ILighthouseProject a, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, int lQuestionIdx, int lPage, ErrorQueryList oResults)
        {
        }
        #endregion

        #region PERL API Methods
        /// <summary>
        /// The base question produces no qst object, and GetQstObject returns null to match.
        /// </summary>
        public bool HasQstObject { get { return false; } }

        public void AcceptVisitor(IStudyNodeVisitor visitor) {
            visitor.Visit(this);
        }

        public IQstItem GetQstObject(ILighthouseProject a, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration)
        {
            return null;
        }

        public IQstItem GetQstObjectForPageListSection(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration)
        {
            // Builds a Perl Quest record keyed by name; for Name "Q1" the lookup is
            // $authlib::GlobalQuestNameLookup{"Q1"}, holding the name, the numeric type from
            // EnumToQstNum and QstOffset.
            var oItemFactory = new QstItemFactory();
            var oPSNamedQstObj = new QstNamedObject();
            oPSNamedQstObj.Name = "$authlib::GlobalQuestNameLookup{\"" + Name + "\"}";
            oPSNamedQstObj.QstType = "Quest";
            oPSNamedQstObj.AddItem("name", oItemFactory.GetNewString(Name));
            oPSNamedQstObj.AddItem("type", oItemFactory.GetNewLong(EQuestionType.EnumToQstNum(QuestionType)));
            oPSNamedQstObj.AddItem("offset", oItemFactory.GetNewOffset(QstOffset));
            return oPSNamedQstObj;
        }
        #endregion

        #region Upload/Download Symbol Members
        public virtual void LoadUploadSymbols(IList<UploadSymbol> oSymbolTable, ESymbolUse.Enum enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "")
        {
        }

        /// <summary>
        /// Returns the text before the first comma of the respondent's value for strSymbolName,
        /// paired with false; when the record has nothing for that symbol, it returns an empty
        /// string with true. Example: "3,yes" gives ("3", false).
        /// </summary>
        public static Tuple<string, bool> GetSymbolData(RespondentRecord oRespRec, ICreateExportSymbols oJob, string strSymbolName)
        {
            string strData = "";
            bool bIsSymbolCountEntirelyMissing = false;

            if (oRespRec.NotEmpty(strSymbolName))
            {
                string strAllSymbolData = oRespRec.GetNonNullString(strSymbolName);
                int lQuoteLoc = strAllSymbolData.IndexOf(',');
                strData = strAllSymbolData.Substring(0, lQuoteLoc);
            }
            else
            {
                bIsSymbolCountEntirelyMissing = true;
            }

            return Tuple.Create(strData, bIsSymbolCountEntirelyMissing);
        }
        #endregion

        #region QStack Methods
        void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // Reads lines in the order Save writes them: the name, then the print settings.
            Name = oStudyFile.Stream.ReadLine();
            QuestionPS.Load(oStudyFile, projectConversion);
        }

        private void ReadStudyFileVersion1(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // Version 1 files hold only the name, so the print settings keep their constructor
            // defaults.
            Name = oStudyFile.Stream.ReadLine();
        }

        public override void Save(StudyFile studyFile, params object[] a)
        {
            // QuestionType and QstOffset are not written; the study file keeps only the version,
            // the name and the print settings.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(Name);
            QuestionPS.Save(studyFile);
        }
        #endregion

        #region ICsClipboardObject
        public override Question Clone()
        {
            // The copy gets the name, the type and a clone of the print settings; QstOffset is
            // left at its default.
            Question oClone = new Question();
            oClone.Name = Name;
            oClone.QuestionType = QuestionType;
            oClone.QuestionPS = QuestionPS.Clone();
            return oClone;
        }
        #endregion

        #region IStudyNodeParent
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // Skips is read again on every step, each time giving a new SkipArray.
            for (int i = 0; i < Skips.Count; i++)
                yield return Skips[i];
        }
        #endregion
    }
    #endregion
}
