/*
 * Shows a dialog describing an available update, built from a version check response, and lets the
 * user open the download or history page and pick the update check option. Initialize must run
 * before the form is shown, since it sets the option, both links and the text body. Yes launches
 * the download link and closes, No just closes; the caller then reads the chosen option back
 * through UpdateOption.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Web.VersionChecker.DesktopClient.Abstractions;

namespace BRASATEC.Desktop.WinForms.Application
{
    public partial class VersionUpdateForm : Form
    {
        public VersionUpdateForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows or hides the bottom table row (index 6), which holds the option view: true makes
        /// the row auto-size, false pins it to an absolute height of zero. The getter reports true
        /// only while that row is auto-sized.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowStartupOption
        {
            get => table.RowStyles[6].SizeType == SizeType.AutoSize;
            set
            {
                if (value)
                    table.RowStyles[6].SizeType = SizeType.AutoSize;
                else
                {
                    table.RowStyles[6].SizeType = SizeType.Absolute;
                    table.RowStyles[6].Height = 0f;
                }
            }
        }

        public VersionCheckOptions UpdateOption
        {
            get => viewUpdateOption.Option;
            set => viewUpdateOption.Option = value;
        }

        /// <summary>
        /// Stays empty when the response has no history link, so a link click then does nothing.
        /// </summary>
        private string _historyLink = string.Empty;

        /// <summary>
        /// Default download address, replaced by the response's DownloadLink when that is
        /// non-empty.
        /// </summary>
        private string _downloadLink = "http://www.brightfieldlabs.example/downloads";

        /// <summary>
        /// With onlyshowhighestversion true, or when Latest and Update share a version, only the
        /// latest version is described. Otherwise the update comes first and the latest is appended
        /// after two blank lines only when option is Latest; for example Latest 3.0, Update 2.5,
        /// flag false and option Update describes 2.5 alone. Each block uses the version's
        /// description when present, or points to the version history. A missing HistoryLink hides
        /// both history controls.
        /// </summary>
        public void Initialize(VersionCheckResponse info, VersionCheckOptions option, bool onlyshowhighestversion)
        {
            UpdateOption = option;

            if (!string.IsNullOrEmpty(info.HistoryLink))
            {
                _historyLink = info.HistoryLink;
                lnkHistory.Text = info.HistoryLink;
            }
            else
            {
                lblHistory.Visible = false;
                lnkHistory.Visible = false;
            }

            if (!string.IsNullOrEmpty(info.DownloadLink))
                _downloadLink = info.DownloadLink;

            var sb = new StringBuilder();
            if (onlyshowhighestversion || info.Latest.Version == info.Update.Version)
            {
                sb.AppendFormat("The latest version is {0}.", info.Latest.Version);
                if (!string.IsNullOrEmpty(info.Latest.Description))
                {
                    sb.AppendLine("  More information:");
                    sb.AppendLine();
                    sb.AppendLine(info.Latest.Description);
                }
                else
                {
                    sb.AppendLine("  Please see the version history for more information about the changes in this version.");
                }
            }
            else
            {
                sb.AppendFormat("The most recent update is version {0}.", info.Update.Version);
                if (!string.IsNullOrEmpty(info.Update.Description))
                {
                    sb.AppendLine("  More information:");
                    sb.AppendLine();
                    sb.AppendLine(info.Update.Description);
                }
                else
                {
                    sb.AppendLine("  Please see the version history for more information about the changes in this version.");
                }

                if (option == VersionCheckOptions.Latest)
                {
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendFormat("The latest version is {0}.", info.Latest.Version);
                    if (!string.IsNullOrEmpty(info.Latest.Description))
                    {
                        sb.AppendLine("  More information:");
                        sb.AppendLine();
                        sb.AppendLine(info.Latest.Description);
                    }
                    else
                    {
                        sb.AppendLine("  Please see the version history for more information about the changes in this version.");
                    }
                }
            }

            txtUpdateInfo.Text = sb.ToString();
            // Puts the caret at the start of the text with nothing selected.
            txtUpdateInfo.SelectionStart = 0;
            txtUpdateInfo.SelectionLength = 0;
        }

        private void VersionUpdateForm_Load(object sender, EventArgs e)
        {
            // Focus goes to Yes, which is also the AcceptButton, so pressing Enter accepts.
            btOK.Focus();
        }

        private void lnkHistory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!String.IsNullOrEmpty(_historyLink))
            {
                Process.Start(_historyLink);
            }
        }

        /// <summary>
        /// Opens the download page through the shell when the link is non-empty, then closes the
        /// dialog.
        /// </summary>
        private void btOK_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(_downloadLink))
            {
                Process.Start(_downloadLink);
            }
            Close();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
