/*
 * Builds, deploys and opens local copies of a survey project on the local test server, and reads
 * back or resets the data they collect. RunTestOrPreviewStudy is the main path: it verifies the
 * project, prepares a destination folder, rebuilds it through
 * BuildUpdateUploadFolderForTestOrPreview under a progress dialog, then composes a localhost URL
 * and opens it in a preview window or the default browser. Folder locations come from
 * UploadModeToFolderName joined to GetLocalTestFolderRoot, so every method that names a folder
 * resolves the same path for the same mode. The menu methods wrap these steps for user commands,
 * and GetWebPage fetches a page or downloads a file into the project folder while polling for
 * cancellation.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;
using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.WPF.Views;
using BRASATEC.LighthouseStudio.ViewModels;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.ApiProvider.AdminModule;
using BRASATEC.Desktop.ApiProvider.AdminModule.Models;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Core;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.WPF.Windows;
using TestSurveySettingsViewModel = BRASATEC.LighthouseStudio.Core.ViewModels.TestSurveySettingsViewModel;
using TestSurveySettingsWindow = BRASATEC.LighthouseStudio.Core.WPF.Views.TestSurveySettingsWindow;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Extension methods on ILighthouseProject; they keep no state of their own and share only
    /// LighthouseApplicationSingleton.Instance for the server port, dialogs and program data
    /// folder.
    /// </summary>
    public static class ProjectTestExtensions
    {
        /// <summary>
        /// Builds an admin-module URL for the Test Survey folder that carries the study name and
        /// the admin credentials inside one encoded query value rather than as separate parameters.
        /// </summary>
        public static string GetTestAdminModuleLink(this ILighthouseProject lighthouseProject)
        {
            AdminModuleCredentials adminModuleCredentials = lighthouseProject.ServerSettings.AdminUser;

            var raw = "hid_page=study_summary&hid_studyname=" + lighthouseProject.GetProjectLabel() + "&hid_javascript=1&username=" + adminModuleCredentials.UserName + "&password=" + adminModuleCredentials.Password;
            // Each UTF-8 byte is lowered by 30 and written as a decimal of at least two digits, so
            // 'h' (104) becomes "74" and '=' (61) becomes "31"; the pieces are then joined in
            // order.
            var bytes = Encoding.UTF8.GetBytes(raw).Select(b => (b - 30).ToString("00"));
            raw = bytes.Aggregate((x, y) => x + y);

            // The folder is fixed to "Test Survey", the name UploadModeToFolderName gives every
            // local test mode, so the link only reaches a survey that has already been built
            // there.
            return $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/Test Survey/cgi-bin/admin.pl?s=" + raw;
        }

        /// <summary>
        /// Verifies, builds and opens a test or preview. A startPage above 0 overrides the computed
        /// first page, and any failure other than cancellation ends as a logged error and a message
        /// instead of reaching the caller.
        /// </summary>
        public static void RunTestOrPreviewStudy(this ILighthouseProject lighthouseProject, UploadType uploadType, bool displayModal, PreviewType previewType = PreviewType.Undefined, int startPage = 0)
        {
            try
            {
                // Check if local test server is running
                CheckLocalWebServerRunning();

                // Run verify on project
                var errorList = lighthouseProject.StudyVerify(null, default, uploadType != UploadType.LocalPreview);

                // If there are errors cancel run
                if (errorList.GetErrorCount() > 0)
                {
                    // add Display error window
                    if (displayModal == true)
                    {
                        // add verify project window
                        var errorListWindow = new ErrorListWindow();
                        errorListWindow.Initialize(errorList, false, true);
                        LighthouseApplicationSingleton.Instance.DialogService.Show(errorListWindow);
                    }
                    else
                    {
                        // Non-modal callers get no window; this exception is caught by the general
                        // handler at the end of the method, which logs it and presents its
                        // message.
                        throw new Exception("There are errors in the project that need to be resolved before " + (uploadType == UploadType.LocalPreview ? "previewing" : "running") + " the questionnaire.");
                    }
                    return;
                }

                var destinationFolderName = UploadModeToFolderName(uploadType, previewType);
                // Preview folders are emptied before each build, while test folders keep their
                // existing contents.
                lighthouseProject.EnsureLocalTestDestinationFolderExists(destinationFolderName, uploadType == UploadType.LocalPreview);

                // The build runs as the form's action on an STA thread, and the form itself is
                // passed to the builder as the progress sink.
                var setupForm = new TextProgressForm { RunMode = ApartmentState.STA };
                setupForm.Action = () => { lighthouseProject.BuildUpdateUploadFolderForTestOrPreview(uploadType, previewType, setupForm, default); return Task.CompletedTask; };

                var result = LighthouseApplicationSingleton.Instance.DialogService.Show(setupForm);
                // Show returns a nullable bool, and anything other than true stops here without
                // opening a URL.
                if (result != true)
                {
                    return;
                }

                var startPageNo = 0;
                var userDataFromUrl = string.Empty;
                if(uploadType == UploadType.LocalTest)
                {
                    // For a plain local test with no login question, no respondent identifiers and
                    // no link variables, the survey starts at page 1 instead of 0; any one of them
                    // keeps page 0.
                    if (!lighthouseProject.QuestionManager.Any<IQuestion>(q => q.QuestionType == QuestionType.Login) &&
                        !lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Any<RespondentIdentifier>() &&
                        !lighthouseProject.SurveyAccessManager.LinkVariables.Any<LinkVariable>())
                    {
                        startPageNo = 1;
                    }
                }

                if (uploadType == UploadType.LocalTestWithOptions)
                {
                    // The options chosen in the test settings dialog travel to the survey scripts
                    // as a single query value.
                    userDataFromUrl = "&hid_test_mode_settings=" + lighthouseProject.RunSurveyOptions.ToPerlTestModeSettings();
                }

                // An explicit start page wins over the page 1 chosen above.
                if (startPage > 0)
                {
                    startPageNo = startPage;
                }

                string performPreviewParameters = string.Empty;

                if (uploadType == UploadType.LocalPreview)
                {
                    // Preview carries its own page parameter, so hid_pagenum is added only for the
                    // test modes; for example, LocalTest with startPage 0 and no login setup
                    // appends "&hid_pagenum=1".
                    performPreviewParameters = GetPreviewParameters(previewType, startPage);
                }
                else
                {
                    userDataFromUrl = userDataFromUrl + string.Format("&hid_pagenum={0}", startPageNo);
                }

                // The study URL joins the escaped folder (for example "Test%20Survey"), the study
                // name, the project id as hid_test_mode and the preview or page parameters. The
                // admin-module mode replaces all of it with the encoded admin link.
                string projectUrl = uploadType != UploadType.LocalTestAdminModule
                    ? $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/{Uri.EscapeDataString(destinationFolderName)}/cgi-bin/ciwweb.pl?hid_studyname={lighthouseProject.GetProjectLabel()}&hid_test_mode={lighthouseProject.ProjectId}{performPreviewParameters}{userDataFromUrl}"
                    : GetTestAdminModuleLink(lighthouseProject);

                // Project and study-navigator previews open in an in-app web window. Every other
                // case, including all test modes called with PreviewType.Undefined, goes to the
                // external browser.
                switch (previewType)
                {
                    case PreviewType.Project:
                    case PreviewType.StudyNavigator:
                        try
                        {
                            var previewWin = new WebPreviewWindow
                            {
                                DataContext = new WebPreviewViewModel(projectUrl)
                            };
                            LighthouseApplicationSingleton.Instance.DialogService.Show(previewWin);
                        }
                        catch (Exception ex)
                        {
                            // Only the message survives in the rethrown exception; the outer
                            // handler then logs and presents it.
                            throw new Exception("The following error occurred: " + ex.Message);
                        }
                        break;

                    default:
                        ProcessExtensions.OpenUrl(projectUrl);
                        break;
                }
            }
            catch (IgnoredException)
            {
                // do nothing
            }
            catch (OperationCanceledException)
            {
                // ignored
            }
            catch (Exception ex)
            {
                // The event log entry, when a log manager exists, gets both the message and the
                // full exception text before the message is shown.
                LighthouseApplicationSingleton.Instance.EventLogManager?.WriteError($"{ex.Message}\n\nMore Info:\n{ex}", 3002);
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message);
            }
        }

        /// <summary>
        /// Builds the project-preview folder without verification or dialogs and returns its URL
        /// instead of opening it; cancellation reaches the caller as OperationCanceledException.
        /// </summary>
        public static string RunPreviewStudyForStudySettings(this ILighthouseProject lighthouseProject, CancellationToken cancellationToken)
        {
            CheckLocalWebServerRunning();

            var destinationFolderName = UploadModeToFolderName(UploadType.LocalPreview, PreviewType.Project);
            cancellationToken.ThrowIfCancellationRequested();
            // Unlike the interactive preview path, the preview folder is not emptied first.
            lighthouseProject.EnsureLocalTestDestinationFolderExists(destinationFolderName, false);
            // The form created here is never shown; it only receives progress reports from the
            // build.
            lighthouseProject.BuildUpdateUploadFolderForTestOrPreview(UploadType.LocalPreview, PreviewType.Project, new TextProgressForm(), cancellationToken);

            return $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/{Uri.EscapeDataString(destinationFolderName)}/cgi-bin/ciwweb.pl?hid_studyname={lighthouseProject.GetProjectLabel()}&hid_test_mode={lighthouseProject.ProjectId}" + GetPreviewParameters(PreviewType.Project, 0);
        }

        /// <summary>
        /// Builds the test-design folder, calling the builder directly with no verification step.
        /// </summary>
        public static void PrepareAcbcTestDesignFolder(this ILighthouseProject lighthouseProject, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            BuildUpdateUploadFolderForTestOrPreview(lighthouseProject, UploadType.LocalAcbcTestDesign, PreviewType.Undefined, progress, cancellationToken);
        }

        /// <summary>
        /// Rebuilds the shared Test Survey folder for the data generator, without verification and
        /// without opening any URL.
        /// </summary>
        public static void PrepareTestStudyFolderForDataGenerator(this ILighthouseProject lighthouseProject, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            lighthouseProject.BuildUpdateUploadFolderForTestOrPreview(UploadType.LocalTest, PreviewType.Undefined, progress, cancellationToken);
        }

        /// <summary>
        /// Returns true with either pageContents or downloadedFileName filled. On false, error
        /// holds the reason, or stays null when the request was cancelled.
        /// </summary>
        public static bool GetWebPage(this ILighthouseProject lighthouseProject, string url, string requestMethod, byte[] postData, out string pageContents, out string downloadedFileName, out string error, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            pageContents = null;
            downloadedFileName = null;
            error = null;

            HttpWebRequest request;
            try
            {
                // For schemes such as file:, WebRequest.Create returns a non-HTTP request and the
                // cast fails; that case is reported as an invalid URL.
                request = (HttpWebRequest)WebRequest.Create(url);
            }
            catch (InvalidCastException)
            {
                error = "Not a valid URL.";
                return false;
            }

            // Requests to the host share at most one connection, and no connection is kept open
            // after the response.
            request.ServicePoint.ConnectionLimit = 1;
            request.AllowAutoRedirect = true;
            request.Proxy = WebRequest.DefaultWebProxy;
            request.KeepAlive = false;
            request.Method = requestMethod;
            // The user agent ends with the application version formatted with underscores between
            // its parts.
            request.UserAgent = "LighthouseStudio" + LighthouseApplicationSingleton.Instance.Version.FormatAsString('_');

            // A form-encoded body is written before the response is requested; exceptions from
            // writing it reach the caller.
            if (postData != null)
            {
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = postData.Length;
                using (var requestStream = request.GetRequestStream())
                {
                    requestStream.Write(postData, 0, postData.Length);
                }
            }

            HttpWebResponse response = null;
            try
            {
                Exception rex = null;
                request.BeginGetResponse(
                    x =>
                    {
                        try
                        {
                            // Runs on a callback thread. If the caller cancelled in the meantime,
                            // the response is closed at once.
                            response = (HttpWebResponse)request.EndGetResponse(x);
                            if (cancellationToken.IsCancellationRequested)
                            {
                                response.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            rex = ex;
                        }
                    }, null);

                // This polls every 250 ms instead of blocking, so cancellation is checked while
                // waiting, and on cancel the request is aborted. response and rex are set from the
                // callback thread.
                while (response == null && rex == null && (!cancellationToken.IsCancellationRequested))
                {
                    Thread.Sleep(250);
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    // Aborting makes a pending EndGetResponse fail inside the callback, which then
                    // sets rex rather than response.
                    request.Abort();
                    response?.Close();
                    return false;
                }

                if (rex != null)
                {
                    error = rex.Message;
                    return false;
                }
            }
            catch (WebException e)
            {
                error = e.Message;
                return false;
            }

            if (cancellationToken.IsCancellationRequested)
            {
                response.Close();
                return false;
            }

            // HTTP error statuses usually arrive as exceptions through rex, so this catches other
            // non-200 codes; for example, 204 becomes the error "204 No Content".
            if (response.StatusCode != HttpStatusCode.OK)
            {
                error = ((int)response.StatusCode).ToString() + " " + response.StatusDescription;
                response.Close();
                return false;
            }

            // After redirects, the final URI may be an error page named by its code, such as
            // /404.html or /500.htm. Codes of 400 and above are reported together with the page
            // body, while a path like /200.html passes through.
            var regex = Regex.Match(response.ResponseUri.ToString(), @"/(\d{3,3}).html?$", RegexOptions.IgnoreCase);
            if (regex.Success && int.Parse(regex.Groups[1].Value) >= 400)
            {
                using (var stream = new StreamReader(response.GetResponseStream()))
                {
                    error = regex.Groups[1].Value + " " + stream.ReadToEnd();
                    response.Close();
                    return false;
                }
            }

            // Octet-stream responses are saved as files in the project folder, using the quoted
            // name from Content-Disposition. All other content types are returned as text.
            if (response.ContentType.Contains("application/octet-stream"))
            {
                downloadedFileName = Path.GetFileName(Regex.Match(response.GetResponseHeader("Content-Disposition"), "filename=[\"'](.*?)[\"']", RegexOptions.IgnoreCase).Groups[1].Value);
                progress?.Report(new ProgressUpdate(double.NaN, "Downloading " + downloadedFileName, null));
                int i = 1;
                var dfn = downloadedFileName;
                // An existing file is never reused: if data.zip exists, the loop tries "data
                // (1).zip", then "data (2).zip", and so on until a free name is found.
                while (File.Exists(Path.Combine(lighthouseProject.GetProjectFolder(false), dfn)))
                {
                    dfn = Path.GetFileNameWithoutExtension(downloadedFileName) + " (" + i.ToString() + ")" + Path.GetExtension(downloadedFileName);
                    i++;
                }
                downloadedFileName = dfn;

                using (var fileStream = File.OpenWrite(Path.Combine(lighthouseProject.GetProjectFolder(false), downloadedFileName)))
                using (var responseStream = response.GetResponseStream())
                {
                    var buffer = new byte[512];
                    long tkbytes = 0;
                    int n;
                    // Copies in 512-byte chunks and reports the running total in kilobytes; 1536
                    // bytes show as 1 because of the shift by 10. The loop ends on the final
                    // zero-byte read or on cancellation.
                    do
                    {
                        n = responseStream.Read(buffer, 0, buffer.Length);
                        fileStream.Write(buffer, 0, n);
                        tkbytes += n;

                        progress?.Report(new ProgressUpdate(double.NaN, $"Downloading {downloadedFileName} - {tkbytes >> 10} kbytes", null));

                    } while (n > 0 && (!cancellationToken.IsCancellationRequested));
                    // Cancellation during the copy returns false without setting error.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        response.Close();
                        return false;
                    }
                }
            }
            else
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    response.Close();
                    return false;
                }

                // An empty downloadedFileName marks a text response, which sets it apart from the
                // null assigned at the start.
                downloadedFileName = string.Empty;
                using (var responseStream = new StreamReader(response.GetResponseStream()))
                {
                    pageContents = responseStream.ReadToEnd();
                }
            }

            if (cancellationToken.IsCancellationRequested)
            {
                response.Close();
                return false;
            }

            response.Close();
            return true;
        }

        #region Menu

        /// <summary>
        /// Runs the standard local test, showing verification errors in a window.
        /// </summary>
        public static void MenuTestTestSurvey(this ILighthouseProject lighthouseProject)
        {
            lighthouseProject.RunTestOrPreviewStudy(UploadType.LocalTest, true);
        }

        /// <summary>
        /// Shows the test settings dialog. Only on OK are the chosen options stored, the project
        /// file written and the test started, so the saved file and the URL built later use the
        /// same options.
        /// </summary>
        public static void MenuTestTestSurveyWithOptions(this ILighthouseProject lighthouseProject, bool isModal)
        {
            var settings = new TestSurveySettingsViewModel(lighthouseProject);

            var form = new TestSurveySettingsWindow
            {
                DataContext = settings
            };

            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(form);
            if (result == true)
            {
                lighthouseProject.RunSurveyOptions = settings.GetSurveyOptions();

                // The project is written through a StudyFile for the running application version
                // before the build starts.
                var studyFile = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
                studyFile.Save(lighthouseProject.ProjectFilePath, lighthouseProject);

                lighthouseProject.RunTestOrPreviewStudy(UploadType.LocalTestWithOptions, isModal);
            }
        }

        public static void MenuTestAdminModule(this ILighthouseProject lighthouseProject, bool modal)
        {
            // Uses the shared Test Survey build but opens the admin-module link instead of the
            // survey.
            lighthouseProject.RunTestOrPreviewStudy(UploadType.LocalTestAdminModule, modal);
        }

        /// <summary>
        /// Download test survey data from the Local Test folder to the Lighthouse Studio project folder.
        /// </summary>
        public static void MenuTestDownloadData(this ILighthouseProject lighthouseProject)
        {
            var csvOutFile = Path.GetTempFileName();
            try
            {

                // get local test survey
                var destinationFolder = lighthouseProject.GetLocalTestFolder(UploadType.LocalTest);

                // check if the local studies folder exists 
                if (!Directory.Exists(destinationFolder))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The test survey does not exist.", "Lighthouse Studio", icon: UserInteractionIcon.Error);
                    return;
                }

                // get the admin folder containing the sqlite database
                if (!Directory.Exists(Path.Combine(destinationFolder, "admin")))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The test survey does not exist.", "Lighthouse Studio", icon: UserInteractionIcon.Error);
                    return;
                }

                // check if the database exists 
                if (!File.Exists(Path.Combine(destinationFolder, "admin", lighthouseProject.GetProjectLabel() + ".sqlite")))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The test survey does not exist.", "Lighthouse Studio", icon: UserInteractionIcon.Error);
                    return;
                }

                // Accumulate response database from local studies
                var progressForm = new TextProgressForm { Text = "Accumulating test data", ProgressBarStyle = ProgressBarStyle.Continuous, CancelEnable = true };
                // The test folder's single SQLite file is handed to the accumulator. The progress
                // form runs AccumulateAsync and supplies the cancellation token, and file names
                // are not shown while it runs.
                var accumulator = new AccumulateBase(lighthouseProject)
                {
                    Progress = progressForm,
                    CancellationToken = progressForm.CancellationToken,
                    Accumulator = new AccumulateSqliteFiles(lighthouseProject),
                    FileNames = new[] { Path.Combine(destinationFolder, "admin", lighthouseProject.GetProjectLabel() + ".sqlite") },
                    ShowFileNames = false
                };

                progressForm.Action = accumulator.AccumulateAsync;
                // Show blocks until the accumulation ends or is cancelled; its result is not
                // checked.
                LighthouseApplicationSingleton.Instance.DialogService.Show(progressForm);

                // add export if it doesn't already exist
                if (accumulator.FileNames != null && accumulator.FileNames.Any() && lighthouseProject.ExportManager.ExportJobs.Count == 0)
                {
                    var newJob = new ExportJob
                    {
                        JobName = "ExportAll",
                        RespondentNumbering = "sys_RespNum",
                        ExportTypes =
                        [
                            new ExportStandard
                            {
                                ExportName = "CsvAllFields",
                                ExportFileTypes = ExportFileTypes.Csv,
                                ExportFields = lighthouseProject.DataManager.ColumnNames.Where(x => !"sys_RespNum".Equals(x)).ToList()
                            }
                        ]
                    };
                    lighthouseProject.ExportManager.ExportJobs.Add(newJob);
                    lighthouseProject.ExportManager.SelectedJobs.Add(newJob.JobName);
                    // The new job is also selected, and the project is saved so the job persists.
                    lighthouseProject.Save();
                }
            }
            finally
            {
                File.Delete(csvOutFile);
            }
        }

        /// <summary>
        /// Resets the local Test Survey through the admin API after the user confirms, rewriting
        /// the survey's config and access files first.
        /// </summary>
        public static void MenuTestReset(this ILighthouseProject lighthouseProject)
        {
            // Is there a test survey to reset?  
            var localTestFolder = lighthouseProject.GetLocalTestFolder(UploadType.LocalTest);

            var testSurveyUrl = $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/Test Survey/cgi-bin";

            var admin = lighthouseProject.ServerSettings.AdminUser;
            IAdminModuleApiProvider apiProvider = new AdminModuleApiProvider(new RestHandler(), lighthouseProject.GetProjectLabel(), testSurveyUrl, admin.UserName, admin.Password);

            try
            {
                // A missing test folder, admin.pl or admin folder means there is nothing to reset,
                // and this is reported to the user as a successful reset.
                if (!Directory.Exists(localTestFolder) || !File.Exists(Path.Combine(localTestFolder, "cgi-bin", "admin.pl")) || !Directory.Exists(Path.Combine(localTestFolder, "admin")))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The test survey was successfully reset.", "Lighthouse Studio", icon: UserInteractionIcon.Information);
                    return;
                }

                var message = $"This will delete all respondent test data from the local test area. Are you sure you want to reset the test survey?";
                var result = LighthouseApplicationSingleton.Instance.DialogService.Present(message, caption: "Reset the test survey", options: UserInteractionOption.OKCancel);
                if (result == UserInteractionResult.Cancel)
                {
                    return;
                }

                // create the config file for the survey
                var destinationConfigFilePath = Path.Combine(localTestFolder, "admin", $"{lighthouseProject.GetProjectLabel()}_config.cgi");
                // The config and access files are regenerated from the current server settings
                // before the reset call.
                UploadHelpers.WriteConfigFile(destinationConfigFilePath, lighthouseProject.ServerSettings, EUploadMode.Enum.FOR_LOCAL_WEB, null, LighthouseApplicationSingleton.Instance.DialogService);

                var destinationUserBaseFilePath = Path.Combine(localTestFolder, "admin", $"{lighthouseProject.GetProjectLabel()}_access.cgi");
                UploadHelpers.WriteUserAccessFile(destinationUserBaseFilePath, lighthouseProject.ServerSettings.Users);

                Cursor.Current = Cursors.WaitCursor;

                // Reset the survey data
                var rr = apiProvider.ResetSurvey().GetAwaiter().GetResult();
                if (rr.PasswordOffset.HasValue)
                {
                    apiProvider.AddPasswords(rr.PasswordOffset.Value, CancellationToken.None).GetAwaiter().GetResult();
                }

                Cursor.Current = Cursors.Default;

                LighthouseApplicationSingleton.Instance.DialogService.Present("The test survey was successfully reset.", "Lighthouse Studio", icon: UserInteractionIcon.Information);
            }
            catch (Exception ex)
            {
                // The wait cursor is restored on failure as well.
                Cursor.Current = Cursors.Default;
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", icon: UserInteractionIcon.Error);
            }
        }

        /// <summary>
        /// Verifies the project, then opens the data generator and keeps the settings it ends with.
        /// </summary>
        public static void MenuTestGenerateData(this ILighthouseProject lighthouseProject, bool modal)
        {
            try
            {
                // Run verify on project
                var errorList = lighthouseProject.StudyVerify(null, default, true);

                // if no fatal errors, proceed with data generation
                if (errorList.GetErrorCount() > 0)
                {
                    // add Display error window
                    if (modal)
                    {
                        // add verify project window
                        var errorListWindow = new ErrorListWindow();
                        errorListWindow.Initialize(errorList, false, true);
                        LighthouseApplicationSingleton.Instance.DialogService.Show(errorListWindow);
                    }
                    else
                    {
                        // Non-modal callers get a plain message instead of the error list.
                        LighthouseApplicationSingleton.Instance.DialogService.Present("There are errors in the project that need to be resolved before generating data.", "Project Errors");
                    }
                    return;
                }

                // create the data generator window
                var generateDataForm = new DataGeneratorForm();
                generateDataForm.Initialize(lighthouseProject, false);

                LighthouseApplicationSingleton.Instance.DialogService.Show(generateDataForm);

                // The settings are copied back and saved whatever the dialog returned.
                lighthouseProject.DataGeneratorSettings = generateDataForm.Settings;
                lighthouseProject.Save();
            }
            catch (OperationCanceledException)
            {
                // do nothing
            }
            catch (IgnoredException)
            {
                // do nothing
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present($"The following error occurred while generating data: {ex.Message}", "Lighthouse Studio", icon: UserInteractionIcon.Error);
            }
        }

        #endregion

        /// <summary>
        /// Resolves the folder for a mode under the project's local test root and creates it when
        /// it is absent.
        /// </summary>
        public static string GetLocalTestFolder(this ILighthouseProject lighthouseProject, UploadType uploadMode, PreviewType previewType = PreviewType.Undefined)
        {
            var destinationFolderName = ProjectTestExtensions.UploadModeToFolderName(uploadMode, previewType);
            var destinationFolderPath = Path.Combine(lighthouseProject.GetLocalTestFolderRoot(true), destinationFolderName);
            Directory.CreateDirectory(destinationFolderPath);
            return destinationFolderPath;
        }

        /// <summary>
        /// Does the same as GetLocalTestFolder from a ready folder name, optionally emptying the
        /// folder, and returns the full path.
        /// </summary>
        public static string EnsureLocalTestDestinationFolderExists(this ILighthouseProject lighthouseProject, string destinationFolderName, bool deleteContents)
        {
            var destinationFolderPath = Path.Combine(lighthouseProject.GetLocalTestFolderRoot(true), destinationFolderName);

            Directory.CreateDirectory(destinationFolderPath);

            if (deleteContents)
            {
                PathHelpers.EmptyFolderContents(destinationFolderPath);
            }
            return destinationFolderPath;
        }

        public static string GetLocalTestFolderRoot(this ILighthouseProject lighthouseProject, bool getOriginal)
        {
            // The root is the program data folder joined with "<label>_<hash>", where the hash is
            // coe of the project folder path. Two projects with the same label in different
            // folders therefore get separate roots.
            return Path.Combine(LighthouseApplicationSingleton.Instance.GetProgramDataFolder(), $"{lighthouseProject.GetProjectLabel()}_{coe(lighthouseProject.GetProjectFolder(getOriginal))}");
        }

        /// <summary>
        /// Builds the survey folder, then configures it through the admin API at the local server
        /// URL and marks its database for local test mode. Cancellation is checked between the
        /// steps.
        /// </summary>
        private static void BuildUpdateUploadFolderForTestOrPreview(this ILighthouseProject lighthouseProject, UploadType uploadType, PreviewType previewType, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
        {
            // LocalTestAdminModule, and any other mode not listed, falls to the generic "Local"
            // label.
            progress?.Report(new ProgressUpdate(double.NaN, null, $"Building {uploadType switch { UploadType.LocalPreview => "Preview", UploadType.LocalTest => "Local Test", UploadType.LocalTestWithOptions => "Local Test", UploadType.LocalAcbcTestDesign => "Test Design", _ => "Local" }} Folder..."));

            var destinationFolderPath = lighthouseProject.GetLocalTestFolder(uploadType, previewType);

            lighthouseProject.PrepareSurveyUploadFolder(destinationFolderPath, uploadType, progress: progress, cancellationToken: cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();

            progress?.Report(new ProgressUpdate(double.NaN, null, "Setting up survey access..."));

            #region Respondent Access

            cancellationToken.ThrowIfCancellationRequested();
            // The passwords file lives in the project folder, not the test folder, and it is
            // deleted when the project defines no respondent identifiers.
            var pwds = new FileInfo(Path.Combine(lighthouseProject.GetProjectFolder(false), "admin", "db_setup", $"{lighthouseProject.GetProjectLabel()}_pwds.cgi"));
            if (lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Count == 0 && pwds.Exists)
            {
                pwds.Delete();
            }

            #endregion

            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(double.NaN, null, "Initialize databases..."));

            var destinationFolderName = ProjectTestExtensions.UploadModeToFolderName(uploadType, previewType);
            // An empty folder name leaves the URL at the server root; otherwise an escaped segment
            // such as /Test%20Survey is added.
            var di = string.IsNullOrEmpty(destinationFolderName) ? "" : "/" + Uri.EscapeDataString(destinationFolderName);
            var testSurveyUrl = $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}{di}/cgi-bin";

            var admin = lighthouseProject.ServerSettings.AdminUser;
            IAdminModuleApiProvider apiProvider = new AdminModuleApiProvider(new RestHandler(), lighthouseProject.GetProjectLabel(), testSurveyUrl, admin.UserName, admin.Password);

            // ApplyChanges and AddPasswords block this thread one after the other, and the
            // database update below runs only after both have returned.
            var rr = apiProvider.ApplyChanges(cancellationToken).GetAwaiter().GetResult();

            cancellationToken.ThrowIfCancellationRequested();
            if (rr.PasswordOffset.HasValue)
            {
                apiProvider.AddPasswords(rr.PasswordOffset.Value, cancellationToken).GetAwaiter().GetResult();
            }

            // Forward slashes are turned into backslashes before joining, so the database path is
            // <folder>\admin\<label>.sqlite.
            using var sQLiteConnection = SQLiteConnectionHelpers.GetSqliteConnection(Path.Combine(destinationFolderPath.Replace('/', '\\'), "admin", lighthouseProject.GetProjectLabel() + ".sqlite"), false);

            sQLiteConnection.Open();
            using var command = sQLiteConnection.CreateCommand();
            // The table name is <label>_info in backticks, with any backtick in the label doubled
            // so it stays one identifier; every row gets local_test_mode set to 1.
            command.CommandText = "UPDATE `" + lighthouseProject.GetProjectLabel().Replace("`", "``") + "_info` SET `local_test_mode`=1";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// For example, a preview type other than Project or StudyNavigator with startPage 2 gives
        /// "&amp;hid_preview=&lt;its int value&gt;&amp;hid_preview_page=2". Project and
        /// StudyNavigator get only hid_preview.
        /// </summary>
        private static string GetPreviewParameters(PreviewType previewType, int startPage)
        {
            var performPreviewParameters = string.Format("&hid_preview={0}", (int)previewType);
            var startPageParameters = string.Format("&hid_preview_page={0}", startPage);
            if (previewType == PreviewType.Project || previewType == PreviewType.StudyNavigator)
            {
                startPageParameters = "";
            }

            return performPreviewParameters + startPageParameters;
        }

        private static void CheckLocalWebServerRunning()
        {
            // The port value is thrown away; anything the getter throws stops the caller before
            // any build work starts.
            _ = LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber;
        }

        /// <summary>
        /// Convert UploadMode to a subfolder.
        /// </summary>
        /// <param name="uploadType">Type of the upload.</param>
        /// <param name="previewType"></param>
        /// <returns>subfolder path.</returns>
        /// <exception cref="System.NotSupportedException"></exception>
        private static string UploadModeToFolderName(UploadType uploadType, PreviewType previewType)
        {
            // Each mode maps to one folder name, and callers rely on the same mapping for
            // building, URLs and data paths.
            switch (uploadType)
            {
                case UploadType.LocalPreview:
                    return previewType.PreviewTypeToFolderName();
                // All three local test modes share one folder, which is why the admin link and the
                // reset hard-code "Test Survey".
                case UploadType.LocalTest:
                case UploadType.LocalTestWithOptions:
                case UploadType.LocalTestAdminModule:
                    return "Test Survey";
                case UploadType.LocalAcbcTestDesign:
                    return "ACBC Test Design";
                // Remote targets have no local folder.
                case UploadType.RemoteWeb:
                case UploadType.SawtoothHosting:
                    return null;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Hex MD5 of the UTF-8 path. "X1" writes at least one digit, so byte 0x0A gives "A" and
        /// 0xAB gives "AB", and the result is 16 to 32 characters long.
        /// </summary>
        internal static string coe(string studyPath)
        {
            var data = Encoding.UTF8.GetBytes(studyPath);
            using var md5 = System.Security.Cryptography.MD5.Create();
            return md5.ComputeHash(data)
                .Select(b => b.ToString("X1"))
                .Aggregate((x, y) => x + y);
        }
    }
}
