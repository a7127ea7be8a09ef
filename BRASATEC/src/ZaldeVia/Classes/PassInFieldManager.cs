/*
 * Holds the study's pass-in fields, a collection of data definitions, together with the print
 * settings that decide whether they are printed. It takes part in the study's shared services: it
 * registers with the global event manager and supplies its definition names along with upload and
 * export symbols. It also adds one node to the text print tree and writes a section of the printed
 * study. Persistence works two ways: a versioned line stream through Save and Load, where Load
 * also registers every field name with the name manager, and .NET serialization through
 * GetObjectData and the matching constructor.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using BRASATEC.ZaldeVia.AlphaFS;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Models;
using System.Linq;
using System;

namespace BRASATEC.ZaldeVia.Classes
{
    [Serializable]
    public class PassInFieldManager : StorableModel<PassInFieldManager>, IEventListener, IManageExportSymbols, IPrintStudy, IDataOwner, IStudyNode
    {
        /// <summary>
        /// This is the section version Load accepts. Save writes the literal 1, so the two must
        /// change together.
        /// </summary>
        private const int CurrentVersion = 1;

        /// <summary>
        /// The event manager fills this id in on Register and reads it back on Unregister. A new
        /// instance starts it at zero, while deserialization restores the stored value.
        /// </summary>
        private int m_lEventListenerId;
        public PrintSettings PassInFieldPS { get; set; }
        public DataDefinitionArray DataDefinitions {
            get;
            set;
        }

        public void ActionMessage(EEventMessage.Enum enumMessage, object[] varArgs)
        {
        }

        public void QueryMessage(EEventMessage.Enum enumMessage, ref bool bCancel, ref string strError, object[] varArgs)
        {
        }

        public void Register()
        {
            GlobalVariablesSingleton.EventManager.RegisterAsListener(this, ref m_lEventListenerId);
        }

        public void Unregister()
        {
            GlobalVariablesSingleton.EventManager.UnregisterAsListener(ref m_lEventListenerId);
        }

        public void GetFriendlyItems(List<string> oItems)
        {
            oItems.AddRange(DataDefinitions.GetNames());
        }

        public void LoadUploadSymbols(IList<UploadSymbol> oSymbolTable, IReportProgress oCallback, ESymbolUse.Enum enumType)
        {
            // Symbols are gathered in a local list first so that only this manager's symbols are
            // marked generatable. Entries already in oSymbolTable are left untouched.
            List<UploadSymbol> oLocalSymbolTable = new List<UploadSymbol>();
            DataDefinitions.LoadUploadSymbols(oLocalSymbolTable, oCallback, enumType);
            foreach (UploadSymbol oSymbol in oLocalSymbolTable)
            {
                oSymbol.IsGeneratable = true;
                oSymbolTable.Add(oSymbol);
            }
        }

        /// <summary>
        /// Returns the same definition names as GetFriendlyItems.
        /// </summary>
        public void GetAllSymbolNames(List<string> oItems)
        {
            oItems.AddRange(DataDefinitions.GetNames());
        }

        public void GetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
        {
            // Pass-in fields add a tree node only for text printing; other print methods get
            // nothing from this manager.
            if (enumMethod == EPrintMethod.Enum.TEXT)
            {
                CheckTreeViewNode oCheckTVN = PassInFieldPS.GetCheckTreeViewNode();
                oCheckTVN.Name = "Pass-In Fields";

                colTreeViewNodes.Add(oCheckTVN);
            }
        }

        public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
        {
            // The section is written when its print node is checked, or whenever bForce is set.
            if (!PassInFieldPS.Checked && !bForce)
                return;

            oFile.Header1("Pass-In Fields");

            foreach (DataDefinition oDef in DataDefinitions)
            {
                oFile.Label1(oDef.Name);
                oFile.Label2("Type");
                oFile.WriteLine(oDef.DataType.ToDescription());

                // The comment block is left out when the comment is empty.
                if (oDef.Comment != "")
                {
                    oFile.Label2("Comment");
                    oFile.WriteLine(oDef.Comment);
                }
            }
        }

        public bool SetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
        {
            bool bUpdated = false;

            if (enumMethod == EPrintMethod.Enum.TEXT)
            {
                // Takes the node at index zero, which the caller is expected to supply in the
                // position GetTreeViewNodes produced. It then removes that node so any following
                // node moves to index zero. The result is true only when the print settings
                // changed.
                CheckTreeViewNode oCheckTVN = (CheckTreeViewNode)colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);

                if (PassInFieldPS.SetCheckTreeViewNode(oCheckTVN))
                    bUpdated = true;
            }

            return bUpdated;
        }

        public IQstItem GetQstObject(SymbolTables oSymbolTables)
        {
            return DataDefinitions.GetQstObject(oSymbolTables);
        }

        public override void Load(StudyFile studyFile)
        {
            // The first line holds the section version. Any value other than CurrentVersion
            // throws, and the message reports the stream's current line.
            int version = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> action;
            bool confirm = true;
            if (version == CurrentVersion)
            {
                action = ReadStudyFileCurrentVersion;
                confirm = false;
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            // When confirm is set, the study file is asked whether to convert, and a refusal
            // cancels the whole load.
            if (confirm && !studyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            action(studyFile);
        }
        public override void Save(StudyFile studyFile)
        {
            // The order is version, then definitions, then print settings, which is the same order
            // ReadStudyFileCurrentVersion reads them back.
            studyFile.Stream.WriteLine(1.ToString());
            DataDefinitions.Save(studyFile);
            PassInFieldPS.Save(studyFile);
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            string strError = "";
            DataDefinitions.Load(oStudyFile);
            PassInFieldPS.Load(oStudyFile);

            // Loaded names are added to the name manager as pass-in fields without the usual
            // verification. If the manager still rejects a name, the load fails with the reason in
            // the message.
            NameManager oNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
            foreach (IDataDef oDef in DataDefinitions)
            {
                if (!oNameManager.AddNameNoVerify(oDef.Name, ENameType.Enum.PASS_IN_FIELD, ref strError))
                    throw new Exception("The pass-in name '" + oDef.Name + "' is invalid for the following reason: \n\n" + strError);
            }
        }

        public void StudyVerify(Study oStudy, SymbolTables oSymbolTables, VerifyResultCollection oResults)
        {
        }

        public IEnumerable<IStudyNode> GetStudyNodeChildren() => Enumerable.Empty<IStudyNode>();

        public void AcceptVisitor(IStudyNodeVisitor visitor) => visitor.Visit(this);

        /// <summary>
        /// The copy gets cloned print settings and definitions, but its listener id is zero from
        /// the parameterless constructor. It is therefore not tied to this instance's event
        /// registration.
        /// </summary>
        public override PassInFieldManager Clone()
        {
            return new PassInFieldManager { PassInFieldPS = this.PassInFieldPS.Clone(), DataDefinitions = this.DataDefinitions.Clone() };
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones read by the serialization constructor. Note that the
            // definitions are stored under DataDefs rather than under their property name.
            info.AddValue("m_lEventListenerId", m_lEventListenerId);
            info.AddValue("PassInFieldPS", PassInFieldPS);
            info.AddValue("DataDefs", DataDefinitions);
        }

        public PassInFieldManager()
        {
            m_lEventListenerId = 0;

            PassInFieldPS = new PrintSettings();
            DataDefinitions = new DataDefinitionArray();
        }

        /// <summary>
        /// Restores the three values written by GetObjectData, including the stored listener id.
        /// </summary>
        public PassInFieldManager(SerializationInfo info, StreamingContext context)
        {
            m_lEventListenerId = info.GetInt32("m_lEventListenerId");

            PassInFieldPS = (PrintSettings)info.GetValue("PassInFieldPS", typeof(PrintSettings));
            DataDefinitions = (DataDefinitionArray)info.GetValue("DataDefs", typeof(DataDefinitionArray));
        }

        #region IManageExportSymbols interface

        /// <summary>
        /// Export symbols from this manager are classed as pass-in fields.
        /// </summary>
        public EDataCategory.Enum Category { get { return EDataCategory.Enum.PASS_IN_FIELD; } }

        public List<ExportSymbol.SValueLabel> GetValueLabels(String strExportName)
        {
            return DataDefinitions.GetValueLabels(strExportName);
        }

        public ExportSymbol GetExportSymbol(String strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
        {
            return DataDefinitions.GetExportSymbol(strExportName, oProfile, oRecodeMap);
        }
        #endregion
    }
}
