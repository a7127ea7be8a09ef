/*
 * Declares a list manager that is itself an IList of IQList, so lists are held, indexed and
 * enumerated through the standard collection members. Its base interfaces add cloning, clipboard
 * XML, message and event listening, export symbols, printing, data ownership, persistence and
 * preview preparation. Its own members add print settings, a QstOffset number, lookups by list
 * name, symbol data and upload-symbol loading, and project verification.
 */
using System;
using System.Collections.Generic;
using System.Data;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes;

public interface IListManager :
    IList<IQList>,
    ICloneable<IListManager>,
    ICloneable,
    IClipboardXml,
    IMessageEventListener,
    IEventListener,
    IManageExportSymbols,
    IPrintSurvey,
    IDataOwner,
    IStudyNode,
    IPersistProjectData,
    ISupportSurveyPreviewMode
{
    PrintSettings ListSectionPS { get; set; }

    PrintSettings ListSettingsPS { get; set; }

    PrintSettings ListsPS { get; set; }

    int QstOffset { get; set; }

    PrintSettings SettingsGroupWithParentsPS { get; set; }

    PrintSettings SettingsListDetailsPS { get; set; }

    PredefinedList GetParentListByNameOrDefault(string strName);

    PredefinedList GetParentListByName(string listName);

    IQList GetListByName(string listName);

    IQstItem GetQstObject(ICalvaVelManager scriptManager);

    void GetSymbolData(string strFriendlyItem, DataRow oRespRec, ExportJob oProfile, ExportSymbol oSymbol);

    bool IsListOrIsParentList(string strListOrParentListName, string strListName);

    bool IsListOrIsParentListNull(string strListOrParentListName, string strListName);

    void LoadLoopedUploadSymbols(IList<UploadSymbol> oSymbolTable, Dictionary<string, DataInfo> oDataColumnInfo, SymbolUsageContext enumType);

    /// <summary>
    /// Returns nothing and takes the result list as an argument, so any results go into the
    /// caller's list instead of a new one.
    /// </summary>
    void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList oResult);
}
