/*
 * Supplies the startup sequence and the help, manual, website, mail, version-history and
 * update-check actions for a WinForms application whose info, settings and main form types are
 * given as type arguments. RunApplication drives the whole run in order. It turns on optional
 * /trace logging, loads settings and runs a splash form's message loop. It then runs the main
 * form's loop and saves settings, and sends any exception to a crash report form. The other static
 * methods read names and file paths from the shared info object and report failures in message
 * boxes instead of throwing. CheckForUpdates also reads the update option from the shared settings
 * object and may change it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using BRASATEC.Forms;



namespace BRASATEC.Application
{
    /// <summary>
    /// The new() constraints let the static fields create the info and settings objects directly.
    /// The main form type must also have a public constructor taking string[], which RunApplication
    /// finds by reflection because new() only guarantees a parameterless one.
    /// </summary>
    public class AldeTix<TAppInfoType, TAppSettingsInterface, TAppSettingsClass, TApplicationFormClass>
            where TAppInfoType : IApplicationInfo, new()
            where TAppSettingsInterface : IApplicationSettings
            where TAppSettingsClass : TAppSettingsInterface, new()
            where TApplicationFormClass : Form, new()
    {
        #region Member Variables

        /// <summary>
        /// Static fields of a generic class exist once per closed type. Each combination of type
        /// arguments therefore gets its own info and settings instance, and every method here
        /// shares it.
        /// </summary>
        private static TAppInfoType _appInfo = new TAppInfoType();
        private static TAppSettingsClass _appSettings = new TAppSettingsClass();

        #endregion

        #region Properties

        /// <summary>
        /// Returns the concrete settings object typed as the interface, so callers see the same
        /// instance that RunApplication loads and saves.
        /// </summary>
        public static TAppSettingsInterface AppSettings
        {
            get
            {
                return _appSettings;
            }
        }

        public static string ProductName
        {
            get
            {
                return _appInfo.Name;
            }
        }

        #endregion

        #region Member functions

        /// <summary>
        /// Opens the help file through a separate process rather than the Help class, and catches
        /// any launch error into a warning box.
        /// </summary>
        public static void ShowOnlineHelp()
        {
            try
            {
                string oldDir = Environment.CurrentDirectory;
                // Switching the working directory makes a relative HelpFile resolve against the
                // executable's folder; the old directory is put back after the process has been
                // started.
                Environment.CurrentDirectory = System.Windows.Forms.Application.StartupPath;
                ProcessStartInfo p = new ProcessStartInfo();

                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    p.FileName = "cmd.exe";
                    // The empty quoted argument fills start's window-title slot, so the quoted
                    // help path after it is treated as the file to open even when it contains
                    // spaces.
                    p.Arguments = "/c start \"\" \"" + _appInfo.HelpFile + "\"";
                }
                else
                {
                    p.FileName = "start.exe";
                    p.Arguments = _appInfo.HelpFile;
                }

                p.WindowStyle = ProcessWindowStyle.Hidden;

                // Process.Start returns null when no new process was started, which is reported
                // here as the help not being found.
                if (Process.Start(p) == null)
                {
                    MessageBox.Show("Could not find the Online Help.  If you need further assistance, please contact Exemplar Labs.", "Online Help", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                Environment.CurrentDirectory = oldDir;
            }
            catch
            {
                MessageBox.Show("Could not launch the Online Help.  If you need further assistance, please contact Exemplar Labs.", "Online Help", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Opens the manual only if a registered open command for .pdf files exists. A missing
        /// handler, a missing manual file and a launch error each lead to an information box.
        /// </summary>
        public static void ShowManual()
        {
            try
            {
                // Find the program to open PDF files with
                string strPdfApp = string.Empty;
                RegistryKey hKeyRoot = Registry.ClassesRoot;

                if (hKeyRoot != null)
                {
                    RegistryKey keyExt = hKeyRoot.OpenSubKey(".pdf");
                    if (keyExt != null)
                    {
                        // The default value of the .pdf key names the file type class, and that
                        // class's Shell\Open\Command default value holds the registered viewer's
                        // command line; only its presence is checked, not its contents.
                        var strRootPdf = (string)keyExt.GetValue(string.Empty, string.Empty);

                        RegistryKey keyCmd = hKeyRoot.OpenSubKey(strRootPdf + @"\Shell\Open\Command");
                        if (keyCmd != null)
                        {
                            strPdfApp = (string)keyCmd.GetValue(string.Empty, string.Empty);
                            keyCmd.Close();
                        }

                        keyExt.Close();
                    }

                    hKeyRoot.Close();
                }

                // Open a manual file
                if (strPdfApp == null || strPdfApp == string.Empty)
                {
                    MessageBox.Show("Could not launch Adobe Acrobat® Reader®.  This program is required for viewing the electronic documentation in .PDF format.  If you need further assistance, please contact Exemplar Labs.", "Adobe Reader not found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // ManualFile is taken relative to the executable's folder; Path.Combine
                    // returns it unchanged if it is already rooted.
                    string strManualFile = Path.Combine(System.Windows.Forms.Application.StartupPath, _appInfo.ManualFile);
                    if (!File.Exists(strManualFile))
                    {
                        MessageBox.Show("The manual '" + strManualFile + "' is missing.  It may have been accidentally deleted.  If you need further assistance, please contact Exemplar Labs.", "Manual not found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Starting the document path itself lets the shell choose the associated
                        // viewer.
                        if (Process.Start(strManualFile) == null)
                        {
                            MessageBox.Show("Could not launch Adobe Acrobat® Reader®.  This program is required for viewing the electronic documentation in .PDF format.  If you need further assistance, please contact Exemplar Labs.", "Adobe Reader not found", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch
            {
                MessageBox.Show("Could not launch Adobe Acrobat® Reader®.  This program is required for viewing the electronic documentation in .PDF format.  If you need further assistance, please contact Exemplar Labs.", "Adobe Reader", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        public static void ShowWebsite()
        {
            try
            {
                Process.Start("http://www.exemplarlabs.example/");
            }
            catch
            {
                MessageBox.Show("The Exemplar Labs website could not be automatically launched.  Please use your web browser to visit http://www.exemplarlabs.example.", "Website", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Builds a mailto URI whose subject is the short product name plus " Support". Only
        /// slashes and spaces are percent-encoded, so a short name "Foo Bar/X" gives the subject
        /// Foo%20Bar%2FX%20Support.
        /// </summary>
        public static void EmailSupport()
        {
            try
            {
                string strProduct = _appInfo.ShortName;
                strProduct = strProduct.Replace("/", "%2F");
                strProduct = strProduct.Replace(" ", "%20");
                Process.Start("mailto:support@exemplarlabs.example?subject=" + strProduct + "%20Support");
            }
            catch
            {
                MessageBox.Show("An email could not be generated.  There may not be an installed email client.", "Email", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        public static void ShowAcademicUseRestriction()
        {
            MessageBox.Show("Use of this service is restricted to non-commercial academic use (school-sponsored field study programs are allowed).  Students using this service must be enrolled in the accredited academic institution to which the service is licensed at the time of use.  Faculty of the licensed institution may use the service for non-commercial academic research projects subject to the license limitations.", "Academic Use Restriction");
        }

        /// <summary>
        /// A null control falls back to the active form, and if there is none nothing is shown. The
        /// topic is opened as the page strHelpTopic + ".htm" inside the help file.
        /// </summary>
        public static void ShowHelpTopic(System.Windows.Forms.Control ctrl, string strHelpTopic)
        {
            if (ctrl == null)
            {
                ctrl = Form.ActiveForm;
            }

            if (ctrl != null)
            {
                Help.ShowHelp(ctrl, _appInfo.HelpFile, strHelpTopic + ".htm");
            }
        }

        /// <summary>
        /// frm supplies only its Name, which becomes the page name + ".htm", while the active form
        /// is the help window's parent; nothing happens when no form is active.
        /// </summary>
        public static void ShowHelpTopic(Form frm)
        {
            if (Form.ActiveForm != null)
            {
                Help.ShowHelp(Form.ActiveForm, _appInfo.HelpFile, frm.Name + ".htm");
            }
        }

        /// <summary>
        /// Nothing runs when the option is NeverCheck. The update dialog opens only when the
        /// relevant remote version is newer than the local one. With bDisplayUpToDateMessage set,
        /// the no-information and up-to-date outcomes are also shown to the user.
        /// </summary>
        public static void CheckForUpdates(bool bDisplayUpToDateMessage = false)
        {
            if (_appSettings.UpdateCheckOption != WebUpdateCheckOptions.NeverCheck)
            {
                // Parse the version from the application
                string strLocalVersion = Assembly.LoadFile(System.Windows.Forms.Application.ExecutablePath).GetName(false).Version.ToString();
                strLocalVersion = strLocalVersion.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
                strLocalVersion = strLocalVersion.TrimEnd('.');

                // Check for updates
                var info = WebUpdateCheck.CheckForUpdate(_appInfo.AppID.ToUpper(), strLocalVersion);

                // Make sure we got update information
                if (info == null)
                {
                    if (bDisplayUpToDateMessage == true)
                    {
                        MessageBox.Show("The update check could not retrieve any update information.  You may not be connected to the Internet.", "Update Check", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    return;
                }

                // if you need to show the dialog window
                if ((_appSettings.UpdateCheckOption == WebUpdateCheckOptions.MustUpdateOnly && WebUpdateCheck.CompareVersions(info.Latest.Version, strLocalVersion) > 0) ||
                    (_appSettings.UpdateCheckOption == WebUpdateCheckOptions.MustAndSuggestedUpdate && WebUpdateCheck.CompareVersions(info.Update.Version, strLocalVersion) > 0))
                {
                    // Under MustUpdateOnly the comparison above uses info.Latest.Version, and
                    // under MustAndSuggestedUpdate it uses info.Update.Version. The dialog is
                    // modal, and its UpdateOption is read once it closes.
                    var frm = new BRASATEC.Forms.VersionUpdateForm();
                    frm.Initialize(info, _appSettings.UpdateCheckOption, true);
                    frm.ShowDialog();

                    var selection = frm.UpdateOption;

                    // The chosen option is written into the shared settings object only when it
                    // differs. RunApplication saves that object after the main form closes.
                    if (_appSettings.UpdateCheckOption != selection)
                    {
                        _appSettings.UpdateCheckOption = selection;
                    }
                }

                // No updates available.  Display message if requested.
                else if (bDisplayUpToDateMessage == true)
                {
                    MessageBox.Show("Your software is up to date.", "Update Check", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        public static void ShowVersionHistory()
        {
            // Parse the version from the application
            string strLocalVersion = Assembly.LoadFile(System.Windows.Forms.Application.ExecutablePath).GetName(false).Version.ToString();
            // Same trimming as in CheckForUpdates, so the history link is requested for the
            // version without its last component.
            strLocalVersion = strLocalVersion.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            strLocalVersion = strLocalVersion.TrimEnd('.');

            // Get the link
            string strLink = WebUpdateCheck.GetHistoryLink(_appInfo.AppID.ToUpper(), strLocalVersion);

            // Show the link
            try
            {
                // If the launch fails, the link is shown in a message box so the user can open it
                // by hand.
                Process.Start(strLink);
            }
            catch
            {
                MessageBox.Show($"The version history webpage could not be automatically launched.  Please use your web browser to visit {strLink}.", "Website", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Runs the whole application on the calling thread and returns only after the main form
        /// closes. The arguments are passed unchanged to the main form's constructor.
        /// </summary>
        public static void RunApplication(params string[] astrArguments)
        {
            FileStream traceLog = null;

            try
            {
                #region Process command-line arguments and prepare tracing

                // /trace is matched case-insensitively against whole arguments. When present,
                // Trace output goes to a file in the temp folder named after the short product
                // name.
                if (astrArguments.Select(s => s.ToLower()).Contains("/trace"))
                {
                    traceLog = new FileStream(Path.Combine(Path.GetTempPath(), FileHelpers.MakeFileNameCompatible(_appInfo.ShortName) + " Trace.txt"), FileMode.OpenOrCreate);
                    Trace.Listeners.Add(new TextWriterTraceListener(traceLog));
                    Trace.WriteLine(string.Format("Trace for {0} on {1} {2}", _appInfo.ShortName, DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString()));
                }

                #endregion

                // These calls come before any form is created, because
                // SetCompatibleTextRenderingDefault throws once a window exists.
                System.Windows.Forms.Application.EnableVisualStyles();
                System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

                // Load settings and show error message if we can't load
                if (!_appSettings.Load())
                {
                    // A failed load is only reported, and startup continues with whatever values
                    // the settings object holds.
                    MessageBox.Show("There was an error reading the application settings.", _appInfo.ShortName + " Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                #region Show a splash form

                var frmSplash = new SplashForm(_appInfo);
                // Application.Run blocks until the splash form closes, so the main form is built
                // only afterwards.
                System.Windows.Forms.Application.Run(frmSplash);

                #endregion

                #region Run the main application form
                
                var aType = typeof(TApplicationFormClass);
                // The new() constraint cannot require a string[] constructor, so it is looked up
                // here. Without one, the exception below ends the run through the crash report.
                var cType = aType.GetConstructor(new Type[] { typeof(string[]) });

                if (cType == null)
                {
                    throw new Exception("Programmer error!  There is no appropriate constructor.  You really screwed up!");
                }
                else
                {
                    var frm = (TApplicationFormClass)(cType.Invoke(new Object[] { astrArguments }));                

                    // This second message loop lasts for the main form's lifetime; settings are
                    // saved only if it returns without an exception.
                    System.Windows.Forms.Application.Run(frm);
                }
                #endregion

                #region Save all application settings at this point

                // Save all properties and show error message if we can't save
                if (!_appSettings.Save())
                {
                    MessageBox.Show("There was an error writing the application settings.", _appInfo.ShortName + " Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any exception from settings, splash, main form construction or either message
                // loop ends here in a crash report instead of propagating.
                CrashReportForm.Show($"An unexpected error has occurred and {_appInfo.ShortName} must close.  Please report this problem to Exemplar Labs.", _appInfo.ShortName + " Fatal Error", ex, null);
            }
            finally
            {
                // The trace file is flushed and closed whether the run ended normally or through
                // the crash report.
                if (traceLog != null)
                {
                    Trace.Flush();
                    traceLog.Close();
                }
            }
        }

        #endregion
    }
}
