/*
 * Hosts a single-document application: the form supplies the menu, status strip, recently-used
 * file list and window state, while an externally supplied project view fills the work area and
 * the application object performs the commands. A caller constructs the form, must call Initialize
 * with the application, settings and project view, and only then show it, because the Load, menu,
 * closing and dialog handlers all use what Initialize stores. On load, work is deferred until the
 * form has appeared: it signs in if needed, refreshes licenses, optionally checks for updates,
 * then opens a project from the command line or the recent list, or starts the wizard. On close,
 * the project view may veto closing; otherwise window state and the recent list are written back
 * to the settings object.
 */
#region

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Licensing;

#endregion

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>
    ///
    /// A universal SDI application surrounding implementations of IDocument applications
    /// 
    /// The application screen contains:
    ///   * a surrounding screen (defined in this class) containing a menu,
    /// 
    ///     * a document view (defined externally) that reveals the guts of the application 
    ///     implementation
    ///     
    ///   * a status strip
    /// 
    /// The document view can respond to the standard menu items on an individual basis.
    /// Requests sent to the document view but not responded by the document view will be 
    /// processed by this class.
    /// </summary>
    [ExcludeFromCodeCoverage] // Unable to test in automated build
    public class SdiApplicationForm : Form, IUserInteraction
    {
        #region Fields

        /// <summary>
        /// Command-line arguments; stays null when the parameterless constructor is used, which the
        /// load logic tolerates through the null-conditional length check.
        /// </summary>
        private string[] _arguments;
        /// <summary>
        /// Assigned only by Initialize; every handler except the timer tick uses it without a null
        /// check, so Initialize must run before the form is loaded or any menu is used.
        /// </summary>
        private IWinFormsSdiApplication _sdiApplication;
        private IWinFormsApplicationSettings _applicationSettings;

        #endregion

        #region Construction and Destruction & Overrides

        /// <summary>
        /// Initializes a new instance of the SDIApplicationForm class
        /// </summary>
        public SdiApplicationForm(string[] arguments)
            :this()
        {
            // The chained parameterless constructor has already built the controls, so only the
            // arguments remain to be stored.
            _arguments = arguments;
        }

        /// <summary>
        /// Initializes a new instance of the SDIApplicationForm class
        /// </summary>
        public SdiApplicationForm()
        {
            InitializeComponent();
            // The limit is set here, before Initialize hands the stored list to the manager.
            MruManager.MaxMRUEntries = 10;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Properties

        public SdiProjectView ProjectView { get; private set; }

        public MRUMenuManager MruManager { get; } = new MRUMenuManager();

        public MultiStatusStrip StatusStrip => statusMain;

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets up the form.  Must be called before this form can be used.
        /// </summary>
        /// <param name="sdiApplication">The Application Control object must implement ISDIAppHost</param>
        /// <param name="applicationSettings">Settings object containing options like startup and MRU over-rides.</param>
        /// <param name="projectView">User control of the actual work area for this application.</param>
        public void Initialize(IWinFormsSdiApplication sdiApplication, IWinFormsApplicationSettings applicationSettings, SdiProjectView projectView)
        {
            // Must be called before the form is shown; the project view, application and settings
            // stored here are used by Load, FormClosing and the menu handlers.
            ProjectView          = projectView;

            // Initialize Project View
            ProjectView.Dock     = DockStyle.Fill;
            // The work area starts disabled; nothing in this form enables it.
            ProjectView.Enabled  = false;
            Controls.Add(ProjectView);
            // Docking is laid out from the back of the z-order to the front, so bringing the
            // fill-docked view to the front makes it take only the space left between the menu and
            // the status strip instead of sliding under them.
            ProjectView.BringToFront();

            _sdiApplication      = sdiApplication;
            _applicationSettings = applicationSettings;

            
            toolStripSawtoothAccount.Initialize(_sdiApplication.LicenseManager, this);
            // Clicking a recent entry calls MRUClicked with its path; entries go into the Open
            // Recent submenu, seeded from the list saved at the last close.
            MruManager.Initialize(MRUClicked, menuItemFileOpenRecent, _applicationSettings.MostRecentlyUsed);
        }

        #endregion

        #region Event Handlers

        private void ApplicationForm_Load(object sender, EventArgs e)
        {
            // In the designer Initialize never runs, so the fields used below would be null.
            if(DesignMode) return;

            Text = _sdiApplication.Name;
            menuItemHelpAbout.Text = "&About " + _sdiApplication.Name + "...";

            _applicationSettings.FormStateManager.Restore(this);
            // A window saved as minimized would reopen as only a taskbar button, so it is restored
            // to normal size.
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }

            // This step defers the main operations until after the form has finished loading.
            BeginInvoke(new Action(async () =>
            {
                // BeginInvoke queues this async delegate behind the Load event, so it runs once
                // the form is on screen; the finally block resets the cursor on every exit,
                // including the early returns below.
                try
                {
                    Cursor = Cursors.WaitCursor;

                    // Sign-in happens before the license update so the update runs for a signed-in
                    // user when sign-in succeeds.
                    if (_sdiApplication.LicenseManager.IsUserSignedIn == false)
                    {
                        var form = new RequestSignInForm();
                        await _sdiApplication.LicenseManager.SignInAsync(form);
                    }
                    await _sdiApplication.LicenseManager.UpdateLicensesAsync();
                    toolStripSawtoothAccount.Refresh();

                    statusMain.SetShowErrors(ErrorDisplayStatus.ShowStoredQuickAndDirty, null);

                    // Version Checker
                    if (_applicationSettings.UpdateCheckOption != VersionCheckOptions.Disable)
                    {
                        await _sdiApplication.CheckForUpdatesAsync(this, false);
                    }

                    // Open File or Wizard or nothing
                    string projectFile = null;
                    // The first argument is taken as a project path unless it equals "/trace",
                    // compared case-insensitively; for example {"/TRACE"} gives no path, while
                    // {"C:\a.prj", "/trace"} opens C:\a.prj.
                    if(_arguments?.Length > 0 && string.Compare(_arguments[0], "/trace", true) != 0)
                    {
                        projectFile = _arguments[0];
                    }
                    // If no File given on the command-line
                    // and if we are supposed to start with the most-recently-used project,
                    // then use the first entry of the MRUManager.
                    if (string.IsNullOrEmpty(projectFile) && _applicationSettings.StartupOption == StartupOption.LastProject)
                    {
                        var files = MruManager.GetFileList();
                        // The first entry of the recent list is the one used, and an empty or null
                        // list leaves no project to open.
                        if (files != null && files.Length > 0)
                        {
                            projectFile = files[0];
                        }
                    }

                    // Open the project file
                    if (string.IsNullOrEmpty(projectFile)==false)
                    {
                        // A missing file is removed from the recent list and the method returns,
                        // so the wizard is not started in this case either.
                        if (File.Exists(projectFile) == false)
                        {
                            MessageBox.Show("The requested project could not be found.  Please check the location and use File | Open to open the project.", "Project not found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            MruManager.Remove(projectFile);
                            return;
                        }
                        _sdiApplication.ExecuteFileOpenCommand(this, projectFile);
                        // Returning here keeps the wizard from also starting once a project has
                        // been opened.
                        return;
                    }
                    // or use the wizard
                    if (_applicationSettings.StartupOption == StartupOption.ProjectWizard)
                    {
                        _sdiApplication.ExecuteFileProjectWizardCommand(this);
                    }
                }
                finally
                {
                    Cursor = Cursors.Default;
                }
            }));
        }

        /// <summary>
        /// Notifies the onscreen Document Class inheriting from IDocument regarding the intent to close
        /// the window.  Closing may be canceled if there are unsaved changes.  
        /// </summary>
        private void ApplicationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The project view decides, for instance by asking about unsaved changes; only a
            // Cancel result keeps the form open.
            if (ProjectView.Close(this) == DialogResult.Cancel)
            {
                e.Cancel = true;
            }
        }

        private void ApplicationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // FormClosed fires only when closing was not cancelled, so state and the recent list
            // are stored only for a real close.
            _applicationSettings.FormStateManager.Save(this);
            _applicationSettings.MostRecentlyUsed = MruManager.GetFileList();
        }

        /// <summary>
        /// If the title is configured by an external source (typically the application control), ask it to update the file name
        ///  project name and asterisk.
        /// </summary>
        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // The timer is enabled in InitializeComponent and ticks every second from
            // construction, so it can fire before Initialize assigns the application; the null
            // check covers that gap and the title is then rebuilt from the name plus the
            // application's adorners.
            if(_sdiApplication != null)
            {
                Text = _sdiApplication.Name + _sdiApplication.GetWindowTextAdorners();
            }
        }

        /// <summary>
        /// File | Open
        /// </summary>
        private void FileOpen_Click(object sender, EventArgs e)
        {
            _sdiApplication.ExecuteFileProjectWizardCommand(this);
        }

        /// <summary>
        /// File | Exit
        /// </summary>
        private void FileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Edit | Preferences
        /// </summary>
        private void EditPreferences_Click(object sender, EventArgs e)
        {
            _sdiApplication.ExecuteEditPreferencesCommand();
        }

        private void HelpOnlineHelp_Click(object sender, EventArgs e)
        {
            _sdiApplication.ShowHelpTopic(null, null);
        }

        private void HelpProductManual_Click(object sender, EventArgs e)
        {
            try
            {
                // The manual is looked up beside the executable using the file name the
                // application supplies.
                string manualPath = Path.Combine(System.Windows.Forms.Application.StartupPath, _sdiApplication.ManualFile);
                if (!File.Exists(manualPath))
                {
                    MessageBox.Show("The manual '" + manualPath + "' is missing.  It may have been accidentally deleted.  If you need further assistance, please contact Northwind Research.",
                                    "Manual not found",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                    return;
                }
                // Starting a document path opens it with the program associated with its type; any
                // failure here, such as no associated reader, falls through to the catch below.
                Process.Start(manualPath);
            }
            catch
            {
                MessageBox.Show("An error occurred trying to launch the manual.  There may not be a default .pdf reader set.  If you need further assistance, please contact Northwind Research.",
                                "Product Manual",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }
        }

        private void HelpPrinoRix_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("http://www.northwind-research.example/");
            }
            catch
            {
                MessageBox.Show("The Northwind Research website could not be automatically launched.  Please use your web browser to visit http://www.northwind-research.example.",
                                "Website",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Unlike the startup check in Load, this menu command passes true.
        /// </summary>
        private async void HelpCheckNewVersion_Click(object sender, EventArgs e)
        {
            await _sdiApplication.CheckForUpdatesAsync(this, true);
        }


        private void HelpAbout_Click(object sender, EventArgs e)
        {
            var aboutProduct = new AboutProductForm();

            string title = "About " + _sdiApplication.Name;

            // Append xx bit
            if (IntPtr.Size == 4)
            {
                title += " (32 bit)";
            }
            else if (IntPtr.Size == 8)
            {
                title += " (64 bit)";
            }
            aboutProduct.Text = title;
            aboutProduct.Version = _sdiApplication.VersionInfo.ToString();

            // HelpRequested, LinkClicked
            aboutProduct.WebsiteLinkClicked += (object y, LinkLabelLinkClickedEventArgs hlpevent) =>
            {
                HelpPrinoRix_Click(y, EventArgs.Empty);
                return;
            };
            aboutProduct.HelpRequested += (object y, HelpEventArgs hlpevent) =>
            {
                _sdiApplication.ShowHelpTopic(null, null);
                return;
            };
            // Shown modally with this form as owner, so the main window is blocked until the
            // dialog closes.
            aboutProduct.ShowDialog(this);
        }

        /// <summary>
        /// Callback given to the recent-files manager in Initialize.
        /// </summary>
        private void MRUClicked(string projectFile)
        {
            _sdiApplication.ExecuteFileOpenCommand(this, projectFile);
        }

        #endregion

        public UserInteractionResult Present(string message, string caption, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null)
        {
            // Any owner that is not an IWin32Window, null included, falls back to this form;
            // options, icon and the resulting button are converted between the shared interaction
            // types and the WinForms message box types by extension methods.
            var dialogResult = MessageBox.Show(ownerWindow as IWin32Window ?? this, message,
                                               caption, 
                                               options.ToMessageBoxButtons(),
                                               icon.ToMessageBoxIcon());

            return dialogResult.ToInteractionResult();
        }

        public UserInteractionResult Present(string dialogType, object data, UserInteractionOption options, UserInteractionIcon icon, object ownerWindow = null)
        {
            throw new NotSupportedException();
        }

        /// <remarks>Prism does not have an interface that provides this functionality. 
        /// </remarks>
        public int Present(string message, string caption, params string[] choiceOptions)
        {
            // Uses this form as owner of the choice dialog.
            return Present(this, message, caption, choiceOptions);
        }
        
        public int Present(object ownerWindow, string message, string caption, params string[] choiceOptions)
        {
            // Same owner fallback as the message-box overload.
            IWin32Window owner = ownerWindow as IWin32Window ?? this;  

            var messageBox = new global::BRASATEC.Forms.ChoiceForm
            {
                Caption = caption,
                Description = message,
                Options = choiceOptions
            };
            messageBox.ShowDialog(owner);

            // Read after the modal dialog has closed; the value for a dialog closed without a
            // choice is whatever the choice form sets.
            return messageBox.Choice;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private MultiStatusStrip statusMain;
        private SawtoothAccountToolStripItem toolStripSawtoothAccount;
        private System.Windows.Forms.MenuStrip menuMain;
        /// <summary>
        /// Enabled with a one-second interval in InitializeComponent; drives the title refresh in
        /// UpdateTimer_Tick.
        /// </summary>
        private System.Windows.Forms.Timer timerUpdate;
        private System.Windows.Forms.ToolStripMenuItem menuItemEdit;
        private System.Windows.Forms.ToolStripMenuItem menuItemEditPreferences;
        private System.Windows.Forms.ToolStripMenuItem menuItemFile;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileExit;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileOpen;
        private System.Windows.Forms.ToolStripMenuItem menuItemFileOpenRecent;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelp;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpAbout;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpCheckNewVersion;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpOnlineHelp;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpProductManual;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelpPrinoRix;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorAbout;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorFileExit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparatorHelpLinks;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SdiApplicationForm));
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemFileOpenRecent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorFileExit = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEditPreferences = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelpOnlineHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelpProductManual = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorHelpLinks = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemHelpPrinoRix = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelpCheckNewVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparatorAbout = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSawtoothAccount = new BRASATEC.Desktop.WinForms.Licensing.SawtoothAccountToolStripItem();
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            this.statusMain = new MultiStatusStrip();
            this.menuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemEdit,
            this.menuItemHelp,
            this.toolStripSawtoothAccount});
            this.menuMain.Location = new System.Drawing.Point(0, 0);
            this.menuMain.Name = "menuMain";
            this.menuMain.Size = new System.Drawing.Size(984, 24);
            this.menuMain.TabIndex = 3;
            this.menuMain.Text = "menuMain";
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFileOpen,
            this.menuItemFileOpenRecent,
            this.toolStripSeparatorFileExit,
            this.menuItemFileExit});
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Size = new System.Drawing.Size(37, 20);
            this.menuItemFile.Text = "&File";
            // 
            // menuItemFileOpen
            // 
            this.menuItemFileOpen.Name = "menuItemFileOpen";
            this.menuItemFileOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.menuItemFileOpen.Size = new System.Drawing.Size(155, 22);
            this.menuItemFileOpen.Text = "&Open...";
            this.menuItemFileOpen.Click += new System.EventHandler(this.FileOpen_Click);
            // 
            // menuItemFileOpenRecent
            // 
            this.menuItemFileOpenRecent.Name = "menuItemFileOpenRecent";
            this.menuItemFileOpenRecent.Size = new System.Drawing.Size(155, 22);
            this.menuItemFileOpenRecent.Text = "Open &Recent";
            // 
            // toolStripSeparatorFileExit
            // 
            this.toolStripSeparatorFileExit.Name = "toolStripSeparatorFileExit";
            this.toolStripSeparatorFileExit.Size = new System.Drawing.Size(152, 6);
            // 
            // menuItemFileExit
            // 
            this.menuItemFileExit.Name = "menuItemFileExit";
            this.menuItemFileExit.Size = new System.Drawing.Size(155, 22);
            this.menuItemFileExit.Text = "&Exit";
            this.menuItemFileExit.Click += new System.EventHandler(this.FileExit_Click);
            // 
            // menuItemEdit
            // 
            this.menuItemEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEditPreferences});
            this.menuItemEdit.Name = "menuItemEdit";
            this.menuItemEdit.Size = new System.Drawing.Size(39, 20);
            this.menuItemEdit.Text = "&Edit";
            // 
            // menuItemEditPreferences
            // 
            this.menuItemEditPreferences.MergeIndex = 5;
            this.menuItemEditPreferences.Name = "menuItemEditPreferences";
            this.menuItemEditPreferences.Size = new System.Drawing.Size(144, 22);
            this.menuItemEditPreferences.Text = "P&references...";
            this.menuItemEditPreferences.Click += new System.EventHandler(this.EditPreferences_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemHelpOnlineHelp,
            this.menuItemHelpProductManual,
            this.toolStripSeparatorHelpLinks,
            this.menuItemHelpPrinoRix,
            this.menuItemHelpCheckNewVersion,
            this.toolStripSeparatorAbout,
            this.menuItemHelpAbout});
            this.menuItemHelp.Name = "menuItemHelp";
            this.menuItemHelp.Size = new System.Drawing.Size(44, 20);
            this.menuItemHelp.Text = "&Help";
            // 
            // menuItemHelpOnlineHelp
            // 
            this.menuItemHelpOnlineHelp.Name = "menuItemHelpOnlineHelp";
            this.menuItemHelpOnlineHelp.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.menuItemHelpOnlineHelp.Size = new System.Drawing.Size(263, 22);
            this.menuItemHelpOnlineHelp.Text = "&Online Help";
            this.menuItemHelpOnlineHelp.Click += new System.EventHandler(this.HelpOnlineHelp_Click);
            // 
            // menuItemHelpProductManual
            // 
            this.menuItemHelpProductManual.Name = "menuItemHelpProductManual";
            this.menuItemHelpProductManual.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F1)));
            this.menuItemHelpProductManual.Size = new System.Drawing.Size(263, 22);
            this.menuItemHelpProductManual.Text = "&Product Manual (PDF)";
            this.menuItemHelpProductManual.Click += new System.EventHandler(this.HelpProductManual_Click);
            // 
            // toolStripSeparatorHelpLinks
            // 
            this.toolStripSeparatorHelpLinks.Name = "toolStripSeparatorHelpLinks";
            this.toolStripSeparatorHelpLinks.Size = new System.Drawing.Size(260, 6);
            // 
            // menuItemHelpPrinoRix
            // 
            this.menuItemHelpPrinoRix.Name = "menuItemHelpPrinoRix";
            this.menuItemHelpPrinoRix.Size = new System.Drawing.Size(263, 22);
            this.menuItemHelpPrinoRix.Text = "&Northwind Research on the Internet...";
            this.menuItemHelpPrinoRix.Click += new System.EventHandler(this.HelpPrinoRix_Click);
            // 
            // menuItemHelpCheckNewVersion
            // 
            this.menuItemHelpCheckNewVersion.Name = "menuItemHelpCheckNewVersion";
            this.menuItemHelpCheckNewVersion.Size = new System.Drawing.Size(263, 22);
            this.menuItemHelpCheckNewVersion.Text = "&Check for Newer Version...";
            this.menuItemHelpCheckNewVersion.Click += new System.EventHandler(this.HelpCheckNewVersion_Click);
            // 
            // toolStripSeparatorAbout
            // 
            this.toolStripSeparatorAbout.Name = "toolStripSeparatorAbout";
            this.toolStripSeparatorAbout.Size = new System.Drawing.Size(260, 6);
            // 
            // menuItemHelpAbout
            // 
            this.menuItemHelpAbout.Name = "menuItemHelpAbout";
            this.menuItemHelpAbout.Size = new System.Drawing.Size(263, 22);
            this.menuItemHelpAbout.Text = "&About HB-Reg...";
            this.menuItemHelpAbout.Click += new System.EventHandler(this.HelpAbout_Click);
            // 
            // toolStripSawtoothAccount
            // 
            this.toolStripSawtoothAccount.Name = "toolStripSawtoothAccount";
            this.toolStripSawtoothAccount.NormalIcon = null;
            this.toolStripSawtoothAccount.Size = new System.Drawing.Size(13, 17);
            this.toolStripSawtoothAccount.WarningIcon = null;
            // 
            // timerUpdate
            // 
            this.timerUpdate.Enabled = true;
            this.timerUpdate.Interval = 1000;
            this.timerUpdate.Tick += new System.EventHandler(this.UpdateTimer_Tick);
            // 
            // statusMain
            // 
            this.statusMain.BackColor = System.Drawing.SystemColors.Control;
            this.statusMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.statusMain.Location = new System.Drawing.Point(0, 738);
            this.statusMain.Name = "statusMain";
            this.statusMain.Size = new System.Drawing.Size(984, 23);
            this.statusMain.TabIndex = 4;
            // 
            // SdiApplicationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(984, 761);
            this.Controls.Add(this.menuMain);
            this.Controls.Add(this.statusMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuMain;
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "SdiApplicationForm";
            this.Text = "Northwind Research Application";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ApplicationForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ApplicationForm_FormClosed);
            this.Load += new System.EventHandler(this.ApplicationForm_Load);
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
