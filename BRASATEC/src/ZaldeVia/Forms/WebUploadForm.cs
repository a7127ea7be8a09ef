/*
 * A modal dialog for putting the open study on a web server, either through a hosted-project
 * service or through self-hosted accounts that the user edits here, and for removing it from the
 * server again. Account rows in lvAccounts carry their RemoteAccount in Tag, and
 * m_oSelectedAccounts caches the rows whose fields fill the editor. Most actions first validate
 * and save that cached row, then read the list, and Save finally rebuilds
 * DataSettings.RemoteAccounts from it. Uploads and deletes check the settings, build upload
 * settings, run the WPF auto-upload window and then branch on its FtpErrorMessage. Hosting
 * credentials are stored in form settings and sent to the service only as the hex strings made by
 * EncryptHostingCredential.
 */
using Alphaleonis.Win32.Filesystem;
using HtmlAgilityPack;
using LighthouseStudio.Core.Properties;
using Microsoft.WindowsAPICodePack.Taskbar;
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Classes.AutoUpload;
using BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures;
using BRASATEC.ZaldeVia.Classes.AutoUpload.Extensions;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Dialogs;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.Windows;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Interop;
using ZalmeRex.Core;
using Shared.FormSettings;
using WPF.Core;
using DialogResult = System.Windows.Forms.DialogResult;
using HelpProvider = BRASATEC.Windows.Application.HelpProvider;
using Uri = System.Uri;
using WindowStartupLocation = System.Windows.WindowStartupLocation;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;

namespace BRASATEC.ZaldeVia.Forms
{
    /// <summary>
    /// With ManualUpload set, the hosting tab is removed and the dialog only prepares settings,
    /// closing with DialogResult.OK. Otherwise Upload and Delete act on the server directly.
    /// </summary>
    public class WebUploadForm : BRASATECMemoryForm
    {
        #region Fields

        /// <summary>
        /// This field is not readonly because UploadFiles and DeleteFiles replace it with the
        /// settings they are given.
        /// </summary>
        private IDataSettings _dataSettings;
        private readonly ILicenseManager _licenseManager;
        private readonly IDialogService _dialogService;
        private readonly IFormSettingsHelpers _formSettingsHelpers;

        /// <summary>
        /// These indexes follow the designer's tab order (hosting, self hosting, admin module) and
        /// are used by GetControls to pick the controls of the current tab.
        /// </summary>
        private const int SawtoothSoftwareHostingTab = 0;
        private const int SelfHostingTab = 1;
        private const int AdminModuleTab = 2;

        private const string SawtoothSoftwareLink = "hosting.northwindlabs.example";

        /// <summary>
        /// Suffixes for form-setting keys, each stored as Name + "." + suffix, for example
        /// "WebUploadForm.selectedtab".
        /// </summary>
        private const string SelectedTabKey = "selectedtab";
        private const string SelectedPanelKey = "selectedpanel";
        private const string HostingEmailKey = "hostingemail";
        private const string HostingPasswordKey = "hostingpass";

        /// <summary>
        /// Set while UpdateSelfHostingView fills the editor. txtAccountName_TextChanged then skips
        /// saving, so the boxes are not written back into the account while they are half loaded.
        /// </summary>
        private bool m_bChangingAccount;
        /// <summary>
        /// Bound to cboHostingProjects as its DataSource, so adding or clearing items here changes
        /// the combo directly. Each item shows Text, and its Value holds the hosting project's
        /// RemoteAccount, or null for the loading placeholder.
        /// </summary>
        private readonly BindingList<ComboBoxItem<RemoteAccount>> m_oHostingProjects;
        /// <summary>
        /// Holds the list rows whose values are currently in the editor. Validation and saving act
        /// on this cached set rather than on the live selection, which may already have moved to
        /// another row.
        /// </summary>
        private readonly List<ListViewItem> m_oSelectedAccounts;
        #endregion

        #region Constructor

        /// <summary>
        /// The combo binding is set up after InitializeComponent, because the controls it uses only
        /// exist from that point.
        /// </summary>
        public WebUploadForm(IDataSettings dataSettings, IFormSettingsHelpers formSettingsHelpers,
            ILicenseManager licenseManager, IDialogService dialogService)
        {
            _dataSettings = dataSettings;
            _licenseManager = licenseManager;
            _dialogService = dialogService;
            _formSettingsHelpers = formSettingsHelpers;
            InitializeComponent();
            m_oSelectedAccounts = new List<ListViewItem>();
            m_oHostingProjects = new BindingList<ComboBoxItem<RemoteAccount>>();
            cboHostingProjects.DataSource = m_oHostingProjects;
            cboHostingProjects.DisplayMember = "Text";
            cboHostingProjects.ValueMember = "Value";
        }

        #endregion

        #region State
        /// <summary>
        /// Restores the window position, tab, hosting panel and hosting credentials when form
        /// settings exist. A top or left equal to int.MinValue means nothing was stored, and that
        /// coordinate is left alone. Width and height are read but not applied.
        /// </summary>
        protected override void LoadWinProperties()
        {
            if (GlobalVariablesSingleton.FormSettings != null)
            {
                int top, left, width, height;
                GlobalVariablesSingleton.FormSettingsHelper.GetWindowSettings(MemoryFormName(), out top, out left, out width,
                    out height, false);

                if (top != int.MinValue)
                {
                    Top = top;
                }

                if (left != int.MinValue)
                {
                    Left = left;
                }

                // CenterToParent runs after the stored Top and Left are applied, so the final
                // position is the one this call gives.
                CenterToParent();
                // In manual mode the hosting tab is removed at load, so no hosting state is
                // restored.
                if (!ManualUpload)
                {
                    // The stored tab name is selected, and the hosting tab name is used when no
                    // tab was stored.
                    tabControl.SelectTab(GlobalVariablesSingleton.FormSettings.GetSetting(Name + "." + SelectedTabKey, tabHosting.Name));
                    var panelName = GlobalVariablesSingleton.FormSettings.GetSetting(Name + "." + SelectedPanelKey, panelHostingSettings.Name);

                    // On the projects panel nothing happens on Enter. On the sign-in panel Enter
                    // presses Save, which logs in.
                    if (panelHostingProjects.Name == panelName)
                    {
                        multiPanelHosting.SelectedPage = panelHostingProjects;
                        AcceptButton = null;
                    }
                    else
                    {
                        multiPanelHosting.SelectedPage = panelHostingSettings;
                        AcceptButton = cmdHostingSave;
                    }

                    // Credentials are stored as hex strings from EncryptHostingCredential. An
                    // empty setting means none was stored, and the box is left as it is. Each text
                    // is also copied into the box's Tag.
                    var sEmail = GlobalVariablesSingleton.FormSettings.GetSetting(Name + "." + HostingEmailKey, "");
                    var sPass = GlobalVariablesSingleton.FormSettings.GetSetting(Name + "." + HostingPasswordKey, "");
                    if (sEmail.Length > 0)
                    {
                        txtHostingEmail.Text = DecryptHostingCredential(sEmail);
                        txtHostingEmail.Tag = txtHostingEmail.Text;
                    }

                    if (sPass.Length > 0)
                    {
                        txtHostingPassword.Text = DecryptHostingCredential(sPass);
                        txtHostingPassword.Tag = txtHostingPassword.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the settings store before writing into it, then writes tab, panel and encrypted
        /// credentials, and saves. In manual mode only the base window properties are written.
        /// </summary>
        protected override void SaveWinProperties()
        {
            base.SaveWinProperties();

            GlobalVariablesSingleton.FormSettings.Load();

            if (!ManualUpload)
            {
                GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + SelectedTabKey, tabControl.SelectedTab.Name);
                GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + SelectedPanelKey,
                    multiPanelHosting.SelectedPage.Name);
                // Each save encrypts with a new random key and IV, so the stored strings differ
                // from one save to the next even when the email and password stay the same.
                GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + HostingEmailKey, EncryptHostingCredential(txtHostingEmail.Text.Trim()));
                GlobalVariablesSingleton.FormSettings.SetSetting(Name + "." + HostingPasswordKey, EncryptHostingCredential(txtHostingPassword.Text.Trim()));
            }

            GlobalVariablesSingleton.FormSettings.Save();
        }

        /// <summary>
        /// Returns hex text for IV (16 bytes), key (16), a 20-byte SHA-1 of the plaintext, then the
        /// AES-128 CBC ciphertext of the block zeros + hash + plaintext. The plaintext may be at
        /// most 160 UTF-8 bytes, since a longer one makes the zero-prefix length negative and the
        /// array creation throws. For a 10-byte plaintext: the prefix is 150 zeros, the block is
        /// 150 + 20 + 10 = 180 bytes, zero padding makes 192, and the output is 16 + 16 + 20 + 192
        /// = 244 bytes, or 488 hex characters.
        /// </summary>
        private static string EncryptHostingCredential(string plaintext)
        {
            var oPlaintextBytes = Encoding.UTF8.GetBytes(plaintext);
            var padding = SHA1.Create().ComputeHash(oPlaintextBytes);
            // DecryptHostingCredential trims '\0' from both ends before it strips the hash. A hash
            // starting with a zero byte would lose that byte to the trim, so the first byte is
            // swapped for a random value from 1 to 255.
            if (padding[0] == 0)
            {
                padding[0] = (byte)new Random().Next(1, 256);
            }

            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.KeySize = 128;
            aes.Padding = PaddingMode.Zeros;
            aes.GenerateIV();
            aes.GenerateKey();
            var iv = aes.IV;
            var key = aes.Key;

            var encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
            byte[] ciphertextBytes;
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                {
                    // The zero prefix brings the prefix plus the plaintext to 160 bytes, so the
                    // ciphertext length hides the plaintext length whenever the plaintext is under
                    // 160 bytes.
                    var oPadBytes = new byte[160 - oPlaintextBytes.Length];
                    cs.Write(oPadBytes, 0, oPadBytes.Length);
                    cs.Write(padding, 0, padding.Length);
                    cs.Write(oPlaintextBytes, 0, oPlaintextBytes.Length);
                    cs.FlushFinalBlock();
                }
                ciphertextBytes = ms.ToArray();
            }

            var oSB = new StringBuilder();
            // The key and the hash are written in front of the ciphertext, so the string can be
            // decrypted with nothing but itself.
            foreach (var oByte in iv.Concat(key).Concat(padding).Concat(ciphertextBytes))
            {
                oSB.AppendFormat("{0:X2}", oByte);
            }

            return oSB.ToString();
        }

        /// <summary>
        /// Reverses EncryptHostingCredential. The input must be an even-length hex string of at
        /// least 52 bytes (104 characters). An odd length makes the last pair read past the end,
        /// and a shorter input makes the ciphertext length negative.
        /// </summary>
        private static string DecryptHostingCredential(string cipher)
        {
            var oCipherTextBytes = new byte[cipher.Length / 2];
            for (int i = 0, j = 0; i < cipher.Length; i += 2, j++)
            {
                oCipherTextBytes[j] = Convert.ToByte(new string(new[] { cipher[i], cipher[i + 1] }), 16);
            }

            var oIV = new byte[16];
            var oKey = new byte[16];
            var oPadding = new byte[20];
            // Bytes 0 to 15 are the IV, 16 to 31 the key, 32 to 51 the hash, and the rest is
            // ciphertext.
            var oCipherTextOnlyBytes = new byte[oCipherTextBytes.Length - 52];
            Array.Copy(oCipherTextBytes, 0, oIV, 0, 16);
            Array.Copy(oCipherTextBytes, 16, oKey, 0, 16);
            Array.Copy(oCipherTextBytes, 32, oPadding, 0, 20);
            Array.Copy(oCipherTextBytes, 52, oCipherTextOnlyBytes, 0, oCipherTextOnlyBytes.Length);
            // The hash is decoded as UTF-8 only so that its character count can be used to cut it
            // off the decrypted text later.
            var sExpectedPadding = Encoding.UTF8.GetString(oPadding);

            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Key = oKey;
            aes.IV = oIV;
            aes.Padding = PaddingMode.Zeros;

            var decryptor = aes.CreateDecryptor(oKey, oIV);
            using (MemoryStream ms = new MemoryStream(oCipherTextOnlyBytes))
            {
                using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                {
                    using (BinaryReader sr = new BinaryReader(cs))
                    {
                        // The decrypted bytes are zeros + hash + plaintext + zero padding.
                        // Trimming '\0' removes the leading prefix and the trailing padding.
                        // Removing as many characters as the decoded hash has then leaves the
                        // plaintext.
                        var oDecryptedBytes = sr.ReadBytes(oCipherTextOnlyBytes.Length);
                        var sDecrypted = Encoding.UTF8.GetString(oDecryptedBytes);

                        // Cleanup.
                        sDecrypted = sDecrypted.Trim('\0');
                        sDecrypted = sDecrypted.Substring(sExpectedPadding.Length);

                        return sDecrypted;
                    }
                }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The caller must set this before the form loads, because Load, Save and both upload paths
        /// use it without a null check.
        /// </summary>
        public ServerSettings ServerSettings { get; set; }

        /// <summary>
        /// These settings hold the self-hosted account list. The form reads them at load and Save
        /// rebuilds them. They are separate from the _dataSettings field given to the constructor.
        /// </summary>
        public IDataSettings DataSettings { get; set; }

        /// <summary>
        /// Must be set before load. It decides which tabs and buttons appear, whether hosting state
        /// is restored or saved, and whether cmdFiles closes the dialog or uploads.
        /// </summary>
        public bool ManualUpload { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Manual preparation needs no FTP settings, so the FTP check is left out. The checks run
        /// in tab order, and the first failure stops the chain with that tab showing.
        /// </summary>
        private bool VerifyForManual()
        {
            if (!VerifySelfHostingTab())
            {
                return false;
            }

            if (!VerifyDatabaseSettings())
            {
                return false;
            }

            if (!VerifyAdminModuleTab())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Like VerifyForManual but with the FTP check added, because the files are sent to the
        /// server.
        /// </summary>
        private bool VerifyForRemoteServer()
        {
            if (!VerifySelfHostingTab())
            {
                return false;
            }

            if (!VerifyDatabaseSettings())
            {
                return false;
            }

            if (!VerifyFtpSettings())
            {
                return false;
            }

            if (!VerifyAdminModuleTab())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes only when exactly one account row is selected. A missing or multiple selection
        /// switches to the self-hosting tab and shows the matching message.
        /// </summary>
        private bool VerifySelfHostingTab()
        {
            if (lvAccounts.Items.Count == 0)
            {
                tabControl.SelectTab(tabSelfHosting);
                MessageBox.Show("Please create an account to be used by the survey.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (lvAccounts.SelectedIndices.Count == 0)
            {
                tabControl.SelectTab(tabSelfHosting);
                MessageBox.Show("Please select an account to be used by the survey.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (lvAccounts.SelectedIndices.Count > 1)
            {
                tabControl.SelectTab(tabSelfHosting);
                MessageBox.Show("Only one account can be selected to be used by the survey.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each of the three fields is trimmed in place. It then must be non-blank and pass
        /// AdminPasswordHelpers.HasValidAdminPwdChars. The first field that fails switches to the
        /// admin tab, shows the message with that field's label and takes focus.
        /// </summary>
        private bool VerifyAdminModuleTab()
        {
            var sErrMsgFormat = "The value for \"{0}\" contains invalid characters (only alphanumeric and standard special characters are allowed).";

            txtAdminUserName.Text = txtAdminUserName.Text.Trim();
            if (!AdminPasswordHelpers.HasValidAdminPwdChars(txtAdminUserName.Text) || String.IsNullOrWhiteSpace(txtAdminUserName.Text))
            {
                tabControl.SelectTab(tabAdminModule);
                MessageBox.Show(String.Format(sErrMsgFormat, lblAdminUserName.Text), "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtAdminUserName.Focus();
                return false;
            }

            txtAdminReadPassword.Text = txtAdminReadPassword.Text.Trim();
            if (!AdminPasswordHelpers.HasValidAdminPwdChars(txtAdminReadPassword.Text) || String.IsNullOrWhiteSpace(txtAdminReadPassword.Text))
            {
                tabControl.SelectTab(tabAdminModule);
                MessageBox.Show(String.Format(sErrMsgFormat, lblAdminReadPassword.Text), "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtAdminReadPassword.Focus();
                return false;
            }

            txtAdminModifyPassword.Text = txtAdminModifyPassword.Text.Trim();
            if (!AdminPasswordHelpers.HasValidAdminPwdChars(txtAdminModifyPassword.Text) || String.IsNullOrWhiteSpace(txtAdminModifyPassword.Text))
            {
                tabControl.SelectTab(tabAdminModule);
                MessageBox.Show(String.Format(sErrMsgFormat, lblAdminModifyPassword.Text), "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtAdminModifyPassword.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the editor boxes, which hold the single selected account. With zero or several
        /// rows selected there is no single editor state to check, so the check passes.
        /// </summary>
        private bool VerifyDatabaseSettings()
        {
            if (lvAccounts.SelectedItems.Count != 1)
            {
                //only the selected item should be checked
                return true;
            }

            if (String.IsNullOrWhiteSpace(txtDBName.Text))
            {
                tabControl.SelectTab(tabSelfHosting);
                MessageBox.Show("The value for \"" + lblDBName.Text + "\" cannot be empty.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtDBName.Focus();
                return false;
            }

            if (String.IsNullOrWhiteSpace(txtDBName.Text))
            {
                tabControl.SelectTab(tabSelfHosting);
                MessageBox.Show("The value for \"" + lblDBName.Text + "\" cannot be empty.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtDBName.Focus();
                return false;
            }

            if (String.IsNullOrWhiteSpace(txtDBUserName.Text))
            {
                tabControl.SelectTab(tabSelfHosting);
                MessageBox.Show("The value for \"" + lblDBUserName.Text + "\" cannot be empty.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtDBUserName.Focus();
                return false;
            }

            // The set starts with the name in the box, and each unselected row's name is added to
            // it, ignoring case. Add returns false on a repeat, so "Main" in the box and "main" on
            // another row fail. The selected row's own text is skipped because it may still hold
            // the old name.
            var oConfigNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { txtAccountName.Text.Trim() };
            if (lvAccounts.Items.Cast<ListViewItem>()
                    .Any(oItem => !oItem.Selected && !oConfigNames.Add(oItem.Text)))
            {
                tabControl.SelectTab(tabSelfHosting);
                MessageBox.Show("Account names must be unique.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtAccountName.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks only the single selected account, as VerifyDatabaseSettings does.
        /// </summary>
        private bool VerifyFtpSettings()
        {
            if (lvAccounts.SelectedItems.Count != 1)
            {
                //only the selected item should be checked
                return true;
            }

            var oFtpHostMatch = Regex.Match(txtFTPHostName.Text.Trim(), @"^([^:]*)://(.*)$");
            var oWebrootMatch = Regex.Match(txtFTPWebRoot.Text.Trim(), @"^([^:]*)://(.*)$");
            // The web root must have an http or https scheme and something after "://". A bare
            // host name without a scheme fails here.
            if ((txtFTPWebRoot.Text.Trim().Length == 0) || !oWebrootMatch.Success
                || (oWebrootMatch.Groups[2].Value.Length == 0) || (oWebrootMatch.Groups[1].Value != Uri.UriSchemeHttp && oWebrootMatch.Groups[1].Value != Uri.UriSchemeHttps))
            {
                tabControl.SelectTab(tabSelfHosting);
                MessageBox.Show("Please enter a valid Web Root URL.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtFTPWebRoot.Focus();
                return false;
            }

            if (txtFTPHostName.Text.Trim().Length == 0)
            {
                tabControl.SelectTab(tabSelfHosting);
                MessageBox.Show("Please enter the host name.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtFTPHostName.Focus();
                return false;
            }

            if (oFtpHostMatch.Success && oFtpHostMatch.Groups[1].Value != Uri.UriSchemeFtp)
            {
                tabControl.SelectTab(tabSelfHosting);
                MessageBox.Show($"Host name cannot begin with '{oFtpHostMatch.Groups[1].Value}'.  Please remove '{oFtpHostMatch.Groups[1].Value}' from the host name.", 
                    "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtFTPHostName.Focus();
                return false;
            }

            if (txtFTPUserName.Text.Trim().Length == 0)
            {
                tabControl.SelectTab(tabSelfHosting);
                MessageBox.Show("Please enter a user name.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtFTPUserName.Focus();
                return false;
            }

            // A second check on the untrimmed text. The regex accepts strings that Uri cannot
            // parse, and these end in the UriFormatException branch.
            try
            {
                var oWebrootURI = new Uri(txtFTPWebRoot.Text);
                if (!Uri.CheckSchemeName(oWebrootURI.Scheme) || (oWebrootURI.Scheme != Uri.UriSchemeHttp && oWebrootURI.Scheme != Uri.UriSchemeHttps))
                {
                    tabControl.SelectTab(tabSelfHosting);
                    MessageBox.Show("The domain name has an invalid scheme.  Please use a valid scheme like 'http' or 'https'", "Lighthouse Studio",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtFTPWebRoot.Focus();
                    return false;
                }
            }
            catch (UriFormatException)
            {
                tabControl.SelectTab(tabSelfHosting);
                MessageBox.Show(txtFTPWebRoot.Text + " is not a valid url.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtFTPWebRoot.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies dialog state into ServerSettings and DataSettings. Callers run their checks
        /// first, because this method stores whatever is in the boxes.
        /// </summary>
        private void Save()
        {
            if (!ManualUpload)
            {
                ServerSettings.BrasatecHostRemoteStudyPath = txtHostingRemotePath.Text.Trim();
                // The hosting project is stored by its display name, and by an empty string when
                // nothing is selected. WebUploadForm_Load later selects it again by that name.
                ServerSettings.BrasatecHostSelectedAccount = cboHostingProjects.SelectedIndex == -1
                    ? ""
                    : m_oHostingProjects[cboHostingProjects.SelectedIndex].Text;

            }

            // The account list is rebuilt from the list rows in display order, so rows added,
            // pasted, cut or deleted in the dialog only reach DataSettings here. Each row's Tag
            // object is stored as it is.
            DataSettings.RemoteAccounts.Clear();
            if (lvAccounts.SelectedItems.Count > 0)
            {
                // The selected account is only changed when a row is selected. With no selection
                // the previous value stays.
                ServerSettings.SelfHostSelectedAccount = lvAccounts.SelectedItems[0].Text;
            }
            foreach (ListViewItem oItem in lvAccounts.Items)
            {
                DataSettings.RemoteAccounts.Add((RemoteAccount)oItem.Tag);
            }

            ServerSettings.SelfHostRemoteStudyPath = txtRemotePath.Text.Trim();
            ServerSettings.AdminUserName = txtAdminUserName.Text.Trim();
            ServerSettings.AdminReadPassword = txtAdminReadPassword.Text.Trim();
            ServerSettings.AdminModifyPassword = txtAdminModifyPassword.Text.Trim();
        }

        /// <summary>
        /// Writes the editor boxes into the first cached row's account, trimming text fields. The
        /// caller must make sure at least one row is cached.
        /// </summary>
        private void UIToSelfHosting()
        {
            var oAccount = (RemoteAccount)m_oSelectedAccounts[0].Tag;
            oAccount.Name = txtAccountName.Text.Trim();
            oAccount.Database.Name = txtDBName.Text.Trim();
            oAccount.Database.Password = txtDBPassword.Text.Trim();
            oAccount.Database.UserName = txtDBUserName.Text.Trim();
            // The combo index is cast straight to the enum, so the combo items must be in the
            // enum's order. With nothing selected the index is -1.
            oAccount.Database.Server = (EDatabaseServerType.Enum)cboDatabaseServer.SelectedIndex;
            oAccount.FTP.WebRootURL = txtFTPWebRoot.Text.Trim();
            oAccount.FTP.HostName = txtFTPHostName.Text.Trim();
            oAccount.FTP.UserName = txtFTPUserName.Text.Trim();
            oAccount.FTP.Password = txtFTPPassword.Text.Trim();
        }

        /// <summary>
        /// Fills the editor from the first cached row's account. A server type whose text is not
        /// among the combo items gives index -1 and an empty combo.
        /// </summary>
        private void SelfHostingToUI()
        {
            var oAccount = (RemoteAccount)m_oSelectedAccounts[0].Tag;
            txtAccountName.Text = oAccount.Name;
            txtDBName.Text = oAccount.Database.Name;
            txtDBPassword.Text = oAccount.Database.Password;
            txtDBUserName.Text = oAccount.Database.UserName;
            cboDatabaseServer.SelectedIndex =
                cboDatabaseServer.Items.IndexOf(EDatabaseServerType.EnumToString(oAccount.Database.Server));
            txtFTPWebRoot.Text = oAccount.FTP.WebRootURL;
            txtFTPHostName.Text = oAccount.FTP.HostName;
            txtFTPPassword.Text = oAccount.FTP.Password;
            txtFTPUserName.Text = oAccount.FTP.UserName;
        }

        /// <summary>
        /// Returns false when the one cached account's new name is blank, or when it differs from
        /// the row's current text and equals another row's text with a case-sensitive compare.
        /// bShowMsg is false while typing, so invalid keystrokes fail quietly without message
        /// boxes.
        /// </summary>
        private bool ValidateAccountName(bool bShowMsg)
        {
            var bNewAccountNameIsValid = true;

            if (m_oSelectedAccounts.Count == 1)
            {
                var strNewAccountName = txtAccountName.Text.Trim();

                if (String.IsNullOrWhiteSpace(strNewAccountName))
                {
                    bNewAccountNameIsValid = false;
                    if (bShowMsg)
                    {
                        MessageBox.Show("Account names cannot be empty.", "Lighthouse Studio",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txtAccountName.Focus();
                    }
                }

                // The row is compared by Index so that it does not count as a clash with its own
                // name.
                if ((m_oSelectedAccounts[0].Text != strNewAccountName) && lvAccounts.Items.Cast<ListViewItem>()
                        .Any(oItem => (oItem.Index != m_oSelectedAccounts[0].Index) && (oItem.Text == strNewAccountName)))
                {
                    bNewAccountNameIsValid = false;
                    if (bShowMsg)
                    {
                        MessageBox.Show("Account names must be unique.", "Lighthouse Studio",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txtAccountName.Focus();
                    }
                }
            }

            return bNewAccountNameIsValid;
        }

        /// <summary>
        /// Validates only when one row is cached. Multi-selections and empty selections have no
        /// editor state and are treated as valid.
        /// </summary>
        private bool ValidateCurrentSelection()
        {
            var bValid = true;

            if (m_oSelectedAccounts.Count == 1)
            {
                bValid = ValidateAccountName(true);
            }

            return bValid;
        }

        /// <summary>
        /// Writes the editor back into the one cached row: first the row text and account name,
        /// then every field through UIToSelfHosting. With zero or several cached rows nothing is
        /// written.
        /// </summary>
        private void SaveCurrentSelection()
        {
            if (m_oSelectedAccounts.Count == 1)
            {
                var strNewAccountName = txtAccountName.Text.Trim();
                var oAccount = (RemoteAccount)m_oSelectedAccounts[0].Tag;

                m_oSelectedAccounts[0].Text = strNewAccountName;
                oAccount.Name = strNewAccountName;

                UIToSelfHosting();
            }
        }

        /// <summary>
        /// Loads the single cached account into the enabled editor, or blanks and disables the
        /// editor for any other count. The blanking branch leaves m_bChangingAccount unset. That is
        /// harmless, because the TextChanged save it triggers does nothing unless exactly one row
        /// is cached.
        /// </summary>
        private void UpdateSelfHostingView()
        {
            if (m_oSelectedAccounts.Count == 1)
            {
                var oAccount = m_oSelectedAccounts[0];

                m_bChangingAccount = true;
                oAccount.Selected = true;
                oAccount.Focused = true;
                fraAccountSettings.Enabled = true;
                SelfHostingToUI();
                m_bChangingAccount = false;
            }
            else
            {
                txtAccountName.Text = "";
                txtDBName.Text = "";
                txtDBPassword.Text = "";
                txtDBUserName.Text = "";
                cboDatabaseServer.SelectedIndex = -1;
                txtFTPWebRoot.Text = "";
                txtFTPHostName.Text = "";
                txtFTPUserName.Text = "";
                txtFTPPassword.Text = "";
                fraAccountSettings.Enabled = false;
            }
        }

        /// <summary>
        /// Runs the click logic when the live selection differs from the cache, either in count or
        /// in members. This catches selection changes that raised no Click event.
        /// </summary>
        private void CheckUpdateSelectedAccounts()
        {
            if (lvAccounts.SelectedItems.Count != m_oSelectedAccounts.Count)
            {
                lvAccounts_Click(lvAccounts, EventArgs.Empty);
            }
            else
            {
                if (lvAccounts.SelectedItems.Cast<ListViewItem>().Except(m_oSelectedAccounts).Any())
                {
                    lvAccounts_Click(lvAccounts, EventArgs.Empty);
                }
            }
        }

        private static void SetHostingProjectError(string strErrMsg)
        {
            MessageBox.Show(strErrMsg, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Fetches the hosting projects and fills the combo, selecting again the project that was
        /// selected before, if it is still listed. While the request runs, the combo shows one
        /// "&lt;Loading...&gt;" item with a null Value. An early return on a failed login or bad
        /// XML leaves only that placeholder and skips the example-label refresh at the end.
        /// </summary>
        private void LoadHostingProjects()
        {
            string sSavedSelectedProject = null;
            if (cboHostingProjects.SelectedIndex != -1)
            {
                var oProject = (ComboBoxItem<RemoteAccount>)cboHostingProjects.SelectedItem;
                sSavedSelectedProject = oProject.Text;
            }

            m_oHostingProjects.Clear();

            m_oHostingProjects.Add(new ComboBoxItem<RemoteAccount> { Text = "<Loading...>" });

            var strXml = "";

            try
            {
                if (!VerifyHostingAccountLogin(out strXml))
                {
                    return;
                }
                XElement oRemoteAccounts;
                try
                {
                    oRemoteAccounts = XElement.Parse(strXml);
                }
                catch (Exception exc)
                {
                    SetHostingProjectError(exc.Message);
                    return;
                }
                m_oHostingProjects.Clear();
                int iDefaultProject = -1;

                // Expects a root element containing <remoteaccounts> with <remoteaccount>
                // children. A missing <remoteaccounts> throws a null reference, which the outer
                // catch turns into the generic message.
                var oAccounts = oRemoteAccounts
                    .Element("remoteaccounts")
                    .Elements("remoteaccount")
                    .Select(RemoteAccount.FromXml);

                foreach (var oAccount in oAccounts)
                {
                    m_oHostingProjects.Add(new ComboBoxItem<RemoteAccount> { Text = oAccount.Name, Value = oAccount });
                    // Keeps the index of the last project whose name equals the saved one, and -1
                    // when none matches, which leaves the combo unselected.
                    iDefaultProject = oAccount.Name == sSavedSelectedProject ? m_oHostingProjects.Count - 1 : iDefaultProject;
                }

                cboHostingProjects.SelectedIndex = iDefaultProject;
            }
            catch (Exception)
            {
                SetHostingProjectError("Unable to get the list of projects from Northwind Labs.");
            }

            txtHostingRemotePath_TextChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Verifies the study, runs the upload window for a clone of the account and then shows the
        /// study links on success. The study's ServerSettings are set first, so the verify and the
        /// upload see this dialog's settings. The finally block clears the taskbar progress on
        /// every path, including an early return.
        /// </summary>
        private void UploadFiles(RemoteAccount oAccount, string strRemotePath, IDataSettings oDataSettings)
        {
            try
            {
                GlobalVariablesSingleton.Study.ServerSettings = ServerSettings;
                var oVerifyResults = new VerifyResultCollection();
                oAccount.StudyVerify(GlobalVariablesSingleton.Study, SymbolTables.ActiveSymbolTable, oVerifyResults);
                // Errors or warnings open the verify form. Only a Yes from it continues, so any
                // other answer cancels the upload.
                if (oVerifyResults.ErrorCount > 0 || oVerifyResults.WarningCount > 0)
                {
                    if (DialogResult.Yes !=
                        GlobalVariablesSingleton.Study.ShowVerifyForm(oVerifyResults, true, true, "There are warnings in the questionnaire.  Are you sure you want to continue?",
                            "Unable to Upload Survey Files due to errors in the questionnaire.  Please fix the errors and try again."))
                    {
                        return;
                    }
                }

                _dataSettings = oDataSettings;
                var oUploadSettings = ServerSettings.ToUploadSettings();
                oUploadSettings.RemoteSubDirectory = strRemotePath;
                oUploadSettings.SourceDirectory = GlobalVariablesSingleton.Study.Path + "\\Auto Web Upload";
                oUploadSettings.StudyName = GlobalVariablesSingleton.Study.Name;

                // A clone is passed so that anything the upload does to the account does not reach
                // the list or combo item.
                var oViewModel = new AutoUploadViewModel(_dialogService, _licenseManager,
                    AutoUploadActionType.Upload,
                    oAccount.Clone(), oUploadSettings);
                var oWindow = new AutoUploadWindow { DataContext = oViewModel };
                // Gives the WPF window this form's handle as owner, so CenterOwner centers it over
                // this dialog.
                var oHelper = new WindowInteropHelper(oWindow) { Owner = Handle };
                oWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                _dialogService.Show(oWindow, true);

                // The window's results are read as soon as Show returns. An empty message is
                // success, and "NonError" ends quietly without links. Any other text is an error
                // and opens the error window with the log path.
                if (!String.IsNullOrEmpty(oViewModel.FtpErrorMessage) && oViewModel.FtpErrorMessage != "NonError")
                {
                    SetTaskbarProgressError();
                    var errorViewModel = new AutoUploadErrorViewModel(oViewModel.FtpErrorMessage, oViewModel.LoggingPath);
                    var errorWindow = new AutoUploadErrorWindow()
                    {
                        DataContext = errorViewModel
                    };
                    var oHelper2 = new WindowInteropHelper(errorWindow) { Owner = Handle };
                    errorWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    SystemSounds.Hand.Play();
                    errorWindow.ShowDialog();
                    return;
                }

                if (!String.IsNullOrEmpty(oViewModel.FtpErrorMessage) && oViewModel.FtpErrorMessage == "NonError")
                {
                    return;
                }

                SetTaskbarProgressDone();
                var oStudyLinksForm = new StudyLinksForm()
                {
                    AdminLink = oViewModel.StudyUrl + "/admin.html",
                    LoginLink = oViewModel.StudyUrl + "/login.html",
                    ServerSettings = ServerSettings,
                    Message = "Study uploaded successfully.",
                    OneClickLink = GetOneClickLink(oViewModel.CgiBinUrl)
                };
                SystemSounds.Asterisk.Play();
                oStudyLinksForm.ShowDialog(this);
                // Links are read back from the links form after it closes, and stored in the
                // study.
                GlobalVariablesSingleton.Study.DownloadData.AdminModuleURL = oStudyLinksForm.AdminLink;
                GlobalVariablesSingleton.Study.DataGeneratorSettings.Url = oStudyLinksForm.LoginLink;
            }
            finally
            {
                ClearTaskbarProgress();
            }
        }

        /// <summary>
        /// Builds the one-click entry link from the study name and every password and pass-in field
        /// name, each with the placeholder value VALUE. For a study "S1", a password field "id" and
        /// a pass-in field "src" the result is
        /// "&lt;url&gt;/ciwweb.pl?studyname=S1&amp;id=VALUE&amp;src=VALUE".
        /// </summary>
        private static string GetOneClickLink(string url)
        {
            var sParams = "";
            if (GlobalVariablesSingleton.Study.PasswordManager.DataDefinitions.Count > 0)
            {
                sParams += "&" + String.Join("&", GlobalVariablesSingleton.Study.PasswordManager.DataDefinitions
                    .Select(d => Uri.EscapeDataString(d.Name) + "=VALUE"));
            }

            if (GlobalVariablesSingleton.Study.PassInFieldManager.DataDefinitions.Count > 0)
            {
                sParams += "&" + String.Join("&", GlobalVariablesSingleton.Study.PassInFieldManager.DataDefinitions
                    .Select(d => Uri.EscapeDataString(d.Name) + "=VALUE"));
            }

            return url + "/ciwweb.pl?studyname=" + Uri.EscapeDataString(GlobalVariablesSingleton.Study.Name) + sParams;
        }

        /// <summary>
        /// Asks for confirmation, then runs the upload window in delete mode, like UploadFiles. The
        /// delete info is non-null only on the hosting tab. In that case it leads to
        /// CheckDeleteServer, which may offer to delete the now empty hosting project.
        /// </summary>
        private async Task DeleteFiles(RemoteAccount oAccount, string strRemotePath, IDataSettings oDataSettings, DeleteServerInfo oDeleteInfo)
        {
            if (MessageBox.Show(this,
                    "This will remove all files (including ALL respondent data) from the server for the '" + GlobalVariablesSingleton.Study.Name + "' study.  Are you sure you want to continue?",
                    "Lighthouse Studio", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) == DialogResult.No)
            {
                return;
            }

            try
            {
                _dataSettings = oDataSettings;
                var oSsRemoteAccount = oAccount.ToRemoteAccount();
                var oUploadSettings = ServerSettings.ToUploadSettings();
                oUploadSettings.RemoteSubDirectory = strRemotePath;
                oUploadSettings.SourceDirectory = GlobalVariablesSingleton.Study.Path + "\\Auto Web Upload";
                oUploadSettings.StudyName = GlobalVariablesSingleton.Study.Name;

                var oViewModel = new AutoUploadViewModel(_dialogService, _licenseManager,
                    AutoUploadActionType.DeleteFromServer,
                    oAccount.Clone(), oUploadSettings);
                var oWindow = new AutoUploadWindow { DataContext = oViewModel };
                var oHelper = new WindowInteropHelper(oWindow) { Owner = Handle };
                oWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                _dialogService.Show(oWindow, true);

                if (!String.IsNullOrEmpty(oViewModel.FtpErrorMessage) && oViewModel.FtpErrorMessage != "NonError")
                {
                    SetTaskbarProgressError();
                    var errorViewModel = new AutoUploadErrorViewModel(oViewModel.FtpErrorMessage, oViewModel.LoggingPath);
                    var errorWindow = new AutoUploadErrorWindow()
                    {
                        DataContext = errorViewModel
                    };
                    var oHelper2 = new WindowInteropHelper(errorWindow) { Owner = Handle };
                    errorWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    SystemSounds.Hand.Play();
                    errorWindow.ShowDialog();
                }
                else if (string.IsNullOrEmpty(oViewModel.FtpErrorMessage) || oViewModel.FtpErrorMessage != "NonError")
                {
                    SetTaskbarProgressDone();
                    if (oDeleteInfo != null)
                    {
                        // Seems backwards, I know, but the excursion to the web server in CheckDeleteServer must run after we've already 
                        // removed the study from the server or else mylinks.pl will return that the study still exists.
                        cmdClose.Enabled = false;
                        await CheckDeleteServer(oAccount, oDeleteInfo);
                    }
                }
            }
            finally
            {
                cmdClose.Enabled = true;
                ClearTaskbarProgress();
            }
        }

        /// <summary>
        /// Asks the server how many studies remain. If none remain and the user agrees, it opens a
        /// browser page that posts a project-deletion request. When no script answers,
        /// mylinksResult stays null, and "?.Studies.Count == 0" is then false, so nothing is
        /// offered.
        /// </summary>
        private async Task CheckDeleteServer(RemoteAccount remoteAccount, DeleteServerInfo deleteServerInfo)
        {
            // A trailing slash is trimmed and https is rewritten to http before the script names
            // are added. The shared script is tried first, then the one named after the account.
            var baseUrl = remoteAccount.FTP.WebRootURL.TrimEnd('/').Replace("https://", "http://");
            var mylinksUrls = new List<string>
            {
                $"{baseUrl}/mylinks.pl",
                $"{baseUrl}/mylinks_{remoteAccount.Name}.pl"
            };

            using (var proxyHandler = new ProxyHttpClientHandlerFactory().Create())
            using (var httpClient = new System.Net.Http.HttpClient(proxyHandler, false))
            {
                HostingMyLinksResponse mylinksResult = null;

                // Failures of any kind move on to the next URL. The first non-null parsed response
                // ends the loop.
                foreach (var mylinksUrl in mylinksUrls)
                {
                    try
                    {
                        var mylinksResponse = await httpClient.GetAsync(mylinksUrl);
                        mylinksResponse.EnsureSuccessStatusCode();

                        mylinksResult = await mylinksResponse.Content.ReadAsAsync<HostingMyLinksResponse>();

                        if (mylinksResult != null)
                        {
                            break;
                        }
                    }
                    catch
                    {
                        //try next one
                    }
                }

                // Load-balanced projects get a shorter prompt. Other projects also get a line
                // about charges that continue.
                if (mylinksResult?.Studies.Count == 0)
                {
                    // Needs deletion
                    var message = remoteAccount.IsLoadBalanced
                        ? "Successfully removed survey from server." + Environment.NewLine + Environment.NewLine +
                          "There are no remaining studies on the project server '" + remoteAccount.Name + "'." + Environment.NewLine + Environment.NewLine +
                          "Would you like to go to the Northwind Labs Hosting system now to delete this project?"
                        : "Successfully removed survey from server." + Environment.NewLine + Environment.NewLine +
                          "There are no remaining studies on the project server '" + remoteAccount.Name + "'." + Environment.NewLine + Environment.NewLine +
                          "Hosting charges will continue to accrue until this project is deleted." + Environment.NewLine + Environment.NewLine +
                          "Would you like to go to the Northwind Labs Hosting system now to delete this project?";

                    if (MessageBox.Show(this, message, "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }

                    // Pid is 0 when neither the account nor the caller supplied one. It is then
                    // looked up by logging in and searching the projects page for this account's
                    // name.
                    if (deleteServerInfo.Pid == 0)
                    {
                        // This account was not configured in a way that stored a pid to start with.  It was just Account/Project,
                        // so we need to get the session key and search for the Pid before deletion.
                        var data = new Dictionary<string, string>()
                        {
                            { "email", Uri.EscapeDataString(deleteServerInfo.Email) },
                            { "password", Uri.EscapeDataString(deleteServerInfo.Password) },
                            { "loginoverride", "1"}
                        };

                        var postContent = new FormUrlEncodedContent(data);
                        HttpResponseMessage response;

                        try
                        {
                            response = await httpClient.PostAsync("https://hosting.northwindlabs.example/projects.php", postContent);
                            response.EnsureSuccessStatusCode();


                        }
                        catch (System.Net.Http.HttpRequestException httpException)
                        {
                            MessageBox.Show(this, httpException.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        var responseContent = await response.Content.ReadAsStringAsync();
                        if (string.IsNullOrEmpty(responseContent))
                        {
                            MessageBox.Show(this, "The remote server returned an invalid response.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        var projectsDoc = new HtmlDocument();
                        projectsDoc.LoadHtml(responseContent);

                        // Matches a span of class "link" whose id contains "pid=" and whose text
                        // is exactly the account name.
                        var projectNode = projectsDoc.DocumentNode
                            .SelectSingleNode("//span[@class=\"link\" and contains(@id, \"pid=\") and text() = \"" + remoteAccount.Name + "\"]");
                        if (projectNode == null)
                        {
                            MessageBox.Show(this, "Unable to find the project '" + remoteAccount.Name + "' on the hosting server.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        var currentProjectLink = XElement.Parse(projectNode.OuterHtml);
                        var encodedData = currentProjectLink.Attribute("id").Value;
                        // Everything after "pid=" is taken as the project number, so an id such as
                        // "x?pid=42" gives 42. Any other text after the digits makes int.Parse
                        // throw.
                        var dataParts = encodedData.Substring(encodedData.IndexOf("pid=", StringComparison.Ordinal) + 4);

                        deleteServerInfo.Pid = int.Parse(dataParts);
                        // A pid found this way is posted as not load-balanced.
                        deleteServerInfo.IsLoadBalanced = false;
                    }

                    // The browser cannot be handed a POST directly, so a temp page holding a
                    // hidden form that submits itself on load is written and then opened.
                    var oTempFolder = new DirectoryInfo(StudyHelpers.GetTempFolder());
                    var sFilePath = Path.Combine(oTempFolder.FullName, "autoadmin.html");
                    if (!oTempFolder.Exists)
                    {
                        oTempFolder.Create();
                    }

                    File.Delete(sFilePath);

                    using (var sw = new StreamWriter(sFilePath))
                    {
                        sw.WriteLine("<!DOCTYPE html>");
                        sw.WriteLine("<html>");
                        sw.WriteLine("<head>");
                        sw.WriteLine();
                        sw.WriteLine("<!-- Northwind Labs Web Interviewing System - Lighthouse Studio " + ZaldeViaConstants.FullVersionUnderscores + " -->");
                        sw.WriteLine("<!-- Copyright Northwind Labs 1998-" + DateTime.Now.ToString("yyyy") + " - www.northwindlabs.example - USA - (555) 010-0100 -->");
                        sw.WriteLine();
                        sw.WriteLine("</head>");
                        sw.WriteLine("<body>");
                        sw.WriteLine();
                        sw.Write(@"<form name=""mainform"" method=""post"" action=""https://hosting.northwindlabs.example/delete_project.php"">");
                        sw.WriteLine();
                        sw.WriteLine(@"<input type=""hidden"" name=""email"" value=""" + deleteServerInfo.Email + @""">");
                        sw.WriteLine(@"<input type=""hidden"" name=""password"" value=""" + deleteServerInfo.Password + @""">");
                        sw.WriteLine(@"<input type=""hidden"" name=""pid"" value=""" + deleteServerInfo.Pid + @""">");
                        sw.WriteLine(@"<input type=""hidden"" name=""loadbalanced"" value=""" + (deleteServerInfo.IsLoadBalanced ? 1 : 0) + @""">");
                        sw.WriteLine(@"<input type=""hidden"" name=""loginoverride"" value=""1"">");
                        sw.WriteLine();
                        sw.WriteLine(@"<script type=""text/javascript"">");
                        sw.WriteLine(@"<!--");
                        sw.WriteLine();
                        sw.WriteLine(@"document.mainform.submit();");
                        sw.WriteLine();
                        sw.WriteLine(@"//-->");
                        sw.WriteLine(@"</script>");
                        sw.WriteLine(@"</form>");
                        sw.WriteLine(@"</body>");
                        sw.WriteLine(@"</html>");
                    }

                    SystemHelpers.OpenUrl(sFilePath);
                }
            }
        }

        /// <summary>
        /// Fills the taskbar bar (1 of 1) in the error state.
        /// </summary>
        private void SetTaskbarProgressError()
        {
            TaskbarManager.Instance.SetProgressValue(1, 1);
            TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Error);
        }

        /// <summary>
        /// Fills the taskbar bar in the normal state.
        /// </summary>
        private void SetTaskbarProgressDone()
        {
            TaskbarManager.Instance.SetProgressValue(1, 1);
            TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal);
        }

        /// <summary>
        /// Removes the taskbar progress indicator.
        /// </summary>
        private void ClearTaskbarProgress()
        {
            TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
        }

        /// <summary>
        /// The email is checked after trimming, the password as typed. Failure shows a message and
        /// focuses the empty box.
        /// </summary>
        private bool VerifyHostingAccountTextBoxUI()
        {
            if (txtHostingEmail.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter your Northwind Labs Hosting Account email.", "Lighthouse Studio",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                txtHostingEmail.Focus();
                return false;
            }

            if (txtHostingPassword.Text.Length == 0)
            {
                MessageBox.Show("Please enter your Northwind Labs Hosting Account password.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtHostingPassword.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the credentials, then the selected project. A list holding only an item with a
        /// null Value is the loading placeholder, which means the projects could not be loaded.
        /// </summary>
        private bool VerifyHostingSettingsUI()
        {
            if (!VerifyHostingAccountTextBoxUI())
            {
                return false;
            }
            if (cboHostingProjects.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a project to be used by the survey.", "Lighthouse Studio",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                cboHostingProjects.Focus();
                return false;
            }
            if (m_oHostingProjects.Count == 1)
            {
                if (m_oHostingProjects[0].Value == null)
                {
                    MessageBox.Show("Unable to load projects.  You may have to copy the project settings and use Self Hosting instead.", "Lighthouse Studio",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    cboHostingProjects.Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// POSTs the encrypted credentials to the hosting service and returns the XML project list
        /// in strOutput. On any failure it shows the error and returns false, with strOutput null.
        /// A body that does not start with the exact UTF-8 XML declaration is treated as an error
        /// text from the server and is shown to the user as it is.
        /// </summary>
        private bool VerifyHostingAccountLogin(out string strOutput)
        {
            strOutput = null;

            HttpWebRequest oWebRequest;
            try
            {
                oWebRequest = (HttpWebRequest)WebRequest.Create("https://hosting.northwindlabs.example/request_projects.php");
            }
            catch (InvalidCastException)
            {
                SetHostingProjectError("Not a valid URL.");
                return false;
            }
            catch (WebException exc)
            {
                SetHostingProjectError(exc.Message);
                return false;
            }

            oWebRequest.Method = "POST";
            oWebRequest.AllowAutoRedirect = true;
            oWebRequest.Proxy =
                WebRequest.DefaultWebProxy;
            // A new cookie container is used for each request, so no session carries over between
            // logins.
            oWebRequest.CookieContainer = new CookieContainer();
            var formData = new Dictionary<string, string>
            {
                { "email", EncryptHostingCredential(txtHostingEmail.Text.Trim()) },
                { "password", EncryptHostingCredential(txtHostingPassword.Text.Trim()) }
            };
            var oData = TestManager.MakePostData(formData);
            // The body is written only when MakePostData returned bytes. Content type and length
            // must be set before the request stream is opened.
            if (oData != null && oData.Length > 0)
            {
                oWebRequest.ContentType = "application/x-www-form-urlencoded";
                oWebRequest.ContentLength = oData.Length;
                try
                {
                    using (var oStream = oWebRequest.GetRequestStream())
                    {
                        // Send the data.
                        oStream.Write(oData, 0, oData.Length);
                    }
                }
                catch (WebException exc)
                {
                    MessageBox.Show(exc.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }

            HttpWebResponse oResponse;
            try
            {
                oResponse = (HttpWebResponse)oWebRequest.GetResponse();
            }
            catch (WebException exc)
            {
                SetHostingProjectError(exc.Message);
                return false;
            }


            // Any status other than 200 that GetResponse did not already throw for is reported
            // with its code and description.
            if (oResponse.StatusCode != HttpStatusCode.OK)
            {
                SetHostingProjectError((int)oResponse.StatusCode + " " + oResponse.StatusDescription);
                oResponse.Close();
                return false;
            }

            var oStreamResponse = oResponse.GetResponseStream();
            if (oStreamResponse == null)
            {
                SetHostingProjectError("The remote server returned an invalid response.");
                oResponse.Close();
                return false;
            }
            using (var srResponse = new StreamReader(oStreamResponse))
            {
                // Read the response.
                var sResult = srResponse.ReadToEnd();

                oResponse.Close();

                if (!sResult.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>"))
                {
                    SetHostingProjectError(sResult);
                    return false;
                }
                strOutput = sResult;
            }

            return true;
        }

        /// <summary>
        /// Writes a temp page with a hidden form that posts the encrypted credentials to strLink
        /// and submits itself, then opens it. The user lands on that hosting page already logged
        /// in. Here the box texts are encrypted without trimming.
        /// </summary>
        private void PerformAutoRedirectHtml(string strLink)
        {
            var oTempFolder = new DirectoryInfo(StudyHelpers.GetTempFolder());
            var sFilePath = Path.Combine(oTempFolder.FullName, "autoadmin.html");
            if (!oTempFolder.Exists)
            {
                oTempFolder.Create();
            }

            if (File.Exists(sFilePath))
            {
                File.Delete(sFilePath);
            }

            using (var sw = new StreamWriter(sFilePath))
            {
                sw.WriteLine("<!DOCTYPE html>");
                sw.WriteLine("<html>");
                sw.WriteLine("<head>");
                sw.WriteLine();
                sw.WriteLine("<!-- Northwind Labs Web Interviewing System - Lighthouse Studio " + ZaldeViaConstants.FullVersionUnderscores + " -->");
                sw.WriteLine("<!-- Copyright Northwind Labs 1998-" + DateTime.Now.ToString("yyyy") + " - hosting.northwindlabs.example - USA - (555) 010-0100 -->");
                sw.WriteLine();
                sw.WriteLine("</head>");
                sw.WriteLine("<body>");
                sw.WriteLine();
                sw.Write(@"<form name=""mainform"" method=""post"" action=""" + strLink + @""">");
                sw.WriteLine();
                sw.WriteLine(@"<input type=""hidden"" name=""email"" value=""" + EncryptHostingCredential(txtHostingEmail.Text) + @""">");
                sw.WriteLine(@"<input type=""hidden"" name=""password"" value=""" + EncryptHostingCredential(txtHostingPassword.Text) + @""">");
                sw.WriteLine(@"<input type=""hidden"" name=""loginoverride"" value=""1"">");
                sw.WriteLine();
                sw.WriteLine(@"<script type=""text/javascript"">");
                sw.WriteLine(@"<!--");
                sw.WriteLine();
                sw.WriteLine(@"document.mainform.submit();");
                sw.WriteLine();
                sw.WriteLine(@"//-->");
                sw.WriteLine(@"</script>");
                sw.WriteLine(@"</form>");
                sw.WriteLine(@"</body>");
                sw.WriteLine(@"</html>");
            }

            SystemHelpers.OpenUrl(sFilePath);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Sets up the dialog for the mode chosen by ManualUpload, then fills the account list from
        /// DataSettings and the admin boxes from ServerSettings. Both properties must be set before
        /// the form loads.
        /// </summary>
        private void WebUploadForm_Load(object sender, EventArgs e)
        {
            m_oSelectedAccounts.Clear();

            if (ManualUpload)
            {
                groupFTP.Visible = false;
                lblRemotePath.Visible = false;
                txtRemotePath.Visible = false;
                cmdDelete.Visible = false;
                cmdFiles.Text = "Prepare Survey Files";
                cmdFiles.Image = null;
                Text = "Manual Web Upload";
                tabControl.TabPages.Remove(tabHosting);
                // The height is reduced to make up for the hidden controls.
                Height -= 158;
            }
            else
            {
                cmdFiles.Text = "Upload Survey to Server";
                Text = "Hosting Management";
                lblHostingAccount.Text = "Account: " + txtHostingEmail.Text;
                txtHostingRemotePath.Text = ServerSettings.BrasatecHostRemoteStudyPath;
                
                // Projects are fetched only when a project was saved, or when the projects panel
                // is already showing, so that opening the form does not log in needlessly.
                if (!string.IsNullOrWhiteSpace(ServerSettings.BrasatecHostSelectedAccount)
                    || (tabControl.SelectedTab == tabHosting && multiPanelHosting.SelectedPage == panelHostingProjects))
                {
                    LoadHostingProjects();
                    // Selects the saved project by name. A name not in the list gives -1, which
                    // leaves nothing selected.
                    cboHostingProjects.SelectedIndex = m_oHostingProjects.IndexOf(p => p.Text == ServerSettings.BrasatecHostSelectedAccount);
                }

                if (_licenseManager.IsAcademic)
                {
                    tabControl.TabPages.Remove(tabSelfHosting);
                }

                // Both widths follow the right edge of the about link, so the email and password
                // boxes line up with the links under them.
                if (lnkAboutHosting.Left < lnkNewAccount.Right)
                {
                    // Fixes a bug in windows that shows link labels not having room...
                    lnkAboutHosting.Left = lnkNewAccount.Right + 5;
                }

                txtHostingEmail.Width += lnkAboutHosting.Right - txtHostingEmail.Right;
                txtHostingPassword.Width = txtHostingEmail.Width;

                // Right Align Elements
                lnkHostingSettings.Left += cboHostingProjects.Right - lnkHostingSettings.Right;
                lnkNewProject.Left = cboHostingProjects.Right + 5;
            }

            cboDatabaseServer.Items.AddRange(EDatabaseServerType.GetOptions());

            // Each row's Tag is the RemoteAccount from DataSettings itself, not a copy, so editor
            // saves change those objects directly.
            foreach (var remoteAccount in DataSettings.RemoteAccounts)
            {
                var oItem = lvAccounts.Items.Add(remoteAccount.Name);
                oItem.Tag = remoteAccount;
                oItem.Selected = ServerSettings.SelfHostSelectedAccount == remoteAccount.Name;
                oItem.Focused = oItem.Selected;
            }

            // With no saved selection and exactly one account, that account is selected. Setting
            // Selected here raises no Click, so the cache is filled by hand in both branches.
            if (lvAccounts.SelectedItems.Count == 0)
            {
                if (lvAccounts.Items.Count == 1)
                {
                    lvAccounts.Items[0].Selected = true;
                    lvAccounts.Items[0].Focused = true;
                    m_oSelectedAccounts.Add(lvAccounts.Items[0]);
                }
            }
            else
            {
                m_oSelectedAccounts.AddRange(lvAccounts.SelectedItems.Cast<ListViewItem>());
            }

            txtRemotePath.Text = ServerSettings.SelfHostRemoteStudyPath;
            txtAdminUserName.Text = ServerSettings.AdminUserName;
            txtAdminReadPassword.Text = ServerSettings.AdminReadPassword;
            txtAdminModifyPassword.Text = ServerSettings.AdminModifyPassword;

            UpdateSelfHostingView();

            cmdHostingFiles.Select();

            // This handler is added to the process-wide ServicePointManager callback and accepts a
            // certificate only when there are no SSL policy errors. cmdClose_Click removes it
            // again.
            ServicePointManager.ServerCertificateValidationCallback += (o, certificate, chain, errors) =>
            {
                return errors == SslPolicyErrors.None;
            };
        }

        private void WebUploadForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpProvider.ShowHelpTopic("HID_WEB_UPLOAD_2");

            hlpevent.Handled = true;
        }

        /// <summary>
        /// The dialog has no control box, so this button is the normal way to close it. Invalid
        /// account or admin values keep the form open. Otherwise the current row and all settings
        /// are saved before closing.
        /// </summary>
        private void cmdClose_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateCurrentSelection())
                {
                    return;
                }
                if (!VerifyAdminModuleTab())
                {
                    return;
                }

                SaveCurrentSelection();
                Save();

                if (ServicePointManager.ServerCertificateValidationCallback != null)
                {
                    // Every delegate on the process-wide callback is removed, not only the one
                    // added in Load.
                    foreach (var callback in ServicePointManager.ServerCertificateValidationCallback.GetInvocationList())
                    {
                        ServicePointManager.ServerCertificateValidationCallback -= (RemoteCertificateValidationCallback)callback;
                    }
                }

                Close();
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine($"Error closing upload form: {exc}");
                MessageBox.Show(exc.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// cmdFiles and cmdHostingFiles both use this handler, and the selected tab decides which
        /// path runs.
        /// </summary>
        private void cmdFiles_Click(object sender, EventArgs e)
        {
            if (tabControl.SelectedTab == tabHosting)
            {
                if (!VerifyHostingSettingsUI())
                {
                    return;
                }
                if (!VerifyAdminModuleTab())
                {
                    return;
                }
                Save();
                // The upload gets a fresh DataSettings listing every hosting project instead of
                // the self-hosted accounts.
                var oAccount = m_oHostingProjects[cboHostingProjects.SelectedIndex].Value;
                var oSettings =
                    new DataSettings(_formSettingsHelpers) { RemoteAccounts = m_oHostingProjects.Select(c => c.Value).ToList() };

                UploadFiles(oAccount, ServerSettings.BrasatecHostRemoteStudyPath, oSettings);
            }
            else
            {
                if (!ValidateCurrentSelection())
                {
                    return;
                }

                SaveCurrentSelection();

                if (ManualUpload)
                {
                    if (!VerifyForManual())
                    {
                        return;
                    }

                    Save();

                    // In manual mode setting DialogResult closes the dialog, and the caller
                    // prepares the files.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    if (!VerifyForRemoteServer())
                    {
                        return;
                    }

                    Save();

                    var oAccount = (RemoteAccount)lvAccounts.SelectedItems[0].Tag;
                    UploadFiles(oAccount, ServerSettings.SelfHostRemoteStudyPath, _dataSettings);
                }
            }
        }

        /// <summary>
        /// Shared by both delete buttons, and the selected tab decides the path. It is async void
        /// because it is an event handler that awaits DeleteFiles.
        /// </summary>
        private async void cmdDelete_Click(object sender, EventArgs e)
        {
            RemoteAccount oAccount;
            string strRemotePath;
            IDataSettings oSettings;
            DeleteServerInfo oDeleteInfo = null;

            if (tabControl.SelectedTab == tabHosting)
            {
                if (!VerifyHostingSettingsUI())
                {
                    return;
                }
                if (!VerifyAdminModuleTab())
                {
                    return;
                }
                Save();
                oSettings = new DataSettings(_formSettingsHelpers) { RemoteAccounts = m_oHostingProjects.Select(c => c.Value).ToList() };
                strRemotePath = ServerSettings.BrasatecHostRemoteStudyPath;

                oAccount = m_oHostingProjects[cboHostingProjects.SelectedIndex].Value;

                // Get information used for post to hosting to delete the project on the server
                oDeleteInfo = new DeleteServerInfo
                {
                    Email = EncryptHostingCredential(txtHostingEmail.Text.Trim()),
                    Password = EncryptHostingCredential(txtHostingPassword.Text.Trim()),
                    IsLoadBalanced = oAccount.IsLoadBalanced
                };

                // A Pid of 0 is not copied, so CheckDeleteServer looks the project up by name.
                if (oAccount.Pid != 0)
                {
                    // We should always have it by this point, but don't want to overwrite the 'lazy-load-it-later' approach if it was not set.
                    oDeleteInfo.Pid = oAccount.Pid;
                }
            }
            else
            {
                if (!ValidateCurrentSelection())
                {
                    return;
                }
                SaveCurrentSelection();

                if (!VerifyForRemoteServer())
                {
                    return;
                }

                Save();

                oAccount = (RemoteAccount)lvAccounts.SelectedItems[0].Tag;
                strRemotePath = ServerSettings.SelfHostRemoteStudyPath;
                oSettings = _dataSettings;
            }

            await DeleteFiles(oAccount, strRemotePath, oSettings, oDeleteInfo);
        }

        /// <summary>
        /// The current edit is saved before the new row is added. The new row gets the first free
        /// name among "NewAccount", "NewAccount1", "NewAccount2" and so on, ignoring case. With
        /// "NewAccount" and "newaccount1" taken, the name is "NewAccount2".
        /// </summary>
        private void cmdAddAccount_Click(object sender, EventArgs e)
        {
            if (!ValidateCurrentSelection())
            {
                return;
            }

            SaveCurrentSelection();

            var oAccount = new RemoteAccount { Name = "NewAccount" };

            var aExistingAccountNames = new HashSet<string>(lvAccounts.Items.Cast<ListViewItem>().Select(i => i.Text), StringComparer.OrdinalIgnoreCase);
            var iCounter = 1;
            while (aExistingAccountNames.Contains(oAccount.Name))
            {
                oAccount.Name = "NewAccount" + iCounter;
                iCounter++;
            }

            lvAccounts.BeginUpdate();

            var oItem = lvAccounts.Items.Add(oAccount.Name);
            oItem.Tag = oAccount;
            lvAccounts.SelectedIndices.Clear();
            oItem.Selected = true;

            lvAccounts.EndUpdate();

            // The click logic is run by hand because selecting rows in code raises no Click. It
            // caches the new row and loads it into the editor.
            lvAccounts_Click(lvAccounts, EventArgs.Empty);
        }

        /// <summary>
        /// Removes the selected rows from the list only. DataSettings changes when Save runs.
        /// Nothing is removed without a Yes.
        /// </summary>
        private void cmdDeleteAccount_Click(object sender, EventArgs e)
        {
            if (lvAccounts.SelectedIndices.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            var strMessage = "Are you sure you want to delete ";
            if (lvAccounts.SelectedIndices.Count == 1)
            {
                strMessage += "'" + lvAccounts.SelectedItems[0].Text + "' database account?";
            }
            else
            {
                strMessage += lvAccounts.SelectedItems.Count + " database accounts?";
            }

            var oResult = MessageBox.Show(this, strMessage, "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (oResult == DialogResult.No)
            {
                return;
            }

            lvAccounts.BeginUpdate();

            while (lvAccounts.SelectedItems.Count > 0)
            {
                lvAccounts.SelectedItems[0].Remove();
            }

            lvAccounts.EndUpdate();

            // The cache is cleared first, so the click logic neither validates nor saves into rows
            // that were just removed.
            m_oSelectedAccounts.Clear();
            lvAccounts_Click(lvAccounts, EventArgs.Empty);
        }

        /// <summary>
        /// Saves pending edits, copies the selected accounts to the clipboard and then removes
        /// their rows.
        /// </summary>
        private void cmdCutAccount_Click(object sender, EventArgs e)
        {
            if (lvAccounts.SelectedIndices.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (!ValidateCurrentSelection())
            {
                return;
            }

            SaveCurrentSelection();

            ClipboardHelpers.CopyObjectsToClipboard(lvAccounts.SelectedItems.Cast<ListViewItem>().Select(x => (RemoteAccount)x.Tag));

            lvAccounts.BeginUpdate();

            while (lvAccounts.SelectedItems.Count > 0)
            {
                lvAccounts.SelectedItems[0].Remove();
            }

            lvAccounts.EndUpdate();

            lvAccounts_Click(lvAccounts, EventArgs.Empty);
        }

        /// <summary>
        /// Pending edits are saved first, so the clipboard gets the current values.
        /// </summary>
        private void cmdCopyAccount_Click(object sender, EventArgs e)
        {
            if (lvAccounts.SelectedIndices.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            if (!ValidateCurrentSelection())
            {
                return;
            }

            SaveCurrentSelection();

            ClipboardHelpers.CopyObjectsToClipboard(lvAccounts.SelectedItems.Cast<ListViewItem>().Select(x => (RemoteAccount)x.Tag));
        }

        /// <summary>
        /// Adds each account from the clipboard and selects all of them. A name already in the list
        /// gets its lowest free number appended, so "Main" becomes "Main1", or "Main2" if "Main1"
        /// is taken. The comparison ignores case. An empty clipboard only beeps.
        /// </summary>
        private void cmdPasteAccount_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            var oAccounts = ClipboardHelpers.GetObjectsFromClipboard<RemoteAccount>();

            if (oAccounts.Count == 0)
            {
                SystemSounds.Beep.Play();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return;
            }

            if (!ValidateCurrentSelection())
            {
                return;
            }

            SaveCurrentSelection();

            lvAccounts.BeginUpdate();

            lvAccounts.SelectedIndices.Clear();

            var aExistingAccountNames = new HashSet<string>(lvAccounts.Items.Cast<ListViewItem>().Select(l => l.Text), StringComparer.OrdinalIgnoreCase);
            foreach (var oAccount in oAccounts)
            {
                var strBaseAccountName = oAccount.Name;
                var iCounter = 1;
                while (aExistingAccountNames.Contains(oAccount.Name))
                {
                    oAccount.Name = strBaseAccountName + iCounter;
                    iCounter++;
                }

                var oItem = lvAccounts.Items.Add(oAccount.Name);
                oItem.Tag = oAccount;
                oItem.Selected = true;
            }

            lvAccounts.EndUpdate();

            lvAccounts_Click(lvAccounts, EventArgs.Empty);

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Needs a selected row. The advanced form edits a clone, and the row's Tag is swapped for
        /// the edited account only on OK. Cached rows are list items, so the cache still points to
        /// the right row after the swap.
        /// </summary>
        private void cmdAdvanced_Click(object sender, EventArgs e)
        {
            if (!ValidateCurrentSelection())
            {
                return;
            }

            SaveCurrentSelection();

            var frmServerConfigAdvanced = new ServerConfigAdvancedForm
            {
                Account = ((RemoteAccount)lvAccounts.SelectedItems[0].Tag).Clone(),
                ManualUpload = ManualUpload,
                RemoteStudyPath = ManualUpload ? ServerSettings.SelfHostRemoteStudyPath : txtRemotePath.Text.Trim()
            };

            if (JintMethods.ShowDialog(frmServerConfigAdvanced, this) == DialogResult.OK)
            {
                lvAccounts.SelectedItems[0].Tag = frmServerConfigAdvanced.Account;
            }
        }

        private void imgDomainNameTip_Click(object sender, EventArgs e)
        {
            JintMethods.ShowDialog(new frmTip
            {
                TipText = "Lighthouse Studio needs web access to the Admin Module to automatically configure the database.  The Web Root URL helps to determine the Admin Module URL on your website.\r\n\r\nFor example, assume you are uploading your study to http://www.example.com.  The Web Root URL would be http://www.example.com.\r\n\r\nLighthouse Studio combines the Web Root URL with 'Upload study to this server folder or path' and 'Relative Path from Study to CGI Scripts' to try to find the URL to the Admin Module (admin.pl)."
            }, null);
        }

        private void imgHostNameTip_Click(object sender, EventArgs e)
        {
            JintMethods.ShowDialog(new frmTip
            {
                TipText = "The FTP Host Name specifies the location of the FTP server.  For example: example.com, ftp.example.com, or www.example.com.  Your web server administrator can provide you with this information."
            }, null);
        }

        /// <summary>
        /// Saves each valid keystroke, so the row text follows typing. Invalid names are left in
        /// the box without messages and stop the saving until fixed.
        /// </summary>
        private void txtAccountName_TextChanged(object sender, EventArgs e)
        {
            if (!m_bChangingAccount)
            {
                if (!ValidateAccountName(false))
                {
                    return;
                }

                SaveCurrentSelection();
            }
        }

        /// <summary>
        /// Ctrl+C, Ctrl+V and Ctrl+X run the matching button handler only while that button is
        /// enabled. Up and Down are handled here instead of by the list, so that the editor can be
        /// updated.
        /// </summary>
        private void lvAccounts_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.C:
                        if (cmdCopyAccount.Enabled)
                        {
                            cmdCopyAccount_Click(cmdCopyAccount, EventArgs.Empty);
                        }
                        break;
                    case Keys.V:
                        if (cmdPasteAccount.Enabled)
                        {
                            cmdPasteAccount_Click(cmdPasteAccount, EventArgs.Empty);
                        }
                        break;
                    case Keys.X:
                        if (cmdCutAccount.Enabled)
                        {
                            cmdCutAccount_Click(cmdCutAccount, EventArgs.Empty);
                        }
                        break;
                }
            }
            else
            {
                switch (e.KeyCode)
                {
                    case Keys.Down:
                        if (lvAccounts.SelectedIndices.Count > 0)
                        {
                            // Down moves from the last selected row, Up from the first. Without
                            // Shift the selection is replaced, with Shift it is extended.
                            // e.Handled stops the list from also moving the selection.
                            var iNextIndex = lvAccounts.SelectedIndices[lvAccounts.SelectedIndices.Count - 1];
                            if (iNextIndex < lvAccounts.Items.Count - 1)
                            {
                                if (!e.Shift)
                                {
                                    lvAccounts.SelectedItems.Clear();
                                }
                                var oItem = lvAccounts.Items[iNextIndex + 1];
                                oItem.Selected = true;
                                oItem.Focused = true;
                                lvAccounts.EnsureVisible(oItem.Index);
                                // Selection set in code raises no Click, so the click logic runs
                                // by hand to save the old row and load the new one.
                                lvAccounts_Click(lvAccounts, EventArgs.Empty);
                            }
                        }
                        e.Handled = true;
                        break;
                    case Keys.Up:
                        if (lvAccounts.SelectedIndices.Count > 0)
                        {
                            var iNextIndex = lvAccounts.SelectedIndices[0];
                            if (iNextIndex > 0)
                            {
                                if (!e.Shift)
                                {
                                    lvAccounts.SelectedItems.Clear();
                                }
                                var oItem = lvAccounts.Items[iNextIndex - 1];
                                oItem.Selected = true;
                                oItem.Focused = true;
                                lvAccounts.EnsureVisible(oItem.Index);
                                lvAccounts_Click(lvAccounts, EventArgs.Empty);
                            }
                        }
                        e.Handled = true;
                        break;
                    case Keys.Delete:
                        if (cmdDeleteAccount.Enabled)
                        {
                            cmdDeleteAccount_Click(cmdDeleteAccount, EventArgs.Empty);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The central handler for selection changes. If the cached row's edit is invalid, the
        /// selection returns to the cached rows so the user stays on the error. Otherwise the
        /// cached row is saved, the cache takes the new selection, and the editor shows it.
        /// </summary>
        private void lvAccounts_Click(object sender, EventArgs e)
        {
            if (!ValidateCurrentSelection())
            {
                lvAccounts.SelectedItems.Clear();
                foreach (var oItem in m_oSelectedAccounts)
                {
                    oItem.Selected = true;
                    oItem.Focused = true;
                }
            }
            else
            {
                SaveCurrentSelection();

                m_oSelectedAccounts.Clear();
                m_oSelectedAccounts.AddRange(lvAccounts.SelectedItems.Cast<ListViewItem>());

                UpdateSelfHostingView();
            }
        }

        private void lvAccounts_MouseMove(object sender, MouseEventArgs e)
        {
            CheckUpdateSelectedAccounts();
        }

        private void lnkNewAccount_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SystemHelpers.OpenUrl("http://hosting.northwindlabs.example/new_account.php");
        }

        private void lnkAboutHosting_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SystemHelpers.OpenUrl("http://www.northwindlabs.example/services/hosting");
        }

        /// <summary>
        /// After a good login the boxes are trimmed, the projects panel is shown and Enter no
        /// longer presses Save. LoadHostingProjects then logs in again to fetch the list, so the
        /// XML from this check is not used.
        /// </summary>
        private void cmdHostingSave_Click(object sender, EventArgs e)
        {
            if (!VerifyHostingAccountTextBoxUI())
            {
                return;
            }

            // Verify Login
            var sXmlOutput = "";
            if (!VerifyHostingAccountLogin(out sXmlOutput))
            {
                return;
            }

            AcceptButton = null;
            txtHostingEmail.Text = txtHostingEmail.Text.Trim();
            txtHostingEmail.Tag = txtHostingEmail.Text;
            txtHostingPassword.Text = txtHostingPassword.Text.Trim();
            txtHostingPassword.Tag = txtHostingPassword.Text;
            lblHostingAccount.Text = "Account: " + txtHostingEmail.Text;
            multiPanelHosting.SelectedPage = panelHostingProjects;
            LoadHostingProjects();
        }

        /// <summary>
        /// The projects are fetched again every time the combo is clicked.
        /// </summary>
        private void cboHostingProjects_Click(object sender, EventArgs e)
        {
            LoadHostingProjects();
        }

        private void lnkNewProject_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PerformAutoRedirectHtml("https://hosting.northwindlabs.example/add_project.php");
        }

        private void lnkHostingSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            multiPanelHosting.SelectedPage = panelHostingSettings;
            AcceptButton = cmdHostingSave;
        }

        private void lnkHostingAccount_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            PerformAutoRedirectHtml("https://hosting.northwindlabs.example/projects.php");
        }

        /// <summary>
        /// Shows where the study would be reached: the selected project's web root, then "/", then
        /// the trimmed remote path, for example "&lt;root&gt;/survey1". The label is blank when
        /// there is no selection, the index is out of range, or the item is the placeholder.
        /// </summary>
        private void txtHostingRemotePath_TextChanged(object sender, EventArgs e)
        {
            if (cboHostingProjects.SelectedIndex == -1 || m_oHostingProjects.Count == 0)
            {
                lblExample.Text = "";
                return;
            }

            if (cboHostingProjects.SelectedIndex >= m_oHostingProjects.Count)
            {
                lblExample.Text = "";
                return;
            }

            var oAccount = m_oHostingProjects[cboHostingProjects.SelectedIndex].Value;
            if (oAccount != null)
            {
                lblExample.Text = oAccount.FTP.WebRootURL + "/" + txtHostingRemotePath.Text.Trim();
            }
            else
            {
                lblExample.Text = "";
            }
        }

        private void cboHostingProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtHostingRemotePath_TextChanged(sender, e);
        }

        /// <summary>
        /// Builds the links from the example label, so it works only once a project is selected.
        /// The links form is shown only if a GET of the admin page succeeds, which shows the study
        /// is on the server.
        /// </summary>
        private void lnkGetLinks_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (cboHostingProjects.SelectedIndex == -1)
            {
                MessageBox.Show("Please choose a hosting project first.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var sLinksUrl = lblExample.Text;
            if (!sLinksUrl.EndsWith("/"))
            {
                sLinksUrl += "/";
            }

            var oStudyLinksForm = new StudyLinksForm
            {
                Message = "",
                AdminLink = sLinksUrl + "admin.html",
                LoginLink = sLinksUrl + "login.html",
                OneClickLink = GetOneClickLink(sLinksUrl + "cgi-bin"),
                ServerSettings = ServerSettings
            };

            var sOutput = "";
            var sError = "";
            var sStatus = "";
            try
            {
                if (!TestManager.GetWebPage(oStudyLinksForm.AdminLink, ref sOutput, ref sError, ref sStatus,
                    new CoReportProgress(), "GET", null))
                {
                    MessageBox.Show(
                        "Unable to get study links because the study has not been uploaded or is not reachable on the server.",
                        "Lighthouse Studio", MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                else
                {
                    oStudyLinksForm.ShowDialog(this);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(
                    "Unable to get study links because the study has not been uploaded or is not reachable on the server.",
                    "Lighthouse Studio", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        #endregion

        #region Jint Methods
        /// <summary>
        /// Exposes the form and tab control to scripts, plus only the controls on the current tab.
        /// A script must select a tab and then call this method again to reach that tab's controls.
        /// </summary>
        public IEnumerable<IJintControl> GetControls()
        {
            yield return new JintWinFormsForm(this, "FormZaldeViaSettings");
            yield return new JintWinFormsTabControl(tabControl, "TabsWebUpload");
            switch (tabControl.SelectedIndex)
            {
                case SawtoothSoftwareHostingTab: // Hosting tab
                    yield return new JintWinFormsComboBox(cboHostingProjects, "ComboboxHostingProject");
                    yield return new JintWinFormsTextBox(txtRemotePath, "TextBoxRemotePath");
                    yield return new JintWinFormsButton(cmdHostingFiles, "ButtonUpload");
                    yield return new JintWinFormsButton(cmdHostingDelete, "ButtonDelete");
                    break;
                case SelfHostingTab:
                    yield return new JintWinFormsListView(lvAccounts, "ListViewAccounts");
                    yield return new JintWinFormsButton(cmdAddAccount, "ButtonAddAccount");
                    yield return new JintWinFormsButton(cmdDeleteAccount, "ButtonDeleteAccount");
                    yield return new JintWinFormsTextBox(txtAccountName, "TextBoxAccountName");
                    yield return new JintWinFormsTextBox(txtDBName, "TextBoxDatabaseName");
                    yield return new JintWinFormsTextBox(txtDBUserName, "TextBoxDatabaseUsername");
                    yield return new JintWinFormsTextBox(txtDBPassword, "TextBoxDatabasePassword");
                    yield return new JintWinFormsComboBox(cboDatabaseServer, "ComboboxDatabaseServer");
                    yield return new JintWinFormsTextBox(txtFTPWebRoot, "TextBoxWebRoot");
                    yield return new JintWinFormsTextBox(txtFTPHostName, "TextBoxHostName");
                    yield return new JintWinFormsTextBox(txtFTPUserName, "TextBoxUsername");
                    yield return new JintWinFormsTextBox(txtFTPPassword, "TextBoxPassword");
                    yield return new JintWinFormsButton(cmdAdvanced, "ButtonAdvanced");
                    yield return new JintWinFormsTextBox(txtRemotePath, "TextBoxRemotePath");
                    yield return new JintWinFormsButton(cmdFiles, "ButtonPrepareFiles");
                    yield return new JintWinFormsButton(cmdDelete, "ButtonDelete");
                    break;
                case AdminModuleTab: // Admin Module Tab
                    yield return new JintWinFormsTextBox(txtAdminUserName, "TextBoxUserName");
                    yield return new JintWinFormsTextBox(txtAdminReadPassword, "TextBoxReadOnlyPassword");
                    yield return new JintWinFormsTextBox(txtAdminModifyPassword, "TextBoxReadModifyPassword");
                    break;
            }

        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabSelfHosting;
        private System.Windows.Forms.TabPage tabAdminModule;
        private System.Windows.Forms.Button cmdClose;
        private System.Windows.Forms.Button cmdHostingFiles;
        private System.Windows.Forms.Button cmdHostingDelete;
        private System.Windows.Forms.ListView lvAccounts;
        private System.Windows.Forms.ColumnHeader columnAccountName;
        private System.Windows.Forms.Button cmdCopyAccount;
        private System.Windows.Forms.Button cmdCutAccount;
        private System.Windows.Forms.Button cmdPasteAccount;
        private System.Windows.Forms.Button cmdDeleteAccount;
        private System.Windows.Forms.Button cmdAddAccount;
        private System.Windows.Forms.ComboBox cboDatabaseServer;
        private System.Windows.Forms.Label lblDBServer;
        private System.Windows.Forms.Label lblDBPassword;
        private System.Windows.Forms.Label lblDBUserName;
        private System.Windows.Forms.Label lblDBName;
        private System.Windows.Forms.TextBox txtDBPassword;
        private System.Windows.Forms.TextBox txtDBUserName;
        private System.Windows.Forms.TextBox txtDBName;
        private System.Windows.Forms.TextBox txtAccountName;
        private System.Windows.Forms.Label lblAccountName;
        private System.Windows.Forms.TextBox txtAdminModifyPassword;
        private System.Windows.Forms.TextBox txtAdminReadPassword;
        private System.Windows.Forms.TextBox txtAdminUserName;
        private System.Windows.Forms.Label lblAdminUserName;
        private System.Windows.Forms.Label lblAdminReadPassword;
        private System.Windows.Forms.Label lblAdminModifyPassword;
        private System.Windows.Forms.GroupBox groupDatabase;
        private System.Windows.Forms.GroupBox groupFTP;
        private System.Windows.Forms.PictureBox imgHostNameTip;
        private System.Windows.Forms.PictureBox imgDomainNameTip;
        private System.Windows.Forms.TextBox txtFTPWebRoot;
        private System.Windows.Forms.Label lblFTPWebRoot;
        private System.Windows.Forms.TextBox txtFTPPassword;
        private System.Windows.Forms.TextBox txtFTPUserName;
        private System.Windows.Forms.TextBox txtFTPHostName;
        private System.Windows.Forms.Label lblFTPHostName;
        private System.Windows.Forms.Label lblFTPPassword;
        private System.Windows.Forms.Label lblFTPUserName;
        private System.Windows.Forms.Button cmdAdvanced;
        private System.Windows.Forms.TextBox txtRemotePath;
        private System.Windows.Forms.Label lblRemotePath;
        private System.Windows.Forms.GroupBox fraAccountSettings;
        private System.Windows.Forms.TabPage tabHosting;
        private System.Windows.Forms.TextBox txtHostingRemotePath;
        private System.Windows.Forms.Label lblHostingRemotePath;
        private System.Windows.Forms.LinkLabel lnkAboutHosting;
        private System.Windows.Forms.LinkLabel lnkNewAccount;
        private System.Windows.Forms.TextBox txtHostingPassword;
        private System.Windows.Forms.Label lblHostingPassword;
        private System.Windows.Forms.TextBox txtHostingEmail;
        private System.Windows.Forms.Label lblHostingTitle;
        private System.Windows.Forms.Label lblHostingEmail;
        private System.Windows.Forms.LinkLabel lnkNewProject;
        private System.Windows.Forms.Label lblHostingProjects;
        private System.Windows.Forms.ComboBox cboHostingProjects;
        private MultiPanel multiPanelHosting;
        private MultiPanelPage panelHostingSettings;
        private System.Windows.Forms.Button cmdHostingSave;
        private MultiPanelPage panelHostingProjects;
        private System.Windows.Forms.Label lblSawtoothSoftwareHosting;
        private System.Windows.Forms.LinkLabel lnkHostingSettings;
        private System.Windows.Forms.Button cmdDelete;
        private System.Windows.Forms.Button cmdFiles;
        private System.Windows.Forms.LinkLabel lnkHostingAccount;
        private System.Windows.Forms.Label lblHostingAccount;
        private System.Windows.Forms.Label lblExample;
        private System.Windows.Forms.LinkLabel lnkGetLinks;

        /// <summary>
        /// Disposes the designer's component container, then lets the base form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The projects panel is selected here by default, and LoadWinProperties
        /// can change it. cmdFiles and cmdHostingFiles share cmdFiles_Click, and cmdDelete and
        /// cmdHostingDelete share cmdDelete_Click. ControlBox is off, so the form closes through
        /// cmdClose or through DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabHosting = new System.Windows.Forms.TabPage();
            this.multiPanelHosting = new MultiPanel();
            this.panelHostingSettings = new MultiPanelPage();
            this.cmdHostingSave = new System.Windows.Forms.Button();
            this.lblHostingEmail = new System.Windows.Forms.Label();
            this.lblHostingTitle = new System.Windows.Forms.Label();
            this.txtHostingEmail = new System.Windows.Forms.TextBox();
            this.lblHostingPassword = new System.Windows.Forms.Label();
            this.txtHostingPassword = new System.Windows.Forms.TextBox();
            this.lnkNewAccount = new System.Windows.Forms.LinkLabel();
            this.lnkAboutHosting = new System.Windows.Forms.LinkLabel();
            this.panelHostingProjects = new MultiPanelPage();
            this.lnkGetLinks = new System.Windows.Forms.LinkLabel();
            this.lblExample = new System.Windows.Forms.Label();
            this.lblHostingAccount = new System.Windows.Forms.Label();
            this.lnkHostingAccount = new System.Windows.Forms.LinkLabel();
            this.cmdHostingDelete = new System.Windows.Forms.Button();
            this.lnkHostingSettings = new System.Windows.Forms.LinkLabel();
            this.cmdHostingFiles = new System.Windows.Forms.Button();
            this.lblSawtoothSoftwareHosting = new System.Windows.Forms.Label();
            this.lblHostingProjects = new System.Windows.Forms.Label();
            this.lblHostingRemotePath = new System.Windows.Forms.Label();
            this.lnkNewProject = new System.Windows.Forms.LinkLabel();
            this.txtHostingRemotePath = new System.Windows.Forms.TextBox();
            this.cboHostingProjects = new System.Windows.Forms.ComboBox();
            this.tabSelfHosting = new System.Windows.Forms.TabPage();
            this.cmdDelete = new System.Windows.Forms.Button();
            this.cmdFiles = new System.Windows.Forms.Button();
            this.txtRemotePath = new System.Windows.Forms.TextBox();
            this.lblRemotePath = new System.Windows.Forms.Label();
            this.fraAccountSettings = new System.Windows.Forms.GroupBox();
            this.groupFTP = new System.Windows.Forms.GroupBox();
            this.imgHostNameTip = new System.Windows.Forms.PictureBox();
            this.imgDomainNameTip = new System.Windows.Forms.PictureBox();
            this.txtFTPWebRoot = new System.Windows.Forms.TextBox();
            this.lblFTPWebRoot = new System.Windows.Forms.Label();
            this.txtFTPPassword = new System.Windows.Forms.TextBox();
            this.txtFTPUserName = new System.Windows.Forms.TextBox();
            this.txtFTPHostName = new System.Windows.Forms.TextBox();
            this.lblFTPHostName = new System.Windows.Forms.Label();
            this.lblFTPPassword = new System.Windows.Forms.Label();
            this.lblFTPUserName = new System.Windows.Forms.Label();
            this.groupDatabase = new System.Windows.Forms.GroupBox();
            this.cboDatabaseServer = new System.Windows.Forms.ComboBox();
            this.txtDBName = new System.Windows.Forms.TextBox();
            this.txtDBUserName = new System.Windows.Forms.TextBox();
            this.txtDBPassword = new System.Windows.Forms.TextBox();
            this.lblDBName = new System.Windows.Forms.Label();
            this.lblDBServer = new System.Windows.Forms.Label();
            this.lblDBUserName = new System.Windows.Forms.Label();
            this.lblDBPassword = new System.Windows.Forms.Label();
            this.txtAccountName = new System.Windows.Forms.TextBox();
            this.cmdAdvanced = new System.Windows.Forms.Button();
            this.lblAccountName = new System.Windows.Forms.Label();
            this.cmdCopyAccount = new System.Windows.Forms.Button();
            this.cmdCutAccount = new System.Windows.Forms.Button();
            this.cmdPasteAccount = new System.Windows.Forms.Button();
            this.cmdDeleteAccount = new System.Windows.Forms.Button();
            this.cmdAddAccount = new System.Windows.Forms.Button();
            this.lvAccounts = new System.Windows.Forms.ListView();
            this.columnAccountName = new System.Windows.Forms.ColumnHeader();
            this.tabAdminModule = new System.Windows.Forms.TabPage();
            this.txtAdminModifyPassword = new System.Windows.Forms.TextBox();
            this.txtAdminReadPassword = new System.Windows.Forms.TextBox();
            this.txtAdminUserName = new System.Windows.Forms.TextBox();
            this.lblAdminUserName = new System.Windows.Forms.Label();
            this.lblAdminReadPassword = new System.Windows.Forms.Label();
            this.lblAdminModifyPassword = new System.Windows.Forms.Label();
            this.cmdClose = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabHosting.SuspendLayout();
            this.multiPanelHosting.SuspendLayout();
            this.panelHostingSettings.SuspendLayout();
            this.panelHostingProjects.SuspendLayout();
            this.tabSelfHosting.SuspendLayout();
            this.fraAccountSettings.SuspendLayout();
            this.groupFTP.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgHostNameTip)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgDomainNameTip)).BeginInit();
            this.groupDatabase.SuspendLayout();
            this.tabAdminModule.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabHosting);
            this.tabControl.Controls.Add(this.tabSelfHosting);
            this.tabControl.Controls.Add(this.tabAdminModule);
            this.tabControl.Location = new System.Drawing.Point(8, 8);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(673, 526);
            this.tabControl.TabIndex = 0;
            // 
            // tabHosting
            // 
            this.tabHosting.BackColor = System.Drawing.SystemColors.Control;
            this.tabHosting.Controls.Add(this.multiPanelHosting);
            this.tabHosting.Location = new System.Drawing.Point(4, 22);
            this.tabHosting.Name = "tabHosting";
            this.tabHosting.Padding = new System.Windows.Forms.Padding(3);
            this.tabHosting.Size = new System.Drawing.Size(665, 500);
            this.tabHosting.TabIndex = 3;
            this.tabHosting.Text = "Northwind Labs Hosting";
            // 
            // multiPanelHosting
            // 
            this.multiPanelHosting.Controls.Add(this.panelHostingSettings);
            this.multiPanelHosting.Controls.Add(this.panelHostingProjects);
            this.multiPanelHosting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.multiPanelHosting.Location = new System.Drawing.Point(3, 3);
            this.multiPanelHosting.Name = "multiPanelHosting";
            this.multiPanelHosting.SelectedPage = this.panelHostingProjects;
            this.multiPanelHosting.Size = new System.Drawing.Size(659, 494);
            this.multiPanelHosting.TabIndex = 61;
            // 
            // panelHostingSettings
            // 
            this.panelHostingSettings.Controls.Add(this.cmdHostingSave);
            this.panelHostingSettings.Controls.Add(this.lblHostingEmail);
            this.panelHostingSettings.Controls.Add(this.lblHostingTitle);
            this.panelHostingSettings.Controls.Add(this.txtHostingEmail);
            this.panelHostingSettings.Controls.Add(this.lblHostingPassword);
            this.panelHostingSettings.Controls.Add(this.txtHostingPassword);
            this.panelHostingSettings.Controls.Add(this.lnkNewAccount);
            this.panelHostingSettings.Controls.Add(this.lnkAboutHosting);
            this.panelHostingSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHostingSettings.Location = new System.Drawing.Point(0, 0);
            this.panelHostingSettings.Name = "panelHostingSettings";
            this.panelHostingSettings.Size = new System.Drawing.Size(659, 494);
            this.panelHostingSettings.TabIndex = 0;
            this.panelHostingSettings.Text = "";
            // 
            // cmdHostingSave
            // 
            this.cmdHostingSave.Location = new System.Drawing.Point(205, 194);
            this.cmdHostingSave.Name = "cmdHostingSave";
            this.cmdHostingSave.Size = new System.Drawing.Size(75, 25);
            this.cmdHostingSave.TabIndex = 5;
            this.cmdHostingSave.Text = "Save";
            this.cmdHostingSave.UseVisualStyleBackColor = true;
            this.cmdHostingSave.Click += new System.EventHandler(this.cmdHostingSave_Click);
            // 
            // lblHostingEmail
            // 
            this.lblHostingEmail.Location = new System.Drawing.Point(53, 115);
            this.lblHostingEmail.Name = "lblHostingEmail";
            this.lblHostingEmail.Size = new System.Drawing.Size(146, 20);
            this.lblHostingEmail.TabIndex = 1;
            this.lblHostingEmail.Text = "Email";
            this.lblHostingEmail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblHostingTitle
            // 
            this.lblHostingTitle.AutoSize = true;
            this.lblHostingTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHostingTitle.Location = new System.Drawing.Point(201, 74);
            this.lblHostingTitle.Name = "lblHostingTitle";
            this.lblHostingTitle.Size = new System.Drawing.Size(229, 20);
            this.lblHostingTitle.TabIndex = 0;
            this.lblHostingTitle.Text = "Northwind Labs Hosting";
            // 
            // txtHostingEmail
            // 
            this.txtHostingEmail.Location = new System.Drawing.Point(205, 116);
            this.txtHostingEmail.Name = "txtHostingEmail";
            this.txtHostingEmail.Size = new System.Drawing.Size(218, 20);
            this.txtHostingEmail.TabIndex = 2;
            // 
            // lblHostingPassword
            // 
            this.lblHostingPassword.Location = new System.Drawing.Point(56, 152);
            this.lblHostingPassword.Name = "lblHostingPassword";
            this.lblHostingPassword.Size = new System.Drawing.Size(143, 20);
            this.lblHostingPassword.TabIndex = 3;
            this.lblHostingPassword.Text = "Password";
            this.lblHostingPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtHostingPassword
            // 
            this.txtHostingPassword.Location = new System.Drawing.Point(205, 153);
            this.txtHostingPassword.Name = "txtHostingPassword";
            this.txtHostingPassword.Size = new System.Drawing.Size(218, 20);
            this.txtHostingPassword.TabIndex = 4;
            this.txtHostingPassword.UseSystemPasswordChar = true;
            // 
            // lnkNewAccount
            // 
            this.lnkNewAccount.AutoSize = true;
            this.lnkNewAccount.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lnkNewAccount.Location = new System.Drawing.Point(205, 235);
            this.lnkNewAccount.Name = "lnkNewAccount";
            this.lnkNewAccount.Size = new System.Drawing.Size(106, 13);
            this.lnkNewAccount.TabIndex = 6;
            this.lnkNewAccount.TabStop = true;
            this.lnkNewAccount.Text = "Create New Account";
            this.lnkNewAccount.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkNewAccount_LinkClicked);
            // 
            // lnkAboutHosting
            // 
            this.lnkAboutHosting.AutoSize = true;
            this.lnkAboutHosting.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lnkAboutHosting.Location = new System.Drawing.Point(345, 235);
            this.lnkAboutHosting.Name = "lnkAboutHosting";
            this.lnkAboutHosting.Size = new System.Drawing.Size(74, 13);
            this.lnkAboutHosting.TabIndex = 7;
            this.lnkAboutHosting.TabStop = true;
            this.lnkAboutHosting.Text = "About Hosting";
            this.lnkAboutHosting.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkAboutHosting_LinkClicked);
            // 
            // panelHostingProjects
            // 
            this.panelHostingProjects.Controls.Add(this.lnkGetLinks);
            this.panelHostingProjects.Controls.Add(this.lblExample);
            this.panelHostingProjects.Controls.Add(this.lblHostingAccount);
            this.panelHostingProjects.Controls.Add(this.lnkHostingAccount);
            this.panelHostingProjects.Controls.Add(this.cmdHostingDelete);
            this.panelHostingProjects.Controls.Add(this.lnkHostingSettings);
            this.panelHostingProjects.Controls.Add(this.cmdHostingFiles);
            this.panelHostingProjects.Controls.Add(this.lblSawtoothSoftwareHosting);
            this.panelHostingProjects.Controls.Add(this.lblHostingProjects);
            this.panelHostingProjects.Controls.Add(this.lblHostingRemotePath);
            this.panelHostingProjects.Controls.Add(this.lnkNewProject);
            this.panelHostingProjects.Controls.Add(this.txtHostingRemotePath);
            this.panelHostingProjects.Controls.Add(this.cboHostingProjects);
            this.panelHostingProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHostingProjects.Location = new System.Drawing.Point(0, 0);
            this.panelHostingProjects.Name = "panelHostingProjects";
            this.panelHostingProjects.Size = new System.Drawing.Size(659, 494);
            this.panelHostingProjects.TabIndex = 0;
            this.panelHostingProjects.Text = "";
            // 
            // lnkGetLinks
            // 
            this.lnkGetLinks.AutoSize = true;
            this.lnkGetLinks.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lnkGetLinks.Location = new System.Drawing.Point(204, 264);
            this.lnkGetLinks.Name = "lnkGetLinks";
            this.lnkGetLinks.Size = new System.Drawing.Size(52, 13);
            this.lnkGetLinks.TabIndex = 12;
            this.lnkGetLinks.TabStop = true;
            this.lnkGetLinks.Text = "Get Links";
            this.lnkGetLinks.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGetLinks_LinkClicked);
            // 
            // lblExample
            // 
            this.lblExample.AutoSize = true;
            this.lblExample.Location = new System.Drawing.Point(204, 230);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new System.Drawing.Size(0, 13);
            this.lblExample.TabIndex = 9;
            // 
            // lblHostingAccount
            // 
            this.lblHostingAccount.AutoSize = true;
            this.lblHostingAccount.Location = new System.Drawing.Point(204, 105);
            this.lblHostingAccount.Name = "lblHostingAccount";
            this.lblHostingAccount.Size = new System.Drawing.Size(50, 13);
            this.lblHostingAccount.TabIndex = 1;
            this.lblHostingAccount.Text = "Account:";
            // 
            // lnkHostingAccount
            // 
            this.lnkHostingAccount.AutoSize = true;
            this.lnkHostingAccount.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lnkHostingAccount.Location = new System.Drawing.Point(204, 127);
            this.lnkHostingAccount.Name = "lnkHostingAccount";
            this.lnkHostingAccount.Size = new System.Drawing.Size(64, 13);
            this.lnkHostingAccount.TabIndex = 2;
            this.lnkHostingAccount.TabStop = true;
            this.lnkHostingAccount.Text = "My Account";
            this.lnkHostingAccount.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHostingAccount_LinkClicked);
            // 
            // cmdHostingDelete
            // 
            this.cmdHostingDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdHostingDelete.AutoSize = true;
            this.cmdHostingDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdHostingDelete.Location = new System.Drawing.Point(3, 466);
            this.cmdHostingDelete.Name = "cmdHostingDelete";
            this.cmdHostingDelete.Size = new System.Drawing.Size(215, 25);
            this.cmdHostingDelete.TabIndex = 10;
            this.cmdHostingDelete.Text = "Delete Survey from Server";
            this.cmdHostingDelete.UseVisualStyleBackColor = true;
            this.cmdHostingDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // lnkHostingSettings
            // 
            this.lnkHostingSettings.AutoSize = true;
            this.lnkHostingSettings.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lnkHostingSettings.Location = new System.Drawing.Point(361, 127);
            this.lnkHostingSettings.Name = "lnkHostingSettings";
            this.lnkHostingSettings.Size = new System.Drawing.Size(64, 13);
            this.lnkHostingSettings.TabIndex = 3;
            this.lnkHostingSettings.TabStop = true;
            this.lnkHostingSettings.Text = "Switch User";
            this.lnkHostingSettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHostingSettings_LinkClicked);
            // 
            // cmdHostingFiles
            // 
            this.cmdHostingFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdHostingFiles.AutoSize = true;
            this.cmdHostingFiles.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdHostingFiles.Location = new System.Drawing.Point(451, 466);
            this.cmdHostingFiles.Name = "cmdHostingFiles";
            this.cmdHostingFiles.Size = new System.Drawing.Size(205, 25);
            this.cmdHostingFiles.TabIndex = 11;
            this.cmdHostingFiles.Text = "Upload Survey to Server";
            this.cmdHostingFiles.UseVisualStyleBackColor = true;
            this.cmdHostingFiles.Click += new System.EventHandler(this.cmdFiles_Click);
            // 
            // lblSawtoothSoftwareHosting
            // 
            this.lblSawtoothSoftwareHosting.AutoSize = true;
            this.lblSawtoothSoftwareHosting.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSawtoothSoftwareHosting.Location = new System.Drawing.Point(201, 74);
            this.lblSawtoothSoftwareHosting.Name = "lblSawtoothSoftwareHosting";
            this.lblSawtoothSoftwareHosting.Size = new System.Drawing.Size(229, 20);
            this.lblSawtoothSoftwareHosting.TabIndex = 0;
            this.lblSawtoothSoftwareHosting.Text = "Northwind Labs Hosting";
            // 
            // lblHostingProjects
            // 
            this.lblHostingProjects.Location = new System.Drawing.Point(3, 160);
            this.lblHostingProjects.Name = "lblHostingProjects";
            this.lblHostingProjects.Size = new System.Drawing.Size(198, 20);
            this.lblHostingProjects.TabIndex = 4;
            this.lblHostingProjects.Text = "Hosting Project";
            this.lblHostingProjects.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblHostingRemotePath
            // 
            this.lblHostingRemotePath.BackColor = System.Drawing.SystemColors.Control;
            this.lblHostingRemotePath.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblHostingRemotePath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHostingRemotePath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHostingRemotePath.Location = new System.Drawing.Point(3, 196);
            this.lblHostingRemotePath.Name = "lblHostingRemotePath";
            this.lblHostingRemotePath.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblHostingRemotePath.Size = new System.Drawing.Size(198, 20);
            this.lblHostingRemotePath.TabIndex = 7;
            this.lblHostingRemotePath.Text = "Remote study path (optional)";
            this.lblHostingRemotePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lnkNewProject
            // 
            this.lnkNewProject.AutoSize = true;
            this.lnkNewProject.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lnkNewProject.Location = new System.Drawing.Point(434, 164);
            this.lnkNewProject.Name = "lnkNewProject";
            this.lnkNewProject.Size = new System.Drawing.Size(65, 13);
            this.lnkNewProject.TabIndex = 6;
            this.lnkNewProject.TabStop = true;
            this.lnkNewProject.Text = "New Project";
            this.lnkNewProject.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkNewProject_LinkClicked);
            // 
            // txtHostingRemotePath
            // 
            this.txtHostingRemotePath.Location = new System.Drawing.Point(207, 196);
            this.txtHostingRemotePath.Name = "txtHostingRemotePath";
            this.txtHostingRemotePath.Size = new System.Drawing.Size(218, 20);
            this.txtHostingRemotePath.TabIndex = 8;
            this.txtHostingRemotePath.TextChanged += new System.EventHandler(this.txtHostingRemotePath_TextChanged);
            // 
            // cboHostingProjects
            // 
            this.cboHostingProjects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboHostingProjects.FormattingEnabled = true;
            this.cboHostingProjects.Location = new System.Drawing.Point(207, 160);
            this.cboHostingProjects.Name = "cboHostingProjects";
            this.cboHostingProjects.Size = new System.Drawing.Size(218, 21);
            this.cboHostingProjects.TabIndex = 5;
            this.cboHostingProjects.SelectedIndexChanged += new System.EventHandler(this.cboHostingProjects_SelectedIndexChanged);
            this.cboHostingProjects.Click += new System.EventHandler(this.cboHostingProjects_Click);
            // 
            // tabSelfHosting
            // 
            this.tabSelfHosting.BackColor = System.Drawing.SystemColors.Control;
            this.tabSelfHosting.Controls.Add(this.cmdDelete);
            this.tabSelfHosting.Controls.Add(this.cmdFiles);
            this.tabSelfHosting.Controls.Add(this.txtRemotePath);
            this.tabSelfHosting.Controls.Add(this.lblRemotePath);
            this.tabSelfHosting.Controls.Add(this.fraAccountSettings);
            this.tabSelfHosting.Controls.Add(this.cmdCopyAccount);
            this.tabSelfHosting.Controls.Add(this.cmdCutAccount);
            this.tabSelfHosting.Controls.Add(this.cmdPasteAccount);
            this.tabSelfHosting.Controls.Add(this.cmdDeleteAccount);
            this.tabSelfHosting.Controls.Add(this.cmdAddAccount);
            this.tabSelfHosting.Controls.Add(this.lvAccounts);
            this.tabSelfHosting.Location = new System.Drawing.Point(4, 22);
            this.tabSelfHosting.Name = "tabSelfHosting";
            this.tabSelfHosting.Padding = new System.Windows.Forms.Padding(3);
            this.tabSelfHosting.Size = new System.Drawing.Size(665, 500);
            this.tabSelfHosting.TabIndex = 0;
            this.tabSelfHosting.Text = "Self Hosting";
            // 
            // cmdDelete
            // 
            this.cmdDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdDelete.AutoSize = true;
            this.cmdDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdDelete.Location = new System.Drawing.Point(6, 469);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Size = new System.Drawing.Size(215, 25);
            this.cmdDelete.TabIndex = 54;
            this.cmdDelete.Text = "Delete Survey from Server";
            this.cmdDelete.UseVisualStyleBackColor = true;
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // cmdFiles
            // 
            this.cmdFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdFiles.AutoSize = true;
            this.cmdFiles.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdFiles.Location = new System.Drawing.Point(454, 469);
            this.cmdFiles.Name = "cmdFiles";
            this.cmdFiles.Size = new System.Drawing.Size(205, 25);
            this.cmdFiles.TabIndex = 55;
            this.cmdFiles.Text = "Prepare Survey Files";
            this.cmdFiles.UseVisualStyleBackColor = true;
            this.cmdFiles.Click += new System.EventHandler(this.cmdFiles_Click);
            // 
            // txtRemotePath
            // 
            this.txtRemotePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRemotePath.Location = new System.Drawing.Point(424, 435);
            this.txtRemotePath.Name = "txtRemotePath";
            this.txtRemotePath.Size = new System.Drawing.Size(218, 20);
            this.txtRemotePath.TabIndex = 52;
            // 
            // lblRemotePath
            // 
            this.lblRemotePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRemotePath.BackColor = System.Drawing.SystemColors.Control;
            this.lblRemotePath.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblRemotePath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRemotePath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblRemotePath.Location = new System.Drawing.Point(253, 435);
            this.lblRemotePath.Name = "lblRemotePath";
            this.lblRemotePath.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblRemotePath.Size = new System.Drawing.Size(167, 20);
            this.lblRemotePath.TabIndex = 53;
            this.lblRemotePath.Text = "Remote study path (optional)";
            this.lblRemotePath.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // fraAccountSettings
            // 
            this.fraAccountSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fraAccountSettings.Controls.Add(this.groupFTP);
            this.fraAccountSettings.Controls.Add(this.groupDatabase);
            this.fraAccountSettings.Controls.Add(this.txtAccountName);
            this.fraAccountSettings.Controls.Add(this.cmdAdvanced);
            this.fraAccountSettings.Controls.Add(this.lblAccountName);
            this.fraAccountSettings.Location = new System.Drawing.Point(253, 9);
            this.fraAccountSettings.Name = "fraAccountSettings";
            this.fraAccountSettings.Size = new System.Drawing.Size(406, 419);
            this.fraAccountSettings.TabIndex = 51;
            this.fraAccountSettings.TabStop = false;
            this.fraAccountSettings.Text = "Account Settings";
            // 
            // groupFTP
            // 
            this.groupFTP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupFTP.BackColor = System.Drawing.SystemColors.Control;
            this.groupFTP.Controls.Add(this.imgHostNameTip);
            this.groupFTP.Controls.Add(this.imgDomainNameTip);
            this.groupFTP.Controls.Add(this.txtFTPWebRoot);
            this.groupFTP.Controls.Add(this.lblFTPWebRoot);
            this.groupFTP.Controls.Add(this.txtFTPPassword);
            this.groupFTP.Controls.Add(this.txtFTPUserName);
            this.groupFTP.Controls.Add(this.txtFTPHostName);
            this.groupFTP.Controls.Add(this.lblFTPHostName);
            this.groupFTP.Controls.Add(this.lblFTPPassword);
            this.groupFTP.Controls.Add(this.lblFTPUserName);
            this.groupFTP.Location = new System.Drawing.Point(14, 215);
            this.groupFTP.Name = "groupFTP";
            this.groupFTP.Size = new System.Drawing.Size(386, 161);
            this.groupFTP.TabIndex = 28;
            this.groupFTP.TabStop = false;
            this.groupFTP.Text = "FTP Settings";
            // 
            // imgHostNameTip
            // 
            this.imgHostNameTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.imgHostNameTip.Cursor = System.Windows.Forms.Cursors.Default;
            this.imgHostNameTip.Image = global::LighthouseStudio.Core.Properties.Resources.light_on_24;
            this.imgHostNameTip.Location = new System.Drawing.Point(356, 61);
            this.imgHostNameTip.Name = "imgHostNameTip";
            this.imgHostNameTip.Size = new System.Drawing.Size(28, 28);
            this.imgHostNameTip.TabIndex = 45;
            this.imgHostNameTip.TabStop = false;
            this.imgHostNameTip.Click += new System.EventHandler(this.imgHostNameTip_Click);
            // 
            // imgDomainNameTip
            // 
            this.imgDomainNameTip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.imgDomainNameTip.Cursor = System.Windows.Forms.Cursors.Default;
            this.imgDomainNameTip.Image = global::LighthouseStudio.Core.Properties.Resources.light_on_24;
            this.imgDomainNameTip.Location = new System.Drawing.Point(356, 29);
            this.imgDomainNameTip.Name = "imgDomainNameTip";
            this.imgDomainNameTip.Size = new System.Drawing.Size(28, 28);
            this.imgDomainNameTip.TabIndex = 44;
            this.imgDomainNameTip.TabStop = false;
            this.imgDomainNameTip.Click += new System.EventHandler(this.imgDomainNameTip_Click);
            // 
            // txtFTPWebRoot
            // 
            this.txtFTPWebRoot.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFTPWebRoot.Location = new System.Drawing.Point(157, 34);
            this.txtFTPWebRoot.Name = "txtFTPWebRoot";
            this.txtFTPWebRoot.Size = new System.Drawing.Size(193, 20);
            this.txtFTPWebRoot.TabIndex = 36;
            // 
            // lblFTPWebRoot
            // 
            this.lblFTPWebRoot.BackColor = System.Drawing.SystemColors.Control;
            this.lblFTPWebRoot.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblFTPWebRoot.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFTPWebRoot.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFTPWebRoot.Location = new System.Drawing.Point(6, 34);
            this.lblFTPWebRoot.Name = "lblFTPWebRoot";
            this.lblFTPWebRoot.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblFTPWebRoot.Size = new System.Drawing.Size(144, 20);
            this.lblFTPWebRoot.TabIndex = 43;
            this.lblFTPWebRoot.Text = "Web Root URL";
            this.lblFTPWebRoot.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFTPPassword
            // 
            this.txtFTPPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFTPPassword.Location = new System.Drawing.Point(157, 127);
            this.txtFTPPassword.Name = "txtFTPPassword";
            this.txtFTPPassword.Size = new System.Drawing.Size(218, 20);
            this.txtFTPPassword.TabIndex = 39;
            this.txtFTPPassword.UseSystemPasswordChar = true;
            // 
            // txtFTPUserName
            // 
            this.txtFTPUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFTPUserName.Location = new System.Drawing.Point(157, 96);
            this.txtFTPUserName.Name = "txtFTPUserName";
            this.txtFTPUserName.Size = new System.Drawing.Size(218, 20);
            this.txtFTPUserName.TabIndex = 38;
            // 
            // txtFTPHostName
            // 
            this.txtFTPHostName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFTPHostName.Location = new System.Drawing.Point(157, 65);
            this.txtFTPHostName.Name = "txtFTPHostName";
            this.txtFTPHostName.Size = new System.Drawing.Size(193, 20);
            this.txtFTPHostName.TabIndex = 37;
            // 
            // lblFTPHostName
            // 
            this.lblFTPHostName.BackColor = System.Drawing.SystemColors.Control;
            this.lblFTPHostName.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblFTPHostName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFTPHostName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFTPHostName.Location = new System.Drawing.Point(6, 64);
            this.lblFTPHostName.Name = "lblFTPHostName";
            this.lblFTPHostName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblFTPHostName.Size = new System.Drawing.Size(144, 20);
            this.lblFTPHostName.TabIndex = 40;
            this.lblFTPHostName.Text = "Host Name";
            this.lblFTPHostName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFTPPassword
            // 
            this.lblFTPPassword.BackColor = System.Drawing.SystemColors.Control;
            this.lblFTPPassword.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblFTPPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFTPPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFTPPassword.Location = new System.Drawing.Point(6, 126);
            this.lblFTPPassword.Name = "lblFTPPassword";
            this.lblFTPPassword.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblFTPPassword.Size = new System.Drawing.Size(144, 20);
            this.lblFTPPassword.TabIndex = 42;
            this.lblFTPPassword.Text = "FTP Password";
            this.lblFTPPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblFTPUserName
            // 
            this.lblFTPUserName.BackColor = System.Drawing.SystemColors.Control;
            this.lblFTPUserName.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblFTPUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFTPUserName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblFTPUserName.Location = new System.Drawing.Point(6, 95);
            this.lblFTPUserName.Name = "lblFTPUserName";
            this.lblFTPUserName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblFTPUserName.Size = new System.Drawing.Size(144, 20);
            this.lblFTPUserName.TabIndex = 41;
            this.lblFTPUserName.Text = "FTP User Name";
            this.lblFTPUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupDatabase
            // 
            this.groupDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupDatabase.BackColor = System.Drawing.SystemColors.Control;
            this.groupDatabase.Controls.Add(this.cboDatabaseServer);
            this.groupDatabase.Controls.Add(this.txtDBName);
            this.groupDatabase.Controls.Add(this.txtDBUserName);
            this.groupDatabase.Controls.Add(this.txtDBPassword);
            this.groupDatabase.Controls.Add(this.lblDBName);
            this.groupDatabase.Controls.Add(this.lblDBServer);
            this.groupDatabase.Controls.Add(this.lblDBUserName);
            this.groupDatabase.Controls.Add(this.lblDBPassword);
            this.groupDatabase.Location = new System.Drawing.Point(14, 49);
            this.groupDatabase.Name = "groupDatabase";
            this.groupDatabase.Size = new System.Drawing.Size(386, 160);
            this.groupDatabase.TabIndex = 27;
            this.groupDatabase.TabStop = false;
            this.groupDatabase.Text = "Database Settings";
            // 
            // cboDatabaseServer
            // 
            this.cboDatabaseServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboDatabaseServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDatabaseServer.FormattingEnabled = true;
            this.cboDatabaseServer.Location = new System.Drawing.Point(152, 127);
            this.cboDatabaseServer.Name = "cboDatabaseServer";
            this.cboDatabaseServer.Size = new System.Drawing.Size(223, 21);
            this.cboDatabaseServer.TabIndex = 5;
            // 
            // txtDBName
            // 
            this.txtDBName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDBName.Location = new System.Drawing.Point(152, 34);
            this.txtDBName.Name = "txtDBName";
            this.txtDBName.Size = new System.Drawing.Size(223, 20);
            this.txtDBName.TabIndex = 2;
            // 
            // txtDBUserName
            // 
            this.txtDBUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDBUserName.Location = new System.Drawing.Point(152, 65);
            this.txtDBUserName.Name = "txtDBUserName";
            this.txtDBUserName.Size = new System.Drawing.Size(223, 20);
            this.txtDBUserName.TabIndex = 3;
            // 
            // txtDBPassword
            // 
            this.txtDBPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDBPassword.Location = new System.Drawing.Point(152, 96);
            this.txtDBPassword.Name = "txtDBPassword";
            this.txtDBPassword.Size = new System.Drawing.Size(223, 20);
            this.txtDBPassword.TabIndex = 4;
            this.txtDBPassword.UseSystemPasswordChar = true;
            // 
            // lblDBName
            // 
            this.lblDBName.Location = new System.Drawing.Point(3, 34);
            this.lblDBName.Name = "lblDBName";
            this.lblDBName.Size = new System.Drawing.Size(147, 20);
            this.lblDBName.TabIndex = 19;
            this.lblDBName.Text = "Database Name";
            this.lblDBName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDBServer
            // 
            this.lblDBServer.Location = new System.Drawing.Point(3, 127);
            this.lblDBServer.Name = "lblDBServer";
            this.lblDBServer.Size = new System.Drawing.Size(147, 20);
            this.lblDBServer.TabIndex = 23;
            this.lblDBServer.Text = "Database Server";
            this.lblDBServer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDBUserName
            // 
            this.lblDBUserName.Location = new System.Drawing.Point(3, 65);
            this.lblDBUserName.Name = "lblDBUserName";
            this.lblDBUserName.Size = new System.Drawing.Size(147, 20);
            this.lblDBUserName.TabIndex = 21;
            this.lblDBUserName.Text = "Database User Name";
            this.lblDBUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblDBPassword
            // 
            this.lblDBPassword.Location = new System.Drawing.Point(3, 96);
            this.lblDBPassword.Name = "lblDBPassword";
            this.lblDBPassword.Size = new System.Drawing.Size(147, 20);
            this.lblDBPassword.TabIndex = 22;
            this.lblDBPassword.Text = "Database Password";
            this.lblDBPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAccountName
            // 
            this.txtAccountName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAccountName.Location = new System.Drawing.Point(166, 15);
            this.txtAccountName.Name = "txtAccountName";
            this.txtAccountName.Size = new System.Drawing.Size(223, 20);
            this.txtAccountName.TabIndex = 1;
            this.txtAccountName.TextChanged += new System.EventHandler(this.txtAccountName_TextChanged);
            // 
            // cmdAdvanced
            // 
            this.cmdAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAdvanced.AutoSize = true;
            this.cmdAdvanced.Location = new System.Drawing.Point(280, 382);
            this.cmdAdvanced.Name = "cmdAdvanced";
            this.cmdAdvanced.Size = new System.Drawing.Size(120, 25);
            this.cmdAdvanced.TabIndex = 48;
            this.cmdAdvanced.Text = "Advanced...";
            this.cmdAdvanced.UseVisualStyleBackColor = true;
            this.cmdAdvanced.Click += new System.EventHandler(this.cmdAdvanced_Click);
            // 
            // lblAccountName
            // 
            this.lblAccountName.BackColor = System.Drawing.SystemColors.Control;
            this.lblAccountName.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAccountName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAccountName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAccountName.Location = new System.Drawing.Point(4, 14);
            this.lblAccountName.Name = "lblAccountName";
            this.lblAccountName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAccountName.Size = new System.Drawing.Size(160, 20);
            this.lblAccountName.TabIndex = 24;
            this.lblAccountName.Text = "Account Name";
            this.lblAccountName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmdCopyAccount
            // 
            this.cmdCopyAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCopyAccount.FlatAppearance.BorderSize = 0;
            this.cmdCopyAccount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCopyAccount.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
            this.cmdCopyAccount.Location = new System.Drawing.Point(194, 434);
            this.cmdCopyAccount.Name = "cmdCopyAccount";
            this.cmdCopyAccount.Size = new System.Drawing.Size(24, 24);
            this.cmdCopyAccount.TabIndex = 10;
            this.cmdCopyAccount.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCopyAccount.UseVisualStyleBackColor = true;
            this.cmdCopyAccount.Click += new System.EventHandler(this.cmdCopyAccount_Click);
            // 
            // cmdCutAccount
            // 
            this.cmdCutAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCutAccount.FlatAppearance.BorderSize = 0;
            this.cmdCutAccount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCutAccount.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_16;
            this.cmdCutAccount.Location = new System.Drawing.Point(164, 434);
            this.cmdCutAccount.Name = "cmdCutAccount";
            this.cmdCutAccount.Size = new System.Drawing.Size(24, 24);
            this.cmdCutAccount.TabIndex = 9;
            this.cmdCutAccount.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdCutAccount.UseVisualStyleBackColor = true;
            this.cmdCutAccount.Click += new System.EventHandler(this.cmdCutAccount_Click);
            // 
            // cmdPasteAccount
            // 
            this.cmdPasteAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdPasteAccount.FlatAppearance.BorderSize = 0;
            this.cmdPasteAccount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdPasteAccount.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_16;
            this.cmdPasteAccount.Location = new System.Drawing.Point(224, 434);
            this.cmdPasteAccount.Name = "cmdPasteAccount";
            this.cmdPasteAccount.Size = new System.Drawing.Size(24, 24);
            this.cmdPasteAccount.TabIndex = 11;
            this.cmdPasteAccount.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdPasteAccount.UseVisualStyleBackColor = true;
            this.cmdPasteAccount.Click += new System.EventHandler(this.cmdPasteAccount_Click);
            // 
            // cmdDeleteAccount
            // 
            this.cmdDeleteAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdDeleteAccount.Location = new System.Drawing.Point(82, 434);
            this.cmdDeleteAccount.Name = "cmdDeleteAccount";
            this.cmdDeleteAccount.Size = new System.Drawing.Size(76, 25);
            this.cmdDeleteAccount.TabIndex = 8;
            this.cmdDeleteAccount.Text = "Delete";
            this.cmdDeleteAccount.UseVisualStyleBackColor = true;
            this.cmdDeleteAccount.Click += new System.EventHandler(this.cmdDeleteAccount_Click);
            // 
            // cmdAddAccount
            // 
            this.cmdAddAccount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAddAccount.Location = new System.Drawing.Point(2, 434);
            this.cmdAddAccount.Name = "cmdAddAccount";
            this.cmdAddAccount.Size = new System.Drawing.Size(76, 25);
            this.cmdAddAccount.TabIndex = 7;
            this.cmdAddAccount.Text = "Add";
            this.cmdAddAccount.UseVisualStyleBackColor = true;
            this.cmdAddAccount.Click += new System.EventHandler(this.cmdAddAccount_Click);
            // 
            // lvAccounts
            // 
            this.lvAccounts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lvAccounts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnAccountName});
            this.lvAccounts.FullRowSelect = true;
            this.lvAccounts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAccounts.HideSelection = false;
            this.lvAccounts.Location = new System.Drawing.Point(3, 3);
            this.lvAccounts.Name = "lvAccounts";
            this.lvAccounts.Size = new System.Drawing.Size(245, 425);
            this.lvAccounts.TabIndex = 0;
            this.lvAccounts.UseCompatibleStateImageBehavior = false;
            this.lvAccounts.View = System.Windows.Forms.View.Details;
            this.lvAccounts.Click += new System.EventHandler(this.lvAccounts_Click);
            this.lvAccounts.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvAccounts_KeyDown);
            this.lvAccounts.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvAccounts_MouseMove);
            // 
            // columnAccountName
            // 
            this.columnAccountName.Text = "Account";
            this.columnAccountName.Width = 239;
            // 
            // tabAdminModule
            // 
            this.tabAdminModule.BackColor = System.Drawing.SystemColors.Control;
            this.tabAdminModule.Controls.Add(this.txtAdminModifyPassword);
            this.tabAdminModule.Controls.Add(this.txtAdminReadPassword);
            this.tabAdminModule.Controls.Add(this.txtAdminUserName);
            this.tabAdminModule.Controls.Add(this.lblAdminUserName);
            this.tabAdminModule.Controls.Add(this.lblAdminReadPassword);
            this.tabAdminModule.Controls.Add(this.lblAdminModifyPassword);
            this.tabAdminModule.Location = new System.Drawing.Point(4, 22);
            this.tabAdminModule.Name = "tabAdminModule";
            this.tabAdminModule.Padding = new System.Windows.Forms.Padding(3);
            this.tabAdminModule.Size = new System.Drawing.Size(665, 500);
            this.tabAdminModule.TabIndex = 2;
            this.tabAdminModule.Text = "Admin Module";
            // 
            // txtAdminModifyPassword
            // 
            this.txtAdminModifyPassword.Location = new System.Drawing.Point(218, 73);
            this.txtAdminModifyPassword.Name = "txtAdminModifyPassword";
            this.txtAdminModifyPassword.Size = new System.Drawing.Size(222, 20);
            this.txtAdminModifyPassword.TabIndex = 2;
            // 
            // txtAdminReadPassword
            // 
            this.txtAdminReadPassword.Location = new System.Drawing.Point(218, 42);
            this.txtAdminReadPassword.Name = "txtAdminReadPassword";
            this.txtAdminReadPassword.Size = new System.Drawing.Size(222, 20);
            this.txtAdminReadPassword.TabIndex = 1;
            // 
            // txtAdminUserName
            // 
            this.txtAdminUserName.Location = new System.Drawing.Point(218, 11);
            this.txtAdminUserName.Name = "txtAdminUserName";
            this.txtAdminUserName.Size = new System.Drawing.Size(222, 20);
            this.txtAdminUserName.TabIndex = 0;
            // 
            // lblAdminUserName
            // 
            this.lblAdminUserName.BackColor = System.Drawing.SystemColors.Control;
            this.lblAdminUserName.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAdminUserName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAdminUserName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAdminUserName.Location = new System.Drawing.Point(6, 11);
            this.lblAdminUserName.Name = "lblAdminUserName";
            this.lblAdminUserName.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAdminUserName.Size = new System.Drawing.Size(203, 20);
            this.lblAdminUserName.TabIndex = 14;
            this.lblAdminUserName.Text = "User Name";
            this.lblAdminUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAdminReadPassword
            // 
            this.lblAdminReadPassword.BackColor = System.Drawing.SystemColors.Control;
            this.lblAdminReadPassword.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAdminReadPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAdminReadPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAdminReadPassword.Location = new System.Drawing.Point(6, 42);
            this.lblAdminReadPassword.Name = "lblAdminReadPassword";
            this.lblAdminReadPassword.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAdminReadPassword.Size = new System.Drawing.Size(203, 20);
            this.lblAdminReadPassword.TabIndex = 15;
            this.lblAdminReadPassword.Text = "Read-Only Password";
            this.lblAdminReadPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAdminModifyPassword
            // 
            this.lblAdminModifyPassword.BackColor = System.Drawing.SystemColors.Control;
            this.lblAdminModifyPassword.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblAdminModifyPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAdminModifyPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAdminModifyPassword.Location = new System.Drawing.Point(6, 73);
            this.lblAdminModifyPassword.Name = "lblAdminModifyPassword";
            this.lblAdminModifyPassword.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAdminModifyPassword.Size = new System.Drawing.Size(203, 20);
            this.lblAdminModifyPassword.TabIndex = 16;
            this.lblAdminModifyPassword.Text = "Read-Modify Password";
            this.lblAdminModifyPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.Location = new System.Drawing.Point(597, 544);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(75, 25);
            this.cmdClose.TabIndex = 1;
            this.cmdClose.Text = "Close";
            this.cmdClose.UseVisualStyleBackColor = true;
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // WebUploadForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(684, 581);
            this.ControlBox = false;
            this.Controls.Add(this.cmdClose);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "WebUploadForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Hosting Management";
            this.Load += new System.EventHandler(this.WebUploadForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.WebUploadForm_HelpRequested);
            this.tabControl.ResumeLayout(false);
            this.tabHosting.ResumeLayout(false);
            this.multiPanelHosting.ResumeLayout(false);
            this.panelHostingSettings.ResumeLayout(false);
            this.panelHostingSettings.PerformLayout();
            this.panelHostingProjects.ResumeLayout(false);
            this.panelHostingProjects.PerformLayout();
            this.tabSelfHosting.ResumeLayout(false);
            this.tabSelfHosting.PerformLayout();
            this.fraAccountSettings.ResumeLayout(false);
            this.fraAccountSettings.PerformLayout();
            this.groupFTP.ResumeLayout(false);
            this.groupFTP.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgHostNameTip)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgDomainNameTip)).EndInit();
            this.groupDatabase.ResumeLayout(false);
            this.groupDatabase.PerformLayout();
            this.tabAdminModule.ResumeLayout(false);
            this.tabAdminModule.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
