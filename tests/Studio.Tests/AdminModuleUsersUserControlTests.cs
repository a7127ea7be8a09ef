/*
 * Checks that text typed into the users control's name box is saved to the user who was selected
 * while it was typed. This must hold even when the selection changes right after. The list box and
 * text box are found by their control names, searching child controls recursively.
 */
using System.Windows.Forms;
using LighthouseStudio.Core.Classes.Upload;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using Xunit;

namespace Studio.Tests
{
    public class AdminModuleUsersUserControlTests
    {
        [Fact]
        public void ANameTypedJustBeforeSelectingAnotherUserStaysWithTheUserItWasTypedFor()
        {
            using (var control = new AdminModuleUsersUserControl())
            {
                control.Initialize(new[]
                {
                    new AdminModuleCredentials { UserName = "admin" },
                    new AdminModuleCredentials { UserName = "anna" },
                    new AdminModuleCredentials { UserName = "ben" },
                }, null);
                var users = (ListBox)control.Controls.Find("_usersListBox", true)[0];
                var userName = (TextBox)control.Controls.Find("_userNameTextBox", true)[0];

                users.SelectedIndex = 1;
                userName.Text = "annie";
                // Changing the selection must commit "annie" to the second user without carrying
                // it over to the third.
                users.SelectedIndex = 2;

                Assert.Equal("annie", control.AdminModuleCredentials[1].UserName);
                Assert.Equal("ben", control.AdminModuleCredentials[2].UserName);
            }
        }
    }
}
