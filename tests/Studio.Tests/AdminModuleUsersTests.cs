/*
 * Tests AdminModuleUsersCsvImporter.Import on CSV files written to a temporary path for each test,
 * which Dispose deletes. A file with a username column gives a successful result with one user per
 * row that has a name, plus one warning for the row it skipped. A file without that column fails,
 * and its result has no model.
 */
using System;
using System.IO;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Publishing;
using BRASATEC.Shared.OperationResult;
using Xunit;

namespace Studio.Tests
{
    public class AdminModuleUsersTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), "studio-users-" + Guid.NewGuid().ToString("N") + ".csv");

        public void Dispose() => File.Delete(_file);

        [Fact]
        public void UsersAreImportedFromTheirCsvRowsAndARowWithoutAUserNameIsSkipped()
        {
            // The third row's permissions are quoted because the value holds a comma, and they
            // must combine into two flags. That row's empty password is expected to be filled in
            // by the import.
            File.WriteAllText(_file,
                "username,Password,FullAccess,Permissions\r\n" +
                "anna,secret1,True,\r\n" +
                ",secret2,False,\r\n" +
                "ben,,False,\"StudySummary, DownloadData\"\r\n");

            var result = AdminModuleUsersCsvImporter.Import(_file);

            Assert.Equal(OperationResultStatus.Success, result.Status);
            var users = result.Model.Users;
            Assert.Equal(new[] { "anna", "ben" }, users.Select(u => u.UserName));
            Assert.Equal("secret1", users[0].Password);
            Assert.True(users[0].FullAccess);
            Assert.False(string.IsNullOrEmpty(users[1].Password));
            Assert.Equal(AdminModulePermissions.StudySummary | AdminModulePermissions.DownloadData, users[1].Permissions);
            Assert.Single(result.Model.Warnings);
        }

        [Fact]
        public void AFileWithoutAUserNameColumnIsRefused()
        {
            File.WriteAllText(_file, "Login,Password\r\nanna,secret1\r\n");

            var result = AdminModuleUsersCsvImporter.Import(_file);

            Assert.Equal(OperationResultStatus.Failure, result.Status);
            Assert.Null(result.Model);
        }
    }
}
