/*
 * Displays a respondent link, an optional respondent link with variables, and an admin module
 * link, each with a copy button. Initialize fills the link texts and hides the variables row when
 * its link is null or empty. A copy button puts its link text on the clipboard, turns green and
 * starts one shared timer, whose tick restores all three buttons' colors. Left clicks open the
 * first two links with OpenUrl and pass the admin link to the project.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	[ExcludeFromCodeCoverage]
	public partial class SurveyLinksView : UserControl
	{
		private readonly Color _buttonBackColor;

		public SurveyLinksView()
		{
			InitializeComponent();
			// Captured after InitializeComponent creates the button, so Timer_Tick has the
			// starting color to restore.
			_buttonBackColor = _accessLinkCopyButton.BackColor;
		}

		private ILighthouseProject? _lighthouseProject;

		public void Initialize(
			ILighthouseProject? lighthouseProject,
			string? accessLink,
			string? respondentVariableLink,
			string? adminLink)
		{
			_lighthouseProject = lighthouseProject;

			// Null and empty both count as absent, so the label, link and copy button of that row
			// are hidden together.
			var useRespondentVariableLink = !string.IsNullOrEmpty(respondentVariableLink);

			_respondentVarLinkLabel.Visible = useRespondentVariableLink;
			_respondentVariablesLinkCopyButton.Visible = useRespondentVariableLink;
			_respondentVariablesLink.Visible = useRespondentVariableLink;
			_respondentVariablesLink.Text = respondentVariableLink;
			_accessLink.Text = accessLink;
			_adminModuleLink.Text = adminLink;
		}

		private void AccessLinkCopyButton_Click(object? sender, EventArgs e)
		{
			Clipboard.SetDataObject(_accessLink.Text);
			_accessLinkCopyButton.BackColor = Color.ForestGreen;
			_timer.Start();
		}

		private void AccessLink_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_accessLink.Text.OpenUrl();
			}
		}

		private void RespondentVariablesLinkCopyButton_Click(object? sender, EventArgs e)
		{
			Clipboard.SetDataObject(_respondentVariablesLink.Text);
			_respondentVariablesLinkCopyButton.BackColor = Color.ForestGreen;
			_timer.Start();
		}

		private void RespondentVariablesLink_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_respondentVariablesLink.Text.OpenUrl();
			}
		}

		private void AdminModuleLinkCopyButton_Click(object? sender, EventArgs e)
		{
			Clipboard.SetDataObject(_adminModuleLink.Text);
			_adminModuleLinkCopyButton.BackColor = Color.ForestGreen;
			_timer.Start();
		}

		private void AdminModuleLink_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Relies on Initialize having been called with a non-null project before the admin
				// link is clicked.
				_lighthouseProject!.AutoOpenAdminModule(_adminModuleLink.Text);
			}
		}

		private void Timer_Tick(object? sender, EventArgs e)
		{
			_accessLinkCopyButton.BackColor = _buttonBackColor;
			_respondentVariablesLinkCopyButton.BackColor = _buttonBackColor;
			_adminModuleLinkCopyButton.BackColor = _buttonBackColor;
			_timer.Stop();
		}
	}
}
