/*
 * Builds local test and preview copies of a survey project, drives the local web server's admin
 * API, and opens the resulting survey URL for the user. Most menu entry points funnel into
 * RunTestOrPreviewStudy. It checks the server state, verifies the project, and runs
 * BuildUpdateUploadFolderForTestOrPreview inside a progress form before composing a URL for the
 * survey script or the admin script. The builder writes the study folder through UploadHelpers,
 * has the admin module apply changes and add passwords, then flags the SQLite info table for local
 * test mode. Other entry points reset or download local test data, launch the data generator, and
 * fetch web pages with a cancellable polling loop. Every localhost URL composed here uses the port
 * of LighthouseApplicationSingleton's local test server.
 */
using LighthouseStudio.Core.Classes.Parsing;
using LighthouseStudio.Core.Classes.Upload;
using LighthouseStudio.Core.WPF.Views;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.ApiProvider.AdminModule;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.LighthouseStudio.ViewModels;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using BRASATEC.LighthouseStudio.Core.WPF.Views;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules.Shared.Classes;
using BRASATEC.ZaldeVia.WPF.Windows;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Modules;

/// <summary>
/// Holds no state of its own; all shared state comes from the passed-in project and the application
/// singletons.
/// </summary>
internal static class TestManager
{
    /// <summary>
    /// Builds the admin script URL with a query carrying the study summary page, the study name,
    /// and the admin user's name and password. The query is turned into a digit string and passed
    /// as the single s parameter. The folder in the path is always Test Survey.
    /// </summary>
    public static string GetTestAdminModuleLink(
        ILighthouseProject lighthouseProject)
    {
        var adminUser = lighthouseProject.ServerSettings.AdminUser;

        var query =
            $"hid_page=study_summary&hid_studyname={lighthouseProject.Name}&hid_javascript=1&username={adminUser.UserName}&password={adminUser.Password}";

        // Each UTF-8 byte b becomes the decimal text of b-30, padded to at least two digits, and
        // the pieces are concatenated. For example 'h' (104) gives "74" and '=' (61) gives "31".
        // The query always has its literal prefix, so Aggregate never sees an empty sequence.
        query = Encoding
            .UTF8
            .GetBytes(query)
            .Select(b => (b - 30).ToString("00"))
            .Aggregate((x, y) => x + y);

        return $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/Test Survey/cgi-bin/admin.pl?s={query}";
    }

    /// <summary>
    /// Shared driver for the test, test-with-options, admin module and preview commands. Failures
    /// are reported through the dialog service instead of escaping. IgnoredException is swallowed
    /// because its thrower has already shown the user the reason.
    /// </summary>
    public static void RunTestOrPreviewStudy(
        ILighthouseProject lighthouseProject,
        ILicenseManager licenseManager,
        IDialogService dialogService,
        UploadMode uploadMode,
        bool bModal,
        WritePerlSymbolTable symbolTable,
        ICalvaVelConfiguration configuration,
        DataManager dataManager,
        IEventManager eventManager,
        IRestHandler restHandler,
        PreviewType enumPreviewType = PreviewType.Undefined,
        int startPage = 0)
    {
        try
        {
            // Fails fast with the last recorded server error, which the general catch at the
            // bottom shows as a message box.
            CheckLocalWebServerRunning();

            // Resolved before the mode branches because the same folder name serves both the
            // destination folder and the path of the survey URL.
            var targetFolderName = StudyHelpers.UploadModeToFolderName(uploadMode, enumPreviewType);
            if (uploadMode == UploadMode.Preview)
            {
                // Preview prepares the project and verifies it with the third argument false,
                // unlike VerifyStudyForTest. On errors it returns here instead of throwing.
                lighthouseProject.PrepareForPreview(null);

                var queryList = lighthouseProject.StudyVerify(null, CancellationToken.None, false);

                if (queryList.GetErrorCount() > 0)
                {
                    // In modal use the full error list window is shown; otherwise only a short
                    // warning message.
                    if (bModal)
                    {
                        var el = new ErrorListWindow();
                        el.Initialize(queryList, false, true);
                        dialogService.Show(el, true);
                    }
                    else
                    {
                        dialogService.Present(
                            "There are errors in the project that need to be resolved before previewing the questionnaire.",
                            "Project Errors", UserInteractionOption.OK, UserInteractionIcon.Warning);
                    }

                    return;
                }
            }
            else
            {
                // On errors this reports them and throws IgnoredException, which ends the method
                // through the silent catch at the bottom.
                VerifyStudyForTest(lighthouseProject, bModal, dialogService);
            }

            // The last argument is true only in preview mode.
            StudyHelpers.EnsureLocalTestDestinationFolderExists(targetFolderName, lighthouseProject,
                uploadMode == UploadMode.Preview);

            // The build runs as the form's Action, so it executes while the progress dialog is
            // shown and reports its progress through that same form.
            var progressForm = new Forms.TextProgressForm();

            progressForm.Action = () =>
            {
                BuildUpdateUploadFolderForTestOrPreview(
                    progressForm,
                    licenseManager,
                    lighthouseProject,
                    CancellationToken.None,
                    uploadMode,
                    symbolTable,
                    configuration,
                    dataManager,
                    eventManager,
                    dialogService,
                    restHandler,
                    enumPreviewType);
            };

            // Any result other than true from the progress dialog ends the command without opening
            // a URL.
            if (dialogService.Show(progressForm, true) != true)
            {
                return;
            }

            // Test mode drops the hid_ prefix when the survey needs no respondent identification,
            // that is with no login question, no respondent identifiers and no link variables. If
            // any one of these exists, hid_studyname is kept.
            var studynameParameterName = "hid_studyname";

            var testModeSettings = string.Empty;
            if (uploadMode == UploadMode.Test)
            {
                var requireIdentifier = lighthouseProject.QuestionManager.Any(q => q.QuestionType == QuestionType.Login)
                    || (lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Any())
                    || (lighthouseProject.SurveyAccessManager.LinkVariables.Any());

                if (!requireIdentifier)
                {
                    studynameParameterName = "studyname";
                }
            }

            // Only TestWithOptions appends the saved run options, serialised by
            // ToPerlTestModeSettings, as hid_test_mode_settings.
            if (uploadMode == UploadMode.TestWithOptions)
            {
                testModeSettings =
                    $"&hid_test_mode_settings={lighthouseProject.RunSurveyOptions.ToPerlTestModeSettings()}";
            }

            var startPageName = string.Empty;

            // Preview adds hid_preview and, for page previews, the start page;
            // GetPreviewParameters decides which.
            if (uploadMode == UploadMode.Preview)
            {
                startPageName = GetPreviewParameters(enumPreviewType, startPage);
            }

            // Admin module mode ignores the folder name and parameters built above and links
            // straight to admin.pl. Otherwise the URL targets ciwweb.pl under the escaped folder
            // name and passes the project id as hid_test_mode. For example, a folder named Test
            // Survey becomes /Test%20Survey/.
            var url = uploadMode == UploadMode.TestAdminModule
                ? GetTestAdminModuleLink(lighthouseProject)
                : $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/{Uri.EscapeDataString(targetFolderName)}/cgi-bin/ciwweb.pl?{studynameParameterName}={lighthouseProject.Name}&hid_test_mode={lighthouseProject.ProjectId}{startPageName}{testModeSettings}";

            // Project and question previews open in an embedded preview window. Every other case
            // opens the URL through SystemHelpers.OpenUrl, including the test modes, whose preview
            // type stays Undefined.
            switch (enumPreviewType)
            {
                case PreviewType.Project:
                case PreviewType.Question:
                {
                    WebPreviewWindow? webPreviewWindow = null;

                    try
                    {
                        webPreviewWindow = new WebPreviewWindow()
                        {
                            DataContext = new WebPreviewViewModel(url),
                        };
                        // Show is modal, so the finally block closes the window only after it has
                        // been dismissed. If construction failed, the variable is still null and
                        // the null-conditional Close does nothing.
                        dialogService.Show(webPreviewWindow, true);
                    }
                    catch (Exception exception)
                    {
                        dialogService.Present(
                            $"The following error occurred:\n\n{exception.Message}",
                            "Lighthouse Studio",
                            UserInteractionOption.OK,
                            UserInteractionIcon.Error);
                    }
                    finally
                    {
                        webPreviewWindow?.Close();
                    }
                    break;
                }
                default:
                    SystemHelpers.OpenUrl(url, dialogService);
                    break;
            }
        }
        catch (IgnoredException)
        {
        }
        catch (Exception exception)
        {
            dialogService.Present(
                exception.Message,
                "Lighthouse Studio",
                UserInteractionOption.OK,
                UserInteractionIcon.Error);
        }
    }

    /// <summary>
    /// Builds a project preview without any dialog and returns its URL for the caller to display.
    /// Cancellation is checked between the steps. Unlike RunTestOrPreviewStudy, it neither verifies
    /// the project nor catches exceptions, so server errors and OperationCanceledException reach
    /// the caller.
    /// </summary>
    public static string RunPreviewStudyForStudySettings(
        ILighthouseProject lighthouseProject,
        ILicenseManager licenseManager,
        CancellationToken cancellationToken,
        WritePerlSymbolTable symbolTable,
        ICalvaVelConfiguration configuration,
        DataManager dataManager,
        IEventManager eventManager,
        IDialogService dialogService,
        IRestHandler restHandler)
    {
        cancellationToken.ThrowIfCancellationRequested();

        CheckLocalWebServerRunning();

        cancellationToken.ThrowIfCancellationRequested();

        var targetFolderName = StudyHelpers.UploadModeToFolderName(UploadMode.Preview, PreviewType.Project);

        cancellationToken.ThrowIfCancellationRequested();

        // The project itself is prepared for preview here.
        lighthouseProject.PrepareForPreview(null);

        cancellationToken.ThrowIfCancellationRequested();

        // Passes false for the flag that RunTestOrPreviewStudy sets to true for previews.
        StudyHelpers.EnsureLocalTestDestinationFolderExists(targetFolderName, lighthouseProject, false);

        // A new progress form is passed only as the reporter and is never shown here; cancellation
        // arrives through the token.
        BuildUpdateUploadFolderForTestOrPreview(
            new Forms.TextProgressForm(),
            licenseManager,
            lighthouseProject,
            cancellationToken,
            UploadMode.Preview,
            symbolTable,
            configuration,
            dataManager,
            eventManager,
            dialogService,
            restHandler,
            PreviewType.Project);

        // Always uses hid_studyname. With the Project preview type, GetPreviewParameters adds only
        // hid_preview, so the start page 0 is never sent.
        return
            $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/{Uri.EscapeDataString(targetFolderName)}/cgi-bin/ciwweb.pl?hid_studyname={lighthouseProject.Name}&hid_test_mode={lighthouseProject.ProjectId}{GetPreviewParameters(PreviewType.Project, 0)}";
    }

    /// <summary>
    /// Builds the folder in AcbcTestDesign mode with the caller's reporter, no cancellation token
    /// and no project verification; the preview type stays Undefined.
    /// </summary>
    public static void PrepareAcbcTestDesignFolder(
        ILighthouseProject lighthouseProject,
        ILicenseManager licenseManager,
        IReporter oCallback,
        WritePerlSymbolTable symbolTable,
        ICalvaVelConfiguration configuration,
        DataManager dataManager,
        IEventManager eventManager,
        IDialogService dialogService,
        IRestHandler restHandler)
    {
        BuildUpdateUploadFolderForTestOrPreview(
            oCallback,
            licenseManager,
            lighthouseProject,
            CancellationToken.None,
            UploadMode.AcbcTestDesign,
            symbolTable,
            configuration,
            dataManager,
            eventManager,
            dialogService,
            restHandler);
    }

    /// <summary>
    /// Builds an ordinary Test-mode folder for the data generator with no verification, no URL and
    /// no token. Cancelling works only through the reporter's CheckForCancel.
    /// </summary>
    public static void PrepareTestStudyFolderForDataGenerator(
        ILighthouseProject lighthouseProject,
        ILicenseManager licenseManager,
        IReporter oCallback,
        WritePerlSymbolTable symbolTable,
        ICalvaVelConfiguration configuration,
        DataManager dataManager,
        IEventManager eventManager,
        IDialogService dialogService,
        IRestHandler restHandler)
    {
        BuildUpdateUploadFolderForTestOrPreview(
            oCallback,
            licenseManager,
            lighthouseProject,
            CancellationToken.None,
            UploadMode.Test,
            symbolTable,
            configuration,
            dataManager,
            eventManager,
            dialogService,
            restHandler);
    }

    /// <summary>
    /// Fetches url and returns true on success. Text bodies go into strWebPage, while octet-stream
    /// bodies are saved into the study folder and named in strDownloadedFile. On failure strError
    /// holds the reason. On cancellation it returns false and leaves strError untouched.
    /// </summary>
    public static bool GetWebPage(ILighthouseProject lighthouseProject, string url, ref string strWebPage, ref string strError, ref string strDownloadedFile, IReporter oCallback, string? strRequestMethod = "GET", byte[]? postData = null)
    {
        HttpWebRequest oRequest;
        try
        {
            // WebRequest.Create returns a non-HTTP request for schemes such as file or ftp, and
            // the failed cast is reported as an invalid URL.
            oRequest = (HttpWebRequest) WebRequest.Create(url);
        }
        catch (InvalidCastException)
        {
            strError = "Not a valid URL.";
            return false;
        }

        // A single connection with keep-alive off means each call opens and closes its own
        // connection.
        oRequest.ServicePoint.ConnectionLimit = 1;
        oRequest.AllowAutoRedirect = true;
        oRequest.Proxy = WebRequest.DefaultWebProxy;
        oRequest.KeepAlive = false;
        oRequest.Method = strRequestMethod;

        // With post data, the body is written form-encoded before the response is requested;
        // MakePostData builds such a body. This write is synchronous and does not check for
        // cancel.
        if (postData != null)
        {
            oRequest.ContentType = "application/x-www-form-urlencoded";
            oRequest.ContentLength = postData.Length;
            using (var requestStream = oRequest.GetRequestStream())
            {
                requestStream.Write(postData, 0, postData.Length);
            }
        }

        HttpWebResponse? oResponse = null;

        try
        {
            Exception? re = null;
            // The response is fetched asynchronously so the loop below can poll the reporter's
            // cancel flag. The callback stores either the response or the exception it raised in
            // the captured locals.
            oRequest.BeginGetResponse(x =>
            {
                try
                {
                    oResponse = (HttpWebResponse) oRequest.EndGetResponse(x);
                }
                catch (Exception e)
                {
                    re = e;
                }
            }, null);

            // Polls every 250 ms until the callback has set a response or an error, or the user
            // cancels. A cancel is noticed within one interval even if the server never answers.
            while (oResponse == null && re == null && !oCallback.CheckForCancel())
            {
                Thread.Sleep(250);
            }
            if (oCallback.CheckForCancel())
                return false;

            if (re != null)
            {
                strError = re.Message;
                return false;
            }
        }
        catch (WebException e)
        {
            // Only a WebException thrown synchronously by BeginGetResponse lands here; errors
            // raised inside EndGetResponse arrive through re instead.
            strError = e.Message;
            return false;
        }

        if (oCallback.CheckForCancel())
            return false;

        // HttpWebRequest raises WebException for 4xx and 5xx statuses, and those arrive through re
        // above. This check therefore catches the remaining non-200 codes, producing text such as
        // "204 No Content".
        if (oResponse.StatusCode != HttpStatusCode.OK)
        {
            strError = ((int) oResponse.StatusCode) + " " + oResponse.StatusDescription;
            oResponse.Close();
            return false;
        }

        // Redirects are followed, so the status can be 200 even when the final page is an error
        // page. A final URL ending in a three-digit .htm or .html name of 400 or more, such as
        // /errors/404.html, becomes error "404" plus the page body. A URL ending in /200.html
        // passes.
        var match = Regex.Match(oResponse.ResponseUri.ToString(), @"/(\d{3,3}).html?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        if (match.Success && int.Parse(match.Groups[1].Value) >= 400)
        {
            using (var sr = new StreamReader(oResponse.GetResponseStream()))
            {
                strError = match.Groups[1].Value + " " + sr.ReadToEnd();
                oResponse.Close();
                return false;
            }
        }

        // Responses typed application/octet-stream are saved as files; all other responses are
        // read as text.
        if (oResponse.ContentType.Contains("application/octet-stream"))
        {
            // The name is the quoted filename in Content-Disposition. Path.GetFileName drops any
            // directory part, so ../x/report.zip becomes report.zip.
            strDownloadedFile = Path.GetFileName(Regex.Match(oResponse.GetResponseHeader("Content-Disposition"), @"filename=[""'](.*?)[""']", RegexOptions.IgnoreCase).Groups[1].Value);
            oCallback.SendMessage("Downloading " + strDownloadedFile);

            // rename downloaded file if it already exists in the project folder
            var iCount = 1;
            // A name such as data.zip is tried as data (1).zip, then data (2).zip, until an unused
            // one is found, so existing files are never overwritten.
            var tmpFilename = strDownloadedFile;
            while (File.Exists(Path.Combine(lighthouseProject.StudyFolder, tmpFilename)))
            {
                tmpFilename = Path.GetFileNameWithoutExtension(strDownloadedFile) + " (" + iCount + ")" + Path.GetExtension(strDownloadedFile);
                iCount++;
            }
            strDownloadedFile = tmpFilename;

            long iTotalBytes = 0;
            using (var oLocalFileStream = File.OpenWrite(Path.Combine(lighthouseProject.StudyFolder, strDownloadedFile)))
            {
                using (var oStream = oResponse.GetResponseStream())
                {
                    // Copies in 512-byte chunks and reports the running total in whole kilobytes
                    // by shifting right 10 bits, so 5,500 bytes shows 5 kbytes. The final read
                    // returns 0, writes nothing and ends the loop; a cancel also ends it.
                    var aBytes = new byte[512];
                    int iByteCount;
                    do
                    {
                        iByteCount = oStream.Read(aBytes, 0, aBytes.Length);

                        oLocalFileStream.Write(aBytes, 0, iByteCount);
                        iTotalBytes += iByteCount;
                        oCallback.SendMessage("Downloading " + strDownloadedFile + " - " + (iTotalBytes >> 10) + " kbytes");
                    } while (iByteCount > 0 && !oCallback.CheckForCancel());
                }
                // A cancelled download returns false, and the bytes already written stay in the
                // study folder.
                if (oCallback.CheckForCancel())
                    return false;
            }
        }
        else
        {
            if (oCallback.CheckForCancel())
                return false;

            // Text responses clear strDownloadedFile so callers can tell which branch ran.
            strDownloadedFile = "";
            using (var oStreamReader = new StreamReader(oResponse.GetResponseStream()))
            {
                strWebPage = oStreamReader.ReadToEnd();
            }
        }

        if (oCallback.CheckForCancel())
            return false;

        oResponse.Close();
        return true;
    }

    /// <summary>
    /// Joins the pairs as key=value with &amp; in dictionary enumeration order, then encodes the
    /// result as UTF-8; {a: 1, b: x} gives a=1&amp;b=x. Keys and values are not escaped, so callers
    /// pass text that is already form-safe.
    /// </summary>
    public static byte[] MakePostData(Dictionary<string, string> oPostData)
    {
        var postFields = oPostData.Select(kv => kv.Key + "=" + kv.Value);
        return Encoding.UTF8.GetBytes(string.Join("&", postFields));
    }

    /// <summary>
    /// Runs the plain local test through RunTestOrPreviewStudy with no preview type.
    /// </summary>
    public static void MenuTestTestSurvey(
        ILighthouseProject lighthouseProject,
        ILicenseManager licenseManager,
        IDialogService dialogService,
        WritePerlSymbolTable symbolTable,
        ICalvaVelConfiguration configuration,
        DataManager dataManager,
        IEventManager eventManager,
        IRestHandler restHandler,
        bool bModal = false)
    {
        RunTestOrPreviewStudy(
            lighthouseProject,
            licenseManager,
            dialogService,
            UploadMode.Test,
            bModal,
            symbolTable,
            configuration,
            dataManager,
            eventManager,
            restHandler);
    }

    /// <summary>
    /// The options dialog must be confirmed. Its settings are then stored on the project, and the
    /// project file is saved through StudyFile with GlobalVariablesSingleton.Study. The test then
    /// runs in TestWithOptions mode, which carries these options in the URL.
    /// </summary>
    public static void MenuTestTestSurveyWithOptions(
        ILighthouseProject lighthouseProject,
        IDialogService dialogService,
        ILicenseManager licenseManager,
        WritePerlSymbolTable symbolTable,
        ICalvaVelConfiguration configuration,
        DataManager dataManager,
        IEventManager eventManager,
        IRestHandler restHandler,
        bool bModal = false)
    {
        var viewModel = new TestSurveySettingsViewModel(lighthouseProject);

        var window = new TestSurveySettingsWindow
        {
            DataContext = viewModel,
        };

        if (dialogService.Show(window, true) != true)
        {
            return;
        }

        lighthouseProject.RunSurveyOptions = viewModel.GetSurveyOptions();

        var file = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
        file.Save(lighthouseProject.ProjectFilePath, GlobalVariablesSingleton.Study);

        RunTestOrPreviewStudy(
            lighthouseProject,
            licenseManager,
            dialogService,
            UploadMode.TestWithOptions,
            bModal,
            symbolTable,
            configuration,
            dataManager,
            eventManager,
            restHandler);
    }

    /// <summary>
    /// Builds the test folder in admin module mode; the URL then comes from GetTestAdminModuleLink.
    /// </summary>
    public static void MenuTestAdminModule(
        ILighthouseProject lighthouseProject,
        ILicenseManager licenseManager,
        IDialogService dialogService,
        WritePerlSymbolTable symbolTable,
        ICalvaVelConfiguration configuration,
        DataManager dataManager,
        IEventManager eventManager,
        IRestHandler restHandler,
        bool bModal = false)
    {
        RunTestOrPreviewStudy(
            lighthouseProject,
            licenseManager,
            dialogService,
            UploadMode.TestAdminModule,
            bModal,
            symbolTable,
            configuration,
            dataManager,
            eventManager,
            restHandler);
    }

    /// <summary>
    /// Runs the accumulator over the local test survey's SQLite file inside a cancellable progress
    /// form. If the project has no export job, it then adds a default CSV export job.
    /// </summary>
    public static void MenuTestDownloadData(
        ILighthouseProject lighthouseProject,
        IPerlToolsApiProvider perlToolsApiProvider,
        IDialogService dialogService,
        ILicenseManager licenseManager,
        DataManager dataManager,
        IEventManager eventManager)
    {
        // The temporary file is deleted in the finally block on every exit, including the early
        // returns.
        var zipTmpFile = Path.GetTempFileName();

        try
        {
            // All three checks show the same message, whether the test folder, its admin folder or
            // the <project>.sqlite file is missing.
            var localTestFolder = StudyHelpers.GetLocalTestFolder(lighthouseProject, UploadMode.Test);

            if (!Directory.Exists(localTestFolder))
            {
                dialogService.Present("The test survey does not exist.", "Lighthouse Studio",
                UserInteractionOption.OK, UserInteractionIcon.Error);
                return;
            }

            if (!Directory.Exists(Path.Combine(localTestFolder, "admin")))
            {
                dialogService.Present("The test survey does not exist.", "Lighthouse Studio",
                UserInteractionOption.OK, UserInteractionIcon.Error);
                return;
            }

            if (!File.Exists(Path.Combine(localTestFolder, "admin", lighthouseProject.Name + ".sqlite")))
            {
                dialogService.Present("The test survey does not exist.", "Lighthouse Studio",
                UserInteractionOption.OK, UserInteractionIcon.Error);
                return;
            }

            var callback = new TextProgressForm
            {
                Text = "Accumulating test data",
                ProgressBarStyle = ProgressBarStyle.Continuous,
                CancelEnable = true,
            };

            // The accumulator reports into the progress form and uses that form's cancellation
            // token, so the enabled cancel button is wired to it.
            var accumulator = new AccumulateBase(lighthouseProject)
            {
                Progress = callback,
                CancellationToken = callback.CancellationToken,
                Accumulator = new AccumulateSqliteFiles(lighthouseProject),
                FileNames = new[] { Path.Combine(localTestFolder, "admin", lighthouseProject.Name + ".sqlite") },
                ShowFileNames = false,
            };

            // AccumulateAsync runs as the form's action while the form is shown modally.
            callback.Action = accumulator.AccumulateAsync;

            dialogService.Show(callback, true);

            // A default job is added only when the project has no export job at all. It numbers
            // respondents by sys_RespNum and leaves that column out of the exported field list.
            // The project is saved right after the job is added.
            if (accumulator.FileNames is not null && accumulator.FileNames.Length > 0)
            {
                if (lighthouseProject.ExportManager.ExportJobs.Count == 0)
                {
                    var job = new ExportJob
                    {
                        JobName = "ExportAll",
                        RespondentNumbering = "sys_RespNum",
                        ExportTypes = new List<ExportType>
                        {
                            new ExportStandard
                            {
                                ExportName = "CsvAllFields",
                                ExportFileTypes = global::LighthouseStudio.Core.Abstractions.ExportFileTypes.Csv,
                                ExportFields = dataManager.ColumnNames
                                    .Where(x => x != "sys_RespNum")
                                    .ToList(),
                            },
                        },
                    };

                    lighthouseProject.ExportManager.ExportJobs.Add(job);
                    lighthouseProject.ExportManager.SelectedJobs.Add(job.JobName);
                    lighthouseProject.Save();
                }
            }

            // After a run without exceptions, the project takes the NameManager listener
            // registered with the event manager.
            lighthouseProject.NameManager = (NameManager?) eventManager.GetListener("NameManager");
            return;
        }
        catch (Exception exception)
        {
            ((NameManager?) eventManager.GetListener("NameManager"))!.Unregister();
            // On failure the event manager's NameManager listener is unregistered and the
            // project's own NameManager is registered again before the error is shown. Both are
            // dereferenced with !, so neither may be null at this point.
            lighthouseProject.NameManager!.Register();

            dialogService.Present(
                exception.Message,
                "Lighthouse Studio",
                UserInteractionOption.OK,
                UserInteractionIcon.Error);
        }
        finally
        {
            File.Delete(zipTmpFile);
        }
    }

    /// <summary>
    /// Deletes respondent test data of the local test survey through the admin module API after the
    /// user confirms. The API client points at the fixed Test Survey folder and logs in as the
    /// project's admin user.
    /// </summary>
    public static void MenuTestReset(
        ILighthouseProject lighthouseProject,
        IDialogService dialogService,
        IRestHandler restHandler)
    {
        var localTestFolder = StudyHelpers.GetLocalTestFolder(lighthouseProject, UploadMode.Test);

        var url = $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}/Test Survey/cgi-bin";

        var adminUser = lighthouseProject.ServerSettings.AdminUser;

        IAdminModuleApiProvider apiProvider = new AdminModuleApiProvider(
            restHandler,
            lighthouseProject.Name,
            url,
            adminUser.UserName,
            adminUser.Password);

        try
        {
            // A missing test folder, admin.pl or admin folder means there is nothing to reset, so
            // success is reported without asking.
            if (!Directory.Exists(localTestFolder)
                || !File.Exists(Path.Combine(localTestFolder, "cgi-bin", "admin.pl"))
                || !Directory.Exists(Path.Combine(localTestFolder, "admin")))
            {
                dialogService.Present(
                    "The test survey was successfully reset.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Information);

                return;
            }

            var message =
                "This will delete all respondent test data from the local test area. Are you sure you want to reset the test survey?";
            // Only an explicit No cancels; any other result proceeds with the reset.
            if (dialogService.Present(
                    message,
                    "Reset the test survey",
                    UserInteractionOption.YesNo,
                    UserInteractionIcon.Warning) ==
                UserInteractionResult.No)
            {
                return;
            }

            // The config and user access files are rewritten from the current server settings
            // before the API call, so the reset runs against the project's present settings and
            // users.
            UploadHelpers.WriteConfigFile(Path.Combine(localTestFolder, "admin", $"{lighthouseProject.Name}_config.cgi"), lighthouseProject.ServerSettings, EUploadMode.Enum.FOR_LOCAL_WEB, null, dialogService);
            UploadHelpers.WriteUserAccessFile(Path.Combine(localTestFolder, "admin", $"{lighthouseProject.Name}_access.cgi"), lighthouseProject.ServerSettings.Users);

            // The wait cursor is restored both on success and in the catch.
            Cursor.Current = Cursors.WaitCursor;

            // The async API calls are blocked on with GetAwaiter().GetResult(), so their
            // exceptions reach the catch below unwrapped rather than as AggregateException.
            var response = apiProvider.ResetSurvey().GetAwaiter().GetResult();

            // The password offset, when the reset returns one, is passed on to AddPasswords.
            if (response.PasswordOffset.HasValue)
            {
                apiProvider.AddPasswords(response.PasswordOffset.Value, CancellationToken.None).GetAwaiter().GetResult();
            }

            Cursor.Current = Cursors.Default;

            dialogService.Present(
                "The test survey was successfully reset.",
                "Lighthouse Studio",
                UserInteractionOption.OK,
                UserInteractionIcon.Information);
            return;
        }
        catch (Exception exception)
        {
            Cursor.Current = Cursors.Default;

            dialogService.Present(
                exception.Message,
                "Lighthouse Studio",
                UserInteractionOption.OK,
                UserInteractionIcon.Error);

            return;
        }
    }

    /// <summary>
    /// Verifies the project with the same third argument that test runs use, and on errors shows
    /// them and stops. Otherwise it opens the data generator modally. Afterwards it always stores
    /// the generator's settings and saves the project, whatever the dialog result.
    /// </summary>
    public static void MenuTestGenerateData(
        ILighthouseProject lighthouseProject,
        IPerlToolsApiProvider perlToolsApiProvider,
        IDialogService dialogService,
        bool modal,
        ILicenseManager licenseManager,
        ICalvaVelManager calvaVelManager,
        DataManager dataManager,
        IEventManager eventManager,
        IRestHandler restHandler)
    {
        var queryList = lighthouseProject.StudyVerify(null, CancellationToken.None, true);

        if (queryList.GetErrorCount() > 0)
        {
            if (modal)
            {
                var el = new ErrorListWindow();
                el.Initialize(queryList, false, true);
                dialogService.Show(el, true);
            }
            else
            {
                dialogService.Present(
                    "There are errors in the project that need to be resolved before generating data.",
                    "Project Errors", UserInteractionOption.OK, UserInteractionIcon.Warning);
            }

            return;
        }

        var dataGeneratorForm = new DataGeneratorForm();
        dataGeneratorForm.Initialize(lighthouseProject, perlToolsApiProvider, dialogService, licenseManager, calvaVelManager, dataManager, eventManager, restHandler, false);
        dialogService.Show(dataGeneratorForm, true);
        lighthouseProject.DataGeneratorSettings = dataGeneratorForm.Settings;
        lighthouseProject.Save();
    }

    /// <summary>
    /// Writes the local folder for the given mode, then syncs the local server and marks the
    /// database as being in local test mode. The steps run in a fixed order: upload, password file
    /// cleanup, admin apply and passwords, then the SQLite flag. A reporter cancel returns early
    /// between steps. A token cancel throws OperationCanceledException.
    /// </summary>
    private static void BuildUpdateUploadFolderForTestOrPreview(
        IReporter oCallback,
        ILicenseManager licenseManager,
        ILighthouseProject lighthouseProject,
        CancellationToken cancellationToken,
        UploadMode uploadMode,
        WritePerlSymbolTable symbolTable,
        ICalvaVelConfiguration configuration,
        DataManager dataManager,
        IEventManager eventManager,
        IDialogService dialogService,
        IRestHandler restHandler,
        PreviewType previewType = PreviewType.Undefined)
    {
        // Used for the title only. Both test modes read Local Test, and any mode not listed, such
        // as TestAdminModule, reads Local.
        var modeText = uploadMode switch
        {
            UploadMode.Preview => "Preview",
            UploadMode.Test => "Local Test",
            UploadMode.TestWithOptions => "Local Test",
            UploadMode.AcbcTestDesign => "Test Design",
            _ => "Local",
        };

        oCallback.SendTitleMessage($"Building {modeText} Folder");

        var localTestFolder = StudyHelpers.GetLocalTestFolder(lighthouseProject, uploadMode, previewType: previewType);

        UploadHelpers.UploadStudy(
            lighthouseProject,
            uploadMode,
            localTestFolder,
            EUploadMode.Enum.FOR_LOCAL_WEB,
            true,
            true,
            oCallback,
            null,
            licenseManager,
            cancellationToken,
            symbolTable,
            configuration,
            dataManager,
            eventManager,
            dialogService);

        if (oCallback.CheckForCancel())
        {
            return;
        }

        cancellationToken.ThrowIfCancellationRequested();

        // When the project has no respondent identifiers, a leftover <name>_pwds.cgi under the
        // study folder's admin/db_setup is deleted before the admin module applies changes.
        var _pwdFileInfo = new FileInfo(
            Path.Combine(
                lighthouseProject.StudyFolder,
                "admin",
                "db_setup",
                $"{lighthouseProject.Name}_pwds.cgi"));

        if (lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Count == 0
            && _pwdFileInfo.Exists)
        {
            _pwdFileInfo.Delete();
        }

        if (oCallback.CheckForCancel())
        {
            return;
        }

        var subFolder2 = StudyHelpers.UploadModeToFolderName(uploadMode, previewType);
        var subFolder3 =
            string.IsNullOrEmpty(subFolder2)
                ? ""
                : "/" + Uri.EscapeDataString(subFolder2);
        var url =
            $"http://localhost:{LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber}{subFolder3}/cgi-bin";

        var adminUser = lighthouseProject.ServerSettings.AdminUser;

        IAdminModuleApiProvider apiProvider = new AdminModuleApiProvider(
            restHandler,
            lighthouseProject.Name,
            url,
            adminUser.UserName,
            adminUser.Password);

        // ApplyChanges and AddPasswords both take the same token and are awaited synchronously.
        // AddPasswords runs only when the response carries a password offset.
        var response = apiProvider.ApplyChanges(cancellationToken).GetAwaiter().GetResult();

        cancellationToken.ThrowIfCancellationRequested();

        if (response.PasswordOffset.HasValue)
        {
            apiProvider.AddPasswords(response.PasswordOffset.Value, cancellationToken).GetAwaiter().GetResult();
        }

        // Forward slashes in the folder path are turned into backslashes before the database path
        // is built.
        using var conn = SQLiteConnectionHelpers.GetSqliteConnection(
            Path.Combine(localTestFolder.Replace('/', '\\'), "admin", lighthouseProject.Name + ".sqlite"),
            false);
        conn.Open();

        using var command = conn.CreateCommand();
        // Sets the flag on every row of the <name>_info table. Backticks in the project name are
        // doubled to keep the quoted identifier intact, so a`b gives `a``b_info`.
        command.CommandText = $"UPDATE `{lighthouseProject.Name.Replace("`", "``")}_info` SET `local_test_mode`=1";
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// Builds hid_preview from the preview type's numeric value, plus hid_preview_page for any type
    /// other than Project and Question. For a type with value N and start page 3, the result is
    /// &amp;hid_preview=N&amp;hid_preview_page=3. For Project it is just &amp;hid_preview=N.
    /// </summary>
    private static string GetPreviewParameters(PreviewType previewType, int startPage)
    {
        var previewTypePart = $"&hid_preview={((int) previewType)}";

        var startPageFinal = $"&hid_preview_page={startPage}";

        switch (previewType)
        {
            case PreviewType.Project:
            case PreviewType.Question:
                startPageFinal = "";
                break;
        }

        return previewTypePart + startPageFinal;
    }

    /// <summary>
    /// Turns the last recorded local web server failure into an exception carrying only its
    /// message; when no failure is recorded it does nothing.
    /// </summary>
    private static void CheckLocalWebServerRunning()
    {
        if (GlobalVariablesSingleton.LastLocalWebServerException is not null)
        {
            throw new Exception(GlobalVariablesSingleton.LastLocalWebServerException.Message);
        }
    }

    /// <summary>
    /// Verifies with the third StudyVerify argument true and returns quietly when there are no
    /// errors. Otherwise it reports the errors and throws IgnoredException, so the caller stops
    /// without showing a second message.
    /// </summary>
    private static void VerifyStudyForTest(
        ILighthouseProject lighthouseProject,
        bool bModal,
        IDialogService dialogService)
    {
        var queryList = lighthouseProject.StudyVerify(null, CancellationToken.None, true);

        if (queryList.GetErrorCount() <= 0)
        {
            return;
        }

        if (bModal)
        {
            var el = new ErrorListWindow();
            el.Initialize(queryList, false, true);
            dialogService.Show(el, true);
        }
        else
        {
            dialogService.Present(
                "There are errors in the project that need to be resolved before running the questionnaire.",
                "Project Errors",
                UserInteractionOption.OK,
                UserInteractionIcon.Warning);
        }

        throw new IgnoredException("Study did not verify.");
    }
}
