/*
 * Declares the contract for one variable of a free-format question. It holds a settable back
 * reference to its owning FreeFormatQuestion, a Name and a read-only input type, and gets cloning,
 * clipboard XML, project persistence and survey preview from its base interfaces. Implementations
 * supply symbol names, symbol-table entries, upload symbols, a script item, printed output and
 * study verification results to the project code that calls them.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IFreeFormatVariable : 
        BRASATEC.Extensions.Core.ICloneable<IFreeFormatVariable>, 
        System.ICloneable, 
        IClipboardXml, 
        IStudyNode, 
        IDataOwner, 
        BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData, 
        ISupportSurveyPreviewMode
    {
        FreeFormatQuestion FreeFormatQuestion { get; set; }
        string Name { get; set; }
        FreeFormatVariableInputType VariableType { get; }
        IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject);
        /// <summary>
        /// symbolTable is passed by ref, so an implementation may replace the builder instance
        /// itself rather than only add to it, and the caller's variable then refers to whatever the
        /// method left there.
        /// </summary>
        void AddVariablesToSymbolTable(ref SymbolTableBuilder symbolTable);
        IQstItem GetQstObject(ICalvaVelManager scriptManager);
        void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "");
        void PrintToFile(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile oFile, Hashtable dictSettings, bool bForce);
        void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults);
    }
}
