using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Media;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using ClipboardExtensions = BRASATEC.ZaldeVia.Modules.ClipboardExtensions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

/// <summary>
/// Initialize must be called before the control is used: the handlers read _webUploadForm and
/// _lighthouseProject, and the list view stays empty until Initialize fills it. The constructor
/// only fills the server type combo.
/// </summary>
[ExcludeFromCodeCoverage]
public class SelfHostingConnectionProfilesUserControl : UserControl
{
    /// <summary>
    /// The list items whose values the editor currently shows. Values are loaded and saved only
    /// when it holds exactly one item; with none or several items the editor is blank and disabled.
    /// </summary>
    private readonly List<ListViewItem> _selfHostingAccounts;
    /// <summary>
    /// Supplies the clipboard copy, the question list, and the label, id and identifiers used to
    /// build survey links. It is also passed to the advanced settings form.
    /// </summary>
    private ILighthouseProject _lighthouseProject;
    /// <summary>
    /// Host form that owns the server settings, the admin module users, tab selection, and the
    /// upload and delete calls. Every check failure here first asks it to show the self-hosting
    /// tab.
    /// </summary>
    private IWebUploadForm _webUploadForm;
    /// <summary>
    /// Set once in Initialize. When true, the FTP fields are hidden, Upload only saves and returns
    /// OK to the host form, and VerifySelfHosting skips the FTP checks.
    /// </summary>
    private bool _manualUpload;
    /// <summary>
    /// Set while UpdateSelfHostingProfile fills the fields, so that TextChanged does not save a
    /// half-loaded profile back into the item.
    /// </summary>
    private bool _changingAccount;
    private IContainer components;
    private TableLayoutPanel _selfHostingTableLayoutPanel;
    private Button _deleteFromSelfHostingButton;
    private GroupBox _selfHostingProfileSettingsGroupBox;
    private TableLayoutPanel _selfHostingProfileSettingsTableLayoutPanel;
    private Label _selfHostingProfileAccountNameLabel;
    private GroupBox _selfHostingProfileFtpSettingsGroupBox;
    private PictureBox _selfHostingProfileFtpHostNamePictureBox;
    private PictureBox _selfHostingProfileFtpWebRootPictureBox;
    private TextBox _selfHostingProfileFtpWebRootTextBox;
    private Label _selfHostingProfileFtpWebRootLabel;
    private TextBox _selfHostingProfileFtpPasswordTextBox;
    private TextBox _selfHostingProfileFtpUserNameTextBox;
    private TextBox _selfHostingProfileFtpHostNameTextBox;
    private Label _selfHostingProfileFtpHostNameLabel;
    private Label _selfHostingProfileFtpPasswordLabel;
    private Label _selfHostingProfileFtpUserNameLabel;
    private TextBox _selfHostingProfileAccountNameTextBox;
    private GroupBox _selfHostingProfileDatabaseSettingsGroupBox;
    private Label _selfHostingProfileDatabaseConfigMethodLabel;
    /// <summary>
    /// SaveSelfHostingProfileCurrentProfile stores index 1 as UseEnvironmentVariables = true, and
    /// VerifyDatabaseSettings skips its field checks at index 1, so the designer's item order is
    /// fixed.
    /// </summary>
    private ComboBox _selfHostingProfileDatabaseConfigMethodComboBox;
    private ComboBox _selfHostingProfileDatabaseServerTypeComboBox;
    private TextBox _selfHostingProfileDatabaseNameTextBox;
    private TextBox _selfHostingProfileDatabaseUserNameTextBox;
    private TextBox _selfHostingProfileDatabasePasswordTextBox;
    private Label _selfHostingProfileDatabaseNameLabel;
    private Label _selfHostingProfileDatabaseServerTypeLabel;
    private Label _selfHostingProfileDatabaseUserNameLabel;
    private Label _selfHostingProfileDatabasePasswordLabel;
    private Button _selfHostingProfileAdvancedSettingsButton;
    private TextBox _selfHostingRemotePathTextBox;
    /// <summary>
    /// Initialize sets its text for each mode, and in manual upload mode it also removes the image.
    /// </summary>
    private Button _uploadToSelfHostingButton;
    private Label _selfHostingRemotePathLabel;
    /// <summary>
    /// The Tag of each item holds the account object. On save, the item order becomes the order of
    /// RemoteAccountList.
    /// </summary>
    private ListView _selfHostingProfilesListView;
    private ColumnHeader _selfHostingProfilesListViewColumnAccountName;
    private FlowLayoutPanel _selfHostingFlowLayoutPanel;
    private Button _selfHostingAddProfileButton;
    private Button _selfHostingDeleteProfileButton;
    private Button _selfHostingCutProfileButton;
    private Button _selfHostingCopyProfileButton;
    private Button _selfHostingPasteProfileButton;

    public SelfHostingConnectionProfilesUserControl()
    {
        InitializeComponent();
        // Run-time setup happens only past this check; at design time _selfHostingAccounts is not
        // created.
        if (DesignMode) return;
        // This order defines the index-to-enum mapping used when saving a profile. Both values are
        // added only at run time, so the designer sees an empty combo.
        _selfHostingProfileDatabaseServerTypeComboBox.Items.Add(DatabaseServerType.MSSQL.ToDescription());
        _selfHostingProfileDatabaseServerTypeComboBox.Items.Add(DatabaseServerType.MYSQL.ToDescription());
        // Starts empty. Initialize fills it with the remembered item, or with the only item.
        _selfHostingAccounts = [];
    }

    /// <summary>
    /// Works on a clone of the given list, so nothing is changed in the caller's list until
    /// SaveSelfHostingServerSettings rebuilds RemoteAccountList.
    /// </summary>
    internal void Initialize(ILighthouseProject lighthouseProject, IWebUploadForm webUploadForm,
        SelfHostedSurveyConnectionInfoList remoteAccountList, bool manualUpload)
    {
        _lighthouseProject = lighthouseProject;
        _webUploadForm = webUploadForm;
        RemoteAccountList = remoteAccountList.Clone();
        _manualUpload = manualUpload;

        // Manual upload hides everything that needs FTP and server deletion, because only the
        // database details go into the prepared files.
        if (_manualUpload)
        {
            _selfHostingProfileFtpSettingsGroupBox.Visible = false;
            _selfHostingRemotePathLabel.Visible = false;
            _selfHostingRemotePathTextBox.Visible = false;
            _deleteFromSelfHostingButton.Visible = false;
            _uploadToSelfHostingButton.Text = "Prepare Survey Files...";
            _uploadToSelfHostingButton.Image = null;
            Text = "Manual Web Upload";                
        }
        else
        {
            _uploadToSelfHostingButton.Text = "Upload Survey to Server...";
            Text = "Hosting Management";
        }
        // Selects the account remembered in the server settings. When nothing matches and exactly
        // one account exists, that account is selected. With several accounts and no match,
        // nothing is selected and the editor stays disabled.
        foreach (SelfHostedSurveyConnectionInfo remoteAccount in RemoteAccountList)
            {
                // Each account becomes one item. The Tag keeps the account object itself, so later
                // saves write straight into it.
                var item = _selfHostingProfilesListView.Items.Add(remoteAccount.Name);
                item.Tag = remoteAccount;
                // The names are compared with ==, so case matters. If two accounts share the
                // remembered name, both are selected.
                item.Selected = _webUploadForm.ServerSettings.SelfHostSelectedAccount == remoteAccount.Name;
                item.Focused = item.Selected;
            }
            // Cleared before refilling, so it ends up holding exactly the items selected below.
            _selfHostingAccounts.Clear();
            if (_selfHostingProfilesListView.SelectedItems.Count == 0)
            {
                if (_selfHostingProfilesListView.Items.Count == 1)
                {
                    _selfHostingProfilesListView.Items[0].Selected = true;
                    _selfHostingProfilesListView.Items[0].Focused = true;
                    _selfHostingAccounts.Add(_selfHostingProfilesListView.Items[0]);
                }
            }
            else
            {
                // If several items matched, they are all held here and the editor starts blank.
                _selfHostingAccounts.AddRange(_selfHostingProfilesListView.SelectedItems.Cast<ListViewItem>());
            }
            // The remote path comes from the server settings, not from an account, so one path box
            // serves every account.
            _selfHostingRemotePathTextBox.Text = _webUploadForm.ServerSettings.SelfHostRemoteStudyPath;
            UpdateSelfHostingSurveyLinks();
            // Must follow the fill of _selfHostingAccounts above, because it reads only that list.
            UpdateSelfHostingProfile();
    }

    /// <summary>
    /// Callers read it after SaveSelfHostingServerSettings. Until then, its membership and order
    /// are as passed in. The account objects in it are the same ones held in the item Tags, so
    /// field edits reach them at once.
    /// </summary>
    internal SelfHostedSurveyConnectionInfoList RemoteAccountList { get; private set; }

    /// <summary>
    /// Returns true when zero or several accounts are selected, because the name field is not being
    /// edited then.
    /// </summary>
    internal bool VerifyCurrentSelfHostingProfileAccountName()
    {
        var bResult = true;
       
        if (_selfHostingAccounts.Count == 1)
        {
            // Passing true makes a failure show a message and focus the name box.
            bResult = VerifySelfHostingProfileAccountName(true);
        }
        return bResult;
    }

    /// <summary>
    /// Rebuilds RemoteAccountList from the list view so that it keeps the list's order and the
    /// latest edits. The first selected item becomes the remembered account.
    /// </summary>
    internal void SaveSelfHostingServerSettings()
    {
            // Saved first, so the edited item's Tag holds the latest fields before the list is
            // copied.
            SaveSelfHostingProfileCurrentProfile();
            RemoteAccountList.Clear();
            // With nothing selected, the remembered account keeps its earlier value.
            if (_selfHostingProfilesListView.SelectedItems.Count > 0)
            {
                _webUploadForm.ServerSettings.SelfHostSelectedAccount = _selfHostingProfilesListView.SelectedItems[0].Text;
            }
            // Items are read in display order. Each Tag is cast without a check, so every item
            // must carry a connection info.
            foreach (ListViewItem item in _selfHostingProfilesListView.Items)
            {
                RemoteAccountList.Add((SelfHostedSurveyConnectionInfo)item.Tag);
            }
            // Stored trimmed. UpdateSelfHostingSurveyLinks also trims the box when it builds
            // links.
            _webUploadForm.ServerSettings.SelfHostRemoteStudyPath = _selfHostingRemotePathTextBox.Text.Trim();
    }

    private void SelfHostingProfilesListView_KeyDown(object sender, KeyEventArgs e)
    {
        // With Ctrl held, only C, V and X are handled and the method returns. Ctrl with an arrow
        // or Delete is left to the ListView.
        if (e.Control)
        {
            switch (e.KeyCode)
            {
                case Keys.C:
                    // Each shortcut follows its button's Enabled state, so disabling a button also
                    // disables its key.
                    if (!_selfHostingCopyProfileButton.Enabled) break;
                    SelfHostingCopyProfileButton_Click(_selfHostingCopyProfileButton, EventArgs.Empty);
                    break;
                case Keys.V:
                    if (!_selfHostingPasteProfileButton.Enabled) break;
                    SelfHostingPasteProfileButton_Click(_selfHostingPasteProfileButton, EventArgs.Empty);
                    break;
                case Keys.X:
                    if (!_selfHostingCutProfileButton.Enabled) break;
                    SelfHostingCutProfileButton_Click(_selfHostingCutProfileButton, EventArgs.Empty);
                    break;
            }
            return;
        }
        
        switch (e.KeyCode)
        {
            case Keys.Down:
                // Move selection down the the next item.
                if (_selfHostingProfilesListView.SelectedIndices.Count > 0)
                {
                    // Down moves from the last selected item and Up moves from the first. Holding
                    // Shift adds to the selection instead of replacing it. The click handler is
                    // called directly because selection changes made in code raise no Click.
                    var iFocusIndex = _selfHostingProfilesListView.SelectedIndices[_selfHostingProfilesListView.SelectedIndices.Count - 1];
                    // At the last item nothing changes. Example with items 0 to 4, where 1 and 3
                    // are selected: Down alone selects only 4; with Shift it selects 1, 3 and 4.
                    if (iFocusIndex < _selfHostingProfilesListView.Items.Count - 1)
                    {
                        if (!e.Shift)
                        {
                            _selfHostingProfilesListView.SelectedItems.Clear();
                        }
                        var oItem = _selfHostingProfilesListView.Items[iFocusIndex + 1];
                        oItem.Selected = true;
                        oItem.Focused = true;
                        _selfHostingProfilesListView.EnsureVisible(oItem.Index);
                        SelfHostingProfilesListView_Click(_selfHostingProfilesListView, EventArgs.Empty);
                    }
                }
                // Marked as handled even at the ends of the list, so the ListView's own arrow
                // handling never runs.
                e.Handled = true;
                break;
            case Keys.Up:
                // Move selection up the the prev item.
                if (_selfHostingProfilesListView.SelectedIndices.Count > 0)
                {
                    // Up starts from the lowest selected index. Example with 2 and 4 selected: Up
                    // alone selects 1; with Shift it selects 1, 2 and 4.
                    var iFocusIndex = _selfHostingProfilesListView.SelectedIndices[0];
                    if (iFocusIndex > 0)
                    {
                        if (!e.Shift)
                        {
                            _selfHostingProfilesListView.SelectedItems.Clear();
                        }
                        var oItem = _selfHostingProfilesListView.Items[iFocusIndex - 1];
                        oItem.Selected = true;
                        oItem.Focused = true;
                        _selfHostingProfilesListView.EnsureVisible(oItem.Index);
                        SelfHostingProfilesListView_Click(_selfHostingProfilesListView, EventArgs.Empty);
                    }
                }
                e.Handled = true;
                break;
            case Keys.Delete:
                // The key calls the button handler, so it gets the same empty-selection beep and
                // confirmation prompt.
                if (!_selfHostingDeleteProfileButton.Enabled) break;
                SelfHostingDeleteProfileButton_Click(_selfHostingDeleteProfileButton, EventArgs.Empty);
                break;
        }
    }

    /// <summary>
    /// Runs on every selection change. If the name being edited is invalid, the previous selection
    /// is put back so the bad entry stays in the editor; otherwise the edits are written into the
    /// old item before the editor switches to the new selection. Verify must come before Save, or
    /// an empty or duplicate name would be written into the list.
    /// </summary>
    private void SelfHostingProfilesListView_Click(object sender, EventArgs __)
    {
        if (!VerifyCurrentSelfHostingProfileAccountName())
        {
            // Selecting in code raises no Click, so this does not re-enter the handler. The editor
            // keeps the rejected text because UpdateSelfHostingProfile is not called.
            _selfHostingProfilesListView.SelectedItems.Clear();
            foreach (var item in _selfHostingAccounts)
            {
                item.Selected = true;
                item.Focused = true;
            }
        }
        else
        {
            // Writes into the item held from the previous selection, which may be the one being
            // deselected now.
            SaveSelfHostingProfileCurrentProfile();
            _selfHostingAccounts.Clear();
            // Now holds the new selection whatever its size. UpdateSelfHostingProfile fills the
            // editor only when it is one item.
            _selfHostingAccounts.AddRange(_selfHostingProfilesListView.SelectedItems.Cast<ListViewItem>());
            UpdateSelfHostingProfile();
        }
    }

    /// <summary>
    /// Some selection changes, such as drag-selecting, raise no Click. Comparing the selected items
    /// with the items held by the editor catches those changes and runs the same switch logic once.
    /// </summary>
    private void SelfHostingProfilesListView_MouseMove(object sender, MouseEventArgs __)
    {
        // A different count means the selection changed. With the same count, an item that is not
        // held also means a change. Example: holding A and B while A and C are selected gives
        // equal counts, but C is not held, so the switch runs.
        if (_selfHostingProfilesListView.SelectedItems.Count != _selfHostingAccounts.Count)
            SelfHostingProfilesListView_Click(_selfHostingProfilesListView, EventArgs.Empty);
        else if (_selfHostingProfilesListView.SelectedItems.Cast<ListViewItem>().Except(_selfHostingAccounts).Any())
            SelfHostingProfilesListView_Click(_selfHostingProfilesListView, EventArgs.Empty);
    }

    /// <summary>
    /// The new account is named NewAccount, or NewAccount1, NewAccount2 and so on. The first free
    /// name wins, compared without regard to case. For example, with "newaccount" and "NewAccount1"
    /// in the list, the new account is named NewAccount2.
    /// </summary>
    private void SelfHostingAddProfileButton_Click(object sender, EventArgs __)
    {
        // A name in the editor that fails the check stops the add, so the list never grows while
        // the editor holds a name that cannot be saved.
        if (!VerifyCurrentSelfHostingProfileAccountName()) return;
        SaveSelfHostingProfileCurrentProfile();
        var profile = new SelfHostedSurveyConnectionInfo
        {
            Name = "NewAccount"
        };
        // The names are collected once, before the loop, and every candidate is tested against
        // this set.
        var names = new HashSet<string>(_selfHostingProfilesListView.Items
            .Cast<ListViewItem>().Select(i => i.Text), StringComparer.OrdinalIgnoreCase);
        var i = 1;
        while (names.Contains(profile.Name))
        {
            profile.Name = "NewAccount" + i;
            i++;
        }
        // BeginUpdate and EndUpdate hold off redrawing while the item is added and selected.
        _selfHostingProfilesListView.BeginUpdate();
        var newitem = _selfHostingProfilesListView.Items.Add(profile.Name);
        newitem.Tag = profile;
        // Clearing first makes the new item the only selected one, so the handler below holds and
        // loads just that item.
        _selfHostingProfilesListView.SelectedIndices.Clear();
        newitem.Selected = true;
        _selfHostingProfilesListView.EndUpdate();
        // The new item is selected in code, so the handler is called to load it into the editor.
        SelfHostingProfilesListView_Click(_selfHostingProfilesListView, EventArgs.Empty);
    }

    private void SelfHostingDeleteProfileButton_Click(object sender, EventArgs __)
    {

        // With no selection it only beeps and changes nothing.
        if (_selfHostingProfilesListView.SelectedIndices.Count == 0)
        {
            SystemSounds.Beep.Play();
            return;
        }

        var s = "Are you sure you want to delete ";
        // One item named Main gives "Are you sure you want to delete 'Main' database account?".
        // Three items give "Are you sure you want to delete 3 database accounts?".
        if (_selfHostingProfilesListView.SelectedIndices.Count == 1)
            s = s + "'" + _selfHostingProfilesListView.SelectedItems[0].Text + "' database account?";
        else
            s += $"{_selfHostingProfilesListView.SelectedItems.Count} database accounts?";

        // Only an explicit No cancels; any other result goes on to delete.
        if (LighthouseApplicationSingleton.Instance.DialogService.Present(s, "Lighthouse Studio",
                UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.No) return;
        
        _selfHostingProfilesListView.BeginUpdate();
        // Always removes index 0 because the selected collection shrinks with each Remove. A
        // foreach loop would fail because the collection changes while it is enumerated.
        while (_selfHostingProfilesListView.SelectedItems.Count > 0)
        {
            _selfHostingProfilesListView.SelectedItems[0].Remove();
        }
        _selfHostingProfilesListView.EndUpdate();
        
        // Cleared before the click handler runs so its Save does not write the editor fields into
        // a removed item.
        _selfHostingAccounts.Clear();
        // Nothing is selected after the removal, so the name check passes on an empty held list
        // and the editor is cleared and disabled.
        SelfHostingProfilesListView_Click(_selfHostingProfilesListView, EventArgs.Empty);
    }

    private void SelfHostingCutProfileButton_Click(object sender, EventArgs __)
    {
        if (_selfHostingProfilesListView.SelectedIndices.Count == 0)
        {
            SystemSounds.Beep.Play();
            return;
        }
        // Checked after the empty test, so an empty selection beeps even when the name in the
        // editor is bad.
        if (!VerifyCurrentSelfHostingProfileAccountName()) return;

        // Saved so the copied profiles carry the editor's latest values.
        SaveSelfHostingProfileCurrentProfile();

        // The query is deferred and reads the selection when it is enumerated, so it has to be
        // enumerated before the removal loop empties the selection.
        var profiles = _selfHostingProfilesListView.SelectedItems
            .Cast<ListViewItem>()
            .Select(x => (SelfHostedSurveyConnectionInfo)x.Tag);

        // Cut places the profiles on the clipboard first and removes them only after that, so a
        // failed copy throws before anything is deleted.
        _lighthouseProject.CopyObjectsToClipboard(profiles);

        _selfHostingProfilesListView.BeginUpdate();
        while (_selfHostingProfilesListView.SelectedItems.Count > 0)
        {
            _selfHostingProfilesListView.SelectedItems[0].Remove();
        }
        _selfHostingProfilesListView.EndUpdate();
        
        // The selection is now empty, so the handler leaves the editor blank and disabled.
        SelfHostingProfilesListView_Click(_selfHostingProfilesListView, EventArgs.Empty);
    }

    private void SelfHostingCopyProfileButton_Click(object sender, EventArgs __)
    {
        if (_selfHostingProfilesListView.SelectedIndices.Count == 0)
        {
            SystemSounds.Beep.Play();
            return;
        }

        if (!VerifyCurrentSelfHostingProfileAccountName()) return;

        // Only the name box saves while you type. The other fields reach the Tag only through a
        // save like this one, so without it the clipboard would get stale values.
        SaveSelfHostingProfileCurrentProfile();

        var profiles = _selfHostingProfilesListView.SelectedItems
            .Cast<ListViewItem>()
            .Select(x => (SelfHostedSurveyConnectionInfo)x.Tag);

        _lighthouseProject.CopyObjectsToClipboard(profiles);
    }

    /// <summary>
    /// Pasted profiles keep their names when free. Otherwise a number is appended, starting at 1.
    /// For example, pasting "Main" when "Main" and "main1" exist gives "Main2". Pasted items become
    /// the new selection.
    /// </summary>
    private void SelfHostingPasteProfileButton_Click(object sender, EventArgs __)
    {
        // A wait cursor shows while the clipboard is read and items are added.
        Cursor.Current = Cursors.WaitCursor;

        // Only objects of this type are taken from the clipboard.
        var profiles = ClipboardExtensions.GetObjectsFromClipboard<SelfHostedSurveyConnectionInfo>();

        // An empty clipboard, or one without these profiles, only beeps and leaves the list
        // unchanged.
        if (profiles.Count == 0)
        {
            SystemSounds.Beep.Play();
            Cursor.Current = Cursors.Default;
            return;
        }

        if (!VerifyCurrentSelfHostingProfileAccountName()) return;

        // The held item is saved before the selection is replaced by the pasted items.
        SaveSelfHostingProfileCurrentProfile();

        _selfHostingProfilesListView.BeginUpdate();
        _selfHostingProfilesListView.SelectedIndices.Clear();
        var names = new HashSet<string>(_selfHostingProfilesListView.Items
            .Cast<ListViewItem>().Select(l => l.Text), StringComparer.OrdinalIgnoreCase);
        foreach (var profile in profiles)
        {
            // The original name is kept, so each try replaces the suffix rather than adding to it:
            // Main, Main1, Main2, never Main12.
            var name = profile.Name;
            var i = 1;
            while (names.Contains(profile.Name))
            {
                profile.Name = name + i;
                i++;
            }
            var item = _selfHostingProfilesListView.Items.Add(profile.Name);
            item.Tag = profile;
            item.Selected = true;
        }
        _selfHostingProfilesListView.EndUpdate();
        // With one pasted profile the editor loads it; with several it stays blank.
        SelfHostingProfilesListView_Click(_selfHostingProfilesListView, EventArgs.Empty);
        Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Each keystroke saves the name straight into the list item when it is valid. Invalid names
    /// are kept only in the text box until a selection change or action rejects them.
    /// </summary>
    private void SelfHostingProfileAccountNameTextBox_TextChanged(object sender, EventArgs __)
    {
        if (_changingAccount) return;
        // Passing false keeps typing silent. An invalid name leaves the item text unchanged.
        if (!VerifySelfHostingProfileAccountName(false)) return;
        // This save writes every editor field into the held item, not only the name.
        SaveSelfHostingProfileCurrentProfile();
    }

    /// <summary>
    /// Index 0 means the details are entered here. Index 1 means the server's environment variables
    /// supply them, so these fields are disabled.
    /// </summary>
    private void SelfHostingProfileDatabaseConfigMethodComboBox_SelectedIndexChanged(object sender, EventArgs __)
    {
        // Setting SelectedIndex in UpdateSelfHostingProfile raises this event, so loading an
        // account also sets these Enabled states.
        var s = _selfHostingProfileDatabaseConfigMethodComboBox.SelectedIndex == 0;
        _selfHostingProfileDatabaseNameTextBox.Enabled = s;
        _selfHostingProfileDatabaseUserNameTextBox.Enabled = s;
        _selfHostingProfileDatabasePasswordTextBox.Enabled = s;
        _selfHostingProfileDatabaseServerTypeComboBox.Enabled = s;
    }

    private void SelfHostingProfileFtpWebRootPictureBox_Click(object sender, EventArgs __)
    {
        var s = "Lighthouse Studio needs web access to the Admin Module to automatically configure the database.  The Web Root URL helps to determine the Admin Module URL on your website.\r\n\r\nFor example, assume you are uploading your study to http://www.example.com.  The Web Root URL would be http://www.example.com.\r\n\r\nLighthouse Studio combines the Web Root URL with 'Upload study to this server folder or path' and 'Relative Path from Study to CGI Scripts' to try to find the URL to the Admin Module (admin.pl).";
        // The tip is shown with text and caption only, and its result is not read.
        LighthouseApplicationSingleton.Instance.DialogService.Present(s, "Lighthouse Studio Tip");
    }

    private void SelfHostingProfileFtpHostNamePictureBox_Click(object sender, EventArgs __)
    {
        var s = "The FTP Host Name specifies the location of the FTP server.  For example: example.com, ftp.example.com, or www.example.com.  Your web server administrator can provide you with this information.";
        LighthouseApplicationSingleton.Instance.DialogService.Present(s, "Lighthouse Studio Tip");
    }

    /// <summary>
    /// The dialog edits a clone. The selected item's Tag is replaced only when the dialog returns
    /// true, so Cancel leaves the account unchanged.
    /// </summary>
    private void SelfHostingProfileAdvancedSettingsButton_Click(object sender, EventArgs __)
    {
        // The button sits inside the settings group box, which UpdateSelfHostingProfile enables
        // only while exactly one account is held.
        if (!VerifyCurrentSelfHostingProfileAccountName()) return;
        SaveSelfHostingProfileCurrentProfile();
        // In manual upload mode the path box is hidden, so the path stored in the server settings
        // is passed instead of the box text.
        var serverConfigAdvancedForm = new ServerConfigAdvancedForm(_lighthouseProject)
        {
            Account = ((SelfHostedSurveyConnectionInfo)_selfHostingProfilesListView.SelectedItems[0].Tag).Clone(),
            ManualUpload = _manualUpload,
            RemoteStudyPath = _manualUpload ? _webUploadForm.ServerSettings.SelfHostRemoteStudyPath : _selfHostingRemotePathTextBox.Text.Trim()
        };
        // GetValueOrDefault turns a null result into false, so a dialog closed without a result
        // keeps the old account.
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(serverConfigAdvancedForm, true).GetValueOrDefault())
        {
            _selfHostingProfilesListView.SelectedItems[0].Tag = serverConfigAdvancedForm.Account;
        }
    }

    private void SelfHostingRemotePathTextBox_LostFocus(object sender, EventArgs __)
    {
        UpdateSelfHostingSurveyLinks();
    }

    /// <summary>
    /// Each step depends on the one before it: the editor is saved, the entries are checked, then
    /// settings and admin users are stored. Manual upload stops there and closes the host form with
    /// OK; otherwise the upload uses the stored remote path.
    /// </summary>
    private async void UploadToSelfHostingButton_Click(object sender, EventArgs __)
    {
        if (!VerifyCurrentSelfHostingProfileAccountName()) return;
        SaveSelfHostingProfileCurrentProfile();
        // The checks read the editor boxes and the selection. Failures stop here, before any
        // setting is stored.
        if (!VerifySelfHosting()) return;
        // Rebuilds RemoteAccountList and stores the remembered account and the trimmed path, which
        // the upload call below reads back.
        SaveSelfHostingServerSettings();
        _webUploadForm.SaveAdminModuleUsers();
        if (_manualUpload)
        {
            // The host form receives OK, and no upload runs from this control.
            _webUploadForm.SetDialogResult(DialogResult.OK);
            return;
        }

        // VerifySelfHosting has already required exactly one selected item, so index 0 is that
        // account.
        var info = (SelfHostedSurveyConnectionInfo)_selfHostingProfilesListView.SelectedItems[0].Tag;
        // UpdateSelfHostingSurveyLinks is passed as a delegate, so the links are built from the
        // selection and path box at the time it is called.
        await _webUploadForm.UploadSurvey(info, _webUploadForm.ServerSettings.SelfHostRemoteStudyPath,
            UpdateSelfHostingSurveyLinks, "UploadSelfHosting");
    }

    /// <summary>
    /// Runs the same checks and saves as an upload before asking the host form to remove the survey
    /// from the server.
    /// </summary>
    private async void DeleteFromSelfHostingButton_Click(object sender, EventArgs __)
    {
        if (!VerifyCurrentSelfHostingProfileAccountName()) return;
        SaveSelfHostingProfileCurrentProfile();
        if (!VerifySelfHosting()) return;
        SaveSelfHostingServerSettings();
        _webUploadForm.SaveAdminModuleUsers();
        // As with upload, the checks above guarantee one selected item. In manual upload mode this
        // button is hidden.
        var info = (SelfHostedSurveyConnectionInfo)_selfHostingProfilesListView.SelectedItems[0].Tag;
        await _webUploadForm.DeleteSurvey(info, _webUploadForm.ServerSettings.SelfHostRemoteStudyPath);
    }

    /// <summary>
    /// Fills the editor from the single account held in _selfHostingAccounts, or clears and
    /// disables it. The flag is cleared in finally so that an exception during loading cannot leave
    /// name edits ignored.
    /// </summary>
    private void UpdateSelfHostingProfile()
    {
        if (_selfHostingAccounts.Count == 1)
        {
            var item = _selfHostingAccounts[0];
            _changingAccount = true;
            try
            {
                // Selecting in code keeps the list in step with the held item, for example after
                // Initialize picks the only account.
                item.Selected = true;
                item.Focused = true;
                _selfHostingProfileSettingsGroupBox.Enabled = true;
                var l_oConnectionInfo = (SelfHostedSurveyConnectionInfo)_selfHostingAccounts[0].Tag;
                _selfHostingProfileAccountNameTextBox.Text = l_oConnectionInfo.Name;
                // A null value maps to index 1 (environment variables), just like true; only false
                // selects index 0.
                _selfHostingProfileDatabaseConfigMethodComboBox.SelectedIndex = l_oConnectionInfo.DatabaseConnectionInfo.UseEnvironmentVariables != false ? 1 : 0;
                _selfHostingProfileDatabaseNameTextBox.Text = l_oConnectionInfo.DatabaseConnectionInfo.DatabaseName;
                _selfHostingProfileDatabasePasswordTextBox.Text = l_oConnectionInfo.DatabaseConnectionInfo.Password;
                _selfHostingProfileDatabaseUserNameTextBox.Text = l_oConnectionInfo.DatabaseConnectionInfo.UserName;
                // IndexOf matches the description strings added in the constructor, so the combo
                // items must keep that text.
                _selfHostingProfileDatabaseServerTypeComboBox.SelectedIndex = _selfHostingProfileDatabaseServerTypeComboBox.Items.IndexOf(l_oConnectionInfo.DatabaseConnectionInfo.ServerType.ToDescription());
                _selfHostingProfileFtpWebRootTextBox.Text = l_oConnectionInfo.FtpConnectionInfo.WebRootUrl;
                _selfHostingProfileFtpHostNameTextBox.Text = l_oConnectionInfo.FtpConnectionInfo.HostName;
                _selfHostingProfileFtpPasswordTextBox.Text = l_oConnectionInfo.FtpConnectionInfo.Password;
                _selfHostingProfileFtpUserNameTextBox.Text = l_oConnectionInfo.FtpConnectionInfo.UserName;
            }
            finally
            {
                _changingAccount = false;
            }
        }
        else
        {
            _selfHostingProfileAccountNameTextBox.Text = string.Empty;
            _selfHostingProfileDatabaseNameTextBox.Text = string.Empty;
            _selfHostingProfileDatabasePasswordTextBox.Text = string.Empty;
            _selfHostingProfileDatabaseUserNameTextBox.Text = string.Empty;
            // -1 clears the server type. The configuration method combo keeps its last index.
            _selfHostingProfileDatabaseServerTypeComboBox.SelectedIndex = -1;
            _selfHostingProfileFtpWebRootTextBox.Text = string.Empty;
            _selfHostingProfileFtpHostNameTextBox.Text = string.Empty;
            _selfHostingProfileFtpUserNameTextBox.Text = string.Empty;
            _selfHostingProfileFtpPasswordTextBox.Text = string.Empty;
            // Disabling the group box also disables the Advanced button and every field inside it.
            _selfHostingProfileSettingsGroupBox.Enabled = false;
        }
    }

    private (string loginHtmlUrl, string additionalUrl, string adminHtmlUrl, string adminModuleUrl) UpdateSelfHostingSurveyLinks()
    {
        if (_selfHostingProfilesListView.Items.Count == 0 || _selfHostingProfilesListView.SelectedItems.Count == 0) return (null, null, null, null);

        var selfHostedSurveyConnectionInfo = (SelfHostedSurveyConnectionInfo)_selfHostingProfilesListView.SelectedItems[0].Tag;
        // A null Tag also yields four nulls.
        if (selfHostedSurveyConnectionInfo == null) return (null, null, null, null);

        var additionalPath = string.Empty;
        // A blank or whitespace-only box adds no segment, so the links sit directly under the Web
        // Root URL.
        if (!string.IsNullOrWhiteSpace(_selfHostingRemotePathTextBox.Text))
            additionalPath = "/" + _selfHostingRemotePathTextBox.Text.Trim();

        string loginHtmlUrl;
        // Any Login question in the project switches the first link to login.html.
        if (_lighthouseProject.QuestionManager.Any(q => q.QuestionType == QuestionType.Login))
            loginHtmlUrl = $"{selfHostedSurveyConnectionInfo.FtpConnectionInfo.WebRootUrl}{additionalPath}/login.html";
        else
            loginHtmlUrl = $"{selfHostedSurveyConnectionInfo.FtpConnectionInfo.WebRootUrl}{additionalPath}";

        // The second call differs: it passes null for the project id, identifiers and link
        // variables, and false for all three flags.
        var additional = SurveyAccessManager.CreatePreviewLink($"{selfHostedSurveyConnectionInfo.FtpConnectionInfo.WebRootUrl}{additionalPath}",
                                                               _lighthouseProject.GetProjectLabel(),
                                                               _lighthouseProject.ProjectId,
                                                               _lighthouseProject.SurveyAccessManager.RespondentIdentifiers.Select(x => x.Name),
                                                               _lighthouseProject.SurveyAccessManager.LinkVariables.Select(x => x.Name),
                                                               true,
                                                               true,
                                                               false);

        // admin.html is always appended, whatever questions the project has.
        var adminHtml = $"{selfHostedSurveyConnectionInfo.FtpConnectionInfo.WebRootUrl}{additionalPath}/admin.html";
        var adminModuleUrl = SurveyAccessManager.CreatePreviewLink(
            $"{selfHostedSurveyConnectionInfo.FtpConnectionInfo.WebRootUrl}{additionalPath}",
            _lighthouseProject.GetProjectLabel(),
            null,
            null,
            null,
            false,
            false,
            false);

        return (loginHtmlUrl, additional, adminHtml, adminModuleUrl);
    }

    /// <summary>
    /// The checks run in order and the first failure stops the rest. Each failure selects the
    /// self-hosting tab, shows a message and focuses the field in question. FTP checks are skipped
    /// for manual upload because those fields are hidden then.
    /// </summary>
    private bool VerifySelfHosting()
    {
        // Requires exactly one selected account. None and several each give their own message.
        bool VerifySelfHostingTab()
        {
            if (_selfHostingProfilesListView.Items.Count == 0)
            {
                _webUploadForm.SelectSelfHostingTab();
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Please create an account to be used by the survey.", "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Error);
                return false;
            }
            if (_selfHostingProfilesListView.SelectedIndices.Count == 0)
            {
                _webUploadForm.SelectSelfHostingTab();
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Please select an account to be used by the survey.", "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Error);
                return false;
            }
            if (_selfHostingProfilesListView.SelectedIndices.Count > 1)
            {
                _webUploadForm.SelectSelfHostingTab();
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Only one account can be selected to be used by the survey.", "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Error);
                return false;
            }
            return true;
        }

        bool VerifyDatabaseSettings()
        {
            // With environment variables, the database values come from the server and are not
            // required here.
            if (_selfHostingProfileDatabaseConfigMethodComboBox.SelectedIndex == 1)
                return true;

            if (_selfHostingProfilesListView.SelectedItems.Count != 1)
                return true;

            // The password may be empty; only the database name and user name are required.
            if (string.IsNullOrWhiteSpace(_selfHostingProfileDatabaseNameTextBox.Text))
            {
                _webUploadForm.SelectSelfHostingTab();
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"The value for \"{_selfHostingProfileDatabaseNameLabel.Text}\" cannot be empty.",
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                _selfHostingProfileDatabaseNameTextBox.Focus();
                return false;
            }
            if (string.IsNullOrWhiteSpace(_selfHostingProfileDatabaseUserNameTextBox.Text))
            {
                _webUploadForm.SelectSelfHostingTab();
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    $"The value for \"{_selfHostingProfileDatabaseUserNameLabel.Text}\" cannot be empty.",
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                _selfHostingProfileDatabaseUserNameTextBox.Focus();
                return false;
            }

            // The edited name is checked against the unselected accounts, ignoring case. For
            // example, "Main" and "MAIN" count as the same name.
            var oConfigNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { _selfHostingProfileAccountNameTextBox.Text.Trim() };
            // Add returns false on a repeat, so duplicates among the unselected items are caught
            // too. With unselected "A" and "a", the check fails whatever the edited name is.
            // Unlike the per-keystroke check, this comparison ignores case.
            if (_selfHostingProfilesListView.Items.Cast<ListViewItem>().Any(oItem => !oItem.Selected && !oConfigNames.Add(oItem.Text)))
            {
                _webUploadForm.SelectSelfHostingTab();
                LighthouseApplicationSingleton.Instance.DialogService.Present("Account names must be unique.",
                    "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                _selfHostingProfileAccountNameTextBox.Focus();
                return false;
            }

            return true;
        }

        bool VerifyFtpSettings()
        {
            if (_selfHostingProfilesListView.SelectedItems.Count != 1)
                return true;

            var oHostMatch = Regex.Match(_selfHostingProfileFtpHostNameTextBox.Text.Trim(), "^([^:]*)://(.*)$");
            var oWebRootMatch = Regex.Match(_selfHostingProfileFtpWebRootTextBox.Text.Trim(), "^([^:]*)://(.*)$");
            if (_selfHostingProfileFtpWebRootTextBox.Text.Trim().Length == 0 ||
                !oWebRootMatch.Success || oWebRootMatch.Groups[2].Value.Length == 0 ||
                (oWebRootMatch.Groups[1].Value != Uri.UriSchemeHttp && oWebRootMatch.Groups[1].Value != Uri.UriSchemeHttps))
            {
                _webUploadForm.SelectSelfHostingTab();
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter a valid Web Root URL.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                _selfHostingProfileFtpWebRootTextBox.Focus();
                return false;
            }
            if (_selfHostingProfileFtpHostNameTextBox.Text.Trim().Length == 0)
            {
                _webUploadForm.SelectSelfHostingTab();
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter the host name.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                _selfHostingProfileFtpHostNameTextBox.Focus();
                return false;
            }
            if (oHostMatch.Success && oHostMatch.Groups[1].Value != Uri.UriSchemeFtp)
            {
                _webUploadForm.SelectSelfHostingTab();
                LighthouseApplicationSingleton.Instance.DialogService.Present($"Host name cannot begin with '{oHostMatch.Groups[1].Value}'.  Please remove '{oHostMatch.Groups[1].Value}' from the host name.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                _selfHostingProfileFtpHostNameTextBox.Focus();
                return false;
            }
            // The FTP password is not checked and may be empty.
            if (_selfHostingProfileFtpUserNameTextBox.Text.Trim().Length == 0)
            {
                _webUploadForm.SelectSelfHostingTab();
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please enter a user name.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                _selfHostingProfileFtpUserNameTextBox.Focus();
                return false;
            }

            // A second check with Uri catches text that passes the pattern but does not parse as a
            // URL, for example one with an invalid port.
            try
            {
                var oUrl = new Uri(_selfHostingProfileFtpWebRootTextBox.Text);
                if (!Uri.CheckSchemeName(oUrl.Scheme) || ((oUrl.Scheme != Uri.UriSchemeHttp) && (oUrl.Scheme != Uri.UriSchemeHttps)))
                {
                    _webUploadForm.SelectSelfHostingTab();
                    LighthouseApplicationSingleton.Instance.DialogService.Present("The domain name has an invalid scheme.  Please use a valid scheme like 'http' or 'https'", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    _selfHostingProfileFtpWebRootTextBox.Focus();
                    return false;
                }
            }
            catch (UriFormatException)
            {
                _webUploadForm.SelectSelfHostingTab();
                LighthouseApplicationSingleton.Instance.DialogService.Present($"{_selfHostingProfileFtpWebRootTextBox.Text} is not a valid url.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                _selfHostingProfileFtpWebRootTextBox.Focus();
                return false;
            }

            return true;
        }

        if (!VerifySelfHostingTab())
            return false;
        if (!VerifyDatabaseSettings())
            return false;
        if (!_manualUpload && !VerifyFtpSettings())
            return false;
        // The host form's own check of admin module users runs only after every field check here
        // passes.
        if (!_webUploadForm.VerifyAdminModuleUsers())
            return false;
        return true;
    }

    /// <summary>
    /// The name must not be empty and must differ from every other item's text; this comparison is
    /// case-sensitive. An unchanged name always passes the uniqueness check. Messages are shown
    /// only when showMessage is true, so typing gives no pop-ups.
    /// </summary>
    private bool VerifySelfHostingProfileAccountName(bool showMessage)
    {
        var l_bResult = true;
        if (_selfHostingAccounts.Count == 1)
        {
            // The name is trimmed, so " Main " counts as Main.
            var l_strNewAccountName = _selfHostingProfileAccountNameTextBox.Text.Trim();
            if (string.IsNullOrWhiteSpace(l_strNewAccountName))
            {
                l_bResult = false;
                if (showMessage)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Account names cannot be empty.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    _selfHostingProfileAccountNameTextBox.Focus();
                }
            }
            // Items are compared by index, so the held item is excluded. Example: holding "Main"
            // beside "Test", typing "Test" fails, while "test" passes here because the comparison
            // is case-sensitive.
            if (_selfHostingAccounts[0].Text != l_strNewAccountName && _selfHostingProfilesListView.Items.Cast<ListViewItem>().Any(oItem => oItem.Index != _selfHostingAccounts[0].Index && oItem.Text == l_strNewAccountName))
            {
                l_bResult = false;
                if (showMessage)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Account names must be unique.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
                    _selfHostingProfileAccountNameTextBox.Focus();
                }
            }
        }
        return l_bResult;
    }

    /// <summary>
    /// Writes the editor fields back into the single edited account. The name is trimmed and stored
    /// both as the list text and on the profile, so both stay the same.
    /// </summary>
    private void SaveSelfHostingProfileCurrentProfile()
    {
        if (_selfHostingAccounts.Count == 1)
        {
            var l_strName = _selfHostingProfileAccountNameTextBox.Text.Trim();
            var l_oConnectionInfo = (SelfHostedSurveyConnectionInfo)_selfHostingAccounts[0].Tag;
            _selfHostingAccounts[0].Text = l_strName;
            l_oConnectionInfo.Name = l_strName;
            // Stored as a plain bool. On load, a null value is treated like true.
            l_oConnectionInfo.DatabaseConnectionInfo.UseEnvironmentVariables = _selfHostingProfileDatabaseConfigMethodComboBox.SelectedIndex == 1;
            // Every field is trimmed, passwords included, so leading or trailing spaces in a
            // password are dropped.
            l_oConnectionInfo.DatabaseConnectionInfo.DatabaseName = _selfHostingProfileDatabaseNameTextBox.Text.Trim();
            l_oConnectionInfo.DatabaseConnectionInfo.Password = _selfHostingProfileDatabasePasswordTextBox.Text.Trim();
            l_oConnectionInfo.DatabaseConnectionInfo.UserName = _selfHostingProfileDatabaseUserNameTextBox.Text.Trim();
            // The combo index is cast straight to the enum. The items added in the constructor
            // must therefore stay in enum order: SqlServer first, then MySQL.
            l_oConnectionInfo.DatabaseConnectionInfo.ServerType = (DatabaseServerType)_selfHostingProfileDatabaseServerTypeComboBox.SelectedIndex;
            l_oConnectionInfo.FtpConnectionInfo.WebRootUrl = _selfHostingProfileFtpWebRootTextBox.Text.Trim();
            l_oConnectionInfo.FtpConnectionInfo.HostName = _selfHostingProfileFtpHostNameTextBox.Text.Trim();
            l_oConnectionInfo.FtpConnectionInfo.UserName = _selfHostingProfileFtpUserNameTextBox.Text.Trim();
            l_oConnectionInfo.FtpConnectionInfo.Password = _selfHostingProfileFtpPasswordTextBox.Text.Trim();
        }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // Only the components container is disposed here; the child controls are handled by the
        // base class.
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: a four-column table with the account list and its buttons on the left, the
    /// settings group box spanning the other columns, the path row, and the delete and upload
    /// buttons at the bottom. It also wires every event handler used above.
    /// </summary>
    private void InitializeComponent()
    {
            this._selfHostingTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._deleteFromSelfHostingButton = new System.Windows.Forms.Button();
            this._selfHostingProfileSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this._selfHostingProfileSettingsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._selfHostingProfileAccountNameLabel = new System.Windows.Forms.Label();
            this._selfHostingProfileFtpSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this._selfHostingProfileFtpHostNamePictureBox = new System.Windows.Forms.PictureBox();
            this._selfHostingProfileFtpWebRootPictureBox = new System.Windows.Forms.PictureBox();
            this._selfHostingProfileFtpWebRootTextBox = new System.Windows.Forms.TextBox();
            this._selfHostingProfileFtpWebRootLabel = new System.Windows.Forms.Label();
            this._selfHostingProfileFtpPasswordTextBox = new System.Windows.Forms.TextBox();
            this._selfHostingProfileFtpUserNameTextBox = new System.Windows.Forms.TextBox();
            this._selfHostingProfileFtpHostNameTextBox = new System.Windows.Forms.TextBox();
            this._selfHostingProfileFtpHostNameLabel = new System.Windows.Forms.Label();
            this._selfHostingProfileFtpPasswordLabel = new System.Windows.Forms.Label();
            this._selfHostingProfileFtpUserNameLabel = new System.Windows.Forms.Label();
            this._selfHostingProfileAccountNameTextBox = new System.Windows.Forms.TextBox();
            this._selfHostingProfileDatabaseSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this._selfHostingProfileDatabaseConfigMethodLabel = new System.Windows.Forms.Label();
            this._selfHostingProfileDatabaseConfigMethodComboBox = new System.Windows.Forms.ComboBox();
            this._selfHostingProfileDatabaseServerTypeComboBox = new System.Windows.Forms.ComboBox();
            this._selfHostingProfileDatabaseNameTextBox = new System.Windows.Forms.TextBox();
            this._selfHostingProfileDatabaseUserNameTextBox = new System.Windows.Forms.TextBox();
            this._selfHostingProfileDatabasePasswordTextBox = new System.Windows.Forms.TextBox();
            this._selfHostingProfileDatabaseNameLabel = new System.Windows.Forms.Label();
            this._selfHostingProfileDatabaseServerTypeLabel = new System.Windows.Forms.Label();
            this._selfHostingProfileDatabaseUserNameLabel = new System.Windows.Forms.Label();
            this._selfHostingProfileDatabasePasswordLabel = new System.Windows.Forms.Label();
            this._selfHostingProfileAdvancedSettingsButton = new System.Windows.Forms.Button();
            this._selfHostingRemotePathTextBox = new System.Windows.Forms.TextBox();
            this._uploadToSelfHostingButton = new System.Windows.Forms.Button();
            this._selfHostingRemotePathLabel = new System.Windows.Forms.Label();
            this._selfHostingProfilesListView = new System.Windows.Forms.ListView();
            this._selfHostingProfilesListViewColumnAccountName = new System.Windows.Forms.ColumnHeader();
            this._selfHostingFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._selfHostingAddProfileButton = new System.Windows.Forms.Button();
            this._selfHostingDeleteProfileButton = new System.Windows.Forms.Button();
            this._selfHostingCutProfileButton = new System.Windows.Forms.Button();
            this._selfHostingCopyProfileButton = new System.Windows.Forms.Button();
            this._selfHostingPasteProfileButton = new System.Windows.Forms.Button();
            this._selfHostingTableLayoutPanel.SuspendLayout();
            this._selfHostingProfileSettingsGroupBox.SuspendLayout();
            this._selfHostingProfileSettingsTableLayoutPanel.SuspendLayout();
            this._selfHostingProfileFtpSettingsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._selfHostingProfileFtpHostNamePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._selfHostingProfileFtpWebRootPictureBox)).BeginInit();
            this._selfHostingProfileDatabaseSettingsGroupBox.SuspendLayout();
            this._selfHostingFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _selfHostingTableLayoutPanel
            // 
            this._selfHostingTableLayoutPanel.ColumnCount = 4;
            this._selfHostingTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
            this._selfHostingTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._selfHostingTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._selfHostingTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 250F));
            this._selfHostingTableLayoutPanel.Controls.Add(this._deleteFromSelfHostingButton, 0, 2);
            this._selfHostingTableLayoutPanel.Controls.Add(this._selfHostingProfileSettingsGroupBox, 1, 0);
            this._selfHostingTableLayoutPanel.Controls.Add(this._selfHostingRemotePathTextBox, 2, 1);
            this._selfHostingTableLayoutPanel.Controls.Add(this._uploadToSelfHostingButton, 3, 2);
            this._selfHostingTableLayoutPanel.Controls.Add(this._selfHostingRemotePathLabel, 1, 1);
            this._selfHostingTableLayoutPanel.Controls.Add(this._selfHostingProfilesListView, 0, 0);
            this._selfHostingTableLayoutPanel.Controls.Add(this._selfHostingFlowLayoutPanel, 0, 1);
            this._selfHostingTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selfHostingTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._selfHostingTableLayoutPanel.Name = "_selfHostingTableLayoutPanel";
            this._selfHostingTableLayoutPanel.RowCount = 3;
            this._selfHostingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._selfHostingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._selfHostingTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._selfHostingTableLayoutPanel.Size = new System.Drawing.Size(700, 600);
            this._selfHostingTableLayoutPanel.TabIndex = 1;
            // 
            // _deleteFromSelfHostingButton
            // 
            this._deleteFromSelfHostingButton.AutoSize = true;
            this._deleteFromSelfHostingButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._deleteFromSelfHostingButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._deleteFromSelfHostingButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._deleteFromSelfHostingButton.Location = new System.Drawing.Point(3, 574);
            this._deleteFromSelfHostingButton.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this._deleteFromSelfHostingButton.Name = "_deleteFromSelfHostingButton";
            this._deleteFromSelfHostingButton.Size = new System.Drawing.Size(244, 23);
            this._deleteFromSelfHostingButton.TabIndex = 7;
            this._deleteFromSelfHostingButton.Text = "Delete Survey from Server...";
            this._deleteFromSelfHostingButton.UseVisualStyleBackColor = true;
            this._deleteFromSelfHostingButton.Click += new System.EventHandler(this.DeleteFromSelfHostingButton_Click);
            // 
            // _selfHostingProfileSettingsGroupBox
            // 
            this._selfHostingTableLayoutPanel.SetColumnSpan(this._selfHostingProfileSettingsGroupBox, 3);
            this._selfHostingProfileSettingsGroupBox.Controls.Add(this._selfHostingProfileSettingsTableLayoutPanel);
            this._selfHostingProfileSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selfHostingProfileSettingsGroupBox.Location = new System.Drawing.Point(253, 3);
            this._selfHostingProfileSettingsGroupBox.Name = "_selfHostingProfileSettingsGroupBox";
            this._selfHostingProfileSettingsGroupBox.Size = new System.Drawing.Size(444, 521);
            this._selfHostingProfileSettingsGroupBox.TabIndex = 1;
            this._selfHostingProfileSettingsGroupBox.TabStop = false;
            this._selfHostingProfileSettingsGroupBox.Text = "Account Settings";
            // 
            // _selfHostingProfileSettingsTableLayoutPanel
            // 
            this._selfHostingProfileSettingsTableLayoutPanel.ColumnCount = 3;
            this._selfHostingProfileSettingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._selfHostingProfileSettingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._selfHostingProfileSettingsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._selfHostingProfileSettingsTableLayoutPanel.Controls.Add(this._selfHostingProfileAccountNameLabel, 0, 0);
            this._selfHostingProfileSettingsTableLayoutPanel.Controls.Add(this._selfHostingProfileFtpSettingsGroupBox, 0, 2);
            this._selfHostingProfileSettingsTableLayoutPanel.Controls.Add(this._selfHostingProfileAccountNameTextBox, 1, 0);
            this._selfHostingProfileSettingsTableLayoutPanel.Controls.Add(this._selfHostingProfileDatabaseSettingsGroupBox, 0, 1);
            this._selfHostingProfileSettingsTableLayoutPanel.Controls.Add(this._selfHostingProfileAdvancedSettingsButton, 2, 3);
            this._selfHostingProfileSettingsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selfHostingProfileSettingsTableLayoutPanel.Location = new System.Drawing.Point(3, 16);
            this._selfHostingProfileSettingsTableLayoutPanel.Name = "_selfHostingProfileSettingsTableLayoutPanel";
            this._selfHostingProfileSettingsTableLayoutPanel.RowCount = 4;
            this._selfHostingProfileSettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._selfHostingProfileSettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._selfHostingProfileSettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._selfHostingProfileSettingsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._selfHostingProfileSettingsTableLayoutPanel.Size = new System.Drawing.Size(438, 502);
            this._selfHostingProfileSettingsTableLayoutPanel.TabIndex = 0;
            // 
            // _selfHostingProfileAccountNameLabel
            // 
            this._selfHostingProfileAccountNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selfHostingProfileAccountNameLabel.Location = new System.Drawing.Point(3, 0);
            this._selfHostingProfileAccountNameLabel.Name = "_selfHostingProfileAccountNameLabel";
            this._selfHostingProfileAccountNameLabel.Size = new System.Drawing.Size(115, 26);
            this._selfHostingProfileAccountNameLabel.TabIndex = 0;
            this._selfHostingProfileAccountNameLabel.Text = "Account Name";
            this._selfHostingProfileAccountNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _selfHostingProfileFtpSettingsGroupBox
            // 
            this._selfHostingProfileFtpSettingsGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this._selfHostingProfileSettingsTableLayoutPanel.SetColumnSpan(this._selfHostingProfileFtpSettingsGroupBox, 3);
            this._selfHostingProfileFtpSettingsGroupBox.Controls.Add(this._selfHostingProfileFtpHostNamePictureBox);
            this._selfHostingProfileFtpSettingsGroupBox.Controls.Add(this._selfHostingProfileFtpWebRootPictureBox);
            this._selfHostingProfileFtpSettingsGroupBox.Controls.Add(this._selfHostingProfileFtpWebRootTextBox);
            this._selfHostingProfileFtpSettingsGroupBox.Controls.Add(this._selfHostingProfileFtpWebRootLabel);
            this._selfHostingProfileFtpSettingsGroupBox.Controls.Add(this._selfHostingProfileFtpPasswordTextBox);
            this._selfHostingProfileFtpSettingsGroupBox.Controls.Add(this._selfHostingProfileFtpUserNameTextBox);
            this._selfHostingProfileFtpSettingsGroupBox.Controls.Add(this._selfHostingProfileFtpHostNameTextBox);
            this._selfHostingProfileFtpSettingsGroupBox.Controls.Add(this._selfHostingProfileFtpHostNameLabel);
            this._selfHostingProfileFtpSettingsGroupBox.Controls.Add(this._selfHostingProfileFtpPasswordLabel);
            this._selfHostingProfileFtpSettingsGroupBox.Controls.Add(this._selfHostingProfileFtpUserNameLabel);
            this._selfHostingProfileFtpSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selfHostingProfileFtpSettingsGroupBox.Location = new System.Drawing.Point(3, 216);
            this._selfHostingProfileFtpSettingsGroupBox.Name = "_selfHostingProfileFtpSettingsGroupBox";
            this._selfHostingProfileFtpSettingsGroupBox.Size = new System.Drawing.Size(432, 140);
            this._selfHostingProfileFtpSettingsGroupBox.TabIndex = 3;
            this._selfHostingProfileFtpSettingsGroupBox.TabStop = false;
            this._selfHostingProfileFtpSettingsGroupBox.Text = "FTP Settings";
            // 
            // _selfHostingProfileFtpHostNamePictureBox
            // 
            this._selfHostingProfileFtpHostNamePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._selfHostingProfileFtpHostNamePictureBox.Cursor = System.Windows.Forms.Cursors.Default;
            this._selfHostingProfileFtpHostNamePictureBox.Image = global::LighthouseStudio.Core.Properties.Resources.info_20;
            this._selfHostingProfileFtpHostNamePictureBox.Location = new System.Drawing.Point(406, 50);
            this._selfHostingProfileFtpHostNamePictureBox.Name = "_selfHostingProfileFtpHostNamePictureBox";
            this._selfHostingProfileFtpHostNamePictureBox.Size = new System.Drawing.Size(20, 20);
            this._selfHostingProfileFtpHostNamePictureBox.TabIndex = 45;
            this._selfHostingProfileFtpHostNamePictureBox.TabStop = false;
            this._selfHostingProfileFtpHostNamePictureBox.Click += new System.EventHandler(this.SelfHostingProfileFtpHostNamePictureBox_Click);
            // 
            // _selfHostingProfileFtpWebRootPictureBox
            // 
            this._selfHostingProfileFtpWebRootPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._selfHostingProfileFtpWebRootPictureBox.Cursor = System.Windows.Forms.Cursors.Default;
            this._selfHostingProfileFtpWebRootPictureBox.Image = global::LighthouseStudio.Core.Properties.Resources.info_20;
            this._selfHostingProfileFtpWebRootPictureBox.Location = new System.Drawing.Point(406, 24);
            this._selfHostingProfileFtpWebRootPictureBox.Name = "_selfHostingProfileFtpWebRootPictureBox";
            this._selfHostingProfileFtpWebRootPictureBox.Size = new System.Drawing.Size(20, 20);
            this._selfHostingProfileFtpWebRootPictureBox.TabIndex = 44;
            this._selfHostingProfileFtpWebRootPictureBox.TabStop = false;
            this._selfHostingProfileFtpWebRootPictureBox.Click += new System.EventHandler(this.SelfHostingProfileFtpWebRootPictureBox_Click);
            // 
            // _selfHostingProfileFtpWebRootTextBox
            // 
            this._selfHostingProfileFtpWebRootTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._selfHostingProfileFtpWebRootTextBox.Location = new System.Drawing.Point(121, 24);
            this._selfHostingProfileFtpWebRootTextBox.Name = "_selfHostingProfileFtpWebRootTextBox";
            this._selfHostingProfileFtpWebRootTextBox.Size = new System.Drawing.Size(279, 20);
            this._selfHostingProfileFtpWebRootTextBox.TabIndex = 1;
            // 
            // _selfHostingProfileFtpWebRootLabel
            // 
            this._selfHostingProfileFtpWebRootLabel.Location = new System.Drawing.Point(30, 24);
            this._selfHostingProfileFtpWebRootLabel.Name = "_selfHostingProfileFtpWebRootLabel";
            this._selfHostingProfileFtpWebRootLabel.Size = new System.Drawing.Size(85, 20);
            this._selfHostingProfileFtpWebRootLabel.TabIndex = 0;
            this._selfHostingProfileFtpWebRootLabel.Text = "Web Root URL";
            this._selfHostingProfileFtpWebRootLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _selfHostingProfileFtpPasswordTextBox
            // 
            this._selfHostingProfileFtpPasswordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._selfHostingProfileFtpPasswordTextBox.Location = new System.Drawing.Point(121, 102);
            this._selfHostingProfileFtpPasswordTextBox.Name = "_selfHostingProfileFtpPasswordTextBox";
            this._selfHostingProfileFtpPasswordTextBox.Size = new System.Drawing.Size(305, 20);
            this._selfHostingProfileFtpPasswordTextBox.TabIndex = 7;
            this._selfHostingProfileFtpPasswordTextBox.UseSystemPasswordChar = true;
            // 
            // _selfHostingProfileFtpUserNameTextBox
            // 
            this._selfHostingProfileFtpUserNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._selfHostingProfileFtpUserNameTextBox.Location = new System.Drawing.Point(121, 76);
            this._selfHostingProfileFtpUserNameTextBox.Name = "_selfHostingProfileFtpUserNameTextBox";
            this._selfHostingProfileFtpUserNameTextBox.Size = new System.Drawing.Size(305, 20);
            this._selfHostingProfileFtpUserNameTextBox.TabIndex = 5;
            // 
            // _selfHostingProfileFtpHostNameTextBox
            // 
            this._selfHostingProfileFtpHostNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._selfHostingProfileFtpHostNameTextBox.Location = new System.Drawing.Point(121, 50);
            this._selfHostingProfileFtpHostNameTextBox.Name = "_selfHostingProfileFtpHostNameTextBox";
            this._selfHostingProfileFtpHostNameTextBox.Size = new System.Drawing.Size(279, 20);
            this._selfHostingProfileFtpHostNameTextBox.TabIndex = 3;
            // 
            // _selfHostingProfileFtpHostNameLabel
            // 
            this._selfHostingProfileFtpHostNameLabel.Location = new System.Drawing.Point(51, 50);
            this._selfHostingProfileFtpHostNameLabel.Name = "_selfHostingProfileFtpHostNameLabel";
            this._selfHostingProfileFtpHostNameLabel.Size = new System.Drawing.Size(64, 20);
            this._selfHostingProfileFtpHostNameLabel.TabIndex = 2;
            this._selfHostingProfileFtpHostNameLabel.Text = "Host Name";
            this._selfHostingProfileFtpHostNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _selfHostingProfileFtpPasswordLabel
            // 
            this._selfHostingProfileFtpPasswordLabel.Location = new System.Drawing.Point(28, 102);
            this._selfHostingProfileFtpPasswordLabel.Name = "_selfHostingProfileFtpPasswordLabel";
            this._selfHostingProfileFtpPasswordLabel.Size = new System.Drawing.Size(87, 20);
            this._selfHostingProfileFtpPasswordLabel.TabIndex = 6;
            this._selfHostingProfileFtpPasswordLabel.Text = "FTP Password";
            this._selfHostingProfileFtpPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _selfHostingProfileFtpUserNameLabel
            // 
            this._selfHostingProfileFtpUserNameLabel.Location = new System.Drawing.Point(25, 76);
            this._selfHostingProfileFtpUserNameLabel.Name = "_selfHostingProfileFtpUserNameLabel";
            this._selfHostingProfileFtpUserNameLabel.Size = new System.Drawing.Size(90, 20);
            this._selfHostingProfileFtpUserNameLabel.TabIndex = 4;
            this._selfHostingProfileFtpUserNameLabel.Text = "FTP User Name";
            this._selfHostingProfileFtpUserNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _selfHostingProfileAccountNameTextBox
            // 
            this._selfHostingProfileSettingsTableLayoutPanel.SetColumnSpan(this._selfHostingProfileAccountNameTextBox, 2);
            this._selfHostingProfileAccountNameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selfHostingProfileAccountNameTextBox.Location = new System.Drawing.Point(125, 3);
            this._selfHostingProfileAccountNameTextBox.Margin = new System.Windows.Forms.Padding(4, 3, 3, 3);
            this._selfHostingProfileAccountNameTextBox.Name = "_selfHostingProfileAccountNameTextBox";
            this._selfHostingProfileAccountNameTextBox.Size = new System.Drawing.Size(310, 20);
            this._selfHostingProfileAccountNameTextBox.TabIndex = 1;
            this._selfHostingProfileAccountNameTextBox.TextChanged += new System.EventHandler(this.SelfHostingProfileAccountNameTextBox_TextChanged);
            // 
            // _selfHostingProfileDatabaseSettingsGroupBox
            // 
            this._selfHostingProfileDatabaseSettingsGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this._selfHostingProfileSettingsTableLayoutPanel.SetColumnSpan(this._selfHostingProfileDatabaseSettingsGroupBox, 3);
            this._selfHostingProfileDatabaseSettingsGroupBox.Controls.Add(this._selfHostingProfileDatabaseConfigMethodLabel);
            this._selfHostingProfileDatabaseSettingsGroupBox.Controls.Add(this._selfHostingProfileDatabaseConfigMethodComboBox);
            this._selfHostingProfileDatabaseSettingsGroupBox.Controls.Add(this._selfHostingProfileDatabaseServerTypeComboBox);
            this._selfHostingProfileDatabaseSettingsGroupBox.Controls.Add(this._selfHostingProfileDatabaseNameTextBox);
            this._selfHostingProfileDatabaseSettingsGroupBox.Controls.Add(this._selfHostingProfileDatabaseUserNameTextBox);
            this._selfHostingProfileDatabaseSettingsGroupBox.Controls.Add(this._selfHostingProfileDatabasePasswordTextBox);
            this._selfHostingProfileDatabaseSettingsGroupBox.Controls.Add(this._selfHostingProfileDatabaseNameLabel);
            this._selfHostingProfileDatabaseSettingsGroupBox.Controls.Add(this._selfHostingProfileDatabaseServerTypeLabel);
            this._selfHostingProfileDatabaseSettingsGroupBox.Controls.Add(this._selfHostingProfileDatabaseUserNameLabel);
            this._selfHostingProfileDatabaseSettingsGroupBox.Controls.Add(this._selfHostingProfileDatabasePasswordLabel);
            this._selfHostingProfileDatabaseSettingsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selfHostingProfileDatabaseSettingsGroupBox.Location = new System.Drawing.Point(3, 29);
            this._selfHostingProfileDatabaseSettingsGroupBox.Name = "_selfHostingProfileDatabaseSettingsGroupBox";
            this._selfHostingProfileDatabaseSettingsGroupBox.Size = new System.Drawing.Size(432, 181);
            this._selfHostingProfileDatabaseSettingsGroupBox.TabIndex = 2;
            this._selfHostingProfileDatabaseSettingsGroupBox.TabStop = false;
            this._selfHostingProfileDatabaseSettingsGroupBox.Text = "Database Settings";
            // 
            // _selfHostingProfileDatabaseConfigMethodLabel
            // 
            this._selfHostingProfileDatabaseConfigMethodLabel.Location = new System.Drawing.Point(6, 25);
            this._selfHostingProfileDatabaseConfigMethodLabel.Name = "_selfHostingProfileDatabaseConfigMethodLabel";
            this._selfHostingProfileDatabaseConfigMethodLabel.Size = new System.Drawing.Size(110, 20);
            this._selfHostingProfileDatabaseConfigMethodLabel.TabIndex = 0;
            this._selfHostingProfileDatabaseConfigMethodLabel.Text = "Configuration Method";
            this._selfHostingProfileDatabaseConfigMethodLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _selfHostingProfileDatabaseConfigMethodComboBox
            // 
            this._selfHostingProfileDatabaseConfigMethodComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._selfHostingProfileDatabaseConfigMethodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._selfHostingProfileDatabaseConfigMethodComboBox.FormattingEnabled = true;
            this._selfHostingProfileDatabaseConfigMethodComboBox.Items.AddRange(new object[] {
            "Specify in Lighthouse Studio",
            "Specify using environment variables on server"});
            this._selfHostingProfileDatabaseConfigMethodComboBox.Location = new System.Drawing.Point(122, 24);
            this._selfHostingProfileDatabaseConfigMethodComboBox.Name = "_selfHostingProfileDatabaseConfigMethodComboBox";
            this._selfHostingProfileDatabaseConfigMethodComboBox.Size = new System.Drawing.Size(304, 21);
            this._selfHostingProfileDatabaseConfigMethodComboBox.TabIndex = 1;
            this._selfHostingProfileDatabaseConfigMethodComboBox.SelectedIndexChanged += new System.EventHandler(this.SelfHostingProfileDatabaseConfigMethodComboBox_SelectedIndexChanged);
            // 
            // _selfHostingProfileDatabaseServerTypeComboBox
            // 
            this._selfHostingProfileDatabaseServerTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._selfHostingProfileDatabaseServerTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._selfHostingProfileDatabaseServerTypeComboBox.FormattingEnabled = true;
            this._selfHostingProfileDatabaseServerTypeComboBox.Location = new System.Drawing.Point(122, 136);
            this._selfHostingProfileDatabaseServerTypeComboBox.Name = "_selfHostingProfileDatabaseServerTypeComboBox";
            this._selfHostingProfileDatabaseServerTypeComboBox.Size = new System.Drawing.Size(304, 21);
            this._selfHostingProfileDatabaseServerTypeComboBox.TabIndex = 10;
            // 
            // _selfHostingProfileDatabaseNameTextBox
            // 
            this._selfHostingProfileDatabaseNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._selfHostingProfileDatabaseNameTextBox.Location = new System.Drawing.Point(122, 58);
            this._selfHostingProfileDatabaseNameTextBox.Name = "_selfHostingProfileDatabaseNameTextBox";
            this._selfHostingProfileDatabaseNameTextBox.Size = new System.Drawing.Size(304, 20);
            this._selfHostingProfileDatabaseNameTextBox.TabIndex = 3;
            // 
            // _selfHostingProfileDatabaseUserNameTextBox
            // 
            this._selfHostingProfileDatabaseUserNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._selfHostingProfileDatabaseUserNameTextBox.Location = new System.Drawing.Point(122, 84);
            this._selfHostingProfileDatabaseUserNameTextBox.Name = "_selfHostingProfileDatabaseUserNameTextBox";
            this._selfHostingProfileDatabaseUserNameTextBox.Size = new System.Drawing.Size(304, 20);
            this._selfHostingProfileDatabaseUserNameTextBox.TabIndex = 5;
            // 
            // _selfHostingProfileDatabasePasswordTextBox
            // 
            this._selfHostingProfileDatabasePasswordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._selfHostingProfileDatabasePasswordTextBox.Location = new System.Drawing.Point(122, 110);
            this._selfHostingProfileDatabasePasswordTextBox.Name = "_selfHostingProfileDatabasePasswordTextBox";
            this._selfHostingProfileDatabasePasswordTextBox.Size = new System.Drawing.Size(304, 20);
            this._selfHostingProfileDatabasePasswordTextBox.TabIndex = 7;
            this._selfHostingProfileDatabasePasswordTextBox.UseSystemPasswordChar = true;
            // 
            // _selfHostingProfileDatabaseNameLabel
            // 
            this._selfHostingProfileDatabaseNameLabel.Location = new System.Drawing.Point(26, 58);
            this._selfHostingProfileDatabaseNameLabel.Name = "_selfHostingProfileDatabaseNameLabel";
            this._selfHostingProfileDatabaseNameLabel.Size = new System.Drawing.Size(90, 20);
            this._selfHostingProfileDatabaseNameLabel.TabIndex = 2;
            this._selfHostingProfileDatabaseNameLabel.Text = "Database Name";
            this._selfHostingProfileDatabaseNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _selfHostingProfileDatabaseServerTypeLabel
            // 
            this._selfHostingProfileDatabaseServerTypeLabel.Location = new System.Drawing.Point(20, 137);
            this._selfHostingProfileDatabaseServerTypeLabel.Name = "_selfHostingProfileDatabaseServerTypeLabel";
            this._selfHostingProfileDatabaseServerTypeLabel.Size = new System.Drawing.Size(96, 20);
            this._selfHostingProfileDatabaseServerTypeLabel.TabIndex = 8;
            this._selfHostingProfileDatabaseServerTypeLabel.Text = "Database Server";
            this._selfHostingProfileDatabaseServerTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _selfHostingProfileDatabaseUserNameLabel
            // 
            this._selfHostingProfileDatabaseUserNameLabel.Location = new System.Drawing.Point(6, 84);
            this._selfHostingProfileDatabaseUserNameLabel.Name = "_selfHostingProfileDatabaseUserNameLabel";
            this._selfHostingProfileDatabaseUserNameLabel.Size = new System.Drawing.Size(110, 20);
            this._selfHostingProfileDatabaseUserNameLabel.TabIndex = 4;
            this._selfHostingProfileDatabaseUserNameLabel.Text = "Database User Name";
            this._selfHostingProfileDatabaseUserNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _selfHostingProfileDatabasePasswordLabel
            // 
            this._selfHostingProfileDatabasePasswordLabel.Location = new System.Drawing.Point(4, 110);
            this._selfHostingProfileDatabasePasswordLabel.Name = "_selfHostingProfileDatabasePasswordLabel";
            this._selfHostingProfileDatabasePasswordLabel.Size = new System.Drawing.Size(112, 20);
            this._selfHostingProfileDatabasePasswordLabel.TabIndex = 6;
            this._selfHostingProfileDatabasePasswordLabel.Text = "Database Password";
            this._selfHostingProfileDatabasePasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _selfHostingProfileAdvancedSettingsButton
            // 
            this._selfHostingProfileAdvancedSettingsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._selfHostingProfileAdvancedSettingsButton.AutoSize = true;
            this._selfHostingProfileAdvancedSettingsButton.Location = new System.Drawing.Point(315, 474);
            this._selfHostingProfileAdvancedSettingsButton.Name = "_selfHostingProfileAdvancedSettingsButton";
            this._selfHostingProfileAdvancedSettingsButton.Size = new System.Drawing.Size(120, 25);
            this._selfHostingProfileAdvancedSettingsButton.TabIndex = 4;
            this._selfHostingProfileAdvancedSettingsButton.Text = "Advanced...";
            this._selfHostingProfileAdvancedSettingsButton.UseVisualStyleBackColor = true;
            this._selfHostingProfileAdvancedSettingsButton.Click += new System.EventHandler(this.SelfHostingProfileAdvancedSettingsButton_Click);
            // 
            // _selfHostingRemotePathTextBox
            // 
            this._selfHostingTableLayoutPanel.SetColumnSpan(this._selfHostingRemotePathTextBox, 2);
            this._selfHostingRemotePathTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selfHostingRemotePathTextBox.Location = new System.Drawing.Point(401, 537);
            this._selfHostingRemotePathTextBox.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this._selfHostingRemotePathTextBox.Name = "_selfHostingRemotePathTextBox";
            this._selfHostingRemotePathTextBox.Size = new System.Drawing.Size(296, 20);
            this._selfHostingRemotePathTextBox.TabIndex = 6;
            this._selfHostingRemotePathTextBox.LostFocus += new System.EventHandler(this.SelfHostingRemotePathTextBox_LostFocus);
            // 
            // _uploadToSelfHostingButton
            // 
            this._uploadToSelfHostingButton.AutoSize = true;
            this._uploadToSelfHostingButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._uploadToSelfHostingButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._uploadToSelfHostingButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._uploadToSelfHostingButton.Location = new System.Drawing.Point(453, 574);
            this._uploadToSelfHostingButton.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this._uploadToSelfHostingButton.Name = "_uploadToSelfHostingButton";
            this._uploadToSelfHostingButton.Size = new System.Drawing.Size(244, 23);
            this._uploadToSelfHostingButton.TabIndex = 8;
            this._uploadToSelfHostingButton.Text = "Upload Survey to Server...";
            this._uploadToSelfHostingButton.UseVisualStyleBackColor = true;
            this._uploadToSelfHostingButton.Click += new System.EventHandler(this.UploadToSelfHostingButton_Click);
            // 
            // _selfHostingRemotePathLabel
            // 
            this._selfHostingRemotePathLabel.AutoSize = true;
            this._selfHostingRemotePathLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selfHostingRemotePathLabel.Location = new System.Drawing.Point(253, 527);
            this._selfHostingRemotePathLabel.Name = "_selfHostingRemotePathLabel";
            this._selfHostingRemotePathLabel.Size = new System.Drawing.Size(142, 37);
            this._selfHostingRemotePathLabel.TabIndex = 5;
            this._selfHostingRemotePathLabel.Text = "Remote survey path (optional)";
            this._selfHostingRemotePathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _selfHostingProfilesListView
            // 
            this._selfHostingProfilesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._selfHostingProfilesListViewColumnAccountName});
            this._selfHostingProfilesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selfHostingProfilesListView.FullRowSelect = true;
            this._selfHostingProfilesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._selfHostingProfilesListView.HideSelection = false;
            this._selfHostingProfilesListView.Location = new System.Drawing.Point(3, 3);
            this._selfHostingProfilesListView.Name = "_selfHostingProfilesListView";
            this._selfHostingProfilesListView.Size = new System.Drawing.Size(244, 521);
            this._selfHostingProfilesListView.TabIndex = 0;
            this._selfHostingProfilesListView.UseCompatibleStateImageBehavior = false;
            this._selfHostingProfilesListView.View = System.Windows.Forms.View.Details;
            this._selfHostingProfilesListView.Click += new System.EventHandler(this.SelfHostingProfilesListView_Click);
            this._selfHostingProfilesListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SelfHostingProfilesListView_KeyDown);
            this._selfHostingProfilesListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SelfHostingProfilesListView_MouseMove);
            // 
            // _selfHostingProfilesListViewColumnAccountName
            // 
            this._selfHostingProfilesListViewColumnAccountName.Text = "Account";
            this._selfHostingProfilesListViewColumnAccountName.Width = 239;
            // 
            // _selfHostingFlowLayoutPanel
            // 
            this._selfHostingFlowLayoutPanel.AutoSize = true;
            this._selfHostingFlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._selfHostingFlowLayoutPanel.Controls.Add(this._selfHostingAddProfileButton);
            this._selfHostingFlowLayoutPanel.Controls.Add(this._selfHostingDeleteProfileButton);
            this._selfHostingFlowLayoutPanel.Controls.Add(this._selfHostingCutProfileButton);
            this._selfHostingFlowLayoutPanel.Controls.Add(this._selfHostingCopyProfileButton);
            this._selfHostingFlowLayoutPanel.Controls.Add(this._selfHostingPasteProfileButton);
            this._selfHostingFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._selfHostingFlowLayoutPanel.Location = new System.Drawing.Point(3, 530);
            this._selfHostingFlowLayoutPanel.Name = "_selfHostingFlowLayoutPanel";
            this._selfHostingFlowLayoutPanel.Size = new System.Drawing.Size(244, 31);
            this._selfHostingFlowLayoutPanel.TabIndex = 9;
            // 
            // _selfHostingAddProfileButton
            // 
            this._selfHostingAddProfileButton.Location = new System.Drawing.Point(3, 3);
            this._selfHostingAddProfileButton.Name = "_selfHostingAddProfileButton";
            this._selfHostingAddProfileButton.Size = new System.Drawing.Size(70, 25);
            this._selfHostingAddProfileButton.TabIndex = 0;
            this._selfHostingAddProfileButton.Text = "Add";
            this._selfHostingAddProfileButton.UseVisualStyleBackColor = true;
            this._selfHostingAddProfileButton.Click += new System.EventHandler(this.SelfHostingAddProfileButton_Click);
            // 
            // _selfHostingDeleteProfileButton
            // 
            this._selfHostingDeleteProfileButton.Location = new System.Drawing.Point(79, 3);
            this._selfHostingDeleteProfileButton.Name = "_selfHostingDeleteProfileButton";
            this._selfHostingDeleteProfileButton.Size = new System.Drawing.Size(70, 25);
            this._selfHostingDeleteProfileButton.TabIndex = 1;
            this._selfHostingDeleteProfileButton.Text = "Delete";
            this._selfHostingDeleteProfileButton.UseVisualStyleBackColor = true;
            this._selfHostingDeleteProfileButton.Click += new System.EventHandler(this.SelfHostingDeleteProfileButton_Click);
            // 
            // _selfHostingCutProfileButton
            // 
            this._selfHostingCutProfileButton.FlatAppearance.BorderSize = 0;
            this._selfHostingCutProfileButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._selfHostingCutProfileButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_16;
            this._selfHostingCutProfileButton.Location = new System.Drawing.Point(155, 3);
            this._selfHostingCutProfileButton.Name = "_selfHostingCutProfileButton";
            this._selfHostingCutProfileButton.Size = new System.Drawing.Size(24, 24);
            this._selfHostingCutProfileButton.TabIndex = 2;
            this._selfHostingCutProfileButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this._selfHostingCutProfileButton.UseVisualStyleBackColor = true;
            this._selfHostingCutProfileButton.Click += new System.EventHandler(this.SelfHostingCutProfileButton_Click);
            // 
            // _selfHostingCopyProfileButton
            // 
            this._selfHostingCopyProfileButton.FlatAppearance.BorderSize = 0;
            this._selfHostingCopyProfileButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._selfHostingCopyProfileButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
            this._selfHostingCopyProfileButton.Location = new System.Drawing.Point(185, 3);
            this._selfHostingCopyProfileButton.Name = "_selfHostingCopyProfileButton";
            this._selfHostingCopyProfileButton.Size = new System.Drawing.Size(24, 24);
            this._selfHostingCopyProfileButton.TabIndex = 3;
            this._selfHostingCopyProfileButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this._selfHostingCopyProfileButton.UseVisualStyleBackColor = true;
            this._selfHostingCopyProfileButton.Click += new System.EventHandler(this.SelfHostingCopyProfileButton_Click);
            // 
            // _selfHostingPasteProfileButton
            // 
            this._selfHostingPasteProfileButton.FlatAppearance.BorderSize = 0;
            this._selfHostingPasteProfileButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._selfHostingPasteProfileButton.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_16;
            this._selfHostingPasteProfileButton.Location = new System.Drawing.Point(215, 3);
            this._selfHostingPasteProfileButton.Name = "_selfHostingPasteProfileButton";
            this._selfHostingPasteProfileButton.Size = new System.Drawing.Size(24, 24);
            this._selfHostingPasteProfileButton.TabIndex = 4;
            this._selfHostingPasteProfileButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this._selfHostingPasteProfileButton.UseVisualStyleBackColor = true;
            this._selfHostingPasteProfileButton.Click += new System.EventHandler(this.SelfHostingPasteProfileButton_Click);
            // 
            // SelfHostingConnectionProfilesUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._selfHostingTableLayoutPanel);
            this.Name = "SelfHostingConnectionProfilesUserControl";
            this.Size = new System.Drawing.Size(700, 600);
            this._selfHostingTableLayoutPanel.ResumeLayout(false);
            this._selfHostingTableLayoutPanel.PerformLayout();
            this._selfHostingProfileSettingsGroupBox.ResumeLayout(false);
            this._selfHostingProfileSettingsTableLayoutPanel.ResumeLayout(false);
            this._selfHostingProfileSettingsTableLayoutPanel.PerformLayout();
            this._selfHostingProfileFtpSettingsGroupBox.ResumeLayout(false);
            this._selfHostingProfileFtpSettingsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._selfHostingProfileFtpHostNamePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._selfHostingProfileFtpWebRootPictureBox)).EndInit();
            this._selfHostingProfileDatabaseSettingsGroupBox.ResumeLayout(false);
            this._selfHostingProfileDatabaseSettingsGroupBox.PerformLayout();
            this._selfHostingFlowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

    }
}
