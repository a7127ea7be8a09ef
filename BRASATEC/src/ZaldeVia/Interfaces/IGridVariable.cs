/*
 * Defines a grid question variable: its input type, cell text alignment, error string and input
 * label, with cloning, clipboard XML, list-item extension, persistence and preview from its base
 * interfaces. Multi-edit members copy, combine and save values between variables. Verification,
 * upload-symbol loading, script-item building and printing receive the owning grid's context from
 * the caller: its direction, list types, sub-variable counts and names.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IGridVariable : 
        BRASATEC.Extensions.Core.ICloneable<IGridVariable>, 
        System.ICloneable, 
        IClipboardXml,
        IListItemExtender, 
        BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData, 
        IStudyNode, 
        ISupportSurveyPreviewMode
    {
        bool Required { get; }
        GridVariableInputType VariableType { get; }
        /// <summary>
        /// Each alignment, text and label setting in this interface has a companion
        /// MultiEditValueStatus property. VariableType's status is settable even though
        /// VariableType itself is read-only.
        /// </summary>
        MultiEditValueStatus VariableTypeMEVStatus { get; set; }
        ElementAlignment CellTextAlign { get; set; }
        MultiEditValueStatus CellTextAlignMEVStatus { get; set; }
        ElementAlignment CellTextVAlign { get; set; }
        MultiEditValueStatus CellTextVAlignMEVStatus { get; set; }
        string ErrorString { get; set; }
        MultiEditValueStatus ErrorStringMEVStatus { get; set; }
        string InputLabel { get; set; }
        MultiEditValueStatus InputLabelMEVStatus { get; set; }
        ElementAlignment InputLabelPos { get; set; }
        MultiEditValueStatus InputLabelPosMEVStatus { get; set; }

        void CopyFrom(IGridVariable gridVariable);
        /// <summary>
        /// CombineForMultiEdit returns a new IGridVariable built from this one and the argument,
        /// while CopyFrom and SaveFromMultiEdit take another variable and return nothing.
        /// </summary>
        IGridVariable CombineForMultiEdit(IGridVariable gridVariable);
        void PrepareForMultiEditDlg(ILighthouseProject lighthouseProject);
        void SaveFromMultiEdit(IGridVariable gridVariable);
        /// <summary>
        /// Unlike the free-format variable, verification needs the owning grid's page, variable
        /// direction, sub-variable list type and count, an error prefix and the question name, all
        /// supplied by the caller.
        /// </summary>
        void StudyVerify(ILighthouseProject lighthouseProject, int lPage, ErrorQueryResultList oResults, GridQuestionVariableDirection enumVariableDir, QListType enumSubVarListType, int lNumSubVars, string strErrorPrefix, string strQuestName);
        void LoadUploadSymbols(ILighthouseProject lighthouseProject, IProgress<ProgressUpdate> progress, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, GridQuestion oOwner, int iVariableIdx, PredefinedList oVarsPList, PredefinedList oSubVarsPList, int lNumSubVars, string strLoopSuffix = "");
        IQstItem GetQstObject(ILighthouseProject lighthouseProject, string strQuestionName);
        /// <summary>
        /// settings is passed by ref, so the implementation may swap the Hashtable instance the
        /// caller holds.
        /// </summary>
        void PrintToFile(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile printToFile, IDictionary<string, object> dependencies, bool force, ref Hashtable settings);
    }
}
