/*
 * Shows a dialog after data generation, with buttons to open the admin module, pull the generated
 * data into the project and read the error text. Initialize has to run after construction, because
 * every handler reads the project, server mode, server url and error text it stores. For a remote
 * server, the admin-module and get-data handlers both build the admin url through GetAdminUrl,
 * which may prompt the user and rewrite the project's stored admin url. Local runs use the
 * project's test admin link and a local sqlite file instead. Getting data runs an accumulation
 * inside a progress dialog and, once the result file exists, adds a default export job if the
 * project has none.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using LighthouseStudio.Core.Abstractions;
using LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.WPF.Windows;

using BRASATEC.LighthouseStudio.Core.ViewModels;
using BRASATEC.LighthouseStudio.Core.WPF.Views;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class DataGeneratorFinishForm : Form
    {
        private ILighthouseProject _lighthouseProject;
        private DataManager _dataManager;
        private bool _isRemoteServer;
        private string _remoteServerUrl;
        private string _errors;

        private System.ComponentModel.IContainer components;
        private Label _messageLabel;
        private Button _adminModuleButton;
        private Button _getDataButton;
        private Button _errorsButton;
        private Button _closeButton;
        private TableLayoutPanel _tableLayoutPanel;

        public DataGeneratorFinishForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads DataManager straight away, so lighthouseProject must not be null. The errors
        /// button is disabled when errors is null or empty, so its click handler only runs with
        /// text to show.
        /// </summary>
        public void Initialize(
            ILighthouseProject lighthouseProject,
            bool isRemoteServer,
            string remoteServerUrl,
            string headerMessage,
            string errors)
        {
            _lighthouseProject = lighthouseProject;
            _dataManager = lighthouseProject.DataManager;
            _isRemoteServer = isRemoteServer;
            _remoteServerUrl = remoteServerUrl;
            _messageLabel.Text = headerMessage;
            _errors = errors;
            _errorsButton.Enabled = !string.IsNullOrEmpty(_errors);
        }

        /// <summary>
        /// In remote mode an empty url from GetAdminUrl means the user declined the url prompt, so
        /// a warning appears instead of opening anything. Exceptions of the types caught here
        /// become warning dialogs rather than escaping the click event.
        /// </summary>
        private void AdminModuleButton_Click(object sender, EventArgs e)
        {
            if (_isRemoteServer)
            {
                try
                {
                    string adminModuleUrl = GetAdminUrl();
                    if (adminModuleUrl == "")
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(
                                "Unable to locate the admin module url.",
                                "Lighthouse Studio",
                                UserInteractionOption.OK,
                                UserInteractionIcon.Warning);
                    }
                    else
                    {
                        UploadHelpers.AutoOpenAdminModule(_lighthouseProject, adminModuleUrl, LighthouseApplicationSingleton.Instance.DialogService);
                    }
                }
                catch (UriFormatException)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                            "'" + _remoteServerUrl + "' is not a valid url.",
                            "Lighthouse Studio",
                            UserInteractionOption.OK,
                            UserInteractionIcon.Warning);
                }
            }
            else
            {
                try
                {
                    ProcessExtensions.OpenUrl(_lighthouseProject.GetTestAdminModuleLink());
                }
                catch (LocalWebServerException exception)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                            exception.Message,
                            "Lighthouse Studio",
                            UserInteractionOption.OK,
                            UserInteractionIcon.Warning);
                }
            }
        }

        private void GetDataButton_Click(object sender, EventArgs e)
        {
            AccumulateBase accumulate;
            // accumulate is declared outside the using block so that its FileNames can still be
            // read after the progress form has been disposed.
            using (TextProgressForm textProgressForm = new())
            {
                textProgressForm.Text = "Accumulating test data";
                textProgressForm.ProgressBarStyle = ProgressBarStyle.Continuous;

                // The accumulation reports progress to the progress form and stops on that form's
                // cancellation token, which ties any cancel in the dialog to this run.
                accumulate = new AccumulateBase(_lighthouseProject)
                {
                    Progress = textProgressForm,
                    CancellationToken = textProgressForm.CancellationToken,
                    ShowFileNames = false
                };

                if (_isRemoteServer)
                {
                    string adminModuleUrl;
                    try
                    {
                        adminModuleUrl = GetAdminUrl();
                    }
                    catch (UriFormatException)
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(
                            "'" + _remoteServerUrl + "' is not a valid url.",
                            "Lighthouse Studio",
                            UserInteractionOption.OK,
                            UserInteractionIcon.Warning);

                        // Returning here skips the progress dialog and the file check below, and
                        // the using block still disposes the progress form.
                        return;
                    }

                    var accumulateCsv = new AccumulateCsvFiles(_lighthouseProject)
                    {
                        DownloadFromServer = true,
                        AdminModuleUrl = adminModuleUrl
                    };

                    // GetAdminUrl returns an empty string when the user declines the url prompt,
                    // so nothing is accumulated in that case.
                    if (accumulateCsv.AdminModuleUrl == "")
                    {
                        LighthouseApplicationSingleton.Instance.DialogService.Present(
                            "Unable to locate the admin module url.",
                            "Lighthouse Studio",
                            UserInteractionOption.OK,
                            UserInteractionIcon.Warning);

                        return;
                    }

                    accumulate.Accumulator = accumulateCsv;
                }
                else
                {
                    var accumulateSqlite = new AccumulateSqliteFiles(_lighthouseProject);
                    string testFolder = _lighthouseProject.GetLocalTestFolder(UploadType.LocalTest, PreviewType.Undefined);

                    // For example, a project labelled demo reads the file demo.sqlite in the admin
                    // subfolder of the local test folder.
                    accumulate.FileNames = new[]
                    {
                        Path.Combine(testFolder, "admin", _lighthouseProject.GetProjectLabel() + ".sqlite")
                    };

                    accumulate.Accumulator = accumulateSqlite;
                }

                // The file check after the using block reads FileNames only after this Show call
                // has returned.
                textProgressForm.Action = accumulate.AccumulateAsync;
                LighthouseApplicationSingleton.Instance.DialogService.Show(textProgressForm, true);
            }

            // Remote accumulation is expected to fill FileNames with a downloaded file, while
            // local runs point at the admin sqlite file. The check guards against a null or
            // empty list, and nothing runs if the file is missing, for example after a cancel.
            if (accumulate.FileNames?.FirstOrDefault() is { } filename && File.Exists(filename))
            {
                // A file downloaded from the server is deleted once accumulation has finished with
                // it. The local sqlite file is kept.
                if (_isRemoteServer)
                {
                    File.Delete(filename);
                }

                // Create default export job if none exist
                if (_lighthouseProject.ExportManager.ExportJobs.Count == 0)
                {
                    // The default job uses sys_RespNum for respondent numbering and exports every
                    // other data manager column to CSV. For example, columns sys_RespNum, Q1 and
                    // Q2 give the export fields Q1 and Q2.
                    var exportJob = new ExportJob
                    {
                        LighthouseProject = _lighthouseProject,
                        JobName = "ExportAll",
                        RespondentNumbering = "sys_RespNum",
                        ExportTypes = new List<ExportType>
                        {
                            new ExportStandard
                            {
                                ExportName = "CsvAllFields",
                                ExportFileTypes = ExportFileTypes.Csv,
                                ExportFields = _dataManager.ColumnNames
                                    .Where(x => x != "sys_RespNum")
                                    .ToList()
                            }
                        }
                    };

                    _lighthouseProject.ExportManager.ExportJobs.Add(exportJob);
                    // The new job is also selected by its name, so it is chosen without any
                    // further user step.
                    _lighthouseProject.ExportManager.SelectedJobs.Add(exportJob.JobName);
                }
            }
        }

        /// <summary>
        /// Shows the stored error text in a report window. This is reachable only when Initialize
        /// enabled the button.
        /// </summary>
        private void ErrorsButton_Click(object sender, EventArgs e)
        {
            TextReportViewModel viewModel = new TextReportViewModel("Data Generator Errors", _errors);
            TextReportWindow window = new TextReportWindow
            {
                DataContext = viewModel
            };

            LighthouseApplicationSingleton.Instance.DialogService.Show(window, true);
        }

        /// <summary>
        /// Builds the admin url from the server url. A url ending in login.html is rewritten to
        /// admin.html and returned as it is. Otherwise ciwweb.pl or ciwweb.exe becomes admin.pl or
        /// admin.exe, keeping the original extension. The EndsWith test is case-sensitive, but both
        /// replacements ignore case.
        /// </summary>
        private string GetAdminUrl()
        {
            if (_remoteServerUrl.EndsWith(@"login.html"))
            {
                return System.Text.RegularExpressions.Regex.Replace(_remoteServerUrl, @"login\.html", "admin.html",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }

            // Either Uri constructor in this method can throw UriFormatException, and both click
            // handlers catch that exception.
            var u = new Uri(System.Text.RegularExpressions.Regex.Replace(_remoteServerUrl, @"ciwweb\.(pl|exe)", "admin.$1",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase));

            // Does the default url match the adminmodule property in the project?
            if (!string.IsNullOrWhiteSpace(_lighthouseProject.ServerSettings.AdminModuleURL))
            {
                var adminModuleUrlUri = new Uri(_lighthouseProject.ServerSettings.AdminModuleURL);

                // Compares only scheme, host and port. If the stored admin url points at a
                // different server, the user is asked to confirm or edit it; if it points at the
                // same server, the stored url wins over the derived one.
                if (u.GetLeftPart(UriPartial.Authority) != adminModuleUrlUri.GetLeftPart(UriPartial.Authority))
                {
                    AdminModuleLinkViewModel linkViewModel = new AdminModuleLinkViewModel(adminModuleUrlUri.OriginalString, "Please enter the admin module url");
                    AdminModuleLinkWindow view = new AdminModuleLinkWindow { DataContext = linkViewModel };
                    bool? result = LighthouseApplicationSingleton.Instance.DialogService.Show(view, true);
                    // A null dialog result counts as declined. An accepted link is saved to the
                    // project settings, so later calls return it without asking again.
                    if (result.GetValueOrDefault())
                    {
                        _lighthouseProject.ServerSettings.AdminModuleURL = linkViewModel.AdminModuleLink;
                        return linkViewModel.AdminModuleLink;
                    }

                    return string.Empty;
                }

                return _lighthouseProject.ServerSettings.AdminModuleURL;
            }

            // With no stored admin url, the query string is removed from the derived url, so a url
            // ending in ciwweb.pl?x=1 comes back ending in admin.pl.
            return string.IsNullOrEmpty(u.Query) ? u.ToString() : u.ToString().Replace(u.Query, "");
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, and always passes the call
        /// on to the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays the controls out in a single-column table: message, admin button, get-data button,
        /// errors button, then the close button. The first four rows each take a quarter of the
        /// height, and the last row sizes to its content. The close button returns
        /// DialogResult.Cancel and serves as the form's CancelButton, so Escape also closes the
        /// dialog, which has no control box.
        /// </summary>
        private void InitializeComponent()
        {
            _messageLabel = new Label();
            _adminModuleButton = new Button();
            _getDataButton = new Button();
            _errorsButton = new Button();
            _closeButton = new Button();
            _tableLayoutPanel = new TableLayoutPanel();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            //
            // _messageLabel
            //
            _messageLabel.AutoSize = true;
            _messageLabel.Dock = DockStyle.Fill;
            _messageLabel.Location = new Point(3, 0);
            _messageLabel.Name = "_messageLabel";
            _messageLabel.Size = new Size(268, 55);
            _messageLabel.TabIndex = 0;
            _messageLabel.Text = "Generated data successfully";
            _messageLabel.TextAlign = ContentAlignment.MiddleCenter;
            //
            // _adminModuleButton
            //
            _adminModuleButton.Anchor = AnchorStyles.None;
            _adminModuleButton.AutoSize = true;
            _adminModuleButton.Location = new Point(63, 70);
            _adminModuleButton.Name = "_adminModuleButton";
            _adminModuleButton.Size = new Size(147, 25);
            _adminModuleButton.TabIndex = 1;
            _adminModuleButton.Text = "View Data in Admin Module";
            _adminModuleButton.UseVisualStyleBackColor = true;
            _adminModuleButton.Click += AdminModuleButton_Click;
            //
            // _getDataButton
            //
            _getDataButton.Anchor = AnchorStyles.None;
            _getDataButton.Location = new Point(65, 125);
            _getDataButton.Name = "_getDataButton";
            _getDataButton.Size = new Size(143, 25);
            _getDataButton.TabIndex = 2;
            _getDataButton.Text = "Get Data";
            _getDataButton.UseVisualStyleBackColor = true;
            _getDataButton.Click += GetDataButton_Click;
            //
            // _errorsButton
            //
            _errorsButton.Anchor = AnchorStyles.None;
            _errorsButton.Location = new Point(65, 180);
            _errorsButton.Name = "_errorsButton";
            _errorsButton.Size = new Size(143, 25);
            _errorsButton.TabIndex = 3;
            _errorsButton.Text = "View Errors";
            _errorsButton.UseVisualStyleBackColor = true;
            _errorsButton.Click += ErrorsButton_Click;
            //
            // _closeButton
            //
            _closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _closeButton.AutoSize = true;
            _closeButton.DialogResult = DialogResult.Cancel;
            _closeButton.Location = new Point(196, 225);
            _closeButton.Name = "_closeButton";
            _closeButton.Size = new Size(75, 23);
            _closeButton.TabIndex = 4;
            _closeButton.Text = "Close";
            _closeButton.UseVisualStyleBackColor = true;
            //
            // _tableLayoutPanel
            //
            _tableLayoutPanel.ColumnCount = 1;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_messageLabel, 0, 0);
            _tableLayoutPanel.Controls.Add(_closeButton, 0, 4);
            _tableLayoutPanel.Controls.Add(_adminModuleButton, 0, 1);
            _tableLayoutPanel.Controls.Add(_errorsButton, 0, 3);
            _tableLayoutPanel.Controls.Add(_getDataButton, 0, 2);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(5, 5);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 5;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new Size(274, 251);
            _tableLayoutPanel.TabIndex = 5;
            //
            // DataGeneratorFinishForm
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            AutoSize = true;
            CancelButton = _closeButton;
            ClientSize = new Size(284, 261);
            ControlBox = false;
            Controls.Add(_tableLayoutPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "DataGeneratorFinishForm";
            Padding = new Padding(5);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Generate Data";
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
