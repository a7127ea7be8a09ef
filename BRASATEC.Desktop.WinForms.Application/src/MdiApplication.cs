/*
 * Provides a reusable MDI application shell that a subclass specializes through its generic type
 * parameters (settings, settings view, project form, extra menu items) and through abstract hooks.
 * RunApplication drives the whole lifetime in a fixed order: optional tracing, settings load, a
 * splash form run to completion, creation of the event aggregator and license manager, the main
 * form's message loop, then settings save. Project creation and opening both call
 * ActivateOpenProject first, so a project already open as an MDI child is brought forward instead
 * of being opened twice. Update checks and version history share one static client whose base
 * address comes from the VersionCheckerBaseUrl app setting.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Configuration;
using System.Windows.Forms;
using Prism.Events;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Web.VersionChecker.DesktopClient.Abstractions;
using BRASATEC.Web.VersionChecker.DesktopClient.Core;

namespace BRASATEC.Desktop.WinForms.Application
{
    // This class is used to provide the core functionality for a standard
    // MDI application framework.  It has a singleton base and was
    // described in this blog post:
    // https://msdn.microsoft.com/en-us/lib/ff650316.aspx
    // By having this class, reusing this application structure is enormously
    // simplified, but requiring a base implementation in the subclass.

    [ExcludeFromCodeCoverage]
    public abstract class MdiApplication<TAppSingletonType,
        TAppSettingsInterface,
        TAppSettingsClass,
        TApplicationSettingsViewClass,
        TProjectFormClass,
        TAppMenuItemsClass> :
        IWinFormsMdiApplication, IWinFormsApplicationInfo
        where TAppSingletonType : IWinFormsMdiApplication, new()
        where TAppSettingsInterface : IWinFormsApplicationSettings
        where TAppSettingsClass : TAppSettingsInterface, new()
        where TApplicationSettingsViewClass : ContainerControl, IWinFormsAppSettingsView, new()
        where TProjectFormClass : Form, IWinFormsMdiProjectForm, new()
        where TAppMenuItemsClass : IWinFormsMdiAppAdditionalMenuItems, new()
    {
        // IMPORTANT:
        // Although the public Instance does not need to be a static value, every MdiApplication sub class
        // dependent upon this code uses a singleton pattern (see Lazy sample in the link at the beginning of this file).
        // When that is the case, and any static values are used within this class, they will be shared between
        // the MdiApplication and the subclass.
        public static TAppSingletonType Instance { get; } = new TAppSingletonType();

        // these settings are already load-safe
        private static readonly TAppSettingsClass _appSettings = new TAppSettingsClass();

        // Hook up the ASP.NET Web API client with the static HttpClient .NET package-required shared instance
        // See https://msdn.microsoft.com/en-us/library/system.net.http.httpclient.aspx?f=255&MSPPError=-2147217396
        private static readonly VersionCheckerClient _versionCheckerClient =
            new VersionCheckerClient(new HttpClient { BaseAddress = new Uri(ConfigurationManager.AppSettings["VersionCheckerBaseUrl"]) });

        /// <summary>
        /// Subscribed to LicenseManager.UserSigningOut in RunApplication, once per run, after the
        /// splash form closes and before the main form is created.
        /// </summary>
        protected abstract void UserSigningOutHandler(Object sender, CancelEventArgs args);

        /// <summary>
        /// Supplies the wizard used by ExecuteFileProjectWizardCommand; one wizard is fetched per
        /// command and may be shown several times while the user retries.
        /// </summary>
        protected abstract IWinFormsProjectWizard GetProjectWizard();
        /// <summary>
        /// Called once the wizard loop ends, whether the user canceled, created a project or chose
        /// one to open, so it must handle any wizard state.
        /// </summary>
        protected abstract void PerformPostWizardTasks(IWinFormsProjectWizard wizard);
        /// <summary>
        /// Runs after the preferences dialog closes, whether or not OK was chosen and the view
        /// saved.
        /// </summary>
        protected abstract void PerformPostPreferencesTasks();

        /// <summary>
        /// Exposes the shared static settings object through the subclass's settings interface;
        /// RunApplication loads and saves this same object.
        /// </summary>
        public TAppSettingsInterface AppSettings => _appSettings;

        #region IApplicationInfo

        /// <summary>
        /// Set by the subclass; passed through ToDescription to name the product in both version
        /// checker requests.
        /// </summary>
        public string AppID { get; protected set; }

        /// <summary>
        /// Checked in GetWindowTextAdorners to decide whether the demonstration suffix is shown.
        /// </summary>
        public ProductCode LicenseProductCode { get; protected set; }

        public string Name { get; protected set; }

        /// <summary>
        /// Used in the trace file name and in the captions of settings error messages.
        /// </summary>
        public string ShortName { get; protected set; }

        /// <summary>
        /// Compared with the server's versions in CheckForUpdatesAsync and sent with each version
        /// request.
        /// </summary>
        public Version VersionInfo { get; protected set; }

        /// <summary>
        /// Passed to Help.ShowHelp; ShowHelpTopic appends '.htm' to the topic to address a page
        /// inside it.
        /// </summary>
        public string HelpFile { get; protected set; }

        public string ManualFile { get; protected set; }

        /// <summary>
        /// Topic shown by ShowHelpTopic when the caller passes none.
        /// </summary>
        public string HelpBaseTopic { get; protected set; }

        /// <summary>
        /// Topic opened when the preferences dialog raises HelpRequested.
        /// </summary>
        public string AppSettingsHelpTopic { get; protected set; }

        public Image SplashBackground { get; protected set; }

        public SplashInfoItem[] SplashInfo { get; protected set; }

        #endregion

        /// <summary>
        /// Runs the application on the calling thread and returns only after the main form closes.
        /// A '/trace' argument in any letter case (for example '/TRACE') sends Trace output to
        /// '&lt;ShortName&gt; Trace.txt' in the temp folder, with ShortName made file-name
        /// compatible. userInteraction may be null, in which case settings load and save failures
        /// are not reported.
        /// </summary>
        public void RunApplication(IUserInteraction userInteraction, params string[] arguments)
        {
            FileStream stream = null;

            try
            {
                if (arguments
                    .Select(s => s.ToLower())
                    .Contains("/trace"))
                {
                    stream = new FileStream(Path.Combine(Path.GetTempPath(),
                            $"{FileHelpers.MakeFileNameCompatible(ShortName)} Trace.txt"),
                        FileMode.OpenOrCreate);

                    Trace.Listeners.Add(new TextWriterTraceListener(stream));
                    Trace.WriteLine($"Trace for {ShortName} on {DateTime.Now.ToShortDateString()} {DateTime.Now.ToShortTimeString()}");
                }

                // Visual styles and the text rendering default are set before any form is created;
                // SetCompatibleTextRenderingDefault throws if a window already exists, so these
                // calls must stay ahead of the splash form.
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

                // temporary file info dialog
                var UI = new SimpleInterfaceRequest();

                // settings
                // ReSharper disable once JoinDeclarationAndInitializer
                bool result;

                // A failed load is reported but does not stop startup; the application goes on
                // with the settings object as it stands.
                result = _appSettings.Load(UI);

                if (!result)
                {
                    if (userInteraction != null)
                        userInteraction.Present(
                            "There was an error reading the application settings.",
                            $"{ShortName} Error",
                            UserInteractionOption.OK,
                            UserInteractionIcon.Error);
                }

                // show splash
                System.Windows.Forms.Application.Run(new SplashForm(this));

                // The splash form's message loop has returned by now; the aggregator and license
                // manager are created here, before the main form, so they exist when
                // MainForm.Initialize runs. GetWindowTextAdorners reads LicenseManager and must
                // not be called before this point.
                EventAggregator = new EventAggregator();
                LicenseManager = new BRASATEC.Desktop.Licensing.LicenseManager.LicenseManager(new BRASATEC.Desktop.Licensing.LicenseManager.Licensing(), EventAggregator);

                LicenseManager.UserSigningOut += UserSigningOutHandler;

                // main window
                MainForm = new MdiApplicationForm(arguments);

                MainForm.Initialize(this, _appSettings);

                // Blocks until the main form closes; settings are saved afterwards so changes made
                // during the session, such as an UpdateCheckOption picked in the update dialog,
                // are written out.
                System.Windows.Forms.Application.Run(MainForm);

                result = _appSettings.Save(UI);

                if (!result)
                    userInteraction?.Present(
                        "There was an error writing the application settings.",
                        $"{ShortName} Error",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Error);
            }
            finally
            {
                // stream is non-null only when tracing was turned on; this block runs even if
                // startup throws, so buffered trace output is flushed before the stream closes.
                if (stream != null)
                {
                    Trace.Flush();
                    stream.Close();
                }
            }
        }

        public IEventAggregator EventAggregator { get; private set; }
        public ILicenseManager LicenseManager { get; private set; }

        /// <summary>
        /// Returns ' (Demonstration)' unless the user is signed in and the product named by
        /// LicenseProductCode is licensed, in which case it returns an empty suffix.
        /// </summary>
        public string GetWindowTextAdorners()
        {
            // not signed in
            if (!LicenseManager.IsUserSignedIn || !LicenseManager.IsProductLicensed(LicenseProductCode))
                return " (Demonstration)";

            return string.Empty;
        }

        public MdiApplicationForm MainForm { get; private set; }

        /// <summary>
        /// Creates a fresh menu-items object on each call, so nothing is kept between calls.
        /// </summary>
        public void AddAdditionalApplicationMenuItems(MenuStrip menuStrip)
        {
            (new TAppMenuItemsClass()).AddTo(menuStrip);
        }

        /// <summary>
        /// The dialog appears only if the server version matching the user's UpdateCheckOption is
        /// newer than VersionInfo: with Latest set, server latest 2.1 against 2.0 shows it; with
        /// Update set only Update.Version is compared. Any other option value falls to the
        /// up-to-date branch. The 'no information' and 'up to date' messages appear only when
        /// displayUpToDateMessage is true, so a check with it false shows nothing unless an update
        /// is found.
        /// </summary>
        public async Task CheckForUpdatesAsync(IUserInteraction userInteraction, bool displayUpToDateMessage = false)
        {
            var response = await _versionCheckerClient.CheckForUpdateAsync(AppID.ToDescription(), VersionInfo);

            if (!response.Successful)
            {
                if (displayUpToDateMessage)
                {
                    userInteraction?.Present(
                        "The update check could not retrieve any update information.  You may not be connected to the Internet.",
                        "Update Check",
                        UserInteractionOption.OK,
                        UserInteractionIcon.None);
                }
                return;
            }

            if ((_appSettings.UpdateCheckOption == VersionCheckOptions.Latest &&
                response.Model.Latest.Version > VersionInfo) ||
                (_appSettings.UpdateCheckOption == VersionCheckOptions.Update &&
                response.Model.Update.Version > VersionInfo))
            {
                var form = new VersionUpdateForm();
                // The true argument makes the form describe only the latest version; afterwards
                // the option picked in the dialog is copied back into the settings, which
                // RunApplication saves on exit.
                form.Initialize(response.Model, _appSettings.UpdateCheckOption, true);
                form.ShowDialog();
                if (_appSettings.UpdateCheckOption != form.UpdateOption)
                    _appSettings.UpdateCheckOption = form.UpdateOption;
            }
            else
            {
                if (displayUpToDateMessage)
                {
                    userInteraction?.Present(
                        $"Your software is up to date.",
                        "Update Check",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Information);
                }
            }
        }

        /// <summary>
        /// Queries the server again to get the history link and launches it through the shell. Any
        /// failure from Process.Start is replaced by an exception whose message names the link, so
        /// the caller can show it to the user.
        /// </summary>
        public async Task ShowVersionHistoryAsync()
        {
            var response = await _versionCheckerClient.CheckForUpdateAsync(AppID.ToDescription(), VersionInfo);

            try
            {
                Process.Start(response.Model.HistoryLink);
            }
            catch
            {
                throw new Exception(
                    $"The version history webpage could not be automatically launched.  Please use your web browser to visit {response.Model.HistoryLink}.");
            }
        }

        /// <summary>
        /// Defaults the owner to MainForm and the topic to HelpBaseTopic, then opens
        /// '&lt;topic&gt;.htm' inside HelpFile. When no owner is given and there is no main form
        /// yet, nothing is shown.
        /// </summary>
        public void ShowHelpTopic(string topic = null, Control owner = null)
        {
            if (owner == null)
                owner = MainForm;

            if (topic == null)
                topic = HelpBaseTopic;

            if (owner != null)
                Help.ShowHelp(owner, HelpFile, topic + ".htm");
        }

        /// <summary>
        /// Compares each MDI child project form's ProjectFileName with projectFileName ignoring
        /// case, so 'A.prj' matches 'a.PRJ', and brings the first match to the front. A false
        /// result tells the caller to go on creating or opening.
        /// </summary>
        private bool ActivateOpenProject(string projectFileName)
        {
            foreach (var child in MainForm.MdiChildren)
            {
                if (child is IWinFormsMdiProjectForm &&
                    string.Compare(((IWinFormsMdiProjectForm)child).ProjectFileName, projectFileName, true) == 0)
                {
                    child.BringToFront();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shows the wizard repeatedly until the user cancels or an attempt reaches the break. Each
        /// continue (project already open, creation canceled, or an exception) returns to the
        /// wizard so the user can change their choices; a successful creation or an open request
        /// ends the loop.
        /// </summary>
        public void ExecuteFileProjectWizardCommand(IUserInteraction userInteraction)
        {
            var wizard = GetProjectWizard();

            while (wizard.ShowDialog(MainForm) != DialogResult.Cancel)
            {
                if (wizard.OpenType == ProjectWizardOpenType.CreateNew)
                {
                    MainForm.Cursor = Cursors.WaitCursor;

                    try
                    {
                        // A new project form is built for each attempt and asked for the file name
                        // the wizard choices lead to, so the duplicate check can run before
                        // anything is created.
                        var newForm = new TProjectFormClass { MdiParent = MainForm };

                        string projectFileName = newForm.GetProjectFileName(wizard);

                        // if project is already open, then bring it to the user's attention
                        if (ActivateOpenProject(projectFileName))
                        {
                            if (userInteraction != null)
                                userInteraction.Present(
                                    "The project is already open.",
                                    "Create project",
                                    UserInteractionOption.OK);

                            continue;
                        }

                        // Canceled returns to the wizard with no message; Failure is thrown so the
                        // catch below reports result.Message to the user.
                        var result = newForm.CreateProject(wizard);

                        if (result.Status == OperationResultStatus.Canceled)
                            continue;

                        if (result.Status == OperationResultStatus.Failure)
                            throw new Exception(result.Message);

                        newForm.Show();

                        // The name is added to the recent-file list only after the form has been
                        // shown.
                        MainForm.MruManager.Add(projectFileName);
                    }
                    catch (Exception ex)
                    {
                        if (userInteraction != null)
                            userInteraction.Present(
                                $"The project could not be created. Please make sure your data file or other import files are valid.\n{ex.Message}",
                                "Project not created",
                                UserInteractionOption.OK,
                                UserInteractionIcon.Error);

                        continue;
                    }
                    finally
                    {
                        // Restores the cursor on every path, including each continue taken inside
                        // the try.
                        MainForm.Cursor = Cursors.Default;
                    }
                }
                else
                {
                    // Opening goes through ExecuteFileOpenCommand, which does its own duplicate
                    // check and error reporting, and the loop then ends.
                    ExecuteFileOpenCommand(userInteraction, wizard.ProjectToOpen);
                }
                break;
            }
            PerformPostWizardTasks(wizard);
        }

        /// <summary>
        /// Opens projectFileName in a new project form unless it is already open. Success adds the
        /// name to the recent-file list; a missing file or an exception from OpenProject removes
        /// it, so a stale recent entry is cleared the first time it fails.
        /// </summary>
        public void ExecuteFileOpenCommand(IUserInteraction userInteraction, string projectFileName)
        {
            // if project is already open, then bring it to the user's attention
            if (ActivateOpenProject(projectFileName))
            {
                if (userInteraction != null)
                    userInteraction.Present(
                        "The project is already open.",
                        "Open project",
                        UserInteractionOption.OK);

                return;
            }

            if (File.Exists(projectFileName))
            {
                try
                {
                    var newForm = new TProjectFormClass { MdiParent = MainForm };

                    newForm.OpenProject(projectFileName);

                    newForm.Show();

                    MainForm.MruManager.Add(projectFileName);
                }
                catch (Exception exception)
                {
                    if (userInteraction != null)
                        userInteraction.Present(
                            "The project '" + projectFileName + "' could not be opened. " + exception.Message,
                            "Project could not open",
                            UserInteractionOption.OK,
                            UserInteractionIcon.Error);

                    MainForm.MruManager.Remove(projectFileName);
                }
            }
            else
            {
                if (userInteraction != null)
                    userInteraction.Present(
                        "The project '" + projectFileName +
                        "' could not be found. Please check the location and use File | Open to open the project.",
                        "Project not found",
                        UserInteractionOption.OK,
                        UserInteractionIcon.None);

                MainForm.MruManager.Remove(projectFileName);
            }
        }

        /// <summary>
        /// Hosts a new settings view in the preferences dialog; the view saves only when the dialog
        /// returns OK, and a help request opens AppSettingsHelpTopic.
        /// </summary>
        public void ExecuteEditPreferencesCommand()
        {
            var settingsView = new TApplicationSettingsViewClass();
            var dlg = new ApplicationSettingsForm();
            dlg.HelpRequested += (s, hlp) => ShowHelpTopic(AppSettingsHelpTopic);
            dlg.Initialize(settingsView);

            if (dlg.ShowDialog(MainForm) == DialogResult.OK)
            {
                settingsView.Save();
            }

            PerformPostPreferencesTasks();
        }
    }
}
