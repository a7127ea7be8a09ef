/*
 * Main multi-document window that hosts child windows, routes menu commands to the application
 * object and runs the startup sequence. After construction, Initialize must be called before the
 * form loads, because Load and the menu handlers use the application and settings fields without
 * null checks. Load restores the saved window state, then queues an async step that signs in,
 * updates licenses, optionally checks for updates and opens a first file. On close the window
 * state and recent-file list go back into settings. The form also implements IUserInteraction with
 * message boxes and a choice dialog.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Licensing;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    [ExcludeFromCodeCoverage]
    public partial class MdiApplicationForm : Form, IUserInteraction
    {
        /// <summary>
        /// Command-line arguments; only the first element is examined at startup, and it stays null
        /// when the parameterless constructor is used.
        /// </summary>
        private readonly string[] _arguments;
        /// <summary>
        /// Chains to the parameterless constructor so the designer setup and the recent-file limit
        /// are applied first.
        /// </summary>
        public MdiApplicationForm(string[] arguments) : this()
        {
            _arguments = arguments;
        }

        /// <summary>
        /// Recent-file list capped at 10 entries; it fills the Open Recent submenu and is read back
        /// when the form closes.
        /// </summary>
        public MRUMenuManager MruManager { get; } = new MRUMenuManager();
        private IWinFormsMdiApplication _mdiApplication;
        private IWinFormsApplicationSettings _applicationSettings;

        public MdiApplicationForm() // without to avoid compile issues in WinForms designer, error is VSD2960
        {
            InitializeComponent();
            MruManager.MaxMRUEntries = 10;
        }

        /// <summary>
        /// Call before the form is shown: stores the collaborators, binds the account item to the
        /// license manager, and loads the saved recent files into the submenu.
        /// </summary>
        public void Initialize(IWinFormsMdiApplication mdiApplication,
                               IWinFormsApplicationSettings applicationSettings)
        {
            _mdiApplication = mdiApplication;
            _applicationSettings = applicationSettings;
            toolStripSawtoothAccount.Initialize(_mdiApplication.LicenseManager, this);
            // A click on a recent entry goes to MRUClicked, which opens that file through the
            // application.
            MruManager.Initialize(MRUClicked, menuItemFileOpenRecent, _applicationSettings.MostRecentlyUsed);
        }

        private void ApplicationForm_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;
            // Window title and About caption both come from the application name.
            Text = _mdiApplication.Name;
            menuItemHelpAbout.Text = "&About " + _mdiApplication.Name + "...";
            _applicationSettings.FormStateManager.Restore(this);
            // form state may actually set the main window's state to minimized; the user does not want that during the restore process
            // i.e. they probably just closed the application while it was minimized
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            // BeginInvoke queues the async work to run after Load returns, so the main window
            // exists before any sign-in or update dialogs appear.
            BeginInvoke(new Action(async () =>
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    // A sign-in prompt is shown only when no user is signed in.
                    if (!_mdiApplication.LicenseManager.IsUserSignedIn)
                    {
                        var f = new RequestSignInForm();
                        await _mdiApplication.LicenseManager.SignInAsync(f);
                    }
                    await _mdiApplication.LicenseManager.UpdateLicensesAsync(); // regardless of whether there was a change in the logged in user
                    toolStripSawtoothAccount.Refresh();
                    // Extra application menus are added only after the license update has
                    // finished.
                    _mdiApplication.AddAdditionalApplicationMenuItems(menuMain);
                    if (_applicationSettings.UpdateCheckOption != VersionCheckOptions.Disable)
                    {
                        // window will not be active until after this method completes, so pass this as owner rather than the update form itself
                        await _mdiApplication.CheckForUpdatesAsync(this);
                    }
                    // Example: arguments {"/trace"} are ignored because of the case-insensitive
                    // match, leaving initialFile null; arguments {"proj.x"} set initialFile to
                    // "proj.x".
                    string initialFile = null;
                    if (_arguments is {Length: > 0} && string.Compare(_arguments[0], "/trace", true) != 0)
                        initialFile = _arguments[0];
                    // With no file from the arguments and the LastProject option, the first entry
                    // of the recent list is used; an empty or null list leaves initialFile null.
                    if (string.IsNullOrEmpty(initialFile) && _applicationSettings.StartupOption == StartupOption.LastProject)
                    {
                        var mruList = MruManager.GetFileList();
                        if (mruList != null && mruList.Any())
                            initialFile = mruList[0];
                    }
                    // A file from the arguments or the recent list wins; the project wizard opens
                    // only when there is no file and that startup option is set.
                    if (!string.IsNullOrEmpty(initialFile))
                        _mdiApplication.ExecuteFileOpenCommand(this, initialFile);
                    else if (_applicationSettings.StartupOption == StartupOption.ProjectWizard)
                        _mdiApplication.ExecuteFileProjectWizardCommand(this);
                }
                finally
                {
                    // Runs even if sign-in, the license update or the update check throws, so the
                    // wait cursor never stays on.
                    Cursor = Cursors.Default;
                }
            }));
        }

        private void ApplicationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves the window state and the current recent-file list into the settings object.
            _applicationSettings.FormStateManager.Save(this);
            _applicationSettings.MostRecentlyUsed = MruManager.GetFileList();
        }

        private void ApplicationForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The general help topic is shown only when no child windows are open; otherwise this
            // handler does nothing.
            if (MdiChildren is null || MdiChildren.Length == 0)
            {
                _mdiApplication.ShowHelpTopic(null);
            }
        }

        /// <summary>
        /// The timer is enabled by the designer at 1000 ms and can tick before Initialize runs,
        /// which is why the application field is checked for null here.
        /// </summary>
        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // update adorners
            if (_mdiApplication is not null)
                Text = _mdiApplication.Name + _mdiApplication.GetWindowTextAdorners();
        }

        private void FileOpen_Click(object sender, EventArgs e)
        {
            _mdiApplication.ExecuteFileProjectWizardCommand(this);
        }

        private void FileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void EditPreferences_Click(object sender, EventArgs e)
        {
            _mdiApplication.ExecuteEditPreferencesCommand();
        }

        private void WindowCascade_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.Cascade);
        }

        private void WindowTileHorizontally_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void WindowTileVertically_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileVertical);
        }

        private void WindowArrangeIcons_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.ArrangeIcons);
        }

        private void WindowMinimizeAll_Click(object sender, EventArgs e)
        {
            // Each child is minimized one by one; with no children nothing happens.
            foreach (var child in MdiChildren)
                child.WindowState = FormWindowState.Minimized;
        }

        private void WindowRestoreAll_Click(object sender, EventArgs e)
        {
            foreach (var child in MdiChildren)
                child.WindowState = FormWindowState.Normal;
        }

        private void WindowCloseAll_Click(object sender, EventArgs e)
        {
            // Closes each child from a separate array, so children leaving the MDI list during the
            // loop do not disturb the iteration.
            foreach (var child in MdiChildren.ToArray())
                child.Close();
        }

        private void HelpOnlineHelp_Click(object sender, EventArgs e)
        {
            _mdiApplication.ShowHelpTopic(null);
        }

        private void HelpProductManual_Click(object sender, EventArgs e)
        {
            try
            {
                // The manual file name is resolved against the folder the executable started from.
                var manualFile = Path.Combine(System.Windows.Forms.Application.StartupPath, _mdiApplication.ManualFile);
                if (File.Exists(manualFile))
                {
                    System.Diagnostics.Process.Start(manualFile);
                }
                else
                {
                    MessageBox.Show("The manual '" + manualFile + "' is missing.  It may have been accidentally deleted.  If you need further assistance, please contact PrinoRix.", "Manual not found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch
            {
                // Any exception from building the path or launching the file lands here and shows
                // the same generic message.
                MessageBox.Show("An error occurred trying to launch the manual.  There may not be a default .pdf reader set.  If you need further assistance, please contact PrinoRix.", "Product Manual", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void HelpPrinoRix_Click(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from starting the website are caught and a message box asks the user
                // to open the site manually.
                System.Diagnostics.Process.Start("http://www.vendor.example/");
            }
            catch
            {
                MessageBox.Show("The PrinoRix website could not be automatically launched. Please use your web browser to visit http://www.vendor.example.", "Website", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private async void HelpCheckNewVersion_Click(object sender, EventArgs e)
        {
            // Passing true marks this as a check the user asked for, unlike the one made at
            // startup.
            await _mdiApplication.CheckForUpdatesAsync(this, true);
        }

        private void HelpAbout_Click(object sender, EventArgs e)
        {
            var aboutForm = new AboutProductForm();
            var title = "About " + _mdiApplication.Name;
            // Pointer size gives the process bitness: 4 bytes adds " (32 bit)", 8 adds " (64
            // bit)", and any other size adds nothing.
            if (IntPtr.Size == 4)
                title += " (32 bit)";
            else if (IntPtr.Size == 8)
                title += " (64 bit)";
            aboutForm.Text = title;
            aboutForm.Version = _mdiApplication.VersionInfo.ToString();
            // The About dialog's website link reuses the website handler, and its help request
            // shows the general help topic.
            aboutForm.WebsiteLinkClicked += (linkSender, _) =>
            {
                HelpPrinoRix_Click(linkSender, EventArgs.Empty);
            };
            aboutForm.HelpRequested += (_, _) =>
            {
                _mdiApplication.ShowHelpTopic(null);
            };
            aboutForm.ShowDialog(this);
        }

        private void MRUClicked(string projectFile)
        {
            _mdiApplication.ExecuteFileOpenCommand(this, projectFile);
        }

        public UserInteractionResult Present(string message, string caption, UserInteractionOption options,
            UserInteractionIcon icon, object ownerWindow = null)
        {
            // The owner falls back to this form when ownerWindow is null or not an IWin32Window;
            // options, icon and result are converted between the interaction enums and their
            // MessageBox equivalents.
            return MessageBox.Show((ownerWindow as IWin32Window) ?? this, message, caption,
                options.ToMessageBoxButtons(),
                icon.ToMessageBoxIcon()).ToInteractionResult();
        }

        public UserInteractionResult Present(string dialogType, object data, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null)
        {
            // Every call to this overload throws NotSupportedException.
            throw new NotSupportedException();
        }

        public int Present(string message, string caption, params string[] choiceOptions)
        {
            // Delegates to the owner-taking overload with this form as the owner.
            return Present(this, message, caption, choiceOptions);
        }

        public int Present(object ownerWindow, string message, string caption, params string[] choiceOptions)
        {
            // Same owner fallback as the message-box overload.
            var owner = (ownerWindow as IWin32Window) ?? this;
            var f = new global::BRASATEC.Forms.ChoiceForm()
            {
                Caption = caption,
                Description = message,
                Options = choiceOptions
            };
            // The choice form is shown modally, and its Choice is read only after it closes.
            f.ShowDialog(owner);
            return f.Choice;
        }
    }
}
