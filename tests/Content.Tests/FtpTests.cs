/*
 * Exercises the FTP and SFTP connections from the connection factory against local servers,
 * covering upload, listing, download, deletion, permissions and a failed login. Each test uses a
 * fresh remote folder name so runs do not collide on the shared servers. Local files live in a
 * temp folder that the class creates in its constructor and deletes in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.Shared.Ftp.Abstractions;
using BRASATEC.Shared.Ftp.EnterpriseDT;
using Renci.SshNet.Common;
using Xunit;

namespace Content.Tests
{
    /// <summary>
    /// Runs against the local FTP server that .ci/run starts:
    /// python3 -m pyftpdlib -i 127.0.0.1 -p 2121 -w -d &lt;empty folder&gt; -u content -P content
    /// and the local SFTP server (sshd on 127.0.0.1:2222, user and password "sftpuser").
    /// </summary>
    public class FtpTests : IDisposable
    {
        private const string Server = "127.0.0.1";
        private const string Port = "2121";
        private const string User = "content";
        private const string Password = "content";
        private const string SftpPort = "2222";
        private const string SftpUser = "sftpuser";
        private const string SftpPassword = "sftpuser";

        private readonly string _dir = Path.Combine(Path.GetTempPath(), "content-tests-" + Guid.NewGuid().ToString("N"));

        public FtpTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public async Task UploadListAndDeleteAFileByFtp()
        {
            var local = Path.Combine(_dir, "survey.txt");
            File.WriteAllText(local, "hello survey");
            // A new GUID per run keeps this folder apart from anything left by earlier or parallel
            // runs.
            var remoteFolder = "/upload-" + Guid.NewGuid().ToString("N");
            IFtpConnectionFactory factory = new FtpConnectionFactory();

            using (IFtpConnection connection = factory.Create(FtpConnectionType.Ftp, User, Password, Server, Port))
            {
                await connection.CreateDirectoryAsync(remoteFolder);
                await connection.UploadFileAsync(local, remoteFolder + "/survey.txt");

                // Only the uploaded file is in the new folder, so the listing must hold exactly
                // one entry.
                var listed = Assert.Single(await connection.ListDirectoryInfoAsync(remoteFolder));
                Assert.Equal("survey.txt", listed.FileName);
                Assert.False(listed.IsDirectory);

                var back = Path.Combine(_dir, "back.txt");
                await connection.DownloadFileAsync(remoteFolder + "/survey.txt", back);
                Assert.Equal("hello survey", File.ReadAllText(back));

                await connection.DeleteFileAsync(remoteFolder + "/survey.txt");
                Assert.Empty(await connection.ListDirectoryInfoAsync(remoteFolder));
                // The folder was just shown to be empty when it is removed with false, while the
                // SFTP test passes true with files still inside.
                await connection.DeleteDirectoryAsync(remoteFolder, false);
                await connection.CloseAsync();
            }
        }

        [Fact]
        public async Task DeletingAMissingFileSaysItDoesNotExist()
        {
            using (IFtpConnection connection = new FtpConnectionFactory().Create(FtpConnectionType.Ftp, User, Password, Server, Port))
            {
                // A path never created on the server must give FileDoesNotExistException.
                await Assert.ThrowsAsync<FileDoesNotExistException>(() => connection.DeleteFileAsync("/no-such-file.txt"));
            }
        }

        [Fact]
        public async Task UploadSetPermissionsListAndDownloadBySftp()
        {
            File.WriteAllText(Path.Combine(_dir, "survey.txt"), "hello survey");
            File.WriteAllText(Path.Combine(_dir, "admin.pl"), "print 1;");

            using (IFtpConnection connection = new FtpConnectionFactory().Create(FtpConnectionType.Sftp, SftpUser, SftpPassword, Server, SftpPort))
            {
                await connection.ConnectAsync();
                // HomeDirectory is read after ConnectAsync, and the remote folder is built beneath
                // it.
                var remoteFolder = connection.HomeDirectory + "/upload-" + Guid.NewGuid().ToString("N");
                await connection.CreateDirectoryAsync(remoteFolder);
                await connection.UploadFileAsync(Path.Combine(_dir, "survey.txt"), remoteFolder + "/survey.txt");
                // The third argument sets the remote file's mode as an octal string; the first
                // upload leaves it out.
                await connection.UploadFileAsync(Path.Combine(_dir, "admin.pl"), remoteFolder + "/admin.pl", "755");

                // The file uploaded without permissions gets the SFTP connection's default for files, 664.
                var listed = (await connection.ListDirectoryInfoAsync(remoteFolder)).OrderBy(f => f.FileName).ToList();
                // Sorting by name puts admin.pl before survey.txt, so the permission list lines up
                // as 755 then 664.
                Assert.Equal(new[] { "admin.pl", "survey.txt" }, listed.Select(f => f.FileName));
                Assert.Equal(new[] { "755", "664" }, listed.Select(f => f.Permissions.ToOctalString()));

                var back = Path.Combine(_dir, "back.txt");
                await connection.DownloadFileAsync(remoteFolder + "/survey.txt", back);
                Assert.Equal("hello survey", File.ReadAllText(back));

                // The folder still holds both uploaded files when it is deleted with true.
                await connection.DeleteDirectoryAsync(remoteFolder, true);
            }
        }

        [Fact]
        public async Task AWrongSftpPasswordIsRefused()
        {
            using (IFtpConnection connection = new FtpConnectionFactory().Create(FtpConnectionType.Sftp, SftpUser, "wrong", Server, SftpPort))
            {
                // The wrong password is rejected during ConnectAsync, which raises the
                // SshAuthenticationException from SSH.NET.
                await Assert.ThrowsAsync<SshAuthenticationException>(() => connection.ConnectAsync());
            }
        }
    }
}
