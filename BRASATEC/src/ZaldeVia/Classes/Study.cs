/*
 * Holds one survey project in memory and connects its settings objects, exercise managers,
 * database and files on disk. CreateNew and OpenExisting follow the same order. Each closes the
 * current project, then has InitializeProject build every manager empty, then fills them from a
 * new file or through Load. Each then opens the database and publishes ProjectUpdatedEvent. Save
 * and Load share a line-by-line text format whose first line is a version number, and Load keeps a
 * separate reading sequence for every older version. Clone copies the whole project into a temp
 * folder for editing or preview, and UpdateFromClone merges that copy back and syncs the files
 * that differ.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Prism.Events;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core.Backup;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.Files.Archive;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.Classes.Extensions;
using LighthouseStudio.Core.Classes;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using ExerciseType = LighthouseStudio.Core.Abstractions.ExerciseType;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// One instance can be reused across projects. Close sets most managers to null, and
    /// InitializeProject creates new ones. The instance's ProjectId, CalvaVelManager,
    /// _projectConversion and event registration outlive each project. Before the first CreateNew
    /// or OpenExisting, and after Close, most manager properties are null, so members that use them
    /// need a loaded project.
    /// </summary>
    public class Study : ILighthouseProject, IClonePersistable<ILighthouseProject>, ICloneable<ILighthouseProject>, System.ICloneable, IMessageEventManager, IPersistProjectData, IPrintSurvey, IStudyNode, ISupportSurveyPreviewMode, IPopulateSymbolTables, IEventListener
    {
        /// <summary>
        /// Load stores the project label in the conversion cache under this key before reading the
        /// version line.
        /// </summary>
        public const string KeyStudyName = "StudyName";

        /// <summary>
        /// Written as the first line of every saved file. Load accepts 1 through this value; any
        /// higher or unknown number throws InvalidFileVersionException.
        /// </summary>
        private const int CurrentFileVersion = 16;

        /// <summary>
        /// Namespace for deterministic <c>ProjectId</c> synthesis when opening legacy projects.
        /// Pinned to a literal rather than <c>Guid.NewGuid()</c> so identical legacy projects
        /// produce stable IDs across opens. No runtime meaning beyond.
        /// </summary>
        private static readonly System.Guid LegacyProjectIdNamespace
            = new System.Guid("6f0a2a2e-9d55-4a3d-9a2c-2b1f0f1a7c41");

        /// <summary>
        /// Deterministically derives a <c>ProjectId</c> from a legacy token that is not a GUID.
        /// Repeated calls with the same legacy token produce the same 32-char hex identifier.
        /// </summary>
        internal static string ProjectIdFromLegacyToken(string legacyToken)
        {
            // Same namespace plus the same token always gives the same GUID, in "N" form (32 hex
            // digits, no dashes). Changing LegacyProjectIdNamespace would give every legacy
            // project a new ID.
            return BRASATEC.Extensions.Core.DeterministicGuid.Create(LegacyProjectIdNamespace, legacyToken).ToString("N");
        }

        /// <summary>
        /// Created once per study and handed both to StudyFile.Load and to the database converter's
        /// ShouldConvert, so what was gathered while reading the file is seen when the database is
        /// opened. Load adds its own conversion notes to this field rather than to its
        /// projectConversion parameter; in OpenExisting both are the same object. OpenExisting
        /// resets it when it finishes, whether or not the load succeeded.
        /// </summary>
        private readonly IProjectConversion _projectConversion;
        /// <summary>
        /// These three print-option holders exist only in this class: the Settings folder node, its
        /// Include HTML Tags child and the Study Notes node of the text print tree. Save writes
        /// them right after PrintSettings, and every Load version from 4 upward reads them in that
        /// same position, so their order must stay fixed.
        /// </summary>
        private PrintSettings _settingsPS;
        /// <summary>
        /// PrintToFile strips HTML from the output when this holder is unchecked.
        /// </summary>
        private PrintSettings _settingsHtmlPS;
        /// <summary>
        /// When checked, PrintToFile writes the study notes even when bForce is false.
        /// </summary>
        private PrintSettings _studyNotesPS;

        /// <summary>
        /// The constructor leaves every manager property null and the mode NotLoaded. Until
        /// CreateNew or OpenExisting runs, only the ID, the conversion manager, the print holders
        /// and CalvaVelManager exist.
        /// </summary>
        public Study()
            : base()
        {
            // Assigned up-front so the bare constructor always yields a stable, unique ID.
            // <c>CreateNew</c> preserves an already-set value; <c>OpenExisting</c> overrides from the file.
            ProjectId = Guid.NewGuid().ToString("N");
            _projectConversion = new LighthouseProjectConversionManager();
            _settingsPS = new PrintSettings();
            _settingsHtmlPS = new PrintSettings();
            _studyNotesPS = new PrintSettings();
            // CalvaVelManager receives this study and is not replaced by Close or
            // InitializeProject. Close clears only the constants and variables of its authoring
            // table, and GetPreviewClone hands the same instance to the preview clone.
            this.CalvaVelManager = new CalvaVelManager(this);
            // NotLoaded makes Close do nothing, so calling CreateNew or OpenExisting on a fresh
            // instance does not publish ProjectClosedEvent.
            this.StudyMode = ProjectMode.NotLoaded;
        }

        #region Study / File operations

        /// <summary>
        /// Creates a new study with the specified file name.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="studyMode"></param>
        public void CreateNew(string fileName, ProjectMode studyMode)
        {
            // Any open project is closed first. InitializeProject then replaces every manager, so
            // nothing from the previous project carries over.
            Close();
            // InitializeProject subscribes to licensing changes, builds every manager empty and
            // sets both file paths to fileName. With initializeGraphics at its default of true, it
            // also creates the project's graphics\system folder and copies the application's
            // system graphics into it. All of this also happens in preview mode, before the return
            // below.
            InitializeProject(fileName, studyMode);
            // In preview mode no folder check, project file or database is created, so DataManager
            // stays unset.
            if (this.StudyMode.Equals(ProjectMode.Preview))
            {
                // no need to initialize the database in preview mode.
                return;
            }
            // When the folder is absent, this throws after InitializeProject has already replaced
            // the managers and set StudyMode. The study then holds empty managers and has no
            // DataManager.
            if (!Alphaleonis.Win32.Filesystem.Directory.Exists(this.GetProjectFolder()))
            {
                throw new Exception("Invalid project location: " + this.GetProjectFolder());
            }
            // The busy state is set only after the folder check, for the file write and database
            // load that follow.
            UIServices.SetBusyState();
            // The new project file is written before the database opens. InitializeDataManager
            // checks ShouldConvert against this file.
            var sf = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
            // The new project file is written with the empty managers just created, so a freshly
            // created project is a valid version 16 file from the start. The StudyFile gets the
            // running application's version.
            sf.Save(this.ProjectFilePath, this as ILighthouseProject);
            // A DataManager is built for <label>_data.db3 in the project folder. It is then
            // converted if needed, loaded, and the DataManager symbol table is refreshed.
            InitializeDataManager();
            // This is the last step. It points the local test server at the project, initialises
            // the language syntax with the new DataManager, refreshes the symbol caches and
            // publishes ProjectUpdatedEvent.
            FinishProjectInitialization();
        }

        /// <summary>
        /// Verifies that the study does not have any errors that would cause the study or interview setup to fail
        /// </summary>
        [Obsolete("Refactor to use ISupportErrorQueries")]
        public ErrorQueryResultList StudyVerify(
            IProgress<ProgressUpdate>? progress = null,
            CancellationToken cancellationToken = default,
            bool checkForDesignFile = true)
        {
            // One list collects every finding. Some managers take it as a parameter and add to it
            // themselves, while others return results through QueryErrors that are added here with
            // AddRange.
            var errors = new ErrorQueryResultList();
            // The QueryErrors managers find the project under the key "LighthouseProject". This
            // differs from the "ILighthouseProject" key that Load, PrintToFile, BroadcastMessage
            // and PrepareForPreview use.
            var dependencies = new Dictionary<string, object> { { "LighthouseProject", this } };
            try
            {
                // This is the only progress report. It carries NaN rather than a fraction, and no
                // further reports are made while the checks run.
                progress?.Report(double.NaN, "Checking for errors...");

                string fileNameError;
                // The project label is validated only outside preview mode, so preview clones skip
                // the name check. A failed check adds one Error entry with the message returned by
                // IsValidProjectName.
                if (this.StudyMode != ProjectMode.Preview && !ProjectExtensions.IsValidProjectName(this.GetProjectLabel(), out fileNameError))
                {
                    errors.Add(new ErrorQueryResult(ErrorQueryResultType.Error, fileNameError));
                    // A cancellation check follows each step. Cancelling jumps to the empty
                    // OperationCanceledException handler, which returns the findings gathered so
                    // far, unsorted.
                    cancellationToken.ThrowIfCancellationRequested();
                }

                // Each manager is checked only when it is not null. After Close, most managers are
                // null and add nothing, but the accessibility check and ServerSettings, which
                // Close does not clear, still run.
                if (this.NameManager != null)
                {
                    errors.AddRange(this.NameManager.QueryErrors(dependencies));
                    cancellationToken.ThrowIfCancellationRequested();
                }

                if (this.AcaManager != null)
                {
                    // AcaManager, CbcManager, CvaManager and MaxDiffManager add to the list
                    // themselves through StudyVerify. They take only the list, not the study.
                    this.AcaManager.StudyVerify(errors);
                    cancellationToken.ThrowIfCancellationRequested();
                }

                if (this.AcbcManager != null)
                {
                    errors.AddRange(this.AcbcManager.QueryErrors(dependencies));
                    cancellationToken.ThrowIfCancellationRequested();
                }

                if (this.CbcManager != null)
                {
                    this.CbcManager.StudyVerify(errors);
                    cancellationToken.ThrowIfCancellationRequested();
                }

                if (this.CvaManager != null)
                {
                    this.CvaManager.StudyVerify(errors);
                    cancellationToken.ThrowIfCancellationRequested();
                }

                if (this.MaxDiffManager != null)
                {
                    this.MaxDiffManager.StudyVerify(errors);
                    cancellationToken.ThrowIfCancellationRequested();
                }

                if (this.FormatSettings != null)
                {
                    // FormatSettings, ListManager, QuestionManager and SurveyAccessManager receive
                    // the study as well as the list.
                    this.FormatSettings.StudyVerify(this, errors);
                    cancellationToken.ThrowIfCancellationRequested();
                }

                // The accessibility check runs whatever state the managers are in, using a new
                // verifier each time and the same dependencies dictionary.
                errors.AddRange(new AccessibilityProjectVerifier().QueryErrors(dependencies));
                cancellationToken.ThrowIfCancellationRequested();

                if (this.ServerSettings is not null)
                {
                    errors.AddRange(this.ServerSettings.QueryErrors(dependencies));
                    cancellationToken.ThrowIfCancellationRequested();
                }

                if (this.ListManager != null)
                {
                    this.ListManager.StudyVerify(this, errors);
                    cancellationToken.ThrowIfCancellationRequested();
                }

                if (this.QuestionManager != null)
                {
                    this.QuestionManager.StudyVerify(this, errors);
                    cancellationToken.ThrowIfCancellationRequested();
                }

                if (this.SurveyAccessManager != null)
                {
                    this.SurveyAccessManager.StudyVerify(this, errors);
                    cancellationToken.ThrowIfCancellationRequested();
                }

                if (this.FilterManager != null)
                {
                    errors.AddRange(this.FilterManager.QueryErrors(dependencies));
                    cancellationToken.ThrowIfCancellationRequested();
                }

                // Passing checkForDesignFile as false skips the design file check.
                // CheckDesignFileExists receives the list by ref.
                if (checkForDesignFile)
                {
                    this.CheckDesignFileExists(ref errors);
                }

                // Sorting happens only when every check finished. A cancelled run, or one cut
                // short by an exception, returns its entries in the order they were added.
                errors.Sort();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Any other exception stops the remaining checks. It adds one Error entry built
                // from the exception message, and the entries collected before it stay in the
                // list.
                errors.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Unexpected Error - " + ex.Message + " - Please email support@vendor.example for assistance"));
            }
            return errors;
        }

        /// <summary>
        /// Loads an existing project file into this study. The file is read through StudyFile into
        /// freshly built managers, then the graphics are prepared and the database is opened,
        /// converted if needed, and loaded. If the file is missing, the exception leaves the study
        /// closed. If reading fails, the exception propagates with StudyMode already Normal and the
        /// managers partly filled.
        /// </summary>
        public void OpenExisting(string fileName)
        {
            try
            {
                // Closes any current project before the existence check, so a missing file still
                // leaves the study closed.
                Close();
                if (!Alphaleonis.Win32.Filesystem.File.Exists(fileName))
                {
                    throw new Exception("Could not find the project file '" + fileName + "'.");
                }
                // Graphics setup is deferred until the file has loaded, so GetProjectFolder
                // reflects the loaded project.
                InitializeProject(fileName, ProjectMode.Normal, false);
                // The busy state is set after the existence check has passed.
                UIServices.SetBusyState();
                var sf = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
                // Passing _projectConversion means the notes and cache items gathered while
                // reading reach ShouldConvert in InitializeDataManager. They are cleared only by
                // the Reset in the finally block.
                sf.Load(this.ProjectFilePath, this, _projectConversion);
                InitializeGraphics();
                // The database opens only after the file has loaded, because the DataManager needs
                // the loaded FormatSettings time zone and FilterManager.
                InitializeDataManager();
                FinishProjectInitialization();
            }
            finally
            {
                // Conversion state is reset even if loading fails, so notes and cache from this
                // attempt do not leak into the next open.
                _projectConversion.Reset();
            }
        }

        /// <summary>
        /// Renames the project on disk. Each file that exists is copied to its new name: the
        /// project file, the &lt;name&gt;_pwds.csv identifiers file, the CBC, CVA and MaxDiff
        /// design files, and the database. The study is then switched to the new project file.
        /// Failures are shown in a dialog and do not propagate, so the method returns normally
        /// either way.
        /// </summary>
        public void RenameStudy(string previousStudyName, string newStudyName)
        {
            // Rename is done as copy-then-delete: every file is copied to its new name first, and
            // originals are deleted only after all copies succeed. On failure, only the new copies
            // are removed, so the original files stay intact.
            var tempFilesToDelete = new List<string>();
            var newFilesToDelete = new List<string>();
            // The current path is kept before anything changes. ProjectFilePath moves to the new
            // file only at the very end.
            var originalProjectFile = ProjectFilePath;
            try
            {
                // The new project file always goes into the current project folder with the
                // .brasatec extension.
                var newFile = Path.Combine(this.GetProjectFolder(), newStudyName + ".brasatec");

                // Overwrite is on, so a file that already has the new name is replaced. For
                // example, renaming to "Demo2" with the project in C:\S writes
                // C:\S\Demo2.brasatec.
                File.Copy(originalProjectFile, newFile, true);
                // Each successful copy is recorded twice. The old name goes into tempFilesToDelete
                // for the success path, and the new name into newFilesToDelete for rollback.
                tempFilesToDelete.Add(originalProjectFile);
                newFilesToDelete.Add(newFile);

                // The identifiers file is optional and is copied only when one exists under the
                // previous name.
                var previousRespondentIdFile = Path.Combine(this.GetProjectFolder(), previousStudyName + "_pwds.csv");
                var newRespondentIdFile = Path.Combine(this.GetProjectFolder(), newStudyName + "_pwds.csv");
                if (File.Exists(previousRespondentIdFile))
                {
                    File.Copy(previousRespondentIdFile, newRespondentIdFile, true);
                    tempFilesToDelete.Add(previousRespondentIdFile);
                    newFilesToDelete.Add(newRespondentIdFile);
                }

                // Each exercise is asked for its design file path twice, once with the previous
                // and once with the new study name. Only old files that exist are copied. The CVA
                // and MaxDiff loops below follow the same pattern.
                for (var i = 0; i < this.CbcManager.Count; i++)
                {
                    var previousDesignFile = this.CbcManager[i].GetDesignFilePath(true, null, previousStudyName);
                    var newDesignFile = this.CbcManager[i].GetDesignFilePath(true, null, newStudyName);
                    if (File.Exists(previousDesignFile))
                    {
                        File.Copy(previousDesignFile, newDesignFile, true);
                        tempFilesToDelete.Add(previousDesignFile);
                        newFilesToDelete.Add(newDesignFile);
                    }
                }

                for (var i = 0; i < this.CvaManager.Count; i++)
                {
                    var previousDesignFile = this.CvaManager[i].GetDesignFilePath(true, null, previousStudyName);
                    var newDesignFile = this.CvaManager[i].GetDesignFilePath(true, null, newStudyName);
                    if (File.Exists(previousDesignFile))
                    {
                        File.Copy(previousDesignFile, newDesignFile, true);
                        tempFilesToDelete.Add(previousDesignFile);
                        newFilesToDelete.Add(newDesignFile);
                    }
                }

                for (var i = 0; i < this.MaxDiffManager.Count; i++)
                {
                    var previousDesignFile = this.MaxDiffManager[i].GetDesignFilePath(true, null, previousStudyName);
                    var newDesignFile = this.MaxDiffManager[i].GetDesignFilePath(true, null, newStudyName);
                    if (File.Exists(previousDesignFile))
                    {
                        File.Copy(previousDesignFile, newDesignFile, true);
                        tempFilesToDelete.Add(previousDesignFile);
                        newFilesToDelete.Add(newDesignFile);
                    }
                }

                // Both names go through GetDatabaseFileName with the current folder. For example,
                // previous "Demo" and new "Demo2" give Demo_data.db3 and Demo2_data.db3.
                var previousDatabaseFile = GetDatabaseFileName(name: previousStudyName);
                var newDatabaseFile = GetDatabaseFileName(name: newStudyName);
                if (File.Exists(previousDatabaseFile))
                {
                    // close the existing connection
                    CloseDataManager(true);
                    // The copy is made only after the connection has been fully closed. The new
                    // DataManager then opens the copy, so the old database file is no longer held
                    // open and can be deleted with the other originals below.
                    File.Copy(previousDatabaseFile, newDatabaseFile, true);
                    tempFilesToDelete.Add(previousDatabaseFile);
                    newFilesToDelete.Add(newDatabaseFile);
                    // Like InitializeDataManager, this builds the DataManager from FormatSettings'
                    // time zone and FilterManager, but it does not call LoadAsync or run a
                    // conversion check.
                    DataManager = new DataManager(this, newDatabaseFile, FormatSettings.TimeZoneId, FilterManager);
                    DataManager.OpenConnection();

                    // Only the DataManager symbol table is rebuilt, so analysis variables are read
                    // from the reopened database.
                    CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
                }

                // Deletes originals only after every copy has succeeded. Failing to delete is
                // ignored, since stray old files are harmless.
                foreach (var file in tempFilesToDelete)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                        // leaving extra files shouldn't break anything, so move on...
                    }
                }

                // update the project and raise event that project has been changed
                this.ProjectFilePath = newFile;
                // Both paths move together, so PrepareForPreview still treats this study as the
                // original and not as a clone.
                this.OriginalProjectFilePath = newFile;
                // Listeners receive only the new study name, not the new path.
                LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<ProjectPathChangedEvent>()
                    .Publish(newStudyName);

                // update the local server (for preview)
                UseProjectFoldersForLocalTestServer();
            }
            catch (Exception ex)
            {
                // The error is shown as an information dialog with the exception message, and then
                // the new copies are removed.
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    ex.Message,
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Information);

                // Only the copies recorded in newFilesToDelete are removed. Originals are deleted
                // only on the success path above, and failures to delete here are ignored.
                foreach (var file in newFilesToDelete)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch
                    {
                        // leaving extra files shouldn't break anything, so move on...
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when no project is open. For a clone, the local test server and the
        /// licensing subscription are left alone, because they belong to the main project.
        /// </summary>
        public void Close(bool isClone = false)
        {
            if (!StudyMode.Equals(ProjectMode.NotLoaded))
            {
                if (!isClone)
                {
                    // Passing null for both folders detaches the local test server from this
                    // project. Nothing happens when the application has no local test server.
                    LighthouseApplicationSingleton.Instance.LocalTestServer?.UseProjectFolders(null, null);
                }

                // Managers are set to null rather than emptied, and InitializeProject creates new
                // ones on the next create or open. ServerSettings, LanguageMapping and
                // RunSurveyOptions are not cleared here.
                this.PrintSettings = null;
                this.ExportManager = null;
                this.FilterManager = null;
                this.FormatSettings = null;
                this.ListManager = null;
                this.NameManager = null;
                this.SurveyAccessManager = null;
                this.QuestionManager = null;
                this.AcaManager = null;
                this.AcbcManager = null;
                this.CbcManager = null;
                this.CvaManager = null;
                this.MaxDiffManager = null;
                this.RecodeManager = null;
                this.DataGeneratorSettings = null;
                // This is a full close, unlike the default partial close that Clone and
                // UpdateFromClone use around file copies.
                this.CloseDataManager(fullClose: true);

                // The authoring table keeps its functions, and only the constants and variables
                // from this project are removed.
                CalvaVelManager.AuthoringSymbolTable.ClearConstantsAndVariables();
                // StudyMode is set before ProjectClosedEvent is published, so handlers see a study
                // that is already closed.
                this.StudyMode = ProjectMode.NotLoaded;
                LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<ProjectClosedEvent>().Publish(this);

                if (!isClone)
                {
                    // This removes the handler that InitializeProject subscribed, using the same
                    // method.
                    LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<LicensingModeChanged>()
                        .Unsubscribe(this.LicensingModeChangedEvent);
                }
            }
        }

        /// <summary>
        /// When fullClose is false, the connection is closed only partly, as used around file
        /// copies in Clone and UpdateFromClone.
        /// </summary>
        public void CloseDataManager(bool fullClose = false)
        {
            // Nothing happens when no DataManager exists, as before the first project is opened.
            this.DataManager?.CloseConnection(fullClose);
        }

        /// <summary>
        /// Returns a clone of the study configured for test purposes.
        /// </summary>
        /// <returns></returns>
        public Study GetAcbcTestDesignStudyClone()
        {
            // This builds a new study in AcbcTestDesign mode on the same project path rather than
            // copying this one. CreateNew gives it its own new managers and database connection.
            var s = new Study();
            s.CreateNew(this.ProjectFilePath, ProjectMode.AcbcTestDesign);
            s.SurveyAccessManager = new SurveyAccessManager();
            // Only ProjectId and a test copy of FormatSettings are taken from this study. Every
            // other manager is the new one created by CreateNew, and SurveyAccessManager is
            // replaced by another fresh instance.
            s.ProjectId = this.ProjectId;
            s.FormatSettings = this.FormatSettings.GetTestClone();
            return s;
        }

        /// <summary>
        /// For example, folder "C:\S" and label "Demo" give "C:\S\Demo_data.db3".
        /// </summary>
        public string GetDatabaseFileName(string? studyFolder = null, string? name = null)
        {
            // Either argument can be given alone, and a null one falls back to the current
            // project. RenameStudy, for example, passes only the name and keeps the current
            // folder.
            if (studyFolder == null)
            {
                studyFolder = this.GetProjectFolder(false);
            }
            if (name == null)
            {
                name = this.GetProjectLabel();
            }
            return Path.Combine(studyFolder, name + "_data.db3");
        }

        /// <summary>
        /// Subscribes to licensing changes on every call; Close unsubscribes only for non-clones.
        /// Every sub-manager is recreated empty so that Load can fill them in place.
        /// </summary>
        private void InitializeProject(string fileName, ProjectMode studyMode, bool initializeGraphics = true)
        {
            // This adds another subscription on each call. CreateNew and OpenExisting call Close
            // first, which removes the previous subscription unless the study is a clone.
            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<LicensingModeChanged>()
                .Subscribe(this.LicensingModeChangedEvent);

            // The notes start empty, and Load overwrites them in every version that stores them.
            this.StudyNotes = string.Empty;
            this.NameManager = new NameManager();
            this.SurveyAccessManager = new SurveyAccessManager();
            this.RunSurveyOptions = new RunSurveyOptions();
            this.LanguageMapping = new LanguageMapping();
            this.RecodeManager = new RecodeMapList();
            this.DataGeneratorSettings = new DataGeneratorSettings();
            this.FormatSettings = new FormatSettings();
            this.ServerSettings = new ServerSettings();
            this.FilterManager = new FilterList();
            this.PrintSettings = new PrintStudySettings();
            // The three print holders are replaced too, so tree selections from the previous
            // project do not carry over. Load later fills these same instances.
            _settingsPS = new PrintSettings();
            _settingsHtmlPS = new PrintSettings();
            _studyNotesPS = new PrintSettings();
            this.ListManager = new ListManager();
            this.QuestionManager = new QuestionManager();
            this.AcaManager = new AcaManager();
            this.AcbcManager = new AcbcManager();
            this.CbcManager = new CbcManager();
            this.CvaManager = new CvaManager();
            this.MaxDiffManager = new MaxDiffManager();
            this.ExportManager = new ExportManager();
            // StudyMode is set after the managers exist. Setting both paths to the same file marks
            // this study as an original, not a clone, for PrepareForPreview.
            this.StudyMode = studyMode;
            this.ProjectFilePath = fileName;
            this.OriginalProjectFilePath = fileName;

            if (initializeGraphics)
            {
                InitializeGraphics();
            }
        }

        /// <summary>
        /// Creates the project's graphics\system folder, along with any missing parent folders, and
        /// copies the application's system graphics into it. For example, with the application in
        /// C:\App and the project in C:\S, the source is C:\App\Server\graphics\system and the
        /// target is C:\S\graphics\system.
        /// </summary>
        private void InitializeGraphics()
        {
            var applicationGraphicsFolder = Path.Combine(LighthouseApplicationSingleton.Instance.GetApplicationFolder(), "Server", "graphics", "system");
            var projectGraphicsFolder = Path.Combine(this.GetProjectFolder(false), "graphics", "system");
            Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(projectGraphicsFolder);
            PathHelpers.CopyFolderIfNotExists(applicationGraphicsFolder, projectGraphicsFolder);
        }

        /// <summary>
        /// Conversion runs only when the project file exists and the converter asks for it. It must
        /// happen before LoadAsync so the data is read in its converted form.
        /// </summary>
        private void InitializeDataManager()
        {
            var databaseFile = GetDatabaseFileName();
            // FormatSettings and FilterManager must already exist, so this runs only after
            // InitializeProject and, when opening, after Load has filled them.
            DataManager = new DataManager(this, databaseFile, FormatSettings.TimeZoneId, FilterManager);
            DataManager.OpenConnection();

            // File.Exists guards the check when the project file is absent. In CreateNew it was
            // just written, so the check always runs there.
            if (File.Exists(this.ProjectFilePath)
                && DataManager.DatabaseConverterManager.ShouldConvert(databaseFile, this.ProjectFilePath, _projectConversion))
            {
                DataManager.DatabaseConverterManager.Convert(this, databaseFile);
            }

            // Blocks on the async load, so the caller waits on the calling thread until the data
            // is loaded.
            DataManager.LoadAsync().GetAwaiter().GetResult();
            // The DataManager symbol table is refreshed only after loading. PopulateSymbolTable
            // adds analysis variables only while the connection is open, and at this point the
            // data has been read.
            CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
            // Any error recorded while opening, converting or loading is cleared before the
            // project is handed back to the caller.
            DataManager.ClearLastError();
        }

        /// <summary>
        /// This is the final step shared by CreateNew and OpenExisting, and it runs once the
        /// database is loaded. A preview study made by CreateNew returns earlier and never reaches
        /// it. The language syntax gets the new DataManager, and ProjectUpdatedEvent goes out last,
        /// after every cache refresh.
        /// </summary>
        private void FinishProjectInitialization()
        {
            UseProjectFoldersForLocalTestServer();
            LanguageSyntaxSingletons.LangAuthNoSystemLanguage.Initialize(DataManager, DynamicLanguageResources.AuthoringVariables);
            // RefreshCache is called with no table type here, unlike the single-table refreshes
            // elsewhere in this class.
            CalvaVelManager.RefreshCache();
            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<ProjectUpdatedEvent>().Publish(this);
        }

        /// <summary>
        /// Called after create, open and rename. Close detaches the server by passing null instead,
        /// and nothing happens when no local test server exists.
        /// </summary>
        private void UseProjectFoldersForLocalTestServer()
        {
            LighthouseApplicationSingleton.Instance.LocalTestServer?.UseProjectFolders(
                this.GetLocalTestFolderRoot(false),
                this.GetProjectFolder(false));
        }

        /// <summary>
        /// Saves the project file immediately, but only when the licensing mode actually changed.
        /// </summary>
        private void LicensingModeChangedEvent()
        {
            if (this.PreferredLicensingMode != LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode)
            {
                this.PreferredLicensingMode = LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode;
                // The save writes the whole in-memory project, so any other unsaved changes are
                // written to ProjectFilePath along with the new mode.
                var sf = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
                sf.Save(this.ProjectFilePath, this);
            }
        }
        #endregion

        #region ILighthouseProject Implementation
        /// <summary>
        /// Set at construction and from the file in Load, and copied by Clone and
        /// GetAcbcTestDesignStudyClone. Save writes it as the last line of the project file.
        /// </summary>
        public string ProjectId { get; private set; }

        /// <summary>
        /// This is the path Save writes to. For a clone it lies inside the clone's temp folder.
        /// </summary>
        public string ProjectFilePath { get; private set; }

        /// <summary>
        /// The folder of the project file.
        /// </summary>
        public string StudyFolder => this.GetProjectFolder(false);

        /// <summary>
        /// The project file's path.
        /// </summary>
        public string Filename => ProjectFilePath;

        /// <summary>
        /// For a clone this keeps the real project file path. A ProjectFilePath that differs from
        /// it is what PrepareForPreview accepts as a clone.
        /// </summary>
        public string OriginalProjectFilePath { get; private set; }

        /// <summary>
        /// Name is the project label. The same label names the database, the identifiers file and
        /// the auto backup folder.
        /// </summary>
        public string Name => this.GetProjectLabel();

        /// <summary>
        /// The modes set in this class are NotLoaded, Normal, Preview and AcbcTestDesign. Close
        /// acts only when the mode is not NotLoaded.
        /// </summary>
        public ProjectMode StudyMode { get; set; }

        public string StudyNotes { get; set; }

        /// <summary>
        /// LicensingModeChangedEvent writes this value, but Save writes the license manager's
        /// current mode instead. The property only feeds the comparison in
        /// LicensingModeChangedEvent and Clone.
        /// </summary>
        public LicensingMode PreferredLicensingMode { get; set; }

        public NameManager NameManager { get; set; }

        /// <summary>
        /// This is typed as an interface. Clone reaches its copy method through
        /// ICloneable&lt;IListManager&gt;, and QuestionManager is handled the same way.
        /// </summary>
        public IListManager ListManager { get; set; }

        public AcaManager AcaManager { get; set; }

        public AcbcManager AcbcManager { get; set; }

        public CbcManager CbcManager { get; set; }

        public CvaManager CvaManager { get; set; }

        public MaxDiffManager MaxDiffManager { get; set; }

        public SurveyAccessManager SurveyAccessManager { get; set; }

        public LanguageMapping LanguageMapping { get; set; }

        public IQuestionManager QuestionManager { get; set; }

        /// <summary>
        /// Every DataManager built in this class takes its TimeZoneId from here, so it must be set
        /// before a database is opened.
        /// </summary>
        public FormatSettings FormatSettings { get; set; }

        public PrintStudySettings PrintSettings { get; set; }

        public DataGeneratorSettings DataGeneratorSettings { get; set; }

        public RunSurveyOptions RunSurveyOptions { get; set; }

        public ServerSettings ServerSettings { get; set; }

        /// <summary>
        /// Only this class replaces it. InitializeDataManager, RenameStudy, Clone and
        /// UpdateFromClone each build a new instance, and Close closes it fully but keeps the
        /// reference.
        /// </summary>
        public DataManager DataManager { get; private set; }

        public RecodeMapList RecodeManager { get; set; }

        public ExportManager ExportManager { get; set; }

        /// <summary>
        /// Every DataManager built here also receives this filter list, so a replaced list reaches
        /// the database only when a new DataManager is built.
        /// </summary>
        public FilterList FilterManager { get; set; }

        /// <summary>
        /// A preview clone from GetPreviewClone shares this instance by reference. A plain Clone
        /// keeps the separate one its constructor created.
        /// </summary>
        public ICalvaVelManager CalvaVelManager { get; set; }

        /// <summary>
        /// Zips the project file and every existing CBC, CVA and MaxDiff design file into a new
        /// archive, one per call. The database and the identifiers file are not added.
        /// </summary>
        public void CreateRecoveryBackup()
        {
            // Backups go into "<label> Auto Backup" under the project folder, one zip per call
            // named by the date string. Files that do not exist are skipped.
            var backupFolderPath = Path.Combine(this.GetProjectFolder(), this.GetProjectLabel() + " Auto Backup");
            Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(backupFolderPath);

            // The marker file is written into the backup folder before the zip is created.
            DoNotCopyFileWriter.WriteFile(backupFolderPath);

            using (var archive = BRASATECArchive.Create(Path.Combine(backupFolderPath, $"{DateTimeExtensions.GetDateString()}.zip")))
            {
                if (File.Exists(this.ProjectFilePath))
                {
                    archive.AddFile(this.ProjectFilePath, s => true);
                }
                for (var i = 0; i < this.CbcManager.Count; i++)
                {
                    // Design paths are requested with true here and in RenameStudy, while Clone
                    // and UpdateFromClone request them with false.
                    var designFile = this.CbcManager[i].GetDesignFilePath(true);
                    if (File.Exists(designFile))
                    {
                        archive.AddFile(designFile, s => true);
                    }
                }
                for (var i = 0; i < this.CvaManager.Count; i++)
                {
                    var designFile = this.CvaManager[i].GetDesignFilePath(true);
                    if (File.Exists(designFile))
                    {
                        archive.AddFile(designFile, s => true);
                    }
                }
                for (var i = 0; i < this.MaxDiffManager.Count; i++)
                {
                    var designFile = this.MaxDiffManager[i].GetDesignFilePath(true);
                    if (File.Exists(designFile))
                    {
                        archive.AddFile(designFile, s => true);
                    }
                }
                // Save runs even when nothing was added. A project with no project file or design
                // files on disk still produces an archive, just an empty one.
                archive.Save();
            }
        }

        /// <summary>
        /// Lets the user pick an image and copies it into the project's graphics folder. It returns
        /// true with the bare file name on success. It returns false when the dialog is cancelled,
        /// when the user declines to replace a different file of the same name, or after showing an
        /// error dialog for any exception.
        /// </summary>
        public bool AddToGraphicsFolder(string strCaption, out string? strAddedFileTitle)
        {
            strAddedFileTitle = null;
            try
            {
                // The filter lists the accepted image types, and the caption becomes the dialog
                // title.
                var dlg = new OpenFileDialog()
                {
                    Filter = "Graphics Files (*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg)|*.gif;*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.svg",
                    Title = strCaption
                };

                // A null dialog result counts as cancelled, the same as false.
                if (!(LighthouseApplicationSingleton.Instance.DialogService.Show(dlg, true) ?? false))
                {
                    return false;
                }

                var file = Path.GetFileName(dlg.FileName);
                var folder = Path.GetDirectoryName(dlg.FileName);
                // The graphics folder is built by string concatenation with a trailing backslash,
                // so it is the folder directly under the project folder.
                var studyGraphicsFolder = this.GetProjectFolder() + "\\graphics\\";
                // This is the graphics folder directly under the project folder, not the
                // graphics\system folder of InitializeGraphics. UpdateFromClone syncs this same
                // folder from clones.
                Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(studyGraphicsFolder);
                var fromFile = Path.Combine(folder, file);
                var toFile = Path.Combine(studyGraphicsFolder, file);

                // A new name is copied without overwrite.
                if (!File.Exists(toFile))
                {
                    File.Copy(fromFile, toFile);
                }
                else
                {
                    // Only size and last-write time are compared, not content. For example, two 10
                    // KB files with equal timestamps but different pictures count as identical,
                    // and the existing file is kept.
                    var fi = new FileInfo(fromFile);
                    var t = new FileInfo(toFile);
                    // An existing file with the same size and last-write time is treated as
                    // identical and reused without asking.
                    if (fi.Length != t.Length || fi.LastWriteTime != t.LastWriteTime)
                    {
                        var msg = "There is an existing file with the same name ('" + file + "') in the study's graphics folder.\n\nWould you like to replace the existing file with the new file?";
                        var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Present(
                            msg,
                            "Replace Existing File?",
                            UserInteractionOption.YesNo,
                            UserInteractionIcon.Question);
                        // Any answer other than Yes or No leaves the existing file in place but
                        // still reports success.
                        if (dialogResult == UserInteractionResult.No)
                        {
                            // Answering No returns false with strAddedFileTitle still null.
                            return false;
                        }
                        else if (dialogResult == UserInteractionResult.Yes)
                        {
                            File.Copy(fromFile, toFile, true);
                        }
                    }
                }
                // Success also covers reusing an identical existing file. Only the name, such as
                // "logo.png", is returned, not the full path.
                strAddedFileTitle = file;
                return true;
            }
            catch (Exception ex)
            {
                // Errors are shown with the exception message, and the method returns false
                // instead of rethrowing.
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Error: " + ex.Message,
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// This writes to ProjectFilePath, so for a clone it updates the temp copy and not the
        /// original project file.
        /// </summary>
        void ILighthouseProject.Save()
        {
            var sf = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
            sf.Save(this.ProjectFilePath, this as ILighthouseProject);
        }

        /// <summary>
        /// Builds a fully independent working copy in a new temp folder, including the database,
        /// the identifiers CSV and design files, so edits can be made and later merged back with
        /// UpdateFromClone. ProjectFilePath points into the temp folder, while
        /// OriginalProjectFilePath keeps the real path. PrepareForPreview relies on these two
        /// differing.
        /// </summary>
        public ILighthouseProject Clone()
        {
            // This gives a new folder under the system temp path, named by a fresh GUID. Every
            // clone therefore gets its own folder.
            var tempFolder = Path.GetTempPath(Guid.NewGuid().ToString("N"));
            Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(tempFolder);
            // The constructor gives the clone a random ProjectId and its own CalvaVelManager.
            // ProjectId is overwritten next, so the clone and the source share an ID.
            var s = new Study();

            s.ProjectId = this.ProjectId;
            // For example, C:\S\Demo.brasatec becomes <temp>\<guid>\Demo.brasatec. The file name,
            // and with it the label, is kept.
            s.ProjectFilePath = Path.Combine(tempFolder, Path.GetFileName(this.ProjectFilePath));
            // A clone of a clone still points at the real project, because the source's
            // OriginalProjectFilePath is carried forward when it is set.
            s.OriginalProjectFilePath = this.OriginalProjectFilePath ?? this.ProjectFilePath;
            // The clone starts in Normal mode whatever the source's mode is. PrepareForPreview
            // switches it to Preview later.
            s.StudyMode = ProjectMode.Normal;
            s.StudyNotes = this.StudyNotes;
            s.PreferredLicensingMode = this.PreferredLicensingMode;
            // Each manager copies itself through its own Clone. Where a result is cast with as, a
            // Clone returning another type would leave that property null.
            s.NameManager = this.NameManager.Clone();
            s.ListManager = ((ICloneable<IListManager>)this.ListManager).Clone();
            s.AcaManager = this.AcaManager.Clone();
            s.AcbcManager = this.AcbcManager.Clone();
            s.CbcManager = this.CbcManager.Clone();
            s.CvaManager = this.CvaManager.Clone();
            s.MaxDiffManager = this.MaxDiffManager.Clone();
            s.SurveyAccessManager = this.SurveyAccessManager.Clone() as SurveyAccessManager;
            s.LanguageMapping = this.LanguageMapping.Clone() as LanguageMapping;
            s.QuestionManager = ((ICloneable<IQuestionManager>)this.QuestionManager).Clone();
            s.FormatSettings = this.FormatSettings.Clone();
            s.PrintSettings = this.PrintSettings.Clone();
            s.DataGeneratorSettings = this.DataGeneratorSettings.Clone() as DataGeneratorSettings;
            s.RunSurveyOptions = this.RunSurveyOptions.Clone() as RunSurveyOptions;
            s.ServerSettings = this.ServerSettings.Clone() as ServerSettings;
            s.FilterManager = this.FilterManager.Clone() as FilterList;
            s.RecodeManager = this.RecodeManager.Clone() as RecodeMapList;
            s.ExportManager = this.ExportManager.Clone() as ExportManager;

            // This requires an open project with a DataManager. InitializeProject never runs for
            // the clone, so it is not subscribed to licensing changes.
            var databasePath = this.DataManager.FileName;
            var newDatabasePath = Path.Combine(tempFolder, Path.GetFileName(databasePath));

            // The database connection is closed so the file can be copied, then reopened right
            // after, so the live project ends with an open connection again.
            this.CloseDataManager();
            // copy the existing database to the new locations
            File.Copy(databasePath, newDatabasePath, true);
            // The source reopens right after the copy. The clone's database is a snapshot taken at
            // this moment, and later writes to the source do not reach it.
            this.DataManager.OpenConnection();

            // The clone's data manager is built with this study's time zone and filter list, not
            // the clone's own FormatSettings and FilterManager copies.
            s.DataManager = new DataManager(s, newDatabasePath, FormatSettings.TimeZoneId, FilterManager);
            // The clone's connection is opened, but unlike InitializeDataManager this does not
            // call LoadAsync or run a conversion check.
            s.DataManager.OpenConnection();

            // The identifiers file is copied only when present, and it keeps the source's label as
            // its name in the temp folder.
            var pwdFile = Path.Combine(this.GetProjectFolder(false), this.GetProjectLabel() + "_pwds.csv");
            if (File.Exists(pwdFile))
            {
                var newPwdFile = Path.Combine(tempFolder, this.GetProjectLabel() + "_pwds.csv");
                File.Copy(pwdFile, newPwdFile, true);
            }

            // update the projects reference for each exercise in this clone
            foreach (var ex in s.AcaManager)
            {
                // Exercises are repointed before the design files are copied below. Those loops
                // read paths from the source's managers, not from the clone's.
                ex.UpdateProjectReference(s);
            }
            foreach (var ex in s.AcbcManager)
            {
                ex.UpdateProjectReference(s);
            }
            foreach (var ex in s.CbcManager)
            {
                ex.UpdateProjectReference(s);
            }
            foreach (var ex in s.CvaManager)
            {
                ex.UpdateProjectReference(s);
            }
            foreach (var ex in s.MaxDiffManager)
            {
                ex.UpdateProjectReference(s);
            }

            // Copies all the cbc designs
            for (var i = 0; i < this.CbcManager.Count; i++)
            {
                // Paths come from the source's exercises, and only the file name part is kept.
                // Every design file therefore lands directly in the temp folder, where
                // UpdateFromClone looks for it by name.
                var fromPath = this.CbcManager[i].GetDesignFilePath(false);
                if (File.Exists(fromPath))
                {
                    var copyFilePath = Path.Combine(tempFolder, Path.GetFileName(fromPath));
                    File.Copy(fromPath, copyFilePath, true);
                }
            }

            // Copies all the cva designs
            for (var i = 0; i < this.CvaManager.Count; i++)
            {
                var fromPath = this.CvaManager[i].GetDesignFilePath(false);
                if (File.Exists(fromPath))
                {
                    var copyFilePath = Path.Combine(tempFolder, Path.GetFileName(fromPath));
                    File.Copy(fromPath, copyFilePath, true);
                }
            }

            // Copies all the maxdiff designs
            for (var i = 0; i < this.MaxDiffManager.Count; i++)
            {
                var fromPath = this.MaxDiffManager[i].GetDesignFilePath(false);
                if (File.Exists(fromPath))
                {
                    var copyFilePath = Path.Combine(tempFolder, Path.GetFileName(fromPath));
                    File.Copy(fromPath, copyFilePath, true);
                }
            }

            // The caller owns the temp folder. UpdateFromClone deletes it by default, and
            // otherwise it stays on disk.
            return s;
        }

        /// <summary>
        /// The non-generic ICloneable gives the same deep copy, including the temp folder and
        /// database copy.
        /// </summary>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Merges the edited clone back into this project. Settings objects are taken over by
        /// reference, not copied. The database, identifiers CSV, design files and graphics are
        /// synced on disk only where they differ. The temp folder is then deleted unless
        /// cleanupClone is false.
        /// </summary>
        public void UpdateFromClone(ILighthouseProject clone, bool cleanupClone = true)
        {
            // Both folders are captured before any state changes. The clone's folder is the temp
            // folder made by Clone, which is deleted at the end when cleanupClone is true.
            var projectPath = this.GetProjectFolder(false);
            var cloneProjectPath = clone.GetProjectFolder(false);
            // The program's study (registered by the main view model) keeps its managers registered with the
            // event manager: the ones replaced below leave it and the clone's take their place.
            var registered = _listenerId != null;
            // Unregistering comes before any manager is swapped, so the old instances are the ones
            // removed from the event manager.
            if (registered)
            {
                Unregister();
            }

            // These are taken by reference, so this study and the clone share the same objects
            // afterwards. When cleanupClone is false, further edits to the kept clone's settings
            // show up here too.
            this.StudyNotes = clone.StudyNotes;
            this.PreferredLicensingMode = clone.PreferredLicensingMode;
            this.NameManager = clone.NameManager;
            this.ListManager = clone.ListManager;
            this.SurveyAccessManager = clone.SurveyAccessManager;
            this.LanguageMapping = clone.LanguageMapping;
            this.QuestionManager = clone.QuestionManager;
            this.FormatSettings = clone.FormatSettings;
            this.PrintSettings = clone.PrintSettings;
            this.DataGeneratorSettings = clone.DataGeneratorSettings;
            this.RunSurveyOptions = clone.RunSurveyOptions;
            this.ServerSettings = clone.ServerSettings;
            this.FilterManager = clone.FilterManager;
            this.RecodeManager = clone.RecodeManager;
            this.ExportManager = clone.ExportManager;

            try
            {
                // Both file names are read before the connections close.
                var databasePath = this.DataManager.FileName;
                var clonePath = clone.DataManager.FileName;

                // Both connections are closed so the clone's database file can be copied over
                // ours. An IOException from a file still in use is reported and turned into
                // "Changes not saved.", and by then the settings above have already been replaced.
                this.CloseDataManager();
                clone.DataManager.CloseConnection();

                // The copy is skipped when the checksums match, which avoids rewriting a possibly
                // large database that did not change.
                if (MD5Checksum.AreFilesDifferent(databasePath, clonePath))
                {
                    // For example, if only survey settings changed, the checksums match and
                    // nothing is copied, but a new DataManager is still built below.
                    File.Copy(clonePath, databasePath, true);
                }

                // A new DataManager is built on every merge. It uses the time zone and filter list
                // that were just taken from the clone.
                this.DataManager = new DataManager(this, databasePath, FormatSettings.TimeZoneId, FilterManager);
                this.DataManager.OpenConnection();
                // When the clone is kept for further use, its connection is reopened so it stays
                // usable.
                if (!cleanupClone)
                {
                    // The clone's connection was closed above, and it is reopened only when the
                    // clone is kept.
                    clone.DataManager.OpenConnection();
                }

                // Each identifiers file is named from its own study's label. For example,
                // C:\S\Demo_pwds.csv receives the contents of <temp>\<guid>\Demo_pwds.csv.
                var pwdFile = Path.Combine(projectPath, this.GetProjectLabel() + "_pwds.csv");
                var clonePwdFile = Path.Combine(cloneProjectPath, clone.GetProjectLabel() + "_pwds.csv");
                if (File.Exists(clonePwdFile))
                {
                    // Comparing checksums leaves an identical identifiers file untouched.
                    if (MD5Checksum.AreFilesDifferent(pwdFile, clonePwdFile))
                    {
                        File.Copy(clonePwdFile, pwdFile, true);
                    }
                }
                else if (File.Exists(pwdFile))
                {
                    // When the clone has no identifiers file, the original is deleted so both
                    // sides match. A failed delete is reported in a dialog but does not stop the
                    // merge.
                    try
                    {
                        File.Delete(pwdFile);
                    }
                    catch (Exception ex)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(
                            "Could not remove the identifiers file '" + pwdFile + "': " + ex.Message,
                            "Lighthouse Studio",
                            UserInteractionOption.OK,
                            UserInteractionIcon.Error);
                    }
                }

                // Design files are synced while this study still holds its old exercise managers.
                // An IOException from any of these calls also ends in the "Changes not saved."
                // path.
                FromFileDesign<CbcExercise>(this.CbcManager, clone.CbcManager);
                FromFileDesign<CvaExercise>(this.CvaManager, clone.CvaManager);
                FromFileDesign<MaxDiffExercise>(this.MaxDiffManager, clone.MaxDiffManager);
            }
            catch (IOException)
            {
                if (registered)
                {
                    // The managers are registered again, because they were unregistered at the
                    // start, before the error is reported.
                    Register();
                }
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "It appears your database file is in use by another program.  This could be because you have two instances of LighthouseStudio open with the same project loaded.  Please close any other programs that may be using '"
                    + ProjectFilePath
                    + "' and try again.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Error);
                // A plain Exception replaces the IOException, so callers see only the message
                // "Changes not saved.".
                throw new Exception("Changes not saved.");
            }

            // The exercise managers are taken over only after the file sync succeeds.
            // FromFileDesign compares against the original managers' design file names, so it has
            // to run while this still holds the old managers.
            this.AcaManager = clone.AcaManager;
            this.AcbcManager = clone.AcbcManager;
            this.CbcManager = clone.CbcManager;
            this.CvaManager = clone.CvaManager;
            this.MaxDiffManager = clone.MaxDiffManager;
            if (registered)
            {
                // Register runs after every manager is in place, so the clone's exercise managers
                // are the ones registered.
                Register();
            }

            // important steps to ensure the clone's exercises are pointed at the main project, not the clone's project.
            foreach (var ex in this.AcaManager)
            {
                ex.UpdateProjectReference(this);
            }
            foreach (var ex in this.AcbcManager)
            {
                ex.UpdateProjectReference(this);
            }
            foreach (var ex in this.CbcManager)
            {
                ex.UpdateProjectReference(this);
            }
            foreach (var ex in this.CvaManager)
            {
                ex.UpdateProjectReference(this);
            }
            foreach (var ex in this.MaxDiffManager)
            {
                ex.UpdateProjectReference(this);
            }

            // Graphics are only added or replaced here, never deleted. This differs from the
            // design files and the identifiers file, which are removed when the clone lacks them.
            var cloneGraphicsFolder = clone.GetProjectFolder(false) + "\\graphics\\";
            if (Alphaleonis.Win32.Filesystem.Directory.Exists(cloneGraphicsFolder))
            {
                // If the clone's graphics folder holds no files, the project's graphics folder is
                // neither created nor touched.
                var cloneGraphicFiles = Alphaleonis.Win32.Filesystem.Directory.GetFiles(cloneGraphicsFolder);
                if (cloneGraphicFiles.Any())
                {
                    var oGraphicsFolder = this.GetProjectFolder(false) + "\\graphics\\";
                    Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(oGraphicsFolder);
                    // Assumes every file returned sits directly under cloneGraphicsFolder, so
                    // cutting off its length leaves the bare file name. Subfolders are not walked.
                    var baseIndex = cloneGraphicsFolder.Length;
                    foreach (var fileFromClone in cloneGraphicFiles)
                    {
                        // For example, with cloneGraphicsFolder "C:\T\g\graphics\" and the entry
                        // "C:\T\g\graphics\logo.png", the substring is "logo.png".
                        var file = fileFromClone.Substring(baseIndex);
                        var optionalFile = Path.Combine(oGraphicsFolder, file);
                        // A file is copied only when it is missing or differs in size or
                        // last-write time.
                        if (!File.Exists(optionalFile) || File.GetSize(optionalFile) != File.GetSize(fileFromClone) || File.GetLastWriteTime(optionalFile) != File.GetLastWriteTime(fileFromClone))
                        {
                            // Overwrite is on, so a changed graphic in the project's folder is
                            // replaced by the clone's version.
                            File.Copy(fileFromClone, optionalFile, true);
                        }
                    }
                }
            }

            if (cleanupClone)
            {
                try
                {
                    // The whole temp folder is removed recursively. A failure is written only to
                    // trace output and does not affect the merge.
                    Alphaleonis.Win32.Filesystem.Directory.Delete(cloneProjectPath, true);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine($"Error cleaning up clone: {ex}");
                }
            }

            // This is published only after a successful merge, because the IOException path throws
            // before reaching it.
            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<ProjectUpdatedEvent>().Publish(this);

            // Syncs one kind of exercise design file. First it deletes original files that are
            // absent from the clone folder. Then it copies clone files that the original lacks.
            // Last it overwrites files that exist in both places but whose checksums differ.
            void FromFileDesign<TExercise>(ExerciseManager<TExercise> manager, ExerciseManager<TExercise> cloneManager)
                where TExercise : IExercise, ISupportExerciseDesignFiles
            {
                // Only the file name part of each path is kept, and it is then looked up in the
                // project folder and the clone folder.
                var fileNames = manager
                    .Select(x => Path.GetFileName(x.GetDesignFilePath(false)))
                    .ToList();
                var cloneNames = cloneManager
                    .Select(x => Path.GetFileName(x.GetDesignFilePath(false)))
                    .ToList();

                // remove existing files not in the clone
                foreach (var originalName in fileNames)
                {
                    try
                    {
                        // An original is deleted only when the clone folder has no file of that
                        // name. For example, if the original folder holds designs A and B and the
                        // clone folder only A, B is deleted.
                        if (!File.Exists(Path.Combine(cloneProjectPath, originalName)))
                        {
                            File.Delete(Path.Combine(projectPath, originalName));
                        }
                    }
                    catch (Exception ex)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "Could not remove the design file '" + originalName + "': " + ex.Message,
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Error);
                    }
                }

                // sync the clone to the original
                foreach (var cloneName in cloneNames)
                {
                    var originalPath = Path.Combine(projectPath, cloneName);
                    var cloneFilePath = Path.Combine(cloneProjectPath, cloneName);

                    if (!File.Exists(originalPath) && File.Exists(cloneFilePath))
                    {
                        // A file the original lacks is copied without a checksum comparison.
                        File.Copy(cloneFilePath, originalPath, true);
                    }
                }

                // This pass also sees the files copied by the previous loop. Their checksums now
                // match, so they are not copied again.
                foreach (var cloneName in cloneNames)
                {
                    var originalPath = Path.Combine(projectPath, cloneName);
                    var cloneFilePath = Path.Combine(cloneProjectPath, cloneName);

                    if (File.Exists(cloneFilePath) && File.Exists(originalPath))
                    {
                        if (MD5Checksum.AreFilesDifferent(originalPath, cloneFilePath))
                        {
                            File.Copy(cloneFilePath, originalPath, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads a project file of any format version from 1 to 16 into the managers that already
        /// exist, which OpenExisting has InitializeProject create empty just before. Every manager
        /// reads its own block from the shared reader and receives the same dependencies
        /// dictionary.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The study label goes into the conversion cache before anything is read, so readers
            // that run during conversion can look it up under KeyStudyName.
            projectConversion.AddConversionCacheItem(Study.KeyStudyName, this.GetProjectLabel());
            // The first line is the format version, which is 16 for files written by Save.
            var version = reader.ReadLineInt32();

            // A file older than the current format is converted on load only if the reader agrees.
            // Otherwise loading stops with ProjectConversionCanceledException before any field is
            // read.
            if (version < CurrentFileVersion)
            {
                // For example, a version 12 file asks the reader whether to convert, while version
                // 16 skips the question. A version above 16 also skips it and fails later in the
                // default case.
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            // The managers loaded below find the project through this key, so it has to be set
            // before the first Load call.
            dependencies["ILighthouseProject"] = this;

            // Each case reads the exact field sequence written by that file version, so no line
            // may be added, dropped or reordered in a case without breaking every project saved in
            // that version. Older cases read values that are no longer kept and discard them only
            // to advance the reader to the next field.
            switch (version)
            {
                //conversion from 14 is version.16
                case 16:
                    {
                        // Version 16 starts with the licensing mode stored as an int, which is the
                        // second value Save writes.
                        PreferredLicensingMode = (LicensingMode)reader.ReadLineInt32();
                        // The manager order here is the exact order Save writes, so a change on
                        // one side needs the same change on the other.
                        this.ListManager.Load(reader, projectConversion, dependencies);
                        this.AcaManager.Load(reader, projectConversion, dependencies);
                        this.CbcManager.Load(reader, projectConversion, dependencies);
                        this.CvaManager.Load(reader, projectConversion, dependencies);
                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.ServerSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);
                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        this.AcbcManager.Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.Load(reader, projectConversion, dependencies);
                        this.RunSurveyOptions.Load(reader, projectConversion, dependencies);
                        this.LanguageMapping.Load(reader, projectConversion, dependencies);
                        this.ExportManager.Load(reader, projectConversion, dependencies);
                        this.FilterManager.Load(reader, projectConversion, dependencies);

                        // Study notes are stored as a text block, which can span several lines,
                        // between FilterManager and PrintSettings.
                        StudyNotes = reader.ReadTextBlock();
                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);

                        this.RecodeManager.Load(reader, projectConversion, dependencies);
                        this.DataGeneratorSettings.Load(reader, projectConversion, dependencies);
                        // Versions 13 to 16 end with the ProjectId line. It is read as raw text
                        // and validated after the switch.
                        ProjectId = reader.ReadLine();
                        break;
                    }
                //conversion from 14 is version.15
                case 15:
                    {
                        // Version 15 differs from 16 only by two skipped blocks. These are the old
                        // run-survey fields after SurveyAccessManager and the old recode block
                        // after RecodeManager.
                        PreferredLicensingMode = (LicensingMode)reader.ReadLineInt32();
                        this.ListManager.Load(reader, projectConversion, dependencies);
                        this.AcaManager.Load(reader, projectConversion, dependencies);
                        this.CbcManager.Load(reader, projectConversion, dependencies);
                        this.CvaManager.Load(reader, projectConversion, dependencies);
                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.ServerSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);
                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        this.AcbcManager.Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.Load(reader, projectConversion, dependencies);

                        ReadRunSurveyOptionsForVersion14OrLater(reader);

                        this.RunSurveyOptions.Load(reader, projectConversion, dependencies);
                        this.LanguageMapping.Load(reader, projectConversion, dependencies);
                        this.ExportManager.Load(reader, projectConversion, dependencies);
                        this.FilterManager.Load(reader, projectConversion, dependencies);

                        StudyNotes = reader.ReadTextBlock();
                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);

                        this.RecodeManager.Load(reader, projectConversion, dependencies);

                        ManageRecodeCheckRadioValues(reader);

                        this.DataGeneratorSettings.Load(reader, projectConversion, dependencies);

                        ProjectId = reader.ReadLine();
                        break;
                    }
                //conversion from 13 is version.14
                case 14:
                    {
                        // Version 14 has the version 15 layout plus three legacy survey-access
                        // blocks read into SurveyAccessManager: merged fields, pass-in fields and
                        // the cookie-restart flag.
                        PreferredLicensingMode = (LicensingMode)reader.ReadLineInt32();
                        this.ListManager.Load(reader, projectConversion, dependencies);
                        this.AcaManager.Load(reader, projectConversion, dependencies);
                        this.CbcManager.Load(reader, projectConversion, dependencies);
                        this.CvaManager.Load(reader, projectConversion, dependencies);
                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.ServerSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);
                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        this.AcbcManager.Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.Load(reader, projectConversion, dependencies);

                        new LegacyMergedFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        new LegacyPassInFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.AllowCookieRestart = reader.ReadLineBoolean();

                        ReadRunSurveyOptionsForVersion14OrLater(reader);

                        this.RunSurveyOptions.Load(reader, projectConversion, dependencies);
                        this.LanguageMapping.Load(reader, projectConversion, dependencies);
                        this.ExportManager.Load(reader, projectConversion, dependencies);
                        this.FilterManager.Load(reader, projectConversion, dependencies);
                        StudyNotes = reader.ReadTextBlock();
                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);

                        this.RecodeManager.Load(reader, projectConversion, dependencies);

                        ManageRecodeCheckRadioValues(reader);

                        this.DataGeneratorSettings.Load(reader, projectConversion, dependencies);
                        ProjectId = reader.ReadLine();
                        break;
                    }

                //conversion from version.13 is version.12
                case 13:
                    {
                        // From version 13 down there is no licensing-mode line, so
                        // PreferredLicensingMode keeps whatever value it had before Load.
                        this.ListManager.Load(reader, projectConversion, dependencies);
                        this.AcaManager.Load(reader, projectConversion, dependencies);
                        this.CbcManager.Load(reader, projectConversion, dependencies);
                        this.CvaManager.Load(reader, projectConversion, dependencies);
                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.ServerSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);
                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        this.AcbcManager.Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.Load(reader, projectConversion, dependencies);

                        new LegacyMergedFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        new LegacyPassInFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.AllowCookieRestart = reader.ReadLineBoolean();

                        ReadRunSurveyOptionsForVersion14OrLater(reader);

                        this.RunSurveyOptions.Load(reader, projectConversion, dependencies);
                        this.LanguageMapping.Load(reader, projectConversion, dependencies);
                        this.ExportManager.Load(reader, projectConversion, dependencies);
                        this.FilterManager.Load(reader, projectConversion, dependencies);
                        StudyNotes = reader.ReadTextBlock();
                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);

                        this.RecodeManager.Load(reader, projectConversion, dependencies);

                        ManageRecodeCheckRadioValues(reader);
                        this.DataGeneratorSettings.Load(reader, projectConversion, dependencies);
                        ProjectId = reader.ReadLine();
                        break;
                    }

                //conversion from version.11 is version.12
                case 12:
                    {
                        // Version 12 matches 13 but has no ProjectId line. ProjectId therefore
                        // keeps the value it had before Load, such as the GUID set in the
                        // constructor, and the check after the switch leaves a valid GUID
                        // unchanged.
                        this.ListManager.Load(reader, projectConversion, dependencies);
                        this.AcaManager.Load(reader, projectConversion, dependencies);
                        this.CbcManager.Load(reader, projectConversion, dependencies);
                        this.CvaManager.Load(reader, projectConversion, dependencies);
                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.ServerSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);
                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        this.AcbcManager.Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.Load(reader, projectConversion, dependencies);

                        new LegacyMergedFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        new LegacyPassInFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.AllowCookieRestart = reader.ReadLineBoolean();

                        ReadRunSurveyOptionsForVersion14OrLater(reader);

                        this.RunSurveyOptions.Load(reader, projectConversion, dependencies);
                        this.LanguageMapping.Load(reader, projectConversion, dependencies);
                        this.ExportManager.Load(reader, projectConversion, dependencies);
                        this.FilterManager.Load(reader, projectConversion, dependencies);

                        StudyNotes = reader.ReadTextBlock();
                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);

                        this.RecodeManager.Load(reader, projectConversion, dependencies);

                        ManageRecodeCheckRadioValues(reader);
                        this.DataGeneratorSettings.Load(reader, projectConversion, dependencies);
                        break;
                    }

                case 11:
                    {
                        // Version 11 also stores legacy MaxDiff analysis models after the MaxDiff
                        // exercises, and an obsolete timer value after the cookie flag.
                        this.ListManager.Load(reader, projectConversion, dependencies);
                        this.AcaManager.Load(reader, projectConversion, dependencies);
                        this.CbcManager.Load(reader, projectConversion, dependencies);
                        this.CvaManager.Load(reader, projectConversion, dependencies);
                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.ServerSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);

                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        // The Analysis symbol table is refreshed before the legacy MaxDiff
                        // analysis models are read, presumably so those models can resolve
                        // variables from the exercises loaded just above.
                        this.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
                        new LegacyAnalysisModelReader(this, ExerciseType.MaxDiff).Load(reader, projectConversion, dependencies); //max diff read to manager.
                        this.AcbcManager.Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.Load(reader, projectConversion, dependencies);

                        new LegacyMergedFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        new LegacyPassInFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.AllowCookieRestart = reader.ReadLineBoolean();

                        //not loading since we obsoleted it.  Just read it past this point.
                        int timerOption = reader.ReadLineInt32();

                        ReadRunSurveyOptionsForVersion14OrLater(reader);
                        this.RunSurveyOptions.Load(reader, projectConversion, dependencies);

                        this.LanguageMapping.Load(reader, projectConversion, dependencies);
                        this.ExportManager.Load(reader, projectConversion, dependencies);
                        this.FilterManager.Load(reader, projectConversion, dependencies);

                        StudyNotes = reader.ReadTextBlock();
                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);

                        this.RecodeManager.Load(reader, projectConversion, dependencies);

                        ManageRecodeCheckRadioValues(reader);
                        this.DataGeneratorSettings.Load(reader, projectConversion, dependencies);

                        // Every version from 1 to 11 ends by checking for old CAPI package files
                        // that call for a note.
                        AddConversionNotesForCAPI();

                        break;
                    }

                case 10:
                    {
                        // Version 10 is 11 without DataGeneratorSettings, so those settings keep
                        // the defaults InitializeProject gave them.
                        this.ListManager.Load(reader, projectConversion, dependencies);
                        this.AcaManager.Load(reader, projectConversion, dependencies);
                        this.CbcManager.Load(reader, projectConversion, dependencies);
                        this.CvaManager.Load(reader, projectConversion, dependencies);
                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.ServerSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);
                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        this.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
                        new LegacyAnalysisModelReader(this, ExerciseType.MaxDiff).Load(reader, projectConversion, dependencies);
                        this.AcbcManager.Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.Load(reader, projectConversion, dependencies);

                        new LegacyMergedFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        new LegacyPassInFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.AllowCookieRestart = reader.ReadLineBoolean();
                        //not loading since we obsoleted it.  Just read it past this point.
                        int timerOption = reader.ReadLineInt32();

                        ReadRunSurveyOptionsForVersion14OrLater(reader);
                        this.RunSurveyOptions.Load(reader, projectConversion, dependencies);
                        this.LanguageMapping.Load(reader, projectConversion, dependencies);
                        this.ExportManager.Load(reader, projectConversion, dependencies);
                        this.FilterManager.Load(reader, projectConversion, dependencies);

                        StudyNotes = reader.ReadTextBlock();
                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);

                        this.RecodeManager.Load(reader, projectConversion, dependencies);

                        ManageRecodeCheckRadioValues(reader);
                        AddConversionNotesForCAPI();

                        break;
                    }
                case 9:
                    {
                        // Version 9 has no ServerSettings, FilterManager, recode or data generator
                        // blocks. The server fields come from
                        // ReadServerSettingsToForVersion10OrLater after the run-survey fields
                        // instead.
                        this.ListManager.Load(reader, projectConversion, dependencies);
                        this.AcaManager.Load(reader, projectConversion, dependencies);
                        this.CbcManager.Load(reader, projectConversion, dependencies);
                        this.CvaManager.Load(reader, projectConversion, dependencies);
                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);
                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        this.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
                        new LegacyAnalysisModelReader(this, ExerciseType.MaxDiff).Load(reader, projectConversion, dependencies);
                        this.AcbcManager.Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.Load(reader, projectConversion, dependencies);

                        new LegacyMergedFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        new LegacyPassInFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.AllowCookieRestart = reader.ReadLineBoolean();
                        //not loading since we obsoleted it.  Just read it past this point.
                        int timerOption = reader.ReadLineInt32();

                        ReadRunSurveyOptionsForVersion14OrLater(reader);
                        // Only version 9 uses this reader, and its sub-format value must be 1 or
                        // the load fails.
                        ReadServerSettingsToForVersion10OrLater(reader);
                        this.RunSurveyOptions.Load(reader, projectConversion, dependencies);
                        this.LanguageMapping.Load(reader, projectConversion, dependencies);
                        this.ExportManager.Load(reader, projectConversion, dependencies);

                        StudyNotes = reader.ReadTextBlock();

                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);

                        AddConversionNotesForCAPI();

                        break;
                    }
                case 8:
                    {
                        // Versions 1 to 8 have a subversion line right after the version.
                        int subversion = reader.ReadLineInt32();

                        this.ListManager.Load(reader, projectConversion, dependencies);

                        // Versions 8 and older refresh the Analysis symbol table right after the
                        // lists are loaded, ahead of the legacy analysis-model readers that
                        // follow.
                        this.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
                        // In versions 4 to 8, the subversion number picks which single legacy
                        // exercise block follows: 1 for ACA plus its model, 2 for CBC, and 3 for
                        // CVA plus its model. Versions 1 to 5 also use subversion 1 and 2 to
                        // include an attribute block.
                        if (subversion == 1)
                        {
                            this.AcaManager.Load(reader, projectConversion, dependencies);
                            new LegacyAnalysisModelReader(this, ExerciseType.Aca).Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 1 || subversion == 2 || subversion == 3)
                        {
                            // The attribute block is read into a throwaway AttributeManager only
                            // to move the reader past it; nothing from it is kept.
                            new AttributeManager().Load(reader, projectConversion, dependencies);
                        }

                        // For example, subversion 2 reads the attribute block and then CbcManager,
                        // so AcaManager and CvaManager stay empty.
                        if (subversion == 2)
                        {
                            this.CbcManager.Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 3)
                        {
                            this.CvaManager.Load(reader, projectConversion, dependencies);
                            new LegacyAnalysisModelReader(this, ExerciseType.Cva).Load(reader, projectConversion, dependencies);
                        }
                        // After the subversion-dependent blocks, the rest of version 8 is the same
                        // for every subversion.
                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);
                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        new LegacyAnalysisModelReader(this, ExerciseType.MaxDiff).Load(reader, projectConversion, dependencies);
                        this.AcbcManager.Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.Load(reader, projectConversion, dependencies);

                        new LegacyMergedFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        new LegacyPassInFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.AllowCookieRestart = reader.ReadLineBoolean();

                        // This reader saves a new global self-hosted account each time it runs.
                        // Opening the same version 1 to 8 file twice therefore adds two converted
                        // accounts.
                        ReadServerSettingsVersion8ToVersion9(reader);

                        // These four values are read only to move past them, and none of them is
                        // kept.
                        string surveyURL = reader.ReadLine();
                        string previewSurveyURL = reader.ReadLine();
                        string debugSurveyURL = reader.ReadLine();
                        bool runSurveysLocally = reader.ReadLineInt32() == 1;
                        this.ExportManager.Load(reader, projectConversion, dependencies);
                        StudyNotes = reader.ReadTextBlock();
                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);
                        AddConversionNotesForCAPI();

                        break;
                    }
                case 7:
                    {
                        // Version 7 matches 8 but also carries ACBC analysis models after the ACBC
                        // exercises.
                        int subversion = reader.ReadLineInt32();

                        this.ListManager.Load(reader, projectConversion, dependencies);

                        this.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);

                        if (subversion == 1)
                        {
                            this.AcaManager.Load(reader, projectConversion, dependencies);
                            new LegacyAnalysisModelReader(this, ExerciseType.Aca).Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 1 || subversion == 2 || subversion == 3)
                        {
                            new AttributeManager().Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 2)
                        {
                            this.CbcManager.Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 3)
                        {
                            this.CvaManager.Load(reader, projectConversion, dependencies);
                            new LegacyAnalysisModelReader(this, ExerciseType.Cva).Load(reader, projectConversion, dependencies);
                        }
                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);

                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        new LegacyAnalysisModelReader(this, ExerciseType.MaxDiff).Load(reader, projectConversion, dependencies);

                        this.AcbcManager.Load(reader, projectConversion, dependencies);
                        var acbcModelReader = new LegacyAnalysisModelReader(this, ExerciseType.Acbc);
                        acbcModelReader.Load(reader, projectConversion, dependencies);
                        // The ACBC analysis models are read but not carried over. The note is
                        // added only when at least one of them existed.
                        if (acbcModelReader.Count > 0)
                        {
                            // The note goes to the _projectConversion field, not to the
                            // projectConversion parameter.
                            _projectConversion.AddConversionNote("The analysis settings for ACBC Exercises have been reset.  We are sorry for the inconvenience.  Please review the new settings carefully during ACBC Analysis and Cho Export.");
                        }

                        this.SurveyAccessManager.Load(reader, projectConversion, dependencies);

                        new LegacyMergedFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        new LegacyPassInFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.AllowCookieRestart = reader.ReadLineBoolean();

                        ReadServerSettingsVersion8ToVersion9(reader);

                        string surveyURL = reader.ReadLine();
                        string previewSurveyURL = reader.ReadLine();
                        string debugSurveyURL = reader.ReadLine();
                        bool runSurveysLocally = reader.ReadLineInt32() == 1;
                        this.ExportManager.Load(reader, projectConversion, dependencies);
                        StudyNotes = reader.ReadTextBlock();

                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);
                        AddConversionNotesForCAPI();

                        break;
                    }
                case 6:
                    {
                        // Version 6 matches 7 without the ACBC exercises and their models, so
                        // AcbcManager stays empty.
                        int subversion = reader.ReadLineInt32();

                        this.ListManager.Load(reader, projectConversion, dependencies);

                        this.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
                        if (subversion == 1)
                        {
                            this.AcaManager.Load(reader, projectConversion, dependencies);
                            new LegacyAnalysisModelReader(this, ExerciseType.Aca).Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 1 || subversion == 2 || subversion == 3)
                        {
                            new AttributeManager().Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 2)
                        {
                            this.CbcManager.Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 3)
                        {
                            this.CvaManager.Load(reader, projectConversion, dependencies);
                            new LegacyAnalysisModelReader(this, ExerciseType.Cva).Load(reader, projectConversion, dependencies);
                        }

                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);

                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        new LegacyAnalysisModelReader(this, ExerciseType.MaxDiff).Load(reader, projectConversion, dependencies);

                        this.SurveyAccessManager.Load(reader, projectConversion, dependencies);

                        new LegacyMergedFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        new LegacyPassInFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.AllowCookieRestart = reader.ReadLineBoolean();

                        ReadServerSettingsVersion8ToVersion9(reader);

                        string surveyURL = reader.ReadLine();
                        string previewSurveyURL = reader.ReadLine();
                        string debugSurveyURL = reader.ReadLine();
                        bool runSurveysLocally = reader.ReadLineInt32() == 1;
                        this.ExportManager.Load(reader, projectConversion, dependencies);

                        StudyNotes = reader.ReadTextBlock();

                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);
                        AddConversionNotesForCAPI();

                        break;
                    }
                case 5:
                    {
                        // Version 5 has no CVA block. Subversion 3 reads none of the optional
                        // blocks, and the attribute block appears only for subversions 1 and 2.
                        int subversion = reader.ReadLineInt32();
                        this.ListManager.Load(reader, projectConversion, dependencies);

                        this.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
                        if (subversion == 1)
                        {
                            this.AcaManager.Load(reader, projectConversion, dependencies);
                            new LegacyAnalysisModelReader(this, ExerciseType.Aca).Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 1 || subversion == 2)
                        {
                            new AttributeManager().Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 2)
                        {
                            this.CbcManager.Load(reader, projectConversion, dependencies);
                        }

                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);

                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        new LegacyAnalysisModelReader(this, ExerciseType.MaxDiff).Load(reader, projectConversion, dependencies);

                        this.SurveyAccessManager.Load(reader, projectConversion, dependencies);

                        new LegacyMergedFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        new LegacyPassInFieldManagerReader(this.SurveyAccessManager).Load(reader, projectConversion, dependencies);
                        this.SurveyAccessManager.AllowCookieRestart = reader.ReadLineBoolean();

                        ReadServerSettingsVersion8ToVersion9(reader);

                        string surveyURL = reader.ReadLine();
                        string previewSurveyURL = reader.ReadLine();
                        string debugSurveyURL = reader.ReadLine();
                        bool runSurveysLocally = reader.ReadLineInt32() == 1;
                        this.ExportManager.Load(reader, projectConversion, dependencies);

                        StudyNotes = reader.ReadTextBlock();

                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);
                        AddConversionNotesForCAPI();

                        break;
                    }

                case 4:
                    {
                        // Versions 1 to 4 have an encoding line after the subversion, which is
                        // read and ignored.
                        int subversion = reader.ReadLineInt32();
                        int encoding = reader.ReadLineInt32();
                        this.ListManager.Load(reader, projectConversion, dependencies);

                        this.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
                        if (subversion == 1)
                        {
                            this.AcaManager.Load(reader, projectConversion, dependencies);
                            new LegacyAnalysisModelReader(this, ExerciseType.Aca).Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 1 || subversion == 2)
                        {
                            new AttributeManager().Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 2)
                        {
                            this.CbcManager.Load(reader, projectConversion, dependencies);
                        }

                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        // In versions 2 to 4, a single quota question follows the questions. It is
                        // read into a throwaway QuotaQuestion and dropped.
                        this.QuestionManager.Load(reader, projectConversion, dependencies);

                        ((IPersistProjectData)new QuotaQuestion()).Load(reader, projectConversion, dependencies);

                        // Version 4 has no ACBC or survey-access blocks, so those managers keep
                        // their empty state.
                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        new LegacyAnalysisModelReader(this, ExerciseType.MaxDiff).Load(reader, projectConversion, dependencies);

                        ReadServerSettingsVersion8ToVersion9(reader);

                        string surveyURL = reader.ReadLine();
                        string previewSurveyURL = reader.ReadLine();
                        string debugSurveyURL = reader.ReadLine();
                        // Versions 1 to 4 store the local-run flag as a boolean followed by two
                        // more values. Versions 5 to 8 store it as an int compared with 1.
                        bool runSurveysLocally = reader.ReadLineBoolean();
                        bool runSurveysWithTest = reader.ReadLineBoolean();
                        int maxRowsForCGILog = reader.ReadLineInt32();
                        this.ExportManager.Load(reader, projectConversion, dependencies);

                        StudyNotes = reader.ReadTextBlock();

                        this.PrintSettings.Load(reader, projectConversion, dependencies);

                        _settingsPS.Load(reader, projectConversion, dependencies);
                        _settingsHtmlPS.Load(reader, projectConversion, dependencies);
                        _studyNotesPS.Load(reader, projectConversion, dependencies);
                        AddConversionNotesForCAPI();

                        break;
                    }

                case 3:
                    {
                        // Version 3 is 4 without the ACA analysis models, study notes and print
                        // settings, so those keep their initial values.
                        int subversion = reader.ReadLineInt32();
                        int encoding = reader.ReadLineInt32();
                        this.ListManager.Load(reader, projectConversion, dependencies);

                        this.CalvaVelManager.RefreshCache(SymbolTableType.DataManager);
                        if (subversion == 1)
                        {
                            this.AcaManager.Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 1 || subversion == 2)
                        {
                            new AttributeManager().Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 2)
                        {
                            this.CbcManager.Load(reader, projectConversion, dependencies);
                        }

                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);

                        ((IPersistProjectData)new QuotaQuestion()).Load(reader, projectConversion, dependencies);

                        this.MaxDiffManager.Load(reader, projectConversion, dependencies);
                        new LegacyAnalysisModelReader(this, ExerciseType.MaxDiff).Load(reader, projectConversion, dependencies);

                        ReadServerSettingsVersion8ToVersion9(reader);

                        string surveyURL = reader.ReadLine();
                        string previewSurveyURL = reader.ReadLine();
                        string debugSurveyURL = reader.ReadLine();
                        bool runSurveysLocally = reader.ReadLineBoolean();
                        bool runSurveysWithTest = reader.ReadLineBoolean();
                        int maxRowsForCGILog = reader.ReadLineInt32();
                        this.ExportManager.Load(reader, projectConversion, dependencies);
                        AddConversionNotesForCAPI();

                        break;
                    }
                case 2:
                    {
                        // Version 2 is 3 without the symbol-table refresh and the MaxDiff blocks.
                        int subversion = reader.ReadLineInt32();
                        int encoding = reader.ReadLineInt32();
                        this.ListManager.Load(reader, projectConversion, dependencies);

                        if (subversion == 1)
                        {
                            this.AcaManager.Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 1 || subversion == 2)
                        {
                            new AttributeManager().Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 2)
                        {
                            this.CbcManager.Load(reader, projectConversion, dependencies);
                        }

                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);

                        ((IPersistProjectData)new QuotaQuestion()).Load(reader, projectConversion, dependencies);

                        ReadServerSettingsVersion8ToVersion9(reader);

                        string surveyURL = reader.ReadLine();
                        string previewSurveyURL = reader.ReadLine();
                        string debugSurveyURL = reader.ReadLine();
                        bool runSurveysLocally = reader.ReadLineBoolean();
                        bool runSurveysWithTest = reader.ReadLineBoolean();
                        int maxRowsForCGILog = reader.ReadLineInt32();
                        this.ExportManager.Load(reader, projectConversion, dependencies);
                        AddConversionNotesForCAPI();

                        break;
                    }

                case 1:
                    {
                        // Version 1 is 2 without the quota question.
                        int subversion = reader.ReadLineInt32();
                        int encoding = reader.ReadLineInt32();

                        this.ListManager.Load(reader, projectConversion, dependencies);

                        if (subversion == 1)
                        {
                            this.AcaManager.Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 1 || subversion == 2)
                        {
                            new AttributeManager().Load(reader, projectConversion, dependencies);
                        }

                        if (subversion == 2)
                        {
                            this.CbcManager.Load(reader, projectConversion, dependencies);
                        }

                        this.FormatSettings.Load(reader, projectConversion, dependencies);
                        this.QuestionManager.Load(reader, projectConversion, dependencies);

                        ReadServerSettingsVersion8ToVersion9(reader);

                        string surveyURL = reader.ReadLine();
                        string previewSurveyURL = reader.ReadLine();
                        string debugSurveyURL = reader.ReadLine();
                        bool runSurveysLocally = reader.ReadLineBoolean();
                        bool runSurveysWithTest = reader.ReadLineBoolean();
                        int maxRowsForCGILog = reader.ReadLineInt32();

                        this.ExportManager.Load(reader, projectConversion, dependencies);
                        AddConversionNotesForCAPI();

                        break;
                    }
                // Any version outside 1 to 16 throws here. A value of 0 or below counts as older
                // than 16, so the reader is asked to convert first and only a yes reaches this
                // throw.
                default: throw new BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.InvalidFileVersionException(reader.Line);
            }

            // Versions 11 and older carry no ProjectId line, so ProjectId keeps whatever value it
            // had before Load. A blank value gets a fresh random GUID, while any non-GUID text is
            // turned into a stable ID so the same file yields the same ID on every open.
            if (string.IsNullOrWhiteSpace(ProjectId))
            {
                ProjectId = System.Guid.NewGuid().ToString("N");
            }
            else if (!System.Guid.TryParse(ProjectId, out _))
            {
                // A ProjectId that is not a GUID is a legacy token.
                // Derive a deterministic GUID from it so repeated opens of the
                // same project yield the same ID.
                ProjectId = ProjectIdFromLegacyToken(ProjectId);
            }
        }

        /// <summary>
        /// Reads, and mostly discards, the run-survey fields of older formats. The optional boolean
        /// is present only when the leading flag is 1. Only the admin module URL is kept.
        /// </summary>
        private void ReadRunSurveyOptionsForVersion14OrLater(TextStreamReader reader)
        {
            // For example, the values 1, true, false, URL take four reads, while 0, false, URL
            // take three.
            if (reader.ReadLineInt32() == 1)
            {
                reader.ReadLineBoolean();
            }
            reader.ReadLineBoolean();
            // In versions 10 to 15 this runs after ServerSettings.Load, so the URL read here
            // replaces the one that was loaded.
            this.ServerSettings.AdminModuleURL = reader.ReadLine();
        }

        /// <summary>
        /// Only sub-format 1 of this block is recognised; anything else is treated as an invalid
        /// file version.
        /// </summary>
        private void ReadServerSettingsToForVersion10OrLater(TextStreamReader reader)
        {
            if (reader.ReadLineInt32() != 1)
            {
                throw new BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.InvalidFileVersionException(reader.Line);
            }
            // Sub-format 1 stores the selected account before the remote study path.
            var selectedAccount = reader.ReadLine();
            var remoteStudyPath = reader.ReadLine();

            // The remote path goes into both the self-host and the BRASATEC host settings, and the
            // selected account only into the self-host one.
            this.ServerSettings.SelfHostRemoteStudyPath = remoteStudyPath;
            this.ServerSettings.SelfHostSelectedAccount = selectedAccount;
            this.ServerSettings.BrasatecHostRemoteStudyPath = remoteStudyPath;
        }

        /// <summary>
        /// Converts the old per-study server fields into a global self-hosted account and saves it
        /// right away, so the user's account list changes as a side effect of opening an old
        /// project. The name is the first free "ConvertedAccountN", with N counting up from 1. For
        /// example, if ConvertedAccount1 already exists, the new account becomes ConvertedAccount2.
        /// </summary>
        private void ReadServerSettingsVersion8ToVersion9(TextStreamReader reader)
        {
            // The global account list is loaded before appending, so existing names can be
            // avoided.
            var accounts = new SelfHostedSurveyConnectionInfoList((IEnumerable<SelfHostedSurveyConnectionInfo>?)null);
            accounts.Load();

            var account = new SelfHostedSurveyConnectionInfo()
            {
                AdminPath = reader.ReadLine(),
                CgiBinPath = reader.ReadLine()
            };
            // Two of the five old server lines are unused and are read only to skip them.
            reader.ReadLine();
            account.GraphicsPath = reader.ReadLine();
            reader.ReadLine();

            var accountNames = new HashSet<string>(accounts.Select(x => x.Name));
            var index = 1;
            // HashSet.Add returns false for a taken name, so the loop stops at the first free
            // index, and that name is reserved in the set at the same moment.
            while (!accountNames.Add("ConvertedAccount" + index))
            {
                index++;
            }
            account.Name = "ConvertedAccount" + index;
            accounts.Add(account);
            // The account list is saved while Load is still running, so the new account stays even
            // if reading fails later.
            accounts.Save();
        }

        /// <summary>
        /// Skips an old recode block without keeping any of it. The layout is a leading integer,
        /// then a count of records. Each record holds an integer, three strings, a boolean, then a
        /// counted list of integer/double pairs.
        /// </summary>
        private void ManageRecodeCheckRadioValues(TextStreamReader reader)
        {
            reader.ReadLineInt32();
            var recodeCount = reader.ReadLineInt32();
            // For example, a count of 2 whose records have value counts 3 and 0 takes 1 + 1 + (6 +
            // 6) + 6 = 20 reads.
            for (var i = 0; i < recodeCount; i++)
            {
                reader.ReadLineInt32();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLineBoolean();
                var valueCount = reader.ReadLineInt32();
                for (var j = 0; j < valueCount; j++)
                {
                    reader.ReadLineInt32();
                    reader.ReadLineDouble();
                }
            }
        }

        /// <summary>
        /// A note is added only if the CAPI folder holds a file whose name starts with
        /// "&lt;label&gt;_" and ends with ".capi", compared without regard to case.
        /// </summary>
        private void AddConversionNotesForCAPI()
        {
            // For example, label "Demo" matches "demo_field1.CAPI" but not "Demo.capi", because
            // the underscore is required.
            var capiFolder = Path.Combine(this.GetProjectFolder(false), "CAPI Package Files");
            if (Alphaleonis.Win32.Filesystem.Directory.Exists(capiFolder)
                && new Alphaleonis.Win32.Filesystem.DirectoryInfo(capiFolder).GetFiles().Any(x =>
                    x.Name.StartsWith(this.GetProjectLabel() + "_", StringComparison.OrdinalIgnoreCase)
                    && x.Name.EndsWith(".capi", StringComparison.OrdinalIgnoreCase)))
            {
                _projectConversion.AddConversionNote("<b>CAPI has been upgraded!</b> Individual CAPI packages are no longer created, and devices sync surveys and data automatically to a central location. Please see the Help documentation for full details. Note that you may still accumulate data from previous CAPI projects under the menu item Field | Get Data, but <b>if you need to create additional CAPI packages for projects currently in the field, you will need to do that in the version of BRASATEC Web that the study was authored in.</b>");
            }
        }

        /// <summary>
        /// The write order here must match the case for CurrentFileVersion in Load line for line.
        /// Any change to this sequence needs a version bump and a new case in Load, or files saved
        /// before the change can no longer be read.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The current version is always written, so a file converted on open is saved in the
            // current format.
            writer.WriteLine(CurrentFileVersion.ToString());
            // This writes the license manager's current mode, not PreferredLicensingMode.
            writer.WriteLine((int)LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode);

            this.ListManager.Save(writer, dependencies);
            this.AcaManager.Save(writer, dependencies);
            this.CbcManager.Save(writer, dependencies);
            this.CvaManager.Save(writer, dependencies);
            this.FormatSettings.Save(writer, dependencies);
            this.ServerSettings.Save(writer, dependencies);
            this.QuestionManager.Save(writer, dependencies);
            this.MaxDiffManager.Save(writer, dependencies);
            this.AcbcManager.Save(writer, dependencies);
            this.SurveyAccessManager.Save(writer, dependencies);
            this.RunSurveyOptions.Save(writer, dependencies);
            this.LanguageMapping.Save(writer, dependencies);
            this.ExportManager.Save(writer, dependencies);
            this.FilterManager.Save(writer, dependencies);

            writer.WriteTextBlock(this.StudyNotes);

            this.PrintSettings.Save(writer, dependencies);

            _settingsPS.Save(writer, dependencies);
            _settingsHtmlPS.Save(writer, dependencies);
            _studyNotesPS.Save(writer, dependencies);

            this.RecodeManager.Save(writer, dependencies);

            this.DataGeneratorSettings.Save(writer, dependencies);
            // ProjectId goes last, matching the final read in the version 16 case of Load.
            writer.WriteLine(ProjectId);
        }

        /// <summary>
        /// Builds the top-level print tree nodes for the chosen method. Only the Text method adds
        /// the Settings folder, with its Include HTML Tags child, and the Study Notes node ahead of
        /// the managers' nodes. The manager order here is the order SetTreeViewNodes takes them in.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            var colNodes = new List<CheckTreeViewNode>();

            if (enumMethod.Equals(PrintSurveyMethod.Text))
            {
                //add survey settings folder
                var topSettingFolderNode = _settingsPS.GetCheckTreeViewNode();
                topSettingFolderNode.Name = "Settings";
                // The Settings folder node is shown without a checkbox.
                topSettingFolderNode.CheckBox = false;
                colNodes.Add(topSettingFolderNode);

                var htmlTagNode = _settingsHtmlPS.GetCheckTreeViewNode();
                htmlTagNode.Name = "Include HTML Tags";
                topSettingFolderNode.Children.Add(htmlTagNode);

                var studyNotesNode = _studyNotesPS.GetCheckTreeViewNode();
                studyNotesNode.Name = "Study Notes";
                colNodes.Add(studyNotesNode);
            }

            colNodes.AddRange(this.QuestionManager.GetTreeViewNodes(enumMethod));
            colNodes.AddRange(this.ListManager.GetTreeViewNodes(enumMethod));
            colNodes.AddRange(this.FormatSettings.GetTreeViewNodes(enumMethod));
            colNodes.AddRange(this.AcaManager.GetTreeViewNodes(enumMethod));
            colNodes.AddRange(this.AcbcManager.GetTreeViewNodes(enumMethod));
            colNodes.AddRange(this.CbcManager.GetTreeViewNodes(enumMethod));
            colNodes.AddRange(this.CvaManager.GetTreeViewNodes(enumMethod));
            colNodes.AddRange(this.MaxDiffManager.GetTreeViewNodes(enumMethod));
            colNodes.AddRange(this.SurveyAccessManager.GetTreeViewNodes(enumMethod));
            return colNodes;
        }

        /// <summary>
        /// Reads the user's choices back from the tree and reports whether any setting changed. The
        /// list is consumed as nodes are read and removed, so it must be the list GetTreeViewNodes
        /// built for the same method, in the same order.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            var fIsModified = false;

            // This has to take nodes in the same order GetTreeViewNodes built them. Settings and
            // Study Notes come off the front first, and the Html node is the first child of
            // Settings. Each manager then takes its own nodes off the same list in turn.
            if (enumMethod.Equals(PrintSurveyMethod.Text))
            {
                //add survey settings folder
                var topSettingFolderNode = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);
                // Using |= still calls every setter after one reports a change, so all choices are
                // applied.
                fIsModified |= _settingsPS.SetCheckTreeViewNode(topSettingFolderNode);

                // The Html node is also removed from the Settings folder's children.
                var htmlTagNode = topSettingFolderNode.Children[0];
                topSettingFolderNode.Children.RemoveAt(0);
                fIsModified |= _settingsHtmlPS.SetCheckTreeViewNode(htmlTagNode);

                var studyNotesNode = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);
                fIsModified |= _studyNotesPS.SetCheckTreeViewNode(studyNotesNode);
            }

            fIsModified |= this.QuestionManager.SetTreeViewNodes(colTreeViewNodes, enumMethod);
            fIsModified |= this.ListManager.SetTreeViewNodes(colTreeViewNodes, enumMethod);
            fIsModified |= this.FormatSettings.SetTreeViewNodes(colTreeViewNodes, enumMethod);
            fIsModified |= this.AcaManager.SetTreeViewNodes(colTreeViewNodes, enumMethod);
            fIsModified |= this.AcbcManager.SetTreeViewNodes(colTreeViewNodes, enumMethod);
            fIsModified |= this.CbcManager.SetTreeViewNodes(colTreeViewNodes, enumMethod);
            fIsModified |= this.CvaManager.SetTreeViewNodes(colTreeViewNodes, enumMethod);
            fIsModified |= this.MaxDiffManager.SetTreeViewNodes(colTreeViewNodes, enumMethod);
            fIsModified |= this.SurveyAccessManager.SetTreeViewNodes(colTreeViewNodes, enumMethod);
            return fIsModified;
        }

        /// <summary>
        /// Prints the study into oFile: the study notes first, then each manager in the same order
        /// as the print tree. bForce prints the study notes whatever their checkbox says, and the
        /// same flag is passed to every manager.
        /// </summary>
        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref Hashtable? dictSettings)
        {
            // A null dictionary is replaced, and because the parameter is ref, the new one is
            // handed back to the caller.
            if (dictSettings == null)
            {
                dictSettings = new Hashtable();
            }

            if (!dependencies.ContainsKey("ILighthouseProject"))
            {
                // An ILighthouseProject entry already in dependencies is kept, not overwritten.
                dependencies["ILighthouseProject"] = this;
            }

            //add settings
            oFile.RemoveHtml = !_settingsHtmlPS.Checked;

            if (_studyNotesPS.Checked || bForce)
            {
                oFile.Header1("Study Notes");
                oFile.WriteText(this.StudyNotes);
            }

            // The list manager is exposed through dictSettings only while the managers print, then
            // removed again. Add throws if the key is already there.
            dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.ListManagerKey, this.ListManager);

            this.QuestionManager.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
            this.ListManager.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
            this.FormatSettings.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
            this.AcaManager.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
            this.AcbcManager.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
            this.CbcManager.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
            this.CvaManager.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
            this.MaxDiffManager.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
            this.SurveyAccessManager.PrintToFile(oFile, dependencies, bForce, ref dictSettings);
            // Removing the key lets the same dictSettings be passed to PrintToFile again without
            // Add throwing.
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.ListManagerKey);
        }

        /// <summary>
        /// Sends a message to the list, name, question and exercise managers in a fixed order. It
        /// returns the first failed response, or a new MessageEventResponse when every listener
        /// succeeds.
        /// </summary>
        public BRASATEC.Shared.MessageEvents.MessageEventResponse BroadcastMessage(
            IMessageEvent messageEvent,
            IDictionary<string, object>? dependencies = null)
        {
            // The authoring symbols are refreshed before listeners run, so they see the updated
            // question and exercise names.
            if (messageEvent is QuestionAddedEvent ||
                messageEvent is QuestionsDeletedEvent ||
                messageEvent is ExerciseDeletedEvent)
            {
                CalvaVelManager.RefreshCache(SymbolTableType.Authoring);
            }

            // Settings objects such as SurveyAccessManager and FormatSettings are not in this list
            // and never receive these messages.
            IMessageEventListener[] colListenerObjects =
            {
                this.ListManager,
                this.NameManager,
                this.QuestionManager,
                this.AcaManager,
                this.AcbcManager,
                this.CbcManager,
                this.CvaManager,
                this.MaxDiffManager
            };

            if (dependencies == null)
            {
                // The default dependencies hold only this study, under ILighthouseProject.
                dependencies = new Dictionary<string, object>() { { "ILighthouseProject", this } };
            }

            // Stops at the first listener that reports failure and returns its response; any later
            // listeners are not called.
            foreach (var listener in colListenerObjects)
            {
                var result = listener.ProcessMessage(messageEvent, dependencies);
                if (!result.Success)
                    return result;
            }
            return new MessageEventResponse();
        }

        /// <summary>
        /// Populates the specified symbol table with this study's variables.
        /// </summary>
        /// <param name="symbolTableType">Type of the symbol table.</param>
        /// <param name="symbolTable">The symbol table.</param>
        /// <exception cref="System.NotSupportedException">Support more symbol table types.</exception>
        public void PopulateSymbolTable(
            SymbolTableType symbolTableType,
            Shared.CalvaVel.Abstractions.ICalvaVelSymbolTable symbolTable)
        {
            try
            {
                UIServices.SetBusyState();
                // Constants and variables are cleared before filling and again on any error, so
                // the table is never left half-populated.
                symbolTable.ClearConstantsAndVariables();

                switch (symbolTableType)
                {
                    case SymbolTableType.Authoring:
                        // Authoring tables get functions, then variables and constants from this
                        // study, and the shared authoring language resource is then refreshed from
                        // the filled table.
                        symbolTable.FunctionSymbolTable.AddAuthoringFunctions();
                        symbolTable.AddAuthoringVariables(this);
                        symbolTable.AddAuthoringConstants(this);

                        // Refresh DynamicLanguageResource
                        DynamicLanguageResources.AuthoringVariables.RefreshVariables(symbolTable);
                        break;
                    case SymbolTableType.DataManager:
                        symbolTable.FunctionSymbolTable.AddDataManagerFunctions();

                        // Analysis variables are added only while the database connection is open;
                        // otherwise only the functions are registered.
                        if (DataManager?.IsOpen ?? false)
                        {
                            var analysisVariables = DataManager.GetScriptVariables();
                            symbolTable.AddAnalysisVariables(analysisVariables);
                        }
                        break;
                    case SymbolTableType.DataGenerator:
                        // The DataGenerator table holds only the questions the generator supports,
                        // plus the survey-access respondent identifiers, merged fields and link
                        // variables.
                        symbolTable.FunctionSymbolTable.AddDataGeneratorFunctions();
                        symbolTable.AddQuestionVariables(
                            q => q.QuestionType.IsDataGeneratorQuestion(),
                            this);
                        symbolTable.AddRespondentIdentifiers(this.SurveyAccessManager.RespondentIdentifiers);
                        symbolTable.AddMergedFields(this.SurveyAccessManager.MergedFields);
                        symbolTable.AddLinkVariables(this.SurveyAccessManager.LinkVariables);
                        break;
                    default:
                        // Any other table type throws after the table was cleared, and the catch
                        // clears it again and rethrows.
                        throw new NotSupportedException("Support more symbol table types.");
                }
            }
            catch
            {
                symbolTable.ClearConstantsAndVariables();
                throw;
            }
        }
        #endregion

        /// <summary>
        /// This class implements in itself the visitor pattern to traverse the study graph.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // Children are yielded one at a time in a fixed order. NameManager, ServerSettings,
            // LanguageMapping, RunSurveyOptions and PrintSettings are not yielded, and after Close
            // most of these entries are null.
            yield return ListManager;
            yield return FormatSettings;
            yield return QuestionManager;
            yield return AcaManager;
            yield return AcbcManager;
            yield return CbcManager;
            yield return CvaManager;
            yield return MaxDiffManager;
            yield return SurveyAccessManager;
            yield return DataGeneratorSettings;
            yield return ExportManager;
            yield return RecodeManager;
            yield return FilterManager;
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // Only the visitor is called with this study, and AcceptVisitor does not walk the
            // children itself.
            visitor.Visit(this);
        }

        /// <summary>
        /// Switches this study into preview mode and alters its settings, so it must be a clone.
        /// The check against the original path enforces that.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            if (dependencies == null)
            {
                // A null dictionary is replaced only locally, so a caller passing null gets
                // nothing back.
                dependencies = new Dictionary<string, object>();
            }

            // Prevent acting on project for reports or testing
            if (this.ProjectFilePath == this.OriginalProjectFilePath)
            {
                // A fresh Clone passes because its ProjectFilePath lies in the temp folder. The
                // main study fails, because InitializeProject and RenameStudy keep both of its
                // paths equal.
                throw new Exception("This method must be performed on a clone.");
            }

            dependencies["ILighthouseProject"] = this;
            // QuestionManager is also offered under its own key to the managers prepared below.
            dependencies["QuestionManager"] = this.QuestionManager;

            // StudyMode switches to Preview before any manager is prepared.
            this.StudyMode = ProjectMode.Preview;
            this.FormatSettings.PrepareForPreview(dependencies);
            this.SurveyAccessManager.PrepareForPreview(dependencies);
            this.QuestionManager.PrepareForPreview(dependencies);
            this.AcaManager.PrepareForPreview(dependencies);
            this.AcbcManager.PrepareForPreview(dependencies);
            this.CbcManager.PrepareForPreview(dependencies);
            this.CvaManager.PrepareForPreview(dependencies);
            this.MaxDiffManager.PrepareForPreview(dependencies);
            this.ListManager.PrepareForPreview(dependencies);
        }

        /// <summary>
        /// A clone of this study prepared for preview: its own copies of the managers, data and
        /// files in a temporary folder, sharing this study's script manager.
        /// </summary>
        public Study GetPreviewClone()
        {
            var clone = (Study)this.Clone();
            // The clone's own CalvaVelManager from its constructor is replaced by this study's, so
            // the preview clone and this study share one instance.
            clone.CalvaVelManager = this.CalvaVelManager;
            // Null is passed, and PrepareForPreview builds its own dictionary.
            clone.PrepareForPreview(null);
            return clone;
        }

        /// <summary>
        /// The exercise of that name, of whatever type.
        /// </summary>
        public IExercise GetExerciseByName(string exerciseName)
        {
            return ProjectExtensions.GetExerciseByName(this, exerciseName);
        }

        /// <summary>
        /// The preview clone, made off the calling thread. The callers' clones are all detached
        /// (bReflectPushesToSource false): nothing done on the clone reaches this study.
        /// </summary>
        public Task<Study> GetPreviewCloneAsync(bool bReflectPushesToSource)
        {
            // Exceptions from Clone or PrepareForPreview surface when the returned task is
            // awaited.
            return Task.Run(() => GetPreviewClone());
        }

        Task<ILighthouseProject> ILighthouseProject.GetPreviewCloneAsync()
        {
            // This returns the same preview clone, typed as ILighthouseProject for the interface.
            return Task.Run<ILighthouseProject>(() => GetPreviewClone());
        }

        /// <summary>
        /// Null until Register runs. UpdateFromClone checks it to decide whether to unregister and
        /// register again around the manager swap.
        /// </summary>
        private string _listenerId;

        /// <summary>
        /// Registers the study and its managers with the program's event manager, where forms
        /// look them up by name and the managers receive its messages.
        /// </summary>
        public void Register()
        {
            // _listenerId is passed by ref so EventListenerMessages can set the id that Unregister
            // later passes back.
            EventListenerMessages.Register(this, GlobalVariablesSingleton.EventManager, ref _listenerId);
            this.NameManager.Register();
            this.ListManager.Register();
            this.QuestionManager.Register();
            this.AcaManager.Register();
            this.AcbcManager.Register();
            this.CbcManager.Register();
            this.CvaManager.Register();
            this.MaxDiffManager.Register();
        }

        /// <summary>
        /// Mirrors Register in the same order. The managers must still be the registered instances,
        /// which is why UpdateFromClone calls this before swapping them.
        /// </summary>
        public void Unregister()
        {
            EventListenerMessages.Unregister(GlobalVariablesSingleton.EventManager, ref _listenerId);
            this.NameManager.Unregister();
            this.ListManager.Unregister();
            this.QuestionManager.Unregister();
            this.AcaManager.Unregister();
            this.AcbcManager.Unregister();
            this.CbcManager.Unregister();
            this.CvaManager.Unregister();
            this.MaxDiffManager.Unregister();
        }

        /// <summary>
        /// The event manager's messages are for the managers, registered on their own; the study
        /// itself takes none of them.
        /// </summary>
        Task IEventListener.ActionMessageAsync(EEventMessage.Enum enumMessage, object[] varArgs)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Every query gets an empty QueryMessageResult.
        /// </summary>
        Task<QueryMessageResult> IEventListener.QueryMessageAsync(EEventMessage.Enum enumMessage, object[] varArgs)
        {
            return Task.FromResult(new QueryMessageResult());
        }
    }
}
