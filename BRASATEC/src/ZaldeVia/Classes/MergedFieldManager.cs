#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Summary description for MergedFieldManager.
	/// </summary>
	[Serializable]
	public class MergedFieldManager : StorableModel<MergedFieldManager>, IEventListener, IManageExportSymbols, IPrintStudy, IDataOwner, IStudyNode
	{
		/// <summary>
		/// Written first by Save. Load accepts only the literal 1, which must track this value.
		/// </summary>
		private const int CurrentVersion = 1;

		#region Construction

		/// <summary>
		/// Initializes a new instance of the MergedFieldManager class.
		/// </summary>
		public MergedFieldManager() : base()
		{
			// Zero until Register lets the event manager assign an id through the ref argument.
			m_lEventListenerId = 0;
			MergedFieldPS = new PrintSettings();
			DataDefinitions = new DataDefinitionArray();
		}

		/// <summary>
		/// Allows deserialization of a MergedFieldManager object.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public MergedFieldManager(SerializationInfo info, StreamingContext context)
		{
			// The key "DataDefs" differs from the property name and must match what GetObjectData
			// writes.
			m_lEventListenerId = info.GetInt32("m_lEventListenerId");
			MergedFieldPS = (PrintSettings)info.GetValue("MergedFieldPS", typeof(PrintSettings));
			DataDefinitions = (DataDefinitionArray)info.GetValue("DataDefs", typeof(DataDefinitionArray));
		}

		#endregion

		#region Methods from IEventListener

		/// <summary>
		/// Receives action messages from event objects that this object has registered with.
		/// </summary>
		/// <param name="enumMessage">The message type</param>
		/// <param name="varArgs">The messages arguments</param>
		public void ActionMessage(EEventMessage.Enum enumMessage, object[] varArgs)
		{
		}

		/// <summary>
		/// Receives query messages from event objects that this object has registered with.
		/// </summary>
		/// <param name="enumMessage">The message type</param>
		/// <param name="bCancel">true to cancel an operation</param>
		/// <param name="strError">An error message</param>
		/// <param name="varArgs">The messages arguments</param>
		public void QueryMessage(EEventMessage.Enum enumMessage, ref bool bCancel, ref string strError, object[] varArgs)
		{
		}

		/// <summary>
		/// Registers this object with all pertinent event objects.
		/// </summary>
		public void Register()
		{
			// The manager writes the assigned id back into m_lEventListenerId, and Unregister
			// needs that id to detach.
			GlobalVariablesSingleton.EventManager.RegisterAsListener(this, ref m_lEventListenerId);
		}

		/// <summary>
		/// Unregisters this object with all pertinent event objects.
		/// </summary>
		public void Unregister()
		{
			GlobalVariablesSingleton.EventManager.UnregisterAsListener(ref m_lEventListenerId);
		}

		#endregion Methods

		#region Methods from IManageExportSymbols

		/// <summary>
		/// Gets the friendly references of the export symbols that are managed by this profile
		/// </summary>
		/// <param name="oItems"></param>
		public void GetFriendlyItems(List<string> oItems)
		{
			// Export and print both take their names from the data definitions, so both lists
			// always agree.
			oItems.AddRange(DataDefinitions.GetNames());
		}

		/// <summary>
		/// Loads the upload symbols.
		/// </summary>
		/// <param name="oSymbolTable">Master symbol table.</param>
		/// <param name="oCallback">Callback for status</param>
		/// <param name="enumType">Upload file type</param>
		public void LoadUploadSymbols(IList<UploadSymbol> oSymbolTable, IReportProgress oCallback, ESymbolUse.Enum enumType)
		{
			DataDefinitions.LoadUploadSymbols(oSymbolTable, oCallback, enumType);
		}

		#endregion

		#region Methods from IPrintStudy

		/// <summary>
		/// Gets the names of all symbols managed by this object
		/// </summary>
		/// <param name="oItems">The list that receives the names</param>
		public void GetAllSymbolNames(List<string> oItems)
		{
			oItems.AddRange(DataDefinitions.GetNames());
		}

		/// <summary>
		/// Gets the tree view nodes that the print settings manager object will need to present
		/// </summary>
		/// <param name="colTreeViewNodes">The tree view nodes</param>
		/// <param name="enumMethod">The print method (Text, RTF, Clipboard)</param>
		public void GetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
		{
			// Only text printing gets a node. SetTreeViewNodes likewise consumes a node only for
			// TEXT, so the two methods must keep the same condition.
			if (enumMethod == EPrintMethod.Enum.TEXT)
			{
				CheckTreeViewNode oCheckNode = MergedFieldPS.GetCheckTreeViewNode();

				// The name is set after the node is fetched, overriding whatever name the print
				// settings gave it.
				oCheckNode.Name = "Merged Fields";
				colTreeViewNodes.Add(oCheckNode);
			}
		}

		/// <summary>
		/// Prints the contents of this object to a text file
		/// </summary>
		/// <param name="dictSettings">A hashtable of settings</param>
		/// <param name="oFile">The file to print to, wrapped in a custom file interface.</param>
		/// <param name="bForce">If true, the data should be written to the file even if the node is unchecked</param>
		public void PrintToFile(IPrintToFile oFile, System.Collections.Hashtable dictSettings, bool bForce)
		{
			// Return if this module is not checked
			if (!MergedFieldPS.Checked && !bForce)
				return;

			// Write the data
			oFile.Header1("Merged Fields");

			// Each field prints its name and type. The comment block is written only when Comment
			// is not the empty string.
			foreach (DataDefinition oDD in DataDefinitions)
			{
				oFile.Label1(oDD.Name);
				oFile.Label2("Type");
				oFile.WriteLine(oDD.DataType.ToDescription());

				if (oDD.Comment != "")
				{
					oFile.Label2("Comment");
					oFile.WriteLine(oDD.Comment);
				}
			}
		}

		/// <summary>
		/// Sets the print settings after the user has selected various options within the print setting dialog
		/// </summary>
		/// <param name="colTreeViewNodes">The tree view nodes</param>
		/// <param name="enumMethod">The print method (Text, RTF, Clipboard)</param>
		/// <returns>true if the clicked item was handled, false otherwise</returns>
		public bool SetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
		{
			bool bRval = false;

			if (enumMethod == EPrintMethod.Enum.TEXT)
			{
				// Nodes are handed back in the order they were added, so this manager takes and
				// removes the front node. Others then see theirs at index 0.
				CheckTreeViewNode oCheckNode = (CheckTreeViewNode)colTreeViewNodes[0];

				colTreeViewNodes.RemoveAt(0);

				if (MergedFieldPS.SetCheckTreeViewNode(oCheckNode))
					bRval = true;
			}

			return bRval;
		}

		#endregion

		public void StudyVerify(Study oStudy, SymbolTables oSymbolTables, VerifyResultCollection oResults)
		{
		}

		#region Methods from IDataOwner

		/// <summary>
		/// Allows an object to implement IQstStatement using its references.
		/// </summary>
		/// <param name="oSymbolTables"></param>
		/// <returns></returns>
		public IQstItem GetQstObject(SymbolTables oSymbolTables)
		{
			return DataDefinitions.GetQstObject(oSymbolTables);
		}

		/// <summary>
		/// Loads a study file into this object
		/// </summary>
		/// <param name="oStudyFile">The study file</param>
		public override void Load(StudyFile studyFile)
		{
			int lVersion = studyFile.Stream.ReadLineInt32();
			Action<StudyFile> fnRead;
			bool bReadSuccessful = true;

			switch (lVersion)
			{
				// Compared against a literal rather than CurrentVersion, so the two must be
				// changed together.
				case 1:
					fnRead = ReadStudyFileCurrentVersion;
					// The current version needs no conversion, so ShouldConvert is not asked.
					bReadSuccessful = false;
					break;
				default:
					throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
			}

			if (bReadSuccessful && !studyFile.ShouldConvert())
			{
				throw new StudyConversionCancelException("The study load has been canceled.");
			}
			// fnRead is always assigned here, because the default branch throws before this point.
			fnRead(studyFile);
		}

		/// <summary>
		/// Saves this object to a study file
		/// </summary>
		/// <param name="oStudyFile">The study file</param>
		public override void Save(StudyFile studyFile)
		{
			// Order is version, data definitions, then print settings. ReadStudyFileCurrentVersion
			// reads them back in the same order.
			studyFile.Stream.WriteLine(CurrentVersion);

			DataDefinitions.Save(studyFile);
			MergedFieldPS.Save(studyFile);
		}

		#endregion

		private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
		{
			string strError = "";
			
			DataDefinitions.Load(oStudyFile);
			MergedFieldPS.Load(oStudyFile);

			// The names are registered only after both blocks are read. The listener registered as
			// "NameManager" must exist and be a NameManager, or the cast or the call fails.
			NameManager oNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");

			foreach (IDataDef oDD in DataDefinitions)
			{
				// The first name rejected by the name manager aborts the load, and its reason is
				// included in the message.
				if(!oNameManager.AddNameNoVerify(oDD.Name, ENameType.Enum.MERGED_FIELD, ref strError))
					throw new Exception("The merged field name '" + oDD.Name + "' is invalid for the following reason: \n\n" + strError);
			}
		}

		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			// Merged fields form a leaf in the study tree.
			return Enumerable.Empty<IStudyNode>();
		}

		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			visitor.Visit(this);
		}

		#region Structure members

		/// <summary>
		/// m_lEventListenerId
		/// </summary>
		private int m_lEventListenerId;

		/// <summary>
		/// The print settings for merged fields
		/// </summary>
		public PrintSettings MergedFieldPS { get; set; }

		/// <summary>
		/// The user defined data fields
		/// </summary>
		public DataDefinitionArray DataDefinitions { get; set; }

		#endregion Structure members

		/// <summary>
		/// Returns a copy of this object
		/// </summary>
		/// <returns>The copy</returns>
		public override MergedFieldManager Clone()
		{
			// The parameterless constructor resets m_lEventListenerId to 0. A clone is therefore
			// not registered with the event manager until Register is called on it.
			return new MergedFieldManager()
			{
				MergedFieldPS = this.MergedFieldPS.Clone(),
				DataDefinitions = this.DataDefinitions.Clone()
			};
		}

		/// <summary>
		/// Called to serialize a MergedFieldManager object.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("m_lEventListenerId", m_lEventListenerId);

			info.AddValue("MergedFieldPS", MergedFieldPS);
			info.AddValue("DataDefs", DataDefinitions);
		}

		#region Properties

		/// <summary>
		/// Gets the category that the symbol is to be filed under
		/// </summary>
		public EDataCategory.Enum Category
		{
			// Every symbol from this manager is filed under the merged-variable category.
			get { return EDataCategory.Enum.MERGED_VARIABLE; }
		}

		/// <summary>
		/// Gets the export symbol's value labels
		/// </summary>
		/// <param name="strExportName">Question or variable name</param>
		/// <returns>Value labels array</returns>
		public List<ExportSymbol.SValueLabel> GetValueLabels(string strExportName)
		{
			return DataDefinitions.GetValueLabels(strExportName);
		}

		/// <summary>
		/// Gets the export symbol given the name
		/// </summary>
		/// <param name="strExportName">The name of the symbol (or variable name)</param>
		/// <param name="oRecodeMap">Recode map</param>
		/// <returns>The export symbol</returns>
		public ExportSymbol GetExportSymbol(string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
		{
			return DataDefinitions.GetExportSymbol(strExportName, oProfile, oRecodeMap);
		}

		#endregion
	}
}
