/*
 * Shows what the version server reported about an update. Initialize sets the combo box from the
 * current start-up check option and shows the history link only when the response has one. It also
 * keeps the download link and writes one or two version paragraphs into the read-only text box.
 * Download opens the download link, if there is one, through the shell and then closes the form;
 * Close only closes it. UpdateOption casts the combo box's selected index straight to
 * WebUpdateCheckOptions, so the order of the three item texts must match the enum's values.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using BRASATEC.Application;
using BRASATEC.Web.VersionChecker.DesktopClient.Abstractions;

namespace BRASATEC.Forms
{
    /// <summary>
    /// Tells of an available update, links to the version history, and lets the user change which
    /// updates the start-up check offers.
    /// </summary>
    public class VersionUpdateForm : Form
    {
        private TextBox txtUpdateInfo;
        private LinkLabel lnkHistory;
        private ComboBox cmbOption;
        private Button btOK;
        private Button btCancel;
        /// <summary>
        /// These start empty rather than null, so the click handlers' IsNullOrEmpty checks hold
        /// even before Initialize runs.
        /// </summary>
        private string _historyLink = string.Empty;
        private string _downloadLink = string.Empty;

        public VersionUpdateForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast checks no range: a value with no matching item makes the SelectedIndex setter
        /// throw.
        /// </summary>
        public WebUpdateCheckOptions UpdateOption
        {
            get { return (WebUpdateCheckOptions)cmbOption.SelectedIndex; }
            set { cmbOption.SelectedIndex = (int)value; }
        }

        public void Initialize(VersionCheckResponse info, WebUpdateCheckOptions option, bool onlyshowhighestversion)
        {
            UpdateOption = option;

            _historyLink = info.HistoryLink ?? string.Empty;
            lnkHistory.Text = _historyLink;
            lnkHistory.Visible = _historyLink.Length != 0;
            _downloadLink = info.DownloadLink ?? string.Empty;

            var sb = new StringBuilder();
            // One paragraph about Latest when only the highest version is wanted, when no Update
            // was reported, or when Update is the latest version. Otherwise the Update paragraph
            // is written, and with MustUpdateOnly the Latest one follows after a blank line.
            if (onlyshowhighestversion || info.Update == null || info.Latest.Version == info.Update.Version)
            {
                AppendVersion(sb, "The latest version is {0}.", info.Latest);
            }
            else
            {
                AppendVersion(sb, "The most recent update is version {0}.", info.Update);
                if (option == WebUpdateCheckOptions.MustUpdateOnly)
                {
                    sb.AppendLine();
                    AppendVersion(sb, "The latest version is {0}.", info.Latest);
                }
            }
            txtUpdateInfo.Text = sb.ToString();
        }

        private static void AppendVersion(StringBuilder sb, string strFormat, VersionInfoModel version)
        {
            // AppendFormat adds no line end, so the version and the next sentence share a line,
            // e.g. "The latest version is 2.1.  More information:".
            sb.AppendFormat(strFormat, version.Version);
            if (!string.IsNullOrEmpty(version.Description))
            {
                sb.AppendLine("  More information:");
                sb.AppendLine();
                sb.AppendLine(version.Description);
            }
            else
            {
                sb.AppendLine("  Please see the version history for more information about the changes in this version.");
            }
        }

        private void lnkHistory_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!String.IsNullOrEmpty(_historyLink))
            {
                Process.Start(_historyLink);
            }
        }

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

        private void InitializeComponent()
        {
            txtUpdateInfo = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
            lnkHistory = new LinkLabel { Dock = DockStyle.Top, AutoSize = true };
            lnkHistory.LinkClicked += lnkHistory_LinkClicked;
            cmbOption = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Bottom };
            cmbOption.Items.AddRange(new object[] { "Never check for updates", "Check for required updates only", "Check for required and suggested updates" });
            cmbOption.SelectedIndex = 0;
            btOK = new Button { Text = "Download", Dock = DockStyle.Right };
            btOK.Click += btOK_Click;
            btCancel = new Button { Text = "Close", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            btCancel.Click += btCancel_Click;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(btOK);
            buttons.Controls.Add(btCancel);
            Controls.Add(txtUpdateInfo);
            Controls.Add(lnkHistory);
            Controls.Add(cmbOption);
            Controls.Add(buttons);
            AcceptButton = btOK;
            CancelButton = btCancel;
            ClientSize = new System.Drawing.Size(460, 300);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Update Available";
        }
    }
}
