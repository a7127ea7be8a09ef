/*
 * Provides a two-page panel for signing in to a survey hosting server, choosing a hosted project
 * and optional remote path, uploading or deleting the survey there, and showing the survey links.
 * The host form calls Initialize after construction; it restores stored credentials from
 * application settings, queries the server for the account's projects and picks which page to
 * show. The project list lives in a BindingList bound to the combo box, and every load clears it,
 * adds a placeholder with no value, then replaces it with the server's projects. Upload and delete
 * first write the selected project and path into the host form's ServerSettings and then hand the
 * work to that form. The links view is rebuilt whenever the selection or the remote path changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.Data.Lighthouse.Publishing.Api;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.Extensions.File.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.Classes.Upload;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

/// <summary>
/// Panel for signing in to the hosting service, choosing a hosted project and remote path,
/// uploading or deleting the survey, and showing the resulting links.
/// </summary>
[ExcludeFromCodeCoverage]
public class SawtoothHostingUserControl : UserControl
{
	/// <summary>
	/// App-settings key for the hosting host name; when it is missing the default below is used.
	/// The value is a bare host name, because each use adds the scheme in front and a page name
	/// after it.
	/// </summary>
	private const string HostingLinkKey = "SawtoothHostingLink";
	private const string DefaultHostingLink = "hosting.brightfield.example";
	/// <summary>
	/// The three setting keys below are read with a "WebUploadForm." prefix. The email and password
	/// settings hold encrypted text that Initialize decrypts.
	/// </summary>
	private const string SelectedPanelKey = "selectedpanel";
	private const string HostingEmailKey = "hostingemail";
	private const string HostingPasswordKey = "hostingpass";

	/// <summary>
	/// Host name used for the project query and the account pages. Stays null when the control is
	/// created in design mode.
	/// </summary>
	private readonly string _sawtoothSoftwareLink;
	/// <summary>
	/// Data source of the projects combo box, so a Clear or Add here changes the combo's items.
	/// </summary>
	private readonly BindingList<ComboBoxItem<HostedSurveyResponseModel>> _sawtoothHostingProjects;

	/// <summary>
	/// Both fields are set only by Initialize. Most handlers dereference them, so Initialize must
	/// run before the user can interact with the control.
	/// </summary>
	private ILighthouseProject _lighthouseProject;
	private Forms.IWebUploadForm _webUploadForm;

	private IContainer components;
	private MultiPanel _sawtoothHostingMultiPanel;
	private MultiPanelPage _sawtoothHostingCredentialsMultiPanelPage;
	private TableLayoutPanel _sawtoothHostingCredentialsTableLayoutPanel;
	private Label _sawtoothHostingCredentialsTitleLabel;
	private LinkLabel _sawtoothHostingCredentialsAboutHostingLinkLabel;
	private LinkLabel _sawtoothHostingCredentialsNewAccountLinkLabel;
	private Button _sawtoothHostingCredentialsSaveButton;
	private Label _sawtoothHostingCredentialsEmailLabel;
	private TextBox _sawtoothHostingCredentialsPasswordTextBox;
	private Label _sawtoothHostingCredentialsPasswordLabel;
	private TextBox _sawtoothHostingCredentialsEmailTextBox;
	private MultiPanelPage _sawtoothHostingProjectsMultiPanelPage;
	private TableLayoutPanel _sawtoothHostingAccountsTableLayoutPanel;
	private Label _sawtoothHostingProjectsTitleLabel;
	private Button _uploadToSawtoothHostingButton;
	private Button _deleteFromSawtoothHostingButton;
	private SurveyLinksView _sawtoothHostingSurveyLinksView;
	private Label _sawtoothHostingCurrentAccountLabel;
	private LinkLabel _sawtoothHostingMyAccountLinkLabel;
	private LinkLabel _sawtoothHostingSwitchUserLinkLabel;
	private Label _sawtoothHostingProjectRemotePathLabel;
	private Label _sawtoothHostingSelectedProjectLabel;
	private TextBox _sawtoothHostingProjectRemotePathTextBox;
	private LinkLabel _sawtoothHostingNewProjectLinkLabel;
	private ComboBox _sawtoothHostingProjectsComboBox;

	/// <summary>
	/// A struct, so reading SelectedItem unboxes a copy. ToString returns Text, and a placeholder
	/// created without Value holds null there.
	/// </summary>
	private struct ComboBoxItem<T>
	{
		public string Text { get; set; }
		public T Value { get; set; }

		public override string ToString() => Text;
	}

	/// <summary>
	/// DesignMode is read right after InitializeComponent, so the branch below depends on what the
	/// designer reports at that point.
	/// </summary>
	public SawtoothHostingUserControl()
	{
		InitializeComponent();
		
		// In the designer the settings, list and binding are left unset.
		if (!DesignMode)
		{
			// The null-coalescing fallback covers a missing key only; an empty value in the config
			// is used as is.
			_sawtoothSoftwareLink = ConfigurationManager.AppSettings[HostingLinkKey] ?? DefaultHostingLink;
			_sawtoothHostingProjects = new BindingList<ComboBoxItem<HostedSurveyResponseModel>>();
			_sawtoothHostingProjectsComboBox.DataSource = _sawtoothHostingProjects;
			_sawtoothHostingProjectsComboBox.DisplayMember = "Text";
			_sawtoothHostingProjectsComboBox.ValueMember = "Value";
		}
	}

	/// <summary>
	/// The manual-upload path still rebuilds the links, although the project list has not been
	/// loaded in that path.
	/// </summary>
	internal void Initialize(ILighthouseProject lighthouseProject, Forms.IWebUploadForm webUploadForm, bool manualUpload)
	{
		_lighthouseProject = lighthouseProject;
		_webUploadForm = webUploadForm;

		// With manual upload the stored credentials, project list and panel choice are all
		// skipped, and only the links are refreshed.
		if (!manualUpload)
		{
			if (LighthouseApplicationSingleton.Instance.ApplicationSettings != null)
			{
				// An empty string is returned when the setting is absent, and the checks below
				// then leave the matching field unchanged.
				string unencryptedHostingEmail = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting($"WebUploadForm.{HostingEmailKey}", string.Empty);
				string unencryptedHostingPassword = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting($"WebUploadForm.{HostingPasswordKey}", string.Empty);

				if (!string.IsNullOrEmpty(unencryptedHostingEmail))
					_sawtoothHostingCredentialsEmailTextBox.Text = unencryptedHostingEmail.DecryptHostingCredential();

				if (!string.IsNullOrEmpty(unencryptedHostingPassword))
					_sawtoothHostingCredentialsPasswordTextBox.Text = unencryptedHostingPassword.DecryptHostingCredential();
			}

			// Set before the project query, so the label shows the stored email even if the server
			// later rejects it.
			_sawtoothHostingCurrentAccountLabel.Text = @"Account: " + _sawtoothHostingCredentialsEmailTextBox.Text;
			// The path text is restored before the links are built at the end of this method,
			// because the link builder reads this box.
			_sawtoothHostingProjectRemotePathTextBox.Text = _webUploadForm.ServerSettings.BrasatecHostRemoteStudyPath;
			
			// Requires the credential fields to be filled first, since the query reads them.
			LoadSawtoothHostingProjectsComboBox();

			// Matches the saved project by display name against the list the load just filled. An
			// empty saved name skips the match, so no project is selected.
			if (!string.IsNullOrWhiteSpace(_webUploadForm.ServerSettings.BrasatecHostSelectedAccount))
				_sawtoothHostingProjectsComboBox.SelectedIndex = _sawtoothHostingProjects.IndexOf(p => p.Text == _webUploadForm.ServerSettings.BrasatecHostSelectedAccount);

			// Gives the upload button the focus.
			_uploadToSawtoothHostingButton.Select();
		}

		UpdateSawtoothHostingSurveyLinks();
		
		if (LighthouseApplicationSingleton.Instance.ApplicationSettings != null && !manualUpload)
		{
			// Older settings stored panel names, newer ones store "0" or "1" as written by
			// SelectedPanel. Anything else falls back to 0.
			string selectedPanelString = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting($"WebUploadForm.{SelectedPanelKey}", "0");

			int selectedPanelIndex = 0;
			
			// Worked cases: "panelHostingProjects" gives 1, "1" gives 1, "abc" gives 0. Any other
			// integer, such as "2", also reaches the else branch below and shows the projects
			// page.
			if (selectedPanelString == "panelHostingSettings")
				selectedPanelIndex = 0;
			else if (selectedPanelString == "panelHostingProjects")
				selectedPanelIndex = 1;
			else if (selectedPanelString.IsInteger())
				selectedPanelIndex = Convert.ToInt32(selectedPanelString);
			
			// Without both credentials the projects page cannot load anything, so the credentials
			// page is forced.
			if (string.IsNullOrWhiteSpace(_sawtoothHostingCredentialsEmailTextBox.Text) ||
				string.IsNullOrWhiteSpace(_sawtoothHostingCredentialsPasswordTextBox.Text))
			{
				selectedPanelIndex = 0;
			}

			// Any index other than 0 selects the projects page, so only 0 counts as the
			// credentials page.
			if (selectedPanelIndex == 0)
			{
				_sawtoothHostingMultiPanel.SelectedPage = _sawtoothHostingCredentialsMultiPanelPage;
				// Enter triggers Save only on the credentials page; the projects page has no
				// accept button.
				_webUploadForm.AcceptButton = _sawtoothHostingCredentialsSaveButton;
			}
			else
			{
				_sawtoothHostingMultiPanel.SelectedPage = _sawtoothHostingProjectsMultiPanelPage;
				_webUploadForm.AcceptButton = null;
			}
		}
	}

	/// <summary>
	/// Returned as text so it can be saved as the setting read back in Initialize.
	/// </summary>
	internal string SelectedPanel => _sawtoothHostingMultiPanel.SelectedPage != _sawtoothHostingCredentialsMultiPanelPage ? "1" : "0";

	/// <summary>
	/// Trimmed before encrypting, which matches what QuerySawtoothHostingProjects sends to the
	/// server.
	/// </summary>
	internal string EncryptedHostingEmail => _sawtoothHostingCredentialsEmailTextBox.Text.Trim().EncryptHostingCredential();

	internal string EncryptedHostingPassword => _sawtoothHostingCredentialsPasswordTextBox.Text.Trim().EncryptHostingCredential();

	/// <summary>
	/// Checks that email and password are both set or both blank. When both are blank the project
	/// checks are skipped and the result is true. With requireSelectedProject, a selection must
	/// exist.
	/// </summary>
	internal bool VerifySawtoothHostingSettings(bool requireSelectedProject = false)
	{
		// A half-filled pair fails here and the message is shown by that check.
		if (!VerifySawtoothHostingCredentialsMultiPanelPage())
			return false;

		// Whitespace-only text counts as blank, so "   " in both fields reaches the final true as
		// if nothing were entered.
		if (!string.IsNullOrWhiteSpace(_sawtoothHostingCredentialsEmailTextBox.Text) &&
		    !string.IsNullOrWhiteSpace(_sawtoothHostingCredentialsPasswordTextBox.Text))
		{
			// Runs before the placeholder check, so with nothing selected the user sees the
			// selection message even if the load failed.
			if (requireSelectedProject && _sawtoothHostingProjectsComboBox.SelectedIndex == -1)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a project to be used by the survey.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
				_sawtoothHostingProjectsComboBox.Focus();
				return false;
			}

			// A single item with a null Value is the loading placeholder left behind by a failed
			// load.
			if (_sawtoothHostingProjects.Count == 1)
			{
				if (_sawtoothHostingProjects[0].Value == null)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(@"Unable to load projects from the hosting server.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
					_sawtoothHostingProjectsComboBox.Focus();
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// The project is stored by its display name. Initialize and reload match on that name, so a
	/// renamed project is not reselected.
	/// </summary>
	internal void SaveSawtoothHostingServerSettings()
	{
		// An empty string is saved when nothing is selected, which makes Initialize skip its
		// reselection.
		string selectedProject = string.Empty;

		if (_sawtoothHostingProjectsComboBox.SelectedIndex != -1)
			selectedProject = _sawtoothHostingProjects[_sawtoothHostingProjectsComboBox.SelectedIndex].Text;

		// Stored trimmed, and the upload and delete handlers read the path back from here.
		_webUploadForm.ServerSettings.BrasatecHostRemoteStudyPath = _sawtoothHostingProjectRemotePathTextBox.Text.Trim();
		_webUploadForm.ServerSettings.BrasatecHostSelectedAccount = selectedProject;
	}

	private void SawtoothHostingCredentialsSaveButton_Click(object sender, EventArgs e)
	{
		// Both blank passes this check, and the query below then ends with a null result, so its
		// output text is shown.
		if (!VerifySawtoothHostingCredentialsMultiPanelPage())
			return;

		// Unlike the combo reload, a null result, meaning a blank field, also shows output here.
		if (QuerySawtoothHostingProjects(out string output) != true)
		{
			LighthouseApplicationSingleton.Instance.DialogService.Present(output, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
			return;
		}

		// Trimmed only after the server accepted the credentials, so the label and saved values
		// match what was sent.
		_sawtoothHostingCredentialsEmailTextBox.Text = _sawtoothHostingCredentialsEmailTextBox.Text.Trim();
		_sawtoothHostingCredentialsPasswordTextBox.Text = _sawtoothHostingCredentialsPasswordTextBox.Text.Trim();
		_sawtoothHostingCurrentAccountLabel.Text = @"Account: " + _sawtoothHostingCredentialsEmailTextBox.Text;
		// Queries the server a second time, now with the trimmed fields, and keeps the current
		// selection by name.
		LoadSawtoothHostingProjectsComboBox();

		// Clears the accept button, so Enter no longer triggers Save once the projects page is
		// showing.
		_webUploadForm.AcceptButton = null;
		_sawtoothHostingMultiPanel.SelectedPage = _sawtoothHostingProjectsMultiPanelPage;
	}

	/// <summary>
	/// Opened over plain http, unlike the two account pages, which go through
	/// SawtoothHostingAutoRedirectHtml with https.
	/// </summary>
	private void SawtoothHostingCredentialsNewAccountLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		$"http://{_sawtoothSoftwareLink}/new_account.php".OpenUrl();
	}

	/// <summary>
	/// A fixed address, not built from the configured host name.
	/// </summary>
	private void SawtoothHostingCredentialsAboutHostingLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		"http://www.brightfield.example/services/hosting".OpenUrl();
	}

	/// <summary>
	/// Every click on the combo queries the server again and rebuilds the list.
	/// </summary>
	private void SawtoothHostingProjectsComboBox_Click(object sender, EventArgs e)
	{
		LoadSawtoothHostingProjectsComboBox();
	}

	private void SawtoothHostingNewProjectLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		// Goes through the auto-submitting page, so the browser arrives with the current
		// credentials posted.
		SawtoothHostingAutoRedirectHtml($"https://{_sawtoothSoftwareLink}/add_project.php");
	}

	private void SawtoothHostingSwitchUserLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		// Returns to the credentials page without clearing the fields, and makes Save the accept
		// button again.
		_sawtoothHostingMultiPanel.SelectedPage = _sawtoothHostingCredentialsMultiPanelPage;
		_webUploadForm.AcceptButton = _sawtoothHostingCredentialsSaveButton;
	}

	private void SawtoothHostingMyAccountLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		SawtoothHostingAutoRedirectHtml($"https://{_sawtoothSoftwareLink}/projects.php");
	}

	private void SawtoothHostingProjectsComboBox_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Links are rebuilt when the selection changes, including when a reload changes the
		// selection.
		UpdateSawtoothHostingSurveyLinks();
	}

	private void SawtoothHostingProjectRemotePathTextBox_LostFocus(object sender, EventArgs e)
	{
		// Rebuilt on focus loss only, so typing in the path box does not update the links until
		// the user leaves it.
		UpdateSawtoothHostingSurveyLinks();
	}

	/// <summary>
	/// The admin tab check runs only after the hosting check passes, because the || short-circuits.
	/// </summary>
	private async void UploadToSawtoothHostingButton_Click(object sender, EventArgs e)
	{
		// Settings and admin users are saved before the upload, so the upload reads the current
		// remote path from ServerSettings.
		if (!VerifySawtoothHostingSettings(true) || !_webUploadForm.VerifyAdminModuleTab())
			return;
		
		// Saved before the lookup below, so ServerSettings holds the same trimmed path that is
		// passed to UploadSurvey.
		SaveSawtoothHostingServerSettings();
		_webUploadForm.SaveAdminModuleUsers();

		// The index is valid here when credentials are set, because
		// VerifySawtoothHostingSettings(true) rejected -1.
		HostedSurveyResponseModel hostedSurveyResponse = _sawtoothHostingProjects[_sawtoothHostingProjectsComboBox.SelectedIndex].Value;

		// The link builder is passed as a delegate along with the saved remote path, and the call
		// is awaited.
		await _webUploadForm.UploadSurvey(hostedSurveyResponse, _webUploadForm.ServerSettings.BrasatecHostRemoteStudyPath, UpdateSawtoothHostingSurveyLinks, "UploadToHosting");
	}

	/// <summary>
	/// Same checks and save order as the upload handler, and no link delegate is passed.
	/// </summary>
	private async void DeleteFromSawtoothHostingButton_Click(object sender, EventArgs e)
	{
		if (!VerifySawtoothHostingSettings(true) || !_webUploadForm.VerifyAdminModuleTab())
			return;
		
		SaveSawtoothHostingServerSettings();
		_webUploadForm.SaveAdminModuleUsers();

		// Same selection lookup as in the upload handler.
		HostedSurveyResponseModel hostedSurveyResponse = _sawtoothHostingProjects[_sawtoothHostingProjectsComboBox.SelectedIndex].Value;

		await _webUploadForm.DeleteSurvey(hostedSurveyResponse, _webUploadForm.ServerSettings.BrasatecHostRemoteStudyPath);
	}

	/// <summary>
	/// Returns true only when the server answered with an XML document, which is then the project
	/// list in output. A non-XML answer gives false when both fields are filled, so output is the
	/// message to show. It gives null when a field is blank, so callers stay silent. A failed call
	/// returns false with output from the endpoint.
	/// </summary>
	private bool? QuerySawtoothHostingProjects(out string output)
	{
		// Both values are trimmed before encrypting. The fields themselves are only trimmed after
		// a successful save.
		byte[] credentialsPost = new Dictionary<string, string>
		{
			{ "email", _sawtoothHostingCredentialsEmailTextBox.Text.Trim().EncryptHostingCredential() },
			{ "password", _sawtoothHostingCredentialsPasswordTextBox.Text.Trim().EncryptHostingCredential() },
		}.MakePostData();

		// The outcome depends on both the returned flag and the text in output. Worked cases: true
		// with XML text gives true; true with other text and both fields filled gives false; true
		// with other text and a blank field gives null; false gives false.
		bool outputSuccess = HostingServiceEndpointCalls.QueryHostedSurveys(_sawtoothSoftwareLink, credentialsPost, out output);

		// Success is judged by the XML declaration prefix, so any other reply text is treated as
		// an error message, not parsed.
		if (outputSuccess && !output.StartsWith(@"<?xml version=""1.0"" encoding=""utf-8""?>"))
		{
			// These checks read the untrimmed fields, but whitespace-only text still counts as
			// blank.
			if (string.IsNullOrWhiteSpace(_sawtoothHostingCredentialsEmailTextBox.Text) ||
			    string.IsNullOrWhiteSpace(_sawtoothHostingCredentialsPasswordTextBox.Text))
			{
				return null;
			}

			return false;
		}

		// Reached for XML text or a failed call, so the endpoint's flag is returned unchanged.
		return outputSuccess;
	}

	/// <summary>
	/// The selection is remembered by project name, not index, because the list is rebuilt from the
	/// server and positions may shift.
	/// </summary>
	private void LoadSawtoothHostingProjectsComboBox()
	{
		// Stays null when nothing is selected, so no project is reselected after the reload.
		string selectedProject = null;

		if (_sawtoothHostingProjectsComboBox.SelectedIndex != -1)
		{
			// Unboxes a copy of the struct to read its display name before the list is cleared.
			ComboBoxItem<HostedSurveyResponseModel> comboBoxItem = (ComboBoxItem<HostedSurveyResponseModel>)_sawtoothHostingProjectsComboBox.SelectedItem;
			selectedProject = comboBoxItem.Text;
		}

		_sawtoothHostingProjects.Clear();
		// This placeholder has a null Value. It stays as the only item when the query fails or
		// throws. VerifySawtoothHostingSettings detects that case by looking for a single item
		// with no value.
		_sawtoothHostingProjects.Add(new ComboBoxItem<HostedSurveyResponseModel> { Text =  "<Loading...>" });
		
		// Covers both the server call and the parsing. An exception from FromXmlString leaves the
		// placeholder in place, since the second Clear comes only after parsing succeeds.
		try
		{
			bool? outputSuccess = QuerySawtoothHostingProjects(out string output);

			if (outputSuccess != true)
			{
				// Null means a credential is blank, so no message is shown and the placeholder
				// remains.
				if (outputSuccess == false)
					LighthouseApplicationSingleton.Instance.DialogService.Present(output, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
				
				return;
			}

			// Parsed before the list is cleared, so the placeholder stays if the text cannot be
			// parsed.
			HostedSurveysResponseModel hostedSurveysResponse = HostedSurveysResponseModel.FromXmlString(output);

			_sawtoothHostingProjects.Clear();

			// With duplicate names the last match wins: for A, B, A with A selected before, the
			// index becomes 2.
			int selectedIndex = -1;

			foreach (HostedSurveyResponseModel hostedSurveyResponse in hostedSurveysResponse.HostedSurveys)
			{
				_sawtoothHostingProjects.Add(new ComboBoxItem<HostedSurveyResponseModel>
				{
					Text = hostedSurveyResponse.Name,
					Value = hostedSurveyResponse
				});

				if (hostedSurveyResponse.Name == selectedProject)
					selectedIndex = _sawtoothHostingProjects.Count - 1;
			}

			// Stays -1, no selection, when the earlier project is no longer returned, so the user
			// has to pick again.
			_sawtoothHostingProjectsComboBox.SelectedIndex = selectedIndex;
		}
		catch (Exception exception)
		{
			// Only the exception message is shown, and the list keeps whatever items it held when
			// the exception was thrown.
			LighthouseApplicationSingleton.Instance.DialogService.Present(@"Unable to get the list of projects from the hosting server: " + exception.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
		}
	}

	/// <summary>
	/// Returns the four links, or all nulls when there is no selection or the selected item is the
	/// placeholder. The links view is hidden for the placeholder.
	/// </summary>
	private (string surveyLink, string previewLink, string credsLink, string previewRespondentsDataLink) UpdateSawtoothHostingSurveyLinks()
	{
		// This early return leaves the links view's visibility as it was.
		if (_sawtoothHostingProjects.Count == 0 || _sawtoothHostingProjectsComboBox.SelectedIndex < 0)
			return (null, null, null, null);
		
		// Typed as the connection-info interface, because only FtpConnectionInfo is read from it
		// below.
		ISurveyHostConnectionInfo hostedSurveyResponse = _sawtoothHostingProjects[_sawtoothHostingProjectsComboBox.SelectedIndex].Value;

		_sawtoothHostingSurveyLinksView.Visible = hostedSurveyResponse != null;
		
		if (hostedSurveyResponse != null)
		{
			string remotePath = string.Empty;

			// Worked case: " surveys/a " becomes "/surveys/a" after the web root, while a blank
			// box adds nothing, so the links end at the root.
			if (!string.IsNullOrWhiteSpace(_sawtoothHostingProjectRemotePathTextBox.Text))
				remotePath = @"/" + _sawtoothHostingProjectRemotePathTextBox.Text.Trim();

			string initialLink = null;
			
			// When the project has any Login question, the start link points to login.html instead
			// of the folder itself.
			if (_lighthouseProject.QuestionManager.Any(q => q.QuestionType == QuestionType.Login))
				initialLink = $@"{hostedSurveyResponse.FtpConnectionInfo.WebRootUrl}{remotePath}/login.html";
			else
				initialLink = $@"{hostedSurveyResponse.FtpConnectionInfo.WebRootUrl}{remotePath}";

			
			// Uses the project's respondent identifier and link variable names, so changing either
			// list changes this link.
			string previewLink = SurveyAccessManager.CreatePreviewLink(@$"{hostedSurveyResponse.FtpConnectionInfo.WebRootUrl}{remotePath}",
				_lighthouseProject.GetProjectLabel(),
				_lighthouseProject.ProjectId,
				_lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Select(x => x.Name),
				_lighthouseProject.SurveyAccessManager.LinkVariables.Select(x => x.Name),
				true,
				true,
				false);
			
			// The admin page under the same folder.
			string credsLink = @$"{hostedSurveyResponse.FtpConnectionInfo.WebRootUrl}{remotePath}/admin.html";

			// This link is built without respondent identifiers or link variables and with all
			// three flags off, unlike the preview link above.
			string previewRespondentsDataLink = SurveyAccessManager.CreatePreviewLink(@$"{hostedSurveyResponse.FtpConnectionInfo.WebRootUrl}{remotePath}",
			                                                                          _lighthouseProject.GetProjectLabel(),
			                                                                          null,
			                                                                          null,
			                                                                          null,
			                                                                          false,
			                                                                          false,
			                                                                          false);

			// The view receives three links; the respondents-data preview link is only returned to
			// the caller.
			_sawtoothHostingSurveyLinksView.Initialize(_lighthouseProject, initialLink, previewLink, credsLink);

			return (initialLink, previewLink, credsLink, previewRespondentsDataLink);
		}
		
		return (null, null, null, null);
	}

	/// <summary>
	/// Writes a temporary page that posts the encrypted credentials to strLink and submits itself
	/// on load. The browser then opens the account page already signed in. loginoverride=1 is sent
	/// with every such post.
	/// </summary>
	private void SawtoothHostingAutoRedirectHtml(string strLink)
	{
		// A fresh temp folder per call keeps one page from overwriting another that a browser may
		// still be reading.
		DirectoryInfo directory = new DirectoryInfo(PathHelpers.GetUniqueTempFolder());
		// The file name is the same on every call, and the unique folder keeps the pages apart.
		string file = Path.Combine(directory.FullName, "autoadmin.html");

		// Created here when the helper has not already created the folder.
		if (!directory.Exists)
			directory.Create();

		// The file is removed before writing so the writer starts from an empty file.
		if (File.Exists(file))
			File.Delete(file);

		using (StreamWriter w = new StreamWriter(file))
		{
			w.WriteLine(@"<!DOCTYPE html>");
			w.WriteLine(@"<html>");
			w.WriteLine(@"<head>");
			w.WriteLine();
			// Header comment with the application version, formatted with '_' separators, and the
			// current year.
			w.WriteLine(@"<!-- Brightfield Research Web Interviewing System - Lighthouse Studio " +
				LighthouseApplicationSingleton.Instance.Version.FormatAsString('_', true, false, false) + " -->");
			w.WriteLine(@"<!-- Copyright Brightfield Research, Inc. 1998-" + DateTime.Now.ToString("yyyy") + " - " + _sawtoothSoftwareLink + " - USA - (555) 010-0100 -->");
			w.WriteLine();
			w.WriteLine(@"</head>");
			w.WriteLine(@"<body>");
			w.WriteLine();
			// The target address is written into the action attribute as given, without encoding.
			w.Write(@"<form name=""mainform"" method=""post"" action=""" + strLink + @""">");
			w.WriteLine();
			// The credentials are encrypted here without trimming, unlike the values sent by the
			// project query.
			w.WriteLine(@"<input type=""hidden"" name=""email"" value=""" + _sawtoothHostingCredentialsEmailTextBox.Text.EncryptHostingCredential() + @""">");
			w.WriteLine(@"<input type=""hidden"" name=""password"" value=""" + _sawtoothHostingCredentialsPasswordTextBox.Text.EncryptHostingCredential() + @""">");
			w.WriteLine(@"<input type=""hidden"" name=""loginoverride"" value=""1"">");
			w.WriteLine();
			w.WriteLine(@"<script type=""text/javascript"">");
			w.WriteLine(@"<!--");
			w.WriteLine();
			// The inline script submits the form on load, so the user never sees this page.
			w.WriteLine(@"document.mainform.submit();");
			w.WriteLine();
			w.WriteLine(@"//-->");
			w.WriteLine("</script>");
			w.WriteLine(@"</form>");
			w.WriteLine(@"</body>");
			w.WriteLine(@"</html>");
		}

		// Opens the local file, and the browser then posts the form to the target.
		file.OpenUrl();
	}

	/// <summary>
	/// Returns true when both fields are filled or both are blank, and false only for the
	/// half-filled case.
	/// </summary>
	private bool VerifySawtoothHostingCredentialsMultiPanelPage()
	{
		bool hasEmail = !string.IsNullOrWhiteSpace(_sawtoothHostingCredentialsEmailTextBox.Text);
		bool hasPassword = !string.IsNullOrWhiteSpace(_sawtoothHostingCredentialsPasswordTextBox.Text);

		// XOR catches the half-filled case only. Both empty is accepted here so the page can be
		// left blank. Focus goes to the empty field.
		if (hasEmail ^ hasPassword)
		{
			LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter both your Brightfield Research Hosting Account email and password.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
			
			// With email blank it focuses the email box, otherwise the password box, which must be
			// the blank one.
			if (!hasEmail)
				_sawtoothHostingCredentialsEmailTextBox.Focus();
			else
				_sawtoothHostingCredentialsPasswordTextBox.Focus();
				
			return false;
		}

		return true;
	}

	/// <summary>
	/// The base call runs on both paths, after the component container has been disposed when
	/// disposing is true.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
			components.Dispose();

		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the credentials page as a 4-column, 5-row grid whose fields sit in two fixed
	/// 125-pixel columns between percent columns, and the projects page as a 6-column, 7-row grid.
	/// It also wires every event handler used above.
	/// </summary>
	private void InitializeComponent()
	{
		_sawtoothHostingMultiPanel = new MultiPanel();
		_sawtoothHostingCredentialsMultiPanelPage = new MultiPanelPage();
		_sawtoothHostingCredentialsTableLayoutPanel = new TableLayoutPanel();
		_sawtoothHostingCredentialsTitleLabel = new Label();
		_sawtoothHostingCredentialsAboutHostingLinkLabel = new LinkLabel();
		_sawtoothHostingCredentialsNewAccountLinkLabel = new LinkLabel();
		_sawtoothHostingCredentialsSaveButton = new Button();
		_sawtoothHostingCredentialsEmailLabel = new Label();
		_sawtoothHostingCredentialsPasswordTextBox = new TextBox();
		_sawtoothHostingCredentialsPasswordLabel = new Label();
		_sawtoothHostingCredentialsEmailTextBox = new TextBox();
		_sawtoothHostingProjectsMultiPanelPage = new MultiPanelPage();
		_sawtoothHostingAccountsTableLayoutPanel = new TableLayoutPanel();
		_sawtoothHostingProjectsTitleLabel = new Label();
		_uploadToSawtoothHostingButton = new Button();
		_deleteFromSawtoothHostingButton = new Button();
		_sawtoothHostingSurveyLinksView = new SurveyLinksView();
		_sawtoothHostingCurrentAccountLabel = new Label();
		_sawtoothHostingMyAccountLinkLabel = new LinkLabel();
		_sawtoothHostingSwitchUserLinkLabel = new LinkLabel();
		_sawtoothHostingProjectRemotePathLabel = new Label();
		_sawtoothHostingSelectedProjectLabel = new Label();
		_sawtoothHostingProjectRemotePathTextBox = new TextBox();
		_sawtoothHostingNewProjectLinkLabel = new LinkLabel();
		_sawtoothHostingProjectsComboBox = new ComboBox();
		_sawtoothHostingMultiPanel.SuspendLayout();
		_sawtoothHostingCredentialsMultiPanelPage.SuspendLayout();
		_sawtoothHostingCredentialsTableLayoutPanel.SuspendLayout();
		_sawtoothHostingProjectsMultiPanelPage.SuspendLayout();
		_sawtoothHostingAccountsTableLayoutPanel.SuspendLayout();
		SuspendLayout();

		_sawtoothHostingMultiPanel.Controls.Add(_sawtoothHostingCredentialsMultiPanelPage);
		_sawtoothHostingMultiPanel.Controls.Add(_sawtoothHostingProjectsMultiPanelPage);
		_sawtoothHostingMultiPanel.Dock = DockStyle.Fill;
		_sawtoothHostingMultiPanel.Location = new System.Drawing.Point(0, 0);
		_sawtoothHostingMultiPanel.Name = "_sawtoothHostingMultiPanel";
		_sawtoothHostingMultiPanel.SelectedPage = _sawtoothHostingCredentialsMultiPanelPage;
		_sawtoothHostingMultiPanel.Size = new System.Drawing.Size(700, 600);
		_sawtoothHostingMultiPanel.TabIndex = 1;

		_sawtoothHostingCredentialsMultiPanelPage.Controls.Add(_sawtoothHostingCredentialsTableLayoutPanel);
		_sawtoothHostingCredentialsMultiPanelPage.Dock = DockStyle.Fill;
		_sawtoothHostingCredentialsMultiPanelPage.Location = new System.Drawing.Point(0, 0);
		_sawtoothHostingCredentialsMultiPanelPage.Name = "_sawtoothHostingCredentialsMultiPanelPage";
		_sawtoothHostingCredentialsMultiPanelPage.Size = new System.Drawing.Size(700, 600);
		_sawtoothHostingCredentialsMultiPanelPage.TabIndex = 0;
		_sawtoothHostingCredentialsMultiPanelPage.Text = "";

		_sawtoothHostingCredentialsTableLayoutPanel.ColumnCount = 4;
		_sawtoothHostingCredentialsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
		_sawtoothHostingCredentialsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
		_sawtoothHostingCredentialsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
		_sawtoothHostingCredentialsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
		_sawtoothHostingCredentialsTableLayoutPanel.Controls.Add(_sawtoothHostingCredentialsTitleLabel, 1, 0);
		_sawtoothHostingCredentialsTableLayoutPanel.Controls.Add(_sawtoothHostingCredentialsAboutHostingLinkLabel, 2, 4);
		_sawtoothHostingCredentialsTableLayoutPanel.Controls.Add(_sawtoothHostingCredentialsNewAccountLinkLabel, 1, 4);
		_sawtoothHostingCredentialsTableLayoutPanel.Controls.Add(_sawtoothHostingCredentialsSaveButton, 1, 3);
		_sawtoothHostingCredentialsTableLayoutPanel.Controls.Add(_sawtoothHostingCredentialsEmailLabel, 0, 1);
		_sawtoothHostingCredentialsTableLayoutPanel.Controls.Add(_sawtoothHostingCredentialsPasswordTextBox, 1, 2);
		_sawtoothHostingCredentialsTableLayoutPanel.Controls.Add(_sawtoothHostingCredentialsPasswordLabel, 0, 2);
		_sawtoothHostingCredentialsTableLayoutPanel.Controls.Add(_sawtoothHostingCredentialsEmailTextBox, 1, 1);
		_sawtoothHostingCredentialsTableLayoutPanel.Dock = DockStyle.Fill;
		_sawtoothHostingCredentialsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
		_sawtoothHostingCredentialsTableLayoutPanel.Name = "_sawtoothHostingCredentialsTableLayoutPanel";
		_sawtoothHostingCredentialsTableLayoutPanel.RowCount = 5;
		_sawtoothHostingCredentialsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 100F));
		_sawtoothHostingCredentialsTableLayoutPanel.RowStyles.Add(new RowStyle());
		_sawtoothHostingCredentialsTableLayoutPanel.RowStyles.Add(new RowStyle());
		_sawtoothHostingCredentialsTableLayoutPanel.RowStyles.Add(new RowStyle());
		_sawtoothHostingCredentialsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
		_sawtoothHostingCredentialsTableLayoutPanel.Size = new System.Drawing.Size(700, 600);
		_sawtoothHostingCredentialsTableLayoutPanel.TabIndex = 0;

		_sawtoothHostingCredentialsTitleLabel.AutoSize = true;
		_sawtoothHostingCredentialsTableLayoutPanel.SetColumnSpan(_sawtoothHostingCredentialsTitleLabel, 2);
		_sawtoothHostingCredentialsTitleLabel.Dock = DockStyle.Fill;
		_sawtoothHostingCredentialsTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		_sawtoothHostingCredentialsTitleLabel.Location = new System.Drawing.Point(228, 0);
		_sawtoothHostingCredentialsTitleLabel.Name = "_sawtoothHostingCredentialsTitleLabel";
		_sawtoothHostingCredentialsTitleLabel.Size = new System.Drawing.Size(244, 100);
		_sawtoothHostingCredentialsTitleLabel.TabIndex = 0;
		_sawtoothHostingCredentialsTitleLabel.Text = "Brightfield Research Hosting";
		_sawtoothHostingCredentialsTitleLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;

		_sawtoothHostingCredentialsAboutHostingLinkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		_sawtoothHostingCredentialsAboutHostingLinkLabel.AutoSize = true;
		_sawtoothHostingCredentialsAboutHostingLinkLabel.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
		_sawtoothHostingCredentialsAboutHostingLinkLabel.Location = new System.Drawing.Point(398, 221);
		_sawtoothHostingCredentialsAboutHostingLinkLabel.Margin = new Padding(3, 10, 3, 0);
		_sawtoothHostingCredentialsAboutHostingLinkLabel.Name = "_sawtoothHostingCredentialsAboutHostingLinkLabel";
		_sawtoothHostingCredentialsAboutHostingLinkLabel.Size = new System.Drawing.Size(74, 13);
		_sawtoothHostingCredentialsAboutHostingLinkLabel.TabIndex = 7;
		_sawtoothHostingCredentialsAboutHostingLinkLabel.TabStop = true;
		_sawtoothHostingCredentialsAboutHostingLinkLabel.Text = "About Hosting";
		_sawtoothHostingCredentialsAboutHostingLinkLabel.LinkClicked += SawtoothHostingCredentialsAboutHostingLinkLabel_LinkClicked;

		_sawtoothHostingCredentialsNewAccountLinkLabel.AutoSize = true;
		_sawtoothHostingCredentialsNewAccountLinkLabel.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
		_sawtoothHostingCredentialsNewAccountLinkLabel.Location = new System.Drawing.Point(228, 221);
		_sawtoothHostingCredentialsNewAccountLinkLabel.Margin = new Padding(3, 10, 3, 0);
		_sawtoothHostingCredentialsNewAccountLinkLabel.Name = "_sawtoothHostingCredentialsNewAccountLinkLabel";
		_sawtoothHostingCredentialsNewAccountLinkLabel.Size = new System.Drawing.Size(106, 13);
		_sawtoothHostingCredentialsNewAccountLinkLabel.TabIndex = 6;
		_sawtoothHostingCredentialsNewAccountLinkLabel.TabStop = true;
		_sawtoothHostingCredentialsNewAccountLinkLabel.Text = "Create New Account";
		_sawtoothHostingCredentialsNewAccountLinkLabel.LinkClicked += SawtoothHostingCredentialsNewAccountLinkLabel_LinkClicked;

		_sawtoothHostingCredentialsTableLayoutPanel.SetColumnSpan(_sawtoothHostingCredentialsSaveButton, 2);
		_sawtoothHostingCredentialsSaveButton.Dock = DockStyle.Top;
		_sawtoothHostingCredentialsSaveButton.Location = new System.Drawing.Point(228, 183);
		_sawtoothHostingCredentialsSaveButton.Name = "_sawtoothHostingCredentialsSaveButton";
		_sawtoothHostingCredentialsSaveButton.Size = new System.Drawing.Size(244, 25);
		_sawtoothHostingCredentialsSaveButton.TabIndex = 5;
		_sawtoothHostingCredentialsSaveButton.Text = "Save";
		_sawtoothHostingCredentialsSaveButton.UseVisualStyleBackColor = true;
		_sawtoothHostingCredentialsSaveButton.Click += SawtoothHostingCredentialsSaveButton_Click;

		_sawtoothHostingCredentialsEmailLabel.Dock = DockStyle.Fill;
		_sawtoothHostingCredentialsEmailLabel.Location = new System.Drawing.Point(3, 100);
		_sawtoothHostingCredentialsEmailLabel.Name = "_sawtoothHostingCredentialsEmailLabel";
		_sawtoothHostingCredentialsEmailLabel.Size = new System.Drawing.Size(219, 40);
		_sawtoothHostingCredentialsEmailLabel.TabIndex = 1;
		_sawtoothHostingCredentialsEmailLabel.Text = "Email";
		_sawtoothHostingCredentialsEmailLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

		_sawtoothHostingCredentialsTableLayoutPanel.SetColumnSpan(_sawtoothHostingCredentialsPasswordTextBox, 2);
		_sawtoothHostingCredentialsPasswordTextBox.Dock = DockStyle.Fill;
		_sawtoothHostingCredentialsPasswordTextBox.Location = new System.Drawing.Point(228, 150);
		_sawtoothHostingCredentialsPasswordTextBox.Margin = new Padding(3, 10, 3, 10);
		_sawtoothHostingCredentialsPasswordTextBox.Name = "_sawtoothHostingCredentialsPasswordTextBox";
		_sawtoothHostingCredentialsPasswordTextBox.Size = new System.Drawing.Size(244, 20);
		_sawtoothHostingCredentialsPasswordTextBox.TabIndex = 4;
		_sawtoothHostingCredentialsPasswordTextBox.UseSystemPasswordChar = true;

		_sawtoothHostingCredentialsPasswordLabel.Dock = DockStyle.Fill;
		_sawtoothHostingCredentialsPasswordLabel.Location = new System.Drawing.Point(3, 140);
		_sawtoothHostingCredentialsPasswordLabel.Name = "_sawtoothHostingCredentialsPasswordLabel";
		_sawtoothHostingCredentialsPasswordLabel.Size = new System.Drawing.Size(219, 40);
		_sawtoothHostingCredentialsPasswordLabel.TabIndex = 3;
		_sawtoothHostingCredentialsPasswordLabel.Text = "Password";
		_sawtoothHostingCredentialsPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

		_sawtoothHostingCredentialsTableLayoutPanel.SetColumnSpan(_sawtoothHostingCredentialsEmailTextBox, 2);
		_sawtoothHostingCredentialsEmailTextBox.Dock = DockStyle.Fill;
		_sawtoothHostingCredentialsEmailTextBox.Location = new System.Drawing.Point(228, 110);
		_sawtoothHostingCredentialsEmailTextBox.Margin = new Padding(3, 10, 3, 10);
		_sawtoothHostingCredentialsEmailTextBox.Name = "_sawtoothHostingCredentialsEmailTextBox";
		_sawtoothHostingCredentialsEmailTextBox.Size = new System.Drawing.Size(244, 20);
		_sawtoothHostingCredentialsEmailTextBox.TabIndex = 2;

		_sawtoothHostingProjectsMultiPanelPage.Controls.Add(_sawtoothHostingAccountsTableLayoutPanel);
		_sawtoothHostingProjectsMultiPanelPage.Dock = DockStyle.Fill;
		_sawtoothHostingProjectsMultiPanelPage.Location = new System.Drawing.Point(0, 0);
		_sawtoothHostingProjectsMultiPanelPage.Name = "_sawtoothHostingProjectsMultiPanelPage";
		_sawtoothHostingProjectsMultiPanelPage.Size = new System.Drawing.Size(658, 506);
		_sawtoothHostingProjectsMultiPanelPage.TabIndex = 1;
		_sawtoothHostingProjectsMultiPanelPage.Text = "";

		_sawtoothHostingAccountsTableLayoutPanel.ColumnCount = 6;
		_sawtoothHostingAccountsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
		_sawtoothHostingAccountsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
		_sawtoothHostingAccountsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
		_sawtoothHostingAccountsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 125F));
		_sawtoothHostingAccountsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
		_sawtoothHostingAccountsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
		_sawtoothHostingAccountsTableLayoutPanel.Controls.Add(_sawtoothHostingProjectsTitleLabel, 2, 0);
		_sawtoothHostingAccountsTableLayoutPanel.Controls.Add(_uploadToSawtoothHostingButton, 4, 6);
		_sawtoothHostingAccountsTableLayoutPanel.Controls.Add(_deleteFromSawtoothHostingButton, 0, 6);
		_sawtoothHostingAccountsTableLayoutPanel.Controls.Add(_sawtoothHostingSurveyLinksView, 1, 5);
		_sawtoothHostingAccountsTableLayoutPanel.Controls.Add(_sawtoothHostingCurrentAccountLabel, 2, 1);
		_sawtoothHostingAccountsTableLayoutPanel.Controls.Add(_sawtoothHostingMyAccountLinkLabel, 2, 2);
		_sawtoothHostingAccountsTableLayoutPanel.Controls.Add(_sawtoothHostingSwitchUserLinkLabel, 3, 2);
		_sawtoothHostingAccountsTableLayoutPanel.Controls.Add(_sawtoothHostingProjectRemotePathLabel, 0, 4);
		_sawtoothHostingAccountsTableLayoutPanel.Controls.Add(_sawtoothHostingSelectedProjectLabel, 0, 3);
		_sawtoothHostingAccountsTableLayoutPanel.Controls.Add(_sawtoothHostingProjectRemotePathTextBox, 2, 4);
		_sawtoothHostingAccountsTableLayoutPanel.Controls.Add(_sawtoothHostingNewProjectLinkLabel, 4, 3);
		_sawtoothHostingAccountsTableLayoutPanel.Controls.Add(_sawtoothHostingProjectsComboBox, 2, 3);
		_sawtoothHostingAccountsTableLayoutPanel.Dock = DockStyle.Fill;
		_sawtoothHostingAccountsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
		_sawtoothHostingAccountsTableLayoutPanel.Name = "_sawtoothHostingAccountsTableLayoutPanel";
		_sawtoothHostingAccountsTableLayoutPanel.RowCount = 7;
		_sawtoothHostingAccountsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 100F));
		_sawtoothHostingAccountsTableLayoutPanel.RowStyles.Add(new RowStyle());
		_sawtoothHostingAccountsTableLayoutPanel.RowStyles.Add(new RowStyle());
		_sawtoothHostingAccountsTableLayoutPanel.RowStyles.Add(new RowStyle());
		_sawtoothHostingAccountsTableLayoutPanel.RowStyles.Add(new RowStyle());
		_sawtoothHostingAccountsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
		_sawtoothHostingAccountsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
		_sawtoothHostingAccountsTableLayoutPanel.Size = new System.Drawing.Size(658, 506);
		_sawtoothHostingAccountsTableLayoutPanel.TabIndex = 0;

		_sawtoothHostingProjectsTitleLabel.AutoSize = true;
		_sawtoothHostingAccountsTableLayoutPanel.SetColumnSpan(_sawtoothHostingProjectsTitleLabel, 2);
		_sawtoothHostingProjectsTitleLabel.Dock = DockStyle.Fill;
		_sawtoothHostingProjectsTitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		_sawtoothHostingProjectsTitleLabel.Location = new System.Drawing.Point(207, 0);
		_sawtoothHostingProjectsTitleLabel.Name = "_sawtoothHostingProjectsTitleLabel";
		_sawtoothHostingProjectsTitleLabel.Size = new System.Drawing.Size(244, 100);
		_sawtoothHostingProjectsTitleLabel.TabIndex = 0;
		_sawtoothHostingProjectsTitleLabel.Text = "Brightfield Research Hosting";
		_sawtoothHostingProjectsTitleLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;

		_uploadToSawtoothHostingButton.AutoSize = true;
		_sawtoothHostingAccountsTableLayoutPanel.SetColumnSpan(_uploadToSawtoothHostingButton, 2);
		_uploadToSawtoothHostingButton.Dock = DockStyle.Fill;
		_uploadToSawtoothHostingButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		_uploadToSawtoothHostingButton.Location = new System.Drawing.Point(457, 479);
		_uploadToSawtoothHostingButton.Name = "_uploadToSawtoothHostingButton";
		_uploadToSawtoothHostingButton.Size = new System.Drawing.Size(198, 24);
		_uploadToSawtoothHostingButton.TabIndex = 11;
		_uploadToSawtoothHostingButton.Text = "Upload Survey to Server...";
		_uploadToSawtoothHostingButton.UseVisualStyleBackColor = true;
		_uploadToSawtoothHostingButton.Click += UploadToSawtoothHostingButton_Click;

		_deleteFromSawtoothHostingButton.AutoSize = true;
		_sawtoothHostingAccountsTableLayoutPanel.SetColumnSpan(_deleteFromSawtoothHostingButton, 2);
		_deleteFromSawtoothHostingButton.Dock = DockStyle.Fill;
		_deleteFromSawtoothHostingButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		_deleteFromSawtoothHostingButton.Location = new System.Drawing.Point(3, 479);
		_deleteFromSawtoothHostingButton.Name = "_deleteFromSawtoothHostingButton";
		_deleteFromSawtoothHostingButton.Size = new System.Drawing.Size(198, 24);
		_deleteFromSawtoothHostingButton.TabIndex = 10;
		_deleteFromSawtoothHostingButton.Text = "Delete Survey from Server...";
		_deleteFromSawtoothHostingButton.UseVisualStyleBackColor = true;
		_deleteFromSawtoothHostingButton.Click += DeleteFromSawtoothHostingButton_Click;

		_sawtoothHostingAccountsTableLayoutPanel.SetColumnSpan(_sawtoothHostingSurveyLinksView, 4);
		_sawtoothHostingSurveyLinksView.Dock = DockStyle.Fill;
		_sawtoothHostingSurveyLinksView.Location = new System.Drawing.Point(157, 223);
		_sawtoothHostingSurveyLinksView.Margin = new Padding(3, 10, 3, 3);
		_sawtoothHostingSurveyLinksView.Name = "_sawtoothHostingSurveyLinksView";
		_sawtoothHostingSurveyLinksView.Size = new System.Drawing.Size(344, 250);
		_sawtoothHostingSurveyLinksView.TabIndex = 9;

		_sawtoothHostingCurrentAccountLabel.AutoSize = true;
		_sawtoothHostingAccountsTableLayoutPanel.SetColumnSpan(_sawtoothHostingCurrentAccountLabel, 2);
		_sawtoothHostingCurrentAccountLabel.Dock = DockStyle.Fill;
		_sawtoothHostingCurrentAccountLabel.Location = new System.Drawing.Point(207, 110);
		_sawtoothHostingCurrentAccountLabel.Margin = new Padding(3, 10, 3, 0);
		_sawtoothHostingCurrentAccountLabel.Name = "_sawtoothHostingCurrentAccountLabel";
		_sawtoothHostingCurrentAccountLabel.Size = new System.Drawing.Size(244, 13);
		_sawtoothHostingCurrentAccountLabel.TabIndex = 1;
		_sawtoothHostingCurrentAccountLabel.Text = "Account:";

		_sawtoothHostingMyAccountLinkLabel.AutoSize = true;
		_sawtoothHostingMyAccountLinkLabel.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
		_sawtoothHostingMyAccountLinkLabel.Location = new System.Drawing.Point(207, 133);
		_sawtoothHostingMyAccountLinkLabel.Margin = new Padding(3, 10, 3, 0);
		_sawtoothHostingMyAccountLinkLabel.Name = "_sawtoothHostingMyAccountLinkLabel";
		_sawtoothHostingMyAccountLinkLabel.Size = new System.Drawing.Size(64, 13);
		_sawtoothHostingMyAccountLinkLabel.TabIndex = 2;
		_sawtoothHostingMyAccountLinkLabel.TabStop = true;
		_sawtoothHostingMyAccountLinkLabel.Text = "My Account";
		_sawtoothHostingMyAccountLinkLabel.LinkClicked += SawtoothHostingMyAccountLinkLabel_LinkClicked;

		_sawtoothHostingSwitchUserLinkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		_sawtoothHostingSwitchUserLinkLabel.AutoSize = true;
		_sawtoothHostingSwitchUserLinkLabel.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
		_sawtoothHostingSwitchUserLinkLabel.Location = new System.Drawing.Point(387, 133);
		_sawtoothHostingSwitchUserLinkLabel.Margin = new Padding(3, 10, 3, 0);
		_sawtoothHostingSwitchUserLinkLabel.Name = "_sawtoothHostingSwitchUserLinkLabel";
		_sawtoothHostingSwitchUserLinkLabel.Size = new System.Drawing.Size(64, 13);
		_sawtoothHostingSwitchUserLinkLabel.TabIndex = 3;
		_sawtoothHostingSwitchUserLinkLabel.TabStop = true;
		_sawtoothHostingSwitchUserLinkLabel.Text = "Switch User";
		_sawtoothHostingSwitchUserLinkLabel.LinkClicked += SawtoothHostingSwitchUserLinkLabel_LinkClicked;

		_sawtoothHostingAccountsTableLayoutPanel.SetColumnSpan(_sawtoothHostingProjectRemotePathLabel, 2);
		_sawtoothHostingProjectRemotePathLabel.Dock = DockStyle.Fill;
		_sawtoothHostingProjectRemotePathLabel.Location = new System.Drawing.Point(3, 190);
		_sawtoothHostingProjectRemotePathLabel.Margin = new Padding(3, 10, 3, 3);
		_sawtoothHostingProjectRemotePathLabel.Name = "_sawtoothHostingProjectRemotePathLabel";
		_sawtoothHostingProjectRemotePathLabel.Size = new System.Drawing.Size(198, 20);
		_sawtoothHostingProjectRemotePathLabel.TabIndex = 7;
		_sawtoothHostingProjectRemotePathLabel.Text = "Remote survey path (optional)";
		_sawtoothHostingProjectRemotePathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

		_sawtoothHostingAccountsTableLayoutPanel.SetColumnSpan(_sawtoothHostingSelectedProjectLabel, 2);
		_sawtoothHostingSelectedProjectLabel.Dock = DockStyle.Fill;
		_sawtoothHostingSelectedProjectLabel.Location = new System.Drawing.Point(3, 156);
		_sawtoothHostingSelectedProjectLabel.Margin = new Padding(3, 10, 3, 3);
		_sawtoothHostingSelectedProjectLabel.Name = "_sawtoothHostingSelectedProjectLabel";
		_sawtoothHostingSelectedProjectLabel.Size = new System.Drawing.Size(198, 21);
		_sawtoothHostingSelectedProjectLabel.TabIndex = 4;
		_sawtoothHostingSelectedProjectLabel.Text = "Hosting Project";
		_sawtoothHostingSelectedProjectLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

		_sawtoothHostingAccountsTableLayoutPanel.SetColumnSpan(_sawtoothHostingProjectRemotePathTextBox, 2);
		_sawtoothHostingProjectRemotePathTextBox.Dock = DockStyle.Fill;
		_sawtoothHostingProjectRemotePathTextBox.Location = new System.Drawing.Point(207, 190);
		_sawtoothHostingProjectRemotePathTextBox.Margin = new Padding(3, 10, 3, 3);
		_sawtoothHostingProjectRemotePathTextBox.Name = "_sawtoothHostingProjectRemotePathTextBox";
		_sawtoothHostingProjectRemotePathTextBox.Size = new System.Drawing.Size(244, 20);
		_sawtoothHostingProjectRemotePathTextBox.TabIndex = 8;
		_sawtoothHostingProjectRemotePathTextBox.LostFocus += SawtoothHostingProjectRemotePathTextBox_LostFocus;

		_sawtoothHostingNewProjectLinkLabel.AutoSize = true;
		_sawtoothHostingAccountsTableLayoutPanel.SetColumnSpan(_sawtoothHostingNewProjectLinkLabel, 2);
		_sawtoothHostingNewProjectLinkLabel.Dock = DockStyle.Fill;
		_sawtoothHostingNewProjectLinkLabel.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
		_sawtoothHostingNewProjectLinkLabel.Location = new System.Drawing.Point(457, 156);
		_sawtoothHostingNewProjectLinkLabel.Margin = new Padding(3, 10, 3, 3);
		_sawtoothHostingNewProjectLinkLabel.Name = "_sawtoothHostingNewProjectLinkLabel";
		_sawtoothHostingNewProjectLinkLabel.Size = new System.Drawing.Size(198, 21);
		_sawtoothHostingNewProjectLinkLabel.TabIndex = 6;
		_sawtoothHostingNewProjectLinkLabel.TabStop = true;
		_sawtoothHostingNewProjectLinkLabel.Text = "New Project";
		_sawtoothHostingNewProjectLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		_sawtoothHostingNewProjectLinkLabel.LinkClicked += SawtoothHostingNewProjectLinkLabel_LinkClicked;

		_sawtoothHostingAccountsTableLayoutPanel.SetColumnSpan(_sawtoothHostingProjectsComboBox, 2);
		_sawtoothHostingProjectsComboBox.Dock = DockStyle.Fill;
		_sawtoothHostingProjectsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		_sawtoothHostingProjectsComboBox.FormattingEnabled = true;
		_sawtoothHostingProjectsComboBox.Location = new System.Drawing.Point(207, 156);
		_sawtoothHostingProjectsComboBox.Margin = new Padding(3, 10, 3, 3);
		_sawtoothHostingProjectsComboBox.Name = "_sawtoothHostingProjectsComboBox";
		_sawtoothHostingProjectsComboBox.Size = new System.Drawing.Size(244, 21);
		_sawtoothHostingProjectsComboBox.TabIndex = 5;
		_sawtoothHostingProjectsComboBox.SelectedIndexChanged += SawtoothHostingProjectsComboBox_SelectedIndexChanged;
		_sawtoothHostingProjectsComboBox.Click += SawtoothHostingProjectsComboBox_Click;

		AutoScaleMode = AutoScaleMode.Inherit;
		Controls.Add(_sawtoothHostingMultiPanel);
		Name = "SawtoothHostingUserControl";
		Size = new System.Drawing.Size(700, 600);
		_sawtoothHostingMultiPanel.ResumeLayout(false);
		_sawtoothHostingCredentialsMultiPanelPage.ResumeLayout(false);
		_sawtoothHostingCredentialsTableLayoutPanel.ResumeLayout(false);
		_sawtoothHostingCredentialsTableLayoutPanel.PerformLayout();
		_sawtoothHostingProjectsMultiPanelPage.ResumeLayout(false);
		_sawtoothHostingAccountsTableLayoutPanel.ResumeLayout(false);
		_sawtoothHostingAccountsTableLayoutPanel.PerformLayout();
		ResumeLayout(false);
	}
}
