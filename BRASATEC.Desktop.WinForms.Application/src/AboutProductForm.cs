/*
 * Builds the About dialog in code: title, version and link labels stacked on the left, and one
 * Close button. That button serves as both the Enter and Esc button and returns DialogResult.OK. A
 * click on the link is forwarded through WebsiteLinkClicked, so the host decides what to open.
 * Setting Text also updates the title label, and Version reads and writes the version label with
 * its prefix.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Application
{
    /// <summary>
    /// The About dialog: product title, version, a website link and a Close button.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AboutProductForm : Form
    {
        private readonly Label _lblTitle;
        private readonly Label _lblVersion;
        private readonly LinkLabel _lnkWebsite;

        public AboutProductForm()
        {
            _lblTitle = new Label { AutoSize = true, Location = new Point(16, 16), Font = new Font(Font.FontFamily, 12F, FontStyle.Bold) };
            _lblVersion = new Label { AutoSize = true, Location = new Point(16, 48), Name = "lblVersion" };
            _lnkWebsite = new LinkLabel { AutoSize = true, Location = new Point(16, 76), Text = "Visit our website", Name = "lnkWebsite" };
            // The lambda passes the link label, not the form, as the sender.
            _lnkWebsite.LinkClicked += (s, e) => WebsiteLinkClicked?.Invoke(s, e);
            var btClose = new Button { Text = "Close", DialogResult = DialogResult.OK, Location = new Point(300, 110), Name = "btClose" };

            Controls.Add(_lblTitle);
            Controls.Add(_lblVersion);
            Controls.Add(_lnkWebsite);
            Controls.Add(btClose);
            AcceptButton = btClose;
            CancelButton = btClose;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(390, 146);
        }

        public event LinkLabelLinkClickedEventHandler WebsiteLinkClicked;

        /// <summary>
        /// The window title; the product name shown in the dialog follows it.
        /// </summary>
        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                // Text can be set before the constructor has created _lblTitle, so the label is
                // updated only once it exists.
                if (_lblTitle != null)
                    _lblTitle.Text = value;
            }
        }

        public string Version
        {
            // Strips the prefix that the setter adds: 2.1 is shown as "Version 2.1" and read back
            // as 2.1. Replace removes every occurrence of the prefix, including any inside the
            // value itself.
            get => _lblVersion.Text.Replace("Version ", string.Empty);
            set => _lblVersion.Text = "Version " + value;
        }
    }
}
