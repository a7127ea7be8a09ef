/*
 * Edits a list of admin module user credentials in place: a list box shows the users and the
 * fields beside it edit whichever one is selected. List box positions always match positions in
 * the credential list, because PopulateAdminModuleUsers rebuilds the box from the list in order,
 * so each handler reads or writes the credential at the selected index. Index 0 is treated as the
 * admin user, whose name, permission and deletion are locked. Name edits are debounced through a
 * timer, while password and permission edits are written at once. Verify checks the whole list
 * when the host is ready to accept it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core.Security;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Shared.UniqueLabelManager;
using Timer = System.Windows.Forms.Timer;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class AdminModuleUsersUserControl : UserControl
    {
        #region Member Variables

        /// <summary>
        /// While true, the text and radio change handlers return early, so loading a user into the
        /// fields does not write the values back or mark the data dirty.
        /// </summary>
        private bool _initializingUserControls = false;
        private Action _dirtyAction;
        private Timer _typingTimer;
        /// <summary>
        /// The credential selected when the last name keystroke happened, so a delayed name edit
        /// still goes to that user even if the selection changes later.
        /// </summary>
        private AdminModuleCredentials _typingTarget;
        private readonly List<AdminModuleCredentials> _adminModuleCredentials = new List<AdminModuleCredentials>();

        #endregion

        public AdminModuleUsersUserControl()
        {
            InitializeComponent();
            // Uses the same length and flags passed to CheckCompliance in Verify and to Generate,
            // so the text shown describes the rules that are enforced.
            _passwordRequirementsLabel.Text = PasswordGenerator.GetPasswordRequirementsText(15, true, true);
        }

        /// <summary>
        /// Replaces the edited list with a copy of the given items and keeps the callback that the
        /// handlers call whenever a change is made.
        /// </summary>
        public void Initialize(IEnumerable<AdminModuleCredentials> adminModuleCredentials, Action dirtyAction)
        {
            _adminModuleCredentials.Clear();
            _adminModuleCredentials.AddRange(adminModuleCredentials);
            _dirtyAction = dirtyAction;

            PopulateAdminModuleUsers();
        }

        /// <summary>
        /// Runs the checks in order and stops at the first failure, showing its message in a
        /// dialog, focusing the list and returning false.
        /// </summary>
        public bool Verify()
        {
            try
            {
                //No duplicate names
                var userNames = _adminModuleCredentials.Select(x => x.UserName).Distinct(StringComparer.InvariantCultureIgnoreCase);
                // The comparison ignores case, so "Admin" and "admin" give one distinct name; a
                // count of 2 against 1 distinct name fails.
                if (_adminModuleCredentials.Count > userNames.Count())
                {
                    throw new Exception("All user names must be unique.");
                }

                //No blank names
                if (_adminModuleCredentials.Any(x => string.IsNullOrWhiteSpace(x.UserName)))
                {
                    throw new Exception("Blank user names are not allowed.");
                }

                //No bad characters in user names
                if (_adminModuleCredentials.Any(x => !x.UserName.IsAlphaNumeric()))
                {
                    throw new Exception("User names must be alphanumeric and cannot contain special characters.");
                }

                //Passwords must be compliant
                foreach (var adminModuleCredential in _adminModuleCredentials)
                {
                    var passwordResult = PasswordGenerator.CheckCompliance(adminModuleCredential.Password, "password", 15, true, true);
                    if (passwordResult.Status == OperationResultStatus.Error)
                    {
                        throw new Exception("Admin Module user '" + adminModuleCredential.UserName +"': " + passwordResult.Message);
                    }
                }

                //At least one user must have write access
                if (!_adminModuleCredentials.Any(x => x.FullAccess))
                {
                    throw new Exception("At least one user needs to have full access.");
                }
            }
            catch (Exception ex)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                _usersListBox.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the control's own list rather than a copy, so changes made through it alter what
        /// the control edits.
        /// </summary>
        public IList<AdminModuleCredentials> AdminModuleCredentials => _adminModuleCredentials;

        #region Event Handlers

        private void UsersListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A pending name edit is written to its own user while the text box still holds it.
            if (_typingTimer != null && _typingTimer.Enabled)
            {
                _typingTimer.Stop();
                HandleTypingTimerTimeout(_typingTimer, EventArgs.Empty);
            }

            var index = _usersListBox.SelectedIndex;
            if (index >= 0)
            {
                // Assigning the fields and radios below raises their change handlers; the flag
                // makes them skip, and finally clears it even if an assignment throws.
                _initializingUserControls = true;
                try
                {
                    _userNameTextBox.Text = _adminModuleCredentials[index].UserName;
                    _passwordTextBox.Text = _adminModuleCredentials[index].Password;
                    if (_adminModuleCredentials[index].FullAccess)
                    {
                        _fullAccessRadio.Checked = true;
                    }
                    else
                    {
                        _readOnlyAccessRadio.Checked = true;
                    }
                }
                finally
                {
                    _initializingUserControls = false;
                }
            }
            
            // With nothing selected (index -1) every field is disabled; the admin at index 0 can
            // only have its password changed.
            _deleteUserButton.Enabled = index > 0; //first is admin
            _userNameTextBox.Enabled = index > 0; //admin userName isn't editable
            _passwordTextBox.Enabled = index >= 0;
            _generatePasswordButton.Enabled = index >= 0;
            _fullAccessRadio.Enabled = index > 0; //admin must always have access to delete users and to maintain this screen
            _readOnlyAccessRadio.Enabled = index > 0; //admin must always have access to delete users and to maintain this screen
        }

        private void AddUserButton_Click(object sender, EventArgs e)
        {
            var labelManager = new UniqueLabelManager(null, false, false, "{0}");
            try
            {
                // Passing true makes duplicates an error, handled below, instead of a new name
                // being made from an existing list that already clashes.
                labelManager.AddRange(_adminModuleCredentials.Select(x => x.UserName), true);
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("label already exists"))
                {
                    var indexOfColon = ex.Message.IndexOf(":");
                    // Takes the text two characters past the colon, so a message ending in ": bob"
                    // gives "bob".
                    var dup = ex.Message.Substring(indexOfColon + 2, ex.Message.Length - (indexOfColon + 2));
                    LighthouseApplicationSingleton.Instance.DialogService.Present($"Duplicate user names are not permitted.  {dup} is used more than once.", 
                        "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
                    return;
                }

                throw ex;
            }

            // The new name starts from "user" and is made unique against the names loaded above;
            // the new credential has no password set, so Verify rejects it until one is entered.
            var newName = labelManager.Uniqueify("user", false);
            var newCreds = new AdminModuleCredentials {UserName = newName};
            _adminModuleCredentials.Add(newCreds);
            PopulateAdminModuleUsers();
            // Selecting the last entry raises SelectedIndexChanged, which loads the new user into
            // the fields.
            _usersListBox.SelectedIndex = _usersListBox.Items.Count - 1;
            _dirtyAction?.Invoke();
        }

        private void DeleteUserButton_Click(object sender, EventArgs e)
        {
            var result = LighthouseApplicationSingleton.Instance.DialogService.Present("The user will be permanently deleted. Are you sure?",
                "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.None);
            if (result == UserInteractionResult.Yes)
            {
                var i = _usersListBox.SelectedIndex;
                _adminModuleCredentials.RemoveAt(i);
                _usersListBox.Items.RemoveAt(i);
                // Rebuilds the box so its positions again match the credential list after the
                // removal.
                PopulateAdminModuleUsers();
                _dirtyAction?.Invoke();
            }
        }

        private void UserNameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (_initializingUserControls)
            {
                return;
            }

            // We don't want to be firing an event for every typed character.  Instead, restart a timer and after they
            //stop typing for a given period of time we will push the edits.
            if (_typingTimer == null)
            {
                // 750 ms of quiet after the last keystroke; typing "b", "o", "b" quickly gives one
                // tick 750 ms after the last "b".
                _typingTimer = new Timer {Interval = 750};
                _typingTimer.Tick += HandleTypingTimerTimeout;
            }

            _typingTarget = _adminModuleCredentials[_usersListBox.SelectedIndex];
            // Stopping before starting restarts the countdown, so each keystroke delays the write.
            _typingTimer.Stop();
            _typingTimer.Start();
        }

        private void HandleTypingTimerTimeout(object sender, EventArgs e)
        {
            // SelectedIndexChanged passes the timer itself as sender, so a forced flush runs the
            // same path as a real tick.
            if (sender is Timer timer)
            {
                // Uses the user that was selected while typing; a deleted user gets nothing.
                var i = _adminModuleCredentials.IndexOf(_typingTarget);
                if (i >= 0)
                {
                    var name = _userNameTextBox.Text.Trim();
                    _adminModuleCredentials[i].UserName = name;
                    // Replacing the entry refreshes the text the box shows for that user.
                    _usersListBox.Items[i] = name; //update the lbox so that sorting doesn't get munged up
                    _dirtyAction?.Invoke();
                }
                timer.Stop();
            }
        }

        private void PasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            if (_initializingUserControls)
            {
                return;
            }

            var index = _usersListBox.SelectedIndex;
            // Written on every change with no delay; the text is trimmed before it is stored.
            _adminModuleCredentials[index].Password = _passwordTextBox.Text.Trim();
            _dirtyAction?.Invoke();
        }

        private void GeneratePassword_Click(object sender, EventArgs e)
        {
            // Setting the text raises PasswordTextBox_TextChanged, which stores the password and
            // marks the data dirty.
            _passwordTextBox.Text = PasswordGenerator.Generate(15, true, true, null);
        }

        private void FullAccessRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializingUserControls)
            {
                return;
            }

            var index = _usersListBox.SelectedIndex;
            // The two radios are exclusive, so both handlers store whether the full access radio
            // is checked.
            _adminModuleCredentials[index].FullAccess = _fullAccessRadio.Checked;
        }

        private void ReadOnlyAccessRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializingUserControls)
            {
                return;
            }

            var index = _usersListBox.SelectedIndex;
            _adminModuleCredentials[index].FullAccess =_fullAccessRadio.Checked;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Clearing and refilling the box resets its selection, so the old index is saved first and
        /// restored; with no earlier selection the first user is chosen.
        /// </summary>
        private void PopulateAdminModuleUsers()
        {
            var oldSelectedUserIndex = _usersListBox.SelectedIndex;
            _usersListBox.Items.Clear();
            foreach (var creds in _adminModuleCredentials)
            {
                _usersListBox.Items.Add(creds);
            }

            if (oldSelectedUserIndex >= 0)
            {
                // Restoring the index raises SelectedIndexChanged, which reloads the fields for
                // that user.
                _usersListBox.SelectedIndex = oldSelectedUserIndex;
            }
            else if(_usersListBox.SelectedIndex == -1)
                _usersListBox.SelectedIndex = 0;
        }

        #endregion
    }
}
