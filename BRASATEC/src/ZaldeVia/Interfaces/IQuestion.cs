/*
 * Defines the contract every question type implements: QuestionType, Name and Skips, cloning,
 * clipboard, printing, persistence and preview through base interfaces, and hooks for symbols,
 * additional managed names, verification and script items. IsClipboardable and HasQstObject are
 * read-only flags. QstOffset is settable, and script items can come from the project or from an
 * ICalvaVelManager for a page list section.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IQuestion : 
        BRASATEC.Extensions.Core.ICloneable<IQuestion>, 
        System.ICloneable, 
        IMessageEventListener,
        IClipboardXml,
        IPrintSurvey,
        BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData,
        IStudyNode, 
        ISupportSurveyPreviewMode
    {
        QuestionType QuestionType { get; set; }
        bool IsClipboardable { get; }
        string Name { get; set; }
        SkipList Skips { get; set; }
        int GetCiWVariableCount(ILighthouseProject lighthouseProject);
        IEnumerable<string> GetVariableSymbolNames(ILighthouseProject lighthouseProject);
        /// <summary>
        /// Unlike IFreeFormatVariable, this version also takes the project. symbolTable is by ref,
        /// so the builder instance the caller holds may be replaced.
        /// </summary>
        void AddVariablesToSymbolTable(ILighthouseProject lighthouseProject, ref SymbolTableBuilder symbolTable);
        void LoadUploadSymbols(ILighthouseProject lighthouseProject, IList<UploadSymbol> oSymbolTable, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, string strLoopSuffix = "");
        void GetAdditionalNames(List<string> oManagedNames, List<int> oNameTypes);
        /// <summary>
        /// oNames is a non-generic Hashtable, so its keys and values come back typed as object and
        /// need casting.
        /// </summary>
        void RenameAdditionalNames(Hashtable oNames);
        void StudyVerify(ILighthouseProject lighthouseProject, int lQuestionIdx, int lPage, ErrorQueryResultList oResults);
        bool HasQstObject { get; }
        int QstOffset { get; set; }

        IQstItem GetQstObject(ILighthouseProject lighthouseProject);
        IQstItem GetQstObjectForPageListSection(ICalvaVelManager scriptManager);
    }
}
