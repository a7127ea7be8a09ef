/*
 * Hosts the modal dialog that manages survey hosting for one project: a hosting tab, a
 * self-hosting connection-profiles tab and an admin-module-users tab, each backed by its own user
 * control. Initialize must run before the form is shown; it clones the project's server settings,
 * account list and users so edits stay inside the form until an upload or the caller reads them
 * back. UploadSurvey and DeleteSurvey run the remote work behind a progress window and show their
 * own error dialogs. The close button validates the tabs in order, stops on the first failure,
 * then saves the tabs' settings and, outside manual mode, the remembered tab and hosting
 * credentials.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using LighthouseStudio.Core.WPF.Views;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.AutoUpload;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.Publishing;
using BRASATEC.Desktop.Wpf.Progress;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.LighthouseStudio.Core.ViewModels;
using BRASATEC.ZaldeVia.Classes.AutoUpload;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Shared.FeatureFlags;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	using BRASATEC.Extensions.Core;
	using BRASATEC.Desktop.WinForms.Core;
	using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
	using BRASATEC.Shared.FeatureFlags;

	[ExcludeFromCodeCoverage]
	[SavesWindowStateInfo]
	public class WebUploadForm : Form, IWebUploadForm
	{
		/// <summary>
		/// Stored setting names, each prefixed with the form's Name and a dot, for example
		/// "WebUploadForm.selectedtab2". Initialize reads the tab key back.
		/// </summary>
		private const string SelectedTabKey = "selectedtab2";
		private const string SelectedPanelKey = "selectedpanel2";
		private const string HostingEmailKey = "hostingemail";
		private const string HostingPasswordKey = "hostingpass";

		/// <summary>
		/// _anyUserChanges is set by the admin-users control's change callback. A successful upload
		/// clears it, and the close button reads it to decide whether to warn that the survey must
		/// be published again.
		/// </summary>
		private ILighthouseProject _lighthouseProject;
		private bool _manualUpload;
		private bool _anyUserChanges;

		public WebUploadForm()
		{
			InitializeComponent();
		}

		public void Initialize(ILighthouseProject lighthouseProject, SelfHostedSurveyConnectionInfoList remoteAccountList, bool manualUpload)
		{
			_lighthouseProject = lighthouseProject;
			// The clone keeps edits away from the project; UploadSurvey copies this object back
			// onto the project just before uploading.
			this.ServerSettings = _lighthouseProject.ServerSettings.Clone();
			this.DirectRespondentLink = _lighthouseProject.DataGeneratorSettings.Url;
			_manualUpload = manualUpload;

			_obfuscateQstCheckBox.Visible = (_manualUpload && FeatureFlags.IsEnabled("ObfuscateQst"));

			// Restoring the last tab is skipped in manual mode and when no application settings
			// exist, leaving the designer's index 0.
			if (LighthouseApplicationSingleton.Instance.ApplicationSettings != null && !manualUpload)
			{
				var lastOpenedTab = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(this.Name + "." + SelectedTabKey, "0");
				int tabIndex = 0;
				// Both old tab names and plain indexes are accepted. For example, "tabSelfHosting"
				// maps to 1 and "2" maps to 2, and any other non-numeric text stays at 0.
				if (lastOpenedTab == "tabHosting")
					tabIndex = 0;
				else if (lastOpenedTab == "tabSelfHosting")
					tabIndex = 1;
				else if (lastOpenedTab == "tabAdminModuleUsers")
					tabIndex = 2;
				else if (lastOpenedTab.IsInteger())
					tabIndex = Convert.ToInt32(lastOpenedTab);

				// A stored index can point past the last tab, for example when the self-hosting
				// tab is removed under the academic lab license below.
				_tabControl.SelectTab(tabIndex);
			}

			_sawtoothHostingUserControl.Initialize(_lighthouseProject, this, manualUpload);

			// The tab is restored before the academic-lab-license removal. With three tabs present, a
			// saved index of 2 selects the admin tab, and it stays selected after self hosting is
			// removed.
			if (LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.AcademicLab)
			{
				_tabControl.TabPages.Remove(_selfHostingTabPage);
			}

			// The control gets a clone of the account list; RemoteAccountList later returns the
			// control's list, not the one passed in.
			_selfHostingConnectionProfilesUserControl.Initialize(_lighthouseProject, this, remoteAccountList.Clone(), manualUpload);

			// Each user is cloned, so edits in the control don't touch ServerSettings.Users until
			// SaveAdminModuleUsers replaces the array.
			_adminModuleUsersUserControl.Initialize(
				ServerSettings.Users.Select(x => x.Clone()),
				() => _anyUserChanges = true);
		}

		public SelfHostedSurveyConnectionInfoList RemoteAccountList
		{
			get
			{
				return _selfHostingConnectionProfilesUserControl.RemoteAccountList;
			}
		}

		public string DirectRespondentLink { get; private set; }

		public bool ObfuscateQst
		{
			get
			{
				// With the flag off this is always true. With it on, it is true only in manual
				// mode with the box checked, which the designer checks by default.
				return !FeatureFlags.IsEnabled("ObfuscateQst") || (_manualUpload && _obfuscateQstCheckBox.Checked);
			}
		}

		public ServerSettings ServerSettings { get; private set; }

		public void SelectSelfHostingTab()
		{
			this.InvokeIfRequired(() => _tabControl.SelectTab(_selfHostingTabPage));
		}

		public bool VerifyAdminModuleUsers()
		{
			return _adminModuleUsersUserControl.Verify();
		}

		public bool VerifyAdminModuleTab()
		{
			return _adminModuleUsersUserControl.Verify();
		}

		public void SaveAdminModuleUsers()
		{
			// Overwrites the whole user array on the form's settings copy; the project itself is
			// not changed here.
			ServerSettings.Users = _adminModuleUsersUserControl.AdminModuleCredentials.ToArray();
		}

		public void SetDialogResult(DialogResult dialogResult)
		{
			this.InvokeIfRequired(() => DialogResult = dialogResult);
		}

		public async Task UploadSurvey(ISurveyHostConnectionInfo connectionInfo, 
			string remoteSurveyPath, 
			Func<(string surveyPageUrl, string respondentUrl, string adminLink,  string preTestPageUrl)> updateSurveyLinksFunc, 
			string telemetryEventId)
		{
			SendTelemetryEvent(telemetryEventId);

			// Parenting the WPF progress window to this form's handle keeps it above the WinForms
			// dialog.
			var progressWindow = new LoggingProgressWindow(true) { Title = "Uploading Survey" };
			new WindowInteropHelper(progressWindow).Owner = Handle;

			try
			{
				// The close button stays disabled for the whole upload and is re-enabled in
				// finally, even when verification returns early.
				this.InvokeIfRequired(() => _closeButton.Enabled = false);

				// Verify study before upload - SW-9156
				var errors = _lighthouseProject.StudyVerify();
				// The connection adds its own checks to the same error list as the project
				// verification.
				connectionInfo.StudyVerify(_lighthouseProject, errors);

				if (errors.GetErrorCount() > 0 || errors.GetWarningCount() > 0)
				{
					var window = new ErrorListWindow();
					// Warnings alone still open the list. The second argument is true only when
					// there are no errors, and a false dialog result ends the upload before
					// anything is sent.
					window.Initialize(errors, errors.GetErrorCount() == 0, true);
					var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show(window);
					if (dialogResult == false)
						return;
				}

				// The form's settings, including edited admin users, become the project's settings
				// from here on, whether or not the upload succeeds.
				_lighthouseProject.ServerSettings = this.ServerSettings;
				var users = this.ServerSettings.AdminUser;
				var autoUploader = new AutoUploader(_lighthouseProject, connectionInfo, remoteSurveyPath, users);

				progressWindow.Show();

				// throws AutoUploadException to notify user of problem                
				var results = await autoUploader.UploadAsync(progressWindow.Progress, progressWindow.CancellationToken);
				progressWindow.Close();

				// The survey links are taken from the callback after the upload; of the upload
				// results, only SurveyUrl is used below.
				var (surveyUrl, respondentUrl, adminUrl, preTestPageUrl) = updateSurveyLinksFunc();

				// The users just uploaded match the edits, so closing no longer needs the
				// publish-again warning.
				_anyUserChanges = false;

				// SW-12384 - Save the uploaded admin module url                
				ServerSettings.AdminModuleURL = results.SurveyUrl + "/admin.html";
				// The direct respondent link is taken from the respondent URL that the links
				// function returns.
				DirectRespondentLink = respondentUrl;

				// The callback lets the links window open the admin module at adminUrl.
				SurveyLinksViewModel links = new SurveyLinksViewModel(surveyUrl, respondentUrl, adminUrl, () =>
				{
					UploadHelpers.AutoOpenAdminModule(_lighthouseProject, adminUrl, LighthouseApplicationSingleton.Instance.DialogService);
				});

				var linksWindow = new SurveyLinksWindow { DataContext = links };
				LighthouseApplicationSingleton.Instance.DialogService.Show(linksWindow);
			}
			catch (OperationCanceledException)
			{
				// Either user cancelled, or our 'ConnectionInfo' classes have shown their own dialog on problem
			}
			catch (AutoUploadException ex)
			{
				// These all happen when there is an exception accessing FTP/SFTP
				// This is used to display error message, with hyperlink to log
				var exceptionWindowContext = new AutoUploadErrorViewModel( ex.Message, () => AutoUploader.FtpLogFolderPath.OpenFolder());
				var exceptionWindow = new AutoUploadErrorWindow { DataContext = exceptionWindowContext };
				LighthouseApplicationSingleton.Instance.DialogService.Show(exceptionWindow);
			}
			finally
			{
				// Also covers early returns and exceptions; other exception types still propagate
				// to the caller after this runs.
				progressWindow?.Close();

				this.InvokeIfRequired(() => _closeButton.Enabled = true);
			}
		}

		public async Task DeleteSurvey(ISurveyHostConnectionInfo connectionInfo,
			string remoteSurveyPath)
		{
			var progressWindow = new LoggingProgressWindow(true) { Title = "Deleting Survey" };
			new WindowInteropHelper(progressWindow).Owner = Handle;

			try
			{
				// Only an explicit No aborts; any other answer goes on to delete.
				var userResult = LighthouseApplicationSingleton.Instance.DialogService.Present(
					"This will remove all files (including ALL respondent data) from the server " +
					$"for the '{_lighthouseProject.GetProjectLabel()}' project. Are you sure you want to continue?",
					"Lighthouse Studio",
					UserInteractionOption.YesNo,
					UserInteractionIcon.Question);
				if (userResult == UserInteractionResult.No)
					return;

				// Disabled only after the user confirms, so a declined prompt leaves the form
				// untouched.
				this.InvokeIfRequired(() => _closeButton.Enabled = false);

				var users = this.ServerSettings.AdminUser;
				var autoUploader = new AutoUploader(_lighthouseProject, connectionInfo, remoteSurveyPath, users);

				progressWindow.Show();

				// throws AutoUploadException to notify user of problem                
				await autoUploader.DeleteAsync(progressWindow.Progress);
			}
			catch (OperationCanceledException)
			{
				// User cancelled
			}
			catch (AutoUploadException ex)
			{
				// These all happen when there is an exception accessing FTP/SFTP
				// This is used to display error message, with hyperlink to log
				var exceptionWindowContext = new AutoUploadErrorViewModel(ex.Message, () => AutoUploader.FtpLogFolderPath.OpenFolder());
				var exceptionWindow = new AutoUploadErrorWindow { DataContext = exceptionWindowContext };
				LighthouseApplicationSingleton.Instance.DialogService.Show(exceptionWindow);
			}
			finally
			{
				progressWindow?.Close();

				this.InvokeIfRequired(() => _closeButton.Enabled = true);
			}
		}

		private void WebUploadForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Manual-upload mode opens a different help topic than full hosting management.
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(_manualUpload ? "manual-upload" : "web-server-hosting-management");
			hlpevent.Handled = true;
		}

		private void OrderSampleButton_Click(object sender, EventArgs e)
		{
			ProcessExtensions.OpenUrl(SurveySampleRequest.BuildUrl("lhs-upload-window"));
		}

		private void CloseButton_Click(object sender, EventArgs e)
		{
			// Reset first so the dialog stays open whenever a check below fails and returns early.
			this.DialogResult = DialogResult.None;

			try
			{
				// Checks run hosting, then self hosting, then admin users; the first failure
				// selects its tab and stops, so nothing is saved. The hosting check is skipped in
				// manual mode.
				if (!_manualUpload && !_sawtoothHostingUserControl.VerifySawtoothHostingSettings(false))
				{
					_tabControl.SelectTab(_sawtoothHostingTabPage);
					return;
				}

				if (!_selfHostingConnectionProfilesUserControl.VerifyCurrentSelfHostingProfileAccountName())
				{
					_tabControl.SelectTab(_selfHostingTabPage);
					return;
				}

				if (!_adminModuleUsersUserControl.Verify())
				{
					_tabControl.SelectTab(_adminModuleTabPage);
					return;
				}

				if (!_manualUpload)
				{
					_sawtoothHostingUserControl.SaveSawtoothHostingServerSettings();
				}

				_selfHostingConnectionProfilesUserControl.SaveSelfHostingServerSettings();
				SaveAdminModuleUsers();

				if (!_manualUpload)
				{
					// Load runs before the four SetSetting calls and Save. The tab is saved as its
					// numeric index, which Initialize reads back.
					LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
					LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(this.Name + "." + SelectedTabKey, _tabControl.SelectedIndex.ToString());
					LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(this.Name + "." + SelectedPanelKey, _sawtoothHostingUserControl.SelectedPanel);
					LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(this.Name + "." + HostingEmailKey, _sawtoothHostingUserControl.EncryptedHostingEmail);
					LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting(this.Name + "." + HostingPasswordKey, _sawtoothHostingUserControl.EncryptedHostingPassword);
					LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
				}

				if (_anyUserChanges)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(
						"Admin Module User information has changed. The survey must be re-published for these changes to take effect.",
						"Lighthouse Studio",
						UserInteractionOption.OK,
						UserInteractionIcon.Information);
				}

				// Only reached when every check and save succeeded; any exception instead reports
				// its message and leaves the result None.
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				Trace.WriteLine($"Error closing upload form: {ex}");
				LighthouseApplicationSingleton.Instance.DialogService.Present(
					ex.Message,
					"Lighthouse Studio",
					UserInteractionOption.OK,
					UserInteractionIcon.Error);
			}
		}

		private void SendTelemetryEvent(string eventId)
		{
			_lighthouseProject.SendUploadTelemetry(eventId);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout: a three-column table with the tab control spanning the top row and the checkbox,
		/// order-sample and close buttons below. The close button is both AcceptButton and
		/// CancelButton and the title bar has no control box, so Enter, Esc and the button all go
		/// through CloseButton_Click.
		/// </summary>
		private void InitializeComponent()
		{
			this._tabControl = new System.Windows.Forms.TabControl();
			this._sawtoothHostingTabPage = new System.Windows.Forms.TabPage();
			this._selfHostingTabPage = new System.Windows.Forms.TabPage();
			this._adminModuleTabPage = new System.Windows.Forms.TabPage();
			this._closeButton = new System.Windows.Forms.Button();
			this._obfuscateQstCheckBox = new System.Windows.Forms.CheckBox();
			this._orderSampleButton = new System.Windows.Forms.Button();
			this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._sawtoothHostingUserControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SawtoothHostingUserControl();
			this._selfHostingConnectionProfilesUserControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.SelfHostingConnectionProfilesUserControl();
			this._adminModuleUsersUserControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AdminModuleUsersUserControl();
			this._tabControl.SuspendLayout();
			this._sawtoothHostingTabPage.SuspendLayout();
			this._selfHostingTabPage.SuspendLayout();
			this._adminModuleTabPage.SuspendLayout();
			this._mainTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _tabControl
			// 
			this._mainTableLayoutPanel.SetColumnSpan(this._tabControl, 3);
			this._tabControl.Controls.Add(this._sawtoothHostingTabPage);
			this._tabControl.Controls.Add(this._selfHostingTabPage);
			this._tabControl.Controls.Add(this._adminModuleTabPage);
			this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tabControl.Location = new System.Drawing.Point(3, 3);
			this._tabControl.Name = "_tabControl";
			this._tabControl.SelectedIndex = 0;
			this._tabControl.Size = new System.Drawing.Size(672, 538);
			this._tabControl.TabIndex = 0;
			// 
			// _sawtoothHostingTabPage
			// 
			this._sawtoothHostingTabPage.BackColor = System.Drawing.SystemColors.Control;
			this._sawtoothHostingTabPage.Controls.Add(this._sawtoothHostingUserControl);
			this._sawtoothHostingTabPage.Location = new System.Drawing.Point(4, 22);
			this._sawtoothHostingTabPage.Name = "_sawtoothHostingTabPage";
			this._sawtoothHostingTabPage.Padding = new System.Windows.Forms.Padding(3);
			this._sawtoothHostingTabPage.Size = new System.Drawing.Size(664, 512);
			this._sawtoothHostingTabPage.TabIndex = 3;
			this._sawtoothHostingTabPage.Text = "Sawtooth Software Hosting";
			// 
			// _selfHostingTabPage
			// 
			this._selfHostingTabPage.BackColor = System.Drawing.SystemColors.Control;
			this._selfHostingTabPage.Controls.Add(this._selfHostingConnectionProfilesUserControl);
			this._selfHostingTabPage.Location = new System.Drawing.Point(4, 22);
			this._selfHostingTabPage.Name = "_selfHostingTabPage";
			this._selfHostingTabPage.Padding = new System.Windows.Forms.Padding(3);
			this._selfHostingTabPage.Size = new System.Drawing.Size(664, 512);
			this._selfHostingTabPage.TabIndex = 0;
			this._selfHostingTabPage.Text = "Self Hosting";
			// 
			// _adminModuleTabPage
			// 
			this._adminModuleTabPage.BackColor = System.Drawing.SystemColors.Control;
			this._adminModuleTabPage.Controls.Add(this._adminModuleUsersUserControl);
			this._adminModuleTabPage.Location = new System.Drawing.Point(4, 22);
			this._adminModuleTabPage.Name = "_adminModuleTabPage";
			this._adminModuleTabPage.Padding = new System.Windows.Forms.Padding(3);
			this._adminModuleTabPage.Size = new System.Drawing.Size(664, 512);
			this._adminModuleTabPage.TabIndex = 2;
			this._adminModuleTabPage.Text = "Admin Module Users";
			// 
			// _closeButton
			// 
			this._closeButton.Location = new System.Drawing.Point(593, 547);
			this._closeButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
			this._closeButton.Name = "_closeButton";
			this._closeButton.Size = new System.Drawing.Size(75, 25);
			this._closeButton.TabIndex = 3;
			this._closeButton.Text = "&Close";
			this._closeButton.UseVisualStyleBackColor = true;
			this._closeButton.Click += this.CloseButton_Click;
			// 
			// _obfuscateQstCheckBox
			// 
			this._obfuscateQstCheckBox.AutoSize = true;
			this._obfuscateQstCheckBox.Checked = true;
			this._obfuscateQstCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._obfuscateQstCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._obfuscateQstCheckBox.Location = new System.Drawing.Point(3, 547);
			this._obfuscateQstCheckBox.Name = "_obfuscateQstCheckBox";
			this._obfuscateQstCheckBox.Size = new System.Drawing.Size(471, 25);
			this._obfuscateQstCheckBox.TabIndex = 1;
			this._obfuscateQstCheckBox.Text = "EXPERIMENTAL: Obfuscate the QST file";
			this._obfuscateQstCheckBox.UseVisualStyleBackColor = true;
			// 
			// _orderSampleButton
			// 
			this._orderSampleButton.Location = new System.Drawing.Point(480, 547);
			this._orderSampleButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
			this._orderSampleButton.Name = "_orderSampleButton";
			this._orderSampleButton.Size = new System.Drawing.Size(100, 25);
			this._orderSampleButton.TabIndex = 2;
			this._orderSampleButton.Text = "Order Sample...";
			this._orderSampleButton.UseVisualStyleBackColor = true;
			this._orderSampleButton.Click += this.OrderSampleButton_Click;
			// 
			// _mainTableLayoutPanel
			// 
			this._mainTableLayoutPanel.ColumnCount = 3;
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._mainTableLayoutPanel.Controls.Add(this._closeButton, 2, 1);
			this._mainTableLayoutPanel.Controls.Add(this._tabControl, 0, 0);
			this._mainTableLayoutPanel.Controls.Add(this._obfuscateQstCheckBox, 0, 1);
			this._mainTableLayoutPanel.Controls.Add(this._orderSampleButton, 1, 1);
			this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
			this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
			this._mainTableLayoutPanel.RowCount = 2;
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.Size = new System.Drawing.Size(678, 575);
			this._mainTableLayoutPanel.TabIndex = 0;
			// 
			// _sawtoothHostingUserControl
			// 
			this._sawtoothHostingUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._sawtoothHostingUserControl.Location = new System.Drawing.Point(3, 3);
			this._sawtoothHostingUserControl.Name = "_sawtoothHostingUserControl";
			this._sawtoothHostingUserControl.Size = new System.Drawing.Size(658, 506);
			this._sawtoothHostingUserControl.TabIndex = 0;
			// 
			// _selfHostingConnectionProfilesUserControl
			// 
			this._selfHostingConnectionProfilesUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._selfHostingConnectionProfilesUserControl.Location = new System.Drawing.Point(3, 3);
			this._selfHostingConnectionProfilesUserControl.Name = "_selfHostingConnectionProfilesUserControl";
			this._selfHostingConnectionProfilesUserControl.Size = new System.Drawing.Size(658, 506);
			this._selfHostingConnectionProfilesUserControl.TabIndex = 0;
			// 
			// _adminModuleUsersUserControl
			// 
			this._adminModuleUsersUserControl.AutoSize = true;
			this._adminModuleUsersUserControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._adminModuleUsersUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._adminModuleUsersUserControl.Location = new System.Drawing.Point(3, 3);
			this._adminModuleUsersUserControl.Name = "_adminModuleUsersUserControl";
			this._adminModuleUsersUserControl.Size = new System.Drawing.Size(658, 506);
			this._adminModuleUsersUserControl.TabIndex = 0;
			// 
			// WebUploadForm
			// 
			this.AcceptButton = this._closeButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this._closeButton;
			this.ClientSize = new System.Drawing.Size(684, 595);
			this.ControlBox = false;
			this.Controls.Add(this._mainTableLayoutPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "WebUploadForm";
			this.Padding = new System.Windows.Forms.Padding(3);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Hosting Management";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.WebUploadForm_HelpRequested);
			this._tabControl.ResumeLayout(false);
			this._sawtoothHostingTabPage.ResumeLayout(false);
			this._selfHostingTabPage.ResumeLayout(false);
			this._adminModuleTabPage.ResumeLayout(false);
			this._adminModuleTabPage.PerformLayout();
			this._mainTableLayoutPanel.ResumeLayout(false);
			this._mainTableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Exposes the Form's AcceptButton through the interface, reading and writing the same base
		/// property.
		/// </summary>
		IButtonControl IWebUploadForm.AcceptButton
		{
			get => base.AcceptButton;
			set => base.AcceptButton = value;
		}

		private IContainer components;
		private TabControl _tabControl;
		private TabPage _selfHostingTabPage;
		private TabPage _adminModuleTabPage;
		private Button _closeButton;
		private TabPage _sawtoothHostingTabPage;
		private CheckBox _obfuscateQstCheckBox;
		private Button _orderSampleButton;
		private AdminModuleUsersUserControl _adminModuleUsersUserControl;
		private TableLayoutPanel _mainTableLayoutPanel;
		private SelfHostingConnectionProfilesUserControl _selfHostingConnectionProfilesUserControl;
		private SawtoothHostingUserControl _sawtoothHostingUserControl;
	}
}
