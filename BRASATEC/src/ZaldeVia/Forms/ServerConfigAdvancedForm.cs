/*
 * Edits a RemoteAccount's advanced server settings in a modal dialog: database host, port and
 * driver, three relative survey paths, and, unless ManualUpload is set, the FTP connection type,
 * port, transfer and FTPS modes, active-mode port limits, default remote folder and per-folder
 * Unix permissions. A tree on the left picks which MultiPanel page is shown, through each node's
 * Tag. Load copies Account into the controls, and OK runs Verify and then Save, which writes the
 * controls back, so Account must be set before the form loads. Folder permissions are kept as
 * three-digit strings in the list's second column, and m_bIgnoreEvents stops the permission areas,
 * the numeric box and that cell from updating one another in a loop. GetControls exposes the form,
 * the tree and the current page's controls as wrappers.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Controls;
using BRASATEC.Windows.Application;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Modules;
using AldeTix.Wcf.Classes;
using AldeTix.Wcf.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Forms
{
    #region ServerConfigAdvancedForm class
    /// <summary>
    /// Advanced server configuration form
    /// </summary>
    public class ServerConfigAdvancedForm : Form , IJintControlProviderForm
    {
        /// <summary>
        /// Format string whose {0} takes the selected folder's name. The designer also uses it
        /// unformatted as the header label's initial text.
        /// </summary>
        private const string PermissionHeader = "Please select the new permissions for the directory \"{0}\"";

        /// <summary>
        /// Set to true around code that changes permission controls itself, and each permission
        /// handler returns at once while it is set.
        /// </summary>
        private bool m_bIgnoreEvents;
        /// <summary>
        /// Captured in Load together with the two fields below, and used by RemoveActiveNode and
        /// AddActiveNode.
        /// </summary>
        private TreeNode ftpConnectionNode;
        private TreeNode activeModeNode;
        /// <summary>
        /// Position of Active Mode among the FTP Connection children, so a reinserted node goes
        /// back to the same place.
        /// </summary>
        private int activeModeNodeIndex;

        private System.ComponentModel.IContainer components;
        private Button cmdCancel;
        private Button cmdOK;
        private GroupBox fraPermissions;
        private ListView lvFolderPerm;
        private ColumnHeader FolderNameColumn;
        private ColumnHeader PermissionsColumn;
        private Label lblPermissionHeader;
        private UnixPermissionArea ctlOwnerPerm;
        private UnixPermissionArea ctlGroupPerm;
        private UnixPermissionArea ctlPublicPerm;
        private Label lblPermissions;
        private NumericTextBox txtPermissions;
        private Button cmdResetDefault;
        private TreeView tvOptions;
        private MultiPanel multiPanel;
        private MultiPanelPage panelDBSettings;
        private MultiPanelPage panelFTPConnection;
        private MultiPanelPage panelFTPActive;
        private MultiPanelPage panelFTPPaths;
        private MultiPanelPage panelFTPPermissions;
        private MultiPanelPage panelEmpty;
        private NumericTextBox txtDBPort;
        private Label lblDBPort;
        private Label lblDBHostName;
        private TextBox txtDBHostName;
        private ComboBox cboFTPConnectionType;
        private Label lblFTPConnectionType;
        private NumericTextBox txtPort;
        private Label lblPort;
        private Label lblTransferMode;
        private RadioButton optActive;
        private RadioButton optPassive;
        private CheckBox chkLimitLocalPorts;
        private Label lblLimitPorts;
        private NumericTextBox txtHighestPort;
        private NumericTextBox txtLowestPort;
        private Label lblHighest;
        private Label lblLowest;
        private TextBox txtDefaultRemoteDir;
        private Label lblDefaultRemoteDir;
        private MultiPanelPage panelSurveyPaths;
        private SyntaxEditor txtAdminPath;
        private SyntaxEditor txtCgiPath;
        private SyntaxEditor txtGraphicsPath;
        private Label lblAdminPath;
        private Label lblCgiPath;
        private Label lblGraphicsPath;
        private Label lblDBCustom;
        private SyntaxEditor txtCustomDBString;
        private RadioButton optExplicit;
        private RadioButton optImplicit;
        private Label lblFTPSMode;
        private Panel panel2;
        private Panel panel1;

        /// <summary>
        /// Account
        /// </summary>
        public RemoteAccount Account { get; set; }

        /// <summary>
        /// Study remote upload
        /// </summary>
        public bool ManualUpload { set; get; }

        /// <summary>
        /// Remote study location
        /// </summary>
        public string RemoteStudyPath { set; get; }

        /// <summary>
        /// Help context id
        /// </summary>
        private string HelpContextId { set; get; }

        /// <summary>
        /// Standard dialog constructor
        /// </summary>
		public ServerConfigAdvancedForm()
		{
            // Only builds the controls. Account is not read until Load, so it can be assigned
            // between construction and showing.
            InitializeComponent();
		}

        #region IJintControl Implementation

        /// <summary>
        /// Gets the unique identifiers of the objects in this form
        /// </summary>
        /// <returns>a collection of objects on the form encapsulated as ActiveX controls</returns>
        public IEnumerable<IJintControl> GetControls()
        {
            // the form itself
            yield return new JintWinFormsForm(this, "FormServerConfiguration");
            // The sequence is produced lazily, so the switch below reads the selected node only
            // when enumeration gets past the form and the tree.
            yield return new JintWinFormsTreeView(tvOptions, "TreeViewOptions");
            // FullPath joins node texts with the tree's path separator, a backslash by default.
            // Only the controls on the selected page are exposed, and any path not listed here
            // adds nothing.
            switch (tvOptions.SelectedNode.FullPath)
            {
                // The custom driver editor on this page is not exposed, only the host and port
                // boxes.
                case ("Database Settings"):
                    yield return new JintWinFormsTextBox(txtDBHostName, "TextBoxDatabaseServerHost");
                    yield return new JintWinFormsTextBox(txtDBPort, "TextBoxDatabaseServerPort");
                    break;
                case ("FTP Connection"):
                    yield return new JintWinFormsComboBox(cboFTPConnectionType, "ComboboxFtpConnectionType");
                    yield return new JintWinFormsTextBox(txtPort, "TextBoxPort");
                    yield return new JintWinFormsRadioButton(optPassive, "RadioPassiveMode");
                    yield return new JintWinFormsRadioButton(optActive, "RadioActiveMode");
                    yield return new JintWinFormsRadioButton(optImplicit, "RadioImplicit");
                    yield return new JintWinFormsRadioButton(optExplicit, "RadioExplicit");
                    break;
                // This page can match only while the Active Mode node is in the tree, because an
                // SSH selection removes it.
                case("FTP Connection\\Active Mode"):
                    yield return new JintWinFormsCheckBox(chkLimitLocalPorts, "CheckboxLimitLocalPorts");
                    yield return new JintWinFormsTextBox(txtLowestPort, "TextBoxLowestPort");
                    yield return new JintWinFormsTextBox(txtHighestPort, "TextBoxHighestPort");
                    break;
                case ("FTP Connection\\Folder Paths"):
                    yield return new JintWinFormsTextBox(txtDefaultRemoteDir, "TextBoxFtpRemoteDirectory");
                    break;
                case ("FTP Connection\\Folder Permissions"):
                    yield return new JintWinFormsListView(lvFolderPerm, "ListViewFolderPermissions");
                    yield return new JintWinFormsTextBox(txtPermissions, "TextBoxPermissions");
                    yield return new JintWinFormsButton(cmdResetDefault, "ButtonResetToDefault");
                    break;
                // Survey Paths and any other page fall through here, so they expose only the form
                // and the tree.
                default:
                    break;
            }
        }

        /// <summary>
        /// These explicit implementations forward to Form.ShowDialog for the interface.
        /// </summary>
        DialogResult IJintControlProviderForm.ShowDialog()
        {
            return ShowDialog();
        }

        DialogResult IJintControlProviderForm.ShowDialog(IWin32Window parent)
        {
            return ShowDialog(parent);
        }

        /// <summary>
        /// Returns Control.Name, which the designer sets to "ServerConfigAdvancedForm".
        /// </summary>
        string IJintControlProvider.Name { get { return this.Name; } }

        #endregion

        /// <summary>
        /// Form loading - set up the form controls
        /// </summary>
        /// <param name="sender">Object initiating call to this method</param>
        /// <param name="e">Event arguments</param>
        private void ServerConfigAdvancedForm_Load(object sender, EventArgs e)
        {
            // The Active Mode node and its position are captured here, so AddActiveNode can put it
            // back in the same place after an SSH selection removes it.
            ftpConnectionNode = tvOptions.Nodes["FTPConnection"];
            // This lookup runs before the ManualUpload branch removes FTP Connection. After that
            // removal Nodes["FTPConnection"] returns null.
            activeModeNode = ftpConnectionNode.Nodes["FTPActive"];
            activeModeNodeIndex = ftpConnectionNode.Nodes.IndexOf(activeModeNode);

			// Only the admin and graphics editors get the HTML language, and the CGI path editor
			// keeps its default.
			txtAdminPath.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
		    txtGraphicsPath.Document.Language = GlobalVariablesSingleton.HtmlLanguage;
            // Read later by the HelpRequested handler.
            HelpContextId = "HID_WEB_UPLOAD_2";

            // The FTP controls then keep their designer defaults. Save skips them and Verify
            // returns before checking them.
            if (ManualUpload)
            {
                // do not show FTP settings
                tvOptions.Nodes.RemoveByKey("FTPConnection");
            } else
            {
                // set FTP type
                cboFTPConnectionType.SelectedIndex = (int) Account.FTP.Connection;
                // Stored as text, and the box allows it to be empty because the port is optional.
                txtPort.Text = Account.FTP.Port;

                // set passive or active mode
                if (Account.FTP.Passive)
                {
                    // The two mode radios share panel1, so checking one clears the other.
                    optPassive.Checked = true;
                }
                else
                {
                    optActive.Checked = true;
                }

                // set explicit or implicit mode
                if (Account.FTP.Explicit)
                {
                    // The FTPS radios share panel2 and clear one another in the same way.
                    optExplicit.Checked = true;
                }
                else
                {
                    optImplicit.Checked = true;
                }

                // CheckedChanged fires only if the value actually changes, so when it stays false
                // the explicit UpdateSettingsUI call below is still needed.
                chkLimitLocalPorts.Checked = Account.FTP.LimitLocalPorts;
                txtHighestPort.Text = Account.FTP.HigherPort;
                txtLowestPort.Text = Account.FTP.LowerPort;
                txtDefaultRemoteDir.Text = Account.FTP.DefaultRemoteFolder;

                // Enables or disables the port-range controls to match the checkbox.
                UpdateSettingsUI();
                // Laid over the designer defaults, so a folder with an empty stored value keeps
                // its default.
                FolderPermToUI();
                // Editing stays disabled until a folder is picked in the list.
                FolderUIEnable(false);

                // Places the box just to the right of its label.
                txtPermissions.Left = lblPermissions.Right + 5;
            }

            // set user defined paths
            txtAdminPath.Text = Account.AdminPath;
            txtCgiPath.Text = Account.CgiBinPath;
            txtGraphicsPath.Text = Account.GraphicsPath;

            // set database settings
            txtDBHostName.Text = Account.Database.HostName;
            // The port box has MaxLength 5 and allows an empty value.
            txtDBPort.Text = Account.Database.Port;
            // The custom driver field is shown only for MSSQL, but Save stores its text for every
            // server type.
            if (Account.Database.Server != EDatabaseServerType.Enum.MSSQL)
            {
                txtCustomDBString.Visible = false;
                lblDBCustom.Visible = false;
            } else
            {
                // Loaded only for MSSQL. For other server types the editor keeps its designer
                // default.
                txtCustomDBString.Text = Account.Database.CustomDriver;
            }

            // expand the options
            foreach (TreeNode node in tvOptions.Nodes.Cast<TreeNode>())
            {
                // TreeNodeCollection is non-generic, hence the Cast above. Expanding shows the FTP
                // children when that node is present.
                node.Expand();
            }

            // start on the first option
            tvOptions.SelectedNode = tvOptions.Nodes[0];

        }

        /// <summary>
        /// Shows the current help file for this dialog
        /// </summary>
        /// <param name="sender">Object initiating call to this method</param>
        /// <param name="hlpevent">Help event arguments</param>
        private void ServerConfigAdvancedForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Qualified in full because System.Windows.Forms also has a HelpProvider type.
            BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marking the event handled stops it from going on to parent controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// OK button clicked - verify and save the server configuration
        /// </summary>
        /// <param name="sender">Object initiating call to this method</param>
        /// <param name="e">Event arguments</param>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Verify shows its own message, selects the page and focuses the bad control before
            // returning false.
            if (!Verify())
            {
                return;
            }

            // Save is reached only after every check passes, so invalid input is not copied into
            // Account.
            Save();

            // Setting DialogResult closes the modal dialog. On a failed Verify the dialog stays
            // open.
            DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Each toggle only enables or disables the port-range controls, and their values are kept.
        /// </summary>
        private void chkLimitLocalPorts_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSettingsUI();
        }

        private void lvFolderPerm_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvFolderPerm.SelectedItems.Count == 0)
            {
                // With no selection, the CheckChanged handlers would read SelectedItems[0], which
                // does not exist. The flag keeps them from running while everything is cleared.
                m_bIgnoreEvents = true;
                ctlOwnerPerm.Octal = 0;
                ctlGroupPerm.Octal = 0;
                ctlPublicPerm.Octal = 0;
                txtPermissions.Text = "";
                m_bIgnoreEvents = false;
                FolderUIEnable(false);
                return;
            }

            FolderUIEnable(true);
            // SubItems[0] is the folder name and SubItems[1] its three-digit permission string.
            lblPermissionHeader.Text = string.Format(PermissionHeader, lvFolderPerm.SelectedItems[0].SubItems[0].Text);

            // Comes from the designer default, from a stored account value, or from an earlier
            // edit in this dialog.
            string strPermissions = lvFolderPerm.SelectedItems[0].SubItems[1].Text;

            // The guard stops the CheckChanged handlers from rewriting the list cell while the
            // controls load the selected folder's value.
            m_bIgnoreEvents = true;
            // The stored text must have at least three characters, each a digit 0-7 (one per
            // group). Example: "703" gives owner 7, group 0, public 3.
            ctlOwnerPerm.Octal = strPermissions[0] - '0';
            ctlGroupPerm.Octal = strPermissions[1] - '0';
            ctlPublicPerm.Octal = strPermissions[2] - '0';
            txtPermissions.Text = strPermissions;
            m_bIgnoreEvents = false;
        }

        /// <summary>
        /// Both arguments are ignored, and the new value is read back from the control's Octal.
        /// </summary>
        private void ctlOwnerPerm_CheckChanged(CheckBox sender, int iOctal)
        {
            if (m_bIgnoreEvents) return;

            // Replaces only the first digit and keeps the other two. Example: "703" with owner 5
            // becomes "503".
            ChangePermission(ctlOwnerPerm.Octal +
                lvFolderPerm.SelectedItems[0].SubItems[1].Text.Substring(1));
        }

        private void ctlGroupPerm_CheckChanged(CheckBox sender, int iOctal)
        {
            if (m_bIgnoreEvents) return;
            // The current cell must have three characters for strPermissions[2] to exist.
            string strPermissions = lvFolderPerm.SelectedItems[0].SubItems[1].Text;
            // Replaces only the middle digit. Example: "703" with group 5 becomes "753".
            ChangePermission(strPermissions[0] + ctlGroupPerm.Octal.ToString() + strPermissions[2]);
        }

        private void ctlPublicPerm_CheckChanged(CheckBox sender, int iOctal)
        {
            if (m_bIgnoreEvents) return;

            // Keeps the first two digits and replaces the last. Example: "703" with public 5
            // becomes "705".
            ChangePermission(
                lvFolderPerm.SelectedItems[0].SubItems[1].Text.Substring(0, 2).ToString() +
                ctlPublicPerm.Octal.ToString());
        }

        /// <summary>
        /// Raised by the NumericTextBox on each edit, including one made by Reset to Default.
        /// </summary>
        private void txtPermissions_Change(System.Object Sender, System.EventArgs e)
        {
            // When ChangePermission or the selection handler sets this text, the flag is on and
            // the handler does nothing.
            if (m_bIgnoreEvents) return;

            // The flag stops the three permission areas' CheckChanged handlers from writing back
            // into the list while they are being reset here.
            m_bIgnoreEvents = true;
            ctlOwnerPerm.Octal = 0;
            ctlGroupPerm.Octal = 0;
            ctlPublicPerm.Octal = 0;
            // Array order is owner, group, public, matching the digit positions in the string.
            UnixPermissionArea[] ctls = { ctlOwnerPerm, ctlGroupPerm, ctlPublicPerm };
            for (int i = 0; i < txtPermissions.TextLength; i++)
            {
                // Each typed digit is masked to its low three bits, so "9" becomes 1. With
                // MaxLength 3 at most three groups are set, and groups past the typed length stay
                // 0. Example: "75" sets owner 7, group 5, public 0.
                ctls[i].Octal = (txtPermissions.Text[i] - '0') & 7;
            }
            // Cleared before the cell is written, because that write does not go through the
            // permission areas.
            m_bIgnoreEvents = false;

            // The list cell is always rewritten as three digits from the controls, so a partial
            // entry like "75" is stored as "750".
            lvFolderPerm.SelectedItems[0].SubItems[1].Text =
                ctlOwnerPerm.Octal.ToString() +
                ctlGroupPerm.Octal.ToString() +
                ctlPublicPerm.Octal.ToString();

        }
        
        /// <summary>
        /// Setting the text runs txtPermissions_Change with the flag off, so the three areas and
        /// the list cell both take the default. Example: admin resets to "703".
        /// </summary>
        private void cmdResetDefault_Click(object sender, EventArgs e)
        {
            // Each item's Tag holds its default permission string.
            txtPermissions.Text = (string)lvFolderPerm.SelectedItems[0].Tag;            
        }

        /// <summary>
        /// Runs after each change of tree selection and shows the page that the node points to.
        /// </summary>
        private void tvOptions_AfterSelect(object sender, TreeViewEventArgs e) {
            if (e.Node != null) {
                // Each tree node's Tag holds the page it shows.
                multiPanel.SelectedPage = (MultiPanelPage)e.Node.Tag;
            } else {
                // The blank page is shown when the event carries no node.
                multiPanel.SelectedPage = this.panelEmpty;
            }
        }

        private void cboFTPConnectionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The enum value comes from the combo index, which relies on the same order as in
            // Load. An index of -1 matches no case and changes nothing.
            switch ((EFtpConnection.Enum)cboFTPConnectionType.SelectedIndex)
            {
                // FTP has a transfer mode but no FTPS mode choice.
                case EFtpConnection.Enum.FTP:
                    // panel1 holds the passive and active radios, and panel2 holds the implicit
                    // and explicit radios.
                    panel1.Enabled = true;
                    panel2.Enabled = false;
                    AddActiveNode();
                    break;
                case EFtpConnection.Enum.SSL:
                    panel1.Enabled = true;
                    panel2.Enabled = true;
                    AddActiveNode();
                    break;
                // SFTP uses neither transfer mode nor FTPS mode, so the Active Mode page is
                // removed from the tree.
                case EFtpConnection.Enum.SSH:
                    panel1.Enabled = false;
                    panel2.Enabled = false;
                    RemoveActiveNode();
                    break;
                // Auto-detect enables both mode groups and the Active Mode page, the same as FTPS
                // (SSL).
                case EFtpConnection.Enum.AUTO_DETECT:
                    panel1.Enabled = true;
                    panel2.Enabled = true;
                    AddActiveNode();
                    break;
                default: break;
            }
        }

        private void RemoveActiveNode()
        {
            // IndexOf returns -1 when the node is not a child here.
            int idx = ftpConnectionNode.Nodes.IndexOf(activeModeNode);
            // The node may already be absent, so removal is skipped when it is not found.
            if (idx > -1)
            {
                ftpConnectionNode.Nodes.RemoveAt(idx);
            }
        }

        private void AddActiveNode()
        {
            // The check keeps repeated non-SSH selections from inserting the node twice.
            if (ftpConnectionNode.Nodes.IndexOf(activeModeNode) == -1)
            {
                // Example: at load Active Mode is child 0 of FTP Connection, so it is reinserted
                // ahead of Folder Paths and Folder Permissions.
                ftpConnectionNode.Nodes.Insert(activeModeNodeIndex, activeModeNode);
            }
        }

        private void FolderPermToUI()
        {
            // Five values in the order of the designer's list items. The loop below indexes this
            // array by list position, so the list may hold at most five items.
            string[] strPerm = {Account.FTP.RemoteStudyFolderPermissions,
                Account.FTP.AdminFolderPermissions, Account.FTP.DBSetupFolderPermissions,
                Account.FTP.CgiBinFolderPermissions, Account.FTP.GraphicsFolderPermissions};
            
            for (int i = 0; i < lvFolderPerm.Items.Count; i++)
            {
                // An empty stored value keeps the list's default for that folder. Array order must
                // match the list item order.
                if (strPerm[i] != "")
                {
                    lvFolderPerm.Items[i].SubItems[1].Text = strPerm[i];
                }
            }
        }

        private void FolderUIToPerm()
        {
            // Item order is Remote study, admin, db_setup, cgi-bin, graphics, matching
            // FolderPermToUI.
            Account.FTP.RemoteStudyFolderPermissions = lvFolderPerm.Items[0].SubItems[1].Text;            
            Account.FTP.AdminFolderPermissions = lvFolderPerm.Items[1].SubItems[1].Text;            
            Account.FTP.DBSetupFolderPermissions = lvFolderPerm.Items[2].SubItems[1].Text;            
            Account.FTP.CgiBinFolderPermissions = lvFolderPerm.Items[3].SubItems[1].Text;            
            Account.FTP.GraphicsFolderPermissions = lvFolderPerm.Items[4].SubItems[1].Text;       
        }

        /// <summary>
        /// The list itself stays enabled so that a folder can still be picked.
        /// </summary>
        private void FolderUIEnable(bool bEnable)
        {
            lblPermissionHeader.Enabled = bEnable;
            lblPermissions.Enabled = bEnable;
            ctlOwnerPerm.Enabled = bEnable;
            ctlGroupPerm.Enabled = bEnable;
            ctlPublicPerm.Enabled = bEnable;
            txtPermissions.Enabled = bEnable;
            cmdResetDefault.Enabled = bEnable;
        }

        private void ChangePermission(string strPerm)
        {
            // The cell is written first so that the text box below copies the new value from it.
            lvFolderPerm.SelectedItems[0].SubItems[1].Text = strPerm;

            // Setting the text would otherwise fire txtPermissions_Change and parse the same value
            // back into the controls.
            m_bIgnoreEvents = true;
            // Reading back the cell keeps the text box equal to the stored string.
            txtPermissions.Text = lvFolderPerm.SelectedItems[0].SubItems[1].Text;
            m_bIgnoreEvents = false;
        }

        private void UpdateSettingsUI()
        {
            // Only enabled state changes. The port values are kept and are saved whatever the
            // checkbox state.
            bool bChecked = chkLimitLocalPorts.Checked;

            lblLimitPorts.Enabled = bChecked;

            lblHighest.Enabled = bChecked;
            txtHighestPort.Enabled = bChecked;
            lblLowest.Enabled = bChecked;
            txtLowestPort.Enabled = bChecked;

        }

        /// <summary>
        /// Checks run in order: script in the CGI path, script verification for the admin and
        /// graphics paths, then the FTP port checks unless ManualUpload is set. The first failure
        /// returns false with its page selected.
        /// </summary>
        private bool Verify()
        {
            // Matches a [% ... %] script block, lazily and across lines.
            var scriptRegex = new Regex(@"\[%.*?%\]", RegexOptions.Singleline);

            // The CGI path may not contain script at all, while the admin and graphics paths may
            // contain script that is then verified.
            if (scriptRegex.IsMatch(txtCgiPath.Text))
            {
                // Nodes[1] is Survey Paths.
                tvOptions.SelectedNode = tvOptions.Nodes[1];
                // The label text is reused to name the field in the warning.
                MessageBox.Show(this, lblCgiPath.Text + " cannot contain Valletec Script.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtCgiPath.Focus();
                return false;
            }

            // validate advanced settings paths
            if (scriptRegex.IsMatch(txtAdminPath.Text) || scriptRegex.IsMatch(txtGraphicsPath.Text))
            {
                // Collects the results of both paths so they appear together in one verify form.
                var vrc = new VerifyResultCollection();
                // Uses the active symbol table, or a new authoring table when none is active.
                var symTable = SymbolTables.ActiveSymbolTable ?? new SymbolTables(SymbolTables.SymbolTypes.AUTHORING);

                const string message = "Advanced Server Configuration Admin Path - ";
                // The prefix passed in tells which field each reported problem came from.
                ScriptMethods.VerifyScriptInText(txtAdminPath.Text, symTable, vrc, message);
                const string message2 = "Advanced Server Configuration Graphics Path - ";
                ScriptMethods.VerifyScriptInText(txtGraphicsPath.Text, symTable, vrc, message2);

                // Warnings alone let the user confirm and continue, while errors block saving.
                if (vrc.ErrorCount > 0 || vrc.WarningCount > 0)
                {
                    tvOptions.SelectedNode = tvOptions.Nodes[1]; // Survey Paths tab
                    // Any answer other than Yes keeps the dialog open. Saving continues only when
                    // the user accepts.
                    if (System.Windows.Forms.DialogResult.Yes != GlobalVariablesSingleton.Study.ShowVerifyForm(vrc, true, true,
                        "There are warnings in the questionnaire.  Are you sure you want to continue?",
                        "Unable to save settings due to errors in the survey paths.  Please fix the errors and try again."))
                    {
                        return false;
                    }
                }
            }
            // With manual upload the FTP settings are hidden and not saved, so they are not
            // checked.
            if (ManualUpload)
            {
                // The survey-path checks above still apply with manual upload.
                return true;
            }

			#region FTP Advanced Settings
			// a port number of between 1 and 65535 must be specified
			if (txtPort.Text.Length > 0 && !txtPort.VerifyBetween("Port", 1, 65535))
			{
				// A port such as 0 or 70000 fails the range check and leads here. An empty port
				// skips the check.
				tvOptions.SelectedNode = tvOptions.Nodes["FTPConnection"]; // FTP tab
				txtPort.Focus();
				return false;
			}

			// if FTP active-mode selected, validate port range
			if (cboFTPConnectionType.SelectedIndex < (int)EFtpConnection.Enum.SSH
                && optActive.Checked && chkLimitLocalPorts.Checked)
			{
				// With the combo order FTP, FTPS (SSL), SFTP (SSH), Auto-detect, the index test
				// admits FTP and FTPS. The range is checked only when active mode and the limit
				// box are both on.
				if (!txtLowestPort.VerifyBetween("Lowest available port", 1, 65535))
				{
					// Nodes[0] is Active Mode, which is present here because SSH is excluded
					// above.
					tvOptions.SelectedNode = tvOptions.Nodes["FTPConnection"].Nodes[0];
					txtLowestPort.Focus();
					return false;
				}
				if (!txtHighestPort.VerifyBetween("Highest available port", 1, 65535))
				{
					tvOptions.SelectedNode = tvOptions.Nodes["FTPConnection"].Nodes[0];
					txtHighestPort.Focus();
					return false;
				}
				// Equal values pass, giving a range of one port.
				if (txtLowestPort.TextAsLong > txtHighestPort.TextAsLong)
				{
					// Compared as numbers, not text. Example: lowest 5000 and highest 4000 fails,
					// while 900 and 4000 passes although "900" sorts after "4000" as text.
					tvOptions.SelectedNode = tvOptions.Nodes["FTPConnection"].Nodes[0];
					MessageBox.Show("Lowest available port number must be less than the highest available port number.",
						"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					txtLowestPort.Focus();
					return false;
				}
			}            
			#endregion

            // Reached when every check applicable to the current settings has passed.
            return true;
        }

        private void Save()
        {
            // save advanced settings paths
			Account.CgiBinPath = txtCgiPath.Text.Trim();
			// The three paths are trimmed before they are stored, and the FTP port strings below
			// are stored as typed.
			Account.AdminPath = txtAdminPath.Text.Trim();
            Account.GraphicsPath = txtGraphicsPath.Text.Trim();

            Account.Database.HostName = txtDBHostName.Text.Trim();
            Account.Database.Port = txtDBPort.Text.Trim();
            // Written for every server type, including those where the editor was hidden.
            Account.Database.CustomDriver = txtCustomDBString.Text.Trim();

            if (!ManualUpload)
            {
                // The reverse of the index assignment in Load, relying on the same item order.
                Account.FTP.Connection = (EFtpConnection.Enum)cboFTPConnectionType.SelectedIndex;
                Account.FTP.Passive = optPassive.Checked;
                Account.FTP.Explicit = optExplicit.Checked; // only applicable if SSL connection
                // Can be empty, because Verify checks the port only when text is present.
                Account.FTP.Port = txtPort.Text;
                Account.FTP.LowerPort = txtLowestPort.Text;
                Account.FTP.HigherPort = txtHighestPort.Text;
                Account.FTP.LimitLocalPorts = chkLimitLocalPorts.Checked;
                Account.FTP.DefaultRemoteFolder = txtDefaultRemoteDir.Text.Trim();
                // Copies the five list cells back in the fixed folder order.
                FolderUIToPerm(); // required for form validation
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components that need disposal, and may be null.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds every control, page and tree node. The five folder rows get defaults 707, 703,
        /// 707, 701 and 707, and each Tag holds the same string for Reset to Default. Tree node
        /// Names such as "FTPConnection" and "FTPActive" are the keys used in Load and Verify, and
        /// each node's Tag is the MultiPanelPage it shows.
        /// </summary>
        private void InitializeComponent()
        {
            ActiproSoftware.SyntaxEditor.Document docCustomDBString = new ActiproSoftware.SyntaxEditor.Document();
            ActiproSoftware.SyntaxEditor.Document docAdminPath = new ActiproSoftware.SyntaxEditor.Document();
            ActiproSoftware.SyntaxEditor.Document docCgiPath = new ActiproSoftware.SyntaxEditor.Document();
            ActiproSoftware.SyntaxEditor.Document docGraphicsPath = new ActiproSoftware.SyntaxEditor.Document();
            ListViewItem itemRemoteStudy = new ListViewItem(new string[] { "Remote study folder", "707" }, -1);
            ListViewItem itemAdmin = new ListViewItem(new string[] { "admin", "703" }, -1);
            ListViewItem itemDBSetup = new ListViewItem(new string[] { "admin/db_setup", "707" }, -1);
            ListViewItem itemCgiBin = new ListViewItem(new string[] { "cgi-bin", "701" }, -1);
            ListViewItem itemGraphics = new ListViewItem(new string[] { "graphics and sub folders", "707" }, -1);
            TreeNode nodeDBSettings = new TreeNode("Database Settings");
            TreeNode nodeSurveyPaths = new TreeNode("Survey Paths");
            TreeNode nodeFTPActive = new TreeNode("Active Mode");
            TreeNode nodeFTPPaths = new TreeNode("Folder Paths");
            TreeNode nodeFTPPermissions = new TreeNode("Folder Permissions");
            TreeNode nodeFTPConnection = new TreeNode("FTP Connection", new TreeNode[] { nodeFTPActive, nodeFTPPaths, nodeFTPPermissions });
            this.panelDBSettings = new MultiPanelPage();
            this.lblDBCustom = new Label();
            this.txtCustomDBString = new SyntaxEditor();
            this.txtDBPort = new NumericTextBox();
            this.lblDBPort = new Label();
            this.lblDBHostName = new Label();
            this.txtDBHostName = new TextBox();
            this.panelSurveyPaths = new MultiPanelPage();
            this.txtAdminPath = new SyntaxEditor();
            this.txtCgiPath = new SyntaxEditor();
            this.txtGraphicsPath = new SyntaxEditor();
            this.lblAdminPath = new Label();
            this.lblCgiPath = new Label();
            this.lblGraphicsPath = new Label();
            this.panelFTPActive = new MultiPanelPage();
            this.chkLimitLocalPorts = new CheckBox();
            this.lblLimitPorts = new Label();
            this.txtHighestPort = new NumericTextBox();
            this.txtLowestPort = new NumericTextBox();
            this.lblHighest = new Label();
            this.lblLowest = new Label();
            this.panelFTPPaths = new MultiPanelPage();
            this.txtDefaultRemoteDir = new TextBox();
            this.lblDefaultRemoteDir = new Label();
            this.panelFTPPermissions = new MultiPanelPage();
            this.fraPermissions = new GroupBox();
            this.cmdResetDefault = new Button();
            this.txtPermissions = new NumericTextBox();
            this.lblPermissions = new Label();
            this.ctlPublicPerm = new UnixPermissionArea();
            this.ctlGroupPerm = new UnixPermissionArea();
            this.ctlOwnerPerm = new UnixPermissionArea();
            this.lblPermissionHeader = new Label();
            this.lvFolderPerm = new ListView();
            this.FolderNameColumn = new ColumnHeader();
            this.PermissionsColumn = new ColumnHeader();
            this.panelFTPConnection = new MultiPanelPage();
            this.panel2 = new Panel();
            this.lblFTPSMode = new Label();
            this.optImplicit = new RadioButton();
            this.optExplicit = new RadioButton();
            this.panel1 = new Panel();
            this.lblTransferMode = new Label();
            this.optPassive = new RadioButton();
            this.optActive = new RadioButton();
            this.txtPort = new NumericTextBox();
            this.lblPort = new Label();
            this.cboFTPConnectionType = new ComboBox();
            this.lblFTPConnectionType = new Label();
            this.cmdCancel = new Button();
            this.cmdOK = new Button();
            this.tvOptions = new TreeView();
            this.multiPanel = new MultiPanel();
            this.panelEmpty = new MultiPanelPage();
            this.panelDBSettings.SuspendLayout();
            this.panelSurveyPaths.SuspendLayout();
            this.panelFTPActive.SuspendLayout();
            this.panelFTPPaths.SuspendLayout();
            this.panelFTPPermissions.SuspendLayout();
            this.fraPermissions.SuspendLayout();
            this.panelFTPConnection.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.multiPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelDBSettings
            // 
            this.panelDBSettings.Controls.Add(this.lblDBCustom);
            this.panelDBSettings.Controls.Add(this.txtCustomDBString);
            this.panelDBSettings.Controls.Add(this.txtDBPort);
            this.panelDBSettings.Controls.Add(this.lblDBPort);
            this.panelDBSettings.Controls.Add(this.lblDBHostName);
            this.panelDBSettings.Controls.Add(this.txtDBHostName);
            this.panelDBSettings.Dock = DockStyle.Fill;
            this.panelDBSettings.Location = new Point(0, 0);
            this.panelDBSettings.Name = "panelDBSettings";
            this.panelDBSettings.Size = new Size(375, 425);
            this.panelDBSettings.TabIndex = 0;
            this.panelDBSettings.Text = "";
            // 
            // lblDBCustom
            // 
            this.lblDBCustom.AutoSize = true;
            this.lblDBCustom.Location = new Point(4, 148);
            this.lblDBCustom.Name = "lblDBCustom";
            this.lblDBCustom.Size = new Size(125, 13);
            this.lblDBCustom.TabIndex = 5;
            this.lblDBCustom.Text = "Custom Database Driver:";
            // 
            // txtCustomDBString
            // 
            this.txtCustomDBString.AcceptsTab = false;
            docCustomDBString.Multiline = false;
            this.txtCustomDBString.Document = docCustomDBString;
            this.txtCustomDBString.HideSelection = true;
            this.txtCustomDBString.IndicatorMarginVisible = false;
            this.txtCustomDBString.Location = new Point(27, 173);
            this.txtCustomDBString.Name = "txtCustomDBString";
            this.txtCustomDBString.ScrollBarType = ScrollBarType.None;
            this.txtCustomDBString.SelectionMarginWidth = 5;
            this.txtCustomDBString.Size = new Size(343, 22);
            this.txtCustomDBString.SplitType = SyntaxEditorSplitType.None;
            this.txtCustomDBString.TabIndex = 4;
            // 
            // txtDBPort
            // 
            this.txtDBPort.AllowEmpty = true;
            this.txtDBPort.HideSelection = false;
            this.txtDBPort.Location = new Point(25, 113);
            this.txtDBPort.MaxLength = 5;
            this.txtDBPort.Name = "txtDBPort";
            this.txtDBPort.Size = new Size(92, 20);
            this.txtDBPort.TabIndex = 3;
            // 
            // lblDBPort
            // 
            this.lblDBPort.AutoSize = true;
            this.lblDBPort.Location = new Point(2, 90);
            this.lblDBPort.Name = "lblDBPort";
            this.lblDBPort.Size = new Size(152, 13);
            this.lblDBPort.TabIndex = 2;
            this.lblDBPort.Text = "Database Server Port Number:";
            this.lblDBPort.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblDBHostName
            // 
            this.lblDBHostName.AutoSize = true;
            this.lblDBHostName.Location = new Point(2, 32);
            this.lblDBHostName.Name = "lblDBHostName";
            this.lblDBHostName.Size = new Size(146, 13);
            this.lblDBHostName.TabIndex = 0;
            this.lblDBHostName.Text = "Database Server Host Name:";
            this.lblDBHostName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtDBHostName
            // 
            this.txtDBHostName.HideSelection = false;
            this.txtDBHostName.Location = new Point(25, 55);
            this.txtDBHostName.Name = "txtDBHostName";
            this.txtDBHostName.Size = new Size(343, 20);
            this.txtDBHostName.TabIndex = 1;
            // 
            // panelSurveyPaths
            // 
            this.panelSurveyPaths.Controls.Add(this.txtAdminPath);
            this.panelSurveyPaths.Controls.Add(this.txtCgiPath);
            this.panelSurveyPaths.Controls.Add(this.txtGraphicsPath);
            this.panelSurveyPaths.Controls.Add(this.lblAdminPath);
            this.panelSurveyPaths.Controls.Add(this.lblCgiPath);
            this.panelSurveyPaths.Controls.Add(this.lblGraphicsPath);
            this.panelSurveyPaths.Dock = DockStyle.Fill;
            this.panelSurveyPaths.Location = new Point(0, 0);
            this.panelSurveyPaths.Name = "panelSurveyPaths";
            this.panelSurveyPaths.Size = new Size(375, 425);
            this.panelSurveyPaths.TabIndex = 0;
            this.panelSurveyPaths.Text = "";
            // 
            // txtAdminPath
            // 
            this.txtAdminPath.AcceptsTab = false;
            this.txtAdminPath.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtAdminPath.BracketHighlightingInclusive = true;
            this.txtAdminPath.BracketHighlightingVisible = true;
            docAdminPath.Multiline = false;
            this.txtAdminPath.Document = docAdminPath;
            this.txtAdminPath.HideSelection = true;
            this.txtAdminPath.IndicatorMarginVisible = false;
            this.txtAdminPath.Location = new Point(25, 113);
            this.txtAdminPath.Name = "txtAdminPath";
            this.txtAdminPath.ScrollBarType = ScrollBarType.None;
            this.txtAdminPath.SelectionMarginWidth = 5;
            this.txtAdminPath.Size = new Size(344, 22);
            this.txtAdminPath.SplitType = SyntaxEditorSplitType.None;
            this.txtAdminPath.TabIndex = 3;
            // 
            // txtCgiPath
            // 
            this.txtCgiPath.AcceptsTab = false;
            this.txtCgiPath.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            docCgiPath.Multiline = false;
            this.txtCgiPath.Document = docCgiPath;
            this.txtCgiPath.HideSelection = true;
            this.txtCgiPath.IndicatorMarginVisible = false;
            this.txtCgiPath.Location = new Point(25, 55);
            this.txtCgiPath.Name = "txtCgiPath";
            this.txtCgiPath.ScrollBarType = ScrollBarType.None;
            this.txtCgiPath.SelectionMarginWidth = 5;
            this.txtCgiPath.Size = new Size(344, 22);
            this.txtCgiPath.SplitType = SyntaxEditorSplitType.None;
            this.txtCgiPath.TabIndex = 1;
            // 
            // txtGraphicsPath
            // 
            this.txtGraphicsPath.AcceptsTab = false;
            this.txtGraphicsPath.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtGraphicsPath.BracketHighlightingInclusive = true;
            this.txtGraphicsPath.BracketHighlightingVisible = true;
            docGraphicsPath.Multiline = false;
            this.txtGraphicsPath.Document = docGraphicsPath;
            this.txtGraphicsPath.HideSelection = true;
            this.txtGraphicsPath.IndicatorMarginVisible = false;
            this.txtGraphicsPath.Location = new Point(25, 171);
            this.txtGraphicsPath.Name = "txtGraphicsPath";
            this.txtGraphicsPath.ScrollBarType = ScrollBarType.None;
            this.txtGraphicsPath.SelectionMarginWidth = 5;
            this.txtGraphicsPath.Size = new Size(344, 22);
            this.txtGraphicsPath.SplitType = SyntaxEditorSplitType.None;
            this.txtGraphicsPath.TabIndex = 5;
            // 
            // lblAdminPath
            // 
            this.lblAdminPath.AutoSize = true;
            this.lblAdminPath.BackColor = SystemColors.Control;
            this.lblAdminPath.Cursor = Cursors.Default;
            this.lblAdminPath.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblAdminPath.ForeColor = SystemColors.ControlText;
            this.lblAdminPath.Location = new Point(2, 90);
            this.lblAdminPath.Name = "lblAdminPath";
            this.lblAdminPath.RightToLeft = RightToLeft.No;
            this.lblAdminPath.Size = new Size(194, 13);
            this.lblAdminPath.TabIndex = 2;
            this.lblAdminPath.Text = "Relative Path from CGI Scripts to Admin";
            // 
            // lblCgiPath
            // 
            this.lblCgiPath.AutoSize = true;
            this.lblCgiPath.BackColor = SystemColors.Control;
            this.lblCgiPath.Cursor = Cursors.Default;
            this.lblCgiPath.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblCgiPath.ForeColor = SystemColors.ControlText;
            this.lblCgiPath.Location = new Point(2, 32);
            this.lblCgiPath.Name = "lblCgiPath";
            this.lblCgiPath.RightToLeft = RightToLeft.No;
            this.lblCgiPath.Size = new Size(192, 13);
            this.lblCgiPath.TabIndex = 0;
            this.lblCgiPath.Text = "Relative Path from Study to CGI Scripts";
            // 
            // lblGraphicsPath
            // 
            this.lblGraphicsPath.AutoSize = true;
            this.lblGraphicsPath.BackColor = SystemColors.Control;
            this.lblGraphicsPath.Cursor = Cursors.Default;
            this.lblGraphicsPath.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblGraphicsPath.ForeColor = SystemColors.ControlText;
            this.lblGraphicsPath.Location = new Point(2, 148);
            this.lblGraphicsPath.Name = "lblGraphicsPath";
            this.lblGraphicsPath.RightToLeft = RightToLeft.No;
            this.lblGraphicsPath.Size = new Size(207, 13);
            this.lblGraphicsPath.TabIndex = 4;
            this.lblGraphicsPath.Text = "Relative Path from CGI Scripts to Graphics";
            // 
            // panelFTPActive
            // 
            this.panelFTPActive.Controls.Add(this.chkLimitLocalPorts);
            this.panelFTPActive.Controls.Add(this.lblLimitPorts);
            this.panelFTPActive.Controls.Add(this.txtHighestPort);
            this.panelFTPActive.Controls.Add(this.txtLowestPort);
            this.panelFTPActive.Controls.Add(this.lblHighest);
            this.panelFTPActive.Controls.Add(this.lblLowest);
            this.panelFTPActive.Dock = DockStyle.Fill;
            this.panelFTPActive.Location = new Point(0, 0);
            this.panelFTPActive.Name = "panelFTPActive";
            this.panelFTPActive.Size = new Size(375, 425);
            this.panelFTPActive.TabIndex = 0;
            this.panelFTPActive.Text = "";
            // 
            // chkLimitLocalPorts
            // 
            this.chkLimitLocalPorts.AutoSize = true;
            this.chkLimitLocalPorts.Location = new Point(2, 32);
            this.chkLimitLocalPorts.Name = "chkLimitLocalPorts";
            this.chkLimitLocalPorts.Size = new Size(184, 17);
            this.chkLimitLocalPorts.TabIndex = 0;
            this.chkLimitLocalPorts.Text = "Limit local ports used by Lighthouse Studio";
            this.chkLimitLocalPorts.UseVisualStyleBackColor = true;
            this.chkLimitLocalPorts.CheckedChanged += new EventHandler(this.chkLimitLocalPorts_CheckedChanged);
            // 
            // lblLimitPorts
            // 
            this.lblLimitPorts.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblLimitPorts.Location = new Point(25, 57);
            this.lblLimitPorts.Name = "lblLimitPorts";
            this.lblLimitPorts.Size = new Size(338, 80);
            this.lblLimitPorts.TabIndex = 1;
            this.lblLimitPorts.Text = "By default uses any available local port to establish transfers in active mode. If you want to limit Lighthouse Studio to use only a small range of ports, please enter the port range below.";
            // 
            // txtHighestPort
            // 
            this.txtHighestPort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.txtHighestPort.Location = new Point(54, 225);
            this.txtHighestPort.Name = "txtHighestPort";
            this.txtHighestPort.Size = new Size(92, 20);
            this.txtHighestPort.TabIndex = 5;
            // 
            // txtLowestPort
            // 
            this.txtLowestPort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.txtLowestPort.Location = new Point(54, 167);
            this.txtLowestPort.Name = "txtLowestPort";
            this.txtLowestPort.Size = new Size(92, 20);
            this.txtLowestPort.TabIndex = 3;
            // 
            // lblHighest
            // 
            this.lblHighest.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblHighest.AutoSize = true;
            this.lblHighest.Location = new Point(32, 202);
            this.lblHighest.Name = "lblHighest";
            this.lblHighest.Size = new Size(112, 13);
            this.lblHighest.TabIndex = 4;
            this.lblHighest.Text = "Highest available port:";
            this.lblHighest.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblLowest
            // 
            this.lblLowest.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lblLowest.AutoSize = true;
            this.lblLowest.Location = new Point(32, 144);
            this.lblLowest.Name = "lblLowest";
            this.lblLowest.Size = new Size(110, 13);
            this.lblLowest.TabIndex = 2;
            this.lblLowest.Text = "Lowest available port:";
            this.lblLowest.TextAlign = ContentAlignment.MiddleRight;
            // 
            // panelFTPPaths
            // 
            this.panelFTPPaths.Controls.Add(this.txtDefaultRemoteDir);
            this.panelFTPPaths.Controls.Add(this.lblDefaultRemoteDir);
            this.panelFTPPaths.Dock = DockStyle.Fill;
            this.panelFTPPaths.Location = new Point(0, 0);
            this.panelFTPPaths.Name = "panelFTPPaths";
            this.panelFTPPaths.Size = new Size(375, 425);
            this.panelFTPPaths.TabIndex = 0;
            this.panelFTPPaths.Text = "";
            // 
            // txtDefaultRemoteDir
            // 
            this.txtDefaultRemoteDir.Location = new Point(25, 55);
            this.txtDefaultRemoteDir.Name = "txtDefaultRemoteDir";
            this.txtDefaultRemoteDir.Size = new Size(344, 20);
            this.txtDefaultRemoteDir.TabIndex = 1;
            // 
            // lblDefaultRemoteDir
            // 
            this.lblDefaultRemoteDir.AutoSize = true;
            this.lblDefaultRemoteDir.Location = new Point(2, 32);
            this.lblDefaultRemoteDir.Name = "lblDefaultRemoteDir";
            this.lblDefaultRemoteDir.Size = new Size(143, 13);
            this.lblDefaultRemoteDir.TabIndex = 0;
            this.lblDefaultRemoteDir.Text = "FTP default remote directory:";
            // 
            // panelFTPPermissions
            // 
            this.panelFTPPermissions.Controls.Add(this.fraPermissions);
            this.panelFTPPermissions.Dock = DockStyle.Fill;
            this.panelFTPPermissions.Location = new Point(0, 0);
            this.panelFTPPermissions.Name = "panelFTPPermissions";
            this.panelFTPPermissions.Size = new Size(375, 425);
            this.panelFTPPermissions.TabIndex = 5;
            this.panelFTPPermissions.Text = "";
            // 
            // fraPermissions
            // 
            this.fraPermissions.Controls.Add(this.cmdResetDefault);
            this.fraPermissions.Controls.Add(this.txtPermissions);
            this.fraPermissions.Controls.Add(this.lblPermissions);
            this.fraPermissions.Controls.Add(this.ctlPublicPerm);
            this.fraPermissions.Controls.Add(this.ctlGroupPerm);
            this.fraPermissions.Controls.Add(this.ctlOwnerPerm);
            this.fraPermissions.Controls.Add(this.lblPermissionHeader);
            this.fraPermissions.Controls.Add(this.lvFolderPerm);
            this.fraPermissions.Location = new Point(5, 3);
            this.fraPermissions.Name = "fraPermissions";
            this.fraPermissions.Size = new Size(359, 422);
            this.fraPermissions.TabIndex = 0;
            this.fraPermissions.TabStop = false;
            this.fraPermissions.Text = "Change Folder Permissions";
            // 
            // cmdResetDefault
            // 
            this.cmdResetDefault.Location = new Point(12, 382);
            this.cmdResetDefault.Name = "cmdResetDefault";
            this.cmdResetDefault.Size = new Size(159, 25);
            this.cmdResetDefault.TabIndex = 7;
            this.cmdResetDefault.Text = "Reset to Default";
            this.cmdResetDefault.UseVisualStyleBackColor = true;
            this.cmdResetDefault.Click += new EventHandler(this.cmdResetDefault_Click);
            // 
            // txtPermissions
            // 
            this.txtPermissions.HideSelection = false;
            this.txtPermissions.Location = new Point(93, 355);
            this.txtPermissions.MaxLength = 3;
            this.txtPermissions.Name = "txtPermissions";
            this.txtPermissions.Size = new Size(73, 20);
            this.txtPermissions.TabIndex = 6;
            this.txtPermissions.Change += new NumericTextBox.ChangeHandler(this.txtPermissions_Change);
            // 
            // lblPermissions
            // 
            this.lblPermissions.AutoSize = true;
            this.lblPermissions.Location = new Point(9, 358);
            this.lblPermissions.Name = "lblPermissions";
            this.lblPermissions.Size = new Size(78, 13);
            this.lblPermissions.TabIndex = 5;
            this.lblPermissions.Text = "Numeric value:";
            // 
            // ctlPublicPerm
            // 
            this.ctlPublicPerm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlPublicPerm.AutoSize = true;
            this.ctlPublicPerm.Location = new Point(6, 294);
            this.ctlPublicPerm.MinimumSize = new Size(219, 50);
            this.ctlPublicPerm.Name = "ctlPublicPerm";
            this.ctlPublicPerm.Octal = 0;
            this.ctlPublicPerm.Size = new Size(346, 50);
            this.ctlPublicPerm.TabIndex = 4;
            this.ctlPublicPerm.Title = "Public permissions";
            this.ctlPublicPerm.CheckChanged += new UnixPermissionArea.PermissionChangeHandler(this.ctlPublicPerm_CheckChanged);
            // 
            // ctlGroupPerm
            // 
            this.ctlGroupPerm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlGroupPerm.AutoSize = true;
            this.ctlGroupPerm.Location = new Point(9, 238);
            this.ctlGroupPerm.MinimumSize = new Size(219, 50);
            this.ctlGroupPerm.Name = "ctlGroupPerm";
            this.ctlGroupPerm.Octal = 0;
            this.ctlGroupPerm.Size = new Size(343, 50);
            this.ctlGroupPerm.TabIndex = 3;
            this.ctlGroupPerm.Title = "Group permissions";
            this.ctlGroupPerm.CheckChanged += new UnixPermissionArea.PermissionChangeHandler(this.ctlGroupPerm_CheckChanged);
            // 
            // ctlOwnerPerm
            // 
            this.ctlOwnerPerm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ctlOwnerPerm.AutoSize = true;
            this.ctlOwnerPerm.Location = new Point(9, 182);
            this.ctlOwnerPerm.MinimumSize = new Size(219, 50);
            this.ctlOwnerPerm.Name = "ctlOwnerPerm";
            this.ctlOwnerPerm.Octal = 0;
            this.ctlOwnerPerm.Size = new Size(343, 50);
            this.ctlOwnerPerm.TabIndex = 2;
            this.ctlOwnerPerm.Title = "Owner permissions";
            this.ctlOwnerPerm.CheckChanged += new UnixPermissionArea.PermissionChangeHandler(this.ctlOwnerPerm_CheckChanged);
            // 
            // lblPermissionHeader
            // 
            this.lblPermissionHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblPermissionHeader.Location = new Point(9, 135);
            this.lblPermissionHeader.Name = "lblPermissionHeader";
            this.lblPermissionHeader.Size = new Size(344, 42);
            this.lblPermissionHeader.TabIndex = 1;
            this.lblPermissionHeader.Text = PermissionHeader;
            // 
            // lvFolderPerm
            // 
            this.lvFolderPerm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lvFolderPerm.Columns.AddRange(new ColumnHeader[] { this.FolderNameColumn, this.PermissionsColumn });
            this.lvFolderPerm.FullRowSelect = true;
            this.lvFolderPerm.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvFolderPerm.HideSelection = false;
            itemRemoteStudy.Tag = "707";
            itemAdmin.Tag = "703";
            itemDBSetup.Tag = "707";
            itemCgiBin.Tag = "701";
            itemGraphics.Tag = "707";
            this.lvFolderPerm.Items.AddRange(new ListViewItem[] { itemRemoteStudy, itemAdmin, itemDBSetup, itemCgiBin, itemGraphics });
            this.lvFolderPerm.Location = new Point(9, 22);
            this.lvFolderPerm.MultiSelect = false;
            this.lvFolderPerm.Name = "lvFolderPerm";
            this.lvFolderPerm.Size = new Size(344, 101);
            this.lvFolderPerm.TabIndex = 0;
            this.lvFolderPerm.UseCompatibleStateImageBehavior = false;
            this.lvFolderPerm.View = View.Details;
            this.lvFolderPerm.SelectedIndexChanged += new EventHandler(this.lvFolderPerm_SelectedIndexChanged);
            // 
            // FolderNameColumn
            // 
            this.FolderNameColumn.Text = "FolderName";
            this.FolderNameColumn.Width = 205;
            // 
            // PermissionsColumn
            // 
            this.PermissionsColumn.Text = "Permissions";
            this.PermissionsColumn.TextAlign = HorizontalAlignment.Center;
            this.PermissionsColumn.Width = 132;
            // 
            // panelFTPConnection
            // 
            this.panelFTPConnection.Controls.Add(this.panel2);
            this.panelFTPConnection.Controls.Add(this.panel1);
            this.panelFTPConnection.Controls.Add(this.txtPort);
            this.panelFTPConnection.Controls.Add(this.lblPort);
            this.panelFTPConnection.Controls.Add(this.cboFTPConnectionType);
            this.panelFTPConnection.Controls.Add(this.lblFTPConnectionType);
            this.panelFTPConnection.Dock = DockStyle.Fill;
            this.panelFTPConnection.Location = new Point(0, 0);
            this.panelFTPConnection.Name = "panelFTPConnection";
            this.panelFTPConnection.Size = new Size(375, 425);
            this.panelFTPConnection.TabIndex = 0;
            this.panelFTPConnection.Text = "";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblFTPSMode);
            this.panel2.Controls.Add(this.optImplicit);
            this.panel2.Controls.Add(this.optExplicit);
            this.panel2.Location = new Point(0, 234);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(368, 89);
            this.panel2.TabIndex = 11;
            // 
            // lblFTPSMode
            // 
            this.lblFTPSMode.AutoSize = true;
            this.lblFTPSMode.Location = new Point(3, 9);
            this.lblFTPSMode.Name = "lblFTPSMode";
            this.lblFTPSMode.Size = new Size(96, 13);
            this.lblFTPSMode.TabIndex = 7;
            this.lblFTPSMode.Text = "FTPS (SSL) Mode:";
            // 
            // optImplicit
            // 
            this.optImplicit.AutoSize = true;
            this.optImplicit.Location = new Point(24, 34);
            this.optImplicit.Name = "optImplicit";
            this.optImplicit.Size = new Size(57, 17);
            this.optImplicit.TabIndex = 8;
            this.optImplicit.TabStop = true;
            this.optImplicit.Text = "Implicit";
            this.optImplicit.UseVisualStyleBackColor = true;
            // 
            // optExplicit
            // 
            this.optExplicit.AutoSize = true;
            this.optExplicit.Location = new Point(24, 61);
            this.optExplicit.Name = "optExplicit";
            this.optExplicit.Size = new Size(58, 17);
            this.optExplicit.TabIndex = 9;
            this.optExplicit.TabStop = true;
            this.optExplicit.Text = "Explicit";
            this.optExplicit.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblTransferMode);
            this.panel1.Controls.Add(this.optPassive);
            this.panel1.Controls.Add(this.optActive);
            this.panel1.Location = new Point(0, 139);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(368, 89);
            this.panel1.TabIndex = 10;
            // 
            // lblTransferMode
            // 
            this.lblTransferMode.AutoSize = true;
            this.lblTransferMode.Location = new Point(3, 11);
            this.lblTransferMode.Name = "lblTransferMode";
            this.lblTransferMode.Size = new Size(79, 13);
            this.lblTransferMode.TabIndex = 4;
            this.lblTransferMode.Text = "Transfer Mode:";
            // 
            // optPassive
            // 
            this.optPassive.AutoSize = true;
            this.optPassive.Location = new Point(26, 34);
            this.optPassive.Name = "optPassive";
            this.optPassive.Size = new Size(92, 17);
            this.optPassive.TabIndex = 5;
            this.optPassive.TabStop = true;
            this.optPassive.Text = "Passive Mode";
            this.optPassive.UseVisualStyleBackColor = true;
            // 
            // optActive
            // 
            this.optActive.AutoSize = true;
            this.optActive.Location = new Point(26, 61);
            this.optActive.Name = "optActive";
            this.optActive.Size = new Size(85, 17);
            this.optActive.TabIndex = 6;
            this.optActive.TabStop = true;
            this.optActive.Text = "Active Mode";
            this.optActive.UseVisualStyleBackColor = true;
            // 
            // txtPort
            // 
            this.txtPort.AllowEmpty = true;
            this.txtPort.Location = new Point(25, 113);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new Size(92, 20);
            this.txtPort.TabIndex = 3;
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.BackColor = SystemColors.Control;
            this.lblPort.Cursor = Cursors.Default;
            this.lblPort.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblPort.ForeColor = SystemColors.ControlText;
            this.lblPort.Location = new Point(2, 90);
            this.lblPort.Name = "lblPort";
            this.lblPort.RightToLeft = RightToLeft.No;
            this.lblPort.Size = new Size(75, 13);
            this.lblPort.TabIndex = 2;
            this.lblPort.Text = "Port (optional):";
            this.lblPort.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cboFTPConnectionType
            // 
            this.cboFTPConnectionType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboFTPConnectionType.FormattingEnabled = true;
            this.cboFTPConnectionType.Items.AddRange(new object[] { "FTP", "FTPS (SSL)", "SFTP (SSH)", "<Auto-detect>" });
            this.cboFTPConnectionType.Location = new Point(25, 55);
            this.cboFTPConnectionType.Name = "cboFTPConnectionType";
            this.cboFTPConnectionType.Size = new Size(343, 21);
            this.cboFTPConnectionType.TabIndex = 1;
            this.cboFTPConnectionType.SelectedIndexChanged += new EventHandler(this.cboFTPConnectionType_SelectedIndexChanged);
            // 
            // lblFTPConnectionType
            // 
            this.lblFTPConnectionType.AutoSize = true;
            this.lblFTPConnectionType.Location = new Point(2, 32);
            this.lblFTPConnectionType.Name = "lblFTPConnectionType";
            this.lblFTPConnectionType.Size = new Size(114, 13);
            this.lblFTPConnectionType.TabIndex = 0;
            this.lblFTPConnectionType.Text = "FTP Connection Type:";
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new Point(578, 447);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new Size(89, 25);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "&Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cmdOK.Location = new Point(470, 447);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new Size(89, 25);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "&OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new EventHandler(this.cmdOK_Click);
            // 
            // tvOptions
            // 
            this.tvOptions.FullRowSelect = true;
            this.tvOptions.HideSelection = false;
            this.tvOptions.ItemHeight = 25;
            this.tvOptions.Location = new Point(3, 3);
            this.tvOptions.Name = "tvOptions";
            nodeDBSettings.Name = "DBSettings";
            nodeDBSettings.Tag = this.panelDBSettings;
            nodeDBSettings.Text = "Database Settings";
            nodeSurveyPaths.Name = "SurveyPaths";
            nodeSurveyPaths.Tag = this.panelSurveyPaths;
            nodeSurveyPaths.Text = "Survey Paths";
            nodeFTPActive.Name = "FTPActive";
            nodeFTPActive.Tag = this.panelFTPActive;
            nodeFTPActive.Text = "Active Mode";
            nodeFTPPaths.Name = "FTPPaths";
            nodeFTPPaths.Tag = this.panelFTPPaths;
            nodeFTPPaths.Text = "Folder Paths";
            nodeFTPPermissions.Name = "FTPPermissions";
            nodeFTPPermissions.Tag = this.panelFTPPermissions;
            nodeFTPPermissions.Text = "Folder Permissions";
            nodeFTPConnection.Name = "FTPConnection";
            nodeFTPConnection.Tag = this.panelFTPConnection;
            nodeFTPConnection.Text = "FTP Connection";
            this.tvOptions.Nodes.AddRange(new TreeNode[] { nodeDBSettings, nodeSurveyPaths, nodeFTPConnection });
            this.tvOptions.ShowLines = false;
            this.tvOptions.Size = new Size(289, 425);
            this.tvOptions.TabIndex = 0;
            this.tvOptions.AfterSelect += new TreeViewEventHandler(this.tvOptions_AfterSelect);
            // 
            // multiPanel
            // 
            this.multiPanel.Controls.Add(this.panelDBSettings);
            this.multiPanel.Controls.Add(this.panelFTPConnection);
            this.multiPanel.Controls.Add(this.panelFTPActive);
            this.multiPanel.Controls.Add(this.panelFTPPaths);
            this.multiPanel.Controls.Add(this.panelFTPPermissions);
            this.multiPanel.Controls.Add(this.panelEmpty);
            this.multiPanel.Controls.Add(this.panelSurveyPaths);
            this.multiPanel.Location = new Point(298, 3);
            this.multiPanel.Name = "multiPanel";
            this.multiPanel.SelectedPage = this.panelFTPConnection;
            this.multiPanel.Size = new Size(375, 425);
            this.multiPanel.TabIndex = 6;
            // 
            // panelEmpty
            // 
            this.panelEmpty.Dock = DockStyle.Fill;
            this.panelEmpty.Location = new Point(0, 0);
            this.panelEmpty.Name = "panelEmpty";
            this.panelEmpty.Size = new Size(375, 425);
            this.panelEmpty.TabIndex = 6;
            this.panelEmpty.Text = "";
            // 
            // ServerConfigAdvancedForm
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleBaseSize = new Size(5, 13);
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.ClientSize = new Size(679, 484);
            this.ControlBox = false;
            this.Controls.Add(this.multiPanel);
            this.Controls.Add(this.tvOptions);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "ServerConfigAdvancedForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Advanced Server Configuration";
            this.Load += new EventHandler(this.ServerConfigAdvancedForm_Load);
            this.HelpRequested += new HelpEventHandler(this.ServerConfigAdvancedForm_HelpRequested);
            this.panelDBSettings.ResumeLayout(false);
            this.panelDBSettings.PerformLayout();
            this.panelSurveyPaths.ResumeLayout(false);
            this.panelSurveyPaths.PerformLayout();
            this.panelFTPActive.ResumeLayout(false);
            this.panelFTPActive.PerformLayout();
            this.panelFTPPaths.ResumeLayout(false);
            this.panelFTPPaths.PerformLayout();
            this.panelFTPPermissions.ResumeLayout(false);
            this.fraPermissions.ResumeLayout(false);
            this.fraPermissions.PerformLayout();
            this.panelFTPConnection.ResumeLayout(false);
            this.panelFTPConnection.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.multiPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
    #endregion
    
}
