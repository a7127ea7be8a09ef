/*
 * A completion dialog shown after data generation. It offers three actions: open the survey admin
 * module, pull the generated test data into the study, or read an error report. The caller sets
 * Remote, Settings, Errors, Message and the button visibility flags before showing it. The
 * AdminUrl property works out the admin module address from Settings.Url. It may prompt the user
 * and store the answer in the shared study data, and both the admin and get-data handlers depend
 * on it. Getting data runs an accumulator inside a progress dialog. If the study has no export
 * jobs, it then adds a default CSV export of every respondent column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using ZalmeRex.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.PerlTools;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Modules;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace BRASATEC.ZaldeVia.Forms
{
    public class DataGeneratorFinishForm : Form
    {
        /// <summary>
        /// These injected services are never used directly here. They are passed on to the
        /// accumulators, the respondent table and the export job built in cmdGetData_Click.
        /// </summary>
        private readonly IPerlToolsApiProvider _perlToolsApiProvider;
        private readonly WPF.Core.IDialogService _dialogService;
        private readonly ILicenseManager _licenseManager;
        private IContainer components;
        private Label lblMessage;
        private Button cmdAdminModule;
        private Button cmdGetData;
        private Button cmdErrors;
        private Button cmdClose;

        public DataGeneratorFinishForm(IPerlToolsApiProvider perlToolsApiProvider, WPF.Core.IDialogService dialogService, ILicenseManager licenseManager)
        {
            _perlToolsApiProvider = perlToolsApiProvider;
            _dialogService = dialogService;
            _licenseManager = licenseManager;
            InitializeComponent();
        }


        public bool AdminModuleVisible
        {
            get { return cmdAdminModule.Visible; }
            set { cmdAdminModule.Visible = value; }
        }
        public bool GetDataVisible
        {
            get { return cmdGetData.Visible; }
            set { cmdGetData.Visible = value; }
        }
        public bool ViewErrorsVisible
        {
            get { return cmdErrors.Visible; }
            set { cmdErrors.Visible = value; }
        }
        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }
        /// <summary>
        /// Chooses between the server path (admin URL, download, CSV accumulation) and the local
        /// test path (local link, SQLite accumulation) in both button handlers.
        /// </summary>
        public bool Remote { get; set; }
        public string Errors { get; set; }
        public DataGeneratorSettings Settings { get; set; }

        private string AdminUrl
        {
            get
            {
                if (Settings.Url.EndsWith("login.html"))
                {
                    return Regex.Replace(Settings.Url, "login\\.html", "admin.html", RegexOptions.IgnoreCase);
                }

                // This Uri constructor throws UriFormatException on a malformed URL. Both button
                // handlers catch it.
                var urlParts = new Uri(Regex.Replace(Settings.Url, "ciwweb\\.(pl|exe)", "admin.$1", RegexOptions.IgnoreCase));
                if (!string.IsNullOrWhiteSpace(GlobalVariablesSingleton.Study.DownloadData.AdminModuleURL))
                {
                    var uri = new Uri(GlobalVariablesSingleton.Study.DownloadData.AdminModuleURL);
                    if (urlParts.GetLeftPart(UriPartial.Authority) == uri.GetLeftPart(UriPartial.Authority))
                    {
                        return GlobalVariablesSingleton.Study.DownloadData.AdminModuleURL;
                    }

                    using var form = new AdminModuleForm { URL = uri.OriginalString, Text = "Please enter the admin module url." };
                    if (form.ShowDialog(this) == DialogResult.Cancel)
                    {
                        return "";
                    }

                    // The answer is saved into the global study data, so later calls return it
                    // directly as long as the host still matches.
                    GlobalVariablesSingleton.Study.DownloadData.AdminModuleURL = form.URL;
                    return form.URL;
                }

                return urlParts.ToString().Replace(urlParts.Query, "");
            }
        }

        /// <summary>
        /// For a remote study this writes an auto-login file from the stored admin credentials. For
        /// a local study it opens the local test admin link, unless the local web server recorded
        /// an exception, in which case that message is shown instead.
        /// </summary>
        private void cmdAdminModule_Click(object sender, EventArgs e)
        {
            if (Remote)
            {
                try
                {
                    var adminUrl = AdminUrl;
                    if (adminUrl == "")
                    {
                        MessageBox.Show("Unable to located the admin module url.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    UploadHelpers.WriteAutoAdminModuleLoginFile(adminUrl, GlobalVariablesSingleton.Study.ServerSettings.AdminUserName,
                        GlobalVariablesSingleton.Study.ServerSettings.AdminModifyPassword);
                }
                catch (UriFormatException)
                {
                    MessageBox.Show(Settings.Url + " is not a valid url.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                if (GlobalVariablesSingleton.LastLocalWebServerException != null)
                {
                    MessageBox.Show(GlobalVariablesSingleton.LastLocalWebServerException.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                SystemHelpers.OpenUrl(TestManager.GetTestAdminModuleLink());
            }
        }

        private void cmdGetData_Click(object sender, EventArgs e)
        {
            AccumulateBase accumulateBase;
            // The progress form doubles as the accumulator's callback and is disposed at the end
            // of the using block. The file checks below therefore run after the dialog has closed.
            using (var form = new TextProgressForm { Text = "Accumulating test data", ProgressBarStyle = ProgressBarStyle.Continuous })
            {
                accumulateBase = new AccumulateBase(_dialogService, _licenseManager) { Callback = form, ShowFileNames = false };
                if (Remote)
                {
                    string adminUrl;
                    try
                    {
                        adminUrl = AdminUrl;
                    }
                    catch (UriFormatException)
                    {
                        MessageBox.Show(Settings.Url + " is not a valid url.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    var accum = new AccumulateCsvFiles(_perlToolsApiProvider, _licenseManager) { DownloadFromServer = true, AdminModuleUrl = adminUrl };
                    // Mirrors the empty-string result of AdminUrl when the user cancels its
                    // prompt.
                    if (accum.AdminModuleUrl == "")
                    {
                        MessageBox.Show("Unable to located the admin module url.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    accumulateBase.Accumulator = accum;
                }
                else
                {
                    var folder = StudyHelpers.GetLocalTestFolder(GlobalVariablesSingleton.Study, UploadMode.Test);
                    var accum = new AccumulateSqliteFiles(_perlToolsApiProvider, _licenseManager);

                    // The local test database is expected at <test folder>/admin/<study
                    // name>.sqlite.
                    accumulateBase.FileNames = new[] { Path.Combine(folder, @"admin", GlobalVariablesSingleton.Study.Name + ".sqlite") };
                    accumulateBase.Accumulator = accum;
                }

                // The accumulation is handed to the progress dialog as its action, and the dialog
                // is then shown modally.
                form.Action = accumulateBase.Accumulate;

                form.ShowDialog(this);
            }

            // On the remote path FileNames is not assigned in this method, so this check depends
            // on what Accumulate leaves in it. Nothing further happens if no file exists.
            if (accumulateBase.FileNames == null || accumulateBase.FileNames.Length == 0 || !File.Exists(accumulateBase.FileNames[0])) return;
            if (Remote)
            {
                // Only the remote path deletes the file. The local SQLite file under the test
                // folder is left in place.
                File.Delete(accumulateBase.FileNames[0]);
            }

            // The default job is added only when the study has no export jobs, so existing user
            // jobs are never altered.
            if (GlobalVariablesSingleton.Study.ExportManager.ExportJobs.Count == 0)
            {
                bool removeAfter = false;
                // The shared active table is reused when there is one. Otherwise a table is
                // opened, or created, just to read column names. removeAfter ensures only that
                // temporary table is disposed.
                var respondents = RespondentsDataTable.ActiveRespondentsDataTable;
                if (respondents == null)
                {
                    respondents = new RespondentsDataTable(_licenseManager, _dialogService);
                    respondents.OpenCreateIfNotExist(RespondentsDataTable.GetDataTableFileName(), true);
                    removeAfter = true;
                }

                var job = new ExportJob
                {
                    JobName = @"ExportAll",
                    RespondentNumbering = @"sys_RespNum",
                    LicenseManager = _licenseManager,
                    ExportTypes = new List<ExportType>
                    {
                        new ExportStandard
                        {
                            ExportName = @"CsvAllFields",
                            ExportFileTypes = EMaskedExportFileTypes.Enum.CSV,
                            ExportFields = respondents.ColumnNames.Where(x => x != @"sys_RespNum").ToList()
                        }
                    }
                };
                GlobalVariablesSingleton.Study.ExportManager.ExportJobs.Add(job);
                GlobalVariablesSingleton.Study.ExportManager.SelectedJobs.Add(job.JobName);
                if (removeAfter)
                {
                    respondents.Dispose();
                }
            }
        }

        /// <summary>
        /// Shows the Errors text set by the caller in a report window without a help button.
        /// </summary>
        private void cmdErrors_Click(object sender, EventArgs e)
        {
            using var form = new ReportForm { HideHelpButton = true, Report = Errors };
            form.ShowDialog(this);
        }

        /// <summary>
        /// The other two buttons take the width of the auto-sized admin button. All three are then
        /// centred on the form. For example, a form Width of 300 and a button width of 147 gives
        /// Left = 76. Width here is the outer form width, borders included.
        /// </summary>
        private void DataGeneratorFinishForm_Load(object sender, EventArgs e)
        {
            cmdGetData.Width = cmdAdminModule.Width;
            cmdErrors.Width = cmdAdminModule.Width;

            lblMessage.Left = (Width - lblMessage.Width) / 2;
            cmdAdminModule.Left = (Width - cmdAdminModule.Width) / 2;
            cmdGetData.Left = cmdAdminModule.Left;
            cmdErrors.Left = cmdAdminModule.Left;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Close is the CancelButton and returns DialogResult.Cancel, so Escape dismisses the
        /// dialog. The control box is hidden, which leaves Close as the visible way out.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.cmdAdminModule = new System.Windows.Forms.Button();
            this.cmdGetData = new System.Windows.Forms.Button();
            this.cmdErrors = new System.Windows.Forms.Button();
            this.cmdClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(141, 13);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Generated data successfully";
            // 
            // cmdAdminModule
            // 
            this.cmdAdminModule.AutoSize = true;
            this.cmdAdminModule.Location = new System.Drawing.Point(15, 54);
            this.cmdAdminModule.Name = "cmdAdminModule";
            this.cmdAdminModule.Size = new System.Drawing.Size(147, 25);
            this.cmdAdminModule.TabIndex = 1;
            this.cmdAdminModule.Text = "View Data in Admin Module";
            this.cmdAdminModule.UseVisualStyleBackColor = true;
            this.cmdAdminModule.Click += new System.EventHandler(this.cmdAdminModule_Click);
            // 
            // cmdGetData
            // 
            this.cmdGetData.Location = new System.Drawing.Point(15, 112);
            this.cmdGetData.Name = "cmdGetData";
            this.cmdGetData.Size = new System.Drawing.Size(143, 25);
            this.cmdGetData.TabIndex = 2;
            this.cmdGetData.Text = "Get Data";
            this.cmdGetData.UseVisualStyleBackColor = true;
            this.cmdGetData.Click += new System.EventHandler(this.cmdGetData_Click);
            // 
            // cmdErrors
            // 
            this.cmdErrors.Location = new System.Drawing.Point(15, 174);
            this.cmdErrors.Name = "cmdErrors";
            this.cmdErrors.Size = new System.Drawing.Size(143, 25);
            this.cmdErrors.TabIndex = 3;
            this.cmdErrors.Text = "View Errors";
            this.cmdErrors.UseVisualStyleBackColor = true;
            this.cmdErrors.Click += new System.EventHandler(this.cmdErrors_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.AutoSize = true;
            this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdClose.Location = new System.Drawing.Point(197, 224);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 25);
            this.cmdClose.TabIndex = 4;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            // 
            // DataGeneratorFinishForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.CancelButton = this.cmdClose;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.ControlBox = false;
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.cmdErrors);
            this.Controls.Add(this.cmdGetData);
            this.Controls.Add(this.cmdAdminModule);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DataGeneratorFinishForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Generate Data";
            this.Load += new System.EventHandler(this.DataGeneratorFinishForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
