/*
 * Base class for a single-document WinForms application. A derived class fills in the identity
 * properties and four abstract hooks, and RunApplication drives start-up and shutdown. That run
 * optionally opens a trace file, loads the shared settings, shows the splash form, and then
 * creates the event aggregator, license manager and main form before running the main form's
 * message loop; settings are saved once that loop ends. The public commands then work against
 * MainForm and its project view, keeping the form's MRU list in step with project opens and
 * creates. LicenseManager and MainForm stay null until RunApplication creates them, so the members
 * that use them depend on that run.
 */
namespace BRASATEC.Desktop.WinForms.Application
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using global::Prism.Events;
    using BRASATEC.Desktop.Application.Abstractions;
    using BRASATEC.Desktop.Licensing.LicenseManager;
    using BRASATEC.Extensions.Core;
    using BRASATEC.Extensions.File.Core;
    using BRASATEC.Web.VersionChecker.DesktopClient.Abstractions;
    using BRASATEC.Web.VersionChecker.DesktopClient.Core;

    [ExcludeFromCodeCoverage]
    public abstract class SdiApplication<
        TAppSingletonType,
        TAppSettingsInterface,
        TAppSettingsClass,
        TApplicationSettingsViewClass,
        TProjectViewClass> : IWinFormsSdiApplication, IWinFormsApplicationInfo where TAppSingletonType : IWinFormsApplicationInfo, new()
                                                     where TAppSettingsInterface : IWinFormsApplicationSettings
                                                     where TAppSettingsClass : TAppSettingsInterface, new()
                                                     where TApplicationSettingsViewClass : ContainerControl, IWinFormsAppSettingsView, new()
                                                     where TProjectViewClass : SdiProjectView, new()
    {
        /// <summary>
        /// The four abstract members are the derived class's hooks: handling a sign-out, supplying
        /// the wizard, and work after the wizard and after the preferences dialog close.
        /// </summary>
        protected abstract void UserSigningOutHandler(object sender, CancelEventArgs args);
        protected abstract IWinFormsProjectWizard GetProjectWizard();
        protected abstract void PerformPostWizardTasks(IWinFormsProjectWizard wizard);
        protected abstract void PerformPostPreferencesTasks();

        /// <summary>
        /// Being static, one settings object exists per closed generic type and is shared by all
        /// instances; RunApplication loads it before the splash and saves it after the main form
        /// closes.
        /// </summary>
        private static readonly TAppSettingsClass _appSettings = new TAppSettingsClass();
        /// <summary>
        /// Built once at type initialization, with its base address read from the
        /// VersionCheckerBaseUrl app setting; both update methods share it.
        /// </summary>
        private static readonly VersionCheckerClient _versionCheckerClient = new VersionCheckerClient(new HttpClient() { BaseAddress = new Uri($"{ConfigurationManager.AppSettings["VersionCheckerBaseUrl"]}") });

        /// <summary>
        /// Created eagerly through TAppSingletonType's parameterless constructor.
        /// </summary>
        public static TAppSingletonType Instance { get; } = new TAppSingletonType();

        public TAppSettingsInterface AppSettings => _appSettings;
        public IEventAggregator EventAggregator { get; private set; }
        public ILicenseManager LicenseManager { get; private set; }
        public SdiApplicationForm MainForm { get; private set; }

        public void RunApplication(IUserInteraction userInteraction, params string[] arguments)
        {
            FileStream output = null;

            try
            {
                // /trace is matched ignoring case and must be a whole argument.
                if (arguments.Select(s => s.ToLower()).Contains("/trace"))
                {
                    // The trace file goes in the temp folder, named from ShortName made file-name
                    // compatible, and stays open until the finally block flushes and closes it.
                    output = new FileStream(Path.Combine(Path.GetTempPath(), $"{FileHelpers.MakeFileNameCompatible(ShortName)} Trace.txt"), FileMode.OpenOrCreate);

                    Trace.Listeners.Add(new TextWriterTraceListener(output));
                    Trace.WriteLine($"Trace for {ShortName} on {DateTime.Now.ToShortDateString()} {DateTime.Now.ToShortTimeString()}");
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // This object is passed to the settings Load and Save calls and is separate from
                // the userInteraction argument, which here only shows the failure messages.
                var interactionRequest = new SimpleInterfaceRequest();

                // A load failure only shows a message, and only when userInteraction is given;
                // start-up continues with whatever the settings object holds.
                if (!_appSettings.Load(interactionRequest) && userInteraction != null)
                {
                    userInteraction.Present(
                        "There was an error reading the application settings.",
                        $"{ShortName} Error",
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Error);
                }

                // Application.Run blocks until the splash form closes, so every step below starts
                // only after that.
                Application.Run(new SplashForm(this));

                // LicenseManager is assigned here, and GetWindowTextAdorners dereferences it, so
                // that method works only after this point.
                this.EventAggregator = new EventAggregator();
                this.LicenseManager = new BRASATEC.Desktop.Licensing.LicenseManager.LicenseManager(new Licensing(), this.EventAggregator);
                this.LicenseManager.UserSigningOut += this.UserSigningOutHandler;

                // The main form receives the raw arguments and is initialized with this
                // application, the shared settings and a fresh project view before its loop
                // starts.
                this.MainForm = new SdiApplicationForm(arguments);
                var projectView = new TProjectViewClass();

                this.MainForm.Initialize(this, _appSettings, projectView);

                Application.Run(this.MainForm);

                // This runs once the main form closes; a failed save is reported only when
                // userInteraction is given.
                if (!_appSettings.Save(interactionRequest))
                {
                    if (userInteraction != null)
                    {
                        userInteraction.Present(
                            "There was an error writing the application settings.",
                            $"{ShortName} Error",
                            BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                            BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Error);
                    }
                }
            }
            finally
            {
                if (output != null)
                {
                    // Flushing before closing pushes buffered trace lines into the file.
                    Trace.Flush();
                    output.Close();
                }
            }
        }

        #region IApplication Members
        public string AppID { get; protected set; }
        public ProductCode LicenseProductCode { get; protected set; }
        public string Name { get; protected set; }
        public string ShortName { get; protected set; }
        public Version VersionInfo { get; protected set; }
        public string HelpFile { get; protected set; }
        public string ManualFile { get; protected set; }
        public string HelpBaseTopic { get; protected set; }
        public string AppSettingsHelpTopic { get; protected set; }
        public Image SplashBackground { get; protected set; }
        public SplashInfoItem[] SplashInfo { get; protected set; }

        /// <summary>
        /// Builds the suffix for the main window title. For example, a signed-out user with project
        /// C:\p.prj holding unsaved changes gets " (Demonstration) - C:\p.prj *". The result is
        /// empty when licensed and no project file name is set.
        /// </summary>
        public string GetWindowTextAdorners()
        {
            // Show correct license information.
            string windowTextAdorners = string.Empty;

            // Demonstration is shown when the user is signed out or the product code is not
            // licensed.
            if (!this.LicenseManager.IsUserSignedIn || !this.LicenseManager.IsProductLicensed(this.LicenseProductCode))
            {
                windowTextAdorners += " (Demonstration)";
            }

            // Get adorner info from the main form (oddball but the MainForm has access, and this prevents having another interface between the app and the form).
            var prjView = this.MainForm.ProjectView as IWinFormsSdiProjectView;
            if (prjView != null)
            {
                // The dirty marker is added only after a file name, so an unnamed project shows
                // neither.
                if (prjView.ProjectFileName != null)
                {
                    windowTextAdorners += $" - {prjView.ProjectFileName}";
                    if (prjView.DirtyEvents.IsDirty)
                    {
                        windowTextAdorners += " *";
                    }
                }
            }

            return windowTextAdorners;
        }

        public async Task CheckForUpdatesAsync(IUserInteraction userInteraction, bool displayUpToDateMessage = false)
        {
            var checkForUpdateResponse = await _versionCheckerClient.CheckForUpdateAsync(this.AppID.ToDescription(), this.VersionInfo);

            // A failed check is silent unless displayUpToDateMessage is true.
            if (!checkForUpdateResponse.Successful)
            {
                if (displayUpToDateMessage)
                {
                    userInteraction?.Present(
                        "The update check could not retrieve any update information.  You may not be connected to the Internet.",
                        "Update Check",
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.None);
                }

                return;
            }

            // The stored option picks the version to compare: Latest uses Model.Latest and Update
            // uses Model.Update. With VersionInfo 2.1, option Update and Update.Version 2.1.1, the
            // dialog appears; equal versions fall to the up-to-date branch.
            if ((_appSettings.UpdateCheckOption == VersionCheckOptions.Latest && checkForUpdateResponse.Model.Latest.Version > this.VersionInfo)
                || (_appSettings.UpdateCheckOption == VersionCheckOptions.Update && checkForUpdateResponse.Model.Update.Version > this.VersionInfo))
            {
                var dlgVersionUpdate = new VersionUpdateForm();

                dlgVersionUpdate.Initialize(checkForUpdateResponse.Model, _appSettings.UpdateCheckOption, true);
                dlgVersionUpdate.ShowDialog();

                // An option changed in the dialog goes into the shared settings, which
                // RunApplication saves at exit.
                if (_appSettings.UpdateCheckOption != dlgVersionUpdate.UpdateOption)
                {
                    _appSettings.UpdateCheckOption = dlgVersionUpdate.UpdateOption;
                }
            }
            else if (displayUpToDateMessage)
            {
                userInteraction?.Present(
                    "Your software is up to date.",
                    "Update Check",
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                    BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Information);
            }
        }

        public async Task ShowVersionHistoryAsync()
        {
            // This call sits outside the try, so its exceptions propagate unchanged.
            var checkForUpdateResponse = await _versionCheckerClient.CheckForUpdateAsync(this.AppID.ToDescription(), this.VersionInfo);

            try
            {
                // Only an absolute http or https link is launched; anything else is sent to the
                // catch by throwing.
                if (!Uri.TryCreate(checkForUpdateResponse.Model.HistoryLink, UriKind.Absolute, out var historyUri)
                    || (historyUri.Scheme != Uri.UriSchemeHttp && historyUri.Scheme != Uri.UriSchemeHttps))
                {
                    throw new InvalidOperationException();
                }

                Process.Start(historyUri.AbsoluteUri);
            }
            catch
            {
                // Every failure inside the try, including from Process.Start, becomes one
                // exception whose message carries the raw link for the user to open by hand.
                throw new Exception($"The version history webpage could not be automatically launched.  Please use your web browser to visit {checkForUpdateResponse.Model.HistoryLink}.");
            }
        }

        /// <summary>
        /// A null owner falls back to MainForm and a null topic to HelpBaseTopic. If there is still
        /// no owner, nothing happens.
        /// </summary>
        public void ShowHelpTopic(string topic = null, Control owner = null)
        {
            if (owner == null)
            {
                owner = this.MainForm;
            }

            if (topic == null)
            {
                topic = this.HelpBaseTopic;
            }

            if (owner != null)
            {
                // The topic gets ".htm" appended, so "intro" opens intro.htm inside HelpFile.
                Help.ShowHelp(owner, this.HelpFile, topic + ".htm");
            }
        }

        /// <summary>
        /// Returns true when the given path equals the open project's path, ignoring case; both
        /// commands use it to stop a second create or open of that project.
        /// </summary>
        private bool ActivateOpenProject(string projectFileName)
        {
            if (string.Compare(this.MainForm.ProjectView.ProjectFileName, projectFileName, true) == 0)
            {
                return true;
            }

            return false;
        }

        public void ExecuteFileProjectWizardCommand(IUserInteraction userInteraction)
        {
            var wizard = this.GetProjectWizard();
            var sdiProjectView = this.MainForm.ProjectView as IWinFormsSdiProjectView;
            // The wizard is shown again after every declined or failed create. The loop ends on
            // Cancel, on a successful create, or on any open request.
            while (wizard.ShowDialog(this.MainForm) != DialogResult.Cancel)
            {
                if (wizard.OpenType == ProjectWizardOpenType.CreateNew)
                {
                    this.MainForm.Cursor = Cursors.WaitCursor;
                    try
                    {
                        string projectFileName = sdiProjectView.GetProjectFileName(wizard);

                        // Also, if the open project is the same, then don't create,
                        if (this.ActivateOpenProject(projectFileName))
                        {
                            if (userInteraction != null)
                            {
                                userInteraction.Present(
                                    "The project is already open.",
                                    "Create project",
                                    BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                                    BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.None);
                            }

                            // continue goes back to the wizard; the finally block still restores
                            // the cursor.
                            continue;
                        }

                        if (File.Exists(projectFileName))
                        {
                            // Answering No keeps the existing file and returns to the wizard.
                            if (MessageBox.Show("A project with this name already exists.  Would you like to replace it?", "Project already exists", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            {
                                continue;
                            }
                        }

                        var ret = sdiProjectView.CreateProject(wizard, this.MainForm.StatusStrip, this.MainForm);
                        // A false result neither adds to the MRU list nor leaves the loop, so the
                        // wizard reappears.
                        if (ret)
                        {
                            this.MainForm.MruManager.Add(projectFileName);
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception during create shows a message and returns to the wizard.
                        MessageBox.Show($"The project could not be created.  Please make sure your data file or other import files are valid.\n{ex.Message}", "Project not created", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    finally
                    {
                        this.MainForm.Cursor = Cursors.Default;
                    }
                }
                else
                {
                    // Open requests go through the normal open path, including its MRU handling,
                    // and end the loop.
                    this.ExecuteFileOpenCommand(userInteraction, wizard.ProjectToOpen);
                    break;
                }
            }

            // This runs after every exit from the loop, including Cancel.
            this.PerformPostWizardTasks(wizard);
        }

        /// <summary>
        /// Effect on the MRU list: a successful open moves the path to the front, while a missing
        /// file or an exception from OpenProject removes it. A false result from OpenProject leaves
        /// the list as it is.
        /// </summary>
        public void ExecuteFileOpenCommand(IUserInteraction userInteraction, string projectFileName)
        {
            // Check if open project is the same
            if (this.ActivateOpenProject(projectFileName))
            {
                if (userInteraction != null)
                {
                    userInteraction.Present(
                        "The project is already open.",
                        "Open project",
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.None);
                }

                return;
            }

            // Open an existing project
            if (File.Exists(projectFileName))
            {
                try
                {
                    var ret = this.MainForm.ProjectView.OpenProject(projectFileName, this.MainForm.StatusStrip, this.MainForm);
                    if (ret)
                    {
                        this.MainForm.MruManager.Add(projectFileName);
                    }
                }
                catch (Exception ex)
                {
                    if (userInteraction != null)
                    {
                        userInteraction.Present(
                            $"The project '{projectFileName}' could not be opened. {ex.Message}",
                            "Project could not open",
                            BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                            BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Error);
                    }

                    this.MainForm.MruManager.Remove(projectFileName);
                }
            }
            else
            {
                if (userInteraction != null)
                {
                    userInteraction.Present(
                        $"The project '{projectFileName}' could not be found. Please check the location and use File | Open to open the project.",
                        "Project not found",
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK,
                        BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.None);
                }

                this.MainForm.MruManager.Remove(projectFileName);
            }
        }

        public void ExecuteEditPreferencesCommand()
        {
            // A new settings view and form are made on each call.
            var appSettingsView = new TApplicationSettingsViewClass();

            var appSettingsForm = new ApplicationSettingsForm();

            // Help requests inside the dialog open AppSettingsHelpTopic rather than the base
            // topic.
            appSettingsForm.HelpRequested += (s, hlp) => this.ShowHelpTopic(this.AppSettingsHelpTopic);
            appSettingsForm.Initialize(appSettingsView);

            // The view saves only on OK, while PerformPostPreferencesTasks runs whether or not the
            // dialog was accepted.
            if (appSettingsForm.ShowDialog(this.MainForm) == DialogResult.OK)
            {
                appSettingsView.Save();
            }

            this.PerformPostPreferencesTasks();
        }
        #endregion

        protected SdiApplication()
        {
        }
    }
}
