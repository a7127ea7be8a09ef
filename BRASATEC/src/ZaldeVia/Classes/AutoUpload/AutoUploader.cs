/*
 * Publishes a survey project to a remote web host over SFTP, FTPS or FTP, and removes it again.
 * UploadAsync stages the survey in a temporary folder, connects, and mirrors the relevant part of
 * the remote tree into FileNode objects. It then loads a gzipped JSON checksum record from the
 * remote admin folder and uploads only files that are new or whose SHA-1 hash differs, before
 * asking the survey's admin module to apply the setup. DeleteAsync reuses the same connection,
 * tree and checksum steps and deletes only what that record and a few name rules mark as created
 * here. The private fields set while connecting and reading the tree are shared by every later
 * step, so those steps must run first. Each run saves an FTP log file and writes an event log
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Alphaleonis.Win32.Filesystem;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using BRASATEC.Desktop.ApiProvider.AdminModule;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.AutoUpload;
using BRASATEC.Desktop.LocalServer.Perl.Extensions;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Diagnostics.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.Shared.Ftp.Abstractions;
using BRASATEC.Shared.Ftp.EnterpriseDT;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload
{
    public class AutoUploader
    {
        /// <summary>
        /// Optional appSettings keys read in the constructor; a missing or unparsable value falls
        /// back to a default there.
        /// </summary>
        private const string AutoUploadFtpTimeoutKey = "AutoUploadFtpTimeout";
        private const string AutoUploadFtpLoggingLevelKey = "AutoUploadFtpLoggingLevel";

        /// <summary>
        /// Older checksum file names that ReadRemoteChecksumFile still accepts as a fallback and
        /// renames to the per-project name; any other admin file whose name contains "cksum" is
        /// deleted.
        /// </summary>
        private const string ChecksumFile848 = "_cksum8_4_8.cgi";
        private const string ChecksumFile900 = "_cksum9_0_0.cgi";
        private const string ChecksumFile901 = "_cksum9_0_1.cgi";

        /// <summary>
        /// Subfolder used for staging, so the full staging path is temp folder, then project label,
        /// then AutoUpload.
        /// </summary>
        private const string AutoUploadFolderName = "AutoUpload";
        /// <summary>
        /// Kept out of uploads through the ignore set built in CollectUploadFiles.
        /// </summary>
        private const string ThumbsDbFileName = "Thumbs.db";

        private readonly ILighthouseProject _lighthouseProject;

        private readonly ISurveyHostConnectionInfo _surveyHostConnectionInfo;
        /// <summary>
        /// Survey folder below the host's default remote folder; CreateFtpConnection joins the two
        /// into _remoteProjectDirectoryPath.
        /// </summary>
        private readonly string _remoteSubDirectory;
        private readonly IRestHandler _restHandler;
        private readonly IAdminModuleApiProvider _adminModuleApiProvider;
        private readonly IFtpConnectionFactory _connectionFactory;
        /// <summary>
        /// Staging folder; it is emptied before staging and deleted in UploadAsync's finally block,
        /// so nothing placed there outlives a run.
        /// </summary>
        private readonly string _localUploadSourcePath;
        /// <summary>
        /// Per-project checksum file name, the label plus "_cksum.cgi", kept in the survey's remote
        /// admin folder.
        /// </summary>
        private readonly string _checksumDbFileName;
        /// <summary>
        /// Optional callback that receives the staging path once staging succeeds and before any
        /// connection is made.
        /// </summary>
        private readonly Action<string> _onStagingFolderReady;

        /// <summary>
        /// Timeout handed to every connection the factory creates; it stays 120,000 unless
        /// appSettings holds an integer.
        /// </summary>
        private readonly int _ftpTimeout;
        private readonly LogLevel _ftpLoggingLevel;

        #region Instance Fields

        /// <summary>
        /// Root of the in-memory copy of the remote tree, built by ReadRemoteDirectoryStructure and
        /// updated by later creates, renames and deletes, so lookups need no further listings.
        /// </summary>
        private FileNode _remoteFolderRootFileNode;
        /// <summary>
        /// Absolute remote survey folder with single slashes, set by CreateFtpConnection; most
        /// remote paths below are built from it.
        /// </summary>
        private string _remoteProjectDirectoryPath;
        /// <summary>
        /// True when the host's cgi-bin path starts with "..", meaning the scripts live in a
        /// cgi-bin folder shared with other surveys rather than inside the survey folder.
        /// </summary>
        private bool _isCommonCgiBin;
        private string _remoteCgiBinDirectoryPath;
        /// <summary>
        /// Version text such as "9_4_2", taken from the staged authlib file name; it names the
        /// authlib and libs files to upload.
        /// </summary>
        private string _lighthouseStudioVersion;
        /// <summary>
        /// Remote folder paths created here and a map from remote file path to hash;
        /// ReadRemoteChecksumFile leaves it non-null in every case, which later steps rely on.
        /// </summary>
        private ChecksumDatabase _checksumDatabase;
        /// <summary>
        /// Ordinal or case-insensitive, chosen from the server type so that remote path comparisons
        /// follow the server's own case rules.
        /// </summary>
        private StringComparison _stringComparison;
        /// <summary>
        /// Planned uploads. UploadFile equality is its remote path ignoring case, so adding a
        /// second entry for a path already in the set keeps the first one.
        /// </summary>
        private HashSet<UploadFile> _uploadFiles;

        #endregion

        /// <summary>
        /// Only the project, connection info, sub-directory and admin credentials are required. The
        /// REST handler, admin module client and FTP factory fall back to concrete implementations
        /// when null, which lets callers supply substitutes.
        /// </summary>
        public AutoUploader(
            ILighthouseProject lighthouseProject,
            ISurveyHostConnectionInfo surveyHostConnectionInfo,
            string remoteSubDirectory,
            AdminModuleCredentials adminCredentials,
            IRestHandler restHandler = null,
            IAdminModuleApiProvider perlToolsApiProvider = null,
            IFtpConnectionFactory connectionFactory = null,
            Action<string> onStagingFolderReady = null)
        {
            this._lighthouseProject = lighthouseProject;

            this._surveyHostConnectionInfo = surveyHostConnectionInfo;
            this._remoteSubDirectory = remoteSubDirectory;
            this._restHandler = restHandler ?? new BRASATEC.Desktop.LocalServer.LighthouseStudio.RestHandler();
            // The admin module client shares the REST handler; CheckAdminUrl supplies its cgi-bin
            // URL before any admin call in both upload and delete.
            this._adminModuleApiProvider = perlToolsApiProvider ?? new AdminModuleApiProvider(this._restHandler, lighthouseProject.GetProjectLabel(), null, adminCredentials.UserName, adminCredentials.Password);
            this._connectionFactory = connectionFactory ?? new FtpConnectionFactory();
            this._onStagingFolderReady = onStagingFolderReady;

            var tempUploadFolderPath = Path.GetTempPath();
            // Example: with the label "Study1" this is the temp folder followed by
            // Study1\AutoUpload.
            this._localUploadSourcePath = Path.Combine(tempUploadFolderPath, this._lighthouseProject.GetProjectLabel(), AutoUploadFolderName);
            this._checksumDbFileName = this._lighthouseProject.GetProjectLabel() + "_cksum.cgi";

            // A missing or non-integer setting leaves the default of 2 * 60 * 1000 = 120,000.
            if (!int.TryParse(System.Configuration.ConfigurationManager.AppSettings[AutoUploadFtpTimeoutKey], out this._ftpTimeout))
            {
                this._ftpTimeout = 2 * 60 * 1000;
            }

            var ftpLoggingLevelString = System.Configuration.ConfigurationManager.AppSettings[AutoUploadFtpLoggingLevelKey];
            // Any exception while parsing the level selects Debug.
            try
            {
                this._ftpLoggingLevel = ftpLoggingLevelString.FromString<LogLevel>();
            }
            catch
            {
                this._ftpLoggingLevel = LogLevel.Debug;
            }
        }

        /// <summary>
        /// Log folder name, pruning age in days, and the number of tail lines quoted in failure
        /// messages.
        /// </summary>
        private const string FtpLogFolderName = "FTP Logs";
        private const int FtpLogRetentionDays = 30;
        private const int FtpLogTailLineCount = 10;

        /// <summary>
        /// Logs go to a fixed subfolder of the user's application data folder; WriteFtpLogFile
        /// creates it on demand.
        /// </summary>
        public static string FtpLogFolderPath => Path.Combine(
            LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(true),
            FtpLogFolderName);

        /// <summary>
        /// Runs the upload as a fixed sequence and returns the survey URL found by the HTTP test.
        /// Each step needs the earlier ones: the tree and checksum record drive the change
        /// detection in CollectUploadFiles, the test upload creates the survey folder, folders are
        /// created before files are sent, and the admin module is called only once its scripts are
        /// on the server. Known errors are rethrown as AutoUploadException with the last stage and
        /// log location; cancellation passes through unchanged.
        /// </summary>
        public async Task<AutoUploadResultModel> UploadAsync(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            var result = new AutoUploadResultModel();
            // Wrapping the caller's progress records the last reported status, so an error message
            // can name the stage that failed; the wrapper forwards safely to a null progress, so
            // progress is never null below.
            var stageTracker = new StageTrackingProgress(progress);
            progress = stageTracker;

            progress?.Report(double.NaN, $"LHS Version at time of upload is: {LighthouseApplicationSingleton.Instance.Version}");

            // One logger captures all FTP traffic of this run; its content is saved to disk and to
            // the event log in the finally block.
            var ftpLogger = new FtpStringLogger("FTP-" + this._lighthouseProject.GetProjectLabel(), this._ftpLoggingLevel);
            string ftpLogFilePath = BuildFtpLogFilePath(ftpLogger.CategoryName);
            Exception caughtException = null;
            string loggedMessage = null;

            IFtpConnection connection = null;
            // Reset on every call so that an instance used twice does not upload files planned by
            // its earlier run.
            this._uploadFiles = new HashSet<UploadFile>();

            try
            {
                progress?.Report(double.NaN, "Preparing survey files for upload...");

                // The 60 minute limit applies only to staging; the linked token fires on either
                // that limit or the caller's cancellation.
                using (var timeoutCts = new CancellationTokenSource(TimeSpan.FromMinutes(60)))
                using (var combinedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCts.Token))
                {
                    try
                    {
                        // The project calls below are synchronous, so they run on a pool thread
                        // and the await does not block the caller.
                        await Task.Run(() =>
                        {
                            try
                            {
                                this._lighthouseProject.CreateRecoveryBackup();

                                // Leftovers from an earlier run are removed before the project
                                // writes a fresh copy.
                                if (Directory.Exists(this._localUploadSourcePath))
                                {
                                    PathHelpers.EmptyFolderContents(this._localUploadSourcePath);
                                }

                                this._lighthouseProject.PrepareSurveyUploadFolder(
                                    this._localUploadSourcePath,
                                    UploadType.RemoteWeb,
                                    this._surveyHostConnectionInfo,
                                    true,
                                    progress,
                                    combinedCts.Token);
                            }
                            catch (OperationCanceledException)
                            {
                                // Cancellation is rethrown as is so the outer filter can tell a
                                // timeout from a user cancel; any other failure becomes an
                                // AutoUploadException naming the folder.
                                throw;
                            }
                            catch (Exception exception)
                            {
                                var errorMessage = $"Unable to create {this._localUploadSourcePath}: {exception.Message}";

                                Trace.WriteLine($"{errorMessage}", TraceCategories.ErrorCategory);
                                throw new AutoUploadException(errorMessage);
                            }
                        }, combinedCts.Token).ConfigureAwait(false);

                        this._onStagingFolderReady?.Invoke(this._localUploadSourcePath);
                    }
                    catch (OperationCanceledException) when (timeoutCts.Token.IsCancellationRequested)
                    {
                        // Only the timeout is turned into an error here; a cancel from the
                        // caller's token passes through and is not reported as a failure.
                        var errorMessage = $"Web upload folder '{this._localUploadSourcePath}' took too long to create.";
                        Trace.WriteLine(errorMessage, TraceCategories.ErrorCategory);
                        throw new AutoUploadException(errorMessage);
                    }
                }

                // Establish connection with host provider
                progress?.Report(double.NaN, "Connecting to remote server...");
                // Besides connecting, this fixes the remote project and cgi-bin paths and the path
                // comparison used by every later step.
                connection = await this.CreateFtpConnection(this._surveyHostConnectionInfo.FtpConnectionInfo, ftpLogger).ConfigureAwait(false);

                progress?.Report(double.NaN, "Querying existing files on server...");
                // Needs the paths set just above to decide which folders to list in depth.
                await this.ReadRemoteDirectoryStructure(connection).ConfigureAwait(false);

                progress?.Report(double.NaN, "Reading file checksums from server...");
                // The return value is ignored here; with no checksum record, every file counts as
                // new and is uploaded.
                await this.ReadRemoteChecksumFile(connection).ConfigureAwait(false);

                // Test access by uploading a test HTML file
                progress?.Report(double.NaN, "Testing access...");
                // Also creates the survey folder if the listing lacks it, so folder creation later
                // finds it in the tree.
                result.SurveyUrl = await this.TestAccessByUploadingHtmlFile(connection).ConfigureAwait(false);

                progress?.Report(double.NaN, "Preparing files for upload...");
                // Decides file by file whether to upload by comparing against the checksum record,
                // and may chmod admin.pl and ciwweb.pl right away.
                await this.CollectUploadFiles(connection).ConfigureAwait(false);

                progress?.Report(double.NaN, "Creating remote folder structure...");
                // New folders are added to the checksum record, which UploadSurveyFiles serializes
                // after the file uploads.
                await this.CreateRemoteFolderStructure(connection).ConfigureAwait(false);

                // Check remote identifiers file - delete it if it exists on the server but not in the staging path
                progress?.Report(double.NaN, "Updating remote respondent data...");
                await this.CheckRemoteIdentifiersFileIsTesting(connection).ConfigureAwait(false);

                progress?.Report(double.NaN, "Uploading survey to server...");
                // Files upload concurrently; the checksum record is rewritten only after all of
                // them succeed.
                await this.UploadSurveyFiles(connection).ConfigureAwait(false);

                // Needs the uploaded admin.pl reachable over HTTP, so it runs after the files are
                // on the server.
                await this.ApplyRemoteSurveySetup(progress).ConfigureAwait(false);

                progress?.Report(1, "Survey uploaded to server successfully.");

            }
            catch (AutoUploadException exception)
            {
                // An AutoUploadException from a step is wrapped with the stage and log details,
                // and the original stays as the inner exception.
                caughtException = exception;
                loggedMessage = BuildLogMessage(exception.Message, stageTracker.CurrentStage, ftpLogFilePath, ftpLogger, exception);
                throw new AutoUploadException(loggedMessage, exception);
            }
            catch (PerlApiProviderException perlException)
            {
                // Admin module errors get the same details, but the new exception carries no inner
                // exception.
                caughtException = perlException;
                Trace.WriteLine(perlException.Message, TraceCategories.ErrorCategory);
                loggedMessage = BuildLogMessage(perlException.Message, stageTracker.CurrentStage, ftpLogFilePath, ftpLogger, perlException);
                throw new AutoUploadException(loggedMessage);
            }
            catch (Exception exception) when (!(exception is AutoUploadException) && !(exception is OperationCanceledException))
            {
                // The filter leaves cancellation untouched, so a cancelled run is neither wrapped
                // nor reported as an error.
                caughtException = exception;
                Trace.WriteLine(exception.Message, TraceCategories.ErrorCategory);
                loggedMessage = BuildLogMessage($"An unexpected error has occurred ('{exception.Message}'). If this error continues to occur, please contact Contoso Support.", stageTracker.CurrentStage, ftpLogFilePath, ftpLogger, exception);
                throw new AutoUploadException(loggedMessage);
            }
            finally
            {
                try
                {
                    // Runs for success, failure and cancellation alike; a failure to write the log
                    // is only traced so it cannot replace the exception already in flight.
                    WriteFtpLogEvent(ftpLogger, ftpLogFilePath, caughtException, loggedMessage);
                }
                catch (Exception exception)
                {
                    Trace.WriteLine($"Failed to write FTP log file: {exception.Message}", TraceCategories.ErrorCategory);
                }

                try
                {
                    // The staging folder is removed on every outcome; a failure here is only a
                    // warning.
                    if (Directory.Exists(this._localUploadSourcePath))
                    {
                        PathHelpers.EmptyFolderContents(this._localUploadSourcePath);
                        Directory.Delete(this._localUploadSourcePath);
                    }
                }
                catch (Exception exception)
                {
                    Trace.WriteLine($"Failed to delete temporary upload folder {this._localUploadSourcePath}: {exception.Message}", TraceCategories.WarningCategory);
                }

                if (connection != null)
                {
                    // CloseAsync is tried first, and Dispose runs even if closing throws.
                    try
                    {
                        await connection.CloseAsync().ConfigureAwait(false);
                    }
                    finally
                    {
                        connection.Dispose();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the survey from the server using the same connection, tree and checksum steps as
        /// UploadAsync, deleting only nodes marked as created here. When the server holds the
        /// matching admin scripts, it first asks the admin module to drop the survey's database
        /// tables. A refusal by the user or an empty record ends the run with
        /// OperationCanceledException after a dialog, and the catch filters let that through
        /// unwrapped.
        /// </summary>
        public async Task DeleteAsync(IProgress<ProgressUpdate> progress)
        {
            var stageTracker = new StageTrackingProgress(progress);
            progress = stageTracker;

            var ftpLogger = new FtpStringLogger("FTP-" + this._lighthouseProject.GetProjectLabel(), this._ftpLoggingLevel);
            string ftpLogFilePath = BuildFtpLogFilePath(ftpLogger.CategoryName);
            Exception caughtException = null;
            string loggedMessage = null;

            try
            {
                progress?.Report(double.NaN, "Connecting to remote server...");
                // The connection is disposed when the try block ends, before the finally block
                // writes the log.
                using var connection = await this.CreateFtpConnection(this._surveyHostConnectionInfo.FtpConnectionInfo, ftpLogger).ConfigureAwait(false);
                progress?.Report(double.NaN, "Querying existing files on server...");
                await this.ReadRemoteDirectoryStructure(connection).ConfigureAwait(false);
                // Stops when the project folder, its admin folder or any accepted checksum file is
                // missing, or when the record lists nothing at all.
                if (!await this.ReadRemoteChecksumFile(connection).ConfigureAwait(false) ||
                    (this._checksumDatabase.Folders.Count == 0 &&
                    this._checksumDatabase.Files.Count == 0))
                {
                    var message = $"There are no files to delete in {this._remoteProjectDirectoryPath}.";
                    Trace.WriteLine(message, TraceCategories.InfoCategory);
                    LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                    throw new OperationCanceledException();
                }

                // ReadRemoteChecksumFile returned true, so this project folder node is known to
                // exist.
                var remotePathNode = this._remoteFolderRootFileNode.GetNodeByPath(this._remoteProjectDirectoryPath);

                // Check that the remote folder holds no other survey and whether this survey's config file exists
                var configFileName = $"{this._lighthouseProject.GetProjectLabel()}_config.cgi";
                // Deleting is refused when another survey's config file shares the admin folder,
                // since the files there cannot be told apart.
                this.VerifyConfigFile(remotePathNode, configFileName, out var otherSurveyName, out var configExists);
                if (!string.IsNullOrEmpty(otherSurveyName))
                {
                    var errorMessage = $"Cannot delete the survey '{this._lighthouseProject.GetProjectLabel()}' because the remote folder contains another Lighthouse Studio survey named '{otherSurveyName}'.";
                    Trace.WriteLine(errorMessage, TraceCategories.ErrorCategory);
                    throw new AutoUploadException(errorMessage);
                }

                // Check if the remote folder has project_path.cgi
                var isProjectPathFile = configExists && remotePathNode.GetNodeByName($"{this._lighthouseProject.GetProjectLabel()}_path.cgi") != null;

                // Check if the remote folder has admin files with known versions
                var authLibFiles = remotePathNode.GetNodeByName("cgi-bin");
                IEnumerable<FileNode> remoteAuthLibFiles = Enumerable.Empty<FileNode>();
                if (authLibFiles != null)
                {
                    remoteAuthLibFiles = authLibFiles.GetNodesByNameStartingWith("authlib").ToList();
                }

                // Dropping tables is tried only when this survey's config and path files exist and
                // cgi-bin holds admin.pl and at least one authlib file.
                var hasAuthLibFileWithKnownVersion = isProjectPathFile && remoteAuthLibFiles.Any() && authLibFiles?.GetNodeByName("admin.pl") != null;

                if (hasAuthLibFileWithKnownVersion)
                {
                    // The 'admin.pl' file REQUIRES matching binaries to complete deletion.  If the version doesn't match we don't try.
                    var remoteMaxVersion = remoteAuthLibFiles.Select(n => ExtractLighthouseStudioVersionFromFileName(n.Name)).Max()[0];
                    // Takes the first character of the highest version text as the major version.
                    // Example: authlib8_4_8.pl and authlib9_0_1.pl give "9_0_1", so 9; with a
                    // local major version of 10 the delete stops here.
                    var remoteMaxMajorVersion = int.Parse(remoteMaxVersion.ToString());
                    var localMajorVersion = LighthouseApplicationSingleton.Instance.Version.Major;
                    if (remoteMaxMajorVersion < localMajorVersion)
                    {
                        // Survey needs to be updated...
                        var message = "Because this survey was uploaded from a version of Lighthouse Studio that precedes version 9, it must be updated to the current version before it can be deleted properly.  Please update the project by clicking \"Upload,\" and then try deleting it again.";
                        Trace.WriteLine(message, TraceCategories.InfoCategory);
                        LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);
                        throw new OperationCanceledException();
                    }
                }
                else
                {
                    // Without those scripts the tables cannot be dropped, so the user decides
                    // whether to delete only the files.
                    var message = "Not all survey files exist on the server to remove the database tables.  Do you still want to continue removing the remote survey files?";
                    // Only "Yes" continues the deletion. "No" and Cancel both abort.
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNoCancel, UserInteractionIcon.Warning) != UserInteractionResult.Yes)
                    {
                       Trace.WriteLine("Delete from web server canceled by user because not all files to delete the database tables existed.", TraceCategories.InfoCategory);
                       throw new OperationCanceledException();
                    }
                }

                // Must run before RemoveFilesUsingChecksum, which deletes only marked nodes.
                this.MarkLocalCreatedFiles(remotePathNode);

                if (hasAuthLibFileWithKnownVersion)
                {
                    // CheckAdminUrl sets the cgi-bin URL that ApplyDropTables calls through.
                    await this.CheckAdminUrl(progress).ConfigureAwait(false);
                    await this.ApplyDropTables(progress).ConfigureAwait(false);
                }

                // Delete nodes corresponding to checksums
                var studyFolderIsEmpty = await this.RemoveFilesUsingChecksum(connection, remotePathNode, progress).ConfigureAwait(false);

                // The root or the home folder itself is never deleted, even when everything in it
                // was removed; a survey uploaded straight into the home folder leaves that folder
                // in place.
                var isRootPath = remotePathNode.Path == "/" || remotePathNode.Path.Equals(connection.HomeDirectory, this._stringComparison);

                if (studyFolderIsEmpty && !isRootPath)
                {
                    progress?.Report(double.NaN, "Deleting folder '" + remotePathNode.Path + "'...");
                    await connection.DeleteDirectoryAsync(remotePathNode.Path, false).ConfigureAwait(false);
                }

                // A shared cgi-bin lies outside the survey folder, so the checksum walk above does
                // not reach it and its per-survey files are removed separately.
                await this.DeleteAccess(connection, progress).ConfigureAwait(false);

                // The final report tells a fully cleared folder apart from one where unmarked
                // files were left.
                if (studyFolderIsEmpty)
                {
                    progress?.Report(1, "Removed survey from server successfully.");
                }
                else
                {
                    progress?.Report(1, "Removed the survey from the server. Some files in '" + remotePathNode.Path + "' were not uploaded by Lighthouse Studio and were left in place.");
                }
            }
            catch (AutoUploadException exception)
            {
                // As in UploadAsync, known errors are wrapped with the stage and log details.
                caughtException = exception;
                loggedMessage = BuildLogMessage(exception.Message, stageTracker.CurrentStage, ftpLogFilePath, ftpLogger, exception);
                throw new AutoUploadException(loggedMessage, exception);
            }
            catch (Exception exception) when (!(exception is AutoUploadException) && !(exception is OperationCanceledException))
            {
                caughtException = exception;
                Trace.WriteLine(exception.Message, TraceCategories.ErrorCategory);
                loggedMessage = BuildLogMessage("An unexpected error has occurred. If this error continues to occur, please contact Contoso Support.", stageTracker.CurrentStage, ftpLogFilePath, ftpLogger, exception);
                throw new AutoUploadException(loggedMessage, exception);
            }
            finally
            {
                try
                {
                    WriteFtpLogEvent(ftpLogger, ftpLogFilePath, caughtException, loggedMessage);
                }
                catch (Exception exception)
                {
                    Trace.WriteLine($"Failed to write FTP log file: {exception.Message}", TraceCategories.ErrorCategory);
                }
            }
        }

        /// <summary>
        /// Any character that is not a word character or hyphen becomes an underscore. Example:
        /// category "FTP-My Study" gives a file named FTP-My_Study- followed by the local time as
        /// yyyyMMdd_HHmmss and ".log".
        /// </summary>
        private static string BuildFtpLogFilePath(string categoryName)
        {
            string sanitizedCategoryName = Regex.Replace(categoryName, @"[^\w\-]", "_");
            string logFileName = string.Format("{0}-{1:yyyyMMdd_HHmmss}.log", sanitizedCategoryName, DateTime.Now);
            return Path.Combine(FtpLogFolderPath, logFileName);
        }

        /// <summary>
        /// Creates the log folder if needed, writes the log, then deletes every .log file in that
        /// folder last written more than 30 days ago. Pruning errors are only traced, so the new
        /// log is kept either way.
        /// </summary>
        private static void WriteFtpLogFile(string logFilePath, string logContent)
        {
            string logFolder = Path.GetDirectoryName(logFilePath);
            if (!Directory.Exists(logFolder))
            {
                Directory.CreateDirectory(logFolder);
            }

            File.WriteAllText(logFilePath, logContent);

            try
            {
                DateTime cutoff = DateTime.Now.AddDays(-FtpLogRetentionDays);
                foreach (string existingLogFile in Directory.EnumerateFiles(logFolder, "*.log"))
                {
                    if (File.GetLastWriteTime(existingLogFile) < cutoff)
                    {
                        File.Delete(existingLogFile);
                    }
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine($"Failed to prune old FTP logs: {exception.Message}", TraceCategories.WarningCategory);
            }
        }

        /// <summary>
        /// Saves the log file only when the logger captured something. A run with an error always
        /// writes its message to the event log; a clean run adds an information entry only when
        /// there is a saved log to point to. Both use event id 3001.
        /// </summary>
        private static void WriteFtpLogEvent(FtpStringLogger ftpLogger, string logFilePath, Exception error, string errorMessage)
        {
            string logContent = ftpLogger.GetLogContent();
            bool hasLog = !string.IsNullOrWhiteSpace(logContent);
            if (hasLog)
            {
                WriteFtpLogFile(logFilePath, logContent);
            }

            if (error != null)
            {
                LighthouseApplicationSingleton.Instance.EventLogManager?.WriteError(errorMessage, 3001);
            }
            else if (hasLog)
            {
                string eventLogContent = BuildLogMessage(ftpLogger.CategoryName, null, logFilePath, ftpLogger, null);
                LighthouseApplicationSingleton.Instance.EventLogManager?.WriteInformation(eventLogContent, 3001);
            }
        }

        /// <summary>
        /// Joins up to four parts separated by blank lines: header, failed stage, log location, and
        /// exception text. Example: a failure after "Testing access..." with FTP output gives the
        /// header, "Failed during: Testing access...", the saved log path, the last 10 log lines
        /// and the exception text.
        /// </summary>
        private static string BuildLogMessage(string header, string stage, string logFilePath, FtpStringLogger ftpLogger, Exception error)
        {
            var builder = new StringBuilder();
            if (!string.IsNullOrWhiteSpace(header))
            {
                builder.AppendLine(header);
            }

            if (!string.IsNullOrWhiteSpace(stage))
            {
                if (builder.Length > 0)
                {
                    builder.AppendLine();
                }
                builder.AppendLine("Failed during: " + stage);
            }

            if (!string.IsNullOrWhiteSpace(ftpLogger.GetLogContent()))
            {
                if (builder.Length > 0)
                {
                    builder.AppendLine();
                }

                builder.AppendLine("The full FTP log has been saved to:");
                builder.AppendLine(logFilePath);

                if (error != null)
                {
                    // Only the failure path displays the tail excerpt; the success path keeps the
                    // tail in the log file only.
                    var tail = ftpLogger.GetLastLines(FtpLogTailLineCount);
                    if (!string.IsNullOrWhiteSpace(tail))
                    {
                        builder.AppendLine();
                        builder.AppendLine(string.Format("Last {0} lines of the log:", FtpLogTailLineCount));
                        builder.AppendLine(tail);
                    }
                }
            }

            if (error != null)
            {
                builder.AppendLine();
                builder.AppendLine("Exception details:");
                // Append uses the exception's ToString, so type, message, inner exceptions and
                // stack trace are all included.
                builder.Append(error);
            }

            return builder.ToString();
        }

        #region Recursive File System Helpers

        /// <summary>
        /// Opens the connection and, as side effects, sets the case comparison, the remote project
        /// path, the authlib version and the cgi-bin path. Everything after it reads these fields,
        /// so it must be the first remote step of both upload and delete.
        /// </summary>
        private async Task<IFtpConnection> CreateFtpConnection(IFtpConnectionInfo config, ILogger logger)
        {
            IFtpConnection connection;
            // A configured protocol is created directly; Auto probes four variants instead.
            if (config.ConnectionType != FtpConnectionType.Auto)
            {
                connection = this._connectionFactory.Create(
                    config.ConnectionType,
                    config.UserName,
                    config.Password,
                    config.HostName,
                    config.Port,
                    config.LowerPort,
                    config.HigherPort,
                    config.IsPassive,
                    config.IsExplicit,
                    this._ftpTimeout,
                    logger);

            }
            else
            {
                // We try all protocols at once because their failing is much slower than succeeding.
                var sftpTask = TryFtpsOrFtp(FtpConnectionType.Sftp, false);
                var ftpsTask = TryFtpsOrFtp(FtpConnectionType.Ftps, false);
                var ftpsExplicitTask = TryFtpsOrFtp(FtpConnectionType.Ftps, true);
                var ftpTask = TryFtpsOrFtp(FtpConnectionType.Ftp, false);

                // Awaiting in this fixed order rather than in completion order makes the
                // preference SFTP, implicit FTPS, explicit FTPS, then plain FTP whenever several
                // probes succeed.
                var sftpConnection = await sftpTask.ConfigureAwait(false);
                var ftpsConnection = await ftpsTask.ConfigureAwait(false);
                var ftpsExplicitConnection = await ftpsExplicitTask.ConfigureAwait(false);
                var ftpConnection = await ftpTask.ConfigureAwait(false);

                var allConnections = new[]
                {
                    sftpConnection,
                    ftpsConnection,
                    ftpsExplicitConnection,
                    ftpConnection
                };

                connection = allConnections.FirstOrDefault(p => p != null);

                // Probes that connected but were not chosen are disposed so no extra sessions stay
                // open.
                foreach (var unusedConnection in allConnections.Where(p => p != null && p != connection))
                {
                    Trace.WriteLine($"Closing unused {unusedConnection.Type} probe connection.", TraceCategories.InfoCategory);
                    unusedConnection.Dispose();
                }

                if (connection == null)
                {
                    var errorMessage = $"Could not create an SFtp, Ftps, or Ftp connection for host '{config.HostName}'. Please check your settings and make sure FTP or SSH software is running on your server then try again.";
                    Trace.WriteLine(errorMessage, TraceCategories.ErrorCategory);
                    throw new AutoUploadException(errorMessage);
                }

                Trace.WriteLine($"Auto connection process determined {connection.Type} be used.", TraceCategories.InfoCategory);

            }

            await connection.ConnectAsync().ConfigureAwait(false);

            #region Determine Case Sensitivity

            // Windows servers treat paths case-insensitively, so all remote comparisons do too.
            if (connection.IsWindows)
            {
                this._stringComparison = StringComparison.OrdinalIgnoreCase;
            }
            else
            {
                this._stringComparison = StringComparison.Ordinal;
            }

            #endregion

            #region Base Remote Directory

            // Path should not be empty. Replace '\' for windows servers with '/'.
            var projectPath = config.DefaultRemoteFolder.Replace('\\', '/').TrimEnd('/');

            // Example: a default folder of "public_html\" becomes "/public_html"; an empty one
            // stays empty.
            if (!string.IsNullOrEmpty(projectPath) && !projectPath.StartsWith("/"))
            {
                projectPath = "/" + projectPath;
            }

            // Example: sub-directory "Study1" becomes "/Study1"; an empty one becomes "/".
            var subDir = this._remoteSubDirectory.Replace('\\', '/').TrimEnd('/');

            if (!subDir.StartsWith("/"))
            {
                subDir = "/" + subDir;
            }

            // Base remote directory. FileZilla users might be using the option "Limit users to their home
            // directory", start path will not contain "/" which is fine.
            var remoteFolderPath = (projectPath + subDir).TrimEnd('/');

            // When the server reports a home folder other than "/", it is prefixed. Example: home
            // "/home/u" with "/public_html/Study1" gives "/home/u/public_html/Study1".
            if (connection.HomeDirectory != "/")
            {
                remoteFolderPath = connection.HomeDirectory + remoteFolderPath;
            }

            // An empty default folder and an empty sub-directory join to "/", which TrimEnd
            // reduces to "", so the root is used.
            if (string.IsNullOrEmpty(remoteFolderPath))
            {
                remoteFolderPath = "/";
            }

            // Collapse consecutive '/' so a project path of "/" plus a sub-path of "/<label>"
            // doesn't end up as "//<label>", which some FTP servers treat as the root folder.
            remoteFolderPath = Regex.Replace(remoteFolderPath, "/+", "/");

            this._remoteProjectDirectoryPath = remoteFolderPath;

            // The version is read only when a staged folder exists; Single then requires exactly
            // one cgi-bin folder in it.
            var localUploadSourceFolder = new DirectoryInfo(this._localUploadSourcePath);
            if (localUploadSourceFolder.Exists)
            {
                var authLibFile = localUploadSourceFolder
                    .EnumerateDirectories("cgi-bin")
                    .Single()
                    .EnumerateFiles("authlib*");
                // Exactly one authlib file is expected, since its name carries the version to
                // upload.
                if (authLibFile.Count() > 1)
                {
                    throw new AutoUploadException("More than one authlib file found in cgi-bin directory. Please check your configuration.");
                }

                var authLibFileInfo = authLibFile.Single();
                this._lighthouseStudioVersion = ExtractLighthouseStudioVersionFromFileName(authLibFileInfo.Name);
            }

            #endregion

            #region Is Common Cgi-bin Folder

            // A cgi-bin path starting with ".." marks a shared cgi-bin outside the survey folder.
            this._isCommonCgiBin = this._surveyHostConnectionInfo.CgiBinPath.StartsWith("..");
            if (this._isCommonCgiBin)
            {
                var cgiBinSegments = this._surveyHostConnectionInfo.CgiBinPath.Split(['/'], StringSplitOptions.RemoveEmptyEntries);
                var remoteProjectPathSegments = this._remoteProjectDirectoryPath.Split(['/'], StringSplitOptions.RemoveEmptyEntries);
                // Each ".." drops one trailing segment of the project path, and the first other
                // segment starts the rest. Example: project "/public_html/Study1" with
                // "../cgi-bin" gives "/public_html/cgi-bin".
                int numCgiBinSegmentsUpToCommonCgibin = remoteProjectPathSegments.Length;
                for (int i = 0; i < cgiBinSegments.Length; ++i)
                {
                    string segment = cgiBinSegments[i];
                    if (segment == "..")
                    {
                        --numCgiBinSegmentsUpToCommonCgibin;
                    }
                    else
                    {
                        this._remoteCgiBinDirectoryPath = $"/{string.Join("/", remoteProjectPathSegments.Take(numCgiBinSegmentsUpToCommonCgibin).Concat(cgiBinSegments.Skip(i)))}";
                        break;
                    }
                }
            }
            else
            {
                // Otherwise cgi-bin sits inside the survey folder, for example
                // "/public_html/Study1/cgi-bin"; the check avoids a doubled slash.
                if (this._remoteProjectDirectoryPath.EndsWith("/"))
                {
                    this._remoteCgiBinDirectoryPath = $"{this._remoteProjectDirectoryPath}cgi-bin";
                }
                else
                {
                    this._remoteCgiBinDirectoryPath = $"{this._remoteProjectDirectoryPath}/cgi-bin";
                }
            }

            #endregion

            return connection;

            #region Local function to try auto connection process

            // Returns a connected probe or null. Every failure is swallowed and the partly built
            // connection disposed, so one failing protocol does not stop the others.
            async Task<IFtpConnection> TryFtpsOrFtp(FtpConnectionType type, bool isExplicit)
            {
                IFtpConnection possibleConnection = null;
                try
                {
                    Trace.WriteLine($"Probing connection type: {type}, isExplicit: {isExplicit} as part of auto connection process...", TraceCategories.InfoCategory);
                    possibleConnection = this._connectionFactory.Create(
                        type,
                        config.UserName,
                        config.Password,
                        config.HostName,
                        config.Port,
                        config.LowerPort,
                        config.HigherPort,
                        config.IsPassive,
                        isExplicit,
                        this._ftpTimeout,
                        logger);

                    await possibleConnection.ConnectAsync().ConfigureAwait(false);
                }
                catch
                {
                    Trace.WriteLine($"Probe for connection type: {type}, isExplicit: {isExplicit} resulted in failure.", TraceCategories.InfoCategory);
                    possibleConnection?.Dispose();
                    possibleConnection = null;
                }

                return possibleConnection;
            }

            #endregion
        }

        /// <summary>
        /// Builds the tree from the home folder down, listing only what later steps need. When the
        /// project sits at the root, every entry is recorded but only the admin, cgi-bin and
        /// graphics folders are listed in depth; otherwise only folders on the way to or inside the
        /// project or cgi-bin folder are.
        /// </summary>
        private async Task ReadRemoteDirectoryStructure(IFtpConnection connection)
        {
            this._remoteFolderRootFileNode = new FileNode(connection.HomeDirectory, true, false, null, null);

            // Example: a project path equal to the home folder counts as root.
            var isRoot = this._remoteProjectDirectoryPath == "/" ||
                         this._remoteProjectDirectoryPath == connection.HomeDirectory;

            var homeFtpFileInfos = await connection.ListDirectoryInfoAsync(connection.HomeDirectory).ConfigureAwait(false);
            foreach (var ftpFileInfo in homeFtpFileInfos)
            {
                var childNode = new FileNode(ftpFileInfo.Path, ftpFileInfo.IsDirectory, ftpFileInfo.IsLink, ftpFileInfo.Permissions, this._remoteFolderRootFileNode);
                if (isRoot &&
                    childNode.IsDirectory &&
                    childNode.Name.IsOneOf("admin", "cgi-bin", "graphics"))
                {
                    childNode.Children = await this.RecursivelyGetChildren(connection, childNode).ConfigureAwait(false);
                }
                else if (!isRoot &&
                         childNode.IsDirectory &&
                         this.ShouldDiscoverFile(childNode.Path))
                {
                    childNode.Children = await this.RecursivelyGetChildren(connection, childNode).ConfigureAwait(false);
                }

                this._remoteFolderRootFileNode.Children.Add(childNode);
            }

            // On Windows servers a project folder missing from the listing is probed by changing
            // into it; on success it is added under its parent and listed. Any failure is ignored
            // and the tree stays as it was.
            if (connection.IsWindows)
            {
                var node = this._remoteFolderRootFileNode.GetNodeByPath(this._remoteProjectDirectoryPath);
                if (node == null)
                {
                    try
                    {
                        // CD forces potential DNE path to be created
                        await connection.ChangeWorkingDirectoryAsync(this._remoteProjectDirectoryPath).ConfigureAwait(false);
                        await connection.ChangeWorkingDirectoryAsync("/").ConfigureAwait(false);

                        // The parent path is everything before the last slash, so "/a/b/Study1"
                        // gives "/a/b".
                        var rootNode = this._remoteFolderRootFileNode.GetNodeByPath(this._remoteProjectDirectoryPath.Substring(0, this._remoteProjectDirectoryPath.LastIndexOf("/")));
                        node = new FileNode(this._remoteProjectDirectoryPath, true, false, null, rootNode);
                        node.Children = await this.RecursivelyGetChildren(connection, node).ConfigureAwait(false);

                        rootNode.Children.Add(node);
                    }
                    catch
                    {
                        // Windows failed.
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for anything that is not a directory, so files keep no child list. Children
        /// outside the project and cgi-bin paths are recorded but not descended into.
        /// </summary>
        private async Task<IList<FileNode>> RecursivelyGetChildren(IFtpConnection connection, FileNode node)
        {
            if (!node.IsDirectory && !node.IsLink ||
                !node.IsDirectory && node.IsLink)
            {
                // Not directory
                return null;
            }

            var children = new List<FileNode>();

            var childrenFtpFileInfos = await connection.ListDirectoryInfoAsync(node.Path).ConfigureAwait(false);
            foreach (var file in childrenFtpFileInfos)
            {
                var childNode = new FileNode(file.Path, file.IsDirectory, file.IsLink, file.Permissions, node);
                if (this.ShouldDiscoverFile(file.Path))
                {
                    UnixFilePermissions originalPermissions = null;
                    // An unreadable folder on a Unix server is opened with mode 755 for the
                    // listing and set back to its old mode afterwards; without chmod rights the
                    // upload stops.
                    if (!connection.IsWindows && !file.Permissions.OwnerRead)
                    {
                        if (connection.CanChMod)
                        {
                            originalPermissions = file.Permissions;
                            await connection.ChangeModeAsync(file.Path, "755").ConfigureAwait(false);
                        }
                        else
                        {
                            var errorMessage = $"Unable to read remote folder '{file.Path}'.  Please contact your IT department to make this folder readable and try again.";
                            Trace.WriteLine(errorMessage, TraceCategories.ErrorCategory);
                            throw new AutoUploadException(errorMessage);
                        }
                    }

                    childNode.Children = await this.RecursivelyGetChildren(connection, childNode).ConfigureAwait(false);

                    if (originalPermissions != null && connection.CanChMod)
                    {
                        await connection.ChangeModeAsync(file.Path, originalPermissions).ConfigureAwait(false);
                    }
                }

                children.Add(childNode);
            }

            return children;
        }

        /// <summary>
        /// Loads the checksum record and tidies the admin folder so only the chosen checksum file
        /// remains, renamed to the per-project name. Returns false when the project folder, admin
        /// folder or every accepted checksum file is absent. Corrupt gzip or JSON content is traced
        /// and treated as an empty record, and the method still returns true. In every case the
        /// finally block leaves _checksumDatabase non-null.
        /// </summary>
        private async Task<bool> ReadRemoteChecksumFile(IFtpConnection connection)
        {
            Trace.WriteLine("Checking checksum file...", TraceCategories.InfoCategory);

            try
            {
                var node = this._remoteFolderRootFileNode.GetNodeByPath(this._remoteProjectDirectoryPath);
                if (node == null)
                {
                    Trace.WriteLine("Checksum file did not exist.", TraceCategories.InfoCategory);
                    return false;
                }

                var adminPath = node.GetNodeByName("admin");
                if (adminPath == null)
                {
                    Trace.WriteLine("Checksum file did not exist.", TraceCategories.InfoCategory);
                    return false;
                }

                // Go through every cgi file in the admin directory - if it isn't named correctly
                // (for example, if the file is named _2_0_cksum.cgi, which was a bug in a previous version
                // of Lighthouse studio), remove it, and keep track of if we found the correct one
                // Remove all previous versions of checksums
                var deprecatedChecksums = adminPath.Children.Where(n => n.Name.Contains("cksum") &&
                    !n.Name.EndsWith(ChecksumFile848) &&
                    !n.Name.EndsWith(ChecksumFile900) &&
                    !n.Name.EndsWith(ChecksumFile901) &&
                    n.Name != this._checksumDbFileName).ToList();
                // Each deletion also updates the tree, so the lookups below see only what remains
                // on the server.
                for (int i = 0; i < deprecatedChecksums.Count; i++)
                {
                    var deprecated = deprecatedChecksums[i];
                    await connection.DeleteFileAsync(deprecated.Path).ConfigureAwait(false);
                    deprecated.Parent.Children.Remove(deprecated);
                }

                // Try to get the checksum file from disk.
                var checksumDbFileNode = adminPath.Children.SingleOrDefault(n => n.Name == this._checksumDbFileName) ??
                                         adminPath.Children.SingleOrDefault(n => n.Name.EndsWith(ChecksumFile901)) ??
                                         adminPath.Children.SingleOrDefault(n => n.Name.EndsWith(ChecksumFile900)) ??
                                         adminPath.Children.SingleOrDefault(n => n.Name.EndsWith(ChecksumFile848));

                // The lookup above prefers the per-project name, then names ending in
                // _cksum9_0_1.cgi, _cksum9_0_0.cgi and _cksum8_4_8.cgi, in that order.
                if (checksumDbFileNode == null)
                {
                    Trace.WriteLine("Checksum file did not exist.", TraceCategories.InfoCategory);
                    return false;
                }

                // Remove all other cksum files
                var extraChecksums = adminPath.Children
                    .Where(n => n.Name.Contains("cksum"))
                    .Except(new[] { checksumDbFileNode })
                    .ToList();
                // Any remaining cksum file besides the chosen one is deleted, for example a legacy
                // file lying next to a per-project one.
                for (int i = 0; i < extraChecksums.Count; i++)
                {
                    var deprecated = extraChecksums[i];
                    await connection.DeleteFileAsync(deprecated.Path).ConfigureAwait(false);
                    deprecated.Parent.Children.Remove(deprecated);
                }

                // Restoring comes before the rename, so a failed restore leaves the old name in
                // place for the next run.
                await this.RestoreChecksumDatabase(connection, checksumDbFileNode.Path).ConfigureAwait(false);

                // A legacy name is renamed in place, so the next upload overwrites the same file.
                if (checksumDbFileNode.Name != this._checksumDbFileName)
                {
                    var newPath = adminPath.Path + "/" + this._checksumDbFileName;
                    await connection.RenameAsync(checksumDbFileNode.Path, newPath).ConfigureAwait(false);
                    checksumDbFileNode.Rename(newPath);
                }
            }
            catch (InvalidDataException exception)
            {
                Trace.WriteLine($"An error occurred while reading checksum file: {exception.Message}. All files will be re-uploaded.", TraceCategories.WarningCategory);
            }
            catch (JsonSerializationException exception)
            {
                Trace.WriteLine($"An error occurred while reading checksum file: {exception.Message}. All files will be re-uploaded.", TraceCategories.WarningCategory);
            }
            finally
            {
                // If exception occurred, checksum is null - start over.
                if (this._checksumDatabase == null)
                {
                    this._checksumDatabase = new ChecksumDatabase();
                }
            }

            return true;
        }

        #endregion

        #region File System Node Helpers

        /// <summary>
        /// A path is worth listing when it lies on the way to, or inside, the project folder or the
        /// cgi-bin folder.
        /// </summary>
        private bool ShouldDiscoverFile(string path)
        {
            return this.PathContains(path, this._remoteProjectDirectoryPath) ||
                   this.PathContains(path, this._remoteCgiBinDirectoryPath);
        }

        /// <remarks>
        /// This is called during recursive search. Recursiveness is already controlled
        /// so paths starting with cgi-bin/ or admin/ will start the recursive search
        /// appropriately and not earlier.
        /// </remarks>
        private bool PathContains(string path, string target)
        {
            // An unset target matches nothing and "/" matches everything. Otherwise a path matches
            // when it equals the target, lies below it, or is one of its ancestors. Example with
            // target "/a/b": "/a" and "/a/b/c" match, "/a/bc" does not.
            if (string.IsNullOrEmpty(target))
            {
                return false;
            }

            if (target == "/")
            {
                return true;
            }

            // Matching ancestors lets the walk descend from the home folder down to a deeply
            // nested target.
            return path.Equals(target, this._stringComparison) ||
                path.StartsWith(target + "/", this._stringComparison) ||
                target.StartsWith(path + "/", this._stringComparison);
        }

        #endregion

        #region Validations

        /// <summary>
        /// Derives the cgi-bin URL path from the project path and the configured cgi-bin path,
        /// finds the longest variant of it that answers over HTTP, and hands that URL to the admin
        /// module client. Fails when no variant answers with success.
        /// </summary>
        private async Task CheckAdminUrl(IProgress<ProgressUpdate> progress)
        {
            progress?.Report(double.NaN, "Checking for access to admin module...");
            Trace.WriteLine("Checking for access to admin module...", TraceCategories.InfoCategory);

            var urlSegments = this._remoteProjectDirectoryPath.TrimEnd('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            //calculate the correct extended url path to the 'CGI-BIN'
            var splitCgibinPath = this._surveyHostConnectionInfo.CgiBinPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // We loop through the split CGI-BIN folder path and mimic the way that a pathing works
            // by removing the last segment if the '..' path is used. Any other segment is added.
            foreach (string splitCgibinPathSegment in splitCgibinPath)
            {
                // Example: project "/public_html/Study1" with "../cgi-bin" gives
                // public_html/cgi-bin; with "cgi-bin" it gives public_html/Study1/cgi-bin. A ".."
                // with nothing left to drop is added as a segment.
                if (splitCgibinPathSegment.Equals("..") && urlSegments.Count > 0)
                {
                    urlSegments.RemoveAt(urlSegments.Count - 1);
                }
                else
                {
                    urlSegments.Add(splitCgibinPathSegment);
                }
            }

            // Now we have the full URL path absolute expected to the cgi-bin so we only have to add
            // the extension of the URL for the study we are deploying
            var urlExtension = "admin.pl" + "?hid_studyname=" + Uri.EscapeDataString(this._lighthouseProject.GetProjectLabel());
            // The study name is escaped because it becomes a query string value.
            var result = await this.FindReachableUrl(urlSegments, urlExtension).ConfigureAwait(false);

            if (result.WorkingUrlFound == null)
            {
                var message = new StringBuilder();
                message.AppendLine("Unable to access the survey admin module.");
                message.AppendLine();
                message.AppendLine("Lighthouse Studio tried the following URLs:");
                message.AppendLine(string.Join("\n", result.UrlToError.Select(kvp => $"{kvp.Key}\n\t{kvp.Value}\n")));
                message.Append("Please check your web root URL and remote survey path settings.");
                var errorMessage = message.ToString();
                Trace.WriteLine(errorMessage, TraceCategories.ErrorCategory);
                throw new AutoUploadException(errorMessage);
            }

            this._adminModuleApiProvider.SetCgiBinUrl(result.WorkingUrlFound);
            Trace.WriteLine("Admin module access test succeeded.", TraceCategories.InfoCategory);
        }

        /// <summary>
        /// Uploads a small HTML page to the survey folder and finds the web URL that serves it;
        /// that URL without the file name becomes the survey URL. Creates the survey folder first
        /// when the listing lacks it. On failure the message lists every URL tried and may suggest
        /// a common web root folder found at the top level.
        /// </summary>
        private async Task<string> TestAccessByUploadingHtmlFile(IFtpConnection connection)
        {
            Trace.WriteLine("Uploading test HTML file...", TraceCategories.InfoCategory);

            var testHtmlContent = "<!DOCTYPE html><HTML><HEAD><TITLE> Hello World </TITLE></HEAD><BODY>Hello World</BODY></HTML>";

            var htmlByte = Encoding.UTF8.GetBytes(testHtmlContent);

            using var tempFile = new DisposableTemporaryFile(".html");
            File.WriteAllBytes(tempFile.FileName, htmlByte);

            var tempRemotePath = this._remoteProjectDirectoryPath.TrimEnd('/');
            if (!string.IsNullOrEmpty(tempRemotePath))
            {
                // Create the remote survey folder if it does not exist yet.
                var paths = await connection.ListDirectoryInfoAsync(string.Empty).ConfigureAwait(false);
                // The folder counts as present when any listed directory path equals it, ignoring
                // case.
                if (paths.All(f => !f.IsDirectory || !f.Path.Equals(tempRemotePath, StringComparison.OrdinalIgnoreCase)))
                {
                    var folderPermissions = this._surveyHostConnectionInfo.FtpConnectionInfo.SurveyFolderPermissions.DefaultIfNullOrEmpty("707");
                    await connection.CreateDirectoryAsync(tempRemotePath, folderPermissions).ConfigureAwait(false);
                    // The new folder is added to the tree so later steps need no new listing.
                    this._remoteFolderRootFileNode.Children.Add(new FileNode(tempRemotePath, true, false, new UnixFilePermissions(folderPermissions), this._remoteFolderRootFileNode));
                }
            }

            var testHtmlPath = tempRemotePath + "/lighthousestudiotest.html";
            var permissions = this._surveyHostConnectionInfo.FtpConnectionInfo.HtmlFilePermissions.DefaultIfNullOrEmpty("644");
            await connection.UploadFileAsync(tempFile.FileName, testHtmlPath, permissions).ConfigureAwait(false);
            Trace.WriteLine("Uploaded test HTML file.", TraceCategories.InfoCategory);

            Trace.WriteLine("Testing HTTP access...", TraceCategories.InfoCategory);
            // Example: "/public_html/Study1" is tried as web root/public_html/Study1, then web
            // root/Study1, then the web root alone.
            var surveyUrl = await this.FindReachableUrl(tempRemotePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList(), "lighthousestudiotest.html").ConfigureAwait(false);
            if (surveyUrl.WorkingUrlFound == null)
            {
                var messageBuilder = new StringBuilder();
                messageBuilder.AppendLine("Unable to access the survey.");
                messageBuilder.AppendLine("Lighthouse Studio tried the following URLs:");
                messageBuilder.AppendLine(string.Join("\n", surveyUrl.UrlToError.Select(kvp => $"{kvp.Key}\n\t{kvp.Value}\n")));
                messageBuilder.AppendLine("Please check your web root URL and remote survey path settings.");

                // Check to see if there is a folder at the root level that we know that the user may have missed in
                // their configuration.
                var knownRootFolders = new HashSet<string>(["public_html", "www", "html", "wwwroot", "htdocs"]);
                // Only top-level entries with common web root names are considered, and a hint is
                // added only when the configured folder does not already start with that path.
                var root = this._remoteFolderRootFileNode.Children.FirstOrDefault(d => knownRootFolders.Contains(d.Name));
                if (root != null)
                {
                    var recommendedWebRoot = root.Path;
                    if (!this._surveyHostConnectionInfo.FtpConnectionInfo.DefaultRemoteFolder.StartsWith(recommendedWebRoot) &&
                        !$"/{this._surveyHostConnectionInfo.FtpConnectionInfo.DefaultRemoteFolder}".StartsWith(recommendedWebRoot))
                    {
                        // Example: a detected "/public_html" and a configured folder "Study1"
                        // suggest "public_html/Study1".
                        recommendedWebRoot = recommendedWebRoot.TrimStart('/');
                        var recommendedWebRootWithSurvey = string.IsNullOrEmpty(this._surveyHostConnectionInfo.FtpConnectionInfo.DefaultRemoteFolder)
                                                                    ? recommendedWebRoot
                                                                    : $"{recommendedWebRoot}/{this._surveyHostConnectionInfo.FtpConnectionInfo.DefaultRemoteFolder}";

                        messageBuilder.AppendLine($"Lighthouse Studio detected a folder '{recommendedWebRoot}'.  You might consider changing your remote survey path to '{recommendedWebRootWithSurvey}'.");
                    }
                }

                var errorMessage = messageBuilder.ToString();
                Trace.WriteLine(errorMessage, TraceCategories.ErrorCategory);
                throw new AutoUploadException(errorMessage);
            }

            Trace.WriteLine("HTTP access test succeeded with survey URL " + surveyUrl.WorkingUrlFound + ".", TraceCategories.InfoCategory);

            try
            {
                await connection.DeleteFileAsync(testHtmlPath).ConfigureAwait(false);
            }
            catch
            {
                // Not a big deal if the deletion fails. We overwrite it anyway.
            }

            return surveyUrl.WorkingUrlFound;
        }

        [ExcludeFromCodeCoverage]
        private class FindReachableUrlResult
        {
            /// <summary>
            /// Base URL, without the file name, of the first successful request; null when none
            /// succeeded.
            /// </summary>
            public string WorkingUrlFound { get; set; }

            /// <summary>
            /// Each failing base URL mapped to a readable reason, shown in error messages.
            /// </summary>
            public IDictionary<string, string> UrlToError { get; } = new Dictionary<string, string>();
        }

        /// <summary>
        /// Tries the web root joined with the segments, dropping the leading segment after each
        /// failure, and finally the bare web root. Example: segments [a, b] and file f try
        /// root/a/b/f, root/b/f, then root/f. The list passed in is consumed, so callers pass a
        /// fresh one.
        /// </summary>
        private async Task<FindReachableUrlResult> FindReachableUrl(List<string> urlSegments, string fileToReach)
        {
            var result = new FindReachableUrlResult();

            var baseUrl = this._surveyHostConnectionInfo.FtpConnectionInfo.WebRootUrl.TrimEnd('/');
            string workingUrlFound = null;

            while (urlSegments.Count > 0)
            {
                var baseUrlWithSegments = baseUrl + "/" + string.Join("/", urlSegments);
                var urlToTest = baseUrlWithSegments + "/" + fileToReach;

                var statusCode = await this._restHandler.GetUrlStatusCode(urlToTest).ConfigureAwait(false);
                if (!statusCode.IsSuccessStatusCode())
                {
                    result.UrlToError[baseUrlWithSegments] = GetErrorCodeString(baseUrlWithSegments, statusCode);
                    urlSegments.RemoveAt(0);
                }
                else
                {
                    workingUrlFound = baseUrl + "/" + string.Join("/", urlSegments);
                    break;
                }
            }

            // Runs only when every segmented URL failed, including when the list was empty from
            // the start.
            if (string.IsNullOrEmpty(workingUrlFound))
            {
                var urlToTest = baseUrl + "/" + fileToReach;

                var statusCode = await this._restHandler.GetUrlStatusCode(urlToTest).ConfigureAwait(false);
                if (!statusCode.IsSuccessStatusCode())
                {
                    result.UrlToError[baseUrl] = GetErrorCodeString(baseUrl, statusCode);
                }
                else
                {
                    workingUrlFound = baseUrl;
                }
            }

            result.WorkingUrlFound = workingUrlFound;

            return result;
        }

        /// <summary>
        /// Example: 404 for "root/a" gives "Unable to find 'root/a'. (HTTP Status Code 404)"; codes
        /// without a case read "Unknown error." followed by the number.
        /// </summary>
        internal static string GetErrorCodeString(string url, HttpStatusCode statusCode)
        {
            string errorMessage;
            switch (statusCode)
            {
                case HttpStatusCode.NotFound:
                    errorMessage = $"Unable to find '{url}'.";
                    break;
                case HttpStatusCode.ProxyAuthenticationRequired:
                    errorMessage = $"Unable to connect to '{url}' through system proxy or the proxy settings are incorrect.";
                    break;
                case HttpStatusCode.InternalServerError:
                    errorMessage = $"Server configuration or folder permissions error attempting to connect to '{url}'.";
                    break;
                case HttpStatusCode.Forbidden:
                    errorMessage = $"Access to '{url}' is forbidden. Please check folder permissions.";
                    break;
                default:
                    errorMessage = "Unknown error.";
                    break;
            }

            return $"{errorMessage} (HTTP Status Code {(int)statusCode})";
        }

        /// <summary>
        /// Reports the first config file in the admin folder that belongs to another survey; only
        /// when there is none does it report whether this survey's config file exists. With no
        /// admin folder both outputs keep their defaults, null and false.
        /// </summary>
        private void VerifyConfigFile(FileNode remotePathNode, string configFileName, out string otherSurveyName, out bool configExists)
        {
            otherSurveyName = null;
            configExists = false;

            var admin = remotePathNode.GetNodeByName("admin");
            if (admin != null)
            {
                var remoteConfigFiles = admin.GetNodesByNameEndingWith("_config.cgi").ToList();
                var remoteSurveyName = remoteConfigFiles
                                            .Select(c => RemoveConfigString(c.Name))
                                            .FirstOrDefault(n => n != this._lighthouseProject.GetProjectLabel());
                if (remoteSurveyName != null)
                {
                    otherSurveyName = remoteSurveyName;
                    return;
                }

                configExists = remoteConfigFiles.Any(c => c.Name == configFileName);
            }
        }

        /// <summary>
        /// Example: "Study1_config.cgi" gives "Study1".
        /// </summary>
        internal static string RemoveConfigString(string configFile) => configFile.Replace("_config.cgi", string.Empty);

        internal static void TraceLeftInPlace(string path)
        {
            Trace.WriteLine($"Leaving '{path}' in place because it was not uploaded by Lighthouse Studio.", TraceCategories.InfoCategory);
        }
        
        #endregion

        #region UnixFilePermissions
        /// <summary>
        /// Picks a mode by file name, each falling back when the host setting is empty: .cgi files
        /// 644, admin.pl and ciwweb.pl 755, other .pl files 644, everything else the HTML setting
        /// or 644. UploadSurveyFiles passes ".cgi" alone, whose extension is ".cgi", to get the CGI
        /// rule.
        /// </summary>
        private UnixFilePermissions FileToPermissions(string fileName)
        {
            if (string.Compare(Path.GetExtension(fileName), ".cgi", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new(this._surveyHostConnectionInfo.FtpConnectionInfo.CgiFilePermissions.DefaultIfNullOrEmpty("644"));
            }
            else if (string.Compare(fileName, "admin.pl", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new(this._surveyHostConnectionInfo.FtpConnectionInfo.PublicPerlFilePermissions.DefaultIfNullOrEmpty("755"));
            }
            else if (string.Compare(fileName, "ciwweb.pl", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new(this._surveyHostConnectionInfo.FtpConnectionInfo.PublicPerlFilePermissions.DefaultIfNullOrEmpty("755"));
            }
            else if (string.Compare(Path.GetExtension(fileName), ".pl", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return new(this._surveyHostConnectionInfo.FtpConnectionInfo.PerlFilePermissions.DefaultIfNullOrEmpty("644"));
            }
            else
            {
                return new(this._surveyHostConnectionInfo.FtpConnectionInfo.HtmlFilePermissions.DefaultIfNullOrEmpty("644"));
            }
        }
        #endregion

        #region Missing Files Helpers
        /// <summary>
        /// The config file is kept out of the general walk and handled here so that uploading into
        /// a folder that holds another survey's config is refused. It is compared with the checksum
        /// record only when the server already has it; otherwise it is uploaded as new.
        /// </summary>
        private void AddUploadLighthouseStudioConfigFileIfNeeded()
        {
            var uploadLighthouseStudioConfigFilePath = new FileInfo(Path.Combine(this._localUploadSourcePath, "admin", $"{this._lighthouseProject.GetProjectLabel()}_config.cgi"));
            var uploadFile = new UploadFile(uploadLighthouseStudioConfigFilePath, $"{this._remoteProjectDirectoryPath}/admin/{uploadLighthouseStudioConfigFilePath.Name}".Replace("//", "/"), this.FileToPermissions);

            var remotePathNode = this._remoteFolderRootFileNode.GetNodeByPath(this._remoteProjectDirectoryPath);

            this.VerifyConfigFile(remotePathNode, uploadLighthouseStudioConfigFilePath.Name, out var otherSurveyName, out var configExists);
            if (!string.IsNullOrEmpty(otherSurveyName))
            {
                // We don't allow uploading two different surveys into the same folder.
                // This is because the tool manipulates cgi-bin, which is shared among all surveys.
                var errorMessage = $"Uploading the survey '{this._lighthouseProject.GetProjectLabel()}' failed because the remote server already contains a Lighthouse Studio survey. Only one survey is allowed in the remote folder. The existing survey in the remote folder is named '{otherSurveyName}'.";
                Trace.WriteLine(errorMessage, TraceCategories.ErrorCategory);
                throw new AutoUploadException(errorMessage);
            }
            
            if (configExists)
            {
                this.ReverseLookup(uploadFile);
            }

            if (uploadFile.UploadAction != UploadAction.Ignore)
            {
                this._uploadFiles.Add(uploadFile);
            }
        }

        /// <summary>
        /// The access file goes to the shared cgi-bin when there is one, else to the survey's admin
        /// folder. It is always uploaded when the tree has no node of that name, otherwise only
        /// when ReverseLookup does not mark it unchanged.
        /// </summary>
        private void AddUploadAccessCgiFileIfNeeded()
        {
            var accessCgiFileName = $"{this._lighthouseProject.GetProjectLabel()}_access.cgi";

            var targetPath = this._isCommonCgiBin
                                ? $"{this._remoteCgiBinDirectoryPath}/{accessCgiFileName}"
                                : $"{this._remoteProjectDirectoryPath}/admin/{accessCgiFileName}".Replace("//", "/");

            var access = new UploadFile(new FileInfo(Path.Combine(this._localUploadSourcePath, "admin", accessCgiFileName)),
                                                                    targetPath,
                                                                    this.FileToPermissions);

            var accessCgiFileNode = this._remoteFolderRootFileNode.GetNodeByName(accessCgiFileName);
            if (accessCgiFileNode != null)
            {
                this.ReverseLookup(access);
                if (access.UploadAction != UploadAction.Ignore)
                {
                    this._uploadFiles.Add(access);
                }
            }
            else
            {
                this._uploadFiles.Add(access);
            }
        }

        /// <summary>
        /// Same rules as the access file, applied to the path file.
        /// </summary>
        private void AddUploadPathCgiFileIfNeeded()
        {
            var pathCgiFileName = $"{this._lighthouseProject.GetProjectLabel()}_path.cgi";

            var targetPath = this._isCommonCgiBin
                                ? $"{this._remoteCgiBinDirectoryPath}/{pathCgiFileName}"
                                : $"{this._remoteProjectDirectoryPath}/admin/{pathCgiFileName}".Replace("//", "/");
            
            var path = new UploadFile(new FileInfo(Path.Combine(this._localUploadSourcePath, "admin", pathCgiFileName)),
                                                                    targetPath,
                                                                    this.FileToPermissions);

            var pathCgiFileNode = this._remoteFolderRootFileNode.GetNodeByName(pathCgiFileName);
            if (pathCgiFileNode != null)
            {
                this.ReverseLookup(path);
                if (path.UploadAction != UploadAction.Ignore)
                {
                    this._uploadFiles.Add(path);
                }
            }
            else
            {
                this._uploadFiles.Add(path);
            }
        }

        /// <summary>
        /// Handles the versioned authlib and libs files. In a shared cgi-bin, another version or
        /// more than one authlib file stops the upload, since other surveys may rely on those
        /// scripts. The record is consulted only when the server already holds the same version;
        /// new files are always added, changed ones only when cgi-bin is not shared.
        /// </summary>
        private void AddLighthouseStudioLibrariesFilesIfNeeded()
        {
            var authLibFileName = $"authlib{this._lighthouseStudioVersion}.pl";
            var legacyLibFileNames = new[] { $"libs{this._lighthouseStudioVersion}.pl" };

            var authLibFileInfo = new FileInfo(Path.Combine(this._localUploadSourcePath, "cgi-bin", authLibFileName));
            var uploadFileList = new List<UploadFile>()
            {
                new UploadFile(authLibFileInfo,
                               $"{this._remoteCgiBinDirectoryPath}/{authLibFileName}",
                               this.FileToPermissions)

            };

            foreach (var fileName in legacyLibFileNames)
            {
                var libsFileInfo = new FileInfo(Path.Combine(this._localUploadSourcePath, "cgi-bin", fileName));
                uploadFileList.Add(new UploadFile(libsFileInfo, $"{this._remoteCgiBinDirectoryPath}/{fileName}", this.FileToPermissions));
            }

            // Look up remote file
            var remoteCgibinFolder = this._remoteFolderRootFileNode.GetNodeByPath(this._remoteCgiBinDirectoryPath);

            if (remoteCgibinFolder != null)
            {
                // Versions come from remote file names, so authlib9_4_2.pl gives "9_4_2" and a
                // name without a version gives null.
                var authlibFiles = remoteCgibinFolder.GetNodesByNameStartingWith("authlib").Select(f => ExtractLighthouseStudioVersionFromFileName(f.Name)).ToList();
                var versionsContainsLighthouseStudioVersion = authlibFiles.Contains(this._lighthouseStudioVersion);

                if (this._isCommonCgiBin)
                {
                    if (authlibFiles.Count > 1)
                    {
                        var versionsString = string.Join(", ", authlibFiles);

                        var errorMessage = $"The {this._remoteCgiBinDirectoryPath} folder contains multiple versions of Lighthouse Studio Perl scripts ({versionsString}). The version you are trying to upload (version {this._lighthouseStudioVersion}) will conflict with the ({versionsString}).\n\nIf you no longer have any ({versionsString}) studies relying on these files you will need to remove the ({versionsString}) files manually.  Otherwise consider creating a sub folder inside of the cgi-bin folder named similar to 'lighthousestudio{this._lighthouseStudioVersion.Replace("_", "")}'.";
                        Trace.WriteLine(errorMessage, TraceCategories.ErrorCategory);
                        throw new AutoUploadException(errorMessage);
                    }

                    if (authlibFiles.Count == 1 && authlibFiles[0] != this._lighthouseStudioVersion)
                    {
                        var existingVersion = authlibFiles[0];
                        var errorMessage = $"The {this._remoteCgiBinDirectoryPath} folder contains another version of Lighthouse Studio Perl scripts ({existingVersion}). The version you are trying to upload ({this._lighthouseStudioVersion}) will conflict with the ({existingVersion}) files.\n\nIf you no longer have any ({existingVersion}) studies relying on these files you will need to remove the ({existingVersion}) files manually.  Otherwise consider creating a sub folder inside of the cgi-bin folder named similar to 'lighthousestudio{this._lighthouseStudioVersion.Replace("_", "")}'.";
                        Trace.WriteLine(errorMessage, TraceCategories.ErrorCategory);
                        throw new AutoUploadException(errorMessage);
                    }
                }

                if (versionsContainsLighthouseStudioVersion)
                {
                    foreach (var uploadFile in uploadFileList)
                    {
                        this.ReverseLookup(uploadFile);
                    }
                }
            }

            foreach (var uploadFile in uploadFileList)
            {
                // In a shared cgi-bin an existing, changed file is left as it is rather than
                // replaced.
                if (uploadFile.UploadAction == UploadAction.Create || (uploadFile.UploadAction == UploadAction.Overwrite && !this._isCommonCgiBin))
                {
                    this._uploadFiles.Add(uploadFile);
                }
            }
        }

        #endregion

        /// <summary>
        /// When the server holds this survey's _pwds.cgi but the staged db_setup folder does not,
        /// the remote copy is deleted, dropped from the tree, and any record entry keyed by that
        /// name is removed.
        /// </summary>
        private async Task CheckRemoteIdentifiersFileIsTesting(IFtpConnection connection)
        {
            var identifiersFileName = $"{this._lighthouseProject.GetProjectLabel()}_pwds.cgi";
            var remoteIdentifiersFile = this._remoteFolderRootFileNode.GetNodeByName(identifiersFileName);
            if (remoteIdentifiersFile != null)
            {
                var stagingIdentifiersFile = new DirectoryInfo(Path.Combine(this._localUploadSourcePath, "admin", "db_setup"))
                                                .EnumerateFiles(identifiersFileName)
                                                .SingleOrDefault();
                if (stagingIdentifiersFile == null)
                {
                    await connection.DeleteFileAsync(remoteIdentifiersFile.Path).ConfigureAwait(false);

                    // Remove it from the checksum database.
                    if (this._checksumDatabase.Files.ContainsKey(identifiersFileName))
                    {
                        this._checksumDatabase.Files.Remove(identifiersFileName);
                    }

                    remoteIdentifiersFile.Parent.Children.Remove(remoteIdentifiersFile);
                }
            }
        }

        #region Remote Folder Structure

        /// <summary>
        /// Mirrors each staged top-level folder under the project path, folders only; a staged
        /// cgi-bin is skipped when cgi-bin is shared.
        /// </summary>
        private async Task CreateRemoteFolderStructure(IFtpConnection connection)
        {
            var localUploadSourceFolder = new DirectoryInfo(this._localUploadSourcePath);
            foreach (var directory in localUploadSourceFolder.EnumerateDirectories())
            {
                if (directory.Name != "cgi-bin" || !this._isCommonCgiBin)
                {
                    await this.CreateRemoteFoldersRecursively(connection, directory, this._remoteProjectDirectoryPath).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Creates the folder only when the tree lacks it, then recurses into its subfolders in
        /// either case.
        /// </summary>
        private async Task CreateRemoteFoldersRecursively(IFtpConnection connection, DirectoryInfo currentLocalDirectory, string currentRemotePath)
        {
            var parentNode = this._remoteFolderRootFileNode.GetNodeByPath(currentRemotePath);
            var tempRemotePath = $"{currentRemotePath}/{currentLocalDirectory.Name}".Replace("//", "/");
            if (this._remoteFolderRootFileNode.GetNodeByPath(tempRemotePath) == null)
            {
                // Modes by name, each used when the host setting is empty: admin 703, cgi-bin 701,
                // db_setup 703, any path containing graphics 707, others the survey folder mode or
                // 707. The tests look at the staged full path using the server's case rule.
                var folderPermissions = this._surveyHostConnectionInfo.FtpConnectionInfo.SurveyFolderPermissions.DefaultIfNullOrEmpty("707");
                if (currentLocalDirectory.FullName.EndsWith("admin", this._stringComparison))
                {
                    folderPermissions = this._surveyHostConnectionInfo.FtpConnectionInfo.AdminFolderPermissions.DefaultIfNullOrEmpty("703");
                }
                else if (currentLocalDirectory.FullName.EndsWith("cgi-bin", this._stringComparison))
                {
                    folderPermissions = this._surveyHostConnectionInfo.FtpConnectionInfo.CgiBinFolderPermissions.DefaultIfNullOrEmpty("701");
                }
                else if (currentLocalDirectory.FullName.EndsWith("db_setup", this._stringComparison))
                {
                    folderPermissions = this._surveyHostConnectionInfo.FtpConnectionInfo.DbSetupFolderPermissions.DefaultIfNullOrEmpty("703");
                }
                else if (currentLocalDirectory.FullName.IndexOf("graphics", this._stringComparison) != -1)
                {
                    folderPermissions = this._surveyHostConnectionInfo.FtpConnectionInfo.GraphicsFolderPermissions.DefaultIfNullOrEmpty("707");
                }

                await this.CreateRemoteDirectory(connection, parentNode, tempRemotePath, new UnixFilePermissions(folderPermissions)).ConfigureAwait(false);
            }

            foreach (var subDirectory in currentLocalDirectory.EnumerateDirectories())
            {
                await this.CreateRemoteFoldersRecursively(connection, subDirectory, tempRemotePath).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Creates the folder and records it in the tree and in the record's folder set. If
        /// creation fails but the folder can be entered, it already exists and is recorded the same
        /// way, so a later delete may remove it; otherwise the upload stops.
        /// </summary>
        private async Task CreateRemoteDirectory(IFtpConnection connection, FileNode parentNode, string path, UnixFilePermissions permissions)
        {
            try
            {
                await connection.CreateDirectoryAsync(path, permissions.ToOctalString()).ConfigureAwait(false);
                var directoryNode = new FileNode(path, true, false, permissions, parentNode);
                parentNode.Children.Add(directoryNode);
                this._checksumDatabase.Folders.Add(path);
            }
            catch (Exception exception)
            {
                try
                {
                    // The directory may already exist; changing into it confirms that.
                    await connection.ChangeWorkingDirectoryAsync(path).ConfigureAwait(false);
                    await connection.ChangeWorkingDirectoryAsync("/").ConfigureAwait(false);
                    var directoryNode = new FileNode(path, true, false, permissions, parentNode);
                    parentNode.Children.Add(directoryNode);
                    this._checksumDatabase.Folders.Add(path);
                }
                catch
                {
                    var errorMessage = $"Unable to create remote directory {path}. Check your server permissions and try again. More information: {exception.Message}";
                    Trace.WriteLine(errorMessage, TraceCategories.ErrorCategory);
                    throw new AutoUploadException(errorMessage);
                }
            }
        }

        #endregion

        #region CollectUploadFiles

        /// <summary>
        /// Fills _uploadFiles in a fixed order: the walk of the staged survey folder, the shared
        /// cgi-bin contents when there is one, then the config, access, path and library files,
        /// then admin.pl and ciwweb.pl. Names in the ignore set are skipped by the walk because
        /// they get their own rules. Since the set keeps the first entry per remote path, an
        /// earlier entry wins any overlap.
        /// </summary>
        private async Task CollectUploadFiles(IFtpConnection connection)
        {
            var ignoreFiles = new HashSet<string>()
            {
                "admin.pl",
                "ciwweb.pl",
                $"authlib{this._lighthouseStudioVersion}.pl",
                $"{this._lighthouseProject.GetProjectLabel()}_path.cgi",
                $"{this._lighthouseProject.GetProjectLabel()}_config.cgi",
                $"{this._lighthouseProject.GetProjectLabel()}_access.cgi",
                ThumbsDbFileName
            };

            // Populates the list to be uploaded
            var currentDirectory = new DirectoryInfo(this._localUploadSourcePath);
            this.DeepRecursiveFileAdder(currentDirectory, this._remoteProjectDirectoryPath, true, ignoreFiles);

            if (this._isCommonCgiBin)
            {
                currentDirectory = new DirectoryInfo(Path.Combine(this._localUploadSourcePath, "cgi-bin"));
                this.DeepRecursiveFileAdder(currentDirectory, this._remoteCgiBinDirectoryPath, false, ignoreFiles);
            }

            this.AddUploadLighthouseStudioConfigFileIfNeeded();
            this.AddUploadAccessCgiFileIfNeeded();
            this.AddUploadPathCgiFileIfNeeded();
            this.AddLighthouseStudioLibrariesFilesIfNeeded();

            await this.UploadAdminCgi(connection).ConfigureAwait(false);
            await this.GetOrUploadCiwwebPl(connection).ConfigureAwait(false);
        }

        /// <summary>
        /// admin.pl goes to cgi-bin with the public Perl mode. When no node named admin.pl is found
        /// from the project folder it is always uploaded. Otherwise a changed file is uploaded
        /// unless cgi-bin is shared, and an unchanged file with a different remote mode is chmodded
        /// in place when the server allows it.
        /// </summary>
        private async Task UploadAdminCgi(IFtpConnection connection)
        {
            var sourceFile = new FileInfo(Path.Combine(this._localUploadSourcePath, "cgi-bin", "admin.pl"));
            var permissions = this._surveyHostConnectionInfo.FtpConnectionInfo.PublicPerlFilePermissions.DefaultIfNullOrEmpty("755");

            var rootFolderRemoteProject = this._remoteFolderRootFileNode.GetNodeByPath(this._remoteProjectDirectoryPath);
            var adminPlFileNode = rootFolderRemoteProject.GetNodeByName("admin.pl");
            var f = new UploadFile(sourceFile, this._remoteCgiBinDirectoryPath + "/admin.pl", _ => new UnixFilePermissions(permissions));
            if (adminPlFileNode != null)
            {
                this.ReverseLookup(f);
                if (f.UploadAction != UploadAction.Ignore && !this._isCommonCgiBin)
                {
                    this._uploadFiles.Add(f);
                }
                else if (f.UploadAction == UploadAction.Ignore && connection.CanChMod && adminPlFileNode.Permissions.ToOctalString() != permissions)
                {
                    // If the file is unchanged and doesn't need to be re-uploaded, but the ftp
                    // user can change file modes, we still need to change the permissions of the
                    // file to be correct.
                    await connection.ChangeModeAsync(adminPlFileNode.Path, permissions).ConfigureAwait(false);
                    adminPlFileNode.Permissions = new UnixFilePermissions(permissions);
                }
            }
            else
            {
                this._uploadFiles.Add(f);
            }
        }

        /// <summary>
        /// Same rules as UploadAdminCgi, applied to ciwweb.pl.
        /// </summary>
        private async Task GetOrUploadCiwwebPl(IFtpConnection connection)
        {
            var sourceFile = new FileInfo(Path.Combine(this._localUploadSourcePath, "cgi-bin", "ciwweb.pl"));
            var permissions = this._surveyHostConnectionInfo.FtpConnectionInfo.PublicPerlFilePermissions.DefaultIfNullOrEmpty("755");

            var rootFolderRemoteProject = this._remoteFolderRootFileNode.GetNodeByPath(this._remoteProjectDirectoryPath);
            var ciwwebPlFileNode = rootFolderRemoteProject.GetNodeByName("ciwweb.pl");
            var f = new UploadFile(sourceFile, this._remoteCgiBinDirectoryPath + "/ciwweb.pl", _ => new UnixFilePermissions(permissions));
            if (ciwwebPlFileNode != null)
            {
                this.ReverseLookup(f);
                if (f.UploadAction != UploadAction.Ignore && !this._isCommonCgiBin)
                {
                    this._uploadFiles.Add(f);
                }
                else if (f.UploadAction == UploadAction.Ignore && connection.CanChMod && ciwwebPlFileNode.Permissions.ToOctalString() != permissions)
                {
                    // If the file is unchanged and doesn't need to be re-uploaded, but the ftp
                    // user can change file modes, we still need to change the permissions of the
                    // file to be correct.
                    await connection.ChangeModeAsync(ciwwebPlFileNode.Path, permissions).ConfigureAwait(false);
                    ciwwebPlFileNode.Permissions = new UnixFilePermissions(permissions);
                }
            }
            else
            {
                this._uploadFiles.Add(f);
            }
        }

        /// <summary>
        /// Walks the staged folders, mirroring each into the remote path, and adds each file
        /// ReverseLookup marks as new or changed. The ignore set is matched ignoring case. With
        /// ignoreCgiBin set, a staged cgi-bin is skipped when cgi-bin is shared, because
        /// CollectUploadFiles walks it separately into the shared path.
        /// </summary>
        private void DeepRecursiveFileAdder(DirectoryInfo currentDirectory, string currentRemotePath, bool ignoreCgiBin, HashSet<string> ignoreFiles)
        {
            if (currentDirectory.Name == "cgi-bin" && this._isCommonCgiBin && ignoreCgiBin)
            {
                return;
            }

            foreach (FileInfo file in currentDirectory.EnumerateFiles())
            {
                if (!ignoreFiles.Contains(file.Name, StringComparer.OrdinalIgnoreCase))
                {
                    // The double-slash replacement covers a project path of "/": "//admin/x.cgi"
                    // becomes "/admin/x.cgi".
                    var f = new UploadFile(file, $"{currentRemotePath}/{file.Name}".Replace("//", "/"), this.FileToPermissions);
                    this.ReverseLookup(f);
                    if (f.UploadAction == UploadAction.Create || f.UploadAction == UploadAction.Overwrite)
                    {
                        this._uploadFiles.Add(f);
                    }
                }
            }
            
            foreach (DirectoryInfo d in currentDirectory.EnumerateDirectories())
            {
                var tempRemotePath = $"{currentRemotePath}/{d.Name}";
                this.DeepRecursiveFileAdder(d, tempRemotePath, ignoreCgiBin, ignoreFiles);
            }
        }

        #endregion

        #region UploadSurveyFiles

        /// <summary>
        /// Starts every upload at once on the shared connection and waits for all of them. Only
        /// when all succeed is the record, now holding new folders and files, gzipped and written
        /// to the survey's admin folder; a failure leaves the earlier record on the server. With
        /// nothing to upload the record is not rewritten.
        /// </summary>
        private async Task UploadSurveyFiles(IFtpConnection connection)
        {
            if (!this._uploadFiles.Any())
            {
                Trace.WriteLine("There are no files to upload.", TraceCategories.InfoCategory);
                return;
            }

            var sb = new StringBuilder();
            var uploadTasks = new List<Task>();
            foreach (var uploadFile in this._uploadFiles)
            {
                sb.AppendLine("Uploading file to " + uploadFile.RemoteFilePath + " with " + uploadFile.RemotePermissions.ToOctalString());
                uploadTasks.Add(this.UploadFileAsync(connection, uploadFile));
            }

            Trace.WriteLine(sb.ToString(), TraceCategories.InfoCategory);
            await Task.WhenAll(uploadTasks).ConfigureAwait(false);

            // Upload checksum cgi file
            var checksumDbFileBytes = await this.SerializeChanges().ConfigureAwait(false);

            using var tempFile = new DisposableTemporaryFile(null);
            File.WriteAllBytes(tempFile.FileName, checksumDbFileBytes);

            var checksumUploadRemotepath = $"{this._remoteProjectDirectoryPath}/admin/{this._checksumDbFileName}".Replace("//", "/");
            // The record file gets the same mode as other CGI files.
            await connection.UploadFileAsync(tempFile.FileName, checksumUploadRemotepath, this.FileToPermissions(".cgi").ToOctalString()).ConfigureAwait(false);

            // After the checksum file is uploaded, we set the permissions of the ciwweb.pl and admin.pl files
            // so that the server can execute them.
            var ciwwebPlPermissions = this._surveyHostConnectionInfo.FtpConnectionInfo.PublicPerlFilePermissions.DefaultIfNullOrEmpty("755");
            // Mode changes apply only to nodes the tree holds, and only when the server supports
            // chmod and the mode differs.
            var ciwwebPlFileNode = this._remoteFolderRootFileNode.GetNodeByName("ciwweb.pl");
            if (connection.CanChMod && ciwwebPlFileNode != null && ciwwebPlFileNode.Permissions.ToOctalString() != ciwwebPlPermissions)
            {
                await connection.ChangeModeAsync(ciwwebPlFileNode.Path, ciwwebPlPermissions).ConfigureAwait(false);
                ciwwebPlFileNode.Permissions = new UnixFilePermissions(ciwwebPlPermissions);
            }

            var adminPlFileNode = this._remoteFolderRootFileNode.GetNodeByName("admin.pl");
            if (connection.CanChMod && adminPlFileNode != null && adminPlFileNode.Permissions.ToOctalString() != ciwwebPlPermissions)
            {
                await connection.ChangeModeAsync(adminPlFileNode.Path, ciwwebPlPermissions).ConfigureAwait(false);
                adminPlFileNode.Permissions = new UnixFilePermissions(ciwwebPlPermissions);
            }
        }

        /// <summary>
        /// Calls the admin module in order: find its URL, check the database for a name clash,
        /// apply the survey's changes and, when the response gives a password offset, add passwords
        /// from that offset. A failed check stops the upload; the later calls are not cancellable.
        /// </summary>
        private async Task ApplyRemoteSurveySetup(IProgress<ProgressUpdate> progress)
        {
            await this.CheckAdminUrl(progress).ConfigureAwait(false);

            progress?.Report(double.NaN, "Checking database for survey name conflicts...");
            var setupCheckResponseModel = await this._adminModuleApiProvider.SetupCheck().ConfigureAwait(false);
            if (setupCheckResponseModel.IsSuccess)
            {
                Trace.WriteLine("Checking database for survey name conflicts succeeded.", TraceCategories.InfoCategory);
            }
            else
            {
                var errorMessage = "Checking database for survey name conflicts failed: " + setupCheckResponseModel.Error;
                Trace.WriteLine(errorMessage, TraceCategories.ErrorCategory);
                throw new AutoUploadException(errorMessage);
            }

            progress?.Report(double.NaN, "Applying changes...");
            var applyChangesResponseModel = await this._adminModuleApiProvider.ApplyChanges(CancellationToken.None).ConfigureAwait(false);
            if (applyChangesResponseModel.PasswordOffset.HasValue)
            {
                progress?.Report(double.NaN, "Applying changes, this may take a little while...");
                await this._adminModuleApiProvider.AddPasswords(applyChangesResponseModel.PasswordOffset.Value, CancellationToken.None).ConfigureAwait(false);
            }
        }
        #endregion

        #region Errors Resolution

        #region ReverseLookup
        /// <summary>
        /// Decides how a file is treated by comparing its local hash with the record entry for its
        /// remote path. Same hash and a node of that name in the tree: Ignore. Different hash and a
        /// node present: Overwrite, sent to the path plus ".NEW" and swapped in afterwards. No
        /// entry or no node: the action stays Create from the constructor. The node check is by
        /// file name, not by path.
        /// </summary>
        private void ReverseLookup(UploadFile uploadFile)
        {
            bool remoteFileExists = this._remoteFolderRootFileNode.GetNodeByName(uploadFile.LocalFile.Name) != null;

            this._checksumDatabase.Files.TryGetValue(uploadFile.RemoteFilePath, out var currentChecksum);

            if (currentChecksum != null && currentChecksum == uploadFile.Hash && remoteFileExists)
            {
                uploadFile.UploadAction = UploadAction.Ignore;
            }
            else if (currentChecksum != null && currentChecksum != uploadFile.Hash && remoteFileExists)
            {
                uploadFile.UploadAction = UploadAction.Overwrite;
                // Sending beside the old file keeps it in place until the new copy has fully
                // arrived.
                uploadFile.RemoteFilePath = uploadFile.RemoteFilePath + ".NEW";
                async Task PostUploadAction(IFtpConnection connection, UploadFile uploadedFile)
                {
                    // Example: "/p/admin/x.cgi.NEW" loses its last 4 characters to give
                    // "/p/admin/x.cgi".
                    var finalName = uploadedFile.RemoteFilePath.Remove(uploadedFile.RemoteFilePath.Length - 4);

                    await connection.DeleteFileAsync(finalName).ConfigureAwait(false);
                    await connection.RenameAsync(uploadedFile.RemoteFilePath, finalName).ConfigureAwait(false);
                    // The path is reset before UploadFileAsync records the checksum, so the database is
                    // keyed by the final path and not by the ".NEW" path.
                    uploadedFile.RemoteFilePath = finalName;
                }
                uploadFile.PostUploadAction = PostUploadAction;
            }
        }
        #endregion

        #region DeleteFilesUsingChecksum

        /// <summary>
        /// Deletes, depth-first, every node marked as created here and reports whether everything
        /// in this folder went. Each subfolder is fully processed before it is considered, so its
        /// contents are gone before its own delete starts; deletes within one folder run
        /// concurrently. A subfolder is removed only when all its contents were removed and it is
        /// itself marked.
        /// </summary>
        private async Task<bool> RemoveFilesUsingChecksum(IFtpConnection connection, FileNode current, IProgress<ProgressUpdate> progress)
        {
            var removeTasks = new List<Task>();
            var removedEverything = true;

            foreach (var child in current.Children)
            {
                if (child.IsDirectory)
                {
                    bool childAndChildrenRemoved = await this.RemoveFilesUsingChecksum(connection, child, progress).ConfigureAwait(false);

                    if (childAndChildrenRemoved && child.IsChecksumKnown)
                    {
                        removeTasks.Add(DeleteEmptyDirectory(child.Path));
                    }
                    else
                    {
                        removedEverything = false;
                        TraceLeftInPlace(child.Path);
                    }
                }
                else
                {
                    if (child.IsChecksumKnown)
                    {
                        removeTasks.Add(DeleteFileOnRemote(child.Path));
                    }
                    else
                    {
                        removedEverything = false;
                        TraceLeftInPlace(child.Path);
                    }
                }
            }

            await Task.WhenAll(removeTasks).ConfigureAwait(false);
            return removedEverything;

            #region Local functions
            async Task DeleteEmptyDirectory(string path)
            {
                progress?.Report(double.NaN, "Deleting folder '" + path + "'...");
                await connection.DeleteDirectoryAsync(path, false).ConfigureAwait(false);
            }

            async Task DeleteFileOnRemote(string path)
            {
                progress?.Report(double.NaN, "Deleting file '" + path + "'...");
                await connection.DeleteFileAsync(path).ConfigureAwait(false);
            }
            #endregion
        }

        /// <summary>
        /// Marks nodes as created here: every folder and file path in the record, plus the checksum
        /// file, the survey's _qst.cgi file and error log files found by name from the project
        /// node. Record paths missing from the tree are skipped.
        /// </summary>
        private void MarkLocalCreatedFiles(FileNode remotePathNode)
        {
            // Loop through the checksum database and mark these files/folders as previously uploaded
            foreach (var folderPath in this._checksumDatabase.Folders)
            {
                var createdByLighthouseFolderNodeByPath = this._remoteFolderRootFileNode.GetNodeByPath(folderPath);
                if (createdByLighthouseFolderNodeByPath != null)
                {
                    createdByLighthouseFolderNodeByPath.IsChecksumKnown = true;
                }
            }

            foreach (var filePair in this._checksumDatabase.Files)
            {
                var createdByLighthouseFileNodeByPath = this._remoteFolderRootFileNode.GetNodeByPath(filePair.Key);
                if (createdByLighthouseFileNodeByPath != null)
                {
                    createdByLighthouseFileNodeByPath.IsChecksumKnown = true;
                }
            }

            // Loop through the remote known files and mark these files as previously uploaded
            var checksumDbFileName = this._checksumDbFileName;
            var checksumDbFile = remotePathNode.GetNodeByName(checksumDbFileName);
            if (checksumDbFile != null)
            {
                checksumDbFile.IsChecksumKnown = true;
            }

            var qstFileName = $"{this._lighthouseProject.GetProjectLabel()}_qst.cgi";
            var qstFile = remotePathNode.GetNodeByName(qstFileName);
            if (qstFile != null)
            {
                qstFile.IsChecksumKnown = true;
            }

            // Mark error logs
            var errorLogFiles = remotePathNode.GetNodesByNameEndingWith("_ACBC_log.cgi")
                                              .Concat(remotePathNode.GetNodesByNameEndingWith("error_log.cgi"));
            foreach (var errorLogFile in errorLogFiles)
            {
                errorLogFile.IsChecksumKnown = true;
            }
        }

        /// <summary>
        /// Asks the admin module to drop the survey's tables. On failure the user is asked whether
        /// to go on; only Cancel stops the delete, while Yes and No both continue with removing the
        /// files.
        /// </summary>
        private async Task ApplyDropTables(IProgress<ProgressUpdate> progress)
        {
            progress?.Report(double.NaN, "Applying changes...");
            var deleteDbTablesResponseModel = await this._adminModuleApiProvider.DeleteDbTables().ConfigureAwait(false);
            if (!deleteDbTablesResponseModel.IsSuccess)
            {
                Trace.WriteLine("Failed.", TraceCategories.ErrorCategory);

                if (LighthouseApplicationSingleton.Instance.DialogService.Present($"An error occured while checking remote survey path for removal: {deleteDbTablesResponseModel.Error} Do you still want to remove the survey files?", "Lighthouse Studio", UserInteractionOption.YesNoCancel, UserInteractionIcon.Warning) == UserInteractionResult.Cancel)
                {
                     Trace.WriteLine("Canceled operation.");
                     throw new OperationCanceledException();
                }

                Trace.WriteLine("Continuing anyway.");
            }
            else
            {
                Trace.WriteLine("Success.", TraceCategories.InfoCategory);
            }
        }

        /// <summary>
        /// Removes this survey's files from a shared cgi-bin: only files whose names start with the
        /// project label and that are marked. A cgi-bin inside the survey folder is left to the
        /// checksum walk.
        /// </summary>
        private async Task DeleteAccess(IFtpConnection connection, IProgress<ProgressUpdate> progress)
        {
            if (!this._isCommonCgiBin)
            {
                // Nothing to do - don't want to delete remote study access.cgi file.
                return;
            }

            // Get remote cgi-bin folder
            var rootCgibin = this._remoteFolderRootFileNode.GetNodeByPath(this._remoteCgiBinDirectoryPath);
            if (rootCgibin == null)
            {
                // Nothing to do - no remote cgi-bin folder
                return;
            }

            // Get all files in cgi-bin folder for the given project.
            var projectLabel = this._lighthouseProject.GetProjectLabel();
            var deleteTasks = new List<Task>();

            foreach (var node in rootCgibin.Children)
            {
                // Example with label "Study1": a marked Study1_access.cgi is deleted, while files
                // of other surveys stay.
                if (!node.IsDirectory && node.IsChecksumKnown && node.Name.StartsWith(projectLabel, this._stringComparison))
                {
                    // Create delete task and add it to the list
                    deleteTasks.Add(DeleteFileOnRemote(node.Path));
                }
            }

            // Wait for all tasks to complete
            await Task.WhenAll(deleteTasks).ConfigureAwait(false);

            async Task DeleteFileOnRemote(string path)
            {
                progress?.Report(double.NaN, "Deleting file '" + path + "'...");
                await connection.DeleteFileAsync(path).ConfigureAwait(false);
            }
        }
        #endregion

        #region Checksum serialization/persistence

        /// <summary>
        /// Serializes the record to JSON, encodes it as UTF-8 and gzips it; RestoreChecksumDatabase
        /// reverses the steps. Returns null when there is no record.
        /// </summary>
        private async Task<byte[]> SerializeChanges()
        {
            if (this._checksumDatabase == null)
            {
                // Nothing to persist.
                return null;
            }

            byte[] checksumDbFileBytes = null;

            #region GZip and Serialize Checksum Data
            using (var streamToZip = new MemoryStream())
            {
                // This is created in a using block so that the GZipStream is flushed and closed before actually getting the data because the ToArray() function will not work otherwise.
                using (var gzipStream = new GZipStream(streamToZip, CompressionMode.Compress, true))
                {
                    var serialized = JsonConvert.SerializeObject(this._checksumDatabase);
                    var serializedBytes = Encoding.UTF8.GetBytes(serialized);
                    await gzipStream.WriteAsync(serializedBytes, 0, serializedBytes.Length).ConfigureAwait(false);
                }

                // Read after the gzip stream is disposed, which writes its final block; leaveOpen
                // keeps this stream usable.
                checksumDbFileBytes = streamToZip.ToArray();
            }
            #endregion

            return checksumDbFileBytes;
        }
        #endregion

        #endregion

        /// <summary>
        /// Uploads one file, runs its swap step when it replaces an existing file, then records its
        /// hash under the final remote path. Uploads run concurrently, so the dictionary update is
        /// locked. A failure is traced and rethrown, which makes the WhenAll in UploadSurveyFiles
        /// fail.
        /// </summary>
        private async Task UploadFileAsync(IFtpConnection connection, UploadFile uploadFile)
        {
            try
            {
                await connection.UploadFileAsync(uploadFile.LocalFile.FullName, uploadFile.RemoteFilePath, uploadFile.RemotePermissions.ToOctalString()).ConfigureAwait(false);

                if (uploadFile.PostUploadAction != null)
                {
                    await uploadFile.PostUploadAction(connection, uploadFile).ConfigureAwait(false);
                }
                
                // Add to checksum database
                lock (this._checksumDatabase.Files)
                {
                    this._checksumDatabase.Files[uploadFile.RemoteFilePath] = uploadFile.Hash;
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Failed to upload file: " + uploadFile.LocalFile.FullName + " to " + uploadFile.RemoteFilePath + ". Error: " + exception.Message, TraceCategories.ErrorCategory);
                throw;
            }
        }

        #region Checksum DB Helper

        /// <summary>
        /// Downloads the remote record to a temp file, gunzips it and parses the JSON. The current
        /// format maps full remote paths to hashes; when it parses to an empty record, the legacy
        /// list format is read instead and every path gets the home folder prepended. Example: home
        /// "/home/u" and legacy folder "/public_html/Study1" give "/home/u/public_html/Study1".
        /// Whitespace-only content leaves the record unset.
        /// </summary>
        private async Task RestoreChecksumDatabase(IFtpConnection connection, string checksumDbPath)
        {
            using var tempFile = new DisposableTemporaryFile(".cgi");
            // First, download the remote file.
            await connection.DownloadFileAsync(checksumDbPath, tempFile.FileName).ConfigureAwait(false);

            // Decompress the downloaded checksum file into memory.
            using var zippedFileStream = new FileStream(tempFile.FileName, FileMode.Open, FileAccess.Read);
            using var unzippedStream = new MemoryStream();
            using (var gzipStream = new GZipStream(zippedFileStream, CompressionMode.Decompress, true))
            {
                await gzipStream.CopyToAsync(unzippedStream).ConfigureAwait(false);    // This writes the unzipped contents of the gzip stream to the memory stream
            }

            // Now, deserialize the unzipped stream into a json string
            var jsonString = Encoding.UTF8.GetString(unzippedStream.ToArray()).Trim();
            if (!string.IsNullOrEmpty(jsonString))
            {
                this._checksumDatabase = TryDeserialize<ChecksumDatabase>(jsonString);

                if (this._checksumDatabase.Files.Any() || this._checksumDatabase.Folders.Any())  // Newer checksum file.
                {
                    return;
                }

                // Backwards compatibility
                var legacyStructure = TryDeserialize<LegacyChecksumDatabase>(jsonString);
                var prefix = "";
                if (connection.HomeDirectory != "/")
                {
                    prefix = connection.HomeDirectory;
                }

                this._checksumDatabase.Folders = new HashSet<string>(legacyStructure.Folders.Select(f => prefix + f));
                this._checksumDatabase.Files = legacyStructure.Files.ToDictionary(k => prefix + k.Name, v => v.Checksum);
            }
        }

        /// <summary>
        /// Returns a new empty instance when the JSON does not fit TResult; only
        /// JsonSerializationException is absorbed, so other JSON errors reach the caller.
        /// </summary>
        internal static TResult TryDeserialize<TResult>(string jsonString) where TResult : class, new()
        {
            try
            {
                var checksumDb = JsonConvert.DeserializeObject<TResult>(jsonString);
                return checksumDb;
            }
            catch (JsonSerializationException)
            {
            }

            return new TResult();
        }

        /// <summary>
        /// Older record layout, read only as a fallback: folder paths and name and hash pairs
        /// without the home folder prefix.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private class LegacyChecksumDatabase
        {
            public List<string> Folders { get; set; }

            public List<LegacyFile> Files { get; set; }

            public class LegacyFile
            {
                public string Name { get; set; }
                public string Checksum { get; set; }
            }
        }

        /// <summary>
        /// Current record layout: remote folder paths created here and a map from remote file path
        /// to hash text. Both default to empty, so a record missing either part still loads.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private class ChecksumDatabase
        {
            public ISet<string> Folders { get; set; } = new HashSet<string>();

            public IDictionary<string, string> Files { get; set; } = new Dictionary<string, string>();
        }

        /// <summary>
        /// Ignore means unchanged on the server, Create means uploaded to its final path, Overwrite
        /// means sent as .NEW and swapped in afterwards.
        /// </summary>
        private enum UploadAction
        {
            Ignore,
            Create,
            Overwrite
        }

        /// <summary>
        /// A planned upload. The constructor reads the whole local file to compute its SHA-1 hash,
        /// so the file must exist when this is built. Equality and hash code use the remote path
        /// ignoring case, which is what keeps one entry per target in _uploadFiles.
        /// </summary>
        private class UploadFile
        {
            public UploadFile(FileInfo localFile, string remoteFilePath, Func<string, UnixFilePermissions> remotePermissionsFunc)
            {
                this.LocalFile = localFile;
                this.RemoteFilePath = remoteFilePath;
                this.RemotePermissions = remotePermissionsFunc(localFile.Name);
                this.UploadAction = UploadAction.Create;

                using var stream = localFile.OpenRead();
                using var hasher = SHA1.Create();
                var hashBytes = hasher.ComputeHash(stream);
                // BitConverter gives upper-case hex pairs joined by hyphens, and record entries
                // are compared in exactly that form.
                this.Hash = BitConverter.ToString(hashBytes);
            }

            public FileInfo LocalFile { get; }

            public string RemoteFilePath { get; set; }

            public UnixFilePermissions RemotePermissions { get; }

            public UploadAction UploadAction { get; set; }

            public string Hash { get; }

            /// <summary>
            /// Optional step run after the upload and before the hash is recorded; ReverseLookup
            /// sets it for overwrites.
            /// </summary>
            public Func<IFtpConnection, UploadFile, Task> PostUploadAction { get; set; }

            public override string ToString() => $"{this.RemoteFilePath} => {this.Hash} => {this.UploadAction}";

            public override bool Equals(object obj) => obj is UploadFile item &&
                                                       string.Equals(this.RemoteFilePath, item.RemoteFilePath, StringComparison.OrdinalIgnoreCase);

            public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(this.RemoteFilePath);
        }

        /// <summary>
        /// Example: "authlib9_4_2.pl" gives "9_4_2"; a name without three underscore-joined numbers
        /// gives null.
        /// </summary>
        private static string ExtractLighthouseStudioVersionFromFileName(string fileName)
        {
            var match = Regex.Match(fileName, @"\d+_\d+_\d+");
            if (match.Success)
            {
                return match.Value;
            }

            return null;
        }

        /// <summary>
        /// Forwards every report and remembers the last non-blank status as the current stage. The
        /// field is volatile because staging reports from a pool thread while the error handler
        /// reads it on another.
        /// </summary>
        private class StageTrackingProgress : IProgress<ProgressUpdate>
        {
            private readonly IProgress<ProgressUpdate> _inner;
            private volatile string _currentStage;

            public StageTrackingProgress(IProgress<ProgressUpdate> inner)
            {
                this._inner = inner;
            }

            public string CurrentStage => this._currentStage;

            public void Report(ProgressUpdate value)
            {
                if (value != null && !string.IsNullOrWhiteSpace(value.Status))
                {
                    this._currentStage = value.Status;
                }

                this._inner?.Report(value);
            }
        }

        #endregion
    }
}
