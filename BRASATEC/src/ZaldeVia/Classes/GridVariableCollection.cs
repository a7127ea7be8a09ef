/*
 * Keeps the ordered grid variables of one grid direction, one settings object per row or column,
 * and lets a predefined list control add, edit, reorder and resize them. Adding and editing go
 * through EditGridVariableForm shown by the dialog service, and the last confirmed settings are
 * kept in m_oLastAddedVar to seed the next add. The same list is written to clipboard XML and to
 * the line-based study file. In the study file each entry is preceded by its type code, so loading
 * can build the right concrete class first. Verification and Perl output walk the list in order,
 * numbering entries from 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class GridVariableCollection : DataClipboardModel<GridVariableCollection>, IPredefinedListCtrlExtender, IEnumerable<IGridVariable>
    {
        #region Members
        /// <summary>
        /// Study file format version; Save writes it first and Load accepts no other value.
        /// </summary>
        private const int CurrentVersion = 1;
        private List<IGridVariable>		m_aoVars;
        /// <summary>
        /// Template handed to the add dialog so a new variable starts with the most recently
        /// confirmed settings; it begins as a fresh select variable.
        /// </summary>
        private IGridVariable	m_oLastAddedVar;
        readonly IEventManager _eventManager;
        readonly IDialogService _dialogService;
        #endregion

        #region Properties
        public bool AllowItemTextEdit { get; set; }

        int IPredefinedListCtrlExtender.Count => Count;

        public int Count => m_aoVars.Count;

        public IGridVariable this[int lIndex]
        {
            get => m_aoVars[lIndex];
            set => m_aoVars[lIndex] = value;
        }

        /// <summary>
        /// Passed to the edit dialog unchanged; null until a caller sets it.
        /// </summary>
        public ListManager ListManager { get; set; }
        /// <summary>
        /// Passed to the edit dialog and to each variable's verification.
        /// </summary>
        public string QuestName { get; set; }
        #endregion

        #region Constructor to initialize object
        public GridVariableCollection(IEventManager eventManager, IDialogService dialogService)
        {
            _eventManager = eventManager;
            _dialogService = dialogService;
            m_aoVars = new List<IGridVariable>();
            AllowItemTextEdit = true;
            m_oLastAddedVar = new GridVariableSelect(_eventManager);
            ListManager = null;
            QuestName = "";
        }
        #endregion

        #region Clipboard and Persist Interfaces
        public const string ClipboardXmlElementName = "gridVariables";

        public override string ElementName => ClipboardXmlElementName;

        private const string ClipboardXmlCurrentVersion = "1";

        public override XElement GetElement()
        {
            // Produces a gridVariables element with a version attribute and one child per
            // variable, in list order.
            XElement element = new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion));
            foreach(IGridVariable oVar in m_aoVars)
            {
                element.Add(oVar.GetElement());
            }
            return element;
        }
        public override void SetElement(XElement xml)
        {
            // Input with another root name or version is ignored without error; accepted children
            // are appended to whatever the collection already holds.
            if((xml.Name == ClipboardXmlElementName) &&
                (xml.Attribute("version").Value == ClipboardXmlCurrentVersion))
            {
                foreach(var e in xml.Nodes())
                {
                    // Every child node is cast to XElement, so the input must contain only
                    // elements.
                    XElement gridVarXml = (XElement)e;
                    IGridVariable oVar = null;
                    // The child's tag picks the concrete class before that object reads its own
                    // settings from the same element.
                    switch(gridVarXml.Name.LocalName)
                    {
                        case "gridVarSelect":
                            oVar = new GridVariableSelect(_eventManager);
                            break;
                        case "gridVarNumeric":
                            oVar = new GridVariableNumeric();
                            break;
                        case "gridVarOpenEnd":
                            oVar = new GridVariableOpenEnd();
                            break;
                        case "gridVarConstSum":
                            oVar = new GridVariableConstantSum();
                            break;
                        case "gridVarRanking":
                            oVar = new GridVariableRanking(_eventManager);
                            break;
                    }
                    oVar.SetElement(gridVarXml);
                    Add(oVar);
                }
            }
        }
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            // The first line is the format version; only CurrentVersion is accepted, and any other
            // value throws and names the stream line reached.
            int lFileVersion = studyFile.Stream.ReadLineInt32();
            bool useOldFileVersion = true;

            Action<StudyFile, IProjectConversion> readStudyFileVersion;
            if (lFileVersion == CurrentVersion)
            {
                readStudyFileVersion = ReadStudyFileCurrentVersion;
                useOldFileVersion = false;
            }
            else
            {
                throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            if (useOldFileVersion && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            readStudyFileVersion(studyFile, projectConversion);
        }
        #endregion

        #region Methods
        public bool AddItem(int insertIndex, ArrayList readOnlyLists, ref string itemText, ref string itemLabel)
        {
            // Opens the dialog in add mode, seeded with the last confirmed settings and the
            // caller's item text and label.
            var dlgNewProperties = new EditGridVariableForm();
            dlgNewProperties.Initialize(_eventManager, _dialogService, true, AllowItemTextEdit, itemText, itemLabel, false,
                ListManager, m_oLastAddedVar, QuestName, readOnlyLists);
            _dialogService.Show(dlgNewProperties, true);
            // On OK the edited text and label flow back through the ref parameters and the
            // variable is inserted at insertIndex; on any other result nothing changes and false
            // is returned.
            if (dlgNewProperties.DialogResult == DialogResult.OK)
            {
                itemText = dlgNewProperties.ListItemText;
                itemLabel = dlgNewProperties.ListItemLabel;
                // Storing a clone keeps the template a separate object from the instance placed in
                // the list.
                m_oLastAddedVar = dlgNewProperties.GridVariable.Clone(); // Hold last used property settings
                Insert(dlgNewProperties.GridVariable, insertIndex);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Resizes the list to lNewListSize: extra entries are removed from the end, and missing
        /// ones are copies of the current last entry. Example: 5 entries and size 3 removes indices
        /// 4 then 3; 0 entries and size 3 adds a new select variable and then two clones of it.
        /// </summary>
        public void ChangeList(int lNewListSize)
        {
            if(m_aoVars.Count > lNewListSize)
            {
                for(int iIdx = m_aoVars.Count - 1; iIdx >= lNewListSize; iIdx--)
                {
                    Remove(iIdx);
                }
            }
            else if(m_aoVars.Count < lNewListSize)
            {
                // An empty list has no last entry to copy, so a default select variable is added
                // first.
                if(m_aoVars.Count == 0)
                {
                    Add(new GridVariableSelect(_eventManager));
                }
                // iIdx starts at the count after any seeding and rises with each Add, so the loop
                // stops exactly at the new size.
                for(int iIdx = m_aoVars.Count; iIdx < lNewListSize; iIdx++)
                {
                    Add(this[m_aoVars.Count - 1].Clone());
                }
            }
        }
        public void Clear()
        {
            m_aoVars.Clear();
        }
        public void DeleteItem(int lIndex)
        {
            Remove(lIndex);
        }
        /// <summary>
        /// indices must hold at least one position. For one index the dialog edits a clone of that
        /// variable. For several, clones of each are prepared and merged pairwise with
        /// CombineForMultiEdit; a null merge ends the loop and leaves null as what the dialog
        /// receives.
        /// </summary>
        public bool EditItem(int[] indices, ArrayList readOnlyLists, ref string itemText, ref string itemLabel)
        {
            bool bVarCombined = indices.Length > 1;
            IGridVariable oCombinedVarSettings = m_aoVars[indices[0]].Clone();
            oCombinedVarSettings.PrepareForMultiEditDlg();
            if(bVarCombined)
            {
                foreach(int idx in indices.Skip(1))
                {
                    IGridVariable oIterateVarSettings = m_aoVars[idx].Clone();
                    oIterateVarSettings.PrepareForMultiEditDlg();
                    oCombinedVarSettings = oCombinedVarSettings.CombineForMultiEdit(oIterateVarSettings);
                    if(oCombinedVarSettings == null)
                    {
                        break;
                    }
                }
            }

            var dlgProperties = new EditGridVariableForm();
            // The false argument opens the dialog in edit mode, and bVarCombined tells it that
            // several variables are shown together.
            dlgProperties.Initialize(_eventManager, _dialogService, false, AllowItemTextEdit, itemText, itemLabel, bVarCombined,
                ListManager, oCombinedVarSettings, QuestName, readOnlyLists);
            bool? dlgResult = _dialogService.Show(dlgProperties, true);
            // Changes are applied only when Show returns true; null or false leaves every variable
            // as it was.
            if ((dlgResult.HasValue) && (dlgResult.Value))
            {
                if(bVarCombined)
                {
                    oCombinedVarSettings = dlgProperties.GridVariable;
                    foreach(int idx in indices)
                    {
                        // When the dialog marks the variable type as changed and an entry has a
                        // different type, that entry is replaced by a new variable of the chosen
                        // type that first copies the old settings, so the multi-edit values below
                        // land on the right class.
                        if((oCombinedVarSettings.VariableTypeMEVStatus == EMultiEditValueStatus.Enum.CHANGED) &&
                            (oCombinedVarSettings.VariableType != m_aoVars[idx].VariableType))
                        {
                            IGridVariable oOldVarSettings = m_aoVars[idx];
                            m_aoVars[idx] = GetNewVariable(oCombinedVarSettings.VariableType);
                            m_aoVars[idx].CopySettings(oOldVarSettings);
                        }
                        // Applied to every selected entry, whether or not its type was replaced.
                        m_aoVars[idx].SaveFromMultiEdit(oCombinedVarSettings);
                    }
                }
                else
                {
                    itemText = dlgProperties.ListItemText;
                    itemLabel = dlgProperties.ListItemLabel;
                    m_oLastAddedVar = dlgProperties.GridVariable.Clone(); // Hold last used property settings
                    // A single edit replaces the entry with the dialog's variable itself, not a
                    // copy.
                    m_aoVars[indices[0]] = dlgProperties.GridVariable;
                }
            }

            // The return value comes from the form's DialogResult, read separately from the value
            // Show returned.
            return dlgProperties.DialogResult == DialogResult.OK;
        }
        /// <summary>
        /// Editing is allowed whatever state the control is in.
        /// </summary>
        public bool IsEditAllowed(bool bCtrlEnabled)
        {
            return true;
        }
        public bool IsMultiEditAllowed()
        {
            return true;
        }
        public void ListClick(IEnumerable<int> colIndices)
        {
            // Do nothing
        }
        public void MoveDownItem(int lIndex)
        {
            m_aoVars.MoveDown(lIndex);
        }
        public void MoveUpItem(int lIndex)
        {
            m_aoVars.MoveUp(lIndex);
        }
        /// <summary>
        /// Returns a new, empty collection that shares this one's event manager and dialog service.
        /// </summary>
        public IPredefinedListCtrlExtender New()
        {
            return new GridVariableCollection(_eventManager, _dialogService);
        }
        public void AddExtenderItem(IExtenderItem oExtenderItem)
        {
            // Inserting at Count appends; with a null item the new entry is a clone of the current
            // last one.
            InsertExtenderItem(Count, oExtenderItem);
        }
        public IExtenderItem GetExtenderItem(int lIndex)
        {
            return m_aoVars[lIndex];
        }
        public void InsertExtenderItem(int iIndex, IExtenderItem oExtenderItem)
        {
            // A non-null item must be an IGridVariable, or the cast throws.
            var oNewVar = (IGridVariable)oExtenderItem;
            // A null item becomes a default: a new select variable at index 0 or below, otherwise
            // a clone of the entry just before iIndex, e.g. index 3 copies entry 2.
            if(oNewVar is null)
            {
                oNewVar = (iIndex <= 0 ? new GridVariableSelect(_eventManager) : m_aoVars[iIndex - 1].Clone());
            }
            Insert(oNewVar, iIndex);
        }
        #endregion

        #region IQuestion Methods... IPersistProjectData Implementations
        void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // Reads the entry count, then rebuilds the list with that many empty slots so each
            // index below can be assigned; the previous contents are discarded.
            int lCount = oStudyFile.Stream.ReadLineInt32();
            m_aoVars = (lCount > 0 ? new List<IGridVariable>(new IGridVariable[lCount]) : new List<IGridVariable>());
            for(int iIdx = 0; iIdx < lCount; iIdx++)
            {
                // Each entry starts with its type code line, which picks the concrete class; the
                // object then reads its own lines from the stream, in the order Save wrote them.
                switch((EGridVariableType.Enum)oStudyFile.Stream.ReadLineInt32())
                {
                    case EGridVariableType.Enum.SELECT:
                        m_aoVars[iIdx] = new GridVariableSelect(_eventManager);
                        break;
                    case EGridVariableType.Enum.NUMERIC:
                        m_aoVars[iIdx] = new GridVariableNumeric();
                        break;
                    case EGridVariableType.Enum.OPEN_END:
                        m_aoVars[iIdx] = new GridVariableOpenEnd();
                        break;
                    case EGridVariableType.Enum.CONSTANT_SUM:
                        m_aoVars[iIdx] = new GridVariableConstantSum();
                        break;
                    case EGridVariableType.Enum.RANKING:
                        m_aoVars[iIdx] = new GridVariableRanking(_eventManager);
                        break;
                }
                m_aoVars[iIdx].Load(oStudyFile, projectConversion);
            }
        }
        public override void Save(StudyFile studyFile, params object[] a)
        {
            // Writes the version and the count, then for each variable its type code followed by
            // its own data, which is the layout ReadStudyFileCurrentVersion expects.
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(m_aoVars.Count);
            foreach(IGridVariable oVar in m_aoVars)
            {
                studyFile.Stream.WriteLine((int)oVar.VariableType);
                oVar.Save(studyFile);
            }
        }
        #endregion

        #region QStack Methods
        public void StudyVerify(ILighthouseProject oStudy, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, int lPage, ErrorQueryList oResults,
            EGridDirection.Enum enumVariableDir, EListType.Enum enumSubVarListType, int lNumSubVars, string strErrorPrefix)
        {
            // Builds a per-entry prefix; with strErrorPrefix "Q3: " and rows, the second variable
            // reports under "Q3: Row 2 Settings - ".
            string strPrefix = strErrorPrefix;
            strPrefix += (enumVariableDir == EGridDirection.Enum.ROWS ? "Row " : "Column ");
            for(int iIdx = 0; iIdx < m_aoVars.Count; iIdx++)
            {
                m_aoVars[iIdx].StudyVerify(oStudy, symbolTable, configuration, lPage, oResults, enumVariableDir, enumSubVarListType, lNumSubVars, strPrefix + (iIdx + 1).ToString() + " Settings - ", QuestName);
            }
        }
        #endregion

        #region ICsClipboardObject... IPredefinedListCtrlExtender... IList Implementations... ICRoutineGenerator
        public void Add(IGridVariable oGridVariable)
        {
            m_aoVars.Add(oGridVariable);
        }
        public override GridVariableCollection Clone()
        {
            // Only the variables are cloned; AllowItemTextEdit, ListManager, QuestName and the
            // last-added template take constructor defaults in the copy.
            GridVariableCollection oCollection = new GridVariableCollection(_eventManager, _dialogService);
            foreach(IGridVariable oGridVar in m_aoVars)
            {
                oCollection.Add(oGridVar.Clone());
            }
            return oCollection;
        }
        /// <summary>
        /// Maps a type value to a fresh variable of that class; a value outside the five listed
        /// cases returns null.
        /// </summary>
        public IGridVariable GetNewVariable(EGridVariableType.Enum enumVariableType)
        {
            IGridVariable oVar = null;
            switch(enumVariableType)
            {
                case EGridVariableType.Enum.CONSTANT_SUM:
                    oVar = new GridVariableConstantSum();
                    break;
                case EGridVariableType.Enum.NUMERIC:
                    oVar = new GridVariableNumeric();
                    break;
                case EGridVariableType.Enum.OPEN_END:
                    oVar = new GridVariableOpenEnd();
                    break;
                case EGridVariableType.Enum.RANKING:
                    oVar = new GridVariableRanking(_eventManager);
                    break;
                case EGridVariableType.Enum.SELECT:
                    oVar = new GridVariableSelect(_eventManager);
                    break;
            }
            return oVar;
        }
        public IQstItem GetQstObject(string strQuestionName, EGridDirection.Enum enumVariableDirection, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration)
        {
            // Names entries from the question name, direction and 1-based position: question "Q5"
            // with rows gives "Q5_r1", "Q5_r2" and so on.
            string strDir = (enumVariableDirection == EGridDirection.Enum.ROWS ? "_r" : "_c");
            var oItemList = new QstItemList();
            for(int iIdx = 0; iIdx < m_aoVars.Count; iIdx++)
            {
                string strName = strQuestionName + strDir + (iIdx + 1).ToString();
                oItemList.AddItem(m_aoVars[iIdx].GetQstObject(strName, symbolTable, configuration));
            }
            return oItemList;
        }
        public void Insert(IGridVariable oGridVariable, int lIndex)
        {
            m_aoVars.Insert(lIndex, oGridVariable);
        }
        public void MoveDown(int lIndex)
        {
            m_aoVars.MoveDown(lIndex);
        }
        public void MoveUp(int lIndex)
        {
            m_aoVars.MoveUp(lIndex);
        }
        public void PreparePreviewStudy(ILighthouseProject oOrigStudy, ILighthouseProject oPreviewStudy, CancellationToken cancellationToken)
        {
            foreach (var gridVar in m_aoVars)
            {
                // Checked before each variable, so a cancellation leaves earlier variables
                // prepared and later ones untouched.
                cancellationToken.ThrowIfCancellationRequested();
                gridVar.PreparePreviewStudy(oOrigStudy, oPreviewStudy);
            }
        }
        public void Remove(int lIndex)
        {
            m_aoVars.RemoveAt(lIndex);
        }
        #endregion

        #region IEnumerable<IGridVariable> Members

        /// <summary>
        /// Enumerates the list held at the time of the call; changing the collection during
        /// enumeration makes the List enumerator throw.
        /// </summary>
        public IEnumerator<IGridVariable> GetEnumerator()
        {
            return m_aoVars.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
