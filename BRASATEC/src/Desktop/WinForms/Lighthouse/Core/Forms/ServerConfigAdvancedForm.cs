/*
 * Edits the server settings held in Account: database host, port and custom driver; the study's
 * relative CGI, admin and graphics paths; and, unless ManualUpload is set, the FTP connection
 * type, transfer mode, local port range, default remote folder and five folder permission strings.
 * A tree on the left picks which MultiPanel page is shown, using each node's Tag. Load copies
 * Account into the controls. OK runs Verify and then Save, which writes the values back into the
 * same Account object. Account and ManualUpload must be set before the form loads. The
 * m_bIgnoreEvents flag stops the permission editors, the numeric box and the list row from
 * updating each other in a loop.
 */
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Shared.Ftp.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using LighthouseStudio.Core.WPF.Views;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using GroupBox = BRASATEC.Desktop.WinForms.Core.GroupBox;
using NumericTextBox = BRASATEC.Desktop.WinForms.Core.NumericTextBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    /// <summary>
    /// Nothing is returned to the caller. After an OK result the caller reads the edited values
    /// from Account, which Save has changed in place.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ServerConfigAdvancedForm : Form
    {
        /// <summary>
        /// {0} is replaced by the selected folder's name.
        /// </summary>
        private const string PermissionHeader = "Please select the new permissions for the directory \"{0}\"";

        /// <summary>
        /// Only Verify uses it, to check any script found in the admin and graphics paths.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Set to true just around code that writes to the controls, so the permission and text
        /// handlers return at once. Every method that sets it resets it to false before returning.
        /// </summary>
        private bool m_bIgnoreEvents;

        /// <summary>
        /// Stays null until Load looks up the node by its key. InitializeComponent uses locals with
        /// the same names, so it never assigns these fields.
        /// </summary>
        private TreeNode ftpConnectionNode;
        private TreeNode activeModeNode;
        /// <summary>
        /// The Active Mode node's position among the FTP Connection children. AddActiveNode
        /// reinserts the node there, which keeps the page order.
        /// </summary>
        private int activeModeNodeIndex;

        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private IContainer components;
        private Button cmdCancel;
        private Button cmdOK;
        private GroupBox fraPermissions;
        /// <summary>
        /// Holds five rows. Column 0 is the folder label and column 1 is a three-digit octal
        /// string. Each row's Tag holds its default string.
        /// </summary>
        private ListView lvFolderPerm;
        private ColumnHeader FolderNameColumn;
        private ColumnHeader PermissionsColumn;
        private Label lblPermissionHeader;
        private UnixPermissionsUserControl ctlOwnerPerm;
        private UnixPermissionsUserControl ctlGroupPerm;
        private UnixPermissionsUserControl ctlPublicPerm;
        private Label lblPermissions;
        /// <summary>
        /// Its MaxLength of 3 keeps typed input to the three digits that txtPermissions_Change maps
        /// to owner, group and public.
        /// </summary>
        private NumericTextBox txtPermissions;
        private Button cmdResetDefault;
        private TreeView tvOptions;
        /// <summary>
        /// Shows one page at a time. tvOptions_AfterSelect picks the page from the selected node's
        /// Tag.
        /// </summary>
        private MultiPanel multiPanel;
        private MultiPanelPage panelDBSettings;
        private MultiPanelPage panelFTPConnection;
        private MultiPanelPage panelFTPActive;
        private MultiPanelPage panelFTPPaths;
        private MultiPanelPage panelFTPPermissions;
        /// <summary>
        /// Shown when the tree has no selected node.
        /// </summary>
        private MultiPanelPage panelEmpty;
        private NumericTextBox txtDBPort;
        private Label lblDBPort;
        private Label lblDBHostName;
        private TextBox txtDBHostName;
        /// <summary>
        /// Its selected index is used directly as an FtpConnectionType value, both when loading and
        /// when saving.
        /// </summary>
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
        /// Read in Load and written by Save. It must be non-null before the form is shown, because
        /// Load dereferences it without a check.
        /// </summary>
        public SelfHostedSurveyConnectionInfo Account { get; set; }
        /// <summary>
        /// Decides in Load whether the FTP branch is removed, and later whether Verify and Save
        /// handle the FTP fields. Changing it after Load leaves the UI and those methods out of
        /// step.
        /// </summary>
        public bool ManualUpload { get; set; }
        public string RemoteStudyPath { get; set; }

        /// <summary>
        /// Topic key passed to the help viewer on F1.
        /// </summary>
        private string HelpContextId { get; set; }

        public ServerConfigAdvancedForm(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            InitializeComponent();
        }

        /// <summary>
        /// The lookups and the index capture must come before the combo's SelectedIndex is set.
        /// Setting the index raises cboFTPConnectionType_SelectedIndexChanged, which calls
        /// AddActiveNode or RemoveActiveNode and needs both node fields.
        /// </summary>
        private void ServerConfigAdvancedForm_Load(object sender, System.EventArgs e)
        {
            ftpConnectionNode = tvOptions.Nodes["FTPConnection"];
            activeModeNode = ftpConnectionNode.Nodes["FTPActive"];
            // Remembered so AddActiveNode can reinsert the Active Mode node at its original place
            // after SFTP removes it.
            activeModeNodeIndex = ftpConnectionNode.Nodes.IndexOf(activeModeNode);

            // Only the admin and graphics editors get HTML highlighting. The CGI path may not
            // contain script at all.
            txtAdminPath.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
            txtGraphicsPath.Document.Language = LanguageSyntaxSingletons.HtmlLanguage;
            HelpContextId = "web-server-hosting-management";

            if (ManualUpload)
            {
                // With manual upload the FTP branch is never shown or filled. Verify returns
                // before the FTP checks and Save skips the FTP fields, so the FTP controls keep
                // their designer defaults.
                tvOptions.Nodes.RemoveByKey("FTPConnection");
            }
            else
            {
                // The combo index is cast straight to and from FtpConnectionType. The combo item
                // order must match the enum values.
                cboFTPConnectionType.SelectedIndex = (int)Account.FtpConnectionInfo.ConnectionType;

                // FTP ports are kept as strings. An empty port is allowed, and Verify range-checks
                // only a non-empty value.
                txtPort.Text = Account.FtpConnectionInfo.Port;
                if (Account.FtpConnectionInfo.IsPassive)
                    optPassive.Checked = true;
                else
                    optActive.Checked = true;

                if (Account.FtpConnectionInfo.IsExplicit)
                    optExplicit.Checked = true;
                else
                    optImplicit.Checked = true;

                chkLimitLocalPorts.Checked = Account.FtpConnectionInfo.LimitLocalPorts;
                txtHighestPort.Text = Account.FtpConnectionInfo.HigherPort;
                txtLowestPort.Text = Account.FtpConnectionInfo.LowerPort;

                txtDefaultRemoteDir.Text = Account.FtpConnectionInfo.DefaultRemoteFolder;

                // Setting Checked to its current value raises no CheckedChanged event. This
                // explicit call keeps the port controls' enabled state right even when the stored
                // value equals the designer default.
                UpdateSettingsUI();
                FolderPermToUI();
                // No list row is selected yet, so the permission editors start disabled.
                FolderUIEnable(false);
                // Places the numeric box just right of its label, whose width depends on AutoSize.
                txtPermissions.Left = lblPermissions.Right + 5;
            }
            txtAdminPath.Text = Account.AdminPath;
            txtCgiPath.Text = Account.CgiBinPath;
            txtGraphicsPath.Text = Account.GraphicsPath;

            // The database fields are loaded whether or not ManualUpload is set.
            txtDBHostName.Text = Account.DatabaseConnectionInfo.HostName;
            txtDBPort.Text = Account.DatabaseConnectionInfo.Port;
            // The custom driver editor applies only to the Microsoft SQL server type. For other types it
            // is hidden and left empty.
            if (Account.DatabaseConnectionInfo.ServerType != DatabaseServerType.MSSQL)
            {
                txtCustomDBString.Visible = false;
                lblDBCustom.Visible = false;
            }
            else
            {
                txtCustomDBString.Text = Account.DatabaseConnectionInfo.CustomDriver;
            }

            // TreeNodeCollection is non-generic, hence the Cast for LINQ-style enumeration.
            foreach (TreeNode node in tvOptions.Nodes.Cast<TreeNode>())
            {
                // Expanding shows the FTP child pages without a click. With ManualUpload set, only
                // the two top-level nodes remain.
                node.Expand();
            }

            // Triggers AfterSelect, which shows the page tagged on the first node.
            tvOptions.SelectedNode = tvOptions.Nodes[0];
        }

        private void ServerConfigAdvancedForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // HelpContextId is set in Load, so F1 before Load would pass null.
            BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(HelpContextId);
            // Marks the request handled so the default help behaviour does not also run.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Cancel closes the form through its own DialogResult and never reaches Save, so Account
        /// keeps its values.
        /// </summary>
        private void cmdOK_Click(object sender, System.EventArgs e)
        {
            if (Verify() == false)
            {
                // Verify has already selected the failing page and focused the field, so the
                // dialog stays open for correction.
                return;
            }
            // Fields are written only after all checks pass. Setting DialogResult closes the modal
            // dialog.
            Save();
            DialogResult = DialogResult.OK;
        }

        private void chkLimitLocalPorts_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateSettingsUI();
        }

        /// <summary>
        /// MultiSelect is off, so SelectedItems holds either zero items or one.
        /// </summary>
        private void lvFolderPerm_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lvFolderPerm.SelectedItems.Count == 0)
            {
                // Suppresses the permission handlers, which index SelectedItems[0] and would throw
                // with nothing selected.
                m_bIgnoreEvents = true;

                ctlOwnerPerm.Octal = 0;
                ctlGroupPerm.Octal = 0;
                ctlPublicPerm.Octal = 0;

                txtPermissions.Text = "";

                m_bIgnoreEvents = false;
                // Disables the permission editors until a folder row is selected.
                FolderUIEnable(false);
                return;
            }
            FolderUIEnable(true);

            // The folder label from column 0 fills the {0} slot in the header.
            lblPermissionHeader.Text = string.Format(PermissionHeader, lvFolderPerm.SelectedItems[0].SubItems[0].Text);
            // Three characters are read, so the row's string needs at least three. FolderPermToUI
            // copies stored values into rows as they are.
            var strPerm = lvFolderPerm.SelectedItems[0].SubItems[1].Text;
            m_bIgnoreEvents = true;
            // '0' is 48, so each char becomes its digit, e.g. "707" gives 7, 0, 7.
            ctlOwnerPerm.Octal = strPerm[0] - 48;
            ctlGroupPerm.Octal = strPerm[1] - 48;
            ctlPublicPerm.Octal = strPerm[2] - 48;
            // The flag is still set, so this write does not run txtPermissions_Change.
            txtPermissions.Text = strPerm;
            m_bIgnoreEvents = false;
        }

        /// <summary>
        /// Reads the control's Octal rather than the event argument, and builds the new string from
        /// the row text, not from the text box.
        /// </summary>
        private void ctlOwnerPerm_CheckChanged(int iOctal)
        {
            if (m_bIgnoreEvents) return;
            // Only the owner digit changes. The group and public digits are kept from the current
            // three-char string, e.g. owner 5 on "707" gives "507".
            ChangePermission(ctlOwnerPerm.Octal.ToString() + lvFolderPerm.SelectedItems[0].SubItems[1].Text.Substring(1));
        }

        private void ctlGroupPerm_CheckChanged(int iOctal)
        {
            if (m_bIgnoreEvents) return;

            // Uses the selected row's current text as the source for the digits that do not
            // change.
            var strPerm = lvFolderPerm.SelectedItems[0].SubItems[1].Text;
            // Digits are chars, so the string concatenation starts from a string-typed middle to
            // avoid adding char codes numerically.
            ChangePermission(strPerm[0] + ctlGroupPerm.Octal.ToString() + strPerm[2]);
        }

        private void ctlPublicPerm_CheckChanged(int iOctal)
        {
            if (m_bIgnoreEvents) return;
            // Keeps the first two characters and replaces the last one. For example, public 5 on
            // "707" gives "705".
            ChangePermission(lvFolderPerm.SelectedItems[0].SubItems[1].Text.Substring(0, 2) + ctlPublicPerm.Octal.ToString());
        }

        /// <summary>
        /// Parses whatever the user typed. Each character maps to owner, group and public in order.
        /// Digits that are missing leave that control at 0, so "75" gives owner 7, group 5, public
        /// 0.
        /// </summary>
        private void txtPermissions_Change(object Sender, System.EventArgs e)
        {
            if (m_bIgnoreEvents) return;

            // Raised while the three controls are rewritten, so their PermissionsChanged handlers
            // do not each rewrite the list item mid-parse.
            m_bIgnoreEvents = true;

            // Clearing all three first means a shorter string does not leave old digits in place.
            ctlOwnerPerm.Octal = 0;
            ctlGroupPerm.Octal = 0;
            ctlPublicPerm.Octal = 0;

            var arPerm = new[] { ctlOwnerPerm, ctlGroupPerm, ctlPublicPerm };

            // The & 7 keeps each value within one octal digit. For example, '9' gives (57 - 48) &
            // 7 = 1.
            for (int iPos = 0; iPos < txtPermissions.TextLength; iPos++)
                arPerm[iPos].Octal = (txtPermissions.Text[iPos] - 48) & 7;

            m_bIgnoreEvents = false;

            // Writes the normalised three digits back to the row, so typing "9" stores "100". The
            // text box itself keeps the typed text.
            lvFolderPerm.SelectedItems[0].SubItems[1].Text = ctlOwnerPerm.Octal.ToString() + ctlGroupPerm.Octal.ToString() + ctlPublicPerm.Octal.ToString();
        }

        /// <summary>
        /// Needs a selected row. The button is enabled only while one is selected.
        /// </summary>
        private void cmdResetDefault_Click(object sender, System.EventArgs e)
        {
            // Each list item's Tag holds the folder's default permission string. Setting the text
            // runs txtPermissions_Change, which updates the controls and the list.
            txtPermissions.Text = (string)lvFolderPerm.SelectedItems[0].Tag;
        }

        /// <summary>
        /// The cast requires every node's Tag to be a MultiPanelPage, and InitializeComponent sets
        /// one on each node.
        /// </summary>
        private void tvOptions_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                // Each tree node's Tag holds the page it shows. This is set in
                // InitializeComponent.
                multiPanel.SelectedPage = (MultiPanelPage)e.Node.Tag;
            }
            else
                multiPanel.SelectedPage = panelEmpty;
        }

        private void cboFTPConnectionType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // panel1 holds the transfer mode options and panel2 the FTPS implicit/explicit
            // options. SFTP uses neither and has no Active Mode page.
            switch ((FtpConnectionType)cboFTPConnectionType.SelectedIndex)
            {
                case FtpConnectionType.Ftp:
                    panel1.Enabled = true;
                    panel2.Enabled = false;
                    AddActiveNode();
                    break;
                case FtpConnectionType.Ftps:
                    panel1.Enabled = true;
                    panel2.Enabled = true;
                    AddActiveNode();
                    break;
                case FtpConnectionType.Sftp:
                    panel1.Enabled = false;
                    panel2.Enabled = false;
                    RemoveActiveNode();
                    break;
                // Auto-detect enables both panels, as FTPS does, because either transfer mode or
                // SSL mode may apply.
                case FtpConnectionType.Auto:
                    panel1.Enabled = true;
                    panel2.Enabled = true;
                    AddActiveNode();
                    break;
                // Covers an index of -1 or any value outside the four items. The panels and the
                // tree are left unchanged.
                default:
                    break;
            }
        }

        //When SFTP is selected, remove the active node.
        private void RemoveActiveNode()
        {
            // Looks up the node's current position instead of relying on activeModeNodeIndex, and
            // does nothing if the node has already been removed.
            var idx = ftpConnectionNode.Nodes.IndexOf(activeModeNode);

            if (idx > -1)
            {
                ftpConnectionNode.Nodes.RemoveAt(idx);
            }
        }

        //When FTP, FTPS or Auto Detect is selected, add back the active node.
        private void AddActiveNode()
        {
            // The check avoids inserting the same node twice when switching between non-SFTP
            // types.
            if (ftpConnectionNode.Nodes.IndexOf(activeModeNode) == -1)
            {
                // The saved index stays valid because Active Mode is the only child that is ever
                // removed or reinserted.
                ftpConnectionNode.Nodes.Insert(activeModeNodeIndex, activeModeNode);
            }
        }

        /// <summary>
        /// Copies the five stored permission strings into column 1 of the list rows, matching them
        /// by position.
        /// </summary>
        private void FolderPermToUI()
        {
            var arPermissions = new[]{
                Account.FtpConnectionInfo.SurveyFolderPermissions,
                Account.FtpConnectionInfo.AdminFolderPermissions,
                Account.FtpConnectionInfo.DbSetupFolderPermissions,
                Account.FtpConnectionInfo.CgiBinFolderPermissions,
                Account.FtpConnectionInfo.GraphicsFolderPermissions};

            // The array order must match the list item order: study, admin, db_setup, cgi-bin,
            // graphics. An empty stored value keeps the designer default for that row.
            for (var i = 0; i < lvFolderPerm.Items.Count; i++)
            {
                // Values are compared with "" only. Any other stored value, of any length, is
                // copied into the row as it is.
                if (arPermissions[i] != "")
                {
                    lvFolderPerm.Items[i].SubItems[1].Text = arPermissions[i];
                }
            }
        }

        /// <summary>
        /// Runs only from Save when ManualUpload is false. It copies the row texts back exactly as
        /// they are, including defaults the user never changed.
        /// </summary>
        private void FolderUIToPerm()
        {
            // Item indices follow the same order as FolderPermToUI.
            Account.FtpConnectionInfo.SurveyFolderPermissions = lvFolderPerm.Items[0].SubItems[1].Text;
            Account.FtpConnectionInfo.AdminFolderPermissions = lvFolderPerm.Items[1].SubItems[1].Text;
            Account.FtpConnectionInfo.DbSetupFolderPermissions = lvFolderPerm.Items[2].SubItems[1].Text;
            Account.FtpConnectionInfo.CgiBinFolderPermissions = lvFolderPerm.Items[3].SubItems[1].Text;
            Account.FtpConnectionInfo.GraphicsFolderPermissions = lvFolderPerm.Items[4].SubItems[1].Text;
        }

        /// <summary>
        /// The list view stays enabled so that a row can still be selected, which is what enables
        /// these editors.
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

        /// <summary>
        /// Writes first to the row, which is the source the other permission handlers read, and
        /// then mirrors that value into the numeric box.
        /// </summary>
        private void ChangePermission(string strPerm)
        {
            lvFolderPerm.SelectedItems[0].SubItems[1].Text = strPerm;

            // Stops txtPermissions_Change from reparsing the text just written and looping back
            // into the list.
            m_bIgnoreEvents = true;
            txtPermissions.Text = lvFolderPerm.SelectedItems[0].SubItems[1].Text;
            m_bIgnoreEvents = false;
        }

        /// <summary>
        /// Only enables or disables the range controls. Their values are kept, and Save writes them
        /// whether or not the box is checked.
        /// </summary>
        private void UpdateSettingsUI()
        {
            var b = chkLimitLocalPorts.Checked;

            lblLimitPorts.Enabled = b;
            lblHighest.Enabled = b;
            txtHighestPort.Enabled = b;
            lblLowest.Enabled = b;
            txtLowestPort.Enabled = b;
        }

        /// <summary>
        /// Runs the checks in page order and stops at the first failure. Before returning false it
        /// selects the page with the problem and focuses the field. Path checks run for every
        /// account, while port checks are skipped when ManualUpload is set.
        /// </summary>
        private bool Verify()
        {
            // Lazy match with Singleline: it finds any "[% ... %]" block, even one that spans line
            // breaks, so any embedded script in a path is caught.
            var scriptRegex = new System.Text.RegularExpressions.Regex(@"\[%.*?%\]", System.Text.RegularExpressions.RegexOptions.Singleline);

            // Script is rejected outright in the CGI path. The admin and graphics paths may hold
            // script, but it must pass the project's script check below.
            if (scriptRegex.IsMatch(txtCgiPath.Text))
            {
                // Nodes[1] is Survey Paths, so the page holding the faulty field is shown.
                tvOptions.SelectedNode = tvOptions.Nodes[1];
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    lblCgiPath.Text + " cannot contain CalvaVel.",
                    "Lighthouse Studio",
                    UserInteractionOption.OK,
                    UserInteractionIcon.Information);
                txtCgiPath.Focus();
                return false;
            }

            // VerifyScript runs only when a "[% %]" block exists. It then checks both paths, even
            // if only one of them holds script.
            if (scriptRegex.IsMatch(txtAdminPath.Text) || scriptRegex.IsMatch(txtGraphicsPath.Text))
            {
                // Gathers the results of both calls, so a single window lists the errors and
                // warnings for both paths.
                var queryResultList = new ErrorQueryResultList();

                queryResultList.AddRange(_lighthouseProject.VerifyScript(
                    txtAdminPath.Text,
                    "Advanced Server Configuration Admin Path - ",
                    true));

                queryResultList.AddRange(_lighthouseProject.VerifyScript(
                    txtGraphicsPath.Text,
                    "Advanced Server Configuration Graphics Path - ",
                    true));

                // Warnings alone also open the window, so the user can confirm them.
                if (queryResultList.GetErrorCount() > 0 || queryResultList.GetWarningCount() > 0)
                {
                    tvOptions.SelectedNode = tvOptions.Nodes[1];
                    var w = new ErrorListWindow();
                    // The second argument is true when there are only warnings. If the window
                    // returns false, saving is blocked. Otherwise the dialog goes on despite the
                    // warnings.
                    w.Initialize(queryResultList, queryResultList.GetErrorCount() == 0, true);

                    if (LighthouseApplicationSingleton.Instance.DialogService.Show(w, true) == false)
                    {
                        return false;
                    }
                }
            }

            // With manual upload, the FTP controls were never filled and are not saved, so they
            // are not checked.
            if (ManualUpload)
            {
                return true;
            }

            // An empty port is allowed (AllowEmpty). Only a typed value is range-checked.
            if (txtPort.Text != "")
            {
                // Rejects 0 and anything above 65535. On failure, the FTP Connection page is
                // selected and the port box is focused.
                if (txtPort.VerifyBetween("Port", 1, 65535) == false)
                {
                    // Nodes[2] is the FTP Connection node. Its index relies on the tree being
                    // built with the database settings and survey paths nodes first.
                    tvOptions.SelectedNode = tvOptions.Nodes[2];
                    txtPort.Focus();
                    return false;
                }
            }

            // With the combo order FTP, FTPS, SFTP, Auto-detect, this covers FTP and FTPS only. In
            // SFTP mode the Active Mode node is removed, so Nodes[2].Nodes[0] below is Active Mode
            // whenever this branch runs.
            if (cboFTPConnectionType.SelectedIndex < (int)FtpConnectionType.Sftp)
            {
                // The port range only matters in active mode with limiting turned on. Passive
                // mode, or an unchecked box, skips all three checks.
                if (optActive.Checked && chkLimitLocalPorts.Checked)
                {                   
                    if (txtLowestPort.VerifyBetween("Lowest available port", 1, 65535) == false)
                    {
                        tvOptions.SelectedNode = tvOptions.Nodes[2].Nodes[0];
                        txtLowestPort.Focus();
                        return false;
                    }
                    if (txtHighestPort.VerifyBetween("Highest available port", 1, 65535) == false)
                    {
                        tvOptions.SelectedNode = tvOptions.Nodes[2].Nodes[0];
                        txtHighestPort.Focus();
                        return false;
                    }
                    // Equal values pass, so a single-port range is accepted.
                    if (Convert.ToInt32(txtLowestPort.Value) > Convert.ToInt32(txtHighestPort.Value))
                    {
                        tvOptions.SelectedNode = tvOptions.Nodes[2].Nodes[0];
                        LighthouseApplicationSingleton.Instance.DialogService.Present(
                            "Lowest available port number must be less than the highest available port number.",
                            "Lighthouse Studio",
                            UserInteractionOption.OK,
                            UserInteractionIcon.Information);
                        txtLowestPort.Focus();
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Runs only after Verify has passed. It writes directly into Account, so the values
        /// replace the old ones even though the caller has not yet handled the result.
        /// </summary>
        private void Save()
        {
            // The path texts are trimmed before the slash check, so for example " ../admin "
            // becomes "../admin/".
            Account.CgiBinPath = txtCgiPath.Text.Trim();
            Account.AdminPath = txtAdminPath.Text.Trim();
            Account.GraphicsPath = txtGraphicsPath.Text.Trim();

            // A slash is added after trimming, so an empty path is saved as "/".
            if (!Account.CgiBinPath.EndsWith("/"))
            {
                Account.CgiBinPath += "/";
            }
            if (!Account.AdminPath.EndsWith("/"))
            {
                Account.AdminPath += "/";
            }
            if (!Account.GraphicsPath.EndsWith("/"))
            {
                Account.GraphicsPath += "/";
            }

            Account.DatabaseConnectionInfo.HostName = txtDBHostName.Text.Trim();
            Account.DatabaseConnectionInfo.Port = txtDBPort.Text.Trim();
            // For server types other than MSSQL the editor was hidden and not filled at Load.
            // Whatever text it holds is saved, not the account's earlier value.
            Account.DatabaseConnectionInfo.CustomDriver = txtCustomDBString.Text.Trim();

            if (!ManualUpload)
            {
                // This cast matches the one in Load, which relies on the combo items following the
                // enum order.
                Account.FtpConnectionInfo.ConnectionType = (FtpConnectionType)cboFTPConnectionType.SelectedIndex;

                // Saved even when panel1 is disabled for SFTP. The button that was checked at load
                // time stays in effect.
                Account.FtpConnectionInfo.IsPassive = optPassive.Checked;
                Account.FtpConnectionInfo.IsExplicit = optExplicit.Checked;
                Account.FtpConnectionInfo.Port = txtPort.Text;
                // Saved even when limiting is unchecked, so the range survives turning the option
                // off and on again.
                Account.FtpConnectionInfo.LowerPort = txtLowestPort.Text;
                Account.FtpConnectionInfo.HigherPort = txtHighestPort.Text;
                Account.FtpConnectionInfo.LimitLocalPorts = chkLimitLocalPorts.Checked;
                Account.FtpConnectionInfo.DefaultRemoteFolder = txtDefaultRemoteDir.Text.Trim();
                // Must stay inside the ManualUpload check. With manual upload the rows still hold
                // their designer defaults, and these would replace the stored permissions.
                FolderUIToPerm();
            }
        }

        /// <summary>
        /// Releases the components container, if present, before the base Form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their events. The tree nodes get the keys that Load looks
        /// up ("FTPConnection", "FTPActive") and Tags that point to their pages. The top-level
        /// order is Database Settings, Survey Paths, FTP Connection, which is what the Nodes[1] and
        /// Nodes[2] lookups in Verify depend on. The list rows get their default permission strings
        /// in both column 1 and Tag. The combo items follow the FtpConnectionType order.
        /// </summary>
        private void InitializeComponent()
        {
            var dbSettingsNode = new TreeNode("Database Settings");
            var surveyPathsNode = new TreeNode("Survey Paths");
            var activeModeNode = new TreeNode("Active Mode");
            var folderPathsNode = new TreeNode("Folder Paths");
            var permissionsNode = new TreeNode("Folder Permissions");
            var ftpConnectionNode = new TreeNode("FTP Connection", new TreeNode[]{
                activeModeNode,
                folderPathsNode,
                permissionsNode});
            panelDBSettings = new MultiPanelPage();
            lblDBCustom = new Label();
            txtCustomDBString = new SyntaxEditor();
            txtDBPort = new NumericTextBox();
            lblDBPort = new Label();
            lblDBHostName = new Label();
            txtDBHostName = new TextBox();
            panelSurveyPaths = new MultiPanelPage();
            txtAdminPath = new SyntaxEditor();
            txtCgiPath = new SyntaxEditor();
            txtGraphicsPath = new SyntaxEditor();
            lblAdminPath = new Label();
            lblCgiPath = new Label();
            lblGraphicsPath = new Label();
            panelFTPActive = new MultiPanelPage();
            chkLimitLocalPorts = new CheckBox();
            lblLimitPorts = new Label();
            txtHighestPort = new NumericTextBox();
            txtLowestPort = new NumericTextBox();
            lblHighest = new Label();
            lblLowest = new Label();
            panelFTPPaths = new MultiPanelPage();
            txtDefaultRemoteDir = new TextBox();
            lblDefaultRemoteDir = new Label();
            panelFTPPermissions = new MultiPanelPage();
            fraPermissions = new GroupBox();
            cmdResetDefault = new Button();
            txtPermissions = new NumericTextBox();
            lblPermissions = new Label();
            ctlPublicPerm = new UnixPermissionsUserControl();
            ctlGroupPerm = new UnixPermissionsUserControl();
            ctlOwnerPerm = new UnixPermissionsUserControl();
            lblPermissionHeader = new Label();
            lvFolderPerm = new ListView();
            FolderNameColumn = new ColumnHeader();
            PermissionsColumn = new ColumnHeader();
            panelFTPConnection = new MultiPanelPage();
            panel2 = new Panel();
            lblFTPSMode = new Label();
            optImplicit = new RadioButton();
            optExplicit = new RadioButton();
            panel1 = new Panel();
            lblTransferMode = new Label();
            optPassive = new RadioButton();
            optActive = new RadioButton();
            txtPort = new NumericTextBox();
            lblPort = new Label();
            cboFTPConnectionType = new ComboBox();
            lblFTPConnectionType = new Label();
            cmdCancel = new Button();
            cmdOK = new Button();
            tvOptions = new TreeView();
            multiPanel = new MultiPanel();
            panelEmpty = new MultiPanelPage();
            panelDBSettings.SuspendLayout();
            panelSurveyPaths.SuspendLayout();
            panelFTPActive.SuspendLayout();
            panelFTPPaths.SuspendLayout();
            panelFTPPermissions.SuspendLayout();
            fraPermissions.SuspendLayout();
            panelFTPConnection.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            multiPanel.SuspendLayout();
            SuspendLayout();
            // 
            // panelDBSettings
            // 
            panelDBSettings.Controls.Add(lblDBCustom);
            panelDBSettings.Controls.Add(txtCustomDBString);
            panelDBSettings.Controls.Add(txtDBPort);
            panelDBSettings.Controls.Add(lblDBPort);
            panelDBSettings.Controls.Add(lblDBHostName);
            panelDBSettings.Controls.Add(txtDBHostName);
            panelDBSettings.Dock = DockStyle.Fill;
            panelDBSettings.Location = new System.Drawing.Point(0, 0);
            panelDBSettings.Name = nameof(panelDBSettings);
            panelDBSettings.Size = new System.Drawing.Size(375, 425);
            panelDBSettings.TabIndex = 0;
            panelDBSettings.Text = "";
            // 
            // lblDBCustom            
            // 
            lblDBCustom.AutoSize = true;
            lblDBCustom.Location = new System.Drawing.Point(4, 148);
            lblDBCustom.Name = "lblDBCustom";
            lblDBCustom.Size = new System.Drawing.Size(125, 13);
            lblDBCustom.TabIndex = 5;
            lblDBCustom.Text = "Custom Database Driver:";
            // 
            // txtCustomDBString            
            // 
            txtCustomDBString.AcceptsTab = false;
            txtCustomDBString.Document.Multiline = false;
            txtCustomDBString.HideSelection = true;
            txtCustomDBString.IndicatorMarginVisible = false;
            txtCustomDBString.Location = new System.Drawing.Point(27, 173);
            txtCustomDBString.Name = nameof(txtCustomDBString);
            txtCustomDBString.ScrollBarType = ScrollBarType.Both;
            txtCustomDBString.SelectionMarginWidth = 5;
            txtCustomDBString.Size = new System.Drawing.Size(343, 22);
            txtCustomDBString.SplitType = SyntaxEditorSplitType.None;
            txtCustomDBString.TabIndex = 4;
            // 
            // txtDBPort
            // 
            txtDBPort.AllowEmpty = true;
            txtDBPort.HideSelection = false;
            txtDBPort.Location = new System.Drawing.Point(25, 113);
            txtDBPort.MaxLength = 5;
            txtDBPort.Name = nameof(txtDBPort);
            txtDBPort.Size = new System.Drawing.Size(92, 20);
            txtDBPort.TabIndex = 3;
            // 
            // lblDBPort
            // 
            lblDBPort.AutoSize = true;
            lblDBPort.Location = new System.Drawing.Point(2, 90);
            lblDBPort.Name = "lblDBPort";
            lblDBPort.Size = new System.Drawing.Size(152, 13);
            lblDBPort.TabIndex = 2;
            lblDBPort.Text = "Database Server Port Number:";
            lblDBPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDBHostName
            // 
            lblDBHostName.AutoSize = true;
            lblDBHostName.Location = new System.Drawing.Point(2, 32);
            lblDBHostName.Name = "lblDBHostName";
            lblDBHostName.Size = new System.Drawing.Size(146, 13);
            lblDBHostName.TabIndex = 0;
            lblDBHostName.Text = "Database Server Host Name:";
            lblDBHostName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDBHostName
            // 
            txtDBHostName.HideSelection = false;
            txtDBHostName.Location = new System.Drawing.Point(25, 55);
            txtDBHostName.Name = "txtDBHostName";
            txtDBHostName.Size = new System.Drawing.Size(343, 20);
            txtDBHostName.TabIndex = 1;
            // 
            // panelSurveyPaths
            // 
            panelSurveyPaths.Controls.Add(txtAdminPath);
            panelSurveyPaths.Controls.Add(txtCgiPath);
            panelSurveyPaths.Controls.Add(txtGraphicsPath);
            panelSurveyPaths.Controls.Add(lblAdminPath);
            panelSurveyPaths.Controls.Add(lblCgiPath);
            panelSurveyPaths.Controls.Add(lblGraphicsPath);
            panelSurveyPaths.Dock = DockStyle.Fill;
            panelSurveyPaths.Location = new System.Drawing.Point(0, 0);
            panelSurveyPaths.Name = nameof(panelSurveyPaths);
            panelSurveyPaths.Size = new System.Drawing.Size(375, 425);
            panelSurveyPaths.TabIndex = 0;
            panelSurveyPaths.Text = "";
            // 
            // txtAdminPath
            // 
            txtAdminPath.AcceptsTab = false;
            txtAdminPath.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtAdminPath.BracketHighlightingInclusive = true;
            txtAdminPath.BracketHighlightingVisible = true;
            txtAdminPath.Document.Multiline = false;
            txtAdminPath.HideSelection = true;
            txtAdminPath.IndicatorMarginVisible = false;
            txtAdminPath.Location = new System.Drawing.Point(25, 113);
            txtAdminPath.Name = nameof(txtAdminPath);
            txtAdminPath.ScrollBarType = ScrollBarType.Both;
            txtAdminPath.SelectionMarginWidth = 5;
            txtAdminPath.Size = new System.Drawing.Size(344, 22);
            txtAdminPath.SplitType = SyntaxEditorSplitType.None;
            txtAdminPath.TabIndex = 3;
            // 
            // txtCgiPath
            // 
            txtCgiPath.AcceptsTab = false;
            txtCgiPath.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtCgiPath.Document.Multiline = false;
            txtCgiPath.HideSelection = true;
            txtCgiPath.IndicatorMarginVisible = false;
            txtCgiPath.Location = new System.Drawing.Point(25, 55);
            txtCgiPath.Name = nameof(txtCgiPath);
            txtCgiPath.ScrollBarType = ScrollBarType.Both;
            txtCgiPath.SelectionMarginWidth = 5;
            txtCgiPath.Size = new System.Drawing.Size(344, 22);
            txtCgiPath.SplitType = SyntaxEditorSplitType.None;
            txtCgiPath.TabIndex = 1;
            // 
            // txtGraphicsPath
            // 
            txtGraphicsPath.AcceptsTab = false;
            txtGraphicsPath.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            txtGraphicsPath.BracketHighlightingInclusive = true;
            txtGraphicsPath.BracketHighlightingVisible = true;
            txtGraphicsPath.Document.Multiline = false;
            txtGraphicsPath.HideSelection = true;
            txtGraphicsPath.IndicatorMarginVisible = false;
            txtGraphicsPath.Location = new System.Drawing.Point(25, 171);
            txtGraphicsPath.Name = nameof(txtGraphicsPath);
            txtGraphicsPath.ScrollBarType = ScrollBarType.Both;
            txtGraphicsPath.SelectionMarginWidth = 5;
            txtGraphicsPath.Size = new System.Drawing.Size(344, 22);
            txtGraphicsPath.SplitType = SyntaxEditorSplitType.None;
            txtGraphicsPath.TabIndex = 5;
            // 
            // lblAdminPath
            // 
            lblAdminPath.AutoSize = true;
            lblAdminPath.BackColor = System.Drawing.SystemColors.Control;
            lblAdminPath.Cursor = Cursors.Default;
            lblAdminPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblAdminPath.ForeColor = System.Drawing.SystemColors.ControlText;
            lblAdminPath.Location = new System.Drawing.Point(2, 90);
            lblAdminPath.Name = "lblAdminPath";
            lblAdminPath.RightToLeft = RightToLeft.No;
            lblAdminPath.Size = new System.Drawing.Size(194, 13);
            lblAdminPath.TabIndex = 2;
            lblAdminPath.Text = "Relative Path from CGI Scripts to Admin";
            // 
            // lblCgiPath
            // 
            lblCgiPath.AutoSize = true;
            lblCgiPath.BackColor = System.Drawing.SystemColors.Control;
            lblCgiPath.Cursor = Cursors.Default;
            lblCgiPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblCgiPath.ForeColor = System.Drawing.SystemColors.ControlText;
            lblCgiPath.Location = new System.Drawing.Point(2, 32);
            lblCgiPath.Name = "lblCgiPath";
            lblCgiPath.RightToLeft = RightToLeft.No;
            lblCgiPath.Size = new System.Drawing.Size(192, 13);
            lblCgiPath.TabIndex = 0;
            lblCgiPath.Text = "Relative Path from Study to CGI Scripts";
            // 
            // lblGraphicsPath
            // 
            lblGraphicsPath.AutoSize = true;
            lblGraphicsPath.BackColor = System.Drawing.SystemColors.Control;
            lblGraphicsPath.Cursor = Cursors.Default;
            lblGraphicsPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblGraphicsPath.ForeColor = System.Drawing.SystemColors.ControlText;
            lblGraphicsPath.Location = new System.Drawing.Point(2, 148);
            lblGraphicsPath.Name = "lblGraphicsPath";
            lblGraphicsPath.RightToLeft = RightToLeft.No;
            lblGraphicsPath.Size = new System.Drawing.Size(207, 13);
            lblGraphicsPath.TabIndex = 4;
            lblGraphicsPath.Text = "Relative Path from CGI Scripts to Graphics";
            // 
            // panelFTPActive
            // 
            panelFTPActive.Controls.Add(chkLimitLocalPorts);
            panelFTPActive.Controls.Add(lblLimitPorts);
            panelFTPActive.Controls.Add(txtHighestPort);
            panelFTPActive.Controls.Add(txtLowestPort);
            panelFTPActive.Controls.Add(lblHighest);
            panelFTPActive.Controls.Add(lblLowest);
            panelFTPActive.Dock = DockStyle.Fill;
            panelFTPActive.Location = new System.Drawing.Point(0, 0);
            panelFTPActive.Name = nameof(panelFTPActive);
            panelFTPActive.Size = new System.Drawing.Size(375, 425);
            panelFTPActive.TabIndex = 0;
            panelFTPActive.Text = "";
            // 
            // chkLimitLocalPorts
            // 
            chkLimitLocalPorts.AutoSize = true;
            chkLimitLocalPorts.Location = new System.Drawing.Point(2, 32);
            chkLimitLocalPorts.Name = "chkLimitLocalPorts";
            chkLimitLocalPorts.Size = new System.Drawing.Size(184, 17);
            chkLimitLocalPorts.TabIndex = 0;
            chkLimitLocalPorts.Text = "Limit local ports used by Lighthouse Studio";
            chkLimitLocalPorts.UseVisualStyleBackColor = true;
            chkLimitLocalPorts.CheckedChanged += chkLimitLocalPorts_CheckedChanged;
            // 
            // lblLimitPorts
            // 
            lblLimitPorts.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            lblLimitPorts.Location = new System.Drawing.Point(25, 57);
            lblLimitPorts.Name = "lblLimitPorts";
            lblLimitPorts.Size = new System.Drawing.Size(338, 80);
            lblLimitPorts.TabIndex = 1;
            lblLimitPorts.Text = "By default uses any available local port to establish transfers in active mode. If you want to limit Lighthouse Studio to use only a small range of ports, please enter the port range below.";
            // 
            // txtHighestPort
            // 
            txtHighestPort.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            txtHighestPort.Location = new System.Drawing.Point(54, 225);
            txtHighestPort.Name = "txtHighestPort";
            txtHighestPort.Size = new System.Drawing.Size(92, 20);
            txtHighestPort.TabIndex = 5;
            // 
            // txtLowestPort
            // 
            txtLowestPort.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            txtLowestPort.Location = new System.Drawing.Point(54, 167);
            txtLowestPort.Name = "txtLowestPort";
            txtLowestPort.Size = new System.Drawing.Size(92, 20);
            txtLowestPort.TabIndex = 3;
            // 
            // lblHighest
            // 
            lblHighest.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            lblHighest.AutoSize = true;
            lblHighest.Location = new System.Drawing.Point(32, 202);
            lblHighest.Name = "lblHighest";
            lblHighest.Size = new System.Drawing.Size(112, 13);
            lblHighest.TabIndex = 4;
            lblHighest.Text = "Highest available port:";
            lblHighest.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblLowest
            // 
            lblLowest.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            lblLowest.AutoSize = true;
            lblLowest.Location = new System.Drawing.Point(32, 144);
            lblLowest.Name = "lblLowest";
            lblLowest.Size = new System.Drawing.Size(110, 13);
            lblLowest.TabIndex = 2;
            lblLowest.Text = "Lowest available port:";
            lblLowest.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelFTPPaths
            // 
            panelFTPPaths.Controls.Add(txtDefaultRemoteDir);
            panelFTPPaths.Controls.Add(lblDefaultRemoteDir);
            panelFTPPaths.Dock = DockStyle.Fill;
            panelFTPPaths.Location = new System.Drawing.Point(0, 0);
            panelFTPPaths.Name = nameof(panelFTPPaths);
            panelFTPPaths.Size = new System.Drawing.Size(375, 425);
            panelFTPPaths.TabIndex = 0;
            panelFTPPaths.Text = "";
            // 
            // txtDefaultRemoteDir
            // 
            txtDefaultRemoteDir.Location = new System.Drawing.Point(25, 55);
            txtDefaultRemoteDir.Name = "txtDefaultRemoteDir";
            txtDefaultRemoteDir.Size = new System.Drawing.Size(344, 20);
            txtDefaultRemoteDir.TabIndex = 1;
            // 
            // lblDefaultRemoteDir
            // 
            lblDefaultRemoteDir.AutoSize = true;
            lblDefaultRemoteDir.Location = new System.Drawing.Point(2, 32);
            lblDefaultRemoteDir.Name = "lblDefaultRemoteDir";
            lblDefaultRemoteDir.Size = new System.Drawing.Size(143, 13);
            lblDefaultRemoteDir.TabIndex = 0;
            lblDefaultRemoteDir.Text = "FTP default remote directory:";
            // 
            // panelFTPPermissions
            // 
            panelFTPPermissions.Controls.Add(fraPermissions);
            panelFTPPermissions.Dock = DockStyle.Fill;
            panelFTPPermissions.Location = new System.Drawing.Point(0, 0);
            panelFTPPermissions.Name = nameof(panelFTPPermissions);
            panelFTPPermissions.Size = new System.Drawing.Size(375, 425);
            panelFTPPermissions.TabIndex = 5;
            panelFTPPermissions.Text = "";
            // 
            // fraPermissions
            // 
            fraPermissions.Controls.Add(cmdResetDefault);
            fraPermissions.Controls.Add(txtPermissions);
            fraPermissions.Controls.Add(lblPermissions);
            fraPermissions.Controls.Add(ctlPublicPerm);
            fraPermissions.Controls.Add(ctlGroupPerm);
            fraPermissions.Controls.Add(ctlOwnerPerm);
            fraPermissions.Controls.Add(lblPermissionHeader);
            fraPermissions.Controls.Add(lvFolderPerm);
            fraPermissions.Location = new System.Drawing.Point(5, 3);
            fraPermissions.Name = "fraPermissions";
            fraPermissions.Size = new System.Drawing.Size(359, 422);
            fraPermissions.TabIndex = 0;
            fraPermissions.TabStop = false;
            fraPermissions.Text = "Change Folder Permissions";
            // 
            // cmdResetDefault
            // 
            cmdResetDefault.Location = new System.Drawing.Point(12, 382);
            cmdResetDefault.Name = "cmdResetDefault";
            cmdResetDefault.Size = new System.Drawing.Size(159, 25);
            cmdResetDefault.TabIndex = 7;
            cmdResetDefault.Text = "Reset to Default";
            cmdResetDefault.UseVisualStyleBackColor = true;
            cmdResetDefault.Click += cmdResetDefault_Click;
            // 
            // txtPermissions
            // 
            txtPermissions.HideSelection = false;
            txtPermissions.Location = new System.Drawing.Point(93, 355);
            txtPermissions.MaxLength = 3;
            txtPermissions.Name = "txtPermissions";
            txtPermissions.Size = new System.Drawing.Size(73, 20);
            txtPermissions.TabIndex = 6;
            txtPermissions.ValueChanged += txtPermissions_Change;
            // 
            // lblPermissions
            // 
            lblPermissions.AutoSize = true;
            lblPermissions.Location = new System.Drawing.Point(9, 358);
            lblPermissions.Name = "lblPermissions";
            lblPermissions.Size = new System.Drawing.Size(78, 13);
            lblPermissions.TabIndex = 5;
            lblPermissions.Text = "Numeric value:";
            // 
            // ctlPublicPerm
            // 
            ctlPublicPerm.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            ctlPublicPerm.AutoSize = true;
            ctlPublicPerm.Location = new System.Drawing.Point(6, 294);
            ctlPublicPerm.MinimumSize = new System.Drawing.Size(219, 50);
            ctlPublicPerm.Name = "ctlPublicPerm";
            ctlPublicPerm.Octal = 0;
            ctlPublicPerm.Size = new System.Drawing.Size(346, 50);
            ctlPublicPerm.TabIndex = 4;
            ctlPublicPerm.Title = "Public permissions";
            ctlPublicPerm.PermissionsChanged += ctlPublicPerm_CheckChanged;
            // 
            // ctlGroupPerm
            // 
            ctlGroupPerm.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            ctlGroupPerm.AutoSize = true;
            ctlGroupPerm.Location = new System.Drawing.Point(9, 238);
            ctlGroupPerm.MinimumSize = new System.Drawing.Size(219, 50);
            ctlGroupPerm.Name = "ctlGroupPerm";
            ctlGroupPerm.Octal = 0;
            ctlGroupPerm.Size = new System.Drawing.Size(343, 50);
            ctlGroupPerm.TabIndex = 3;
            ctlGroupPerm.Title = "Group permissions";
            ctlGroupPerm.PermissionsChanged += ctlGroupPerm_CheckChanged;
            // 
            // ctlOwnerPerm
            // 
            ctlOwnerPerm.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            ctlOwnerPerm.AutoSize = true;
            ctlOwnerPerm.Location = new System.Drawing.Point(9, 182);
            ctlOwnerPerm.MinimumSize = new System.Drawing.Size(219, 50);
            ctlOwnerPerm.Name = "ctlOwnerPerm";
            ctlOwnerPerm.Octal = 0;
            ctlOwnerPerm.Size = new System.Drawing.Size(343, 50);
            ctlOwnerPerm.TabIndex = 2;
            ctlOwnerPerm.Title = "Owner permissions";
            ctlOwnerPerm.PermissionsChanged += ctlOwnerPerm_CheckChanged;
            // 
            // lblPermissionHeader
            // 
            lblPermissionHeader.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            lblPermissionHeader.Location = new System.Drawing.Point(9, 135);
            lblPermissionHeader.Name = "lblPermissionHeader";
            lblPermissionHeader.Size = new System.Drawing.Size(344, 42);
            lblPermissionHeader.TabIndex = 1;
            lblPermissionHeader.Text = PermissionHeader;
            // 
            // lvFolderPerm
            // 
            lvFolderPerm.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            lvFolderPerm.Columns.AddRange(new ColumnHeader[]{
            FolderNameColumn,
            PermissionsColumn});
            lvFolderPerm.FullRowSelect = true;
            lvFolderPerm.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            lvFolderPerm.HideSelection = false;
            var x = new ListViewItem(new string[]{
            "Remote study folder",
            "707"}, -1);
            x.Tag = "707";
            var x1 = new ListViewItem(new string[]{
            "admin",
            "703"}, -1);
            x1.Tag = "703";
            var x2 = new ListViewItem(new string[]{
            "admin/db_setup",
            "707"}, -1);
            x2.Tag = "707";
            var x3 = new ListViewItem(new string[]{
            "cgi-bin",
            "701"}, -1);
            x3.Tag = "701";
            var x4 = new ListViewItem(new string[]{
            "graphics and sub folders",
            "707"}, -1);
            x4.Tag = "707";
            lvFolderPerm.Items.AddRange(new ListViewItem[]{
            x,
            x1,
            x2,
            x3,
            x4});
            lvFolderPerm.Location = new System.Drawing.Point(9, 22);
            lvFolderPerm.MultiSelect = false;
            lvFolderPerm.Name = "lvFolderPerm";
            lvFolderPerm.Size = new System.Drawing.Size(344, 101);
            lvFolderPerm.TabIndex = 0;
            lvFolderPerm.UseCompatibleStateImageBehavior = false;
            lvFolderPerm.View = View.Details;
            lvFolderPerm.SelectedIndexChanged += lvFolderPerm_SelectedIndexChanged;
            // 
            // FolderNameColumn
            // 
            FolderNameColumn.Text = "FolderName";
            FolderNameColumn.Width = 205;
            // 
            // PermissionsColumn
            // 
            PermissionsColumn.Text = "Permissions";
            PermissionsColumn.TextAlign = HorizontalAlignment.Center;
            PermissionsColumn.Width = 132;
            // 
            // panelFTPConnection
            // 
            panelFTPConnection.Controls.Add(panel2);
            panelFTPConnection.Controls.Add(panel1);
            panelFTPConnection.Controls.Add(txtPort);
            panelFTPConnection.Controls.Add(lblPort);
            panelFTPConnection.Controls.Add(cboFTPConnectionType);
            panelFTPConnection.Controls.Add(lblFTPConnectionType);
            panelFTPConnection.Dock = DockStyle.Fill;
            panelFTPConnection.Location = new System.Drawing.Point(0, 0);
            panelFTPConnection.Name = nameof(panelFTPConnection);
            panelFTPConnection.Size = new System.Drawing.Size(375, 425);
            panelFTPConnection.TabIndex = 0;
            panelFTPConnection.Text = "";
            // 
            // panel2
            // 
            panel2.Controls.Add(lblFTPSMode);
            panel2.Controls.Add(optImplicit);
            panel2.Controls.Add(optExplicit);
            panel2.Location = new System.Drawing.Point(0, 234);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(368, 89);
            panel2.TabIndex = 11;
            // 
            // lblFTPSMode
            // 
            lblFTPSMode.AutoSize = true;
            lblFTPSMode.Location = new System.Drawing.Point(3, 9);
            lblFTPSMode.Name = "lblFTPSMode";
            lblFTPSMode.Size = new System.Drawing.Size(96, 13);
            lblFTPSMode.TabIndex = 7;
            lblFTPSMode.Text = "FTPS (SSL) Mode:";
            // 
            // optImplicit
            // 
            optImplicit.AutoSize = true;
            optImplicit.Location = new System.Drawing.Point(24, 34);
            optImplicit.Name = "optImplicit";
            optImplicit.Size = new System.Drawing.Size(57, 17);
            optImplicit.TabIndex = 8;
            optImplicit.TabStop = true;
            optImplicit.Text = "Implicit";
            optImplicit.UseVisualStyleBackColor = true;
            // 
            // optExplicit
            // 
            optExplicit.AutoSize = true;
            optExplicit.Location = new System.Drawing.Point(24, 61);
            optExplicit.Name = "optExplicit";
            optExplicit.Size = new System.Drawing.Size(58, 17);
            optExplicit.TabIndex = 9;
            optExplicit.TabStop = true;
            optExplicit.Text = "Explicit";
            optExplicit.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            panel1.Controls.Add(lblTransferMode);
            panel1.Controls.Add(optPassive);
            panel1.Controls.Add(optActive);
            panel1.Location = new System.Drawing.Point(0, 139);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(368, 89);
            panel1.TabIndex = 10;
            // 
            // lblTransferMode
            // 
            lblTransferMode.AutoSize = true;
            lblTransferMode.Location = new System.Drawing.Point(3, 11);
            lblTransferMode.Name = "lblTransferMode";
            lblTransferMode.Size = new System.Drawing.Size(79, 13);
            lblTransferMode.TabIndex = 4;
            lblTransferMode.Text = "Transfer Mode:";
            // 
            // optPassive
            // 
            optPassive.AutoSize = true;
            optPassive.Location = new System.Drawing.Point(26, 34);
            optPassive.Name = "optPassive";
            optPassive.Size = new System.Drawing.Size(92, 17);
            optPassive.TabIndex = 5;
            optPassive.TabStop = true;
            optPassive.Text = "Passive Mode";
            optPassive.UseVisualStyleBackColor = true;
            // 
            // optActive
            // 
            optActive.AutoSize = true;
            optActive.Location = new System.Drawing.Point(26, 61);
            optActive.Name = "optActive";
            optActive.Size = new System.Drawing.Size(85, 17);
            optActive.TabIndex = 6;
            optActive.TabStop = true;
            optActive.Text = "Active Mode";
            optActive.UseVisualStyleBackColor = true;
            // 
            // txtPort
            // 
            txtPort.AllowEmpty = true;
            txtPort.Location = new System.Drawing.Point(25, 113);
            txtPort.Name = "txtPort";
            txtPort.Size = new System.Drawing.Size(92, 20);
            txtPort.TabIndex = 3;
            // 
            // lblPort
            // 
            lblPort.AutoSize = true;
            lblPort.BackColor = System.Drawing.SystemColors.Control;
            lblPort.Cursor = Cursors.Default;
            lblPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)0));
            lblPort.ForeColor = System.Drawing.SystemColors.ControlText;
            lblPort.Location = new System.Drawing.Point(2, 90);
            lblPort.Name = "lblPort";
            lblPort.RightToLeft = RightToLeft.No;
            lblPort.Size = new System.Drawing.Size(75, 13);
            lblPort.TabIndex = 2;
            lblPort.Text = "Port (optional):";
            lblPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboFTPConnectionType
            // 
            cboFTPConnectionType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboFTPConnectionType.FormattingEnabled = true;
            cboFTPConnectionType.Items.AddRange(new object[]{
            "FTP",
            "FTPS (SSL)",
            "SFTP (SSH)",
            "<Auto-detect>"});
            cboFTPConnectionType.Location = new System.Drawing.Point(25, 55);
            cboFTPConnectionType.Name = "cboFTPConnectionType";
            cboFTPConnectionType.Size = new System.Drawing.Size(343, 21);
            cboFTPConnectionType.TabIndex = 1;
            cboFTPConnectionType.SelectedIndexChanged += cboFTPConnectionType_SelectedIndexChanged;
            // 
            // lblFTPConnectionType
            // 
            lblFTPConnectionType.AutoSize = true;
            lblFTPConnectionType.Location = new System.Drawing.Point(2, 32);
            lblFTPConnectionType.Name = "lblFTPConnectionType";
            lblFTPConnectionType.Size = new System.Drawing.Size(114, 13);
            lblFTPConnectionType.TabIndex = 0;
            lblFTPConnectionType.Text = "FTP Connection Type:";
            // 
            // cmdCancel
            // 
            cmdCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Location = new System.Drawing.Point(578, 447);
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Size = new System.Drawing.Size(89, 25);
            cmdCancel.TabIndex = 2;
            cmdCancel.Text = "&Cancel";
            cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            cmdOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            cmdOK.Location = new System.Drawing.Point(470, 447);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new System.Drawing.Size(89, 25);
            cmdOK.TabIndex = 1;
            cmdOK.Text = "&OK";
            cmdOK.UseVisualStyleBackColor = true;
            cmdOK.Click += cmdOK_Click;
            // 
            // tvOptions
            // 
            tvOptions.FullRowSelect = true;
            tvOptions.HideSelection = false;
            tvOptions.ItemHeight = 25;
            tvOptions.Location = new System.Drawing.Point(3, 3);
            tvOptions.Name = "tvOptions";
            dbSettingsNode.Name = "DBSettings";
            dbSettingsNode.Tag = panelDBSettings;
            dbSettingsNode.Text = "Database Settings";
            surveyPathsNode.Name = "SurveyPaths";
            surveyPathsNode.Tag = panelSurveyPaths;
            surveyPathsNode.Text = "Survey Paths";
            activeModeNode.Name = "FTPActive";
            activeModeNode.Tag = panelFTPActive;
            activeModeNode.Text = "Active Mode";
            folderPathsNode.Name = "FTPPaths";
            folderPathsNode.Tag = panelFTPPaths;
            folderPathsNode.Text = "Folder Paths";
            permissionsNode.Name = "FTPPermissions";
            permissionsNode.Tag = panelFTPPermissions;
            permissionsNode.Text = "Folder Permissions";
            ftpConnectionNode.Name = "FTPConnection";
            ftpConnectionNode.Tag = panelFTPConnection;
            ftpConnectionNode.Text = "FTP Connection";
            tvOptions.Nodes.AddRange(new TreeNode[]{
            dbSettingsNode,
            surveyPathsNode,
            ftpConnectionNode});
            tvOptions.ShowLines = false;
            tvOptions.Size = new System.Drawing.Size(289, 425);
            tvOptions.TabIndex = 0;
            tvOptions.AfterSelect += tvOptions_AfterSelect;
            // 
            // multiPanel
            // 
            multiPanel.Controls.Add(panelDBSettings);
            multiPanel.Controls.Add(panelFTPConnection);
            multiPanel.Controls.Add(panelFTPActive);
            multiPanel.Controls.Add(panelFTPPaths);
            multiPanel.Controls.Add(panelFTPPermissions);
            multiPanel.Controls.Add(panelEmpty);
            multiPanel.Controls.Add(panelSurveyPaths);
            multiPanel.Location = new System.Drawing.Point(298, 3);
            multiPanel.Name = "multiPanel";
            multiPanel.SelectedPage = panelFTPConnection;
            multiPanel.Size = new System.Drawing.Size(375, 425);
            multiPanel.TabIndex = 6;
            // 
            // panelEmpty
            // 
            panelEmpty.Dock = DockStyle.Fill;
            panelEmpty.Location = new System.Drawing.Point(0, 0);
            panelEmpty.Name = "panelEmpty";
            panelEmpty.Size = new System.Drawing.Size(375, 425);
            panelEmpty.TabIndex = 6;
            panelEmpty.Text = "";
            // 
            // ServerConfigAdvancedForm
            // 
            AcceptButton = cmdOK;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            AutoScaleMode = AutoScaleMode.Inherit;
            AutoSize = true;
            ClientSize = new System.Drawing.Size(679, 484);
            ControlBox = false;
            Controls.Add(multiPanel);
            Controls.Add(tvOptions);
            Controls.Add(cmdOK);
            Controls.Add(cmdCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "ServerConfigAdvancedForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Advanced Server Configuration";
            Load += ServerConfigAdvancedForm_Load;
            HelpRequested += ServerConfigAdvancedForm_HelpRequested;
            panelDBSettings.ResumeLayout(false);
            panelDBSettings.PerformLayout();
            panelSurveyPaths.ResumeLayout(false);
            panelSurveyPaths.PerformLayout();
            panelFTPActive.ResumeLayout(false);
            panelFTPActive.PerformLayout();
            panelFTPPaths.ResumeLayout(false);
            panelFTPPaths.PerformLayout();
            panelFTPPermissions.ResumeLayout(false);
            fraPermissions.ResumeLayout(false);
            fraPermissions.PerformLayout();
            panelFTPConnection.ResumeLayout(false);
            panelFTPConnection.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            multiPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
