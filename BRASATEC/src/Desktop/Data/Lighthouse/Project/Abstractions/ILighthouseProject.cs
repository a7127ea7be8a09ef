/*
 * Declares the project contract, which gathers cloning, persistence, printing, preview
 * preparation, message events and symbol-table population from its base interfaces. It adds
 * read-only identity and path properties and a set of manager and settings objects. Most managers
 * have setters so they can be swapped on a project or a clone, while DataManager, RecodeManager
 * and ExportManager are get-only. Besides PrepareForPreview from ISupportSurveyPreviewMode, it
 * offers GetPreviewCloneAsync, which hands back a project through a Task.
 */
using System;
using System.Threading;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

public interface ILighthouseProject :
    IClonePersistable<ILighthouseProject>,
    ICloneable<ILighthouseProject>,
    ICloneable,
    IMessageEventManager,
    IPersistProjectData,
    IPrintSurvey,
    IStudyNode,
    ISupportSurveyPreviewMode,
    IPopulateSymbolTables
{
    string ProjectId { get; }

    string ProjectFilePath { get; }

    string OriginalProjectFilePath { get; }

    ProjectMode StudyMode { get; }

    string Name { get; }

    /// <summary>
    /// The folder of the project file.
    /// </summary>
    string StudyFolder { get; }

    string StudyNotes { get; set; }

    BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode PreferredLicensingMode { get; set; }

    NameManager NameManager { get; set; }

    IListManager ListManager { get; set; }

    AcaManager AcaManager { get; set; }

    AcbcManager AcbcManager { get; set; }

    CbcManager CbcManager { get; set; }

    CvaManager CvaManager { get; set; }

    MaxDiffManager MaxDiffManager { get; set; }

    SurveyAccessManager SurveyAccessManager { get; set; }

    LanguageMapping LanguageMapping { get; set; }

    IQuestionManager QuestionManager { get; set; }

    FormatSettings FormatSettings { get; set; }

    PrintStudySettings PrintSettings { get; set; }

    DataGeneratorSettings DataGeneratorSettings { get; set; }

    RunSurveyOptions RunSurveyOptions { get; set; }

    ServerSettings ServerSettings { get; set; }

    DataManager DataManager { get; }

    FilterList FilterManager { get; set; }

    RecodeMapList RecodeManager { get; }

    ExportManager ExportManager { get; }

    ICalvaVelManager CalvaVelManager { get; set; }

    void CreateRecoveryBackup();

    /// <summary>
    /// Returns a bool and also hands back a path through addedFilePath; C# requires the out value
    /// to be assigned on every normal return, so callers can always read it.
    /// </summary>
    bool AddToGraphicsFolder(string caption, out string addedFilePath);

    void Save();

    /// <summary>
    /// All three parameters are optional: progress defaults to null, cancellationToken to none and
    /// checkForDesignFile to true, so a bare call runs with the design-file check on.
    /// </summary>
    [Obsolete("Refactor to use ISupportErrorQueries")]
    ErrorQueryResultList StudyVerify(IProgress<ProgressUpdate> progress = null, CancellationToken cancellationToken = default, bool checkForDesignFile = true);

    /// <summary>
    /// A clone of the project prepared for preview.
    /// </summary>
    System.Threading.Tasks.Task<ILighthouseProject> GetPreviewCloneAsync();
}
