/*
 * Runs the advanced server dialog's permission fill and read-back on an account whose cgi-bin
 * permission is empty, and checks that the cgi-bin permission becomes 701 while the survey folder
 * permission reads 707.
 */
using System.Reflection;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using Xunit;

namespace Studio.Tests
{
    public class ServerConfigAdvancedFormTests
    {
        [Fact]
        public void AnAccountWithoutAStoredCgiBinPermissionGetsTheDefault701()
        {
            var account = new SelfHostedSurveyConnectionInfo();
            account.FtpConnectionInfo.CgiBinFolderPermissions = "";
            using (var form = new ServerConfigAdvancedForm(null) { Account = account })
            {
                // The permissions page is filled when the dialog opens and read back on OK.
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                // The fill must run before the read-back, because the read-back takes its values
                // from what the fill put on the page.
                typeof(ServerConfigAdvancedForm).GetMethod("FolderPermToUI", flags).Invoke(form, null);
                typeof(ServerConfigAdvancedForm).GetMethod("FolderUIToPerm", flags).Invoke(form, null);
            }

            // An empty stored string counts as no permission, so the default replaces it instead
            // of an empty value being saved.
            Assert.Equal("701", account.FtpConnectionInfo.CgiBinFolderPermissions);
            Assert.Equal("707", account.FtpConnectionInfo.SurveyFolderPermissions);
        }
    }
}
