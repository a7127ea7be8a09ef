/*
 * Holds the display and validation settings shared by grid question variables and supports a
 * multi-edit workflow in which several variables are edited at once. Each editable value is paired
 * with a MultiEditValueStatus. CombineForMultiEdit merges two variables into a fresh instance and
 * marks any differing value Undefined, while SaveFromMultiEdit writes back only the values whose
 * status is Modified. Clone and CopyFrom copy settings between instances. The QST, persistence,
 * verification, symbol and printing members all throw NotSupportedException here and work only
 * where a derived class overrides them, while the study-node and preview members supply leaf and
 * no-op defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    //! Base class for grid question variables
    public class GridVariable : IGridVariable, ICloneable<IGridVariable>, ICloneable, IClipboardXml, IListItemExtender, IPersistProjectData, IStudyNode, ISupportSurveyPreviewMode
    {
        #region Construction
        /// <summary>
        /// Starts every status at Normal, the input type at Undefined, both strings empty and the
        /// label position at LEFT. CombineForMultiEdit relies on these defaults, because a value
        /// that differs between the merged variables is left at its default here.
        /// </summary>
        public GridVariable()
        {
            Required = false;
            VariableType = GridVariableInputType.Undefined;
            VariableTypeMEVStatus = MultiEditValueStatus.Normal;
            CellTextAlign = ElementAlignment.DEFAULT;
            CellTextAlignMEVStatus = MultiEditValueStatus.Normal;
            CellTextVAlign = ElementAlignment.DEFAULT;
            CellTextVAlignMEVStatus = MultiEditValueStatus.Normal;
            ErrorString = string.Empty;
            ErrorStringMEVStatus = MultiEditValueStatus.Normal;
            InputLabel = string.Empty;
            InputLabelMEVStatus = MultiEditValueStatus.Normal;
            InputLabelPos = ElementAlignment.LEFT;
            InputLabelPosMEVStatus = MultiEditValueStatus.Normal;
        }
        #endregion


    #region ICloneable
    /// <summary>
    /// Both explicit interface Clone methods forward to the virtual Clone, so an override in a
    /// derived class is used whichever interface the caller holds.
    /// </summary>
    object ICloneable.Clone()
    {
      return Clone();
    }
        IGridVariable ICloneable<IGridVariable>.Clone()
    {
      return Clone();
    }
    public virtual IGridVariable Clone()
    {
      // Copies Required and the five display values but not the status properties or VariableType,
      // which keep their constructor defaults of Normal and Undefined. Because a plain
      // GridVariable is built, a derived type survives cloning only if it overrides this method.
      var clone = new GridVariable
                         {
                             Required = Required,
                             CellTextAlign = CellTextAlign,
                             CellTextVAlign = CellTextVAlign,
                             ErrorString = ErrorString,
                             InputLabel = InputLabel,
                             InputLabelPos = InputLabelPos,
                         };

      return clone;
    }
    #endregion

    //! All QST elements and attributes should be declared here.
    #region QST
    public virtual string ElementName
        {
            // The base class has no QST representation. ElementName and every method in this
            // region throw NotSupportedException, so a derived class must override each one it is
            // used through.
            get { throw new NotSupportedException(); }
        }
        public virtual System.Xml.Linq.XElement GetElement()
        {
            throw new NotSupportedException();
        }
        public virtual void SetElement(System.Xml.Linq.XElement xml)
        {
            throw new NotSupportedException();
        }

        public virtual void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            throw new NotSupportedException();
        }

        public virtual void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region IStudyNode
        /// <summary>
        /// Makes a grid variable a leaf in the study tree unless a derived class supplies children.
        /// </summary>
        public virtual IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // nothing by default
            return Enumerable.Empty<IStudyNode>();
        }

        public virtual void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // Only this node is handed to the visitor. Children from GetStudyNodeChildren are not
            // visited here.
            visitor.Visit(this);
        }
        #endregion

        #region Preview Mode
        /// <summary>
        /// Does nothing in the base class, and the dependencies argument is ignored.
        /// </summary>
        public virtual void PrepareForPreview(IDictionary<string, object> dependencies)
        {
        }
        #endregion

        #region Properties
        public virtual bool Required
        {
            get; set;
        }
        public GridVariableInputType VariableType
        {
            get;
            // Only this class and derived classes can set the input type. The base class leaves it
            // Undefined, and neither Clone, CopyFrom nor the multi-edit methods change it.
            protected set;
        }
        public MultiEditValueStatus VariableTypeMEVStatus
        {
            get;
            set;
        }
        public ElementAlignment CellTextAlign
        {
            get;
            set;
        }
        public MultiEditValueStatus CellTextAlignMEVStatus
        {
            get;
            set;
        }
        public ElementAlignment CellTextVAlign
        {
            get;
            set;
        }
        public MultiEditValueStatus CellTextVAlignMEVStatus
        {
            get;
            set;
        }
        public string ErrorString
        {
            get;
            set;
        }
        public MultiEditValueStatus ErrorStringMEVStatus
        {
            get;
            set;
        }
        public string InputLabel
        {
            get;
            set;
        }
        public MultiEditValueStatus InputLabelMEVStatus
        {
            get;
            set;
        }
        public ElementAlignment InputLabelPos
        {
            get;
            set;
        }
        public MultiEditValueStatus InputLabelPosMEVStatus
        {
            get;
            set;
        }
        #endregion

        #region Methods
        public virtual void CopyFrom(
          IGridVariable gridVariable)
        {
            // Copies each display value together with its multi-edit status, plus
            // VariableTypeMEVStatus. Required and VariableType itself are not copied, so they keep
            // whatever this instance already had.
            CellTextAlign = gridVariable.CellTextAlign;
            CellTextAlignMEVStatus = gridVariable.CellTextAlignMEVStatus;
            CellTextVAlign = gridVariable.CellTextVAlign;
            CellTextVAlignMEVStatus = gridVariable.CellTextVAlignMEVStatus;
            ErrorString = gridVariable.ErrorString;
            ErrorStringMEVStatus = gridVariable.ErrorStringMEVStatus;
            InputLabel = gridVariable.InputLabel;
            InputLabelMEVStatus = gridVariable.InputLabelMEVStatus;
            InputLabelPos = gridVariable.InputLabelPos;
            InputLabelPosMEVStatus = gridVariable.InputLabelPosMEVStatus;
            VariableTypeMEVStatus = gridVariable.VariableTypeMEVStatus;
        }

        public virtual IGridVariable CombineForMultiEdit(IGridVariable gridVariable)
        {
            // The result always starts from constructor defaults. For example, with InputLabel "A"
            // here and "B" on the other variable, the result has an empty InputLabel and
            // InputLabelMEVStatus Undefined. With matching values, the value is carried over and
            // the status stays Normal. Required and VariableType are not compared, and strings are
            // compared ordinally and case-sensitively.
            var mev = new GridVariable();
            if (CellTextAlign == gridVariable.CellTextAlign)
            {
                mev.CellTextAlign = CellTextAlign;
            }
            else
            {
                mev.CellTextAlignMEVStatus = MultiEditValueStatus.Undefined;
            }

            if (CellTextVAlign == gridVariable.CellTextVAlign)
            {
                mev.CellTextVAlign = CellTextVAlign;
            }
            else
            {
                mev.CellTextVAlignMEVStatus = MultiEditValueStatus.Undefined;
            }

            if (ErrorString == gridVariable.ErrorString)
            {
                mev.ErrorString = ErrorString;
            }
            else
            {
                mev.ErrorStringMEVStatus = MultiEditValueStatus.Undefined;
            }

            if (InputLabel == gridVariable.InputLabel)
            {
                mev.InputLabel = InputLabel;
            }
            else
            {
                mev.InputLabelMEVStatus = MultiEditValueStatus.Undefined;
            }

            if (InputLabelPos == gridVariable.InputLabelPos)
            {
                mev.InputLabelPos = InputLabelPos;
            }
            else
            {
                mev.InputLabelPosMEVStatus = MultiEditValueStatus.Undefined;
            }

            return mev;
        }

        /// <summary>
        /// Throws NotSupportedException in the base class, as do StudyVerify, LoadUploadSymbols,
        /// GetQstObject and PrintToFile below. A derived class must override each one it is called
        /// through.
        /// </summary>
        public virtual void PrepareForMultiEditDlg(ILighthouseProject lighthouseProject)
        {
            throw new NotSupportedException();
        }

        public virtual void SaveFromMultiEdit(IGridVariable gridVariable)
        {
            // Only values marked Modified are applied, and Normal or Undefined leave this instance
            // unchanged. A value that differed among the merged variables therefore stays as each
            // variable had it unless its status was set to Modified. Status properties themselves
            // are not copied, and Required is never written.
            if (gridVariable.CellTextAlignMEVStatus == MultiEditValueStatus.Modified)
            {
                CellTextAlign = gridVariable.CellTextAlign;
            }

            if (gridVariable.CellTextVAlignMEVStatus == MultiEditValueStatus.Modified)
            {
                CellTextVAlign = gridVariable.CellTextVAlign;
            }

            if (gridVariable.ErrorStringMEVStatus == MultiEditValueStatus.Modified)
            {
                ErrorString = gridVariable.ErrorString;
            }

            if (gridVariable.InputLabelMEVStatus == MultiEditValueStatus.Modified)
            {
                InputLabel = gridVariable.InputLabel;
            }

            if (gridVariable.InputLabelPosMEVStatus == MultiEditValueStatus.Modified)
            {
                InputLabelPos = gridVariable.InputLabelPos;
            }
        }

        public virtual void StudyVerify(
          ILighthouseProject lighthouseProject,
          int lPage,
          ErrorQueryResultList oResults,
          GridQuestionVariableDirection enumVariableDir,
          QListType enumSubVarListType,
          int lNumSubVars,
          string strErrorPrefix,
          string strQuestName)
        {
            throw new NotSupportedException();
        }

        public virtual void LoadUploadSymbols(
          ILighthouseProject lighthouseProject,
          IProgress<Shared.Progress.Abstractions.ProgressUpdate> progress,
          IList<UploadSymbol> oSymbolTable,
          SymbolUsageContext enumType,
          GridQuestion oOwner,
          int iVariableIdx,
          PredefinedList oVarsPList,
          PredefinedList oSubVarsPList,
          int lNumSubVars,
          string strLoopSuffix = "")
        {
            throw new NotSupportedException();
        }

        public virtual Desktop.Data.Lighthouse.QstItem.Abstractions.IQstItem GetQstObject(
          ILighthouseProject lighthouseProject,
          string strQuestionName)
        {
            throw new NotSupportedException();
        }

        public virtual void PrintToFile(
          IPrintToFile oFile,
          IDictionary<string, object> dependencies,
          bool bForce,
          ref System.Collections.Hashtable dictSettings)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
